/*
 * Provides string cleaners that strip or swap punctuation, lookups that turn form choices stored
 * in Persistencia into short codes, builders that create and cross-link id records for the 9A, 9B,
 * 5A and MT station lists, and coordinate math for distance, azimuth and elevation. The 9A and 9B
 * builders share instance counters, so ids stay distinct only among records made by the same
 * Funciones object. PrepararXmlMdba fixes the order for 9A and 9B: create empty records, fill them
 * from the forms, then link each transmitter to a receiver. Coordinates flow from ConvertirLatitud
 * and ConvertirLongitud into CambioGeoUtm, CalcularDistancias, Azimut and Elevacion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace App_Escritorio.Clases
{
    class Funciones
    {
        //VARIABLES
        private long freqlo;
        /// <summary>
        /// freqlo and frequp hold the band edges set by the last ValorFrecuenciaMdba call and keep
        /// their old values when that call does not reach them.
        /// </summary>
        private long frequp;
        /// <summary>
        /// _dla and _dlo keep the last latitude and longitude converted; when parsing fails,
        /// ConvertirLatitud returns _dla unchanged, which is the previous site's value, or 0 before
        /// any success.
        /// </summary>
        private double _dla; private double _dlo; private double _dlat;
        /// <summary>
        /// Carries the band from the first Lista9B entry of a circuit into its 9B records; it is
        /// only overwritten when that entry has a band, so a circuit without one takes the previous
        /// circuit's value.
        /// </summary>
        private string _frecuencia;
        /// <summary>
        /// Dividing degrees by this factor gives the radians that Math.Cos and Math.Sin take in
        /// CalcularDistancias.
        /// </summary>
        private const double Factor = 57.3;

        //PROPIEDADES
        public long FreqLo{ get { return freqlo; } set { freqlo = value; } }
        public long FreqUp { get { return frequp; } set { frequp = value; } }


        //MÉTODOS
        public string RemoverCaracteres(string texto)
        {
            // Rebuilds the string one character at a time, dropping double quotes and square
            // brackets, so ["a","b"] becomes a,b. An empty input returns an empty string, and a
            // null input throws when Length is read.
            string Dato1; string Cadena;
            Dato1 = ""; int Cont1;

            for (Cont1 = 0; Cont1 < texto.Length; Cont1++)
            {
                if ((texto.Substring(Cont1, 1) != "\"") && (texto.Substring(Cont1, 1) != "[") && (texto.Substring(Cont1, 1) != "]"))
                {
                    Cadena = texto.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
            }
            return Dato1;
        }

        public string QuitarPunto(string texto)
        {
            // Dots and spaces are dropped, so "2483.5" becomes "24835"; ValorFrecuenciaMdba counts
            // the digits of this result to choose its padding.
            string Dato1; int Cont1; string Cadena;
            Dato1 = "";
            for (Cont1 = 0; Cont1 < texto.Length; Cont1++)
            {
                if ((texto.Substring(Cont1, 1) != ".") && (texto.Substring(Cont1, 1) != " "))
                {
                    Cadena = texto.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
            }
            return Dato1;
        }


        public string AsignarNombre(string texto, int c)
        {
            // Every dot, not only the last one, is replaced by "-c.", so ("foto.jpg", 2) gives
            // "foto-2.jpg" and ("a.b.c", 1) gives "a-1.b-1.c"; text without dots comes back
            // unchanged.
            string Dato1; int Cont1; string Cadena;
            Dato1 = "";
            for (Cont1 = 0; Cont1 < texto.Length; Cont1++)
            {
                if (texto.Substring(Cont1, 1) != ".")
                {
                    Cadena = texto.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
                else
                    Dato1 = Dato1 + "-" + c + ".";
            }
            return Dato1;
        }

        public string LimpiarRuc(string texto)
        {
            
            // Same character filter as RemoverCaracteres, but it drops double quotes and curly
            // braces, so {"x":1} becomes x:1.
            string Dato1; string Cadena;
            Dato1 = ""; int Cont1;

            for (Cont1 = 0; Cont1 < texto.Length; Cont1++)
            {
                if ((texto.Substring(Cont1, 1) != "\"") && (texto.Substring(Cont1, 1) != "{") && (texto.Substring(Cont1, 1) != "}"))
                {
                    Cadena = texto.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
            }
            return Dato1;
        }

        public string ReemplazarCaracteres(string texto)
        {
            // All dots become commas before the loop, so the dot test inside it never matches. The
            // net effect is dot-to-comma plus removal of spaces: "12.5 " gives "12,5".
            // ConvertirLatitud and ConvertirLongitud parse this result with double.Parse, which
            // uses the current culture, so the comma is read as a decimal separator only where
            // that culture uses one.
            string Dato1 = texto; string Dato2 = Dato1.Replace(".", ",");
            string Cadena;
            Dato1 = ""; int Cont1;

            for (Cont1 = 0; Cont1 < Dato2.Length; Cont1++)
            {
                if ((Dato2.Substring(Cont1, 1) != ".") && (Dato2.Substring(Cont1, 1) != " "))
                {
                    Cadena = Dato2.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
            }
            return Dato1;
        }

        public string ReemplazarComas(string texto)
        {
            // Mirrors ReemplazarCaracteres: commas become dots and spaces are removed, so "78, 5"
            // gives "78.5".
            string Dato1 = texto; string Dato2 = Dato1.Replace(",", ".");
            string Cadena; Dato1 = ""; int Cont1;
            
            for (Cont1 = 0; Cont1 < Dato2.Length; Cont1++)
            {
                if ((Dato2.Substring(Cont1, 1) != ",") && (Dato2.Substring(Cont1, 1) != " "))
                {
                    Cadena = Dato2.Substring(Cont1, 1);
                    Dato1 = Dato1 + Cadena;
                }
            }
            return Dato1;
        }

        public string Coordenadas(string texto)
        {
            // Commas are first turned into dots. Then only the second dot counted from the left is
            // written back as a comma, which splits a pair written with decimal commas:
            // "-0,25,-78,5" becomes "-0.25.-78.5" and then "-0.25,-78.5". A third or later dot
            // stays a dot.
            string Dato1 = texto; string Dato2 = Dato1.Replace(",", ".");
            int Cont1 = 0; string Variable1 = "";
            for (int i = 0; i < Dato2.Length; i++)
            {
                if (Dato2.Substring(i, 1) == ".")
                {
                    Cont1++;
                if (Cont1 == 2)                    
                        Variable1 = Variable1 + ",";
                else
                    Variable1 = Variable1 + Dato2.Substring(i, 1);                   
                }
                else
                {
                    Variable1 = Variable1 + Dato2.Substring(i, 1);
                }
            }
            Cont1 = 0;
            return Variable1;
        }

        public string ValorObjetoSolicitud()
        {
            string Cadena = string.Empty;

            // Reads only the first entry of Persistencia.Lista1B, which must exist. Matches are
            // exact, so case and accents must agree, and any other text returns an empty string.
            if (Persistencia.Lista1B[0].ObjetoSolicitud == "Registro")
                Cadena = "4";
            else if (Persistencia.Lista1B[0].ObjetoSolicitud == "Renovación")
                Cadena = "5";
            else if (Persistencia.Lista1B[0].ObjetoSolicitud == "Modificación")
                Cadena = "6";
            return Cadena;
        }

        public string ValorTipoUso()
        {
            string Cadena = string.Empty;

            // Same exact-match mapping on Lista1B[0].TipoUso; an unknown value gives an empty
            // string.
            if (Persistencia.Lista1B[0].TipoUso == "Explotación")
                Cadena = "2";
            else if (Persistencia.Lista1B[0].TipoUso == "Privado")
                Cadena = "1";
            return Cadena;
        }

        public string ValorTipoUsoMt()
        {
            string Cadena = string.Empty;

            // Gives the same codes as ValorTipoUso, but reads Lista1A[0].TipoSistema.
            if (Persistencia.Lista1A[0].TipoSistema == "Explotación")
                Cadena = "2";
            else if (Persistencia.Lista1A[0].TipoSistema == "Privado")
                Cadena = "1";
            return Cadena;
        }

        public string ValorUsoFrecuencias()
        {
            string Cadena = string.Empty;

            // Five exact-match choices of Lista1A[0].TipoUsoFreq map to two- or three-letter
            // codes; anything else yields an empty string.
            if (Persistencia.Lista1A[0].TipoUsoFreq == "Privativo")
                Cadena = "PRI";
            else if (Persistencia.Lista1A[0].TipoUsoFreq == "Compartido")
                Cadena = "CO";
            else if (Persistencia.Lista1A[0].TipoUsoFreq == "Explotación")
                Cadena = "XP";
            else if (Persistencia.Lista1A[0].TipoUsoFreq == "Reservado")
                Cadena = "RE";
            else if (Persistencia.Lista1A[0].TipoUsoFreq == "Social")
                Cadena = "SO";
            return Cadena;
        }

        public string ValorEstructura(Clase_2A estructura)
        {
            string Dato = string.Empty;

            // Maps the structure type of the given record to one letter. An unlisted type gives an
            // empty string, and a null estructura throws.
            if (estructura.TipoEstructura == "Mástil")
                Dato = "M";
            else if (estructura.TipoEstructura == "Torre Autosoportada")
                Dato = "A";
            else if (estructura.TipoEstructura == "Torre no Autosoportada")
                Dato = "N";
            else if (estructura.TipoEstructura == "Empotramiento en una Edificación")
                Dato = "E";
            return Dato;
        }

        public string ValorBandaFrecuenciasMdba(string bf)
        {
            // The result starts at "6", so any band string not listed, including an empty one,
            // gets the same code as "5725-5850". Matches are exact, so "2400 - 2483.5" with spaces
            // falls to the default.
            string Dato = "6";
            if (bf == "2400-2483.5") Dato = "2";
            if (bf == "5150-5250") Dato = "3";
            if (bf == "5250-5350") Dato = "4";
            if (bf == "5470-5725") Dato = "5";
            if (bf == "5725-5850") Dato = "6";
            return Dato;
        }

        public void ValorFrecuenciaMdba(string bf)
        {
            // Splits the band on '-' and makes each edge a whole number: dots and spaces are
            // removed, then zeros are appended by digit count. Up to four digits get six zeros,
            // five digits get five and six digits get four. Only the first two parts are used. A
            // part with seven or more digits leaves its field unchanged, and a non-numeric part
            // makes Convert.ToInt64 throw.
            string[] _dato = bf.Split('-');
            string Cadena;
            // The test runs after Split. A single space sets both edges to 0, while an empty
            // string takes the first branch: its lone empty part becomes "000000", so freqlo is 0
            // and frequp is left as it was.
            if (bf != " ")
            {
                for (int i = 0; i < _dato.Count(); i++)
                {
                    Cadena = QuitarPunto(_dato[i]);
                    // Example: "5150-5250" has two four-digit parts, giving 5150000000 and
                    // 5250000000; "2400-2483.5" gives 2400000000 and, from the five digits 24835,
                    // 2483500000.
                    if (Cadena.Length <= 4 && i == 0)
                    {
                        Cadena += "000000";
                        freqlo = Convert.ToInt64(Cadena);
                    }
                    if (Cadena.Length <= 4 && i == 1)
                    {
                        Cadena += "000000";
                        frequp = Convert.ToInt64(Cadena);
                    }
                    if (Cadena.Length == 5 && i == 0)
                    {
                        Cadena += "00000";
                        freqlo = Convert.ToInt64(Cadena);
                    }
                    if (Cadena.Length == 5 && i == 1)
                    {
                        Cadena += "00000";
                        frequp = Convert.ToInt64(Cadena);
                    }
                    if (Cadena.Length == 6 && i == 0)
                    {
                        Cadena += "0000";
                        freqlo = Convert.ToInt64(Cadena);
                    }
                    if (Cadena.Length == 6 && i == 1)
                    {
                        Cadena += "0000";
                        frequp = Convert.ToInt64(Cadena);
                    }
                }
            }
            else{
                freqlo = Convert.ToInt64("000000");
                frequp = Convert.ToInt64("000000");
            }
        }
            

        /// <summary>
        /// These are the starting values of the shared id counters. Each record made by
        /// CrearEstructuraVaciaMdba or CrearEstructuraVacia takes the current eqId, eflId and eacId
        /// plus erxId or etxId, and then advances them. Ids therefore never repeat among records
        /// built by one instance, while a new instance starts again at these same values.
        /// </summary>
        int eqId = 2076552;
        int eflId = 2189377;
        int eacId = 2146319;
        int erxId = 1407835;
        int etxId = 1436322;

        List<string> ids = new List<string>();

        /// <summary>
        /// Only CrearEstructuraVaciaMt advances these, once per T/R pair and once per record of its
        /// second loop, and they keep counting across its calls.
        /// </summary>
        int eqpId = 10431;
        int tcsId = 652875;

        /// <summary>
        /// Builds the MDBA XML ids anew: the empty id sets for the 9A links and 9B systems, then
        /// their association with the forms and the T/R links. One instance does it all, so its
        /// counters run on from the 9A links into the 9B systems.
        /// </summary>
        public void PrepararXmlMdba()
        {
            // Clearing matters because the later steps index AsociarIds9A by position up to 4 ×
            // Lista9A.Count and CircuitosIds9B by circuit number; left-over records would shift
            // both.
            Persistencia.AsociarIds9A.Clear();
            Persistencia.CircuitosIds9B.Clear();
            if (Persistencia.Lista9A.Count != 0) CrearEstructuraVaciaMdba(Persistencia.Lista9A.Count);
            if (Persistencia.Circuito9B.Count != 0) CrearCircuitos9B();
            // Association runs before linking because EnlazarEstructurasPuntoPunto only pairs a T
            // and an R whose Estructura values differ, and AsociarPuntoPunto sets those values.
            AsociarPuntoPunto();
            EnlazarEstructurasPuntoPunto();
            // These steps read CircuitosIds9B[i] together with Circuito9B[i], which holds because
            // CrearCircuitos9B adds one entry per circuit in order; with no circuits their loops
            // do nothing.
            AsociarEstructurasFijas();
            AsociarEstructurasPrincipales();
            EnlazarEstructuras();
        }

        public void CrearCircuitos9B()
        {
            // Each circuit takes the next central Eqp_id from this local start: circuit 0 uses the
            // start value, circuit 1 the start plus one, and so on. It restarts on every call,
            // unlike the instance counters used inside CrearEstructuraVacia.
            int identificadorEqp1 = 1022431;
            for (int circuitoNumero = 0; circuitoNumero < Persistencia.Circuito9B.Count(); circuitoNumero++)
            {
                
                IdsCircuitos9B idsCircuito = new IdsCircuitos9B();

                List<Ids9B> matrizIds = CrearEstructuraVacia(identificadorEqp1, circuitoNumero);

                idsCircuito.ListaDatosPor9B = matrizIds;

                // The entry is added at index circuitoNumero, and later methods rely on that to
                // pair CircuitosIds9B[i] with Circuito9B[i].
                Persistencia.CircuitosIds9B.Add(idsCircuito);
                identificadorEqp1++;
            }
        }

        public List<Ids9B> CrearEstructuraVacia(int identificadorEqp1, int circuitoN)
        {
            // For n fixed stations the list gets 4n records. The first 2n belong to the central
            // site and all share Eqp_id identificadorEqp1, n transmitters then n receivers. They
            // are followed by n remote T/R pairs. EnlazarEstructuras depends on exactly this
            // layout.
            int cantidadEquipos = 0;
            int cantidadEst = 0;

            if (Persistencia.Circuito9B.Count != 0)
                cantidadEquipos = Persistencia.Circuito9B[circuitoN].ListaEstacionesFijas9B.Count() * 2;

            // cantidadEst counts the fixed stations in all earlier circuits, so remote Eqp_ids
            // continue across circuits. With 3 stations in circuit 0 and 2 in circuit 1, the
            // remotes of circuit 1 get 1022631+3 and 1022631+4.
            for(int i = 0; i < circuitoN; i++)            
                cantidadEst += Persistencia.Circuito9B[i].ListaEstacionesFijas9B.Count();

            int x = 0; int j = 0;
            int rExtremo = 1022631 + cantidadEst;

            var ListaIds = new List<Ids9B>();

            for (int i = 0; i < cantidadEquipos; i++)
            {
                Ids9B ids = new Ids9B();
                ids.Eqp_id = identificadorEqp1.ToString();
                ids.Eq_id = eqId.ToString();
                ids.Efl_id = eflId.ToString();
                ids.Eac_id = eacId.ToString();

                // j counts the records made so far, so the first n are transmitters and the
                // remaining n are receivers; every record also advances eqId, eacId and eflId.
                if (j < Persistencia.Circuito9B[circuitoN].ListaEstacionesFijas9B.Count())
                {
                    ids.Etx_id = etxId.ToString();
                    ids.Equip_type = "T";

                    etxId++; j++;
                }
                else
                {
                    ids.Erx_id = erxId.ToString();
                    ids.Equip_type = "R";
                    erxId++; j++;
                }

                eqId++;
                eacId++;
                eflId++;

                ListaIds.Add(ids);
                
            }

            // x alternates 0, 1, so each iteration adds one record: a T, then an R sharing
            // rExtremo, after which rExtremo moves to the next remote station. The 2n iterations
            // give n pairs.
            for (int i = 0; i < cantidadEquipos; i++)
            {
                Ids9B ids = new Ids9B();
                if (x < 2)
                {
                    ids.Eq_id = eqId.ToString();
                    ids.Eqp_id = rExtremo.ToString();
                    ids.Efl_id = eflId.ToString();
                    ids.Eac_id = eacId.ToString();

                    if (x < 1)
                    {
                        ids.Etx_id = etxId.ToString();
                        ids.Equip_type = "T";
                        etxId++;
                    }
                    else
                    {
                        ids.Erx_id = erxId.ToString();
                        ids.Equip_type = "R";
                        erxId++;
                    }
                    eacId++;
                    eflId++;
                    eqId++;
                    x++;
                    ListaIds.Add(ids);

                    if (x == 2)
                    {
                        x = 0; rExtremo++;
                    }
                }
            }
            return ListaIds;
        }
        
        public void CrearEstructuraVaciaMdba(int FA)
        {
            // Makes four records per 9A link, built as T/R pairs that share an Eqp_id starting at
            // 250000 on each call. For FA = 2 the eight records get 250000, 250000, 250001,
            // 250001, and so on up to 250003. They go straight into Persistencia.AsociarIds9A,
            // which PrepararXmlMdba has just cleared.
            int p = FA;
            int i = p * 4;
            int y = 0; int rExtremo = 250000;
            for (int j = 0; j < i; j++)
            {
                IdsPuntoPunto ids = new IdsPuntoPunto();
                if (y < 2)
                {
                    ids.Eq_id = eqId.ToString();
                    ids.Eqp_id = rExtremo.ToString();
                    ids.Efl_id = eflId.ToString();
                    ids.Eac_id = eacId.ToString();
                    if (y < 1)
                    {
                        ids.Etx_id = etxId.ToString();
                        ids.Equip_type = "T";
                        etxId++;
                    }
                    else
                    {
                        ids.Erx_id = erxId.ToString();
                        ids.Equip_type = "R";
                        erxId++;
                    }
                    eacId++;
                    eflId++;
                    eqId++;
                    y++;
                    Persistencia.AsociarIds9A.Add(ids);

                    if (y == 2)
                    {
                        y = 0;
                        rExtremo++;
                    }
                }
            }
        }

        public List<IdsMT> CrearEstructuraVaciaMt(int r, int f, int p, int m)
        {
            int y = 0;
            // The first loop makes (r+f)·2 records in T/R pairs; both members of a pair share
            // eqpId and tcsId, which advance after each R. The local counters restart at the same
            // values on every call, while eqpId and tcsId keep running across calls on this
            // instance.
            int sumR = r; int sumF = f; int sumB = m; int sumP = p;
            int todo = sumR + sumF + sumB + sumP;
            int cantidad = todo*2;
            var ListaIds = new List<IdsMT>();

            int etxId1 = 1573754; int erxId1 = 1541152; int eacId1 = 2378207;
            int eqId1 = 2288369; int eflId1 = 2400103; int eqeId1 = 946662;

            for (int i = 0; i < (sumR+sumF) * 2; i++)
            {
                IdsMT ids = new IdsMT();
                if (y < 1)
                {
                    ids.Eac_id = eacId1.ToString();
                    ids.Eq_id = eqId1.ToString();
                    ids.Efl_id = eflId1.ToString();
                    ids.Eqe_id = eqeId1.ToString();
                    ids.Eqp_id = eqpId.ToString();
                    ids.Tcs_id = tcsId.ToString();

                    ids.Etx_id = etxId1.ToString();
                    ids.Equip_type = "T";
                    etxId1++; eqId1++; eflId1++; eacId1++; eqeId1++;
                }
                else
                {
                    ids.Eac_id = eacId1.ToString();
                    ids.Eq_id = eqId1.ToString();
                    ids.Efl_id = eflId1.ToString();
                    ids.Eqp_id = eqpId.ToString();
                    ids.Eqe_id = eqeId1.ToString();
                    ids.Tcs_id = tcsId.ToString();

                    ids.Erx_id = erxId1.ToString();
                    ids.Equip_type = "R";
                    erxId1++; eqId1++; eacId1++; eflId1++; eqeId1++;
                }
                y++;
                if (y == 2)
                {
                    y = 0;
                    eqpId++; tcsId++;
                }

                ListaIds.Add(ids);
            }

            // The second loop adds p+m records, each with its own eqpId and tcsId. Only the first
            // gets the fixed ids, antenna "G" and type "T"; the rest carry only Eqp_id and Tcs_id.
            // For r=1, f=1, p=1, m=0 with eqpId starting at E, the Eqp_ids are E, E, E+1, E+1,
            // E+2. If p+m is 0, nothing is added here.
            for (int i = 0; i < sumP+sumB; i++)
            {
                IdsMT ids1 = new IdsMT();
                ids1.Eqp_id = eqpId.ToString();
                ids1.Tcs_id = tcsId.ToString();
                if (i == 0)
                {
                    ids1.Eac_id = "2392";
                    ids1.Antena = "G";
                    ids1.Eq_id = "2393";
                    ids1.Equip_type = "T";
                    ids1.Efl_id = "2394";
                    ids1.Etx_id = "2395";
                }
                ListaIds.Add(ids1);

                eqpId++;
                tcsId++;
            }
            return ListaIds;
        }
        
        public void AsignarRepetidoras()
        {
            // Circuitos5A[i] is paired with CircuitosIds5A[i] by index. Every id record whose
            // Eqp_id equals a repeater's Eqp_id gets that repeater's data, so all records sharing
            // the Eqp_id are filled, and a later repeater with the same Eqp_id overwrites an
            // earlier one.
            for (int i = 0; i < Persistencia.Circuitos5A.Count; i++)
            {
                foreach (var aux2 in Persistencia.Circuitos5A[i].ListaRepetidoras5A)
                {
                    foreach (var aux in Persistencia.CircuitosIds5A[i].ListaDatosPorEstacion)
                    {
                        if (aux2.Eqp_id == aux.Eqp_id)
                        {
                            aux.Ad_id = aux2.Ad_id;
                            aux.Sid_id = aux2.Sid_id;
                            aux.Estructura = aux2.EstructuraAsociadaRepetidora;
                            aux.Ean_id = aux2.Ean_id;
                            aux.Antena = aux2.AntenaAsociadaRepetidora1;
                            aux.Eqp_idos = aux2.Eqp_id;
                            aux.Equipo = aux2.EquipoUtilizadoRepetidora;
                            aux.Tipo_Estacion = "REPETIDOR";
                            aux.Tcs_id = aux2.Tcs_id;
                        }
                    }
                }
            }
        }

        public void AsignarFijas()
        {
            // Same index-paired copy by Eqp_id, done for fixed stations and marking records
            // "FIJA".
            for (int i = 0; i < Persistencia.Circuitos5A.Count; i++)
            {
                foreach (var aux2 in Persistencia.Circuitos5A[i].ListaFijas5A)
                {
                    foreach (var aux in Persistencia.CircuitosIds5A[i].ListaDatosPorEstacion)
                    {
                        if (aux2.Eqp_id == aux.Eqp_id)
                        {
                            aux.Ad_id = aux2.Ad_id;
                            aux.Sid_id = aux2.Sid_id;
                            aux.Estructura = aux2.EstructuraAsociadaFija;
                            aux.Ean_id = aux2.Ean_id;
                            aux.Antena = aux2.AntenaAsociadaFija1;
                            aux.Eqp_idos = aux2.Eqp_id;
                            aux.Equipo = aux2.EquipoUtilizadoFija;
                            aux.Tipo_Estacion = "FIJA";
                            aux.Tcs_id = aux2.Tcs_id;
                        }
                    }
                }
            }
        }

        public void AsignarMoviles()
        {
            // Any exception, such as a circuit missing from CircuitosIds5A, is swallowed, leaving
            // the records filled up to that point.
            try
            {
                // Each mobile claims the first record of its circuit whose Equipo is still null. z
                // is cleared before every mobile, so each fills at most one record. Records that
                // AsignarRepetidoras or AsignarFijas gave a non-null Equipo are passed over.
                int z = 0;                
                for (int i = 0; i < Persistencia.Circuitos5A.Count; i++)
                {
                    // x is reset per circuit, so only the first mobile placed in each circuit also
                    // sets Ean_id and the antenna; later mobiles set only Eqp_idos, Equipo and
                    // Tipo_Estacion.
                    int x = 0;
                    foreach (var aux2 in Persistencia.Circuitos5A[i].ListaMoviles5A)
                    {
                        if (z >= 1)                                                    
                            z = 0;                        
                        
                        // When no record has a null Equipo, the mobile is left unassigned. If
                        // EquipoUtilizadoMovil is null, the record stays free and the next mobile
                        // takes it over.
                        foreach (var aux in Persistencia.CircuitosIds5A[i].ListaDatosPorEstacion)
                        {
                            if (aux.Equipo == null)
                            {
                                if (z < 1)
                                {
                                aux.Eqp_idos = aux2.Eqp_id;
                                aux.Equipo = aux2.EquipoUtilizadoMovil;
                                aux.Tipo_Estacion = "MOVIL";

                                if (x < 1)
                                {
                                    aux.Ean_id = aux2.Ean_id;
                                    aux.Antena = aux2.AntenaMovil;
                                    x++;
                                }
                                z++;
                                }
                            }                          
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each portable of circuit i takes the first entry of that circuit still without an
        /// Equipo. Entries already filled by mobiles are skipped because of the null check.
        /// </summary>
        public void AsignarPortatiles()
        {
            // As with mobiles, z is cleared before each portable, so each fills one record;
            // portables set no Ean_id or antenna, and one finding no free record is skipped.
            int z = 0;
            for (int i = 0; i < Persistencia.Circuitos5A.Count; i++)
            {
            foreach (var aux2 in Persistencia.Circuitos5A[i].ListaPortatiles5A)
            {
                    if (z >= 1)
                        z = 0;
                foreach (var aux in Persistencia.CircuitosIds5A[i].ListaDatosPorEstacion)
                {
                    if (aux.Equipo == null)
                    {
                            if (z < 1)
                            {
                            aux.Eqp_idos = aux2.Eqp_id;
                            aux.Equipo = aux2.EquipoUtilizadoPortatil;
                            aux.Tipo_Estacion = "PORTATIL";
                                z++;
                            }
                    }
                }
            }
            }
        }


        public void AsociarPuntoPunto()
        {
            // Each pre-built 9A record is matched by Eqp_id against both ends of every link in
            // Lista9A. The guard fills a record only while Leq_num and Ad_id are empty, so the
            // first matching link wins. Both records of a T/R pair share the Eqp_id and receive
            // the same data.
            foreach (var aux1 in Persistencia.AsociarIds9A)
            {
                foreach (var aux2 in Persistencia.Lista9A)
                {
                    if (aux1.Eqp_id == aux2.Eqp_Id1)
                    {
                        // The end-1 branch copies no Leq_num or Distancia, so those stay empty on
                        // end-1 records. If Ad_Id1 is empty the guard stays open, and a later link
                        // with the same Eqp_id can fill the record again.
                        if (aux1.Leq_num==string.Empty && aux1.Ad_id==string.Empty)
                        {
                            aux1.Estructura = aux2.EstructuraAsociada1;
                            aux1.Ad_id = aux2.Ad_Id1;
                            aux1.Sid_id = aux2.Sid_Id1;
                            aux1.Tcs_id = aux2.Tcs_Id1;
                            aux1.Antena = aux2.AntenaAsociada1;
                            aux1.Ean_id = aux2.Ean_Id1;
                            aux1.Equipo = aux2.EquipoUtilizado1;
                            aux1.Freq = aux2.BandaFrecuencia;
                            aux1.Potencia = aux2.MaxPotenciaSalida1;
                        }
                    }
                    if (aux1.Eqp_id == aux2.Eqp_Id2)
                    {
                        if (aux1.Leq_num == string.Empty && aux1.Ad_id == string.Empty)
                        {
                            aux1.Estructura = aux2.EstructuraAsociada2;
                            aux1.Ad_id = aux2.Ad_Id2;
                            aux1.Sid_id = aux2.Sid_Id2;
                            aux1.Tcs_id = aux2.Tcs_Id2;
                            aux1.Antena = aux2.AntenaAsociada2;
                            aux1.Ean_id = aux2.Ean_Id2;
                            aux1.Equipo = aux2.EquipoUtilizado2;
                            aux1.Freq = aux2.BandaFrecuencia;
                            aux1.Leq_num = aux2.LeqNum;
                            aux1.Potencia = aux2.MaxPotenciaSalida2;
                            aux1.Distancia = aux2.NDistanciaEnlace;
                        }
                    }
                }
            }
        }

        
        public void AsociarEstructurasPrincipales()
        {
            // Each circuit's Lista9B must hold at least one entry, because [0] is read before the
            // matching loop.
            for (int i = 0; i < Persistencia.Circuito9B.Count(); i++)
            {
                if (Persistencia.Circuito9B[i].Lista9B[0].BandaFrecuencia != null)
                {
                    _frecuencia = Persistencia.Circuito9B[i].Lista9B[0].BandaFrecuencia;
                }

                foreach (var aux1 in Persistencia.CircuitosIds9B[i].ListaDatosPor9B)
                {
                    foreach (var aux2 in Persistencia.Circuito9B[i].Lista9B)
                    {
                        // Every record is compared with Eqp_Id_1, so all 2n central records of the
                        // circuit, which share one Eqp_id, take the main station's data. Records
                        // whose Ad_id or Ean_id is null are skipped. A filled record stays open to
                        // later entries with the same Eqp_Id_1, which overwrite it.
                        if (aux1.Eqp_id == aux2.Eqp_Id_1)
                        {
                            if (aux1.Ad_id != null && aux1.Ean_id != null)
                            {
                                aux1.Equipo = aux2.EquipoUtilizado1;
                                aux1.Ad_id = aux2.Ad_Id_1;
                                aux1.Sid_id = aux2.Sid_Id_1;
                                aux1.Tcs_id = aux2.Tcs_Id_1;
                                aux1.Estructura = aux2.EstructuraAsociada1;
                                aux1.Ean_id = aux2.Ean_Id_1;
                                aux1.Antena = aux2.AntenaAsociada1;
                                aux1.Potencia = aux2.MaxPotenciaSalida1;
                                aux1.Freq = _frecuencia;
                            }
                        }
                    }
                }
            }
        }


        public void AsociarEstructurasFijas()
        {
            for (int i = 0; i < Persistencia.Circuito9B.Count(); i++)
            {
                if (Persistencia.Circuito9B[i].Lista9B[0].BandaFrecuencia != null)
                {
                    _frecuencia = Persistencia.Circuito9B[i].Lista9B[0].BandaFrecuencia;
                }

                foreach (var aux1 in Persistencia.CircuitosIds9B[i].ListaDatosPor9B)
                {
                    foreach (var aux2 in Persistencia.Circuito9B[i].ListaEstacionesFijas9B)
                    {
                        // Each fixed station matches the two remote records that share its
                        // Eqp_Id2. The guard on empty Ad_id and Leq_num lets only the first
                        // matching station fill a record; the distance comes from
                        // DistanciaCentralFija.
                        if (aux1.Eqp_id == aux2.Eqp_Id2)
                        {
                            if (aux1.Ad_id==string.Empty && aux1.Leq_num==string.Empty)
                            {
                                aux1.Equipo = aux2.EquipoUtilizado2;
                                aux1.Ad_id = aux2.Ad_Id2;
                                aux1.Sid_id = aux2.Sid_Id2;
                                aux1.Tcs_id = aux2.Tcs_Id2;
                                aux1.Estructura = aux2.EstructuraAsociada2;
                                aux1.Ean_id = aux2.Ean_Id2;
                                aux1.Antena = aux2.AntenaAsociada2;
                                aux1.Leq_num = aux2.LeqNum;
                                aux1.Freq = _frecuencia;
                                aux1.Potencia = aux2.MaxPotenciaSalida2;                                
                                aux1.Distancia = aux2.DistanciaCentralFija;
                            }
                        }
                    }
                }
            }
        }

        public void EnlazarEstructuras()
        {
            for (int i = 0; i < Persistencia.Circuito9B.Count(); i++)
            {
                // The try is per circuit. An exception, for example fewer than 4n records in
                // CircuitosIds9B[i], shows a message box, keeps the links already made and moves
                // on to the next circuit.
                try
                {
                    // Records 0 to 2n−1 are the central ones and 2n to 4n−1 the remote ones, as
                    // CrearEstructuraVacia lays them out. For one fixed station the list is
                    // [central T, central R, remote T, remote R]: the central T links to the
                    // remote R, and the central R to the remote T.
                    int enlazesEquipos = Persistencia.Circuito9B[i].ListaEstacionesFijas9B.Count() * 2;
                    int cantidadEquipos = enlazesEquipos * 2;
                    for (int j = 0; j < enlazesEquipos; j++)
                    {
                        for (int k = enlazesEquipos; k < cantidadEquipos; k++)
                        {
                            // A T and an R are joined only while the T has no receiver and the R
                            // has no transmitter, so each central record takes the first free
                            // remote of the opposite type in list order. Both records then hold
                            // the T's Efl_id in Efl_efl_id and the R's Efl_id in Efl_efl_rx_id.
                            if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Equip_type == "T" && Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Equip_type == "R")
                            {
                                if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Erx_id==string.Empty && Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Etx_id==string.Empty)
                                {
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_rx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Erx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Erx_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Etx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Etx_id;

                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_efl_rx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_efl_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_id;
                                }
                            }
                            else if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Equip_type == "R" && Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Equip_type == "T")
                            {
                                // For a central R and a remote T, the same pairing is written with
                                // the roles swapped: on both records Efl_efl_id is the
                                // transmitter's Efl_id and Efl_efl_rx_id the receiver's.
                                if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Etx_id == string.Empty && Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Erx_id == string.Empty)
                                {
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_rx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Etx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Etx_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Erx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Erx_id;

                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_efl_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_id;
                                    Persistencia.CircuitosIds9B[i].ListaDatosPor9B[k].Efl_efl_rx_id = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_id;
                                }
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    Console.WriteLine("Exception: {0}", e.ToString());
                    System.Windows.MessageBox.Show("Por favor vuelva a enviar el trámite");

                }                
                    
            }
        }

        public void EnlazarEstructurasPuntoPunto()
        {
            // One try covers the whole loop, so an exception ends all 9A linking, keeps the pairs
            // made so far and shows a message box.
            try
            {
                // Expects AsociarIds9A to hold four records per link, as CrearEstructuraVaciaMdba
                // builds it; every record is compared with every other, so the work grows with the
                // square of the count.
                int cantidadEquipos = Persistencia.Lista9A.Count * 4;                
                for (int j = 0; j < cantidadEquipos; j++)
                {
                    for (int k = 0; k < cantidadEquipos; k++)
                    {                    
                        // A T joins an R only when they sit on different structures and both are
                        // free, meaning the T's Erx_id and the R's Etx_id are still empty. Linking
                        // in list order is greedy, so each T takes the first free R on another
                        // structure; afterwards both records hold the T's Efl_id as Efl_efl_id and
                        // the R's as Efl_efl_rx_id.
                        if (Persistencia.AsociarIds9A[j].Equip_type == "T" && Persistencia.AsociarIds9A[k].Equip_type == "R")
                        {                                                       
                            if (Persistencia.AsociarIds9A[j].Estructura != Persistencia.AsociarIds9A[k].Estructura)
                            {
                                if (Persistencia.AsociarIds9A[j].Erx_id == string.Empty && Persistencia.AsociarIds9A[k].Etx_id == string.Empty)
                                {
                                    Persistencia.AsociarIds9A[j].Efl_efl_id = Persistencia.AsociarIds9A[j].Efl_id;
                                    Persistencia.AsociarIds9A[j].Efl_efl_rx_id = Persistencia.AsociarIds9A[k].Efl_id;
                                    Persistencia.AsociarIds9A[j].Erx_id = Persistencia.AsociarIds9A[k].Erx_id;
                                    Persistencia.AsociarIds9A[k].Etx_id = Persistencia.AsociarIds9A[j].Etx_id;

                                    Persistencia.AsociarIds9A[k].Efl_efl_rx_id = Persistencia.AsociarIds9A[k].Efl_id;
                                    Persistencia.AsociarIds9A[k].Efl_efl_id = Persistencia.AsociarIds9A[j].Efl_id;
                                }
                            }
                        }
                        else if (Persistencia.AsociarIds9A[j].Equip_type == "R" && Persistencia.AsociarIds9A[k].Equip_type == "T")
                        {
                            // For an R at j and a T at k, this is the mirror of the branch above
                            // and applies the same free-slot test to Erx_id of j and Etx_id of k.
                            if (Persistencia.AsociarIds9A[j].Estructura != Persistencia.AsociarIds9A[k].Estructura)
                            {
                                if (Persistencia.AsociarIds9A[j].Erx_id == string.Empty && Persistencia.AsociarIds9A[k].Etx_id == string.Empty)
                                {
                                    Persistencia.AsociarIds9A[j].Efl_efl_rx_id = Persistencia.AsociarIds9A[j].Efl_id;
                                    Persistencia.AsociarIds9A[j].Efl_efl_id = Persistencia.AsociarIds9A[k].Efl_id;
                                    Persistencia.AsociarIds9A[j].Etx_id = Persistencia.AsociarIds9A[k].Etx_id;
                                    Persistencia.AsociarIds9A[k].Erx_id = Persistencia.AsociarIds9A[j].Erx_id;

                                    Persistencia.AsociarIds9A[k].Efl_efl_id = Persistencia.AsociarIds9A[k].Efl_id;
                                    Persistencia.AsociarIds9A[k].Efl_efl_rx_id = Persistencia.AsociarIds9A[j].Efl_id;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.ToString());
                System.Windows.MessageBox.Show("Por favor vuelva a enviar el trámite");
            }
        }
        
        public List<Clase_3A> RemoveDuplicates(List<Clase_3A> inputList)
        {
            // Keeps the first record for each EanIdent in input order and drops later ones; a null
            // EanIdent makes Dictionary.ContainsKey throw ArgumentNullException. The dictionary
            // values are never read, so the dictionary serves only as a set.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<Clase_3A> finalList = new List<Clase_3A>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.EanIdent))
                {
                    uniqueStore.Add(currValue.EanIdent, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }
        
        public List<Clase_4A> RemoveEquipments(List<Clase_4A> inputList)
        {
            // Keeps the first record per EqpId, the same way RemoveDuplicates does.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<Clase_4A> finalList = new List<Clase_4A>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.EqpId))
                {
                    uniqueStore.Add(currValue.EqpId, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        public List<Clase_2A> RemoveEstructures(List<Clase_2A> inputList)
        {
            // Keeps the first record per SidId, the same way.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<Clase_2A> finalList = new List<Clase_2A>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.SidId))
                {
                    uniqueStore.Add(currValue.SidId, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        public List<Ids9B> RemoveEquipos(List<Ids9B> inputList)
        {
            // Keeps the first record per Eqp_id. On a list in CrearEstructuraVacia order, where
            // the central records share one Eqp_id and each remote pair another, this leaves one
            // record per station, its transmitter, since T comes first.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<Ids9B> finalList = new List<Ids9B>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.Eqp_id))
                {
                    uniqueStore.Add(currValue.Eqp_id, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }


        public List<IdsPuntoPunto> RemoveEquiposPp(List<IdsPuntoPunto> inputList)
        {
            // Does the same for 9A records; CrearEstructuraVaciaMdba puts each T before its R, so
            // the T is kept.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<IdsPuntoPunto> finalList = new List<IdsPuntoPunto>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.Eqp_id))
                {
                    uniqueStore.Add(currValue.Eqp_id, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        public List<Ids9B> TecCompSitePMP(List<Ids9B> inputList)
        {
            // Keyed by Estructura, this keeps one record per structure; a null Estructura throws.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<Ids9B> finalList = new List<Ids9B>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.Estructura))
                {
                    uniqueStore.Add(currValue.Estructura, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        public List<IdsPuntoPunto> TecCompSitePP(List<IdsPuntoPunto> inputList)
        {
            // Keeps one 9A record per structure, keyed by Estructura in the same way.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<IdsPuntoPunto> finalList = new List<IdsPuntoPunto>();

            foreach (var currValue in inputList)
            {
                if (!uniqueStore.ContainsKey(currValue.Estructura))
                {
                    uniqueStore.Add(currValue.Estructura, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        public List<Ids9B> Transmisores(int circuito)
        {
            // Returns a new list holding the same record objects, so changes made through it show
            // in CircuitosIds9B; a circuit index past the end throws.
            return Persistencia.CircuitosIds9B[circuito].ListaDatosPor9B.Where(aux1=> aux1.Equip_type=="T").ToList();
        }

        public List<IdsPuntoPunto> TransmisoresPP()
        {
            // Filters AsociarIds9A the same way, keeping the records of type "T" as a new list of
            // the same objects.
            return Persistencia.AsociarIds9A.Where(aux1 => aux1.Equip_type == "T").ToList();
        }

        public List<Ids9B> Receptores(int circuito)
        {
            return Persistencia.CircuitosIds9B[circuito].ListaDatosPor9B.Where(aux1 => aux1.Equip_type == "R").ToList();
        }

        public List<IdsPuntoPunto> ReceptoresPP()
        {
            return Persistencia.AsociarIds9A.Where(aux1 => aux1.Equip_type == "R").ToList();
        }

        /// <summary>
        /// Returns [easting, northing] in metres. The zone comes from the longitude in 6° steps:
        /// for lon = −78.5, the zone is trunc(|−13.08 + 31|) = 17 and the central meridian is 17·6
        /// − 183 = −81°. Points in the south (lat &lt; 0) get the 10 000 000 m false northing.
        /// </summary>
        public List<double> CambioGeoUtm(double lon, double lat)
        {
            List<double> Utm = new List<double>();
            //Ecuatorial Radius
            double a = 6378388.00;
            //Polar Radius
            double b = 6356911.94613;
            double c = 6397376.633462798;

            double k0 = 0.9996;
            // e is the second eccentricity, √(a²−b²)/b, and is used squared in nu, zeta and alfa.
            double e = Math.Sqrt(Math.Pow(a, 2) - Math.Pow(b, 2))/b;
            

            double lonRad = lon * Math.PI / 180;
            double latRad = lat * Math.PI / 180;
            double lonZone = Math.Abs((lon / 6.0 + 31.0));
            int lonZ = (int)Math.Truncate(lonZone);
            double lon0 = ((lonZ * 6.0) - 183.0) * (Math.PI / 180);

            // deltaLon is the angle from the central meridian; for lon = −78.5 it is 2.5°, about
            // 0.0436 rad.
            double deltaLon = lonRad - lon0;

            double cosLatSinDeltaLon = Math.Cos(latRad) * Math.Sin(deltaLon);
            // xi, built from cos φ·sin Δλ, drives the easting; eta, which is atan(tan φ / cos Δλ)
            // minus φ, drives the northing.
            double xi = 0.5 * Math.Log((1 + cosLatSinDeltaLon) / (1 - cosLatSinDeltaLon));
            double eta = Math.Atan(Math.Tan(latRad) / Math.Cos(deltaLon)) - latRad;
            // nu turns these angles into metres at this latitude; zeta is a small correction,
            // applied as (1 + zeta/3) for x and (1 + zeta) for y.
            double nu = c / Math.Sqrt(1 + e * e * Math.Cos(latRad) * Math.Cos(latRad));
            double zeta = e * e / 2 * (xi * xi) * (Math.Cos(latRad) * Math.Cos(latRad));
            // a1, a2 and the series j2, j4, j6 weighted by alfa, beta and gamma build bPhi, the
            // meridian distance from the equator to the latitude, which the northing adds.
            double a1 = Math.Sin(2 * latRad);
            double a2 = a1 * (Math.Cos(latRad) * Math.Cos(latRad));
            double j2 = latRad + a1 / 2;
            double j4 = (3 * j2 + a2) / 4;
            double j6 = (5 * j4 + a2 * (Math.Cos(latRad) * Math.Cos(latRad))) / 3;
            double alfa = 0.75 * (e * e);
            double beta = 1.666666666666666667 * (alfa * alfa);
            double gamma = 1.296296296296296296 * Math.Pow(alfa, 3);
            double bPhi = c * (latRad - alfa * j2 + beta * j4 - gamma * j6);
            // 500000 m is added so eastings west of the central meridian stay positive; in the lon
            // = −78.5 example the point lies east of −81°, so Xm comes out above 500000.
            double Xm = xi * nu * (1 + zeta / 3) + 500000;

            double Ym;

            if (lat < 0)
                Ym = eta * nu * (1 + zeta) + bPhi + 10000000;
            else
                Ym = eta * nu * (1 + zeta) + bPhi;

            Utm.Add(Xm);
            Utm.Add(Ym);
            return Utm;
        }

        public double ConvertirLatitud(Clase_2A aux)
        {
            // A parse error shows a message box and the method then returns the previous _dla
            // instead of throwing.
            try
            {
                // Minutes and seconds pass through ReemplazarCaracteres before parsing, but
                // degrees do not. For 0° 15' 30" S: 0 + 15/60 + 30/3600 = 0.258333, negated to
                // −0.258333.
                double _mla = double.Parse(ReemplazarCaracteres(aux.MinutoLatitud)) / 60.0;
                double _sla = double.Parse(ReemplazarCaracteres(aux.SegundoLatitud)) / 3600.0;
                double _la = double.Parse(aux.GradoLatitud) + _mla + _sla;
                // Only "S" flips the sign; any other value, including an empty one, is taken as
                // north.
                if (aux.UbicacionLatitud == "S") _la = _la * -1;
                _dla = _la;
            }
            catch (Exception)
            {   System.Windows.MessageBox.Show("Ingrese las coordenadas de forma correcta");
            }
            return _dla;
        }

        public double ConvertirLongitud(Clase_2A aux)
        {
            try
            {
                // The sum is always negated, so positive inputs give negative longitudes: 78° 30'
                // 0" gives −78.5. Errors are rethrown to the caller rather than shown.
                double _mlo = double.Parse(ReemplazarCaracteres(aux.MinutoLongitud)) / 60.0;
                double _slo = double.Parse(ReemplazarCaracteres(aux.SegundoLongitud)) / 3600.0;
                double _lo = (double.Parse(aux.GradoLongitud) + _mlo + _slo) * -1;
                _dlo = _lo;
            }
            catch (Exception)
            {
                throw;
            }
            return _dlo;
        }

        public double CalcularDistancias(Clase_2A param1, Clase_2A param2)
        {
            // Uses the spherical law of cosines: after dividing by Factor, acos(cos φ1 cos φ2 cos
            // Δλ + sin φ1 sin φ2) is the central angle, which is multiplied by 6372.795477 and
            // rounded to three places. Each latitude conversion may show a message box for bad
            // input.
            double latitud1 = ConvertirLatitud(param1) / Factor;
            double latitud2 = ConvertirLatitud(param2) / Factor;
            double longitud1 = ConvertirLongitud(param1) / Factor;
            double longitud2 = ConvertirLongitud(param2) / Factor;
            double _distancia = Math.Acos(Math.Cos(latitud1) * Math.Cos(latitud2) * Math.Cos(longitud2 - longitud1) + Math.Sin(latitud1) * Math.Sin(latitud2));
            double _des = Math.Round(_distancia * 6372.795477, 3);
            return _des;
        }

        public double Azimut(Clase_2A param1, Clase_2A param2)
        {
            double latitud1 = ConvertirLatitud(param1);
            double latitud2 = ConvertirLatitud(param2);
            double longitud1 = ConvertirLongitud(param1);
            double longitud2 = ConvertirLongitud(param2);
            // Both points are projected with CambioGeoUtm, each taking its zone from its own
            // longitude, so the azimuth is measured on the UTM grid.
            List<double> list1 = CambioGeoUtm(longitud1, latitud1);
            List<double> list2 = CambioGeoUtm(longitud2, latitud2);
            double Xa = list1[0];
            double Ya = list1[1];
            double Xb = list2[0];
            double Yb = list2[1];
            double numerador1 = Xb - Xa;
            double numerador2 = Yb - Ya;
            // Atan of Δx/Δy gives the angle from grid north. The adjustments below bring it by
            // quadrant into 0-360°, clockwise from north, from the first site toward the second.
            // When Δy is 0, the division gives ±Infinity, and NaN for identical points.
            double azimuth = Math.Atan(numerador1 / numerador2);
            azimuth = (azimuth * 180) / Math.PI;
            // Example: Δx = −100, Δy = 100 gives atan(−1) = −45, plus 360, which is 315. Δx = 100,
            // Δy = −100 gives −45 + 180 = 135, and Δx = −100, Δy = −100 gives 45 + 180 = 225.
            if (numerador1 < 0 && numerador2 >= 0) azimuth = azimuth + 360;
            if (numerador2 < 0) azimuth = azimuth + 180;
            azimuth = Math.Round(Math.Abs(azimuth), 3);
            return azimuth;
        }

        /// <summary>
        /// Returns atan(height difference / distance) in degrees, rounded to 3 places. The height
        /// difference (m) is structure height plus the antenna height from Lista3A at site 1, minus
        /// the same at site 2; the distance is in km. For example, (30+20)−(10+15) = 25 m over
        /// 5 km gives atan(0.005) = 0.286°.
        /// </summary>
        public double Elevacion(double distancia, Clase_2A param1, Clase_2A param2, string codigoAntena1, string codigoAntena2)
        {
            double _des = 0;
            // The nested loops look up both antenna codes in Lista3A. If a code occurs more than
            // once, the last matching pair decides the result; if either code is missing, the
            // method returns 0. Missing heights show a message for each matching pair instead of
            // throwing.
            foreach (var aux1 in Persistencia.Lista3A)
            {                
                if (codigoAntena1 == aux1.Codigo)
                {
                    foreach (var aux2 in Persistencia.Lista3A)
                    {
                        if (aux2.Codigo == codigoAntena2)
                        {
                            if (aux1.Altura != string.Empty && aux2.Altura != string.Empty && param1.AlturaEstructura != string.Empty && param2.AlturaEstructura != string.Empty)
                            {
                                double a = double.Parse(param1.AlturaEstructura);
                                double b = double.Parse(param2.AlturaEstructura);
                                double diferencia = a + double.Parse(aux1.Altura) - (b + double.Parse(aux2.Altura));                                
                                // The distance in km is multiplied by 1000 to match the heights in
                                // metres. A negative difference, with the second site higher,
                                // gives a negative angle, and a zero distance gives ±90° when the
                                // heights differ.
                                _des = Math.Round(Math.Atan(diferencia / (distancia * 1000)) * 180 / Math.PI, 3);
                            }
                            else
                                MessageBox.Show("Ingrese las alturas snm y base-antena");
                        }
                    }
                }
            }
            return _des;
        }
    }
}
