/*
 * Drives the fixed-station form. On load it fills the structure, antenna and equipment combo boxes
 * from Persistencia.Lista2A, Lista3A and Lista4A, and hides three id labels. Choosing a structure
 * or antenna looks up the record with that key and copies its ids into labels. A key filter limits
 * txtACFijas to one accepted character. Each Seleccionar method clears and refills a list field,
 * which cargarCombo then binds as ItemsSource.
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
    /// Lógica de interacción para EstacionesFijas5A.xaml
    /// </summary>
    public partial class EstacionesFijas5A : UserControl
    {
        List<string> estructuras = new List<string> { };
        public void SeleccionarEstructuras()
        {
            // Clearing first stops a second load from duplicating structures.
            estructuras.Clear();
            foreach (var registroEstructura in Persistencia.Lista2A)
                estructuras.Add(registroEstructura.RegistroEstructura);
        }
        /// <summary>
        /// Only codes 65, 69, 73 and 77 pass, and other keys are dropped before they reach the text
        /// box.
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
            txtACFijas.MaxLength = 1;
        }
        /// <summary>
        /// Checks every record with no early exit. If two records share a RegistroEstructura, the
        /// later one's IdEstructura, SidId and TcsId win. If none match, the labels are left
        /// unchanged.
        /// </summary>
        public void ActualizarEstructuras(string id)
        {
            foreach (var registroEstructura in Persistencia.Lista2A)
            {
                if (registroEstructura.RegistroEstructura == id)
                {
                    lblAdId.Content = registroEstructura.IdEstructura;
                    lblSidId.Content = registroEstructura.SidId;
                    lblTcsId.Content = registroEstructura.TcsId;
                }
            }
        }
        List<string> antenas = new List<string> { };
        public void SeleccionarAntenas()
        {
            antenas.Clear();
            foreach (var registro_antenas in Persistencia.Lista3A)
                antenas.Add(registro_antenas.Codigo);
        }
        /// <summary>
        /// Copies the IdMarca of the antenna whose Codigo matches. The last match wins, and no
        /// match leaves lblEanId as it was.
        /// </summary>
        public void ActualizarAntenas(string id)
        {
            foreach (var registroEmision in Persistencia.Lista3A)
            {
                if (id == registroEmision.Codigo)
                {
                    lblEanId.Content = registroEmision.IdMarca;
                }
            }
        }
        List<string> equipos = new List<string> { };
        public void SeleccionarEquipos()
        {
            // Keeps equipment of Tipo "Fija" or "Móvil" in Lista4A order. The two checks compare
            // against different strings, so no record is added twice.
            equipos.Clear();
            foreach (var registro_Equipo in Persistencia.Lista4A)
            {
                if (registro_Equipo.Tipo == "Fija")
                    equipos.Add(registro_Equipo.NEquipo);
                if (registro_Equipo.Tipo == "Móvil")
                    equipos.Add(registro_Equipo.NEquipo);
                
            }
        }

        /// <summary>
        /// Fills the three lists before assigning them, so each combo opens with current data.
        /// </summary>
        private void cargarCombo(object sender, RoutedEventArgs e)
        {
            SeleccionarEstructuras();
            SeleccionarAntenas();
            SeleccionarEquipos();
            this.cmbEstructuraUtilizadaFijas.ItemsSource = estructuras;
            this.cmbAntenaUtilizadaFijas.ItemsSource = antenas;
            this.cmbEquipoUtilizadoFijas.ItemsSource = equipos;
            lblAdId.Visibility = Visibility.Hidden;
            lblEanId.Visibility = Visibility.Hidden;
            lblEqpId.Visibility = Visibility.Hidden;
        }
        private void cmbEstructuraUtilizadaFijas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // The selected item is a RegistroEstructura string, which ActualizarEstructuras uses
            // as its lookup key.
            ActualizarEstructuras(cmbEstructuraUtilizadaFijas.SelectedItem.ToString());
        }
        private void cmbAntenaUtilizadaFijas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            ActualizarAntenas(cmbAntenaUtilizadaFijas.SelectedItem.ToString());
        }
        public EstacionesFijas5A()
        {
            InitializeComponent();
        }
    }
}
