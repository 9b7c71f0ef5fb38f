/*
 * Edits a set of 9B systems, one per tab, each made of a central-station form and a stack of
 * fixed-station controls, and stores them in the shared Persistencia.Circuito9B list. Main
 * rebuilds the tabs from that list and, alongside them, fills _auxCircuito9B with separate objects
 * built from the same values. Comparar later writes the current control values into those objects
 * and reads their HaCambiado flags to set _hacambiado. Guarda goes the other way: it rebuilds the
 * whole saved list from the tabs and fills empty structure and antenna ids from
 * Persistencia.Lista2A and Lista3A. Tabs, saved entries and snapshot entries are paired purely by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App_Escritorio.Clases;
using App_Escritorio.Controles_Personalizados;

namespace App_Escritorio
{
    public partial class FormularioRc9B
    {
        private readonly Funciones ayuda = new Funciones();

        /// <summary>
        /// Main overwrites these on every loaded system and every loaded fixed station, just before
        /// adding them to the snapshot entry.
        /// </summary>
        private Clase_9B _objeto9B;
        private ClaseEstacionesFijas_9B _estacionesFijas9B;

        /// <summary>
        /// _contarPestaña is the tab count, which RenombrarPestañas and Guarda resync from the
        /// TabControl. _contarTabItem is the header number the next new tab gets, so after
        /// renumbering it is one past the count.
        /// </summary>
        private int _contarPestaña;
        private int _contarTabItem = 1;
        /// <summary>
        /// This is the id shown on the next new tab's central equipment label. CrearPestaña
        /// advances it by one per tab, and RenombrarPestañas restarts the sequence from this same
        /// starting value.
        /// </summary>
        int eqp_id = 1022431;

        /// <summary>
        /// This is the dirty flag. Comparar only ever sets it to true. It is cleared while Main
        /// loads and after a save, in BtnGuadarClick and in the Yes branch of Cerrar.
        /// </summary>
        private bool _hacambiado;
        /// <summary>
        /// This holds the form of the most recently created tab; each CrearPestaña call replaces
        /// it.
        /// </summary>
        private Formato9B _form9B;

        //Auxiliar para guardar en la lista
        private readonly List<Circuito9B> _auxCircuito9B = new List<Circuito9B>();

        /// <summary>
        /// These are the next LeqNum and Eqp_Id values Guarda gives a fixed station. They advance
        /// once per station and run on across all systems within one save.
        /// </summary>
        int eqp_id_aux = 1022631;
        int leqNum_aux = 2768860;

        public FormularioRc9B()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends a tab whose header is _contarTabItem and whose content is a fresh Formato9B
        /// named SM plus that number, then advances the header, the count and the equipment id
        /// together. For example, the first two calls on an empty control give headers 1 and 2,
        /// names SM1 and SM2, and ids 1022431 and 1022432.
        /// </summary>
        public void CrearPestaña()
        {
            var tabCrear = new TabItem();
            tabCrear.Header = _contarTabItem;

            tbCtrlForma9B.Items.Add(tabCrear);
            tabCrear.Focus();

            //Crear interfaz forma 9B
            _form9B = new Formato9B();
            // New tabs hide this check box; Main makes it visible again for systems loaded from
            // the saved list.
            _form9B.cbxHabilitarFC.Visibility = Visibility.Hidden;
            _form9B.lblEqpId1.Content = eqp_id;

            //Obtener formato y mandarlo a la pestaña
            tabCrear.Content = _form9B;

            //Renombrar pestaña interfaz 9B
            _form9B.txtnSistema.Text = ("SM" + _contarTabItem);

            // RenombrarPestañas later recomputes all three of these from the tab count. They stay
            // consecutive only because each new tab advances each of them exactly once, as here.
            _contarPestaña++;
            _contarTabItem++;
            eqp_id++;
        }

        /// <summary>
        /// Adds an empty system tab. Nothing is added to the saved list or the snapshot until a
        /// save, so Comparar then sees a tab count that differs from the snapshot count.
        /// </summary>
        private void BtnNuevaForma5AClick(object sender, RoutedEventArgs e)
        {
            CrearPestaña();
        }

        /// <summary>
        /// Removes the selected tab only after an OK answer and then renumbers the remaining tabs;
        /// Cancel leaves everything unchanged. The saved list and the snapshot keep their entries
        /// until the next save.
        /// </summary>
        private void BtnEliminarForma9BClick(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("¿Desea eliminar el Formulario FO-DRE-11 actual?",
                "ELIMINAR FO-DRE-11", MessageBoxButton.OKCancel, MessageBoxImage.Question);
            switch (result)
            {
                case MessageBoxResult.OK:
                {
                    tbCtrlForma9B.Items.Remove(tbCtrlForma9B.SelectedItem);
                    RenombrarPestañas();
                    break;
                }
            }
        }

        /// <summary>
        /// Renumbers every remaining tab from scratch: headers 1..n, names SM1..SMn, and central
        /// equipment ids counting up from 1022431. It then leaves the counters ready for the next
        /// new tab. For example, deleting the middle one of three tabs leaves headers 1 and 2, ids
        /// 1022431 and 1022432, eqp_id 1022433 and _contarTabItem 3. Any names or ids typed or
        /// loaded earlier are overwritten.
        /// </summary>
        private void RenombrarPestañas()
        {
            _contarPestaña = tbCtrlForma9B.Items.Count;
            _contarTabItem = tbCtrlForma9B.Items.Count + 1;

            //Variable para la id del primer sistema 9B
            var contador = 1022431;

            for (var i = 0; i < _contarPestaña; i++)
            {
                var numero = i + 1;
                ((TabItem)tbCtrlForma9B.Items[i]).Header = numero;

                //Obtener el formulario de cada pestaña
                var pestañas = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                //Cambiar renombre a la predeterminada SM de la forma rc 9B
                pestañas.txtnSistema.Text = ("SM" + numero);

                //Cambiar el ID
                pestañas.lblEqpId1.Content = contador;

                contador++;

                tbCtrlForma9B.Items.Refresh();
            }
            // contador is now one past the last id handed out, which is the value the next
            // CrearPestaña call puts on its label.
            eqp_id = contador;
        }

        /// <summary>
        /// Rebuilds one tab per saved system and, in parallel, one snapshot entry in _auxCircuito9B
        /// for Comparar to check against later. Each tab starts from CrearPestaña. Every control is
        /// then overwritten with the saved values of the system's first central record, followed by
        /// one control per saved fixed station.
        /// </summary>
        private void Main(object sender, RoutedEventArgs e)
        {
            Persistencia.pm = true;
            Persistencia.pp = false;

            // The validate button stays hidden until a saved system has loaded. With an empty
            // saved list it stays hidden until the first click on the save button.
            btnValidar.Visibility = Visibility.Hidden;

            for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
            {
                // The condition holds for every index. Tab i is read back by index just below,
                // which relies on each iteration adding exactly one tab at the end.
                if (i >= 0) CrearPestaña();

                // The snapshot entry gets lists of its own, separate from the saved entry's lists.
                var circuito9B = new Circuito9B();

                var lista9B = new List<Clase_9B>();
                circuito9B.Lista9B = lista9B;

                var listaEstacionesFijas9B = new List<ClaseEstacionesFijas_9B>();
                circuito9B.ListaEstacionesFijas9B = listaEstacionesFijas9B;

                // Only the first central record of each saved system is read.
                var clase9B = Persistencia.Circuito9B[i].Lista9B[0];

                var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                form9B.cmbTipoOperacion.Text = clase9B.TipoOperacion;
                form9B.cmbFrecuencias.Text = clase9B.BandaFrecuencia;
                form9B.txtnSistema.Text = clase9B.NSistema;
                form9B.lblFijas.Content = clase9B.NEstacionesPorSistema;
                form9B.txtIndicativo1.Text = clase9B.Indicativo1;
                form9B.txtac1.Text = clase9B.Ac1;

                // Each combo is made editable before its Text is set. Afterwards the structure and
                // antenna combos are disabled while the equipment combo stays enabled; Guarda
                // still reads the Text of all three.
                form9B.cmbEstructuraUtilizada.IsEditable = true;
                form9B.cmbEstructuraUtilizada.Text = clase9B.EstructuraAsociada1;
                form9B.cmbEstructuraUtilizada.IsEnabled = false;
                form9B.lblAdId1.Content = clase9B.Ad_Id_1;
                form9B.lblSidId1.Content = clase9B.Sid_Id_1;
                form9B.lblTcsId1.Content = clase9B.Tcs_Id_1;

                form9B.cmbAntenaUtilizada.IsEditable = true;
                form9B.cmbAntenaUtilizada.Text = clase9B.AntenaAsociada1;
                form9B.lblEanId1.Content = clase9B.Ean_Id_1;
                form9B.txtPotenciaMaxSalida.Text = clase9B.MaxPotenciaSalida1;
                form9B.cmbAntenaUtilizada.IsEnabled = false;

                form9B.cmbEquipoUtilizado.IsEditable = true;
                form9B.cmbEquipoUtilizado.Text = clase9B.EquipoUtilizado1;
                // This replaces the id that CrearPestaña put on the label with the saved one.
                form9B.lblEqpId1.Content = clase9B.Eqp_Id_1;
                form9B.cmbEquipoUtilizado.IsEnabled = true;

                form9B.lblEstporSistema.Content = "Existen " + clase9B.NEstacionesPorSistema + " estaciones en el Sistema";
                form9B.cbxHabilitarFC.Visibility = Visibility.Visible;

                // A separate object built from the same saved values goes into the snapshot, so
                // Comparar writes into it and not into the saved record.
                _objeto9B = new Clase_9B(Persistencia.Circuito9B[i].Lista9B[0].NSistema,
                    Persistencia.Circuito9B[i].Lista9B[0].NEstacionesPorSistema,
                    Persistencia.Circuito9B[i].Lista9B[0].BandaFrecuencia,
                    Persistencia.Circuito9B[i].Lista9B[0].TipoOperacion,
                    Persistencia.Circuito9B[i].Lista9B[0].Indicativo1,
                    Persistencia.Circuito9B[i].Lista9B[0].Ac1,
                    Persistencia.Circuito9B[i].Lista9B[0].EstructuraAsociada1,
                    Persistencia.Circuito9B[i].Lista9B[0].Ad_Id_1,
                    Persistencia.Circuito9B[i].Lista9B[0].Sid_Id_1,
                    Persistencia.Circuito9B[i].Lista9B[0].Tcs_Id_1,
                    Persistencia.Circuito9B[i].Lista9B[0].AntenaAsociada1,
                    Persistencia.Circuito9B[i].Lista9B[0].Ean_Id_1,
                    Persistencia.Circuito9B[i].Lista9B[0].MaxPotenciaSalida1,
                    Persistencia.Circuito9B[i].Lista9B[0].EquipoUtilizado1,
                    Persistencia.Circuito9B[i].Lista9B[0].Eqp_Id_1);

                circuito9B.Lista9B.Add(_objeto9B);
                // lista9B is the same list as circuito9B.Lista9B, so these two lines clear the
                // same flag. The flag is cleared after construction so that a freshly loaded
                // system starts out unchanged.
                circuito9B.Lista9B[0].HaCambiado = false;
                lista9B[0].HaCambiado = false;
                _hacambiado = false;

                // lblFijas now holds the saved station count as text and is parsed again on every
                // loop test. The saved system needs at least that many fixed stations, or the
                // index below throws.
                if (form9B.lblFijas.Content.ToString() != string.Empty)
                {
                    for (var ctrl = 0; ctrl < int.Parse(form9B.lblFijas.Content.ToString()); ctrl++)
                    {
                        // Each saved fixed station becomes both a control in the tab's stack panel
                        // and a separate snapshot object, at the same index in each.
                        var estacionFija = new EstacionesFijas9B();

                        var fija9B = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl];

                        estacionFija.EFC = fija9B.EstructuraFc;
                        estacionFija.AFC = fija9B.AntenaFc;

                        estacionFija.lblLeqNum.Content = fija9B.LeqNum;
                        estacionFija.txtIndicativo.Text = fija9B.Indicativo2;
                        estacionFija.txtAC.Text = fija9B.Ac2;
                        estacionFija.txtEstrucAsociada.Text = fija9B.EstructuraAsociada2;
                        estacionFija.lblAdAdIdSi.Content = fija9B.Ad_Id2;
                        estacionFija.lblSidSidId.Content = fija9B.Sid_Id2;
                        estacionFija.lblTcsId.Content = fija9B.Tcs_Id2;
                        estacionFija.txtAntenaAsociada.Text = fija9B.AntenaAsociada2;
                        estacionFija.lblEanId.Content = fija9B.Ean_Id2;
                        estacionFija.txtPmax.Text = fija9B.MaxPotenciaSalida2;
                        estacionFija.txtEquipoUtilizado.Text = fija9B.EquipoUtilizado2;
                        estacionFija.lblEqpId.Content = fija9B.Eqp_Id2;
                        estacionFija.txtDistCentralFija.Text = fija9B.DistanciaCentralFija;

                        form9B.stakPanelEstaFijas.Children.Add(estacionFija);

                        _estacionesFijas9B = new ClaseEstacionesFijas_9B(
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].LeqNum,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Indicativo2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Ac2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].EstructuraAsociada2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Ad_Id2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Sid_Id2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Tcs_Id2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].AntenaAsociada2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Ean_Id2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].MaxPotenciaSalida2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].EquipoUtilizado2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].Eqp_Id2,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].DistanciaCentralFija,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].EstructuraFc,
                            Persistencia.Circuito9B[i].ListaEstacionesFijas9B[ctrl].AntenaFc);

                        circuito9B.ListaEstacionesFijas9B.Add(_estacionesFijas9B);
                        // ctrl equals the index of the object just added, because the list started
                        // empty. As above, both lines clear the same object's flag.
                        circuito9B.ListaEstacionesFijas9B[ctrl].HaCambiado = false;
                        listaEstacionesFijas9B[ctrl].HaCambiado = false;
                        _hacambiado = false;
                    }
                }
                // The snapshot entry is added in tab order, and Comparar depends on that order.
                _auxCircuito9B.Add(circuito9B);

                // A saved Validar flag disables this system's form and locks the window-wide
                // buttons. One validated system is therefore enough to lock the buttons, while
                // only that system's own form is disabled.
                if (clase9B.Validar)
                {
                    form9B.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnNuevoForm9B.IsEnabled = false;
                    btnEliminarForm9B.IsEnabled = false;
                    btnGuardar.IsEnabled = false;
                }
                else
                {
                    clase9B.Validar = false;
                }
                btnValidar.Visibility = Visibility.Visible;
                form9B.lblFijas.Visibility = Visibility.Visible;
                form9B.lblEstporSistema.Visibility = Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Replaces the whole saved list with one entry per tab, read from the controls in tab
        /// order; the snapshot is not touched here. Empty ids are first filled by looking up the
        /// chosen structure in Persistencia.Lista2A and the chosen antenna in Persistencia.Lista3A.
        /// These lookups write into the labels, so the form shows the filled ids afterwards.
        /// </summary>
        void Guarda()
        {
            _contarPestaña = tbCtrlForma9B.Items.Count;
            // Every save numbers the fixed stations from the start, as CrearEstructuraVacia does.
            eqp_id_aux = 1022631;
            leqNum_aux = 2768860;

            // Clearing first makes the saved list mirror the current tabs exactly, so tabs deleted
            // since the last save drop out.
            Persistencia.Circuito9B?.Clear();

            for (var i = 0; i < _contarPestaña; i++)
            {
                var circuito9B = new Circuito9B();

                var lista9B = new List<Clase_9B>();
                circuito9B.Lista9B = lista9B;
                //=======Estaciones Centrales==========
                var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                //Valida que se deje singuiendo ruta
                if (form9B.lblTcsId1.Content.ToString() == string.Empty)
                {
                    // This runs only when lblTcsId1 is empty. Every matching entry is applied in
                    // turn, so when several entries share the same RegistroEstructura, the last
                    // one wins.
                    foreach (var obj2A in Persistencia.Lista2A)
                    {
                        if (obj2A.RegistroEstructura == form9B.cmbEstructuraUtilizada.Text)
                        {
                            form9B.lblAdId1.Content = obj2A.IdEstructura;
                            form9B.lblSidId1.Content = obj2A.SidId;
                            form9B.lblTcsId1.Content = obj2A.TcsId;
                        }
                    }
                }

                if (form9B.lblEanId1.Content.ToString() == string.Empty)
                {
                    // The same rule applies to the antenna id. It runs only when lblEanId1 is
                    // empty, and the last entry with a matching Codigo wins. If nothing matches,
                    // the label stays empty.
                    foreach (var obj3A in Persistencia.Lista3A)
                    {
                        if (form9B.cmbAntenaUtilizada.Text == obj3A.Codigo)
                        {
                            form9B.lblEanId1.Content = obj3A.IdMarca;
                        }
                    }
                }

                //Se guardaran en el orden de la clase    NSistema ->  Eqp_Id_1
                var objeto9B = new Clase_9B(
                    form9B.txtnSistema.Text, 
                    form9B.lblFijas.Content.ToString(), 
                    form9B.cmbFrecuencias.Text, 
                    form9B.cmbTipoOperacion.Text,
                    form9B.txtIndicativo1.Text,
                    form9B.txtac1.Text, 
                    form9B.cmbEstructuraUtilizada.Text, 
                    form9B.lblAdId1.Content.ToString(),
                    form9B.lblSidId1.Content.ToString(),
                    form9B.lblTcsId1.Content.ToString(),
                    form9B.cmbAntenaUtilizada.Text, 
                    form9B.lblEanId1.Content.ToString(),
                    form9B.txtPotenciaMaxSalida.Text,
                    form9B.cmbEquipoUtilizado.Text, 
                    form9B.lblEqpId1.Content.ToString());

                circuito9B.Lista9B.Add(objeto9B);

                //=======Estaciones Fijas==============
                var listaEstacionesFijas9B = new List<ClaseEstacionesFijas_9B>();
                // The fixed-station list is always set, even when lblFijas is empty and no station
                // is read, so later code can take its Count.
                circuito9B.ListaEstacionesFijas9B = listaEstacionesFijas9B;
                if (form9B.lblFijas.Content.ToString() != string.Empty)
                {
                    // The count comes from lblFijas, and station ctrl is read from the stack-panel
                    // child at the same index. The panel must therefore hold at least that many
                    // EstacionesFijas9B controls, in order.
                    for (var ctrl = 0; ctrl < int.Parse(form9B.lblFijas.Content.ToString()); ctrl++)
                    {
                        var estacionFija = new EstacionesFijas9B();
                        estacionFija = (EstacionesFijas9B)form9B.stakPanelEstaFijas.Children[ctrl];
                        //Valida que se deje singuiendo ruta
                        if (estacionFija.lblTcsId.Content.ToString() == string.Empty)
                        {
                            // This is the same last-match lookup as for the central station, keyed
                            // on the station's own structure and antenna text.
                            foreach (var obj2A in Persistencia.Lista2A)
                            {
                                if (obj2A.RegistroEstructura == estacionFija.txtEstrucAsociada.Text)
                                {
                                    estacionFija.lblAdAdIdSi.Content = obj2A.IdEstructura;
                                    estacionFija.lblSidSidId.Content = obj2A.SidId;
                                    estacionFija.lblTcsId.Content = obj2A.TcsId;
                                }
                            }
                        }

                        if (estacionFija.lblEanId.Content.ToString() == string.Empty)
                        {
                            foreach (var obj3A in Persistencia.Lista3A)
                            {
                                if (estacionFija.txtAntenaAsociada.Text == obj3A.Codigo)
                                {
                                    estacionFija.lblEanId.Content = obj3A.IdMarca;
                                }
                            }
                        }

                        // The LeqNum and Eqp_Id stored for each fixed station come from the
                        // window-wide counters leqNum_aux and eqp_id_aux, not from the labels
                        // shown on the station.
                        var estacion = new ClaseEstacionesFijas_9B(
                            leqNum_aux.ToString(), 
                            estacionFija.txtIndicativo.Text,
                            estacionFija.txtAC.Text, 
                            estacionFija.txtEstrucAsociada.Text, 
                            estacionFija.lblAdAdIdSi.Content.ToString(),
                            estacionFija.lblSidSidId.Content.ToString(),
                            estacionFija.lblTcsId.Content.ToString(),
                            estacionFija.txtAntenaAsociada.Text, 
                            estacionFija.lblEanId.Content.ToString(),
                            estacionFija.txtPmax.Text, 
                            estacionFija.txtEquipoUtilizado.Text,
                            eqp_id_aux.ToString(),
                            estacionFija.txtDistCentralFija.Text,
                            estacionFija.EFC, 
                            estacionFija.AFC);

                        circuito9B.ListaEstacionesFijas9B.Add(estacion);

                        // Numbering runs on across systems. If system 1 has two stations, they get
                        // LeqNum 2768860 and 2768861 with Eqp_Id 1022631 and 1022632, and the
                        // first station of system 2 gets 2768862 and 1022633.
                        leqNum_aux++;
                        eqp_id_aux++;
                    }
                }

                Persistencia.Circuito9B.Add(circuito9B);
            }
        }

        /// <summary>
        /// On close, the user is asked about unsaved changes, even when the save button has not
        /// caught up with them; a form that is locked after validation closes without asking.
        /// </summary>
        private void Cerrar(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Comparar brings _hacambiado up to date with the controls before the decision. The
            // flag may already be true from an earlier check, since Comparar never clears it.
            Comparar();

            if (_hacambiado)
            {
                // The text Habilitar on the validate button marks the locked state that Main or a
                // successful validation sets.
                if (btnValidar.Content.ToString() != "Habilitar")
                {
                    const string mensaje = "El Formulario FO-DRE-11 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.";
                    const string titulo = "Formulario FO-DRE-11";
                    const MessageBoxButton botones = MessageBoxButton.YesNoCancel;
                    const MessageBoxImage icono = MessageBoxImage.Warning;
                    switch (MessageBox.Show(mensaje, titulo, botones, icono))
                    {
                        // Si el usuario hace clic en Sí, se guarda el formulario.
                        case MessageBoxResult.Yes:
                            // Yes writes to the shared saved list before the window closes; the
                            // snapshot is not rebuilt here.
                            Guarda();
                            _hacambiado = false;
                            break;

                        // Si el usuario hace clic en No, la aplicación ignora los cambios y se cierra.
                        case MessageBoxResult.No:
                            break;

                        // Si el usuario hace clic en Cancelar, el cierre se cancela.
                        case MessageBoxResult.Cancel:
                            // Cancel keeps the window open, and _hacambiado stays true.
                            e.Cancel = true;
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pushes the current control values into the snapshot objects and sets _hacambiado when
        /// any of them reports HaCambiado, or when the tab count differs from the snapshot count.
        /// Tabs and snapshot entries are paired by index. This method only ever sets the flag and
        /// never clears it. An exception from any cast or index is written to the console and ends
        /// the check, leaving the flag as it was.
        /// </summary>
        private void Comparar()
        {
            try
            {
                var contador = 0;

                // When the counts differ, for example after adding a tab to a window loaded with
                // two systems, the window counts as changed without any field being compared.
                if (tbCtrlForma9B.Items.Count == _auxCircuito9B.Count)
                {
                    foreach (var x in _auxCircuito9B)
                    {
                        var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[contador]).Content;

                        x.Lista9B[0].TipoOperacion = form9B.cmbTipoOperacion.Text;
                        x.Lista9B[0].BandaFrecuencia = form9B.cmbFrecuencias.Text;
                        x.Lista9B[0].NSistema = form9B.txtnSistema.Text;
                        x.Lista9B[0].NEstacionesPorSistema = form9B.lblFijas.Content.ToString();
                        x.Lista9B[0].Indicativo1 = form9B.txtIndicativo1.Text;
                        x.Lista9B[0].Ac1 = form9B.txtac1.Text;
                        x.Lista9B[0].EstructuraAsociada1 = form9B.cmbEstructuraUtilizada.Text;
                        x.Lista9B[0].Ad_Id_1 = form9B.lblAdId1.Content.ToString();
                        x.Lista9B[0].Sid_Id_1 = form9B.lblSidId1.Content.ToString();
                        x.Lista9B[0].Tcs_Id_1 = form9B.lblTcsId1.Content.ToString();
                        x.Lista9B[0].AntenaAsociada1 = form9B.cmbAntenaUtilizada.Text;
                        x.Lista9B[0].Ean_Id_1 = form9B.lblEanId1.Content.ToString();
                        x.Lista9B[0].MaxPotenciaSalida1 = form9B.txtPotenciaMaxSalida.Text;
                        x.Lista9B[0].EquipoUtilizado1 = form9B.cmbEquipoUtilizado.Text;
                        x.Lista9B[0].Eqp_Id_1 = form9B.lblEqpId1.Content.ToString();

                        // The flag is read only after all central fields have been assigned, so it
                        // covers the whole record.
                        if (_auxCircuito9B[contador].Lista9B[0].HaCambiado) _hacambiado = true;

                        // The loop runs over the snapshot's own stations, so panel controls beyond
                        // that count are not visited here.
                        for (var ctrl = 0; ctrl < _auxCircuito9B[contador].ListaEstacionesFijas9B.Count; ctrl++)
                        {
                            //Controles para guardar las estaciones fijas
                            var estacionFija = (EstacionesFijas9B)form9B.stakPanelEstaFijas.Children[ctrl];
                            // Only these station fields are written back; Ad_Id2, Sid_Id2,
                            // Ean_Id2, LeqNum and Eqp_Id2 are not written here.
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].Ac2 = estacionFija.txtAC.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].Indicativo2 = estacionFija.txtIndicativo.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].EstructuraAsociada2 = estacionFija.txtEstrucAsociada.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].Tcs_Id2 = estacionFija.lblTcsId.Content.ToString();
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].AntenaAsociada2 = estacionFija.txtAntenaAsociada.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].EquipoUtilizado2 = estacionFija.txtEquipoUtilizado.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].DistanciaCentralFija = estacionFija.txtDistCentralFija.Text;
                            _auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].MaxPotenciaSalida2 = estacionFija.txtPmax.Text;

                            if (_auxCircuito9B[contador].ListaEstacionesFijas9B[ctrl].HaCambiado) _hacambiado = true;
                        }
                        contador++;
                    }
                }
                else _hacambiado = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Saves only when Comparar finds a change. Either way, the save button is then disabled
        /// and the validate button shown; ActivarGuardar enables the save button again when a later
        /// check finds a change.
        /// </summary>
        private void BtnGuadarClick(object sender, RoutedEventArgs e)
        {
            Comparar();

            if (_hacambiado)
            {
                Guarda();
                _hacambiado = false;

                // After saving, the snapshot becomes copies of the newly saved objects with their
                // flags cleared, so later comparisons are made against what was just stored.
                _auxCircuito9B.Clear();

                for (var cont = 0; cont < Persistencia.Circuito9B.Count; cont++)
                {
                    _auxCircuito9B.Add(Persistencia.Circuito9B[cont].Copia());
                    _auxCircuito9B[cont].Lista9B[0].HaCambiado = false;

                    for (var ctrl = 0; ctrl < _auxCircuito9B[cont].ListaEstacionesFijas9B.Count; ctrl++)
                    {
                        _auxCircuito9B[cont].ListaEstacionesFijas9B[ctrl].HaCambiado = false;
                    }
                    _hacambiado = false;
                }

                MessageBox.Show("Formulario FO-DRE-11 guardado", "Formulario FO-DRE-11",
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
            btnGuardar.IsEnabled = false;
            btnValidar.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Looks up the polarization of both antenna codes in Persistencia.Lista3A, where the last
        /// match wins and a missing code gives an empty string. It returns true when the two values
        /// differ. For example, two codes with the same polarization give false, a known code
        /// against an unknown one gives true, and two unknown codes give false.
        /// </summary>
        public bool ValidarPolarizacion(string antena1, string antena2)
        {
            var aux1 = "";
            var aux2 = "";

            var igual = false;

            foreach (var objAnt3A in Persistencia.Lista3A)
            {
                if (antena1 == objAnt3A.Codigo)
                {
                    aux1 = objAnt3A.Polarizacion;
                }

                if (antena2 == objAnt3A.Codigo)
                {
                    aux2 = objAnt3A.Polarizacion;
                }
            }

            if (aux1 != aux2) igual = true;

            return igual;
        }

        /// <summary>
        /// Returns the RangoFrecuencias of the last Lista3A entry whose Codigo equals the antenna
        /// text, or an empty string when no entry matches.
        /// </summary>
        public string Validarfreq(string antena)
        {
            var aux = "";

            foreach (var objAnt3A in Persistencia.Lista3A)
            {
                if (antena == objAnt3A.Codigo)
                {
                    aux = objAnt3A.RangoFrecuencias;
                }
            }
            return aux;
        }

        /// <summary>
        /// Toggles between unlocking and validating, depending on the button's text. In Habilitar
        /// mode it clears every saved system's Validar flag, re-enables the forms and stops there.
        /// Otherwise it first checks each tab's frequency band against its antenna's range. Only if
        /// all of them match does it check required fields in the saved list, and it locks every
        /// tab when nothing is missing. Any exception ends in a short fill-in message.
        /// </summary>
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            var coincide = false;
            // validar is false only after unlocking. si turns false on any frequency mismatch,
            // which skips the required-field check.
            var validar = true;
            var si = true;
            try
            {
                if (btnValidar.Content.ToString() == "Habilitar")
                {
                    validar = false;
                    // Validation marks every system and Main reads each system's own flag, so every
                    // system is cleared, in the loop below from the first on.
                    Persistencia.Circuito9B[0].Lista9B[0].Validar = false;

                    btnValidar.Content = "Validar";
                    // BtnGuadarClick makes this button visible again.
                    btnValidar.Visibility = Visibility.Hidden;
                    btnNuevoForm9B.IsEnabled = true;
                    btnEliminarForm9B.IsEnabled = true;
                    //Habilita el formulario
                    for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                    {
                        Persistencia.Circuito9B[i].Lista9B[0].Validar = false;
                        var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;
                        form9B.IsEnabled = true;
                    }
                }

                if (validar)
                    if (Persistencia.Circuito9B.Count != 0)
                    {

                        for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                        {
                            var clase9B = Persistencia.Circuito9B[i].Lista9B[0];

                            var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                            // The comparison is on exact text. An antenna missing from Lista3A
                            // yields an empty range and fails unless the band is also empty. On a
                            // mismatch the antenna text is cleared so it must be chosen again, and
                            // the loop goes on, so each mismatching system gets its own message.
                            if ( form9B.cmbFrecuencias.Text != Validarfreq(form9B.cmbAntenaUtilizada.Text))
                            {
                                MessageBox.Show(
                                    "Asegúrese que el rango de frecuencias de la antena (FO-DRE-02) seleccionada coincida con el rango del sistema (FO-DRE-11) en el Circuito" + (i + 1),
                                    "ERROR FRECUENCIAS", MessageBoxButton.OK, MessageBoxImage.Error);
                                form9B.cmbAntenaUtilizada.Text = "";
                                si = false;
                            }
                        }
                    }

                if (si && validar)
                {
                    if (Persistencia.Circuito9B.Count != 0)
                    {
                        // Required fields are read from the saved list, not from the controls, so
                        // edits made since the last save are not seen; the error message reminds
                        // the user to save.
                        var mensajes = new List<string> { };
                        for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                        {
                            var clase9B = Persistencia.Circuito9B[i].Lista9B[0];

                            var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                            // Each missing value adds one line naming the field and the 1-based
                            // system number, for example "La potencia EC1 del Sistema 2" for the
                            // second tab.
                            if (clase9B.BandaFrecuencia == string.Empty)
                            {
                                var mensaje = "El rango de frecuencias del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            if (clase9B.TipoOperacion == string.Empty)
                            {
                                var mensaje = "El tipo de operación del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            if (clase9B.MaxPotenciaSalida1 == string.Empty)
                            {
                                var mensaje = "La potencia EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                                // A missing central power also highlights that tab's power box.
                                form9B.txtPotenciaMaxSalida.Background = System.Windows.Media.Brushes.LightGoldenrodYellow;
                            }

                            if (clase9B.EstructuraAsociada1 == string.Empty)
                            {
                                var mensaje = "La estructura asociada EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            // Sid_Id_1 is filled by Guarda's structure lookup, so it can be empty,
                            // for example, when the structure text matched no Lista2A entry; this
                            // message asks for the structure to be chosen again.
                            if (clase9B.Sid_Id_1 == string.Empty)
                            {
                                var mensaje = "Vuelva a seleccionar la estructura asociada EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            if (clase9B.AntenaAsociada1 == string.Empty)
                            {
                                var mensaje = "La antena asociada EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            if (clase9B.Ean_Id_1 == string.Empty)
                            {
                                var mensaje = "Vuelva a seleccionar la antena asociada EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            if (clase9B.EquipoUtilizado1 == string.Empty)
                            {
                                var mensaje = "El equipo asociado EC1 del Sistema " + (i + 1);
                                mensajes.Add(mensaje);
                            }

                            // Any system with fewer than two fixed stations, none included, sets
                            // this flag, and that message is shown instead of the required-field
                            // list.
                            if (Persistencia.Circuito9B[i].ListaEstacionesFijas9B.Count < 2) coincide = true;

                            // In the messages, fixed stations are numbered F1, F2 and so on by
                            // their position in the saved list.
                            for (var j = 0; j < Persistencia.Circuito9B[i].ListaEstacionesFijas9B.Count; j++)
                            {
                                var claseFijas9B = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                if (claseFijas9B.MaxPotenciaSalida2 == string.Empty)
                                {
                                    var mensaje = "La potencia F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.DistanciaCentralFija == string.Empty)
                                {
                                    var mensaje = "La distancia F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.EstructuraAsociada2 == string.Empty)
                                {
                                    var mensaje = "La estructura asociada F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.Sid_Id2 == string.Empty)
                                {
                                    var mensaje = "Vuelva a seleccionar la estructura asociada F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.AntenaAsociada2 == string.Empty)
                                {
                                    var mensaje = "La antena asociada F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.Ean_Id2 == string.Empty)
                                {
                                    var mensaje = "Vuelva a seleccionar la antena asociada F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }

                                if (claseFijas9B.EquipoUtilizado2 == string.Empty)
                                {
                                    var mensaje = "El equipo asociado F" + (j + 1) + " del Sistema " + (i + 1);
                                    mensajes.Add(mensaje);
                                }
                            }
                        }

                        if (coincide)
                            MessageBox.Show(
                                "Por favor asegúrese de ingresar al menos dos estaciones fijas en cada formualrio 9B");

                        else if (mensajes.Count == 0)
                        {
                            // Every system is marked and every tab disabled. On the next load,
                            // Main reads each system's own flag to relock it.
                            for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                            {
                                var form9B = (Formato9B)((TabItem)tbCtrlForma9B.Items[i]).Content;

                                form9B.IsEnabled = false;
                                Persistencia.Circuito9B[i].Lista9B[0].Validar = true;
                            }
                            btnValidar.Content = "Habilitar";
                            btnGuardar.IsEnabled = false;
                            btnNuevoForm9B.IsEnabled = false;
                            btnEliminarForm9B.IsEnabled = false;

                            MessageBox.Show("Formulario FO-DRE-11 validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el icono de cerrar.",
                                "Formulario Validado",
                                MessageBoxButton.OK, MessageBoxImage.Information);

                        }
                        else
                        {
                            Persistencia.Circuito9B[0].Lista9B[0].Validar = false;

                            var message = string.Join(Environment.NewLine, mensajes.ToArray());

                            MessageBox.Show("Por favor ingrese:" + Environment.NewLine + message + Environment.NewLine +
                                            "Si ya lo hizo asegúrese de haber guardado el Formulario",
                                "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        Persistencia.Circuito9B[0].Lista9B[0].Validar = false;

                        MessageBox.Show("Por favor llene el Formulario 9B; si ya lo hizó, asegúrese de guardarlo",
                            "Error de Validación",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            catch (Exception)
            {
                // Any exception in the steps above, such as an index beyond the tabs or the saved
                // list, ends here with this short message.
                MessageBox.Show("Por favor llene el Formulario 9B; si ya lo hizó, asegúrese de guardarlo");
            }
        }

        /// <summary>
        /// Runs on a mouse event: it re-runs Comparar and enables the save button when a change is
        /// found. It never disables the button; BtnGuadarClick, Main's lock and a successful
        /// validation do that.
        /// </summary>
        private void ActivarGuardar(object sender, MouseEventArgs e)
        {
            Comparar();

            if (_hacambiado)
            {
                btnGuardar.IsEnabled = true;
            }
        }
    }
}
