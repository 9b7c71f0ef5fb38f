using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using App_Escritorio.Clases;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para FormularioRc_1B.xaml
    /// </summary>
    public partial class FormularioRc_1B
    {
        private Clase_1B _objeto1B;
        private readonly WebClient _clienteProfesional = new WebClient();
        private readonly WebClient _clienteRuc = new WebClient();
        private readonly WebClient _clientePersonaNatural = new WebClient();
        private readonly WebClient _clienteNumeroFechaTramite = new WebClient();
        private StreamReader _readerProfesional;
        private StreamReader _readerRuc;
        private StreamReader _readerPersonaNatural;
        private StreamReader _readernumeroFechaTramite;
        private readonly Funciones _ayudas = new Funciones();
        private string[] APELLIDOS;
        private readonly string direccionIP = ConfigurationSettings.AppSettings["direccionIP"];
        private readonly string protocolo = ConfigurationSettings.AppSettings["protocolo"];




       
        public FormularioRc_1B()
        {
            InitializeComponent();
            _clienteRuc.DownloadDataCompleted += MostrarRuc;
            _clientePersonaNatural.DownloadDataCompleted += MostrarNatural;
            _clienteNumeroFechaTramite.DownloadDataCompleted += NumeroFechaTramite;
        }

        /// <summary>
        /// This replaces the process-wide certificate callback, so it affects every HTTPS request
        /// this program makes, not only the ones from this form. A certificate is accepted only
        /// when no SSL policy error was reported.
        /// </summary>
        public static void InitiateSSLTrust()
        {
            try
            {
                //Aceptar solo certificados del servidor que sean válidos
                ServicePointManager.ServerCertificateValidationCallback =
                    (remitente, certificado, cadena, errores) => errores == SslPolicyErrors.None;
            }
            catch (Exception)
            {
            }
        }

        //Evento para obtener los datos del RUC mediante la base de datos de JALLEVIK
        private void BtnRucClick(object sender, RoutedEventArgs e)
        {
            int length = txtRuc.Text.Length;

            if (txtRuc.Text == string.Empty)
            {
                MessageBox.Show("El campo de Ruc/CI debe ser llenado", "Advertencia RUC", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
            else if (length != 10 && length != 13)
            {
                MessageBox.Show("El campo debe contener 10 dígitos si es CI y 13 si es un RUC", "Advertencia",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                LimpiarEmpresa();
                txtRuc.Text = string.Empty;
            }
            else if (length == 13) //Consultar si es Ruc
            {
                try
                {
                    string cadena = protocolo + direccionIP + "/ServicioTelratia.svc/ObtenerRuc/" + txtRuc.Text;
                    // WebClient runs one operation at a time. A second click while a lookup is
                    // still pending throws inside DownloadDataAsync and is swallowed by the empty
                    // catch below, so the first request still completes. The completed event is
                    // raised back on the UI thread, which is why MostrarRuc can touch the controls
                    // directly.
                    _clienteRuc.DownloadDataAsync(new Uri(cadena));
                    Cursor = Cursors.Wait;
                    // For a company the representative section is unlocked at once, before any
                    // answer arrives; for a person (10 digits) it is locked, because
                    // MostrarNatural never fills it.
                    cvRepresentante.IsEnabled = true;
                    txtActividadEmpresa.IsEnabled = true;
                }
                catch (Exception)
                {
                }
            }
            else if (length == 10) //Consulta si es CI
            {
                try
                {
                    string cadena = protocolo + direccionIP + "/ServicioTelratia.svc/PersonaNatural/" + txtRuc.Text;
                    _clientePersonaNatural.DownloadDataAsync(new Uri(cadena));
                    Cursor = Cursors.Wait;
                    cvRepresentante.IsEnabled = false;
                    txtActividadEmpresa.IsEnabled = false;

                }

                catch (Exception)
                {
                }
            }
        }

        //Codifica el texto recibido en Base64
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
            
        }

        //Evento para obtener los datos del trámite mediante la base de datos de JALLEVIK
        private void BtnConsultarFechaClick(object sender, RoutedEventArgs e)
        {
            int length = txtCodigoSolicitud.SelectionStart;

            if (txtCodigoSolicitud.Text == string.Empty)
            {
                MessageBox.Show("El campo del Código de la Solicitud debe ser llenado", "Advertencia", MessageBoxButton.OK,
                    MessageBoxImage.Hand);

            }
            else
            {
                try
                {
                    // The request code is sent as UTF-8 then Base64, so accented or special
                    // characters travel in the URL path as plain ASCII.
                    string cadena = protocolo + direccionIP + "/ServicioTelratia.svc/ConsultaTramite/" + Base64Encode(txtCodigoSolicitud.Text);
                    _clienteNumeroFechaTramite.DownloadDataAsync(new Uri(cadena));
                    Cursor = Cursors.Wait;
                }
                catch (Exception ex)
                {
                    // Unlike the RUC and CI buttons, this button reports a failure to start the
                    // request, including the full exception text.
                    MessageBox.Show(ex.Source + " " + ex.ToString(),
                                 "Error de conexión", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
           
           
        }

        /*Evento para mostrar los datos obtenidos del RUC
        * y MOSTRAR mediante la interfaz del formulario en cuestión*/
        private void MostrarRuc(object sender, DownloadDataCompletedEventArgs e)
        {
            try//Mostrar si existen o no datos del RUC en la Base JALLEVIK 
            {

                if (e.Error == null) //Validar que no exista un error en la Conexión
                {
                    // The form is cleared before the reply is parsed, so a failed or empty lookup
                    // never leaves data from the previous company mixed with the new one.
                    LimpiarEmpresa(); //Limpiar campos de la empresa para que contenga los datos del RUC Actual
                    Cursor = Cursors.Arrow; //Cambiar Icono del Mouse
                    // ReadLine returns null for an empty reply. Null passes the check below, and
                    // Split then throws into the catch. By that point the cursor has already been
                    // restored.
                    _readerRuc = new StreamReader(new MemoryStream(e.Result));
                    string texto = _readerRuc.ReadLine();
                    if (texto != string.Empty)
                    {
                        // Fields come back quoted and comma separated, so the separator is the
                        // three characters quote-comma-quote. The first and last pieces still
                        // carry their outer quote, which is why every value goes through
                        // RemoverCaracteres.
                        string[] datos = texto.Split(new[] { "\",\"" }, StringSplitOptions.None); //Separar datos del Ruc por comillas
                        // Only more than one piece is checked here, yet indices up to 12 are read
                        // below. A shorter row throws IndexOutOfRangeException, which the catch at
                        // the end of this method reports and follows by clearing txtRuc.
                        if (datos.Length > 1)
                        {
                            lblidConsecionario.Content = _ayudas.RemoverCaracteres(string.Format("{0}", datos[0])); //Identificador del contribuyente jallevik
                            lbladManNumber.Content = _ayudas.RemoverCaracteres(string.Format("{0}", datos[1])); //AdManNumber del contribuyente jallevik
                            txtNombreEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[2])); //Nombre de la Empresa
                            if (txtNombreEmpresa.Text != "") txtNombreEmpresa.IsEnabled = false;
                            txtDireccion.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[3])); //Dirección de la empresa
                            if (txtDireccion.Text != "") txtDireccion.IsEnabled = false;
                            txtCiudad.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[4])); //Ciudad de la empresa
                            if (txtCiudad.Text != "") txtCiudad.IsEnabled = false;
                            txtProvinciaEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[5])); //Provincia de la empresa
                            if (txtProvinciaEmpresa.Text != "") txtProvinciaEmpresa.IsEnabled = false;
                            txtTelefono.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[6])); //Teléfono de la empresa
                            if (txtTelefono.Text != "") txtTelefono.IsEnabled = false;
                            txtMailEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[7])); //Correo de la empresa
                            if (txtMailEmpresa.Text != "") txtMailEmpresa.IsEnabled = false;
                            // APELLIDOS is a field and is only reassigned when datos[9] is not
                            // empty, so after such a row it still holds the surnames of an earlier
                            // lookup. The check on datos[9] further down then clears both surname
                            // boxes, so those stale surnames never stay on screen.
                            if (datos[9] != string.Empty) APELLIDOS = string.Format("{0}", datos[9]).Split(' '); //Nombre y Apellidos separados
                            txtNombreRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[8])); //Nombre del Presidente o Representante

                            //Dependiendo la cantidad de apellidos, escoger la asignación correspondiente
                            if (APELLIDOS != null && APELLIDOS.Length == 3)
                            {

                                // With three words, both tests below can pass, and the second one
                                // wins. For "DE LA TORRE" the first test gives "DE LA" / "TORRE",
                                // then "LA" (2 letters) overrides this to "DE" / "LA TORRE". If
                                // neither word has 3 letters or fewer, both boxes stay empty from
                                // LimpiarEmpresa.
                                if (APELLIDOS[0].Length <= 3)
                                {
                                    txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0] + " " + APELLIDOS[1]);
                                    txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[2]);
                                }
                                if (APELLIDOS[1].Length <= 3)
                                {
                                    txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                                    txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[1] + " " + APELLIDOS[2]);

                                }
                            }
                            else if (APELLIDOS != null && APELLIDOS.Length == 2)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                                txtApellidoMaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[1]);
                            }

                            else if (APELLIDOS != null && APELLIDOS.Length == 1)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(APELLIDOS[0]);
                            }

                            txtCIRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[10])); //CI del Representante 
                            txtCargoRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[11])); //Cargo del Representante Legal
                            txtMailRepresentanteLegal.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[12])); //Mail del Representante Legal

                            
                            //Mostrar Mensaje informativo en caso de no existir datos de Representante
                            if (datos[9] == string.Empty)
                            {
                                txtApellidoPaternoRepresentanteLegal.Text = string.Empty;
                                txtApellidoMaternoRepresentanteLegal.Text = string.Empty;
                                MessageBox.Show("Es probable que no se registren datos de representante legal.",
                                    "Verificar Información", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }

                            // Only boxes the service filled are locked. Empty ones stay editable
                            // so the user can complete them.
                            if (txtNombreRepresentanteLegal.Text != "") txtNombreRepresentanteLegal.IsEnabled = false;
                            if (txtApellidoMaternoRepresentanteLegal.Text != "") txtApellidoMaternoRepresentanteLegal.IsEnabled = false;
                            if (txtApellidoPaternoRepresentanteLegal.Text != "") txtApellidoPaternoRepresentanteLegal.IsEnabled = false;
                            if (txtCargoRepresentanteLegal.Text != "") txtCargoRepresentanteLegal.IsEnabled = false;
                            if (txtCIRepresentanteLegal.Text != "") txtCIRepresentanteLegal.IsEnabled = false;
                            if (txtMailRepresentanteLegal.Text != "") txtMailRepresentanteLegal.IsEnabled = false;

                        }
                        else
                        {
                            MessageBox.Show(
                                "No se encontró registros para este RUC, ingrese los datos correspondientes a esta Empresa en la página web de la JALLEVIK ",
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            LimpiarEmpresa();
                        }
                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MessageBox.Show(
                        "Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK",
                        "Error de Conexión", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Source + " " + exc.ToString(),
                                "Error de conexión", MessageBoxButton.OK, MessageBoxImage.Error);

                // The same clean-up runs for any exception thrown in this handler, including parse
                // errors, so the user has to type the number again.
                txtRuc.Text = "";
            }
        }

        //Evento para mostrar los datos obtenidos de una persona Natural
        private void MostrarNatural(object sender, DownloadDataCompletedEventArgs e)
        {
            try//Mostrar si existen o no datos de la CI en la Base JALLEVIK 
            {

                if (e.Error == null) //Validar que no exista un error en la Conexión
                {
                    // For a natural person only the first eight pieces (0 to 7) are used. The
                    // representative boxes stay empty from LimpiarEmpresa, and the section was
                    // disabled when the request was sent.
                    LimpiarEmpresa(); //Limpiar campos de la empresa para que contenga los datos de la CI Actual
                    Cursor = Cursors.Arrow; //Cambiar Icono del Mouse
                    _readerPersonaNatural = new StreamReader(new MemoryStream(e.Result));
                    string texto = _readerPersonaNatural.ReadLine();
                    if (texto != string.Empty)
                    {
                        string[] datos = texto.Split(new[] { "\",\"" }, StringSplitOptions.None); //Separar datos de la CI por comillas
                        if (datos.Length > 1)
                        {
                            lblidConsecionario.Content = _ayudas.RemoverCaracteres(string.Format("{0}", datos[0])); //Identificador del contribuyente jallevik
                            lbladManNumber.Content = _ayudas.RemoverCaracteres(string.Format("{0}", datos[1])); //AdManNumber del contribuyente jallevik
                            txtNombreEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[2])); //Nombre de la Empresa
                            if (txtNombreEmpresa.Text != "") txtNombreEmpresa.IsEnabled = false;
                            txtDireccion.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[3])); //Dirección de la empresa
                            if (txtDireccion.Text != "") txtDireccion.IsEnabled = false;
                            txtCiudad.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[4])); //Ciudad de la empresa
                            if (txtCiudad.Text != "") txtCiudad.IsEnabled = false;
                            txtProvinciaEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[5])); //Provincia de la empresa
                            if (txtProvinciaEmpresa.Text != "") txtProvinciaEmpresa.IsEnabled = false;
                            txtTelefono.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[6])); //Teléfono de la empresa
                            if (txtTelefono.Text != "") txtTelefono.IsEnabled = false;
                            txtMailEmpresa.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[7])); //Correo de la empresa
                            if (txtMailEmpresa.Text != "") txtMailEmpresa.IsEnabled = false;

                       

                        }
                        else
                        {
                            MessageBox.Show(
                                "No se encontraron registros para esta cédula, ingrese los datos correspondientes a esta Persona en la página web de la JALLEVIK ",
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            LimpiarEmpresa();
                        }
                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MessageBox.Show(
                        "Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK",
                        "Error de Conexión", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Source + " " + exc.ToString(),
                                "Error de conexión", MessageBoxButton.OK, MessageBoxImage.Error);

                txtRuc.Text = "";
            }
        }

        //Evento para mostrar el número y la fecha del trámite
        //mediante la interfaz del formulario en cuestión
        private void NumeroFechaTramite(object sender, DownloadDataCompletedEventArgs e)
        {
            try//Mostrar si existen o no datos del trámite en la Base JALLEVIK 
            {

                if (e.Error == null) //Validar que no exista un error en la Conexión
                {
                    Cursor = Cursors.Arrow; //Cambiar Icono del Mouse
                    _readernumeroFechaTramite = new StreamReader(new MemoryStream(e.Result));
                    string texto = _readernumeroFechaTramite.ReadLine();
                    if (texto != string.Empty)
                    {
                        // Unlike the RUC and CI replies, this reply is split on a bare comma. A
                        // comma inside the case number would therefore shift the date into the
                        // wrong piece.
                        string[] datos = texto.Split(new[] { "," }, StringSplitOptions.None); //Separar datos del trámite por comas
                        if (datos.Length > 1)
                        {
                            txtNumeroTramite.Text = _ayudas.RemoverCaracteres(string.Format("{0}", datos[0])); //Número del trámite
                            if (txtNumeroTramite.Text != "") txtNumeroTramite.IsEnabled = false;

                            string fechaCompleta = _ayudas.RemoverCaracteres(string.Format("{0}", datos[1]));
                            // Only the part before the first space is kept, so any time of day is
                            // discarded.
                            string[] separar = fechaCompleta.Split(' ');
                            string primero = separar[0].Replace("/", "");
                            string primero2 = primero.Replace("\\", "-");
                            var fecha = primero2.Split('-');
                            // The date comes first as "month-day-year" and is rebuilt as
                            // "year-month-day". Slashes are dropped and backslashes become dashes.
                            // For example, "12\/25\/2023 00:00:00" becomes "12\25\2023", then
                            // "12-25-2023", and finally "2023-12-25". Any other shape gives fewer
                            // than three pieces and throws into the catch below.
                            string soloFecha = fecha[2] + "-" + fecha[0] + "-" + fecha[1];
                            txtFechaTramite.Text = soloFecha; //Fecha del trámite
                            if (txtFechaTramite.Text != "") txtFechaTramite.IsEnabled = false;
                        
                        }
                        else
                        {
                            MessageBox.Show(
                                "No se encontraron registros",
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                        }
                    }
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MessageBox.Show(
                        "Problema de conexión intente más tarde, si el error persiste consulte con la JALLEVIK",
                        "Error de Conexión", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Source + " " + exc.ToString(),
                                "Error de conexión", MessageBoxButton.OK, MessageBoxImage.Error);

                // The request was built from txtCodigoSolicitud, so that is the box cleared.
                txtCodigoSolicitud.Text = "";
            }
        }

        /*Evento para permitir visualizar la casilla
         * de Tomo y Fojas según el objeto de la solicitud*/
        private void CmbObjetoSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 is "Registro"; 1 and 2 are "Renovación" and "Modificación", which need Tomo
            // y Fojas. With no selection (-1), visibility is left as it was.
            if (cmbObjeto.SelectedIndex == 1 || cmbObjeto.SelectedIndex == 2)
            {
                lblTomoFojas.Visibility = Visibility.Visible;
                txtTomoFojas.Visibility = Visibility.Visible;
            }

            if (cmbObjeto.SelectedIndex == 0)
            {
                lblTomoFojas.Visibility = Visibility.Hidden;
                txtTomoFojas.Visibility = Visibility.Hidden;
            }
        }
        
        /*Evento para guardar los datos insertados en el Formulario 1B
         *  y guardarlos en la Lista correspondente*/
        private void BtnGuardarClick(object sender, RoutedEventArgs e)
        {
            // Comparar always runs first, so _objeto1B is non-null for the checks below, even when
            // nothing was loaded in Load.
            Comparar(); //Comparar para obtener los datos del Formulario y guardarlos en un Objeto

            /*Si no existen datos vacíos validar y guardar en caso de que los datos hayan cambiado
            * No guardar en caso de No haber cambiado y avisar con un MensajeBox:
            * Formulario RC-1B Guardado*/
            if (_objeto1B.Ruc != string.Empty || _objeto1B.TipoUso != string.Empty || _objeto1B.ObjetoSolicitud != string.Empty || _objeto1B.ActividadEmpresa != string.Empty || _objeto1B.NombresRepresentanteLegal != string.Empty)
            {
            if (_objeto1B.HaCambiado) //Validar y guardar en caso de que los datos hayan cambiado
            {
                    //Limpiar Lista de datos de este Formulario
                    Persistencia.Lista1B.Clear();
                    //Guardar datos en la Lista
                    Persistencia.Lista1B.Add(_objeto1B);
                    //Determinar que el Objeto no ha cambiado para nuevos Guardados
                    Persistencia.Lista1B[0].HaCambiado = false;
                    //Seguir comparando con una copia, para no cambiar lo guardado
                    _objeto1B = _objeto1B.Copia<Clase_1B>();
                    //Mostrar Advertencia de Guardado
                    MessageBox.Show("Formulario RC-1B guardado", "Formulario RC-1B", MessageBoxButton.OK,
                        MessageBoxImage.Information);
            }

             //Impedir doble clic en el Botón de Guardar
             btnGuardar.IsEnabled = false;
             btnValidar.Visibility = Visibility.Visible;
            }
        }

        //Limpiar los campos del RUC y dejarlos editables, para que una consulta bloquee solo lo que llena
        private void LimpiarEmpresa()
        {
            foreach (var caja in new UIElement[] { txtNombreEmpresa, txtProvinciaEmpresa, txtCiudad, txtDireccion, txtTelefono, txtMailEmpresa,
                txtNombreRepresentanteLegal, txtApellidoPaternoRepresentanteLegal, txtApellidoMaternoRepresentanteLegal,
                txtMailRepresentanteLegal, txtCIRepresentanteLegal, txtCargoRepresentanteLegal })
                caja.IsEnabled = true;
            lblidConsecionario.Content = string.Empty;
            lbladManNumber.Content = string.Empty;
            txtNombreEmpresa.Text = string.Empty;
            txtProvinciaEmpresa.Text = string.Empty;
            txtCiudad.Text = string.Empty;
            txtDireccion.Text = string.Empty;
            txtTelefono.Text = string.Empty;
            txtMailEmpresa.Text = string.Empty;
            txtNombreRepresentanteLegal.Text = string.Empty;
            txtApellidoPaternoRepresentanteLegal.Text = string.Empty;
            txtApellidoMaternoRepresentanteLegal.Text = string.Empty;
            txtMailRepresentanteLegal.Text = string.Empty;
            txtCIRepresentanteLegal.Text = string.Empty;
            txtCargoRepresentanteLegal.Text = string.Empty;
        }

        //Comprobar si el Formulario ha cambiado para Activar el Botón Guardar
        private void ActivarBtnGuardar()
        {
            Comparar();
            if (_objeto1B.HaCambiado)
            {
                btnGuardar.IsEnabled = true;
            }
        }

        /*Evento para permitir escribir solo números y el símbolo -
        en la casilla correspondiente*/
        private void EvaluarNumeros(object sender, TextCompositionEventArgs e)
        {
            // Convert.ToChar(string) needs exactly one character. Input that arrives as several
            // characters at once, such as an IME composition, throws here. Allowed are ASCII 48 to
            // 57 (digits) and 45 (the dash).
            int nCodigo = Convert.ToInt32(Convert.ToChar(e.Text));
            if ((nCodigo >= 48 && nCodigo <= 57) || nCodigo == 45)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
            // These limits are set on every keystroke in any numeric box, so they take effect from
            // the first key typed anywhere: 13 for RUC, 10 for the representative's CI and for the
            // phone.
            txtRuc.MaxLength = 13;
            txtCIRepresentanteLegal.MaxLength = 10;
            txtTelefono.MaxLength = 10;
        }

        //Evento para permitir solo la inserción de letras mayúsculas y números
        private void EvaluarPalabrasNumeros(object sender, TextCompositionEventArgs e)
        {
            int nCodigo = Convert.ToInt32(Convert.ToChar(e.Text));

            // Only ASCII 65 to 90 (A to Z) and 48 to 57 (digits) are allowed. Spaces, lowercase
            // letters and accented letters are rejected.
            if ((nCodigo >= 65 && nCodigo <= 90) || nCodigo >= 48 && nCodigo <= 57)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /*Evento para permitir escribir solo letras mayúsculas
       en la casilla correspondiente*/
        private void EvaluarPalabras(object sender, TextCompositionEventArgs e)
        {
            int nCodigo = Convert.ToInt32(Convert.ToChar(e.Text));

            // Only ASCII 65 to 90, the plain uppercase letters, are allowed. Spaces, Ñ and
            // accented letters are refused, so typed names are limited to single unaccented words.
            if (nCodigo >= 65 && nCodigo <= 90)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        //Evento para impedir el ingreso de caracteres
        private void EvaluarIngreso(object sender, TextCompositionEventArgs e)
        {
            // Every keystroke is rejected, so the company name can only be filled by code: the
            // lookup or Load. PreviewTextInput does not cover pasting.
            e.Handled = true;
        }

        /*Evento para validar si ha ingresado un correo correcto
        en la casilla: txtMail en la informacion del representante*/
        private void EvaluarCorreo(object sender, RoutedEventArgs e)
        {
            // Empty text is allowed here; whether the field is required is decided at validation
            // time. An address the pattern rejects is wiped, not kept for correction.
            if (txtMailRepresentanteLegal.Text != string.Empty)
                if (!Regex.IsMatch(txtMailRepresentanteLegal.Text,
                    @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
                {
                    MessageBox.Show("Ingrese un correo electrónico valido Ej: nombre@empresa.example",
                        "Error Correo", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtMailRepresentanteLegal.Text = "";
                }
        }

        //Evento para validar si ha ingresado un correo correcto
        //en la casilla: txtMail en la informacion de la empresa
        private void EvaluarCorreoU(object sender, RoutedEventArgs e)
        {
            // Same rule as EvaluarCorreo, applied to the company address.
            if (txtMailEmpresa.Text != string.Empty)
                if (!Regex.IsMatch(txtMailEmpresa.Text,
                     @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
                {
                    MessageBox.Show("Ingrese un correo electrónico valido Ej: nombre@empresa.example",
                        "Error Correo", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtMailEmpresa.Text = "";
                }
        }

        //Evento para cargar lo Guardado al ingresar al formulario si es el caso
        private void Load(object sender, RoutedEventArgs e)
        {

            /* Ocultar los campos que no se usarán */
            InitiateSSLTrust();
            // These are hidden in code rather than in XAML. Tomo y Fojas reappears only through
            // CmbObjetoSelectionChanged, and the two id labels are kept as hidden data that
            // Comparar reads back.
            lblTomoFojas.Visibility = Visibility.Hidden;
            txtTomoFojas.Visibility = Visibility.Hidden;
            lbladManNumber.Visibility = Visibility.Hidden;
            lblidConsecionario.Visibility = Visibility.Hidden;
            btnValidar.Visibility = Visibility.Hidden;

             /*Comprobar si existen datos guardados en la Lista de Objetos
             * para retornar los datos de los Objetos en cada campo*/
            if (Persistencia.Lista1B.Count != 0)
            {
                // Only index 0 is read; the list never holds more than one RC-1B form.
                Clase_1B objeto = Persistencia.Lista1B[0];
                //Asignación de datos a los objetos del formulario
                lblidConsecionario.Content = objeto.IdConsecionario;
                lbladManNumber.Content = objeto.AdManNumber;
                txtTomoFojas.Text = objeto.TomoFojas;
                cmbObjeto.Text = objeto.ObjetoSolicitud;
                cmbTipo.Text = objeto.TipoUso;
                txtNombreRepresentanteLegal.Text = objeto.NombresRepresentanteLegal;
                txtApellidoPaternoRepresentanteLegal.Text = objeto.ApellidoPaternoRepresentanteLegal;
                txtApellidoMaternoRepresentanteLegal.Text = objeto.ApellidoMaternoRepresentanteLegal;
                txtCIRepresentanteLegal.Text = objeto.CedulaRepresentanteLegal;
                txtCargoRepresentanteLegal.Text = objeto.CargoRepresentante;
                txtNombreEmpresa.Text = objeto.NombreEmpresa;
                txtActividadEmpresa.Text = objeto.ActividadEmpresa;
                txtRuc.Text = objeto.Ruc;
                txtProvinciaEmpresa.Text = objeto.ProvinciaEmpresa;
                txtCiudad.Text = objeto.CiudadEmpresa;
                txtDireccion.Text = objeto.DireccionEmpresa;
                txtMailRepresentanteLegal.Text = objeto.MailRepresentante;
                txtMailEmpresa.Text = objeto.CorreoEmpresa;
                txtTelefono.Text = objeto.TelefonoEmpresa;
                txtNumeroTramite.Text = objeto.NumeroTramite;
                txtFechaTramite.Text = objeto.FechaTramite;
                txtCodigoSolicitud.Text = objeto.CodigoSolicitud;
                //Creación del objeto actual
                _objeto1B = new Clase_1B(Persistencia.Lista1B[0].IdConsecionario, Persistencia.Lista1B[0].AdManNumber,
                    Persistencia.Lista1B[0].TomoFojas, Persistencia.Lista1B[0].ObjetoSolicitud,
                    Persistencia.Lista1B[0].TipoUso, Persistencia.Lista1B[0].Ruc,
                    Persistencia.Lista1B[0].ActividadEmpresa, Persistencia.Lista1B[0].NombreEmpresa,
                    Persistencia.Lista1B[0].ProvinciaEmpresa, Persistencia.Lista1B[0].CiudadEmpresa,
                    Persistencia.Lista1B[0].DireccionEmpresa, Persistencia.Lista1B[0].TelefonoEmpresa,
                    Persistencia.Lista1B[0].CorreoEmpresa, Persistencia.Lista1B[0].CedulaRepresentanteLegal,
                    Persistencia.Lista1B[0].NombresRepresentanteLegal,
                    Persistencia.Lista1B[0].ApellidoPaternoRepresentanteLegal,
                    Persistencia.Lista1B[0].ApellidoMaternoRepresentanteLegal, Persistencia.Lista1B[0].CargoRepresentante,
                    Persistencia.Lista1B[0].MailRepresentante,Persistencia.Lista1B[0].NumeroTramite,Persistencia.Lista1B[0].FechaTramite,Persistencia.Lista1B[0].CodigoSolicitud);
                // This is set after the copy is built so that a freshly loaded form does not count
                // as changed and the Save button stays off.
                _objeto1B.HaCambiado = false; //Objeto no ha Cambiado
                btnValidar.Visibility = Visibility.Visible;

                  /* Si el formulario fue validado bloquear los campos que no tiene que cambiar
                * y bloquear el botón Validar para que no pueda retornar a cambiar la información*/
                if (objeto.Validar)
                {
                    // The form was validated before, so everything is locked and the button
                    // becomes "Habilitar". ValidarRUC/ValidarCI use this text to choose the unlock
                    // branch.
                    cvEmpresa.IsEnabled = false;
                    cvSolicitud.IsEnabled = false;
                    cvRepresentante.IsEnabled = false;
                    btnValidar.Content = "Habilitar";
                    btnGuardar.IsEnabled = false;
                }
                else
                {
                    objeto.Validar = false;
                }

                //Bloquear campos para que no sean editables si se cargaron en el RUC en este Formulario
                string lngrRuc = txtRuc.Text;
                // Boxes that came from a lookup are locked again on reload, as in
                // MostrarRuc/MostrarNatural. Boxes that are empty stay editable.
                if (lngrRuc.Length == 10)
                {
                    if (txtNombreEmpresa.Text != "")
                        txtNombreEmpresa.IsEnabled = false;
                    if (txtDireccion.Text != "")
                        txtDireccion.IsEnabled = false;
                    if (txtCiudad.Text != "")
                        txtCiudad.IsEnabled = false;
                    if (txtProvinciaEmpresa.Text != "")
                        txtProvinciaEmpresa.IsEnabled = false;
                    if (txtTelefono.Text != "")
                        txtTelefono.IsEnabled = false;
                    if (txtMailEmpresa.Text != "")
                        txtMailEmpresa.IsEnabled = false;

                    // The representative section stays locked after a reload, both for a CI (10
                    // digits) and for a RUC (13 digits).
                    cvRepresentante.IsEnabled = false;
                }

                //Bloquear campos para que no sean editables si se cargaron en el RUC en este Formulario
                string lngrRuc13 = txtRuc.Text;
                if (lngrRuc13.Length == 13)
                {
                    if (txtNombreEmpresa.Text != "")
                        txtNombreEmpresa.IsEnabled = false;
                    if (txtDireccion.Text != "")
                        txtDireccion.IsEnabled = false;
                    if (txtCiudad.Text != "")
                        txtCiudad.IsEnabled = false;
                    if (txtProvinciaEmpresa.Text != "")
                        txtProvinciaEmpresa.IsEnabled = false;
                    if (txtTelefono.Text != "")
                        txtTelefono.IsEnabled = false;
                    if (txtMailEmpresa.Text != "")
                        txtMailEmpresa.IsEnabled = false;

                    cvRepresentante.IsEnabled = false;
                }
            }
        }

      
        //Evento para preguntar si desea Guardar y Salir del Formulario
        //y según la selección Guardar, No Salir  u Salir sin Guardar
        private void Cerrar(object sender, CancelEventArgs e)
        {
            // Comparar runs first so that _objeto1B exists even if the form is closed without any
            // other action.
            Comparar();
            if (Persistencia.Lista1B.Count != 0)
            {
                if (!(Persistencia.Lista1B[0].Validar))
                {
                    e.Cancel = false;
                }
            }
            //Comprobar si el objeto está vacio para cerrar inmediatamente y no preguntar nada
            if (_objeto1B.Ruc == string.Empty && _objeto1B.TipoUso == string.Empty &&
                _objeto1B.ObjetoSolicitud == string.Empty && _objeto1B.ActividadEmpresa == string.Empty &&
                _objeto1B.NombresRepresentanteLegal == string.Empty)
            {
                e.Cancel = false;
            }
            //Comprobar si los datos han cambiado pero no se ha guardado y pueden muy bien guardarse para cerrar 
            else if (_objeto1B.HaCambiado && btnValidar.Content.ToString() != "Habilitar")
            {
                switch (
                    MessageBox.Show(
                        "El Formulario RC-1B debe ser guardado. Haga clic en Sí para guardar y salir, No para salir sin guardar los cambios, o en Cancelar para no salir.",
                        "Formulario RC-1B",
                        MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    case MessageBoxResult.Yes:
                        // "Yes" saves into memory just as BtnGuardarClick does, but without its
                        // message box.
                        Persistencia.Lista1B.Clear();
                        Persistencia.Lista1B.Add(_objeto1B);
                        Persistencia.Lista1B[0].HaCambiado = false;
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        // Cancel is the only choice that keeps the window open.
                        e.Cancel = true;
                        break;
                }
            }
        }

        //Método que guarda los datos de los campos en el objeto de tipo Objeto1B
        private void Comparar()
        {
            // The object is created on first use so that save and close work even when nothing was
            // loaded in Load.
            if (_objeto1B == null) _objeto1B = new Clase_1B();

            // The labels' Content is always a string (empty or filled by code), so ToString never
            // sees null. This holds as long as they keep the Content="" set in the XAML.
            _objeto1B.IdConsecionario = lblidConsecionario.Content.ToString();
            _objeto1B.AdManNumber = lbladManNumber.Content.ToString();
            _objeto1B.TomoFojas = txtTomoFojas.Text;
            // ComboBox.Text is the shown item text, such as "Registro", or empty when nothing is
            // selected. The validation checks rely on that empty value.
            _objeto1B.ObjetoSolicitud = cmbObjeto.Text;
            _objeto1B.TipoUso = cmbTipo.Text;
            _objeto1B.ApellidoPaternoRepresentanteLegal = txtApellidoPaternoRepresentanteLegal.Text;
            _objeto1B.ApellidoMaternoRepresentanteLegal = txtApellidoMaternoRepresentanteLegal.Text;
            _objeto1B.NombresRepresentanteLegal = txtNombreRepresentanteLegal.Text;
            _objeto1B.CedulaRepresentanteLegal = txtCIRepresentanteLegal.Text;
            _objeto1B.CargoRepresentante = txtCargoRepresentanteLegal.Text;
            _objeto1B.NombreEmpresa = txtNombreEmpresa.Text;
            _objeto1B.ActividadEmpresa = txtActividadEmpresa.Text;
            _objeto1B.Ruc = txtRuc.Text;
            _objeto1B.ProvinciaEmpresa = txtProvinciaEmpresa.Text;
            _objeto1B.CiudadEmpresa = txtCiudad.Text;
            _objeto1B.DireccionEmpresa = txtDireccion.Text;
            _objeto1B.CorreoEmpresa = txtMailEmpresa.Text;
            _objeto1B.MailRepresentante = txtMailRepresentanteLegal.Text;
            _objeto1B.TelefonoEmpresa = txtTelefono.Text;
            _objeto1B.NumeroTramite = txtNumeroTramite.Text;
            _objeto1B.FechaTramite = txtFechaTramite.Text;
            _objeto1B.CodigoSolicitud = txtCodigoSolicitud.Text;
        }

        /*Evento para comparar si el campo RUC tiene 10 digitos o 13
         * para Validar En el caso contrario no act¡var intentar nuevamente*/
        private void BtnValidarClick(object sender, RoutedEventArgs e)
        {
            // The choice uses the real text length, unlike BtnRucClick. Ten characters means a
            // person (CI) and thirteen a company (RUC).
            string lngrRuc = txtRuc.Text;
            if (lngrRuc.Length == 10)
            {
                ValidarCI();
            }
            else if (lngrRuc.Length == 13)
            {
                ValidarRUC();
            }

            else
            {
                MessageBox.Show(
                    "Por favor ingrese una CI o RUC válido");
            }
        }

        //Método para Presionar al Validar lo términos de la Info de la empresa en caso de querer cambiar
        private void BloquearEmpresa()
        {
            txtNombreEmpresa.IsEnabled = false;
            txtProvinciaEmpresa.IsEnabled = false;
            txtCiudad.IsEnabled = false;
            txtDireccion.IsEnabled = false;
            txtTelefono.IsEnabled = false;
            txtMailEmpresa.IsEnabled = false;
        }

        /*Método para validar si todos los Campos obligatorios se han
        * ingresado, en caso de no tener una información completa
        * mostrará un mensaje de error y avisará de los campos faltantes*/
        private void ValidarRUC()
        {
            // "Habilitar" exists only after a successful validation or a reload of a validated
            // form. Both require a saved entry, so index 0 is present here.
            if (btnValidar.Content.ToString() == "Habilitar")
            {
                btnGuardar.IsEnabled = true;
                Persistencia.Lista1B[0].Validar = false;
                btnValidar.Content = "Validar";
                // Validar is hidden again until the next save, so an edited form must be saved
                // before it can be validated again.
                btnValidar.Visibility = Visibility.Hidden;
                cvEmpresa.IsEnabled = true;
                cvRepresentante.IsEnabled = false;
                cvSolicitud.IsEnabled = true;
                // The company boxes stay locked and only the request and activity data become
                // editable; this leaves the looked-up company data unchangeable.
                BloquearEmpresa();
            }
            else
            {
                if (Persistencia.Lista1B.Count != 0)
                {
                    //Lista para mostrar qué falta por ingresar o qué es incorrecto
                    List<string> stringList = new List<string>();
                    // The checks read the saved copy, not the boxes on screen, so unsaved edits do
                    // not count. This is why the message asks the user to make sure the form was
                    // saved.
                    Clase_1B objeto = Persistencia.Lista1B[0];

                    /*Si uno de estos campos está vacío añadirá a la Lista
                   * el campo y mostrará un aviso solicitando su ingreso*/
                    if (objeto.TipoUso == string.Empty)
                        stringList.Add("El tipo de uso");
                    if (objeto.ObjetoSolicitud == string.Empty)
                        stringList.Add("El objeto de la solicitud");
                    if (objeto.Ruc == string.Empty)
                    {
                        txtRuc.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El RUC");
                    }

                    if (objeto.NombreEmpresa == string.Empty)
                    {
                        txtNombreEmpresa.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El nombre de la Empresa");
                    }

                    if (objeto.ProvinciaEmpresa == string.Empty)
                    {
                        txtProvinciaEmpresa.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La provincia");
                    }

                     if (objeto.CorreoEmpresa == string.Empty)
                    {
                        stringList.Add("El correo de la empresa");
                        txtMailEmpresa.Background = Brushes.LightGoldenrodYellow;
                    }
                     if (objeto.CiudadEmpresa == string.Empty)
                    {
                        txtCiudad.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La ciudad");
                    }
                    if (objeto.DireccionEmpresa == string.Empty)
                    {
                        txtDireccion.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La dirección de la empresa");
                    }
                    if (objeto.ActividadEmpresa == string.Empty)
                    {
                        stringList.Add("La actividad de la empresa");
                        txtActividadEmpresa.Background = Brushes.LightGoldenrodYellow;
                    }

                    if (objeto.ApellidoPaternoRepresentanteLegal == string.Empty)
                    {
                        txtApellidoPaternoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El apellido paterno del Represente Legal");
                    }
                    if (objeto.NombresRepresentanteLegal == string.Empty)
                    {
                        txtNombreRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El nombre del Represntante Legal");
                    }
                     if (objeto.CargoRepresentante == string.Empty)
                    {
                        stringList.Add("El cargo del Representante Legal");
                        txtCargoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (objeto.CedulaRepresentanteLegal == string.Empty)
                    {
                        stringList.Add("La CI del Representante Legal");
                        txtCIRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (objeto.ApellidoMaternoRepresentanteLegal == string.Empty)
                    {
                        txtApellidoMaternoRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El apellido materno del Representante Legal");
                    }
                    if (objeto.MailRepresentante == string.Empty)
                    {

                        stringList.Add("El mail del Representante Legal");
                        txtMailRepresentanteLegal.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (objeto.TelefonoEmpresa == string.Empty)
                    {
                        stringList.Add("El teléfono de la empresa");
                        txtTelefono.Background = Brushes.LightGoldenrodYellow;
                    }
                    //Si la cantidad de datos a ingresar es 0 validar el formulario
                    if (stringList.Count == 0)
                    {
                        objeto.Validar = true;
                        cvEmpresa.IsEnabled = false;
                        cvSolicitud.IsEnabled = false;
                        cvRepresentante.IsEnabled = false;
                        MessageBox.Show(
                            "Formulario RC-1B validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el icono de cerrar.",
                            "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Information);
                        btnValidar.Content = "Habilitar";
                        btnGuardar.IsEnabled = false;
                    }
                    //Si la cantidad de datos a ingresar es mayor que 0 no validar el formulario
                    if (stringList.Count != 0)
                    {
                        objeto.Validar = false;
                        string multString = string.Join(Environment.NewLine, stringList.ToArray());
                        MessageBox.Show(
                            "Por favor ingrese:" + Environment.NewLine + multString + Environment.NewLine +
                            "Si ya lo hizo asegúrese de haber guardado el Formulario",
                            "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /*Método para validar si todos los Campos obligatorios se han
        * ingresado, en caso de no tener una información completa
        * mostrará un mensaje de error y avisará de los campos faltantes*/
        public void ValidarCI()
        {
            // This works the same way as ValidarRUC, but a person (CI) has no representative or
            // activity, so only the request and company fields are required here.
            if (btnValidar.Content.ToString() == "Habilitar")
            {
                btnGuardar.IsEnabled = true;
                Persistencia.Lista1B[0].Validar = false;
                btnValidar.Content = "Validar";
                btnValidar.Visibility = Visibility.Hidden;
                cvEmpresa.IsEnabled = true;
                cvRepresentante.IsEnabled = false;
                cvSolicitud.IsEnabled = true;
                BloquearEmpresa();
            }
            else
            {
                if (Persistencia.Lista1B.Count != 0)
                {
                    //Lista para mostrar qué falta por ingresar o qué es incorrecto
                    List<string> stringList = new List<string>();
                    Clase_1B objeto = Persistencia.Lista1B[0];

                    /*Si uno de estos campos está vacío añadirá a la Lista
                   * el campo y mostrará un aviso solicitando su ingreso*/
                    if (objeto.TipoUso == string.Empty)
                        stringList.Add("El tipo de uso");
                    if (objeto.ObjetoSolicitud == string.Empty)
                        stringList.Add("El objeto de la solicitud");
                    if (objeto.Ruc == string.Empty)
                    {
                        txtRuc.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El RUC");
                    }

                    if (objeto.NombreEmpresa == string.Empty)
                    {
                        txtNombreEmpresa.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("El nombre de la Empresa");
                    }

                    if (objeto.ProvinciaEmpresa == string.Empty)
                    {
                        txtProvinciaEmpresa.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La provincia");
                    }

                    if (objeto.CiudadEmpresa == string.Empty)
                    {
                        txtCiudad.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La ciudad");
                    }
                    if (objeto.DireccionEmpresa == string.Empty)
                    {
                        txtDireccion.Background = Brushes.LightGoldenrodYellow;
                        stringList.Add("La dirección de la empresa");
                    }
                    
                   
                    if (objeto.CorreoEmpresa == string.Empty)
                    {
                        stringList.Add("El correo de la empresa");
                        txtMailEmpresa.Background = Brushes.LightGoldenrodYellow;
                    }
                    if (objeto.TelefonoEmpresa == string.Empty)
                    {
                        stringList.Add("El teléfono de la empresa");
                        txtTelefono.Background = Brushes.LightGoldenrodYellow;
                    }
                    //Si la cantidad de datos a ingresar es 0 validar el formulario
                    if (stringList.Count == 0)
                    {
                        objeto.Validar = true;
                        cvEmpresa.IsEnabled = false;
                        cvSolicitud.IsEnabled = false;
                        cvRepresentante.IsEnabled = false;
                        MessageBox.Show(
                            "Formulario RC-1B validado con éxito. Para EDITAR el Formulario presione Habilitar o para SALIR presione el icono de cerrar.",
                            "Formulario Validado", MessageBoxButton.OK, MessageBoxImage.Information);
                        btnValidar.Content = "Habilitar";
                        btnGuardar.IsEnabled = false;
                    }
                    //Si la cantidad de datos a ingresar es mayor que 0 no validar el formulario
                    if (stringList.Count != 0)
                    {
                        objeto.Validar = false;
                        string multString = string.Join(Environment.NewLine, stringList.ToArray());
                        MessageBox.Show(
                            "Por favor ingrese:" + Environment.NewLine + multString + Environment.NewLine +
                            "Si ya lo hizo asegúrese de haber guardado el Formulario",
                            "Error de Validación", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

        }

        //Evento que activa el botón guardar si el formulario ha cambiado al pasar el mouse sobre él
        private void ActivarBtn(object sender, MouseEventArgs e)
        {
            // This runs whenever the pointer enters the window's grid, so a change is noticed
            // before the user reaches the Save button.
            ActivarBtnGuardar();
        }

        //Eventos para quitar el color de error al ingresarse un caracter  en las casilas del RUC
        private void txtProvinciaEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each of these handlers resets the yellow mark set by validation as soon as the box's
            // text changes, including changes made in code.
            txtProvinciaEmpresa.Background = Brushes.White;
        }

        private void txtActividadEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtActividadEmpresa.Background = Brushes.White;
        }

        private void txtCIRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCIRepresentanteLegal.Background = Brushes.White;
        }

        private void txtMailRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtMailRepresentanteLegal.Background = Brushes.White;
        }

        private void txtMailEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtMailEmpresa.Background = Brushes.White;
        }

        private void txtApellidoMaternoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtApellidoMaternoRepresentanteLegal.Background = Brushes.White;
        }

        private void txtNombreEmpresa_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtNombreEmpresa.Background = Brushes.White;
        }

        private void txtNombreRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtNombreRepresentanteLegal.Background = Brushes.White;
        }

        private void txtApellidoPaternoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtApellidoPaternoRepresentanteLegal.Background = Brushes.White;
        }

        private void txtCiudad_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCiudad.Background = Brushes.White;
        }

        private void txtTelefono_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtTelefono.Background = Brushes.White;
        }

        private void txtDireccion_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtDireccion.Background = Brushes.White;
        }

        private void txtCargoRepresentanteLegal_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCargoRepresentanteLegal.Background = Brushes.White;
        }

        /*Evento para permitir ingresar solo caracteres sin letras minúsculas
        * en la caja de texto de la Dirección*/
        private void SoloMayusculas(object sender, TextCompositionEventArgs e)
        {
            int nCodigo = Convert.ToInt32(Convert.ToChar(e.Text));

            // ASCII 33 to 96 covers digits, uppercase letters and most punctuation. Space (32) and
            // lowercase letters (97 to 122) are refused, so an address cannot contain spaces.
            if (nCodigo >= 33 && nCodigo <= 96)
            {
                e.Handled = false;
            }
            else
                e.Handled = true;
        }
    }
}
