using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    /// One antenna of the FO-DRE-02 form (RC-3A), one tab each in FormularioRc3A. Móvil
    /// Terrestre shows its own frequency-range list (cmbFrecuenciasAntenaMt); MDBA shows the
    /// broadband bands (cmbFrecuenciasAntena).
    /// </summary>
    public partial class Formato3A : UserControl
    {
        /// <summary>The antenna brands offered in cmbMarcaAntena.</summary>
        public List<string> MARCAS { get; set; }

        public Formato3A()
        {
            InitializeComponent();
            if (Persistencia.mt)
                cmbFrecuenciasAntena.Visibility = Visibility.Collapsed;
            else
                cmbFrecuenciasAntenaMt.Visibility = Visibility.Collapsed;
        }

        private void UserControlLoaded1(object sender, RoutedEventArgs e)
        {
            if (MARCAS != null && MARCAS.Count != 0 && cmbMarcaAntena.ItemsSource == null)
                cmbMarcaAntena.ItemsSource = MARCAS;
        }
    }
}
