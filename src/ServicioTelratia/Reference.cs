/*
 * Defines three data contracts, AntenaData, EmpresaData and ProfesionalData, that carry records as
 * plain string properties between this client and a service. Each class has the same shape: a
 * private backing field per value, a property whose setter stores a new value and then notifies
 * listeners through RaisePropertyChanged, and an ExtensionData slot for members that arrive but
 * are not declared in the contract. The serializer reads and writes values through the properties.
 * The only state is each instance's own fields and its PropertyChanged subscribers, and no call
 * order is required.
 */
namespace App_Escritorio.ServicioTelratia {
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AntenaData", Namespace="http://schemas.datacontract.org/2004/07/ServicioTelratia")]
    public partial class AntenaData : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Marked NonSerialized so field-based serialization under the Serializable attribute skips
        /// it; the data contract serializer instead fills it through ExtensionData with members it
        /// does not recognise and writes them back out, so a round trip keeps them.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets field-based deserialization succeed when a stream lacks this field,
        /// leaving it null; null is also what remains when incoming data omits the member.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GANANCIAField;
        
        /// <summary>
        /// Same optional, null-by-default rule as GANANCIAField.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDENTIFICADORField;
        
        /// <remarks/>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            // Starts null on an instance created with new; callers that copy or inspect a record
            // should expect that.
            get {
                return this.extensionDataField;
            }
            set {
                // Stored without raising PropertyChanged, unlike the data properties.
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string GANANCIA {
            get {
                return this.GANANCIAField;
            }
            // Because DataMember sits on the property, the serializer assigns through this setter
            // on read; a freshly created instance has no subscribers at that point, so no event
            // fires during deserialization.
            set {
                // Comparison is by reference, not content: assigning the same string instance, or
                // null over null, does nothing, while a distinct instance with equal text still
                // replaces the field and raises the event, e.g. a field holding "5" set to new
                // string('5', 1) notifies.
                if ((object.ReferenceEquals(this.GANANCIAField, value) != true)) {
                    this.GANANCIAField = value;
                    // Raised after the field is updated, so a handler reading GANANCIA sees the
                    // new value; the name passed must match the property name exactly for bindings
                    // to refresh.
                    this.RaisePropertyChanged("GANANCIA");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IDENTIFICADOR {
            get {
                return this.IDENTIFICADORField;
            }
            set {
                // Same reference test as GANANCIA, including the equal-text case that still
                // notifies.
                if ((object.ReferenceEquals(this.IDENTIFICADORField, value) != true)) {
                    this.IDENTIFICADORField = value;
                    // Listeners receive only the property name, not the old value, which is
                    // already overwritten here.
                    this.RaisePropertyChanged("IDENTIFICADOR");
                }
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot turn the call into a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the change is silent; nothing is queued for later delivery.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EmpresaData", Namespace="http://schemas.datacontract.org/2004/07/ServicioTelratia")]
    public partial class EmpresaData : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds unknown members for EmpresaData round trips and is skipped by field-based
        /// serialization, like the matching field in AntenaData.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Each of the seven AD_ fields is an optional string that stays null when its member is
        /// absent from incoming data.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_CITYField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_COMPANYField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_COUNTYField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_E_MAILField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_PHONEField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_STREETField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AD_TAX_ADMIN_NUMField;
        
        /// <remarks/>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_CITY {
            get {
                return this.AD_CITYField;
            }
            set {
                // Reference comparison again: re-assigning an equal but distinct string still
                // raises a change for AD_CITY.
                if ((object.ReferenceEquals(this.AD_CITYField, value) != true)) {
                    this.AD_CITYField = value;
                    this.RaisePropertyChanged("AD_CITY");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_COMPANY {
            get {
                return this.AD_COMPANYField;
            }
            set {
                if ((object.ReferenceEquals(this.AD_COMPANYField, value) != true)) {
                    this.AD_COMPANYField = value;
                    // Each property raises its own name, so a handler can filter on AD_COMPANY
                    // without reacting to the other six.
                    this.RaisePropertyChanged("AD_COMPANY");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_COUNTY {
            get {
                return this.AD_COUNTYField;
            }
            set {
                if ((object.ReferenceEquals(this.AD_COUNTYField, value) != true)) {
                    this.AD_COUNTYField = value;
                    this.RaisePropertyChanged("AD_COUNTY");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_E_MAIL {
            get {
                return this.AD_E_MAILField;
            }
            set {
                // No format check is made; any string, empty or null, is stored as given.
                if ((object.ReferenceEquals(this.AD_E_MAILField, value) != true)) {
                    this.AD_E_MAILField = value;
                    this.RaisePropertyChanged("AD_E_MAIL");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_PHONE {
            get {
                return this.AD_PHONEField;
            }
            set {
                // Like every setter here, this accepts null and notifies when moving from a
                // non-null value to null.
                if ((object.ReferenceEquals(this.AD_PHONEField, value) != true)) {
                    this.AD_PHONEField = value;
                    this.RaisePropertyChanged("AD_PHONE");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_STREET {
            get {
                return this.AD_STREETField;
            }
            set {
                if ((object.ReferenceEquals(this.AD_STREETField, value) != true)) {
                    this.AD_STREETField = value;
                    this.RaisePropertyChanged("AD_STREET");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AD_TAX_ADMIN_NUM {
            get {
                return this.AD_TAX_ADMIN_NUMField;
            }
            set {
                if ((object.ReferenceEquals(this.AD_TAX_ADMIN_NUMField, value) != true)) {
                    // The same reference rule applies, so a caller that rebuilds this string each
                    // time will raise a change on every assignment.
                    this.AD_TAX_ADMIN_NUMField = value;
                    this.RaisePropertyChanged("AD_TAX_ADMIN_NUM");
                }
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            // Same local-copy guard as in AntenaData; each class declares its own event, so
            // subscribers attach per instance.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ProfesionalData", Namespace="http://schemas.datacontract.org/2004/07/ServicioTelratia")]
    public partial class ProfesionalData : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Unknown members received for ProfesionalData are kept here across round trips, separate
        /// from the three declared values.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// INSTITUCION, NOMBRE and TITULO are all optional strings that default to null when
        /// missing from incoming data.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string INSTITUCIONField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NOMBREField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TITULOField;
        
        /// <remarks/>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string INSTITUCION {
            get {
                return this.INSTITUCIONField;
            }
            set {
                // Reference comparison: setting the same instance is a no-op, while an equal but
                // distinct string notifies.
                if ((object.ReferenceEquals(this.INSTITUCIONField, value) != true)) {
                    this.INSTITUCIONField = value;
                    this.RaisePropertyChanged("INSTITUCION");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NOMBRE {
            get {
                return this.NOMBREField;
            }
            set {
                if ((object.ReferenceEquals(this.NOMBREField, value) != true)) {
                    this.NOMBREField = value;
                    // The event follows the store, so handlers observe the updated NOMBRE.
                    this.RaisePropertyChanged("NOMBRE");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TITULO {
            get {
                return this.TITULOField;
            }
            set {
                if ((object.ReferenceEquals(this.TITULOField, value) != true)) {
                    this.TITULOField = value;
                    // The literal must stay in step with the property name, since listeners match
                    // on this text.
                    this.RaisePropertyChanged("TITULO");
                }
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            // Snapshot of the handler list taken before the null test, for the same reason as in
            // the other two classes.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run synchronously on the setter's thread before the setter returns.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
