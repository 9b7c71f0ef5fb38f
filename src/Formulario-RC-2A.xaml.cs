/*
 * Runs a tabbed window in which each tab holds one Formato2A structure form, numbered in order and
 * given running ids and an "S" code. On load, FuncionMain builds one tab for each entry of
 * Persistencia.Lista2A and keeps a separate snapshot copy of each entry in _auxLista2A. Comparar
 * copies the on-screen values into that snapshot to decide whether anything changed, and that
 * result drives the Save button, saving and the prompt on close. Guarda rebuilds
 * Persistencia.Lista2A from the tabs in order. Deleting is refused while dependent forms point at
 * the structure or at a later one, and validating locks every form until the user presses
 * Habilitar again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using App_Escritorio.Clases;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace App_Escritorio
{
    public partial class Formulario_RC_2A
    {
        /// <summary>
        /// Working slot used only while FuncionMain builds the snapshot copy of each loaded entry.
        /// </summary>
        private Clase_2A _objeto2A;
        /// <summary>
        /// Comparar only ever sets this to true; it goes back to false only on load or after a
        /// save, so one detected change stays recorded until then.
        /// </summary>
        private bool _hacambiado;

        /// <summary>
        /// Tab count as tracked here; create and duplicate increase it, while RenombrarPestañas and
        /// Guarda reset it from the tab control.
        /// </summary>
        private int _contarPestaña;
        /// <summary>
        /// Next structure id to hand out. This counter and the two below advance together with
        /// _contarTabItem, and RenombrarPestañas restarts them from these same starting values.
        /// </summary>
        private int _contarEstructura = 617627;
        private int _contarDatosSitio = 21592;
        private int _contarTec = 652875;
        /// <summary>
        /// One-based number of the next tab, used for its header, its number label and its "S"
        /// registry code.
        /// </summary>
        private int _contarTabItem = 1;
        /// <summary>
        /// Snapshot of the last loaded or saved state, one object per tab in the same order;
        /// Comparar relies on that order.
        /// </summary>
        private readonly List<Clase_2A> _auxLista2A = new List<Clase_2A>();
        private readonly Funciones _ayuda = new Funciones();

        public Formulario_RC_2A()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends a tab with a fresh form and stamps it from the counters, then advances every
        /// counter. For example, the first call yields "Estructura 1", "S1" and id 617627, and the
        /// next call yields "Estructura 2", "S2" and 617628.
        /// </summary>
        public void CrearPestaña()
        {

            var nuevaPestaña = new TabItem
            {
                Header = "Estructura " + _contarTabItem
            };
            tbCtrlEstructura.Items.Add(nuevaPestaña);
            // Focusing the new tab makes it the selected one, so the user lands on the form just
            // created.
            nuevaPestaña.Focus();

            Formato2A formulario2A = new Formato2A();
            nuevaPestaña.Content = formulario2A;

            formulario2A.lblNEstructura.Content = Convert.ToString(_contarTabItem);
            formulario2A.txtRegistroEstructura.Content = "S" + _contarTabItem;

            formulario2A.lblIdEstructura.Content = Convert.ToString(_contarEstructura);
            formulario2A.lblIdSitio.Content = Convert.ToString(_contarDatosSitio);
            formulario2A.lblTcsId.Content = Convert.ToString(_contarTec);

            // The increments come after the stamping, so each counter already holds the value for
            // the next tab.
            _contarTabItem++;
            _contarPestaña++;
            _contarEstructura++;
            _contarDatosSitio++;
            _contarTec++;
        }

        private void BtnNuevaEstructuraClick(object sender, RoutedEventArgs e)
        {
            CrearPestaña();
        }

        /// <summary>
        /// Renumbers all remaining tabs from 1 after a deletion so that headers, "S" codes and ids
        /// stay contiguous, and then points the counters past the last tab.
        /// </summary>
        private void RenombrarPestañas()
        {
            _contarPestaña = tbCtrlEstructura.Items.Count;
            // With 2 tabs left, the next tab created will be number 3.
            _contarTabItem = tbCtrlEstructura.Items.Count + 1;
            // These restart at the same values as the field initializers, so tab n always receives
            // the base id plus n-1 after renumbering.
            var contarIdEstructura = 617627;
            var contarIdSitio = 21592;
            var contarIdTsc = 652875;
            for (var i = 0; i < _contarPestaña; i++)
            {
                var n = i + 1;
                ((TabItem)tbCtrlEstructura.Items[i]).Header = "Estructura "+ n;
                var formulario = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;
                formulario.lblNEstructura.Content = Convert.ToString(n);

                formulario.txtRegistroEstructura.Content = "S" + n;
                formulario.lblIdEstructura.Content = Convert.ToString(contarIdEstructura);
                formulario.lblIdSitio.Content = Convert.ToString(contarIdSitio);
                formulario.lblTcsId.Content = Convert.ToString(contarIdTsc);
                contarIdEstructura++;
                contarIdSitio++;
                contarIdTsc++;

                // Refreshing the item view makes the changed headers show.
                tbCtrlEstructura.Items.Refresh();
            }
            // Example: with tabs 1 to 3, deleting tab 2 leaves two tabs with ids 617627 and
            // 617628, and the next id becomes 617629.
            _contarEstructura = contarIdEstructura;
            _contarDatosSitio = contarIdSitio;
            _contarTec = contarIdTsc;

            


        }

        /// <summary>
        /// Deletes the selected structure tab, but only when no 9A link, 9B circuit entry or 5A
        /// repeater or fixed station refers to its code or to the code of any later tab. If the
        /// check passes, the tabs are renumbered.
        /// </summary>
        private void BtnEliminarEstructuraClick(object sender, RoutedEventArgs e)
        {
            bool validarEliminar = true;
            // Without a selected tab there is nothing to delete.
            if (tbCtrlEstructura.SelectedItem == null) return;
            Formato2A formulario2ASeleccionado = (Formato2A)((TabItem)tbCtrlEstructura.SelectedItem).Content;
            var estructuraEliminada = formulario2ASeleccionado.txtRegistroEstructura.ToString();

            if (estructuraEliminada != null)
            {

                 // The structure is matched against other forms by the second space-separated
                 // token of this text. Every usage check below compares against that token and
                 // the codes of the later tabs.
                 var partes = estructuraEliminada.Split(' ');
                 // Deleting renumbers every later tab, so none of them may be in use either.
                 var afectadas = new List<string> { partes[1] };
                 // Example: with tabs S1 to S4 and S2 selected, the list becomes {S2, S3, S4},
                 // because after deletion S3 and S4 would take the codes S2 and S3.
                 for (var i = tbCtrlEstructura.SelectedIndex + 1; i < tbCtrlEstructura.Items.Count; i++)
                     afectadas.Add(((Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content).txtRegistroEstructura.Content.ToString());

                // Every rule below only clears the flag and never sets it back, so a single match
                // anywhere blocks the deletion.
                foreach (var formulario9A in Persistencia.Lista9A)
                {
                    if (afectadas.Contains(formulario9A.EstructuraAsociada1) || afectadas.Contains(formulario9A.EstructuraAsociada2))
                    {
                        validarEliminar =  false;
                    }
                }

                for (int contar = 0; contar < Persistencia.Circuito9B.Count; contar++)
                {
                    foreach (var objeto9B in Persistencia.Circuito9B[contar].Lista9B)
                    {
                        if (afectadas.Contains(objeto9B.EstructuraAsociada1))
                        {
                            validarEliminar = false;
                        }
                    }
                    foreach (var objeto9BFija in Persistencia.Circuito9B[contar].ListaEstacionesFijas9B)
                    {
                        if (afectadas.Contains(objeto9BFija.EstructuraAsociada2))
                        {
                            validarEliminar = false;
                        }
                    }
                }

                for (int contar = 0; contar < Persistencia.Circuitos5A.Count; contar++)
                {
                    foreach (var objeto5ARepetidora in Persistencia.Circuitos5A[contar].ListaRepetidoras5A)
                    {
                        if (afectadas.Contains(objeto5ARepetidora.EstructuraAsociadaRepetidora))
                        {
                            validarEliminar = false;
                        }
                    }
                    foreach (var objeto9ARepetidoraFija in Persistencia.Circuitos5A[contar].ListaFijas5A)
                    {
                        if (afectadas.Contains(objeto9ARepetidoraFija.EstructuraAsociadaFija))
                        {
                            validarEliminar = false;
                        }
                    }
                }
                
            }

            if (validarEliminar)
            {
                // The tab is removed first so that RenombrarPestañas counts and renumbers only the
                // tabs that remain.
                tbCtrlEstructura.Items.Remove(tbCtrlEstructura.SelectedItem);
                RenombrarPestañas();
            }
            else
            {
                MessageBox.Show(@"Por favor asegúrese de que ni esta estructura ni las que le siguen estén siendo utilizadas en los formularios de Radioenlaces");
            }

           
        }
        /// <summary>
        /// Saves only when Comparar finds a difference from the snapshot. Afterwards Save is
        /// disabled and the validate button is shown in either case.
        /// </summary>
        private void BtnGuardarEstructuraClick(object sender, RoutedEventArgs e)
        {
            // Comparar must run first, because it is what can turn _hacambiado on.
            Comparar();

            if (_hacambiado)
            {
                Guarda();

                _hacambiado = false;

                // The snapshot is rebuilt from copies of the freshly saved list with every change
                // flag cleared, so the next comparison measures against what was just saved and
                // leaves the saved objects alone.
                _auxLista2A.Clear();

                for (var i = 0; i < Persistencia.Lista2A.Count; i++)
                {
                    _auxLista2A.Add(Persistencia.Lista2A[i].Copia<Clase_2A>());
                    _auxLista2A[i].HaCambiado = false;
                    _hacambiado = false;
                }

                MessageBox.Show("Formulario FO-DRE-01 guardado",
                "Formulario FO-DRE-01", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }

            // Save stays disabled until ActivarGuardar finds a new change.
            btnGuardarEstructura.IsEnabled = false;
            btnValidarEstructura.Visibility = Visibility.Visible;
               
        }


        /// <summary>
        /// Handles window closing by checking for unsaved changes with Comparar. Yes saves and
        /// closes, No closes without saving, and Cancel keeps the window open by setting e.Cancel.
        /// </summary>
        private void Cerrar(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Comparar();
            // The save prompt appears whenever there are changes, even before Save has been
            // enabled for them. A validated (locked) form closes without prompting.
            if (_hacambiado && btnValidarEstructura.Content.ToString() != "Habilitar")
            {

                var messageBoxResult = MessageBox.Show(
                "El Formulario FO-DRE-01 debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.",
                "Formulario FO-DRE-01", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                switch (messageBoxResult)
                {
                    case MessageBoxResult.Yes:
                        Guarda();
                        _hacambiado = false;
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }


        /// <summary>
        /// Detects changes by writing each tab's current values into the matching snapshot object
        /// and then reading that object's HaCambiado flag. It never clears _hacambiado.
        /// </summary>
        public void Comparar()
        {
            var contador = 0;


            // A different number of tabs and snapshot entries, as after adding or deleting a tab,
            // counts as a change without any field being compared.
            if (tbCtrlEstructura.Items.Count == _auxLista2A.Count)
            {

                foreach (var objeto2A in _auxLista2A)
                {
                    // Snapshot entry k is paired with tab k, so the tab order and the snapshot
                    // order must agree.
                    Formato2A formulario2A = (Formato2A)((TabItem)tbCtrlEstructura.Items[contador]).Content;
                    // The snapshot objects are overwritten with the screen values, so the snapshot
                    // follows the screen until a save rebuilds it.
                    objeto2A.IdEstructura = formulario2A.lblIdEstructura.Content.ToString();
                    objeto2A.SidId = formulario2A.lblIdSitio.Content.ToString();
                    objeto2A.TcsId = formulario2A.lblTcsId.Content.ToString();
                    objeto2A.TipoEstructura = formulario2A.cmbTipoEstructura.Text;
                    objeto2A.AlturaEstructura = formulario2A.txtAlturaEstructura.Text;
                    objeto2A.Provincia = formulario2A.txtProvinciaEstructura.Text;
                    objeto2A.Canton = formulario2A.cmbCanton.Text;
                    objeto2A.Parroquia = formulario2A.cmbParroquia.Text;
                    objeto2A.Localidad = formulario2A.txtLocalidad.Text;
                    objeto2A.NombreNodo = formulario2A.txtNombreNodo.Text;
                    objeto2A.GradoLatitud = formulario2A.txtLatitudGrados.Text;
                    objeto2A.MinutoLatitud = formulario2A.txtLatitudMinutos.Text;
                    objeto2A.SegundoLatitud = formulario2A.txtLatitudSegundos.Text;
                    objeto2A.UbicacionLatitud = formulario2A.cmbLatitud.Text;
                    objeto2A.GradoLongitud = formulario2A.txtLongitudGrados.Text;
                    objeto2A.MinutoLongitud = formulario2A.txtLongitudMinutos.Text;
                    objeto2A.SegundoLongitud = formulario2A.txtLongitudSegundos.Text;
                    objeto2A.RegistroEstructura = formulario2A.txtRegistroEstructura.Content.ToString();
                    objeto2A.CodigoEstructura = formulario2A.txtCodigoEs.Text;

                    contador++;
                    // The flag is read after all fields have been assigned, so a change in any one
                    // of them counts.
                    if (objeto2A.HaCambiado)
                        _hacambiado = true;
                }
            }
            else
            {
                _hacambiado = true;
            }

        }
        /// <summary>
        /// Load handler that hands over to FuncionMain.
        /// </summary>
        private void Main(object sender, RoutedEventArgs e)
        {
            FuncionMain();
        }
        /// <summary>
        /// Builds one tab for each persisted structure and fills it with the stored values. It adds
        /// a matching snapshot copy with its change flag cleared, and locks forms and buttons for
        /// entries marked as validated.
        /// </summary>
        public void FuncionMain()
        {
            // The validate button stays hidden when there is nothing to load, because only the
            // loop shows it.
            btnValidarEstructura.Visibility = Visibility.Hidden;
            for (var i = 0; i < Persistencia.Lista2A.Count; i++)
            {
                var formulario2A = Persistencia.Lista2A[i];
                var positionMapa = i;
                //Creo una pestaña por cada formulario de la lista

                if (positionMapa >= 0)
                    CrearPestaña();

                // Tab i is the one CrearPestaña just appended, which holds only if the tab control
                // had no tabs before this loop.
                Formato2A formulario2ALlenado = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;
                // The stored ids replace the ones CrearPestaña stamped from the counters, but the
                // counters have still advanced once for each loaded tab.
                formulario2ALlenado.lblIdEstructura.Content = formulario2A.IdEstructura;
                formulario2ALlenado.lblIdSitio.Content = formulario2A.SidId;
                formulario2ALlenado.lblTcsId.Content = formulario2A.TcsId;
                formulario2ALlenado.cmbTipoEstructura.Text = formulario2A.TipoEstructura;
                formulario2ALlenado.txtAlturaEstructura.Text = formulario2A.AlturaEstructura;
                formulario2ALlenado.txtProvinciaEstructura.Text = formulario2A.Provincia;
                formulario2ALlenado.cmbCanton.Text = formulario2A.Canton;
                formulario2ALlenado.cmbParroquia.Text = formulario2A.Parroquia;
                formulario2ALlenado.txtLocalidad.Text = formulario2A.Localidad;
                formulario2ALlenado.txtNombreNodo.Text = formulario2A.NombreNodo;
                formulario2ALlenado.txtLatitudGrados.Text = formulario2A.GradoLatitud;
                formulario2ALlenado.txtLatitudMinutos.Text = formulario2A.MinutoLatitud;
                formulario2ALlenado.txtLatitudSegundos.Text = formulario2A.SegundoLatitud;
                formulario2ALlenado.cmbLatitud.Text = formulario2A.UbicacionLatitud;
                formulario2ALlenado.txtLongitudGrados.Text = formulario2A.GradoLongitud;
                formulario2ALlenado.txtLongitudMinutos.Text = formulario2A.MinutoLongitud;
                formulario2ALlenado.txtLongitudSegundos.Text = formulario2A.SegundoLongitud;
                formulario2ALlenado.txtRegistroEstructura.Content = formulario2A.RegistroEstructura;
                formulario2ALlenado.txtCodigoEs.Text = formulario2A.CodigoEstructura;

                // A new object is built from the stored values, so later writes by Comparar change
                // this snapshot and not the persisted entry.
                _objeto2A =
                    new Clase_2A(Persistencia.Lista2A[i].IdEstructura,
                        Persistencia.Lista2A[i].SidId, Persistencia.Lista2A[i].TcsId,
                        Persistencia.Lista2A[i].TipoEstructura,
                        Persistencia.Lista2A[i].AlturaEstructura,
                        Persistencia.Lista2A[i].Provincia, Persistencia.Lista2A[i].Canton,
                        Persistencia.Lista2A[i].Parroquia, Persistencia.Lista2A[i].Localidad,
                        Persistencia.Lista2A[i].NombreNodo, Persistencia.Lista2A[i].GradoLatitud,
                        Persistencia.Lista2A[i].MinutoLatitud,
                        Persistencia.Lista2A[i].SegundoLatitud, Persistencia.Lista2A[i].UbicacionLatitud,
                        Persistencia.Lista2A[i].GradoLongitud, Persistencia.Lista2A[i].MinutoLongitud,
                        Persistencia.Lista2A[i].SegundoLongitud, Persistencia.Lista2A[i].RegistroEstructura,
                        Persistencia.Lista2A[i].CodigoEstructura);

                _auxLista2A.Add(_objeto2A);
                _auxLista2A[i].HaCambiado = false;
                _hacambiado = false;

                // A validated entry disables its form and puts the window in the locked state that
                // Habilitar undoes.
                if (formulario2A.Validar)
                {


                    formulario2ALlenado.IsEnabled = false;
                    btnValidarEstructura.Content = "Habilitar";
                    btnGuardarEstructura.IsEnabled = false;
                    btnNuevaEstructura.IsEnabled = false;
                    btnEliminarEstructura.IsEnabled = false;
                    btnDuplicarEstructura.IsEnabled = false;
                   
                }
                else
                {
                    formulario2A.Validar = false;
                }

                btnValidarEstructura.Visibility = Visibility.Visible;

                var codigoEs = formulario2ALlenado.txtCodigoEs.Text;
                // A structure code longer than 3 characters keeps the form disabled even when it
                // is not validated. Habilitar uses the matching test of fewer than 4 characters.
                if (codigoEs.Length > 3)
                {
                    formulario2ALlenado.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Replaces the whole persisted list with one new object per tab, built in tab order from
        /// the values on screen.
        /// </summary>
        public void Guarda()
        {
            // Clearing first means deleted tabs leave no stale entries in the list.
            Persistencia.Lista2A.Clear();

            _contarPestaña = tbCtrlEstructura.Items.Count;
            for (var i = 0; i < _contarPestaña; i++)
            {

                Formato2A formulario2A = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;
                Clase_2A objeto2A = new Clase_2A(formulario2A.lblIdEstructura.Content.ToString(),
                    formulario2A.lblIdSitio.Content.ToString(),
                    formulario2A.lblTcsId.Content.ToString(),
                    formulario2A.cmbTipoEstructura.Text,
                    formulario2A.txtAlturaEstructura.Text,
                    formulario2A.txtProvinciaEstructura.Text,
                    formulario2A.cmbCanton.Text,
                    formulario2A.cmbParroquia.Text,
                    formulario2A.txtLocalidad.Text,
                    formulario2A.txtNombreNodo.Text,
        
                    formulario2A.txtLatitudGrados.Text,
                    formulario2A.txtLatitudMinutos.Text,
                    formulario2A.txtLatitudSegundos.Text,
                    formulario2A.cmbLatitud.Text,
                    formulario2A.txtLongitudGrados.Text,
                    formulario2A.txtLongitudMinutos.Text,
                    formulario2A.txtLongitudSegundos.Text,
                    formulario2A.txtRegistroEstructura.Content.ToString(),
                    formulario2A.txtCodigoEs.Text);
                Persistencia.Lista2A.Add(objeto2A);
            }
        }

        /// <summary>
        /// Adds a tab stamped from the counters just as CrearPestaña does, and copies the selected
        /// form's type, height, coordinates, location fields and node name into it. The structure
        /// code is not copied, and the new tab receives its own "S" code and ids.
        /// </summary>
        private void BtnDuplicarEstructuraClick(object sender, RoutedEventArgs e)
        {
            if (tbCtrlEstructura.Items.Count != 0)
            {
                // The source is the selected tab's form. This runs only when at least one tab
                // exists.
                Formato2A formulario2A = (Formato2A)tbCtrlEstructura.SelectedContent;
                var nuevaPestaña = new TabItem
                {
                    Header = "Estructura " + _contarTabItem
                };
                tbCtrlEstructura.Items.Add(nuevaPestaña);
                nuevaPestaña.Focus();

                var formulario2AIgual = new Formato2A();
                nuevaPestaña.Content = formulario2AIgual;


                formulario2AIgual.lblNEstructura.Content = Convert.ToString(_contarTabItem);

                formulario2AIgual.lblIdEstructura.Content = Convert.ToString(_contarEstructura);
                formulario2AIgual.lblIdSitio.Content = Convert.ToString(_contarDatosSitio);
                formulario2AIgual.lblTcsId.Content = Convert.ToString(_contarTec);

                _contarPestaña++;
                _contarEstructura++;
                _contarDatosSitio++;
                _contarTec++;

                // The "S" code is read before _contarTabItem advances, so it matches the header
                // and number label of this tab.
                formulario2AIgual.txtRegistroEstructura.Content = "S" + _contarTabItem;

                _contarTabItem++;
                //Fin de creacion de pestaña nueva

                formulario2AIgual.cmbTipoEstructura.Text = formulario2A.cmbTipoEstructura.Text;
                formulario2AIgual.txtAlturaEstructura.Text = formulario2A.txtAlturaEstructura.Text;
                formulario2AIgual.txtLatitudGrados.Text = formulario2A.txtLatitudGrados.Text;
                formulario2AIgual.txtLatitudMinutos.Text = formulario2A.txtLatitudMinutos.Text;
                formulario2AIgual.txtLatitudSegundos.Text = formulario2A.txtLatitudSegundos.Text;
                formulario2AIgual.cmbLatitud.Text = formulario2A.cmbLatitud.Text;
                formulario2AIgual.txtLongitudGrados.Text = formulario2A.txtLongitudGrados.Text;
                formulario2AIgual.txtLongitudMinutos.Text = formulario2A.txtLongitudMinutos.Text;
                formulario2AIgual.txtLongitudSegundos.Text = formulario2A.txtLongitudSegundos.Text;
                // The province box is made editable before the copied province text is assigned to
                // it.
                formulario2AIgual.txtProvinciaEstructura.IsEditable = true;
                formulario2AIgual.txtProvinciaEstructura.Text = formulario2A.txtProvinciaEstructura.Text;
                formulario2AIgual.cmbCanton.Text = formulario2A.cmbCanton.Text;
                formulario2AIgual.cmbParroquia.Text = formulario2A.cmbParroquia.Text;
                formulario2AIgual.txtNombreNodo.Text = formulario2A.txtNombreNodo.Text;
                formulario2AIgual.txtLocalidad.Text = formulario2A.txtLocalidad.Text;
         
                
            }

        }

        /// <summary>
        /// Toggles between unlocking and validating. The button caption, "Habilitar" or not,
        /// decides which branch runs.
        /// </summary>
        private void BtnValidarEstructuraClick(object sender, RoutedEventArgs e)
        {
 
            try
            {

                // Re-enabling clears the validated flag on every structure and on the entries of
                // each dependent form list, so those forms have to be validated again.
                if (btnValidarEstructura.Content.ToString() == "Habilitar")
                {
                    // The first entry is cleared here and the loop below clears all of them,
                    // including the first again.
                    Persistencia.Lista2A[0].Validar = false;

                    btnValidarEstructura.Content = "Validar";
                    // The validate button stays hidden until a save shows it again, so the user
                    // has to save before validating again.
                    btnValidarEstructura.Visibility = Visibility.Hidden;
                    btnGuardarEstructura.IsEnabled = true;
                    btnNuevaEstructura.IsEnabled = true;
                    btnDuplicarEstructura.IsEnabled = true;
                    btnEliminarEstructura.IsEnabled = true;
                    for (var i = 0; i < Persistencia.Lista2A.Count; i++)
                    {
                        Persistencia.Lista2A[i].Validar = false;
                        var formularioAntenaHabilitar = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;
                        var codigoEs = formularioAntenaHabilitar.txtCodigoEs.Text;
                        // Forms whose structure code is longer than 3 characters stay disabled, as
                        // they are on load.
                        if (codigoEs.Length < 4)
                        {
                            formularioAntenaHabilitar.IsEnabled = true;
                        }

                    }
                    if(Persistencia.Lista9A.Count != 0)
                    {
                        if (Persistencia.Lista9A[0].Validar)
                        {
                            foreach (var enlace in Persistencia.Lista9A) enlace.Validar = false;
                        }
                    }

                    if (Persistencia.Circuito9B.Count != 0)
                    {
                        if (Persistencia.Circuito9B[0].Lista9B[0].Validar)
                        {

                            for (var i = 0; i < Persistencia.Circuito9B.Count; i++)
                                Persistencia.Circuito9B[i].Lista9B[0].Validar = false;

                        }
                    }

                    if (Persistencia.Circuitos5A.Count != 0)
                    {
                        if (Persistencia.Circuitos5A[0].Lista5A[0].Validar)
                        {

                            for (var i = 0; i < Persistencia.Circuitos5A.Count; i++)
                                Persistencia.Circuitos5A[i].Lista5A[0].Validar = false;

                        }
                    }

                }
                else
                {
                    // The checks read Persistencia.Lista2A, which holds what was last saved, and
                    // not the screen, so unsaved edits are not seen, as the error message warns.
                    if (Persistencia.Lista2A.Count != 0)
                    {

                       var listaErrores = new List<string>();
                        for (var i = 0; i < Persistencia.Lista2A.Count; i++)
                        {
                            
                            var objetoListaEstructura = Persistencia.Lista2A[i];
                            // Persisted entry i is paired with tab i to highlight empty fields.
                            var formularioEstructura = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;

                            // Each empty required field adds one line naming the field and the
                            // one-based structure number; only height, node name and locality also
                            // get a highlighted background.
                            if (objetoListaEstructura.AlturaEstructura == string.Empty)
                            {
                                var error = "La altura de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                                formularioEstructura.txtAlturaEstructura.Background = Brushes.LightGoldenrodYellow;

                            }
                            if (objetoListaEstructura.TipoEstructura == string.Empty)
                            {
                                var error = "El tipo de Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.GradoLatitud == string.Empty)
                            {
                                var error = "Los grados de la latitud de la Estructura" + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.MinutoLatitud == string.Empty)
                            {
                                var error = "Los minutos de la Latitud de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.SegundoLatitud == string.Empty)
                            {
                                var error = "Los segundos de la Latitud de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.GradoLongitud == string.Empty)
                            {
                                var error = "Los grados de la Longitud de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.MinutoLongitud == string.Empty)
                            {
                                var error = "Los minutos de la Longitud de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.SegundoLongitud == string.Empty)
                            {
                                var error = "Los segundos de la Longitud de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.Provincia == string.Empty)
                            {
                                var error = "La provincia de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.Canton == string.Empty)
                            {
                                var error = "El cantón de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            if (objetoListaEstructura.Parroquia == string.Empty)
                            {
                                var error = "La parroquia de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                            }
                            // The node name is required only while Persistencia.mdba is true.
                            if (Persistencia.mdba)
                                if (objetoListaEstructura.NombreNodo == string.Empty)
                            {
                                var error = "El nombre del nodo de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                                formularioEstructura.txtNombreNodo.Background = Brushes.LightGoldenrodYellow;
                            }
                            if (objetoListaEstructura.Localidad == string.Empty)
                            {
                                var error = "La localidad de la Estructura " + (i + 1);
                                listaErrores.Add(error);
                                formularioEstructura.txtLocalidad.Background = Brushes.LightGoldenrodYellow;
                            }
                        }

                        // Only a clean pass marks every entry as validated, disables every form
                        // and locks the buttons; any error leaves the forms editable.
                        if (listaErrores.Count == 0)
                        {
                            for (var i = 0; i < Persistencia.Lista2A.Count; i++)
                            {
                                var formularioAntena = (Formato2A)((TabItem)tbCtrlEstructura.Items[i]).Content;
                                formularioAntena.IsEnabled = false;
                                Persistencia.Lista2A[i].Validar = true;
                            }
                            btnValidarEstructura.Content = "Habilitar";
                            btnGuardarEstructura.IsEnabled = false;
                            btnNuevaEstructura.IsEnabled = false;
                            btnDuplicarEstructura.IsEnabled = false;
                            btnEliminarEstructura.IsEnabled = false;

                            MessageBox.Show(
                                "Formulario FO-DRE-01 validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el ícono de cerrar.",
                                "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        }
                        else
                        {
                            // After a failed validation the first entry is explicitly marked as
                            // not validated.
                            Persistencia.Lista2A[0].Validar = false;
                            string errores = string.Join(Environment.NewLine, listaErrores.ToArray());

                            MessageBox.Show(@"Por favor ingrese:" + Environment.NewLine + errores +
                                            Environment.NewLine + @"Si ya lo hizo asegúrese de haber guardado el Formulario", "Error de Validación",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                        }

                    }
                    else
                    {
                        Persistencia.Lista2A[0].Validar = false;
                        MessageBox.Show(@"Por favor llene las estructuras; si ya lo hizó, asegurese de guardarlas",
                            "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                }

            }
            catch (Exception)
            {
               // Any exception raised in either branch, such as indexing a list entry or a tab
               // that does not exist, ends up in this general message.
               MessageBox.Show(@"Asegúrese de crear y guardar las estructuras",
                            "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                
            }
        }

        /// <summary>
        /// Mouse handler that runs Comparar and enables Save when a change is found. It never
        /// disables Save; only saving does that.
        /// </summary>
        private void ActivarGuardar(object sender, MouseEventArgs e)
        {
            Comparar();

            if (_hacambiado)
            {
                btnGuardarEstructura.IsEnabled = true;
            }
        }
    }
}
