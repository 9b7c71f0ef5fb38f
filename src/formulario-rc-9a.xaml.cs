/*
 * Manages a window of tabbed link records: each tab holds a Formato9A form for one link with two
 * end points, filled either fresh with generated numbers or from the entries in
 * Persistencia.Lista9A. Load copies each saved entry into a separate baseline list; Comparar
 * pushes screen values into that baseline and reads each entry's HaCambiado flag to decide whether
 * anything changed. Guarda rebuilds Persistencia.Lista9A from every tab in tab order, and it runs
 * from the Save button or from the close prompt. Validation first checks the chosen antennas
 * against Persistencia.Lista3A, then checks the saved entries for empty fields, and on success
 * locks the forms until the user presses Habilitar.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CheckBox = System.Windows.Controls.CheckBox;
using Clipboard = System.Windows.Clipboard;
using Label = System.Windows.Controls.Label;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;
using TabControl = System.Windows.Controls.TabControl;
using TabItem = System.Windows.Controls.TabItem;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;
using Window = System.Windows.Window;
using App_Escritorio.Clases;
using System.Windows.Input;

namespace App_Escritorio
{
    public partial class Formulario_RC_9A : Window
    {
        /// <summary>
        /// Scratch reference to the entry most recently built in Load before it is added to the
        /// baseline list.
        /// </summary>
        private Clase_9A _objeto9A;
        /// <summary>
        /// Form placed in the tab most recently created by CrearPestaña; only that method and its
        /// caller use it.
        /// </summary>
        private Formato9A _form9A;

        /// <summary>
        /// Number of tabs as last counted by RenombrarPestañas or Guarda; CrearPestaña also adds
        /// one per new tab.
        /// </summary>
        private int _contarPestaña;
        /// <summary>
        /// Number shown in the header of the next new tab, which also becomes the link name, e.g.
        /// header 3 and "L3".
        /// </summary>
        private int _contarTabItem = 1;

        /// <summary>
        /// Baseline entries kept apart from Persistencia.Lista9A, in the same order as the tabs, so
        /// that Comparar can write screen values into them and read their change flags.
        /// </summary>
        private readonly List<Clase_9A> _auxLista9A = new List<Clase_9A>();
        /// <summary>
        /// Set to true by Comparar when a change is found; only the save paths set it back to
        /// false.
        /// </summary>
        private bool _hacambiado;

        /// <summary>
        /// Next LEQ number to hand out; it starts at 150000 and rises by one per tab.
        /// </summary>
        private int _leqNum = 150000;
        /// <summary>
        /// Next equipment id; each tab takes two consecutive values, one per end point, so it rises
        /// by two per tab.
        /// </summary>
        private int _eqpId = 250000;

        /// <summary>
        /// Next number for the end-point indicatives; each tab uses two (F1 and F2, then F3 and
        /// F4), and deleting tabs does not reset it.
        /// </summary>
        int _contarIndicativo = 1;
        public Formulario_RC_9A()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Adds a tab with a new Formato9A and assigns its generated values; for the first tab
        /// these are header 1, link "L1", LEQ 150000, equipment ids 250000 and 250001, and
        /// indicatives F1 and F2, after which the counters stand at 2, 150001, 250002 and 3.
        /// </summary>
        private void CrearPestaña()
        {
            var pestaña = new TabItem();
            pestaña.Header = _contarTabItem;

            tbCtrlForma9A.Items.Add(pestaña);
            pestaña.Focus();

            _form9A = new Formato9A();
            pestaña.Content = _form9A;

            //Asignación de codigo único LEQ
            _form9A.txtNEnlace.Text = "L" + _contarTabItem;
            // The current value is shown before any counter is advanced, so the first tab shows
            // the starting value.
            _form9A.lblLeqNum.Content = _leqNum;

            _form9A.lblEqpId.Content = _eqpId;
            // Advancing here gives the second end point the next id; the second increment below
            // moves past both ids.
            _eqpId++;
            _form9A.lblEqpId1.Content = _eqpId;

            // The counters advance only after every value for this tab has been assigned, so a
            // change in this order would shift every number by one.
            _contarPestaña += 1;
            _contarTabItem += 1;
            _leqNum += 1;
            _eqpId += 1;

            //indicativo
            _form9A.txtIndicativo1.Text = "F" + _contarIndicativo;
            // Two indicatives are used per tab, so the counter rises by two for each call.
            _contarIndicativo = _contarIndicativo + 1;

            _form9A.txtIndicativo2.Text = "F" + _contarIndicativo;
            _contarIndicativo = _contarIndicativo + 1;
   }

        private void BtnNuevaForma9AClick(object sender, RoutedEventArgs e)
        {
            CrearPestaña();
        }

        /// <summary>
        /// Asks for confirmation and removes only the selected tab; any other answer leaves the
        /// tabs unchanged.
        /// </summary>
        private void BtnEliminarForma9AClick(object sender, RoutedEventArgs e)
        {
            var resultado = MessageBox.Show("¿Desea eliminar el Formulario FO-DRE-10 actual?", "ELIMINAR FO-DRE-10",
                MessageBoxButton.OKCancel, MessageBoxImage.Question);

            //si selecciona eliminar
            switch (resultado)
            {
                case MessageBoxResult.OK:
                    {
                        // Removing a tab from the middle leaves gaps in the headers and numbers,
                        // so RenombrarPestañas renumbers the tabs that remain straight after the
                        // removal.
                        tbCtrlForma9A.Items.Remove(tbCtrlForma9A.SelectedItem);
                        RenombrarPestañas();
                        break;
                    }
            }
        }

        // metodo para renombra pestañas despues de eliminar
        private void RenombrarPestañas()
        {
            // The counters are reset from the tab count, so new tabs continue after the last tab
            // that remains, e.g. two tabs left makes the next header 3.
            _contarPestaña = tbCtrlForma9A.Items.Count;
            _contarTabItem = tbCtrlForma9A.Items.Count + 1;

            // Every number is regenerated from the starting values. With three tabs, deleting the
            // second gives headers 1 and 2, LEQ 150000 and 150001, and equipment ids 250000/250001
            // and 250002/250003.
            int countcode = 150000;
            int countcodeEqp = 250000;

            for (var i = 0; i < _contarPestaña; i++)
            {
                var li = i + 1;
                ((TabItem)tbCtrlForma9A.Items[i]).Header = li;
                // Every tab is assumed to hold a Formato9A; any other content makes this cast
                // throw.
                Formato9A form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                //crea los codigos unicos nuevos
                form.txtNEnlace.Text = ("L" + li);
                form.lblEqpId.Content = countcodeEqp;
                countcodeEqp = countcodeEqp + 1;
                form.lblEqpId1.Content = countcodeEqp;

                form.lblLeqNum.Content = countcode;

                // Refresh makes the tab control redraw the changed headers.
                tbCtrlForma9A.Items.Refresh();
                countcodeEqp = countcodeEqp + 1;
                countcode = countcode + 1;
            }

            // The counters keep the next free values, in the example above equipment id 250004 and
            // LEQ 150002, so a new tab does not reuse a number.
            _eqpId = countcodeEqp;

            _leqNum = countcode;
        }

        /// <summary>
        /// Builds one tab per saved entry and overwrites its generated values with the saved ones,
        /// then sets up the baseline list and the locked state.
        /// </summary>
        private void Load(object sender, RoutedEventArgs e)
        {

            // pp and pm are shared flags in Persistencia; the values set here are the only ones
            // shown in this window.
            Persistencia.pp = true;
            Persistencia.pm = false;  
            // The Validar button stays hidden unless at least one saved entry is loaded, because
            // it is only shown again inside the loop.
            btnValidar.Visibility = Visibility.Hidden;
     
            for (var i = 0; i < Persistencia.Lista9A.Count; i++)
            {
                var elemento = Persistencia.Lista9A[i];
                if (i >= 0) CrearPestaña();
                // The tab just created is at index i because tabs are added in the same order as
                // the entries.
                var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                form.cmbFrecuencias.Text = elemento.BandaFrecuencia;
                form.txtNEnlace.Text = elemento.NEnlace;
                form.txtDistanciaEnlace.Text = elemento.NDistanciaEnlace;
                form.cmbTipoOperacion.Text = elemento.TipoOperacion;
                // Saved LEQ and equipment ids replace the generated ones, but the counters have
                // still advanced once per tab, so new tabs get numbers that follow the tab count.
                form.lblLeqNum.Content = elemento.LeqNum;

                //cuadro 1
                form.txtIndicativo1.Text = elemento.Indicativo1;
                form.txtAC1.Text = elemento.Ac1;
                form.cmbEstructuraUtilizada.Text = elemento.EstructuraAsociada1;
                form.lblAdId.Content = elemento.Ad_Id1;
                form.lblSidId.Content = elemento.Sid_Id1;
                form.lblTcsId.Content = elemento.Tcs_Id1;
                form.cmbAntenaUtilizada.Text = elemento.AntenaAsociada1;
                form.lblEanId.Content = elemento.Ean_Id1;
                form.txtPmaxima1.Text = elemento.MaxPotenciaSalida1;
                form.cmbEquipoUtilizado.Text = elemento.EquipoUtilizado1;
                form.lblEqpId.Content = elemento.Eqp_Id1;

                //cuadro 2
                form.txtIndicativo2.Text = elemento.Indicativo2;
                form.txtAC2.Text = elemento.Ac2;
                form.cmbEstructuraUtilizada1.Text = elemento.EstructuraAsociada2;
                form.lblAdId1.Content = elemento.Ad_Id2;
                form.lblSidId1.Content = elemento.Sid_Id2;
                form.lblTcsId1.Content = elemento.Tcs_Id2;
                form.cmbAntenaUtilizada1.Text = elemento.AntenaAsociada2;
                form.lblEanId1.Content = elemento.Ean_Id2;
                form.txtPmaxima2.Text = elemento.MaxPotenciaSalida2;
                form.cmbEquipoUtilizado1.Text = elemento.EquipoUtilizado2;
                form.lblEqpId1.Content = elemento.Eqp_Id2;

                // A new Clase_9A is built from the saved values so that the baseline entry is a
                // separate object; Comparar can then write into it without changing
                // Persistencia.Lista9A.
                _objeto9A = new Clase_9A(
                    Persistencia.Lista9A[i].NEnlace,
                    Persistencia.Lista9A[i].NDistanciaEnlace,
                    Persistencia.Lista9A[i].BandaFrecuencia,
                    Persistencia.Lista9A[i].TipoOperacion,
                    Persistencia.Lista9A[i].LeqNum,
                    Persistencia.Lista9A[i].Indicativo1,
                    Persistencia.Lista9A[i].Ac1,
                    Persistencia.Lista9A[i].EstructuraAsociada1,
                    Persistencia.Lista9A[i].Ad_Id1,
                    Persistencia.Lista9A[i].Sid_Id1,
                    Persistencia.Lista9A[i].Tcs_Id1,
                    Persistencia.Lista9A[i].AntenaAsociada1,
                    Persistencia.Lista9A[i].Ean_Id1,
                    Persistencia.Lista9A[i].MaxPotenciaSalida1,
                    Persistencia.Lista9A[i].EquipoUtilizado1,
                    Persistencia.Lista9A[i].Eqp_Id1,
                    Persistencia.Lista9A[i].Indicativo2,
                    Persistencia.Lista9A[i].Ac2,
                    Persistencia.Lista9A[i].EstructuraAsociada2,
                    Persistencia.Lista9A[i].Ad_Id2,
                    Persistencia.Lista9A[i].Sid_Id2,
                    Persistencia.Lista9A[i].Tcs_Id2,
                    Persistencia.Lista9A[i].AntenaAsociada2,
                    Persistencia.Lista9A[i].Ean_Id2,
                    Persistencia.Lista9A[i].MaxPotenciaSalida2,
                    Persistencia.Lista9A[i].EquipoUtilizado2,
                    Persistencia.Lista9A[i].Eqp_Id2
                    );

                // Baseline entries are added in tab order, which Comparar relies on when it pairs
                // them with tabs by index.
                _auxLista9A.Add(_objeto9A);
                _auxLista9A[i].HaCambiado = false;
                _objeto9A.HaCambiado = false;
                // A saved entry that was validated disables its own tab and locks the Save, New
                // and Delete buttons for the whole window.
                if (elemento.Validar)
                {
                    form.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuadar.IsEnabled = false;
                    btnNuevoForm9A.IsEnabled = false;
                    btnEliminarForm9A.IsEnabled = false;
                }
                else
                {
                    elemento.Validar = false;
                }
                // Shown once at least one entry has been loaded.
                btnValidar.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs when the window is closing; it can keep the window open by cancelling the close
        /// event.
        /// </summary>
        private void Cerrar(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Comparar();

            // With no change found, or with the Validar button disabled, the window closes without
            // asking.
            if (!_hacambiado || !btnValidar.IsEnabled) return;

            const string msg = "El Formulario FO-DRE-10 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.";
            const string titulo = "Formulario FO-DRE-10";
            const MessageBoxButton botones = MessageBoxButton.YesNoCancel;
            const MessageBoxImage logo = MessageBoxImage.Warning;

            // Yes saves to Persistencia.Lista9A and closes, No closes and drops the changes, and
            // Cancel keeps the window open.
            switch (MessageBox.Show(msg, titulo, botones, logo))
            {
                case MessageBoxResult.Yes:
                    {
                        Guarda();
                        _hacambiado = false;
                    }
                    break;
                case MessageBoxResult.No:
                    {
                    }
                    break;
                case MessageBoxResult.Cancel:
                    {
                        // Cancelling the close event keeps the window open with the changes
                        // unsaved.
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the saved list with one new entry per tab, in tab order, reading the text
        /// boxes, combo boxes and label contents of each form.
        /// </summary>
        private void Guarda()
        {
            // The list is cleared first, so deleted tabs leave no entries behind and the saved
            // list always matches the tabs.
            Persistencia.Lista9A.Clear();
            _contarPestaña = tbCtrlForma9A.Items.Count;
            for (var i = 0; i < _contarPestaña; i++)
            {
                Clase_9A nuevo;
                var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                nuevo = new Clase_9A(
                    form.txtNEnlace.Text,   //<-datos Eb
                    form.txtDistanciaEnlace.Text,
                    form.cmbFrecuencias.Text,
                    form.cmbTipoOperacion.Text,
                    form.lblLeqNum.Content.ToString(),   //<-datos interface Radio tabla LEQ
                    form.txtIndicativo1.Text,
                    form.txtAC1.Text,
                    form.cmbEstructuraUtilizada.Text,
                    form.lblAdId.Content.ToString(),
                    form.lblSidId.Content.ToString(),
                    form.lblTcsId.Content.ToString(),
                    form.cmbAntenaUtilizada.Text,
                    form.lblEanId.Content.ToString(),
                    form.txtPmaxima1.Text,
                    form.cmbEquipoUtilizado.Text,
                    form.lblEqpId.Content.ToString(),
                    form.txtIndicativo2.Text,
                    form.txtAC2.Text,
                    form.cmbEstructuraUtilizada1.Text,
                    form.lblAdId1.Content.ToString(),
                    form.lblSidId1.Content.ToString(),
                    form.lblTcsId1.Content.ToString(),
                    form.cmbAntenaUtilizada1.Text,
                    form.lblEanId1.Content.ToString(),
                    form.txtPmaxima2.Text,
                    form.cmbEquipoUtilizado1.Text,
                    form.lblEqpId1.Content.ToString());

                Persistencia.Lista9A.Add(nuevo);
            }
        }

        /// <summary>
        /// Finds out whether the screen differs from the baseline. It copies the screen values into
        /// each baseline entry and sets _hacambiado when any entry reports HaCambiado; it only ever
        /// sets the flag to true.
        /// </summary>
        private void Comparar()
        {
            var i = 0;
            // When the tab count differs from the baseline count, because a tab was added or
            // deleted, the form counts as changed without comparing any fields.
            if (tbCtrlForma9A.Items.Count == _auxLista9A.Count)
            {
                foreach (var p9A in _auxLista9A)
                {
                    var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                    p9A.TipoOperacion = form.cmbTipoOperacion.Text;
                    p9A.BandaFrecuencia = form.cmbFrecuencias.Text;

                    p9A.NEnlace = form.txtNEnlace.Text;
                    p9A.NDistanciaEnlace = form.txtDistanciaEnlace.Text;
                    p9A.LeqNum = form.lblLeqNum.Content.ToString();

                    p9A.Indicativo1 = form.txtIndicativo1.Text;
                    p9A.EstructuraAsociada1 = form.cmbEstructuraUtilizada.Text;
                    p9A.Ac1 = form.txtAC1.Text;
                    p9A.AntenaAsociada1 = form.cmbAntenaUtilizada.Text;
                    p9A.EquipoUtilizado1 = form.cmbEquipoUtilizado.Text;
                    p9A.MaxPotenciaSalida1 = form.txtPmaxima1.Text;

                    p9A.Indicativo2 = form.txtIndicativo2.Text;
                    p9A.EstructuraAsociada2 = form.cmbEstructuraUtilizada1.Text;
                    p9A.Ac2 = form.txtAC2.Text;
                    p9A.AntenaAsociada2 = form.cmbAntenaUtilizada1.Text;
                    p9A.EquipoUtilizado2 = form.cmbEquipoUtilizado1.Text;
                    p9A.MaxPotenciaSalida2 = form.txtPmaxima2.Text;

                    i++;
                    // The baseline entry has just taken the screen values, so its HaCambiado flag
                    // is what tells whether they differ.
                    if (p9A.HaCambiado) _hacambiado = true;
                }
            }
            else _hacambiado = true;
        }

        /// <summary>
        /// Saves only when Comparar finds a change, then resets the baseline; in every case it
        /// disables Save and shows the Validar button.
        /// </summary>
        private void BtnGuadarEquipoClick(object sender, RoutedEventArgs e)
        {
            Comparar();
            if (_hacambiado)
            {
                Guarda();
                _hacambiado = false;
                // After saving, the baseline holds copies of Persistencia.Lista9A, so Comparar
                // never writes screen values into the saved entries.
                _auxLista9A.Clear();
                // One copy per saved entry, so the baseline again matches the tab count and order.
                for (var i = 0; i < Persistencia.Lista9A.Count; i++)
                {
                    _auxLista9A.Add(Persistencia.Lista9A[i].Copia<Clase_9A>());
                    _auxLista9A[i].HaCambiado = false;
                    _hacambiado = false;
                }

                MessageBox.Show("Formulario FO-DRE-10 guardado", "Formulario FO-DRE-10", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            // The Save button stays disabled until ActivarGuardar finds a new change.
            btnGuadar.IsEnabled = false;
            btnValidar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns true when the two antennas have different polarizations, which means an error.
        /// It looks up both codes in Persistencia.Lista3A and keeps the last match; a code with no
        /// match counts as "", so two unknown antennas compare equal and return false.
        /// </summary>
        public bool ValidarPolarizacion(string antena1, string antena2)
        {
            string polarizacion1 = "";
            string polarizacion2 = "";

            bool aux = false;
            // Both codes are looked up in a single pass over the list.
            foreach (Clase_3A elemento in Persistencia.Lista3A)
            {
                if (antena1 == elemento.Codigo)
                {
                    polarizacion1 = elemento.Polarizacion;
                }

                if (antena2 == elemento.Codigo)
                {
                    polarizacion2 = elemento.Polarizacion;
                }
            }

            if (polarizacion1 != polarizacion2) aux = true;
            return aux;
        }

        /// <summary>
        /// Returns the frequency range of the last entry in Persistencia.Lista3A whose code matches
        /// the antenna, or "" when none matches; callers compare it as plain text with the band
        /// chosen in the form.
        /// </summary>
        public string Validarfreq(string antena)
        {
            string rango = "";
            foreach (Clase_3A elemento in Persistencia.Lista3A)
            {
                if (antena == elemento.Codigo)
                {
                    rango = elemento.RangoFrecuencias;
                }

            }
            return rango;
        }

        /// <summary>
        /// In Habilitar mode it unlocks every form and clears the Validar flags. Otherwise it runs
        /// two passes: first the antennas on screen are checked against Persistencia.Lista3A, then
        /// the saved entries are checked for empty fields, and success locks every form and sets
        /// each entry's Validar flag.
        /// </summary>
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            // Set to false by any polarization or frequency mismatch in the first pass, which then
            // skips the field checks.
            bool antenasValidas = true;
            // False after unlocking, so that one click does not also validate.
            bool validando = true;
            try //Habilitar: btn
            {
                // The button caption doubles as the mode. "Habilitar" unlocks the form and skips
                // every check below by clearing validando.
                if (btnValidar.Content.ToString() == "Habilitar")
                {
                    // Every entry's Validar flag is cleared, in the loop below from the first on.
                    Persistencia.Lista9A[0].Validar = false;
                    validando = false;
                    btnValidar.Content = "Validar";
                    btnValidar.Visibility = Visibility.Hidden;
                    btnGuadar.IsEnabled = true;
                    btnNuevoForm9A.IsEnabled = true;
                    btnEliminarForm9A.IsEnabled = true;

                    for (var i = 0; i < Persistencia.Lista9A.Count; i++)
                    {
                        Persistencia.Lista9A[i].Validar = false;
                        var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                        form.IsEnabled = true;
                        form.cmbAntenaUtilizada.IsEnabled = true;
                        form.cmbAntenaUtilizada1.IsEnabled = true;
                    }
                }
                // Tabs are indexed with the entry index, which assumes that the saved list matches
                // the tabs, as it does after Guarda.
                if (validando) //si esta deshabilitado el boton
                {
                    if (Persistencia.Lista9A.Count != 0) //para cada registro 9A 
                    {
                        for (var i = 0; i < Persistencia.Lista9A.Count; i++)
                        {
                            Clase_9A enlace9A = Persistencia.Lista9A[i];

                            var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;

                            // A polarization mismatch clears the second antenna so that the user
                            // must pick it again.
                            if (ValidarPolarizacion(form.cmbAntenaUtilizada.Text, form.cmbAntenaUtilizada1.Text))
                            {
                                MessageBox.Show("Asegúrese de ingresar las polarizaciones de las Antenas, y que estás sean las mismas para las antenas escogidas en el Circuito" + (i + 1), "ERROR POLARIZACIÓN", MessageBoxButton.OK, MessageBoxImage.Error);
                                // Clearing a combo box here changes the screen, which Comparar
                                // will then see as a change.
                                form.cmbAntenaUtilizada1.Text = "";
                                antenasValidas = false;
                            }
                            // Each end point's antenna must have exactly the range text selected
                            // in cmbFrecuencias, e.g. an antenna with no match in Lista3A gives ""
                            // and fails unless the band is also empty.
                            if (form.cmbFrecuencias.Text != Validarfreq(form.cmbAntenaUtilizada.Text))
                            {
                                MessageBox.Show("Asegúrese que el rango de frecuencias de la antena (FO-DRE-02) seleccionada coincida con el rango del sistema (FO-DRE-10) en el Circuito" + (i + 1), "ERROR FRECUENCIAS", MessageBoxButton.OK, MessageBoxImage.Error);
                                form.cmbAntenaUtilizada.Text = "";
                                antenasValidas = false;
                            }

                            if (form.cmbFrecuencias.Text != Validarfreq(form.cmbAntenaUtilizada1.Text))
                            {
                                MessageBox.Show("Asegúrese que el rango de frecuencias de la antena (FO-DRE-02) seleccionada coincida con el rango del sistema (FO-DRE-10) en el Circuito" + (i + 1), "ERROR FRECUENCIAS", MessageBoxButton.OK, MessageBoxImage.Error);
                                form.cmbAntenaUtilizada1.Text = "";
                                antenasValidas = false;
                            } 
                        }
                    }
                }
                // The field checks run only when every antenna passed and the click was not an
                // unlock.
                if ((antenasValidas) && (validando))//SI PASO LA PRIMERA VALIDACÓN
                {
                    #region
                    //si NO cumple alguna de las propiedades demuestra error y sale
                    if (Persistencia.Lista9A.Count != 0)
                    {
                        // All missing fields from every entry are collected and shown in one
                        // message, one per line.
                        var errorvalidar = new List<string>();
                        for (var i = 0; i < Persistencia.Lista9A.Count; i++)
                        {
                            Clase_9A enlace9A = Persistencia.Lista9A[i];

                            var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;

                            #region
                            // formulario 9A
                            if (enlace9A.BandaFrecuencia == string.Empty)
                            {
                                // The checks read the saved entries rather than the screen, so
                                // values typed in but not saved are still reported as missing.
                                string msg = "El rango de frecuencias del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.TipoOperacion == string.Empty)
                            {
                                string msg = "El tipo de operación del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.NDistanciaEnlace == string.Empty)
                            {
                                string msg = "La distancia del enlace del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                                form.txtDistanciaEnlace.Background = Brushes.LightGoldenrodYellow;
                            }

                            if (enlace9A.MaxPotenciaSalida1 == string.Empty)
                            {
                                string msg = "La potencia F1 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                                form.txtPmaxima1.Background = Brushes.LightGoldenrodYellow;
                            }
                            if (enlace9A.EstructuraAsociada1 == string.Empty)
                            {
                                string msg = "La estructura asociada F1 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.AntenaAsociada1 == string.Empty)
                            {
                                string msg = "La antena asociada F1 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.EquipoUtilizado1 == string.Empty)
                            {
                                string msg = "El equipo asociado F1 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.MaxPotenciaSalida2 == string.Empty)
                            {
                                string msg = "La potencia F2 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                                form.txtPmaxima2.Background = Brushes.LightGoldenrodYellow;
                            }
                            if (enlace9A.EstructuraAsociada2 == string.Empty)
                            {
                                string msg = "La estructura asociada F2 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.AntenaAsociada2 == string.Empty)
                            {
                                string msg = "La antena asociada F2 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }
                            if (enlace9A.EquipoUtilizado2 == string.Empty)
                            {
                                string msg = "El equipo asociado F2 del Sistema " + (i + 1);
                                errorvalidar.Add(msg);
                            }

                            #endregion
                        }
                        // Locks every form only when no entry has a missing field; otherwise
                        // nothing is locked.
                        if (errorvalidar.Count == 0)//si no hay errrores
                        {
                            // Validar is set on each entry, and Load relies on it to lock the tabs
                            // again next time the window opens.
                            for (var i = 0; i < Persistencia.Lista9A.Count; i++)
                            {
                                var form = (Formato9A)((TabItem)tbCtrlForma9A.Items[i]).Content;
                                form.IsEnabled = false;
                                Persistencia.Lista9A[i].Validar = true;
                            }
                            btnValidar.Content = "Habilitar";
                            btnGuadar.IsEnabled = false;
                            btnNuevoForm9A.IsEnabled = false;
                            btnEliminarForm9A.IsEnabled = false;
                            MessageBox.Show("Formulario FO-DRE-10 validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el ícono de cerrar.", "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else//si hay errores
                        {
                            // On an empty saved list these index accesses throw, and the catch
                            // below shows its general message.
                            Persistencia.Lista9A[0].Validar = false;

                            // With two missing fields the message shows "Por favor ingrese:", then
                            // one line for each field.
                            string mensajeFinal = string.Join(Environment.NewLine, errorvalidar.ToArray());

                            MessageBox.Show("Por favor ingrese:" + Environment.NewLine + mensajeFinal + Environment.NewLine + "Si ya lo hizo asegúrese de haber guardado el Formulario", "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                    }
                    #endregion
                }
                else if (validando) //si no paso la primera validación
                {
                    // The first pass already showed its own messages; this one only asks the user
                    // to fill in and save the form.
                    Persistencia.Lista9A[0].Validar = false;
                    MessageBox.Show("Por favor llene el Formulario 9A; si ya lo hizó, asegúrese de guardarlo", "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception)
            {
                // Any exception in the handler, including indexing past the end of the saved list
                // or the tabs, ends here with one general message and no further change.
                MessageBox.Show("Por favor llene el Formulario 9A; si ya lo hizó, asegúrese de guardarlo");
            }
        }

        /// <summary>
        /// Runs on a mouse event; it enables Save when Comparar finds a change, and never disables
        /// it, so the button stays on until the next save.
        /// </summary>
        private void ActivarGuardar(object sender, MouseEventArgs e)
        {
            Comparar();
            if (_hacambiado)
            {
                btnGuadar.IsEnabled = true;
            }
        }
    }
}
