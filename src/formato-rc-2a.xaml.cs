/*
 * Lets the user enter or look up a structure's location: latitude and longitude in degrees,
 * minutes and seconds, altitude, and province, canton and parish. Keystroke filters, focus-loss
 * checks and a verify button check the input. A structure code can be sent to a web service; its
 * reply is split into fields that fill and lock the form. Verifying converts the coordinates to
 * signed decimal degrees and asks the same service for a map image. Each request runs on its own
 * WebClient, and that client's completion handler updates the UI and resets the wait cursor.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using App_Escritorio.Clases;
using Microsoft.Win32;

namespace App_Escritorio
{
    public partial class Formato2A : UserControl
    {
        /// <summary>
        /// Each WebClient gets its own completion handler in the constructor. A WebClient allows
        /// only one pending asynchronous operation, so separate clients let the map and structure
        /// requests overlap.
        /// </summary>
        private readonly WebClient _cliente = new WebClient();
        private readonly WebClient _clientedireccion = new WebClient();
        private readonly WebClient _clientedEstructura = new WebClient();
        /// <summary>
        /// These readers are replaced on every response they read; they only wrap the downloaded
        /// bytes so the body can be read as text.
        /// </summary>
        private StreamReader _readerDireccion;
        private StreamReader _readerEstructura;
        private readonly Funciones _ayudas = new Funciones();

        private SaveFileDialog _saveDialog = new SaveFileDialog();
        private readonly Funciones _ayuda = new Funciones();
        string direccionIP = ConfigurationSettings.AppSettings["direccionIP"];
        string protocolo = ConfigurationSettings.AppSettings["protocolo"];

        /// <summary>
        /// Supplies the canton and parish lists, looked up by the selected combo-box indexes.
        /// </summary>
        private readonly Locacion _ubicarme = new Locacion();

        /// <summary>
        /// The handlers are attached here, before any request can start, so no completion event is
        /// missed. The structure id label starts hidden.
        /// </summary>
        public Formato2A()
        {
            InitializeComponent();
            _cliente.DownloadDataCompleted += MostrarImagen;
            _clientedireccion.DownloadDataCompleted += MostrarDireccion;
            _clientedEstructura.DownloadDataCompleted += MostrarEstructura;
            lblIdEstructura.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Completion handler for _cliente, started by BtnVerificarClick. The cursor is reset on
        /// both branches because the request set it to Wait. The raw response bytes are decoded as
        /// an image through a MemoryStream and shown in MapImage.
        /// </summary>
        private void MostrarImagen(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Cursor = Cursors.Arrow;
                var imagen = new BitmapImage();
                imagen.BeginInit();
                imagen.StreamSource = new MemoryStream(e.Result);
                imagen.EndInit();
                MapImage.Source = imagen;
            }
            else
            {
                Cursor = Cursors.Arrow;
                
                MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }

        }

        /// <summary>
        /// Empties the location fields after a lookup finds no data. It does not re-enable the
        /// fields or touch the parish and structure-type combos.
        /// </summary>
        private void LimpiarEstructuras()
        {
            txtLatitudGrados.Text = string.Empty;
            txtLatitudMinutos.Text = string.Empty;
            txtLatitudSegundos.Text = string.Empty;
            cmbLatitud.Text = string.Empty;
            txtLongitudGrados.Text = string.Empty;
            txtLongitudMinutos.Text = string.Empty;
            txtLongitudSegundos.Text = string.Empty;
            txtAlturaEstructura.Text = string.Empty;
            txtLocalidad.Text = string.Empty;
            txtProvinciaEstructura.Text = string.Empty;
            cmbCanton.Text = string.Empty;
        }

        /// <summary>
        /// Shows the wait cursor and starts the lookup; MostrarEstructura finishes it. The code
        /// text goes into the path unescaped. Only synchronous failures such as a bad Uri or a busy
        /// client reach this catch; network errors arrive in e.Error instead.
        /// </summary>
        private void btnConsultarEstructura_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Cursor = Cursors.Wait;
                string url = protocolo + direccionIP + "/ServicioTelratia.svc/BuscarEstructura/" + txtCodigoEs.Text;
                _clientedEstructura.DownloadDataAsync(new Uri(url));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Source + " " + error, "Error de conexión", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Completion handler for a structure lookup. The body is read as text and cut at every ","
        /// sequence, so a reply like ["1","30","15","S",...] becomes pieces whose leftover brackets
        /// and quotes pass through RemoverCaracteres. Position gives the meaning: 0–2 latitude
        /// degrees, minutes and seconds; 3 hemisphere; 4–6 longitude; 8 altitude; 10 locality; 11
        /// province; 12 canton; 13 parish; 14 site id; 15 type letter. An empty body changes
        /// nothing.
        /// </summary>
        private void MostrarEstructura(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Cursor = Cursors.Arrow; //Cursor por defecto del window
                
                _readerEstructura = new StreamReader(new MemoryStream(e.Result));
                var JsArrayString = _readerEstructura.ReadToEnd();
                if (JsArrayString != string.Empty)
                {
                    var result = JsArrayString.Split(new[] { "\",\"" }, StringSplitOptions.None);
                    // One piece means the separator never appeared, which is treated as "no data
                    // for this code". Two or more pieces take the fill branch.
                    if (result.Length > 1)
                    {
                       
                        // Filled values are disabled so a loaded structure is not edited. In this
                        // file nothing re-enables the code box or the verify button, so another
                        // lookup needs a fresh control.
                        txtCodigoEs.IsEnabled = false;
                        txtLatitudGrados.Text = _ayudas.RemoverCaracteres(result[0]);
                        txtLatitudGrados.IsEnabled = false;
                        txtLatitudMinutos.Text = _ayudas.RemoverCaracteres(result[1]);
                        txtLatitudMinutos.IsEnabled = false;
                        txtLatitudSegundos.Text = _ayudas.RemoverCaracteres(result[2]);
                        txtLatitudSegundos.IsEnabled = false;
                        cmbLatitud.Text = _ayudas.RemoverCaracteres(result[3]);
                        cmbLatitud.IsEnabled = false;
                        txtLongitudGrados.Text = _ayudas.RemoverCaracteres(result[4]);
                        txtLongitudGrados.IsEnabled = false;
                        txtLongitudMinutos.Text = _ayudas.RemoverCaracteres(result[5]);
                        txtLongitudMinutos.IsEnabled = false;
                        txtLongitudSegundos.Text = _ayudas.RemoverCaracteres(result[6]);
                        txtLongitudSegundos.IsEnabled = false;
                        // Optional fields are filled and locked only when the service returned a
                        // non-empty value; a blank one stays editable for the user to complete.
                        if (_ayudas.RemoverCaracteres(result[8]) != string.Empty)
                        {
                            txtAlturaEstructura.Text = _ayudas.RemoverCaracteres(result[8]);
                            txtAlturaEstructura.IsEnabled = false;
                        }
                        btnVerificar.IsEnabled = false;
                        if (_ayudas.RemoverCaracteres(result[10]) != "")
                        {
                            txtLocalidad.Text = _ayudas.RemoverCaracteres(result[10]);
                            txtLocalidad.IsEnabled = false;
                        }
                        txtProvinciaEstructura.IsEditable = true;
                        if (_ayudas.RemoverCaracteres(result[11]) != "")
                        {
                            txtProvinciaEstructura.Text = _ayudas.RemoverCaracteres(result[11]);
                            txtProvinciaEstructura.IsEnabled = false;
                        }
                       
                        cmbCanton.IsEditable= true;
                        if (_ayudas.RemoverCaracteres(result[12]) != "")
                        {
                            cmbCanton.Text = _ayudas.RemoverCaracteres(result[12]);
                            cmbCanton.IsEditable = false;
                            cmbCanton.IsEnabled = false;
                         
                        }
                        // The site id goes to a hidden label instead of an editable box.
                        lblIdSitio.Content = _ayuda.RemoverCaracteres(result[14]);
                        
                       // Spaces are removed before the length check below, so " A " still counts
                       // as the single letter A.
                       string cadena= _ayuda.RemoverCaracteres(result[15].Replace(" ",""));
                       // The type field is a single letter; an empty or longer one matches no
                       // case below.
                       char letra_E = cadena.Length == 1 ? cadena[0] : ' ';
                       if (_ayudas.RemoverCaracteres(result[13]) != "")
                       {
                           cmbParroquia.Text = _ayudas.RemoverCaracteres(result[13]);
                           cmbParroquia.IsEditable = false;
                           cmbParroquia.IsEnabled = false;
                       }
                        // Maps the type letter to a fixed combo position: A→0, N→1, M→2, E→3. Any
                        // other letter leaves the combo unchanged and editable.
                        switch (letra_E)
                        {
                            case 'A':
                                cmbTipoEstructura.SelectedIndex = 0;
                                cmbTipoEstructura.IsEnabled = false;
                                break;
                            case 'N':
                                cmbTipoEstructura.SelectedIndex = 1;
                                cmbTipoEstructura.IsEnabled = false;
                                break;
                            case 'M':
                                cmbTipoEstructura.SelectedIndex = 2;
                                cmbTipoEstructura.IsEnabled = false;
                                break;
                            case 'E':
                                cmbTipoEstructura.SelectedIndex = 3;
                                cmbTipoEstructura.IsEnabled = false;
                                break;
                        }

                    }
                    else
                    {
                        MessageBox.Show("No existen datos para el Código de Estructura", "Advertencia Estructura", MessageBoxButton.OK, MessageBoxImage.Error);
                        LimpiarEstructuras();
                    }
                }
            }
            else
            {
                Cursor = Cursors.Arrow; //Cursor por defecto del window
                MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Shows a plain-text service reply in lblResult after RemoverCaracteres. The cursor is
        /// reset only on the error branch.
        /// </summary>
        private void MostrarDireccion(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                _readerDireccion = new StreamReader(new MemoryStream(e.Result));
                var JsArrayString = _readerDireccion.ReadToEnd();
                string retiraComillas = _ayudas.RemoverCaracteres(JsArrayString);

                lblResult.Content = retiraComillas;
            }
            else
            {
                Cursor = Cursors.Arrow;
                MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Keystroke filter for decimal fields: it lets through ASCII 48–57 ('0'–'9'), 44 (',') and
        /// 46 ('.') and marks everything else handled, which drops it. Convert.ToChar needs e.Text
        /// to be exactly one character.
        /// </summary>
        private void EvaluarNumeros(object sender, TextCompositionEventArgs e)
        {
            var result = Convert.ToInt32(Convert.ToChar(e.Text));
            if (result >= 48 && result <= 57)
            {
                e.Handled = false;
            }
            else if (result == 44)
            {
                e.Handled = false;
            }
            else if (result == 46)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
            // These limits are set on every keystroke for all three fields, whichever box raised
            // the event. They therefore take effect from the first filtered keystroke onward.
            txtAlturaEstructura.MaxLength = 6;
            txtLatitudSegundos.MaxLength = 5;
            txtLongitudSegundos.MaxLength = 5;

        }
        /// <summary>
        /// Same filter for whole-number fields, digits only. It also caps the degree and minute
        /// boxes at two characters on each keystroke.
        /// </summary>
        private void EvaluarNumerosEnteros(object sender, TextCompositionEventArgs e)
        {
            var result = Convert.ToInt32(Convert.ToChar(e.Text));
            if (result >= 48 && result <= 57)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
            txtLatitudMinutos.MaxLength = 2;
            txtLatitudGrados.MaxLength = 2;
            txtLongitudGrados.MaxLength = 2;
            txtLongitudMinutos.MaxLength = 2;

        }

        /// <summary>
        /// Accepts only 'A'–'Z' (ASCII 65–90); lowercase letters, digits and punctuation are
        /// dropped.
        /// </summary>
        private void NoNumeros(object sender, TextCompositionEventArgs e)
        {

            var result = Convert.ToInt32(Convert.ToChar(e.Text));
            if (result >= 65 && result <= 90)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;

        }
        /// <summary>
        /// Accepts ASCII 33–96. That range covers digits, uppercase letters and most punctuation,
        /// but excludes space (32) and every lowercase letter (97–122).
        /// </summary>
        private void SoloMayusculas(object sender,TextCompositionEventArgs e)
        {
            var result = Convert.ToInt32(Convert.ToChar(e.Text));

            if (result >= 33 && result <= 96)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        private void BtnVerificarClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtAlturaEstructura.Text != string.Empty)
                {
                    double altura = Convert.ToDouble(txtAlturaEstructura.Text);
                    if (altura > 6000)
                    {
                        MessageBox.Show("La altura de la estructura no debe ser superior a 6000 m.", "Error altura de la estructura", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtAlturaEstructura.Clear();
                    }

                }

                //LATITUD
                //Grados    
                if (txtLatitudGrados.Text != string.Empty)
                {
                    double latitud = Convert.ToDouble(txtLatitudGrados.Text);
                    // Latitude degrees may be 0–5, so the typed degrees are a magnitude and
                    // hemisphere comes from cmbLatitud.
                    if (latitud > 5)
                    {
                        MessageBox.Show("La latitud no debe ser superior a 5°", "Error Grados de la latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLatitudGrados.Clear();

                    }
                }
                else
                {
                    MessageBox.Show("El campo Grados de la latitud no debe estar vacío", "Error Grados de la latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                //Minutos
                if (txtLatitudMinutos.Text != string.Empty)
                {
                    double minutos = Convert.ToDouble(txtLatitudMinutos.Text);
                    if (minutos > 59.99)
                    {
                        MessageBox.Show("La latitud no debe ser superior a 59'", "Error Minutos latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLatitudMinutos.Clear();
                    }
                }
                else
                {
                    MessageBox.Show("El campo Minutos de la latitud no debe estar vacío", "Error Minutos latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                //Segundos
                if (txtLatitudSegundos.Text != string.Empty)
                {
                    double segundos = Convert.ToDouble(txtLatitudSegundos.Text);
                    if (segundos > 59.99)
                    {
                        MessageBox.Show("El campo Segundos de la latitud no debe ser superior a 59,99", "Error Segundos Latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLatitudSegundos.Clear();
                    }
                }
                else
                {
                    MessageBox.Show("El campo Segundos de la latitud no debe estar vacío", "Error Segundos Latitud", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                //LONGITUD
                //Grados
                if (txtLongitudGrados.Text != string.Empty)
                {
                    double longitud = Convert.ToDouble(txtLongitudGrados.Text);
                    // Longitude degrees must lie in 75–91 inclusive. ConvertirCoordenadas always
                    // makes longitude negative (west), so 78 becomes -78.x.
                    if (longitud > 91 || longitud < 75)
                    {
                        MessageBox.Show("La longitud no debe ser superior a 91° ni inferior a 75°", "Error Grados Longitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLongitudGrados.Clear();

                    }
                }
                else
                {
                    MessageBox.Show("El campo Grados de la longitud no debe estar vacío", "Error Grados Longitud", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                //Minutos
                if (txtLongitudMinutos.Text != string.Empty)
                {
                    double longitud = Convert.ToDouble(txtLongitudMinutos.Text);
                    if (longitud > 59)
                    {
                        MessageBox.Show("La longitud no debe ser superior a 59.99'", "Error Minutos Longitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLongitudMinutos.Clear();
                    }
                }
                else
                {
                    MessageBox.Show("El campo Minutos de la longitud no debe estar vacío");
                }
                //Segundos               
                if (txtLongitudSegundos.Text != string.Empty)
                {
                    double longitud = Convert.ToDouble(txtLongitudSegundos.Text);
                    if (longitud > 59.99)
                    {
                        MessageBox.Show("El campo Segundos de la longitud no debe ser superior a 59.99", "Error Segundos Longitud", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtLongitudSegundos.Clear();
                    }
                }
                else
                {
                    MessageBox.Show("El campo Segundos de la longitud no debe estar vacío", "Error Segundos Longitud", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (cmbLatitud.Text == string.Empty)
                {

                    MessageBox.Show("Por favor seleccione la ubicación de la Latitud Norte(N) o Sur(S)", "Seleccione N/S", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (txtLatitudGrados.Text != string.Empty && txtLatitudMinutos.Text != string.Empty && txtLongitudGrados.Text != string.Empty && txtLongitudMinutos.Text != string.Empty && txtLongitudSegundos.Text != string.Empty && txtLatitudSegundos.Text != string.Empty && cmbLatitud.Text != string.Empty)
                {
                    // Order here: convert, start the download, then set the wait cursor, which
                    // MostrarImagen resets.
                    var retorno = ConvertirCoordenadas();
                    //Obtenemos el mapa de Google
                    string url = protocolo + direccionIP + "/ServicioTelratia.svc/ObtenerCoordenadas/" + retorno;
                    _cliente.DownloadDataAsync(new Uri(url));
                    Cursor = Cursors.Wait;
                    string valor = txtCodigoEs.Text;

                    // Codes shorter than four characters never enable the lookup button, so the
                    // location names are cleared to leave no stale values from an earlier entry.
                    if (valor.Length < 4)
                    {
                        txtProvinciaEstructura.Text = "";
                        cmbParroquia.Text = "";
                        cmbCanton.Text = "";
                        txtLocalidad.Text = "";
                    }

                }

            }
            catch (Exception error)
            {

                MessageBox.Show("Por favor ingrese correctamente las coordenadas" + error.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Turns degrees, minutes and seconds into decimal degrees as degrees + minutes/60 +
        /// seconds/3600. Example: 1°30'36" S gives 1 + 0.5 + 0.01 = 1.51, then -1.51 because the
        /// hemisphere is "S"; any other hemisphere text stays positive. Minutes and seconds pass
        /// through ReemplazarCaracteres before parsing, degrees do not. The "lat,lon" string goes
        /// through _ayuda.Coordenadas and that result is returned.
        /// </summary>
        private string ConvertirCoordenadas()
        {
            //Convertimos a Grados decimales
            //GD = θg + θ/60 + θ2/3600
            //variable GD=31, la cual nos indica cuántos grados hay. Para obtener dicha cifra, dividimos el número de minutos entre 60 y los segundos entre 3600.
            var convertirMinutos = (double.Parse(_ayuda.ReemplazarCaracteres(txtLatitudMinutos.Text)) / 60);
            var convertirSegundos = (double.Parse(_ayuda.ReemplazarCaracteres(txtLatitudSegundos.Text)) / 3600);
            double latitud = (double.Parse(txtLatitudGrados.Text) + convertirMinutos + convertirSegundos);
            if (cmbLatitud.Text == "S") latitud *= -1;
            var convertirMinutosLongi = (double.Parse(_ayuda.ReemplazarCaracteres(txtLongitudMinutos.Text)) / 60);
            var convertirSegundosLongi = (double.Parse(_ayuda.ReemplazarCaracteres(txtLongitudSegundos.Text)) / 3600);
            // Longitude is always negated, whatever was typed, so every point lands in the western
            // hemisphere.
            double longitud = (double.Parse(txtLongitudGrados.Text) + convertirMinutosLongi + convertirSegundosLongi) * (-1);

            string coordenadas = latitud + "," + longitud;
            string retorno = _ayuda.Coordenadas(coordenadas);
            return retorno;
        }

        /// <summary>
        /// Opens the system's default handler for the URL. The point is used only when all six
        /// coordinate boxes are filled; otherwise the query falls back to "Ecuador". The hemisphere
        /// is not required here, and an empty one counts as north.
        /// </summary>
        private void IrGoogleMaps(object sender, RoutedEventArgs e)
        {
            var url = txtLatitudMinutos.Text != string.Empty && txtLatitudGrados.Text != string.Empty && txtLatitudSegundos.Text != string.Empty && txtLongitudGrados.Text != string.Empty && txtLongitudMinutos.Text != string.Empty && txtLongitudSegundos.Text != string.Empty ? "https://maps.google.com/maps?q=" + ConvertirCoordenadas() : "https://maps.google.com/maps?q=Ecuador";
            System.Diagnostics.Process.Start(url);
        }

      

        /// <summary>
        /// Hides the lookup button and the id labels until they are needed. When both
        /// Persistencia.mdba and Persistencia.mt are true, the node-name controls end up hidden
        /// because the mt check runs last.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            btnConsultarEstructura.Visibility = Visibility.Hidden;
            lblIdSitio.Visibility = Visibility.Hidden;
            lblTcsId.Visibility = Visibility.Hidden;
            lblNEstructura.Visibility = Visibility.Hidden;
            InitiateSSLTrust();
            if (Persistencia.mdba)
            {
                lblNombreNodo.Visibility = Visibility.Visible;
                txtNombreNodo.Visibility = Visibility.Visible;
            }

            if (Persistencia.mt)
            {
                lblNombreNodo.Visibility = Visibility.Hidden;
                txtNombreNodo.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sets a process-wide callback on ServicePointManager. It affects every later HTTPS
        /// request in the application, not only this control's, and accepts a certificate only when
        /// there are no SSL policy errors. Any exception while assigning it is ignored.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback =
                    new RemoteCertificateValidationCallback(
                        (remitente, certificado, cadena, errores) => errores == SslPolicyErrors.None
                    );
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This handler and the ones below reset a field's background to white whenever its text
        /// changes.
        /// </summary>
        private void txtAlturaEstructura_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtAlturaEstructura.Background = Brushes.White;
        }

        private void txtLocalidad_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLocalidad.Background = Brushes.White;
        }

        private void txtNombreNodo_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtNombreNodo.Background = Brushes.White;
        }

        private void txtLatitudGrados_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLatitudGrados.Background = Brushes.White;
        }

        private void txtLatitudMinutos_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLatitudMinutos.Background = Brushes.White;
        }

        private void txtLongitudGrados_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLongitudGrados.Background = Brushes.White;
        }

        private void txtLongitudMinutos_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLongitudMinutos.Background = Brushes.White;
        }

        private void txtLongitudSegundos_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLongitudSegundos.Background = Brushes.White;
        }

        private void txtLatitudSegundos_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtLatitudSegundos.Background = Brushes.White;
        }

        private void cmbCanton_TextChanged(object sender, TextChangedEventArgs e)
        {
            cmbCanton.Background = Brushes.White;
        }

        /// <summary>
        /// Shows the lookup button once the code has more than three characters. Nothing here hides
        /// it again; only loading the control does.
        /// </summary>
        private void EvaluarCodigo(object sender, RoutedEventArgs e)
        {
            var valor = txtCodigoEs.Text;
            if (valor.Length > 3)
            {
                btnConsultarEstructura.Visibility = Visibility.Visible;
            }
        }

        private void EvaluarCodigo(object sender, TextCompositionEventArgs e)
        {
            var valor = txtCodigoEs.Text;
            if (valor.Length > 3)
            {
                btnConsultarEstructura.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Accepts only 'A'–'Z' and '0'–'9' in the structure code. The length read here is the box
        /// text at the time of the event. The threshold here is more than four, while EvaluarCodigo
        /// uses more than three.
        /// </summary>
        private void EvaluarCodigos(object sender, TextCompositionEventArgs e)
        {
            var result = Convert.ToInt32(Convert.ToChar(e.Text));
            if (result >= 65 && result <= 90)
            {
                e.Handled = false;
            }
            else if (result >= 48 && result <= 57)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            string valor = txtCodigoEs.Text;
            if (valor.Length > 4)
            {
                btnConsultarEstructura.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Replaces the canton list with the cantons of the selected province index. The parish
        /// list is left as it is until a canton is chosen.
        /// </summary>
        private void CambiarProvincia(object sender, SelectionChangedEventArgs e)
        {
            var valor = new string[]{};
            valor = _ubicarme.Cantones(txtProvinciaEstructura.SelectedIndex);
            cmbCanton.ItemsSource = valor;
        }

        private void CambiarCantones(object sender, SelectionChangedEventArgs e)
        {
            var valor = new string[] { };
            // Parishes are looked up by both indexes, so they depend on the province selection
            // still matching the canton list shown.
            valor = _ubicarme.Parroquias(txtProvinciaEstructura.SelectedIndex, cmbCanton.SelectedIndex);
            cmbParroquia.ItemsSource = _ubicarme.Ordernar(valor);
            cmbParroquia.ItemsSource = valor;
        }

        /// <summary>
        /// Changes '.' to ',' in the seconds and altitude boxes, so "12.5" becomes "12,5". Then the
        /// altitude is checked against 6000 m, and a parse failure clears the box and returns focus
        /// to it. Last, ValidarSiesNumSec rejects any box that still holds a character other than a
        /// digit, '.' or ','.
        /// </summary>
        private void CambiarPunto(object sender,RoutedEventArgs e)
        {
            string cambioLongitud = txtLongitudSegundos.Text.Replace(".", ",");
            txtLongitudSegundos.Text = cambioLongitud;
            string cambioLatitud = txtLatitudSegundos.Text.Replace(".", ",");
            txtLatitudSegundos.Text = cambioLatitud;
            
            string cambioAltura = txtAlturaEstructura.Text.Replace(".", ",");
            txtAlturaEstructura.Text = cambioAltura;

            try
            {
                if (txtAlturaEstructura.Text != string.Empty)
                {
                    var alturaEst = Convert.ToDouble(txtAlturaEstructura.Text);
                    if (alturaEst > 6000)
                    {
                        MessageBox.Show("La altura s.n.m. no debe ser superior a 6000 m.", "Error altura de la estructura", MessageBoxButton.OK, MessageBoxImage.Error);
                        txtAlturaEstructura.Clear();
                    }
                }
            }
            catch (Exception)
            {

                MessageBox.Show("Ingrese un valor de altura correcto");
                txtAlturaEstructura.Clear();
                txtAlturaEstructura.Focus();
            }

            if (txtLongitudSegundos.Text != string.Empty)
                if (ValidarSiesNumSec(txtLongitudSegundos.Text))
                {
                    MessageBox.Show("Ingrese un número válido de Segundos", "Error Segundos", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtLongitudSegundos.Text = "";
                }
              if (txtLatitudSegundos.Text != string.Empty)
                if (ValidarSiesNumSec(txtLatitudSegundos.Text))
                {
                    MessageBox.Show("Ingrese un número válido de Segundos", "Error Segundos",MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtLatitudSegundos.Text = "";
                }
                if (txtAlturaEstructura.Text != string.Empty)
                    if (ValidarSiesNumSec(txtAlturaEstructura.Text))
                    {
                        MessageBox.Show("Ingrese un número válido para la altura de la Estructura", "Error Altura", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtAlturaEstructura.Text = "";
                    }
        }

        /// <summary>
        /// ValidarSiesNum shows its own warning, so this handler only clears the box when it
        /// returns true.
        /// </summary>
        private void txtLatitudGrados_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLatitudGrados.Text != string.Empty)
                if (ValidarSiesNum(txtLatitudGrados.Text))
                {
                    txtLatitudGrados.Text = "";
                }
        }

        /// <summary>
        /// Returns true when the text is invalid, meaning it holds any non-digit, and shows a
        /// warning. Example: "12" gives false, "1,5" gives true.
        /// </summary>
        private bool ValidarSiesNum(string texto)
        {
            bool valido = false;
            if (Regex.IsMatch(texto, @"[^0-9]+"))
            {
                MessageBox.Show("Ingrese un número válido", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = true;
            }
            return valido;
        }
        /// <summary>
        /// Returns true when the text holds any character other than a digit, '.' or ','. It shows
        /// no message, and it does not check how many separators there are, so "1,2,3" gives false.
        /// </summary>
        private bool ValidarSiesNumSec(string texto)
        {
            bool valido = false;
            if (Regex.IsMatch(texto, @"[^0-9.,]+"))
            {
                valido = true;
            }
            return valido;
        }

        private void txtLongitudGrados_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLongitudGrados.Text != string.Empty)
                if (ValidarSiesNum(txtLongitudGrados.Text))
                {
                    txtLongitudGrados.Text = "";
                }
        }

        private void txtLatitudMinutos_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLatitudMinutos.Text != string.Empty)
                if (ValidarSiesNum(txtLatitudMinutos.Text))
                {
                    txtLatitudMinutos.Text = "";
                }
        }

        private void txtLongitudMinutos_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtLongitudMinutos.Text != string.Empty)
                if (ValidarSiesNum(txtLongitudMinutos.Text))
                {
                    txtLongitudMinutos.Text = "";
                }
        }
    }
}
