/*
 * Code-behind for a WPF window that edits a list of radio equipment entries, one per tab, each tab
 * hosting a Formato4A control. On load, Main builds one tab per entry in the shared
 * Persistencia.Lista4A and keeps a separate baseline copy in _auxLista4A. Comparar writes the
 * tabs' values into that baseline and reads its change flags to decide whether a save is needed.
 * Guarda rewrites Lista4A from the tabs in tab order. Deleting a tab first checks that no 9A, 9B
 * or 5A entry refers to it or to any later tab, then renumbers every tab. Validation checks the
 * saved entries and locks the form until it is unlocked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace App_Escritorio
{
    public partial class Formulario_RC_4A : Window
    {
        /// <summary>
        /// Helper whose RemoverCaracteres cleans each piece of the downloaded equipment text in
        /// MostrarEquipo.
        /// </summary>
        private readonly App_Escritorio.Clases.Funciones _ayuda = new App_Escritorio.Clases.Funciones();
        /// <summary>
        /// Asynchronous client whose DownloadDataCompleted event is wired to MostrarEquipo in Main.
        /// </summary>
        private readonly WebClient _clienteEquipo = new WebClient();
        /// <summary>
        /// Cleaned pieces from downloads; CrearPestaña hands this list to every new Formato4A as
        /// MARCAS.
        /// </summary>
        private readonly List<string> _mensajeEquipo = new List<string>();
        /// <summary>
        /// A new reader is created over each completed download's bytes.
        /// </summary>
        private StreamReader _readerEquipo;
        /// <summary>
        /// Read from the application settings key direccionIP.
        /// </summary>
        private readonly String direccionIP = System.Configuration.ConfigurationSettings.AppSettings["direccionIP"];
        /// <summary>
        /// Number for the next tab's header and E-name; starting at 1 makes the first tab Equipo 1
        /// and E1.
        /// </summary>
        private int _contarTabItem = 1;
        /// <summary>
        /// Next equipment id shown in lblEqpId; creating or duplicating a tab increments it, and
        /// RenombrarPestañas resets it to this starting value plus the tab count.
        /// </summary>
        private int _contarEquipo = 1022431;
        /// <summary>
        /// Tab count as tracked here; renumbering and saving reassign it from Items.Count.
        /// </summary>
        private int _contarPestaña;
        /// <summary>
        /// Set to true by Comparar when the tabs differ from the baseline; only the save paths set
        /// it back to false.
        /// </summary>
        private bool _hacambiado;
        /// <summary>
        /// Holds the most recent baseline entry built in Main.
        /// </summary>
        private App_Escritorio.Clases.Clase_4A _objeto4A;
        /// <summary>
        /// Baseline of the last loaded or saved state, one entry per tab in the same order, used by
        /// Comparar.
        /// </summary>
        private readonly List<App_Escritorio.Clases.Clase_4A> _auxLista4A = new List<App_Escritorio.Clases.Clase_4A>();

        /// <summary>
        /// Constructor del clase
        /// Inicializa cada uno de los apartes del Formulario RC-4A
        /// </summary>
        public Formulario_RC_4A()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Función que agrega los diferentes parámetros a la pestaña que se crea
        /// </summary>
        private void CrearPestaña()
        {
            // Da la referencia del elemento creado
            var pestaña = new TabItem();
            // El título de cada pestaña
            pestaña.Header = "Equipo " + _contarTabItem;
            // Agrega la pestaña al Formulario de Windows
            tbCtrlEquipo.Items.Add(pestaña);
            // Enfoca la pestaña seleccionada
            pestaña.Focus();
            // Each tab gets its own Formato4A, with the shared _mensajeEquipo list passed as
            // MARCAS.
            var fp4a = new Formato4A {MARCAS = _mensajeEquipo};

            // Establece que hay una pestaña creada
            pestaña.Content = fp4a;
            // The E-name is what 9A, 9B and 5A entries use to refer to this equipment, and the
            // deletion check matches on it.
            fp4a.txtNEquipo.Text = "E" + _contarTabItem;
            // Example: with no earlier tabs, the first tab shows 1022431 and the counter then
            // moves to 1022432.
            fp4a.lblEqpId.Content = Convert.ToString(_contarEquipo);
            // Variable que establece el conteo de equipos creados
            _contarPestaña++;
            // Variable que establece la numeración de la pestaña
            _contarTabItem++;
            // Variable que establece el conteo de los Equipos
            _contarEquipo++;
        }

        private void BtnNuevoEquipoClick(object sender, RoutedEventArgs e)
        {
            // Adds a blank tab numbered after the last one.
            CrearPestaña();
        }

        private void MostrarEquipo(object sender, DownloadDataCompletedEventArgs e)
        {
            // On a failed download nothing is added and the cursor is left as it was.
            if (e.Error == null)
            {
                Cursor = Cursors.Arrow;
                // The whole byte result is read as text with StreamReader's default encoding
                // handling.
                _readerEquipo = new StreamReader(new MemoryStream(e.Result));
                var result = _readerEquipo.ReadToEnd();
                // Splits on the three-character separator quote-comma-quote, so the text "A","B"
                // yields the pieces "A and B" with the outer quotes left for RemoverCaracteres.
                var pieces = result.Split(new[] {"\",\""}, StringSplitOptions.None);

                for (var i = 0; i < pieces.Length; i++)
                {
                    var removerstring = _ayuda.RemoverCaracteres(String.Format("{0}", pieces[i]));
                    // Pieces are appended, so each completed download adds to whatever earlier
                    // ones left in the list.
                    _mensajeEquipo.Add(removerstring);
                }
            }
        }

        /// <summary>
        /// Función que permite renombrar las pestañas creadas
        /// </summary>
        private void RenombrarPestañas()
        {
            // Asigna el número de pestañas creadas
            // para el renombramiento
            _contarPestaña = tbCtrlEquipo.Items.Count;
            // The next new tab continues after the last one: with 2 tabs left it becomes Equipo 3.
            _contarTabItem = tbCtrlEquipo.Items.Count + 1;
            // Ids are reassigned in tab order from the same starting value the field uses.
            var count = 1022431;
            // Example: tabs E1, E2, E3 with E2 deleted become E1 and E2 with ids 1022431 and
            // 1022432.
            for (var i = 0; i < _contarPestaña; i++)
            {
                var j = i + 1;
                ((TabItem)tbCtrlEquipo.Items[i]).Header = "Equipo " + j;
                var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;
                fp4a.txtNEquipo.Text = "E" + j;
                fp4a.lblEqpId.Content = Convert.ToString(count);
                count++;

                // Refreshes the items so the changed headers show.
                tbCtrlEquipo.Items.Refresh();
            }
            // Leaves the counter one past the last id: with 2 tabs, 1022433.
            _contarEquipo = count;
        }

        /// <summary>
        /// A tab can be deleted only if neither its name (E1, E2, ...) nor that of a later tab,
        /// which renumbering would change, is referenced by any 9A entry, 9B circuit list or 5A
        /// circuit list. Matching is by name string, and names are positional after renumbering.
        /// </summary>
        private void BtnEliminarEquipoClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var puedeEliminar = true;
                // A missing selection or a tab whose content is not a Formato4A throws here, which
                // lands in the catch below.
                var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.SelectedItem).Content;
                var equipoSeleccionado = fp4a.txtNEquipo.Text;
                // Deleting renumbers every later tab, so none of them may be in use either.
                var equipos = new List<string> { equipoSeleccionado };
                // Example: selecting E2 out of E1 to E4 collects E2, E3 and E4.
                for (var i = tbCtrlEquipo.SelectedIndex + 1; i < tbCtrlEquipo.Items.Count; i++)
                    equipos.Add(((Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content).txtNEquipo.Text);
                if (equipoSeleccionado != null)
                {
                    // Each 9A link can name two pieces of equipment, and either one blocks
                    // deletion.
                    foreach (var f in App_Escritorio.Clases.Persistencia.Lista9A)
                    {
                        if (equipos.Contains(f.EquipoUtilizado1))
                        {
                            puedeEliminar = false;
                        }
                        if (equipos.Contains(f.EquipoUtilizado2))
                        {
                            puedeEliminar = false;
                        }
                    }

                    // In 9B circuits, EquipoUtilizado1 is checked on the link entries and
                    // EquipoUtilizado2 on the fixed stations.
                    for (var i = 0; i < App_Escritorio.Clases.Persistencia.Circuito9B.Count; i++)
                    {
                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuito9B[i].Lista9B)
                        {
                            if (equipos.Contains(f.EquipoUtilizado1))
                            {
                                puedeEliminar = false;
                            }
                        }

                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuito9B[i].ListaEstacionesFijas9B)
                        {
                            if (equipos.Contains(f.EquipoUtilizado2))
                            {
                                puedeEliminar = false;
                            }
                        }
                    }

                    // Every 5A circuit is checked across its repeater, fixed, mobile and portable
                    // station lists.
                    for (var i = 0; i < App_Escritorio.Clases.Persistencia.Circuitos5A.Count; i++)
                    {
                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuitos5A[i].ListaRepetidoras5A)
                        {
                            if (equipos.Contains(f.EquipoUtilizadoRepetidora))
                            {
                                puedeEliminar = false;
                            }
                        }

                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuitos5A[i].ListaFijas5A)
                        {
                            if (equipos.Contains(f.EquipoUtilizadoFija))
                            {
                                puedeEliminar = false;
                            }
                        }

                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuitos5A[i].ListaMoviles5A)
                        {
                            if (equipos.Contains(f.EquipoUtilizadoMovil))
                            {
                                puedeEliminar = false;
                            }
                        }

                        foreach (var f in App_Escritorio.Clases.Persistencia.Circuitos5A[i].ListaPortatiles5A)
                        {
                            if (equipos.Contains(f.EquipoUtilizadoPortatil))
                            {
                                puedeEliminar = false;
                            }
                        }
                    }
                }


                // Removal is followed by renumbering, so the remaining names again run E1 to En
                // without gaps.
                if (puedeEliminar)
                {
                    tbCtrlEquipo.Items.Remove(tbCtrlEquipo.SelectedItem);
                    RenombrarPestañas();
                }
                else
                {
                    MessageBox.Show("Por favor asegúrese de que ni este equipo ni los que le siguen estén siendo utilizados en los formularios de Radioenlaces");
                }
            }
            catch
            {
                // Any exception during the checks skips them, and the tab is removed and
                // renumbering runs anyway.
                tbCtrlEquipo.Items.Remove(tbCtrlEquipo.SelectedItem);
                RenombrarPestañas();
            }
        }

        private void BtnGuadarEquipoClick(object sender, RoutedEventArgs e)
        {
            // Updates _hacambiado; when nothing changed nothing is saved, but the save button is
            // still disabled below.
            Comparar();
            if (_hacambiado)
            {
                Guarda();
                _hacambiado = false;
                // The old baseline is discarded before being rebuilt from the saved list.
                _auxLista4A.Clear();
                // Rebuilds the baseline from copies of the just-saved Lista4A. This makes the next
                // comparison start from the saved state, with every HaCambiado flag cleared, and
                // leaves the saved entries alone.
                for (var i = 0; i < App_Escritorio.Clases.Persistencia.Lista4A.Count; i++)
                {
                    _auxLista4A.Add(App_Escritorio.Clases.Persistencia.Lista4A[i].Copia<App_Escritorio.Clases.Clase_4A>());
                    _auxLista4A[i].HaCambiado = false;
                    _hacambiado = false;
                }
                MessageBox.Show("Formulario FO-DRE-04 guardado", "Formulario FO-DRE-04", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            // Saving stays disabled until ActivarGuardar detects a new change, and Validar becomes
            // available after a save attempt.
            btnGuadarEquipo.IsEnabled = false;
            btnValidar.Visibility = Visibility.Visible;
        }

        // Función que guarda los parámetros definidos en el Formato RC-4A (Equipo)
        private void Guarda()
        {
            // Lista4A is emptied first and rebuilt from the tabs in tab order, so entry i matches
            // tab i as long as no tab fails.
            App_Escritorio.Clases.Persistencia.Lista4A.Clear();
            _contarPestaña = tbCtrlEquipo.Items.Count;
            for (var i = 0; i < _contarPestaña; i++)
            {
                var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;
                try
                {
                    // Arguments follow the Clase_4A constructor order, with the id taken from the
                    // label and the E-name from txtNEquipo.
                    var objeto =
                       new App_Escritorio.Clases.Clase_4A(fp4a.lblEqpId.Content.ToString(), fp4a.txtTipoEstacion.Text,
                            fp4a.txtCodigoEquipo.Text, fp4a.txtNEquipo.Text, fp4a.cmbMarcaEquipo.Text,
                            fp4a.cmbModeloEquipo.Text, fp4a.txtABequipo.Text, fp4a.txtSeparaciontxrxEquipo.Text,
                            fp4a.txtTipoModulacionEquipo.Text, fp4a.txtVtxEquipo.Text,
                            fp4a.cmbPotencia.Text,
                            fp4a.txtRangoOperacionEquipo.Text, fp4a.txtSensibilidadEquipo.Text,
                            fp4a.txtMaximaDesvFEquipo.Text);

                    // Agrega los valores del Equipo en un objeto
                    // y este en la lista 4A
                    App_Escritorio.Clases.Persistencia.Lista4A.Add(objeto);
                }
                catch (Exception ex)
                {
                    // A tab that fails is logged to the console and left out, which makes Lista4A
                    // shorter than the tab list.
                    Console.WriteLine("Exception: {0}", ex.ToString());
                }
            }
        }

        // Función agregada para que en caso de que se cierre el formulario, el sistema pregunte si es que se desean guardar los cambios hasta el momento
        private void Cerrar(object sender, CancelEventArgs e)
        {
            // Closing asks about saving when there are changes and the form is not locked by
            // validation. Choosing Cancel keeps the window open through e.Cancel.
            Comparar();
            // The text Habilitar means the form is validated and locked, so closing asks nothing.
            if (_hacambiado && btnValidar.Content.ToString() != "Habilitar")
            {
                const string message = "El Formulario FO-DRE-04 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.";
                const string caption = "Formulario FO-DRE-04";
                const MessageBoxButton buttons = MessageBoxButton.YesNoCancel;
                const MessageBoxImage icon = MessageBoxImage.Warning;

                switch (MessageBox.Show(message, caption, buttons, icon))
                {
                    case MessageBoxResult.Yes:
                        // Saves into Lista4A and lets the window close; the baseline is not
                        // rebuilt here.
                        Guarda();
                        _hacambiado = false;
                        break;

                    case MessageBoxResult.No:
                        // Closes without saving.
                        break;

                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        public void Comparar()
        {
            // Index of the tab paired with the current baseline entry.
            var contar = 0;
            // Equal counts let baseline entry n be compared with tab n; a different count, such as
            // 3 tabs against 2 baseline entries, counts as a change without looking at any field.
            if (tbCtrlEquipo.Items.Count == _auxLista4A.Count)
            {
                foreach (var t in _auxLista4A)
                {
                    var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[contar]).Content;
                    // The tab's current values are written into the baseline object, and its
                    // HaCambiado flag is read after all of the assignments.
                    t.EqpId = fp4a.lblEqpId.Content.ToString();
                    t.AnchodeBanda = fp4a.txtABequipo.Text;
                    t.RangoOpeeracion = fp4a.txtRangoOperacionEquipo.Text;
                    t.Codigo = fp4a.txtCodigoEquipo.Text;
                    t.Marca = fp4a.cmbMarcaEquipo.Text;
                    t.MaximaDesviacionF = fp4a.txtMaximaDesvFEquipo.Text;
                    t.Modelo = fp4a.cmbModeloEquipo.Text;
                    t.Modulacion = fp4a.txtTipoModulacionEquipo.Text;
                    t.Potencia = fp4a.cmbPotencia.Text;
                    t.Sencibilidad = fp4a.txtSensibilidadEquipo.Text;
                    t.Separaciontxrx = fp4a.txtSeparaciontxrxEquipo.Text;
                    t.Tipo = fp4a.txtTipoEstacion.Text;
                    t.Velocidadtx = fp4a.txtVtxEquipo.Text;
                    contar++;
                    // This method only ever sets _hacambiado to true, so one changed entry marks
                    // the whole form as changed.
                    if (t.HaCambiado)
                        _hacambiado = true;
                }
            }
            else
            {
                _hacambiado = true;
            }
        }

        /// <summary>
        /// Loads the stored entries into tabs and builds the baseline that Comparar uses.
        /// </summary>
        private void Main(object sender, RoutedEventArgs e)
        {
            // Esta función carga al iniciar el formulario los parámetros ingresados anteriormente
            _clienteEquipo.DownloadDataCompleted += MostrarEquipo;

            // Installs the process-wide certificate check used by HTTPS requests such as those of
            // WebClient.
            InitiateSSLTrust();

            // Validar stays hidden unless the loop below runs for at least one stored entry.
            btnValidar.Visibility = Visibility.Hidden;
            for (var i = 0; i < App_Escritorio.Clases.Persistencia.Lista4A.Count; i++)
            {
                var obj4A = App_Escritorio.Clases.Persistencia.Lista4A[i];
                if (i >= 0)
                    CrearPestaña();

                // Relies on the tab just created being at index i.
                var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;
                // The stored id replaces the one CrearPestaña assigned, though the counter has
                // still advanced by one per tab.
                fp4a.lblEqpId.Content = obj4A.EqpId;
                fp4a.txtABequipo.Text = obj4A.AnchodeBanda;
                fp4a.txtTipoEstacion.Text = obj4A.Tipo;
                // IsEditable is set before Text so a combo box can show stored text even when that
                // text is not one of its items.
                fp4a.cmbMarcaEquipo.IsEditable = true;
                fp4a.cmbMarcaEquipo.Text = obj4A.Marca;
                fp4a.cmbModeloEquipo.IsEditable = true;
                fp4a.cmbModeloEquipo.Text = obj4A.Modelo;
                fp4a.txtMaximaDesvFEquipo.Text = obj4A.MaximaDesviacionF;
                fp4a.txtTipoModulacionEquipo.Text = obj4A.Modulacion;
                fp4a.cmbPotencia.IsEditable = true;
                fp4a.cmbPotencia.Text = obj4A.Potencia;
                fp4a.txtSensibilidadEquipo.Text = obj4A.Sencibilidad;
                fp4a.txtSeparaciontxrxEquipo.Text = obj4A.Separaciontxrx;
                fp4a.txtVtxEquipo.Text = obj4A.Velocidadtx;
                fp4a.txtRangoOperacionEquipo.IsEditable = true;
                fp4a.txtRangoOperacionEquipo.Text = obj4A.RangoOpeeracion;
                fp4a.txtCodigoEquipo.Text = obj4A.Codigo;
                // The baseline gets its own Clase_4A built from the stored values, so what
                // Comparar writes into it does not reach Lista4A.
                _objeto4A = new Clases.Clase_4A(Clases.Persistencia.Lista4A[i].EqpId,
                    Clases.Persistencia.Lista4A[i].Tipo, Clases.Persistencia.Lista4A[i].Codigo,
                    Clases.Persistencia.Lista4A[i].NEquipo, Clases.Persistencia.Lista4A[i].Marca,
                    Clases.Persistencia.Lista4A[i].Modelo, Clases.Persistencia.Lista4A[i].AnchodeBanda,
                    Clases.Persistencia.Lista4A[i].Separaciontxrx, Clases.Persistencia.Lista4A[i].Modulacion,
                    Clases.Persistencia.Lista4A[i].Velocidadtx, Clases.Persistencia.Lista4A[i].Potencia,
                    Clases.Persistencia.Lista4A[i].RangoOpeeracion, Clases.Persistencia.Lista4A[i].Sencibilidad,
                    Clases.Persistencia.Lista4A[i].MaximaDesviacionF);
                _auxLista4A.Add(_objeto4A);
                _auxLista4A[i].HaCambiado = false;
                _hacambiado = false;
                // Any validated entry disables its tab and the editing buttons, and the button
                // then reads Habilitar for unlocking.
                if (obj4A.Validar)
                {
                    fp4a.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuadarEquipo.IsEnabled = false;
                    btnNuevoEquipo.IsEnabled = false;
                    btnEliminarEquipo.IsEnabled = false;
                    btnDuplicarEquipo.IsEnabled = false;
                }
                else
                {
                    obj4A.Validar = false;
                }
                btnValidar.Visibility = Visibility.Visible;
            }
        }

        private void BtnNDuplicarEquipoClick(object sender, RoutedEventArgs e)
        {
            // Nothing is duplicated while the tab counter is zero.
            if (_contarTabItem == 0) return;
            // Without a selected tab there is nothing to duplicate.
            if (tbCtrlEquipo.SelectedContent == null) return;
            // The selected tab is the source of the copied values.
            var fp4a = (Formato4A)tbCtrlEquipo.SelectedContent;
            // Da la referencia del elemento creado
            var pestaña = new TabItem();
            // El título de cada pestaña
            pestaña.Header = "Equipo " + _contarTabItem;
            // Agrega la pestaña al Formulario de Windows
            tbCtrlEquipo.Items.Add(pestaña);
            // Enfoca la pestaña seleccionada
            pestaña.Focus();
            // The copy is a new Formato4A with a fresh E-name and id; its other fields are copied
            // from the selected tab.
            var fp4a1 = new Formato4A();
            // Establece que hay una pestaña creada
            pestaña.Content = fp4a1;
            fp4a1.txtNEquipo.Text = "E" + _contarTabItem;
            fp4a1.lblEqpId.Content = Convert.ToString(_contarEquipo);
            // Variable que establece el conteo de equipos creados
            _contarPestaña++;
            // Variable que establece la numeración de la pestaña
            _contarTabItem++;
            // Variable que establece el conteo de los Equipos
            _contarEquipo++;

            // As in Main, the combo boxes are made editable before their text is set.
            fp4a1.cmbMarcaEquipo.IsEditable = true;
            fp4a1.cmbModeloEquipo.IsEditable = true;
            fp4a1.txtRangoOperacionEquipo.IsEditable = true;
            fp4a1.cmbPotencia.IsEditable = true;
            fp4a1.txtABequipo.Text = fp4a.txtABequipo.Text;
            fp4a1.txtRangoOperacionEquipo.Text = fp4a.txtRangoOperacionEquipo.Text;
            fp4a1.cmbMarcaEquipo.Text = fp4a.cmbMarcaEquipo.Text;
            fp4a1.txtMaximaDesvFEquipo.Text = fp4a.txtMaximaDesvFEquipo.Text;
            fp4a1.cmbModeloEquipo.Text = fp4a.cmbModeloEquipo.Text;
            fp4a1.txtTipoModulacionEquipo.Text = fp4a.txtTipoModulacionEquipo.Text;
            fp4a1.cmbPotencia.Text = fp4a.cmbPotencia.Text;
            fp4a1.txtSensibilidadEquipo.Text = fp4a.txtSensibilidadEquipo.Text;
            fp4a1.txtSeparaciontxrxEquipo.Text = fp4a.txtSeparaciontxrxEquipo.Text;
            fp4a1.txtTipoEstacion.Text = fp4a.txtTipoEstacion.Text;
            fp4a1.txtVtxEquipo.Text = fp4a.txtVtxEquipo.Text;
            fp4a1.txtCodigoEquipo.Text = fp4a.txtCodigoEquipo.Text;
        }

        /// <summary>
        /// Toggles between validate and unlock, based on the button's text. Unlocking clears the
        /// Validar flag on every 4A entry. It also clears the validated entries of 9A, and of each
        /// 9B and 5A circuit, so forms that depend on these entries must be validated again.
        /// </summary>
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's text is the only thing that tells the locked state from the
                // unlocked one.
                if (btnValidar.Content.ToString() == "Habilitar")
                {
                    // With an empty Lista4A this index throws, and the catch shows the
                    // create-and-save message.
                    App_Escritorio.Clases.Persistencia.Lista4A[0].Validar = false;

                    btnValidar.Content = "Validar";
                    // Unlocking hides Validar; it becomes visible again after the next save.
                    btnValidar.Visibility = Visibility.Hidden;
                    btnGuadarEquipo.IsEnabled = true;
                    btnNuevoEquipo.IsEnabled = true;
                    btnDuplicarEquipo.IsEnabled = true;
                    btnEliminarEquipo.IsEnabled = true;
                    // Assumes one tab per entry, in the same order.
                    for (var i = 0; i < App_Escritorio.Clases.Persistencia.Lista4A.Count; i++)
                    {
                        App_Escritorio.Clases.Persistencia.Lista4A[i].Validar = false;
                        var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;
                        fp4a.IsEnabled = true;
                    }
                    // RC-9A
                    if (App_Escritorio.Clases.Persistencia.Lista9A.Count != 0)
                    {
                        // The first 9A entry's flag stands for the whole list.
                        if (App_Escritorio.Clases.Persistencia.Lista9A[0].Validar)
                        {
                            foreach (var enlace in App_Escritorio.Clases.Persistencia.Lista9A) enlace.Validar = false;
                        }
                    }
                    // RC-9B
                    if (App_Escritorio.Clases.Persistencia.Circuito9B.Count != 0)
                    {
                        // Only entry 0 of each circuit's Lista9B carries the flag, and the first
                        // circuit decides whether any are cleared.
                        if (App_Escritorio.Clases.Persistencia.Circuito9B[0].Lista9B[0].Validar)
                        {
                            for (var i = 0; i < App_Escritorio.Clases.Persistencia.Circuito9B.Count; i++)
                                App_Escritorio.Clases.Persistencia.Circuito9B[i].Lista9B[0].Validar = false;
                        }
                    }
                    // RC-5A
                    if (App_Escritorio.Clases.Persistencia.Circuitos5A.Count != 0)
                    {
                        // Same scheme for 5A: entry 0 of each circuit's Lista5A, decided by the
                        // first circuit.
                        if (App_Escritorio.Clases.Persistencia.Circuitos5A[0].Lista5A[0].Validar)
                        {
                            for (var i = 0; i < App_Escritorio.Clases.Persistencia.Circuitos5A.Count; i++)
                                App_Escritorio.Clases.Persistencia.Circuitos5A[i].Lista5A[0].Validar = false;
                        }
                    }
                }
                else if (App_Escritorio.Clases.Persistencia.Lista4A.Count != 0)
                {
                    // Validation reads the saved entries, not the tabs, so unsaved edits are not
                    // seen; this is why the error message asks the user to save.
                    var error = new List<String>();
                    for (var i = 0; i < App_Escritorio.Clases.Persistencia.Lista4A.Count; i++)
                    {
                        var obj4A = App_Escritorio.Clases.Persistencia.Lista4A[i];
                        var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;

                        // Empty required fields are listed by 1-based equipment number, and some
                        // also get a yellow background on the tab's control.
                        if (obj4A.Marca == string.Empty)
                        {
                            var mensaje = "La marca del Equipo " + (i + 1);
                            error.Add(mensaje);
                        }

                        if (obj4A.Modelo == string.Empty)
                        {
                            var mensaje = "El modelo del Equipo " + (i + 1);
                            error.Add(mensaje);
                        }

                        if (obj4A.Codigo == string.Empty)
                        {
                            var mensaje = "El Indicativo de Estación" + (i + 1);
                            error.Add(mensaje);
                            fp4a.txtCodigoEquipo.Background = Brushes.LightGoldenrodYellow;
                        }

                        if (obj4A.AnchodeBanda == string.Empty)
                        {
                            var mensaje = "El ancho de banda del Equipo" + (i + 1);
                            error.Add(mensaje);
                            fp4a.txtABequipo.Background = Brushes.LightGoldenrodYellow;
                        }

                        if (obj4A.Tipo == string.Empty)
                        {
                            var mensaje = "El tipo de Estación" + (i + 1);
                            error.Add(mensaje);
                        }

                        if (obj4A.Potencia == string.Empty)
                        {
                            var mensaje = "La potencia del Equipo " + (i + 1);
                            error.Add(mensaje);
                            fp4a.cmbPotencia.Background = Brushes.LightGoldenrodYellow;
                        }

                        if (obj4A.Modulacion == string.Empty)
                        {
                            var mensaje = "La modulación del Equipo " + (i + 1);
                            error.Add(mensaje);
                            fp4a.txtTipoModulacionEquipo.Background = Brushes.LightGoldenrodYellow;
                        }
                    }
                    // With no errors every tab and Lista4A entry is marked validated, and the form
                    // locks the same way as a validated load in Main.
                    if (error.Count == 0)
                    {
                        for (var i = 0; i < App_Escritorio.Clases.Persistencia.Lista4A.Count; i++)
                        {
                            var fp4a = (Formato4A)((TabItem)tbCtrlEquipo.Items[i]).Content;
                            fp4a.IsEnabled = false;
                            App_Escritorio.Clases.Persistencia.Lista4A[i].Validar = true;
                        }
                        btnValidar.Content = "Habilitar";
                        btnGuadarEquipo.IsEnabled = false;
                        btnNuevoEquipo.IsEnabled = false;
                        btnDuplicarEquipo.IsEnabled = false;
                        btnEliminarEquipo.IsEnabled = false;

                        MessageBox.Show("Formulario Validado con éxito", "Formulario Validado", MessageBoxButton.OK,
                            MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        App_Escritorio.Clases.Persistencia.Lista4A[0].Validar = false;
                        var s = string.Join(Environment.NewLine, error.ToArray());
                        MessageBox.Show("Por favor ingrese:" + Environment.NewLine + s + Environment.NewLine + "Si ya lo hizo asegúrese de haber guardado el Formulario",
                            "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                }
                else
                {
                    App_Escritorio.Clases.Persistencia.Lista4A[0].Validar = false;
                    MessageBox.Show("Por favor llene los equipos; si ya lo hizó, asegurese de guardarlos", "Error de Validación",
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
            catch (Exception)
            {
                // Catches any indexing or cast failure from either branch.
                MessageBox.Show("Asegúrese de crear y guardar EQUIPOS", "ERROR", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Sets the process-wide ServicePointManager callback; a server certificate is accepted
        /// only when no SSL policy errors were reported.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback = delegate(object sender,
                    X509Certificate certificate,
                    X509Chain chain,
                    SslPolicyErrors sslPolicyErrors)
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mouse handler that enables saving once Comparar reports a change; it never disables the
        /// button.
        /// </summary>
        private void ActivarGuardar(object sender, MouseEventArgs e)
        {
            Comparar();
            if (_hacambiado)
            {
                btnGuadarEquipo.IsEnabled = true;
            }
        }
    }
}
