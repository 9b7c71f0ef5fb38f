/*
 * Writes one circuit's licence request as an indented XML file. Under a single root element it
 * writes, in a fixed order, an applicant address, structure addresses, an application, antennas,
 * antenna configurations, emissions, frequency lists, equipment, physical equipment, receivers,
 * transmitters, a licence, site data and compatibility records. Input comes from static lists on
 * Persistencia: Lista1A[0] is the applicant, and the index cir picks entries of CircuitosIds5A and
 * Circuitos5A. Each de-duplicating loop remembers only the last value written, so it drops only
 * consecutive repeats. The finally block clears Persistencia.AsociacionIds and closes the writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Keeps no state between calls beyond _mStrFileName, which each call to ImprimirFijoMovil
    /// overwrites with the target path; everything else the export needs is read from Persistencia
    /// and Funciones during that call.
    /// </summary>
    class XML_MT
    {
        //Variables locales
        string _mStrFileName;

        
        //PLANTILLA XML PARA EL SPECTRAPLUS
        public void ImprimirFijoMovil(string path, int cir)
        {
            // contador turns the zero-based circuit index into the one-based number written as
            // AP_COMMENT_INTERN, so cir 0 writes "1" and cir 2 writes "3".
            int contador = cir + 1;
            // The path is only kept in the field and handed to the writer, which creates the file
            // or overwrites an existing one at that path.
            _mStrFileName = path;
            // With a null encoding the writer produces UTF-8. It is created before the try, so if
            // the file cannot be opened the exception leaves before the finally block and
            // AsociacionIds is not cleared.
            XmlTextWriter Escritor = new XmlTextWriter(_mStrFileName, null);            
            // No exception is caught at this level. A missing list entry, a null field or an
            // unparseable number ends the export, runs the finally block and reaches the caller.
            try
            {
            // Funciones supplies every helper the sections below call: the RemoveDuplicates,
            // RemoveEstructures and RemoveEquipments filters, ReemplazarComas, the coordinate
            // conversions, and the values for the licence categories and the site location field.
            Funciones Logica = new Funciones();

            List<Clase_3A> ListaAntenas = new List<Clase_3A>();
            List<Clase_4A> ListaEquipos = new List<Clase_4A>();
            List<Clase_2A> ListaEstructura = new List<Clase_2A>();


            // The list returned by RemoveDuplicates drives only the EQUIP_ANTENNA records. The
            // configuration section further down walks the full Persistencia.Lista3A instead, so
            // rows this filter leaves out still take part there.
            ListaAntenas = Logica.RemoveDuplicates(Persistencia.Lista3A);           
            // The list returned by RemoveEstructures is read only by the SITE_DATA section; the
            // structure ADDRESS records walk the full Persistencia.Lista2A.
            ListaEstructura = Logica.RemoveEstructures(Persistencia.Lista2A);
            ListaEquipos = Logica.RemoveEquipments(Persistencia.Lista4A);


            // The circuit's stations are split by Tipo_Estacion into a fixed side (REPETIDOR,
            // FIJA) and a mobile side (MOVIL, PORTATIL). The comparisons are exact and
            // case-sensitive, so a station with any other value lands in neither list and gets no
            // EQUIP_PHYSICAL, TEC_COMP_SITE or TEC_COMP_SRV_CLS record. Id-driven sections such as
            // frequency lists, receivers and transmitters still include it. Both lists keep the
            // station order of ListaDatosPorEstacion, and the consecutive-repeat checks later
            // depend on that order.
            List<IdsMT> ListIdsFija = new List<IdsMT>();
            List<IdsMT> ListIdsMovil = new List<IdsMT>();
            foreach (IdsMT item in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                // The two tests are independent, but the accepted values do not overlap, so a
                // station enters at most one list.
                if(item.Tipo_Estacion== "REPETIDOR" || item.Tipo_Estacion == "FIJA")
                    ListIdsFija.Add(item);
                if (item.Tipo_Estacion == "MOVIL" || item.Tipo_Estacion == "PORTATIL")
                    ListIdsMovil.Add(item);
            }


            #region HEADER_DEL_DOCUMENTO
            // Six-space indentation only affects layout. Namespaces is switched off, and every
            // element below is started with an empty prefix and namespace, so no xmlns attributes
            // appear.
            Escritor.Formatting = Formatting.Indented;
            Escritor.Indentation = 6;
            Escritor.Namespaces = false;
            // WriteStartDocument emits the XML declaration. The root element opened next stays
            // open until the last WriteEndElement after the service class loops, so every record
            // in the file is its direct child.
            Escritor.WriteStartDocument();
            Escritor.WriteStartElement("", "SPECTRAPLUS", "");
            // The applicant ADDRESS reads only Lista1A[0], which must exist. NombreEmpresa,
            // DireccionEmpresa, CiudadEmpresa and ProvinciaEmpresa must be non-null because they
            // are upper-cased. Telephone, mail, AdManNumber and Ruc are written as stored.
            Escritor.WriteStartElement("", "ADDRESS", "");
            Escritor.WriteStartElement("", "AD_ID", ""); 
            // IdConsecionario is written here as AD_ID and again as AD_AD_ID in the LICENCE
            // record, so both records carry the same applicant id.
            Escritor.WriteString(Persistencia.Lista1A[0].IdConsecionario);
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_CRDATE", ""); 
            // Every CRDATE and LWRDATE value in this method is a fixed literal string, not the
            // current time, so exporting the same data twice gives the same text.
            Escritor.WriteString("2013-04-06T11:48:38-05:00");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_LWRDATE", ""); 
            Escritor.WriteString("2013-07-27T11:11:56-05:00");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_COMPANY", ""); 
            // Name, street, city and province are upper-cased in this record; the other applicant
            // fields keep their stored case.
            Escritor.WriteString(Persistencia.Lista1A[0].NombreEmpresa.ToUpper());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_STREET", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].DireccionEmpresa.ToUpper());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_CITY", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_COUNTY", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].ProvinciaEmpresa.ToUpper());
            Escritor.WriteEndElement();
            // District and suburb both repeat the upper-cased city; no separate district or suburb
            // field is read from Lista1A.
            Escritor.WriteStartElement("", "AD_DISTRICT", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_SUBURB", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_PHONE", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].TelefonoEmpresa);
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_E_MAIL", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].MailRepresentante);
            Escritor.WriteEndElement();
            // The applicant address is typed "L", while each structure address below is typed "S";
            // the remaining flags in this record are constants.
            Escritor.WriteStartElement("", "AD_TYPE", ""); 
            Escritor.WriteString("L");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_MAN_NUMBER", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].AdManNumber);
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_IS_ARCHIVE", ""); 
            Escritor.WriteString("N");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_TAX_ADMIN_NUM", ""); 
            Escritor.WriteString(Persistencia.Lista1A[0].Ruc);
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_CAT1", ""); 
            Escritor.WriteString("JUR");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_DATA_PRIVACY", ""); 
            Escritor.WriteString("0");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_UPDATE_STATUS", ""); 
            Escritor.WriteString("A");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_MORSE", ""); 
            Escritor.WriteString("0");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_USE_SIGNATURE", ""); 
            Escritor.WriteString("0");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AD_USE_STAMP", ""); 
            Escritor.WriteString("0");
            Escritor.WriteEndElement();
            // ACD_ACD_ID with the constant 1989 is the last child of every record this method
            // writes.
            Escritor.WriteStartElement("", "ACD_ACD_ID", ""); 
            Escritor.WriteString("1989");
            Escritor.WriteEndElement();            
            // Closes the applicant ADDRESS; the structure addresses follow as siblings under the
            // root.
            Escritor.WriteEndElement();
            #endregion
    

            //***************************APARTADO STATION(EN XML ADDRESS; UNICAMENTE PARA ESTACIONES FIJAS)*************///
            #region ESTRUCTURAS


            List<string> Ests = new List<string>();
            // Ests collects the Estructura of each station that has one, in station order and with
            // repeats kept; null entries are skipped. The SITE_DATA section walks the same list
            // later, so both sections visit structures in the same order.
            foreach (IdsMT Id5A in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                if (Id5A.Estructura != null)
                    Ests.Add(Id5A.Estructura);
            }

            // Est_Temp remembers only the structure last written, so repeats are dropped only when
            // they follow each other. Ests [A, A, B] writes A and B; [A, B, A] writes A, B and
            // then A again. It also stops a second Lista2A row with the same RegistroEstructura
            // from repeating the address right after the first.
            string Est_Temp = "";           
            foreach (string estructura in Ests)
            {
                foreach (Clase_2A Est in Persistencia.Lista2A)
                {
                    // A structure is matched by RegistroEstructura against every Lista2A row; one
                    // with no matching row writes nothing. Localidad, Parroquia, Provincia and
                    // Canton of the matched row must be non-null because they are upper-cased.
                    if (Est.RegistroEstructura == estructura && estructura != Est_Temp)
                    {
                        Est_Temp = estructura;
                        Escritor.WriteStartElement("", "ADDRESS", "");
                        Escritor.WriteStartElement("", "AD_ID", "");
                        Escritor.WriteString(Est.IdEstructura);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_SID_ID", "");
                        // SidId written here as SID_SID_ID is the same field the SITE_DATA section
                        // writes as SID_ID for that structure.
                        Escritor.WriteString(Est.SidId);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_CRDATE", "");
                        Escritor.WriteString("2013-07-13T14:46:59-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_LWRDATE", "");
                        Escritor.WriteString("2013-07-27T11:12:41-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_COMPANY", "");
                        // The company name is written as stored here, while the applicant address
                        // above upper-cases it.
                        Escritor.WriteString(Persistencia.Lista1A[0].NombreEmpresa);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_STREET", "");
                        Escritor.WriteString(Est.Localidad.ToUpper());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_CITY", "");
                        Escritor.WriteString(Est.Parroquia.ToUpper());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_COUNTY", "");
                        Escritor.WriteString(Est.Provincia.ToUpper());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_DISTRICT", "");
                        Escritor.WriteString(Est.Canton.ToUpper());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_SUBURB", "");
                        Escritor.WriteString(Est.Parroquia.ToUpper());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_TYPE", "");
                        Escritor.WriteString("S");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_IS_ARCHIVE", "");
                        Escritor.WriteString("N");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_DATA_PRIVACY", "");
                        Escritor.WriteString("0");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_DELIVERY_TYPE", "");
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_MORSE", "");
                        Escritor.WriteString("0");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_USE_SIGNATURE", "");
                        Escritor.WriteString("0");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_USE_STAMP", "");
                        Escritor.WriteString("0");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                        Escritor.WriteString("1989");
                        Escritor.WriteEndElement();
                        Escritor.WriteEndElement();
                    }
                }
            }
            #endregion

            //***************************REGISTRO DEL APPLICATION***********//
            Escritor.WriteStartElement("", "APPLICATION", "");
            // Most APPLICATION fields are literals. The value 22586 written as AP_ID and LI_LI_ID
            // is repeated as AP_AP_ID in EQUIPMENT, TEC_COMP_COMMON and TEC_COMP_SITE and as LI_ID
            // in LICENCE. These values stay equal only while every copy is changed together.
            Escritor.WriteStartElement("", "AP_ID", ""); 
            Escritor.WriteString("22586");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "SV_SV_ID", ""); 
            Escritor.WriteString("3");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "SS_SS_ID", ""); 
            Escritor.WriteString("302");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "LI_LI_ID", ""); 
            Escritor.WriteString("22586");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AP_NAME", ""); 
            Escritor.WriteString("0022586");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AP_ID_SRC_EXTERN", ""); 
            Escritor.WriteString("AVIS");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AP_VERSION_SUB", ""); 
            Escritor.WriteString("AVIS");
            Escritor.WriteEndElement();            
            Escritor.WriteStartElement("", "AP_REQUEST_TYPE", ""); 
            Escritor.WriteString("N");
            Escritor.WriteEndElement();           
                // AP_REF_NUMBER is written only when NumeroTramite is neither null nor empty;
                // otherwise the element is left out entirely.
                if (Persistencia.Lista1A[0].NumeroTramite != null)
                    if (Persistencia.Lista1A[0].NumeroTramite != "")
                    {
                        Escritor.WriteStartElement("", "AP_REF_NUMBER", "");
                        Escritor.WriteString(Persistencia.Lista1A[0].NumeroTramite);
                        Escritor.WriteEndElement();
                    }
            // Tipo_Amt maps the exact ObjetoSolicitud text, accents included: "Concesión" gives
            // "6", "Renovación" gives "2" and "Frecuencias Temporales" gives "1". Any other text
            // leaves it empty, and AP_CATEGORY is still written as an empty element.
            string Tipo_Amt = string.Empty;
            if (Persistencia.Lista1A[0].ObjetoSolicitud == "Concesión")
            {
                Tipo_Amt = "6";
            }
            if (Persistencia.Lista1A[0].ObjetoSolicitud == "Renovación")
            {
                Tipo_Amt = "2";
            }
            if (Persistencia.Lista1A[0].ObjetoSolicitud == "Frecuencias Temporales")
            {
                Tipo_Amt = "1";
            }
            Escritor.WriteStartElement("", "AP_CATEGORY", "");
            Escritor.WriteString(Tipo_Amt);
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AP_COMMENT_INTERN", "");
            // The one-based circuit number from contador goes into AP_COMMENT_INTERN, so the
            // internal comment is the only application field that differs between circuits.
            Escritor.WriteString(contador.ToString());
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
            Escritor.WriteString("1989");
            Escritor.WriteEndElement();            
            // Closes APPLICATION; nothing later reopens it.
            Escritor.WriteEndElement();         
     

            #region ANTENAS



            // One EQUIP_ANTENNA is written per entry of the filtered antenna list, in list order;
            // no station data is consulted here.
            int i = 0;
            while (i < ListaAntenas.Count())
            {
                // Ganancia is split on single spaces into a number and a unit. For "12,5 dbi",
                // antenal holds "12,5" and "dbi"; the number becomes "12.5" for EAN_GAIN, and the
                // unit decides EAN_REF_ANT. Ganancia must be non-null.
                string[] antenal = ListaAntenas[i].Ganancia.Split(' ');

                Escritor.WriteStartElement("", "EQUIP_ANTENNA", "");
                Escritor.WriteStartElement("", "EAN_ID", ""); 
                Escritor.WriteString(ListaAntenas[i].IdMarca);
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "EAN_CRDATE", ""); 
                Escritor.WriteString("2013-07-13T14:46:54-05:00");
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "EAN_LWRDATE", ""); 
                Escritor.WriteString("2013-07-23T09:08:22-05:00");
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "EAN_NAME", "");//SE EXTRAE EL MODELO                
                Escritor.WriteString(ListaAntenas[i].Modelo);
                Escritor.WriteEndElement();
                // EAN_TYPE is the upper-cased Tipo, so Tipo must be non-null as well.
                Escritor.WriteStartElement("", "EAN_TYPE", "");
                Escritor.WriteString(ListaAntenas[i].Tipo.ToUpper());
                Escritor.WriteEndElement();                
                Escritor.WriteStartElement("", "EAN_GAIN", "");
                Escritor.WriteString(antenal[0].Replace(",", "."));             
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "EAN_MANUFACTURE", "");
                Escritor.WriteString(ListaAntenas[i].Marca);
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "EAN_IS_ARCHIVE", "");
                Escritor.WriteString("N");
                Escritor.WriteEndElement();             
                // Exactly "dbi" gives "I" and exactly "dbd" gives "E"; any other unit writes no
                // EAN_REF_ANT. When Ganancia has no space, reading antenal[1] throws
                // IndexOutOfRangeException, which the empty catch absorbs, so the antenna is
                // written without that element and the export goes on.
                try
                {
                    if (antenal[1] == "dbi")
                    {
                        Escritor.WriteStartElement("", "EAN_REF_ANT", "");
                        Escritor.WriteString("I");  
                        Escritor.WriteEndElement();
                    }
                    if (antenal[1] == "dbd")
                    {
                        Escritor.WriteStartElement("", "EAN_REF_ANT", "");
                        Escritor.WriteString("E");  
                        Escritor.WriteEndElement();
                    }
                }
                catch (Exception){ }
             
                    // Only the first character of Polarizacion is kept, so "Vertical" writes "V".
                    // An empty value makes Substring throw and ends the export.
                    Escritor.WriteStartElement("", "EAN_POL", "");
                    Escritor.WriteString(ListaAntenas[i].Polarizacion.Substring(0,1));
                    Escritor.WriteEndElement();
                
                Escritor.WriteStartElement("", "EAN_AN_ELEV", ""); 
                Escritor.WriteString("0");
                Escritor.WriteEndElement();                 
                Escritor.WriteStartElement("", "EAN_COMMENT", ""); 
                Escritor.WriteString("REF");                
                Escritor.WriteEndElement();
                // EanIdent is copied unchanged; the comment field just above it is the constant
                // "REF" for every antenna.
                Escritor.WriteStartElement("", "EAN_ANT_IDENT", ""); 
                Escritor.WriteString(ListaAntenas[i].EanIdent);
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                Escritor.WriteString("1989");
                Escritor.WriteEndElement();               
                Escritor.WriteEndElement();
                i++;
            }
            #endregion



            #region ANTENAS_Y_CONFIGURACIÓN
            // element numbers the configuration records as they are written across the whole
            // circuit, starting at 1, and advances once per matched station and antenna pair. Only
            // the first pair can receive EAC_AN_H_EFF; with three matched pairs, the second and
            // third never do.
            int element = 1;
            // Every station is checked against every row of the full Lista3A, so a station whose
            // Antena matches two rows with the same Codigo produces two configurations. Stations
            // with a null Eac_id are skipped.
            foreach (IdsMT Ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                foreach (Clase_3A antenas in Persistencia.Lista3A)
                {
                    if (Ids.Eac_id != null)
                        if (Ids.Antena == antenas.Codigo)
                        {
                            Escritor.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");
                            Escritor.WriteStartElement("", "EAC_ID", "");
                            Escritor.WriteString(Ids.Eac_id);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                            // EQ_EQ_ID carries the station's Eq_id, the value the EQUIPMENT
                            // section writes as EQ_ID for that station.
                            Escritor.WriteString(Ids.Eq_id);
                            Escritor.WriteEndElement();
                            // For the station whose Eac_id is the literal 2392, EAN_EAN_ID is
                            // forced to the literal 2391 instead of the station's Ean_id. A second
                            // configuration with the literal ids 2396, 2397 and 2391 then follows
                            // this one.
                            if (Ids.Eac_id == "2392")
                            {
                                Escritor.WriteStartElement("", "EAN_EAN_ID", "");
                                Escritor.WriteString("2391");
                                Escritor.WriteEndElement();
                            }
                            else
                            {
                                Escritor.WriteStartElement("", "EAN_EAN_ID", "");
                                Escritor.WriteString(Ids.Ean_id);
                                Escritor.WriteEndElement();
                            }
                            Escritor.WriteStartElement("", "EAC_CRDATE", "");
                            Escritor.WriteString("2013-07-13T14:53:23-05:00 ");                       
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EAC_LWRDATE", "");
                            Escritor.WriteString("2013-07-13T14:53:24-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EAC_AN_H", "");                

                            // Height comes from the matched antenna row with commas turned into
                            // dots, so "30,5" writes "30.5"; Altura must be non-null.
                            Escritor.WriteString(antenas.Altura.Replace(",", "."));
                            Escritor.WriteEndElement();
                            if (element == 1)
                            {
                                // For the first pair, EAC_AN_H_EFF comes from the circuit's first
                                // repeater entry: its AlturaAntenaRepetidora with commas turned
                                // into dots, or "200" when that text is empty. The height must not
                                // be null. With no repeater entries, the element is omitted.
                                if (Persistencia.Circuitos5A[cir].ListaRepetidoras5A.Count != 0)
                                {
                                    if (Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora != "")
                                    {
                                        Escritor.WriteStartElement("", "EAC_AN_H_EFF", "");
                                        Escritor.WriteString(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora.Replace(",", "."));
                                        Escritor.WriteEndElement();
                                    }
                                    else
                                    {
                                        Escritor.WriteStartElement("", "EAC_AN_H_EFF", "");
                                        Escritor.WriteString("200");
                                        Escritor.WriteEndElement();
                                    }
                                }
                            }
                            Escritor.WriteStartElement("", "EAC_AN_POL", "");
                            Escritor.WriteString(antenas.Polarizacion.Substring(0,1));
                            Escritor.WriteEndElement();
                            // Azimut and Angulo are omitted only when they are exactly empty;
                            // otherwise they pass through ReemplazarComas before being written.
                            if (antenas.Azimut != string.Empty)
                            {
                                Escritor.WriteStartElement("", "EAC_AN_AZI", "");
                                Escritor.WriteString(Logica.ReemplazarComas(antenas.Azimut));
                                Escritor.WriteEndElement();
                            }
                            if (antenas.Angulo != string.Empty)
                            {

                                Escritor.WriteStartElement("", "EAC_AN_ELEV", "");
                                Escritor.WriteString(Logica.ReemplazarComas(antenas.Angulo));
                                Escritor.WriteEndElement();
                            }
                            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                            Escritor.WriteString("1989");
                            Escritor.WriteEndElement();
                            Escritor.WriteEndElement();
                            // The companion configuration repeats height, polarisation, azimuth
                            // and elevation from the same antenna row. Only its ids differ, and
                            // they are all literals.
                            if (Ids.Eac_id == "2392")
                            {
                                Escritor.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");
                                Escritor.WriteStartElement("", "EAC_ID", "");
                                Escritor.WriteString("2396");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                                Escritor.WriteString("2397");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EAN_EAN_ID", "");
                                Escritor.WriteString("2391");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EAC_CRDATE", "");
                                Escritor.WriteString("2013-07-13T14:53:23-05:00 ");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EAC_LWRDATE", "");
                                Escritor.WriteString("2013-07-13T14:53:24-05:00");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EAC_AN_H", "");

                                Escritor.WriteString(antenas.Altura.Replace(",", "."));
                                Escritor.WriteEndElement();
                                // The companion config shares element with its primary, so it gets
                                // EAC_AN_H_EFF exactly when the primary did, with the same "200"
                                // for an empty height.
                                if (element == 1)
                                {
                                    if (Persistencia.Circuitos5A[cir].ListaRepetidoras5A.Count != 0)
                                    {
                                        Escritor.WriteStartElement("", "EAC_AN_H_EFF", "");
                                        Escritor.WriteString(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora != "" ? Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora.Replace(",", ".") : "200");
                                        Escritor.WriteEndElement();
                                    }
                                }
                                Escritor.WriteStartElement("", "EAC_AN_POL", "");
                                Escritor.WriteString(antenas.Polarizacion.Substring(0, 1));
                                Escritor.WriteEndElement();
                                if (antenas.Azimut != string.Empty)
                                {
                                    Escritor.WriteStartElement("", "EAC_AN_AZI", "");
                                    Escritor.WriteString(Logica.ReemplazarComas(antenas.Azimut));
                                    Escritor.WriteEndElement();
                                }
                                if (antenas.Angulo != string.Empty)
                                {

                                    Escritor.WriteStartElement("", "EAC_AN_ELEV", "");
                                    Escritor.WriteString(Logica.ReemplazarComas(antenas.Angulo));
                                    Escritor.WriteEndElement();
                                }
                                Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                                Escritor.WriteString("1989");
                                Escritor.WriteEndElement();
                                Escritor.WriteEndElement();
                            }
                                // The counter advances once per matched pair, after the primary
                                // and any companion, so the companion never changes which pair
                                // counts as first.
                                element++;
                        }
                }
            }
            #endregion

          


            #region CLASES_DE_EMISION
            // This section, the frequency parse, the transmitter output and the compatibility mode
            // all read Lista5A[0] of the circuit, which must exist.
            string Id_Eqe_Temp = "";
            foreach (IdsMT id in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                foreach (Clase_4A emi in Persistencia.Lista4A)
                {
                    // One emission record per station with an Eqe_id matched in Lista4A.
                    // Id_Eqe_Temp stops a repeat when a station matches several Lista4A rows or
                    // consecutive stations share the Eqe_id. EQE_EMI is always the emission class
                    // of the circuit's first 5A entry.
                    if (id.Eqe_id != null && id.Equipo == emi.NEquipo)
                    {
                        if (Id_Eqe_Temp != id.Eqe_id)
                        {
                            Id_Eqe_Temp = id.Eqe_id;
                            Escritor.WriteStartElement("", "EQUIP_EMI", "");
                            Escritor.WriteStartElement("", "EQE_ID", "");
                            Escritor.WriteString(Id_Eqe_Temp);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                            Escritor.WriteString(id.Eq_id);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQE_CRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQE_LWRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQE_EMI", "");
                            Escritor.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].ClaseEmision);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                            Escritor.WriteString("1989");
                            Escritor.WriteEndElement();
                            Escritor.WriteEndElement();
                        }
                    }
                }
            }
            #endregion



            #region FRECUENCIAS

            //PARSING EN FRECUENCIAS
            string Banda_Rx = Persistencia.Circuitos5A[cir].Lista5A[0].BandaRx;
            // Receive and transmit bands come from the circuit's first 5A entry. Dots are turned
            // into commas before double.Parse, and the result is multiplied by 1,000,000, so a
            // band parsed as 150.25 becomes 150250000. Text that does not parse throws
            // FormatException and ends the export.
            double Freq_Rx = double.Parse(Banda_Rx.Replace('.', ','));
            Freq_Rx = Freq_Rx * (1000000);

            string Banda_Tx = Persistencia.Circuitos5A[cir].Lista5A[0].BandaTX;
            double Freq_Tx = double.Parse(Banda_Tx.Replace('.', ','));
            Freq_Tx = Freq_Tx * (1000000);

            string Anchura = Persistencia.Circuitos5A[cir].Lista5A[0].AnchuraBanda;
            // The bandwidth is scaled by 1000, so a width parsed as 12.5 becomes 12500. That
            // number is written as channel spacing and RF bandwidth in every frequency list and as
            // EQ_RF_BWIDTH in every EQUIPMENT record, always beside the literal unit kHz.
            double Anch = double.Parse(Anchura.Replace('.', ','));
            Anch = Anch * (1000);

            //LISTA DE FRECUENCIAS
            //NODOS PARA LISTA DE FRECUENCIAS
            foreach (IdsMT id in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                // One EQUIP_FREQ_LIST is written per station with a non-null Efl_id, with no
                // repeat check, so two stations sharing an Efl_id write two lists.
                if (id.Efl_id != null)
                {                     
                    Escritor.WriteStartElement("", "EQUIP_FREQ_LIST", "");
                    Escritor.WriteStartElement("", "EFL_ID", "");
                    Escritor.WriteString(id.Efl_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                    Escritor.WriteString(id.Eq_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:59-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_LWRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:59-05:00");
                    Escritor.WriteEndElement();
                    // The frequency depends on station kind and Equip_type. FIJA with T writes the
                    // receive band and with R the transmit band; REPETIDOR is reversed, T writing
                    // the transmit band and R the receive band; MOVIL with T writes the receive
                    // band. Any other pair, such as MOVIL with R or any PORTATIL, writes the list
                    // without EFL_FREQ. With receive 150.25 and transmit 155.5, a fixed
                    // transmitter and a repeater receiver both write 150250000.
                    if (id.Tipo_Estacion == "FIJA")
                    {
                        if (id.Equip_type == "T")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Rx.ToString());
                            Escritor.WriteEndElement();
                        }
                        if (id.Equip_type == "R")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Tx.ToString());
                            Escritor.WriteEndElement();
                        }
                    }
                    if (id.Tipo_Estacion == "REPETIDOR")
                    {
                        if (id.Equip_type == "T")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Tx.ToString());
                            Escritor.WriteEndElement();
                        }
                        if (id.Equip_type == "R")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Rx.ToString());
                            Escritor.WriteEndElement();
                        }
                    }
                    if (id.Tipo_Estacion == "MOVIL")
                    {
                        if (id.Equip_type == "T")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Rx.ToString());
                            Escritor.WriteEndElement();
                        }
                    }
                    // The remaining fields are the same for every list: literal units, the "0-24"
                    // operating hours and the scaled bandwidth twice.
                    Escritor.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                    Escritor.WriteString("MHz");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_FREQ_UNIT", "");
                    Escritor.WriteString("M");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_CHANNEL_SPACE", "");
                    Escritor.WriteString(Anch.ToString());
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_CHANNEL_SPACE_DUNIT", "");
                    Escritor.WriteString("kHz");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_OP_HOUR", "");
                    Escritor.WriteString("0-24");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_RF_BWIDTH", "");
                    Escritor.WriteString(Anch.ToString());
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EFL_RF_BWIDTH_DUNIT", "");
                    Escritor.WriteString("kHz");
                    Escritor.WriteEndElement();                    
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();    
                    Escritor.WriteEndElement();                

                    //AQUI COMENZARÍA EL CONDICIONAL DE EXISTIR OTRA FRECUENCIA CIRCUITOS REPETIDORES MULT TXT 179A
                    //SI SE INCLUYE UN NUEVO RECEPTOR NECESARIO TAMBIÉN EL FREQ LIST (TRANSMISION REPETIDOR)
                    if (id.Efl_id == "2394")
                    {
                        // When the station's Efl_id is the literal 2394, a second list with the
                        // literal id 2398 on equipment 2397 follows. It carries the transmit band
                        // only when the station is MOVIL; for any other kind it is written without
                        // EFL_FREQ.
                        Escritor.WriteStartElement("", "EQUIP_FREQ_LIST", "");
                        Escritor.WriteStartElement("", "EFL_ID", "");
                        Escritor.WriteString("2398");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                        Escritor.WriteString("2397");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_CRDATE", "");
                        Escritor.WriteString("2013-07-13T14:46:59-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_LWRDATE", "");
                        Escritor.WriteString("2013-07-13T14:46:59-05:00");
                        Escritor.WriteEndElement();
                        if (id.Tipo_Estacion == "MOVIL")
                        {
                            Escritor.WriteStartElement("", "EFL_FREQ", "");
                            Escritor.WriteString(Freq_Tx.ToString());
                            Escritor.WriteEndElement();
                        }
                        Escritor.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                        Escritor.WriteString("MHz");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_FREQ_UNIT", "");
                        Escritor.WriteString("M");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_CHANNEL_SPACE", "");
                        Escritor.WriteString(Anch.ToString());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_CHANNEL_SPACE_DUNIT", "");
                        Escritor.WriteString("kHz");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_OP_HOUR", "");
                        Escritor.WriteString("0-24");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_RF_BWIDTH", "");
                        Escritor.WriteString(Anch.ToString());
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EFL_RF_BWIDTH_DUNIT", "");
                        Escritor.WriteString("kHz");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                        Escritor.WriteString("1989");
                        Escritor.WriteEndElement();
                        Escritor.WriteEndElement();                     
                    }
                }
            }
            #endregion


            //************************EQUIPO************************//       
            #region EQUIPOS


            string Id_Eqp_Temp = "";         
            // One EQUIPMENT is written per station whose non-null Eq_id matches a Lista4A row by
            // Equipo and NEquipo. Id_Eqp_Temp drops a repeat when a station matches several
            // Lista4A rows or when consecutive stations share an Eq_id.
            foreach (IdsMT id in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                foreach (Clase_4A equip in Persistencia.Lista4A)
                {
                    if (id.Eq_id != null && id.Equipo == equip.NEquipo)
                    {
                        if (Id_Eqp_Temp != id.Eq_id)
                        {
                            Id_Eqp_Temp = id.Eq_id;
                            Escritor.WriteStartElement("", "EQUIPMENT", "");
                            Escritor.WriteStartElement("", "EQ_ID", "");
                            Escritor.WriteString(Id_Eqp_Temp);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_EQP_ID", "");
                            // EQP_EQP_ID carries the station's Eqp_id, the value the
                            // physical-equipment section writes as EQP_ID.
                            Escritor.WriteString(id.Eqp_id);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "AP_AP_ID", "");
                            Escritor.WriteString("22586");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_CRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_LWRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_EQUIP_TYPE", "");
                            // EQ_EQUIP_TYPE is the station's Equip_type, the same T or R that
                            // selects frequencies, receivers and transmitters elsewhere in this
                            // method.
                            Escritor.WriteString(id.Equip_type);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_COMMENT", "");
                            // EQ_COMMENT holds the matched row's Potencia with commas turned into
                            // dots, so "25,5" writes "25.5"; Potencia must be non-null.
                            Escritor.WriteString(equip.Potencia.Replace(",", "."));
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_MODULATION", "");
                            Escritor.WriteString(equip.Modulacion);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_RF_BWIDTH", "");
                            Escritor.WriteString(Anch.ToString());
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_RF_BWIDTH_DUNIT", "");
                            Escritor.WriteString("kHz");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_IF_DUNIT", "");
                            Escritor.WriteString("Hz");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", "");
                            Escritor.WriteString("MBit/s");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                            Escritor.WriteString("1989");
                            Escritor.WriteEndElement();
                            Escritor.WriteEndElement();
   
                            // Equipment 2397 is the companion that config 2396, frequency list
                            // 2398 and receiver 2399 all point to. It is always type "R" and
                            // copies the power, modulation and bandwidth of the equipment matched
                            // for station 2393. It is written once, with that station's EQUIPMENT.
                            if (id.Eq_id == "2393")//PARA CUANDO HAY CIRCUITO MULTIFRECUENCIA Y TXT 179A REP
                            {
                                Escritor.WriteStartElement("", "EQUIPMENT", "");
                                Escritor.WriteStartElement("", "EQ_ID", "");
                                Escritor.WriteString("2397");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("","EQP_EQP_ID", "");
                                // The companion reuses the Eqp_id of station 2393, so both
                                // EQUIPMENT records carry the same EQP_EQP_ID.
                                Escritor.WriteString(id.Eqp_id);        
                                Escritor.WriteEndElement();             
                                Escritor.WriteStartElement("", "AP_AP_ID", "");
                                Escritor.WriteString("22586");       
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_CRDATE", "");
                                Escritor.WriteString("2013-07-13T14:46:59-05:00");      
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_LWRDATE", "");
                                Escritor.WriteString("2013-07-13T14:46:59-05:00");  
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_EQUIP_TYPE", "");
                                Escritor.WriteString("R");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_COMMENT", "");
                                Escritor.WriteString(equip.Potencia.Replace(",", "."));
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_MODULATION", "");
                                Escritor.WriteString(equip.Modulacion);
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("","EQ_RF_BWIDTH", "");
                                Escritor.WriteString(Anch.ToString());
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_RF_BWIDTH_DUNIT", "");
                                Escritor.WriteString("kHz");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_IF_DUNIT", "");
                                Escritor.WriteString("Hz");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", "");
                                Escritor.WriteString("MBit/s");
                                Escritor.WriteEndElement();
                                Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                                Escritor.WriteString("1989");             
                                Escritor.WriteEndElement();
                                Escritor.WriteEndElement();                               
                            }
                            }
                        }
                    }
                }
            #endregion



            #region EQIPO_FÍSICO
            // One EQUIP_PHYSICAL is written per fixed-side station that matches a Lista4A row,
            // dropping a repeat only when it has the same Eqp_id as the record just written. There
            // is no null check on Eqp_id here, and a station with no matching Lista4A row writes
            // nothing.
            string Eqp_Temp = "";
            foreach (IdsMT id in ListIdsFija)
            {
                foreach (Clase_4A equip in Persistencia.Lista4A)
                {
                    if (id.Equipo == equip.NEquipo)
                    {
                        if (Eqp_Temp != id.Eqp_id)
                        {
                            Eqp_Temp = id.Eqp_id;
                            Escritor.WriteStartElement("", "EQUIP_PHYSICAL", "");
                            Escritor.WriteStartElement("", "EQP_ID", "");
                            Escritor.WriteString(Eqp_Temp);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "TCS_TCS_ID", "");
                            // TCS_TCS_ID carries the station's Tcs_id, the value the site section
                            // writes as TCS_ID.
                            Escritor.WriteString(id.Tcs_id);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_CRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_LWRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();

                            // The fixed-side type maps the Lista4A row's Tipo: "Repetidor" gives
                            // RP, and "Fija", "Móvil" or null give FX. Any other text, such as
                            // "Portátil" or an empty string, leaves Tipo empty, and EQP_EQUIP_TYPE
                            // is written empty.
                            string Tipo = string.Empty;
                            if (equip.Tipo == "Repetidor")
                            {
                                Tipo = "RP";
                            }
                            if (equip.Tipo == "Fija" || equip.Tipo == "Móvil" || equip.Tipo == null)
                            {
                                Tipo = "FX";
                            }
                            Escritor.WriteStartElement("", "EQP_EQUIP_TYPE", "");
                            Escritor.WriteString(Tipo);
                            Escritor.WriteEndElement();

                            Escritor.WriteStartElement("", "EQP_EQUIP_IDENT", "");
                            Escritor.WriteString(equip.Codigo);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_EQUIP_PROD", "");
                            Escritor.WriteString(equip.Marca);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_EQUIP_MODEL", "");
                            Escritor.WriteString(equip.Modelo);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", "");
                            Escritor.WriteString("W");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                            Escritor.WriteString("1989");
                            Escritor.WriteEndElement();
                            Escritor.WriteEndElement();
                        }
                    }
                }
            }

            //CONDICIONAL PARA METER NODO DE EQIPO FÍSICO DE TERCERA TERMINAL
            Eqp_Temp = "";
            // Because Eqp_Temp was cleared just above, the first mobile-side record is written
            // even when its Eqp_id equals the last fixed one.
            foreach (IdsMT id in ListIdsMovil)//MOVIL Y PORTÁTIL
            {
                foreach (Clase_4A equip in Persistencia.Lista4A)
                {
                    if (id.Equipo == equip.NEquipo)
                    {
                        if (Eqp_Temp != id.Eqp_id)
                        {
                            Eqp_Temp = id.Eqp_id;
                            Escritor.WriteStartElement("", "EQUIP_PHYSICAL", "");
                            Escritor.WriteStartElement("", "EQP_ID", "");
                            Escritor.WriteString(Eqp_Temp);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "TCS_TCS_ID", "");
                            Escritor.WriteString(id.Tcs_id);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_CRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "EQP_LWRDATE", "");
                            Escritor.WriteString("2013-07-13T14:46:59-05:00");
                            Escritor.WriteEndElement();

                        // The mobile-side type mapping differs from the fixed one: "Portátil"
                        // gives PT, "Móvil" gives MOBILE and an empty string gives FX. Null or any
                        // other text writes an empty EQP_EQUIP_TYPE.
                        string Tipo = string.Empty;
                        if (equip.Tipo == "Portátil")
                        {
                            Tipo = "PT";
                        }
                        if (equip.Tipo == "Móvil")
                        {
                            Tipo = "MOBILE";
                        }
                        if (equip.Tipo == "")
                        {
                            Tipo = "FX";
                        }
                        Escritor.WriteStartElement("", "EQP_EQUIP_TYPE", "");
                        Escritor.WriteString(Tipo);
                        Escritor.WriteEndElement();

                        Escritor.WriteStartElement("", "EQP_EQUIP_IDENT", "");
                        Escritor.WriteString(equip.Codigo);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EQP_EQUIP_PROD", "");
                        Escritor.WriteString(equip.Marca);
                        Escritor.WriteEndElement();

                        // EQP_TYPE_APROV_NO is written only for mobile-side physical equipment,
                        // always as "1".
                        Escritor.WriteStartElement("", "EQP_TYPE_APROV_NO", "");
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();

                        Escritor.WriteStartElement("", "EQP_EQUIP_MODEL", "");
                        Escritor.WriteString(equip.Modelo);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", "");
                        Escritor.WriteString("W");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                        Escritor.WriteString("1989");
                        Escritor.WriteEndElement();
                        Escritor.WriteEndElement();
                    }
                }
            }
            }

            #endregion

            #region RECEPTOR
            // One EQUIP_RECEIVER is written per station with Equip_type R and a non-null Erx_id,
            // in station order and without a repeat check. The loss and sensitivity values are the
            // same literals for every receiver.
            foreach (IdsMT id in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                int cont = 1;
                if (id.Equip_type == "R" && id.Erx_id != null)
                {
                    Escritor.WriteStartElement("", "EQUIP_RECEIVER", "");
                    Escritor.WriteStartElement("", "ERX_ID", "");
                    Escritor.WriteString(id.Erx_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                    Escritor.WriteString(id.Eq_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:48:25-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_LWRDATE", "");
                    Escritor.WriteString("2013-07-27T11:23:24-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MPL", "");
                    Escritor.WriteString("0.00000000000000245");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MPL_DUNIT", "");
                    Escritor.WriteString("dBm");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MIN_SENSE", "");
                    Escritor.WriteString("0.0010839269140212");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MIN_SENSE_DUNIT", "");
                    Escritor.WriteString("uV");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();              
                    Escritor.WriteEndElement();

                }
                // A transmitting station whose Etx_id is the literal 2395 also writes the
                // companion receiver 2399 on equipment 2397. This sits beside the companion
                // configuration, frequency list and EQUIPMENT written above for their own trigger
                // ids.
                if (id.Equip_type == "T" && id.Etx_id == "2395" && cont == 1)//REFERENTE A MULTIFRECUENCIA CON EQUIPO ANEXO
                {
                    Escritor.WriteStartElement("", "EQUIP_RECEIVER", "");
                    Escritor.WriteStartElement("", "ERX_ID", "");
                    Escritor.WriteString("2399");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                    Escritor.WriteString("2397");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:48:25-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_LWRDATE", "");
                    Escritor.WriteString("2013-07-27T11:23:24-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MPL", "");
                    Escritor.WriteString("0.00000000000000245");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MPL_DUNIT", "");
                    Escritor.WriteString("dBm");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MIN_SENSE", "");
                    Escritor.WriteString("0.0010839269140212");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ERX_MIN_SENSE_DUNIT", "");
                    Escritor.WriteString("uV");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                    Escritor.WriteEndElement();
                    cont++;
                
                }
            }
            #endregion

           



            #region TRANSMISOR
            // One EQUIP_TRANSMITTER is written per station with Equip_type T and a non-null
            // Etx_id, with no repeat check. Every transmitter gets the same output power, the
            // PotenciaSalida of the circuit's first 5A entry, written as stored.
            foreach (IdsMT id in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
            {
                if (id.Equip_type == "T" && id.Etx_id != null)
                {
                    Escritor.WriteStartElement("", "EQUIP_TRANSMITTER", "");
                    Escritor.WriteStartElement("", "ETX_ID", "");
                    Escritor.WriteString(id.Etx_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "EQ_EQ_ID", "");
                    Escritor.WriteString(id.Eq_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ETX_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:48:25-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ETX_LWRDATE", "");
                    Escritor.WriteString("2013-07-27T11:23:24-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ETX_POW_TYPE", "");
                    Escritor.WriteString("I");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ETX_EQ_OUTPUT", "");
                    Escritor.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].PotenciaSalida);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ETX_EQ_OUTPUT_DUNIT", "");
                    Escritor.WriteString("W");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                    Escritor.WriteEndElement();
                }
            }
            #endregion


            //*************************LICENCIA************************//
            #region LICENCIAS

            string categoriaPago = Logica.ValorUsoFrecuencias();//VALOR PARA TASAS
            // categoriaPago and categoriaLicencia are both computed before the LICENCE record
            // opens and are written as LI_PAY_CATEGORY and LI_CAT.
            string categoriaLicencia = Logica.ValorTipoUsoMt();
            // Exactly one LICENCE is written. Its LI_ID repeats the literal used as LI_LI_ID in
            // the application, and AD_AD_ID repeats the applicant address AD_ID.
            Escritor.WriteStartElement("", "LICENCE", "");
                    Escritor.WriteStartElement("", "LI_ID", "");
                    Escritor.WriteString("22586");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "AD_AD_ID", "");
                    Escritor.WriteString(Persistencia.Lista1A[0].IdConsecionario);
                    Escritor.WriteEndElement();
                if (Persistencia.Lista1A[0].FechaTramite != null)
                    if (Persistencia.Lista1A[0].FechaTramite != "")
                    {
                        Escritor.WriteStartElement("", "LI_REQ_DATE", "");
                        // A fixed noon time with a -05:00 offset is appended to FechaTramite as
                        // given, so the stored text must be the date part of an ISO 8601 timestamp
                        // for the result to be one. A null or empty FechaTramite leaves
                        // LI_REQ_DATE out.
                        Escritor.WriteString(Persistencia.Lista1A[0].FechaTramite + "T12:00:00-05:00");
                        Escritor.WriteEndElement();
                    }
                    Escritor.WriteStartElement("", "LI_PAY_CATEGORY", "");
                    Escritor.WriteString(categoriaPago);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "LI_CAT", "");
                    Escritor.WriteString(categoriaLicencia);
                    Escritor.WriteEndElement();
                    // Only "Frecuencias Temporales", matched exactly, adds the period fields: 90
                    // with category T and unit 1. Every other request kind writes no period.
                    if (Persistencia.Lista1A[0].ObjetoSolicitud == "Frecuencias Temporales")
                    {
                        Escritor.WriteStartElement("", "LI_PERIOD", "");
                        Escritor.WriteString("90");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "LI_PERIOD_CAT", "");
                        Escritor.WriteString("T");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "LI_PERIOD_UNIT", "");
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                    }

                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                Escritor.WriteEndElement();                                                           
            #endregion



            #region COORDENADAS_DE_LA_ESTACIÓN
            //CÓDIGO QUE RECORRE UN BUCLE ASOCIANDO LOS ID Y NOMBRES DE LOS ELEMENTOS 2A A LISTA_IDS PARA MOVER DATOS AL XML
            string Id_Est_Temp = string.Empty;
            // SITE_DATA walks Ests again with its own last-written tracker but matches against the
            // filtered ListaEstructura. The same consecutive-repeat rule applies as for the
            // structure addresses.
            foreach (string estructura in Ests)
            {
                // j indexes the de-duplicated ListaEstructura, not Persistencia.Lista2A.
                for (int j = 0; j < ListaEstructura.Count; j++)
                {
                    if (ListaEstructura[j].RegistroEstructura == estructura && estructura != Id_Est_Temp)
                    {
                        Id_Est_Temp = estructura;
                        // The result of ValorEstructura for the matched row is written as SID_LOC.
                        string Provincia = Logica.ValorEstructura(ListaEstructura[j]);
                        Escritor.WriteStartElement("", "SITE_DATA", "");
                        Escritor.WriteStartElement("", "SID_ID", "");
                        // SID_ID takes SidId from the filtered row, the same field the structure
                        // ADDRESS section wrote as SID_SID_ID.
                        Escritor.WriteString(ListaEstructura[j].SidId);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_CRDATE", ""); 
                        Escritor.WriteString("2013-07-12T14:54:02-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LWRDATE", "");
                        Escritor.WriteString("2013-07-12T14:54:02-05:00");
                        Escritor.WriteEndElement();
                        // Each degree and minute part passes through ReemplazarComas. The
                        // longitude hemisphere is always the literal W, while the latitude
                        // hemisphere comes from UbicacionLatitud.
                        Escritor.WriteStartElement("", "SID_LONG_DEG", "");
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].GradoLongitud));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LONG_E_W", "");
                        Escritor.WriteString("W");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LONG_MIN", "");
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].MinutoLongitud));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LONG_SEC", "");
                        // After ReemplazarComas, every apostrophe is removed from the seconds
                        // text, for longitude and latitude alike.
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].SegundoLongitud).Replace("'",""));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LAT_DEG", "");
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].GradoLatitud));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LAT_N_S", "");
                        Escritor.WriteString(ListaEstructura[j].UbicacionLatitud);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LAT_MIN", "");
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].MinutoLatitud));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LAT_SEC", "");
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].SegundoLatitud).Replace("'", ""));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_H_NN", ""); 
                        Escritor.WriteString(Logica.ReemplazarComas(ListaEstructura[j].AlturaEstructura));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LOC", "");
                        Escritor.WriteString(Provincia);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_COMMENT", ""); 
                        Escritor.WriteString("OK");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_IS_ARCHIVE", ""); 
                        Escritor.WriteString("N");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_COST_CATEGORY", ""); 
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_CAT1", ""); 
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_NOISE_CODE", ""); 
                        Escritor.WriteString("3");
                        Escritor.WriteEndElement();
                        string codE = ListaEstructura[j].CodigoEstructura;
                        // SID_SITE_IDENT is written only when CodigoEstructura is longer than four
                        // characters: a five-character code is written and a four-character one is
                        // left out. CodigoEstructura must be non-null.
                        if (codE.Length > 4)
                        {
                            Escritor.WriteStartElement("", "SID_SITE_IDENT", "");
                            Escritor.WriteString(ListaEstructura[j].CodigoEstructura);
                            Escritor.WriteEndElement();
                        }
                        // The values returned by ConvertirLongitud and ConvertirLatitud are turned
                        // into text with the current culture and then pass through
                        // ReemplazarComas.
                        Escritor.WriteStartElement("", "SID_LONG", "");
                        Escritor.WriteString(Logica.ReemplazarComas(Logica.ConvertirLongitud(ListaEstructura[j]).ToString()));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_LAT", "");
                        Escritor.WriteString(Logica.ReemplazarComas(Logica.ConvertirLatitud(ListaEstructura[j]).ToString()));
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                        Escritor.WriteString("1989");
                        Escritor.WriteEndElement();
                        Escritor.WriteEndElement();
                    }
                }
            }
            #endregion
           


            //*************************APARTADO DE COMPATIBILIDAD************************//
            #region TEC_COMPATIBILITY_SRV_COMP


            Escritor.WriteStartElement("", "TEC_COMP_COMMON", ""); 
            // TEC_COMP_COMMON is written once per export, with the literal TCC_ID 17728 and the
            // application literal as AP_AP_ID.
            Escritor.WriteStartElement("", "TCC_ID", ""); 
            Escritor.WriteString("17728");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "AP_AP_ID", ""); 
            Escritor.WriteString("22586");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "TCC_CRDATE", ""); 
            Escritor.WriteString("2013-07-27T11:23:24-05:00");
            Escritor.WriteEndElement();
            Escritor.WriteStartElement("", "TCC_LWRDATE", ""); 
            Escritor.WriteString("2013-07-27T11:23:24-05:00");
            Escritor.WriteEndElement();
            // Only the exact text "Símplex", accent included, writes network name 1 and service
            // type Simplex. Any other ModoOperacion, including empty, writes name 2 and type NA.
            if (Persistencia.Circuitos5A[cir].Lista5A[0].ModoOperacion == "Símplex")
            {
                Escritor.WriteStartElement("", "TCC_NW_NAME", "");
                Escritor.WriteString("1");
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "TCC_NW_SERVICE_TYPE", "");
                Escritor.WriteString("Simplex");
                Escritor.WriteEndElement();
            }
            else
            {
                Escritor.WriteStartElement("", "TCC_NW_NAME", ""); 
                Escritor.WriteString("2");
                Escritor.WriteEndElement();
                Escritor.WriteStartElement("", "TCC_NW_SERVICE_TYPE", ""); 
                Escritor.WriteString("NA");
                Escritor.WriteEndElement();
            }           
            Escritor.WriteStartElement("", "ACD_ACD_ID", "");
            Escritor.WriteString("1989");
            Escritor.WriteEndElement();           
            Escritor.WriteEndElement();
        #endregion




            #region TEC_COMP_SITE

        //ESTE APARTADO SE MANTIENE SIN VARIANZAS PARA EL SPECTRAPLUS YA QUE SU FUNCIÓN ES ASOCIAR ESTAION CON ADRESS


            #region IDS_ID (IDS_NAME   MUNICIPALITY    AREA)


            string Id_Sitio_Temp = "";
            // contT numbers repeaters and contP fixed sites; contMove and contPort number mobiles
            // and portables. contSiti stays 1 until a site writes TCS_AREA_DESC. As a result, the
            // province description goes to at most one fixed or mobile site, while every repeater
            // writes it.
            int contT = 1;
            int contP = 1;

            int contMove = 1;
            int contPort = 1;

            int contSiti = 1;
            // Fixed-side sites are matched against every Lista2A row by TcsId, so a fixed station
            // whose Tcs_id matches no structure row gets no TEC_COMP_SITE.
            foreach (IdsMT id in ListIdsFija)
            {
                foreach (Clase_2A estrucs in Persistencia.Lista2A)
                {
                    // A fixed or repeater site is written when its Tcs_id matches a Lista2A TcsId
                    // and differs from the last site written. Id_Sitio_Temp carries on into the mobile
                    // and service-class loops.
                    if (id.Tcs_id == estrucs.TcsId && id.Tcs_id != Id_Sitio_Temp)
                    {
                        Id_Sitio_Temp = id.Tcs_id;
                        Escritor.WriteStartElement("", "TEC_COMP_SITE", "");
                        Escritor.WriteStartElement("", "TCS_ID", "");
                        Escritor.WriteString(id.Tcs_id);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AP_AP_ID", "");
                        Escritor.WriteString("22586");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "SID_SID_ID", "");
                        // SID_SID_ID and AD_AD_ID_SI come from the station's Sid_id and Ad_id, not
                        // from the matched Lista2A row.
                        Escritor.WriteString(id.Sid_id);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "AD_AD_ID_SI", "");
                        Escritor.WriteString(id.Ad_id);
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "TCS_CRDATE", "");
                        Escritor.WriteString("2013-07-13T14:46:54-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "TCS_LWRDATE", "");
                        Escritor.WriteString("2013-07-13T14:46:59-05:00");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "TCS_TYPE", "");
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                        Escritor.WriteStartElement("", "TCS_NUM", "");
                        Escritor.WriteString("1");
                        Escritor.WriteEndElement();
                        // Repeater names add a single "0" before the counter: the first is
                        // "REPETIDOR- 01" and the tenth "REPETIDOR- 010". Every repeater writes
                        // the circuit's province as TCS_AREA_DESC and moves contSiti past 1.
                        if (id.Tipo_Estacion == "REPETIDOR")
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 0" + contT);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "TCS_REF_NUMBER", "");
                            // TCS_REF_NUMBER uses the invariant culture, so the counter appears as
                            // plain digits whatever the machine's culture.
                            Escritor.WriteString(contT.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "TCS_AREA_DESC", "");
                            Escritor.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia);
                            Escritor.WriteEndElement();
                            contT++;
                            contSiti++;
                        }
                        if (id.Tipo_Estacion == "FIJA")
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 0" + contP);
                            Escritor.WriteEndElement();
                            Escritor.WriteStartElement("", "TCS_REF_NUMBER", "");
                            Escritor.WriteString(contP.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            Escritor.WriteEndElement();
                            contP++;
                            // A fixed site writes the province only while contSiti is still 1. If
                            // a repeater came first, no fixed site writes it. If a fixed site came
                            // first, it writes it and later fixed sites do not, although later
                            // repeaters still do.
                            if (contSiti == 1)//contSiti en lugar de contener el provincial por que se despleg+o en fija y dientro el provincial
                            {
                                Escritor.WriteStartElement("", "TCS_AREA_DESC", "");
                                Escritor.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia);
                                Escritor.WriteEndElement();
                                contSiti++;
                            }
                        }
                        Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                        Escritor.WriteString("1989");
                        Escritor.WriteEndElement();
                        Escritor.WriteEndElement();
                    }
                }
            }

            // Mobile-side sites need only a non-null Tcs_id that differs from the last site
            // written, including the last fixed site. They are not checked against Lista2A and
            // carry no SID_SID_ID or AD_AD_ID_SI. TCS_NUM is "2" here and "1" for fixed sites.
            foreach (IdsMT id in ListIdsMovil)
            {
                if (id.Tcs_id != null && id.Tcs_id != Id_Sitio_Temp)
                {
                    Id_Sitio_Temp = id.Tcs_id;
                    Escritor.WriteStartElement("", "TEC_COMP_SITE", "");
                    Escritor.WriteStartElement("", "TCS_ID", "");
                    Escritor.WriteString(id.Tcs_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "AP_AP_ID", "");
                    Escritor.WriteString("22586");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:54-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_LWRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:59-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_TYPE", "");
                    Escritor.WriteString("1");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_NUM", "");
                    Escritor.WriteString("2");
                    Escritor.WriteEndElement();
                    if (id.Tipo_Estacion == "MOVIL")
                    {
                        // Mobile names pad the counter to three digits: 7 gives "MOVIL- 007", 42
                        // gives "MOVIL- 042" and 123 gives "MOVIL- 123". Only a mobile numbered
                        // below 10 can write the province, and only if no earlier site has.
                        if (contMove < 10)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 00" + contMove);
                            Escritor.WriteEndElement();
                            if (contSiti == 1)//EN CASO DE QUE EXISTA SEGUNDO CIRCUITO
                            {
                                Escritor.WriteStartElement("", "TCS_AREA_DESC", "");
                                Escritor.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia);
                                Escritor.WriteEndElement();
                                contSiti++;
                            }
                        }
                        if (contMove >= 10 && contMove < 100)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 0" + contMove);
                            Escritor.WriteEndElement();
                        }
                        if (contMove >= 100)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- " + contMove);
                            Escritor.WriteEndElement();
                        }
                        Escritor.WriteStartElement("", "TCS_REF_NUMBER", "");
                        Escritor.WriteString(contMove.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        Escritor.WriteEndElement();

                        // TCS_MMSI "G" is written for a mobile whose Ean_id is the literal 2391,
                        // and only when the circuit is not the first one (cir 0).
                        if (id.Ean_id == "2391" && cir != 0)
                        {
                            Escritor.WriteStartElement("", "TCS_MMSI", "");
                            Escritor.WriteString("G");
                            Escritor.WriteEndElement();
                        }                    
                        contMove++;
                    }
                    if (id.Tipo_Estacion == "PORTATIL")
                    {
                        // Portable names use the same three-digit padding with their own counter,
                        // so the first portable is "PORTATIL- 001" even after several mobiles.
                        // Portables never write the province or TCS_MMSI.
                        if (contPort < 10)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 00" + contPort);
                            Escritor.WriteEndElement();
                        }
                        if (contPort >= 10 && contPort < 100)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- 0" + contPort);
                            Escritor.WriteEndElement();
                        }
                        if (contPort >= 100)
                        {
                            Escritor.WriteStartElement("", "TCS_NAME", "");
                            Escritor.WriteString(id.Tipo_Estacion + "- " + contPort);
                            Escritor.WriteEndElement();
                        }
                        Escritor.WriteStartElement("", "TCS_REF_NUMBER", "");
                        Escritor.WriteString(contPort.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        Escritor.WriteEndElement();
                        contPort++;
                    }
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                    Escritor.WriteEndElement();
                }
            }
            #endregion

            #region TEC_COMP_SERVICE_CLS

            // TCSC_ID numbers from 123 in write order, mobiles (ML) before fixed (FB). Two mobiles
            // and one fixed site give 123, 124 and 125. Id_Sitio_Temp starts again here, so the last
            // site written above still gets its service class.
            int id_Serv = 123;
            Id_Sitio_Temp = "";
            // Mobile-side service classes come first, with category ML; a site is skipped only
            // when its Tcs_id repeats the one just written.
            foreach (IdsMT id in ListIdsMovil)
            {

                if (id.Tcs_id != null && id.Tcs_id != Id_Sitio_Temp)
                {
                    Id_Sitio_Temp = id.Tcs_id;
                    Escritor.WriteStartElement("", "TEC_COMP_SRV_CLS", "");
                    Escritor.WriteStartElement("", "TCSC_ID", "");
                    Escritor.WriteString(id_Serv.ToString());
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_TCS_ID", "");
                    Escritor.WriteString(id.Tcs_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:54-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_LWRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:59-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_S_CAT", "");
                    Escritor.WriteString("ML");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                    Escritor.WriteEndElement();
                    id_Serv++;
                }
            }
            // Fixed-side service classes use category FB and continue the same id counter and
            // tracker, so a fixed station whose Tcs_id equals the last mobile one is skipped.
            // Unlike the site loop, there is no Lista2A check here, so a fixed station without a
            // matching structure still gets a service class.
            foreach (IdsMT id in ListIdsFija)
            {
                if (id.Tcs_id != null && id.Tcs_id != Id_Sitio_Temp)
                {
                    Id_Sitio_Temp = id.Tcs_id;
                    Escritor.WriteStartElement("", "TEC_COMP_SRV_CLS", "");
                    Escritor.WriteStartElement("", "TCSC_ID", "");
                    Escritor.WriteString(id_Serv.ToString());
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCS_TCS_ID", "");
                    Escritor.WriteString(id.Tcs_id);
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_CRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:54-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_LWRDATE", "");
                    Escritor.WriteString("2013-07-13T14:46:59-05:00");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "TCSC_S_CAT", "");
                    Escritor.WriteString("FB");
                    Escritor.WriteEndElement();
                    Escritor.WriteStartElement("", "ACD_ACD_ID", "");
                    Escritor.WriteString("1989");
                    Escritor.WriteEndElement();
                    Escritor.WriteEndElement();
                    id_Serv++;
                }
            }
            // Closes the root element opened after the XML declaration, completing the document
            // before it is flushed.
            Escritor.WriteEndElement();
            #endregion
            #endregion

            //******************************ESCRITURA************************************//
            Escritor.Flush();
            }
            finally
            {
            // The finally block runs after a complete export and after any exception above; in the
            // second case the exception continues to the caller once this block finishes.
            if (Escritor != null)
            {
                // The shared AsociacionIds list is cleared after each export, written or failed,
                // before the file is closed.
                Persistencia.AsociacionIds.Clear();
                // Close flushes whatever output is still buffered and releases the file, so it can
                // be opened again by a later export.
                Escritor.Close();
            }
            }
        }  
    }
}
