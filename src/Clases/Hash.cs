using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace App_Escritorio.Clases.Hash
{
    public enum EnumAlgoritmoHashs
    {
        MD5
    }

    /// <summary>
    /// Código de verificación de un archivo exportado: el resumen de sus bytes en hexadecimal.
    /// </summary>
    public class CalcularHash
    {
        public string CalcularArchivoHash(string rutaArchivo, EnumAlgoritmoHashs algoritmo)
        {
            using (var resumen = HashAlgorithm.Create(algoritmo.ToString()))
            using (var archivo = File.OpenRead(rutaArchivo))
            {
                var texto = new StringBuilder();
                foreach (var b in resumen.ComputeHash(archivo))
                    texto.Append(b.ToString("x2"));
                return texto.ToString();
            }
        }
    }
}
