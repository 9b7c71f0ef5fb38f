using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using App_Escritorio.Clases;
using System.Linq;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using System.Globalization;



namespace App_Escritorio
{
    class Pdfs
    {
        // A station count as the 5A form stores it: "" is none.
        private static int Cuenta(string numero)
        {
            return numero == string.Empty ? 0 : int.Parse(numero);
        }

        /// <summary>
        /// Produces a one-page, flattened 1B form from the first entry of Lista1B; any later
        /// entries are ignored. The steps run in a fixed order: check the list, ask for a target
        /// file, open the template and a stamper on that file, turn the two choice fields into
        /// short codes, set every field, then flatten and close. Cancelling the dialog ends the
        /// method before anything is created on disk.
        /// </summary>
        public void PdfForm1B()
        {
            // Only the count is checked. The entry's own properties are not validated, so blank
            // values still reach the form and print as empty text.
            if (Persistencia.Lista1B.Count != 0)
            {
                // Resolves the template relative to the working directory. When run from a build
                // folder such as C:\App\bin\Debug, the path contains \bin, so "..\..\" climbs two
                // levels and the result is C:\App\Templates\Forma_Legal_1B.pdf. From any other
                // directory, Templates must sit directly under the current directory. This is a
                // plain substring test, so any working directory whose path contains \bin takes
                // the climbing branch.
                var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Legal_1B.pdf";
                // The WPF save dialog only chooses a file name. Nothing is written until the
                // stamper opens the chosen file.
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Legal_1B"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filter files by extension -> hace filtro del tipo de archivo que se puede guardar
                // ShowDialog blocks until the user answers. It returns true for Save and false for
                // Cancel.
                var result = sfd.ShowDialog();
                // Returning here on Cancel happens before the template is read and before the
                // FileStream is made, so an existing file with the default name is left untouched.
                if (result == false) return;
                var file = sfd.FileName;

                // PdfReader loads the template when it is constructed. A missing or unreadable
                // template therefore throws here, before the output FileStream exists and outside
                // the try block below, so the exception goes to the caller and no file is written.
                var reader = new PdfReader(path);
                // FileMode.Create truncates an existing file with the chosen name or makes a new
                // one. The stamper takes this stream and, with its default settings, closes it in
                // stamp.Close(). Because of this, the file on disk is incomplete until Close runs.
                var stamp = new PdfStamper(reader, new FileStream(file, FileMode.Create));
                // AcroFields gives access to the template's form fields by their full names. Every
                // SetField call below must match a name exactly, including spaces, accents and
                // case. If a name is not in the template, SetField returns false and throws
                // nothing, so a misspelled name fails silently.
                var form = stamp.AcroFields;
                // Registers embedded Helvetica with the CP1252 encoding as a fallback font for
                // field appearances, so values with Spanish letters such as ñ or accented vowels
                // can be drawn when a field's own font lacks them. The same call is repeated after
                // every stamper in this file.
                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                // Both codes start empty, so a stored value that matches none of the comparisons
                // below leaves the corresponding form field blank instead of failing.
                var objetoSolicitud = string.Empty;
                var tipoUso = string.Empty;

                // Only index 0 is read. The count check above guarantees that this index exists.
                Clase_1B legal1B = Persistencia.Lista1B[0];

                // The comparisons are exact string equality, accents and case included. "Registro"
                // becomes "E", "Renovación" becomes "R" and "Modificación" becomes "M", while
                // "Renovacion" without the accent matches nothing and leaves the code empty. The
                // three tests are independent ifs, but their values are mutually exclusive, so at
                // most one assigns.
                if (legal1B.ObjetoSolicitud == "Registro") objetoSolicitud = "E";
                if (legal1B.ObjetoSolicitud == "Renovación") objetoSolicitud = "R";
                if (legal1B.ObjetoSolicitud == "Modificación") objetoSolicitud = "M";

                // The same exact matching applies here: "Privado" becomes "PR", "Explotación"
                // becomes "EX", and anything else stays empty.
                if (legal1B.TipoUso == "Privado") tipoUso = "PR";
                if (legal1B.TipoUso == "Explotación") tipoUso = "EX";
                

                // The try covers every SetField and the final Close. An exception from a field or
                // from writing the file is caught below, but anything thrown while the reader and
                // stamper were being created, earlier, is not.
                try
                {
                    //INFORMACION SOLICITUD
                    form.SetField("OBJETO DE LA SOLICITUD", objetoSolicitud);
                    // In the 1B template, the use-type code goes into the field named TIPO DE
                    // SISTEMA.
                    form.SetField("TIPO DE SISTEMA", tipoUso);
                    //INFORMACION DE LA EMPRESA
                    form.SetField("RUC", legal1B.Ruc);
                    // Values are copied exactly as stored, with no trimming or formatting, so what
                    // the input screens saved is exactly what prints.
                    form.SetField("NOMBRE DE LA EMPRESA", legal1B.NombreEmpresa);
                    form.SetField("ACTIVIDAD DE LA EMPRESA", legal1B.ActividadEmpresa);
                    form.SetField("PROVINCIA", legal1B.ProvinciaEmpresa);
                    form.SetField("CIUDAD", legal1B.CiudadEmpresa);
                    form.SetField("DIRECCION", legal1B.DireccionEmpresa);
                    // This field name contains two spaces between TELEFONO and FAX. It must be
                    // kept that way to match the template.
                    form.SetField("TELEFONO  FAX", legal1B.TelefonoEmpresa);
                    //INFORMACION DEL REPRESEN. LEGAL
                    form.SetField("NOMBRES", legal1B.NombresRepresentanteLegal);
                    form.SetField("APELLIDO MATERNO", legal1B.ApellidoMaternoRepresentanteLegal);
                    form.SetField("APELLIDO PATERNO", legal1B.ApellidoPaternoRepresentanteLegal);
                    form.SetField("CI", legal1B.CedulaRepresentanteLegal);
                    // The full name joins given names, paternal surname and maternal surname with
                    // single spaces. An empty part still contributes its separator, so given names
                    // "X" with an empty paternal surname and maternal surname "Z" print as "X  Z",
                    // with two spaces.
                    form.SetField("NOMBRE", legal1B.NombresRepresentanteLegal + " " + legal1B.ApellidoPaternoRepresentanteLegal + " " + legal1B.ApellidoMaternoRepresentanteLegal);
                    form.SetField("CARGO", legal1B.CargoRepresentante);
                    // The 1B template names this field "email". The 1A template uses "e-mail",
                    // which is why the two methods differ here.
                    form.SetField("email", legal1B.MailRepresentante);
                    // LIC PROF receives the same CedulaRepresentanteLegal value that was written
                    // to CI.
                    form.SetField("LIC PROF", legal1B.CedulaRepresentanteLegal);
                    //INFORMACION FECHA
                    string fecha_1B = System.DateTime.Today.ToString("D");
                    form.SetField("FECHA", fecha_1B);
                    // The template has two date fields. Both get the same day so the form shows
                    // one consistent date.
                    form.SetField("FECHA_2", fecha_1B);

                    // Flattening turns the filled fields into fixed page content when Close runs.
                    // The saved PDF shows the values but has no editable fields left. This must be
                    // set before Close to have any effect.
                    stamp.FormFlattening = true;
                    // Close writes the stamped document and closes the output FileStream that the
                    // stamper took over. Until this call returns, the chosen file is not a
                    // complete PDF.
                    stamp.Close();

                }
                catch (Exception ex)
                {
                    // The full exception goes to the console. The user only sees the general
                    // request below to complete the 1B data.
                    Console.WriteLine("Exception: {0}", ex.ToString());
                    System.Windows.MessageBox.Show("Ingrese todos los datos correspondientes al Formulario RC-1B");
                }
            }
            else
            {
                // Shown when Lista1B is empty. No dialog opens and no file is touched.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario RC-1B");
            }
        }

        /// <summary>
        /// Produces a one-page, flattened 1A form from the first entry of Lista1A. It follows the
        /// same order of steps as PdfForm1B but translates four choice fields into codes instead of
        /// two. Cancelling the dialog returns before any file is opened. A template that fails to
        /// load throws outside the try block and reaches the caller.
        /// </summary>
        public void PdfForm1A()
        {
            if (Persistencia.Lista1A.Count != 0)
            {
                // Uses the same \bin test as the other methods. From C:\App\bin\Debug this
                // resolves to C:\App\Templates\Forma_Legal_1A.pdf.
                var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Legal_1A.pdf";
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Legal_1A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filter files by extension -> hace filtro del tipo de archivo que se puede guardar
                var result = sfd.ShowDialog();
                // On Cancel nothing has been opened yet, so returning leaves no stream or file
                // behind.
                if (result == false) return;
                var file = sfd.FileName;

                // The template is read before the output file is created, so a missing template
                // leaves the chosen file untouched.
                var reader = new PdfReader(path);
                // FileMode.Create empties an existing file of that name. The stamper closes this
                // stream when stamp.Close() runs.
                var stamp = new PdfStamper(reader, new FileStream(file, FileMode.Create));
                var form = stamp.AcroFields;
                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                // Only the first entry is used. The count check guarantees it exists.
                Clase_1A legal1A = Persistencia.Lista1A[0];
                #region string ObjetoSolicitud 1A
                var objetoSolicitud = string.Empty;
                // Each comparison is exact. "Concesión" becomes "C", "Renovación" becomes "R",
                // "Modificación" becomes "M" and "Frecuencias Temporales" becomes "T". Any other
                // text, including a value without its accent, leaves the code empty and the field
                // blank.
                if (legal1A.ObjetoSolicitud == "Concesión")
                {
                    objetoSolicitud = "C";
                }
                if (legal1A.ObjetoSolicitud == "Renovación")
                {
                    objetoSolicitud = "R";
                }
                if (legal1A.ObjetoSolicitud == "Modificación")
                {
                    objetoSolicitud = "M";
                }
                if (legal1A.ObjetoSolicitud == "Frecuencias Temporales") objetoSolicitud = "T";
                #endregion
                #region string TipoSistema 1A
                var tipoSistema = string.Empty;
                // "Privado" becomes "PR" and "Explotación" becomes "EX". Any other value leaves
                // TIPO DE SISTEMA blank.
                if (legal1A.TipoSistema == "Privado")
                {
                    tipoSistema = "PR";
                }
                if (legal1A.TipoSistema == "Explotación")
                {
                    tipoSistema = "EX";
                }
                #endregion
                #region string TipoFrecuencia 1A
                var tipoFrecuencia = string.Empty;
                // Maps the frequency-use choice to two-letter codes: "Privativo" to "PR",
                // "Compartido" to "CO", "Explotación" to "XP", "Reservado" to "RE" and "Social" to
                // "SO". The same word "Explotación" gives "XP" here but "EX" for TIPO DE SISTEMA
                // above, so the two mappings cannot be merged.
                if (legal1A.TipoUsoFreq == "Privativo") tipoFrecuencia = "PR";
                if (legal1A.TipoUsoFreq == "Compartido") tipoFrecuencia = "CO";
                if (legal1A.TipoUsoFreq == "Explotación") tipoFrecuencia = "XP";
                if (legal1A.TipoUsoFreq == "Reservado") tipoFrecuencia = "RE";
                if (legal1A.TipoUsoFreq == "Social") tipoFrecuencia = "SO";
                #endregion
                #region string Servicios 1A
                var servicioConcesionado = string.Empty;
                // Maps the stored service label to the template's two-letter code. For example,
                // "FM-RDV" gives "RD" and "FM-TR" gives "TR". Matching is exact, so a label stored
                // with different spacing or case leaves SERVICIO blank.
                if (legal1A.TipoServicio == "FM-RDV") servicioConcesionado = "RD";
                if (legal1A.TipoServicio == "FM-SB") servicioConcesionado = "SB";
                if (legal1A.TipoServicio == "FM-RA") servicioConcesionado = "RA";
                if (legal1A.TipoServicio == "F-ER") servicioConcesionado = "ER";
                if (legal1A.TipoServicio == "FMS-FS") servicioConcesionado = "FS";
                if (legal1A.TipoServicio == "FM-TR") servicioConcesionado = "TR";
                #endregion

                // As in PdfForm1B, the try covers the field writes and the final Close. A failure
                // shows the 1A message and leaves the chosen file as far as it was written.
                try
                {
                    //INFORMACION SOLICITUD
                    form.SetField("OBJETO DE LA SOLICITUD", objetoSolicitud);
                    form.SetField("TIPO DE SISTEMA", tipoSistema);
                    form.SetField("TIPO DE USO DE FRECUENCIAS", tipoFrecuencia);
                    // The four codes computed above go into the request-section fields. An empty
                    // code prints as a blank field.
                    form.SetField("SERVICIO", servicioConcesionado);
                    //INFORMACION DE LA EMPRESA
                    form.SetField("RUC", legal1A.Ruc);
                    form.SetField("NOMBRE DE LA EMPRESA", legal1A.NombreEmpresa);
                    form.SetField("ACTIVIDAD DE LA EMPRESA", legal1A.ActividadEmpresa);
                    form.SetField("PROVINCIA", legal1A.ProvinciaEmpresa);
                    form.SetField("CIUDAD", legal1A.CiudadEmpresa);
                    form.SetField("DIRECCION", legal1A.DireccionEmpresa);
                    // The two spaces in "TELEFONO  FAX" must match the template's field name.
                    form.SetField("TELEFONO  FAX", legal1A.TelefonoEmpresa);
                    //INFORMACION DEL REPRESEN. LEGAL
                    form.SetField("NOMBRES", legal1A.NombresRepresentanteLegal);
                    form.SetField("APELLIDO MATERNO", legal1A.ApellidoMaternoRepresentanteLegal);
                    form.SetField("APELLIDO PATERNO", legal1A.ApellidoPaternoRepresentanteLegal);
                    form.SetField("CI", legal1A.CedulaRepresentanteLegal);
                    // Concatenation order is given names, paternal surname, then maternal surname,
                    // each separated by one space, even when a part is empty.
                    form.SetField("NOMBRE", legal1A.NombresRepresentanteLegal + " " + legal1A.ApellidoPaternoRepresentanteLegal + " " + legal1A.ApellidoMaternoRepresentanteLegal);
                    form.SetField("CARGO", legal1A.CargoRepresentante);
                    // The 1A template names the email field "e-mail", with a hyphen, unlike the 1B
                    // template's "email".
                    form.SetField("e-mail", legal1A.MailRepresentante);
                    // The company address is written twice: once to DIRECCION and again to this
                    // signature-area field.
                    form.SetField("DIRECCION CIUDAD, CALLE Y No", legal1A.DireccionEmpresa);
                    //INFORMACION FECHA
                    string fecha_1A = System.DateTime.Today.ToString("D");
                    form.SetField("FECHA", fecha_1A);
                    form.SetField("FECHA_2", fecha_1A);

                    // Must be set before Close. Flattening happens while Close writes the file, so
                    // setting it afterwards would leave the fields editable.
                    stamp.FormFlattening = true;
                    stamp.Close();

                }
                catch (Exception ex)
                {
                    // The exception details go only to the console. The message box gives the user
                    // a general request to complete form 1A.
                    Console.WriteLine("Exception: {0}", ex.ToString());
                    System.Windows.MessageBox.Show("Ingrese todos los datos correspondientes al Formulario RC-1A");
                }
            }
            else
            {
                // Reached only when Lista1A has no entries. Nothing is written.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario RC-1A");
            }
        }

        /// <summary>
        /// Builds a multi-page 2A file that lists the entries of Lista2A three to a page. For each
        /// group, the method stamps a fresh copy of the template into a MemoryStream, flattens it,
        /// rereads those bytes with a new PdfReader and appends its pages to one output document
        /// through PdfCopy. A running number labels the structures 1, 2, 3 and so on across pages.
        /// The owner fields come from the first 1B or 1A entry when one exists.
        /// </summary>
        public void PdfForm2A()
        {
            // Only Lista2A must have entries. The legal-form lists are optional here, and without
            // them the owner fields stay blank.
            if (Persistencia.Lista2A.Count != 0)
            {
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Estructura_2A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo
                // A bool? is needed because WPF's ShowDialog returns a nullable bool. Only true
                // continues, and any other result ends the method silently.
                Nullable<bool> result = sfd.ShowDialog();

                if (result == true)
                {
                    // Counts structures across the whole document, not per page. It is never reset
                    // inside the loop, so the fourth structure prints 4 on the second page.
                    int number = 1;

                    // FileMode.Create truncates an existing file. This stream receives the merged
                    // document from PdfCopy and is closed explicitly after the using block.
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    // The Document is only the container that PdfCopy writes into. The imported
                    // pages bring their own size, so the template's page format is kept.
                    var doc = new Document();

                    // Disposing PdfCopy at the end of the using block finishes its writer. By then
                    // doc.Close() has already run inside the block.
                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        // The document must be open before the first AddPage. PdfCopy cannot add
                        // pages to a closed or unopened document.
                        doc.Open();
                        // Pages are added one at a time in loop order, so the output keeps the
                        // order of Lista2A.
                        copy.SetLinearPageMode();

                        // Holds the reader of the most recently stamped group. Each loop pass
                        // replaces it, so after the loop only the last group's reader is left for
                        // the close below.
                        PdfReader selectedBase = null;
                        // Each stamping below gets a fresh buffer. The stamper writes its
                        // filled template into it, and the bytes are then reread to import
                        // the pages.
                        var ms = new MemoryStream();

                        for (int I = 0; I < Persistencia.Lista2A.Count; I += 3)
                        {
                            //GUARDAR TEMPORALMENTE
                            var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Estructuras_2A.pdf";
                            // A new reader per group is needed because a PdfStamper consumes its
                            // reader. Closing the stamper makes that reader unusable for a second
                            // stamping.
                            var reader = new PdfReader(path);
                            // A new buffer for each group keeps the bytes of earlier pages out of
                            // this stamping.
                            ms = new MemoryStream();
                            // The stamper writes into the in-memory buffer instead of a file, so
                            // the filled page can be reread and imported into the merged document.
                            var stamp = new PdfStamper(reader, ms);
                            var form = stamp.AcroFields;
                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                            Clase_2A estructura1 = Persistencia.Lista2A[I];

                            // This outer try covers the whole group. If a field write or the
                            // stamping throws, the group adds no pages, the user sees the
                            // FO-DRE-01 message, and the loop continues with the next three
                            // structures while number keeps the value it had reached.
                            try
                            {
                                form.SetField("TIPO DE ESTRUCTURA DE SOPORTE", estructura1.TipoEstructura);
                                form.SetField("ALTURA DE LA ESTRUCTURA snm m", estructura1.AlturaEstructura);
                                form.SetField("PROVINCIA1", estructura1.Provincia);
                                form.SetField("CIUDAD/CANTON", estructura1.Canton);
                                // Locality and node name share one field, separated by a
                                // semicolon. A locality "Centro" and node "N1" print as
                                // "Centro;N1".
                                form.SetField(@"LOCALIDADCALLE y NoRow1", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                // Builds the latitude from its stored parts. Degrees "0", minutes
                                // "12", seconds "30.5" and hemisphere "S" print as 0°12'30.5"S.
                                // The parts are joined as text, with no numeric checks.
                                form.SetField(@"LATITUD", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                // Longitude always ends in a fixed " W", with a space, instead of
                                // a stored hemisphere. Degrees "78", minutes "30" and seconds "15"
                                // print as 78°30'15" W.
                                form.SetField(@"LONGITUD", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA", estructura1.RegistroEstructura);
                                // InvariantCulture keeps the label as plain digits whatever the
                                // regional settings.
                                form.SetField("ESTRUCTURA", number.ToString(CultureInfo.InvariantCulture));

                                // The owner name comes from the first 1B entry, then from the
                                // first 1A entry. When both lists have data, the 1A name is
                                // written last and replaces the 1B name. When neither does, the
                                // field stays blank. A failure here only shows a message, and the
                                // page is still produced.
                                try
                                {
                                    if (Persistencia.Lista1B.Count != 0)
                                        form.SetField("PROPIETARIO DE LA ESTRUCTURA", Persistencia.Lista1B[0].NombreEmpresa);
                                    if (Persistencia.Lista1A.Count != 0)
                                        form.SetField("PROPIETARIO DE LA ESTRUCTURA", Persistencia.Lista1A[0].NombreEmpresa);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Exception: {0}", ex.ToString());
                                    System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                                }
                                // Advances only after a slot is filled, so the labels stay
                                // consecutive even on a partly filled last page.
                                number++;

                                // The second slot is filled only when an entry exists at I + 1. On
                                // a last page with one structure, slots 2 and 3 stay empty.
                                if (Persistencia.Lista2A.Count > I + 1)
                                {
                                    estructura1 = Persistencia.Lista2A[I + 1];
                                    form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_2", estructura1.TipoEstructura);
                                    form.SetField("ALTURA DE LA ESTRUCTURA snm m_2", estructura1.AlturaEstructura);
                                    form.SetField("PROVINCIA_2", estructura1.Provincia);
                                    // The field names are not uniform across the three slots. The
                                    // first slot uses "CIUDAD/CANTON", this one "CIUDAD  CANTON_2"
                                    // with two spaces, and the third "CIUDAD_3". Each must match
                                    // the template exactly.
                                    form.SetField("CIUDAD  CANTON_2", estructura1.Canton);
                                    form.SetField("LOCALIDADCALLE_2", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                    form.SetField(@"LATITUD_2", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                    form.SetField(@"LONGITUD_2", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                    form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_2", estructura1.RegistroEstructura);
                                    // Prints the running number, so the second slot on the second
                                    // page shows 5.
                                    form.SetField("ESTRUCTURA_2", number.ToString(CultureInfo.InvariantCulture));
                                    try
                                    {
                                        // Uses the same owner rule as the first slot: a 1A name
                                        // overrides a 1B name when both lists have data.
                                        if (Persistencia.Lista1B.Count != 0)
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA_2", Persistencia.Lista1B[0].NombreEmpresa);
                                        if (Persistencia.Lista1A.Count != 0)
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA_2", Persistencia.Lista1A[0].NombreEmpresa);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Exception: {0}", ex.ToString());
                                        System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                                    }
                                    number++;
                                }

                                // The third slot needs an entry at I + 2. With 8 structures, the
                                // last page holds structures 7 and 8, so this check is false
                                // there.
                                if (Persistencia.Lista2A.Count > I + 2)
                                {
                                    estructura1 = Persistencia.Lista2A[I + 2];
                                    form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_3", estructura1.TipoEstructura);
                                    form.SetField("ALTURA DE LA ESTRUCTURA snm m_3", estructura1.AlturaEstructura);
                                    form.SetField("PROVINCIA_3", estructura1.Provincia);
                                    // For the third slot, the canton goes into a field named
                                    // "CIUDAD_3".
                                    form.SetField("CIUDAD_3", estructura1.Canton);
                                    form.SetField("LOCALIDADCALLE_3", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                    form.SetField(@"LATITUD_3", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                    form.SetField(@"LONGITUD_3", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                    form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_3", estructura1.RegistroEstructura);
                                    form.SetField("ESTRUCTURA_3", number.ToString(CultureInfo.InvariantCulture));
                                    try
                                    {
                                        if (Persistencia.Lista1B.Count != 0)
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA_3", Persistencia.Lista1B[0].NombreEmpresa);
                                        if (Persistencia.Lista1A.Count != 0)
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA_3", Persistencia.Lista1A[0].NombreEmpresa);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Exception: {0}", ex.ToString());
                                        System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                                    }
                                    number++;
                                }

                                // Flattening must be set before Close, because it takes effect
                                // while the stamper writes.
                                stamp.FormFlattening = true;
                                // Also flattens any free-text annotations on the template, so the
                                // imported page carries no editable elements.
                                stamp.FreeTextFlattening = true;
                                // Keeps the MemoryStream open when the stamper closes, so its
                                // bytes can still be read right after Close.
                                stamp.Writer.CloseStream = false;
                                // Close completes the PDF inside ms. Reading the buffer before
                                // this point would give an incomplete document.
                                stamp.Close();
                                // The template reader is no longer needed once the stamper has
                                // closed.
                                reader.Close();

                                // Rereads the finished group from the memory buffer. PdfCopy can
                                // only import pages from a PdfReader, not from a stamper.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                // iTextSharp numbers pages from 1, so the loop runs from 1 up to
                                // and including NumberOfPages. Each page is imported and appended
                                // in order.
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }

                            }
                            catch (Exception ex)
                            {
                                // Catches failures of the whole group. The other groups are still
                                // processed, so the saved file can have fewer pages than the list
                                // implies.
                                Console.WriteLine("Exception: {0}", ex.ToString());
                                System.Windows.MessageBox.Show("Ingrese todo la información del Formulario FO-DRE-01");
                            }
                        }

                        // Only the reader from the last successful group is closed here. It is
                        // null when every group failed or when no group was processed.
                        if (selectedBase != null)
                        {
                            selectedBase.Close();
                        }
                        // Disposes the most recent buffer. Earlier buffers were replaced while the
                        // loop ran.
                        ms.Dispose();
                        // Closing the document writes the merged PDF's final structures through
                        // PdfCopy. Every AddPage must happen before this call.
                        doc.Close();
                    }
                    // Closes the output file after the PdfCopy block has ended.
                    outputPdf.Close();
                }
            }
            else
            {
                // Shown when Lista2A is empty. No dialog opens.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-01");
            }
        }

        /// <summary>
        /// Builds a multi-page 3A file with six antennas per page. The group-stamping pattern is
        /// the same as in PdfForm2A: a fresh template per group, stamped into memory, flattened,
        /// reread and appended through PdfCopy. A running number labels the antennas across the
        /// whole document. This method has no try block, so any exception from a template, field or
        /// stream goes to the caller and can leave the output file unfinished.
        /// </summary>
        public void PdfForm3A()
        {
            // Only Lista3A is required. No other list is read by this method.
            if (Persistencia.Lista3A.Count != 0)
            {
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Antenas_3A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo
                Nullable<bool> result = sfd.ShowDialog();

                if (result == true)
                {
                    // Counts antennas across every page. It is never reset inside the loop, so the
                    // first antenna on page two prints 7.
                    int number = 1;

                    // Truncates or creates the chosen file. It is closed explicitly once the
                    // PdfCopy block has finished.
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    var doc = new Document();

                    // PdfCopy writes the merged pages into outputPdf. The using block disposes it
                    // after doc.Close().
                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        doc.Open();
                        // Pages are appended in the order the loop produces them, which follows
                        // the order of Lista3A.
                        copy.SetLinearPageMode();

                        // Keeps the reader of the latest group. Only that last one is closed after
                        // the loop.
                        PdfReader selectedBase = null;
                        var ms = new MemoryStream();

                        for (int I = 0; I < Persistencia.Lista3A.Count; I += 6)
                        {
                            //GUARDAR TEMPORALMENTE
                            var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Antenas_3A.pdf";
                            // A new reader is needed for every group because each stamper uses up
                            // its reader when it closes.
                            var reader = new PdfReader(path);
                            // A fresh buffer per group keeps each stamping separate.
                            ms = new MemoryStream();
                            var stamp = new PdfStamper(reader, ms);
                            var form = stamp.AcroFields;
                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                            Clase_3A antenaRMax = Persistencia.Lista3A[I];

                            // The template's field names join the slot label directly to the
                            // column title with no separator, as in "ANTENA 1MARCA". Slot n uses
                            // the prefix "ANTENA n".
                            form.SetField("ANTENA 1CODIGO DE ANTENA", antenaRMax.Codigo);
                            form.SetField("ANTENA 1MARCA", antenaRMax.Marca);
                            form.SetField("ANTENA 1MODELO", antenaRMax.Modelo);
                            form.SetField("ANTENA 1RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                            form.SetField("ANTENA 1TIPO", antenaRMax.Tipo);
                            form.SetField("ANTENA 1IMPEDANCIA ohmios", antenaRMax.Impedancia);
                            form.SetField("ANTENA 1POLARIZACION", antenaRMax.Polarizacion);
                            form.SetField("ANTENA 1GANANCIA dBd", antenaRMax.Ganancia);
                            form.SetField("ANTENA 1DIÁMETRO m", antenaRMax.Diametro);
                            form.SetField("ANTENA 1AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                            form.SetField("ANTENA 1ANGULO DE ELEVACION", antenaRMax.Angulo);
                            form.SetField("ANTENA 1ALTURA BASEANTENA m", antenaRMax.Altura);
                            // The field named exactly "ANTENA 1" holds the running label for this
                            // slot, not antenna data.
                            form.SetField("ANTENA 1", number.ToString(CultureInfo.InvariantCulture));
                            // Advances only for filled slots, so the numbering stays consecutive
                            // across pages.
                            number++;


                            // Slot 2 is filled only when index I + 1 exists. Slots 3 to 6 below
                            // repeat this test with I + 2 through I + 5.
                            if (Persistencia.Lista3A.Count > I + 1)
                            {
                                antenaRMax = Persistencia.Lista3A[I + 1];

                                form.SetField("ANTENA 2CODIGO DE ANTENA", antenaRMax.Codigo);
                                form.SetField("ANTENA 2MARCA", antenaRMax.Marca);
                                form.SetField("ANTENA 2MODELO", antenaRMax.Modelo);
                                form.SetField("ANTENA 2RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                form.SetField("ANTENA 2TIPO", antenaRMax.Tipo);
                                form.SetField("ANTENA 2IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                form.SetField("ANTENA 2POLARIZACION", antenaRMax.Polarizacion);
                                form.SetField("ANTENA 2GANANCIA dBd", antenaRMax.Ganancia);
                                form.SetField("ANTENA 2DIÁMETRO m", antenaRMax.Diametro);
                                form.SetField("ANTENA 2AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                form.SetField("ANTENA 2ANGULO DE ELEVACION", antenaRMax.Angulo);
                                form.SetField("ANTENA 2ALTURA BASEANTENA m", antenaRMax.Altura);
                                // Writes the running label for slot 2, for example 8 on the second
                                // page.
                                form.SetField("ANTENA 2", number.ToString(CultureInfo.InvariantCulture));
                                number++;
                            }

                            // For a page with only two antennas, this test and the remaining ones
                            // fail, and those slots stay blank.
                            if (Persistencia.Lista3A.Count > I + 2)
                            {
                                antenaRMax = Persistencia.Lista3A[I + 2];

                                form.SetField("ANTENA 3CODIGO DE ANTENA", antenaRMax.Codigo);
                                form.SetField("ANTENA 3MARCA", antenaRMax.Marca);
                                form.SetField("ANTENA 3MODELO", antenaRMax.Modelo);
                                form.SetField("ANTENA 3RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                form.SetField("ANTENA 3TIPO",antenaRMax.Tipo);
                                form.SetField("ANTENA 3IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                form.SetField("ANTENA 3POLARIZACION", antenaRMax.Polarizacion);
                                form.SetField("ANTENA 3GANANCIA dBd", antenaRMax.Ganancia);
                                form.SetField("ANTENA 3DIÁMETRO m", antenaRMax.Diametro);
                                form.SetField("ANTENA 3AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                form.SetField("ANTENA 3ANGULO DE ELEVACION", antenaRMax.Angulo);
                                form.SetField("ANTENA 3ALTURA BASEANTENA m", antenaRMax.Altura);
                                form.SetField("ANTENA 3", number.ToString(CultureInfo.InvariantCulture));
                                number++;
                            }

                            // Slot 4 needs an entry at I + 3. With 9 antennas, the second page
                            // fills slots 1–3 only.
                            if (Persistencia.Lista3A.Count > I + 3)
                            {
                                antenaRMax = Persistencia.Lista3A[I + 3];

                                form.SetField("ANTENA 4CODIGO DE ANTENA", antenaRMax.Codigo);
                                form.SetField("ANTENA 4MARCA", antenaRMax.Marca);
                                form.SetField("ANTENA 4MODELO", antenaRMax.Modelo);
                                form.SetField("ANTENA 4RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                form.SetField("ANTENA 4TIPO", antenaRMax.Tipo);
                                form.SetField("ANTENA 4IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                form.SetField("ANTENA 4POLARIZACION", antenaRMax.Polarizacion);
                                form.SetField("ANTENA 4GANANCIA dBd", antenaRMax.Ganancia);
                                form.SetField("ANTENA 4DIÁMETRO m", antenaRMax.Diametro);
                                form.SetField("ANTENA 4AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                form.SetField("ANTENA 4ANGULO DE ELEVACION", antenaRMax.Angulo);
                                form.SetField("ANTENA 4ALTURA BASEANTENA m", antenaRMax.Altura);
                                form.SetField("ANTENA 4", number.ToString(CultureInfo.InvariantCulture));
                                number++;
                            }

                            // Slot 5 needs an entry at I + 4.
                            if (Persistencia.Lista3A.Count > I + 4)
                            {
                                antenaRMax = Persistencia.Lista3A[I + 4];

                                form.SetField("ANTENA 5CODIGO DE ANTENA", antenaRMax.Codigo);
                                form.SetField("ANTENA 5MARCA", antenaRMax.Marca);
                                form.SetField("ANTENA 5MODELO", antenaRMax.Modelo);
                                form.SetField("ANTENA 5RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                form.SetField("ANTENA 5TIPO", antenaRMax.Tipo);
                                form.SetField("ANTENA 5IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                form.SetField("ANTENA 5POLARIZACION", antenaRMax.Polarizacion);
                                form.SetField("ANTENA 5GANANCIA dBd", antenaRMax.Ganancia);
                                form.SetField("ANTENA 5DIÁMETRO m", antenaRMax.Diametro);
                                form.SetField("ANTENA 5AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                form.SetField("ANTENA 5ANGULO DE ELEVACION", antenaRMax.Angulo);
                                form.SetField("ANTENA 5ALTURA BASEANTENA m", antenaRMax.Altura);
                                form.SetField("ANTENA 5", number.ToString(CultureInfo.InvariantCulture));
                                number++;
                            }

                            // Slot 6 needs I + 5, the last index of the group. The next loop pass
                            // starts at I + 6.
                            if (Persistencia.Lista3A.Count > I + 5)
                            {
                                antenaRMax = Persistencia.Lista3A[I + 5];

                                form.SetField("ANTENA 6CODIGO DE ANTENA", antenaRMax.Codigo);
                                form.SetField("ANTENA 6MARCA", antenaRMax.Marca);
                                form.SetField("ANTENA 6MODELO", antenaRMax.Modelo);
                                form.SetField("ANTENA 6RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                form.SetField("ANTENA 6TIPO", antenaRMax.Tipo);
                                form.SetField("ANTENA 6IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                form.SetField("ANTENA 6POLARIZACION", antenaRMax.Polarizacion);
                                form.SetField("ANTENA 6GANANCIA dBd", antenaRMax.Ganancia);
                                form.SetField("ANTENA 6DIÁMETRO m", antenaRMax.Diametro);
                                form.SetField("ANTENA 6AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                form.SetField("ANTENA 6ANGULO DE ELEVACION", antenaRMax.Angulo);
                                form.SetField("ANTENA 6ALTURA BASEANTENA m", antenaRMax.Altura);
                                form.SetField("ANTENA 6",  number.ToString(CultureInfo.InvariantCulture));
                                number++;
                            }
                            
                            // Set before Close, so the fields and free-text annotations become
                            // plain page content when the stamper writes.
                            stamp.FormFlattening = true;
                            stamp.FreeTextFlattening = true;
                            // Keeps ms open after the stamper closes, so the next step can read
                            // its bytes.
                            stamp.Writer.CloseStream = false;
                            // Completes the group's PDF inside the memory buffer. The buffer holds
                            // a complete document only after this call.
                            stamp.Close();
                            reader.Close();

                            // Reopens the finished group from memory so PdfCopy can import its
                            // pages.
                            selectedBase = new PdfReader(ms.GetBuffer());
                            // Page numbers start at 1 and the loop includes NumberOfPages, so
                            // every page of the stamped group is appended.
                            for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                            {
                                //copiar al nuevo archivo;
                                copy.AddPage(copy.GetImportedPage(selectedBase, count));
                            }
                        }

                        // Closes only the last group's reader. It stays null when the list was
                        // processed without any loop pass.
                        if (selectedBase != null)
                        {
                            selectedBase.Close();
                        }
                        // Disposes the last buffer. The buffers of earlier groups were replaced
                        // during the loop.
                        ms.Dispose();
                        // Finalizes the merged document. Every page must already be added.
                        doc.Close();
                    }
                    // Closes the output file after the copy has been disposed.
                    outputPdf.Close();
                }
            }
            else
            {
                // Shown when Lista3A is empty. Nothing is written.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-02");
            }
        }

        /// <summary>
        /// Fills a single 4A page with every entry of Lista4A, writing straight to the chosen file
        /// without the memory-buffer step. Entry n goes into fields whose names end in "_n", so the
        /// number of rows shown is limited by the numbered fields the template contains. This
        /// method has no try block, so a failure goes to the caller.
        /// </summary>
        public void PdfForm4A()
        {
            if (Persistencia.Lista4A.Count != 0)
            {
                // PDF A LLENAR
                var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Equipamiento_4A.pdf";

                // CONFIGURACION DE GUARDADO
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Equipamiento_4A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filter files by extension -> hace filtro del tipo de archivo que se puede guardar

                // Field suffix for the current entry. It starts at 1 because the template's rows
                // are named _1, _2 and so on, while the list index starts at 0.
                int indice = 1;

                // Shows the dialog after the template path and counter are prepared. Only a true
                // result continues.
                var result = sfd.ShowDialog();

                if (result == true)
                {
                    var file = sfd.FileName;
                    // The template is read before the output file is created, so a missing
                    // template leaves the chosen file untouched.
                    var reader = new PdfReader(path);
                    // The stamper owns this FileStream and closes it in stamp.Close().
                    // FileMode.Create empties any existing file.
                    var stamp = new PdfStamper(reader, new FileStream(file, FileMode.Create));
                    var form = stamp.AcroFields;
                    form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                    #region for para rellenar 4A

                    // One pass per entry. List index 0 writes fields ending in _1, index 1 writes
                    // fields ending in _2, and so on. If there are more entries than numbered
                    // fields, SetField returns false for names the template lacks, and those
                    // entries are silently left out.
                    for (int i = 0; i < Persistencia.Lista4A.Count; i++)
                    {
                        var equipo4A = Persistencia.Lista4A[i];

                        // An interpolated name such as "TIPO DE ESTACION_3" targets the third row.
                        form.SetField($"TIPO DE ESTACION_{indice}", equipo4A.Tipo);
                        form.SetField($"CODIGO DEL EQUIPO_{indice}", equipo4A.Codigo);
                        form.SetField($"MARCA_{indice}", equipo4A.Marca);
                        form.SetField($"MODELO_{indice}", equipo4A.Modelo);
                        form.SetField($"ANCHURA DE BANDA kHz o MHz_{indice}", equipo4A.AnchodeBanda);
                        form.SetField($"SEPARACION ENTRE Tx Y Rx MHz_{indice}", equipo4A.Separaciontxrx);
                        // The template's field name starts with a doubled T, "TTIPO". It must stay
                        // that way to match.
                        form.SetField($"TTIPO DE MODULACION_{indice}", equipo4A.Modulacion);
                        form.SetField($"VELOCIDAD DE TRANSMISION Kbps_{indice}", equipo4A.Velocidadtx);
                        form.SetField($"POTENCIA DE SALIDA Watts_{indice}", equipo4A.Potencia);
                        form.SetField($"RANGO DE OPERACION MHz_{indice}", equipo4A.RangoOpeeracion);
                        form.SetField($"SENSIBILIDAD mV o dBm_{indice}", equipo4A.Sencibilidad);
                        form.SetField($"MAXIMA DESVIACION DE FRECUENCIA kHz_{indice}", equipo4A.MaximaDesviacionF);


                        // Advances together with i, so indice always equals i + 1.
                        indice++;
                    }

                    #endregion

                    // This method sets FormFlattening only. It does not set FreeTextFlattening,
                    // unlike the multi-page methods.
                    stamp.FormFlattening = true;
                    // Writes and closes the file in one step. The template reader is not closed
                    // separately here.
                    stamp.Close();
                }
            }
            else
            {
                // Shown when Lista4A is empty.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-04");
            }
        }

        /// <summary>
        /// Builds one flattened 5A page per circuit in Circuitos5A and merges them through PdfCopy.
        /// For each circuit, it reads the first entry of the circuit's Lista5A for the header,
        /// computes the operating-mode code and total station count, and then fills numbered rows
        /// from the circuit's repeater, fixed, mobile and portable lists. This method has no try
        /// block, so a parse failure in Cuenta or a missing entry stops it and reaches the caller.
        /// </summary>
        public void PdfForm5A()
        {
            // Only the list of circuits is checked. Each circuit's own Lista5A must also have an
            // entry, since index 0 is read from it below.
            if (Persistencia.Circuitos5A.Count != 0)
            {
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = " Forma_FMT_5A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo
                Nullable<bool> result = sfd.ShowDialog();

                if (result == true)
                {
                    // Creates or truncates the output file. It is closed explicitly after the
                    // PdfCopy block.
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    var doc = new Document();

                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        doc.Open();
                        // Circuit pages appear in the same order as Circuitos5A.
                        copy.SetLinearPageMode();

                        // Reader of the latest circuit page. Only this last reader is closed after
                        // the loop.
                        PdfReader selectedBase = null;
                        var ms = new MemoryStream();

                        // One template stamping per circuit. A circuit with more rows than the
                        // template can hold still produces one page, and rows whose field names
                        // are missing are silently dropped.
                        for (int a = 0; a < Persistencia.Circuitos5A.Count; a++)
                        {
                            //GUARDAR TEMPORALMENTE
                            var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_ServiciosFMT_5A.pdf";
                            // A fresh reader per circuit is needed because each stamper consumes
                            // its reader.
                            var reader = new PdfReader(path);
                            ms = new MemoryStream();
                            var stamp = new PdfStamper(reader, ms);
                            var form = stamp.AcroFields;
                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                            // The header comes from the first entry of the circuit's Lista5A.
                            // Later entries in that list are not used.
                            var circuito5A = Persistencia.Circuitos5A[a].Lista5A[0];
                            // Both stay at their defaults when ModoOperacion matches none of the
                            // three spellings below. The form then shows a blank mode and a total
                            // of 0.
                            int totalEstaciones = 0; string modo = string.Empty;

                            // The total station count depends on the operating mode. Símplex
                            // leaves repeaters out, while Semidúplex and Dúplex include them.
                            // For example, 2 portables, 3 mobiles, 1 fixed and 1 repeater give 6
                            // for Símplex and 7 for the other modes. An empty count is none.
                            if (circuito5A.ModoOperacion == "Símplex")
                            {
                                // Maps "Símplex" to "SIM", "Semidúplex" to "SEM" and "Dúplex" to
                                // "FULL", using exact, accented comparisons.
                                modo = "SIM";
                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas);
                            }
                            if (circuito5A.ModoOperacion == "Semidúplex")
                            {
                                modo = "SEM";
                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas) + Cuenta(circuito5A.NRepetidoras);
                            }
                            if (circuito5A.ModoOperacion == "Dúplex")
                            {
                                modo = "FULL";
                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas) + Cuenta(circuito5A.NRepetidoras);
                            }

                            //INFORMACION CIRCUITO
                            form.SetField("No CIRCUITO", circuito5A.NCircuito);
                            form.SetField("BANDA DE FRECUENCIAS", circuito5A.BandaFrecuencia);
                            // BandaTX goes into the required-range field and BandaRx into the
                            // frequencies-per-circuit field. The mapping is by property, not by
                            // the field's meaning.
                            form.SetField("RANGO EN LA BANDA REQUERIDA", circuito5A.BandaTX);
                            form.SetField("NFRECUENCIASPORCIRCUITO", circuito5A.BandaRx);
                            form.SetField("PROVINCIAS", circuito5A.Provincia);
                            form.SetField("CIUDADES", circuito5A.Ciudad);
                            form.SetField("MODODEOPERACION", modo);
                            form.SetField("6 POTENCIA DE SALIDA Watts", circuito5A.PotenciaSalida);
                            form.SetField("8 CLASE DE EMISIÓN", circuito5A.ClaseEmision);
                            // The four station counts are printed as the raw stored strings. Only
                            // the total is computed, so an empty count prints blank while adding 0
                            // to the total.
                            form.SetField("No DE ESTACIONES REPETIDORAS", circuito5A.NRepetidoras);
                            form.SetField("No DE ESTACIONES FIJAS", circuito5A.NFijas);
                            form.SetField("No DE ESTACIONES MOVILES", circuito5A.NMoviles);
                            form.SetField("No DE ESTACIONES PORTATILES", circuito5A.NPortatiles);
                            // The total is formatted with InvariantCulture, so it prints as plain
                            // digits.
                            form.SetField("No TOTAL DE ESTACIONES", totalEstaciones.ToString(CultureInfo.InvariantCulture));

                            // Repeater rows are numbered from 0, so the first repeater writes
                            // fields ending in "Row 0". This differs from the 9A and 9B templates,
                            // whose rows start at 1.
                            for (int i = 0; i < Persistencia.Circuitos5A[a].ListaRepetidoras5A.Count; i++)
                            {
                                var repetidora = Persistencia.Circuitos5A[a].ListaRepetidoras5A[i];

                                form.SetField($"INDICATIVO, Row {i}", repetidora.IndicativoRepetidora);
                                form.SetField($"AC A,M,I,E, Row {i}", repetidora.AcRepetidora);
                                form.SetField($"ESTRUCTURA ASOCIADA, Row {i}", repetidora.EstructuraAsociadaRepetidora);
                                form.SetField($"ANTENA S ASOCIADAS, Row {i}", repetidora.AntenaAsociadaRepetidora1);
                                // The second associated antenna goes into a field named "ANTENA S
                                // ASOCIADAS, Row 1_i". For i = 0 this is "ANTENA S ASOCIADAS, Row
                                // 1_0".
                                form.SetField($"ANTENA S ASOCIADAS, Row 1_{i}", repetidora.AntenaAsociadaRepetidora2);
                                // Only repeater rows have an antenna-height field. The fixed,
                                // mobile and portable rows below have none.
                                form.SetField($"ALTURA EFECTIVA DE ANTENA m, Row {i}", repetidora.AlturaAntenaRepetidora);
                                form.SetField($"EQUIPO UTILIZADO, Row {i}", repetidora.EquipoUtilizadoRepetidora);
                            }



                            // Fixed-station rows use the suffix "Fijas n", starting at 0. Their
                            // second antenna field is named "ANTENA S ASOCIADAS2".
                            for (int a1 = 0; a1 < Persistencia.Circuitos5A[a].ListaFijas5A.Count; a1++)
                            {
                                var fija = Persistencia.Circuitos5A[a].ListaFijas5A[a1];

                                form.SetField($"INDICATIVO, Fijas {a1}", fija.IndicativoFija);
                                form.SetField($"AC A,M,I,E, Fijas {a1}", fija.AcFija);
                                form.SetField($"ESTRUCTURA ASOCIADA, Fijas {a1}", fija.EstructuraAsociadaFija);
                                form.SetField($"ANTENA S ASOCIADAS, Fijas {a1}", fija.AntenaAsociadaFija1);
                                form.SetField($"ANTENA S ASOCIADAS2, Fijas {a1}", fija.AntenaAsociadaFija2);
                                form.SetField($"EQUIPO UTILIZADO, Fijas {a1}", fija.EquipoUtilizadoFija);
                            }



                            // Mobile rows carry only call sign, AC and equipment, under "Moviles
                            // n" starting at 0.
                            for (int a1 = 0; a1 < Persistencia.Circuitos5A[a].ListaMoviles5A.Count; a1++)
                            {
                                var movil = Persistencia.Circuitos5A[a].ListaMoviles5A[a1];

                                form.SetField($"INDICATIVO, Moviles {a1}", movil.IndicativoMovil);
                                form.SetField($"AC A,M,I,E, Moviles {a1}", movil.AcMovil);
                                form.SetField($"EQUIPO UTILIZADO, Moviles {a1}", movil.EquipoUtilizadoMovil);
                            }



                            // Portable rows have the same three fields, under "Portatiles n"
                            // starting at 0.
                            for (int e = 0; e < Persistencia.Circuitos5A[a].ListaPortatiles5A.Count; e++)
                            {
                                var portatil = Persistencia.Circuitos5A[a].ListaPortatiles5A[e];

                                form.SetField($"INDICATIVO, Portatiles {e}", portatil.IndicativoPortatil);
                                form.SetField($"AC A,M,I,E, Portatiles {e}", portatil.AcPortatil);
                                form.SetField($"EQUIPO UTILIZADO, Portatiles {e}", portatil.EquipoUtilizadoPortatil);
                            }

                            // Both flattening options are set before Close, so the circuit page is
                            // imported as fixed content.
                            stamp.FormFlattening = true;
                            stamp.FreeTextFlattening = true;
                            // Keeps ms open after Close so its bytes can be reread into a
                            // PdfReader.
                            stamp.Writer.CloseStream = false;
                            stamp.Close();
                            reader.Close();

                            // Rereads the stamped circuit from memory for import. The loop below
                            // appends each of its pages in order.
                            selectedBase = new PdfReader(ms.GetBuffer());
                            for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                            {
                                //copiar al nuevo archivo;
                                copy.AddPage(copy.GetImportedPage(selectedBase, count));
                            }
                        }

                        // Closes the last circuit's reader. It is null only if no circuit was
                        // processed.
                        if (selectedBase != null)
                        {
                            selectedBase.Close();
                        }
                        // The buffer released here is the last one created. Earlier ones were
                        // replaced inside the loop.
                        ms.Dispose();
                        // Finalizes the merged document. All circuit pages must already be
                        // appended.
                        doc.Close();
                    }
                    outputPdf.Close();
                }
            }
            else
            {
                // Shown when there are no circuits. Nothing is written.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-05");
            }
        }

        /// <summary>
        /// Builds one flattened 9A page per link in Lista9A and merges them into one file through
        /// PdfCopy. Each page carries the link's band, operation-type code and distance, plus
        /// exactly two station rows taken from the entry's "1" and "2" properties. This method has
        /// no try block, so failures go to the caller.
        /// </summary>
        public void PdfForm9A()
        {
            // Only Lista9A is required. The legal-form lists are not read here.
            if (Persistencia.Lista9A.Count != 0)
            {
                // CONFIGURACION DE GUARDADO
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = " Forma_Banda_Ancha_9A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo que guarda
                Nullable<bool> result = sfd.ShowDialog();

                if (result == true)
                {
                    // Creates or empties the chosen file. It is closed explicitly after the
                    // PdfCopy block.
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    var doc = new Document();

                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        doc.Open();
                        // Pages are appended one per link, in list order.
                        copy.SetLinearPageMode();

                        // Reader of the most recent link page. Only this one is closed after the
                        // loop.
                        PdfReader selectedBase = null;
                        var ms = new MemoryStream();

                        // One template stamping per link. Five links give five pages.
                        for (int a = 0; a < Persistencia.Lista9A.Count; a++)
                        {
                            var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9A.pdf";
                            // A new reader per link, because each stamper consumes the reader it
                            // was given.
                            var reader = new PdfReader(path);
                            // A fresh buffer per link keeps each page separate.
                            ms = new MemoryStream();
                            var stamp = new PdfStamper(reader, ms);
                            var form = stamp.AcroFields;
                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                            var listaEnlace1 = Persistencia.Lista9A[a];

                            // Maps the stored operation type to a one-letter code: "Secuencia
                            // Directa" to "D", "TDMA" to "T", "FHSS" to "F", "HIBRIDO" to "H" and
                            // "OFDM" to "O". Comparisons are exact and case-sensitive, so
                            // "Híbrido" or "ofdm" leave the field blank.
                            string tipoOperacion = string.Empty;
                            if (listaEnlace1.TipoOperacion == "Secuencia Directa")
                            {
                                tipoOperacion = "D";
                            }
                            if (listaEnlace1.TipoOperacion == "TDMA")
                            {
                                tipoOperacion = "T";
                            }
                            if (listaEnlace1.TipoOperacion == "FHSS")
                            {
                                tipoOperacion = "F";
                            }
                            if (listaEnlace1.TipoOperacion == "HIBRIDO")
                            {
                                tipoOperacion = "H";
                            }
                            if (listaEnlace1.TipoOperacion == "OFDM")
                            {
                                tipoOperacion = "O";
                            }

                            // The link number and distance are written as stored strings, without
                            // numeric formatting.
                            form.SetField("No ENLACE", listaEnlace1.NEnlace);
                            form.SetField("BANDA DE FRECUENCIAS MHz", listaEnlace1.BandaFrecuencia);
                            form.SetField("TIPO DE OPERACION", tipoOperacion);
                            form.SetField("DISTANCIA DEL ENLACE Km", listaEnlace1.NDistanciaEnlace);
                            // Row 1 of the station table is filled from the entry's properties
                            // that end in 1.
                            form.SetField("INDICATIVORow1", listaEnlace1.Indicativo1);
                            form.SetField("AC AMIERow1", listaEnlace1.Ac1);
                            form.SetField("ESTRUCTURA ASOCIADARow1", listaEnlace1.EstructuraAsociada1);
                            form.SetField("ANTENAS ASOCIADASRow1", listaEnlace1.AntenaAsociada1);
                            form.SetField("POTENCIA DE OPERACION mWRow1", listaEnlace1.MaxPotenciaSalida1);
                            form.SetField("EQUIPO UTILIZADORow1", listaEnlace1.EquipoUtilizado1);
                            // Row 2 is filled from the properties that end in 2. A 9A link always
                            // fills exactly these two rows.
                            form.SetField("INDICATIVORow2", listaEnlace1.Indicativo2);
                            form.SetField("AC AMIERow2", listaEnlace1.Ac2);
                            form.SetField("ESTRUCTURA ASOCIADARow2", listaEnlace1.EstructuraAsociada2);
                            form.SetField("ANTENAS ASOCIADASRow2", listaEnlace1.AntenaAsociada2);
                            form.SetField("POTENCIA DE OPERACION mWRow2", listaEnlace1.MaxPotenciaSalida2);
                            form.SetField("EQUIPO UTILIZADORow2", listaEnlace1.EquipoUtilizado2);

                            // Flattening is set before Close so the imported page has no editable
                            // fields.
                            stamp.FormFlattening = true;
                            stamp.FreeTextFlattening = true;
                            // Leaves ms open after the stamper closes, so its bytes can be reread.
                            stamp.Writer.CloseStream = false;
                            stamp.Close();
                            reader.Close();

                            // Reopens the stamped link page from memory. PdfCopy imports only from
                            // a PdfReader.
                            selectedBase = new PdfReader(ms.GetBuffer());
                            for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                            {
                                //copiar al nuevo archivo;
                                copy.AddPage(copy.GetImportedPage(selectedBase, count));
                            }
                        }

                        // Closes only the last link's reader, when one exists.
                        if (selectedBase != null)
                        {
                            selectedBase.Close();
                        }
                        // Disposes the last buffer and then finalizes the merged PDF.
                        ms.Dispose();
                        doc.Close();
                    }
                    outputPdf.Close();
                }
            }
            else
            {
                // Shown when Lista9A is empty.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-10");
            }
        }

        /// <summary>
        /// Builds the 9B pages for each circuit in Circuito9B, choosing the templates by how many
        /// fixed stations the circuit lists. A small circuit fits on the single 9B template. Larger
        /// ones use template _2 for the header and the first 32 stations, followed by up to two
        /// pages of template _3 for the rest. Every stamped page is flattened in memory and
        /// appended through PdfCopy. This method has no try block, so failures go to the caller.
        /// </summary>
        public void PdfForm9B()
        {
            // Only the list of circuits is checked. Each circuit must also have at least one
            // Lista9B entry, because index 0 is read as the header.
            if (Persistencia.Circuito9B.Count != 0)
            {
                // CONFIGURACION DE GUARDADO
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Forma_Banda_Ancha_9B"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo que guarda
                Nullable<bool> result = sfd.ShowDialog();

                if (result == true)
                {
                    // Creates or empties the chosen file. In this method it is closed inside the
                    // PdfCopy block, after doc.Close().
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    var doc = new Document();

                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        doc.Open();
                        copy.SetLinearPageMode();

                        // Holds the reader of the page most recently imported.
                        PdfReader selectedBase = null;
                        var ms = new MemoryStream();

                        // Circuits are processed in list order, and each contributes one, two,
                        // three or four pages depending on its station count.
                        for (int i = 0; i < Persistencia.Circuito9B.Count; i++)
                        {
                            // The fixed-station count decides the template layout. Under 13 uses
                            // the single-page form. 13–31 uses template _2. 32–77 uses _2 plus one
                            // _3 page. 78–112 uses _2 plus two _3 pages. A count
                            // above 112, matches no branch, so that circuit adds no pages.
                            var cantidadEstaciones = Persistencia.Circuito9B[i].ListaEstacionesFijas9B.Count;
                            // Up to 12 fixed stations fit on the single-page template, which holds
                            // both the header and the station rows.
                            if (cantidadEstaciones < 13)
                            {
                                //GUARDAR TEMPORALMENTE
                                var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B.pdf";
                                // A fresh reader is needed because this stamper consumes it.
                                var reader = new PdfReader(path);
                                ms = new MemoryStream();
                                var stamp = new PdfStamper(reader, ms);
                                var form = stamp.AcroFields;
                                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                // The header fields come from the first Lista9B entry of the
                                // circuit. Its station-1 properties describe the circuit's own
                                // station.
                                var listaEnlace = Persistencia.Circuito9B[i].Lista9B[0];

                                var tipoOperacion = string.Empty;
                                // Uses the same exact operation-type mapping as 9A. Unmatched text
                                // leaves the field blank.
                                if (listaEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                if (listaEnlace.TipoOperacion == "TDMA")
                                {
                                    tipoOperacion = "T";
                                }
                                if (listaEnlace.TipoOperacion == "FHSS")
                                {
                                    tipoOperacion = "F";
                                }
                                if (listaEnlace.TipoOperacion == "HIBRIDO")
                                {
                                    tipoOperacion = "H";
                                }
                                if (listaEnlace.TipoOperacion == "OFDM")
                                {
                                    tipoOperacion = "O";
                                }

                                form.SetField("No SISTEMARow1", listaEnlace.NSistema);
                                // Parses the stored stations-per-system value and prints it plus
                                // one, so "5" prints as "6". int.Parse uses the current culture
                                // and throws on an empty or non-numeric value, and with no try
                                // block here, that ends the method.
                                form.SetField("No ESTACIONES POR SISTEMARow1", (int.Parse(listaEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                form.SetField("BANDA DE FRECUENCIAS", listaEnlace.BandaFrecuencia);
                                form.SetField("TIPO DE OPERACION", tipoOperacion);
                                // The circuit's own station fills the header fields named without
                                // a row suffix, separately from the numbered fixed-station rows.
                                form.SetField("INDICATIVO", listaEnlace.Indicativo1);
                                form.SetField("AC AMIE", listaEnlace.Ac1);
                                form.SetField("ESTRUCTURA ASOCIADA", listaEnlace.EstructuraAsociada1);
                                form.SetField("ANTENA ASOCIADA", listaEnlace.AntenaAsociada1);
                                form.SetField("POTENCIA DE OPERACION", listaEnlace.MaxPotenciaSalida1);
                                form.SetField("EQUIPO UTILIZADO", listaEnlace.EquipoUtilizado1);

                                // Row numbers in this template start at 1, so list index j is
                                // written to row j + 1.
                                var secuencia = 1;
                                // Writes every fixed station. With 12 stations, rows 1–12 are
                                // filled.
                                for (int j = 0; j < cantidadEstaciones; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form.SetField($"INDICATIVORow{secuencia}", listaFijas.Indicativo2);
                                    form.SetField($"AC AMIERow{secuencia}", listaFijas.Ac2);
                                    form.SetField($"ESTRUCTURA ASOCIADARow{secuencia}", listaFijas.EstructuraAsociada2);
                                    form.SetField($"ANTENA ASOCIADARow{secuencia}", listaFijas.AntenaAsociada2);
                                    form.SetField($"POTENCIA DE OPERACION mWRow{secuencia}", listaFijas.MaxPotenciaSalida2);
                                    form.SetField($"EQUIPO UTILIZADORow{secuencia}", listaFijas.EquipoUtilizado2);
                                    form.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{secuencia}", listaFijas.DistanciaCentralFija);

                                    secuencia++;
                                }

                                // Both flattening options are set before Close, so the imported
                                // page is static.
                                stamp.FormFlattening = true;
                                stamp.FreeTextFlattening = true;
                                // Keeps the buffer open after the stamper closes, so it can be
                                // reread.
                                stamp.Writer.CloseStream = false;
                                stamp.Close();
                                reader.Close();


                                // Reopens the stamped page from memory and appends its pages in
                                // order.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }
                            }
                            else if (cantidadEstaciones >= 13 && cantidadEstaciones < 32)
                            {
                                // For 13 to 31 stations, every row fits on template _2. The rows
                                // start again at 1 here.
                                int contador2 = 1;
                                // A fresh buffer for this circuit's _2 page.
                                ms = new MemoryStream();

                                //GUARDAR TEMPORALMENTE
                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                // Loads template _2, which holds the header and up to 32 station
                                // rows.
                                var reader2 = new PdfReader(path2);
                                var stamp2 = new PdfStamper(reader2, ms);
                                var form2 = stamp2.AcroFields;

                                // One pass per fixed station. Each pass also rewrites the header
                                // fields with the same values from the first Lista9B entry, so
                                // only the numbered row fields differ between passes.
                                foreach (var fij in Persistencia.Circuito9B[i].ListaEstacionesFijas9B)
                                {
                                    // Read again on every pass. The header therefore stays the
                                    // same whichever station is being written.
                                    var lisEnlace = Persistencia.Circuito9B[i].Lista9B[0];

                                    string tipoOperacion = string.Empty;
                                    // Uses the same operation-type codes as the single-page
                                    // branch.
                                    if (lisEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";

                                    if (lisEnlace.TipoOperacion == "TDMA")
                                    {
                                        tipoOperacion = "T";
                                    }
                                    if (lisEnlace.TipoOperacion == "FHSS")
                                    {
                                        tipoOperacion = "F";
                                    }
                                    if (lisEnlace.TipoOperacion == "HIBRIDO")
                                    {
                                        tipoOperacion = "H";
                                    }
                                    if (lisEnlace.TipoOperacion == "OFDM")
                                    {
                                        tipoOperacion = "O";
                                    }

                                    form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                    // In template _2 this field is named without the "Row1" suffix
                                    // that the single-page template uses. The value is still the
                                    // parsed count plus one.
                                    form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                    form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                    form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                    form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                    form2.SetField("AC AMIE", lisEnlace.Ac1);
                                    form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                    form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                    form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                    form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                    // contador2 numbers the rows from 1. With 20 stations, rows
                                    // 1–20 are filled and the remaining rows stay empty.
                                    form2.SetField($"INDICATIVORow{contador2}", fij.Indicativo2);
                                    form2.SetField($"AC AMIERow{contador2}", fij.Ac2);
                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", fij.EstructuraAsociada2);
                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", fij.AntenaAsociada2);
                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", fij.MaxPotenciaSalida2);
                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", fij.EquipoUtilizado2);
                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", fij.DistanciaCentralFija);

                                    contador2++;
                                }

                                // The _2 page is flattened before Close, like the other pages.
                                stamp2.FormFlattening = true;
                                stamp2.FreeTextFlattening = true;
                                // Keeps ms open so the stamped _2 bytes can be reread.
                                stamp2.Writer.CloseStream = false;
                                stamp2.Close();
                                reader2.Close();

                                // Imports the _2 page for this circuit. This branch adds no _3
                                // page.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }
                            }

                            //Plantilla 3
                            else if (cantidadEstaciones >= 32 && cantidadEstaciones <= 77)
                            {
                                // For 32 to 77 stations: template _2 takes the header and stations
                                // 1–32, and one _3 page takes the rest.
                                int contador2 = 1;
                                // Fresh buffer for the _2 page. A second buffer is created before
                                // the _3 page.
                                ms = new MemoryStream();

                                //GUARDAR TEMPORALMENTE
                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                // The _2 template reader for this circuit. It is closed after its
                                // stamper finishes.
                                var reader2 = new PdfReader(path2);
                                var stamp2 = new PdfStamper(reader2, ms);
                                var form2 = stamp2.AcroFields;

                                // A single fallback-font object is created here and later
                                // registered on the _3 page. The _2 stamper in this branch does
                                // not register it.
                                var fuente = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true);

                                // The header comes from the first Lista9B entry of the circuit.
                                var lisEnlace = Persistencia.Circuito9B[i].Lista9B[0];

                                string tipoOperacion = string.Empty;
                                // Uses the same operation-type codes as the other branches.
                                if (lisEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                if (lisEnlace.TipoOperacion == "TDMA")
                                {
                                    tipoOperacion = "T";
                                }
                                if (lisEnlace.TipoOperacion == "FHSS")
                                {
                                    tipoOperacion = "F";
                                }
                                if (lisEnlace.TipoOperacion == "HIBRIDO")
                                {
                                    tipoOperacion = "H";
                                }
                                if (lisEnlace.TipoOperacion == "OFDM")
                                {
                                    tipoOperacion = "O";
                                }

                                form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                // Prints the stored stations-per-system count plus one. Parsing
                                // throws on empty or non-numeric text.
                                form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                form2.SetField("AC AMIE", lisEnlace.Ac1);
                                form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                // Fills exactly the first 32 stations, indices 0–31, into rows
                                // 1–32 of template _2. This branch is entered only with at least
                                // 32 stations, so each index exists.
                                for (int j = 0; j < 32; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form2.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                    form2.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                    contador2++;
                                }

                                // The _2 page is flattened and closed before the _3 page is
                                // started.
                                stamp2.FormFlattening = true;
                                stamp2.FreeTextFlattening = true;
                                // Keeps the buffer readable after the stamper closes.
                                stamp2.Writer.CloseStream = false;
                                stamp2.Close();
                                reader2.Close();

                                // Imports the _2 page first, so the header page comes before the
                                // overflow page in the output.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }

                                // Template _3 holds only station rows, with no header. It is used
                                // for the stations after the 32nd.
                                var path3 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                var reader3 = new PdfReader(path3);
                                // Replacing ms is safe at this point, because the _2 page's reader
                                // was built from that buffer's array, which stays referenced by
                                // selectedBase.
                                ms = new MemoryStream();
                                var stamp3 = new PdfStamper(reader3, ms);
                                var form3 = stamp3.AcroFields;

                                // The fallback font created above is attached to the _3 fields.
                                form3.AddSubstitutionFont(fuente);

                                // Rows on the _3 page start again at 1.
                                contador2 = 1;
                                // Writes stations from index 32 onward. With 50 stations, indices
                                // 32–49 go into rows 1–18 of the _3 page. At the upper limit of 77
                                // stations, rows 1–45 are used.
                                for (int j = 32; j < cantidadEstaciones; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form3.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                    form3.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                    form3.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                    form3.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                    form3.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                    form3.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                    form3.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                    contador2++;
                                }

                                // Flattening is set before Close for the _3 page as well.
                                stamp3.FormFlattening = true;
                                stamp3.FreeTextFlattening = true;
                                // Keeps this second buffer open after Close so it can be reread.
                                stamp3.Writer.CloseStream = false;
                                stamp3.Close();
                                reader3.Close();

                                // Imports the _3 page right after the _2 page, keeping the
                                // circuit's pages together.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }
                            }


                            //plantilla 4
                            else if (cantidadEstaciones > 77 && cantidadEstaciones <= 112)
                            {
                                // For 78 to 112 stations: template _2 holds stations 1–32, a first
                                // _3 page holds stations 33–77, and a second _3 page holds the
                                // rest.
                                int contador2 = 1;
                                // Fresh buffer for the _2 page of this circuit.
                                ms = new MemoryStream();

                                //GUARDAR TEMPORALMENTE
                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                // The _2 template is loaded first, for the header and the first 32
                                // stations.
                                var reader2 = new PdfReader(path2);
                                var stamp2 = new PdfStamper(reader2, ms);
                                var form2 = stamp2.AcroFields;

                                // One fallback font shared by both _3 pages below. The _2 page in
                                // this branch registers none.
                                var fuente = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true);

                                // Header data comes from the first Lista9B entry.
                                var lisEnlace = Persistencia.Circuito9B[i].Lista9B[0];

                                string tipoOperacion = string.Empty;
                                // The operation-type codes are the same as in the other branches.
                                if (lisEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                if (lisEnlace.TipoOperacion == "TDMA")
                                {
                                    tipoOperacion = "T";
                                }
                                if (lisEnlace.TipoOperacion == "FHSS")
                                {
                                    tipoOperacion = "F";
                                }
                                if (lisEnlace.TipoOperacion == "HIBRIDO")
                                {
                                    tipoOperacion = "H";
                                }
                                if (lisEnlace.TipoOperacion == "OFDM")
                                {
                                    tipoOperacion = "O";
                                }

                                form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                // Prints the stored count plus one. Unparseable text throws.
                                form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                form2.SetField("AC AMIE", lisEnlace.Ac1);
                                form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                // The first 32 stations fill rows 1–32 of template _2.
                                for (int j = 0; j < 32; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form2.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                    form2.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                    contador2++;
                                }

                                // The _2 page is finished before either _3 page is started.
                                stamp2.FormFlattening = true;
                                stamp2.FreeTextFlattening = true;
                                // Keeps ms open after the stamper closes so its bytes can be read.
                                stamp2.Writer.CloseStream = false;
                                stamp2.Close();
                                reader2.Close();

                                // The first imported page of this circuit is the _2 page with the
                                // header.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }

                                // The first _3 page takes stations 33 to 77.
                                var path3 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                var reader3 = new PdfReader(path3);
                                // New buffer for the first _3 page. The previous page's bytes stay
                                // with its reader.
                                ms = new MemoryStream();
                                var stamp3 = new PdfStamper(reader3, ms);
                                var form3 = stamp3.AcroFields;

                                // Registers the shared fallback font on this _3 page.
                                form3.AddSubstitutionFont(fuente);

                                // Row numbering restarts at 1 on each _3 page.
                                contador2 = 1;
                                // Fills exactly 45 stations, indices 32–76, into rows 1–45. This
                                // branch is entered only with at least 78 stations, so each index
                                // exists.
                                for (int j = 32; j < 77; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form3.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                    form3.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                    form3.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                    form3.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                    form3.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                    form3.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                    form3.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                    contador2++;
                                }

                                // Flattening is set before Close.
                                stamp3.FormFlattening = true;
                                stamp3.FreeTextFlattening = true;
                                // Keeps the buffer open so the page can be reread.
                                stamp3.Writer.CloseStream = false;
                                stamp3.Close();
                                reader3.Close();

                                // Imports the first _3 page after the _2 page.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }

                                // The same _3 template is loaded again for a second overflow page.
                                var path4 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                var reader4 = new PdfReader(path4);
                                // A third buffer for this circuit, holding the second _3 page.
                                ms = new MemoryStream();
                                var stamp4 = new PdfStamper(reader4, ms);
                                var form4 = stamp4.AcroFields;
                                // Registers the same shared fallback font on the second _3 page.
                                form4.AddSubstitutionFont(fuente);

                                // Rows restart at 1 for the second _3 page.
                                contador2 = 1;

                                // Writes the stations from index 77 onward. With 100 stations,
                                // indices 77–99 fill rows 1–23. At the limit of 112 stations, rows
                                // 1–35 are used.
                                for (int j = 77; j < cantidadEstaciones; j++)
                                {
                                    var listaFijas = Persistencia.Circuito9B[i].ListaEstacionesFijas9B[j];

                                    form4.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                    form4.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                    form4.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                    form4.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                    form4.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                    form4.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                    form4.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                    contador2++;
                                }

                                // Flattening is set before Close, as for the other pages.
                                stamp4.FormFlattening = true;
                                stamp4.FreeTextFlattening = true;
                                // Keeps this last buffer readable after Close.
                                stamp4.Writer.CloseStream = false;
                                stamp4.Close();
                                reader4.Close();

                                // Imports the second _3 page. This circuit has then contributed
                                // three pages.
                                selectedBase = new PdfReader(ms.GetBuffer());
                                for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                                {
                                    //copiar al nuevo archivo;
                                    copy.AddPage(copy.GetImportedPage(selectedBase, count));
                                }
                            }
                        }

                        // Disposes the most recent buffer. Earlier buffers were replaced while the
                        // loop ran.
                        ms.Dispose();
                        // Finalizes the merged document. All circuits' pages must already be
                        // added.
                        doc.Close();
                        // The output stream is closed here, inside the PdfCopy block and after the
                        // document has been closed.
                        outputPdf.Close();
                    }
                }
            }
            else
            {
                // Shown when Circuito9B is empty. No dialog opens.
                System.Windows.MessageBox.Show("Ingrese Información en el Formulario FO-DRE-11");
            }
        }

        /// <summary>
        /// Builds one flattened 15A page per entry in Lista15A and merges them into one file. Each
        /// page takes the company name, address and representative from the first 1B or 1A entry,
        /// and its location, frequency and calculated values from the 15A entry. Only the company
        /// block is wrapped in a try; other failures go to the caller.
        /// </summary>
        public void PdfForm15A()
        {
            // Only Lista15A is required. Without any legal-form data, the company fields simply
            // stay blank.
            if (Persistencia.Lista15A.Count != 0)
            {
                // CONFIGURACION DE GUARDADO
                var sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.FileName = "Formulario_RC-15A"; // default file name
                sfd.DefaultExt = ".pdf"; // default file extension
                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo que guarda
                Nullable<bool> result = sfd.ShowDialog();
                if (result == true)
                {
                    // Creates or truncates the output file. It is closed explicitly after the
                    // PdfCopy block.
                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                    var doc = new Document();
                    using (var copy = new PdfCopy(doc, outputPdf))
                    {
                        doc.Open();
                        // Pages follow the order of Lista15A.
                        copy.SetLinearPageMode();
                        // Reader of the latest page. Only this one is closed after the loop.
                        PdfReader selectedBase = null;
                        var ms = new MemoryStream();
                        // One template stamping per 15A entry, so three entries give three pages.
                        for (int i = 0; i < Persistencia.Lista15A.Count; i++)
                        {
                            var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Formulario_RC-15A.pdf";
                            // A fresh reader per entry is needed because each stamper consumes its
                            // reader.
                            var reader = new PdfReader(path);
                            // New buffer per entry so each page is stamped separately.
                            ms = new MemoryStream();
                            var stamp = new PdfStamper(reader, ms);
                            var form = stamp.AcroFields;
                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));
                            // Each entry supplies the data for its own page.
                            var lista15a = Persistencia.Lista15A[i];
                            // Computed once per page, in the current culture's long date format,
                            // so the text depends on the machine's regional settings.
                            string fecha_15A = System.DateTime.Today.ToString("D");

                            // Fills the company block from the legal forms. When both lists have
                            // data, the 1A values are written second and replace the 1B values. A
                            // failure here shows a message, and the rest of the page is still
                            // filled.
                            try
                            {
                                if (Persistencia.Lista1B.Count != 0)
                                {
                                    var legal1B = Persistencia.Lista1B[0];
                                    form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1B[0].NombreEmpresa);
                                    form.SetField("DIRECCIÓN", Persistencia.Lista1B[0].DireccionEmpresa);
                                    // Only given names and paternal surname are printed here. The
                                    // maternal surname is left out, unlike the 1A and 1B forms.
                                    form.SetField("NOMBRE", legal1B.NombresRepresentanteLegal + " " + legal1B.ApellidoPaternoRepresentanteLegal);
                                }
                                // Writes the 1A company data after any 1B data, so 1A takes
                                // precedence for these three fields.
                                if (Persistencia.Lista1A.Count != 0)
                                {
                                    var seguridad1A = Persistencia.Lista1A[0];
                                    form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1A[0].NombreEmpresa);
                                    form.SetField("DIRECCIÓN", Persistencia.Lista1A[0].DireccionEmpresa);
                                    form.SetField("NOMBRE", seguridad1A.NombresRepresentanteLegal + " " + seguridad1A.ApellidoPaternoRepresentanteLegal);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Exception: {0}", ex.ToString());
                                System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                            }
                            // The location and frequency values are copied as stored strings.
                            form.SetField("PROVINCIA", lista15a.Provincia);
                            form.SetField("CIUDAD", lista15a.Ciudad);
                            form.SetField("LOCALIDAD", lista15a.Localidad);
                            form.SetField("LATITUD", lista15a.Latitud);
                            form.SetField("LONGITUD", lista15a.Longitud);
                            form.SetField("FRECUENCIAS MHz", lista15a.Frecuencia);
                            form.SetField("Slím OCUPACIONAL Wm2", lista15a.SlimOcupacional);
                            form.SetField("Slím POBLACIONAL Wm2", lista15a.SlimPoblacional);
                            form.SetField("Altura h m", lista15a.Altura);
                            // The calculated R values come in five columns, at heights of 2, 5,
                            // 10, 20 and 50 m, each taken from the matching R property.
                            form.SetField("VALOR CALCULADO PARA R m, 2 m", lista15a.R2);
                            form.SetField("VALOR CALCULADO PARA R m, 5 m", lista15a.R5);
                            form.SetField("VALOR CALCULADO PARA R m, 10 m", lista15a.R10);
                            form.SetField("VALOR CALCULADO PARA R m, 20 m", lista15a.R20);
                            form.SetField("VALOR CALCULADO PARA R m, 50 m", lista15a.R50);
                            // Maximum power, gain and PIRE go into the single row of that table,
                            // as stored.
                            form.SetField("POTENCIA MAXIMA DEL EQUIPO W, Row 1", lista15a.PotenciaMax);
                            form.SetField("GANACIA MAXIMA DE LA ANTENA, Row 1", lista15a.GanaciaMax);
                            form.SetField("VALOR DE PIRE W, Row 1", lista15a.Pire);
                            // The p * R2 values use the same five heights as the R columns, from
                            // the matching P properties.
                            form.SetField("VALOR DE p * R2, 2 m", lista15a.P2);
                            form.SetField("VALOR DE p * R2, 5 m", lista15a.P5);
                            form.SetField("VALOR DE p * R2, 10 m", lista15a.P10);
                            form.SetField("VALOR DE p * R2, 20 m", lista15a.P20);
                            form.SetField("VALOR DE p * R2, 50 m", lista15a.P50);
                            // The Slím values use the same five heights, from the matching Slim
                            // properties.
                            form.SetField("VALOR DE Slím Wm2, 2 m", lista15a.Slim2);
                            form.SetField("VALOR DE Slím Wm2, 5 m", lista15a.Slim5);
                            form.SetField("VALOR DE Slím Wm2, 10 m", lista15a.Slim10);
                            form.SetField("VALOR DE Slím Wm2, 20 m", lista15a.Slim20);
                            form.SetField("VALOR DE Slím Wm2, 50 m", lista15a.Slim50);
                            form.SetField("FECHA", fecha_15A);
                            // Both date fields receive the same text.
                            form.SetField("FECHA_2", fecha_15A);



                            // Both flattening options are set before Close so the imported page
                            // has no fields.
                            stamp.FormFlattening = true;
                            stamp.FreeTextFlattening = true;
                            // Keeps ms open after the stamper closes so its bytes can be read.
                            stamp.Writer.CloseStream = false;
                            stamp.Close();
                            reader.Close();

                            // Rereads the stamped page from memory and appends all its pages.
                            selectedBase = new PdfReader(ms.GetBuffer());
                            for (int count = 1; count <= selectedBase.NumberOfPages; count++)
                            {
                                //copiar al nuevo archivo;
                                copy.AddPage(copy.GetImportedPage(selectedBase, count));
                            }

                        }
                        //closing the streams
                        if (selectedBase != null)
                        {
                            // Closes only the last page's reader.
                            selectedBase.Close();
                        }
                        // Disposes the last buffer and then finalizes the merged document.
                        ms.Dispose();
                        doc.Close();
                    }
                    outputPdf.Close();
                }
            }
            else
            {
                // Shown when Lista15A is empty.
                System.Windows.MessageBox.Show("Genere el Formulario FO-DRE-16");
            }
        }

        /// <summary>
        /// Builds one combined file in a fixed order: the 1B form, then the 2A pages, 3A pages, the
        /// 4A page, the 9A link pages, the 9B circuit pages and finally the 15A pages. Each section
        /// stamps its template into memory and appends the result through one shared PdfCopy. The
        /// filling logic repeats the single-form methods inline, with small differences noted at
        /// each step. Only the 15A section catches exceptions, so any other failure stops the
        /// method and reaches the caller.
        /// </summary>
        public void Todos()
        {
            // All of 1B, 2A, 3A and 4A must have entries, plus at least one of 9B or 9A. The 15A
            // list is not required here; it is only checked later, inside the document build.
            if (Persistencia.Lista1B.Count != 0)
                if (Persistencia.Lista2A.Count != 0)
                    if (Persistencia.Lista3A.Count != 0)
                        if (Persistencia.Lista4A.Count != 0)
                            if (Persistencia.Circuito9B.Count != 0 || Persistencia.Lista9A.Count != 0)
                            {
                                var sfd = new Microsoft.Win32.SaveFileDialog();
                                sfd.FileName = "Formas_MDBA"; // default file name
                                sfd.DefaultExt = ".pdf"; // default file extension
                                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo
                                // Only a true result from the dialog starts the build. Cancel ends
                                // the method without touching any file.
                                Nullable<bool> result = sfd.ShowDialog();

                                if (result == true)
                                {
                                    // Running label for structures. It starts at 1 for 2A and is
                                    // reset before 3A and again before 4A.
                                    int number = 1;

                                    // Creates or truncates the combined output file. It is closed
                                    // at the end of the PdfCopy block.
                                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                                    var doc = new Document();

                                    using (var copy = new PdfCopy(doc, outputPdf))
                                    {
                                        doc.Open();
                                        // All sections append to the same document, so the page
                                        // order follows the order of the sections in this method.
                                        copy.SetLinearPageMode();
                                        // Each stamping gets its own MemoryStream, made just
                                        // before it.
                                        var ms = new MemoryStream();

                                        #region 1era forma MDBA (Se ejecuta primero)

                                        // readerRelleno holds the most recent reader. Only the last one is
                                        // closed at the end.
                                        PdfReader readerRelleno = null;

                                        // The first section uses the 1B template and the initial
                                        // ms buffer, without creating a new one.
                                        var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Legal_1B.pdf";
                                        var reader = new PdfReader(path);
                                        // Stamps the 1B form into memory rather than into the
                                        // file, so it can be imported as the first pages of the
                                        // combined document.
                                        var stamp = new PdfStamper(reader, ms);
                                        var form = stamp.AcroFields;
                                        form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                        var objetoSolicitud = string.Empty;
                                        var tipoUso = string.Empty;

                                        // Only the first 1B entry is used. The precondition above
                                        // guarantees it exists.
                                        Clase_1B legal1B = Persistencia.Lista1B[0];

                                        // Uses the same exact mapping as PdfForm1B: "Registro" to
                                        // "E", "Renovación" to "R", "Modificación" to "M". Any
                                        // other value leaves the field blank.
                                        if (legal1B.ObjetoSolicitud == "Registro")
                                        {
                                            objetoSolicitud = "E";
                                        }
                                        if (legal1B.ObjetoSolicitud == "Renovación")
                                        {
                                            objetoSolicitud = "R";
                                        }
                                        if (legal1B.ObjetoSolicitud == "Modificación")
                                        {
                                            objetoSolicitud = "M";
                                        }

                                        // "Privado" gives "PR" and "Explotación" gives "EX".
                                        // Unmatched text leaves TIPO DE SISTEMA blank.
                                        if (legal1B.TipoUso == "Privado")
                                        {
                                            tipoUso = "PR";
                                        }
                                        if (legal1B.TipoUso == "Explotación")
                                        {
                                            tipoUso = "EX";
                                        }

                                        // Long date in the current culture, written to both date
                                        // fields below.
                                        string fecha_1B = System.DateTime.Today.ToString("D");
                                        form.SetField("OBJETO DE LA SOLICITUD", objetoSolicitud);
                                        form.SetField("TIPO DE SISTEMA", tipoUso);
                                        form.SetField("RUC", legal1B.Ruc);
                                        form.SetField("NOMBRE DE LA EMPRESA", legal1B.NombreEmpresa);
                                        form.SetField("ACTIVIDAD DE LA EMPRESA", legal1B.ActividadEmpresa);
                                        form.SetField("PROVINCIA", legal1B.ProvinciaEmpresa);
                                        form.SetField("CIUDAD", legal1B.CiudadEmpresa);
                                        form.SetField("DIRECCION", legal1B.DireccionEmpresa);
                                        // The two spaces inside "TELEFONO  FAX" must match the
                                        // template's field name.
                                        form.SetField("TELEFONO  FAX", legal1B.TelefonoEmpresa);
                                        form.SetField("NOMBRES", legal1B.NombresRepresentanteLegal);
                                        form.SetField("APELLIDO MATERNO", legal1B.ApellidoMaternoRepresentanteLegal);
                                        form.SetField("APELLIDO PATERNO", legal1B.ApellidoPaternoRepresentanteLegal);
                                        form.SetField("CI", legal1B.CedulaRepresentanteLegal);
                                        // Full name built as given names, paternal surname and
                                        // maternal surname, separated by single spaces.
                                        form.SetField("NOMBRE", legal1B.NombresRepresentanteLegal + " " + legal1B.ApellidoPaternoRepresentanteLegal + " " + legal1B.ApellidoMaternoRepresentanteLegal);
                                        form.SetField("CARGO", legal1B.CargoRepresentante);
                                        // The 1B template's email field is named "email".
                                        form.SetField("email", legal1B.MailRepresentante);
                                        form.SetField("LIC PROF", legal1B.CedulaRepresentanteLegal);
                                        form.SetField("FECHA", fecha_1B);
                                        form.SetField("FECHA_2", fecha_1B);

                                        // Unlike PdfForm1B, this section also flattens free-text
                                        // annotations and keeps the buffer open after Close for
                                        // reimport.
                                        stamp.FormFlattening = true;
                                        stamp.FreeTextFlattening = true;
                                        stamp.Writer.CloseStream = false;
                                        // Completes the 1B document in memory. The buffer is
                                        // complete only after this call.
                                        stamp.Close();
                                        reader.Close();

                                        // Rereads the 1B bytes and appends them, so the combined
                                        // file always begins with the 1B pages.
                                        readerRelleno = new PdfReader(ms.GetBuffer());
                                        for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                        {
                                            //copiar al nuevo archivo;
                                            copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                        }

                                        #endregion
                                        #region 2da forma MDBA (Se ejecuta segundo)

                                        // The 2A section groups three structures per page, as
                                        // PdfForm2A does. Seven structures give three pages
                                        // labelled 1–3, 4–6 and 7.
                                        for (int I = 0; I < Persistencia.Lista2A.Count; I += 3)
                                        {
                                            path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Estructuras_2A.pdf";
                                            // A fresh reader per group, because each stamper uses
                                            // up its reader.
                                            reader = new PdfReader(path);
                                            ms = new MemoryStream(); // se reinicia el memorybuffer
                                            stamp = new PdfStamper(reader, ms);
                                            form = stamp.AcroFields;
                                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                            Clase_2A estructura1 = Persistencia.Lista2A[I];

                                            form.SetField("TIPO DE ESTRUCTURA DE SOPORTE", estructura1.TipoEstructura);
                                            form.SetField("ALTURA DE LA ESTRUCTURA snm m", estructura1.AlturaEstructura);
                                            form.SetField("PROVINCIA1", estructura1.Provincia);
                                            form.SetField("CIUDAD/CANTON", estructura1.Canton);
                                            form.SetField(@"LOCALIDADCALLE y NoRow1", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                            // Latitude is written as degrees°minutes'seconds"
                                            // followed by the stored hemisphere. Longitude always
                                            // ends in " W".
                                            form.SetField(@"LATITUD", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                            form.SetField(@"LONGITUD", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                            form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA", estructura1.RegistroEstructura);
                                            form.SetField("ESTRUCTURA", number.ToString(CultureInfo.InvariantCulture));
                                            // Here the owner always comes from the first 1B entry.
                                            // Unlike PdfForm2A, there is no 1A override and no try
                                            // block.
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA", Persistencia.Lista1B[0].NombreEmpresa);
                                            number++;

                                            // Slot 2 is filled only when an entry exists at I + 1.
                                            if (Persistencia.Lista2A.Count > I + 1)
                                            {
                                                estructura1 = Persistencia.Lista2A[I + 1];
                                                form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_2", estructura1.TipoEstructura);
                                                form.SetField("ALTURA DE LA ESTRUCTURA snm m_2", estructura1.AlturaEstructura);
                                                form.SetField("PROVINCIA_2", estructura1.Provincia);
                                                // The second slot's canton field contains two
                                                // spaces, "CIUDAD  CANTON_2", which must match the
                                                // template.
                                                form.SetField("CIUDAD  CANTON_2", estructura1.Canton);
                                                form.SetField("LOCALIDADCALLE_2", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                                form.SetField(@"LATITUD_2", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                                form.SetField(@"LONGITUD_2", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                                form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_2", estructura1.RegistroEstructura);
                                                form.SetField("ESTRUCTURA_2", number.ToString());
                                                form.SetField("PROPIETARIO DE LA ESTRUCTURA_2", Persistencia.Lista1B[0].NombreEmpresa);
                                                number++;
                                            }

                                            // Slot 3 needs an entry at I + 2.
                                            if (Persistencia.Lista2A.Count > I + 2)
                                            {
                                                estructura1 = Persistencia.Lista2A[I + 2];
                                                form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_3", estructura1.TipoEstructura);
                                                form.SetField("ALTURA DE LA ESTRUCTURA snm m_3", estructura1.AlturaEstructura);
                                                form.SetField("PROVINCIA_3", estructura1.Provincia);
                                                form.SetField("CIUDAD_3", estructura1.Canton);
                                                form.SetField("LOCALIDADCALLE_3", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                                form.SetField(@"LATITUD_3", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                                form.SetField(@"LONGITUD_3", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                                form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_3", estructura1.RegistroEstructura);
                                                form.SetField("ESTRUCTURA_3", number.ToString(CultureInfo.InvariantCulture));
                                                form.SetField("PROPIETARIO DE LA ESTRUCTURA_3", Persistencia.Lista1B[0].NombreEmpresa);
                                                number++;
                                            }

                                            // Flattened before Close, as in the single-form
                                            // method.
                                            stamp.FormFlattening = true;
                                            stamp.FreeTextFlattening = true;
                                            // Keeps the buffer open for the reimport below.
                                            stamp.Writer.CloseStream = false;
                                            stamp.Close();
                                            reader.Close();

                                            // readerRelleno now points to this group's reader. The
                                            // previous one is not closed here.
                                            readerRelleno = new PdfReader(ms.GetBuffer());
                                            for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                            {
                                                //copiar al nuevo archivo;
                                                copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                            }
                                        }

                                        #endregion
                                        #region 3ra forma MDBA (Se ejecuta tercero)

                                        // Antennas are numbered from 1 again, independently of the
                                        // structure labels.
                                        number = 1;

                                        // Six antennas per page. Eight antennas give two pages:
                                        // 1–6, then 7–8.
                                        for (int I = 0; I < Persistencia.Lista3A.Count; I += 6)
                                        {
                                            path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Antenas_3A.pdf";
                                            // A new reader per group for the antenna template.
                                            reader = new PdfReader(path);
                                            ms = new MemoryStream(); // se reinicia el memorybuffer
                                            stamp = new PdfStamper(reader, ms);
                                            form = stamp.AcroFields;
                                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                            Clase_3A antenaRMax = Persistencia.Lista3A[I];

                                            form.SetField("ANTENA 1CODIGO DE ANTENA", antenaRMax.Codigo);
                                            form.SetField("ANTENA 1MARCA", antenaRMax.Marca);
                                            form.SetField("ANTENA 1MODELO", antenaRMax.Modelo);
                                            form.SetField("ANTENA 1RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                            form.SetField("ANTENA 1TIPO", antenaRMax.Tipo);
                                            form.SetField("ANTENA 1IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                            form.SetField("ANTENA 1POLARIZACION", antenaRMax.Polarizacion);
                                            form.SetField("ANTENA 1GANANCIA dBd", antenaRMax.Ganancia);
                                            form.SetField("ANTENA 1DIÁMETRO m", antenaRMax.Diametro);
                                            form.SetField("ANTENA 1AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                            form.SetField("ANTENA 1ANGULO DE ELEVACION", antenaRMax.Angulo);
                                            form.SetField("ANTENA 1ALTURA BASEANTENA m", antenaRMax.Altura);
                                            // The field named exactly "ANTENA 1" receives the
                                            // running label, not antenna data.
                                            form.SetField("ANTENA 1", number.ToString(CultureInfo.InvariantCulture));
                                            number++;

                                            // Slots 2 to 6 are each filled only when index I + 1
                                            // to I + 5 exists. Missing slots stay blank.
                                            if (Persistencia.Lista3A.Count > I + 1)
                                            {
                                                antenaRMax = Persistencia.Lista3A[I + 1];
                                                form.SetField("ANTENA 2CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 2MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 2MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 2RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 2TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 2IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 2POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 2GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 2DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 2AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 2ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 2ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 2", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 3 needs an entry at I + 2.
                                            if (Persistencia.Lista3A.Count > I + 2)
                                            {
                                                antenaRMax = Persistencia.Lista3A[I + 2];
                                                form.SetField("ANTENA 3CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 3MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 3MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 3RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 3TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 3IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 3POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 3GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 3DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 3AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 3ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 3ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 3", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 4 needs an entry at I + 3.
                                            if (Persistencia.Lista3A.Count > I + 3)
                                            {
                                                antenaRMax = Persistencia.Lista3A[I + 3];

                                                form.SetField("ANTENA 4CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 4MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 4MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 4RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 4TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 4IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 4POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 4GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 4DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 4AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 4ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 4ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 4", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 5 needs an entry at I + 4.
                                            if (Persistencia.Lista3A.Count > I + 4)
                                            {
                                                antenaRMax = Persistencia.Lista3A[I + 4];

                                                form.SetField("ANTENA 5CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 5MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 5MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 5RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 5TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 5IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 5POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 5GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 5DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 5AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 5ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 5ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 5", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 6 needs an entry at I + 5, the last index of
                                            // this group.
                                            if (Persistencia.Lista3A.Count > I + 5)
                                            {
                                                antenaRMax = Persistencia.Lista3A[I + 5];
                                                form.SetField("ANTENA 6CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 6MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 6MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 6RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 6TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 6IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 6POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 6GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 6DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 6AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 6ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 6ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 6", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }

                                            // Flattening and CloseStream are set before Close, so
                                            // the antenna page is fixed content and its buffer
                                            // stays readable.
                                            stamp.FormFlattening = true;
                                            stamp.FreeTextFlattening = true;
                                            stamp.Writer.CloseStream = false;
                                            stamp.Close();
                                            reader.Close();

                                            // Appends this antenna group's pages after all the 2A
                                            // pages.
                                            readerRelleno = new PdfReader(ms.GetBuffer());
                                            for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                            {
                                                //copiar al nuevo archivo;
                                                copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                            }
                                        }
                                        #endregion
                                        #region 4ta forma MDBA (Se ejecuta cuarto)

                                        // A fresh buffer for the single 4A page.
                                        ms = new MemoryStream(); // se reinicia el memorybuffer
                                        // Numbering restarts at 1 so that the first equipment
                                        // entry goes into the fields ending in _1.
                                        number = 1;

                                        path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Equipamiento_4A.pdf";
                                        // Loads the 4A template once. Every equipment entry goes
                                        // onto this one page.
                                        reader = new PdfReader(path);
                                        stamp = new PdfStamper(reader, ms);
                                        form = stamp.AcroFields;
                                        form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                        // Entry i writes fields ending in _{i+1}. Entries beyond
                                        // the template's numbered fields are silently dropped,
                                        // because SetField returns false for names the template
                                        // lacks.
                                        for (int i = 0; i < Persistencia.Lista4A.Count; i++)
                                        {
                                            var equipo4A = Persistencia.Lista4A[i];

                                            form.SetField($"TIPO DE ESTACION_{number}", equipo4A.Tipo);
                                            form.SetField($"CODIGO DEL EQUIPO_{number}", equipo4A.Codigo);
                                            form.SetField($"MARCA_{number}", equipo4A.Marca);
                                            form.SetField($"MODELO_{number}", equipo4A.Modelo);
                                            form.SetField($"ANCHURA DE BANDA kHz o MHz_{number}", equipo4A.AnchodeBanda);
                                            form.SetField($"SEPARACION ENTRE Tx Y Rx MHz_{number}", equipo4A.Separaciontxrx);
                                            // The template's field name begins with a doubled T,
                                            // "TTIPO".
                                            form.SetField($"TTIPO DE MODULACION_{number}", equipo4A.Modulacion);
                                            form.SetField($"VELOCIDAD DE TRANSMISION Kbps_{number}", equipo4A.Velocidadtx);
                                            form.SetField($"POTENCIA DE SALIDA Watts_{number}", equipo4A.Potencia);
                                            form.SetField($"RANGO DE OPERACION MHz_{number}", equipo4A.RangoOpeeracion);
                                            form.SetField($"SENSIBILIDAD mV o dBm_{number}", equipo4A.Sencibilidad);
                                            form.SetField($"MAXIMA DESVIACION DE FRECUENCIA kHz_{number}", equipo4A.MaximaDesviacionF);
                                            number++;
                                        }

                                        // Unlike PdfForm4A, this section also flattens free-text
                                        // annotations and keeps the buffer open for reimport.
                                        stamp.FormFlattening = true;
                                        stamp.FreeTextFlattening = true;
                                        stamp.Writer.CloseStream = false;
                                        stamp.Close();
                                        reader.Close();

                                        // Appends the 4A page after the antenna pages.
                                        readerRelleno = new PdfReader(ms.GetBuffer());
                                        for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                        {
                                            //copiar al nuevo archivo;
                                            copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                        }

                                        #endregion
                                        #region 5ta Forma MDBA (Se ejecuta quinto)

                                        // The 9A list may be empty when only 9B data exists. In
                                        // that case, this loop adds no pages.
                                        if (Persistencia.Lista9A != null)
                                        {
                                            // One page per link, in list order.
                                            for (int a = 0; a < Persistencia.Lista9A.Count; a++)
                                            {
                                                path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9A.pdf";
                                                // A fresh reader per link, because each stamper
                                                // consumes its reader.
                                                reader = new PdfReader(path);
                                                ms = new MemoryStream();
                                                stamp = new PdfStamper(reader, ms);
                                                form = stamp.AcroFields;
                                                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                var listaEnlace1 = Persistencia.Lista9A[a];

                                                // The same operation-type mapping as PdfForm9A: D,
                                                // T, F, H or O for the five exact spellings, and
                                                // blank otherwise.
                                                string tipoOperacion = string.Empty;
                                                if (listaEnlace1.TipoOperacion == "Secuencia Directa")
                                                {
                                                    tipoOperacion = "D";
                                                }
                                                if (listaEnlace1.TipoOperacion == "TDMA")
                                                {
                                                    tipoOperacion = "T";
                                                }
                                                if (listaEnlace1.TipoOperacion == "FHSS")
                                                {
                                                    tipoOperacion = "F";
                                                }
                                                if (listaEnlace1.TipoOperacion == "HIBRIDO")
                                                {
                                                    tipoOperacion = "H";
                                                }
                                                if (listaEnlace1.TipoOperacion == "OFDM")
                                                {
                                                    tipoOperacion = "O";
                                                }

                                                form.SetField("No ENLACE", listaEnlace1.NEnlace);
                                                form.SetField("BANDA DE FRECUENCIAS MHz", listaEnlace1.BandaFrecuencia);
                                                form.SetField("TIPO DE OPERACION", tipoOperacion);
                                                form.SetField("DISTANCIA DEL ENLACE Km", listaEnlace1.NDistanciaEnlace);
                                                // Exactly two station rows are filled: row 1 from
                                                // the properties ending in 1, row 2 from those
                                                // ending in 2.
                                                form.SetField("INDICATIVORow1", listaEnlace1.Indicativo1);
                                                form.SetField("AC AMIERow1", listaEnlace1.Ac1);
                                                form.SetField("ESTRUCTURA ASOCIADARow1", listaEnlace1.EstructuraAsociada1);
                                                form.SetField("ANTENAS ASOCIADASRow1", listaEnlace1.AntenaAsociada1);
                                                form.SetField("POTENCIA DE OPERACION mWRow1", listaEnlace1.MaxPotenciaSalida1);
                                                form.SetField("EQUIPO UTILIZADORow1", listaEnlace1.EquipoUtilizado1);
                                                form.SetField("INDICATIVORow2", listaEnlace1.Indicativo2);
                                                form.SetField("AC AMIERow2", listaEnlace1.Ac2);
                                                form.SetField("ESTRUCTURA ASOCIADARow2", listaEnlace1.EstructuraAsociada2);
                                                form.SetField("ANTENAS ASOCIADASRow2", listaEnlace1.AntenaAsociada2);
                                                form.SetField("POTENCIA DE OPERACION mWRow2", listaEnlace1.MaxPotenciaSalida2);
                                                form.SetField("EQUIPO UTILIZADORow2", listaEnlace1.EquipoUtilizado2);

                                                // Flattened before Close, with the buffer kept open
                                                // for reimport.
                                                stamp.FormFlattening = true;
                                                stamp.FreeTextFlattening = true;
                                                stamp.Writer.CloseStream = false;
                                                stamp.Close();
                                                reader.Close();

                                                // Appends the link page after the 4A page and any
                                                // earlier link pages.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }
                                        }
                                        #endregion
                                        #region 6ta Forma MDBA (Se ejecuta sexto)

                                        // One set of pages per 9B circuit. When Circuito9B is
                                        // empty, because only 9A data exists, this section adds
                                        // nothing.
                                        for (int a = 0; a < Persistencia.Circuito9B.Count; a++)
                                        {
                                            var cantidadEstacionesFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B.Count;
                                            // Uses the same station-count ranges as PdfForm9B. A
                                            // count above 112 adds no pages.
                                            if (cantidadEstacionesFijas < 13)
                                            {
                                                // The single-page 9B template holds the header and
                                                // up to 12 station rows.
                                                path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B.pdf";
                                                reader = new PdfReader(path);
                                                ms = new MemoryStream();
                                                stamp = new PdfStamper(reader, ms);
                                                form = stamp.AcroFields;
                                                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                // The header comes from the first Lista9B entry of
                                                // the circuit. The circuit must have at least one
                                                // such entry.
                                                var listaEnlace = Persistencia.Circuito9B[a].Lista9B[0];

                                                var tipoOperacion = string.Empty;
                                                // Uses the same exact operation-type mapping as the
                                                // other 9 forms.
                                                if (listaEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                                if (listaEnlace.TipoOperacion == "TDMA")
                                                {
                                                    tipoOperacion = "T";
                                                }
                                                if (listaEnlace.TipoOperacion == "FHSS")
                                                {
                                                    tipoOperacion = "F";
                                                }
                                                if (listaEnlace.TipoOperacion == "HIBRIDO")
                                                {
                                                    tipoOperacion = "H";
                                                }
                                                if (listaEnlace.TipoOperacion == "OFDM")
                                                {
                                                    tipoOperacion = "O";
                                                }

                                                form.SetField("No SISTEMARow1", listaEnlace.NSistema);
                                                // Prints the stored count plus one, so "5" prints as
                                                // "6". Non-numeric text throws, and there is no try
                                                // block here to catch it.
                                                form.SetField("No ESTACIONES POR SISTEMARow1", (int.Parse(listaEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                                form.SetField("BANDA DE FRECUENCIAS", listaEnlace.BandaFrecuencia);
                                                form.SetField("TIPO DE OPERACION", tipoOperacion);
                                                form.SetField("INDICATIVO", listaEnlace.Indicativo1);
                                                form.SetField("AC AMIE", listaEnlace.Ac1);
                                                form.SetField("ESTRUCTURA ASOCIADA", listaEnlace.EstructuraAsociada1);
                                                form.SetField("ANTENA ASOCIADA", listaEnlace.AntenaAsociada1);
                                                form.SetField("POTENCIA DE OPERACION", listaEnlace.MaxPotenciaSalida1);
                                                form.SetField("EQUIPO UTILIZADO", listaEnlace.EquipoUtilizado1);

                                                var secuencia = 1;
                                                // Station j fills row j + 1. With 12 stations, rows
                                                // 1–12 are filled.
                                                for (int j = 0; j < cantidadEstacionesFijas; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form.SetField($"INDICATIVORow{secuencia}", listaFijas.Indicativo2);
                                                    form.SetField($"AC AMIERow{secuencia}", listaFijas.Ac2);
                                                    form.SetField($"ESTRUCTURA ASOCIADARow{secuencia}", listaFijas.EstructuraAsociada2);
                                                    form.SetField($"ANTENA ASOCIADARow{secuencia}", listaFijas.AntenaAsociada2);
                                                    form.SetField($"POTENCIA DE OPERACION mWRow{secuencia}", listaFijas.MaxPotenciaSalida2);
                                                    form.SetField($"EQUIPO UTILIZADORow{secuencia}", listaFijas.EquipoUtilizado2);
                                                    form.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{secuencia}", listaFijas.DistanciaCentralFija);

                                                    secuencia++;
                                                }

                                                // Flattened before Close so the imported page has no
                                                // fields.
                                                stamp.FormFlattening = true;
                                                stamp.FreeTextFlattening = true;
                                                stamp.Writer.CloseStream = false;
                                                stamp.Close();
                                                reader.Close();

                                                // Appends the circuit's single page.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }

                                            //Plantilla 2

                                            else if (cantidadEstacionesFijas >= 13 && cantidadEstacionesFijas < 32)
                                            {
                                                // For 13 to 31 stations, template _2 holds every
                                                // row, numbered from 1.
                                                int contador2 = 1;
                                                ms = new MemoryStream();

                                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                                var reader2 = new PdfReader(path2);
                                                var stamp2 = new PdfStamper(reader2, ms);
                                                var form2 = stamp2.AcroFields;
                                                // Unlike PdfForm9B, the _2 page here gets the
                                                // fallback font.
                                                form2.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                // Each station pass rewrites the same header values
                                                // before its own row, so only the row fields change
                                                // between passes.
                                                foreach (var fij in Persistencia.Circuito9B[a].ListaEstacionesFijas9B)
                                                {
                                                    var lisEnlace = Persistencia.Circuito9B[a].Lista9B[0];

                                                    var tipoOperacion = string.Empty;
                                                    if (lisEnlace.TipoOperacion == "Secuencia Directa")
                                                    {
                                                        tipoOperacion = "D";
                                                    }
                                                    if (lisEnlace.TipoOperacion == "TDMA")
                                                    {
                                                        tipoOperacion = "T";
                                                    }
                                                    if (lisEnlace.TipoOperacion == "FHSS")
                                                    {
                                                        tipoOperacion = "F";
                                                    }
                                                    if (lisEnlace.TipoOperacion == "HIBRIDO")
                                                    {
                                                        tipoOperacion = "H";
                                                    }
                                                    if (lisEnlace.TipoOperacion == "OFDM")
                                                    {
                                                        tipoOperacion = "O";
                                                    }

                                                    form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                                    // The _2 template names this field without the
                                                    // "Row1" suffix.
                                                    form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                                    form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                                    form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                                    form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                                    form2.SetField("AC AMIE", lisEnlace.Ac1);
                                                    form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                                    form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                                    form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                                    form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                                    // contador2 numbers the rows from 1. With 20
                                                    // stations, rows 1–20 are used.
                                                    form2.SetField($"INDICATIVORow{contador2}", fij.Indicativo2);
                                                    form2.SetField($"AC AMIERow{contador2}", fij.Ac2);
                                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", fij.EstructuraAsociada2);
                                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", fij.AntenaAsociada2);
                                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", fij.MaxPotenciaSalida2);
                                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", fij.EquipoUtilizado2);
                                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", fij.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // Flattened before Close, with the buffer kept open
                                                // for reimport.
                                                stamp2.FormFlattening = true;
                                                stamp2.FreeTextFlattening = true;
                                                stamp2.Writer.CloseStream = false;
                                                stamp2.Close();
                                                reader2.Close();

                                                // Appends the circuit's _2 page.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }

                                            else if (cantidadEstacionesFijas >= 32 && cantidadEstacionesFijas <= 77)
                                            {

                                                // For 32 to 77 stations: template _2 takes the
                                                // header and stations 1–32, and one _3 page takes
                                                // the rest.
                                                int contador2 = 1;
                                                ms = new MemoryStream();

                                                //GUARDAR TEMPORALMENTE
                                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                                var reader2 = new PdfReader(path2);
                                                var stamp2 = new PdfStamper(reader2, ms);
                                                var form2 = stamp2.AcroFields;

                                                // Each page in this section registers its own
                                                // fallback font object.
                                                form2.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                // Header data comes from the first Lista9B entry.
                                                var lisEnlace = Persistencia.Circuito9B[a].Lista9B[0];

                                                string tipoOperacion = string.Empty;
                                                if (lisEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                                if (lisEnlace.TipoOperacion == "TDMA")
                                                {
                                                    tipoOperacion = "T";
                                                }
                                                if (lisEnlace.TipoOperacion == "FHSS")
                                                {
                                                    tipoOperacion = "F";
                                                }
                                                if (lisEnlace.TipoOperacion == "HIBRIDO")
                                                {
                                                    tipoOperacion = "H";
                                                }
                                                if (lisEnlace.TipoOperacion == "OFDM")
                                                {
                                                    tipoOperacion = "O";
                                                }

                                                form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                                form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                                form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                                form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                                form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                                form2.SetField("AC AMIE", lisEnlace.Ac1);
                                                form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                                form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                                form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                                form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                                // Exactly the first 32 stations fill rows 1–32. The
                                                // branch condition ensures that these indices exist.
                                                for (int j = 0; j < 32; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form2.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                                    form2.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // The _2 page is completed before the overflow page
                                                // begins.
                                                stamp2.FormFlattening = true;
                                                stamp2.FreeTextFlattening = true;
                                                stamp2.Writer.CloseStream = false;
                                                stamp2.Close();
                                                reader2.Close();

                                                // Appends the _2 page first, so the header comes
                                                // before the overflow rows.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }

                                                // Template _3 holds only station rows, for the
                                                // stations after the 32nd.
                                                var path3 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                                var reader3 = new PdfReader(path3);
                                                // Replacing ms leaves the previous bytes with the
                                                // reader that was built from them.
                                                ms = new MemoryStream();
                                                var stamp3 = new PdfStamper(reader3, ms);
                                                var form3 = stamp3.AcroFields;

                                                form3.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                // Rows restart at 1 on the _3 page.
                                                contador2 = 1;
                                                // Stations from index 32 onward. With 50 stations,
                                                // rows 1–18 are filled.
                                                for (int j = 32; j < cantidadEstacionesFijas; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form3.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                                    form3.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                                    form3.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                                    form3.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                                    form3.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                                    form3.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                                    form3.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // Flattened before Close, with the buffer kept open
                                                // for reimport.
                                                stamp3.FormFlattening = true;
                                                stamp3.FreeTextFlattening = true;
                                                stamp3.Writer.CloseStream = false;
                                                stamp3.Close();
                                                reader3.Close();

                                                // Appends the _3 page right after its _2 page.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }
                                            //plantilla 4
                                            else if (cantidadEstacionesFijas > 77 && cantidadEstacionesFijas <= 112)
                                            {
                                                // For 78 to 112 stations: template _2 takes stations
                                                // 1–32, a first _3 page stations 33–77, and a second
                                                // _3 page the rest.
                                                int contador2 = 1;
                                                ms = new MemoryStream();

                                                //GUARDAR TEMPORALMENTE
                                                var path2 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_2.pdf";
                                                var reader2 = new PdfReader(path2);
                                                var stamp2 = new PdfStamper(reader2, ms);
                                                var form2 = stamp2.AcroFields;
                                                // The _2 page registers the fallback font here.
                                                form2.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                // The header is read from the first Lista9B entry.
                                                var lisEnlace = Persistencia.Circuito9B[a].Lista9B[0];

                                                string tipoOperacion = string.Empty;
                                                if (lisEnlace.TipoOperacion == "Secuencia Directa") tipoOperacion = "D";
                                                if (lisEnlace.TipoOperacion == "TDMA")
                                                {
                                                    tipoOperacion = "T";
                                                }
                                                if (lisEnlace.TipoOperacion == "FHSS")
                                                {
                                                    tipoOperacion = "F";
                                                }
                                                if (lisEnlace.TipoOperacion == "HIBRIDO")
                                                {
                                                    tipoOperacion = "H";
                                                }
                                                if (lisEnlace.TipoOperacion == "OFDM")
                                                {
                                                    tipoOperacion = "O";
                                                }

                                                form2.SetField("No SISTEMARow1", lisEnlace.NSistema);
                                                form2.SetField("No ESTACIONES POR SISTEMA", (int.Parse(lisEnlace.NEstacionesPorSistema) + 1).ToString(CultureInfo.InvariantCulture));
                                                form2.SetField("BANDA DE FRECUENCIAS", lisEnlace.BandaFrecuencia);
                                                form2.SetField("TIPO DE OPERACION", tipoOperacion);
                                                form2.SetField("INDICATIVO", lisEnlace.Indicativo1);
                                                form2.SetField("AC AMIE", lisEnlace.Ac1);
                                                form2.SetField("ESTRUCTURA ASOCIADA", lisEnlace.EstructuraAsociada1);
                                                form2.SetField("ANTENA ASOCIADA", lisEnlace.AntenaAsociada1);
                                                form2.SetField("POTENCIA DE OPERACION", lisEnlace.MaxPotenciaSalida1);
                                                form2.SetField("EQUIPO UTILIZADO", lisEnlace.EquipoUtilizado1);

                                                // The first 32 stations fill rows 1–32 of the _2
                                                // page.
                                                for (int j = 0; j < 32; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form2.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                                    form2.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                                    form2.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                                    form2.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                                    form2.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                                    form2.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                                    form2.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // The _2 page is finished before either _3 page.
                                                stamp2.FormFlattening = true;
                                                stamp2.FreeTextFlattening = true;
                                                stamp2.Writer.CloseStream = false;
                                                stamp2.Close();
                                                reader2.Close();

                                                // Appends the header page of this circuit.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }

                                                // The first overflow page uses template _3.
                                                var path3 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                                var reader3 = new PdfReader(path3);
                                                ms = new MemoryStream();
                                                var stamp3 = new PdfStamper(reader3, ms);
                                                var form3 = stamp3.AcroFields;

                                                // Registers the fallback font for this _3 page.
                                                form3.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                contador2 = 1;
                                                // Exactly 45 stations, indices 32–76, fill rows
                                                // 1–45.
                                                for (int j = 32; j < 77; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form3.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                                    form3.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                                    form3.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                                    form3.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                                    form3.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                                    form3.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                                    form3.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // Flattened before Close, with the buffer left open.
                                                stamp3.FormFlattening = true;
                                                stamp3.FreeTextFlattening = true;
                                                stamp3.Writer.CloseStream = false;
                                                stamp3.Close();
                                                reader3.Close();

                                                // Appends the first _3 page.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }

                                                // The second overflow page loads the same _3
                                                // template again.
                                                var path4 = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Banda_Ancha_9B_3.pdf";
                                                var reader4 = new PdfReader(path4);
                                                ms = new MemoryStream();
                                                var stamp4 = new PdfStamper(reader4, ms);
                                                var form4 = stamp4.AcroFields;
                                                // Registers the fallback font for the second _3
                                                // page.
                                                form4.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                contador2 = 1;
                                                // Stations from index 77 onward. With 100 stations,
                                                // rows 1–23 are filled.
                                                for (int j = 77; j < cantidadEstacionesFijas; j++)
                                                {
                                                    var listaFijas = Persistencia.Circuito9B[a].ListaEstacionesFijas9B[j];

                                                    form4.SetField($"INDICATIVORow{contador2}", listaFijas.Indicativo2);
                                                    form4.SetField($"AC AMIERow{contador2}", listaFijas.Ac2);
                                                    form4.SetField($"ESTRUCTURA ASOCIADARow{contador2}", listaFijas.EstructuraAsociada2);
                                                    form4.SetField($"ANTENA ASOCIADARow{contador2}", listaFijas.AntenaAsociada2);
                                                    form4.SetField($"POTENCIA DE OPERACION mWRow{contador2}", listaFijas.MaxPotenciaSalida2);
                                                    form4.SetField($"EQUIPO UTILIZADORow{contador2}", listaFijas.EquipoUtilizado2);
                                                    form4.SetField($"DISTANCIA EST CENTRAL  ESTACION FIJA KmRow{contador2}", listaFijas.DistanciaCentralFija);

                                                    contador2++;
                                                }

                                                // Flattened before Close, like every other page in
                                                // this section.
                                                stamp4.FormFlattening = true;
                                                stamp4.FreeTextFlattening = true;
                                                stamp4.Writer.CloseStream = false;
                                                stamp4.Close();
                                                reader4.Close();

                                                // Appends the last page of this circuit.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }
                                        }
                                        #endregion
                                        #region 7ma Forma MDBA (Se ejecuta séptimo)

                                        // 15A pages are added only when Lista15A has entries. When
                                        // it is empty, a message is shown but the combined file is
                                        // still completed and saved without 15A pages.
                                        if (Persistencia.Lista15A.Count != 0)
                                        {
                                            // One page per 15A entry, in list order, as in
                                            // PdfForm15A.
                                            for (int i = 0; i < Persistencia.Lista15A.Count; i++)
                                            {
                                                path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Formulario_RC-15A.pdf";
                                                // A fresh reader per entry, because each stamper
                                                // consumes its reader.
                                                reader = new PdfReader(path);
                                                ms = new MemoryStream(); // se reinicia el memorybuffer
                                                stamp = new PdfStamper(reader, ms);
                                                form = stamp.AcroFields;
                                                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                var lista15A = Persistencia.Lista15A[i];
                                                // Long date in the current culture, written to both
                                                // date fields.
                                                string fecha_15A = System.DateTime.Today.ToString("D");

                                                // Only the company block is guarded. A failure here
                                                // shows a message, and the page is still produced.
                                                try
                                                {
                                                    if (Persistencia.Lista1B.Count != 0)
                                                    {
                                                        // Reuses the legal1B variable from the first
                                                        // section. It points to the same first 1B entry.
                                                        legal1B = Persistencia.Lista1B[0];
                                                        form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1B[0].NombreEmpresa);
                                                        form.SetField("DIRECCIÓN", Persistencia.Lista1B[0].DireccionEmpresa);
                                                        form.SetField("NOMBRE", legal1B.NombresRepresentanteLegal + " " + legal1B.ApellidoPaternoRepresentanteLegal);
                                                    }
                                                    // When 1A data also exists, it overwrites the 1B
                                                    // company fields, because it is written second.
                                                    if (Persistencia.Lista1A.Count != 0)
                                                    {
                                                        var seguridad1A = Persistencia.Lista1A[0];
                                                        form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1A[0].NombreEmpresa);
                                                        form.SetField("DIRECCIÓN", Persistencia.Lista1A[0].DireccionEmpresa);
                                                        form.SetField("NOMBRE", seguridad1A.NombresRepresentanteLegal + " " + seguridad1A.ApellidoPaternoRepresentanteLegal);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    Console.WriteLine("Exception: {0}", ex.ToString());
                                                    System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                                                }

                                                // Location, frequency and calculated values are
                                                // copied as stored strings.
                                                form.SetField("PROVINCIA", lista15A.Provincia);
                                                form.SetField("CIUDAD", lista15A.Ciudad);
                                                form.SetField("LOCALIDAD", lista15A.Localidad);
                                                form.SetField("LATITUD", lista15A.Latitud);
                                                form.SetField("LONGITUD", lista15A.Longitud);
                                                form.SetField("FRECUENCIAS MHz", lista15A.Frecuencia);
                                                form.SetField("Slím OCUPACIONAL Wm2", lista15A.SlimOcupacional);
                                                form.SetField("Slím POBLACIONAL Wm2", lista15A.SlimPoblacional);
                                                form.SetField("Altura h m", lista15A.Altura);
                                                // The R values are written for heights of 2, 5, 10,
                                                // 20 and 50 m.
                                                form.SetField("VALOR CALCULADO PARA R m, 2 m", lista15A.R2);
                                                form.SetField("VALOR CALCULADO PARA R m, 5 m", lista15A.R5);
                                                form.SetField("VALOR CALCULADO PARA R m, 10 m", lista15A.R10);
                                                form.SetField("VALOR CALCULADO PARA R m, 20 m", lista15A.R20);
                                                form.SetField("VALOR CALCULADO PARA R m, 50 m", lista15A.R50);
                                                // The single power, gain and PIRE row is written as
                                                // stored.
                                                form.SetField("POTENCIA MAXIMA DEL EQUIPO W, Row 1", lista15A.PotenciaMax);
                                                form.SetField("GANACIA MAXIMA DE LA ANTENA, Row 1", lista15A.GanaciaMax);
                                                form.SetField("VALOR DE PIRE W, Row 1", lista15A.Pire);
                                                // The p * R2 columns use the same five heights.
                                                form.SetField("VALOR DE p * R2, 2 m", lista15A.P2);
                                                form.SetField("VALOR DE p * R2, 5 m", lista15A.P5);
                                                form.SetField("VALOR DE p * R2, 10 m", lista15A.P10);
                                                form.SetField("VALOR DE p * R2, 20 m", lista15A.P20);
                                                form.SetField("VALOR DE p * R2, 50 m", lista15A.P50);
                                                // The Slím columns also use the five heights.
                                                form.SetField("VALOR DE Slím Wm2, 2 m", lista15A.Slim2);
                                                form.SetField("VALOR DE Slím Wm2, 5 m", lista15A.Slim5);
                                                form.SetField("VALOR DE Slím Wm2, 10 m", lista15A.Slim10);
                                                form.SetField("VALOR DE Slím Wm2, 20 m", lista15A.Slim20);
                                                form.SetField("VALOR DE Slím Wm2, 50 m", lista15A.Slim50);
                                                form.SetField("FECHA", fecha_15A);
                                                form.SetField("FECHA_2", fecha_15A);


                                                // Flattened before Close, with the buffer kept open
                                                // for reimport.
                                                stamp.FormFlattening = true;
                                                stamp.FreeTextFlattening = true;
                                                stamp.Writer.CloseStream = false;
                                                stamp.Close();
                                                reader.Close();

                                                // Appends this 15A page at the end of the combined
                                                // document.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The combined file is still finished and saved after
                                            // this message, only without 15A pages.
                                            System.Windows.MessageBox.Show("Genere el Formulario FO-DRE-16");
                                        }
                                        #endregion

                                        //closing the streams
                                        readerRelleno.Close();
                                        // Disposes the buffer of the last stamped page. Earlier
                                        // buffers were replaced along the way.
                                        ms.Dispose();
                                        doc.Close();
                                        outputPdf.Close();
                                    }
                                }

                            }
                            else
                            {
                                // Shown when any required list is empty. No dialog opens.
                                System.Windows.MessageBox.Show("Ingrese información en todos los Formularios y genere el FO-DRE-16");
                            }
        }

        /// <summary>
        /// Builds the combined MT file in a fixed order: the 1A form, then the 2A pages, 3A pages,
        /// the 4A page, one 5A page per circuit and finally the 15A pages. All pages go through one
        /// PdfCopy into the chosen file. The steps repeat the single-form methods inline, with the
        /// differences noted at each section. Only the 1A field writes and the 15A company block
        /// catch exceptions; other failures reach the caller.
        /// </summary>
        public void TodosMt()
        {
            // All of 1A, 2A, 3A, 4A and Circuitos5A must have entries. Lista15A is optional and is
            // only checked inside the build.
            if (Persistencia.Lista1A.Count != 0)
                if (Persistencia.Lista2A.Count != 0)
                    if (Persistencia.Lista3A.Count != 0)
                        if (Persistencia.Lista4A.Count != 0)
                            if (Persistencia.Circuitos5A.Count != 0)
                            {
                                var sfd = new Microsoft.Win32.SaveFileDialog();
                                sfd.FileName = "Formas_MT"; // default file name
                                sfd.DefaultExt = ".pdf"; // default file extension
                                sfd.Filter = "Text documents (.pdf)|*.pdf"; // filtra por tipo de archivo
                                // Only a true result continues. Cancel leaves every file
                                // untouched.
                                Nullable<bool> result = sfd.ShowDialog();

                                if (result == true)
                                {
                                    // Running structure label for the 2A section. It is reset
                                    // before 3A and again before 4A.
                                    int number = 1;

                                    // Creates or truncates the output file. It is closed at the
                                    // end of the PdfCopy block.
                                    Stream outputPdf = new FileStream(sfd.FileName, FileMode.Create);
                                    var doc = new Document();

                                    using (var copy = new PdfCopy(doc, outputPdf))
                                    {
                                        doc.Open();
                                        // Sections are appended in method order, so 1A is always
                                        // the first page.
                                        copy.SetLinearPageMode();
                                        var ms = new MemoryStream();

                                        #region 1era forma MT (Se ejecuta primero)

                                        // Holds the latest imported reader. Only the final one is
                                        // closed at the end.
                                        PdfReader readerRelleno = null;

                                        var path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Legal_1A.pdf";
                                        var reader = new PdfReader(path);
                                        // The 1A form is stamped into the initial ms buffer, so it
                                        // can be imported as the first pages.
                                        var stamp = new PdfStamper(reader, ms);
                                        var form = stamp.AcroFields;
                                        form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                        // Only the first 1A entry is used, and the precondition
                                        // guarantees it exists.
                                        Clase_1A legal1A = Persistencia.Lista1A[0];

                                        var objetoSolicitud = string.Empty;
                                        #region string ObjetoSolicitud 1A
                                        // Same exact mapping as PdfForm1A: "Concesión" gives "C",
                                        // "Renovación" "R", "Modificación" "M" and "Frecuencias
                                        // Temporales" "T".
                                        if (legal1A.ObjetoSolicitud == "Concesión")
                                        {
                                            objetoSolicitud = "C";
                                        }
                                        if (legal1A.ObjetoSolicitud == "Renovación")
                                        {
                                            objetoSolicitud = "R";
                                        }
                                        if (legal1A.ObjetoSolicitud == "Modificación")
                                        {
                                            objetoSolicitud = "M";
                                        }
                                        if (legal1A.ObjetoSolicitud == "Frecuencias Temporales") objetoSolicitud = "T";
                                        #endregion
                                        var tipoSistema = string.Empty;
                                        #region string TipoSistema 1A
                                        // "Privado" gives "PR" and "Explotación" gives "EX". Any
                                        // other value leaves the field blank.
                                        if (legal1A.TipoSistema == "Privado")
                                        {
                                            tipoSistema = "PR";
                                        }
                                        if (legal1A.TipoSistema == "Explotación")
                                        {
                                            tipoSistema = "EX";
                                        }
                                        #endregion
                                        var tipoFrecuencia = string.Empty;
                                        #region string TipoFrecuencia 1A
                                        // Frequency use: "Privativo" PR, "Compartido" CO,
                                        // "Explotación" XP, "Reservado" RE, "Social" SO.
                                        if (legal1A.TipoUsoFreq == "Privativo") tipoFrecuencia = "PR";
                                        if (legal1A.TipoUsoFreq == "Compartido") tipoFrecuencia = "CO";
                                        if (legal1A.TipoUsoFreq == "Explotación") tipoFrecuencia = "XP";
                                        if (legal1A.TipoUsoFreq == "Reservado") tipoFrecuencia = "RE";
                                        if (legal1A.TipoUsoFreq == "Social") tipoFrecuencia = "SO";
                                        #endregion
                                        var servicioConcesionado = string.Empty;
                                        #region string Servicios 1A
                                        // The service labels map to two-letter codes by exact
                                        // match. An unmatched label leaves SERVICIO blank.
                                        if (legal1A.TipoServicio == "FM-RDV") servicioConcesionado = "RD";
                                        if (legal1A.TipoServicio == "FM-SB") servicioConcesionado = "SB";
                                        if (legal1A.TipoServicio == "FM-RA") servicioConcesionado = "RA";
                                        if (legal1A.TipoServicio == "F-ER") servicioConcesionado = "ER";
                                        if (legal1A.TipoServicio == "FMS-FS") servicioConcesionado = "FS";
                                        if (legal1A.TipoServicio == "FM-TR") servicioConcesionado = "TR";
                                        #endregion

                                        // Only the field writes are in the try. The stamper is
                                        // closed and imported after it, so the 1A page is still
                                        // added even if a field fails.
                                        try
                                        {
                                            // Long date in the current culture, for both date
                                            // fields.
                                            string fecha_1A = System.DateTime.Today.ToString("D");
                                            form.SetField("OBJETO DE LA SOLICITUD", objetoSolicitud);
                                            form.SetField("TIPO DE SISTEMA", tipoSistema);
                                            form.SetField("TIPO DE USO DE FRECUENCIAS", tipoFrecuencia);
                                            form.SetField("SERVICIO", servicioConcesionado);
                                            form.SetField("RUC", legal1A.Ruc);
                                            form.SetField("NOMBRE DE LA EMPRESA", legal1A.NombreEmpresa);
                                            form.SetField("ACTIVIDAD DE LA EMPRESA", legal1A.ActividadEmpresa);
                                            form.SetField("PROVINCIA", legal1A.ProvinciaEmpresa);
                                            form.SetField("CIUDAD", legal1A.CiudadEmpresa);
                                            form.SetField("DIRECCION", legal1A.DireccionEmpresa);
                                            form.SetField("TELEFONO  FAX", legal1A.TelefonoEmpresa);
                                            form.SetField("NOMBRES", legal1A.NombresRepresentanteLegal);
                                            form.SetField("APELLIDO MATERNO", legal1A.ApellidoMaternoRepresentanteLegal);
                                            form.SetField("APELLIDO PATERNO", legal1A.ApellidoPaternoRepresentanteLegal);
                                            form.SetField("CI", legal1A.CedulaRepresentanteLegal);
                                            form.SetField("NOMBRE", legal1A.NombresRepresentanteLegal + " " + legal1A.ApellidoPaternoRepresentanteLegal + " " + legal1A.ApellidoMaternoRepresentanteLegal);
                                            form.SetField("CARGO", legal1A.CargoRepresentante);
                                            // The 1A template's email field is named "e-mail",
                                            // with a hyphen.
                                            form.SetField("e-mail", legal1A.MailRepresentante);
                                            // The company address appears twice, as in PdfForm1A.
                                            form.SetField("DIRECCION CIUDAD, CALLE Y No", legal1A.DireccionEmpresa);
                                            form.SetField("FECHA", fecha_1A);
                                            form.SetField("FECHA_2", fecha_1A);
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine("Exception: {0}", ex.ToString());
                                            System.Windows.MessageBox.Show("Ingrese todos los datos correspondientes al Formulario RC-1A");
                                        }

                                        // Flattened before Close, with the buffer kept open so the
                                        // 1A bytes can be reread.
                                        stamp.FormFlattening = true;
                                        stamp.FreeTextFlattening = true;
                                        stamp.Writer.CloseStream = false;
                                        stamp.Close();
                                        reader.Close();

                                        // Appends the 1A pages as the start of the combined file.
                                        readerRelleno = new PdfReader(ms.GetBuffer());
                                        for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                        {
                                            //copiar al nuevo archivo;
                                            copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                        }

                                        #endregion
                                        #region 2da forma MT (Se ejecuta segundo)


                                        // Three structures per page, as in PdfForm2A. Seven
                                        // structures give pages labelled 1–3, 4–6 and 7.
                                        for (int i = 0; i < Persistencia.Lista2A.Count; i += 3)
                                        {
                                            path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Estructuras_2A.pdf";
                                            // A fresh reader per group, because each stamper
                                            // consumes its reader.
                                            reader = new PdfReader(path);
                                            ms = new MemoryStream(); // se reinicia el memorybuffer
                                            stamp = new PdfStamper(reader, ms);
                                            form = stamp.AcroFields;
                                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                            // Slot 1 always exists while i is less than Count.
                                            Clase_2A estructura1 = Persistencia.Lista2A[i];

                                            form.SetField("TIPO DE ESTRUCTURA DE SOPORTE", estructura1.TipoEstructura);
                                            form.SetField("ALTURA DE LA ESTRUCTURA snm m", estructura1.AlturaEstructura);
                                            form.SetField("PROVINCIA1", estructura1.Provincia);
                                            form.SetField("CIUDAD/CANTON", estructura1.Canton);
                                            form.SetField(@"LOCALIDADCALLE y NoRow1", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                            form.SetField(@"LATITUD", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                            form.SetField(@"LONGITUD", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                            form.SetField("RESPALDO SI", "X");
                                            form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA", estructura1.RegistroEstructura);
                                            form.SetField("ESTRUCTURA", number.ToString(CultureInfo.InvariantCulture));
                                            // The owner comes from the first 1A entry, which the
                                            // precondition guarantees.
                                            form.SetField("PROPIETARIO DE LA ESTRUCTURA", Persistencia.Lista1A[0].NombreEmpresa);
                                            number++;

                                            // Slot 2 requires an entry at i + 1.
                                            if (Persistencia.Lista2A.Count > i + 1)
                                            {
                                                estructura1 = Persistencia.Lista2A[i + 1];
                                                form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_2", estructura1.TipoEstructura);
                                                form.SetField("ALTURA DE LA ESTRUCTURA snm m_2", estructura1.AlturaEstructura);
                                                form.SetField("PROVINCIA_2", estructura1.Provincia);
                                                form.SetField("CIUDAD  CANTON_2", estructura1.Canton);
                                                form.SetField("LOCALIDADCALLE_2", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                                form.SetField(@"LATITUD_2", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                                form.SetField(@"LONGITUD_2", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                                form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_2", estructura1.RegistroEstructura);
                                                form.SetField("ESTRUCTURA_2", number.ToString());
                                                form.SetField("PROPIETARIO DE LA ESTRUCTURA_2", Persistencia.Lista1A[0].NombreEmpresa);
                                                number++;
                                            }

                                            // Slot 3 requires an entry at i + 2.
                                            if (Persistencia.Lista2A.Count > i + 2)
                                            {
                                                estructura1 = Persistencia.Lista2A[i + 2];
                                                form.SetField("TIPO DE ESTRUCTURA DE SOPORTE_3", estructura1.TipoEstructura);
                                                form.SetField("ALTURA DE LA ESTRUCTURA snm m_3", estructura1.AlturaEstructura);
                                                form.SetField("PROVINCIA_3", estructura1.Provincia);
                                                form.SetField("CIUDAD_3", estructura1.Canton);
                                                form.SetField("LOCALIDADCALLE_3", estructura1.Localidad + ";" + estructura1.NombreNodo);
                                                form.SetField(@"LATITUD_3", estructura1.GradoLatitud + "°" + estructura1.MinutoLatitud + "'" + estructura1.SegundoLatitud + "\"" + estructura1.UbicacionLatitud);
                                                form.SetField(@"LONGITUD_3", estructura1.GradoLongitud + "°" + estructura1.MinutoLongitud + "'" + estructura1.SegundoLongitud + "\" W");
                                                // The third slot's RESPALDO SI_3 field is also
                                                // marked with "X".
                                                form.SetField("RESPALDO SI_3", "X");
                                                form.SetField("CODIGO DE REGISTRO DE LA ESTRUCTURA_3", estructura1.RegistroEstructura);
                                                form.SetField("ESTRUCTURA_3", number.ToString(CultureInfo.InvariantCulture));
                                                form.SetField("PROPIETARIO DE LA ESTRUCTURA_3", Persistencia.Lista1A[0].NombreEmpresa);
                                                number++;
                                            }

                                            // Flattened before Close, with the buffer kept open
                                            // for reimport.
                                            stamp.FormFlattening = true;
                                            stamp.FreeTextFlattening = true;
                                            stamp.Writer.CloseStream = false;
                                            stamp.Close();
                                            reader.Close();

                                            // Appends this group's structure page.
                                            readerRelleno = new PdfReader(ms.GetBuffer());
                                            for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                            {
                                                //copiar al nuevo archivo;
                                                copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                            }
                                        }

                                        #endregion
                                        #region 3ra forma MT (Se ejecuta tercero)

                                        // Antenna labels restart at 1.
                                        number = 1;

                                        // Six antennas per page. Eight antennas give a page with
                                        // 1–6 and a page with 7–8.
                                        for (int i = 0; i < Persistencia.Lista3A.Count; i += 6)
                                        {
                                            path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Antenas_3A.pdf";
                                            // A fresh reader per antenna group.
                                            reader = new PdfReader(path);
                                            ms = new MemoryStream(); // se reinicia el memorybuffer
                                            stamp = new PdfStamper(reader, ms);
                                            form = stamp.AcroFields;
                                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                            // Slot 1 always exists while i is less than Count.
                                            Clase_3A antenaRMax = Persistencia.Lista3A[i];

                                            form.SetField("ANTENA 1CODIGO DE ANTENA", antenaRMax.Codigo);
                                            form.SetField("ANTENA 1MARCA", antenaRMax.Marca);
                                            form.SetField("ANTENA 1MODELO", antenaRMax.Modelo);
                                            form.SetField("ANTENA 1RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                            form.SetField("ANTENA 1TIPO", antenaRMax.Tipo);
                                            form.SetField("ANTENA 1IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                            form.SetField("ANTENA 1POLARIZACION", antenaRMax.Polarizacion);
                                            form.SetField("ANTENA 1GANANCIA dBd", antenaRMax.Ganancia);
                                            form.SetField("ANTENA 1DIÁMETRO m", antenaRMax.Diametro);
                                            form.SetField("ANTENA 1AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                            form.SetField("ANTENA 1ANGULO DE ELEVACION", antenaRMax.Angulo);
                                            form.SetField("ANTENA 1ALTURA BASEANTENA m", antenaRMax.Altura);
                                            // The field named "ANTENA 1" receives the running
                                            // label.
                                            form.SetField("ANTENA 1", number.ToString(CultureInfo.InvariantCulture));
                                            number++;

                                            // Slots 2 to 6 are each filled only when index i + 1
                                            // to i + 5 exists.
                                            if (Persistencia.Lista3A.Count > i + 1)
                                            {
                                                antenaRMax = Persistencia.Lista3A[i + 1];
                                                form.SetField("ANTENA 2CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 2MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 2MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 2RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 2TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 2IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 2POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 2GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 2DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 2AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 2ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 2ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 2", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 3 needs an entry at i + 2.
                                            if (Persistencia.Lista3A.Count > i + 2)
                                            {
                                                antenaRMax = Persistencia.Lista3A[i + 2];
                                                form.SetField("ANTENA 3CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 3MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 3MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 3RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 3TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 3IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 3POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 3GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 3DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 3AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 3ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 3ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 3", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 4 needs an entry at i + 3.
                                            if (Persistencia.Lista3A.Count > i + 3)
                                            {
                                                antenaRMax = Persistencia.Lista3A[i + 3];

                                                form.SetField("ANTENA 4CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 4MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 4MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 4RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 4TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 4IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 4POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 4GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 4DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 4AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 4ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 4ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 4", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 5 needs an entry at i + 4.
                                            if (Persistencia.Lista3A.Count > i + 4)
                                            {
                                                antenaRMax = Persistencia.Lista3A[i + 4];

                                                form.SetField("ANTENA 5CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 5MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 5MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 5RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 5TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 5IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 5POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 5GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 5DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 5AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 5ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 5ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 5", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }
                                            // Slot 6 needs an entry at i + 5.
                                            if (Persistencia.Lista3A.Count > i + 5)
                                            {
                                                antenaRMax = Persistencia.Lista3A[i + 5];
                                                form.SetField("ANTENA 6CODIGO DE ANTENA", antenaRMax.Codigo);
                                                form.SetField("ANTENA 6MARCA", antenaRMax.Marca);
                                                form.SetField("ANTENA 6MODELO", antenaRMax.Modelo);
                                                form.SetField("ANTENA 6RANGO DE FRECUENCIAS MHz", antenaRMax.RangoFrecuencias);
                                                form.SetField("ANTENA 6TIPO", antenaRMax.Tipo);
                                                form.SetField("ANTENA 6IMPEDANCIA ohmios", antenaRMax.Impedancia);
                                                form.SetField("ANTENA 6POLARIZACION", antenaRMax.Polarizacion);
                                                form.SetField("ANTENA 6GANANCIA dBd", antenaRMax.Ganancia);
                                                form.SetField("ANTENA 6DIÁMETRO m", antenaRMax.Diametro);
                                                form.SetField("ANTENA 6AZIMUT DE RADIACION MAXIMA", antenaRMax.Azimut);
                                                form.SetField("ANTENA 6ANGULO DE ELEVACION", antenaRMax.Angulo);
                                                form.SetField("ANTENA 6ALTURA BASEANTENA m", antenaRMax.Altura);
                                                form.SetField("ANTENA 6", number.ToString(CultureInfo.InvariantCulture));
                                                number++;
                                            }

                                            // Flattened before Close, with the buffer left
                                            // readable.
                                            stamp.FormFlattening = true;
                                            stamp.FreeTextFlattening = true;
                                            stamp.Writer.CloseStream = false;
                                            stamp.Close();
                                            reader.Close();

                                            // Appends this antenna page after the structure pages.
                                            readerRelleno = new PdfReader(ms.GetBuffer());
                                            for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                            {
                                                //copiar al nuevo archivo;
                                                copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                            }
                                        }

                                        #endregion
                                        #region 4ta forma MT (Se ejecuta cuarto)

                                        ms = new MemoryStream(); // se reinicia el memorybuffer
                                        // Numbering restarts at 1 so that the first equipment
                                        // entry fills the fields ending in _1.
                                        number = 1;

                                        path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_Equipamiento_4A.pdf";
                                        // One 4A template page holds every equipment entry.
                                        reader = new PdfReader(path);
                                        stamp = new PdfStamper(reader, ms);
                                        form = stamp.AcroFields;
                                        form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                        // Entry i writes fields ending in _{i+1}. Entries past the
                                        // template's numbered fields are silently dropped.
                                        for (int i = 0; i < Persistencia.Lista4A.Count; i++)
                                        {
                                            var equipo4A = Persistencia.Lista4A[i];
                                            form.SetField($"TIPO DE ESTACION_{number}", equipo4A.Tipo);
                                            form.SetField($"CODIGO DEL EQUIPO_{number}", equipo4A.Codigo);
                                            form.SetField($"MARCA_{number}", equipo4A.Marca);
                                            form.SetField($"MODELO_{number}", equipo4A.Modelo);
                                            form.SetField($"ANCHURA DE BANDA kHz o MHz_{number}", equipo4A.AnchodeBanda);
                                            form.SetField($"SEPARACION ENTRE Tx Y Rx MHz_{number}", equipo4A.Separaciontxrx);
                                            // The template's field name begins with a doubled T.
                                            form.SetField($"TTIPO DE MODULACION_{number}", equipo4A.Modulacion);
                                            form.SetField($"VELOCIDAD DE TRANSMISION Kbps_{number}", equipo4A.Velocidadtx);
                                            form.SetField($"POTENCIA DE SALIDA Watts_{number}", equipo4A.Potencia);
                                            form.SetField($"RANGO DE OPERACION MHz_{number}", equipo4A.RangoOpeeracion);
                                            form.SetField($"SENSIBILIDAD mV o dBm_{number}", equipo4A.Sencibilidad);
                                            form.SetField($"MAXIMA DESVIACION DE FRECUENCIA kHz_{number}", equipo4A.MaximaDesviacionF);
                                            number++;
                                        }

                                        // Flattened before Close, with the buffer kept open for
                                        // reimport.
                                        stamp.FormFlattening = true;
                                        stamp.FreeTextFlattening = true;
                                        stamp.Writer.CloseStream = false;
                                        stamp.Close();
                                        reader.Close();

                                        // Appends the 4A page after the antenna pages.
                                        readerRelleno = new PdfReader(ms.GetBuffer());
                                        for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                        {
                                            //copiar al nuevo archivo;
                                            copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                        }

                                        #endregion
                                        #region 5ta forma MT (Se ejecuta quinto)


                                        // One 5A page per circuit, filled as in PdfForm5A.
                                        for (int a = 0; a < Persistencia.Circuitos5A.Count; a++)
                                        {
                                            path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Forma_ServiciosFMT_5A.pdf";
                                            // A fresh reader per circuit.
                                            reader = new PdfReader(path);
                                            ms = new MemoryStream(); // se reinicia el memorybuffer
                                            stamp = new PdfStamper(reader, ms);
                                            form = stamp.AcroFields;
                                            form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                            // The header comes from the first entry of the
                                            // circuit's Lista5A, which must exist.
                                            var circuito5A = Persistencia.Circuitos5A[a].Lista5A[0];
                                            // Both keep their defaults, blank and 0, when the mode
                                            // text matches none of the three spellings.
                                            int totalEstaciones = 0; string modo = string.Empty;

                                            if (circuito5A.ModoOperacion == "Símplex")
                                            {
                                                modo = "SIM";
                                                // Uses the same mode-dependent total as PdfForm5A:
                                                // Símplex leaves repeaters out.
                                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas);
                                            }
                                            if (circuito5A.ModoOperacion == "Semidúplex")
                                            {
                                                // "Semidúplex" gives "SEM", and its total includes
                                                // the repeaters.
                                                modo = "SEM";
                                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas) + Cuenta(circuito5A.NRepetidoras);
                                            }
                                            if (circuito5A.ModoOperacion == "Dúplex")
                                            {
                                                // "Dúplex" gives "FULL", and its total also includes
                                                // the repeaters.
                                                modo = "FULL";
                                                totalEstaciones = Cuenta(circuito5A.NPortatiles) + Cuenta(circuito5A.NMoviles) + Cuenta(circuito5A.NFijas) + Cuenta(circuito5A.NRepetidoras);
                                            }

                                            //INFORMACION CIRCUITO
                                            form.SetField("No CIRCUITO", circuito5A.NCircuito);
                                            form.SetField("BANDA DE FRECUENCIAS", circuito5A.BandaFrecuencia);
                                            // BandaTX goes into the required-range field and
                                            // BandaRx into the frequencies-per-circuit field.
                                            form.SetField("RANGO EN LA BANDA REQUERIDA", circuito5A.BandaTX);
                                            form.SetField("NFRECUENCIASPORCIRCUITO", circuito5A.BandaRx);
                                            form.SetField("PROVINCIAS", circuito5A.Provincia);
                                            form.SetField("CIUDADES", circuito5A.Ciudad);
                                            form.SetField("MODODEOPERACION", modo);
                                            form.SetField("6 POTENCIA DE SALIDA Watts", circuito5A.PotenciaSalida);
                                            form.SetField("8 CLASE DE EMISIÓN", circuito5A.ClaseEmision);
                                            // The individual counts are printed as stored strings.
                                            // Only the total is computed.
                                            form.SetField("No DE ESTACIONES REPETIDORAS", circuito5A.NRepetidoras);
                                            form.SetField("No DE ESTACIONES FIJAS", circuito5A.NFijas);
                                            form.SetField("No DE ESTACIONES MOVILES", circuito5A.NMoviles);
                                            form.SetField("No DE ESTACIONES PORTATILES", circuito5A.NPortatiles);
                                            form.SetField("No TOTAL DE ESTACIONES", totalEstaciones.ToString(CultureInfo.InvariantCulture));


                                            // Repeater rows are numbered from 0, "Row 0" first.
                                            // The second antenna goes into "Row 1_i".
                                            for (int i = 0; i < Persistencia.Circuitos5A[a].ListaRepetidoras5A.Count; i++)
                                            {
                                                var repetidora = Persistencia.Circuitos5A[a].ListaRepetidoras5A[i];

                                                form.SetField($"INDICATIVO, Row {i}", repetidora.IndicativoRepetidora);
                                                form.SetField($"AC A,M,I,E, Row {i}", repetidora.AcRepetidora);
                                                form.SetField($"ESTRUCTURA ASOCIADA, Row {i}", repetidora.EstructuraAsociadaRepetidora);
                                                form.SetField($"ANTENA S ASOCIADAS, Row {i}", repetidora.AntenaAsociadaRepetidora1);
                                                form.SetField($"ANTENA S ASOCIADAS, Row 1_{i}", repetidora.AntenaAsociadaRepetidora2);
                                                form.SetField($"ALTURA EFECTIVA DE ANTENA m, Row {i}", repetidora.AlturaAntenaRepetidora);
                                                form.SetField($"EQUIPO UTILIZADO, Row {i}", repetidora.EquipoUtilizadoRepetidora);
                                            }

                                            // Fixed-station rows use "Fijas n" starting at 0, with
                                            // a separate "ASOCIADAS2" field for the second
                                            // antenna.
                                            for (int a1 = 0; a1 < Persistencia.Circuitos5A[a].ListaFijas5A.Count; a1++)
                                            {
                                                var fija = Persistencia.Circuitos5A[a].ListaFijas5A[a1];

                                                form.SetField($"INDICATIVO, Fijas {a1}", fija.IndicativoFija);
                                                form.SetField($"AC A,M,I,E, Fijas {a1}", fija.AcFija);
                                                form.SetField($"ESTRUCTURA ASOCIADA, Fijas {a1}", fija.EstructuraAsociadaFija);
                                                form.SetField($"ANTENA S ASOCIADAS, Fijas {a1}", fija.AntenaAsociadaFija1);
                                                form.SetField($"ANTENA S ASOCIADAS2, Fijas {a1}", fija.AntenaAsociadaFija2);
                                                form.SetField($"EQUIPO UTILIZADO, Fijas {a1}", fija.EquipoUtilizadoFija);
                                            }

                                            // Mobile rows carry call sign, AC and equipment under
                                            // "Moviles n".
                                            for (int a1 = 0; a1 < Persistencia.Circuitos5A[a].ListaMoviles5A.Count; a1++)
                                            {
                                                var movil = Persistencia.Circuitos5A[a].ListaMoviles5A[a1];

                                                form.SetField($"INDICATIVO, Moviles {a1}", movil.IndicativoMovil);
                                                form.SetField($"AC A,M,I,E, Moviles {a1}", movil.AcMovil);
                                                form.SetField($"EQUIPO UTILIZADO, Moviles {a1}", movil.EquipoUtilizadoMovil);
                                            }

                                            // Portable rows carry the same three fields under
                                            // "Portatiles n".
                                            for (int e = 0; e < Persistencia.Circuitos5A[a].ListaPortatiles5A.Count; e++)
                                            {
                                                var portatil = Persistencia.Circuitos5A[a].ListaPortatiles5A[e];

                                                form.SetField($"INDICATIVO, Portatiles {e}", portatil.IndicativoPortatil);
                                                form.SetField($"AC A,M,I,E, Portatiles {e}", portatil.AcPortatil);
                                                form.SetField($"EQUIPO UTILIZADO, Portatiles {e}", portatil.EquipoUtilizadoPortatil);
                                            }

                                            // Flattened before Close, with the buffer kept open.
                                            stamp.FormFlattening = true;
                                            stamp.FreeTextFlattening = true;
                                            stamp.Writer.CloseStream = false;
                                            stamp.Close();
                                            reader.Close();

                                            // Appends this circuit's page after the 4A page and
                                            // earlier circuits.
                                            readerRelleno = new PdfReader(ms.GetBuffer());
                                            for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                            {
                                                //copiar al nuevo archivo;
                                                copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                            }
                                        }

                                        #endregion
                                        #region 6ta forma MT (Se ejecuta Sexto)

                                        // Adds 15A pages only when entries exist. Otherwise a
                                        // message is shown, and the file is still finished without
                                        // them.
                                        if (Persistencia.Lista15A.Count != 0)
                                        {
                                            for (int i = 0; i < Persistencia.Lista15A.Count; i++)
                                            {
                                                path = (Environment.CurrentDirectory.Contains(@"\bin") ? @"..\..\" : "") + @"Templates\Formulario_RC-15A.pdf";
                                                // A fresh reader per 15A entry.
                                                reader = new PdfReader(path);
                                                ms = new MemoryStream(); // se reinicia el memorybuffer
                                                stamp = new PdfStamper(reader, ms);
                                                form = stamp.AcroFields;
                                                form.AddSubstitutionFont(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, true));

                                                var lista15A = Persistencia.Lista15A[i];
                                                // Long date in the current culture for both date
                                                // fields.
                                                string fecha_15A = System.DateTime.Today.ToString("D");

                                                try
                                                {
                                                    if (Persistencia.Lista1B.Count != 0)
                                                    {
                                                        // The 1B data is written first when it exists.
                                                        var legal1B = Persistencia.Lista1B[0];
                                                        form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1B[0].NombreEmpresa);
                                                        form.SetField("DIRECCIÓN", Persistencia.Lista1B[0].DireccionEmpresa);
                                                        form.SetField("NOMBRE", legal1B.NombresRepresentanteLegal + " " + legal1B.ApellidoPaternoRepresentanteLegal);
                                                    }
                                                    // The precondition requires 1A data, so this block
                                                    // always runs and its company name, address and
                                                    // representative always end up in the fields,
                                                    // replacing any 1B values.
                                                    if (Persistencia.Lista1A.Count != 0)
                                                    {
                                                        var seguridad1A = Persistencia.Lista1A[0];
                                                        form.SetField("NOMBRE DE LA EMPRESA", Persistencia.Lista1A[0].NombreEmpresa);
                                                        form.SetField("DIRECCIÓN", Persistencia.Lista1A[0].DireccionEmpresa);
                                                        form.SetField("NOMBRE", seguridad1A.NombresRepresentanteLegal + " " + seguridad1A.ApellidoPaternoRepresentanteLegal);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    Console.WriteLine("Exception: {0}", ex.ToString());
                                                    System.Windows.MessageBox.Show("Ingrese todo la información del Formulario Legal");
                                                }

                                                // Location, frequency and calculated values are
                                                // copied as stored.
                                                form.SetField("PROVINCIA", lista15A.Provincia);
                                                form.SetField("CIUDAD", lista15A.Ciudad);
                                                form.SetField("LOCALIDAD", lista15A.Localidad);
                                                form.SetField("LATITUD", lista15A.Latitud);
                                                form.SetField("LONGITUD", lista15A.Longitud);
                                                form.SetField("FRECUENCIAS MHz", lista15A.Frecuencia);
                                                form.SetField("Slím OCUPACIONAL Wm2", lista15A.SlimOcupacional);
                                                form.SetField("Slím POBLACIONAL Wm2", lista15A.SlimPoblacional);
                                                form.SetField("Altura h m", lista15A.Altura);
                                                // The R values are written for the five heights 2,
                                                // 5, 10, 20 and 50 m.
                                                form.SetField("VALOR CALCULADO PARA R m, 2 m", lista15A.R2);
                                                form.SetField("VALOR CALCULADO PARA R m, 5 m", lista15A.R5);
                                                form.SetField("VALOR CALCULADO PARA R m, 10 m", lista15A.R10);
                                                form.SetField("VALOR CALCULADO PARA R m, 20 m", lista15A.R20);
                                                form.SetField("VALOR CALCULADO PARA R m, 50 m", lista15A.R50);
                                                form.SetField("POTENCIA MAXIMA DEL EQUIPO W, Row 1", lista15A.PotenciaMax);
                                                form.SetField("GANACIA MAXIMA DE LA ANTENA, Row 1", lista15A.GanaciaMax);
                                                form.SetField("VALOR DE PIRE W, Row 1", lista15A.Pire);
                                                // The p * R2 and Slím columns follow the same five
                                                // heights.
                                                form.SetField("VALOR DE p * R2, 2 m", lista15A.P2);
                                                form.SetField("VALOR DE p * R2, 5 m", lista15A.P5);
                                                form.SetField("VALOR DE p * R2, 10 m", lista15A.P10);
                                                form.SetField("VALOR DE p * R2, 20 m", lista15A.P20);
                                                form.SetField("VALOR DE p * R2, 50 m", lista15A.P50);
                                                form.SetField("VALOR DE Slím Wm2, 2 m", lista15A.Slim2);
                                                form.SetField("VALOR DE Slím Wm2, 5 m", lista15A.Slim5);
                                                form.SetField("VALOR DE Slím Wm2, 10 m", lista15A.Slim10);
                                                form.SetField("VALOR DE Slím Wm2, 20 m", lista15A.Slim20);
                                                form.SetField("VALOR DE Slím Wm2, 50 m", lista15A.Slim50);
                                                form.SetField("FECHA", fecha_15A);
                                                form.SetField("FECHA_2", fecha_15A);


                                                // Flattened before Close, with the buffer kept open
                                                // for reimport.
                                                stamp.FormFlattening = true;
                                                stamp.FreeTextFlattening = true;
                                                stamp.Writer.CloseStream = false;
                                                stamp.Close();
                                                reader.Close();

                                                // Appends this 15A page at the end of the combined
                                                // file.
                                                readerRelleno = new PdfReader(ms.GetBuffer());
                                                for (int count = 1; count <= readerRelleno.NumberOfPages; count++)
                                                {
                                                    //copiar al nuevo archivo;
                                                    copy.AddPage(copy.GetImportedPage(readerRelleno, count));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The combined file is still completed after this
                                            // message, without 15A pages.
                                            System.Windows.MessageBox.Show("Genere el Formulario FO-DRE-16");
                                        }
                                        #endregion

                                        //closing the streams
                                        readerRelleno.Close();
                                        // Disposes the last buffer. The document and the output
                                        // file are closed next, in that order.
                                        ms.Dispose();
                                        // Closing the document finalizes the combined PDF. All
                                        // sections must have been appended first.
                                        doc.Close();
                                        outputPdf.Close();
                                    }
                                }

                            }
                            else
                            {
                                // Shown when 1A, 2A, 3A, 4A or the 5A circuits are missing. No
                                // dialog opens.
                                System.Windows.MessageBox.Show("Ingrese información en todos los Formularios y genere el FO-DRE-16");
                            }
        }
    }
}
