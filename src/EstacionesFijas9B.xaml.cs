using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para EstacionesFijas9B.xaml
    /// </summary>
    public partial class EstacionesFijas9B : UserControl
    {
        private Funciones ayuda = new Funciones();
        /// <summary>
        /// Lista con los NACs de las estraucturas asociadas
        /// </summary> 
        List<string> _estructuras = new List<string>();
        private string _esFC;
        private string _antFC;
        private readonly List<string> _antenas = new List<string>();
        private readonly List<string> _equipos = new List<string>();
        private double _resuldis;
        private double _azimuth;
        private double _elevacion;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public EstacionesFijas9B()
        {
            InitializeComponent();
        }

        public string EFC { get { return _esFC; } set { _esFC = value; } }
        public string AFC { get { return _antFC; } set { _antFC = value; } }
        /// <summary>
        /// Lista con los NACs de las estraucturas asociadas
        /// </summary> 
        public List<string> Estructuras { get { return _estructuras; } set { _estructuras = value; } }

        private void EvaluarTeclasPresionadas(object sender, TextCompositionEventArgs e)
        {
            // Convert.ToChar throws if e.Text is not exactly one character. This happens, for
            // example, with an IME composition that commits several characters at once.
            int ascii = Convert.ToInt32(Convert.ToChar(e.Text));
            //48 al 57  son numeros           
            if (ascii >= 48 && ascii <= 57)
            {
                // Only digits, comma and dot pass this filter. Pasted text does not raise
                // PreviewTextInput, which is why AnalizarPotencia checks again with a regex.
                e.Handled = false;
            }
            //44 es el ascii de la coma
            else if (ascii == 44)
            {
                e.Handled = false;
            }
            //46 es el ascii del punto
            else if (ascii == 46)
            {
                e.Handled = false;
            }

            else
                e.Handled = true;
            // MaxLength is set on every keystroke, so the limits of 4 and 6 apply only after the
            // first character has been typed.
            txtDistCentralFija.MaxLength = 4;
            txtPmax.MaxLength = 6;
        }
        /// <summary>
        ///   Función que se encarga de cargar los NACs de las estructuras en una lista, que compartirán las estaciones fijas a remota
        /// </summary>
        public void SeleccionarEstructuras()
        {
            _estructuras.Clear();
            // The list is rebuilt from Persistencia on each load, so structures added elsewhere
            // appear when the control reloads.
            foreach (var j in Persistencia.Lista2A)
                _estructuras.Add(j.RegistroEstructura);
        }
        /// <summary>
        /// Actualizar estructuras que asocia a las estructuras fijas con los labels invisibles, cada vez que se selecciona una estructura del ComboBox
        /// </summary>
        /// <param name="id"> NAC completo de la estructura Tipo A </param>
        public void ActualizarEstructuras(string id)
        {
            // Se debe consultar en la persistencia las estructuras, para sacar los id que van en las etiquetas textbox
            foreach (var j in Persistencia.Lista2A)
            {
                if (j.RegistroEstructura == id)
                {
                    // Hidden labels hold the ids of the chosen structure for saving later. Nothing
                    // resets them when no structure matches the id.
                    lblAdAdIdSi.Content = j.IdEstructura;
                    lblSidSidId.Content = j.SidId;
                    lblTcsId.Content = j.TcsId;

                }
            }
        }
        /// <summary>
        /// Función que permite hallar las distancias entre las estruturas asociadas de un enlace
        /// </summary>
        /// <param name="idEa">NAC de la estructura 1</param>
        /// <param name="idEb">NAC de la estructura 2</param>
        public void CalcularDistancias(string idEa, string idEb)
        {
            Clase_2A estruc1 = new Clase_2A();
            Clase_2A estruc2 = new Clase_2A();
            double resultado;

            //Recorrer la lista de la persistencia para encontrar los nacs de la estructura 1(a) y estructura 2(b)

            foreach (var est in Persistencia.Lista2A)
            {
                if (est.RegistroEstructura == idEa)
                {
                    // If a NAC is missing, this keeps a blank Clase_2A rather than failing, and
                    // the distance is computed from an empty structure. When a NAC repeats, the
                    // last match wins.
                    estruc1 = est;
                }
            }
            foreach (var est in Persistencia.Lista2A)
            {
                if (est.RegistroEstructura == idEb)
                {
                    estruc2 = est;
                }
            }


            resultado = ayuda.CalcularDistancias(estruc1, estruc2);
            txtDistCentralFija.Text = resultado + "";
        }
        /// <summary>
        ///   Función que se encarga de cargar los Códigos de las antenas en una lista, que compartirán las estaciones fijas a remota
        /// </summary>
        public void SeleccionarAntenas()
        {
            _antenas.Clear();
            foreach (var j in Persistencia.Lista3A)
                _antenas.Add(j.Codigo);
        }
        /// <summary>
        /// Actualizar antenas que asocia a las estructuras fijas con los labels invisibles, cada vez que se selecciona una estructura del ComboBox
        /// </summary>
        /// <param name="id"> Código de la antena instalada asociada </param>
        public void ActualizarAntenas(string id)
        {
            foreach (var j in Persistencia.Lista3A)
            {
                if (id == j.Codigo)
                {
                    lblEanId.Content = j.IdMarca;
                }

            }
        }
        /// <summary>
        ///   Función que se encarga de cargar los números de los equipos en una lista, que compartirán las estaciones fijas a remota
        /// </summary>
        public void SeleccionarEquipos()
        {
            _equipos.Clear();
            foreach (var j in Persistencia.Lista4A)
                _equipos.Add(j.NEquipo);
        }


        private void CargarCombo(object sender, RoutedEventArgs e)
        {
            SeleccionarEstructuras();
            SeleccionarAntenas();
            SeleccionarEquipos();
            txtEstrucAsociada.ItemsSource = _estructuras;
            txtAntenaAsociada.ItemsSource = _antenas;
            txtEquipoUtilizado.ItemsSource = _equipos;
            // The id labels stay hidden and only carry data; CargarCombo runs again on every
            // Loaded event.
            lblAdAdIdSi.Visibility = Visibility.Hidden;
            lblSidSidId.Visibility = Visibility.Hidden;
            lblTcsId.Visibility = Visibility.Hidden;
            lblEanId.Visibility = Visibility.Hidden;
            lblLeqNum.Visibility = Visibility.Hidden;
            lblEqpId.Visibility = Visibility.Hidden;
        }


        private void TxtEstrucAsociadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the structure clears the distance, so a distance computed for the previous
            // structure is not kept.
            txtDistCentralFija.Text = "";
            try
            {
                // SelectedItem is null when the selection is cleared, which makes ToString throw.
                // The catch turns that into a prompt instead of a crash.
                ActualizarEstructuras(txtEstrucAsociada.SelectedItem.ToString());
                foreach (string item in e.AddedItems)
                {
                    if (item != txtEstrucAsociada.Text)
                        txtDistCentralFija.Text = "";
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ingrese nuevamente la estructura asociada");
            }
        }

        private void TxtAntenaAsociadaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The allowed power depends on the antenna's gain and frequency range, so a new
            // antenna clears the entered power. BlanquearPotencia does the same when the equipment
            // changes.
            txtPmax.Text = "";

            try
            {
                ActualizarAntenas(txtAntenaAsociada.SelectedItem.ToString());
                foreach (string item in e.AddedItems)
                {
                    // Checks run against AFC, the central fixed antenna. Setting ComboBox.Text
                    // does not clear SelectedItem, so a rejected antenna stays selected. If AFC is
                    // null, any code with a polarisation differs from "" and is flagged as a
                    // mismatch.
                    if (ValidarPolarizacion(AFC, item))
                    {
                        MessageBox.Show("Asegúrese de ingresar la misma polarización en las Antenas");
                        txtAntenaAsociada.Text = "";
                    }
                    if (AFC == item)
                    {
                        MessageBox.Show("Asegúrese de ingresar antenas diferentes");
                        txtAntenaAsociada.Text = "";
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ingrese la antena en la estación fija-central");
            }
        }

        /// <summary>
        /// Indica si las polarizaciones de dos antenas son diferentes
        /// </summary>
        /// <param name="antena1">codigo de la antena 1</param>
        /// <param name="antena2">codigo de la antena 2</param>
        /// <returns>true si las polarizaciones son distintas</returns>
        public bool ValidarPolarizacion(string antena1, string antena2)
        {
            string polA = "";
            string polB = "";
            bool distintas = false;
            foreach (var item in Persistencia.Lista3A)
            {
                if (antena1 == item.Codigo)
                {
                    polA = item.Polarizacion;
                }
                if (antena2 == item.Codigo)
                {
                    polB = item.Polarizacion;
                }
            }
            // Codes that are not found leave the polarisation as "". Two unknown codes therefore
            // count as the same, and one unknown code against a known one counts as different.
            if (polA != polB)
                distintas = true;
            return distintas;
        }
        /// <summary>
        /// Función que se encarga de calcular la distancia, el azimut y el ángulo de elevación entre la estación fija-central y la fija
        /// </summary>
        private void Calcular()
        {
            try
            {
                //Evaluar un una lista si coincide el indicativo de la estructura del combo con la lista de estructuras 
                foreach (var ea in Persistencia.Lista2A)
                {
                    // Nothing is calculated unless EFC has been set to a structure that is in
                    // Lista2A. The central antenna code comes from AFC, so both must be assigned
                    // before the button is used.
                    if (_esFC == ea.RegistroEstructura)
                    {
                        var calculado = false;
                        foreach (var eb in Persistencia.Lista2A)
                        {
                            if (eb.RegistroEstructura == txtEstrucAsociada.Text)
                            {
                                calculado = true;
                                _resuldis = ayuda.CalcularDistancias(ea, eb);
                                _azimuth = ayuda.Azimut(eb, ea);
                                _elevacion = ayuda.Elevacion(_resuldis, ea, eb, _antFC, txtAntenaAsociada.Text);
                                //Advertir si la distancia es mayor a 25km
                                if (_resuldis > 25)
                                {
                                    MessageBox.Show("La distancia entre la estacion fija-central a la fija es de 25KM",
                                        "ADVERTENCIA DISTANCIA MAYOR 25KM");
                                }

                                txtDistCentralFija.Text = _resuldis.ToString(CultureInfo.InvariantCulture);
                                // Once a distance is written, the box is disabled, and it is never
                                // re-enabled here.
                                if (txtDistCentralFija.Text != string.Empty)
                                    txtDistCentralFija.IsEnabled = false;
                                // Coordinates that are the same, or missing, give NaN from the
                                // distance helper. The distance box is emptied, and azimuth and
                                // elevation are reset to 0 so that 0 is what gets stored on the
                                // antennas.
                                if (txtDistCentralFija.Text == "NaN")
                                {
                                    MessageBox.Show("No se ha calculado la distancia, el azimut y el ángulo de elevación, verifique que no está usando las mismas antenas o estructuras.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    txtDistCentralFija.Text = "";
                                    _azimuth = 0;
                                    _elevacion = 0;
                                }
                                // The success message follows only a distance that was calculated.
                                if (txtDistCentralFija.Text != string.Empty)
                                    MessageBox.Show(
                                        "Se ha calculado la distancia, el azimut y el ángulo de elevación");
                            }

                        }
                        // Without a structure for txtEstrucAsociada nothing was calculated, and no
                        // antenna is written.
                        if (!calculado) continue;

                        //Para cargar el azimut y la elevacion calculada en la lista
                        for (int i = 0; i < Persistencia.Lista3A.Count; i++)
                        {
                            // Every antenna in Lista3A whose code matches the selection gets the
                            // azimuth and elevation.
                            if (txtAntenaAsociada.Text == Persistencia.Lista3A[i].Codigo)
                            {
                                Persistencia.Lista3A[i].Azimut = _azimuth.ToString();
                                Persistencia.Lista3A[i].Angulo = _elevacion.ToString();
                            }

                        }
                        // Only the station with indicativo "F1" writes the reversed azimuth and
                        // elevation back onto the central fixed antenna. Other stations leave that
                        // antenna's stored values alone.
                        if (txtIndicativo.Text == "F1")
                        {
                            //Para actualizar la lista con el azimut y la elevación de la antena de la central fija
                            for (int i = 0; i < Persistencia.Lista3A.Count; i++)
                            {
                                if (_antFC == Persistencia.Lista3A[i].Codigo)
                                {
                                    // The reverse bearing from the central fixed antenna is the
                                    // forward azimuth plus or minus 180°: 250 becomes 70, and 90
                                    // becomes 270. Elevation changes sign because the other end
                                    // looks the opposite way. Both fields are overwritten in
                                    // place, so this must run after the associated antenna's
                                    // values are stored above.
                                    if (_azimuth > 180)
                                        _azimuth -= 180;
                                    else
                                    {
                                        _azimuth += 180;
                                    }
                                    _elevacion *= -1;
                                    Persistencia.Lista3A[i].Azimut = _azimuth.ToString();
                                    Persistencia.Lista3A[i].Angulo = _elevacion.ToString();
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Asegúrese de seleccionar las estructuras para este enlace y de completar correctamente los datos de las estructuras y de las antenas, con el fin de realizar los calculos de distancia, azimut y ángulo de elevación",
                    "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                txtEstrucAsociada.Text = "";
            }
        }

        private double GananciaDBI(string ganancia)
        {
            double decibeles = 0;
            try
            {
                // A gain with no unit, such as "5", is taken as dBi. Unreadable text shows the
                // message and gives 0.
                string[] decibelesString = ganancia.Split(' ');

                if (ganancia != "")
                {
                    if (decibelesString.Length > 1 && decibelesString[1] == "dbd")
                    {

                        decibeles = (Convert.ToDouble(decibelesString[0].Replace(".", ",")) + 2.15);
                    }

                    else
                        decibeles = Convert.ToDouble(decibelesString[0].Replace(".", ","));
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Asegúrese de que la antena tenga ganancia.");
            }
            return decibeles;
        }
        private bool ValidarSiesNum(string texto)
        {
            bool noEsNumero = false;
            // This flags any character other than a digit, dot or comma. The empty string matches
            // nothing and counts as a number.
            if (Regex.IsMatch(texto, @"[^0-9.,]+"))
            {
                MessageBox.Show("Ingrese un número válido", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                noEsNumero = true;
            }
            return noEsNumero;
        }

        private void AnalizarPotencia(object sender, RoutedEventArgs e)
        {
            double potenciaIngresada = 0;
            try
            {
                // Parse, then write the value back in current-culture form. A failure here only
                // shows a message and leaves potenciaIngresada at 0.
                if (txtPmax.Text != string.Empty)
                {
                    potenciaIngresada = Double.Parse(txtPmax.Text.Replace(".", ","));
                    txtPmax.Text = potenciaIngresada.ToString();
                }



            }
            catch (Exception)
            {
                MessageBox.Show("Ingrese una potencia válida", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            try
            {
                if (txtPmax.Text != string.Empty)
                {
                    if (ValidarSiesNum(txtPmax.Text))
                    {
                        MessageBox.Show("Ingrese un número válido de Potencia", "Error Potencia",
                            MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        txtPmax.Text = "";
                    }


                    // The antenna and equipment checks each clear the power without returning.
                    // Both messages can appear, and later checks still run on the emptied text.
                    if (txtAntenaAsociada.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese la antena asociada");
                        txtPmax.Text = "";
                    }
                    if (txtEquipoUtilizado.Text == string.Empty)
                    {
                        MessageBox.Show("Ingrese el equipo asociado ");
                        txtPmax.Text = "";
                    }
                    if (txtAntenaAsociada.Text != string.Empty && txtEquipoUtilizado.Text != string.Empty)
                    {

                        foreach (var item3 in Persistencia.Lista4A)
                        {
                            if (txtEquipoUtilizado.Text == item3.NEquipo)
                            {
                                double pmaxEq = double.Parse(item3.Potencia.Replace(".", ","));
                                // potenciaIngresada stays 0 when the first parse failed, so an unreadable
                                // value passes the equipment-limit check here.
                                if (potenciaIngresada > pmaxEq)
                                {
                                    MessageBox.Show("Ingrese una potencia inferior a la Máxima Potencia del Equipo");
                                    txtPmax.Text = "";
                                }
                                else
                                {
                                    foreach (var item in Persistencia.Lista3A)
                                    {
                                        if (txtAntenaAsociada.Text == item.Codigo)
                                        {
                                            if (item.Ganancia != string.Empty)
                                            {
                                                decimal ganDBI = (decimal)GananciaDBI(item.Ganancia);

                                                ValidarPotencia a = new ValidarPotencia();

                                                double valor = a.Calcular(item.RangoFrecuencias, ganDBI);
                                                // Calcular's result is divided by 1000 before it is
                                                // compared with txtPmax. With a result of 2500, the
                                                // entered power must not exceed 2.5, in the same
                                                // unit the user typed.
                                                double valorEnWatts = valor / 1000;

                                                // The limit is checked against the text box again,
                                                // not against potenciaIngresada. By this point the text may
                                                // already have been cleared by the equipment-limit
                                                // or number checks above, and float.Parse on ""
                                                // throws. That exception lands in the outer catch,
                                                // which clears the box again.
                                                if (float.Parse(txtPmax.Text.Replace(".", ",")) > valorEnWatts)
                                                {
                                                    MessageBox.Show("Por favor ingrese una potencia inferior a " + valorEnWatts.ToString("#.#####") + " W");
                                                    txtPmax.Text = "";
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
            catch (Exception ex)
            {
                Console.WriteLine("Exception: {0}", ex.ToString());
                MessageBox.Show("Ingrese una potencia valida");
                txtPmax.Text = "";

            }



        }

        private void EvaluarAMIE(object sender, TextCompositionEventArgs e)
        {
            int ascii = Convert.ToInt32(Convert.ToChar(e.Text));
            switch (ascii)
            {
                case (65):
                case (69):
                case (73):
                case (77): 
                    e.Handled = false;
                    break;
                default:
                    e.Handled = true;
                    break;
            }
            txtAC.MaxLength = 1;
        }

        private void BtnCalcularClick(object sender, RoutedEventArgs e)
        {
            Calcular();
        }

        private void EvaluarDistancia(object sender, TextCompositionEventArgs e)
        {
            // Every typed character is rejected, so the distance box is filled only by code.
            e.Handled = true;
        }

        private void BlanquearPotencia(object sender, SelectionChangedEventArgs e)
        {
            txtPmax.Text = "";
        }

      
    }
}
