/*
 * Lets a user narrow a choice through a chain of lists (station type, brand, model, frequency,
 * power) and then shows the equipment code the web service returns for that full choice. Each
 * selection handler clears every level below it, builds a service URL from the two configuration
 * settings, the station type index mapped to RP, FX, PT or MOBILE, and the earlier choices, and
 * then starts an asynchronous download on that level's WebClient. That level's completion handler
 * turns the reply into items for the next list, and the user's next choice drives the next
 * request. Renovar keeps at most one live request per level, and the key-filter handlers limit
 * which characters some boxes accept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Configuration;
using App_Escritorio.Clases;

namespace App_Escritorio
{
	public partial class Formato4A : UserControl
	{
		/// <summary>
		/// One client per level of the chain. Renovar may replace any of them with a new client
		/// while the control lives, so the fields, not these first objects, always hold the client
		/// in use.
		/// </summary>
		WebClient _clienteMarca = new WebClient();
        WebClient _clienteModelo = new WebClient();
        WebClient _clienteFrecuencia = new WebClient();
        WebClient _clientePotencia = new WebClient();
        WebClient _clienteIdentidad = new WebClient();
        readonly Funciones _ayudas = new Funciones();
        /// <summary>
        /// Joined to protocolo with nothing between them whenever a URL is built, so protocolo
        /// followed by this value must form the start of an absolute URI; otherwise new Uri throws
        /// and the calling handler's catch shows its message.
        /// </summary>
        private string direccionIP = ConfigurationSettings.AppSettings["direccionIP"];
        private string protocolo = ConfigurationSettings.AppSettings["protocolo"];

        /// <summary>
        /// Each holds a reader over the latest successful reply for its level and is replaced on
        /// every such reply.
        /// </summary>
        StreamReader _readerEquipo;
        StreamReader _readerModelo;
        StreamReader _readerFrecuencia;
        StreamReader _readerPotencia;
        StreamReader _readerIdentidad;

        private List<string> _marcas = new List<string>();

        public Formato4A()
        {
            // Must run before anything touches the named controls, because it creates them from
            // the markup.
            this.InitializeComponent();

            // Each completion handler is attached once, here and on each fresh client that
            // Renovar makes. Subscribing again elsewhere would make one reply fill its list twice.
            _clienteMarca.DownloadDataCompleted += MostrarMarca;
            _clienteModelo.DownloadDataCompleted += MostrarModelo;
            _clienteFrecuencia.DownloadDataCompleted += MostrarFrecuencia;
            _clientePotencia.DownloadDataCompleted += MostrarPotencia;
            _clienteIdentidad.DownloadDataCompleted += MostrarIdentidad;
        }

        #region refaccion
        public List<string> MARCAS
        {
            get { return _marcas; }
            set { _marcas = value; }
        }
        #endregion

        /// <summary>
        /// Lets a typed character through only when its code is 44 to 57, that is ',' '-' '.' '/'
        /// and the digits 0 to 9. For example '5' (53) passes, while 'a' (97) is blocked by setting
        /// Handled.
        /// </summary>
        private void EvaluarTeclasPresionadas(object sender, TextCompositionEventArgs e)
        {
            // Convert.ToChar accepts only a one-character string; input text of any other length
            // throws a FormatException here.
            int tecla = Convert.ToInt32(Convert.ToChar(e.Text));
           
            if (tecla >= 44 && tecla <= 57)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }

            // These limits are set on each keystroke that reaches this handler, so until the first
            // one a box keeps whatever MaxLength it had before.
            txtABequipo.MaxLength = 8;
            txtSeparaciontxrxEquipo.MaxLength = 5;
            txtSensibilidadEquipo.MaxLength = 5;
            txtMaximaDesvFEquipo.MaxLength = 7;
        }

        /// <summary>
        /// Accepts codes 33 to 96, which covers the digits, the upper-case letters and most
        /// punctuation but not the space (32) or the lower-case letters (97 to 122). For example
        /// 'A' (65) passes and 'a' is blocked.
        /// </summary>
        private void SoloMayusculas(object sender, TextCompositionEventArgs e)
        {
            int tecla = Convert.ToInt32(Convert.ToChar(e.Text));
            if (tecla >= 33 && tecla <= 96)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and then as standard Base64 (letters, digits, '+', '/'
        /// and '=' padding). For example "AB" gives bytes 0x41 0x42 and the string "QUI=".
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// A WebClient runs one request at a time. A request still running for an earlier choice
        /// is cancelled, its reply is then ignored, and a fresh client takes the new request.
        /// </summary>
        private static WebClient Renovar(WebClient cliente, DownloadDataCompletedEventHandler mostrar)
        {
            // An idle client is returned unchanged and keeps the handler it already has.
            if (!cliente.IsBusy) return cliente;
            // Cancelling makes the old client raise its completion event with Cancelled set, and
            // each Mostrar handler checks that flag first, so the dropped reply never reaches a
            // list.
            cliente.CancelAsync();
            var nuevo = new WebClient();
            nuevo.DownloadDataCompleted += mostrar;
            return nuevo;
        }
        /// <summary>
        /// Passes codes 65 to 122: 'A' to 'Z', the six signs '[' to '`' between them, and 'a' to
        /// 'z'. Digits such as '7' (55) are blocked.
        /// </summary>
        private void EvaluarNumeros(object sender, TextCompositionEventArgs e)
        {
            int tecla = Convert.ToInt32(Convert.ToChar(e.Text));

            if (tecla >= 65 && tecla <= 122)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// WebClient raises this event on the context that started the download, which is the UI
        /// thread when a selection handler started it, so the combo box can be filled directly.
        /// </summary>
        void MostrarMarca(object sender, DownloadDataCompletedEventArgs e)
        {
            // A cancelled request leaves the cursor as it is; the newer request that replaced it
            // resets the cursor when it ends.
            if (e.Cancelled) return;
            if (e.Error == null)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                _readerEquipo = new StreamReader(new MemoryStream(e.Result));
                List<string> lista = new List<string>();
                string texto;
                texto = _readerEquipo.ReadToEnd();
                // The reply is cut at every quote-comma-quote sequence. For example ["A","B"]
                // gives the pieces ["A and B"], so the first and last pieces still carry the outer
                // characters, and each piece goes through RemoverCaracteres before it is listed.
                // An empty reply gives one empty piece.
                string[] palabras = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);
                for (int i = 0; i < palabras.Length; i++)
                {
                    if (palabras[i] != null)
                    {
                        string item = _ayudas.RemoverCaracteres(string.Format("{0}", palabras[i]));
                        lista.Add(item);
                    }
                }
                // Replacing ItemsSource drops any brand list shown before.
                cmbMarcaEquipo.ItemsSource = lista;
            }
            else
            {
                // On a failed request the cursor is restored and the user is told, and the brand
                // list keeps what blanquearTipo left in it, which is nothing.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Follows the same steps as MostrarMarca, but the pieces of the reply fill the model list.
        /// </summary>
        void MostrarModelo(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Cancelled) return;
            if (e.Error == null)
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                _readerModelo = new StreamReader(new MemoryStream(e.Result));
                List<string> lista = new List<string>();
                string texto;
                texto = _readerModelo.ReadToEnd();
                string[] palabras = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);
                for (int i = 0; i < palabras.Length; i++)
                {
                    if (palabras[i] != null)
                    {
                        string item = _ayudas.RemoverCaracteres(string.Format("{0}", palabras[i]));
                        lista.Add(item);
                    }
                }
                cmbModeloEquipo.ItemsSource = lista;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Unlike the brand and model handlers, any exception while reading or listing this reply
        /// is caught, and the user is asked to load the model again.
        /// </summary>
        void MostrarFrecuencia(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Cancelled) return;
            if (e.Error == null)
            {
                try
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    _readerFrecuencia = new StreamReader(new MemoryStream(e.Result));
                    List<string> lista = new List<string>();
                    string texto;
                    texto = _readerFrecuencia.ReadToEnd();
                    string[] palabras = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);

                    for (int i = 0; i < palabras.Length; i++)
                    {
                        if (palabras[i] != null)
                        {
                            string item = _ayudas.RemoverCaracteres(string.Format("{0}", palabras[i]));
                            lista.Add(item);
                        }
                    }
                    // Fills the frequency box. A choice made in it reaches CambiarFrecuencia,
                    // which compares the choice with this box's Text.
                    txtRangoOperacionEquipo.ItemsSource = lista;
                }
                catch (Exception)
                {
                    MessageBox.Show("vuelva a cargar el modelo");
                }
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Follows the same steps as MostrarFrecuencia, including the catch, but the pieces fill
        /// the power list.
        /// </summary>
        void MostrarPotencia(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Cancelled) return;
            if (e.Error == null)
            {
                try
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    _readerPotencia = new StreamReader(new MemoryStream(e.Result));
                    List<string> lista = new List<string>();
                    string texto;
                    texto = _readerPotencia.ReadToEnd();
                    string[] palabras = texto.Split(new[] { "\",\"" }, StringSplitOptions.None);

                    for (int i = 0; i < palabras.Length; i++)
                    {
                        if (palabras[i] != null)
                        {
                            string item = _ayudas.RemoverCaracteres(string.Format("{0}", palabras[i]));
                            lista.Add(item);
                        }
                    }
                    cmbPotencia.ItemsSource = lista;
                }
                catch (Exception)
                {
                    MessageBox.Show("vuelva a cargar el modelo");
                }
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// The last level in the chain. The whole reply is one value, not split, and after
        /// RemoverCaracteres it becomes the code shown in txtCodigoEquipo.
        /// </summary>
        void MostrarIdentidad(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Cancelled) return;
            if (e.Error == null)
            {
                try
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    _readerIdentidad = new StreamReader(new MemoryStream(e.Result));
                    string texto;
                    texto = _readerIdentidad.ReadToEnd();
                    txtCodigoEquipo.Text = _ayudas.RemoverCaracteres(texto);
                }
                catch (Exception)
                {
                    MessageBox.Show("vuelva a cargar el modelo");
                }
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }
        /// <summary>
        /// Loaded can fire again when the control is added back to a visual tree. Each run hides
        /// the label again and assigns the same callback, which replaces the previous one rather
        /// than adding to it.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            lblEqpId.Visibility = Visibility.Hidden;

            InitiateSSLTrust();
        }

        /// <summary>
        /// ServicePointManager is shared by the whole process, so this callback applies to every
        /// HTTPS request the application makes, not only to this control's requests. A server
        /// certificate is accepted only when the SSL policy check reports no errors.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate(object remitente, X509Certificate certificado, X509Chain cadena, SslPolicyErrors errores)
                { return errores == SslPolicyErrors.None; };
            }
            catch (Exception e)
            {

            }
        }

        private void txtCodigoEquipo_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// A text change in the box this handler is attached to resets cmbPotencia to a white
        /// background.
        /// </summary>
        private void txtPotenciaSalidaEquipo_TextChanged(object sender, TextChangedEventArgs e)
        {
            cmbPotencia.Background = Brushes.White;
        }

        private void txtTipoModulacionEquipo_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtTipoModulacionEquipo.Background = Brushes.White;
        }

        private void BlanquearAB(object sender, TextChangedEventArgs e)
        {
            txtABequipo.Background = Brushes.White;
        }

        /// <summary>
        /// Setting ItemsSource to an empty string empties a list, because a string is a sequence of
        /// characters and this one has none. This clears every level below the station type, the
        /// brand list included.
        /// </summary>
        private void blanquearTipo()
        {

            cmbMarcaEquipo.ItemsSource = string.Empty;
            cmbModeloEquipo.ItemsSource = string.Empty;
            txtRangoOperacionEquipo.ItemsSource = string.Empty;
            cmbPotencia.ItemsSource = string.Empty;
            txtCodigoEquipo.Text = string.Empty;
        }

        /// <summary>
        /// Clears the levels below the brand and leaves the brand list, so the user can still
        /// choose from it.
        /// </summary>
        private void blanquearMarca()
        {
            
            cmbModeloEquipo.ItemsSource = string.Empty;
            txtRangoOperacionEquipo.ItemsSource = string.Empty;
            cmbPotencia.ItemsSource = string.Empty;
            txtCodigoEquipo.Text = string.Empty;
        }

        /// <summary>
        /// Clears frequency, power and code, and keeps the brand and model lists.
        /// </summary>
        private void blanquearModelo()
        {
            txtRangoOperacionEquipo.ItemsSource = string.Empty;
            cmbPotencia.ItemsSource = string.Empty;
            txtCodigoEquipo.Text = string.Empty;
        }
        /// <summary>
        /// Clears only the power list and the code.
        /// </summary>
        private void blanquearFrecuencia()
        {
            cmbPotencia.ItemsSource = string.Empty;
            txtCodigoEquipo.Text = string.Empty;
        }
        /// <summary>
        /// Only the code depends on the power, so only the code is cleared.
        /// </summary>
        private void blanquearPotencia()
        {
            txtCodigoEquipo.Text = string.Empty;
        }

        /// <summary>
        /// Renovar runs before the switch, so an index outside 0 to 3, such as -1 when nothing is
        /// selected, still cancels a running brand request while starting no new one.
        /// </summary>
        private void CambiarTipo(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string marcaUri;
                _clienteMarca = Renovar(_clienteMarca, MostrarMarca);

                // Index 0 to 3 selects the URL segment RP, FX, PT or MOBILE. The same mapping is
                // repeated in each of the later Cambiar handlers.
                switch (txtTipoEstacion.SelectedIndex)
                {
                    case 0:
                        blanquearTipo();
                        marcaUri = protocolo + direccionIP + "/ServicioTelratia.svc/MarcaEquipo/RP";
                        // Renovar above has cancelled a brand request still running for an
                        // earlier type, so its reply cannot fill this type's brands.
                        _clienteMarca.DownloadDataAsync(new Uri(marcaUri));
                        // The wait cursor is set only after the request has started; if building
                        // the Uri throws, the catch shows its message and the cursor stays as it
                        // was.
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    case 1:
                        blanquearTipo();
                        marcaUri = protocolo + direccionIP + "/ServicioTelratia.svc/MarcaEquipo/FX";
                        _clienteMarca.DownloadDataAsync(new Uri(marcaUri));
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    case 2:
                        blanquearTipo();
                        marcaUri = protocolo + direccionIP + "/ServicioTelratia.svc/MarcaEquipo/PT";
                        _clienteMarca.DownloadDataAsync(new Uri(marcaUri));
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    case 3:
                        blanquearTipo();
                        marcaUri = protocolo + direccionIP + "/ServicioTelratia.svc/MarcaEquipo/MOBILE";
                        _clienteMarca.DownloadDataAsync(new Uri(marcaUri));
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("ERROR");
            }
        }

        /// <summary>
        /// A change of brand reloads the models for the current station type. A request that
        /// cannot start is written to the console and shown, and leaves the lower lists cleared
        /// and empty.
        /// </summary>
        private void CambiarMarca(object sender, SelectionChangedEventArgs e)
        {
            // Each added item must be a string, as in the lists the Mostrar handlers build; an
            // item of another type would throw InvalidCastException in this foreach.
            foreach (string row in e.AddedItems)
            {
                // An added item equal to the box's current text starts no request.
                if (row != cmbMarcaEquipo.Text)
                {
                    // These two are cleared before the switch, so they are cleared even when the
                    // station index matches no case.
                    cmbModeloEquipo.Text = "";
                    txtCodigoEquipo.Text = "";
                    try
                    {
                        string modeloUri;
                        _clienteModelo = Renovar(_clienteModelo, MostrarModelo);
                        switch (txtTipoEstacion.SelectedIndex)
                        {
                            case 0:
                                blanquearMarca();
                                // The brand goes Base64 encoded as the last path segment. For
                                // example brand "AB" with type 0 ends the URL with
                                // /ModeloEquipo/RP/QUI=.
                                modeloUri = protocolo + direccionIP + "/ServicioTelratia.svc/ModeloEquipo/RP/" + Base64Encode(row);
                                _clienteModelo.DownloadDataAsync(new Uri(modeloUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 1:
                                blanquearMarca();
                                modeloUri = protocolo + direccionIP + "/ServicioTelratia.svc/ModeloEquipo/FX/" + Base64Encode(row);
                                _clienteModelo.DownloadDataAsync(new Uri(modeloUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;

                            case 2:
                                blanquearMarca();
                                modeloUri = protocolo + direccionIP + "/ServicioTelratia.svc/ModeloEquipo/PT/" + Base64Encode(row);
                                _clienteModelo.DownloadDataAsync(new Uri(modeloUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;

                            case 3:
                                blanquearMarca();
                                modeloUri = protocolo + direccionIP + "/ServicioTelratia.svc/ModeloEquipo/MOBILE/" + Base64Encode(row);
                                _clienteModelo.DownloadDataAsync(new Uri(modeloUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception: {0}", ex.ToString());
                        MessageBox.Show("ERROR");
                    }
                }
            }
        }

        /// <summary>
        /// The model reply is cut into pieces the same way as the brand reply, so the added item
        /// here is one of those pieces.
        /// </summary>
        private void CambiarModelo(object sender, SelectionChangedEventArgs e)
        {
            foreach (string row in e.AddedItems)
            {
                if (row != cmbModeloEquipo.Text)
                {
                    try
                    {
                        string frecuenciaUri;
                        _clienteFrecuencia = Renovar(_clienteFrecuencia, MostrarFrecuencia);
                        switch (txtTipoEstacion.SelectedIndex)
                        {
                            case 0:
                                blanquearModelo();
                                // The brand is read from the brand box's text and the model from
                                // the added item, and each is Base64 encoded. The request
                                // therefore uses whatever brand text the box shows at this moment.
                                frecuenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/FrecuenciaEquipo/RP/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(row);
                                _clienteFrecuencia.DownloadDataAsync(new Uri(frecuenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 1:
                                blanquearModelo();
                                frecuenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/FrecuenciaEquipo/FX/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(row);
                                _clienteFrecuencia.DownloadDataAsync(new Uri(frecuenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 2:
                                blanquearModelo();
                                frecuenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/FrecuenciaEquipo/PT/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(row);
                                _clienteFrecuencia.DownloadDataAsync(new Uri(frecuenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 3:
                                blanquearModelo();
                                frecuenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/FrecuenciaEquipo/MOBILE/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(row);
                                _clienteFrecuencia.DownloadDataAsync(new Uri(frecuenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception: {0}", ex.ToString());
                        MessageBox.Show("ERROR");
                    }
                }
            }
        }
        private void CambiarFrecuencia(object sender, SelectionChangedEventArgs e)
        {
            foreach (string row in e.AddedItems)
            {
                if (row != txtRangoOperacionEquipo.Text)
                {
                    try
                    {
                        string potenciaUri;
                        _clientePotencia = Renovar(_clientePotencia, MostrarPotencia);
                        switch (txtTipoEstacion.SelectedIndex)
                        {
                            case 0:
                                blanquearFrecuencia();
                                // The frequency is sent as plain text rather than Base64, with
                                // commas turned into dots: "450,5" becomes "450.5". Brand and
                                // model are read from their boxes' text and encoded.
                                potenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/PotenciaEquipo/RP/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + row.Replace(',', '.');
                                _clientePotencia.DownloadDataAsync(new Uri(potenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 1:
                                blanquearFrecuencia();
                                potenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/PotenciaEquipo/FX/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + row.Replace(',', '.');
                                _clientePotencia.DownloadDataAsync(new Uri(potenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 2:
                                blanquearFrecuencia();
                                potenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/PotenciaEquipo/PT/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + row.Replace(',', '.');
                                _clientePotencia.DownloadDataAsync(new Uri(potenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                            case 3:
                                blanquearFrecuencia();
                                potenciaUri = protocolo + direccionIP + "/ServicioTelratia.svc/PotenciaEquipo/MOBILE/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + row.Replace(',', '.');
                                _clientePotencia.DownloadDataAsync(new Uri(potenciaUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception: {0}", ex.ToString());
                        MessageBox.Show("ERROR");
                    }
                }
            }
        }

        /// <summary>
        /// Last request of the chain; its reply is a single code, which MostrarIdentidad handles.
        /// </summary>
        private void CambiarPotencia(object sender, SelectionChangedEventArgs e)
        {
            foreach (string row in e.AddedItems)
            {
                if (row != cmbPotencia.Text)
                {
                    try
                    {
                        string identidadUri;
                        _clienteIdentidad = Renovar(_clienteIdentidad, MostrarIdentidad);
                        switch (txtTipoEstacion.SelectedIndex)
                        {
                            case 0:
                                blanquearPotencia();
                                // The encoded brand and model come first, then the frequency box's
                                // text and the added power, both with commas turned into dots. For
                                // example frequency "450,5" and power "25" end the path with
                                // /450.5/25.
                                identidadUri = protocolo + direccionIP + "/ServicioTelratia.svc/IdentidadEquipo/RP/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + txtRangoOperacionEquipo.Text.Replace(',', '.') + "/" + row.Replace(',', '.');
                                _clienteIdentidad.DownloadDataAsync(new Uri(identidadUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;

                            case 1:
                                blanquearPotencia();
                                identidadUri = protocolo + direccionIP + "/ServicioTelratia.svc/IdentidadEquipo/FX/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + txtRangoOperacionEquipo.Text.Replace(',', '.') + "/" + row.Replace(',', '.');
                                _clienteIdentidad.DownloadDataAsync(new Uri(identidadUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;

                            case 2:
                                blanquearPotencia();
                                identidadUri = protocolo + direccionIP + "/ServicioTelratia.svc/IdentidadEquipo/PT/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + txtRangoOperacionEquipo.Text.Replace(',', '.') + "/" + row.Replace(',', '.');
                                _clienteIdentidad.DownloadDataAsync(new Uri(identidadUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;

                            case 3:
                                blanquearPotencia();
                                identidadUri = protocolo + direccionIP + "/ServicioTelratia.svc/IdentidadEquipo/MOBILE/" + Base64Encode(cmbMarcaEquipo.Text) + "/" + Base64Encode(cmbModeloEquipo.Text) + "/" + txtRangoOperacionEquipo.Text.Replace(',', '.') + "/" + row.Replace(',', '.');
                                _clienteIdentidad.DownloadDataAsync(new Uri(identidadUri));
                                this.Cursor = System.Windows.Input.Cursors.Wait;
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        // The full exception goes to the console and the user sees only a short
                        // message. Power and code were already cleared if blanquearPotencia ran
                        // before the failure.
                        Console.WriteLine("Exception: {0}", ex.ToString());
                        MessageBox.Show("ERROR");
                    }
                }
            }
        }
	}
}
