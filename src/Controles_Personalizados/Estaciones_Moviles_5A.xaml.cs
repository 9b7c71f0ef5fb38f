/*
 * Fills the mobile-equipment combo box from Persistencia.Lista4A when the control loads, and
 * filters what can be typed into txtAC1Moviles. cargarCombo runs SeleccionarEquipos to rebuild
 * equipos_Moviles, then binds that same list to the combo and hides lblEqpId.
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
    /// Lógica de interacción para EstacionesMoviles5A.xaml
    /// </summary>
    public partial class EstacionesMoviles5A : UserControl
    {
        #region Implementacion de funciones moviles
        /// <summary>
        /// Accepts a key only if its character code is 65, 69, 73 or 77, and marks every other key
        /// handled so it is dropped. Convert.ToChar needs e.Text to be exactly one character.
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
            txtAC1Moviles.MaxLength = 1;
        }
        List<string> equipos_Moviles = new List<string> { };
        public void SeleccionarEquipos()
        {
            // Cleared and refilled in place, so a second load never doubles the entries. Only
            // records whose Tipo is exactly "Móvil" are kept, in Lista4A order.
            equipos_Moviles.Clear();
            foreach (var registro_Equipo in Persistencia.Lista4A)
            {
                if (registro_Equipo.Tipo == "Móvil")
                    equipos_Moviles.Add(registro_Equipo.NEquipo);
            }
        }
        private void cargarCombo(object sender, RoutedEventArgs e)
        {
            SeleccionarEquipos();
            this.cmbEquipoUtilizadoMoviles.ItemsSource = equipos_Moviles;
            lblEqpId.Visibility = Visibility.Hidden;
        }
        #endregion

        public EstacionesMoviles5A()
        {
            InitializeComponent();
        }
    }
}
