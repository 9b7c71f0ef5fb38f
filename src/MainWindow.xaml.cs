/*
 * Start window that opens one of two module windows. The constructor sets the thread culture to
 * es-EC with a comma as the decimal separator for both numbers and currency. Each button starts an
 * asynchronous version download, resets that module's data in Persistencia, sets the mt/mdba
 * flags, shows the module window and closes itself. When the download ends, MostrarVersion
 * compares the first line with txtVersion and, if they differ, closes the module window and asks
 * for the new version.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Campos

        /// <summary>
        /// Kept as fields so that MostrarVersion can close whichever module window was opened once
        /// the version check returns.
        /// </summary>
        private VentanaMDBA _mdba;
        private VentanaMovilTerrestre _movilTerrestre;

        private readonly Funciones _ayuda = new Funciones();

        /// <summary>
        /// A single client is used for the version request, and its completion event is wired in
        /// the constructor.
        /// </summary>
        private readonly WebClient _clienteVersion = new WebClient();

        private readonly string _direccionIp = ConfigurationManager.AppSettings["direccionIP"];

        private readonly string _protocolo = ConfigurationManager.AppSettings["protocolo"];

        private StreamReader _readerVersion;

        #endregion

        #region Constructores

        public MainWindow()
        {
            InitializeComponent();
            _clienteVersion.DownloadDataCompleted += MostrarVersion; //evento de comprobacion de versión
            txtVersion.Visibility = Visibility.Hidden;
            // The true argument keeps the user's overrides from Windows settings, and the two
            // separators are then forced to "," on the UI thread, so parsing and formatting there
            // read "3,5" as 3.5.
            var cultura = new CultureInfo("es-EC",true);

            cultura.NumberFormat.CurrencyDecimalSeparator = ",";
            cultura.NumberFormat.NumberDecimalSeparator = ",";
            Thread.CurrentThread.CurrentCulture = cultura;
        }

        #endregion

        #region Metodos

        private void MostrarVersion(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    Cursor = Cursors.Arrow;
                    // Only the first line of the downloaded bytes is read as the server's version.
                    _readerVersion = new StreamReader(new MemoryStream(e.Result));
                    var lineRead = _readerVersion.ReadLine();

                    lineRead = _ayuda.RemoverCaracteres(lineRead);

                    // An empty line after RemoverCaracteres leaves everything open, and a line
                    // equal to the hidden txtVersion text also changes nothing.
                    if (lineRead != string.Empty)
                        if (lineRead != txtVersion.Text)
                        {
                            // Only one of the two module fields is assigned before this window
                            // closes, so Close on the unassigned one throws on null, and its catch
                            // is where the new-version warning is shown.
                            try
                            {
                                _mdba.Close();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Por favor descargue la nueva versión AVIS", "ERROR VERSIÓN AVIS",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            try
                            {
                                _movilTerrestre.Close();
                            }
                            catch (Exception exe)
                            {
                                MessageBox.Show("Por favor descargue la nueva versión AVIS", "ERROR VERSIÓN AVIS", MessageBoxButton.OK
                                    , MessageBoxImage.Warning);
                            }
                            
                        }
                }
                else
                {
                    // Any download error, such as having no network, only resets the cursor and
                    // shows a message; the module window stays open.
                    Cursor = Cursors.Arrow;
                    MessageBox.Show("Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK",
                        "Error de Conexión", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ERROR");
            }
        }

        #endregion

        #region Eventos

        #region Botones

        private void BtnMdbaClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The try covers only the URI build and the start of the download, so a failure
                // there shows a message but the module window is still opened below.
                var dir = _protocolo + _direccionIp + "/ServicioTelratia.svc/Version";
                _clienteVersion.DownloadDataAsync( new Uri(dir) );
                Cursor = Cursors.Wait;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Por favor conectarse a Internet para vericacion de versionamiento", "Error de conexión",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The module data is cleared and the flags are set before the window is built, so the
            // new window starts from an empty store and the flags mark this module as the active
            // one.
            Persistencia.LimpiarMdba();
            Persistencia.mt = false;
            Persistencia.mdba = true;
            _mdba = new VentanaMDBA();
            _mdba.Show();
            Close();
        }

        private void BtnMovilTerrestreClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var dir = _protocolo + _direccionIp + "/ServicioTelratia.svc/Version";
                _clienteVersion.DownloadDataAsync(new Uri(dir));
                Cursor = Cursors.Wait;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Por favor conectarse a Internet para vericación de versionamiento", "Error de conexión",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }



            // This mirrors the other button: it clears the terrestrial mobile data, makes mt the
            // active flag and clears mdba.
            Persistencia.LimpiarMt();
            Persistencia.mt = true;
            Persistencia.mdba = false;
            _movilTerrestre = new VentanaMovilTerrestre();
            _movilTerrestre.Show();
            Close();
        }

        #endregion

        #endregion
    }
}
