/*
 * Runs a WPF window for an RC-1A form: request combos, a company identified by a 10-digit CI or
 * 13-digit RUC, its legal representative, and a request number and date. Lookup buttons build URLs
 * from two app settings and start asynchronous WebClient downloads, whose completion handlers
 * parse the first line of the reply, fill boxes and lock the filled ones. Comparar copies the
 * controls into the working record before each save, close or save-button check. A save makes that
 * record the single entry of the shared Persistencia.Lista1A. The validators check that saved
 * entry, not the screen, and switch the form between editable and locked through the validate
 * button's caption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using System.Windows;
using App_Escritorio.Clases;
using System.Configuration;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.RegularExpressions;



namespace App_Escritorio
{
    public partial class Formulario_RC_1A : Window
    {

        /// <summary>
        /// There is one WebClient per lookup, so the DownloadDataCompleted handler wired to each
        /// client in the constructor always knows which reply it is parsing. A WebClient runs one
        /// async operation at a time, so a second lookup of the same kind started before the first
        /// one completes fails to start.
        /// </summary>
        private readonly WebClient _clientePersonaNatural = new WebClient();
        private readonly WebClient _clienteProfesional = new WebClient();
        private readonly WebClient _clienteRuc = new WebClient();
        private readonly WebClient _clienteNumeroFechaTramite = new WebClient();
        /// <summary>
        /// Every value taken from a service reply passes through this helper's RemoverCaracteres
        /// before it reaches a control.
        /// </summary>
        readonly Funciones _ayudas = new Funciones();
        /// <summary>
        /// Working record that Comparar fills from the controls. It is null until Main loads a
        /// saved form or Comparar first runs. After a save it is a copy, separate from the entry
        /// kept in Persistencia.Lista1A.
        /// </summary>
        private Clase_1A _objeto1A;
        /// <summary>
        /// Each completion handler replaces its reader with a new one over the reply bytes and
        /// reads only the first line.
        /// </summary>
        private StreamReader _readerPersonaNatural;
        private StreamReader _readerProfesional;
        private StreamReader _readerRuc;
        private StreamReader _readernumeroFechaTramite;
        private string direccionIP = ConfigurationSettings.AppSettings["direccionIP"];
        private string protocolo = ConfigurationSettings.AppSettings["protocolo"];
        /// <summary>
        /// Holds the surname words from the last RUC lookup. It is only reassigned when the reply
        /// carries a surname field, so it can still hold an earlier lookup's words.
        /// </summary>
        private string[] APELLIDOS;
        /// <summary>
        /// The completion handlers touch controls directly. This works because WebClient raises its
        /// completion events on the context that started the download, which here is the UI thread.
        /// </summary>
        public Formulario_RC_1A()
        {
            InitializeComponent();
            _clienteRuc.DownloadDataCompleted += MostrarRuc;
            _clientePersonaNatural.DownloadDataCompleted += MostrarNatural;
            _clienteNumeroFechaTramite.DownloadDataCompleted += NumeroFechaTramite;

        }

        /// <summary>
        /// Sets a process-wide certificate callback in ServicePointManager that accepts a server
        /// certificate only when SslPolicyErrors is None. It therefore affects every WebClient and
        /// HttpWebRequest in the process, not just this window. Main calls it on each load,
        /// replacing any callback set before.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback =
                    delegate(object s, X509Certificate certificate,
                    X509Chain chain, SslPolicyErrors sslPolicyErrors)
                    { return sslPolicyErrors == SslPolicyErrors.None; };
            }
            catch (Exception)
            {
                

            }
        }

        /// <summary>
        /// PreviewTextInput filter that lets through only ASCII 48–57 ('0'–'9') and 45 ('-');
        /// setting Handled to true drops the character. Example: typing 'a' (97) is dropped, while
        /// '7' (55) passes.
        /// </summary>
        private void EvaluarNumeros(object sender, TextCompositionEventArgs e)
        {
            int num = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((num >= 48 && num <= 57) || num == 45)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
            // The length limits are applied on every keystroke handled here rather than once.
            // MaxLength only restricts typing, so values set from code, such as lookup results,
            // are not cut.
            txtRuc.MaxLength = 13;
            txtCIRepresentanteLegal.MaxLength = 10;
            txtTelefono.MaxLength = 10;
        }

        /// <summary>
        /// Accepts only ASCII 65–90, the capital letters A–Z. Lowercase letters, digits, spaces and
        /// accented capitals are all dropped.
        /// </summary>
        private void EvaluarPalabras(object sender, TextCompositionEventArgs e)
        {
            int num = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((num >= 65 && num <= 90))
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Accepts A–Z, digits, comma (44) and hyphen (45); everything else is dropped.
        /// </summary>
        private void EvaluarDireccion(object sender, TextCompositionEventArgs e)
        {
            int num = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((num >= 65 && num <= 90) || (num >= 48 && num <= 57) || num == 44 || num == 45)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Accepts only A–Z and digits.
        /// </summary>
        private void EvaluarPalabrasNumeros(object sender, TextCompositionEventArgs e)
        {
            int num = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((num >= 65 && num <= 90) || (num >= 48 && num <= 57))
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Drops every typed character, so typing into a box that uses this handler adds nothing
        /// and the box is filled only from code.
        /// </summary>
        private void EvaluarIngreso(object sender, TextCompositionEventArgs e)
        {

            e.Handled = true;
        }


        private void EvaluarCorreo(object sender, RoutedEventArgs e)
        {
            if (txtMailRepresentanteLegal.Text != string.Empty)
            if (!Regex.IsMatch(txtMailRepresentanteLegal.Text, @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
            {
                MessageBox.Show("Ingrese un correo electrónico valido Ej: usuario@empresa.example",
                                "Error Correo", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                txtMailRepresentanteLegal.Text = "";
            }
        }

        /// <summary>
        /// Same pattern and clearing as EvaluarCorreo, applied to the company mail box.
        /// </summary>
        private void EvaluarCorreoU(object sender, RoutedEventArgs e)
        {
            if(txtMailEmpresa.Text != string.Empty)
            if (!Regex.IsMatch(txtMailEmpresa.Text, @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
            {
                MessageBox.Show("Ingrese un correo electrónico valido Ej: usuario@empresa.example",
                        "Error Correo", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                txtMailEmpresa.Text = "";
            }

        }

        /// <summary>
        /// Closing handler. Comparar runs first so that _objeto1A exists and matches the screen
        /// before it is inspected. A form whose five key fields are all empty closes without a
        /// prompt. Otherwise a changed, unlocked form asks Yes/No/Cancel: Yes stores the working
        /// record as the only saved entry, No discards the changes, and Cancel keeps the window
        /// open.
        /// </summary>
        private void Cerrar(object sender, CancelEventArgs e)
        {
            Comparar();
            try
            {

            
                if (Persistencia.Lista1A.Count != 0)
                {
                if (!Persistencia.Lista1A[0].Validar)
                {
                    e.Cancel = false;
                }
            }

                // The form counts as untouched only when all five key fields are empty; one filled
                // field is enough to reach the save prompt below.
                if (_objeto1A.Ruc == string.Empty
                    && _objeto1A.TipoServicio == string.Empty
                    && _objeto1A.TipoSistema == string.Empty
                     && _objeto1A.ActividadEmpresa == string.Empty
                    && _objeto1A.NombresRepresentanteLegal == string.Empty)
                {
                    e.Cancel = false;
                }
                else if (_objeto1A.HaCambiado && btnValidar.Content.ToString() != "Habilitar")
                {
                    // The prompt is skipped when the button reads "Habilitar", because then the
                    // sections are disabled after validation.
                    switch (MessageBox.Show(
                        "El Formulario RC-1A debe ser guardado. Haga clic en" +
                        " Sí para guardar y salir, No para salir sin guardar los " +
                        "cambios, o en Cancelar para no salir.", "Formulario RC-1A",
                        MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                    {
                        case MessageBoxResult.Yes:
                            // As in BtnGuardarClick, the list is cleared before the Add, so it
                            // holds one entry. That entry is the working object itself, with its
                            // changed flag cleared.
                            Persistencia.Lista1A.Clear();
                            Persistencia.Lista1A.Add(_objeto1A);
                            Persistencia.Lista1A[0].HaCambiado = false;
                            break;
                        case MessageBoxResult.No:
                            break;
                        case MessageBoxResult.Cancel:
                            e.Cancel = true;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                 // Any exception above is reported with this message, and the window still closes
                 // because Cancel was not set to true.
                 MessageBox.Show("Error cargue un trámite válido");
            }

        }

        /// <summary>
        /// Copies every control value into _objeto1A, creating the object on first use, so callers
        /// can then read its key fields and HaCambiado. The hidden id labels are read too, so ids
        /// from the last lookup travel with the record. txtTomoFojas is copied even while it is
        /// hidden.
        /// </summary>
        private void Comparar()
        {
            if(_objeto1A == null)
                _objeto1A = new Clase_1A();

            _objeto1A.IdConsecionario = lblidConsecionario.Content.ToString();
            _objeto1A.AdManNumber = lbladManNumber.Content.ToString();
            _objeto1A.TomoFojas = txtTomoFojas.Text;
            _objeto1A.ObjetoSolicitud = cmbObjeto.Text;
            _objeto1A.TipoUsoFreq = cmbFrecuencias.Text;
            _objeto1A.TipoServicio = cmbServicio.Text;
            _objeto1A.TipoSistema = cmbTipoSistema.Text;
            _objeto1A.Ruc = txtRuc.Text;
            _objeto1A.NombreEmpresa= txtNombreEmpresa.Text;
            _objeto1A.ActividadEmpresa = txtActividadEmpresa.Text;
            _objeto1A.ProvinciaEmpresa = txtProvinciaEmpresa.Text;
            _objeto1A.CiudadEmpresa = txtCiudad.Text;
            _objeto1A.DireccionEmpresa = txtDireccion.Text;
            _objeto1A.TelefonoEmpresa = txtTelefono.Text;
            _objeto1A.CorreoEmpresa = txtMailEmpresa.Text;
            _objeto1A.NombresRepresentanteLegal = txtNombreRepresentanteLegal.Text;
            _objeto1A.ApellidoPaternoRepresentanteLegal = txtApellidoPaternoRepresentanteLegal.Text;
            _objeto1A.ApellidoMaternoRepresentanteLegal= txtApellidoMaternoRepresentanteLegal.Text;
            _objeto1A.CedulaRepresentanteLegal = txtCIRepresentanteLegal.Text;
            _objeto1A.CargoRepresentante = txtCargoRepresentanteLegal.Text;
            _objeto1A.MailRepresentante = txtMailRepresentanteLegal.Text;
            _objeto1A.FechaTramite = txtFechaTramite.Text;
            _objeto1A.NumeroTramite = txtNumeroTramite.Text;
            _objeto1A.CodigoSolicitud = txtCodigoSolicitud.Text;

        }

        /// <summary>
        /// Resets the form to its hidden defaults. When a saved entry exists, it puts the entry on
        /// screen and builds _objeto1A as a separate object from the same values. A validated entry
        /// comes up locked, with the button reading "Habilitar".
        /// </summary>
        private void Main(object sender, RoutedEventArgs e)
        {
            lblTomoFojas.Visibility = Visibility.Hidden;
            txtTomoFojas.Visibility = Visibility.Hidden;
            lblidConsecionario.Visibility = Visibility.Hidden;
            lbladManNumber.Visibility = Visibility.Hidden;
            // The certificate callback is set here, before any lookup can start.
            InitiateSSLTrust();
            // The validate button stays hidden for a new form. It appears only once a saved entry
            // exists, either here or after BtnGuardarClick.
            btnValidar.Visibility = Visibility.Hidden;


            if (Persistencia.Lista1A.Count != 0)
            {
                var objeto = Persistencia.Lista1A[0];
                lblidConsecionario.Content = objeto.IdConsecionario;
                lbladManNumber.Content = objeto.AdManNumber;
                txtTomoFojas.Text = objeto.TomoFojas;
                cmbObjeto.Text = objeto.ObjetoSolicitud;
                cmbFrecuencias.Text = objeto.TipoUsoFreq;
                cmbServicio.Text = objeto.TipoServicio ;
                cmbTipoSistema.Text = objeto.TipoSistema;
                txtRuc.Text = objeto.Ruc;
                txtNombreEmpresa.Text = objeto.NombreEmpresa;
                txtActividadEmpresa.Text = objeto.ActividadEmpresa;
                txtProvinciaEmpresa.Text = objeto.ProvinciaEmpresa;
                txtCiudad.Text = objeto.CiudadEmpresa;
                txtDireccion.Text = objeto.DireccionEmpresa;
                txtTelefono.Text = objeto.TelefonoEmpresa;
                txtMailEmpresa.Text = objeto.CorreoEmpresa;
                txtNombreRepresentanteLegal.Text = objeto.NombresRepresentanteLegal;
                txtApellidoPaternoRepresentanteLegal.Text = objeto.ApellidoPaternoRepresentanteLegal;
                txtApellidoMaternoRepresentanteLegal.Text = objeto.ApellidoMaternoRepresentanteLegal;
                
                txtCIRepresentanteLegal.Text = objeto.CedulaRepresentanteLegal;
                txtCargoRepresentanteLegal.Text = objeto.CargoRepresentante;
                txtMailRepresentanteLegal.Text = objeto.MailRepresentante;
                txtMailEmpresa.Text = objeto.CorreoEmpresa;
                txtNumeroTramite.Text = objeto.NumeroTramite;
                txtFechaTramite.Text = objeto.FechaTramite;
                txtCodigoSolicitud.Text = objeto.CodigoSolicitud;
                // A new object is built rather than sharing the saved one, so edits copied in by
                // Comparar leave the saved entry unchanged until a save replaces it.
                _objeto1A = new Clase_1A(
                    Persistencia.Lista1A[0].IdConsecionario,
                    Persistencia.Lista1A[0].AdManNumber,
                    Persistencia.Lista1A[0].TomoFojas,
                    Persistencia.Lista1A[0].ObjetoSolicitud,
                    Persistencia.Lista1A[0].TipoUsoFreq,
                    Persistencia.Lista1A[0].TipoSistema,
                    Persistencia.Lista1A[0].TipoServicio,
                    Persistencia.Lista1A[0].Ruc,
                    Persistencia.Lista1A[0].ActividadEmpresa,
                    Persistencia.Lista1A[0].NombreEmpresa,
                    Persistencia.Lista1A[0].ProvinciaEmpresa,
                    Persistencia.Lista1A[0].CiudadEmpresa,
                    Persistencia.Lista1A[0].DireccionEmpresa,
                    Persistencia.Lista1A[0].TelefonoEmpresa,
                    Persistencia.Lista1A[0].CorreoEmpresa,
                    Persistencia.Lista1A[0].CedulaRepresentanteLegal,
                    Persistencia.Lista1A[0].NombresRepresentanteLegal,
                    Persistencia.Lista1A[0].ApellidoPaternoRepresentanteLegal,
                    Persistencia.Lista1A[0].ApellidoMaternoRepresentanteLegal,
                    Persistencia.Lista1A[0].CargoRepresentante,
                    Persistencia.Lista1A[0].MailRepresentante,
                    Persistencia.Lista1A[0].NumeroTramite,
                    Persistencia.Lista1A[0].FechaTramite,
                    Persistencia.Lista1A[0].CodigoSolicitud);
                // The flag is cleared after construction so the form starts as unchanged, even
                // though every value was just set.
                _objeto1A.HaCambiado = false;
                btnValidar.Visibility = Visibility.Visible;
                if (objeto.Validar)
                {
                    cvEmpresa.IsEnabled = false;
                    cvSolicitud.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;
                    btnGuardar.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                }
                else
                {
                    objeto.Validar = false;
                }
                
                // A 10-digit number came from a CI lookup. Company boxes that hold a value are
                // locked as the lookup left them, and the representative section is disabled,
                // matching what BtnRucClick does for that length.
                if (txtRuc.Text.Length == 10 )
                {
                    if(txtNombreEmpresa.Text != "")
                    txtNombreEmpresa.IsEnabled = false;
                    if(txtDireccion.Text != "")
                    txtDireccion.IsEnabled = false;
                    if(txtCiudad.Text != "")
                    txtCiudad.IsEnabled = false;
                    if(txtProvinciaEmpresa.Text != "")
                    txtProvinciaEmpresa.IsEnabled = false;
                    if(txtTelefono.Text != "")
                    txtTelefono.IsEnabled = false;
                    if(txtMailEmpresa.Text != "")
                    txtMailEmpresa.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;
                }

                // A 13-digit RUC locks the filled company boxes the same way and also disables the
                // representative section on reload, whereas BtnRucClick enables that section for a
                // fresh RUC lookup.
                if (txtRuc.Text.Length == 13)
                {
                    if (txtNombreEmpresa.Text != "")
                        txtNombreEmpresa.IsEnabled = false;
                    if (txtDireccion.Text != "")
                        txtDireccion.IsEnabled = false;
                    if (txtCiudad.Text != "")
                        txtCiudad.IsEnabled = false;
                    if (txtProvinciaEmpresa.Text != "")
                        txtProvinciaEmpresa.IsEnabled = false;
                    if (txtTelefono.Text != "")
                        txtTelefono.IsEnabled = false;
                    if (txtMailEmpresa.Text != "")
                        txtMailEmpresa.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;
                }
                
            }
        }

        /// <summary>
        /// Picks the lookup by digit count. With 13 digits it asks the ObtenerRuc path and opens
        /// the representative section and activity box; with 10 it asks PersonaNatural and closes
        /// them. Any other length warns, clears the company data and empties the number box. The
        /// reply arrives later in MostrarRuc or MostrarNatural.
        /// </summary>
        private void BtnRucClick(object sender, RoutedEventArgs e)
        {
            int length = txtRuc.Text.Length;

            if (txtRuc.Text == string.Empty)
            {
                MessageBox.Show("El campo de Ruc debe ser llenado", "Advertencia RUC", MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
            else
            {
                if (length == 10 || length == 13)
                {


                    if (length == 13)
                    {
                       

                        // The download may fail to start, for example from an invalid URI built
                        // from the settings or from this client still being busy with an earlier
                        // request. In that case the exception is dropped, and the cursor and
                        // sections stay as they were, because those lines come after the call.
                        try
                        {
                            string uri = protocolo + direccionIP + "/ServicioTelratia.svc/ObtenerRuc/" + txtRuc.Text;
                            _clienteRuc.DownloadDataAsync(new Uri(uri));
                            // The wait cursor is set only after the request has started; both the
                            // success and error branches of the completion handler set it back to
                            // the arrow.
                            Cursor = Cursors.Wait;
                            cvRepresentante.IsEnabled = true;
                            txtActividadEmpresa.IsEnabled = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        
                        try
                        {
                            string uri = protocolo + direccionIP + "/ServicioTelratia.svc/PersonaNatural/" + txtRuc.Text;
                            _clientePersonaNatural.DownloadDataAsync(new Uri(uri));
                            Cursor = Cursors.Wait;
                            cvRepresentante.IsEnabled = false;
                            txtActividadEmpresa.IsEnabled = false;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    MessageBox.Show("El campo debe contener 10 dígitos si es CI y 13 si es un RUC", "Advertencia",
                                        MessageBoxButton.OK,MessageBoxImage.Error);
                    LimpiarEmpresa();
                    txtRuc.Text = string.Empty;
                }

            }
        }

        /// <summary>
        /// Encodes the text's UTF-8 bytes as standard Base64. Example: 'AB' gives bytes 0x41 0x42,
        /// which encode to 'QUI='.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Handles the ConsultaTramite reply. Its first line is split on commas: the first item
        /// becomes the request number and the second the date, and each box is locked once filled.
        /// A reply line without a comma shows "no records", and an empty reply line shows nothing.
        /// </summary>
        private void NumeroFechaTramite(object sender, DownloadDataCompletedEventArgs e)
        {
              
            try
            {
                if (e.Error == null)
                {
                    Cursor = Cursors.Arrow;
                    // e.Result is read only in this branch, because reading it after a failed
                    // download throws.
                    _readernumeroFechaTramite = new StreamReader(new MemoryStream(e.Result));

                    string texto = string.Empty;
                    // For a reply with no bytes, ReadLine returns null. That passes the
                    // empty-string test below and makes Split throw into the catch.
                    texto = _readernumeroFechaTramite.ReadLine();

                    if (texto != string.Empty)
                    {
                        string[] matriz = texto.Split(new[] { "," }, StringSplitOptions.None);

                        // Only the first two items are used; any further commas are ignored.
                        if (matriz.Length > 1)
                        {
                            txtNumeroTramite.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[0]));
                            if(txtNumeroTramite.Text != "")
                            txtNumeroTramite.IsEnabled = false;
                            string fecha = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[1]));

                            // Keeps only the text before the first space, dropping any time part.
                            string[] fechasplit = fecha.Split(new[] { " " }, StringSplitOptions.None);

                            // Forward slashes are deleted outright and backslashes become hyphens.
                            // Example: 'A\B\C' becomes 'A-B-C', while '1/2/3' becomes '123'.
                            string fechasplit1 = fechasplit[0].Replace("/", "").Replace("\\", "-");

                            string[] fechasplit2 = fechasplit1.Split(new[] { "-" }, StringSplitOptions.None);

                            // Moves the third piece to the front, so 'A-B-C' becomes 'C-A-B'. With
                            // fewer than three pieces, as from '1/2/3', the index fails and the
                            // catch empties the request code box.
                            string fechasplit3 = fechasplit2[2] + "-" + fechasplit2[0] + "-" + fechasplit2[1];

                            txtFechaTramite.Text = fechasplit3;
                            if(txtFechaTramite.Text != "")
                            txtFechaTramite.IsEnabled = false;
                        }
                        else
                        {
                            MessageBox.Show("No se encontraron registros", "Error", MessageBoxButton.OK,
                                            MessageBoxImage.Error);

                        }



                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    // Download failure (e.Error set): the cursor is reset and a connection message
                    // is shown, with no field changed.
                    MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conexión", MessageBoxButton.OK,
                                            MessageBoxImage.Question);
                }

            }
            catch (Exception ex)
            {
                // Parsing errors land here; the message shows the full exception text and the
                // request code box is emptied.
                MessageBox.Show(ex.Source + " " + ex.ToString(), "Error de conexión", MessageBoxButton.OK,
                                MessageBoxImage.Error);
                txtCodigoSolicitud.Text = "";
            }


        }

        /// <summary>
        /// Parses the ObtenerRuc reply, whose first line holds values joined by '","'. Splitting on
        /// that three-character separator yields the fields in order: two ids, six company fields
        /// (indexes 2–7), names (8), surnames (9), CI (10), position (11) and mail (12). The form
        /// is cleared first so nothing from an earlier lookup survives, and then each filled box is
        /// locked.
        /// </summary>
        private void MostrarRuc(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    LimpiarEmpresa();
                    Cursor = Cursors.Arrow;
                    _readerRuc = new StreamReader(new MemoryStream(e.Result));

                    string texto = string.Empty;
                    texto = _readerRuc.ReadLine();

                    if (texto != string.Empty)
                    {
                        string[] matriz = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);

                        // A reply with a single item counts as not found. A reply with 2 to 12
                        // items makes an index below throw, which the catch reports while emptying
                        // txtRuc.
                        if (matriz.Length > 1)
                        {
                            lblidConsecionario.Content = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[0]));
                            lbladManNumber.Content = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[1]));
                            txtNombreEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[2]));
                            if (txtNombreEmpresa.Text != "") txtNombreEmpresa.IsEnabled = false;
                            txtDireccion.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[3]));
                            if (txtDireccion.Text != "") txtDireccion.IsEnabled = false;
                            txtCiudad.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[4]));
                            if (txtCiudad.Text != "") txtCiudad.IsEnabled = false;
                            txtProvinciaEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[5]));
                            if (txtProvinciaEmpresa.Text != "") txtProvinciaEmpresa.IsEnabled = false;
                            txtTelefono.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[6]));
                            if (txtTelefono.Text != "") txtTelefono.IsEnabled = false;
                            txtMailEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[7]));
                            if (txtMailEmpresa.Text != "") txtMailEmpresa.IsEnabled = false;

                            // APELLIDOS is only replaced when field 9 has text. Otherwise it keeps
                            // the previous lookup's words, which the empty-field branch further
                            // down overwrites.
                            if (matriz[9] != string.Empty)
                            APELLIDOS = string.Format("{0}", matriz[9]).Split(new char[] { ' ' });

                            txtNombreRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[8]));

                            // Three words: if the first word has three or fewer characters, it
                            // joins the second as the paternal surname. If the second word has
                            // three or fewer, it joins the third as the maternal surname; this
                            // test runs last, so it wins when both words are short. Example: 'AB
                            // CDEF GHIJ' gives 'AB CDEF' / 'GHIJ', and 'ABCD EF GHIJ' gives 'ABCD'
                            // / 'EF GHIJ'. With no short word, neither box is set.
                            if (APELLIDOS != null && APELLIDOS.Length == 3)
                            {
                                if (!(APELLIDOS[0].Length > 3))
                                {
                                   
                                    
                                    txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0] + " " + APELLIDOS[1]);
                                    txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[2]);
                                }
                                if (!(APELLIDOS[1].Length > 3))
                                {
                                    
                                    txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                                    txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[1] + " " + APELLIDOS[2]);
                                }

                            }

                            // Two words map one to each surname box.
                            if (APELLIDOS != null && APELLIDOS.Length == 2)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                                txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[1]);
                            }
                            // One word fills only the paternal box. Four or more words match none
                            // of these cases and leave both surname boxes blank; this includes the
                            // empty entries that repeated spaces add, since the split keeps them.
                            if (APELLIDOS != null && APELLIDOS.Length == 1)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                            }
                            txtCIRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[10]));
                            txtCargoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[11]));
                            txtMailRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[12]));

                            // An empty surname field blanks both surname boxes and shows a
                            // warning. This runs after the word cases, so it also undoes anything
                            // they filled from a stale APELLIDOS.
                            if (matriz[9] == string.Empty)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = string.Empty;
                                txtApellidoMaternoRepresentanteLegal.Text = string.Empty;
                                MessageBox.Show("Es probable que no se registren datos de representante legal.",
                                                "Verificar Información", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            // Representative boxes are locked only when filled, so fields the
                            // reply left empty stay editable.
                            if(txtNombreRepresentanteLegal.Text != "")
                            txtNombreRepresentanteLegal.IsEnabled = false;
                            if(txtApellidoMaternoRepresentanteLegal.Text != "")
                            txtApellidoMaternoRepresentanteLegal.IsEnabled = false;
                            if(txtApellidoPaternoRepresentanteLegal.Text != "")
                            txtApellidoPaternoRepresentanteLegal.IsEnabled = false;
                            if(txtCargoRepresentanteLegal.Text != "")
                            txtCargoRepresentanteLegal.IsEnabled = false;
                            if(txtCIRepresentanteLegal.Text != "")
                            txtCIRepresentanteLegal.IsEnabled = false;
                            if(txtMailRepresentanteLegal.Text != "")
                            txtMailRepresentanteLegal.IsEnabled = false;
                        }
                        else
                        {
                            MessageBox.Show("No se encontró registros para este RUC, ingrese los datos correspondientes a esta Empresa en la página web de la JALLEVIK ", "Error", MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                            LimpiarEmpresa();
                        }
                    }
                }
                else
                {
                    // Download failure: only the cursor and a message change. The boxes keep what
                    // they had, since LimpiarEmpresa runs only on success.
                    Cursor = Cursors.Arrow;
                    MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conexión", MessageBoxButton.OK,
                                            MessageBoxImage.Question);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + " " + ex.ToString(), "Error de conexión", MessageBoxButton.OK,
                                MessageBoxImage.Error);
                // A parse failure empties the number box. A later press of the validate button
                // then sees a length of zero and only asks for a valid CI or RUC.
                txtRuc.Text = "";
            }
        }

        /// <summary>
        /// Parses the PersonaNatural reply with the same separator and the same first eight
        /// positions as MostrarRuc: two ids and six company fields. It never fills representative
        /// data, because BtnRucClick disabled that section for this lookup.
        /// </summary>
        private void MostrarNatural(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    // Clearing first also empties any representative data left from an earlier RUC
                    // lookup.
                    LimpiarEmpresa();
                    Cursor = Cursors.Arrow;
                    _readerPersonaNatural = new StreamReader(new MemoryStream(e.Result));

                    string texto = string.Empty;
                    texto = _readerPersonaNatural.ReadLine();

                    if (texto != string.Empty)
                    {
                        string[] matriz = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);

                        // A reply with two to seven items makes an index below throw into the
                        // catch.
                        if (matriz.Length > 1)
                        {
                            lblidConsecionario.Content = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[0]));
                            lbladManNumber.Content = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[1]));
                            txtNombreEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[2]));
                            if (txtNombreEmpresa.Text != "") txtNombreEmpresa.IsEnabled = false;
                            txtDireccion.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[3]));
                            if (txtDireccion.Text != "") txtDireccion.IsEnabled = false;
                            txtCiudad.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[4]));
                            if (txtCiudad.Text != "") txtCiudad.IsEnabled = false;
                            txtProvinciaEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[5]));
                            if (txtProvinciaEmpresa.Text != "") txtProvinciaEmpresa.IsEnabled = false;
                            txtTelefono.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[6]));
                            if (txtTelefono.Text != "") txtTelefono.IsEnabled = false;
                            txtMailEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", matriz[7]));
                            if (txtMailEmpresa.Text != "") txtMailEmpresa.IsEnabled = false;
                        }
                        else
                        {
                            MessageBox.Show("No se encontraron registros para esta cédula, ingrese los datos correspondientes a esta Persona en la página web de la JALLEVIK ", "Error", MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                            LimpiarEmpresa();
                        }
                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conexión", MessageBoxButton.OK,
                                            MessageBoxImage.Question);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + " " + ex.ToString(), "Error de conexión", MessageBoxButton.OK,
                                MessageBoxImage.Error);
                // A parse failure empties the number box, as in MostrarRuc.
                txtRuc.Text = "";
            }
        }

        /// <summary>
        /// Clears the lookup results and the representative fields, and makes those boxes editable
        /// again, so a lookup locks only what it fills. It leaves the number box, the activity and
        /// the request-section combos unchanged.
        /// </summary>
        private void LimpiarEmpresa()
        {
            foreach (var caja in new UIElement[] { txtNombreEmpresa, txtProvinciaEmpresa, txtCiudad, txtDireccion, txtTelefono, txtMailEmpresa,
                txtNombreRepresentanteLegal, txtApellidoPaternoRepresentanteLegal, txtApellidoMaternoRepresentanteLegal,
                txtMailRepresentanteLegal, txtCIRepresentanteLegal, txtCargoRepresentanteLegal })
                caja.IsEnabled = true;
            // The hidden id labels are emptied too, so Comparar does not carry ids from a previous
            // lookup into the record.
            lblidConsecionario.Content = string.Empty;
            lbladManNumber.Content = string.Empty;
            txtNombreEmpresa.Text = string.Empty;
            txtProvinciaEmpresa.Text = string.Empty;
            txtCiudad.Text = string.Empty;
            txtDireccion.Text = string.Empty;
            txtTelefono.Text = string.Empty;
            txtMailEmpresa.Text = string.Empty;
            txtNombreRepresentanteLegal.Text = string.Empty;
            txtApellidoPaternoRepresentanteLegal.Text = string.Empty;
            txtApellidoMaternoRepresentanteLegal.Text = string.Empty;
            txtMailRepresentanteLegal.Text = string.Empty;
            txtCIRepresentanteLegal.Text = "";
            txtCargoRepresentanteLegal.Text = "";
            // The activity text is emptied, but its enabled state is not touched here; BtnRucClick
            // sets that for each lookup type.
            txtActividadEmpresa.Text = "";
        }

        /// <summary>
        /// Indexes 1 and 2 show the TomoFojas box, and 0 and 3 hide it. Any other index, including
        /// -1 for no selection, leaves it as it was. Hiding does not clear the text, so Comparar
        /// still saves it.
        /// </summary>
        private void CmbObjetoSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbObjeto.SelectedIndex == 1 || cmbObjeto.SelectedIndex == 2)
            {
                lblTomoFojas.Visibility = Visibility.Visible;
                txtTomoFojas.Visibility = Visibility.Visible;

            }
            if (cmbObjeto.SelectedIndex == 0 || cmbObjeto.SelectedIndex == 3)
            {
                lblTomoFojas.Visibility = Visibility.Hidden;
                txtTomoFojas.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Saves only when at least one of the five key fields has text and Comparar left the
        /// record marked changed. The working object then becomes the sole entry of the shared
        /// list, and the window continues on a copy. Whenever a key field has text, changed or not,
        /// the save button is disabled and the validate button shown; with all five fields empty
        /// nothing happens.
        /// </summary>
        private void BtnGuardarClick(object sender, RoutedEventArgs e)
        {
            
            Comparar();

            if (_objeto1A.Ruc != string.Empty ||
                _objeto1A.TipoServicio != string.Empty ||
                _objeto1A.TipoSistema != string.Empty ||
                _objeto1A.ActividadEmpresa != string.Empty  ||
                _objeto1A.NombresRepresentanteLegal != string.Empty)
            {


                if (_objeto1A.HaCambiado)
                {
                    // Unlike Cerrar and Main, this path creates the list if it is missing.
                    if (Persistencia.Lista1A == null)
                        Persistencia.Lista1A = new List<Clase_1A>();
                    // Clear before Add keeps a single entry, the one that Main, Cerrar and the
                    // validators read at index 0.
                    Persistencia.Lista1A.Clear();
                    Persistencia.Lista1A.Add(_objeto1A);
                    Persistencia.Lista1A[0].HaCambiado = false;
                    // Later comparisons go to a copy, so they do not change what was saved.
                    _objeto1A = _objeto1A.Copia<Clase_1A>();
                    MessageBox.Show("Formulario RC-1A guardado", "Formulario RC-1A", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);

                }

                btnGuardar.IsEnabled = false;
                btnValidar.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Enables the save button when the refreshed record is marked changed. It never disables
        /// the button; that happens on a save, on loading a validated form, or on a successful
        /// validation.
        /// </summary>
        private void ActivarBtnGuardar()
        {
            Comparar();

            if (_objeto1A.HaCambiado)
            {
                btnGuardar.IsEnabled = true;

            }
        }

        /// <summary>
        /// Chooses the check by the length of the number box: 10 runs the shorter ValidarCI, and 13
        /// runs the full ValidarRUC. Both act first as the "Habilitar" toggle when the form is
        /// locked.
        /// </summary>
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {

            switch (txtRuc.Text.Length)
            {
                case 10:
                    ValidarCI();
                    break;
                case 13:
                    ValidarRUC();
                    break;

                default:
                    // Any other length, including an empty box, only shows a message.
                    MessageBox.Show("Por favor ingrese una CI o RUC válido");
                    break;
            }


        }

        /// <summary>
        /// Locks the six company boxes that lookups fill, regardless of their content. The activity
        /// box is not among them, so its state is left as it was.
        /// </summary>
        private void BloquearEmpresa()
        {
            txtNombreEmpresa.IsEnabled = false;
            txtProvinciaEmpresa.IsEnabled = false;
            txtCiudad.IsEnabled = false;
            txtDireccion.IsEnabled = false;
            txtTelefono.IsEnabled = false;
            txtMailEmpresa.IsEnabled = false;
        }

        /// <summary>
        /// With the caption "Habilitar", it unlocks the form for editing and returns. Otherwise it
        /// checks the saved entry at index 0, not the screen, for every required field, highlights
        /// the empty text boxes, and then either locks the form or lists what is missing.
        /// </summary>
        private void ValidarRUC()
        {
            // Unlock path: Lista1A[0] is read without a count check. The caption only becomes
            // "Habilitar" in Main with a saved entry or after a successful validation, and both of
            // those require an entry.
            if (btnValidar.Content.ToString() == "Habilitar")
            {
                btnGuardar.IsEnabled = true;
                Persistencia.Lista1A[0].Validar = false;
                btnValidar.Content = "Validar";
                // The validate button is hidden again until the next save or reload shows it. The
                // representative section stays disabled and the company boxes locked, leaving the
                // activity box and the request section to edit.
                btnValidar.Visibility = Visibility.Hidden;
                cvEmpresa.IsEnabled = true;
                cvRepresentante.IsEnabled = false;
                cvSolicitud.IsEnabled = true;
                BloquearEmpresa();
                return;
            }

            // With no saved entry, nothing is checked and no message is shown.
            if (Persistencia.Lista1A.Count != 0)
            {
                var errorLista = new List<string>();

                // Edits not yet saved are not seen here, since after a save the window works on a
                // copy; the message below asks the user to make sure the form was saved.
                var objeto = Persistencia.Lista1A[0];

                // The four combo checks add to the list but highlight nothing.
                if(objeto.TipoServicio == string.Empty)
                    errorLista.Add("El tipo de servicio");

                if(objeto.TipoSistema == string.Empty)
                    errorLista.Add("El tipo de sistema");

                if(objeto.TipoUsoFreq == string.Empty)
                    errorLista.Add("El tipo de uso de frecuencias");

                if(objeto.ObjetoSolicitud == string.Empty)
                    errorLista.Add("El objeto de la solicitud");

                if (objeto.Ruc == string.Empty)
                {
                    // Yellow marks a missing field. The TextChanged handlers below set their boxes
                    // back to white once the text changes.
                    txtRuc.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El RUC");
                }

                if (objeto.NombreEmpresa == string.Empty)
                {
                    txtNombreEmpresa.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El nombre de la Empresa");
                }

                if(objeto.ProvinciaEmpresa == string.Empty)
                {
                    txtProvinciaEmpresa.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La provincia");
                }

                if(objeto.CiudadEmpresa == string.Empty)
                {
                    txtCiudad.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La ciudad");
                }

                if(objeto.DireccionEmpresa == string.Empty)
                {
                    txtDireccion.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La dirección de la empresa");
                }

                if(objeto.ActividadEmpresa == string.Empty)
                {
                    errorLista.Add("La actividad de la empresa");
                    txtActividadEmpresa.Background = Brushes.LightGoldenrodYellow;
                }

                if(objeto.CorreoEmpresa == string.Empty)
                {
                    errorLista.Add("El correo de la empresa");
                    txtMailEmpresa.Background = Brushes.LightGoldenrodYellow;
                }

                if (objeto.ApellidoPaternoRepresentanteLegal == string.Empty)
                {
                    txtApellidoPaternoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El apellido paterno del Represente Legal");
                }

                if (objeto.NombresRepresentanteLegal == string.Empty)
                {
                    txtNombreRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El nombre del Represntante Legal");
                }

                if(objeto.CargoRepresentante == string.Empty)
                {
                    errorLista.Add("El cargo del Representante Legal");
                    txtCargoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                }

                if (objeto.CedulaRepresentanteLegal == string.Empty)
                {
                    errorLista.Add("La CI del Representante Legal");
                    txtCIRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                }

                if (objeto.ApellidoMaternoRepresentanteLegal == string.Empty)
                {
                    txtApellidoMaternoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El apellido materno del Representante Legal");
                }

                if(objeto.MailRepresentante == string.Empty)
                {
                    errorLista.Add("El mail del Representante Legal");
                    txtMailRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                }

                if (objeto.TelefonoEmpresa == string.Empty)
                {
                    errorLista.Add("El teléfono de la empresa");
                    txtTelefono.Background = Brushes.LightGoldenrodYellow;
                }


                // Success flags the saved entry as validated and locks every section. Cerrar and
                // the next click read the caption switch to "Habilitar" as the locked state.
                if (errorLista.Count == 0)
                {
                    objeto.Validar = true;
                    cvEmpresa.IsEnabled = false;
                    cvSolicitud.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;


                    MessageBox.Show("Formulario RC-1A validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el icono de cerrar.",
                                    "Formulario Validado", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                    btnValidar.Content = "Habilitar";
                    btnGuardar.IsEnabled = false;
                }

                // Failure clears the validated flag and lists the missing fields, one per line, in
                // the order they were checked.
                if (errorLista.Count != 0)
                {
                    objeto.Validar = false;
                    string result = string.Join(Environment.NewLine, errorLista.ToArray());
                    MessageBox.Show("Por favor ingrese:" + Environment.NewLine + result +
                                    Environment.NewLine + "Si ya lo hizo asegúrese de haber guardado el Formulario",
                                    "Error de Validación", MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Same toggle and same flow as ValidarRUC, but for a 10-digit number. It requires only the
        /// four combos, the number and the six company fields; activity and representative data are
        /// not checked.
        /// </summary>
        public void ValidarCI()
        {
            if (btnValidar.Content.ToString() == "Habilitar")
            {
                btnGuardar.IsEnabled = true;
                // Same precondition on Lista1A[0] as in ValidarRUC: the caption reads "Habilitar"
                // only when an entry exists.
                Persistencia.Lista1A[0].Validar = false;
                btnValidar.Content = "Validar";
                btnValidar.Visibility = Visibility.Hidden;
                cvEmpresa.IsEnabled = true;
                cvRepresentante.IsEnabled = false;
                cvSolicitud.IsEnabled = true;
                BloquearEmpresa();
                return;
            }

            if (Persistencia.Lista1A.Count != 0)
            {
                var errorLista = new List<string>();

                var objeto = Persistencia.Lista1A[0];

                if (objeto.TipoServicio == string.Empty)
                    errorLista.Add("El tipo de servicio");

                if (objeto.TipoSistema == string.Empty)
                    errorLista.Add("El tipo de sistema");

                if (objeto.TipoUsoFreq == string.Empty)
                    errorLista.Add("El tipo de uso de frecuencias");

                if (objeto.ObjetoSolicitud == string.Empty)
                    errorLista.Add("El objeto de la solicitud");

                if (objeto.Ruc == string.Empty)
                {
                    txtRuc.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El RUC");
                }

                if (objeto.NombreEmpresa == string.Empty)
                {
                    txtNombreEmpresa.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("El nombre de la Empresa");
                }

                if (objeto.ProvinciaEmpresa == string.Empty)
                {
                    txtProvinciaEmpresa.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La provincia");
                }

                if (objeto.CiudadEmpresa == string.Empty)
                {
                    txtCiudad.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La ciudad");
                }

                if (objeto.DireccionEmpresa == string.Empty)
                {
                    txtDireccion.Background = Brushes.LightGoldenrodYellow;
                    errorLista.Add("La dirección de la empresa");
                }

                if (objeto.TelefonoEmpresa == string.Empty)
                {
                    errorLista.Add("El teléfono de la empresa");
                    txtTelefono.Background = Brushes.LightGoldenrodYellow;
                }

                if (objeto.CorreoEmpresa == string.Empty)
                {
                    errorLista.Add("El correo de la empresa");
                    txtMailEmpresa.Background = Brushes.LightGoldenrodYellow;
                }

                if (errorLista.Count == 0)
                {
                    objeto.Validar = true;
                    cvEmpresa.IsEnabled = false;
                    cvSolicitud.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;


                    MessageBox.Show("Formulario RC-1A validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el ícono de cerrar.",
                                    "Formulario Validado", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                    btnValidar.Content = "Habilitar";
                    btnGuardar.IsEnabled = false;
                }

                if (errorLista.Count != 0)
                {
                    objeto.Validar = false;
                    string result = string.Join(Environment.NewLine, errorLista.ToArray());
                    MessageBox.Show("Por favor ingrese:" + Environment.NewLine + result +
                                    Environment.NewLine + "Si ya lo hizo asegúrese de haber guardado el Formulario",
                                    "Error de Validación", MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Mouse-event handler. The save button's enabled state is re-evaluated only when this
        /// event fires.
        /// </summary>
        private void ActivarBtn(object sender, MouseEventArgs e)
        {
            ActivarBtnGuardar();
        }

        /// <summary>
        /// These TextChanged handlers undo the yellow validation highlight as soon as a box's text
        /// changes. This includes changes made from code, such as a lookup or LimpiarEmpresa.
        /// </summary>
        private void txtCargoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCargoRepresentanteLegal.Background = Brushes.White;
        }

        private void txtActividadEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtActividadEmpresa.Background = Brushes.White;
        }

        private void txtCIRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCIRepresentanteLegal.Background = Brushes.White;
        }

        private void txtMailRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtMailRepresentanteLegal.Background = Brushes.White;
        }

        private void txtMailEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtMailEmpresa.Background = Brushes.White;
        }

        private void txtApellidoMaternoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtApellidoMaternoRepresentanteLegal.Background = Brushes.White;
        }

        private void txtNombreRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtNombreRepresentanteLegal.Background = Brushes.White;
        }

        private void txtNombreEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtNombreEmpresa.Background = Brushes.White;
        }

        private void txtApellidoPaternoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtApellidoPaternoRepresentanteLegal.Background = Brushes.White;
        }

        private void txtProvinciaEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProvinciaEmpresa.Background = Brushes.White;
        }

        private void txtCiudad_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCiudad.Background = Brushes.White;
        }

        private void txtTelefono_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtTelefono.Background = Brushes.White;
        }

        private void txtDireccion_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtDireccion.Background = Brushes.White;
        }

        /// <summary>
        /// Accepts ASCII 33–96: digits, capital letters and most punctuation. It rejects space
        /// (32), lowercase letters (97–122), '{', '|', '}', '~' and accented letters. Example: 'Ñ'
        /// (209) is dropped, while '@' (64) passes.
        /// </summary>
        private void SoloMayusculas(object sender, TextCompositionEventArgs e)
        {
            int num = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((num >= 33 && num <= 96))
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Looks up the request number and date for the request code, which is Base64-encoded into
        /// the URL path; NumeroFechaTramite handles the reply. Unlike the company lookup, a failure
        /// to start the request is shown with the full exception text.
        /// </summary>
        private void btnConsultarFecha_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigoSolicitud.Text == string.Empty)
            {
                MessageBox.Show("El campo del Código de la Solicitud debe ser llenado", "Advertencia", MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
            else
            {
                try
                {
                    string uri = protocolo + direccionIP + "/ServicioTelratia.svc/ConsultaTramite/" + Base64Encode(txtCodigoSolicitud.Text);
                    _clienteNumeroFechaTramite.DownloadDataAsync(new Uri(uri));
                    // The cursor becomes Wait only if the request started.
                    Cursor = Cursors.Wait;

                }

                catch (Exception ex)
                {
                    MessageBox.Show(ex.Source + " " + ex.ToString(), "Error de conexión", MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                }


            }
        }
    }
}
