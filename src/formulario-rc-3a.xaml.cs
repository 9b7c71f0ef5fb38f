/*
 * Lets the user edit a list of antennas, one tab per antenna, each tab holding a Formato3A
 * control. Load rebuilds the tabs from Persistencia.Lista3A, keeps an index-aligned snapshot in
 * _auxLista3A and starts an asynchronous download of the brand list, which MostrarAntena hands to
 * every tab. Comparar copies the tab values into the snapshot and raises _hacambiado, which gates
 * saving and the close prompt. Guarda rewrites Persistencia.Lista3A from the tabs in order.
 * Validation locks the tabs, while "Habilitar" unlocks them and clears the Validar flags of the
 * link forms in Persistencia that refer to antenna codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using App_Escritorio.Clases;
// ReSharper disable InconsistentNaming


namespace App_Escritorio
{
    /// <summary>
    /// Interaction logic for Form_RC_3A
    /// </summary>
    public partial class FormularioRc3A : Window
    {
        
        #region atributos

        private readonly Funciones _ayuda = new Funciones();
        /// <summary>
        /// Its DownloadDataCompleted event is wired once in the constructor, and Load starts the
        /// only download; WebClient raises the completion on the thread that started it, so
        /// MostrarAntena can touch the controls.
        /// </summary>
        private readonly WebClient _clienteAntena = new WebClient();
        private StreamReader _readerAntena;
        /// <summary>
        /// Holds the last snapshot entry built in Load before it is added to _auxLista3A.
        /// </summary>
        private Clase_3A _objeto3A;
        /// <summary>
        /// The single brand list shared by reference: every Formato3A gets it as MARCAS, and
        /// MostrarAntena fills it and assigns it as ItemsSource once the reply arrives.
        /// </summary>
        private readonly List<string> _mensajeMa = new List<string>();
        /// <summary>
        /// Load concatenates protocolo, direccionIP and the service path with nothing in between,
        /// so protocolo must include the scheme separator and direccionIP must not end in a slash.
        /// </summary>
        private string direccionIP = System.Configuration.ConfigurationSettings.AppSettings["direccionIP"];
        private string protocolo = System.Configuration.ConfigurationSettings.AppSettings["protocolo"];
        private Formato3A form3A = new Formato3A();
        /// <summary>
        /// Next number used for a new tab's header and code; after RenombrarPestañas it is always
        /// the tab count plus one.
        /// </summary>
        private int _contarTabItem = 1; //contador tabItem para titulo
        /// <summary>
        /// Tab count as tracked by the create, rename, save and duplicate paths; duplication does
        /// nothing while it is zero.
        /// </summary>
        private int _contarPestaña; //contador tabItem para carga de info.
        /// <summary>
        /// Snapshot of the saved antennas, compared by position with the tabs, so entry i must
        /// describe tab i.
        /// </summary>
        private readonly List<Clase_3A> _auxLista3A = new List<Clase_3A>();
        /// <summary>
        /// Only Comparar sets this to true; only saving, answering Yes on close, and Load reset it.
        /// </summary>
        private bool _hacambiado;
        #endregion

        #region constructor

        public FormularioRc3A()
        {
            InitializeComponent();
            // Hooked here rather than in Load so the handler is attached once per window, before
            // any download can finish.
            _clienteAntena.DownloadDataCompleted += MostrarAntena;
        }


        #endregion

        #region metodos

        //Crea el formulario para asignar los datos de las antenas
        private void CrearPestaña()
        {
            // The header and code come from the counter before it is incremented; with two tabs
            // open, _contarTabItem is 3, giving "Antena 3" and code "A3", and the counter then
            // becomes 4.
            var newTab = new TabItem
            {
                Header = "Antena " + _contarTabItem
            };

            tbCtrlAntena.Items.Add(newTab);

            // Focusing the new tab makes it the selected one, so delete and duplicate act on it
            // next.
            newTab.Focus();

            // If the brand download hasn't finished, the shared list is still empty here;
            // MostrarAntena later sets ItemsSource on every tab.
            var formato3A = new Formato3A { MARCAS = _mensajeMa };
            newTab.Content = formato3A;

            //numeracion inicial de codigo Antena
            formato3A.txtCodigoAntena.Text = "A" + _contarTabItem;
            // New antennas start with an impedance of 50; Load and duplication overwrite it.
            formato3A.txtImpedanciaAntena.Text = "50";
            _contarPestaña++;
            _contarTabItem++;
        }


        private void MostrarAntena(object sender, DownloadDataCompletedEventArgs e)
        {
            // On a failed download nothing happens: the brand list stays empty and the cursor is
            // left unchanged.
            if (e.Error == null)
            {
                Cursor = Cursors.Arrow;
                _readerAntena = new StreamReader(new MemoryStream(e.Result));
                var respuesta = _readerAntena.ReadToEnd();
                // The reply is cut at each quote-comma-quote sequence, so the first and last
                // pieces keep whatever wraps the list; a reply such as ["X","Y"] gives `["X` and
                // `Y"]`, and each piece then goes through RemoverCaracteres.
                var separated = respuesta.Split(new[] {"\",\""}, StringSplitOptions.None);
                for (var i = 0; i < separated.Length; i++)
                {
                    var marca = _ayuda.RemoverCaracteres(string.Format("{0}", separated[i]));
                    // Brands are appended, not replaced, and the list object stays the same one
                    // that the tabs already reference.
                    _mensajeMa.Add(marca);
                }
                // Tabs made before the reply came show the list now.
                foreach (TabItem tab in tbCtrlAntena.Items)
                    ((Formato3A)tab.Content).cmbMarcaAntena.ItemsSource = _mensajeMa;
            }
        }

        //Boton para crear un nuevo formulario (Antena)
        private void BtnNuevaAntenaClick(object sender, RoutedEventArgs e)
        {
            CrearPestaña();
        }

        //Organiza los nombres y numeros de las pestañas cuando se crea o elimina
        private void RenombrarPestañas()
        {
            //reinicio contadores
            _contarPestaña = tbCtrlAntena.Items.Count;
            // Counters are rebuilt from the real tab count. Deleting the second of four tabs
            // leaves three, which are renamed "Antena 1" to "Antena 3" with codes A1 to A3, and
            // the next new tab becomes "Antena 4".
            _contarTabItem = tbCtrlAntena.Items.Count + 1;

            //RENOMBRAMIENTO DE TAB ITEM
            for (var counter = 0; counter < _contarPestaña; counter++)
            {
                var numero = counter + 1;
                //Antena 1 para abajo en pestaña.
                ((TabItem) tbCtrlAntena.Items[counter]).Header = "Antena " + numero;

                //A1 (codigo)
                var formato3A = (Formato3A) ((TabItem) tbCtrlAntena.Items[counter]).Content;
                // Codes are rewritten by position, which is why deletion first checks that no
                // later code is referenced by the link forms.
                formato3A.txtCodigoAntena.Text = "A" + numero;
                tbCtrlAntena.Items.Refresh();
            }
        }

        //Boton para eliminar un formulario (antena) siempre y cuando no esté siendo utilizada
        private void BtnEliminarAntenaClick(object sender, RoutedEventArgs e)
        {
            var puedeEliminar = true;
            // Without a selected tab there is nothing to delete.
            if (tbCtrlAntena.SelectedItem == null) return;
            // The selected tab's content is cast to Formato3A, so every tab must hold that
            // control.
            var formato3A = (Formato3A) ((TabItem) tbCtrlAntena.SelectedItem).Content;
            var codigoAntena = formato3A.txtCodigoAntena.Text;
            // Deleting renumbers every later tab, so none of them may be in use either.
            var codigos = new List<string> { codigoAntena };
            // Example: with the second of four tabs selected, codes A2, A3 and A4 are all checked,
            // because the last two would be renamed to A2 and A3.
            for (var i = tbCtrlAntena.SelectedIndex + 1; i < tbCtrlAntena.Items.Count; i++)
                codigos.Add(((Formato3A)((TabItem)tbCtrlAntena.Items[i]).Content).txtCodigoAntena.Text);

            if (codigoAntena != null)
            {
                //Verifica Lista9
                foreach (var t in Persistencia.Lista9A)
                {
                    // A 9A link blocks the delete if either of its two associated antennas matches
                    // a collected code.
                    if (codigos.Contains(t.AntenaAsociada1) || codigos.Contains(t.AntenaAsociada2))
                    {
                        puedeEliminar = false;
                    }
                }

                //Verifica Lista9B
                for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                {
                    // Within each 9B circuit, the link list is checked on its first antenna field
                    // and the fixed-station list on its second.
                    foreach (var t in Persistencia.Circuito9B[i].Lista9B)
                    {
                        if (codigos.Contains(t.AntenaAsociada1))
                        {
                            puedeEliminar = false;
                        }
                    }
                    foreach (var t in Persistencia.Circuito9B[i].ListaEstacionesFijas9B)
                    {
                        if (codigos.Contains(t.AntenaAsociada2))
                        {
                            puedeEliminar = false;
                        }
                    }
                }

                //Verifica Lista5A
                for (var i = 0; i < Persistencia.Circuitos5A.Count; i++)
                {
                    // In each 5A circuit, both repeaters and fixed stations are checked on their
                    // own antenna field.
                    foreach (var t in Persistencia.Circuitos5A[i].ListaRepetidoras5A)
                    {
                        if (codigos.Contains(t.AntenaAsociadaRepetidora1))
                        {
                            puedeEliminar = false;
                        }
                    }
                    foreach (var t in Persistencia.Circuitos5A[i].ListaFijas5A)
                    {
                        if (codigos.Contains(t.AntenaAsociadaFija1))
                        {
                            puedeEliminar = false;
                        }
                    }
                }
            }

            // The loops above don't stop early; a single match anywhere is enough to refuse the
            // delete.
            if (puedeEliminar)
            {
                //Antena x selecionado en el tab Control se elimina
                tbCtrlAntena.Items.Remove(tbCtrlAntena.SelectedItem);
                //En caso de que se elimine una pestaña se deben renombrar
                RenombrarPestañas();
            }
            else
                MessageBox.Show("Por favor asegúrese de que ni esta antena ni las que le siguen estén siendo utilizadas en los formularios de Radioenlaces");
        }

        //Guarda los datos en la lista de Antenas
        private void BtnGuardarAntenasClick(object sender, RoutedEventArgs e)
        {
            // Comparar refreshes _hacambiado first; with no changes nothing is written, but the
            // button state below still changes.
            Comparar();
            if (_hacambiado)
            {

                // Guarda replaces the stored list, then the snapshot is rebuilt so both hold the
                // same values in the same order.
                Guarda(); 
                _hacambiado = false;
                _auxLista3A.Clear();

                // The snapshot is refilled with copies of what was just stored in
                // Persistencia.Lista3A, with their change flags cleared. Later comparisons start
                // from the saved state and leave the stored entries alone.
                for (var i = 0; i < Persistencia.Lista3A.Count; i++)
                {
                    _auxLista3A.Add(Persistencia.Lista3A[i].Copia<Clase_3A>());
                    _auxLista3A[i].HaCambiado = false;
                    // Cleared for each entry; with an empty stored list it was already cleared
                    // above.
                    _hacambiado = false;
                }

                MessageBox.Show("Formulario FO-DRE-02 guardado", "Formulario FO-DRE-02", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            // The save button is disabled even when nothing was saved; ActivarGuardar enables it
            // again when a later comparison finds changes.
            btnGuardarAntenas.IsEnabled = false;
            // Validation is offered only after a save, because BtnValidarClick checks the stored
            // list, not the tabs.
            btnValidar.Visibility = Visibility.Visible;

        }

        //Guarda los datos en la lista de Antenas
        private void Guarda()
        {
            // The whole list is rebuilt from the tabs in tab order, so list index equals tab
            // index; the old entries, along with any Validar flag they held, are discarded.
            Persistencia.Lista3A.Clear();
            _contarPestaña = tbCtrlAntena.Items.Count;
            for (int counter = 0; counter < _contarPestaña; counter++)
            {
                var formato3A = (Formato3A)((TabItem)tbCtrlAntena.Items[counter]).Content;

                // In MT mode the MT combo is the visible one; its text is copied into the regular
                // combo so that one field carries the frequency range.
                if (formato3A.cmbFrecuenciasAntenaMt.Visibility == Visibility.Visible)
                    formato3A.cmbFrecuenciasAntena.Text = formato3A.cmbFrecuenciasAntenaMt.Text;

                // Arguments follow the constructor's order: code, brand id, EanIdent from
                // txtNAntena, then brand, model, range, type, impedance, polarization, gain,
                // diameter, azimuth, elevation and base height; Load builds its snapshot in the
                // same order.
                Clase_3A antena = new Clase_3A(
                    formato3A.txtCodigoAntena.Text,
                    formato3A.lblIdMarca.Content.ToString(),
                    formato3A.txtNAntena.Text,
                    formato3A.cmbMarcaAntena.Text,
                    formato3A.cmbModeloAntena.Text,
                    formato3A.cmbFrecuenciasAntena.Text,
                    formato3A.cmbTipoAntena.Text,
                    formato3A.txtImpedanciaAntena.Text,
                    formato3A.cmbPolarizacionAntena.Text,
                    formato3A.txtGananciaAntena.Text,
                    formato3A.txtDiametroAntena.Text,
                    formato3A.txtAzimutAntena.Text,
                    formato3A.txtAnguloElevacionAntena.Text,
                    formato3A.txtAlturaBaseAntena.Text
                );

                Persistencia.Lista3A.Add(antena);
            }
        }


        //Cuando se cierra el cuestionario verifica que si se hayan realizado cambios. En ese caso pregunta si se quieren guardas los cambios
        private void Cerrar(object sender, CancelEventArgs e)
        {
            // Comparar runs first so that edits made since the last mouse event are counted.
            Comparar();

            // The prompt appears when there are changes, even before the save button has been
            // enabled for them; a validated, locked form closes without asking.
            if (_hacambiado == true && btnValidar.Content.ToString() != "Habilitar")
            {
                string message = "El Formulario FO-DRE-02 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.";
                string title = "Formulario FO-DRE-02";
                MessageBoxButton buttons = MessageBoxButton.YesNoCancel;
                MessageBoxImage icon = MessageBoxImage.Warning;
                MessageBoxResult result = MessageBox.Show(message, title, buttons, icon);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // Saving on close writes Persistencia.Lista3A but doesn't rebuild the
                        // snapshot, since the window is closing.
                        Guarda();
                        _hacambiado = false;
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        // Cancelling the closing event keeps the window open with its edits
                        // intact.
                        e.Cancel = true;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Compares by position: each tab's values are written into the matching snapshot entry,
        /// and the entry's HaCambiado flag is read afterwards. A different tab count, such as after
        /// adding or deleting a tab, is treated as a change outright. This method can only raise
        /// _hacambiado, never clear it.
        /// </summary>
        public void Comparar()
        {
            int i = 0;
            if (tbCtrlAntena.Items.Count == _auxLista3A.Count)
            {
                foreach (var item in _auxLista3A)
                {
                    var formato3A = (Formato3A)((TabItem)tbCtrlAntena.Items[i]).Content;

                    item.Codigo = formato3A.txtCodigoAntena.Text;
                    // lblIdMarca must hold content here, because ToString is called on it without
                    // a null check.
                    item.IdMarca = formato3A.lblIdMarca.Content.ToString();
                    item.Marca = formato3A.cmbMarcaAntena.Text;
                    item.Modelo = formato3A.cmbModeloAntena.Text;
                    item.Tipo = formato3A.cmbTipoAntena.Text;
                    item.Impedancia = formato3A.txtImpedanciaAntena.Text;
                    item.Polarizacion = formato3A.cmbPolarizacionAntena.Text;
                    item.EanIdent = formato3A.txtNAntena.Text;
                    item.Ganancia = formato3A.txtGananciaAntena.Text;
                    // Like Guarda, this copies the MT combo text into the regular frequency combo
                    // whenever the MT combo is visible, changing the control as a side effect.
                    if (formato3A.cmbFrecuenciasAntenaMt.Visibility == Visibility.Visible)
                        formato3A.cmbFrecuenciasAntena.Text = formato3A.cmbFrecuenciasAntenaMt.Text;
                    item.RangoFrecuencias = formato3A.cmbFrecuenciasAntena.Text;
                    item.Altura = formato3A.txtAlturaBaseAntena.Text;
                    item.Angulo = formato3A.txtAnguloElevacionAntena.Text;
                    item.Azimut = formato3A.txtAzimutAntena.Text;
                    item.Diametro = formato3A.txtDiametroAntena.Text;

                    i++;
                    // The flag is read after every property of the entry has been assigned, so a
                    // change in any field counts.
                    if (item.HaCambiado) _hacambiado = true;
                }
            }
            else _hacambiado = true;
        }

        //Cuando se carga el formulario aparecen los formularios ya creados
        private void Load(object sender, RoutedEventArgs e)
        {
            // The certificate callback is installed before the download starts, so it applies to
            // that request.
            InitiateSSLTrust();
            // Validation stays hidden when the stored list is empty, because only the loop below
            // shows it.
            btnValidar.Visibility = Visibility.Hidden;
            try
            {
                // The call only starts the download; faults while it runs reach MostrarAntena
                // through e.Error, and only exceptions raised while starting it are written to the
                // console here.
                _clienteAntena.DownloadDataAsync(new Uri(protocolo + direccionIP + "/ServicioTelratia.svc/MarcaAntena"));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: {0}", ex);
            }

            for (var counter = 0; counter < Persistencia.Lista3A.Count; counter++)
            {
                var antena = Persistencia.Lista3A[counter];

                if (counter >= 0) CrearPestaña();
                // CrearPestaña assigns a header and a code from the counters; the stored values
                // then overwrite the fields, including the code.
                var formato3A = (Formato3A)((TabItem)tbCtrlAntena.Items[counter]).Content;
                formato3A.txtAlturaBaseAntena.Text = antena.Altura;
                formato3A.txtAnguloElevacionAntena.Text = antena.Angulo;
                formato3A.txtAzimutAntena.Text = antena.Azimut;
                formato3A.txtCodigoAntena.Text = antena.Codigo;
                formato3A.txtDiametroAntena.Text = antena.Diametro;
                formato3A.txtImpedanciaAntena.Text = antena.Impedancia;
                formato3A.txtNAntena.Text = antena.EanIdent;

                // An editable ComboBox keeps any text it is given, while a non-editable one only
                // selects a matching item, so IsEditable is set before each Text is assigned.
                formato3A.txtGananciaAntena.IsEditable = true;
                // An empty stored gain leaves the control's default text in place.
                if (antena.Ganancia != "")
                    formato3A.txtGananciaAntena.Text = antena.Ganancia;

                formato3A.cmbMarcaAntena.IsEditable = true;
                formato3A.cmbMarcaAntena.Text = antena.Marca;

                formato3A.cmbModeloAntena.IsEditable = true;
                formato3A.cmbModeloAntena.Text = antena.Modelo;

                formato3A.lblIdMarca.Content = antena.IdMarca;

                if (Persistencia.mt) // MT
                {
                    // In MT mode the regular combo first takes the MT combo's current text, and
                    // the MT combo then shows the stored range.
                    formato3A.cmbFrecuenciasAntena.Text = formato3A.cmbFrecuenciasAntenaMt.Text;
                    formato3A.cmbFrecuenciasAntenaMt.Text = antena.RangoFrecuencias;
                }
                else // MF
                {
                    formato3A.cmbFrecuenciasAntena.Text = antena.RangoFrecuencias;
                }

                formato3A.cmbPolarizacionAntena.Text = antena.Polarizacion;
                formato3A.cmbTipoAntena.Text = antena.Tipo;

                //Llenar lista auxiliar con la info de la antena que carga
                _objeto3A = new Clase_3A(
                    Persistencia.Lista3A[counter].Codigo,
                    Persistencia.Lista3A[counter].IdMarca,
                    Persistencia.Lista3A[counter].EanIdent,
                    Persistencia.Lista3A[counter].Marca,
                    Persistencia.Lista3A[counter].Modelo,
                    Persistencia.Lista3A[counter].RangoFrecuencias,
                    Persistencia.Lista3A[counter].Tipo,
                    Persistencia.Lista3A[counter].Impedancia,
                    Persistencia.Lista3A[counter].Polarizacion,
                    Persistencia.Lista3A[counter].Ganancia,
                    Persistencia.Lista3A[counter].Diametro,
                    Persistencia.Lista3A[counter].Azimut,
                    Persistencia.Lista3A[counter].Angulo,
                    Persistencia.Lista3A[counter].Altura
                );

                _auxLista3A.Add(_objeto3A);
                // Cleared so that a freshly loaded entry starts as unchanged.
                _auxLista3A[counter].HaCambiado = false;
                _hacambiado = false;

                // One stored antenna marked as validated locks the form: that tab and all editing
                // buttons are disabled, and the button text becomes "Habilitar".
                if (antena.Validar)
                {
                    formato3A.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuardarAntenas.IsEnabled = false;
                    btnNuevaAntena.IsEnabled = false;
                    btnEliminarAntena.IsEnabled = false;
                    btnDuplicarAntena.IsEnabled = false;
                }
                else
                {
                    antena.Validar = false;
                }

                btnValidar.Visibility = Visibility.Visible;
            }
        }

        //Boton para duplicar una antena
        private void BtnDuplicarAntenaClick(object sender, RoutedEventArgs e)
        {
            // With no tab selected, SelectedContent is null, and reading its first field throws;
            // the catch then shows the message.
            try
            {
                //se duplica
                if (_contarPestaña != 0)
                {
                    //formulario a duplicar
                    Formato3A userControlDuplicar = (Formato3A)tbCtrlAntena.SelectedContent;
                    //crea nueva pestaña
                    TabItem newTab = new TabItem
                    {
                        Header = "Antena " + _contarTabItem
                    };
                    tbCtrlAntena.Items.Add(newTab);

                    newTab.Focus();
                    Formato3A formato3A = new Formato3A { MARCAS = _mensajeMa };
                    newTab.Content = formato3A;
                    // The copy gets a new code from the counter rather than the source's code, so
                    // codes stay unique.
                    formato3A.txtCodigoAntena.Text = "A" + _contarTabItem;

                    ++_contarPestaña;
                    ++_contarTabItem;

                    //poner campos con la info del formulario duplicado
                    formato3A.cmbMarcaAntena.IsEditable = true;
                    formato3A.cmbModeloAntena.IsEditable = true;
                    formato3A.txtGananciaAntena.IsEditable = true;
                    formato3A.txtAlturaBaseAntena.Text = userControlDuplicar.txtAlturaBaseAntena.Text;
                    formato3A.txtAnguloElevacionAntena.Text = userControlDuplicar.txtAnguloElevacionAntena.Text;
                    formato3A.txtAzimutAntena.Text = userControlDuplicar.txtAzimutAntena.Text;
                    formato3A.txtDiametroAntena.Text = userControlDuplicar.txtDiametroAntena.Text;
                    formato3A.txtGananciaAntena.Text = userControlDuplicar.txtGananciaAntena.Text;
                    formato3A.txtImpedanciaAntena.Text = userControlDuplicar.txtImpedanciaAntena.Text;
                    formato3A.cmbMarcaAntena.Text = userControlDuplicar.cmbMarcaAntena.Text;
                    // The brand id is copied with the brand name so the two stay paired.
                    formato3A.lblIdMarca.Content = userControlDuplicar.lblIdMarca.Content;
                    formato3A.cmbModeloAntena.Text = userControlDuplicar.cmbModeloAntena.Text;
                    formato3A.cmbFrecuenciasAntena.Text = userControlDuplicar.cmbFrecuenciasAntena.Text;
                    // Both frequency combos are copied, so the copy is correct in either MT or MF
                    // mode.
                    formato3A.cmbFrecuenciasAntenaMt.Text = userControlDuplicar.cmbFrecuenciasAntenaMt.Text;
                    formato3A.cmbPolarizacionAntena.Text = userControlDuplicar.cmbPolarizacionAntena.Text;
                    formato3A.cmbTipoAntena.Text = userControlDuplicar.cmbTipoAntena.Text;
                    formato3A.txtNAntena.Text = userControlDuplicar.txtNAntena.Text;
                }
            }
            catch (Exception) //si no existe ninguna Antena da error que no existe una
            {
                MessageBox.Show("ERROR; CREE UNA ANTENA");
            }
        }

        //Boton para validar el formulario
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            try 
            {
                // The button text doubles as state: "Habilitar" means the form is locked, so a
                // click unlocks it; any other text means a click validates.
                if (btnValidar.Content.ToString() != "Habilitar")
                {
                    // Validation checks the saved list, not the tabs, so unsaved edits are
                    // ignored; an empty list gets its own message.
                    if (Persistencia.Lista3A.Count != 0)
                    {
                        List<string> erroresLista9A9B = new List<string>();
                        string mt = string.Empty;

                        for (int counter = 0; counter < Persistencia.Lista3A.Count; counter++)
                        {
                            Clase_3A antena = Persistencia.Lista3A[counter];
                            // Tab i is assumed to match stored entry i; if there are fewer tabs
                            // than entries, this indexing throws and the outer catch shows its
                            // message.
                            Formato3A formato3AValidar = (Formato3A)((TabItem)tbCtrlAntena.Items[counter]).Content;

                            // Each empty required field adds one line, numbered from 1, which is
                            // later joined into the error message.
                            if (antena.Marca == string.Empty)
                            {
                                string s = "La marca de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                            }
                            if (antena.Modelo == string.Empty)
                            {
                                string s = "El modelo de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                            }
                            if (antena.RangoFrecuencias == string.Empty)
                            {
                                string s = "El rango de frecuencias de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                            }
                            // In MT mode with service type "MA-RU", the range must equal the exact
                            // string "117.975-137"; Lista1A must hold an entry, or the outer catch
                            // handles the exception.
                            if (Persistencia.mt)
                                if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                                    if (antena.RangoFrecuencias != "117.975-137")
                                    {
                                        string s = "Un rango de frecuencias correcto para la Antena " + (counter + 1) + ", está fuera del rango para MOVIL AERONAUTICO";
                                        erroresLista9A9B.Add(s);
                                    }
                            if (antena.Tipo == string.Empty)
                            {
                                string s = "El tipo de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                            }
                            if (antena.Polarizacion == string.Empty)
                            {
                                string s = "La polarización de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                            }
                            if (antena.Ganancia == string.Empty)
                            {
                                string s = "La ganancia de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                                // Only gain and base height are highlighted in the tab; the other
                                // missing fields appear only in the message.
                                formato3AValidar.txtGananciaAntena.Background = Brushes.LightGoldenrodYellow;
                            }
                            if (antena.Altura == string.Empty)
                            {
                                string s = "La altura de la Antena " + (counter + 1);
                                erroresLista9A9B.Add(s);
                                formato3AValidar.txtAlturaBaseAntena.Background = Brushes.LightGoldenrodYellow;
                            }

                        }

                        // Success requires that no error line was collected; the non-short-circuit
                        // & evaluates both conditions.
                        if (erroresLista9A9B.Count == 0 & mt == string.Empty)
                        {
                            for (int counter = 0; counter < Persistencia.Lista3A.Count; counter++)
                            {
                                Formato3A formato3AValidado = (Formato3A)((TabItem)tbCtrlAntena.Items[counter]).Content;
                                formato3AValidado.IsEnabled = false;

                                // Every stored antenna is marked validated; Load relies on this
                                // flag to reopen the form locked.
                                Persistencia.Lista3A[counter].Validar = true;
                            }

                            btnValidar.Content = "Habilitar";
                            btnGuardarAntenas.IsEnabled = false;
                            btnNuevaAntena.IsEnabled = false;
                            btnEliminarAntena.IsEnabled = false;
                            btnDuplicarAntena.IsEnabled = false;

                            MessageBox.Show("Formulario FO-DRE-02 validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el ícono de cerrar.", "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            // On failure only the first stored entry is cleared.
                            Persistencia.Lista3A[0].Validar = false;
                            string stringErrores = string.Join(Environment.NewLine, erroresLista9A9B.ToArray());
                            MessageBox.Show("Por favor ingrese:" + Environment.NewLine + stringErrores + Environment.NewLine + mt + Environment.NewLine + "Por favor asegúrese de haber guardado el Formulario", "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                    }
                    else
                    {
                        MessageBox.Show("Por favor llene las antenas; si ya lo hizó, asegurese de guardarlas", "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                }
                else
                {
                    // Unlocking hides the validate button until the next save shows it again, so
                    // the antennas must be saved before they are validated again.
                    Persistencia.Lista3A[0].Validar = false;
                    btnValidar.Content = "Validar";
                    btnValidar.Visibility = Visibility.Hidden;
                    btnGuardarAntenas.IsEnabled = true;
                    btnNuevaAntena.IsEnabled = true;
                    btnDuplicarAntena.IsEnabled = true;
                    btnEliminarAntena.IsEnabled = true;

                    //ACTIVA CONTROL TAB
                    for (int counter = 0; counter < Persistencia.Lista3A.Count; counter++)
                    {
                        // Every stored antenna loses its Validar flag, and its tab is enabled
                        // again.
                        Persistencia.Lista3A[counter].Validar = false;
                        Formato3A formato3AValidar = (Formato3A)((TabItem)tbCtrlAntena.Items[counter]).Content;
                        formato3AValidar.IsEnabled = true;
                    }

                    // Desvalidar 9A o 9B si esta validado
                    if (Persistencia.Lista9A.Count != 0)
                    {
                        // The first 9A link's flag stands for the whole list; if it is set, every
                        // 9A link is cleared, since the antennas it refers to may now change.
                        if (Persistencia.Lista9A[0].Validar == true)
                        {
                            foreach (var enlace in Persistencia.Lista9A) enlace.Validar = false;
                        }
                    }
                    if (Persistencia.Circuito9B.Count != 0)
                    {
                        // Only the first 9B entry of each circuit is checked and cleared; a
                        // circuit with an empty Lista9B throws here, and the outer catch handles
                        // it.
                        if (Persistencia.Circuito9B[0].Lista9B[0].Validar == true)
                        {
                            for (var counter9B = 0; counter9B < Persistencia.Circuito9B.Count; counter9B++)
                                Persistencia.Circuito9B[counter9B].Lista9B[0].Validar = false;
                        }
                    }

                    // Desvalidar 5A si esta validado
                    if (Persistencia.Circuitos5A.Count != 0)
                    {
                        // Same pattern for 5A: only the first Lista5A entry of each circuit
                        // carries the flag that is cleared.
                        if (Persistencia.Circuitos5A[0].Lista5A[0].Validar == true)
                        {
                            for (var counter5B = 0; counter5B < Persistencia.Circuitos5A.Count; counter5B++)
                                Persistencia.Circuitos5A[counter5B].Lista5A[0].Validar = false;
                        }
                    }



                }
            }
            catch (Exception ex)
            {
                // Any exception on either path, validate or unlock, ends here with a single
                // generic message.
                MessageBox.Show("Asegúrese de crear y guardar las antenas", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sets the process-wide ServicePointManager callback, replacing any earlier one on each
        /// call; it accepts a server certificate only when the policy check reports no errors.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                //Solo se aceptan certificados sin errores de validación
                ServicePointManager.ServerCertificateValidationCallback =
                    delegate(object remitente, X509Certificate certificado, X509Chain cadena, SslPolicyErrors errores)
                    {
                        return errores == SslPolicyErrors.None;
                    };
            }
            catch (Exception ex)
            {
            }

        }



        //Activa boton cuando se hacen cambios
        private void ActivarGuardar(object sender, MouseEventArgs e)
        {
            // Runs on mouse events and enables saving once Comparar sees a change; it never
            // disables the button, which only saving does.
            Comparar();
            if (_hacambiado)
            {
                btnGuardarAntenas.IsEnabled = true;
            }

        }

        #endregion



    }
}
