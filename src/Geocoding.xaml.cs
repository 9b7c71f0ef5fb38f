/*
 * A WPF window that takes a coordinate string, shows a static map image for it and looks up its
 * street address on a background thread. btnShow_Click stores the entry in shared fields, starts
 * GetGeocode on a worker thread, then loads the map image at once on the UI thread. GetGeocode
 * fills geoDoc and hands ShowGeocode to the dispatcher, which reads the reply status, updates
 * AddressTxtBlck and re-enables the button. Clicking the map opens the same location in a browser.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Threading;

namespace App_Escritorio
{
    /// <summary>
    /// Interaction logic for Geocoding.xaml
    /// </summary>
    public partial class Geocoding : System.Windows.Window
    {
        /// <summary>
        /// Written by the worker thread in GetGeocode and read on the UI thread by ShowGeocode,
        /// which is queued only after the load completes.
        /// </summary>
        public XDocument geoDoc;
        Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
        /// <summary>
        /// Null until the first non-empty entry, so the map click handlers do nothing before a
        /// search.
        /// </summary>
        string coordenadas;     // user entered coordenadas string
        int zoom;               // zoom level for the static map URL
        string mapType;
        
        public Geocoding()
        {
            InitializeComponent();
        }
        private void btnShow_Click(object sender, RoutedEventArgs e)
        {

            if (txtCoordenadas.Text != string.Empty)  // user entry
            {

                coordenadas = txtCoordenadas.Text;
                // Zoom and map type are reset on every click and only feed the static map URL.
                zoom = 15;
                mapType = "roadmap";
                // The fields above must be set before Start, since the worker reads coordenadas
                // while building its URL.
                Thread workerGeo = new Thread(GetGeocode);
                workerGeo.Start();
                ShowMapImage();
                txtCoordenadas.SelectAll();
                // Disabled until the lookup finishes, so a second click cannot start another
                // worker while geoDoc is being replaced.
                btnShow.IsEnabled = false;
            }
            else
            {
                MessageBox.Show("Enter location address.", "Map App",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtCoordenadas.Focus();
            }
        }

        private void GetGeocode()
        {

            // create the url that returns the coordenadas & address xml stream
            string geoURL = "http://maps.googleapis.com/maps/api/geocode/xml?latlng=" + coordenadas + "&sensor=false";

            try
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // With DTDs prohibited, a reply carrying a DOCTYPE makes the reader throw, which
                // lands in the catch below.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(geoURL, settings))
                {
                    geoDoc = XDocument.Load(reader);
                }
            }
            catch (Exception)  // URL server does not respond, or its reply cannot be read
            {
                MessageBox.Show("Asegurese de tener Internet",
                "Map App", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Controls belong to the UI thread, so the button is re-enabled through the
                // dispatcher; the return skips ShowGeocode.
                Dispatcher.BeginInvoke(new ThreadStart(() => btnShow.IsEnabled = true));
                return;
            }


            // display results
            Dispatcher.BeginInvoke(new ThreadStart(ShowGeocode));

        }

        private void ShowGeocode()
        {

            // Expects at least one status element; ElementAt(0) throws if there is none. Any
            // status besides the two tested only re-enables the button.
            string status = geoDoc.Descendants("status").ElementAt(0).Value;

            if (status == "OK")  // able to retrieve map data
            {

                string retrievedAddress = geoDoc.Descendants("formatted_address").ElementAt(0).Value;


                AddressTxtBlck.Text = retrievedAddress;

            }
            else if (status == "ZERO_RESULTS")   // user address not found or returned
            {

                MessageBox.Show("Unable to show results for: " +
                 coordenadas, "Unknown Location", MessageBoxButton.OK,
                 MessageBoxImage.Asterisk);
                DisplayXXXXXXs();
                txtCoordenadas.SelectAll();
            }
            btnShow.IsEnabled = true;   // do last
        }

        void ShowMapImage()
        {
            BitmapImage b = new BitmapImage();

            // %7C is an encoded "|" separating marker options, so "40.7,-74.0" yields
            // markers=size:mid|color:red|40.7,-74.0.
            string ubicacionMapaImagenUrl = "http://maps.googleapis.com/maps/api/staticmap?size=500x400&markers=size:mid%7Ccolor:red%7C" + coordenadas + "&zoom=" + zoom + "&maptype=" + mapType + "&sensor=false";

                    b.BeginInit();
                    b.UriSource = new Uri(ubicacionMapaImagenUrl);
                    b.EndInit();


                    MapImage.Source = b;

        }        


        private void DisplayXXXXXXs()
        {

            AddressTxtBlck.Text = "XXXXXXXXX, XXXXX, XXXXXX";
           }
        private void MapImage_MouseLeftButtonUp(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {

            if (coordenadas != null)
            {
                // Escaping turns the comma in "40.7,-74.0" into %2C so it stays one query value.
                string mapURL = "http://maps.google.com/maps?q=" + Uri.EscapeDataString(coordenadas);
                System.Diagnostics.Process.Start("IExplore.exe", mapURL);
            }

        }
        /// <summary>
        /// Does the same as MapImage_MouseLeftButtonUp.
        /// </summary>
        private void Click(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (coordenadas != null)
            {
                string mapURL = "http://maps.google.com/maps?q=" + Uri.EscapeDataString(coordenadas);
                System.Diagnostics.Process.Start("IExplore.exe", mapURL);
            }
        }
    }
}
