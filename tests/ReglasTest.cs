/*
 * Checks ValidarPotencia's power ceiling by band, gain and the system-type flags pp and pm in
 * Persistencia. It also checks the rows FormularioRni15A.GenerarFormaRni builds into Lista15A from
 * the loaded stations, and the canton and parish lists of Locacion. The RNI tests load their
 * procedures through the Tramite helpers.
 */
using System;
using App_Escritorio.Clases;
using Xunit;

namespace App_Escritorio.Tests
{
    /// <summary>The power ceiling of the broadband forms, the RNI rows and the parish lists.</summary>
    public class ReglasTest : Tramite
    {
        [Fact]
        public void LaPotenciaDeUnEnlaceSeAceptaHastaElLimiteDeSuBandaYGanancia()
        {
            // The forms divide the result by 1000 and refuse a power in W above it.
            Persistencia.pp = true;
            var limite = new ValidarPotencia().Calcular("5725-5850", 23m) / 1000;
            // The 0,5 W that Enlace uses passes, while 1,5 W is above the ceiling for this band
            // and 23 dBi gain.
            Assert.False(0.5 > limite);
            Assert.True(1.5 > limite);
        }

        [Fact]
        public void LaGananciaSobre6DbiBajaElLimiteSegunElTipoDeSistema()
        {
            var potencia = new ValidarPotencia();
            Persistencia.pm = true;
            Assert.Equal(19.95, potencia.Calcular("5725-5850", 23m), 2);
            // A 6 dBi gain does not lower the ceiling: 250 is the value the test expects for this
            // band.
            Assert.Equal(250, potencia.Calcular("5470-5725", 6m), 2);
            Persistencia.pm = false;
            Persistencia.pp = true;
            Assert.Equal(171.13, potencia.Calcular("2400-2483.5", 29m), 2);
            // The "900-928" band with 0 gain is expected to give 0.
            Assert.Equal(0, potencia.Calcular("900-928", 0m));
        }

        [Fact]
        public void ElFormularioRniTieneUnaFilaPorEstacionConSuPireYDensidades()
        {
            CargarMt("FM-RDV");
            // CargarMt has a repeater, a fixed station, a mobile and a portable, yet only two rows
            // are expected, one for each station on a structure.
            new FormularioRni15A().GenerarFormaRni();

            Assert.Equal(2, Persistencia.Lista15A.Count);
            var fila = Persistencia.Lista15A[0];
            Assert.Equal(new[] { "PICHINCHA", "QUITO", "LOCALIDAD 1", "150.5" }, new[] { fila.Provincia, fila.Ciudad, fila.Localidad, fila.Frecuencia });
            Assert.Equal("0° 13' 25,4\" S", fila.Latitud);
            Assert.Equal(new[] { "10", "2", "40", "3 dbd" }, new[] { fila.SlimOcupacional, fila.SlimPoblacional, fila.PotenciaMax, fila.GanaciaMax });
            // 130,9363 matches 40 W × 10^((3 + 2.15)/10), the 3 dBd gain expressed in dBi. The
            // second row's 99,5268 matches 25 W × 10^(6/10) for the fixed station's 6 dBi antenna.
            // The comma decimals come from the culture.
            Assert.Equal("130,9363", fila.Pire);
            Assert.Equal(new[] { "20,0998", "53,8516" }, new[] { fila.R2, fila.R50 });
            Assert.Equal(new[] { "0,0258", "0,0036" }, new[] { fila.P2, fila.P50 });
            Assert.Equal("99,5268", Persistencia.Lista15A[1].Pire);
        }

        [Fact]
        public void UnaEstacionSinEstructuraEnLosFormulariosNoDaFila()
        {
            CargarMt("FM-RDV");
            // Removing S2 leaves the fixed station without a structure, so it gives no row.
            Persistencia.Lista2A.RemoveAt(1);
            new FormularioRni15A().GenerarFormaRni();
            // A second run still gives one row, so GenerarFormaRni replaces Lista15A rather than
            // appending to it.
            new FormularioRni15A().GenerarFormaRni();
            Assert.Single(Persistencia.Lista15A);
        }

        [Fact]
        public void AlAbrirLaOtraParteElRniSoloTieneLasEstacionesDeEsa()
        {
            // MainWindow empties the procedure before it opens a part.
            CargarMt("FM-RDV");
            Persistencia.LimpiarMdba();
            CargarMdba(2);
            new FormularioRni15A().GenerarFormaRni();

            // Two links with two ends each give four rows. Every row is in the link band, so none
            // comes from the Móvil Terrestre circuit loaded before.
            Assert.Equal(4, Persistencia.Lista15A.Count);
            Assert.All(Persistencia.Lista15A, fila => Assert.Equal("5725-5850", fila.Frecuencia));
        }

        [Fact]
        public void LasParroquiasSonLasDelCantonElegidoYSeOrdenan()
        {
            var locacion = new Locacion();
            // Cantones takes a province index and returns an array whose first entry here is
            // QUITO.
            var cantones = locacion.Cantones(18);
            Assert.Equal("QUITO", cantones[0]);
            Assert.Equal(8, cantones.Length);
            // Parroquias takes a province and a canton index; Ordernar sorts the result, which
            // puts ALANGASI first.
            var parroquias = locacion.Ordernar(locacion.Parroquias(18, 0));
            Assert.Equal(65, parroquias.Length);
            Assert.Equal("ALANGASI", parroquias[0]);
            // An index of -1 gives empty arrays instead of throwing.
            Assert.Empty(locacion.Parroquias(18, -1));
            Assert.Empty(locacion.Cantones(-1));
        }
    }
}
