using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Una fila del formulario RC-15A (FO-DRE-16, radiaciones no ionizantes): una estación que
    /// transmite, con su estructura, su antena y su equipo. GenerarFormaRni arma las filas de
    /// Persistencia.Lista15A a partir de los formularios guardados.
    /// </summary>
    [Serializable]
    public class FormularioRni15A
    {
        // Distancias horizontales (m) a las que el formulario pide el cálculo.
        private static readonly double[] Distancias = { 2, 5, 10, 20, 50 };

        public string Provincia { get; set; }
        public string Ciudad { get; set; }
        public string Localidad { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string Frecuencia { get; set; }
        public string SlimOcupacional { get; set; }
        public string SlimPoblacional { get; set; }
        public string Altura { get; set; }
        public string R2 { get; set; }
        public string R5 { get; set; }
        public string R10 { get; set; }
        public string R20 { get; set; }
        public string R50 { get; set; }
        public string PotenciaMax { get; set; }
        public string GanaciaMax { get; set; }
        public string Pire { get; set; }
        public string P2 { get; set; }
        public string P5 { get; set; }
        public string P10 { get; set; }
        public string P20 { get; set; }
        public string P50 { get; set; }
        public string Slim2 { get; set; }
        public string Slim5 { get; set; }
        public string Slim10 { get; set; }
        public string Slim20 { get; set; }
        public string Slim50 { get; set; }

        /// <summary>
        /// Vuelve a llenar Persistencia.Lista15A con una fila por cada estación transmisora
        /// distinta (estructura, antena, equipo y frecuencia): repetidoras y fijas del RC-5A,
        /// los dos extremos de cada enlace RC-9A, y la central y las fijas de cada sistema RC-9B.
        /// Las estaciones cuya estructura, antena o equipo no está en los formularios se omiten.
        /// </summary>
        public void GenerarFormaRni()
        {
            var estaciones = new List<string[]>();
            foreach (var c in Persistencia.Circuitos5A)
            {
                var banda = c.Lista5A.Count != 0 ? c.Lista5A[0].BandaTX : string.Empty;
                foreach (var r in c.ListaRepetidoras5A)
                    estaciones.Add(new[] { r.EstructuraAsociadaRepetidora, r.AntenaAsociadaRepetidora1, r.EquipoUtilizadoRepetidora, banda });
                foreach (var f in c.ListaFijas5A)
                    estaciones.Add(new[] { f.EstructuraAsociadaFija, f.AntenaAsociadaFija1, f.EquipoUtilizadoFija, banda });
            }
            foreach (var e in Persistencia.Lista9A)
            {
                estaciones.Add(new[] { e.EstructuraAsociada1, e.AntenaAsociada1, e.EquipoUtilizado1, e.BandaFrecuencia });
                estaciones.Add(new[] { e.EstructuraAsociada2, e.AntenaAsociada2, e.EquipoUtilizado2, e.BandaFrecuencia });
            }
            foreach (var s in Persistencia.Circuito9B.Where(s => s.Lista9B.Count != 0))
            {
                var central = s.Lista9B[0];
                estaciones.Add(new[] { central.EstructuraAsociada1, central.AntenaAsociada1, central.EquipoUtilizado1, central.BandaFrecuencia });
                foreach (var f in s.ListaEstacionesFijas9B)
                    estaciones.Add(new[] { f.EstructuraAsociada2, f.AntenaAsociada2, f.EquipoUtilizado2, central.BandaFrecuencia });
            }

            Persistencia.Lista15A.Clear();
            var vistas = new HashSet<string>();
            foreach (var e in estaciones)
            {
                var estructura = Persistencia.Lista2A.FirstOrDefault(x => x.RegistroEstructura == e[0]);
                var antena = Persistencia.Lista3A.FirstOrDefault(x => x.Codigo == e[1]);
                var equipo = Persistencia.Lista4A.FirstOrDefault(x => x.NEquipo == e[2]);
                if (estructura == null || antena == null || equipo == null || !vistas.Add(string.Join("|", e)))
                    continue;
                Persistencia.Lista15A.Add(Calcular(estructura, antena, equipo, e[3]));
            }
        }

        /// <summary>
        /// Campo lejano en espacio libre: PIRE = P·10^(G/10), con G en dBi; a la distancia
        /// horizontal d la antena, a la altura h sobre la base, queda a R = √(d² + h²) y la
        /// densidad de potencia es S = PIRE / (4πR²). Los límites Slím (W/m²) son los de
        /// exposición ocupacional y poblacional para la frecuencia f en MHz.
        /// </summary>
        private static FormularioRni15A Calcular(Clase_2A estructura, Clase_3A antena, Clase_4A equipo, string banda)
        {
            var f = Numero((banda ?? string.Empty).Split('-')[0]);
            var h = Numero(antena.Altura);
            var potencia = Numero(equipo.Potencia);
            var partes = (antena.Ganancia ?? string.Empty).Trim().Split(' ');
            var ganancia = Numero(partes[0]) + (partes.Length > 1 && partes[1].ToLower() == "dbd" ? 2.15 : 0);
            var pire = potencia * Math.Pow(10, ganancia / 10);
            var slimOcupacional = f < 400 ? 10 : f < 2000 ? f / 40 : 50;
            var slimPoblacional = f < 400 ? 2 : f < 2000 ? f / 200 : 10;

            var r = Distancias.Select(d => Math.Sqrt(d * d + h * h)).ToArray();
            var s = r.Select(x => pire / (4 * Math.PI * x * x)).ToArray();
            return new FormularioRni15A
            {
                Provincia = estructura.Provincia,
                Ciudad = estructura.Canton,
                Localidad = estructura.Localidad,
                Latitud = estructura.GradoLatitud + "° " + estructura.MinutoLatitud + "' " + estructura.SegundoLatitud + "\" " + estructura.UbicacionLatitud,
                Longitud = estructura.GradoLongitud + "° " + estructura.MinutoLongitud + "' " + estructura.SegundoLongitud + "\" W",
                Frecuencia = banda,
                SlimOcupacional = Texto(slimOcupacional),
                SlimPoblacional = Texto(slimPoblacional),
                Altura = antena.Altura,
                R2 = Texto(r[0]), R5 = Texto(r[1]), R10 = Texto(r[2]), R20 = Texto(r[3]), R50 = Texto(r[4]),
                PotenciaMax = equipo.Potencia,
                GanaciaMax = antena.Ganancia,
                Pire = Texto(pire),
                P2 = Texto(s[0]), P5 = Texto(s[1]), P10 = Texto(s[2]), P20 = Texto(s[3]), P50 = Texto(s[4]),
                // El límite con el que se compara la densidad de cada distancia.
                Slim2 = Texto(slimPoblacional), Slim5 = Texto(slimPoblacional), Slim10 = Texto(slimPoblacional),
                Slim20 = Texto(slimPoblacional), Slim50 = Texto(slimPoblacional)
            };
        }

        // Acepta coma o punto decimal; lo que no es número vale 0.
        private static double Numero(string texto)
        {
            double valor;
            return double.TryParse((texto ?? string.Empty).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out valor) ? valor : 0;
        }

        private static string Texto(double valor)
        {
            return valor.ToString("0.####");
        }
    }
}
