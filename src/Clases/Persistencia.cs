/*
 * Keeps the open trámite in static lists shared across the application and moves them to and from
 * a file with BinaryFormatter. Saving wraps the live lists in a PersistenciaBinaria, choosing
 * either the Móvil Terrestre lists or the MDBA lists. Loading reads that object back and copies
 * each saved list into the existing static list, so the list instances never change. The Limpiar
 * methods empty every list, and read or write failures end in a message box rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Los formularios del trámite abierto. Las listas nunca son null: se vacían.
    /// </summary>
    public static class Persistencia
    {
        /// <summary>
        /// Loading and clearing change these lists' contents instead of assigning new lists, so a
        /// reference taken earlier stays current.
        /// </summary>
        public static List<Clase_1A> Lista1A = new List<Clase_1A>();
        public static List<Clase_1B> Lista1B = new List<Clase_1B>();
        public static List<Clase_2A> Lista2A = new List<Clase_2A>();
        public static List<Clase_3A> Lista3A = new List<Clase_3A>();
        public static List<Clase_4A> Lista4A = new List<Clase_4A>();
        public static List<Circuito5A> Circuitos5A = new List<Circuito5A>();
        public static List<Clase_9A> Lista9A = new List<Clase_9A>();
        public static List<Circuito9B> Circuito9B = new List<Circuito9B>();
        public static List<FormularioRni15A> Lista15A = new List<FormularioRni15A>();

        // Identificadores que se arman al exportar el XML.
        public static List<IdsCircuitos5A> CircuitosIds5A = new List<IdsCircuitos5A>();
        public static List<IdsCircuitos9B> CircuitosIds9B = new List<IdsCircuitos9B>();
        public static List<IdsPuntoPunto> AsociarIds9A = new List<IdsPuntoPunto>();
        public static List<Ids9B> AsociacionIds = new List<Ids9B>();

        // Parte abierta (Móvil Terrestre o MDBA) y formulario de banda ancha abierto
        // (punto a punto o punto-multipunto).
        public static bool mt;
        /// <summary>
        /// LimpiarMt and LimpiarMdba leave these four flags unchanged.
        /// </summary>
        public static bool mdba;
        public static bool pp;
        public static bool pm;

        /// <summary>
        /// Vacía el trámite entero, con las listas de las dos partes: al abrir una parte no queda
        /// nada de la otra que llegue al RC-15A o a los PDF (las dos nombran S1, A1, E1...).
        /// </summary>
        public static void LimpiarMt()
        {
            Lista1A.Clear();
            Lista1B.Clear();
            Lista2A.Clear();
            Lista3A.Clear();
            Lista4A.Clear();
            Circuitos5A.Clear();
            CircuitosIds5A.Clear();
            Lista9A.Clear();
            Circuito9B.Clear();
            AsociarIds9A.Clear();
            CircuitosIds9B.Clear();
            // Emptied along with everything else, so after clearing, the RC-15A rows exist again
            // only once GenerarFormaRni runs or a file is loaded.
            Lista15A.Clear();
            AsociacionIds.Clear();
        }

        /// <summary>Vacía el trámite entero, como LimpiarMt.</summary>
        public static void LimpiarMdba()
        {
            LimpiarMt();
        }

        public static void GuardarBinMovTerr(string path)
        {
            // The object holds the live lists, not copies, so the file gets their contents at this
            // moment. Lista1B, Lista9A and Circuito9B stay null in a Móvil Terrestre file.
            Guardar(path, new PersistenciaBinaria
            {
                Lista1A = Lista1A, Lista2A = Lista2A, Lista3A = Lista3A, Lista4A = Lista4A,
                Circuitos5A = Circuitos5A, Lista15A = Lista15A
            });
        }

        public static void GuardarBinMdba(string path)
        {
            Guardar(path, new PersistenciaBinaria
            {
                Lista1B = Lista1B, Lista2A = Lista2A, Lista3A = Lista3A, Lista4A = Lista4A,
                Lista9A = Lista9A, Circuito9B = Circuito9B, Lista15A = Lista15A
            });
        }

        public static void LeerBinMovTerr(string path)
        {
            // Null means reading failed and the user was already told; returning here leaves every
            // current list unchanged.
            var pb = Leer(path);
            if (pb == null) return;
            Cargar(Lista1A, pb.Lista1A);
            Cargar(Lista2A, pb.Lista2A);
            Cargar(Lista3A, pb.Lista3A);
            Cargar(Lista4A, pb.Lista4A);
            // Lista1B, Lista9A and Circuito9B are not touched here.
            Cargar(Circuitos5A, pb.Circuitos5A);
            Cargar(Lista15A, pb.Lista15A);
        }

        public static void LeerBinMdba(string path)
        {
            var pb = Leer(path);
            if (pb == null) return;
            // Lista1A and Circuitos5A are not touched here.
            Cargar(Lista1B, pb.Lista1B);
            Cargar(Lista2A, pb.Lista2A);
            Cargar(Lista3A, pb.Lista3A);
            Cargar(Lista4A, pb.Lista4A);
            Cargar(Lista9A, pb.Lista9A);
            Cargar(Circuito9B, pb.Circuito9B);
            Cargar(Lista15A, pb.Lista15A);
        }

        private static void Guardar(string path, PersistenciaBinaria pb)
        {
            try
            {
                // File.Create overwrites an existing file at the path.
                using (var fileStream = File.Create(path))
                    new BinaryFormatter().Serialize(fileStream, pb);
            }
            catch (Exception)
            {
                // Any failure, from a bad path to an object that cannot be serialized, ends here,
                // and the method returns normally either way.
                MessageBox.Show("No se pudo guardar el trámite.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private static PersistenciaBinaria Leer(string path)
        {
            try
            {
                // A file holding some other serialized object fails the cast and lands in the same
                // catch.
                using (var fileStream = File.OpenRead(path))
                    return (PersistenciaBinaria)new BinaryFormatter().Deserialize(fileStream);
            }
            catch (Exception)
            {
                MessageBox.Show("Error cargue un trámite válido", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        private static void Cargar<T>(List<T> destino, List<T> origen)
        {
            // A null origen leaves destino empty. For example, a Móvil Terrestre file read with
            // LeerBinMdba leaves Lista9A and Circuito9B empty.
            destino.Clear();
            if (origen != null) destino.AddRange(origen);
        }
    }

    /// <summary>Lo que se guarda en el archivo de un trámite (.rd, .mt o .mdba).</summary>
    [Serializable]
    public class PersistenciaBinaria
    {
        /// <summary>
        /// BinaryFormatter writes these fields by name, so adding one makes files saved earlier
        /// fail to load.
        /// </summary>
        public List<Clase_1A> Lista1A;
        public List<Clase_1B> Lista1B;
        public List<Clase_2A> Lista2A;
        public List<Clase_3A> Lista3A;
        public List<Clase_4A> Lista4A;
        public List<Circuito5A> Circuitos5A;
        public List<Clase_9A> Lista9A;
        public List<Circuito9B> Circuito9B;
        public List<FormularioRni15A> Lista15A;
    }
}
