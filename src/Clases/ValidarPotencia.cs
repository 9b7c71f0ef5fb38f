namespace App_Escritorio.Clases
{
    /// <summary>
    /// Límite de potencia de los sistemas de banda ancha (MDBA) según la banda y la ganancia de
    /// la antena. Con más de 6 dBi el límite baja: un dB por cada dB de más en punto-multipunto
    /// (Persistencia.pm) y en punto a punto fuera de 2,4 GHz y 5,8 GHz; un dB por cada tres en
    /// punto a punto en 2,4 GHz; nada en punto a punto en 5,8 GHz.
    /// </summary>
    public class ValidarPotencia
    {
        /// <summary>
        /// Devuelve la potencia máxima del transmisor en mW (los formularios la dividen entre 1000
        /// para compararla con los vatios ingresados); 0 para una banda desconocida.
        /// </summary>
        public double Calcular(string bandaFrecuencias, decimal gananciaDbi)
        {
            double potenciaMw;
            switch (bandaFrecuencias)
            {
                case "2400-2483.5":
                case "5725-5850":
                    potenciaMw = 1000;
                    break;
                case "5150-5250":
                    potenciaMw = 50;
                    break;
                case "5250-5350":
                case "5470-5725":
                    potenciaMw = 250;
                    break;
                default:
                    return 0;
            }
            var exceso = (double)gananciaDbi - 6;
            if (exceso <= 0) return potenciaMw;
            double reduccion;
            if (Persistencia.pp && bandaFrecuencias == "5725-5850") reduccion = 0;
            else if (Persistencia.pp && bandaFrecuencias == "2400-2483.5") reduccion = exceso / 3;
            else reduccion = exceso;
            return potenciaMw * System.Math.Pow(10, -reduccion / 10);
        }
    }
}
