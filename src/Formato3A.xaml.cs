using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    /// One antenna of the FO-DRE-02 form (RC-3A), one tab each in FormularioRc3A. Móvil
    /// Terrestre shows its own frequency-range list (cmbFrecuenciasAntenaMt); MDBA shows the
    /// broadband bands (cmbFrecuenciasAntena). A brand and then a model chosen from the
    /// service's antenna catalogue fill the antenna's id, identifier and gain.
    /// </summary>
    public partial class Formato3A : UserControl
    {
        private readonly WebClient _clienteModelo = new WebClient();
        private readonly WebClient _clienteDatos = new WebClient();
        private readonly Funciones _ayudas = new Funciones();
        private string direccionIP = ConfigurationSettings.AppSettings["direccionIP"];
        private string protocolo = ConfigurationSettings.AppSettings["protocolo"];

        /// <summary>The antenna brands offered in cmbMarcaAntena.</summary>
        public List<string> MARCAS { get; set; }

        public Formato3A()
        {
            InitializeComponent();
            if (Persistencia.mt)
                cmbFrecuenciasAntena.Visibility = Visibility.Collapsed;
            else
                cmbFrecuenciasAntenaMt.Visibility = Visibility.Collapsed;
            _clienteModelo.DownloadDataCompleted += MostrarModelo;
            _clienteDatos.DownloadDataCompleted += MostrarDatos;
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            if (MARCAS != null && MARCAS.Count != 0 && cmbMarcaAntena.ItemsSource == null)
                cmbMarcaAntena.ItemsSource = MARCAS;
        }

        // The reply cut on quote, comma, quote, each piece cleaned, as the equipment lookups read it.
        private List<string> Respuesta(byte[] datos)
        {
            var lista = new List<string>();
            foreach (var parte in new StreamReader(new MemoryStream(datos)).ReadToEnd().Split(new[] { "\",\"" }, StringSplitOptions.None))
                lista.Add(_ayudas.RemoverCaracteres(parte));
            return lista;
        }

        // Only a choice from the list differs from Text when the event is raised; a text set by
        // the program leaves the saved model and id as they are.
        private void CambiarMarca(object sender, SelectionChangedEventArgs e)
        {
            foreach (string marca in e.AddedItems)
            {
                if (marca != cmbMarcaAntena.Text)
                {
                    cmbModeloAntena.Text = "";
                    lblIdMarca.Content = "";
                    Pedir(_clienteModelo, "ModeloMarca/" + Formato4A.Base64Encode(marca));
                }
            }
        }

        private void CambiarModelo(object sender, SelectionChangedEventArgs e)
        {
            foreach (string modelo in e.AddedItems)
            {
                if (modelo != cmbModeloAntena.Text)
                    Pedir(_clienteDatos, "DatosModelo/" + Formato4A.Base64Encode(cmbMarcaAntena.Text) + "/" + Formato4A.Base64Encode(modelo));
            }
        }

        private void Pedir(WebClient cliente, string operacion)
        {
            try
            {
                cliente.DownloadDataAsync(new Uri(protocolo + direccionIP + "/ServicioTelratia.svc/" + operacion));
                Cursor = Cursors.Wait;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: {0}", ex);
            }
        }

        private void MostrarModelo(object sender, DownloadDataCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            if (e.Error == null)
                cmbModeloAntena.ItemsSource = Respuesta(e.Result);
            else
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
        }

        // The model's data: id, identifier and gain ("value unit", e.g. "3 dbd").
        private void MostrarDatos(object sender, DownloadDataCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            if (e.Error != null)
            {
                MessageBox.Show("Problema de conección intente más tarde, si el error persiste consulte con la JALLEVIK", "Error de Conección", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }
            var datos = Respuesta(e.Result);
            if (datos.Count < 3)
            {
                MessageBox.Show("vuelva a cargar el modelo");
                return;
            }
            lblIdMarca.Content = datos[0];
            txtNAntena.Text = datos[1];
            txtGananciaAntena.Text = datos[2];
        }
    }
}
