/*
 * A WPF user control for a two-station link form. Each end has a structure, an antenna and an
 * equipment, and both ends share one system frequency. CargarCombo fills each end's combo boxes
 * from the static lists in Persistencia: Lista2A for structures, Lista3A for antennas and Lista4A
 * for equipment. The selection handlers then look up the chosen record to fill the id labels and
 * reject a choice when both ends match, when antenna polarizations differ or when an antenna's
 * frequency range differs from the system frequency. The power handlers check each entry against
 * the equipment maximum and a limit from ValidarPotencia, based on frequency and antenna gain. The
 * calculate button gets distance, azimuth and elevation from Funciones and writes azimuth and
 * angle back onto the antenna records in Lista3A.
 */
namespace App_Escritorio {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// Formato9A
    /// </summary>
    public partial class Formato9A : UserControl {
        
        /// <summary>
        /// Funciones
        /// </summary>
        private App_Escritorio.Clases.Funciones ayuda = new App_Escritorio.Clases.Funciones();
        
        /// <summary>
        /// estructuras, antenas, equipos del 1 al 2 
        /// </summary>
        private List<String> estructuras1 = new List<String>();
        
        /// <summary>
        /// Items shown by the first station's antenna combo box. The field is readonly, but
        /// SeleccionarAntenas1 clears and refills its contents on every load.
        /// </summary>
        private readonly List<String> antenas1 = new List<String>();
        
        private readonly List<String> equipos1 = new List<String>();
        
        /// <summary>
        /// The station-2 lists hold the same values as the station-1 lists but are separate
        /// instances, so each combo box has its own ItemsSource.
        /// </summary>
        private List<String> estructuras2 = new List<String>();
        
        private readonly List<String> antenas2 = new List<String>();
        
        private readonly List<String> equipos2 = new List<String>();
        
        /// <summary>
        /// Distance from the last successful BtnCalcularDistanciaClick. It stays 0 until a
        /// calculation runs, and Elevacion receives it for both directions.
        /// </summary>
        private double _resuldis = 0;
        
        /// <summary>
        /// Azimuth and elevation pointing station 2 toward station 1. They are written onto the
        /// record of the antenna chosen for station 2.
        /// </summary>
        private double _azimuth = 0;
        
        private double _elevacion = 0;
        
        /// <summary>
        /// Azimuth and elevation pointing station 1 toward station 2. They are written onto the
        /// record of the antenna chosen for station 1.
        /// </summary>
        private double _azimuth1 = 0;
        
        private double _elevacion1 = 0;
        
        /// <summary>
        /// Gives the power limit used by both AnalizarPotencia handlers from the frequency text and
        /// a gain in dBi. The callers divide its result by 1000, so they treat it as milliwatts.
        /// </summary>
        private Clases.ValidarPotencia Potencia = new App_Escritorio.Clases.ValidarPotencia();
        
        public Formato9A() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Lets only digits (codes 48 to 57), comma (44) and dot (46) into the box and marks
        /// anything else as handled so it is dropped. It does not limit how many separators appear,
        /// so text such as 1.2,3 can get in and is only rejected later when parsed.
        /// </summary>
        private void EvaluarTeclasPresionadas(object sender, TextCompositionEventArgs e)
        {
            int ascii = Convert.ToInt32(Convert.ToChar(e.Text));
            if (ascii > 47 && ascii <= 57)
            {
                e.Handled = false;
            }
            else if (ascii == 44)
            {
                e.Handled = false;
            }
            else if (ascii == 46)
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
            int ascii = Convert.ToInt32(Convert.ToChar(e.Text));
            if (ascii == 65 || ascii == 69 || ascii == 73 || ascii == 77)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            // Both boxes get MaxLength 1 on every keystroke, whichever box raised the event, so
            // each holds at most one letter.
            txtAC1.MaxLength = 1;
            txtAC2.MaxLength = 1;
        }
        
        /// <summary>
        /// Metodos que llenan las listas de los combobox
        /// </summary>
        public void SeleccionarEstructuras1()
        {
            //echo la lista de estructuras
            estructuras1.Clear();
            // Clearing first keeps repeated loads from appending duplicates. Items keep the order
            // of Lista2A.
            foreach (Clases.Clase_2A item in Clases.Persistencia.Lista2A)
            {
                //paso a la lista
                estructuras1.Add(item.RegistroEstructura);
            }
        }
        
        public void SeleccionarAntenas1()
        {
            //echo la lista de antenas
            antenas1.Clear();
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {

                antenas1.Add(item.Codigo);
            }
        }
        
        public void SeleccionarEquipos1()
        {
            equipos1.Clear();
            foreach (Clases.Clase_4A item in Clases.Persistencia.Lista4A)
            {
                //paso a la lista
                equipos1.Add(item.NEquipo);
            }
        }
        
        /// <summary>
        /// Fills the second station's lists from the same persistence lists as station 1, so both
        /// sides offer identical choices.
        /// </summary>
        public void SeleccionarEstructuras2()
        {
            //echo la lista de estructuras
            estructuras2.Clear();
            foreach (Clases.Clase_2A item in Clases.Persistencia.Lista2A)
            {
                //paso a la lista
                estructuras2.Add(item.RegistroEstructura);
            }
        }
        
        public void SeleccionarAntenas2()
        {
            //echo la lista de antenas
            antenas2.Clear();
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {
                //paso a la lista antenas
                antenas2.Add(item.Codigo);
            }
        }
        
        public void SeleccionarEquipos2()
        {
            equipos2.Clear();
            foreach (Clases.Clase_4A item in Clases.Persistencia.Lista4A)
            {
                //paso a la lista
                equipos2.Add(item.NEquipo);
            }
        }
        
        /// <summary>
        /// Carga los combobox de acuerdo a los datos de persistencia
        /// </summary>
        private void CargarCombo(object sender, RoutedEventArgs e)
        {
            // All six lists are rebuilt before binding, so the combo boxes show what Persistencia
            // holds when this handler runs.
            SeleccionarEstructuras1();
            SeleccionarAntenas1();
            SeleccionarEquipos1();
            SeleccionarEstructuras2();
            SeleccionarAntenas2();
            SeleccionarEquipos2();
            // These are plain List instances, so changes made to them after binding are not
            // signaled to the combo boxes.
            cmbEstructuraUtilizada.ItemsSource = estructuras1;
            cmbAntenaUtilizada.ItemsSource = antenas1;
            cmbEquipoUtilizado.ItemsSource = equipos1;
            cmbEstructuraUtilizada1.ItemsSource = estructuras2;
            cmbAntenaUtilizada1.ItemsSource = antenas2;
            cmbEquipoUtilizado1.ItemsSource = equipos2;
            // visibilidad
            lblAdId.Visibility=Visibility.Hidden;
            // The id labels are hidden but still receive values from the Actualizar methods.
            // lblLeqNum has no station-2 pair.
            lblAdId1.Visibility = Visibility.Hidden;
            lblSidId.Visibility = Visibility.Hidden;
            lblSidId1.Visibility = Visibility.Hidden;
            lblTcsId.Visibility = Visibility.Hidden;
            lblTcsId1.Visibility = Visibility.Hidden;
            lblEanId.Visibility = Visibility.Hidden;
            lblEanId1.Visibility = Visibility.Hidden;
            lblEqpId.Visibility = Visibility.Hidden;
            lblEqpId1.Visibility = Visibility.Hidden;
            lblLeqNum.Visibility = Visibility.Hidden;
        }
        
        /// <summary>
        /// Actuliza el lbl indicado en el paso 5 (al momento de seleccionar la estructura)
        /// </summary>
        public void ActualizarEstructuras(string id)
        {
            // Scans every structure record. With duplicate RegistroEstructura values the last
            // match sets the labels, and with no match the labels keep their previous content.
            foreach (Clases.Clase_2A item in Clases.Persistencia.Lista2A)
            {
                if (item.RegistroEstructura == id)
                {
                    lblAdId.Content = item.IdEstructura;
                    lblSidId.Content = item.SidId;
                    lblTcsId.Content = item.TcsId;
                }
            }
        }
        
        /// <summary>
        /// Same lookup as ActualizarEstructuras, but it fills the station-2 labels.
        /// </summary>
        public void ActualizarEstructuras1(string id)
        {
            foreach (Clases.Clase_2A item in Clases.Persistencia.Lista2A)
            {
                if (item.RegistroEstructura == id)
                {
                    lblAdId1.Content = item.IdEstructura;
                    lblSidId1.Content = item.SidId;
                    lblTcsId1.Content = item.TcsId;
                }
            }
        }
        
        /// <summary>
        /// seleccionar estructuras diferentes
        /// </summary>
        private void CmbEstructuraUtilizadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems holds the newly chosen strings. Each one updates the station-1 labels and
            // is then compared with station 2's text. On a match, the other station's structure
            // and the distance are cleared, not the choice just made, and a message asks for
            // different structures.
            foreach (string i in e.AddedItems)
            {
                ActualizarEstructuras(i);
                //cuadro de array en cmbEstructuraUtilizada 1
                if (i == cmbEstructuraUtilizada1.Text)
                {
                    cmbEstructuraUtilizada1.Text = "";
                    txtDistanciaEnlace.Text = "";
                    MessageBox.Show("Por favor seleccione estructuras diferentes");
                }
            }
        }
        
        private void CmbEstructuraUtilizada1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirror of the station-1 handler. A duplicate here clears station 1's structure and
            // the distance.
            foreach (string i in e.AddedItems)
            {
                ActualizarEstructuras1(i);
                if (i == cmbEstructuraUtilizada.Text)
                {
                    cmbEstructuraUtilizada.Text = "";
                    txtDistanciaEnlace.Text = "";
                    MessageBox.Show("Por favor seleccione estructuras diferentes");
                }
            }
        }

        /// <summary>
        /// Actuliza el lbl indicado en el paso 5 (al momento de seleccionar la antena)
        /// </summary>
        public void ActualizarAntenas(string id)
        {
            // Shows the brand id of the antenna whose Codigo matches. With duplicate codes the
            // last match wins, and an unknown code leaves the label unchanged.
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {
                if (id == item.Codigo)
                {
                    lblEanId.Content = item.IdMarca;
                }
            }
        }
        
        public void ActualizarAntenas1(string id)
        {
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {
                if (id == item.Codigo)
                {
                    lblEanId1.Content = item.IdMarca;
                }
            }
        }
        
        /// <summary>
        /// seleccionar  antenas diferentes y frecuencias
        /// </summary>
        private void CmbAntenaUtilizadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The power is cleared first because its limit in AnalizarPotencia depends on this
            // antenna's gain, so it must be entered again.
            txtPmaxima1.Text = "";
            try
            {
                // SelectedItem is read directly. Any exception here, including one from having no
                // selected item, ends in the catch below, which asks for the antenna again.
                ActualizarAntenas(cmbAntenaUtilizada.SelectedItem.ToString());
                // Without a system frequency the antenna is rejected before any check, because
                // Validarfreq compares against that frequency text.
                if (cmbFrecuencias.Text != "")
                {
                    //seleccionar solo una de las antenas
                    foreach (string i in e.AddedItems)
                    {
                        //logico de polarizacion
                        if (cmbAntenaUtilizada1.Text != "")
                        {
                            // ValidarPolarizacion returns true on a mismatch. The check runs only
                            // once the other station has an antenna.
                            if (ValidarPolarizacion(cmbAntenaUtilizada1.Text, i))
                            {
                                MessageBox.Show("Asegúrese de ingresar las polarizaciones de las Antenas, y que estás sean las mismas para las antenas escogidas", "ERROR POLARIZACIÓN",
                                  MessageBoxButton.OK, MessageBoxImage.Hand);
                                cmbAntenaUtilizada.Text = "";
                            }
                        }
                        //logico frecuencias
                        if (Validarfreq(i))
                        {
                            // The polarization, frequency and duplicate checks are independent, so
                            // one choice can raise several messages in a row. Each failing check
                            // clears this station's antenna text.
                            MessageBox.Show("Asegúrese que el rango de frecuencias de la antena (FO-DRE-02) seleccionada coincida con el rango del sistema (FO-DRE-10)", "ERROR FRECUENCIAS",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                            cmbAntenaUtilizada.Text = "";
                        }
                        //array diferentes
                        if (cmbAntenaUtilizada1.Text == i)
                        {
                            // Two stations using the same antenna code are rejected by comparing
                            // with the other station's current text.
                            MessageBox.Show("Asegúrese de ingresar antenas diferentes");
                            cmbAntenaUtilizada.Text = "";
                        }
                    }
                }
                else
                {
                    cmbAntenaUtilizada.Text = "";
                    MessageBox.Show("Por favor ingrese la frecuencia de operación del Sistema");
                }
            }
            catch (Exception)
            {
                
                MessageBox.Show("Ingrese nuevamente la antena asociada");
            }
        }

        private void CmbAntenaUtilizada1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared for the same reason as txtPmaxima1: the limit depends on the antenna gain.
            txtPmaxima2.Text = "";
            try
            {
                ActualizarAntenas1(cmbAntenaUtilizada1.SelectedItem.ToString());
                if (cmbFrecuencias.Text != "")
                {
                    foreach (string i in e.AddedItems) //seleccionar solo una de las antenas
                    {
                        if (cmbAntenaUtilizada.Text != "")
                        {
                            if (ValidarPolarizacion(cmbAntenaUtilizada.Text, i))
                            {
                                MessageBox.Show("Asegúrese de ingresar las polarizaciones de las Antenas, y que estás sean las mismas para las antenas escogidas", "ERROR POLARIZACIÓN",
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                                cmbAntenaUtilizada1.Text = "";
                            }
                        }
                        // Here the duplicate check runs before the frequency check, the reverse of
                        // the first station's handler, so the messages appear in a different
                        // order.
                        if (cmbAntenaUtilizada.Text == i) //array diferentes
                        {
                            MessageBox.Show("Asegúrese de ingresar antenas diferentes", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                            cmbAntenaUtilizada1.Text = "";
                        }

                        //logico frecuencias
                        if (Validarfreq(i))
                        {
                            MessageBox.Show("Asegúrese que el rango de frecuencias en el formulario FO-DRE-02, de la antena selecciona coincida con el rango del sistema en el Formulario FO-DRE-10");
                            cmbAntenaUtilizada1.Text = "";
                        }
                    }
                }
                else
                {
                    cmbAntenaUtilizada1.Text = "";
                    MessageBox.Show("Por favor ingrese la frecuencia de operación del Sistema");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ingrese nuevamente la antena asociada");
            }
        }
        
        /// <summary>
        /// A single pass over Lista3A fills both polarizations, and an antenna that is not found
        /// keeps an empty one. Example: H and H give false, H and V give true, and two unknown
        /// codes give two empty strings and so false.
        /// </summary>
        public bool ValidarPolarizacion(string antena1, string antena2)
        {
            string polarizacion1 = "";
            string polarizacion2 = "";
            bool errorPol = false;
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {
                if (antena1 == item.Codigo)
                {
                    polarizacion1 = item.Polarizacion;
                }
                if (antena2 == item.Codigo)
                {
                    polarizacion2 = item.Polarizacion;
                }
            }
            if (polarizacion1 != polarizacion2) errorPol = true;
            return errorPol;
        }
        
        /// <summary>
        /// Returns true when the matching antenna's RangoFrecuencias text differs from the
        /// cmbFrecuencias text. The comparison is an exact string match, and an unknown antenna
        /// code returns false.
        /// </summary>
        public bool Validarfreq(string antena)
        {
            bool errorFreq = false;
            foreach (Clases.Clase_3A item in Clases.Persistencia.Lista3A)
            {
                if (antena == item.Codigo)
                {
                    if (cmbFrecuencias.Text != item.RangoFrecuencias) errorFreq = true;
                }
            }
            return errorFreq;
        }

        private double GananciaDBI(string ganancia)
        {
            double gan = 0;
            try
            {
                // The gain text is expected as "<number> <unit>", for example "3 dbd". A value
                // with no unit is taken as dBi. Unreadable text shows the message and gives 0.
                string[] dato = ganancia.Split(' ');
                // Empty text returns 0 with no message. AnalizarPotencia never passes empty gains,
                // since it checks for them first.
                if (ganancia != "")
                {
                    if (dato.Length > 1 && dato[1] == "dbd") //dbd a dBi
                    {
                        gan = Convert.ToDouble(dato[0].Replace(".", ",")) + 2.15;
                    }
                    else
                    {
                        gan = Convert.ToDouble(dato[0].Replace(".", ","));
                    }
                }
                
            }
            catch (Exception)
            {
                
                MessageBox.Show("Asegúrese de que la antena tenga ganancia.");
            }
            return gan;
        }
        
        /// <summary>
        /// Returns true when any character other than a digit, dot or comma appears. Empty text and
        /// text such as 1.2.3 return false, because only the characters are checked. It shows its
        /// own warning, so the callers' extra warning makes two messages.
        /// </summary>
        private bool ValidarSiesNum(string texto)
        {
            var hasError = false;
            if (System.Text.RegularExpressions.Regex.IsMatch(texto, "[^0-9.,]+"))
            {
                MessageBox.Show("Ingrese un número válido", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                hasError = true;
            }
            return hasError;
        }
        
        /// <summary>
        ///  Logicas de potencia
        /// </summary>
        private void AnalizarPotencia(object sender, RoutedEventArgs e)
        {
            // If the first parse fails this stays 0, and the equipment maximum check below then
            // compares 0.
            decimal Valortxtpotencia = 0;
            try
            {
                if (txtPmaxima1.Text != string.Empty)
                {
                    // Dots become commas before decimal.Parse with the current culture. The parsed
                    // value is written back in that culture's format.
                    Valortxtpotencia = decimal.Parse(txtPmaxima1.Text.Replace(".", ","));
                    txtPmaxima1.Text = Valortxtpotencia.ToString();
                }
            }
            catch (Exception)
            {

                MessageBox.Show("Ingrese una potencia válida");
            }
            try
            {
                if (txtPmaxima1.Text != string.Empty)
                {
                    // Each check below is a separate if, so several missing fields each show their
                    // own message and each clears the power.
                    if (ValidarSiesNum(txtPmaxima1.Text))
                    {
                        MessageBox.Show("Ingrese un número válido de Potencia", "Error Potencia", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtPmaxima1.Text = "";
                    }
                    if (cmbAntenaUtilizada.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese la antena asociada");
                        txtPmaxima1.Text = "";
                    }
                    if (cmbFrecuencias.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese la frecuencia");
                        txtPmaxima1.Text = "";
                    }
                    if (cmbEquipoUtilizado.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese el equipo asociado ");
                        txtPmaxima1.Text = "";
                    }
                    // The limit checks run only when antenna, frequency and equipment are all
                    // chosen. The non-short-circuit & evaluates all three comparisons, which have
                    // no side effects.
                    if (cmbAntenaUtilizada.Text != string.Empty
                        & cmbFrecuencias.Text != string.Empty
                        & cmbEquipoUtilizado.Text != string.Empty)
                    {
                        decimal gananciaAntena;
                        // The equipment is found by NEquipo, and its Potencia text is parsed the
                        // same way as the entry. Example: an entry of 5 against an equipment value
                        // of 3.5 is cleared, while an entry of 2 goes on to the frequency and gain
                        // limit.
                        foreach (Clases.Clase_4A item in Clases.Persistencia.Lista4A)
                        {
                            if (cmbEquipoUtilizado.Text == item.NEquipo)
                            {
                                decimal PotenciaxEquipo = decimal.Parse(item.Potencia.Replace(".", ","));
                                if (Valortxtpotencia > PotenciaxEquipo)
                                {
                                    MessageBox.Show("Ingrese una potencia inferior a la Máxima Potencia del Equipo");
                                    txtPmaxima1.Text = "";
                                }
                                else
                                {
                                    foreach (Clases.Clase_3A item3 in Clases.Persistencia.Lista3A)
                                    {
                                        if (cmbAntenaUtilizada.Text == item3.Codigo)
                                        {
                                            // Antennas with an empty Ganancia skip the limit
                                            // check, so only the equipment maximum applies to
                                            // them.
                                            if (item3.Ganancia != string.Empty)
                                            {
                                                gananciaAntena = (decimal)GananciaDBI(item3.Ganancia);
                                                // Calcular gets the frequency text and the gain in
                                                // dBi, and dividing by 1000 turns its milliwatts
                                                // into watts. Example: 2500 gives 2.5 W, so an entry
                                                // of 3 is cleared with a message quoting that limit.
                                                double limitePotenciaMw = Potencia.Calcular(cmbFrecuencias.Text, gananciaAntena);
                                                double limitePotenciaW = limitePotenciaMw / 1000;
                                                if (float.Parse(txtPmaxima1.Text.Replace(".",",")) > limitePotenciaW)
                                                {
                                                    // The "#.######" format writes at most six decimals
                                                    // and drops the leading zero for values below 1.
                                                    MessageBox.Show("Por favor ingrese una potencia inferior a " + limitePotenciaW.ToString("#.######") + " W");
                                                    txtPmaxima1.Text = "";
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
            catch (Exception e1)
            {
                // Any parse or lookup exception in the checks lands here. It is written to the
                // console, a message is shown and the power is cleared.
                Console.WriteLine("Exception: {0}", e1.ToString());
                MessageBox.Show("Ingrese una potencia válida.");
                txtPmaxima1.Text = "";
            }
        }
        
        /// <summary>
        /// Repeats AnalizarPotencia for the second station, using txtPmaxima2, cmbAntenaUtilizada1
        /// and cmbEquipoUtilizado1 with the same shared frequency.
        /// </summary>
        private void AnalizarPotencia_2(object sender, RoutedEventArgs e)
        {
            decimal Valortxtpotencia = 0;
            try
            {
                if (txtPmaxima2.Text != string.Empty)
                {
                    Valortxtpotencia = decimal.Parse(txtPmaxima2.Text.Replace(".", ","));
                    txtPmaxima2.Text = Valortxtpotencia.ToString();
                }
            }
            catch (Exception)
            {

                MessageBox.Show("Ingrese una potencia válida");
            }
            try
            {
                if (txtPmaxima2.Text != string.Empty)
                {
                    if (ValidarSiesNum(txtPmaxima2.Text))
                    {
                        MessageBox.Show("Ingrese un número válido de Potencia", "Error Potencia", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtPmaxima2.Text = "";
                    }
                    if (cmbAntenaUtilizada1.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese la antena asociada");
                        txtPmaxima2.Text = "";
                    }
                    if (cmbFrecuencias.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese la frecuencia");
                        txtPmaxima2.Text = "";
                    }
                    if (cmbEquipoUtilizado1.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese el equipo asociado");
                        txtPmaxima2.Text = "";
                    }
                    if (cmbAntenaUtilizada1.Text != string.Empty
                        & cmbFrecuencias.Text != string.Empty
                        & cmbEquipoUtilizado1.Text != string.Empty)
                    {
                        decimal gananciaAntena;
                        foreach (Clases.Clase_4A item in Clases.Persistencia.Lista4A)
                        {
                            if (cmbEquipoUtilizado1.Text == item.NEquipo)
                            {
                                decimal PotenciaxEquipo = decimal.Parse(item.Potencia.Replace(".", ","));
                                if (Valortxtpotencia > PotenciaxEquipo)
                                {
                                    MessageBox.Show("Ingrese una potencia inferior a la Máxima Potencia del Equipo");
                                    txtPmaxima2.Text = "";
                                }
                                else
                                {
                                    foreach (Clases.Clase_3A item3 in Clases.Persistencia.Lista3A)
                                    {
                                        if (cmbAntenaUtilizada1.Text == item3.Codigo)
                                        {
                                            if (item3.Ganancia != string.Empty)
                                            {
                                                gananciaAntena = (decimal)GananciaDBI(item3.Ganancia);
                                                double limitePotenciaMw = Potencia.Calcular(cmbFrecuencias.Text, gananciaAntena);
                                                double limitePotenciaW = limitePotenciaMw / 1000;
                                                if (float.Parse(txtPmaxima2.Text.Replace(".", ",")) > limitePotenciaW)
                                                {
                                                    MessageBox.Show("Por favor ingrese una potencia inferior a " + limitePotenciaW.ToString("#.######") + " W");
                                                    txtPmaxima2.Text = "";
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
            catch (Exception e1)
            {
                Console.WriteLine("Exception: {0}", e1.ToString());
                MessageBox.Show("Ingrese una potencia válida");
                txtPmaxima2.Text = "";
            }
        }
        
        /// <summary>
        /// Boton que calcula la Distancia, el Azimut, la Elevacion
        /// </summary>
        private void BtnCalcularDistanciaClick(object sender, RoutedEventArgs e)
        {
            // Clearing the distance first means a skipped or failed calculation shows no earlier
            // result. The success message below tests this field.
            txtDistanciaEnlace.Text = "";
            try
            {
                // Checks run in order: different antennas, different structures, both structures
                // chosen, then both antennas chosen. Two empty antenna boxes count as equal, so
                // with nothing chosen on either side the antenna message appears and both boxes
                // are cleared.
                if (cmbAntenaUtilizada.Text != cmbAntenaUtilizada1.Text)
                {
                    if (cmbEstructuraUtilizada.Text != cmbEstructuraUtilizada1.Text)
                    {
                        // When exactly one structure is empty, nothing is computed and no message
                        // is shown.
                        if (cmbEstructuraUtilizada.Text != string.Empty && cmbEstructuraUtilizada1.Text != string.Empty)
                        {
                            if (cmbAntenaUtilizada.Text != string.Empty && cmbAntenaUtilizada1.Text != string.Empty)
                            {
                                // The nested scans find station 1's record (item) and station 2's
                                // record (item1). The calculation runs for every matching pair.
                                foreach (App_Escritorio.Clases.Clase_2A item in App_Escritorio.Clases.Persistencia.Lista2A)
                                {
                                    if (item.RegistroEstructura == cmbEstructuraUtilizada.Text)
                                    {
                                        foreach (App_Escritorio.Clases.Clase_2A item1 in App_Escritorio.Clases.Persistencia.Lista2A)
                                        {
                                            if (item1.RegistroEstructura == cmbEstructuraUtilizada1.Text)
                                            {
                                                // Distance, azimut and elevation are computed in
                                                // both directions: _azimuth and _elevacion point
                                                // station 2 toward 1, and _azimuth1 and _elevacion1
                                                // point station 1 toward 2.
                                                _resuldis = ayuda.CalcularDistancias(item,item1);
                                                _azimuth = ayuda.Azimut(item1,item);
                                                // Elevacion receives the distance computed just
                                                // above, so CalcularDistancias has to run first. The
                                                // second call swaps the structure and antenna
                                                // arguments.
                                                _elevacion = ayuda.Elevacion(_resuldis, item, item1, cmbAntenaUtilizada.Text, cmbAntenaUtilizada1.Text);
                                                // The distance is written with the invariant
                                                // culture, so it uses a dot as decimal separator.
                                                // The azimuth and angle below use the current
                                                // culture.
                                                txtDistanciaEnlace.Text = _resuldis.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                // Once filled, the distance box is disabled, and
                                                // EvaluarDistancia also blocks typing into it.
                                                if (txtDistanciaEnlace.Text != "") txtDistanciaEnlace.IsEnabled = false;
                                                _azimuth1 = ayuda.Azimut(item, item1);
                                                _elevacion1 = ayuda.Elevacion(_resuldis, item1, item, cmbAntenaUtilizada1.Text, cmbAntenaUtilizada.Text);
                                            }
                                        }
                                        //Asignar azimut y ángulo a las antenas
                                        foreach (Clases.Clase_3A item2 in Clases.Persistencia.Lista3A)
                                        {
                                            // The antenna records in the static Lista3A are
                                            // changed in place: station 2's antenna gets the
                                            // 2-to-1 direction and station 1's the 1-to-2
                                            // direction. This loop runs inside the match on
                                            // station 1's record, after the inner scan.
                                            if (cmbAntenaUtilizada1.Text == item2.Codigo)
                                            {
                                                item2.Azimut = _azimuth.ToString();
                                                item2.Angulo = _elevacion.ToString();
                                            }
                                            if (cmbAntenaUtilizada.Text == item2.Codigo)
                                            {
                                                item2.Azimut = _azimuth1.ToString();
                                                item2.Angulo = _elevacion1.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            // The success message depends only on the distance text, so no message
                            // appears when a structure code is not found in Lista2A.
                            if (txtDistanciaEnlace.Text != string.Empty)
                                MessageBox.Show("Se ha calculado la distancia, el azimut y el ángulo de elevación",
                                "Cálculo exitoso",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Debe seleccionar estructuras (diferentes) para este enlace, con el fin de realizar los cálculos de distancia, azimut y ángulo de elevación",
                            "Error",MessageBoxButton.OK,MessageBoxImage.Hand);
                        cmbEstructuraUtilizada.Text = "";
                        cmbEstructuraUtilizada1.Text = "";
                    }
                }
                else
                {
                    MessageBox.Show("Debe seleccionar antenas (diferentes) para este enlace, con el fin de realizar los cálculos de distancia, azimut y ángulo de elevación",
                        "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    cmbAntenaUtilizada.Text = "";
                    cmbAntenaUtilizada1.Text = "";
                }
            }
            catch (Exception)
            {
                
                // Any exception raised in the block above ends here, with a message about choosing
                // the structures.
                MessageBox.Show("Debe seleccionar las estructuras para este enlace, con el fin de realizar los cálculos de distancia, azimut y ángulo de elevación",
                    "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        /// <summary>
        /// Marks all typed text as handled, so only BtnCalcularDistanciaClick can fill the
        /// distance.
        /// </summary>
        private void EvaluarDistancia(object sender, TextCompositionEventArgs e)
        {
            e.Handled = true;
        }
        
        private void txtDistanciaEnlace_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Resets the background to white on any text change, including the clears made by this
            // control.
            txtDistanciaEnlace.Background = System.Windows.Media.Brushes.White;
        }
        
        private void txtPmaxima1_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtPmaxima1.Background = System.Windows.Media.Brushes.White;
        }
        
        private void txtPmaxima2_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtPmaxima2.Background = System.Windows.Media.Brushes.White;
        }
        
        /// <summary>
        /// Blanquea la potencia
        /// </summary>
        private void BlanquearPotemcia(object sender, SelectionChangedEventArgs e)
        {
            // Clears the first station's power when the bound selection changes, so a value
            // checked against the earlier choice is not kept.
            txtPmaxima1.Text = "";
        }
        
        private void BlanquearPotencia2(object sender, SelectionChangedEventArgs e)
        {
            // Same clearing for the second station's power.
            txtPmaxima2.Text = "";
        }
        
        private void ActivarAntenas(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
