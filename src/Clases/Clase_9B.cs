/*
 * Models one point-to-multipoint system as a central station (Clase_9B), the fixed stations it
 * serves (ClaseEstacionesFijas_9B), and a Circuito9B that holds both lists. Both station types
 * keep every value as a private string; their constructors write the fields directly, and their
 * setters go through the inherited Asignar. Systems are kept in Persistencia.Circuito9B.
 * GenerarFormaRni takes Lista9B[0] as the central station, skips systems whose Lista9B is empty,
 * and gives every fixed station the central station's band, since fixed stations store none of
 * their own. Copia builds a new container with new lists.
 */
using System;
using System.Collections.Generic;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Estación central de un sistema punto-multipunto del formulario RC-9B (FO-DRE-11).
    /// </summary>
    [Serializable]
    public class Clase_9B : ClaseFormulario
    {
        /// <summary>
        /// Unlike Clase_9A, the identifier fields here put an underscore before the 1 (_ad_Id_1
        /// against _ad_Id1), so code moving values between the two classes must use the matching
        /// names. BinaryFormatter stores these fields by name, so renaming one breaks loading of
        /// saved trámites.
        /// </summary>
        private string _nSistema;
        private string _nEstacionesPorSistema;
        private string _bandaFrecuencia;
        private string _tipoOperacion;
        private string _indicativo1;
        private string _ac1;
        private string _estructuraAsociada1;
        private string _ad_Id_1;
        private string _sid_Id_1;
        private string _tcs_Id_1;
        private string _antenaAsociada1;
        private string _ean_Id_1;
        private string _maxPotenciaSalida1;
        private string _equipoUtilizado1;
        private string _eqp_Id_1;

        /// <summary>
        /// Arguments follow the field order, and since all of them are strings, a swapped pair
        /// still compiles. There is no LeqNum here; in this form each fixed station carries its
        /// own.
        /// </summary>
        public Clase_9B(string nSistema, string nEstacionesPorSistema, string bandaFrecuencia, string tipoOperacion, string indicativo1, string ac1, string estructuraAsociada1, string ad_Id_1, string sid_Id_1, string tcs_Id_1, string antenaAsociada1, string ean_Id_1, string maxPotenciaSalida1, string equipoUtilizado1, string eqp_Id_1)
        {
            _nSistema = nSistema;
            _nEstacionesPorSistema = nEstacionesPorSistema;
            _bandaFrecuencia = bandaFrecuencia;
            _tipoOperacion = tipoOperacion;
            _indicativo1 = indicativo1;
            _ac1 = ac1;
            _estructuraAsociada1 = estructuraAsociada1;
            _ad_Id_1 = ad_Id_1;
            _sid_Id_1 = sid_Id_1;
            _tcs_Id_1 = tcs_Id_1;
            _antenaAsociada1 = antenaAsociada1;
            _ean_Id_1 = ean_Id_1;
            _maxPotenciaSalida1 = maxPotenciaSalida1;
            _equipoUtilizado1 = equipoUtilizado1;
            _eqp_Id_1 = eqp_Id_1;
        }

        /// <summary>
        /// The constructor does not set this, so every new central station starts with false.
        /// </summary>
        public bool Validar { get; set; }

        public string NSistema { get { return _nSistema; } set { Asignar(ref _nSistema, value); } }
        public string NEstacionesPorSistema { get { return _nEstacionesPorSistema; } set { Asignar(ref _nEstacionesPorSistema, value); } }
        /// <summary>
        /// This is the only band stored in a system. GenerarFormaRni uses it for the central
        /// station and for each fixed station, and Calcular parses the text before the first '-' as
        /// MHz.
        /// </summary>
        public string BandaFrecuencia { get { return _bandaFrecuencia; } set { Asignar(ref _bandaFrecuencia, value); } }
        public string TipoOperacion { get { return _tipoOperacion; } set { Asignar(ref _tipoOperacion, value); } }
        public string Indicativo1 { get { return _indicativo1; } set { Asignar(ref _indicativo1, value); } }
        public string Ac1 { get { return _ac1; } set { Asignar(ref _ac1, value); } }
        /// <summary>
        /// Matched against RegistroEstructura in Lista2A, as AntenaAsociada1 is matched against
        /// Codigo in Lista3A and EquipoUtilizado1 against NEquipo in Lista4A. Without all three
        /// matches, the central station gives no RC-15A row, but its fixed stations are still
        /// considered.
        /// </summary>
        public string EstructuraAsociada1 { get { return _estructuraAsociada1; } set { Asignar(ref _estructuraAsociada1, value); } }
        public string Ad_Id_1 { get { return _ad_Id_1; } set { Asignar(ref _ad_Id_1, value); } }
        public string Sid_Id_1 { get { return _sid_Id_1; } set { Asignar(ref _sid_Id_1, value); } }
        public string Tcs_Id_1 { get { return _tcs_Id_1; } set { Asignar(ref _tcs_Id_1, value); } }
        public string AntenaAsociada1 { get { return _antenaAsociada1; } set { Asignar(ref _antenaAsociada1, value); } }
        public string Ean_Id_1 { get { return _ean_Id_1; } set { Asignar(ref _ean_Id_1, value); } }
        public string MaxPotenciaSalida1 { get { return _maxPotenciaSalida1; } set { Asignar(ref _maxPotenciaSalida1, value); } }
        public string EquipoUtilizado1 { get { return _equipoUtilizado1; } set { Asignar(ref _equipoUtilizado1, value); } }
        public string Eqp_Id_1 { get { return _eqp_Id_1; } set { Asignar(ref _eqp_Id_1, value); } }
    }

    /// <summary>
    /// Estación fija de un sistema RC-9B; EstructuraFc y AntenaFc nombran la estación central.
    /// </summary>
    [Serializable]
    public class ClaseEstacionesFijas_9B : ClaseFormulario
    {
        /// <summary>
        /// The suffix-2 fields mirror the second-end fields of Clase_9A. The last three fields have
        /// no counterpart there.
        /// </summary>
        private string _leqNum;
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
        private string _distanciaCentralFija;
        private string _estructuraFc;
        private string _antenaFc;

        /// <summary>
        /// Arguments follow the field order; all are strings, so order mistakes are not caught at
        /// compile time.
        /// </summary>
        public ClaseEstacionesFijas_9B(string leqNum, string indicativo2, string ac2, string estructuraAsociada2, string ad_Id2, string sid_Id2, string tcs_Id2, string antenaAsociada2, string ean_Id2, string maxPotenciaSalida2, string equipoUtilizado2, string eqp_Id2, string distanciaCentralFija, string estructuraFc, string antenaFc)
        {
            _leqNum = leqNum;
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
            _distanciaCentralFija = distanciaCentralFija;
            _estructuraFc = estructuraFc;
            _antenaFc = antenaFc;
        }

        public string LeqNum { get { return _leqNum; } set { Asignar(ref _leqNum, value); } }
        public string Indicativo2 { get { return _indicativo2; } set { Asignar(ref _indicativo2, value); } }
        public string Ac2 { get { return _ac2; } set { Asignar(ref _ac2, value); } }
        /// <summary>
        /// Matched the same way as the central station's structure. A fixed station with no match
        /// is skipped on its own, without affecting the central station or the other fixed
        /// stations.
        /// </summary>
        public string EstructuraAsociada2 { get { return _estructuraAsociada2; } set { Asignar(ref _estructuraAsociada2, value); } }
        public string Ad_Id2 { get { return _ad_Id2; } set { Asignar(ref _ad_Id2, value); } }
        public string Sid_Id2 { get { return _sid_Id2; } set { Asignar(ref _sid_Id2, value); } }
        public string Tcs_Id2 { get { return _tcs_Id2; } set { Asignar(ref _tcs_Id2, value); } }
        public string AntenaAsociada2 { get { return _antenaAsociada2; } set { Asignar(ref _antenaAsociada2, value); } }
        public string Ean_Id2 { get { return _ean_Id2; } set { Asignar(ref _ean_Id2, value); } }
        public string MaxPotenciaSalida2 { get { return _maxPotenciaSalida2; } set { Asignar(ref _maxPotenciaSalida2, value); } }
        public string EquipoUtilizado2 { get { return _equipoUtilizado2; } set { Asignar(ref _equipoUtilizado2, value); } }
        public string Eqp_Id2 { get { return _eqp_Id2; } set { Asignar(ref _eqp_Id2, value); } }
        /// <summary>
        /// The RC-15A calculation does not use this. It takes its distances from a fixed set and
        /// from the antenna height alone.
        /// </summary>
        public string DistanciaCentralFija { get { return _distanciaCentralFija; } set { Asignar(ref _distanciaCentralFija, value); } }
        public string EstructuraFc { get { return _estructuraFc; } set { Asignar(ref _estructuraFc, value); } }
        public string AntenaFc { get { return _antenaFc; } set { Asignar(ref _antenaFc, value); } }
    }

    /// <summary>
    /// Un sistema punto-multipunto del formulario RC-9B: la estación central en Lista9B[0] y sus
    /// estaciones fijas.
    /// </summary>
    [Serializable]
    public class Circuito9B
    {
        /// <summary>
        /// GenerarFormaRni reads only index 0. An empty list makes the whole system, fixed stations
        /// included, drop out of the RC-15A.
        /// </summary>
        public List<Clase_9B> Lista9B { get; set; } = new List<Clase_9B>();
        /// <summary>
        /// Each fixed station is paired with Lista9B[0] and takes its band from there.
        /// </summary>
        public List<ClaseEstacionesFijas_9B> ListaEstacionesFijas9B { get; set; } = new List<ClaseEstacionesFijas_9B>();

        /// <summary>El sistema con una copia aparte de cada estación.</summary>
        public Circuito9B Copia()
        {
            // ConvertAll builds new lists, so adding to or removing from the copy's lists leaves
            // this system's lists unchanged. Each element is replaced by whatever its Copia<T>
            // returns.
            return new Circuito9B
            {
                Lista9B = Lista9B.ConvertAll(x => x.Copia<Clase_9B>()),
                ListaEstacionesFijas9B = ListaEstacionesFijas9B.ConvertAll(x => x.Copia<ClaseEstacionesFijas_9B>())
            };
        }
    }
}
