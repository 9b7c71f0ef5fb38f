/*
 * Checks Funciones on small procedures built by Tramite: coordinate conversion, distance,
 * elevation and bearing between structures, the UTM projection, the list filters that drop
 * repeated keys, and the id pairing that comes before the MDBA XML export. Each test starts from
 * the cleared shared state that the base constructor leaves. Lists filled here, such as Lista3A,
 * and the recorded MessageBox.Textos therefore hold only what that test added. Error paths are
 * checked through the texts collected in MessageBox.Textos, not through exceptions.
 */
using System.Collections.Generic;
using App_Escritorio.Clases;
using Xunit;

namespace App_Escritorio.Tests
{
    /// <summary>The rules of Funciones that the forms and the XML exports rest on.</summary>
    public class FuncionesTest : Tramite
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each Fact, so this Funciones and the base
        /// constructor's reset are fresh in every test.
        /// </summary>
        private readonly Funciones _funciones = new Funciones();

        [Fact]
        public void LasCoordenadasSePasanAGradosDecimalesConSurYOesteNegativos()
        {
            // The expected latitude is 0 + 13/60 + 25,4/3600 = 0.216667 + 0.007056 = 0.223722,
            // negated for S. The longitude is 78 + 30/60 + 15,2/3600 = 78.504222 and is expected
            // negative though no hemisphere is passed for it. The comma decimals parse because of
            // the culture the base constructor sets.
            var s1 = Estructura(1, "0", "13", "25,4", "S", "78", "30", "15,2", "2850");
            Assert.Equal(-0.223722, _funciones.ConvertirLatitud(s1), 6);
            Assert.Equal(-78.504222, _funciones.ConvertirLongitud(s1), 6);
            // Only the hemisphere letter changes, so the same magnitude with a positive sign shows
            // that the sign comes from UbicacionLatitud alone.
            s1.UbicacionLatitud = "N";
            Assert.Equal(0.223722, _funciones.ConvertirLatitud(s1), 6);
        }

        [Fact]
        public void UnaLatitudIlegibleSeAvisaYDevuelveLaUltimaLeida()
        {
            // The degrees "x" cannot be read. The expected 0 and the single message show that the
            // conversion reports once and returns a number instead of throwing.
            var s1 = Estructura(1, "x", "13", "25,4", "S", "78", "30", "15,2", "2850");
            Assert.Equal(0, _funciones.ConvertirLatitud(s1));
            Assert.Equal(new[] { "Ingrese las coordenadas de forma correcta" }, System.Windows.MessageBox.Textos);
        }

        [Fact]
        public void DistanciaAzimutYElevacionEntreDosEstructuras()
        {
            // s1 and s2 lie one degree of latitude apart on the same meridian, with ground heights
            // of 1000 m and 2000 m.
            var s1 = Estructura(1, "1", "0", "0", "S", "78", "0", "0", "1000");
            var s2 = Estructura(2, "2", "0", "0", "S", "78", "0", "0", "2000");
            // Elevacion is given the antenna codes "A2" and "A1", so both antennas go into
            // Lista3A. Both are 10 m high, so the height difference comes from the structures
            // alone.
            Persistencia.Lista3A.Add(Antena(1, "5725-5850", "23 dbi", "10"));
            Persistencia.Lista3A.Add(Antena(2, "5725-5850", "23 dbi", "10"));
            // 111.218 is the length of one degree of latitude in km. The elevation asserted next
            // matches atan(1000 / 111218) = 0.515 degrees.
            var distancia = _funciones.CalcularDistancias(s1, s2);
            Assert.Equal(111.218, distancia);
            // Seen from s1, the antenna at s2 (1000 m higher) is 0.515° up.
            Assert.Equal(0.515, _funciones.Elevacion(distancia, s2, s1, "A2", "A1"));

            // The forms ask Azimut(own end, far end) for the bearing from their own end: quito2
            // lies north-east of quito1, and south-east once both are moved north of the equator.
            var quito1 = Estructura(1, "0", "13", "25,4", "S", "78", "30", "15,2", "2850");
            var quito2 = Estructura(2, "0", "10", "5,1", "S", "78", "25", "20,7", "2900");
            Assert.Equal(55.8, _funciones.Azimut(quito1, quito2), 0);
            // 235.8 is 55.8 + 180, the reverse bearing, when the ends are swapped.
            Assert.Equal(235.8, _funciones.Azimut(quito2, quito1), 0);
            quito1.UbicacionLatitud = quito2.UbicacionLatitud = "N";
            // 124.2 is 180 - 55.8: moving both points to north latitudes mirrors the bearing about
            // the east-west line.
            Assert.Equal(124.2, _funciones.Azimut(quito1, quito2), 0);
        }

        [Fact]
        public void SinAlturasNoHayElevacionYSeAvisa()
        {
            // s1 has an empty height, so Elevacion gives 0 and records the message instead of
            // failing on the parse.
            var s1 = Estructura(1, "1", "0", "0", "S", "78", "0", "0", "");
            var s2 = Estructura(2, "2", "0", "0", "S", "78", "0", "0", "2000");
            Persistencia.Lista3A.Add(Antena(1, "5725-5850", "23 dbi", "10"));
            Persistencia.Lista3A.Add(Antena(2, "5725-5850", "23 dbi", "10"));
            Assert.Equal(0, _funciones.Elevacion(111.218, s2, s1, "A2", "A1"));
            Assert.Equal(new[] { "Ingrese las alturas snm y base-antena" }, System.Windows.MessageBox.Textos);
        }

        [Fact]
        public void ElMeridianoCentralDeLaZonaQuedaEn500000EsteYElSurSumaElFalsoNorte()
        {
            // The first argument is the longitude. -81 is the central meridian of UTM zone 17,
            // where easting is 500000 by definition, and 1 degree north gives a northing near
            // 110531 m. The southern case expects 10000000 - 110531 = 9889469.
            var utm = _funciones.CambioGeoUtm(-81, 1);
            Assert.Equal(500000, utm[0], 0);
            Assert.InRange(utm[1], 110526, 110536);
            // South of the equator the northing counts down from 10 000 000 m.
            Assert.InRange(_funciones.CambioGeoUtm(-81, -1)[1], 9889464, 9889474);
        }

        [Fact]
        public void LasListasSinRepetidosGuardanLaPrimeraDeCadaClave()
        {
            // In each list, the first two entries share n and so share every code and id that
            // Tramite derives from it. The filters must keep only the first of each such pair.
            var a = Antena(1, "136-174", "3 dbd", "20");
            var e = Estructura(1, "0", "13", "25,4", "S", "78", "30", "15,2", "2850");
            var q = Equipo(1, "Fija", "25", "136-174");
            // The A2 entry has empty band, gain and height and is still kept, so empty fields do
            // not drop an entry.
            var antenas = _funciones.RemoveDuplicates(new List<Clase_3A> { a, Antena(1, "403-470", "6 dbi", "5"), Antena(2, "", "", "") });
            var estructuras = _funciones.RemoveEstructures(new List<Clase_2A> { e, Estructura(1, "1", "0", "0", "S", "78", "0", "0", "1") });
            var equipos = _funciones.RemoveEquipments(new List<Clase_4A> { q, Equipo(1, "Móvil", "5", ""), Equipo(2, "Fija", "", "") });
            // The kept A1 is a, the 136-174 band entry, not the later 403-470 one, and the
            // first-seen order is preserved.
            Assert.Equal(new[] { a.Codigo, "A2" }, antenas.ConvertAll(x => x.Codigo));
            Assert.Same(e, Assert.Single(estructuras));
            Assert.Equal(new[] { q, equipos[1] }, equipos);
            // 1022432 is 1022430 + 2, the id of the second equipment. It is kept though its power
            // and band are empty.
            Assert.Equal("1022432", equipos[1].EqpId);
        }

        [Fact]
        public void CadaTransmisorSeEnlazaConElReceptorDelOtroExtremo()
        {
            // One link, from S1 to S2. PrepararXmlMdba fills AsociarIds9A with two entries per
            // end, in structure order.
            CargarMdba(1);
            PrepararXmlMdba();
            var ids = Persistencia.AsociarIds9A;
            Assert.Equal(new[] { "S1", "S1", "S2", "S2" }, ids.ConvertAll(i => i.Estructura));
            // Entries 0 (S1) and 3 (S2) carry the same receiver and transmitter ids, and entries 1
            // (S1) and 2 (S2) the same receiver id, pairing each end with the other.
            Assert.Equal(ids[3].Erx_id, ids[0].Erx_id);
            Assert.Equal(ids[1].Erx_id, ids[2].Erx_id);
            Assert.Equal(ids[0].Etx_id, ids[3].Etx_id);
        }

        [Fact]
        public void LaCentralSeEnlazaConCadaEstacionFija()
        {
            // CargarMdba(0) still creates S1 and S2, and AgregarSistema9B(2) adds S3 for its
            // second fixed station. The central station at S1 gets four entries and each fixed
            // station two.
            CargarMdba(0);
            AgregarSistema9B(2);
            PrepararXmlMdba();
            var ids = Persistencia.CircuitosIds9B[0].ListaDatosPor9B;
            Assert.Equal(new[] { "S1", "S1", "S1", "S1", "S2", "S2", "S3", "S3" }, ids.ConvertAll(i => i.Estructura));
            // The central station's first two entries pair with the fixed station at S2 (entry 5)
            // and the one at S3 (entry 7), and the transmitter of S2's entry 4 matches central
            // entry 2.
            Assert.Equal(ids[5].Erx_id, ids[0].Erx_id);
            Assert.Equal(ids[7].Erx_id, ids[1].Erx_id);
            Assert.Equal(ids[4].Etx_id, ids[2].Etx_id);
        }

        [Fact]
        public void SinLosIdsDeLosEnlacesSePideReenviarElTramite()
        {
            CargarMdba(1);
            // PrepararXmlMdba was not run, so no ids are associated, and the linking call only
            // records the resend message.
            _funciones.EnlazarEstructurasPuntoPunto();
            Assert.Equal(new[] { "Por favor vuelva a enviar el trámite" }, System.Windows.MessageBox.Textos);
        }
    }
}
