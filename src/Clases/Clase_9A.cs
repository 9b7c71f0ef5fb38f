/*
 * Holds one point-to-point link as a flat set of strings: link-wide values first, then one group
 * of fields for each end, suffixed 1 and 2. The constructor writes every field directly, while
 * each property setter goes through the inherited Asignar, so values given at construction never
 * pass through Asignar. Links are kept in Persistencia.Lista9A and saved with BinaryFormatter only
 * in the MDBA file. FormularioRni15A.GenerarFormaRni reads both ends of each link, and each end
 * can become one RC-15A row.
 */
using System;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Un enlace punto a punto del formulario RC-9A (FO-DRE-10), con sus dos extremos.
    /// </summary>
    [Serializable]
    public class Clase_9A : ClaseFormulario
    {
        /// <summary>
        /// BinaryFormatter stores these private fields by name. Renaming one, or adding a new one,
        /// makes trámites saved before the change fail to load, and Persistencia.Leer then shows
        /// its error and loads nothing.
        /// </summary>
        private string _nEnlace;
        private string _nDistanciaEnlace;
        private string _bandaFrecuencia;
        private string _tipoOperacion;
        private string _leqNum;
        /// <summary>
        /// The fields from here to _eqp_Id1 describe the first end; the block starting at
        /// _indicativo2 mirrors them for the second end.
        /// </summary>
        private string _indicativo1;
        private string _ac1;
        private string _estructuraAsociada1;
        private string _ad_Id1;
        private string _sid_Id1;
        private string _tcs_Id1;
        private string _antenaAsociada1;
        private string _ean_Id1;
        private string _maxPotenciaSalida1;
        private string _equipoUtilizado1;
        private string _eqp_Id1;
        private string _indicativo2;
        private string _ac2;
        private string _estructuraAsociada2;
        private string _ad_Id2;
        private string _sid_Id2;
        private string _tcs_Id2;
        private string _antenaAsociada2;
        private string _ean_Id2;
        private string _maxPotenciaSalida2;
        private string _equipoUtilizado2;
        private string _eqp_Id2;

        /// <summary>
        /// Arguments follow the field order. Every parameter is a string, so a swapped pair still
        /// compiles and callers must keep this order. Null is stored as given.
        /// </summary>
        public Clase_9A(string nEnlace, string nDistanciaEnlace, string bandaFrecuencia, string tipoOperacion, string leqNum, string indicativo1, string ac1, string estructuraAsociada1, string ad_Id1, string sid_Id1, string tcs_Id1, string antenaAsociada1, string ean_Id1, string maxPotenciaSalida1, string equipoUtilizado1, string eqp_Id1, string indicativo2, string ac2, string estructuraAsociada2, string ad_Id2, string sid_Id2, string tcs_Id2, string antenaAsociada2, string ean_Id2, string maxPotenciaSalida2, string equipoUtilizado2, string eqp_Id2)
        {
            _nEnlace = nEnlace;
            _nDistanciaEnlace = nDistanciaEnlace;
            _bandaFrecuencia = bandaFrecuencia;
            _tipoOperacion = tipoOperacion;
            _leqNum = leqNum;
            _indicativo1 = indicativo1;
            _ac1 = ac1;
            _estructuraAsociada1 = estructuraAsociada1;
            _ad_Id1 = ad_Id1;
            _sid_Id1 = sid_Id1;
            _tcs_Id1 = tcs_Id1;
            _antenaAsociada1 = antenaAsociada1;
            _ean_Id1 = ean_Id1;
            _maxPotenciaSalida1 = maxPotenciaSalida1;
            _equipoUtilizado1 = equipoUtilizado1;
            _eqp_Id1 = eqp_Id1;
            _indicativo2 = indicativo2;
            _ac2 = ac2;
            _estructuraAsociada2 = estructuraAsociada2;
            _ad_Id2 = ad_Id2;
            _sid_Id2 = sid_Id2;
            _tcs_Id2 = tcs_Id2;
            _antenaAsociada2 = antenaAsociada2;
            _ean_Id2 = ean_Id2;
            _maxPotenciaSalida2 = maxPotenciaSalida2;
            _equipoUtilizado2 = equipoUtilizado2;
            _eqp_Id2 = eqp_Id2;
        }

        /// <summary>
        /// The constructor does not set this, so every new link starts with false; GenerarFormaRni
        /// does not read it.
        /// </summary>
        public bool Validar { get; set; }

        public string NEnlace { get { return _nEnlace; } set { Asignar(ref _nEnlace, value); } }
        public string NDistanciaEnlace { get { return _nDistanciaEnlace; } set { Asignar(ref _nDistanciaEnlace, value); } }
        /// <summary>
        /// GenerarFormaRni uses this text as the band of both ends. Calcular parses the part before
        /// the first '-' as the frequency in MHz, so '5725-5850' gives f = 5725, and text that does
        /// not parse gives f = 0.
        /// </summary>
        public string BandaFrecuencia { get { return _bandaFrecuencia; } set { Asignar(ref _bandaFrecuencia, value); } }
        public string TipoOperacion { get { return _tipoOperacion; } set { Asignar(ref _tipoOperacion, value); } }
        public string LeqNum { get { return _leqNum; } set { Asignar(ref _leqNum, value); } }
        public string Indicativo1 { get { return _indicativo1; } set { Asignar(ref _indicativo1, value); } }
        public string Ac1 { get { return _ac1; } set { Asignar(ref _ac1, value); } }
        /// <summary>
        /// Must equal a RegistroEstructura in Persistencia.Lista2A. Likewise, AntenaAsociada1 must
        /// equal a Codigo in Lista3A, and EquipoUtilizado1 an NEquipo in Lista4A. If any of the
        /// three has no match, GenerarFormaRni leaves this end out of the RC-15A.
        /// </summary>
        public string EstructuraAsociada1 { get { return _estructuraAsociada1; } set { Asignar(ref _estructuraAsociada1, value); } }
        public string Ad_Id1 { get { return _ad_Id1; } set { Asignar(ref _ad_Id1, value); } }
        public string Sid_Id1 { get { return _sid_Id1; } set { Asignar(ref _sid_Id1, value); } }
        public string Tcs_Id1 { get { return _tcs_Id1; } set { Asignar(ref _tcs_Id1, value); } }
        public string AntenaAsociada1 { get { return _antenaAsociada1; } set { Asignar(ref _antenaAsociada1, value); } }
        public string Ean_Id1 { get { return _ean_Id1; } set { Asignar(ref _ean_Id1, value); } }
        public string MaxPotenciaSalida1 { get { return _maxPotenciaSalida1; } set { Asignar(ref _maxPotenciaSalida1, value); } }
        public string EquipoUtilizado1 { get { return _equipoUtilizado1; } set { Asignar(ref _equipoUtilizado1, value); } }
        public string Eqp_Id1 { get { return _eqp_Id1; } set { Asignar(ref _eqp_Id1, value); } }
        public string Indicativo2 { get { return _indicativo2; } set { Asignar(ref _indicativo2, value); } }
        public string Ac2 { get { return _ac2; } set { Asignar(ref _ac2, value); } }
        /// <summary>
        /// The second end is matched the same way. If its structure, antenna, equipment and band
        /// all equal those of a station already added, it adds no row.
        /// </summary>
        public string EstructuraAsociada2 { get { return _estructuraAsociada2; } set { Asignar(ref _estructuraAsociada2, value); } }
        public string Ad_Id2 { get { return _ad_Id2; } set { Asignar(ref _ad_Id2, value); } }
        public string Sid_Id2 { get { return _sid_Id2; } set { Asignar(ref _sid_Id2, value); } }
        public string Tcs_Id2 { get { return _tcs_Id2; } set { Asignar(ref _tcs_Id2, value); } }
        public string AntenaAsociada2 { get { return _antenaAsociada2; } set { Asignar(ref _antenaAsociada2, value); } }
        public string Ean_Id2 { get { return _ean_Id2; } set { Asignar(ref _ean_Id2, value); } }
        /// <summary>
        /// The RC-15A power comes from the Potencia of the matched Lista4A equipment, not from this
        /// text.
        /// </summary>
        public string MaxPotenciaSalida2 { get { return _maxPotenciaSalida2; } set { Asignar(ref _maxPotenciaSalida2, value); } }
        public string EquipoUtilizado2 { get { return _equipoUtilizado2; } set { Asignar(ref _equipoUtilizado2, value); } }
        public string Eqp_Id2 { get { return _eqp_Id2; } set { Asignar(ref _eqp_Id2, value); } }
    }
}
