/*
 * Window that, on load, fills the dtg15A grid from the shared Lista15A list after clearing its
 * columns, items and old binding.
 */
using System.Windows;
using System.Windows.Controls;

namespace App_Escritorio.Formularios
{
    /// <summary>
    /// Lógica de interacción para FormularioRni.xaml
    /// </summary>
    public partial class FormularioRni : Window
    {
        public FormularioRni()
        {
            InitializeComponent();
        }

        private void Load(object sender, RoutedEventArgs e)
        {
            dtg15A.Columns.Clear();
            dtg15A.Items.Clear();
            // Nulling first forces a full rebind even if the same list instance is assigned again.
            dtg15A.ItemsSource = null;
            dtg15A.ItemsSource = Clases.Persistencia.Lista15A;
        }
    }
}
