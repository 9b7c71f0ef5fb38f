/*
 * Describes one structure of an RC-2A form in nineteen string fields behind properties that feed
 * the inherited HaCambiado flag through Asignar. Location is kept twice. Administratively it is
 * province, canton, parish, locality and node name. Geographically it is latitude and longitude
 * split into degree, minute and second strings. An object built through the full constructor
 * starts unchanged, and later edits through the setters mark it changed. Validar is an untracked
 * flag.
 */
using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Una estructura del formulario RC-2A (FO-DRE-01). RegistroEstructura es el código ("S" + n)
    /// con el que la nombran las estaciones.
    /// </summary>
    [Serializable]
    public class Clase_2A : ClaseFormulario
    {
        /// <summary>
        /// Written directly only by the full constructor; all other writes go through the setters.
        /// They are null after the empty constructor.
        /// </summary>
        private string _idEstructura;
        private string _sidId;
        private string _tcsId;
        private string _tipoEstructura;
        private string _alturaEstructura;
        private string _provincia;
        private string _canton;
        private string _parroquia;
        private string _localidad;
        private string _nombreNodo;
        private string _gradoLatitud;
        private string _minutoLatitud;
        private string _segundoLatitud;
        private string _ubicacionLatitud;
        private string _gradoLongitud;
        private string _minutoLongitud;
        private string _segundoLongitud;
        private string _registroEstructura;
        private string _codigoEstructura;

        public Clase_2A()
        {
        }

        /// <summary>
        /// Positional copy of all nineteen arguments into the fields, bypassing Asignar, so
        /// HaCambiado stays false. registroEstructura and codigoEstructura are the last two
        /// arguments, both strings, so a swap between them still compiles.
        /// </summary>
        public Clase_2A(string idEstructura, string sidId, string tcsId, string tipoEstructura, string alturaEstructura, string provincia, string canton, string parroquia, string localidad, string nombreNodo, string gradoLatitud, string minutoLatitud, string segundoLatitud, string ubicacionLatitud, string gradoLongitud, string minutoLongitud, string segundoLongitud, string registroEstructura, string codigoEstructura)
        {
            _idEstructura = idEstructura;
            _sidId = sidId;
            _tcsId = tcsId;
            _tipoEstructura = tipoEstructura;
            _alturaEstructura = alturaEstructura;
            _provincia = provincia;
            _canton = canton;
            _parroquia = parroquia;
            _localidad = localidad;
            _nombreNodo = nombreNodo;
            _gradoLatitud = gradoLatitud;
            _minutoLatitud = minutoLatitud;
            _segundoLatitud = segundoLatitud;
            _ubicacionLatitud = ubicacionLatitud;
            _gradoLongitud = gradoLongitud;
            _minutoLongitud = minutoLongitud;
            _segundoLongitud = segundoLongitud;
            _registroEstructura = registroEstructura;
            _codigoEstructura = codigoEstructura;
        }

        /// <summary>
        /// Changing this never touches HaCambiado.
        /// </summary>
        public bool Validar { get; set; }

        public string IdEstructura { get { return _idEstructura; } set { Asignar(ref _idEstructura, value); } }
        public string SidId { get { return _sidId; } set { Asignar(ref _sidId, value); } }
        public string TcsId { get { return _tcsId; } set { Asignar(ref _tcsId, value); } }
        public string TipoEstructura { get { return _tipoEstructura; } set { Asignar(ref _tipoEstructura, value); } }
        public string AlturaEstructura { get { return _alturaEstructura; } set { Asignar(ref _alturaEstructura, value); } }
        public string Provincia { get { return _provincia; } set { Asignar(ref _provincia, value); } }
        public string Canton { get { return _canton; } set { Asignar(ref _canton, value); } }
        public string Parroquia { get { return _parroquia; } set { Asignar(ref _parroquia, value); } }
        public string Localidad { get { return _localidad; } set { Asignar(ref _localidad, value); } }
        public string NombreNodo { get { return _nombreNodo; } set { Asignar(ref _nombreNodo, value); } }
        /// <summary>
        /// Latitude uses four strings: degrees, minutes, seconds and UbicacionLatitud. Longitude
        /// below has only its three numeric parts. None are parsed or range-checked here; each
        /// holds the exact text supplied.
        /// </summary>
        public string GradoLatitud { get { return _gradoLatitud; } set { Asignar(ref _gradoLatitud, value); } }
        public string MinutoLatitud { get { return _minutoLatitud; } set { Asignar(ref _minutoLatitud, value); } }
        public string SegundoLatitud { get { return _segundoLatitud; } set { Asignar(ref _segundoLatitud, value); } }
        public string UbicacionLatitud { get { return _ubicacionLatitud; } set { Asignar(ref _ubicacionLatitud, value); } }
        public string GradoLongitud { get { return _gradoLongitud; } set { Asignar(ref _gradoLongitud, value); } }
        public string MinutoLongitud { get { return _minutoLongitud; } set { Asignar(ref _minutoLongitud, value); } }
        public string SegundoLongitud { get { return _segundoLongitud; } set { Asignar(ref _segundoLongitud, value); } }
        /// <summary>
        /// Compared ordinally like every other property, so "S1" and "s1" are different values, and
        /// assigning one over the other sets HaCambiado.
        /// </summary>
        public string RegistroEstructura { get { return _registroEstructura; } set { Asignar(ref _registroEstructura, value); } }
        public string CodigoEstructura { get { return _codigoEstructura; } set { Asignar(ref _codigoEstructura, value); } }
    }
}
