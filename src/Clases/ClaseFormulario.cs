using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Base de las clases de los formularios: HaCambiado se pone en true cuando una propiedad
    /// recibe un valor distinto del que tenía, y así los formularios saben si hay algo que guardar.
    /// </summary>
    [Serializable]
    public abstract class ClaseFormulario
    {
        public bool HaCambiado { get; set; }

        protected void Asignar(ref string campo, string valor)
        {
            if (campo == valor) return;
            campo = valor;
            HaCambiado = true;
        }

        /// <summary>
        /// Una copia aparte con los mismos valores, para que la instantánea con la que un
        /// formulario compara no sea el objeto guardado.
        /// </summary>
        public T Copia<T>() where T : ClaseFormulario
        {
            return (T)MemberwiseClone();
        }
    }
}
