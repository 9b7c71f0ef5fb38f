/*
 * Code-behind of the window that brings together the land-mobile procedure forms. Its buttons open
 * each form as a modal dialog, and its menus print PDFs, save or load the whole procedure as a
 * binary file, export one XML file per circuit with its MD5 hash, and open help documents. All
 * form data is read from the static Persistencia lists, which this window inspects, clears,
 * serializes or appends to. Actualizar turns the first entry of each list into a status label and
 * icon, and other handlers then read those label texts as their gate, so it must have run before
 * saving or exporting is allowed. A timer started on load writes a temporary binary copy every ten
 * minutes, and closing offers a last save before reopening MainWindow.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;
using App_Escritorio.Clases;
using App_Escritorio.Formularios;

namespace App_Escritorio
{
    /// <summary>
    ///     Interaction logic for VentanaMovilTerrestre.xaml
    /// </summary>
    public partial class VentanaMovilTerrestre
    {
        #region Variables

        private readonly Funciones _ayuda = new Funciones();
        private readonly XML_MT _xmlMovilTerrestre = new XML_MT();
        private readonly XML_Aeronautico _xmlAeronautico = new XML_Aeronautico();
        /// <summary>
        /// Replaced with a new instance at the start of each XML export, so the id counters inside
        /// Funciones restart for every export instead of carrying over from the previous one.
        /// </summary>
        private Funciones ayuda = new Funciones();
        private Formulario_RC_1A _form1A;
        private Formulario_RC_2A _form2A;
        private FormularioRc3A _form3A;
        private Formulario_RC_4A _form4A;
        private FormularioRc5A _form5A;
        private FormularioRni _formRni;
        private AcerdaDe _acerca;
        /// <summary>
        /// Holds the MD5 text of the last exported XML file; it is only shown in a message box.
        /// </summary>
        private string _codigo;
        private Pdfs pdf;

        #endregion

        #region Constructor e Inicio de la ventana

        public VentanaMovilTerrestre()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read from the application configuration key "direccionIP" when the window is
        /// constructed.
        /// </summary>
        private string destino = System.Configuration.ConfigurationSettings.AppSettings["direccionIP"];
        /// <summary>
        /// One shared generator, so each export run draws a new number that becomes the suffix of
        /// every file name in that run.
        /// </summary>
        private Random num = new Random();
        /// <summary>
        /// Drives the periodic temporary save; it is configured and started in WindowLoaded.
        /// </summary>
        private DispatcherTimer delegadoTiempo = new DispatcherTimer();

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Excel export stays disabled until Actualizar sees forms 1A, 4A and 5A validated,
                // or until a binary file is opened.
                ExportarExcel.IsEnabled = false;
                btn_Xml.Visibility = Visibility.Hidden;
                // The handler is static, so the tick writes whatever the static Persistencia lists
                // hold at that moment, whichever window is open.
                delegadoTiempo.Tick += SalvarBinMovTerr;
                // TimeSpan(hours, minutes, seconds): zero hours, ten minutes, zero seconds, so a
                // save every ten minutes.
                delegadoTiempo.Interval = new TimeSpan(0, 10, 0);
                delegadoTiempo.Start();
            }
            catch (Exception)
            {
                MessageBox.Show("Recuerde guardar los formularios.  ", "Advertencia", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion

        #region Formulario 1-A

        /// <summary>
        /// Each form opens modally with this window as owner, so this window is blocked until the
        /// form closes; the field keeps the last instance.
        /// </summary>
        private void BtnRc1AClick(object sender, RoutedEventArgs e)
        {
            _form1A = new Formulario_RC_1A {Owner = GetWindow(this)};
            _form1A.ShowDialog();
        }

        #endregion

        #region Formulario 2-A

        private void BtnRc2AClick(object sender, RoutedEventArgs e)
        {
            _form2A = new Formulario_RC_2A {Owner = GetWindow(this)};
            _form2A.ShowDialog();
        }

        #endregion

        #region Formulario 3-A

        private void BtnRc3AClick(object sender, RoutedEventArgs e)
        {
            _form3A = new FormularioRc3A {Owner = GetWindow(this)};
            _form3A.ShowDialog();
        }

        #endregion

        #region Formulario 4-A

        private void BtnRc4AClick(object sender, RoutedEventArgs e)
        {
            _form4A = new Formulario_RC_4A {Owner = GetWindow(this)};
            _form4A.ShowDialog();
        }

        #endregion

        #region Formulario 5-A

        private void BtnRc5AClick(object sender, RoutedEventArgs e)
        {
            // Form 5A needs at least one 1A record. Otherwise only a warning is shown and the form
            // does not open.
            if (Persistencia.Lista1A.Count != 0)
            {
                _form5A = new FormularioRc5A {Owner = GetWindow(this)};
                _form5A.ShowDialog();
            }
            else
            {
                MessageBox.Show("Asegúrese de haber realizado correctamente el formulario RC-1A", "ADVERTENCIA FO-DRE-05", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion
        #region ImprimirFormulario

        /// <summary>
        /// Each print item creates a new Pdfs object and calls the generator for one form; the
        /// generator reads its data itself, since none is passed in here.
        /// </summary>
        private void MenuItemForm1AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm1A();
        }

        private void MenuItemForm2AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm2A();
        }

        private void MenuItemForm3AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm3A();
        }

        private void MenuItemForm4AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm4A();
        }

        private void MenuItemForm5AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm5A();
        }

        private void MenuItemForm15AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm15A();
        }

        /// <summary>
        /// Generates the full set of land-mobile PDFs through a single call.
        /// </summary>
        private void MenuItemTodosClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();            
            pdf.TodosMt();            
        }
        #endregion

        #region Salir

        /// <summary>
        /// Closing handler. Setting e.Cancel keeps the window open. Only lists 1A to 4A decide
        /// whether to prompt, so data held only in 5A or 15A closes without a prompt.
        /// </summary>
        private void Cerrar(object sender, CancelEventArgs e)
        {
            if (Persistencia.Lista1A.Count != 0 || Persistencia.Lista2A.Count != 0 || Persistencia.Lista3A.Count != 0 || Persistencia.Lista4A.Count != 0)
            {
                switch (MessageBox.Show("Los Formularios deben ser guardados. " +
                                                    "Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o " +
                                                    "en Cancelar para no salir.", "Trámite", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation))
                {
                    case MessageBoxResult.Yes:
                        var guardar = new SaveFileDialog();

                        // The service type of the first 1A record picks the file kind: "MA-RU"
                        // saves as .mt with base name Tramite_MA, and anything else, or an empty
                        // 1A list, saves as .rd with base name Tramite_MT.
                        if (Persistencia.Lista1A.Count != 0 && Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                        {
                            guardar.FileName = "Tramite_MA";
                            guardar.DefaultExt = ".mt";
                            guardar.Filter = "Text documents (.mt)|*.mt";
                        }
                        else
                        {
                            guardar.FileName = "Tramite_MT";
                            guardar.DefaultExt = ".rd";
                            guardar.Filter = "Text documents (.rd)|*.rd";
                        }

                        var result = guardar.ShowDialog();

                        // MainWindow opens only after a save is confirmed. A cancelled save dialog
                        // (false) cancels the close, so the user is not left without a window and
                        // without saving.
                        if (result == true)
                        {
                            Persistencia.GuardarBinMovTerr(guardar.FileName);
                            var mtMenu = new MainWindow();
                            mtMenu.Show();
                        }
                        if (result == false)
                        {
                            e.Cancel = true;
                        }
                        break;
                    // No closes without saving; the main menu window is opened again either way.
                    case MessageBoxResult.No:
                        var mTerrestreMenu = new MainWindow();
                        mTerrestreMenu.Show();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                // Nothing to save in lists 1A to 4A, so the window closes straight back to the
                // main menu.
                var mTerrestreMenu1 = new MainWindow();
                mTerrestreMenu1.Show();
            }
        }

        #endregion

        /// <summary>
        /// Appends one fixed antenna record to the 3A list. The export handlers call it when the
        /// first circuit reports mobiles, and each call adds another copy.
        /// </summary>
        private void Guarda()
        {
            var antena = new Clase_3A("G", "2391", "ANID0005", "NACIONAL", "S.M.", "", "MONOPOLO", "", "V", "3 dbd", "", "", "", "1");
            Persistencia.Lista3A.Add(antena);
        }

        /// <summary>
        /// Appends one fixed equipment record to the 4A list; like Guarda, it adds a new entry on
        /// every call.
        /// </summary>
        private void GuardaEquipo()
        {
            var equipo = new Clase_4A("1718011", "Móvil", "EMO0007", "G", "MOTOROLA", "PRO5100", "12.5", "5", "FM", "", "25", "", "", "");
            Persistencia.Lista4A.Add(equipo);
        }


        #region Menu:Archivo

        /// <summary>
        /// Aeronautical export. It builds an id structure per circuit, assigns station ids, writes
        /// one XML file per circuit with its MD5 hash, then clears all data and refreshes the
        /// status labels.
        /// </summary>
        private void XMLAeronautico_Click(object sender, RoutedEventArgs e)
        {
            // Fresh id counters, so the Eqp_id they hand out again match the 5A stations from 10431.
            ayuda = new Funciones();
            // The same random suffix is shared by every file of this run, e.g. 48213 gives
            // Aeronautico-circuito-1-48213, Aeronautico-circuito-2-48213 and so on.
            var aleatorio = num.Next();

            // Station counts come from the first 5A row of each circuit. An empty text leaves a
            // count at 0. Convert.ToInt16 throws on non-numeric text or on values above 32767, and
            // that happens before any file dialog appears.
            foreach (var c in Persistencia.Circuitos5A)
            {
                var rep = 0;
                var fij = 0;
                var por = 0;
                var mov = 0;

                var ids_MT = new IdsCircuitos5A();
                // Repeaters are never read in this aeronautical variant, so rep stays 0 for every
                // circuit.
                if (c == Persistencia.Circuitos5A[0])
                {
                    if (c.Lista5A[0].NFijas != string.Empty)
                    {
                        fij = Convert.ToInt16(c.Lista5A[0].NFijas);
                    }
                    if (c.Lista5A[0].NPortatiles != string.Empty)
                    {
                        por = Convert.ToInt16(c.Lista5A[0].NPortatiles);
                    }

                    if (c.Lista5A[0].NMoviles != string.Empty)
                    {
                        Guarda();
                        GuardaEquipo();
                        // The first mobile of the first circuit is tied to the antenna id and code
                        // added by Guarda just above, so both records point to the same antenna.
                        c.ListaMoviles5A[0].Ean_id = "2391";
                        c.ListaMoviles5A[0].AntenaMovil = "G";
                        mov = Convert.ToInt16(c.Lista5A[0].NMoviles);
                    }
                }

                // Circuits after the first keep their fixed-station count, but portables and
                // mobiles are forced to 0 even when the form gives a number.
                if (c != Persistencia.Circuitos5A[0])
                {
                    if (c.Lista5A[0].NFijas != string.Empty)
                    {
                        fij = Convert.ToInt16(c.Lista5A[0].NFijas);
                    }
                    if (c.Lista5A[0].NPortatiles != string.Empty)
                    {
                        por = 0;
                    }
                    if (c.Lista5A[0].NMoviles != string.Empty)
                    {
                        mov = 0;
                    }
                }

                // Builds the empty per-station structure sized by the four counts. Its position in
                // CircuitosIds5A matches the circuit index i used by the export loop below.
                var estrutural1A = ayuda.CrearEstructuraVaciaMt(rep, fij, por, mov);
                ids_MT.ListaDatosPorEstacion = estrutural1A;
                Persistencia.CircuitosIds5A.Add(ids_MT);
            }
            // Ids are handed out in this order: repeaters, fixed, mobiles, portables. They must
            // all be assigned before any XML is written, since the printer reads the filled
            // structure.
            ayuda.AsignarRepetidoras();
            ayuda.AsignarFijas();
            ayuda.AsignarMoviles();
            ayuda.AsignarPortatiles();
            // One save dialog per circuit. If a dialog is cancelled, only that circuit's file is
            // skipped, and an exception is shown and the loop moves on to the next circuit.
            for (var i = 0; i < Persistencia.CircuitosIds5A.Count; i++)
            {              
               var numeroCircuito = i + 1;
                try
                {
                    var guardar = new SaveFileDialog();
                    // The circuit number is one-based: index 0 gives "Aeronautico-circuito-1-…".
                    guardar.FileName = "Aeronautico-circuito-" + numeroCircuito + "-" + aleatorio;
                    guardar.DefaultExt = ".xml";
                    guardar.Filter = "Text documents (.xml)|*.xml";
                    var result = guardar.ShowDialog();
                    if (result == true)
                        {
                            string nameArchive = guardar.FileName;
                            _xmlAeronautico.ImprimirFijoMovil(nameArchive, i);

                            // The MD5 is computed on the written file and shown to the user so it
                            // can be quoted alongside the submission.
                            var calcularHash = new Clases.Hash.CalcularHash();
                            _codigo = calcularHash.CalcularArchivoHash(nameArchive, Clases.Hash.EnumAlgoritmoHashs.MD5);
                            MessageBox.Show(_codigo);
                        }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            // Data is cleared after every export, whether or not each file was saved, so the user
            // starts from empty forms.
            Persistencia.LimpiarMt();
            Actualizar();
        }

        /// <summary>
        /// Land-mobile export, the same flow as the aeronautical one, except that it also counts
        /// repeaters and gives later circuits at most one mobile.
        /// </summary>
        private void XmlClick(object sender, RoutedEventArgs e)
        {
            // Fresh id counters, so the Eqp_id they hand out again match the 5A stations from 10431.
            ayuda = new Funciones();
            var aleatorio = num.Next();

            foreach (var c in Persistencia.Circuitos5A)
            {
                var rep = 0;
                var fij = 0;
                var por = 0;
                var mov = 0;

                var ids_MT = new IdsCircuitos5A();
                if (c == Persistencia.Circuitos5A[0])
                {
                    // The first circuit takes every count from its form, so for example "2"
                    // repeaters, "3" fixed and "5" mobiles give CrearEstructuraVaciaMt(2, 3, 0, 5)
                    // when portables are empty.
                    if (c.Lista5A[0].NRepetidoras != string.Empty)
                    {
                        rep = Convert.ToInt16(c.Lista5A[0].NRepetidoras);
                    }
                    if (c.Lista5A[0].NFijas != string.Empty)
                    {
                        fij = Convert.ToInt16(c.Lista5A[0].NFijas);
                    }
                    if (c.Lista5A[0].NPortatiles != string.Empty)
                    {
                        por = Convert.ToInt16(c.Lista5A[0].NPortatiles);
                    }

                    if (c.Lista5A[0].NMoviles != string.Empty)
                    {
                        Guarda();
                        GuardaEquipo();
                        c.ListaMoviles5A[0].Ean_id = "2391";
                        c.ListaMoviles5A[0].AntenaMovil = "G";
                        mov = Convert.ToInt16(c.Lista5A[0].NMoviles);
                    }
                }

                // Later circuits keep repeaters and fixed stations and force portables to 0.
                if (c != Persistencia.Circuitos5A[0])
                {
                    if (c.Lista5A[0].NRepetidoras != string.Empty)
                    {
                        rep = Convert.ToInt16(c.Lista5A[0].NRepetidoras);
                    }
                    if (c.Lista5A[0].NFijas != string.Empty)
                    {
                        fij = Convert.ToInt16(c.Lista5A[0].NFijas);
                    }
                    if (c.Lista5A[0].NPortatiles != string.Empty)
                    {
                        por = 0;
                    }
                    if (c.Lista5A[0].NMoviles != string.Empty)
                    {
                        // A later circuit with listed mobiles gets exactly one mobile slot, linked
                        // to the same antenna as the first circuit. With no listed mobiles it gets
                        // 0, even if NMoviles has text.
                        if (c.ListaMoviles5A.Count != 0)
                        {
                            c.ListaMoviles5A[0].Ean_id = "2391";
                            c.ListaMoviles5A[0].AntenaMovil = "G";
                            mov = 1;
                        }
                        else
                            mov = 0;
                    }
                }

                var estrutural1A = ayuda.CrearEstructuraVaciaMt(rep, fij, por, mov);
                ids_MT.ListaDatosPorEstacion = estrutural1A;
                Persistencia.CircuitosIds5A.Add(ids_MT);
            }
            ayuda.AsignarRepetidoras();
            ayuda.AsignarFijas();
            ayuda.AsignarMoviles();
            ayuda.AsignarPortatiles();
            // Each index i corresponds to one circuit, in the order the circuits were added to
            // CircuitosIds5A above.
            for (var i = 0; i < Persistencia.CircuitosIds5A.Count; i++)
            {
                
                var numeroCircuito = i + 1;

                try
                {
                    var guardar = new SaveFileDialog();
                    // For example, the second circuit with suffix 7731 gets the default name
                    // MT-circuito-2-7731.xml.
                    guardar.FileName = "MT-circuito-" + numeroCircuito + "-" + aleatorio;
                    guardar.DefaultExt = ".xml";
                    guardar.Filter = "Text documents (.xml)|*.xml";

                    var result = guardar.ShowDialog();
                    if (result == true)
                    {
                        string nameArchive = guardar.FileName;
                        _xmlMovilTerrestre.ImprimirFijoMovil(nameArchive, i);

                        var calcularHash = new Clases.Hash.CalcularHash();
                        _codigo = calcularHash.CalcularArchivoHash(nameArchive, Clases.Hash.EnumAlgoritmoHashs.MD5);
                        MessageBox.Show(_codigo);                         
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            // Clearing also empties CircuitosIds5A, so a second export does not append to the
            // previous run's structures.
            Persistencia.LimpiarMt();
            Actualizar();
        }

        /// <summary>
        /// Saves only when the 1A label reads "Validado y Guardado", so it relies on Actualizar
        /// having run. That label is set only when 1A has an entry, which makes Lista1A[0] safe to
        /// read here.
        /// </summary>
        private void GuardarBinarioClick(object sender, RoutedEventArgs e)
        {
            if (txt1.Text == "Validado y Guardado")
            {
                var guardar = new SaveFileDialog();

                // The same extension rule as on close: "MA-RU" saves as .mt, and every other
                // service type saves as .rd.
                if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                {
                    guardar.FileName = "Tramite_MA";
                    guardar.DefaultExt = ".mt";
                    guardar.Filter = "Text documents (.mt)|*.mt";
                    var result = guardar.ShowDialog();
                    if (result == true)
                    {
                        Persistencia.GuardarBinMovTerr(guardar.FileName);
                    }
                }
                else
                {
                    var guardar1 = new SaveFileDialog();
                    guardar1.FileName = "Tramite_MT";
                    guardar1.DefaultExt = ".rd";
                    guardar1.Filter = "Text documents (.rd)|*.rd";
                    var result = guardar1.ShowDialog();
                    if (result == true)
                    {
                        Persistencia.GuardarBinMovTerr(guardar1.FileName);
                    }
                }
            }
            else
            {
                MessageBox.Show("Por favor guarde y valide al menos el Formulario RC-1A", "ERROR");
            }
        }

        /// <summary>
        /// Opens a .mt or .rd procedure file and replaces the current data with its contents.
        /// </summary>
        private void AbrirBinarioClick(object sender, RoutedEventArgs e)
        {
            var abrir = new OpenFileDialog();
            abrir.Filter = "Text documents (*.mt,*.rd)|*.mt;*.rd|Text documents (*.mt)|*.mt|Text documents (*.rd)|*.rd";
            var result = abrir.ShowDialog();
            if (result == true)
            {
                // Clearing first means the loaded file replaces the current forms rather than
                // adding to them.
                Persistencia.LimpiarMt();
                Persistencia.LeerBinMovTerr(abrir.FileName);
            }
            // The Excel export is enabled even when the open dialog is cancelled. The next
            // Actualizar sets it again from the status labels.
            ExportarExcel.IsEnabled = true;
        }

        #endregion

        #region Menu:Nuevo

        /// <summary>
        /// Starts a new procedure: it drops all in-memory forms and sets every label back to
        /// "Vacío".
        /// </summary>
        private void BtnNuevoClick(object sender, RoutedEventArgs e)
        {
            Persistencia.LimpiarMt();
            Actualizar();
        }

        #endregion

        #region Menu:Salir

        /// <summary>
        /// Close raises the closing handler, so the save prompt still applies.
        /// </summary>
        private void SalirClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Menu:IrSitio

        /// <summary>
        /// Opens the institution's web site in the default browser.
        /// </summary>
        private void IrPágina(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.jallevik.gob.ec/");
        }

        #endregion

        /// <summary>
        /// When the working directory lies under a bin folder, the path climbs two levels to reach
        /// the Templates folder. Otherwise Templates is resolved relative to the working directory.
        /// </summary>
        private void InstructivoRniClick(object sender, RoutedEventArgs e)
        {
            var proceso = new System.Diagnostics.Process();
            // The PDF is started as a document, so it opens in whatever program is associated with
            // its extension.
            proceso.StartInfo = new System.Diagnostics.ProcessStartInfo(
            (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Instructivo_RNI.pdf");
            proceso.Start();
        }

        /// <summary>
        /// Opens the usage manual PDF through the same bin-relative path rule as the RNI guide.
        /// </summary>
        private void ManualdeUso(object sender, RoutedEventArgs e)
        {
            var proceso = new System.Diagnostics.Process();
            proceso.StartInfo = new System.Diagnostics.ProcessStartInfo(
            (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\INSTRUCTIVO MT.pdf");
            proceso.Start();
        }

        // Método para la salvar la variables en formato binario con mecanismo de tiempo      
        public static void SalvarBinMovTerr(object sender, EventArgs e)
        {
            // Any failure, such as a missing Temporal folder, only shows the reminder to save; the
            // timer keeps running and tries again on the next tick.
            try
            {
                // The container takes the same list references as Persistencia, so it serializes
                // the live data without building a separate copy of it.
                var pb = new PersistenciaBinaria();
                pb.Lista1A = Persistencia.Lista1A;
                pb.Lista1B = Persistencia.Lista1B;
                pb.Lista2A = Persistencia.Lista2A;
                pb.Lista3A = Persistencia.Lista3A;
                pb.Lista4A = Persistencia.Lista4A;
                pb.Circuitos5A = Persistencia.Circuitos5A;
                pb.Lista15A = Persistencia.Lista15A;
                // File.Create overwrites the same temporary file on every tick, so only the latest
                // snapshot is kept.
                var fileStream = File.Create(Environment.CurrentDirectory + @"\Temporal\MT_temporal.rd");
                var serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                serializer.Serialize(fileStream, pb);
                fileStream.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Recuerde guardar los formularios.  ", "Advertencia", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #region Form 15A / XML /Control de errores


        private void BtnRc15AClick(object sender, RoutedEventArgs e)
        {
            // Form 15A needs at least one record in each of 1A, 2A, 3A and 4A.
            if (Persistencia.Lista1A.Count != 0 && Persistencia.Lista2A.Count != 0
                && Persistencia.Lista3A.Count != 0 && Persistencia.Lista4A.Count != 0)
            {
                // The RNI data is generated from the other forms before the RNI window opens, so
                // the window shows the freshly computed data.
                var form15A = new FormularioRni15A();
                form15A.GenerarFormaRni();
                _formRni = new FormularioRni { Owner = GetWindow(this) };
                _formRni.ShowDialog();
            }
            else
            {
                MessageBox.Show("Asegúrese de haber realizado correctamente los formularios RC-1A, FO-DRE-01, FO-DRE-02 y FO-DRE-04", "ADVERTENCIA FO-DRE-16", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion      

        /// <summary>
        /// Opens the 15A form without blocking this window, unlike the other forms.
        /// </summary>
        private void BtnXmlClick(object sender, RoutedEventArgs e)
        {
            var f = new Formularios.FormularioRc15A();
            f.Show();
        }

        private void AcercaDeClick(object sender, RoutedEventArgs e)
        {
            _acerca = new AcerdaDe {Owner = GetWindow(this)};
            _acerca.ShowDialog();
        }

        /// <summary>
        /// Marking every text input as handled means no typed character ever reaches the control
        /// this handler is attached to.
        /// </summary>
        private void EvaluarLetras(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Refreshes the status label and icon of each form from the first entry of its list. It
        /// also drives the Excel button and can revoke 5A validation, and every exception is
        /// swallowed so a refresh never interrupts the user.
        /// </summary>
        private void Actualizar()
        {
  
            try
            {
                // The icons load from relative resource URIs. If loading fails, the outer catch
                // skips the whole refresh, leaving the labels as they were.
                BitmapImage okIco = new BitmapImage();
                okIco.BeginInit();
                okIco.UriSource = new Uri("../Resources/ok.ico", UriKind.Relative);
                okIco.EndInit();

                BitmapImage guardarIco = new BitmapImage();
                guardarIco.BeginInit();
                guardarIco.UriSource = new Uri("../Resources/guardar.ico", UriKind.Relative);
                guardarIco.EndInit();

                BitmapImage cerrarIco = new BitmapImage();
                cerrarIco.BeginInit();
                cerrarIco.UriSource = new Uri("../Resources/cerrar.ico", UriKind.Relative);
                cerrarIco.EndInit();               

                // The 1A block has its own try, so an error there still lets the other forms
                // refresh.
                try
                {
                    if (Persistencia.Lista1A.Count != 0)
                    {
                        // Only the first record's Validar flag counts. Validated shows ok.ico,
                        // saved but not validated shows guardar.ico, and an empty list shows
                        // cerrar.ico with "Vacío".
                        if (Persistencia.Lista1A[0].Validar)
                        {
                        txt1.TextAlignment = TextAlignment.Left;
                        txt1.Text = "Validado y Guardado";
                        img1.Stretch = System.Windows.Media.Stretch.Fill;
                        img1.Source = okIco;                        
                        }
                        
                        else
                        {
                            txt1.TextAlignment = TextAlignment.Center;
                            txt1.Text = "Guardado";
                            img1.Stretch = System.Windows.Media.Stretch.Fill;
                            img1.Source = guardarIco;
                        }
                    }
                    else
                    {
                        txt1.TextAlignment = TextAlignment.Center;
                        txt1.Text = "Vacío";
                        img1.Stretch = System.Windows.Media.Stretch.Fill;
                        img1.Source = cerrarIco;
                    }
                }
                catch (Exception)
                {
                }
                #region Form2A

                // Forms 2A, 3A and 4A follow the same three-state rule as 1A.
                if (Persistencia.Lista2A.Count != 0)
                {
                    if (Persistencia.Lista2A[0].Validar)
                    {
                        txt2.TextAlignment = TextAlignment.Left;
                        txt2.Text = "Validado y Guardado";
                        img2.Stretch = System.Windows.Media.Stretch.Fill;
                        img2.Source = okIco;                            
                    }
                      
                    else
                    {
                        txt2.TextAlignment = TextAlignment.Center;
                        txt2.Text = "Guardado";
                        img2.Stretch = System.Windows.Media.Stretch.Fill;
                        img2.Source = guardarIco;                        
                    }
                }
                else
                {
                    txt2.TextAlignment = TextAlignment.Center;
                    txt2.Text = "Vacío";
                    img2.Stretch = System.Windows.Media.Stretch.Fill;
                    img2.Source = cerrarIco;                        
                }

                #endregion

                #region Form3A

                if (Persistencia.Lista3A.Count != 0)
                {
                    if (Persistencia.Lista3A[0].Validar)
                    {
                        txt3.TextAlignment = TextAlignment.Left;
                        txt3.Text = "Validado y Guardado";
                        img3.Stretch = System.Windows.Media.Stretch.Fill;
                        img3.Source = okIco;                        
                    }
                   
                    else
                    {
                        txt3.TextAlignment = TextAlignment.Center;
                        txt3.Text = "Guardado";
                        img3.Stretch = System.Windows.Media.Stretch.Fill;
                        img3.Source = guardarIco;                        
                    }
                }
                else
                {
                    txt3.TextAlignment = TextAlignment.Center;
                    txt3.Text = "Vacío";
                    img3.Stretch = System.Windows.Media.Stretch.Fill;
                    img3.Source = cerrarIco;                        
                }

                #endregion

                #region Form4A

                if (Persistencia.Lista4A.Count != 0)
                {
                    if (Persistencia.Lista4A[0].Validar)
                    {
                        txt4.TextAlignment = TextAlignment.Left;
                        txt4.Text = "Validado y Guardado";
                        img4.Stretch = System.Windows.Media.Stretch.Fill;
                        img4.Source = okIco;                        
                    }
                      
                    else
                    {
                        txt4.TextAlignment = TextAlignment.Center;
                        txt4.Text = "Guardado";
                        img4.Stretch = System.Windows.Media.Stretch.Fill;
                        img4.Source = guardarIco;                        
                    }
                }
                else
                {
                    txt4.TextAlignment = TextAlignment.Center;
                    txt4.Text = "Vacío";
                    img4.Stretch = System.Windows.Media.Stretch.Fill;
                    img4.Source = cerrarIco;                        
                }

                #endregion

                #region Form5A

                // 5A is wrapped because a circuit may have an empty Lista5A; indexing it throws,
                // and the catch then leaves the 5A label unchanged.
                try
                {
                    if (Persistencia.Circuitos5A.Count != 0)
                    {
                        // Only the first circuit's validation decides the 5A label.
                        if (Persistencia.Circuitos5A[0].Lista5A[0].Validar)
                        {
                            txt5a.TextAlignment = TextAlignment.Left;
                            txt5a.Text = "Validado y Guardado";
                            img5a.Stretch = System.Windows.Media.Stretch.Fill;
                            img5a.Source = okIco;                            
                        }
                        
                        else
                        {
                            txt5a.TextAlignment = TextAlignment.Center;
                            txt5a.Text = "Guardado";
                            img5a.Stretch = System.Windows.Media.Stretch.Fill;
                            img5a.Source = guardarIco;                            
                        }
                    }
                    else
                    {
                        txt5a.TextAlignment = TextAlignment.Center;
                        txt5a.Text = "Vacío";
                        img5a.Stretch = System.Windows.Media.Stretch.Fill;
                        img5a.Source = cerrarIco;                           
                    }

                }
                catch (Exception)
                {
                }

                #endregion

                #region Form15A

                // Form 15A has no validation flag: any record at all counts as validated.
                if (Persistencia.Lista15A.Count != 0)
                {
                    txt15.Text = "Validado y Guardado";
                    img15a.Stretch = System.Windows.Media.Stretch.Fill;
                    img15a.Source = okIco;                       
                }
                else
                {
                    txt15.TextAlignment = TextAlignment.Center;
                    txt15.Text = "Vacío";
                    img15a.Stretch = System.Windows.Media.Stretch.Fill;
                    img15a.Source = cerrarIco;                        
                }
                
                #endregion
                #region Boton Exportar Excel
                
                // Export needs 1A, 4A and 5A validated. For service type "MA-RU" the empty branch
                // leaves the button in whatever state it already had.
                if (txt1.Text == "Validado y Guardado" && txt4.Text == "Validado y Guardado" && txt5a.Text == "Validado y Guardado")                 
                {
                   if (Persistencia.Lista1A[0].TipoServicio == "MA-RU")
                   {
                                                              
                   }
                   else
                     ExportarExcel.IsEnabled = true;
                }
                else

                ExportarExcel.IsEnabled = false;


                #endregion
                #region Boton Xml
                // If any of forms 1 to 4 is saved but not validated while 5A shows validated,
                // every circuit's first 5A row loses its validation. The next refresh then shows
                // 5A as "Guardado", forcing 5A to be validated again after the earlier forms are.
                if (txt1.Text == "Guardado" || txt2.Text == "Guardado" || txt3.Text == "Guardado" || txt4.Text == "Guardado")
                {
                            if (txt5a.Text == "Validado y Guardado")
                            {
                                // This assumes every circuit has at least one 5A row. Otherwise
                                // the outer catch ends the refresh at that point.
                                for (var i = 0; i < Persistencia.Circuitos5A.Count; i++)
                                      Persistencia.Circuitos5A[i].Lista5A[0].Validar = false;
                            }
                }
                #endregion
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes on every mouse event bound to this handler, which keeps the labels current
        /// after a form dialog closes.
        /// </summary>
        private void Mouse(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Actualizar();
        }

        #region Click Exportar Excel

        /// <summary>
        /// Opens the Excel export window modally; it is reachable only while Actualizar or a loaded
        /// file has enabled the button.
        /// </summary>
        private void ClickExcell(object sender, RoutedEventArgs e)
        {
            var excel = new ExcelMT();
            excel.ShowDialog();
        }

        #endregion

        #region ayuda Formulario13A

        /// <summary>
        /// Opens the Formulario 13A spreadsheet through the same bin-relative Templates path rule
        /// as the help PDFs.
        /// </summary>
        private void Formualrio13A(object sender, RoutedEventArgs e)
        {
            var proceso = new System.Diagnostics.Process();
            proceso.StartInfo = new System.Diagnostics.ProcessStartInfo(
                (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Formulario 13A.xls");
            proceso.Start();
        }

        #endregion
    }
}
