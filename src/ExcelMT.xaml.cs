/*
 * Writes the procedure's forms to a spreadsheet in the XML workbook format, at a path picked in a
 * save dialog. ExportarClick opens the Workbook element and calls Hoja once per sheet in a fixed
 * order; the last five sheets flatten the per-circuit lists of every circuit into one list each.
 * Hoja takes its columns by reflection from the element type of the list it gets and passes each
 * row to Fila, which writes every cell as text. The window closes only when the whole workbook was
 * written; any exception shows its message and leaves the window open.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Xml;
using Microsoft.Win32;
using App_Escritorio.Clases;

namespace App_Escritorio
{
    /// <summary>
    ///     Exportar Excel: writes the open MT forms to an Excel 2003 XML spreadsheet (.xls), one
    ///     sheet per form, a column per field and a row per entry.
    /// </summary>
    public partial class ExcelMT
    {
        public ExcelMT()
        {
            InitializeComponent();
        }

        private void ExportarClick(object sender, RoutedEventArgs e)
        {
            var guardar = new SaveFileDialog();
            guardar.FileName = "Tramite_MT";
            guardar.DefaultExt = ".xls";
            guardar.Filter = "Excel (.xls)|*.xls";
            // Cancelling the dialog returns before any file is created.
            if (guardar.ShowDialog() != true) return;
            try
            {
                // Every element and attribute below is written in this one namespace.
                const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
                using (var escritor = XmlWriter.Create(guardar.FileName, new XmlWriterSettings { Indent = true }))
                {
                    // This processing instruction marks the XML file as a spreadsheet, so the .xls
                    // file opens in the spreadsheet program rather than as plain XML.
                    escritor.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    escritor.WriteStartElement("Workbook", ss);
                    Hoja(escritor, ss, "RC-1A", Persistencia.Lista1A);
                    Hoja(escritor, ss, "RC-2A", Persistencia.Lista2A);
                    Hoja(escritor, ss, "RC-3A", Persistencia.Lista3A);
                    Hoja(escritor, ss, "RC-4A", Persistencia.Lista4A);
                    // SelectMany joins each circuit's list in circuit order. ToList is needed
                    // because Hoja reads the row type from the list's first generic argument,
                    // which is the entry type only on a List<T>.
                    Hoja(escritor, ss, "RC-5A", Persistencia.Circuitos5A.SelectMany(c => c.Lista5A).ToList());
                    Hoja(escritor, ss, "Repetidoras", Persistencia.Circuitos5A.SelectMany(c => c.ListaRepetidoras5A).ToList());
                    Hoja(escritor, ss, "Fijas", Persistencia.Circuitos5A.SelectMany(c => c.ListaFijas5A).ToList());
                    Hoja(escritor, ss, "Móviles", Persistencia.Circuitos5A.SelectMany(c => c.ListaMoviles5A).ToList());
                    Hoja(escritor, ss, "Portátiles", Persistencia.Circuitos5A.SelectMany(c => c.ListaPortatiles5A).ToList());
                    escritor.WriteEndElement();
                }
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // A sheet: the text fields of the entries' type as the header row, then one row per entry.
        private static void Hoja(XmlWriter escritor, string ss, string nombre, IList filas)
        {
            // Only string properties become columns, in the order reflection returns them. An
            // empty list still produces a sheet with its header row.
            var campos = filas.GetType().GetGenericArguments()[0].GetProperties()
                .Where(p => p.PropertyType == typeof(string)).ToArray();
            escritor.WriteStartElement("Worksheet", ss);
            escritor.WriteAttributeString("Name", ss, nombre);
            escritor.WriteStartElement("Table", ss);
            Fila(escritor, ss, campos.Select(c => c.Name));
            // Each entry's values follow the header's column order, because both come from the
            // same campos array.
            foreach (var fila in filas)
                Fila(escritor, ss, campos.Select(c => (string)c.GetValue(fila, null)));
            // Closes Table and then Worksheet, in the reverse of the order they were opened.
            escritor.WriteEndElement();
            escritor.WriteEndElement();
        }

        private static void Fila(XmlWriter escritor, string ss, System.Collections.Generic.IEnumerable<string> celdas)
        {
            escritor.WriteStartElement("Row", ss);
            foreach (var celda in celdas)
            {
                escritor.WriteStartElement("Cell", ss);
                escritor.WriteStartElement("Data", ss);
                escritor.WriteAttributeString("Type", ss, "String");
                // A null property value becomes an empty cell, so every row keeps the header's
                // column count.
                escritor.WriteString(celda ?? string.Empty);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }
            escritor.WriteEndElement();
        }
    }
}
