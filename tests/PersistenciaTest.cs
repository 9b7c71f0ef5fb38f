/*
 * Round-trips both parts of a procedure through their binary files. Each test loads a small
 * procedure, saves it, empties the lists with the Limpiar methods, reads it back and compares
 * sampled fields from each form. It also checks that a file that is not a procedure is reported
 * and loads nothing. Finally it checks that the HaCambiado flag follows only real value changes.
 */
using System.IO;
using App_Escritorio.Clases;
using Xunit;

namespace App_Escritorio.Tests
{
    /// <summary>The procedure file (Archivo > Guardar / Abrir) and the change flag the forms rest on.</summary>
    public class PersistenciaTest : Tramite
    {
        [Fact]
        public void UnTramiteMtGuardadoYAbiertoDaLosMismosFormularios()
        {
            CargarMt("FM-RDV");
            // Validar is set before saving to check that a form flag, and not just the typed data,
            // survives the file.
            Persistencia.Lista1A[0].Validar = true;
            var ruta = Path.GetTempFileName();
            Persistencia.GuardarBinMovTerr(ruta);
            Persistencia.LimpiarMt();
            // Checking that the lists are empty before reading proves the values asserted
            // afterwards come from the file.
            Assert.Empty(Persistencia.Lista1A);

            Persistencia.LeerBinMovTerr(ruta);
            File.Delete(ruta);

            Assert.True(Persistencia.Lista1A[0].Validar);
            Assert.Equal("RADIOCOMUNICACIONES ANDINAS S.A.", Persistencia.Lista1A[0].NombreEmpresa);
            Assert.Equal(new[] { "S1", "S2" }, Persistencia.Lista2A.ConvertAll(e => e.RegistroEstructura));
            Assert.Equal("3 dbd", Persistencia.Lista3A[0].Ganancia);
            Assert.Equal(4, Persistencia.Lista4A.Count);
            Assert.Equal("10434", Persistencia.Circuitos5A[0].ListaPortatiles5A[0].Eqp_id);
            Assert.Equal("Semidúplex", Persistencia.Circuitos5A[0].Lista5A[0].ModoOperacion);
        }

        [Fact]
        public void UnTramiteMdbaGuardadoYAbiertoDaLosMismosFormularios()
        {
            CargarMdba(2);
            AgregarSistema9B(1);
            var ruta = Path.GetTempFileName();
            Persistencia.GuardarBinMdba(ruta);
            Persistencia.LimpiarMdba();

            Persistencia.LeerBinMdba(ruta);
            File.Delete(ruta);

            Assert.Equal("TRANSPORTES DEL PACIFICO CIA. LTDA.", Persistencia.Lista1B[0].NombreEmpresa);
            // Both links come back in order, with their comma-decimal powers intact.
            Assert.Equal(new[] { "0,5", "0,5" }, Persistencia.Lista9A.ConvertAll(e => e.MaxPotenciaSalida1));
            // 250003 is 250001 + 2 × 1, the far-end equipment id of the second link.
            Assert.Equal("250003", Persistencia.Lista9A[1].Eqp_Id2);
            Assert.Equal("SM1", Persistencia.Circuito9B[0].Lista9B[0].NSistema);
            Assert.Equal("1022631", Persistencia.Circuito9B[0].ListaEstacionesFijas9B[0].Eqp_Id2);
            // Two links need S1..S4, and the single fixed station of the 9B system uses S2, which
            // already exists, so four structures are saved.
            Assert.Equal(4, Persistencia.Lista2A.Count);
        }

        [Fact]
        public void UnArchivoQueNoEsUnTramiteSeAvisaYNoCargaNada()
        {
            var ruta = Path.GetTempFileName();
            File.WriteAllText(ruta, "no es un trámite");
            // The text file is not a valid procedure: reading it records one message and leaves
            // Lista1A empty.
            Persistencia.LeerBinMovTerr(ruta);
            File.Delete(ruta);

            Assert.Empty(Persistencia.Lista1A);
            Assert.Equal(new[] { "Error cargue un trámite válido" }, System.Windows.MessageBox.Textos);
        }

        [Fact]
        public void SoloUnValorDistintoMarcaElFormularioComoCambiado()
        {
            var antena = Antena(1, "136-174", "3 dbd", "20");
            // The flag is cleared first. Assigning the same gain and setting Validar must leave it
            // false, and only a different gain sets it.
            antena.HaCambiado = false;
            antena.Ganancia = "3 dbd";
            antena.Validar = true;
            Assert.False(antena.HaCambiado);
            antena.Ganancia = "6 dbi";
            Assert.True(antena.HaCambiado);
        }
    }
}
