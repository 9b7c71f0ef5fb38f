/*
 * Code-behind for a WPF form: it filters keystrokes in the text boxes, checks output power and
 * Tx/Rx frequencies, and adds, removes and renumbers fixed (F1, F2…) and repeater (R1, R2…)
 * station controls in two stack panels. The power and frequency limits depend on the service type
 * in Persistencia.Lista1A[0] and on whichever band selector is in use, cmbBandaFrecuencias or
 * cmbUhfVhf. Cargar seeds _eqp and _leqNum from labels, and each station created afterwards takes
 * the current values and advances them, so ids keep counting across both panels. The
 * operating-mode combo decides which band selector is visible and whether repeaters can be
 * created, and the MA-RU service pins that combo to index 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App_Escritorio.Clases;
using System.Collections.Generic;
using App_Escritorio.Controles_Personalizados;
using System.Windows.Media;

namespace App_Escritorio
{
    /// <summary>
    /// Lógica de interacción para FormatoRC5A.xaml
    /// </summary>
    public partial class Formato5A
    {
        /// <summary>
        /// Next equipment id given to a new station. It is seeded in Cargar and advanced by both
        /// the repeater and the fixed-station builders, so ids continue across both kinds.
        /// </summary>
        private long _eqp;
        /// <summary>
        /// Next line number given to a new repeater. Only repeater creation advances it.
        /// </summary>
        private long _leqNum;
        /// <summary>
        /// Equipment numbers from Persistencia.Lista4A whose Tipo is "Móvil", filled when the form
        /// loads.
        /// </summary>
        private readonly List<string> _equiposMov = new List<string>();
        /// <summary>
        /// Equipment numbers from Persistencia.Lista4A whose Tipo is "Portátil", filled when the
        /// form loads.
        /// </summary>
        private readonly List<string> _equiposPor = new List<string>();

        public Formato5A()
        {
            InitializeComponent();
        }

        #region Restricciones
        /// <summary>
        /// PreviewTextInput filter for the numeric fields. It lets through only digits (ASCII
        /// 48–57), comma (44) and period (46). Setting e.Handled to true stops any other character
        /// from reaching the box.
        /// </summary>
        private void EvaluarNumeros(object sender, TextCompositionEventArgs e)
        {
            // If neither band selector has a value and the service is not MA-RU, the user is
            // warned and the power field is cleared. The key is still filtered afterwards.
            if (cmbUhfVhf.Text == "" && cmbBandaFrecuencias.Text == "" &&
                Persistencia.Lista1A[0].TipoServicio != "MA-RU")
            {
                MessageBox.Show("Ingrese la Separación tx/rx");
                txtPotenciaSalida.Text = "";
            }

            var valor = Convert.ToInt32(Convert.ToChar(e.Text));

            if (valor >= 48 && valor <= 57) e.Handled = false;
            else if (valor == 44) e.Handled = false;
            else if (valor == 46) e.Handled = false;
            else e.Handled = true;
            // These length limits are set again on every keystroke that goes through this handler.
            txtPotenciaSalida.MaxLength = 4;
            txtBandaTx.MaxLength = 11;
            txtBandaRx.MaxLength = 11;
        }
        /// <summary>
        /// Filter for the emission-class field: only digits and uppercase A–Z (ASCII 65–90) pass.
        /// </summary>
        private void Evaluar(object sender, TextCompositionEventArgs e)
        {
            var valor = Convert.ToInt32(Convert.ToChar(e.Text));

            if (valor >= 48 && valor <= 57) e.Handled = false;
            else if (valor >= 65 && valor <= 90) e.Handled = false;
            else e.Handled = true;
            txtClaseEmision.MaxLength = 10;
        }
        /// <summary>
        /// Filter for word-only fields: uppercase A–Z and the hyphen (ASCII 45) pass, and
        /// everything else is blocked.
        /// </summary>
        private void EvaluarPalabras(object sender, TextCompositionEventArgs e)
        {
            var valor = Convert.ToInt32(Convert.ToChar(e.Text));

            if (valor >= 65 && valor <= 90) e.Handled = false;
            else if (valor == 45) e.Handled = false;
            else e.Handled = true;
        }
        #endregion

        #region Equipo
        #region Cargar Informacion
        /// <summary>
        /// Load handler. The labels carry the starting equipment id and line number, and
        /// Convert.ToInt32 turns a null Content into 0.
        /// </summary>
        private void Cargar(object sender, RoutedEventArgs e)
        {
            _eqp = Convert.ToInt32(lblEqpId.Content);
            _leqNum = Convert.ToInt32(lblLeqNum.Content);

            SeleccionarEquiposMov();
            SeleccionarEquiposPor();

            // MA-RU only allows simplex, so the mode is preset here. The same rule is enforced
            // again in cmbModoOperacion_SelectionChanged.
            if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
            {
                cmbModoOperacion.Text = "Símplex";
            }
        }

        /// <summary>
        /// Appends the NEquipo of every Lista4A entry typed "Móvil" to _equiposMov.
        /// </summary>
        public void SeleccionarEquiposMov()
        {
            foreach (Clase_4A items in Persistencia.Lista4A)
            {
                if (items.Tipo == "Móvil") _equiposMov.Add(items.NEquipo);
            }
        }
        /// <summary>
        /// Appends the NEquipo of every Lista4A entry typed "Portátil" to _equiposPor.
        /// </summary>
        public void SeleccionarEquiposPor()
        {
            foreach (Clase_4A items in Persistencia.Lista4A)
            {
                if (items.Tipo == "Portátil") _equiposPor.Add(items.NEquipo);
            }
        }
        #endregion

        #region Botones
        /// <summary>
        /// Adds txtNRepetidoras.Value repeater controls. Each one gets the current _eqp and
        /// _leqNum, and both counters are then incremented. For example, with one repeater already
        /// present and 1 requested, the new control is labeled R2.
        /// </summary>
        private void NuevaLineaRepetidoras()
        {
            // As for fixed stations, the repeaters already in the panel offset the indicatives.
            var l = stackPanelRepetidoras.Children.Count;

            // Value is nullable (see the ?? 0 in BtnCrearRepetidorasClick). A null Value gives an
            // empty string from ToString(), so an empty spinner takes the else branch.
            if (txtNRepetidoras.Value.ToString() != String.Empty)
            {
                for (int i = 0; i < txtNRepetidoras.Value; i++)
                {
                    var control = new EstacionesRepetidoras5A
                    {
                        lblEqpId = { Content = (_eqp) },
                        lblLeqNum = { Content = (_leqNum) },
                        txtIndicativoRepetidoras = { Text = @"R" + (i + 1 + l) }
                    };

                    stackPanelRepetidoras.Children.Add(control);

                    _eqp++;
                    _leqNum++;
                }
                MessageBox.Show(@"Se han creado " + txtNRepetidoras.Value + @" estaciones repetidoras", @"Estaciones Repetidoras",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(@"Por favor ingrese un número de Repetidoras", @"Repetidoras", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Adds txtNFijas.Value fixed-station controls, numbered after those already in the panel.
        /// Only _eqp advances here. For example, with F1–F3 present, asking for 2 adds F4 and F5.
        /// No upper limit is applied.
        /// </summary>
        private void NuevaLineaFijas()
        {
            var l = stackPanelFijas.Children.Count;

            // A null Value renders as an empty string, which routes to the warning below.
            if (txtNFijas.Value.ToString() != String.Empty)
            {
                for (int i = 0; i < txtNFijas.Value; i++)
                {
                    var controlP = new EstacionesFijas5A
                    {
                        lblEqpId = { Content = (_eqp) },
                        txtIndicativoFijas = { Text = @"F" + (i + 1 + l) }
                    };

                    stackPanelFijas.Children.Add(controlP);

                    _eqp++;
                }
                MessageBox.Show(@"Se han creado " + txtNFijas.Value +
                                @" estaciones fijas", @"Estaciones Fijas",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(@"Por favor ingrese un número de estaciones fijas", @"fijas",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion

        #endregion
        #region Servicio
        /// <summary>
        /// Runs when the power field loses focus. The caps are checked one after another: 30 W for
        /// the VHF bands, 35 W for the UHF bands and 50 W for MA-RU. For example, 32 with "VHF"
        /// exceeds 30, so the field is cleared.
        /// </summary>
        private void EvaluarPotencia(object sender, RoutedEventArgs e)
        {
            if (txtPotenciaSalida.Text != String.Empty)
            {
                try
                {
                    if (cmbBandaFrecuencias.Text == "VHF-1 MHz" || cmbBandaFrecuencias.Text == "VHF-5 MHz" 
                        || cmbUhfVhf.Text == "VHF")
                    {
                        // The period is swapped for a comma before double.Parse, which reads the
                        // text with the current culture.
                        if (Double.Parse(txtPotenciaSalida.Text.Replace(".", ",")) > 30)
                        {
                            MessageBox.Show("Recuerde que la potencia no debe ser superior a 30W", "ERROR",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                            txtPotenciaSalida.Clear();
                        }
                    }

                    if (cmbBandaFrecuencias.Text == "UHF-5 MHz" || cmbBandaFrecuencias.Text == "UHF-6 MHz" ||
                        cmbBandaFrecuencias.Text == "UHF-10 MHz" || cmbUhfVhf.Text == "UHF")
                    {
                        if (Double.Parse(txtPotenciaSalida.Text.Replace(".", ",")) > 35)
                        {
                            MessageBox.Show("Recuerde que la potencia no debe ser superior a 35W", "ERROR",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                            txtPotenciaSalida.Clear();
                        }
                    }

                    if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                    {
                        if (Double.Parse(txtPotenciaSalida.Text.Replace(".", ",")) > 50)
                        {
                            MessageBox.Show("Recuerde que la potencia no debe ser superior a 50W", "ERROR",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                            txtPotenciaSalida.Clear();
                        }
                    }

                }
                catch (Exception)
                {
                    MessageBox.Show(@"Ingrese una potencia correcta");
                    txtPotenciaSalida.Clear();
                }
            }
        }
        #endregion

        #region Botones Funcionamiento
        private void BtnCrearRepetidorasClick(object sender, RoutedEventArgs e)
        {
            // The limit of two repeaters counts those already created and the amount requested in
            // txtNRepetidoras.
            if (stackPanelRepetidoras.Children.Count < 2 && stackPanelRepetidoras.Children.Count + (txtNRepetidoras.Value ?? 0) <= 2)
            {
                NuevaLineaRepetidoras();
                // The label shows the panel's actual child count after creation.
                lblRepetidoras.Content = (stackPanelRepetidoras.Children.Count);
            }
            else
            {
                MessageBox.Show(@"Recuerde que máximo se puede tener dos Repetidoras", @"Repetidoras", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void BtnCrearFijasClick(object sender, RoutedEventArgs e)
        {
            NuevaLineaFijas();
            lblFijas.Content = (stackPanelFijas.Children.Count);
        }

        /// <summary>
        /// Removes every repeater and resets the request box and the counter label. The numbering
        /// restarts at R1 on the next creation because it is based on the panel count.
        /// </summary>
        private void BtnEliminarRepetidorasClick(object sender, RoutedEventArgs e)
        {
            stackPanelRepetidoras.Children.Clear();
            txtNRepetidoras.Text = string.Empty;
            lblRepetidoras.Content = "";

        }
        /// <summary>
        /// Keeps the repeaters whose chkFijas box is not checked, rebuilds the panel from them and
        /// renumbers them from R1. For example, R1, R2 and R3 with R2 checked become R1 and R2.
        /// _eqp and _leqNum are not rolled back.
        /// </summary>
        private void btnEliminarRepetidoras_Seleccionadas_Click(object sender, RoutedEventArgs e)
        {
            var seleccionados = new List<EstacionesRepetidoras5A>();

            for (int i = 0; i < stackPanelRepetidoras.Children.Count; i++)
            {
                var item = (EstacionesRepetidoras5A)stackPanelRepetidoras.Children[i];

                if (item.chkFijas.IsChecked != true)
                {
                    seleccionados.Add(item);
                }
            }

            // Clearing first detaches the kept controls from the panel, so they can be added back
            // in their original order.
            stackPanelRepetidoras.Children.Clear();

            foreach (var item in seleccionados)
            {
                stackPanelRepetidoras.Children.Add(item);
            }

            for (int i = 0; i < stackPanelRepetidoras.Children.Count; i++)
            {
                var item = (EstacionesRepetidoras5A)stackPanelRepetidoras.Children[i];
                item.txtIndicativoRepetidoras.Text = "R" + (i + 1);
            }

            lblRepetidoras.Content = (stackPanelRepetidoras.Children.Count + 1);
            // The final value of the label is the remaining count.
            lblRepetidoras.Content = (stackPanelRepetidoras.Children.Count);

        }

        /// <summary>
        /// Removes every fixed station and resets the request box and the counter label.
        /// </summary>
        private void BtnEliminarFijasClick(object sender, RoutedEventArgs e)
        {
            stackPanelFijas.Children.Clear();
            txtNFijas.Text = string.Empty;
            lblFijas.Content = "";
        }

        /// <summary>
        /// Same keep-unchecked, rebuild and renumber pass as for repeaters, applied to fixed
        /// stations with the F prefix.
        /// </summary>
        private void btnEliminarFijas_Seleccionadas_Click(object sender, RoutedEventArgs e)
        {
            var seleccionados = new List<EstacionesFijas5A>();

            for (int i = 0; i < stackPanelFijas.Children.Count; i++)
            {
                var item = (EstacionesFijas5A)stackPanelFijas.Children[i];

                if (item.chkFijas.IsChecked != true)
                {
                    seleccionados.Add(item);
                }
            }

            stackPanelFijas.Children.Clear();

            foreach (var item in seleccionados)
            {
                stackPanelFijas.Children.Add(item);
            }

            for (int i = 0; i < stackPanelFijas.Children.Count; i++)
            {
                var item = (EstacionesFijas5A)stackPanelFijas.Children[i];
                item.txtIndicativoFijas.Text = "F" + (i + 1);
            }

            lblFijas.Content = (stackPanelFijas.Children.Count + 1);
            lblFijas.Content = (stackPanelFijas.Children.Count);
        }
        #endregion

        /// <summary>
        /// Editing the field resets its background to white, replacing any color set elsewhere.
        /// </summary>
        private void txtPotenciaSalida_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtPotenciaSalida.Background = Brushes.White;
        }

        private void txtClaseEmision_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtClaseEmision.Background = Brushes.White;
        }
        private void txtProvincia_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProvincia.Background = Brushes.White;
        }
        private void txtCiudad_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCiudad.Background = Brushes.White;
        }

        /// <summary>
        /// Index 0 hides the repeater controls, empties the repeater panel and switches band entry
        /// to cmbUhfVhf. Any other index shows cmbBandaFrecuencias and clears cmbUhfVhf. Only one
        /// selector is in use at a time, which is why the power and frequency checks test both with
        /// OR.
        /// </summary>
        private void cmbModoOperacion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbModoOperacion.SelectedIndex == 0)
            {
                cmbBandaFrecuencias.Text = "";
                cmbBandaFrecuencias.IsEnabled = false;
                lblRepetidoras.Content = "";
                txtNRepetidoras.IsEnabled = false;
                btnCrearRepetidoras.Visibility = Visibility.Hidden;
                btnEliminarRepetidoras.Visibility = Visibility.Hidden;
                btnEliminarRepetidoras_Seleccionadas.Visibility = Visibility.Hidden;
                stackPanelRepetidoras.Children.Clear();
                cmbBandaFrecuencias.Visibility = Visibility.Hidden;
                cmbBandaFrecuencias.Text = "";
                cmbUhfVhf.Visibility = Visibility.Visible;
            }
            else
            {
                cmbBandaFrecuencias.IsEnabled = true;
                txtNRepetidoras.IsEnabled = true;
                btnCrearRepetidoras.Visibility = Visibility.Visible;
                btnEliminarRepetidoras.Visibility = Visibility.Visible;
                btnEliminarRepetidoras_Seleccionadas.Visibility = Visibility.Visible;
                cmbUhfVhf.Visibility = Visibility.Hidden;
                cmbUhfVhf.Text = "";
                cmbBandaFrecuencias.Visibility = Visibility.Visible;
            }
            // For MA-RU, any other choice is reported and reset to index 0, and cmbUhfVhf is
            // emptied and disabled. With both selectors empty, only the MA-RU range and power
            // rules apply.
            if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
            {
                if (cmbModoOperacion.SelectedIndex != 0)
                {
                    MessageBox.Show(@"El MOVIL AERONAUTICO solo hay modo de operación Símplex");
                }
                // Changing SelectedIndex from inside this handler raises SelectionChanged again,
                // and that second pass runs the index-0 branch.
                cmbModoOperacion.SelectedIndex = 0;
                cmbUhfVhf.Text = "";
                cmbUhfVhf.IsEnabled = false;
            }
        }

        /// <summary>
        /// When the box loses focus, the Tx frequency is normalized to a comma decimal and checked.
        /// The box is emptied when AnalizarFreq reports it out of range.
        /// </summary>
        private void txtBandaTx_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtBandaTx.Text != "")
            {
                txtBandaTx.Text = txtBandaTx.Text.Replace(".", ",");
                if (AnalizarFreq(txtBandaTx.Text)) txtBandaTx.Text = "";
            }
        }

        /// <summary>
        /// Returns true when the frequency (in MHz) falls outside any range that applies. Each
        /// check is independent, so several messages can appear for one value. For example, with
        /// "VHF-1 MHz", 180 fails the 174 upper bound and 145 passes. A value that does not parse
        /// shows a message but returns false, so the text is kept.
        /// </summary>
        private bool AnalizarFreq(string freq)
        {
            bool fueraDeRango = false;

            try
            {
                double frecuencia = double.Parse(freq);

                // The MA-RU range of 117.975–137 MHz is tested regardless of the band selectors.
                if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                {
                    if (frecuencia < 117.975 || frecuencia > 137)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia de 117.975 a 137 MHz ");
                        fueraDeRango = true;
                    }
                }

                // "VHF-1 MHz" and the "VHF" choice of cmbUhfVhf share the 138–174 MHz range.
                // "VHF-5 MHz" below repeats the same bounds.
                if (cmbBandaFrecuencias.Text == "VHF-1 MHz" || cmbUhfVhf.Text == "VHF")
                {
                    if (frecuencia < 138)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 138 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 174)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 174 MHz");
                        fueraDeRango = true;
                    }
                }

                if (cmbBandaFrecuencias.Text == "VHF-5 MHz")
                {
                    if (frecuencia < 138)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 138 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 174)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 174 MHz");
                        fueraDeRango = true;
                    }
                }

                if (cmbBandaFrecuencias.Text == "UHF-5 MHz")
                {
                    if (frecuencia < 440)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 440 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 450)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 450 MHz");
                        fueraDeRango = true;
                    }
                }

                // The "UHF" choice of cmbUhfVhf allows 440–506 MHz, which is wider than the
                // 440–450 MHz allowed by "UHF-5 MHz".
                if (cmbUhfVhf.Text == "UHF")
                {
                    if (frecuencia < 440)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 440 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 506)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 506 MHz");
                        fueraDeRango = true;
                    }
                }

                if (cmbBandaFrecuencias.Text == "UHF-6 MHz")
                {
                    if (frecuencia < 488)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 488 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 512)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 512 MHz");
                        fueraDeRango = true;
                    }
                }

                if (cmbBandaFrecuencias.Text == "UHF-10 MHz")
                {
                    if (frecuencia < 450)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia mayor a 450 MHz");
                        fueraDeRango = true;
                    }
                    if (frecuencia > 470)
                    {
                        MessageBox.Show(@"Por favor ingrese una frecuencia menor a 470 MHz");
                        fueraDeRango = true;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(@"Por favor ingrese una frecuencia válida");
            }

            return fueraDeRango;
        }

        /// <summary>
        /// Same normalize, check and clear steps as for Tx, applied to the Rx frequency.
        /// </summary>
        private void txtBandaRx_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtBandaRx.Text != "")
            {
                txtBandaRx.Text = txtBandaRx.Text.Replace(".", ",");
                if (AnalizarFreq(txtBandaRx.Text)) txtBandaRx.Text = "";
            }
        }

        /// <summary>
        /// For each newly selected ListBoxItem whose text form differs from the combo's current
        /// Text, the Tx, Rx and power fields are cleared. Values that were checked against the
        /// previous band are removed this way.
        /// </summary>
        private void BorrarFreq(object sender, SelectionChangedEventArgs e)
        {
            foreach (ListBoxItem var in e.AddedItems)
            {
                if (var.ToString() != cmbBandaFrecuencias.Text)
                {
                    txtBandaTx.Text = "";
                    txtBandaRx.Text = "";
                    txtPotenciaSalida.Text = "";
                }
            }
        }
    }
}
