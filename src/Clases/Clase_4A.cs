/*
 * Describes one equipment entry of an RC-4A form in fourteen string fields behind setters that
 * raise the inherited HaCambiado flag only when a value actually differs. There is no empty
 * constructor, so every field must be supplied at creation, and creation does not count as a
 * change. Bandwidth, power, sensitivity and deviation are stored as text without parsing.
 */
using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Un equipo del formulario RC-4A (FO-DRE-04). NEquipo ("E" + n) es el nombre con el que lo
    /// nombran las estaciones; Potencia va en vatios.
    /// </summary>
    [Serializable]
    public class Clase_4A : ClaseFormulario
    {
        private string _eqpId;
        private string _tipo;
        private string _codigo;
        private string _nEquipo;
        private string _marca;
        private string _modelo;
        private string _anchodeBanda;
        private string _separaciontxrx;
        private string _modulacion;
        private string _velocidadtx;
        private string _potencia;
        private string _rangoOpeeracion;
        private string _sencibilidad;
        private string _maximaDesviacionF;

        /// <summary>
        /// Direct positional assignment that skips Asignar, leaving HaCambiado false. The order is
        /// eqpId, tipo, codigo, nEquipo, then marca and modelo, then the technical values ending
        /// with maximaDesviacionF.
        /// </summary>
        public Clase_4A(string eqpId, string tipo, string codigo, string nEquipo, string marca, string modelo, string anchodeBanda, string separaciontxrx, string modulacion, string velocidadtx, string potencia, string rangoOpeeracion, string sencibilidad, string maximaDesviacionF)
        {
            _eqpId = eqpId;
            _tipo = tipo;
            _codigo = codigo;
            _nEquipo = nEquipo;
            _marca = marca;
            _modelo = modelo;
            _anchodeBanda = anchodeBanda;
            _separaciontxrx = separaciontxrx;
            _modulacion = modulacion;
            _velocidadtx = velocidadtx;
            _potencia = potencia;
            _rangoOpeeracion = rangoOpeeracion;
            _sencibilidad = sencibilidad;
            _maximaDesviacionF = maximaDesviacionF;
        }

        /// <summary>
        /// Not tracked: changing it leaves HaCambiado untouched.
        /// </summary>
        public bool Validar { get; set; }

        public string EqpId { get { return _eqpId; } set { Asignar(ref _eqpId, value); } }
        public string Tipo { get { return _tipo; } set { Asignar(ref _tipo, value); } }
        public string Codigo { get { return _codigo; } set { Asignar(ref _codigo, value); } }
        public string NEquipo { get { return _nEquipo; } set { Asignar(ref _nEquipo, value); } }
        public string Marca { get { return _marca; } set { Asignar(ref _marca, value); } }
        public string Modelo { get { return _modelo; } set { Asignar(ref _modelo, value); } }
        public string AnchodeBanda { get { return _anchodeBanda; } set { Asignar(ref _anchodeBanda, value); } }
        public string Separaciontxrx { get { return _separaciontxrx; } set { Asignar(ref _separaciontxrx, value); } }
        public string Modulacion { get { return _modulacion; } set { Asignar(ref _modulacion, value); } }
        public string Velocidadtx { get { return _velocidadtx; } set { Asignar(ref _velocidadtx, value); } }
        /// <summary>
        /// Text only, so "25" and "25.0" are different strings: switching between them sets
        /// HaCambiado even though the wattage is the same.
        /// </summary>
        public string Potencia { get { return _potencia; } set { Asignar(ref _potencia, value); } }
        public string RangoOpeeracion { get { return _rangoOpeeracion; } set { Asignar(ref _rangoOpeeracion, value); } }
        public string Sencibilidad { get { return _sencibilidad; } set { Asignar(ref _sencibilidad, value); } }
        public string MaximaDesviacionF { get { return _maximaDesviacionF; } set { Asignar(ref _maximaDesviacionF, value); } }
    }
}
