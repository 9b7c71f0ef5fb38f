/*
 * Models one RC-5A circuit as a header plus four kinds of station. The header holds band,
 * location, emission and station-count values. The stations are repeater, fixed, mobile and
 * portable, and they refer to structures, antennas and equipment by name and id strings. Every
 * header and station class tracks edits through the inherited Asignar and HaCambiado. Circuito5A
 * only groups them in lists and tracks nothing itself. Circuito5A.Copia builds a detached copy
 * with new lists and new elements, so editing the copy leaves the original objects and their flags
 * alone. The station classes carry fewer fields from repeater down to portable.
 */
using System;
using System.Collections.Generic;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Cabecera de un circuito del formulario RC-5A (FO-DRE-05). Los números de estaciones van
    /// como texto; "" es ninguna.
    /// </summary>
    [Serializable]
    public class Clase_5A : ClaseFormulario
    {
        /// <summary>
        /// Fourteen values written directly only by the constructor. Because there is no empty
        /// constructor, a header is always built with all of them.
        /// </summary>
        private string _nCircuito;
        private string _bandaFrecuencia;
        private string _bandaTX;
        private string _bandaRx;
        private string _provincia;
        private string _ciudad;
        private string _modoOperacion;
        private string _potenciaSalida;
        private string _anchuraBanda;
        private string _claseEmision;
        private string _nRepetidoras;
        private string _nFijas;
        private string _nMoviles;
        private string _nPortatiles;

        /// <summary>
        /// Stores the arguments positionally without Asignar, so a new header has HaCambiado false.
        /// The station counts are the last four arguments, in the order repeaters, fixed, mobiles,
        /// portables.
        /// </summary>
        public Clase_5A(string nCircuito, string bandaFrecuencia, string bandaTX, string bandaRx, string provincia, string ciudad, string modoOperacion, string potenciaSalida, string anchuraBanda, string claseEmision, string nRepetidoras, string nFijas, string nMoviles, string nPortatiles)
        {
            _nCircuito = nCircuito;
            _bandaFrecuencia = bandaFrecuencia;
            _bandaTX = bandaTX;
            _bandaRx = bandaRx;
            _provincia = provincia;
            _ciudad = ciudad;
            _modoOperacion = modoOperacion;
            _potenciaSalida = potenciaSalida;
            _anchuraBanda = anchuraBanda;
            _claseEmision = claseEmision;
            _nRepetidoras = nRepetidoras;
            _nFijas = nFijas;
            _nMoviles = nMoviles;
            _nPortatiles = nPortatiles;
        }

        /// <summary>
        /// Among the classes in this file only the header has this flag, and HaCambiado does not
        /// track it.
        /// </summary>
        public bool Validar { get; set; }

        public string NCircuito { get { return _nCircuito; } set { Asignar(ref _nCircuito, value); } }
        public string BandaFrecuencia { get { return _bandaFrecuencia; } set { Asignar(ref _bandaFrecuencia, value); } }
        public string BandaTX { get { return _bandaTX; } set { Asignar(ref _bandaTX, value); } }
        public string BandaRx { get { return _bandaRx; } set { Asignar(ref _bandaRx, value); } }
        public string Provincia { get { return _provincia; } set { Asignar(ref _provincia, value); } }
        public string Ciudad { get { return _ciudad; } set { Asignar(ref _ciudad, value); } }
        public string ModoOperacion { get { return _modoOperacion; } set { Asignar(ref _modoOperacion, value); } }
        public string PotenciaSalida { get { return _potenciaSalida; } set { Asignar(ref _potenciaSalida, value); } }
        public string AnchuraBanda { get { return _anchuraBanda; } set { Asignar(ref _anchuraBanda, value); } }
        public string ClaseEmision { get { return _claseEmision; } set { Asignar(ref _claseEmision, value); } }
        /// <summary>
        /// Counts are strings with no tie to the lists in Circuito5A, so nothing here keeps
        /// NRepetidoras equal to ListaRepetidoras5A.Count. "" and "0" compare unequal, so changing
        /// one to the other sets HaCambiado.
        /// </summary>
        public string NRepetidoras { get { return _nRepetidoras; } set { Asignar(ref _nRepetidoras, value); } }
        public string NFijas { get { return _nFijas; } set { Asignar(ref _nFijas, value); } }
        public string NMoviles { get { return _nMoviles; } set { Asignar(ref _nMoviles, value); } }
        public string NPortatiles { get { return _nPortatiles; } set { Asignar(ref _nPortatiles, value); } }
    }

    /// <summary>
    /// Estación repetidora de un circuito RC-5A.
    /// </summary>
    [Serializable]
    public class Repetidoras_5A : ClaseFormulario
    {
        /// <summary>
        /// Twelve fields in this order: the two leading values, the linked structure with ad_id,
        /// sid_id and tcs_id, two antenna slots with ean_id between them, the antenna height, and
        /// the equipment with eqp_id. Only the constructor writes them directly.
        /// </summary>
        private string _indicativoRepetidora;
        private string _acRepetidora;
        private string _estructuraAsociadaRepetidora;
        private string _ad_id;
        private string _sid_id;
        private string _tcs_id;
        private string _antenaAsociadaRepetidora1;
        private string _ean_id;
        private string _antenaAsociadaRepetidora2;
        private string _alturaAntenaRepetidora;
        private string _equipoUtilizadoRepetidora;
        private string _eqp_id;

        /// <summary>
        /// All twelve values are required and copied positionally, bypassing Asignar. Because
        /// ean_id sits between the two antenna arguments, passing the antennas side by side puts
        /// the second antenna into ean_id and the id into the second antenna slot.
        /// </summary>
        public Repetidoras_5A(string indicativoRepetidora, string acRepetidora, string estructuraAsociadaRepetidora, string ad_id, string sid_id, string tcs_id, string antenaAsociadaRepetidora1, string ean_id, string antenaAsociadaRepetidora2, string alturaAntenaRepetidora, string equipoUtilizadoRepetidora, string eqp_id)
        {
            _indicativoRepetidora = indicativoRepetidora;
            _acRepetidora = acRepetidora;
            _estructuraAsociadaRepetidora = estructuraAsociadaRepetidora;
            _ad_id = ad_id;
            _sid_id = sid_id;
            _tcs_id = tcs_id;
            _antenaAsociadaRepetidora1 = antenaAsociadaRepetidora1;
            _ean_id = ean_id;
            _antenaAsociadaRepetidora2 = antenaAsociadaRepetidora2;
            _alturaAntenaRepetidora = alturaAntenaRepetidora;
            _equipoUtilizadoRepetidora = equipoUtilizadoRepetidora;
            _eqp_id = eqp_id;
        }

        public string IndicativoRepetidora { get { return _indicativoRepetidora; } set { Asignar(ref _indicativoRepetidora, value); } }
        public string AcRepetidora { get { return _acRepetidora; } set { Asignar(ref _acRepetidora, value); } }
        public string EstructuraAsociadaRepetidora { get { return _estructuraAsociadaRepetidora; } set { Asignar(ref _estructuraAsociadaRepetidora, value); } }
        public string Ad_id { get { return _ad_id; } set { Asignar(ref _ad_id, value); } }
        public string Sid_id { get { return _sid_id; } set { Asignar(ref _sid_id, value); } }
        public string Tcs_id { get { return _tcs_id; } set { Asignar(ref _tcs_id, value); } }
        public string AntenaAsociadaRepetidora1 { get { return _antenaAsociadaRepetidora1; } set { Asignar(ref _antenaAsociadaRepetidora1, value); } }
        public string Ean_id { get { return _ean_id; } set { Asignar(ref _ean_id, value); } }
        public string AntenaAsociadaRepetidora2 { get { return _antenaAsociadaRepetidora2; } set { Asignar(ref _antenaAsociadaRepetidora2, value); } }
        public string AlturaAntenaRepetidora { get { return _alturaAntenaRepetidora; } set { Asignar(ref _alturaAntenaRepetidora, value); } }
        public string EquipoUtilizadoRepetidora { get { return _equipoUtilizadoRepetidora; } set { Asignar(ref _equipoUtilizadoRepetidora, value); } }
        public string Eqp_id { get { return _eqp_id; } set { Asignar(ref _eqp_id, value); } }
    }

    /// <summary>
    /// Estación fija de un circuito RC-5A.
    /// </summary>
    [Serializable]
    public class Fijas_5A : ClaseFormulario
    {
        /// <summary>
        /// Same layout as a repeater without the antenna height: eleven fields, with one ean_id
        /// placed between the two antenna slots.
        /// </summary>
        private string _indicativoFija;
        private string _acFija;
        private string _estructuraAsociadaFija;
        private string _ad_id;
        private string _sid_id;
        private string _tcs_id;
        private string _antenaAsociadaFija1;
        private string _ean_id;
        private string _antenaAsociadaFija2;
        private string _equipoUtilizadoFija;
        private string _eqp_id;

        /// <summary>
        /// Positional copy that skips Asignar. After antenaAsociadaFija2 the next argument is the
        /// equipment, not a height as in Repetidoras_5A, so a repeater argument list cannot be
        /// reused here unchanged.
        /// </summary>
        public Fijas_5A(string indicativoFija, string acFija, string estructuraAsociadaFija, string ad_id, string sid_id, string tcs_id, string antenaAsociadaFija1, string ean_id, string antenaAsociadaFija2, string equipoUtilizadoFija, string eqp_id)
        {
            _indicativoFija = indicativoFija;
            _acFija = acFija;
            _estructuraAsociadaFija = estructuraAsociadaFija;
            _ad_id = ad_id;
            _sid_id = sid_id;
            _tcs_id = tcs_id;
            _antenaAsociadaFija1 = antenaAsociadaFija1;
            _ean_id = ean_id;
            _antenaAsociadaFija2 = antenaAsociadaFija2;
            _equipoUtilizadoFija = equipoUtilizadoFija;
            _eqp_id = eqp_id;
        }

        public string IndicativoFija { get { return _indicativoFija; } set { Asignar(ref _indicativoFija, value); } }
        public string AcFija { get { return _acFija; } set { Asignar(ref _acFija, value); } }
        public string EstructuraAsociadaFija { get { return _estructuraAsociadaFija; } set { Asignar(ref _estructuraAsociadaFija, value); } }
        public string Ad_id { get { return _ad_id; } set { Asignar(ref _ad_id, value); } }
        public string Sid_id { get { return _sid_id; } set { Asignar(ref _sid_id, value); } }
        public string Tcs_id { get { return _tcs_id; } set { Asignar(ref _tcs_id, value); } }
        public string AntenaAsociadaFija1 { get { return _antenaAsociadaFija1; } set { Asignar(ref _antenaAsociadaFija1, value); } }
        public string Ean_id { get { return _ean_id; } set { Asignar(ref _ean_id, value); } }
        public string AntenaAsociadaFija2 { get { return _antenaAsociadaFija2; } set { Asignar(ref _antenaAsociadaFija2, value); } }
        public string EquipoUtilizadoFija { get { return _equipoUtilizadoFija; } set { Asignar(ref _equipoUtilizadoFija, value); } }
        public string Eqp_id { get { return _eqp_id; } set { Asignar(ref _eqp_id, value); } }
    }

    /// <summary>
    /// Estación móvil de un circuito RC-5A.
    /// </summary>
    [Serializable]
    public class Moviles_5A : ClaseFormulario
    {
        /// <summary>
        /// Six fields: no structure link, a single antenna, and the equipment and antenna ids.
        /// </summary>
        private string _indicativoMovil;
        private string _acMovil;
        private string _equipoUtilizadoMovil;
        private string _eqp_id;
        private string _ean_id;
        private string _antenaMovil;

        /// <summary>
        /// Here eqp_id precedes ean_id and the antenna name comes last. In the repeater and fixed
        /// constructors each id follows its name instead.
        /// </summary>
        public Moviles_5A(string indicativoMovil, string acMovil, string equipoUtilizadoMovil, string eqp_id, string ean_id, string antenaMovil)
        {
            _indicativoMovil = indicativoMovil;
            _acMovil = acMovil;
            _equipoUtilizadoMovil = equipoUtilizadoMovil;
            _eqp_id = eqp_id;
            _ean_id = ean_id;
            _antenaMovil = antenaMovil;
        }

        public string IndicativoMovil { get { return _indicativoMovil; } set { Asignar(ref _indicativoMovil, value); } }
        public string AcMovil { get { return _acMovil; } set { Asignar(ref _acMovil, value); } }
        public string EquipoUtilizadoMovil { get { return _equipoUtilizadoMovil; } set { Asignar(ref _equipoUtilizadoMovil, value); } }
        public string Eqp_id { get { return _eqp_id; } set { Asignar(ref _eqp_id, value); } }
        public string Ean_id { get { return _ean_id; } set { Asignar(ref _ean_id, value); } }
        public string AntenaMovil { get { return _antenaMovil; } set { Asignar(ref _antenaMovil, value); } }
    }

    /// <summary>
    /// Estación portátil de un circuito RC-5A.
    /// </summary>
    [Serializable]
    public class Portatiles_5A : ClaseFormulario
    {
        /// <summary>
        /// Four fields: the two leading values plus the equipment and its id; there is no structure
        /// or antenna link.
        /// </summary>
        private string _indicativoPortatil;
        private string _acPortatil;
        private string _equipoUtilizadoPortatil;
        private string _eqp_id;

        /// <summary>
        /// Copies all four arguments directly, so a new portable starts with HaCambiado false.
        /// </summary>
        public Portatiles_5A(string indicativoPortatil, string acPortatil, string equipoUtilizadoPortatil, string eqp_id)
        {
            _indicativoPortatil = indicativoPortatil;
            _acPortatil = acPortatil;
            _equipoUtilizadoPortatil = equipoUtilizadoPortatil;
            _eqp_id = eqp_id;
        }

        public string IndicativoPortatil { get { return _indicativoPortatil; } set { Asignar(ref _indicativoPortatil, value); } }
        public string AcPortatil { get { return _acPortatil; } set { Asignar(ref _acPortatil, value); } }
        public string EquipoUtilizadoPortatil { get { return _equipoUtilizadoPortatil; } set { Asignar(ref _equipoUtilizadoPortatil, value); } }
        public string Eqp_id { get { return _eqp_id; } set { Asignar(ref _eqp_id, value); } }
    }

    /// <summary>
    /// Un circuito del formulario RC-5A (FO-DRE-05): la cabecera en Lista5A[0] y sus estaciones.
    /// </summary>
    [Serializable]
    public class Circuito5A
    {
        /// <summary>
        /// Starts empty, so a new circuit has no header until one is added, and nothing here limits
        /// the list to one element.
        /// </summary>
        public List<Clase_5A> Lista5A { get; set; } = new List<Clase_5A>();
        /// <summary>
        /// Each station list starts empty rather than null, so it can be counted or added to right
        /// after construction.
        /// </summary>
        public List<Repetidoras_5A> ListaRepetidoras5A { get; set; } = new List<Repetidoras_5A>();
        public List<Fijas_5A> ListaFijas5A { get; set; } = new List<Fijas_5A>();
        public List<Moviles_5A> ListaMoviles5A { get; set; } = new List<Moviles_5A>();
        public List<Portatiles_5A> ListaPortatiles5A { get; set; } = new List<Portatiles_5A>();

        /// <summary>El circuito con una copia aparte de cada estación.</summary>
        public Circuito5A Copia()
        {
            // Builds new lists with ConvertAll and calls Copia on each element, so no list or
            // element is shared with the original. The shallow MemberwiseClone inside Copia is
            // enough because strings are immutable. Each copied element keeps its HaCambiado
            // value. Every list must be non-null, since ConvertAll on a list set to null throws
            // NullReferenceException. Example: 1 header and 3 fixed stations yield 1 and 3 new
            // objects, and editing a copied fixed station leaves the original's HaCambiado
            // unchanged.
            return new Circuito5A
            {
                Lista5A = Lista5A.ConvertAll(x => x.Copia<Clase_5A>()),
                ListaRepetidoras5A = ListaRepetidoras5A.ConvertAll(x => x.Copia<Repetidoras_5A>()),
                ListaFijas5A = ListaFijas5A.ConvertAll(x => x.Copia<Fijas_5A>()),
                ListaMoviles5A = ListaMoviles5A.ConvertAll(x => x.Copia<Moviles_5A>()),
                ListaPortatiles5A = ListaPortatiles5A.ConvertAll(x => x.Copia<Portatiles_5A>())
            };
        }
    }
}
