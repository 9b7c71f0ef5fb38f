/*
 * Describes one antenna of an RC-3A form in fourteen string fields, each with a setter that
 * reports real changes to the inherited HaCambiado flag. There is no empty constructor, so an
 * instance can only be created by passing all fourteen values, and that leaves HaCambiado false.
 * Gain, frequency range, angles and height stay as unparsed text.
 */
using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Una antena del formulario RC-3A (FO-DRE-02). Codigo ("A" + n) es el nombre con el que la
    /// nombran las estaciones; Ganancia se escribe "valor unidad" (dbi o dbd).
    /// </summary>
    [Serializable]
    public class Clase_3A : ClaseFormulario
    {
        private string _codigo;
        private string _idMarca;
        private string _eanIdent;
        private string _marca;
        private string _modelo;
        private string _rangoFrecuencias;
        private string _tipo;
        private string _impedancia;
        private string _polarizacion;
        private string _ganancia;
        private string _diametro;
        private string _azimut;
        private string _angulo;
        private string _altura;

        /// <summary>
        /// Copies the arguments into the fields in declaration order without calling Asignar.
        /// azimut, angulo and altura are the last three and are told apart only by position.
        /// </summary>
        public Clase_3A(string codigo, string idMarca, string eanIdent, string marca, string modelo, string rangoFrecuencias, string tipo, string impedancia, string polarizacion, string ganancia, string diametro, string azimut, string angulo, string altura)
        {
            _codigo = codigo;
            _idMarca = idMarca;
            _eanIdent = eanIdent;
            _marca = marca;
            _modelo = modelo;
            _rangoFrecuencias = rangoFrecuencias;
            _tipo = tipo;
            _impedancia = impedancia;
            _polarizacion = polarizacion;
            _ganancia = ganancia;
            _diametro = diametro;
            _azimut = azimut;
            _angulo = angulo;
            _altura = altura;
        }

        /// <summary>
        /// Untracked flag; setting it does not mark the antenna as changed.
        /// </summary>
        public bool Validar { get; set; }

        public string Codigo { get { return _codigo; } set { Asignar(ref _codigo, value); } }
        public string IdMarca { get { return _idMarca; } set { Asignar(ref _idMarca, value); } }
        public string EanIdent { get { return _eanIdent; } set { Asignar(ref _eanIdent, value); } }
        public string Marca { get { return _marca; } set { Asignar(ref _marca, value); } }
        public string Modelo { get { return _modelo; } set { Asignar(ref _modelo, value); } }
        public string RangoFrecuencias { get { return _rangoFrecuencias; } set { Asignar(ref _rangoFrecuencias, value); } }
        public string Tipo { get { return _tipo; } set { Asignar(ref _tipo, value); } }
        public string Impedancia { get { return _impedancia; } set { Asignar(ref _impedancia, value); } }
        public string Polarizacion { get { return _polarizacion; } set { Asignar(ref _polarizacion, value); } }
        /// <summary>
        /// Value and unit share one string that this class neither splits nor checks. A change of
        /// unit alone, e.g. "12 dbi" to "12 dbd", is still a different string and sets HaCambiado.
        /// </summary>
        public string Ganancia { get { return _ganancia; } set { Asignar(ref _ganancia, value); } }
        public string Diametro { get { return _diametro; } set { Asignar(ref _diametro, value); } }
        public string Azimut { get { return _azimut; } set { Asignar(ref _azimut, value); } }
        public string Angulo { get { return _angulo; } set { Asignar(ref _angulo, value); } }
        public string Altura { get { return _altura; } set { Asignar(ref _altura, value); } }
    }
}
