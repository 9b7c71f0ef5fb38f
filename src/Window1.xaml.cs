/*
 * Point-to-point association window. On load it builds empty structures from whatever 9A and 9B
 * data is already in Persistencia, Llenar associates and then links them, and Vaciar empties
 * AsociarIds9A.
 */
using System.Windows;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para Window1.xaml
    /// </summary>
    public partial class Window1
    {
        private readonly Funciones _ayuda = new Funciones();
        public Window1()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
     
            // The empty structure is sized by the number of Lista9A rows, and nothing is built
            // when there are none.
            if (Persistencia.Lista9A.Count != 0)
            {
                _ayuda.CrearEstructuraVaciaMdba(Persistencia.Lista9A.Count);
            }
            if (Persistencia.Circuito9B.Count != 0)
            {
                _ayuda.CrearCircuitos9B();
            }
        }

        private void btnCrear9A_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnVaciar_Click(object sender, RoutedEventArgs e)
        {
            Persistencia.AsociarIds9A.Clear();
        }

        private void btnLlenar9A_Click(object sender, RoutedEventArgs e)
        {
            // Association runs before linking, because linking uses the results that association
            // leaves in Persistencia.
            _ayuda.AsociarPuntoPunto();
            _ayuda.EnlazarEstructurasPuntoPunto();
        }
    }
}
