using System;
using System.Collections.Generic;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Identificadores de una estación de Móvil Terrestre para el XML. Funciones los llena en el
    /// orden repetidoras, fijas, móviles, portátiles; null quiere decir "sin asignar".
    /// </summary>
    [Serializable]
    public class IdsMT
    {
        public string Eqp_id { get; set; }
        public string Tcs_id { get; set; }
        public string Eq_id { get; set; }
        public string Efl_id { get; set; }
        public string Eac_id { get; set; }
        public string Eqe_id { get; set; }
        public string Etx_id { get; set; }
        public string Erx_id { get; set; }
        public string Equip_type { get; set; }
        public string Antena { get; set; }
        public string Ad_id { get; set; }
        public string Sid_id { get; set; }
        public string Estructura { get; set; }
        public string Ean_id { get; set; }
        public string Equipo { get; set; }
        public string Tipo_Estacion { get; set; }
        public string Eqp_idos { get; set; }
    }

    [Serializable]
    public class IdsCircuitos5A
    {
        public List<IdsMT> ListaDatosPorEstacion { get; set; }
    }

    /// <summary>
    /// Identificadores de un transmisor ("T") o receptor ("R") de un sistema RC-9B para el XML.
    /// Todos empiezan vacíos: Funciones llena y enlaza solo los que siguen en string.Empty.
    /// </summary>
    [Serializable]
    public class Ids9B
    {
        public string Eqp_id { get; set; } = string.Empty;
        public string Eq_id { get; set; } = string.Empty;
        public string Efl_id { get; set; } = string.Empty;
        public string Eac_id { get; set; } = string.Empty;
        public string Etx_id { get; set; } = string.Empty;
        public string Erx_id { get; set; } = string.Empty;
        public string Equip_type { get; set; } = string.Empty;
        public string Efl_efl_id { get; set; } = string.Empty;
        public string Efl_efl_rx_id { get; set; } = string.Empty;
        public string Ad_id { get; set; } = string.Empty;
        public string Sid_id { get; set; } = string.Empty;
        public string Tcs_id { get; set; } = string.Empty;
        public string Estructura { get; set; } = string.Empty;
        public string Ean_id { get; set; } = string.Empty;
        public string Antena { get; set; } = string.Empty;
        public string Equipo { get; set; } = string.Empty;
        public string Freq { get; set; } = string.Empty;
        public string Potencia { get; set; } = string.Empty;
        public string Leq_num { get; set; } = string.Empty;
        public string Distancia { get; set; } = string.Empty;
    }

    /// <summary>Los mismos identificadores, para los enlaces punto a punto del RC-9A.</summary>
    [Serializable]
    public class IdsPuntoPunto : Ids9B
    {
    }

    [Serializable]
    public class IdsCircuitos9B
    {
        public List<Ids9B> ListaDatosPor9B { get; set; }
    }
}
