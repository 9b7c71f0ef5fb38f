/*
 * Checks that CalcularArchivoHash hashes a file's raw bytes and returns the MD5 as lowercase hex.
 */
using System.IO;
using System.Text;
using App_Escritorio.Clases.Hash;
using Xunit;

namespace App_Escritorio.Tests
{
    public class HashTest
    {
        [Fact]
        public void ElCodigoDeVerificacionEsElMd5DeLosBytesDelArchivo()
        {
            var ruta = Path.GetTempFileName();
            // UTF8Encoding(false) writes no byte-order mark, so the file is exactly the three
            // bytes of "abc" and the expected value is the well-known MD5 test vector for "abc".
            File.WriteAllText(ruta, "abc", new UTF8Encoding(false));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", new CalcularHash().CalcularArchivoHash(ruta, EnumAlgoritmoHashs.MD5));
            File.Delete(ruta);
        }
    }
}
