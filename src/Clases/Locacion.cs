using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Cantones y parroquias del Ecuador para las listas del formulario RC-2A, leídos de
    /// DivisionPolitica.txt (junto al programa). Las provincias se piden por su posición en la
    /// lista del formulario (AZUAY = 0 ... ZAMORA CHINCHIPE = 23).
    /// </summary>
    public class Locacion
    {
        private readonly List<List<string[]>> _provincias = new List<List<string[]>>();

        public Locacion()
        {
            var ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DivisionPolitica.txt");
            string provincia = null;
            foreach (var linea in File.ReadAllLines(ruta))
            {
                if (linea.Trim().Length == 0 || linea.StartsWith("#")) continue;
                var partes = linea.Split(';');
                if (partes[0] != provincia)
                {
                    provincia = partes[0];
                    _provincias.Add(new List<string[]>());
                }
                // [0] el cantón, luego sus parroquias.
                _provincias[_provincias.Count - 1].Add(new[] { partes[1] }.Concat(partes[2].Split(',')).ToArray());
            }
        }

        /// <summary>Los cantones de la provincia; ninguno si no hay provincia elegida.</summary>
        public string[] Cantones(int provincia)
        {
            if (provincia < 0 || provincia >= _provincias.Count) return new string[] { };
            return _provincias[provincia].Select(c => c[0]).ToArray();
        }

        /// <summary>Las parroquias del cantón; ninguna si falta la provincia o el cantón.</summary>
        public string[] Parroquias(int provincia, int canton)
        {
            if (provincia < 0 || provincia >= _provincias.Count || canton < 0 || canton >= _provincias[provincia].Count)
                return new string[] { };
            return _provincias[provincia][canton].Skip(1).ToArray();
        }

        /// <summary>Ordena la lista alfabéticamente, en el mismo arreglo, y la devuelve.</summary>
        public string[] Ordernar(string[] lista)
        {
            Array.Sort(lista, StringComparer.CurrentCulture);
            return lista;
        }
    }
}
