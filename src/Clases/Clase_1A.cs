/*
 * Holds the legal and applicant data of one RC-1A form in twenty-four string fields, each exposed
 * through a property whose setter goes through the inherited Asignar. There are two ways to build
 * a form. Built empty and filled property by property, it raises HaCambiado on the first real
 * change. Built in one call with every value, it leaves HaCambiado false. Validar is a plain flag
 * outside that tracking. The inherited Copia<Clase_1A>() duplicates every field, HaCambiado and
 * Validar included, so the copy starts in the same changed or unchanged state as the source.
 */
using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Formulario RC-1A (datos legales del trámite de Móvil Terrestre). Persistencia.Lista1A guarda uno solo.
    /// </summary>
    [Serializable]
    public class Clase_1A : ClaseFormulario
    {
        /// <summary>
        /// Only the full constructor writes these fields directly; every other write in this class
        /// goes through a property setter, so it is tracked. With the empty constructor they all
        /// start as null.
        /// </summary>
        private string _idConsecionario;
        private string _adManNumber;
        private string _tomoFojas;
        private string _objetoSolicitud;
        private string _tipoUsoFreq;
        private string _tipoSistema;
        private string _tipoServicio;
        private string _ruc;
        private string _actividadEmpresa;
        private string _nombreEmpresa;
        private string _provinciaEmpresa;
        private string _ciudadEmpresa;
        private string _direccionEmpresa;
        private string _telefonoEmpresa;
        private string _correoEmpresa;
        private string _cedulaRepresentanteLegal;
        private string _nombresRepresentanteLegal;
        private string _apellidoPaternoRepresentanteLegal;
        private string _apellidoMaternoRepresentanteLegal;
        private string _cargoRepresentante;
        private string _mailRepresentante;
        private string _numeroTramite;
        private string _fechaTramite;
        private string _codigoSolicitud;

        /// <summary>
        /// Leaves every field null and HaCambiado false. Afterwards, assigning "" to any property
        /// already counts as a change, because Asignar compares with == and null differs from "".
        /// </summary>
        public Clase_1A()
        {
        }

        /// <summary>
        /// Stores each argument straight into its field instead of using the properties, so a form
        /// loaded this way reports HaCambiado false. All arguments are strings matched only by
        /// position: ruc is the eighth and codigoSolicitud the last, and swapping two of them still
        /// compiles.
        /// </summary>
        public Clase_1A(string idConsecionario, string adManNumber, string tomoFojas, string objetoSolicitud, string tipoUsoFreq, string tipoSistema, string tipoServicio, string ruc, string actividadEmpresa, string nombreEmpresa, string provinciaEmpresa, string ciudadEmpresa, string direccionEmpresa, string telefonoEmpresa, string correoEmpresa, string cedulaRepresentanteLegal, string nombresRepresentanteLegal, string apellidoPaternoRepresentanteLegal, string apellidoMaternoRepresentanteLegal, string cargoRepresentante, string mailRepresentante, string numeroTramite, string fechaTramite, string codigoSolicitud)
        {
            _idConsecionario = idConsecionario;
            _adManNumber = adManNumber;
            _tomoFojas = tomoFojas;
            _objetoSolicitud = objetoSolicitud;
            _tipoUsoFreq = tipoUsoFreq;
            _tipoSistema = tipoSistema;
            _tipoServicio = tipoServicio;
            _ruc = ruc;
            _actividadEmpresa = actividadEmpresa;
            _nombreEmpresa = nombreEmpresa;
            _provinciaEmpresa = provinciaEmpresa;
            _ciudadEmpresa = ciudadEmpresa;
            _direccionEmpresa = direccionEmpresa;
            _telefonoEmpresa = telefonoEmpresa;
            _correoEmpresa = correoEmpresa;
            _cedulaRepresentanteLegal = cedulaRepresentanteLegal;
            _nombresRepresentanteLegal = nombresRepresentanteLegal;
            _apellidoPaternoRepresentanteLegal = apellidoPaternoRepresentanteLegal;
            _apellidoMaternoRepresentanteLegal = apellidoMaternoRepresentanteLegal;
            _cargoRepresentante = cargoRepresentante;
            _mailRepresentante = mailRepresentante;
            _numeroTramite = numeroTramite;
            _fechaTramite = fechaTramite;
            _codigoSolicitud = codigoSolicitud;
        }

        /// <summary>
        /// An auto-property that does not pass through Asignar, so toggling it alone never sets
        /// HaCambiado.
        /// </summary>
        public bool Validar { get; set; }

        /// <summary>
        /// Every setter below hands its field by reference to Asignar, which compares with the
        /// ordinal, case-sensitive string ==. It stores the value and sets HaCambiado only on a
        /// difference. Example: with IdConsecionario "A1", assigning "A1" again changes nothing,
        /// while assigning "a1" stores it and sets HaCambiado to true. Nothing here sets HaCambiado
        /// back to false.
        /// </summary>
        public string IdConsecionario { get { return _idConsecionario; } set { Asignar(ref _idConsecionario, value); } }
        public string AdManNumber { get { return _adManNumber; } set { Asignar(ref _adManNumber, value); } }
        public string TomoFojas { get { return _tomoFojas; } set { Asignar(ref _tomoFojas, value); } }
        public string ObjetoSolicitud { get { return _objetoSolicitud; } set { Asignar(ref _objetoSolicitud, value); } }
        public string TipoUsoFreq { get { return _tipoUsoFreq; } set { Asignar(ref _tipoUsoFreq, value); } }
        public string TipoSistema { get { return _tipoSistema; } set { Asignar(ref _tipoSistema, value); } }
        public string TipoServicio { get { return _tipoServicio; } set { Asignar(ref _tipoServicio, value); } }
        public string Ruc { get { return _ruc; } set { Asignar(ref _ruc, value); } }
        public string ActividadEmpresa { get { return _actividadEmpresa; } set { Asignar(ref _actividadEmpresa, value); } }
        public string NombreEmpresa { get { return _nombreEmpresa; } set { Asignar(ref _nombreEmpresa, value); } }
        public string ProvinciaEmpresa { get { return _provinciaEmpresa; } set { Asignar(ref _provinciaEmpresa, value); } }
        public string CiudadEmpresa { get { return _ciudadEmpresa; } set { Asignar(ref _ciudadEmpresa, value); } }
        public string DireccionEmpresa { get { return _direccionEmpresa; } set { Asignar(ref _direccionEmpresa, value); } }
        public string TelefonoEmpresa { get { return _telefonoEmpresa; } set { Asignar(ref _telefonoEmpresa, value); } }
        public string CorreoEmpresa { get { return _correoEmpresa; } set { Asignar(ref _correoEmpresa, value); } }
        public string CedulaRepresentanteLegal { get { return _cedulaRepresentanteLegal; } set { Asignar(ref _cedulaRepresentanteLegal, value); } }
        public string NombresRepresentanteLegal { get { return _nombresRepresentanteLegal; } set { Asignar(ref _nombresRepresentanteLegal, value); } }
        public string ApellidoPaternoRepresentanteLegal { get { return _apellidoPaternoRepresentanteLegal; } set { Asignar(ref _apellidoPaternoRepresentanteLegal, value); } }
        public string ApellidoMaternoRepresentanteLegal { get { return _apellidoMaternoRepresentanteLegal; } set { Asignar(ref _apellidoMaternoRepresentanteLegal, value); } }
        public string CargoRepresentante { get { return _cargoRepresentante; } set { Asignar(ref _cargoRepresentante, value); } }
        public string MailRepresentante { get { return _mailRepresentante; } set { Asignar(ref _mailRepresentante, value); } }
        public string NumeroTramite { get { return _numeroTramite; } set { Asignar(ref _numeroTramite, value); } }
        /// <summary>
        /// Plain text like every other field; no date parsing or format check happens here, so the
        /// string is stored exactly as given.
        /// </summary>
        public string FechaTramite { get { return _fechaTramite; } set { Asignar(ref _fechaTramite, value); } }
        public string CodigoSolicitud { get { return _codigoSolicitud; } set { Asignar(ref _codigoSolicitud, value); } }
    }
}
