/*
 * Drives the repeater-station form. On load it fills three combo boxes from Persistencia:
 * structures from Lista2A, antennas from Lista3A, and equipment of Tipo "Repetidor" from Lista4A.
 * It also hides the id labels. Picking a structure or antenna looks up the matching record and
 * writes its ids into those labels. Key filters limit the effective-height and AC text boxes, and
 * leaving the height box parses its value and clears the box when the value exceeds 2000 or cannot
 * be parsed.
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
    /// Lógica de interacción para EstacionesRepetidoras5A.xaml
    /// </summary>
    public partial class EstacionesRepetidoras5A : UserControl
    {
        /// <summary>
        /// Lets through digits (codes 48–57) and codes 44, 45 and 46, and drops any other key.
        /// Because each key is checked on its own, combined text can still fail to parse, which the
        /// LostFocus handler catches.
        /// </summary>
        private void EvaluarTeclasPresionadas(object sender, TextCompositionEventArgs e)
        {
            int teclas = Convert.ToInt32(Convert.ToChar(e.Text));
            if (teclas >= 48 && teclas <= 57)
            {
                e.Handled = false;
            }
            else if (teclas == 44)
            {
                e.Handled = false;
            }
            else if (teclas == 46)
            {
                e.Handled = false;
            }
            else if (teclas == 45)
            {
                e.Handled = false;
            }

            else
                e.Handled = true;
            // Six characters leave room for a value such as "2000,5".
            txtAlturaEfectivaRepetidoras.MaxLength = 6;
        }
        List<string> estructuras = new List<string> { };
        public void SeleccionarEstructuras()
        {
            // Every Lista2A record adds its RegistroEstructura, with no filtering. Clearing first
            // avoids duplicates on reload.
            estructuras.Clear();
            foreach (var registroEstructura in Persistencia.Lista2A)
                estructuras.Add(registroEstructura.RegistroEstructura);
        }

        /// <summary>
        /// Scans the whole list without stopping. If several records share the key, the last one's
        /// ids stay in lblAdId, lblSidId and lblTcsId. With no match, the labels keep whatever they
        /// showed before.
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
        /// Uses the same last-match-wins scan over Lista3A, writing only IdMarca into lblEanId.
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
            equipos.Clear();
            foreach (var registro_Equipo in Persistencia.Lista4A)
            {
                
                // Only records of Tipo "Repetidor" reach the equipment combo.
                if (registro_Equipo.Tipo == "Repetidor")
                    equipos.Add(registro_Equipo.NEquipo);
                
            }
        }

        /// <summary>
        /// Fills the lists before binding them, so the combos start with current Persistencia data.
        /// The id labels are hidden, but the SelectionChanged handlers still write into four of
        /// them.
        /// </summary>
        private void cargarCombo(object sender, RoutedEventArgs e)
        {
            SeleccionarEstructuras();
            SeleccionarAntenas();
            SeleccionarEquipos();
            this.cmbEstructuraAsociadaRepetidoras.ItemsSource = estructuras;
            this.cmbAntenaAsociadaRepetidoras.ItemsSource = antenas;
            this.cmbEquipoAsociadaRepetidoras.ItemsSource = equipos;
            lblAdId.Visibility = Visibility.Hidden;
            lblSidId.Visibility = Visibility.Hidden;
            lblTcsId.Visibility = Visibility.Hidden;
            lblEanId.Visibility = Visibility.Hidden;
            lblEqpId.Visibility = Visibility.Hidden;
            lblLeqNum.Visibility = Visibility.Hidden;
        }
        private void cmbEstructuraAsociadaRepetidoras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // The selected string is a RegistroEstructura value, because the combo's items come
            // from that field. This makes it the lookup key for ActualizarEstructuras.
            ActualizarEstructuras(cmbEstructuraAsociadaRepetidoras.SelectedItem.ToString());
        }
        private void cmbAntenaAsociadaRepetidoras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            ActualizarAntenas(cmbAntenaAsociadaRepetidoras.SelectedItem.ToString());
        }
        /// <summary>
        /// Applies the same single-character filter as the other station forms: only codes 65, 69,
        /// 73 and 77 reach txtACRepetidoras.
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
            txtACRepetidoras.MaxLength = 1;
        }
        #region Lostfocus
        private void txtAlturaEfectivaRepetidoras_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtAlturaEfectivaRepetidoras.Text != "")
            {
                try
                {
                // Periods are replaced by commas before parsing with the current culture. For
                // example, "12.5" becomes "12,5", which a comma-decimal culture reads as 12.5.
                double alturaEfectiva = double.Parse(txtAlturaEfectivaRepetidoras.Text.Replace(".", ","));
                // The check is strictly greater, so 2000 is kept and 2000,5 is cleared. Negative
                // values such as -5 parse and are kept.
                if (alturaEfectiva > 2000)
                {
                    MessageBox.Show("La altura no debe ser superior a 2000 m.");
                    this.txtAlturaEfectivaRepetidoras.Text = "";
                }
                }
                catch (Exception)
                {
                    // Text such as "-" or "1,2,3" passes the key filter but is no number.
                    MessageBox.Show("Ingrese una altura correcta");
                    this.txtAlturaEfectivaRepetidoras.Text = "";
                }
            }
        }
        #endregion
        public EstacionesRepetidoras5A()
        {
            InitializeComponent();
        }
    }
}
