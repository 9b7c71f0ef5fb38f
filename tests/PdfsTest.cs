/*
 * Runs the PDF export of the 5A and 9A forms end to end. Each test fills Persistencia and runs a
 * Pdfs method that saves to the path SaveFileDialog.Ruta supplies. It then reads the file back
 * with iTextSharp and searches the page text. Field values appear as PDF string literals such as
 * "(C1)", so a page holds a value when its content, or a form XObject nested under it, contains it
 * in parentheses. The constructor runs before each test, setting that path and, off Windows,
 * supplying the template files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using App_Escritorio.Clases;
using iTextSharp.text.pdf;
using Xunit;

namespace App_Escritorio.Tests
{
    /// <summary>Imprimir: the filled PDF forms of each part, read back from the written file.</summary>
    public class PdfsTest : Tramite
    {
        public PdfsTest()
        {
            // Pdfs opens "Templates\X.pdf" from the working folder; off Windows that is one file name.
            if (Path.DirectorySeparatorChar != '\\')
                foreach (var plantilla in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates")))
                    File.Copy(plantilla, @"Templates\" + Path.GetFileName(plantilla), true);
            // A fresh GUID name per test keeps the output files apart. The empty-form test relies
            // on this file not existing until Pdfs writes it.
            Microsoft.Win32.SaveFileDialog.Ruta = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        }

        /// <summary>Runs the export and gives the text of each written page with its form XObjects.</summary>
        private static List<string> Paginas(Action exportar)
        {
            exportar();
            var paginas = new List<string>();
            var lector = new PdfReader(Microsoft.Win32.SaveFileDialog.Ruta);
            // iTextSharp numbers pages from 1, so the loop runs 1..NumberOfPages inclusive. Code
            // page 1252 maps each byte to one character, so string literals in the content streams
            // come out as searchable text.
            for (var i = 1; i <= lector.NumberOfPages; i++)
                paginas.Add(Encoding.GetEncoding(1252).GetString(lector.GetPageContent(i)) + Contenido(lector.GetPageN(i).GetAsDict(PdfName.Resources)));
            lector.Close();
            File.Delete(Microsoft.Win32.SaveFileDialog.Ruta);
            return paginas;
        }

        /// <summary>
        /// Appends the decoded stream of every XObject in a resources dictionary, then recurses
        /// into that object's own resources, because filled fields can be drawn inside nested form
        /// XObjects. A null dictionary, or one without an XObject entry, gives an empty string.
        /// </summary>
        private static string Contenido(PdfDictionary recursos)
        {
            var texto = new StringBuilder();
            var objetos = recursos?.GetAsDict(PdfName.Xobject);
            if (objetos != null)
                foreach (var nombre in objetos.Keys)
                {
                    var flujo = (PrStream)PdfReader.GetPdfObject(objetos.Get(nombre));
                    texto.Append(Encoding.GetEncoding(1252).GetString(PdfReader.GetStreamBytes(flujo)));
                    texto.Append(Contenido(flujo.GetAsDict(PdfName.Resources)));
                }
            return texto.ToString();
        }

        [Fact]
        public void ElRc5aDeDosCircuitosTieneUnaPaginaPorCircuito()
        {
            // CargarMt loads a single circuit named C1, so the second circuit below is what should
            // produce page 2.
            CargarMt("FM-RDV");
            // A second circuit of the same shape: same stations, other values of the same length.
            var segundo = new Circuito5A();
            segundo.Lista5A.Add(new Clase_5A("C2", "VHF-5 MHz", "152.5", "157.5", "PICHINCHA", "QUITO", "Semidúplex", "25", "12.5", "16K0F3E", "1", "1", "1", "1"));
            segundo.ListaRepetidoras5A.Add(new Repetidoras_5A("R2", "A", "S2", "617628", "21593", "652876", "A2", "5002", "", "15", "E1", "10435"));
            segundo.ListaFijas5A.Add(new Fijas_5A("F2", "A", "S1", "617627", "21592", "652875", "A1", "5001", "", "E2", "10436"));
            segundo.ListaMoviles5A.Add(new Moviles_5A("M2", "A", "E3", "10437", "", ""));
            segundo.ListaPortatiles5A.Add(new Portatiles_5A("P2", "A", "E4", "10438"));
            Persistencia.Circuitos5A.Add(segundo);

            var paginas = Paginas(() => new Pdfs().PdfForm5A());

            // Two circuits give exactly two pages.
            Assert.Equal(2, paginas.Count);
            Assert.Contains("(C1)", paginas[0]);
            Assert.Contains("(C2)", paginas[1]);
            // The second page must not repeat C1, so its fields come from the second circuit
            // rather than from a copy of the first.
            Assert.DoesNotContain("(C1)", paginas[1]);
        }

        [Fact]
        public void ElRc9aDeDosEnlacesTieneUnaPaginaPorEnlace()
        {
            // Two links, L1 and L2, so the RC 9A export should give one page for each.
            CargarMdba(2);

            var paginas = Paginas(() => new Pdfs().PdfForm9A());

            Assert.Equal(2, paginas.Count);
            Assert.Contains("(L1)", paginas[0]);
            Assert.Contains("(L2)", paginas[1]);
            Assert.DoesNotContain("(L1)", paginas[1]);
        }

        [Fact]
        public void UnFormularioVacioSeAvisaYNoEscribeNada()
        {
            // Lista9A is empty, so Pdfs shows the FO-DRE-10 message and writes nothing to the path
            // the constructor prepared.
            new Pdfs().PdfForm9A();

            Assert.Equal(new[] { "Ingrese Información en el Formulario FO-DRE-10" }, System.Windows.MessageBox.Textos);
            Assert.False(File.Exists(Microsoft.Win32.SaveFileDialog.Ruta));
        }
    }
}
