/*
 * Fills the portable-equipment combo box from Persistencia.Lista4A when the control loads, and
 * limits txtAC1portatiles to one accepted character. cargarCombo runs SeleccionarEquipos to
 * rebuild equipos_portatiles, then binds that list to the combo and hides lblEqpId.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App_Escritorio.Clases;

namespace App_Escritorio.Controles_Personalizados
{
    /// <summary>
    /// Lógica de interacción para EstacionesPortatiles5A.xaml
    /// </summary>
    public partial class EstacionesPortatiles5A : UserControl
    {
        public EstacionesPortatiles5A()
        {
            InitializeComponent();
        }

        #region Implementacion de funciones portatiles
        List<string> equipos_portatiles = new List<string> { };
        public void SeleccionarEquipos()
        {
            // Clearing first keeps repeated loads from duplicating entries. A record is kept only
            // when Tipo equals "Portátil" exactly, accent included.
            equipos_portatiles.Clear();
            foreach (var registro_Equipo in Persistencia.Lista4A)
            {
                if (registro_Equipo.Tipo == "Portátil")
                    equipos_portatiles.Add(registro_Equipo.NEquipo);
            }
        }
        private void cargarCombo(object sender, RoutedEventArgs e)
        {
            SeleccionarEquipos();
            this.cmbEquipoUtilizadoPortatiles.ItemsSource = equipos_portatiles;
            lblEqpId.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only character codes 65, 69, 73 and 77 get through, and other keys are marked handled
        /// and dropped. The one-character cap holds from the first keystroke on, because MaxLength
        /// is set before the text is inserted.
        /// </summary>
        private void evaluarAMIE(object sender, TextCompositionEventArgs e)
        {
            int letras = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((letras == 65) || (letras == 69) || (letras == 73) || (letras == 77))
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
            txtAC1portatiles.MaxLength = 1;
        }
        #endregion
    }
}
