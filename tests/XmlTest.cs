/*
 * Exercises the XML exports for the SPECTRAPLUS format (fixed-mobile, aeronautical and MDBA)
 * against data loaded into the shared Persistencia state. Each test loads a case through the
 * Tramite helpers, may edit the loaded lists, runs the matching preparation step and then the
 * exporter. Escribir takes a lambda that writes to a given path and returns an XDocument, which
 * the assertions query by element name. The preparation flag is false before XML_MT and true
 * before XML_Aeronautico in every test here.
 */
using System.Linq;
using System.Xml.Linq;
using App_Escritorio.Clases;
using Xunit;

namespace App_Escritorio.Tests
{
    /// <summary>The SPECTRAPLUS exports, each after the preparation its window makes.</summary>
    public class XmlTest : Tramite
    {
        /// <summary>
        /// Returns one entry per root child named elemento, in document order; the explicit string
        /// cast gives null when that child lacks campo, so a missing field shows up as a null entry
        /// instead of throwing.
        /// </summary>
        private static string[] Valores(XDocument xml, string elemento, string campo)
        {
            return xml.Root.Elements(elemento).Select(e => (string)e.Element(campo)).ToArray();
        }

        [Fact]
        public void ElXmlMtDeUnCircuitoLlevaSolicitanteSitiosAntenasYEquipos()
        {
            CargarMt("FM-RDV");
            PrepararXmlMt(false);
            // Only an exporter built after PrepararXmlMt sees the prepared lists, so the order
            // load, prepare, export is kept in every test.
            var xml = Escribir(ruta => new XML_MT().ImprimirFijoMovil(ruta, 0));

            Assert.Equal("RADIOCOMUNICACIONES ANDINAS S.A.", Valores(xml, "ADDRESS", "AD_COMPANY")[0]);
            // Both sites are checked in the same order as their longitudes, so a change in site
            // ordering fails this and the next assertion together.
            Assert.Equal(new[] { "21592", "21593" }, Valores(xml, "SITE_DATA", "SID_ID"));
            Assert.Equal(new[] { "15.2", "20.7" }, Valores(xml, "SITE_DATA", "SID_LONG_SEC"));
            Assert.Equal(new[] { "ANT-001", "ANT-002", "ANID0005" }, Valores(xml, "EQUIP_ANTENNA", "EAN_ANT_IDENT"));
            // Repeater and fixed station: a transmitter and a receiver each; the mobile's pair.
            Assert.Equal(new[] { "10431", "10431", "10432", "10432", "10433", "10433" }, Valores(xml, "EQUIPMENT", "EQP_EQP_ID"));
            // One name per site: the repeater, the fixed station, the mobile and the portable,
            // each numbered within its own kind.
            Assert.Equal(new[] { "REPETIDOR- 01", "FIJA- 01", "MOVIL- 001", "PORTATIL- 001" }, Valores(xml, "TEC_COMP_SITE", "TCS_NAME"));
        }

        [Fact]
        public void ElXmlAeronauticoDeUnCircuitoLlevaSolicitanteSitiosAntenasYEquipos()
        {
            CargarMt("MA-RU");
            // Set before PrepararXmlMt so the preparation picks up the temporary request, which
            // drives the single licence period unit checked below.
            Persistencia.Lista1A[0].ObjetoSolicitud = "Frecuencias Temporales";
            PrepararXmlMt(true);
            var xml = Escribir(ruta => new XML_Aeronautico().ImprimirFijoMovil(ruta, 0));

            Assert.Equal("RADIOCOMUNICACIONES ANDINAS S.A.", Valores(xml, "ADDRESS", "AD_COMPANY")[0]);
            // A temporary licence has its own period unit, and only that one.
            Assert.Equal(new[] { "1" }, xml.Root.Element("LICENCE").Elements("LI_PERIOD_UNIT").Select(e => e.Value));
            // Only membership is checked here, not order or count of sites.
            Assert.Contains("21593", Valores(xml, "SITE_DATA", "SID_ID"));
            Assert.Equal(new[] { "ANT-001", "ANT-002", "ANID0005" }, Valores(xml, "EQUIP_ANTENNA", "EAN_ANT_IDENT"));
            // No repeaters in the aeronautical export: the fixed station's pair, then the mobile.
            Assert.Equal(new[] { "10431", "10431", "10432", "10432" }, Valores(xml, "EQUIPMENT", "EQP_EQP_ID"));
        }

        [Fact]
        public void ElUltimoSitioEscritoTambienTieneSuClaseDeServicio()
        {
            // One mobile and no portables: the mobile is the last site written.
            CargarMt("FM-RDV");
            var circuito = Persistencia.Circuitos5A[0];
            // The count field and the portables list are emptied together so the loaded circuit
            // stays consistent.
            circuito.Lista5A[0].NPortatiles = "";
            circuito.ListaPortatiles5A.Clear();
            PrepararXmlMt(false);
            var xml = Escribir(ruta => new XML_MT().ImprimirFijoMovil(ruta, 0));
            // Three service classes, one per written site, with the mobile's class present even
            // though it is the last site.
            Assert.Equal(new[] { "ML", "FB", "FB" }, Valores(xml, "TEC_COMP_SRV_CLS", "TCSC_S_CAT"));

            // The aeronautical circuit has no repeater: its fixed station on S1 takes the first id.
            foreach (var moviles in new[] { "1", "" })
            {
                // Clears the MT state before each reload so a loop pass never sees lists left from
                // the previous one.
                Persistencia.LimpiarMt();
                CargarMt("MA-RU");
                circuito = Persistencia.Circuitos5A[0];
                circuito.Lista5A[0].NRepetidoras = circuito.Lista5A[0].NPortatiles = "";
                circuito.Lista5A[0].NMoviles = moviles;
                circuito.ListaRepetidoras5A.Clear();
                circuito.ListaPortatiles5A.Clear();
                if (moviles == "") circuito.ListaMoviles5A.Clear();
                // Replaces the first fixed station with one on S1 carrying equipment 10431.
                circuito.ListaFijas5A[0] = new Fijas_5A("F1", "A", "S1", "617627", "21592", "652875", "A2", "5002", "", "E2", "10431");
                PrepararXmlMt(true);
                xml = Escribir(ruta => new XML_Aeronautico().ImprimirFijoMovil(ruta, 0));
                // With one mobile two classes come out, MA then AX; with none only AX remains.
                Assert.Equal(moviles == "" ? new[] { "AX" } : new[] { "MA", "AX" }, Valores(xml, "TEC_COMP_SRV_CLS", "TCSC_S_CAT"));
            }
        }

        [Fact]
        public void UnXmlQueNoSePuedeTerminarLlegaComoErrorAQuienExporta()
        {
            // No RC-1B or RC-1A saved yet: the holder cannot be written.
            var ruta = System.IO.Path.GetTempFileName();
            CargarMdba(1);
            Persistencia.Lista1B.Clear();
            PrepararXmlMdba();
            // With Lista1B empty the holder lookup runs past the list, and the exception reaches
            // the caller instead of yielding a partial file.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => new XML_MDBA().ImprimirMdbaEnlaces(ruta));

            Persistencia.LimpiarMt();
            CargarMt("MA-RU");
            Persistencia.Lista1A.Clear();
            PrepararXmlMt(true);
            // The aeronautical export behaves the same when Lista1A is empty.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => new XML_Aeronautico().ImprimirFijoMovil(ruta, 0));
            System.IO.File.Delete(ruta);
        }

        [Fact]
        public void ElXmlMdbaLlevaCadaEnlaceConSusDosExtremos()
        {
            CargarMdba(10);
            PrepararXmlMdba();
            var xml = Escribir(ruta => new XML_MDBA().ImprimirMdbaEnlaces(ruta));

            Assert.Equal("TRANSPORTES DEL PACIFICO CIA. LTDA.", Valores(xml, "ADDRESS", "AD_COMPANY")[0]);
            // Ten links with two ends each give 20 distinct site ids.
            Assert.Equal(20, Valores(xml, "SITE_DATA", "SID_ID").Distinct().Count());
            // Single requires exactly one EQUIP_ANTENNA element, so the antennas of all ten links
            // collapse to one entry.
            Assert.Equal("5725000000", Valores(xml, "EQUIP_ANTENNA", "EAN_FREQ_GAIN").Single());
            // Each end transmits with its own power, and each link keeps its own operation type.
            Assert.Equal(new[] { "0.5", "0.25", "0.5", "0.25" }, Valores(xml, "EQUIP_TRANSMITTER", "ETX_EQ_OUTPUT").Take(4));
            // ToDictionary throws on a repeated EQ_ID, so this line also checks that equipment ids
            // are unique.
            var equipos = xml.Root.Elements("EQUIPMENT").ToDictionary(e => (string)e.Element("EQ_ID"));
            Assert.Equal(new[] { "OFDM", "TDMA" }, new[] { "250001", "250002" }.Select(eqp =>
                (string)equipos.Values.First(e => (string)e.Element("EQP_EQP_ID") == eqp).Element("EQ_MULTIPLEX")));
            // Sites are numbered link-site, from 01-01 up to 10-02 for the tenth link.
            var nombres = Valores(xml, "TEC_COMP_SITE", "TCS_NAME");
            // Skipping the first 16 names of 20 leaves the last two links, 09 and 10, with both
            // ends each.
            Assert.Equal(new[] { "09-01", "09-02", "10-01", "10-02" }, nombres.Skip(16));
        }

        [Fact]
        public void LasListasSinRepetidosDanLaBandaDeCadaAntenaYElTipoDeCadaEstructura()
        {
            // A repeated antenna (same EanIdent) and a repeated structure (same SidId) move the
            // next ones up in the de-duplicated lists.
            CargarMdba(1);
            // Two identical antennas at the front de-duplicate to one 2400 MHz entry ahead of the
            // existing 5725 MHz one.
            Persistencia.Lista3A.Insert(0, Antena(9, "2400-2483.5", "12 dbi", "10"));
            Persistencia.Lista3A.Insert(1, Antena(9, "2400-2483.5", "12 dbi", "10"));
            // The duplicate structure's Mástil type must not appear; the second SID_LOC comes from
            // the structure after it, set to the building type.
            var repetida = Estructura(1, "2", "11", "5,1", "S", "79", "53", "20,7", "12");
            repetida.TipoEstructura = "Mástil";
            Persistencia.Lista2A.Insert(1, repetida);
            Persistencia.Lista2A[2].TipoEstructura = "Empotramiento en una Edificación";
            PrepararXmlMdba();
            var xml = Escribir(ruta => new XML_MDBA().ImprimirMdbaEnlaces(ruta));

            Assert.Equal(new[] { "2400000000", "5725000000" }, Valores(xml, "EQUIP_ANTENNA", "EAN_FREQ_GAIN"));
            Assert.Equal(new[] { "A", "E" }, Valores(xml, "SITE_DATA", "SID_LOC"));
        }

        [Fact]
        public void UnSistemaPuntoMultipuntoLlevaSuCentralYSusFijas()
        {
            // No links are loaded, so every site and equipment comes from the point-multipoint
            // system added next.
            CargarMdba(0);
            AgregarSistema9B(2);
            PrepararXmlMdba();
            var xml = Escribir(ruta => new XML_MDBA().ImprimirMdbaEnlaces(ruta));

            Assert.Equal(new[] { "21592", "21593", "21594" }, Valores(xml, "SITE_DATA", "SID_ID"));
            // Distinct is needed because the same equipment id appears in more than one EQUIPMENT
            // row.
            Assert.Equal(new[] { "1022431", "1022631", "1022632" }, Valores(xml, "EQUIPMENT", "EQP_EQP_ID").Distinct());
            Assert.All(Valores(xml, "EQUIPMENT", "EQ_MULTIPLEX"), m => Assert.Equal("TDMA", m));
        }
    }
}
