/*
 * Base class for every test that touches the static Persistencia lists. Its constructor sets the
 * comma-decimal culture and empties both parts, the flags and the recorded messages. Its builders
 * derive every id from a number n, so later forms can quote the ids of earlier ones. CargarMt and
 * CargarMdba each load one part, and AgregarSistema9B adds a point-to-multipoint system on
 * CargarMdba's structures. PrepararXmlMt and PrepararXmlMdba then repeat the window steps that
 * must come before an XML export. All this state is static, so the collection definition at the
 * end keeps these classes from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using App_Escritorio.Clases;

namespace App_Escritorio.Tests
{
    /// <summary>
    /// Small procedures built the way the forms store them, and the preparation the windows do
    /// before each XML export. Every test class that touches Persistencia derives from this one.
    /// </summary>
    [Xunit.Collection("Persistencia")]
    public abstract class Tramite
    {
        /// <summary>
        /// Runs before every test, because xUnit builds a new instance each time, so no test sees
        /// another's forms, flags or messages.
        /// </summary>
        protected Tramite()
        {
            // MainWindow sets this culture: the code parses numbers with comma decimals.
            var c = new CultureInfo("es-EC", true);
            // The separators are set explicitly so that values such as "25,4" and "0,5" parse the
            // same on any machine.
            c.NumberFormat.NumberDecimalSeparator = ",";
            c.NumberFormat.CurrencyDecimalSeparator = ",";
            Thread.CurrentThread.CurrentCulture = c;
            Persistencia.LimpiarMt();
            Persistencia.LimpiarMdba();
            // All four part and system-type flags start false; tests that need pp or pm set them.
            Persistencia.mt = Persistencia.mdba = Persistencia.pp = Persistencia.pm = false;
            System.Windows.MessageBox.Textos.Clear();
        }

        /// <summary>
        /// The ids grow with n: n = 1 gives 617627, 21592, 652875 and the register "S1", the exact
        /// values the 5A and 9B rows quote for S1. The coordinates stay strings as typed in the
        /// forms, and altura may be "" for the missing-height case.
        /// </summary>
        protected static Clase_2A Estructura(int n, string grados, string minutos, string segundos, string latitud, string gradosLon, string minutosLon, string segundosLon, string altura)
        {
            return new Clase_2A((617626 + n).ToString(), (21591 + n).ToString(), (652874 + n).ToString(), "Torre Autosoportada", altura,
                "PICHINCHA", "QUITO", "LA MAGDALENA", "LOCALIDAD " + n, "NODO " + n, grados, minutos, segundos, latitud,
                gradosLon, minutosLon, segundosLon, "S" + n, "ES000" + n);
        }

        protected static Clase_3A Antena(int n, string rango, string ganancia, string altura)
        {
            // n = 1 gives the code "A1" and the id "5001", the pair the station rows of 5A, 9A and
            // 9B quote.
            return new Clase_3A("A" + n, (5000 + n).ToString(), "ANT-00" + n, "KATHREIN", "K73" + n, rango, "Dipolo", "50", "Vertical", ganancia, "", "", "", altura);
        }

        protected static Clase_4A Equipo(int n, string tipo, string potencia, string rango)
        {
            // The equipment id is 1022430 + n, so equipment 1 is 1022431, the Eqp id
            // AgregarSistema9B gives the central station; its code is "E" + n.
            return new Clase_4A((1022430 + n).ToString(), tipo, "EQ000" + n, "E" + n, "MOTOROLA", "MOD" + n, "12.5", "5", "FM", "", potencia, rango, "-118", "5");
        }

        protected static void CargarLegal1A(string servicio)
        {
            // Only the service varies; the rest is a fixed legal-data row for Lista1A.
            Persistencia.Lista1A.Add(new Clase_1A("417001", "2001", "", "Concesión", "Privativo", "Privado", servicio, "1790012345001",
                "TELECOMUNICACIONES", "RADIOCOMUNICACIONES ANDINAS S.A.", "PICHINCHA", "QUITO", "AV. AMAZONAS N34-120", "022456789",
                "info@radioandinas.ec", "1712345678", "JUAN CARLOS", "PEREZ", "LOPEZ", "GERENTE", "jperez@radioandinas.ec",
                "DR-2016-0123", "2016-05-10", "SOL-2016-001"));
        }

        /// <summary>
        /// Móvil Terrestre: two structures, two antennas, four equipments and one circuit with a
        /// repeater, a fixed station, a mobile and a portable (ids 10431.. as FormularioRc5A
        /// numbers them).
        /// </summary>
        protected static void CargarMt(string servicio)
        {
            CargarLegal1A(servicio);
            // The structures are one above the other in the list, S1 then S2, which the station
            // rows below reference by register and ids.
            Persistencia.Lista2A.Add(Estructura(1, "0", "13", "25,4", "S", "78", "30", "15,2", "2850"));
            Persistencia.Lista2A.Add(Estructura(2, "0", "10", "5,1", "S", "78", "25", "20,7", "2900"));
            Persistencia.Lista3A.Add(Antena(1, "136-174", "3 dbd", "20"));
            Persistencia.Lista3A.Add(Antena(2, "136-174", "6 dbi", "15"));
            // One equipment per station type: E1 repeater 40 W, E2 fixed 25 W, E3 mobile 25 W and
            // E4 portable 5 W.
            Persistencia.Lista4A.Add(Equipo(1, "Repetidor", "40", "136-174"));
            Persistencia.Lista4A.Add(Equipo(2, "Fija", "25", "136-174"));
            Persistencia.Lista4A.Add(Equipo(3, "Móvil", "25", "136-174"));
            Persistencia.Lista4A.Add(Equipo(4, "Portátil", "5", "136-174"));
            var circuito = new Circuito5A();
            // PrepararXmlMt reads the station counts from this header row of the circuit.
            circuito.Lista5A.Add(new Clase_5A("C1", "VHF-5 MHz", "150.5", "155.5", "PICHINCHA", "QUITO", "Semidúplex", "25", "12.5", "16K0F3E", "1", "1", "1", "1"));
            // The repeater sits on S1 with antenna A1 (5001) and equipment E1, and the fixed
            // station on S2 with A2 and E2. The ids 10431..10434 number the stations in the order
            // repeater, fixed, mobile, portable.
            circuito.ListaRepetidoras5A.Add(new Repetidoras_5A("R1", "A", "S1", "617627", "21592", "652875", "A1", "5001", "", "20", "E1", "10431"));
            circuito.ListaFijas5A.Add(new Fijas_5A("F1", "A", "S2", "617628", "21593", "652876", "A2", "5002", "", "E2", "10432"));
            circuito.ListaMoviles5A.Add(new Moviles_5A("M1", "A", "E3", "10433", "", ""));
            circuito.ListaPortatiles5A.Add(new Portatiles_5A("P1", "A", "E4", "10434"));
            Persistencia.Circuitos5A.Add(circuito);
        }

        /// <summary>
        /// What VentanaMovilTerrestre.XmlClick (aeronautico false) or XMLAeronautico_Click does
        /// before writing: per circuit the station counts, the "G" mobile antenna and equipment
        /// for circuit 0, the empty ids, then the Asignar* calls.
        /// </summary>
        protected static void PrepararXmlMt(bool aeronautico)
        {
            // One Funciones object serves the empty-structure builder and all four Asignar calls.
            var ayuda = new Funciones();
            foreach (var c in Persistencia.Circuitos5A)
            {
                var cabecera = c.Lista5A[0];
                // Circuit 0 is found by reference, so only the first object in Circuitos5A counts
                // as first.
                var primero = c == Persistencia.Circuitos5A[0];
                // Aeronautical exports count no repeaters, and an empty count gives 0.
                // Convert.ToInt16 throws on text that is not a whole number.
                var rep = !aeronautico && cabecera.NRepetidoras != string.Empty ? Convert.ToInt16(cabecera.NRepetidoras) : 0;
                var fij = cabecera.NFijas != string.Empty ? Convert.ToInt16(cabecera.NFijas) : 0;
                // Portables are counted only in the first circuit.
                var por = primero && cabecera.NPortatiles != string.Empty ? Convert.ToInt16(cabecera.NPortatiles) : 0;
                var mov = 0;
                // The first circuit takes mobiles whenever its count is filled in. Later circuits
                // take them only outside the aeronautical export and when they list a mobile.
                if (cabecera.NMoviles != string.Empty && (primero || (!aeronautico && c.ListaMoviles5A.Count != 0)))
                {
                    if (primero)
                    {
                        // The "G" antenna and its mobile equipment are appended once, with the
                        // first circuit. "2391" is the antenna id written into each circuit's
                        // first mobile just below.
                        Persistencia.Lista3A.Add(new Clase_3A("G", "2391", "ANID0005", "NACIONAL", "S.M.", "", "MONOPOLO", "", "V", "3 dbd", "", "", "", "1"));
                        Persistencia.Lista4A.Add(new Clase_4A("1718011", "Móvil", "EMO0007", "G", "MOTOROLA", "PRO5100", "12.5", "5", "FM", "", "25", "", "", ""));
                    }
                    c.ListaMoviles5A[0].Ean_id = "2391";
                    c.ListaMoviles5A[0].AntenaMovil = "G";
                    // The first circuit uses its header count of mobiles; every later circuit
                    // counts one.
                    mov = primero ? Convert.ToInt16(cabecera.NMoviles) : 1;
                }
                // One entry per circuit, added in the same order as Circuitos5A.
                Persistencia.CircuitosIds5A.Add(new IdsCircuitos5A { ListaDatosPorEstacion = ayuda.CrearEstructuraVaciaMt(rep, fij, por, mov) });
            }
            // The Asignar calls run only after every circuit has its empty entries, in the order
            // repeaters, fixed, mobiles, portables.
            ayuda.AsignarRepetidoras();
            ayuda.AsignarFijas();
            ayuda.AsignarMoviles();
            ayuda.AsignarPortatiles();
        }

        protected static void CargarLegal1B()
        {
            // Legal-data row of the MDBA part, stored in Lista1B.
            Persistencia.Lista1B.Add(new Clase_1B("417002", "2002", "", "Registro", "Privado", "0990123456001", "TRANSPORTE",
                "TRANSPORTES DEL PACIFICO CIA. LTDA.", "GUAYAS", "GUAYAQUIL", "AV. 9 DE OCTUBRE 1200", "042345678", "contacto@tpacifico.ec",
                "0912345678", "MARIA JOSE", "DE LA TORRE", "VERA", "REPRESENTANTE LEGAL", "mdelatorre@tpacifico.ec",
                "DR-2017-0456", "2017-11-23", "SOL-2017-045"));
        }

        /// <summary>
        /// MDBA: the 1B form, structures S1..S<paramref name="estructuras"/>, one antenna and one
        /// equipment per band, and the given point-to-point links, each from S(2i+1) to S(2i+2)
        /// with Eqp ids 250000+2i and 250001+2i as Formulario_RC_9A numbers them.
        /// </summary>
        protected static void CargarMdba(int enlaces)
        {
            CargarLegal1B();
            // At least two structures are made even for zero links, so AgregarSistema9B's central
            // station (S1) and first fixed station (S2) exist. Minutes of 10 + n give each
            // structure its own latitude: n = 3 gives 13'.
            for (var n = 1; n <= Math.Max(2, 2 * enlaces); n++)
                Persistencia.Lista2A.Add(Estructura(n, "2", (10 + n).ToString(), "5,1", "S", "79", "53", "20,7", "12"));
            // One antenna and one equipment, both in the 5725-5850 band, serve every link.
            Persistencia.Lista3A.Add(Antena(1, "5725-5850", "23 dbi", "30"));
            Persistencia.Lista4A.Add(Equipo(1, "Fija", "1", "5725-5850"));
            for (var i = 0; i < enlaces; i++)
                Persistencia.Lista9A.Add(Enlace(i, i % 2 == 0 ? "OFDM" : "TDMA"));
        }

        protected static Clase_9A Enlace(int i, string tipoOperacion)
        {
            // Link i uses the list entries 2i and 2i + 1. For i = 1 these are S3 and S4, with
            // stations F3 and F4, Eqp ids 250002 and 250003, and the name L2. The list must
            // already hold 2i + 2 structures, which CargarMdba ensures.
            var e1 = Persistencia.Lista2A[2 * i];
            var e2 = Persistencia.Lista2A[2 * i + 1];
            return new Clase_9A("L" + (i + 1), "4.2", "5725-5850", tipoOperacion, (150000 + i).ToString(),
                "F" + (2 * i + 1), "A", e1.RegistroEstructura, e1.IdEstructura, e1.SidId, e1.TcsId, "A1", "5001", "0,5", "E1", (250000 + 2 * i).ToString(),
                "F" + (2 * i + 2), "A", e2.RegistroEstructura, e2.IdEstructura, e2.SidId, e2.TcsId, "A1", "5001", "0,25", "E1", (250001 + 2 * i).ToString());
        }

        /// <summary>
        /// A point-to-multipoint system: the central station at S1 (Eqp 1022431) and one fixed
        /// station on each of S2, S3... (Eqp 1022631.., as FormularioRc9B numbers them).
        /// </summary>
        protected static void AgregarSistema9B(int fijas)
        {
            var sistema = new Circuito9B();
            // The header quotes the number of fixed stations and puts the central station on S1,
            // with the ids of Estructura(1), antenna A1 and equipment 1022431.
            sistema.Lista9B.Add(new Clase_9B("SM1", fijas.ToString(), "5725-5850", "TDMA", "C1", "A", "S1", "617627", "21592", "652875", "A1", "5001", "1", "E1", "1022431"));
            for (var k = 0; k < fijas; k++)
            {
                // Fixed station k sits on list entry k + 1, that is S(k + 2). A structure is added
                // only when missing, with the minutes 12 + k = 10 + (k + 2) that CargarMdba would
                // use.
                if (Persistencia.Lista2A.Count < k + 2)
                    Persistencia.Lista2A.Add(Estructura(k + 2, "2", (12 + k).ToString(), "5,1", "S", "79", "53", "20,7", "12"));
                var e = Persistencia.Lista2A[k + 1];
                // Station k gets id 2768860 + k and Eqp id 1022631 + k, and its last three values
                // quote the central station's S1 and A1.
                sistema.ListaEstacionesFijas9B.Add(new ClaseEstacionesFijas_9B((2768860 + k).ToString(), "F" + (k + 1), "A", e.RegistroEstructura,
                    e.IdEstructura, e.SidId, e.TcsId, "A1", "5001", "0,5", "E1", (1022631 + k).ToString(), "3.1", "S1", "A1"));
            }
            Persistencia.Circuito9B.Add(sistema);
        }

        /// <summary>What VentanaMDBA.XmlClick does before writing the file.</summary>
        protected static void PrepararXmlMdba()
        {
            // The preparation lives in Funciones; the window and this helper only call it.
            new Funciones().PrepararXmlMdba();
        }

        /// <summary>
        /// Runs the writer on a new temporary file and loads the XML into memory. The finally block
        /// deletes the file even when writing or parsing throws.
        /// </summary>
        protected static XDocument Escribir(Action<string> escritor)
        {
            var ruta = Path.GetTempFileName();
            try
            {
                escritor(ruta);
                return XDocument.Load(ruta);
            }
            finally
            {
                File.Delete(ruta);
            }
        }
    }

    /// <summary>
    /// Every class marked with the "Persistencia" collection, including Tramite and its subclasses,
    /// shares the static lists and MessageBox.Textos. With parallelization disabled they run one at
    /// a time.
    /// </summary>
    [Xunit.CollectionDefinition("Persistencia", DisableParallelization = true)]
    public class ColeccionPersistencia
    {
    }
}
