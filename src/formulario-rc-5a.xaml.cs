/*
 * Backs a WPF window that edits one "5A" form as a set of circuits: each circuit is a tab holding
 * a Formato5A page with its own repeater and fixed-station rows, while the mobile and portable
 * rows sit in window-level panels and belong to circuit 1. Load rebuilds the tabs from
 * Persistencia.Circuitos5A and keeps a separate baseline copy in _auxCircuito5A. Comparar writes
 * the screen values into that baseline and reads each object's HaCambiado flag to set the shared
 * dirty flag _hacambiado. Guarda then rebuilds Persistencia.Circuitos5A from the screen, and
 * validation checks that saved list and locks or unlocks the tabs. Load must run first, because
 * the equipment combos, the tabs and the baseline all come from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using App_Escritorio.Clases;
using App_Escritorio.Controles_Personalizados;

namespace App_Escritorio
{
    public partial class FormularioRc5A : Window
    {
        /// <summary>
        /// Baseline of the circuits as loaded or last saved, one entry per tab, in tab order.
        /// Comparar writes screen values into these objects and then reads their HaCambiado flags,
        /// so these objects must never be the ones held in Persistencia.Circuitos5A.
        /// </summary>
        private readonly List<Circuito5A> _auxCircuito5A = new List<Circuito5A>();

        /// <summary>
        /// Running id shown on newly created mobile and portable rows. It starts at 0 and is shared
        /// by both kinds, so ids interleave: creating 2 mobiles and then 1 portable gives 0, 1 and
        /// 2. Guarda later replaces these ids with its own sequence.
        /// </summary>
        private long _eqp;
        /// <summary>
        /// Number of circuit tabs, kept in step by CrearPestaña, the duplicate handler and
        /// RenombrarPestañas. Guarda also resets it from the tab count before saving.
        /// </summary>
        private int _contarPestaña;
        /// <summary>
        /// Number to give the next tab. It starts at 1, and after a deletion RenombrarPestañas
        /// resets it to tab count + 1.
        /// </summary>
        private int _contarTabItem = 1;

        /// <summary>
        /// Equipment names for the mobile and portable combos, filled from Persistencia.Lista4A by
        /// type. Items are only ever appended.
        /// </summary>
        private readonly List<string> _equipos = new List<string>();
        private readonly List<string> _equiposP = new List<string>();

        /// <summary>
        /// Scratch holders reused by Load and Guarda for the object being built. Each one keeps
        /// only the last object created.
        /// </summary>
        private Clase_5A _objeto5A;
        private Fijas_5A _estacionesFijas;
        private Moviles_5A _estacionesMoviles;
        private Portatiles_5A _estacionesPortatiles;
        private Repetidoras_5A _estacionesRepetidoras;

        /// <summary>
        /// Dirty flag for the whole form. Comparar only ever raises it; it is cleared on load,
        /// after a save and when the user answers Yes on close.
        /// </summary>
        private bool _hacambiado;
        /// <summary>
        /// The Formato5A page of the most recently created tab.
        /// </summary>
        private Formato5A _form5A;

        public FormularioRc5A()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a new circuit tab and fills its page with ids derived from the tab number. Load
        /// calls this once per saved circuit, and relies on tab k being created before it reads
        /// tbCtrlForma5A.Items[k].
        /// </summary>
        public void CrearPestaña()
        {
            var item = new TabItem { Header = _contarTabItem };
            tbCtrlForma5A.Items.Add(item);
            item.Focus();

            _form5A = new Formato5A();
            item.Content = _form5A;
            // With _contarTabItem = 3, the page shows circuit "C3", lblEqpId 15000 and lblLeqNum
            // 4500.
            _form5A.txtNCircuito.Content = "C" + _contarTabItem;
            _form5A.lblEqpId.Content = _contarTabItem * 5000;
            _form5A.lblLeqNum.Content = _contarTabItem * 1500;

            // Both counters advance together, so the next call numbers its tab one higher.
            _contarPestaña++;
            _contarTabItem++;
        }

        //Nueva Forma 5A
        private void BtnNuevaForma5AClick(object sender, RoutedEventArgs e)
        {
            CrearPestaña();
        }

        //Eliminar Forma 5A
        private void BtnEliminarForma5AClick(object sender, RoutedEventArgs e)
        {
            // Removes the tab that is currently selected, and then renumbers the ones that are
            // left.
            tbCtrlForma5A.Items.Remove(tbCtrlForma5A.SelectedItem);
            RenombrarPestañas();
        }

        //Renombrar pestañas del Formulario 5A cuando se elimina uno de ellos
        private void RenombrarPestañas()
        {
            // Resets both counters from the actual number of tabs. After deleting tab 2 of 3, the
            // remaining tabs become 1 and 2, and the next new tab becomes 3.
            _contarPestaña = tbCtrlForma5A.Items.Count;
            _contarTabItem = tbCtrlForma5A.Items.Count + 1;

            for (var i = 0; i < _contarPestaña; i++)
            {
                var j = i + 1;
                ((TabItem)tbCtrlForma5A.Items[i]).Header = j;
                // Only the header and the circuit label are renumbered. lblEqpId and lblLeqNum
                // keep the values they were given when the tab was created.
                var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[i]).Content;
                myTabItemRc5.txtNCircuito.Content = "C" + j;
                tbCtrlForma5A.Items.Refresh();
            }
        }

        //Nueva estación Móvil
        private void NuevaLineaMoviles()
        {
            // New rows continue the callsign numbering after the existing ones. With 2 rows
            // present and Value 3, the new rows are M3, M4 and M5.
            var i = stackPanelMoviles.Children.Count;
            // An empty text for Value is treated as "no count entered", and the error box below is
            // shown instead.
            if (txtNMoviles.Value.ToString() != string.Empty)
            {
                for (var j = 0; j < txtNMoviles.Value; j++)
                {
                    // Each row starts with the next shared id and with the equipment currently
                    // chosen in cmbEquipoMovil. The user can change that choice per row later.
                    var moviles5A = new EstacionesMoviles5A
                    {
                        lblEqpId = { Content = _eqp },
                        txtIndicativoMoviles = { Text = "M" + (j + 1 + i) },
                        cmbEquipoUtilizadoMoviles = { Text = cmbEquipoMovil.Text },
                    };
                    stackPanelMoviles.Children.Add(moviles5A);
                    // The id counter is shared with portable rows, so it must advance once for
                    // every row created.
                    _eqp++;
                }

                MessageBox.Show("Se han creado " + txtNMoviles.Value + " estaciones móviles",
                    "Estaciones Móviles", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Por favor ingrese un número de estaciones móviles",
                    "Moviles", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //Nueva estación Portátil
        private void NuevaLineaPortatiles()
        {
            // Mirrors NuevaLineaMoviles with the portable panel and "P" callsigns: 1 existing row
            // plus Value 2 gives P2 and P3. It draws ids from the same _eqp counter.
            var i = stackPanelPortatiles.Children.Count;
            if (txtNPortatiles.Value.ToString() != string.Empty)
            {
                for (var j = 0; j < txtNPortatiles.Value; j++)
                {
                    var portatiles5A = new EstacionesPortatiles5A()
                    {
                        lblEqpId = { Content = _eqp },
                        txtIndicativoPortatiles = { Text = "P" + (j + 1 + i) },
                        cmbEquipoUtilizadoPortatiles = { Text = cmbEquipoPortatil.Text },
                    };
                    stackPanelPortatiles.Children.Add(portatiles5A);
                    _eqp++;
                }

                MessageBox.Show("Se han creado " + txtNPortatiles.Value + " estaciones portátiles",
                    "Estaciones Portátiles", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Por favor ingrese un número de estaciones portátiles",
                    "Portátiles", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //Crear línea de moviles
        private void BtnCrearMovilesClick(object sender, RoutedEventArgs e)
        {
            NuevaLineaMoviles();
            // lblMoviles must equal the panel's row count. Guarda and Comparar parse this label to
            // decide how many rows to read, so a mismatch makes them skip rows or index past the
            // end of the panel.
            lblMoviles.Content = stackPanelMoviles.Children.Count;
        }

        //Crear línea de portátiles
        private void BtnCrearPortatilesClick(object sender, RoutedEventArgs e)
        {
            NuevaLineaPortatiles();
            // Keeps lblPortatiles equal to the panel's row count, which Guarda and Comparar rely
            // on for the same reason.
            lblPortatiles.Content = stackPanelPortatiles.Children.Count;
        }

        //Eliminar todas las línea de moviles
        private void BtnEliminarMovilesClick(object sender, RoutedEventArgs e)
        {
            // Clearing the label to an empty string, rather than "0", makes Guarda and Comparar
            // skip mobiles entirely. It also stops Guarda from adding the beacon mobile to the
            // later circuits.
            stackPanelMoviles.Children.Clear();
            txtNMoviles.Text = string.Empty;
            lblMoviles.Content = "";
        }

        //Eliminar todas las línea de portátiles
        private void BtnEliminarPortatilesClick(object sender, RoutedEventArgs e)
        {
            // Clearing the label to an empty string makes Guarda and Comparar skip portables
            // entirely.
            stackPanelPortatiles.Children.Clear();
            txtNPortatiles.Text = string.Empty;
            lblPortatiles.Content = "";
        }

        //Eliminar línea de móviles seleccionda
        private void btnEliminarMoviles_Seleccionadas_Click(object sender, RoutedEventArgs e)
        {
            // Keeps each row whose chkFijas box is unchecked or unset, and drops only the rows
            // that are checked.
            List<EstacionesMoviles5A> estaciones = new List<EstacionesMoviles5A>();
            for (var i = 0; i < stackPanelMoviles.Children.Count; i++)
            {
                var estacion = (EstacionesMoviles5A)stackPanelMoviles.Children[i];
                if (estacion.chkFijas.IsChecked != true)
                {
                    estaciones.Add(estacion);
                }
            }
            // The panel is cleared and the kept rows are added back in their original order, so
            // the surviving rows close the gaps left by the removed ones.
            stackPanelMoviles.Children.Clear();

            foreach (var estacion in estaciones)
            {
                stackPanelMoviles.Children.Add(estacion);
            }
            // Callsigns are renumbered by position. Removing M2 from M1, M2, M3 leaves M1 and M2,
            // where the new M2 is the former M3. The ids in lblEqpId are not renumbered.
            for (int i = 0; i < stackPanelMoviles.Children.Count; i++)
            {
                var estacion = (EstacionesMoviles5A)stackPanelMoviles.Children[i];
                estacion.txtIndicativoMoviles.Text = "M" + (i + 1);
            }
            lblMoviles.Content = (stackPanelMoviles.Children.Count + 1);
            // The label ends up as a number, not an empty string. So even 0 rows still counts as
            // "mobiles present" for Guarda's beacon rule.
            lblMoviles.Content = stackPanelMoviles.Children.Count;
        }

        //Eliminar línea de portatiles seleccionda
        private void btnEliminarPortatiles_Seleccionadas_Click(object sender, RoutedEventArgs e)
        {
            // Same filtering as for mobiles: portable rows whose chkFijas box is checked are
            // removed.
            List<EstacionesPortatiles5A> estaciones = new List<EstacionesPortatiles5A>();
            for (var i = 0; i < stackPanelPortatiles.Children.Count; i++)
            {
                var estacion = (EstacionesPortatiles5A)stackPanelPortatiles.Children[i];
                if (estacion.chkFijas.IsChecked != true)
                {
                    estaciones.Add(estacion);
                }
            }
            stackPanelPortatiles.Children.Clear();

            foreach (var estacion in estaciones)
            {
                stackPanelPortatiles.Children.Add(estacion);
            }
            for (int i = 0; i < stackPanelPortatiles.Children.Count; i++)
            {
                var estacion = (EstacionesPortatiles5A)stackPanelPortatiles.Children[i];
                // Portable callsigns are renumbered P1..Pn by position after the removal.
                estacion.txtIndicativoPortatiles.Text = "P" + (i + 1);
            }
            lblPortatiles.Content = (stackPanelPortatiles.Children.Count + 1);
            // As with mobiles, a count of 0 here is "0", not empty.
            lblPortatiles.Content = stackPanelPortatiles.Children.Count;
        }

        //Selecciona del combobox solo los equipos que son 'moviles'
        public void SeleccionarEquipos()
        {
            // Keeps only the entries whose Tipo is exactly "Móvil", so any variant spelling or
            // accent is left out. The list is not cleared first, so each call appends again.
            foreach (var formul4 in Persistencia.Lista4A)
            {
                if (formul4.Tipo == "Móvil") _equipos.Add(formul4.NEquipo);
            }
        }

        //Selecciona del combobox los equipos que son 'portatiles'
        public void SeleccionarEquiposP()
        {
            foreach (var formul4 in Persistencia.Lista4A)
            {
                // Keeps only the entries whose Tipo is exactly "Portátil".
                if (formul4.Tipo == "Portátil") _equiposP.Add(formul4.NEquipo);
            }
        }
        private void CargarCombo()
        {
            SeleccionarEquipos();
            // ItemsSource is a plain List, so the combo shows whatever the list holds at this
            // moment. Items added later are not announced to the combo.
            cmbEquipoMovil.ItemsSource = _equipos;

            SeleccionarEquiposP();
            cmbEquipoPortatil.ItemsSource = _equiposP;
        }

        //Cargar formulario 5A - poner la configuración inicial
        private void Load(object sender, RoutedEventArgs e)
        {
            // Window load handler. It fills the combos, then builds one tab and one baseline
            // circuit for each entry in Persistencia.Circuitos5A, in list order.
            CargarCombo();
            // Empties the shared CircuitosIds5A list every time this window opens.
            Persistencia.CircuitosIds5A.Clear();
            btnValidar.Visibility = Visibility.Hidden;
            lblmovilesPortatiles.Visibility = Visibility.Hidden;
            // The mobile/portable canvas starts hidden. It is shown below only if a fixed, mobile
            // or portable station is loaded.
            cnvMovilesPortatiles.Visibility = Visibility.Hidden;
            //repite el proceso cuanto raíz de circuitos tiene el formulario
            for (var k = 0; k < Persistencia.Circuitos5A.Count; k++)
            {
                // The condition is always true, so a tab is created for every circuit. This makes
                // tab k and circuit k line up for the indexing below.
                if (k >= 0) CrearPestaña(); //genera los tabItem seilón el número de circuitos

                #region Inicializar circuito5A
                // A fresh Circuito5A with empty lists becomes this tab's baseline. It is filled
                // with new objects copied from the saved circuit, never with the saved objects
                // themselves.
                var ocircuito5A = new Circuito5A();

                var objetos5A = new List<Clase_5A>();
                ocircuito5A.Lista5A = objetos5A;

                var repetidoras5A = new List<Repetidoras_5A>();
                ocircuito5A.ListaRepetidoras5A = repetidoras5A;

                var fijas5A = new List<Fijas_5A>();
                ocircuito5A.ListaFijas5A = fijas5A;

                var moviles5A = new List<Moviles_5A>();
                ocircuito5A.ListaMoviles5A = moviles5A;

                var portatiles5A = new List<Portatiles_5A>();
                ocircuito5A.ListaPortatiles5A = portatiles5A;
                #endregion

                // Each saved circuit must hold at least one Clase_5A. Its first entry carries the
                // circuit's summary fields.
                var lista = Persistencia.Circuitos5A[k].Lista5A[0];
                var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[k]).Content;

                #region cargar página Formulario 5A
                myTabItemRc5.txtNCircuito.Content = lista.NCircuito;
                myTabItemRc5.cmbBandaFrecuencias.Text = lista.BandaFrecuencia;
                myTabItemRc5.txtBandaTx.Text = lista.BandaTX;
                myTabItemRc5.txtBandaRx.Text = lista.BandaRx;
                myTabItemRc5.txtProvincia.Text = lista.Provincia;
                myTabItemRc5.txtCiudad.Text = lista.Ciudad;
                myTabItemRc5.cmbModoOperacion.Text = lista.ModoOperacion;
                myTabItemRc5.txtPotenciaSalida.Text = lista.PotenciaSalida;
                myTabItemRc5.txtAB.Text = lista.AnchuraBanda;
                myTabItemRc5.txtClaseEmision.Text = lista.ClaseEmision;
                myTabItemRc5.lblRepetidoras.Content = lista.NRepetidoras;
                myTabItemRc5.lblFijas.Content = lista.NFijas;
                // lblMoviles and lblPortatiles belong to the window, not to the tab, so every pass
                // overwrites them. After the loop they hold the last circuit's counts.
                lblMoviles.Content = lista.NMoviles;
                lblPortatiles.Content = lista.NPortatiles;
                // A separate summary object built from the same saved values. Comparar can then
                // write into it without touching Persistencia.
                _objeto5A = new Clase_5A(Persistencia.Circuitos5A[k].Lista5A[0].NCircuito,
                                         Persistencia.Circuitos5A[k].Lista5A[0].BandaFrecuencia,
                                         Persistencia.Circuitos5A[k].Lista5A[0].BandaTX,
                                         Persistencia.Circuitos5A[k].Lista5A[0].BandaRx,
                                         Persistencia.Circuitos5A[k].Lista5A[0].Provincia,
                                         Persistencia.Circuitos5A[k].Lista5A[0].Ciudad,
                                         Persistencia.Circuitos5A[k].Lista5A[0].ModoOperacion,
                                         Persistencia.Circuitos5A[k].Lista5A[0].PotenciaSalida,
                                         Persistencia.Circuitos5A[k].Lista5A[0].AnchuraBanda,
                                         Persistencia.Circuitos5A[k].Lista5A[0].ClaseEmision,
                                         Persistencia.Circuitos5A[k].Lista5A[0].NRepetidoras,
                                         Persistencia.Circuitos5A[k].Lista5A[0].NFijas,
                                         Persistencia.Circuitos5A[k].Lista5A[0].NMoviles,
                                         Persistencia.Circuitos5A[k].Lista5A[0].NPortatiles);
                ocircuito5A.Lista5A.Add(_objeto5A);
                // Both lines reach the same object, because objetos5A is the list that was
                // assigned to ocircuito5A.Lista5A. The baseline starts out unchanged.
                ocircuito5A.Lista5A[0].HaCambiado = false;
                objetos5A[0].HaCambiado = false;
                _hacambiado = false;
                #endregion

                #region Cargar las estaciones repetidoras
                // The saved repeater count is read back from the label just set. Empty means none;
                // a non-numeric value makes int.Parse throw.
                if (myTabItemRc5.lblRepetidoras.Content.ToString() != string.Empty)
                {
                    for (var j = 0; j < int.Parse(myTabItemRc5.lblRepetidoras.Content.ToString()); j++)
                    {
                        var estacionesRepetidoras = new EstacionesRepetidoras5A();

                        // The saved repeater list must hold at least as many entries as the stored
                        // count, or this indexer throws.
                        var estRepetidorasAux = Persistencia.Circuitos5A[k].ListaRepetidoras5A[j];

                        estacionesRepetidoras.txtIndicativoRepetidoras.Text = estRepetidorasAux.IndicativoRepetidora;
                        estacionesRepetidoras.txtACRepetidoras.Text = estRepetidorasAux.AcRepetidora;
                            //Cargar combo de estructura
                        estacionesRepetidoras.cmbEstructuraAsociadaRepetidoras.Text = estRepetidorasAux.EstructuraAsociadaRepetidora;
                        estacionesRepetidoras.lblAdId.Content = estRepetidorasAux.Ad_id;
                        estacionesRepetidoras.lblSidId.Content = estRepetidorasAux.Sid_id;
                        estacionesRepetidoras.lblTcsId.Content = estRepetidorasAux.Tcs_id;
                            //Cargar combo de antena
                        estacionesRepetidoras.cmbAntenaAsociadaRepetidoras.Text = estRepetidorasAux.AntenaAsociadaRepetidora1;
                        estacionesRepetidoras.lblEanId.Content = estRepetidorasAux.Ean_id;
                        estacionesRepetidoras.txtAntenaAsociadaRepetidoras2.Text = estRepetidorasAux.AntenaAsociadaRepetidora2;
                        estacionesRepetidoras.cmbEquipoAsociadaRepetidoras.Text = estRepetidorasAux.EquipoUtilizadoRepetidora;
                        estacionesRepetidoras.txtAlturaEfectivaRepetidoras.Text = estRepetidorasAux.AlturaAntenaRepetidora;
                        estacionesRepetidoras.lblEqpId.Content = estRepetidorasAux.Eqp_id;
                        // Repeater rows go into this tab's own panel. Guarda later reads them back
                        // by position.
                        myTabItemRc5.stackPanelRepetidoras.Children.Add(estacionesRepetidoras);

                        // A baseline copy of the same repeater. Note that the constructor takes
                        // the antenna height before the equipment; Guarda passes them in the same
                        // order.
                        _estacionesRepetidoras = new Repetidoras_5A(
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].IndicativoRepetidora,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].AcRepetidora,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].EstructuraAsociadaRepetidora,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].Ad_id,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].Sid_id,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].Tcs_id,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].AntenaAsociadaRepetidora1,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].Ean_id,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].AntenaAsociadaRepetidora2,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].AlturaAntenaRepetidora,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].EquipoUtilizadoRepetidora,
                            Persistencia.Circuitos5A[k].ListaRepetidoras5A[j].Eqp_id);
                        ocircuito5A.ListaRepetidoras5A.Add(_estacionesRepetidoras);
                        // Index j matches the item just added, because this list started empty for
                        // this circuit.
                        ocircuito5A.ListaRepetidoras5A[j].HaCambiado = false;
                        repetidoras5A[j].HaCambiado = false;
                        _hacambiado = false;
                    }
                }
                #endregion

                #region Cargar estaciones fijas
                if (myTabItemRc5.lblFijas.Content.ToString() != string.Empty)
                {
                    for (var j = 0; j < int.Parse(myTabItemRc5.lblFijas.Content.ToString()); j++)
                    {
                        // Any loaded fixed station makes the mobile/portable canvas visible, even
                        // if there are no mobiles or portables.
                        cnvMovilesPortatiles.Visibility = Visibility.Visible;

                        var estacionesFijas = new EstacionesFijas5A();

                        var estFijasAux = Persistencia.Circuitos5A[k].ListaFijas5A[j];

                        estacionesFijas.txtIndicativoFijas.Text = estFijasAux.IndicativoFija;
                        estacionesFijas.txtACFijas.Text = estFijasAux.AcFija;
                            //Cargar combo de estructura
                        estacionesFijas.cmbEstructuraUtilizadaFijas.Text = estFijasAux.EstructuraAsociadaFija;
                        estacionesFijas.lblAdId.Content = estFijasAux.Ad_id;
                        estacionesFijas.lblSidId.Content = estFijasAux.Sid_id;
                        estacionesFijas.lblTcsId.Content = estFijasAux.Tcs_id;
                            //Cargar combo de antena
                        estacionesFijas.cmbAntenaUtilizadaFijas.Text = estFijasAux.AntenaAsociadaFija1;
                        estacionesFijas.lblEanId.Content = estFijasAux.Ean_id;
                        estacionesFijas.txtAntenaAsociadaFijas2.Text = estFijasAux.AntenaAsociadaFija2;
                        estacionesFijas.cmbEquipoUtilizadoFijas.Text = estFijasAux.EquipoUtilizadoFija;
                        estacionesFijas.lblEqpId.Content = estFijasAux.Eqp_id;
                        // Fixed rows go into this tab's panel. Guarda reads them back by the same
                        // position j.
                        myTabItemRc5.stackPanelFijas.Children.Add(estacionesFijas);

                        // A baseline copy of the fixed station. Unlike repeaters, it has no
                        // antenna height.
                        _estacionesFijas = new Fijas_5A(Persistencia.Circuitos5A[k].ListaFijas5A[j].IndicativoFija,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].AcFija,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].EstructuraAsociadaFija,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].Ad_id,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].Sid_id,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].Tcs_id,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].AntenaAsociadaFija1,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].Ean_id,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].AntenaAsociadaFija2,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].EquipoUtilizadoFija,
                            Persistencia.Circuitos5A[k].ListaFijas5A[j].Eqp_id);
                        ocircuito5A.ListaFijas5A.Add(_estacionesFijas);
                        ocircuito5A.ListaFijas5A[j].HaCambiado = false;
                        fijas5A[j].HaCambiado = false;
                        _hacambiado = false;
                    }
                }
                #endregion

                if (k == 0) //Mostrar moviles y Portátiles solo a en Circuito 1
                {
                    #region Cargar estaciones móviles
                    // This block only runs while k is 0, and at that point lblMoviles still holds
                    // circuit 1's count, because later passes have not yet overwritten it.
                    if (lblMoviles.Content.ToString() != string.Empty)
                    {
                        for (var j = 0; j < int.Parse(lblMoviles.Content.ToString()); j++)
                        {
                            cnvMovilesPortatiles.Visibility = Visibility.Visible;
                            // Loading stations reveals the canvas and hides the button that would
                            // otherwise reveal it.
                            btnMovilesPortatiles.Visibility = Visibility.Hidden;
                            lblmovilesPortatiles.Visibility = Visibility.Visible;

                            var estacionesMoviles = new EstacionesMoviles5A();

                            // Rows are read from circuit 1. The baseline below reads index k,
                            // which is the same circuit, because this block only runs for k == 0.
                            var estCuentaMovilesAux = Persistencia.Circuitos5A[0].ListaMoviles5A[j];

                            estacionesMoviles.txtAC1Moviles.Text = estCuentaMovilesAux.AcMovil;
                            estacionesMoviles.cmbEquipoUtilizadoMoviles.Text = estCuentaMovilesAux.EquipoUtilizadoMovil;
                            estacionesMoviles.txtIndicativoMoviles.Text = estCuentaMovilesAux.IndicativoMovil;
                            estacionesMoviles.lblEqpId.Content = estCuentaMovilesAux.Eqp_id;
                            stackPanelMoviles.Children.Add(estacionesMoviles);

                            // The last two constructor arguments are passed as empty strings, both
                            // here and in Guarda.
                            _estacionesMoviles = new Moviles_5A(Persistencia.Circuitos5A[k].ListaMoviles5A[j].IndicativoMovil,
                                Persistencia.Circuitos5A[k].ListaMoviles5A[j].AcMovil,
                                Persistencia.Circuitos5A[k].ListaMoviles5A[j].EquipoUtilizadoMovil,
                                Persistencia.Circuitos5A[k].ListaMoviles5A[j].Eqp_id,
                                string.Empty,
                                string.Empty);
                            ocircuito5A.ListaMoviles5A.Add(_estacionesMoviles);
                            ocircuito5A.ListaMoviles5A[j].HaCambiado = false;
                            moviles5A[j].HaCambiado = false;
                            _hacambiado = false;
                        }
                    }
                    #endregion

                    #region Cargar estaciones Portátiles
                    if (lblPortatiles.Content.ToString() != string.Empty)
                    {
                        for (var j = 0; j < int.Parse(lblPortatiles.Content.ToString()); j++)
                        {
                            cnvMovilesPortatiles.Visibility = Visibility.Visible;
                            btnMovilesPortatiles.Visibility = Visibility.Hidden;
                            lblmovilesPortatiles.Visibility = Visibility.Visible;

                            var estacionesPortatiles = new EstacionesPortatiles5A();

                            // As with mobiles, the saved rows come from circuit 1 and go into the
                            // window-level portable panel.
                            var estCuentaPortatilesAux = Persistencia.Circuitos5A[0].ListaPortatiles5A[j];

                            estacionesPortatiles.txtIndicativoPortatiles.Text = estCuentaPortatilesAux.IndicativoPortatil;
                            estacionesPortatiles.cmbEquipoUtilizadoPortatiles.Text = estCuentaPortatilesAux.EquipoUtilizadoPortatil;
                            estacionesPortatiles.txtAC1portatiles.Text = estCuentaPortatilesAux.AcPortatil;
                            estacionesPortatiles.lblEqpId.Content = estCuentaPortatilesAux.Eqp_id;
                            stackPanelPortatiles.Children.Add(estacionesPortatiles);

                            _estacionesPortatiles = new Portatiles_5A(Persistencia.Circuitos5A[k].ListaPortatiles5A[j].IndicativoPortatil,
                                Persistencia.Circuitos5A[k].ListaPortatiles5A[j].AcPortatil,
                                Persistencia.Circuitos5A[k].ListaPortatiles5A[j].EquipoUtilizadoPortatil,
                                Persistencia.Circuitos5A[k].ListaPortatiles5A[j].Eqp_id);
                            ocircuito5A.ListaPortatiles5A.Add(_estacionesPortatiles);
                            ocircuito5A.ListaPortatiles5A[j].HaCambiado = false;
                            portatiles5A[j].HaCambiado = false;
                            _hacambiado = false;
                        }
                    }
                    #endregion
                }

                // Appending here keeps _auxCircuito5A in the same order as the tabs. Comparar
                // relies on that.
                _auxCircuito5A.Add(ocircuito5A);

                // A circuit saved as validated comes back locked: its page is disabled and the
                // editing buttons are turned off. The validate button becomes "Habilitar", so it
                // can unlock the form.
                if (lista.Validar)
                {
                    myTabItemRc5.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuardar.IsEnabled = false;
                    btnNuevoForm5A.IsEnabled = false;
                    btnEliminarForm5A.IsEnabled = false;
                    btnDuplicar.IsEnabled = false;
                }
                else
                {
                    // Validar is already false on this branch, so this assignment leaves it
                    // unchanged.
                    lista.Validar = false;
                }
                // The validate button appears only once at least one saved circuit exists. With an
                // empty list it stays hidden until a save.
                btnValidar.Visibility = Visibility.Visible;
            }
            // Any section that made the canvas visible also hides the reveal button.
            if (cnvMovilesPortatiles.Visibility == Visibility.Visible) btnMovilesPortatiles.Visibility = Visibility.Hidden;
        }

        //Preguntar si quiere guardar antes de cerrar - para no perder la información
        private void Cerrar(object sender, CancelEventArgs e)
        {
            // Brings _hacambiado up to date before deciding whether to ask the user.
            Comparar();
            // A form locked by validation closes without asking.
            if (!_hacambiado || btnValidar.Content.ToString() == "Habilitar") return;

            const string msg = "El Formulario FO-DRE-05 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.";
            const string title = "Formulario FO-DRE-05";
            const MessageBoxButton btns = MessageBoxButton.YesNoCancel;
            const MessageBoxImage icon = MessageBoxImage.Warning;
            // Yes saves and then lets the window close; No closes and discards the edits; Cancel
            // keeps the window open.
            switch (MessageBox.Show(msg, title, btns, icon))
            {
                case MessageBoxResult.Yes:
                    // This saves through Guarda directly, without the confirmation message or the
                    // baseline rebuild that the save button does. The window is closing, so
                    // neither is needed.
                    Guarda();
                    _hacambiado = false;
                    break;
                case MessageBoxResult.No:
                    break;
                case MessageBoxResult.Cancel:
                    // Setting Cancel on the closing event's arguments stops the window from
                    // closing.
                    e.Cancel = true;
                    break;
            }
        }

        //Guadar información del formulario 5A
        private void Guarda()
        {
            // Rebuilds Persistencia.Circuitos5A entirely from the screen, one circuit per tab, in
            // tab order. Nothing from the previous list is kept.
            _contarPestaña = tbCtrlForma5A.Items.Count;
            // The equipment ids are renumbered on every save. One counter runs across all
            // circuits, in this order: repeaters, fixed, mobiles, portables, beacon. So the ids
            // shown on the rows are replaced.
            var eqpId = 10431;
            // Creates the list if it does not exist yet, so clearing it and adding to it below
            // always work.
            if (Persistencia.Circuitos5A == null) Persistencia.Circuitos5A = new List<Circuito5A>();
            Persistencia.Circuitos5A.Clear();
            for (var k = 0; k < _contarPestaña; k++)
            {
                #region inicializar Circuito 5A y Lista Clase_5A
                var ocircuito5A = new Circuito5A();

                var objetos5A = new List<Clase_5A>();
                ocircuito5A.Lista5A = objetos5A;

                // Each tab's content must be a Formato5A, or this cast throws.
                var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[k]).Content;
                // The mobile and portable counts come from the window labels. So every saved
                // circuit records the same values, not just circuit 1.
                _objeto5A = new Clase_5A(myTabItemRc5.txtNCircuito.Content.ToString(),
                                         myTabItemRc5.cmbBandaFrecuencias.Text,
                                         myTabItemRc5.txtBandaTx.Text,
                                         myTabItemRc5.txtBandaRx.Text,
                                         myTabItemRc5.txtProvincia.Text,
                                         myTabItemRc5.txtCiudad.Text,
                                         myTabItemRc5.cmbModoOperacion.Text,
                                         myTabItemRc5.txtPotenciaSalida.Text,
                                         myTabItemRc5.txtAB.Text,
                                         myTabItemRc5.txtClaseEmision.Text,
                                         myTabItemRc5.lblRepetidoras.Content.ToString(),
                                         myTabItemRc5.lblFijas.Content.ToString(),
                                         lblMoviles.Content.ToString(),
                                         lblPortatiles.Content.ToString());
                ocircuito5A.Lista5A.Add(_objeto5A);
                #endregion

                #region Estaciones Repetidoras
                var repetidoras5A = new List<Repetidoras_5A>();
                ocircuito5A.ListaRepetidoras5A = repetidoras5A;

                if (myTabItemRc5.lblRepetidoras.Content.ToString() != string.Empty)
                {
                    // Reads as many rows as the label states. If the label is larger than the
                    // panel's row count, the indexer throws.
                    for (var j = 0; j < int.Parse(myTabItemRc5.lblRepetidoras.Content.ToString()); j++)
                    {
                        var estacionesRepetidoras = (EstacionesRepetidoras5A)myTabItemRc5.stackPanelRepetidoras.Children[j];
                        // The id comes from eqpId, not from the row's lblEqpId. For example, with
                        // 2 repeaters and 1 fixed station in circuit 1, they get 10431, 10432 and
                        // 10433.
                        var estRepetidoras = new Repetidoras_5A(estacionesRepetidoras.txtIndicativoRepetidoras.Text,
                                                                estacionesRepetidoras.txtACRepetidoras.Text,
                                                                estacionesRepetidoras.cmbEstructuraAsociadaRepetidoras.Text,
                                                                estacionesRepetidoras.lblAdId.Content.ToString(),
                                                                estacionesRepetidoras.lblSidId.Content.ToString(),
                                                                estacionesRepetidoras.lblTcsId.Content.ToString(),
                                                                estacionesRepetidoras.cmbAntenaAsociadaRepetidoras.Text,
                                                                estacionesRepetidoras.lblEanId.Content.ToString(),
                                                                estacionesRepetidoras.txtAntenaAsociadaRepetidoras2.Text,
                                                                estacionesRepetidoras.txtAlturaEfectivaRepetidoras.Text,
                                                                estacionesRepetidoras.cmbEquipoAsociadaRepetidoras.Text,
                                                                eqpId.ToString());
                        ocircuito5A.ListaRepetidoras5A.Add(estRepetidoras);

                        // The counter is never reset between circuits, so ids stay unique across
                        // the whole form.
                        eqpId++;
                    }
                }
                #endregion

                #region Estaciones Fijas
                var fijas5A = new List<Fijas_5A>();
                ocircuito5A.ListaFijas5A = fijas5A;

                if (myTabItemRc5.lblFijas.Content.ToString() != string.Empty)
                {
                    // Fixed stations continue the same id sequence right after this tab's
                    // repeaters.
                    for (var j = 0; j < int.Parse(myTabItemRc5.lblFijas.Content.ToString()); j++)
                    {
                        var estacionesFijas = (EstacionesFijas5A)myTabItemRc5.stackPanelFijas.Children[j];
                        var estFijas = new Fijas_5A(estacionesFijas.txtIndicativoFijas.Text,
                                                    estacionesFijas.txtACFijas.Text,
                                                    estacionesFijas.cmbEstructuraUtilizadaFijas.Text,
                                                    estacionesFijas.lblAdId.Content.ToString(),
                                                    estacionesFijas.lblSidId.Content.ToString(),
                                                    estacionesFijas.lblTcsId.Content.ToString(),
                                                    estacionesFijas.cmbAntenaUtilizadaFijas.Text,
                                                    estacionesFijas.lblEanId.Content.ToString(),
                                                    estacionesFijas.txtAntenaAsociadaFijas2.Text,
                                                    estacionesFijas.cmbEquipoUtilizadoFijas.Text,
                                                    eqpId.ToString());
                        ocircuito5A.ListaFijas5A.Add(estFijas);

                        eqpId++;
                    }
                }
                #endregion

                if (k == 0) //Estaciones Moviles solo para el Circuito 1
                {
                    #region Estaciones Móviles
                    var moviles5A = new List<Moviles_5A>();
                    ocircuito5A.ListaMoviles5A = moviles5A;

                    // Mobile rows are stored only in circuit 1. Continuing the example, 3 mobiles
                    // would take 10434 to 10436.
                    if (lblMoviles.Content.ToString() != string.Empty)
                    {
                        for (var j = 0; j < int.Parse(lblMoviles.Content.ToString()); j++)
                        {
                            // Rows are read from the window-level panel by position. Its length
                            // must match lblMoviles.
                            var estacionesMoviles = (EstacionesMoviles5A)stackPanelMoviles.Children[j];
                            var estMoviles = new Moviles_5A(estacionesMoviles.txtIndicativoMoviles.Text,
                                                            estacionesMoviles.txtAC1Moviles.Text,
                                                            estacionesMoviles.cmbEquipoUtilizadoMoviles.Text,
                                                            eqpId.ToString(),
                                                            string.Empty,
                                                            string.Empty);
                            ocircuito5A.ListaMoviles5A.Add(estMoviles);
                            // Portables follow the mobiles in the same id sequence.
                            eqpId++;
                        }
                    }
                    #endregion

                    #region Estaciones Portátiles
                    var portatiles5A = new List<Portatiles_5A>();
                    ocircuito5A.ListaPortatiles5A = portatiles5A;

                    if (lblPortatiles.Content.ToString() != string.Empty)
                    {
                        for (var j = 0; j < int.Parse(lblPortatiles.Content.ToString()); j++)
                        {
                            // Portable rows are read by position from the window-level panel, and
                            // its length must match lblPortatiles.
                            var estacionesPortatiles = (EstacionesPortatiles5A)stackPanelPortatiles.Children[j];
                            var estPortatiles = new Portatiles_5A(estacionesPortatiles.txtIndicativoPortatiles.Text,
                                                                  estacionesPortatiles.txtAC1portatiles.Text,
                                                                  estacionesPortatiles.cmbEquipoUtilizadoPortatiles.Text,
                                                                  eqpId.ToString());
                            ocircuito5A.ListaPortatiles5A.Add(estPortatiles);
                            eqpId++;
                        }
                    }
                    #endregion
                }
                // When there are mobiles, every circuit after the first gets one fixed mobile
                // entry "M1" with the next running id, unless the service type of the first
                // Lista1A entry is "MA-RU". Lista1A must hold at least one item when there are two
                // or more tabs, or this throws.
                if (k != 0 && lblMoviles.Content.ToString() != string.Empty && Persistencia.Lista1A[0].TipoServicio != "MA-RU")
                {
                    #region La estación móvil para Beacon la toma de la primera pestaña
                    var moviles5A = new List<Moviles_5A>();
                    ocircuito5A.ListaMoviles5A = moviles5A;

                    var estMoviles = new Moviles_5A("M1", "A", "G",
                                                    eqpId.ToString(),
                                                    string.Empty,
                                                    string.Empty);
                    // The beacon entry takes the next id, after this circuit's repeaters and fixed
                    // stations.
                    ocircuito5A.ListaMoviles5A.Add(estMoviles);
                    eqpId++;
                    #endregion
                }

                // Circuits are added in tab order, so index k in the saved list matches tab k.
                Persistencia.Circuitos5A.Add(ocircuito5A);
            }
        }

        //Comparar valores para saber si la información se editó - y poder guardar las modificaciones
        private void Comparar()
        {
            // Position shared by the baseline list and the tab list while walking both in step.
            var auxOcircuito = 0;
            try
            {
                // A change in the number of tabs counts as a change with no further checks. When
                // the counts are equal, each tab's values are written into its baseline objects,
                // and any HaCambiado flag that is set marks the form dirty.
                if (tbCtrlForma5A.Items.Count == _auxCircuito5A.Count)
                {
                    foreach (var unused in _auxCircuito5A)
                    {
                        var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[auxOcircuito]).Content;

                        // These assignments overwrite the baseline with the screen values. A flag
                        // that is raised stays set until a save resets it, so once an edit is
                        // detected the form stays dirty.
                        _auxCircuito5A[auxOcircuito].Lista5A[0].NCircuito = myTabItemRc5.txtNCircuito.Content.ToString();
                        _auxCircuito5A[auxOcircuito].Lista5A[0].BandaFrecuencia = myTabItemRc5.cmbBandaFrecuencias.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].BandaTX = myTabItemRc5.txtBandaTx.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].BandaRx = myTabItemRc5.txtBandaRx.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].Provincia = myTabItemRc5.txtProvincia.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].Ciudad = myTabItemRc5.txtCiudad.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].ModoOperacion = myTabItemRc5.cmbModoOperacion.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].PotenciaSalida = myTabItemRc5.txtPotenciaSalida.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].AnchuraBanda = myTabItemRc5.txtAB.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].ClaseEmision = myTabItemRc5.txtClaseEmision.Text;
                        _auxCircuito5A[auxOcircuito].Lista5A[0].NRepetidoras = myTabItemRc5.lblRepetidoras.Content.ToString();
                        _auxCircuito5A[auxOcircuito].Lista5A[0].NFijas = myTabItemRc5.lblFijas.Content.ToString();
                        // Every circuit is compared against the window-level mobile and portable
                        // labels, matching the way Guarda stores them.
                        _auxCircuito5A[auxOcircuito].Lista5A[0].NMoviles = lblMoviles.Content.ToString();
                        _auxCircuito5A[auxOcircuito].Lista5A[0].NPortatiles = lblPortatiles.Content.ToString();
                        // _hacambiado is only ever raised here. A clean comparison never clears a
                        // flag that is already set.
                        if (_auxCircuito5A[auxOcircuito].Lista5A[0].HaCambiado) _hacambiado = true;
                        #region Comparar estaciones repetidoras
                        if (myTabItemRc5.lblRepetidoras.Content.ToString() != string.Empty)
                        {
                            // The loop runs over the baseline's repeater count, not the panel's.
                            // If the panel holds fewer rows, the indexer throws and the catch
                            // below ends the comparison early.
                            for (var j = 0; j < _auxCircuito5A[auxOcircuito].ListaRepetidoras5A.Count; j++)
                            {
                                var estacionesRepetidoras = (EstacionesRepetidoras5A)myTabItemRc5.stackPanelRepetidoras.Children[j];
                                // Only these six repeater fields take part in change detection.
                                // The height and the ids are not compared.
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].IndicativoRepetidora = estacionesRepetidoras.txtIndicativoRepetidoras.Text;
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].AcRepetidora = estacionesRepetidoras.txtACRepetidoras.Text;
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].EstructuraAsociadaRepetidora = estacionesRepetidoras.cmbEstructuraAsociadaRepetidoras.Text;
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].EquipoUtilizadoRepetidora = estacionesRepetidoras.cmbEquipoAsociadaRepetidoras.Text;
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].AntenaAsociadaRepetidora1 = estacionesRepetidoras.cmbAntenaAsociadaRepetidoras.Text;
                                _auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].AntenaAsociadaRepetidora2 = estacionesRepetidoras.txtAntenaAsociadaRepetidoras2.Text;
                                if (_auxCircuito5A[auxOcircuito].ListaRepetidoras5A[j].HaCambiado) _hacambiado = true;
                            }
                        }
                        #endregion
                        #region Comparar estaciones fijas
                        if (myTabItemRc5.lblFijas.Content.ToString() != string.Empty)
                        {
                            for (var j = 0; j < _auxCircuito5A[auxOcircuito].ListaFijas5A.Count; j++)
                            {
                                var estacionesFijas = (EstacionesFijas5A)myTabItemRc5.stackPanelFijas.Children[j];
                                // Only these five fixed-station fields are compared.
                                _auxCircuito5A[auxOcircuito].ListaFijas5A[j].IndicativoFija = estacionesFijas.txtIndicativoFijas.Text;
                                _auxCircuito5A[auxOcircuito].ListaFijas5A[j].AcFija = estacionesFijas.txtACFijas.Text;
                                _auxCircuito5A[auxOcircuito].ListaFijas5A[j].EstructuraAsociadaFija = estacionesFijas.cmbEstructuraUtilizadaFijas.Text;
                                _auxCircuito5A[auxOcircuito].ListaFijas5A[j].AntenaAsociadaFija1 = estacionesFijas.cmbAntenaUtilizadaFijas.Text;
                                _auxCircuito5A[auxOcircuito].ListaFijas5A[j].AntenaAsociadaFija2 = estacionesFijas.txtAntenaAsociadaFijas2.Text;
                                if (_auxCircuito5A[auxOcircuito].ListaFijas5A[j].HaCambiado) _hacambiado = true;
                            }
                        }
                        #endregion
                        #region Comparar estaciones Móviles
                        // The shared panels are the rows of circuit 1 only; the later circuits hold
                        // the beacon mobile.
                        if (auxOcircuito == 0 && lblMoviles.Content.ToString() != string.Empty)
                        {
                            for (var j = 0; j < _auxCircuito5A[auxOcircuito].ListaMoviles5A.Count; j++)
                            {
                                var estacionesMoviles = (EstacionesMoviles5A)stackPanelMoviles.Children[j];
                                // Callsign, AC and equipment are the only mobile fields compared.
                                _auxCircuito5A[auxOcircuito].ListaMoviles5A[j].IndicativoMovil = estacionesMoviles.txtIndicativoMoviles.Text;
                                _auxCircuito5A[auxOcircuito].ListaMoviles5A[j].AcMovil = estacionesMoviles.txtAC1Moviles.Text;
                                _auxCircuito5A[auxOcircuito].ListaMoviles5A[j].EquipoUtilizadoMovil = estacionesMoviles.cmbEquipoUtilizadoMoviles.Text;
                                if (_auxCircuito5A[auxOcircuito].ListaMoviles5A[j].HaCambiado) _hacambiado = true;
                            }
                        }
                        #endregion
                        #region Comparar estaciones Portátiles
                        if (auxOcircuito == 0 && lblPortatiles.Content.ToString() != string.Empty)
                        {
                            for (var j = 0; j < _auxCircuito5A[auxOcircuito].ListaPortatiles5A.Count; j++)
                            {
                                var estacionesPortatiles = (EstacionesPortatiles5A)stackPanelPortatiles.Children[j];
                                // Callsign, AC and equipment are the only portable fields
                                // compared.
                                _auxCircuito5A[auxOcircuito].ListaPortatiles5A[j].IndicativoPortatil = estacionesPortatiles.txtIndicativoPortatiles.Text;
                                _auxCircuito5A[auxOcircuito].ListaPortatiles5A[j].AcPortatil = estacionesPortatiles.txtAC1portatiles.Text;
                                _auxCircuito5A[auxOcircuito].ListaPortatiles5A[j].EquipoUtilizadoPortatil = estacionesPortatiles.cmbEquipoUtilizadoPortatiles.Text;
                                if (_auxCircuito5A[auxOcircuito].ListaPortatiles5A[j].HaCambiado) _hacambiado = true;
                            }
                        }
                        #endregion
                        auxOcircuito++;
                    }
                }
                else _hacambiado = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged to the console and otherwise ignored. _hacambiado keeps
                // whatever value it had reached at that point.
                Console.WriteLine("Exception: {0}", ex);
            }
        }

        //Guardar
        private void BtnGuardarClick(object sender, RoutedEventArgs e)
        {
            // Saves only if Comparar finds a change. An unchanged form just falls through to the
            // button updates at the end.
            Comparar();
            if (_hacambiado)
            {
                // Guarda replaces Persistencia.Circuitos5A, so the baseline built at load no
                // longer matches it. The baseline is rebuilt below.
                Guarda();
                _hacambiado = false;
                // The old baseline is dropped before being rebuilt from the list that was just
                // saved, one entry per tab.
                _auxCircuito5A.Clear();
                for (var k = 0; k < Persistencia.Circuitos5A.Count; k++)
                {
                    // The baseline is a copy of each saved circuit, so later Comparar calls do not
                    // write screen values into Persistencia.Circuitos5A.
                    _auxCircuito5A.Add(Persistencia.Circuitos5A[k].Copia());
                    // The new baseline starts with every flag cleared, so the next Comparar only
                    // reports edits made after this save.
                    _auxCircuito5A[k].Lista5A[0].HaCambiado = false;

                    for (var j = 0; j < _auxCircuito5A[k].ListaRepetidoras5A.Count; j++)
                        _auxCircuito5A[k].ListaRepetidoras5A[j].HaCambiado = false;
                    for (var j = 0; j < _auxCircuito5A[k].ListaFijas5A.Count; j++)
                        _auxCircuito5A[k].ListaFijas5A[j].HaCambiado = false;

                    // Only circuit 1 holds the mobile and portable entries that Comparar checks,
                    // so only its flags need clearing here.
                    if (k == 0)
                    {
                        for (var j = 0; j < _auxCircuito5A[0].ListaPortatiles5A.Count; j++)
                            _auxCircuito5A[0].ListaPortatiles5A[j].HaCambiado = false;
                        for (var j = 0; j < _auxCircuito5A[0].ListaMoviles5A.Count; j++)
                            _auxCircuito5A[0].ListaMoviles5A[j].HaCambiado = false;
                    }
                    _hacambiado = false;
                }
                MessageBox.Show("Formulario FO-DRE-05 guardado", "Formulario FO-DRE-05", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // Runs whether or not anything was saved. Save stays disabled until ActivarGuardar
            // detects a change again, and validation becomes available.
            btnGuardar.IsEnabled = false;
            btnValidar.Visibility = Visibility.Visible;
        }

        //Valida que la información esté completa
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            // The button toggles between two roles by its caption. "Habilitar" unlocks the form;
            // any other caption runs validation.
            if (btnValidar.Content.ToString() == "Habilitar")
            {
                // Unlocking clears the flag on every circuit, in the loop below from the first on.
                Persistencia.Circuitos5A[0].Lista5A[0].Validar = false;
                btnValidar.Content = "Validar";
                btnValidar.Visibility = Visibility.Hidden;
                btnGuardar.IsEnabled = true;
                btnNuevoForm5A.IsEnabled = true;
                btnEliminarForm5A.IsEnabled = true;
                btnDuplicar.IsEnabled = true;
                cnvMovilesPortatiles.IsEnabled = true;
                // Tab k is assumed to exist for every saved circuit, because tabs and saved
                // circuits are kept in the same order.
                for (var k = 0; k < Persistencia.Circuitos5A.Count; k++)
                {
                    Persistencia.Circuitos5A[k].Lista5A[0].Validar = false;
                    var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[k]).Content;
                    myTabItemRc5.IsEnabled = true;
                }
            }
            else if (Persistencia.Circuitos5A.Count != 0)
            {
                // Validation checks the saved Persistencia.Circuitos5A, not the screen. Unsaved
                // edits are not seen, which is why the error text asks the user to save first.
                var errores = new List<string>();

                for (var i = 0; i < Persistencia.Circuitos5A.Count; i++)
                {
                    var lista = Persistencia.Circuitos5A[i].Lista5A[0];

                    var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[i]).Content;
                    // Every circuit after the first must have at least one repeater or fixed
                    // station. Circuit 1 is exempt.
                    if (i != 0)
                    {
                        if (Persistencia.Circuitos5A[i].ListaRepetidoras5A.Count == 0
                            && Persistencia.Circuitos5A[i].ListaFijas5A.Count == 0)
                        {
                            var errorEstacion = "Estaciones repetidoras o fijas en el Circuito " + (i + 1);
                            errores.Add(errorEstacion);
                        }
                    }

                    // A circuit in "Semidúplex" mode needs at least one repeater.
                    if (lista.ModoOperacion == "Semidúplex" && Persistencia.Circuitos5A[i].ListaRepetidoras5A.Count == 0)
                    {
                        var errorModoOperacion = "Estaciones repetidoras en el Circuito " + (i + 1);
                        errores.Add(errorModoOperacion);
                    }

                    // Each required summary field is checked for an empty string. Some of them
                    // also get their box tinted, and that tint is never cleared here.
                    if (lista.BandaRx == string.Empty)
                    {
                        var errorEmisionRx = "La frecuencia RX en el Circuito " + (i + 1);
                        errores.Add(errorEmisionRx);
                    }
                    if (lista.BandaTX == string.Empty)
                    {
                        var errorEmisionTx = "La frecuencia TX en el Circuito " + (i + 1);
                        errores.Add(errorEmisionTx);
                    }
                    if (lista.Provincia == string.Empty)
                    {
                        var errorProvincia = "La provincia(s) en el Circuito  " + (i + 1);
                        errores.Add(errorProvincia);
                        myTabItemRc5.txtProvincia.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (lista.Ciudad == string.Empty)
                    {
                        var errorProvincia = "La cuidad(es) en el Circuito  " + (i + 1);
                        errores.Add(errorProvincia);
                        myTabItemRc5.txtCiudad.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (lista.ModoOperacion == string.Empty)
                    {
                        var errorModoOperacion1 = "El modo de operación en el Circuito   " + (i + 1);
                        errores.Add(errorModoOperacion1);
                    }
                    if (lista.PotenciaSalida == string.Empty)
                    {
                        var errorPotencia = "La potencia en el Circuito  " + (i + 1);
                        errores.Add(errorPotencia);
                        myTabItemRc5.txtPotenciaSalida.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (lista.AnchuraBanda == string.Empty)
                    {
                        var errorAnchura = "La anchura de banda en el Circuito  " + (i + 1);
                        errores.Add(errorAnchura);
                        myTabItemRc5.txtAB.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (lista.ClaseEmision == string.Empty)
                    {
                        var errorClase = "La clase de emisión en el Circuito  " + (i + 1);
                        errores.Add(errorClase);
                        myTabItemRc5.txtClaseEmision.Background = Brushes.LightGoldenrodYellow;
                    }

                    // Each repeater needs a structure, antenna, height and equipment. An empty
                    // Sid_id gets its own message asking the user to pick the structure again.
                    for (var j = 0; j < Persistencia.Circuitos5A[i].ListaRepetidoras5A.Count; j++)
                    {
                        var estacionesRepetidoras = Persistencia.Circuitos5A[i].ListaRepetidoras5A[j];
                        if (estacionesRepetidoras.EstructuraAsociadaRepetidora == string.Empty)
                        {
                            var estructuraError = "La estructura asociada en la Repetidora R" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(estructuraError);
                        }
                        if (estacionesRepetidoras.Sid_id == string.Empty)
                        {
                            var estructuraError = "Vuelva a seleccionar la estructura asociada en la Repetidora R" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(estructuraError);
                        }
                        if (estacionesRepetidoras.AntenaAsociadaRepetidora1 == string.Empty)
                        {
                            var antenaError = "La antena asociada en la Repetidora R" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(antenaError);
                        }
                        if (estacionesRepetidoras.AlturaAntenaRepetidora == string.Empty)
                        {
                            var alturaError = "La altura en la Repetidora R" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(alturaError);
                        }
                        if (estacionesRepetidoras.EquipoUtilizadoRepetidora == string.Empty)
                        {
                            var equipoError = "El equipo asociado en la Repetidora R" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(equipoError);
                        }
                    }
                    // Fixed stations get the same checks as repeaters, except the antenna height.
                    for (var j = 0; j < Persistencia.Circuitos5A[i].ListaFijas5A.Count; j++)
                    {
                        var estacionesFijas = Persistencia.Circuitos5A[i].ListaFijas5A[j];
                        if (estacionesFijas.EstructuraAsociadaFija == string.Empty)
                        {
                            var estructuraError = "La estructura asociada en la Fija F" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(estructuraError);
                        }
                        if (estacionesFijas.Sid_id == string.Empty)
                        {
                            var estructuraError = "Vuelva a seleccionar la estructura asociada en la Fija F" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(estructuraError);
                        }
                        if (estacionesFijas.AntenaAsociadaFija1 == string.Empty)
                        {
                            var antenaError = "La antena asociada en la Fija F" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(antenaError);
                        }
                        if (estacionesFijas.EquipoUtilizadoFija == string.Empty)
                        {
                            var equipoError = "El equipo asociado en la Fija F" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(equipoError);
                        }
                    }
                    // The mobiles and portables of circuit 1 are checked once per circuit. With 2
                    // circuits and M2 lacking equipment, two messages appear, one naming Circuito
                    // 1 and one naming Circuito 2.
                    for (var j = 0; j < Persistencia.Circuitos5A[0].ListaMoviles5A.Count; j++)
                    {
                        var estacionesMoviles = Persistencia.Circuitos5A[0].ListaMoviles5A[j];
                        if (estacionesMoviles.EquipoUtilizadoMovil == string.Empty)
                        {
                            var equipoError = "El equipo asociado en la Móvil M" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(equipoError);
                        }
                    }
                    for (var j = 0; j < Persistencia.Circuitos5A[0].ListaPortatiles5A.Count; j++)
                    {
                        var estacionesPortatiles = Persistencia.Circuitos5A[0].ListaPortatiles5A[j];
                        if (estacionesPortatiles.EquipoUtilizadoPortatil == string.Empty)
                        {
                            var equipoError = "El equipo asociado en la portátil P" + (j + 1) + ", en el Circuito " + (i + 1);
                            errores.Add(equipoError);
                        }
                    }
                }
                // With no errors, each tab is disabled and its saved circuit is marked as
                // validated. Load uses that mark to lock the form again on the next open.
                if (errores.Count == 0)
                {
                    for (var i = 0; i < Persistencia.Circuitos5A.Count; i++)
                    {
                        var myTabItemRc5 = (Formato5A)((TabItem)tbCtrlForma5A.Items[i]).Content;
                        myTabItemRc5.IsEnabled = false;
                        Persistencia.Circuitos5A[i].Lista5A[0].Validar = true;
                    }
                    cnvMovilesPortatiles.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuardar.IsEnabled = false;
                    btnNuevoForm5A.IsEnabled = false;
                    btnEliminarForm5A.IsEnabled = false;
                    btnDuplicar.IsEnabled = false;
                    MessageBox.Show("Formulario FO-DRE-05 validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el ícono de cerrar.", "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // On failure, only circuit 1's flag is cleared, and all messages are shown in
                    // one box, one per line.
                    Persistencia.Circuitos5A[0].Lista5A[0].Validar = false;
                    var errorInformacion = string.Join(Environment.NewLine, errores.ToArray());
                    MessageBox.Show("Por favor ingrese:" + Environment.NewLine + errorInformacion + Environment.NewLine + "Si ya lo hizo asegúrese de haber guardado el Formulario",
                    "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {

                // This branch runs when the saved list is empty. Indexing element 0 then throws,
                // so the message normally comes from the catch below.
                try
                {
                    Persistencia.Circuitos5A[0].Lista5A[0].Validar = false;
                    MessageBox.Show("Por favor llene el Formulario 5A; si ya lo hizó, asegúrese de guardarlo",
                        "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception)
                {
                    MessageBox.Show("Por favor llene el Formulario 5A; si ya lo hizó, asegúrese de guardarlo",
                        "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //Activar botór guardar si se cambió información
        private void ActivarGuardar(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Mouse event handler that enables Save once Comparar reports a change. It never
            // disables Save.
            Comparar();
            if (_hacambiado)
            {
                btnGuardar.IsEnabled = true;
            }
        }

        //Mostrar las estaciones moviles y portátiles
        private void btnMovilesPortatiles_Click(object sender, RoutedEventArgs e)
        {
            // Reveals the mobile/portable canvas and hides the button used to reveal it.
            cnvMovilesPortatiles.Visibility = Visibility.Visible;
            btnMovilesPortatiles.Visibility = Visibility.Hidden;
            lblmovilesPortatiles.Visibility = Visibility.Visible;
        }

        //Duplicar: Hacer un nuevo Formulario 5A con la información escogendia la base
        private void btnDuplicar_Click(object sender, RoutedEventArgs e)
        {
            if (_contarTabItem == 0) return;

            // The selected tab's page is read before the new tab is added and focused, so it still
            // refers to the page being copied.
            var myTabItemRc5 = (Formato5A)tbCtrlForma5A.SelectedContent;
            // The new tab is built the same way as in CrearPestaña and gets its own number and
            // circuit label.
            var item = new TabItem { Header = _contarTabItem };
            tbCtrlForma5A.Items.Add(item);
            item.Focus();

            _form5A = new Formato5A();
            item.Content = _form5A;
            _form5A.txtNCircuito.Content = "C" + _contarTabItem;
            _form5A.lblEqpId.Content = _contarTabItem * 5000;
            _form5A.lblLeqNum.Content = _contarTabItem * 1500;

            _contarPestaña++;
            _contarTabItem++;
            // Only the summary fields are copied, including the UHF/VHF choice. The repeater and
            // fixed rows of the source tab are not copied.
            _form5A.cmbBandaFrecuencias.Text = myTabItemRc5.cmbBandaFrecuencias.Text;
            _form5A.txtBandaTx.Text = myTabItemRc5.txtBandaTx.Text;
            _form5A.txtBandaRx.Text = myTabItemRc5.txtBandaRx.Text;
            _form5A.txtProvincia.Text = myTabItemRc5.txtProvincia.Text;
            _form5A.txtCiudad.Text = myTabItemRc5.txtCiudad.Text;
            _form5A.cmbModoOperacion.Text = myTabItemRc5.cmbModoOperacion.Text;
            _form5A.txtPotenciaSalida.Text = myTabItemRc5.txtPotenciaSalida.Text;
            _form5A.txtAB.Text = myTabItemRc5.txtAB.Text;
            _form5A.txtClaseEmision.Text = myTabItemRc5.txtClaseEmision.Text;
            _form5A.cmbUhfVhf.Text = myTabItemRc5.cmbUhfVhf.Text;
        }
    }
}
