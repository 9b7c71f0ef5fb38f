/*
 * Main window of the broadband procedure. Its buttons open each form as a dialog owned by this
 * window, and its menus start, save and load the whole procedure held in Persistencia's static
 * lists, export the link XML, print PDFs and open help. Actualizar reads those lists to show each
 * form's state; it runs after an XML export, a load or a new procedure, and on the mouse events
 * routed to Mouse. A dispatcher timer started on load writes the procedure to a temporary file
 * every ten minutes and stops only when a close goes ahead. Closing asks to save when any of the
 * 1B, 2A, 3A or 4A lists holds entries, and then opens a new MainWindow.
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
    ///     Interaction logic for VentanaMDBA.xaml: the broadband (MDBA) procedure, RC-1B, 2A, 3A,
    ///     4A, 9A, 9B and 15A, built like VentanaMovilTerrestre.
    /// </summary>
    public partial class VentanaMDBA
    {
        #region Variables

        /// <summary>
        /// One writer kept for the window's life and reused by every XML export.
        /// </summary>
        private readonly XML_MDBA _xmlMdba = new XML_MDBA();
        /// <summary>
        /// Supplies the random number in the default XML file name.
        /// </summary>
        private readonly Random num = new Random();
        private readonly DispatcherTimer delegadoTiempo = new DispatcherTimer();
        /// <summary>
        /// MD5 of the last exported XML file, also shown to the user.
        /// </summary>
        private string _codigo;
        /// <summary>
        /// Holds only the latest generator; each print item replaces it with a new Pdfs.
        /// </summary>
        private Pdfs pdf;

        #endregion

        #region Constructor e Inicio de la ventana

        public VentanaMDBA()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            delegadoTiempo.Tick += SalvarBinMdba;
            // TimeSpan(0, 10, 0) is hours, minutes, seconds, so ten minutes. DispatcherTimer ticks
            // run on the UI thread, so saving does not race the forms.
            delegadoTiempo.Interval = new TimeSpan(0, 10, 0);
            delegadoTiempo.Start();
        }

        // Guarda el trámite cada 10 minutos en Temporal\MDBA_temporal.mdba.
        private static void SalvarBinMdba(object sender, EventArgs e)
        {
            // Each tick overwrites the same file in the Temporal folder under the current working
            // directory, not under the program folder.
            Persistencia.GuardarBinMdba(Environment.CurrentDirectory + @"\Temporal\MDBA_temporal.mdba");
        }

        #endregion

        #region Formularios

        private void BtnRc1BClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the form closes, and Owner keeps the form above this window.
            new FormularioRc_1B { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc2AClick(object sender, RoutedEventArgs e)
        {
            new Formulario_RC_2A { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc3AClick(object sender, RoutedEventArgs e)
        {
            new FormularioRc3A { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc4AClick(object sender, RoutedEventArgs e)
        {
            new Formulario_RC_4A { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc9AClick(object sender, RoutedEventArgs e)
        {
            new Formulario_RC_9A { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc9BClick(object sender, RoutedEventArgs e)
        {
            new FormularioRc9B { Owner = GetWindow(this) }.ShowDialog();
        }

        private void BtnRc15AClick(object sender, RoutedEventArgs e)
        {
            // Only the presence of entries is checked, not whether those forms were validated.
            if (Persistencia.Lista1B.Count != 0 && Persistencia.Lista2A.Count != 0
                && Persistencia.Lista3A.Count != 0 && Persistencia.Lista4A.Count != 0)
            {
                // The RNI data step runs on a throwaway instance before the RNI window opens.
                new FormularioRni15A().GenerarFormaRni();
                new FormularioRni { Owner = GetWindow(this) }.ShowDialog();
            }
            else
            {
                MessageBox.Show("Asegúrese de haber realizado correctamente los formularios RC-1B, FO-DRE-01, FO-DRE-02 y FO-DRE-04", "ADVERTENCIA FO-DRE-16", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion

        #region Menu:Archivo

        /// <summary>
        /// One XML file for every 9A link and 9B system, with the id lists built anew.
        /// </summary>
        private void XmlClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before the save dialog, so the id lists are rebuilt even when the user then
                // cancels.
                new Funciones().PrepararXmlMdba();

                var guardar = new SaveFileDialog();
                // Next() gives a non-negative int, for example a default name of "MDBA-123456789".
                guardar.FileName = "MDBA-" + num.Next();
                guardar.DefaultExt = ".xml";
                guardar.Filter = "Text documents (.xml)|*.xml";
                if (guardar.ShowDialog() == true)
                {
                    _xmlMdba.ImprimirMdbaEnlaces(guardar.FileName);
                    var calcularHash = new Clases.Hash.CalcularHash();
                    // The hash is taken from the file as written, so it changes whenever any
                    // exported value changes.
                    _codigo = calcularHash.CalcularArchivoHash(guardar.FileName, Clases.Hash.EnumAlgoritmoHashs.MD5);
                    MessageBox.Show(_codigo);
                }
            }
            catch (Exception ex)
            {
                // ToString shows the stack trace together with the message.
                MessageBox.Show(ex.ToString());
            }
            // Runs whether the export succeeded, failed or was cancelled.
            Actualizar();
        }

        private void GuardarBinarioClick(object sender, RoutedEventArgs e)
        {
            // The check reads the text Estado wrote, so it reflects the last Actualizar and not
            // the lists at this moment.
            if (txt1.Text == "Validado y Guardado")
            {
                var guardar = new SaveFileDialog();
                guardar.FileName = "Tramite_MDBA";
                guardar.DefaultExt = ".mdba";
                guardar.Filter = "Text documents (.mdba)|*.mdba";
                if (guardar.ShowDialog() == true)
                    Persistencia.GuardarBinMdba(guardar.FileName);
            }
            else
            {
                MessageBox.Show("Por favor guarde y valide al menos el Formulario RC-1B", "ERROR");
            }
        }

        private void AbrirBinarioClick(object sender, RoutedEventArgs e)
        {
            var abrir = new OpenFileDialog();
            abrir.Filter = "Text documents (*.mdba)|*.mdba";
            if (abrir.ShowDialog() == true)
            {
                // Clearing first makes the loaded file replace the current procedure instead of
                // adding to it.
                Persistencia.LimpiarMdba();
                Persistencia.LeerBinMdba(abrir.FileName);
            }
            // Also runs after a cancelled dialog, which simply redraws the current states.
            Actualizar();
        }

        private void BtnNuevoClick(object sender, RoutedEventArgs e)
        {
            Persistencia.LimpiarMdba();
            Actualizar();
        }

        private void SalirClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Cerrar(object sender, CancelEventArgs e)
        {
            // Entries only in 9A, 9B or 15A do not bring up the save prompt.
            if (Persistencia.Lista1B.Count != 0 || Persistencia.Lista2A.Count != 0 ||
                Persistencia.Lista3A.Count != 0 || Persistencia.Lista4A.Count != 0)
            {
                switch (MessageBox.Show(
                    "Los Formularios deben ser guardados. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.",
                    "Trámite", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    case MessageBoxResult.Yes:
                        var guardar = new SaveFileDialog();
                        guardar.FileName = "Tramite_MDBA";
                        guardar.DefaultExt = ".mdba";
                        guardar.Filter = "Text documents (.mdba)|*.mdba";
                        if (guardar.ShowDialog() == true)
                        {
                            Persistencia.GuardarBinMdba(guardar.FileName);
                            // A new main window is opened before this one has finished closing.
                            new MainWindow().Show();
                        }
                        else
                        {
                            // Cancelling the save dialog keeps this window open, so nothing is
                            // lost.
                            e.Cancel = true;
                        }
                        break;
                    case MessageBoxResult.No:
                        new MainWindow().Show();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                new MainWindow().Show();
            }
            // If closing was cancelled the timer keeps running and autosave continues.
            if (!e.Cancel) delegadoTiempo.Stop();
        }

        #endregion

        #region ImprimirFormulario

        private void MenuItemForm1BClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm1B();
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

        private void MenuItemForm9AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm9A();
        }

        private void MenuItemForm9BClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm9B();
        }

        private void MenuItemForm15AClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.PdfForm15A();
        }

        private void MenuItemTodosClick(object sender, RoutedEventArgs e)
        {
            pdf = new Pdfs();
            pdf.Todos();
        }

        #endregion

        #region Menu:Ayuda

        private void IrPágina(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.jallevik.gob.ec/");
        }

        private void InstructivoRniClick(object sender, RoutedEventArgs e)
        {
            // When the working directory is inside a bin folder, the path climbs two levels to
            // reach the project's Templates folder; otherwise it is taken relative to the working
            // directory.
            System.Diagnostics.Process.Start(
                (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Instructivo_RNI.pdf");
        }

        private void AcercaDeClick(object sender, RoutedEventArgs e)
        {
            new AcerdaDe { Owner = GetWindow(this) }.ShowDialog();
        }

        #endregion

        #region Estado de los formularios

        /// <summary>
        /// Marks every text input as handled, which discards typed characters in any control using
        /// this handler.
        /// </summary>
        private void EvaluarLetras(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = true;
        }

        private void Mouse(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Refreshing on mouse events makes the state boxes catch up with changes saved in the
            // form dialogs.
            Actualizar();
        }

        private static BitmapImage Icono(string nombre)
        {
            var icono = new BitmapImage();
            icono.BeginInit();
            // The resource path is relative, and a new BitmapImage is built on every call.
            icono.UriSource = new Uri("../Resources/" + nombre, UriKind.Relative);
            icono.EndInit();
            return icono;
        }

        // "Vacío", "Guardado" o "Validado y Guardado", con su icono.
        private static void Estado(TextBox txt, Image img, bool guardado, bool validado)
        {
            // Only the longest text, "Validado y Guardado", is aligned left.
            txt.TextAlignment = guardado && validado ? TextAlignment.Left : TextAlignment.Center;
            // For example, guardado true and validado false gives "Guardado" with guardar.ico, and
            // guardado false gives "Vacío" with cerrar.ico whatever validado is.
            txt.Text = !guardado ? "Vacío" : validado ? "Validado y Guardado" : "Guardado";
            img.Stretch = System.Windows.Media.Stretch.Fill;
            img.Source = Icono(!guardado ? "cerrar.ico" : validado ? "ok.ico" : "guardar.ico");
        }

        private void Actualizar()
        {
            // Any exception during the refresh is swallowed, so some boxes may keep their earlier
            // state.
            try
            {
                // Validation is read from the first entry of each list only.
                Estado(txt1, img1, Persistencia.Lista1B.Count != 0, Persistencia.Lista1B.Count != 0 && Persistencia.Lista1B[0].Validar);
                Estado(txt2, img2, Persistencia.Lista2A.Count != 0, Persistencia.Lista2A.Count != 0 && Persistencia.Lista2A[0].Validar);
                Estado(txt3, img3, Persistencia.Lista3A.Count != 0, Persistencia.Lista3A.Count != 0 && Persistencia.Lista3A[0].Validar);
                Estado(txt4, img4, Persistencia.Lista4A.Count != 0, Persistencia.Lista4A.Count != 0 && Persistencia.Lista4A[0].Validar);
                Estado(txt9a, img9a, Persistencia.Lista9A.Count != 0, Persistencia.Lista9A.Count != 0 && Persistencia.Lista9A[0].Validar);
                // 9B counts as saved only when the first system has at least one entry.
                var hay9B = Persistencia.Circuito9B.Count != 0 && Persistencia.Circuito9B[0].Lista9B.Count != 0;
                Estado(txt9b, img9b, hay9B, hay9B && Persistencia.Circuito9B[0].Lista9B[0].Validar);
                // 15A is passed as validated, so any 15A entry shows "Validado y Guardado".
                Estado(txt15, img15a, Persistencia.Lista15A.Count != 0, true);

                // A form the links rest on that is saved but no longer validated takes the
                // validation back from 9A and 9B.
                if (txt1.Text == "Guardado" || txt2.Text == "Guardado" || txt3.Text == "Guardado" || txt4.Text == "Guardado")
                {
                    // These flags are cleared after the 9A and 9B boxes have been drawn, so the
                    // boxes show the loss of validation only on the next Actualizar.
                    foreach (var enlace in Persistencia.Lista9A)
                        enlace.Validar = false;
                    // Only each system's first entry is cleared, which is the entry the 9B state
                    // reads.
                    foreach (var sistema in Persistencia.Circuito9B)
                        if (sistema.Lista9B.Count != 0) sistema.Lista9B[0].Validar = false;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
