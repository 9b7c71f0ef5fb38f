/*
 * Builds a data-entry form for a radio system with one central fixed station and a list of extra
 * fixed stations. On load it fills its structure, antenna and equipment combo boxes from the
 * Persistencia lists. Once the central station's structure, antenna, equipment and power are
 * filled in, NuevaLinea locks those fields and adds EstacionesFijas9B rows to stakPanelEstaFijas,
 * copying the central structure and antenna into each row. The cbxHabilitarFC check box switches
 * editing between the central fields and the station rows. The power check compares the entered
 * watts with the equipment maximum and with a limit that ValidarPotencia computes from the
 * frequency and antenna gain.
 */
namespace App_Escritorio.Controles_Personalizados
{
    using App_Escritorio.Clases;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Lógica de interacción para Formato_RC_9B.xaml
    /// </summary>
    public partial class Formato9B : UserControl
    {

        public Formato9B()
        {

            InitializeComponent();
        }



        private void EvaluarTeclasPresionadas(object sender, TextCompositionEventArgs e)
        {
            // Convert.ToChar throws FormatException unless e.Text is exactly one character, so
            // this handler expects one typed character per event.
            int Valor = Convert.ToInt32(Convert.ToChar(e.Text));

            // Setting Handled to true drops the character before it reaches the text box. Only
            // '/', the digits, ',' and '.' get through.
            if (Valor >= 47 && Valor <= 57)// Se aceptan los signos de / y los números del 0 al 9
            {
                e.Handled = false;
            }
            else if (Valor == 44)// coma
            {
                e.Handled = false;
            }
            else if (Valor == 46) // punto
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }

        }

        private void EvaluarAMIE(object sender, TextCompositionEventArgs e)
        {
            int Valor = Convert.ToInt32(Convert.ToChar(e.Text));

            if (Valor == 65 || Valor == 69 || Valor == 73 || Valor == 77)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            // This runs on every keystroke and always targets txtac1, whichever control raised the
            // event.
            txtac1.MaxLength = 1;

        }

        private void NuevaLinea(object sender, RoutedEventArgs e)
        {
            // The count is taken before any rows are added, so new indicativos continue the
            // sequence: with 3 rows present and n = 2, the new rows are F4 and F5.
            int cantidadEstacionesActual = stakPanelEstaFijas.Children.Count;

            // Rows can be created only when every central-station field has a value. Otherwise the
            // central fields stay editable and only a warning is shown.
            if ((cmbEstructuraUtilizada.Text != string.Empty) && (cmbAntenaUtilizada.Text != string.Empty) && (cmbEquipoUtilizado.Text != string.Empty) && (txtPotenciaMaxSalida.Text != string.Empty))

            {
                //bloqueo los añadidos como la estación fija central
                cmbEstructuraUtilizada.IsEnabled = false;
                cmbAntenaUtilizada.IsEnabled = false;
                cmbEquipoUtilizado.IsEnabled = false;
                txtPotenciaMaxSalida.IsEnabled = false;
                cbxHabilitarFC.Visibility = System.Windows.Visibility.Visible;

                // Nullable<T>.ToString() returns an empty string when there is no value, so this
                // test and HasValue both reject an empty spinner.
                if (txtEstporSistema.Value.ToString() != string.Empty)
                {
                    if (txtEstporSistema.Value.HasValue)
                    {
                        var n = txtEstporSistema.Value.Value;
                        for (var i = 0; i < n; i++)
                        {
                            EstacionesFijas9B estacionFija = new EstacionesFijas9B();
                            estacionFija.txtIndicativo.Text = "F" + (i + cantidadEstacionesActual + 1);
                            // Each new row gets the central station's structure and antenna text
                            // at creation time. Later changes reach the rows only through
                            // ActualizarNuevaLinea.
                            estacionFija.EFC = cmbEstructuraUtilizada.Text;
                            estacionFija.AFC = cmbAntenaUtilizada.Text;
                            stakPanelEstaFijas.Children.Add(estacionFija);
                        }
                    }

                    System.Windows.MessageBox.Show("Se han creado " + txtEstporSistema.Value.ToString() + " estaciones fijas", "Estaciones Fijas", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Clearing the spinner means the next click will not create the same batch
                    // again without new input.
                    txtEstporSistema.Text = "";
                }
                else
                {
                    System.Windows.MessageBox.Show("Por favor ingrese el número de estaciones fijas a ser creadas", "Estaciones Fijas", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                // The extra 1 counts the central station: 4 fixed rows give "Existen 5 estaciones
                // en el Sistema".
                lblEstporSistema.Content = "Existen " + (stakPanelEstaFijas.Children.Count + 1) + " estaciones en el Sistema";
                lblFijas.Content = (stakPanelEstaFijas.Children.Count);
            }
            else
            {
                System.Windows.MessageBox.Show("Antes de ingresar las estaciones fijas asegúrese de llenar toda la información de la estación fija central", "Estaciones Fijas", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Copies the current central structure and antenna text into every existing row.
        /// cbxHabilitarFC_Unchecked calls it after the central fields may have been edited.
        /// </summary>
        public void ActualizarNuevaLinea()
        {
            int cantidadEstacionesActual = stakPanelEstaFijas.Children.Count;
            if ((cmbEstructuraUtilizada.Text != string.Empty) && (cmbAntenaUtilizada.Text != string.Empty) && (cmbEquipoUtilizado.Text != string.Empty) && (txtPotenciaMaxSalida.Text != string.Empty))
            {
                
                for (int i = 0; i < cantidadEstacionesActual; i++)
                {
                    EstacionesFijas9B efc = new EstacionesFijas9B();
                    // The cast assumes every child of stakPanelEstaFijas is an EstacionesFijas9B.
                    // Any other child type raises InvalidCastException.
                    efc = (EstacionesFijas9B)stakPanelEstaFijas.Children[i];
                    
                    efc.EFC = cmbEstructuraUtilizada.Text;
                    efc.AFC = cmbAntenaUtilizada.Text;

                    stakPanelEstaFijas.Children[i] = efc;
                }
            }
        }

        /// <summary>
        /// These lists back the three combo boxes once UserControlLoaded binds them. They keep the
        /// order of the Persistencia lists.
        /// </summary>
        private List<string> estructuras = new List<string>();
        private List<string> antenas = new List<string>(); 
        private List<string> equipos = new List<string>();

        /// <summary>
        /// These loaders clear and refill their lists, so a repeat of Loaded adds no duplicate
        /// entries to the combo boxes.
        /// </summary>
        public void SeleccionarEstructuras()
        {
            estructuras.Clear();
            foreach (var r in Persistencia.Lista2A)
                estructuras.Add(r.RegistroEstructura);
        }

        public void SeleccionarAntenas()
        {
            antenas.Clear();
            foreach (var r in Persistencia.Lista3A)
                antenas.Add(r.Codigo);
        }

        public void SeleccionarEquipos()
        {
            equipos.Clear();
            foreach (var r in Persistencia.Lista4A)
                equipos.Add(r.NEquipo);
        }
        
        public void ActualizarEstructuras(string id)
       
        {
            // The whole list is scanned without stopping. If several records share the same
            // RegistroEstructura, the labels show the last match.
            foreach (var r in Persistencia.Lista2A)
            {
                if (r.RegistroEstructura == id)
                {
                    lblAdId1.Content = (r.IdEstructura);
                    lblSidId1.Content = (r.SidId);
                    lblTcsId1.Content = (r.TcsId);
                }
                }
            }


        public void ActualizarAntenas(string id)
        {
            // As with structures, the last record whose Codigo matches sets the label.
            foreach (var r in Persistencia.Lista3A)
            {
                if (id == r.Codigo)
                {
                    lblEanId1.Content = (r.IdMarca);
                }
            }
        }

        /// <summary>
        /// The lists must be filled before ItemsSource is assigned, because a plain List does not
        /// notify the combo boxes of later additions.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            SeleccionarEstructuras();
            SeleccionarAntenas();
            SeleccionarEquipos();
            cmbEstructuraUtilizada.ItemsSource = estructuras;
            cmbAntenaUtilizada.ItemsSource = antenas;
            cmbEquipoUtilizado.ItemsSource = equipos;

            // The id labels are hidden but still receive values from ActualizarEstructuras and
            // ActualizarAntenas.
            lblAdId1.Visibility = System.Windows.Visibility.Hidden;
            lblSidId1.Visibility = System.Windows.Visibility.Hidden;
            lblTcsId1.Visibility = System.Windows.Visibility.Hidden;
            lblEanId1.Visibility = System.Windows.Visibility.Hidden;
            lblEqpId1.Visibility = System.Windows.Visibility.Hidden;
        }

        private void CmbEstructuraUtilizadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (string r in e.AddedItems)
            {
                ActualizarEstructuras(r);
            }
        }

        private void CmbAntenaUtilizadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The power limit depends on the antenna gain, so a new antenna clears any previously
            // accepted power.
            txtPotenciaMaxSalida.Text = "";
            
            try
            {
                // The cast to string fails if an added item is not a string. That exception is
                // caught below and only asks for the antenna again.
                foreach (string r in e.AddedItems)
                {
                    ActualizarAntenas(r);
                    // Validarfreq returns true on a mismatch, so this branch rejects an antenna
                    // whose stored range differs from the selected frequency text.
                    if (Validarfreq(r))
                    {
                        System.Windows.MessageBox.Show("Asegúrese de ingresar el mismo rango de frecuencias en la antena selecciona y en el Formulario FO-DRE-11");
                        cmbAntenaUtilizada.Text = "";
                    }
                }
            }
            catch (Exception)
            {

                System.Windows.MessageBox.Show("Ingrese nuevamente la antena asociada");
            }
            
        }

        /// <summary>
        /// Returns true when an antenna with the given Codigo has a RangoFrecuencias different from
        /// cmbFrecuencias.Text. It returns false when no antenna matches. An empty frequency
        /// selection counts as a mismatch unless the stored range is also empty.
        /// </summary>
        public Boolean Validarfreq (string antena)
        {
            Boolean valido = false;
            foreach (var r in Persistencia.Lista3A)
            {
                if (antena == r.Codigo)
                {
                    if (cmbFrecuencias.Text != r.RangoFrecuencias)
                        valido = true;
                }
            }
            return valido;
        }
        
        /// <summary>
        /// Shared calculator used by AnalizarPotencia to get the power limit for a frequency and
        /// gain.
        /// </summary>
        ValidarPotencia Potencia = new ValidarPotencia();
        
        /// <summary>
        /// Expects a value and a unit separated by one space. A "dbd" unit has 2.15 added: "5 dbd"
        /// gives 7.15, while "8 dbi" gives 8. An empty string returns 0. Text with no space makes
        /// dBi[1] throw, which is caught, shows a message and also returns 0.
        /// </summary>
        private double GananciaDBI(string ganancia)
        {
            double gananciaDbi = 0;
            try
            {
                string[] dBi = ganancia.Split(' ');
                if (ganancia!="")
                {
                    if (dBi[1] == "dbd") 
                    {
                         // The dot is replaced with a comma before parsing, so a decimal like
                         // "2.5" is read correctly only under a culture whose decimal separator is
                         // a comma.
                         gananciaDbi = (System.Convert.ToDouble(dBi[0].Replace(".", ",")))+2.15;
                    }
                    else
                    {
                        gananciaDbi = (System.Convert.ToDouble(dBi[0].Replace(".", ",")));
                    }
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Asegúrese de que la antena tenga ganancia.");
               
            }
            
            return gananciaDbi;
        }

        /// <summary>
        /// Validates the entered power in two stages. First it parses the text. Then it checks the
        /// text against the selected equipment's maximum and the frequency and gain limit, clearing
        /// the text whenever a check fails.
        /// </summary>
        private void AnalizarPotencia(object sender, RoutedEventArgs e)
        {
            double potenciaEquipo = 0;

            try
            {
                if (txtPotenciaMaxSalida.Text != string.Empty)
                {
                    potenciaEquipo = double.Parse(txtPotenciaMaxSalida.Text.Replace(".", ","));
                    // Writing the parsed value back normalizes the text to the current culture's
                    // number format.
                    txtPotenciaMaxSalida.Text = potenciaEquipo.ToString();
                }
            }
            catch (Exception)
            {

                System.Windows.MessageBox.Show("Ingrese una potencia válida");
                
            }

            try
            {
                
                if (txtPotenciaMaxSalida.Text != string.Empty)
                {

                    // Each missing selection shows its own message, so up to three messages can
                    // appear, and the text is cleared each time.
                    if (cmbAntenaUtilizada.Text == string.Empty)
                    {
                        System.Windows.MessageBox.Show("Ingrese la antena asociada");
                        txtPotenciaMaxSalida.Text = "";
                    }
                    if (cmbFrecuencias.Text == string.Empty)
                    {
                        System.Windows.MessageBox.Show("Ingrese la frecuencia");
                        txtPotenciaMaxSalida.Text = "";
                    }
                    if (cmbEquipoUtilizado.Text == string.Empty)
                    {
                        System.Windows.MessageBox.Show("Ingrese el equipo asociado ");
                        txtPotenciaMaxSalida.Text = "";
                    }

                    // The limit checks run only when antenna, frequency and equipment are all
                    // selected.
                    if (cmbAntenaUtilizada.Text != string.Empty && cmbFrecuencias.Text != string.Empty && cmbEquipoUtilizado.Text != string.Empty)
                    {
                        foreach (var equipo in Persistencia.Lista4A)
                        {
                            if (cmbEquipoUtilizado.Text == equipo.NEquipo)
                            {
                                // Equipment power is stored as text and is parsed with the same
                                // dot-to-comma replacement.
                                double potenciaMaxima = double.Parse(equipo.Potencia.Replace(".", ","));

                                if (potenciaEquipo > potenciaMaxima) 
                                {
                                    System.Windows.MessageBox.Show("Ingrese una potencia inferior a la Máxima Potencia del Equipo");
                                    txtPotenciaMaxSalida.Text = "";

                                }
                                else
                                {
                                    foreach (var antena in Persistencia.Lista3A)
                                    {
                                        if (cmbAntenaUtilizada.Text == antena.Codigo)
                                        {
                                            if (antena.Ganancia != string.Empty)
                                            {

                                                decimal ganancia;

                                                // Antennas with an empty Ganancia skip the limit
                                                // check, so only the equipment maximum applies to
                                                // them.
                                                ganancia = (decimal)GananciaDBI(antena.Ganancia);


                                                double limitePotenciaMw = Potencia.Calcular(cmbFrecuencias.Text, ganancia);
                                                // The calculator's result is treated as milliwatts
                                                // and converted to watts to match the entered power:
                                                // 5000 mW gives a 5 W limit.
                                                double limitePotenciaW = (limitePotenciaMw / 1000);

                                                // The text is parsed again as a float rather than
                                                // using potenciaEquipo.
                                                if (float.Parse(txtPotenciaMaxSalida.Text.Replace(".", ",")) > limitePotenciaW)
                                                {
                                                    System.Windows.MessageBox.Show("Por favor ingrese una potencia inferior a " + limitePotenciaW.ToString("#.#####") + " W");
                                                    txtPotenciaMaxSalida.Text = "";
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception poter)
            {

                // Any parse or calculation failure in the second stage clears the entry and logs
                // the exception to the console.
                Console.WriteLine("Exception: {0}", poter.ToString());
                System.Windows.MessageBox.Show("Ingrese una potencia valida");
                txtPotenciaMaxSalida.Text = "";
            }
          
            
        }

        private void CmbEquipoUtilizadoSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The equipment maximum bounds the power, so changing equipment discards the previous
            // value.
            txtPotenciaMaxSalida.Text = "";
        }

        /// <summary>
        /// Removes the checked rows, keeps the rest in their order and renumbers them from F1. For
        /// example, with F1, F2 and F3 where F2 is checked, the result is F1 and F2 (the old F3).
        /// It also unlocks the central-station fields.
        /// </summary>
        private void BtneliminarClick(object sender, RoutedEventArgs e)
        {
            cbxHabilitarFC.Visibility = System.Windows.Visibility.Hidden;

            cmbEstructuraUtilizada.IsEnabled = true;
            cmbAntenaUtilizada.IsEnabled = true;
            cmbEquipoUtilizado.IsEnabled = true;
            txtPotenciaMaxSalida.IsEnabled = true;
            stakPanelEstaFijas.IsEnabled = true;

            List<EstacionesFijas9B> efijas1 = new List<EstacionesFijas9B>();

            for (int i = 0; i < stakPanelEstaFijas.Children.Count; i++)
            {
                EstacionesFijas9B fija = (EstacionesFijas9B)stakPanelEstaFijas.Children[i];
                if (fija.chkFijas.IsChecked != true)
                {
                    efijas1.Add(fija);
                }
            }

            // Rebuilding the panel from the kept list avoids removing children while iterating
            // over them by index.
            stakPanelEstaFijas.Children.Clear();
            foreach (var efijas in efijas1)
            {
                stakPanelEstaFijas.Children.Add(efijas);
            }
            for (int o = 0; o < stakPanelEstaFijas.Children.Count; o++)
            {
                EstacionesFijas9B fija = (EstacionesFijas9B)stakPanelEstaFijas.Children[o];
                fija.txtIndicativo.Text = "F" + (o + 1);
            }
            // Here the system label gets only the number, fixed rows plus the central station, not
            // the sentence NuevaLinea writes.
            lblEstporSistema.Content = (stakPanelEstaFijas.Children.Count + 1);
            lblFijas.Content = (stakPanelEstaFijas.Children.Count);
        }

        /// <summary>
        /// Removes every row, clears both counters and unlocks the central fields, returning the
        /// form to its state before NuevaLinea.
        /// </summary>
        private void BtneliminarTodasClick(object sender, RoutedEventArgs e)
        {
            cbxHabilitarFC.Visibility = System.Windows.Visibility.Hidden;

            cmbEstructuraUtilizada.IsEnabled = true;
            cmbAntenaUtilizada.IsEnabled = true;
            cmbEquipoUtilizado.IsEnabled = true;
            txtPotenciaMaxSalida.IsEnabled = true;
            stakPanelEstaFijas.IsEnabled = true;
            
            stakPanelEstaFijas.Children.Clear();
            lblEstporSistema.Content = "";
            lblFijas.Content = "";
        }

        /// <summary>
        /// Only warns when no frequency range has been chosen; it changes nothing else.
        /// </summary>
        private void algo(object sender, RoutedEventArgs e)
        {
            if (cmbFrecuencias.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Por favor ingrese el rango de frecuencias");
            }
        }

        private void txtPotenciaMaxSalida_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtPotenciaMaxSalida.Background = Brushes.White;
        }

        /// <summary>
        /// Leaving central-edit mode locks the central fields again, re-enables the rows and the
        /// create button, and pushes the central structure and antenna into every row.
        /// </summary>
        private void cbxHabilitarFC_Unchecked(object sender, RoutedEventArgs e)
        {
            cbxHabilitarFC.Content = "Habilitar Fija Central";
            btnCrear.IsEnabled = true;
            stakPanelEstaFijas.IsEnabled = true;
            cmbEstructuraUtilizada.IsEnabled = false;
            cmbAntenaUtilizada.IsEnabled = false;
            cmbEquipoUtilizado.IsEnabled = false;
            txtPotenciaMaxSalida.IsEnabled = false;
            ActualizarNuevaLinea();
        }

        /// <summary>
        /// Central-edit mode reverses the locks: the central fields become editable while the rows
        /// and the create button are disabled, so edits are copied to the rows only when the box is
        /// unchecked.
        /// </summary>
        private void cbxHabilitarFC_Checked(object sender, RoutedEventArgs e)
        {
            cbxHabilitarFC.Content = "Habilitar Fijas";
            btnCrear.IsEnabled = false;
            stakPanelEstaFijas.IsEnabled = false;
            cmbEstructuraUtilizada.IsEnabled = true;
            cmbAntenaUtilizada.IsEnabled = true;
            cmbEquipoUtilizado.IsEnabled = true;
            txtPotenciaMaxSalida.IsEnabled = true;
        }

    }
}
