/*
 * Shows the lists held in the static Persistencia store in data grids and runs Funciones steps
 * over that same store. Resultados only binds grids, while Completar runs three association steps
 * in a fixed order and then shows AsociacionIds. CrearMft appends one IdsCircuitos5A per
 * Circuitos5A entry, and Limpiar empties that list and AsociacionIds. Because CrearMft only
 * appends, clicking it twice without Limpiar adds each circuit again.
 */
using System;
using System.Windows;
using App_Escritorio.Clases;

namespace App_Escritorio.Formularios
{
    /// <summary>
    ///     Lógica de interacción para FormularioRC15_A.xaml
    /// </summary>
    public partial class FormularioRc15A
    {
        #region Constructores

        public FormularioRc15A()
        {
            InitializeComponent();
        }

        #endregion

        #region Eventos

        private readonly Funciones _ayuda = new Funciones();

        private void BtnResutadosClick(object sender, RoutedEventArgs e)
        {
            dtg2A.ItemsSource = Persistencia.Lista2A;
            dtg3A.ItemsSource = Persistencia.Lista3A;
            dtg4A.ItemsSource = Persistencia.Lista4A;

            dtg9A.ItemsSource = Persistencia.Lista9A;
            // Needs Circuito9B to hold at least one circuit, and only the first circuit's lists
            // are shown.
            dtg9B.ItemsSource = Persistencia.Circuito9B[0].Lista9B;
            dtgEstacionesfijas.ItemsSource = Persistencia.Circuito9B[0].ListaEstacionesFijas9B;

            dtgIDS.ItemsSource = Persistencia.AsociacionIds;
        }



        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The three steps run in this order, and each works on the shared Persistencia data that
        /// the step before it left behind.
        /// </summary>
        private void BtnCompletarClick(object sender, RoutedEventArgs e)
        {
            _ayuda.AsociarEstructurasFijas();
            _ayuda.AsociarEstructurasPrincipales();
            _ayuda.EnlazarEstructuras();
            // This grid is bound to the same AsociacionIds collection as dtgIDS.
            dtgIDSAsociados.ItemsSource = Persistencia.AsociacionIds;
        }

        private void BtnLimpiarClick(object sender, RoutedEventArgs e)
        {
            Persistencia.AsociacionIds.Clear();
            Persistencia.CircuitosIds5A.Clear();
        }

        private void BtnCrearMftClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in Persistencia.Circuitos5A)
            {
                var nRepetidoras = 0;
                var nFija = 0;
                var nMoviles = 0;
                var nPortatil = 0;
                var idsCircuito = new IdsCircuitos5A();
                // Only the first Lista5A row of each circuit is read. An empty count string stays
                // 0; otherwise Convert.ToInt16 parses it with the thread culture, so "3" gives 3,
                // null gives 0, text that is not a number throws FormatException and a value above
                // 32767 throws OverflowException.
                if (item.Lista5A[0].NRepetidoras != string.Empty)
                {
                    nRepetidoras = Convert.ToInt16(item.Lista5A[0].NRepetidoras);
                }
                if (item.Lista5A[0].NFijas != string.Empty)
                {
                    nFija = Convert.ToInt16(item.Lista5A[0].NFijas);
                }
                if (item.Lista5A[0].NPortatiles != string.Empty)
                {
                    nPortatil = Convert.ToInt16(item.Lista5A[0].NPortatiles);
                }
                if (item.Lista5A[0].NMoviles != string.Empty)
                {
                    nMoviles = Convert.ToInt16(item.Lista5A[0].NMoviles);
                }


                // The counts go in the order repetidoras, fijas, portátiles, móviles, which
                // differs from the order they are parsed in.
                idsCircuito.ListaDatosPorEstacion = _ayuda.CrearEstructuraVaciaMt(nRepetidoras, nFija, nPortatil, nMoviles);
                Persistencia.CircuitosIds5A.Add(idsCircuito);
            }
        }

        private void BtnLlenarMftClick(object sender, RoutedEventArgs e)
        {
            _ayuda.AsignarRepetidoras();
            _ayuda.AsignarFijas();
            _ayuda.AsignarMoviles();
            _ayuda.AsignarPortatiles();
        }

        #endregion
    }
}
