/*
 * Serializes one radio circuit held in the shared Persistencia lists into a single SPECTRAPLUS XML
 * file, writing every element by hand with an XmlTextWriter. ImprimirFijoMovil does all the work
 * in one pass. It filters the antenna, structure and equipment lists and splits the circuit's
 * station entries into a fixed side and a mobile side. It then writes address, application,
 * antenna, configuration, emission, frequency, equipment, physical equipment, receiver,
 * transmitter, licence, site and technical compatibility records in that fixed order. Records
 * refer to each other through identifier strings carried by the station entries, and the finally
 * block clears Persistencia.AsociacionIds after each attempt.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Keeps no state between calls except the last file name, so one instance can export several
    /// circuits in turn; each ImprimirFijoMovil call opens, fills and closes its own writer.
    /// </summary>
    class XML_Aeronautico
    {
        /// <summary>
        /// Set at the start of each ImprimirFijoMovil call and used only to open the writer; the
        /// next call overwrites it.
        /// </summary>
        private string _mStrFileName;

        /// <summary>
        /// Writes the whole SPECTRAPLUS document for one circuit to path. cir is a zero-based index
        /// into both Persistencia.CircuitosIds5A and Persistencia.Circuitos5A, so both must hold
        /// that circuit. Any failure reaches the caller; inside the try it is printed to the
        /// console first, and the file keeps whatever was written up to that point.
        /// </summary>
        public void ImprimirFijoMovil(string path,int cir)
        {
            // One-based circuit number, written later as AP_COMMENT_INTERN: cir 0 gives "1" and
            // cir 3 gives "4".
            int j = cir + 1;

            _mStrFileName = path;

            // A null encoding makes XmlTextWriter write UTF-8 and leave the encoding attribute out
            // of the XML declaration, and an existing file at the path is overwritten. The writer
            // is created before the try, so if the path cannot be opened the exception reaches the
            // caller without the console message and without AsociacionIds being cleared.
            XmlTextWriter textWriter = new XmlTextWriter(_mStrFileName, null);
            Funciones funciones = new Funciones();

            List<Clase_3A> auxListaAntenas3A= new List<Clase_3A>();
            List<Clase_4A> auxListaEquipamiento4A= new List<Clase_4A>();
            List<Clase_2A> auxListaEstructuras2A= new List<Clase_2A>();

            List<Ids9B> auxMaxIdAnt9B = new List<Ids9B>();
            List<Ids9B> auxMaxIdEq9B = new List<Ids9B>();
            List<Ids9B> auxMaxIdEst9B = new List<Ids9B>();

            // The antenna records further down iterate this filtered list rather than
            // Persistencia.Lista3A, so what RemoveDuplicates returns decides how many
            // EQUIP_ANTENNA elements are written. The configuration loop, by contrast, matches
            // against the full Lista3A.
            auxListaAntenas3A =funciones.RemoveDuplicates(Persistencia.Lista3A);

            // The filtered structures drive only the SITE_DATA section; the ADDRESS and
            // TEC_COMP_SITE sections scan the full Persistencia.Lista2A.
            auxListaEstructuras2A = funciones.RemoveEstructures(Persistencia.Lista2A);
            auxListaEquipamiento4A = funciones.RemoveEquipments(Persistencia.Lista4A);

             // Station entries are split by their exact Tipo_Estacion text. REPETIDOR and FIJA
             // entries feed the fixed-side physical equipment, site and AX service class sections,
             // and MOVIL and PORTATIL entries feed their mobile-side counterparts. Any other text,
             // lower case included, lands in neither list, and both lists keep the order of
             // ListaDatosPorEstacion.
             List<IdsMT> auxRepetidoraYFija = new List<IdsMT>();
             List<IdsMT> auxMovilPortatil = new List<IdsMT>();

             // cir is used as an index here, before the try, so an out-of-range circuit throws
             // straight to the caller, with no console message and without AsociacionIds being
             // cleared.
             foreach (IdsMT ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
             {
                 if (ids.Tipo_Estacion == "REPETIDOR" || ids.Tipo_Estacion == "FIJA")
                     auxRepetidoraYFija.Add(ids);
                 if (ids.Tipo_Estacion == "MOVIL" || ids.Tipo_Estacion == "PORTATIL")
                     auxMovilPortatil.Add(ids);
                  
             }

            try
            {
                // Every nested level is indented by six spaces. Namespace support is off, and each
                // element below is opened with an empty prefix and an empty namespace. These
                // settings are made before WriteStartDocument, so they apply from the first line
                // written.
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 6;
                textWriter.Namespaces = false;
                textWriter.WriteStartDocument();

                // SPECTRAPLUS is the single root. Every record below is a direct child of it, and
                // it is closed only at the end of the try block.
                textWriter.WriteStartElement("", "SPECTRAPLUS", "");

                // The first ADDRESS describes the licensee. Every field comes from
                // Persistencia.Lista1A[0], so that list must hold at least one entry. A null field
                // passed to ToUpper throws NullReferenceException, which ends the export.
                textWriter.WriteStartElement("", "ADDRESS", ""); 

                textWriter.WriteStartElement("", "AD_ID", ""); 
                    // IdConsecionario is the licensee's address identifier. LICENCE later writes
                    // the same value as AD_AD_ID, which ties the licence to this record.
                    textWriter.WriteString(Persistencia.Lista1A[0].IdConsecionario); 
                textWriter.WriteEndElement();

                // The creation and last-write timestamps here, and in every later record, are
                // fixed literals. They come neither from the current time nor from the circuit
                // data.
                textWriter.WriteStartElement("", "AD_CRDATE", ""); 
                    textWriter.WriteString("2013-04-06T11:48:38-05:00"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_LWRDATE", ""); 
                    textWriter.WriteString("2013-07-27T11:11:56-05:00"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_COMPANY", ""); 
                    // Company, street, city and county are upper-cased with the current culture.
                    // The phone, e-mail, manufacturer number and tax number further down are
                    // written exactly as stored.
                    textWriter.WriteString(Persistencia.Lista1A[0].NombreEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_STREET", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].DireccionEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_CITY", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_COUNTY", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].ProvinciaEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                // AD_DISTRICT and AD_SUBURB also take CiudadEmpresa, so AD_CITY, AD_DISTRICT and
                // AD_SUBURB all carry the same upper-cased city.
                textWriter.WriteStartElement("", "AD_DISTRICT", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_SUBURB", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].CiudadEmpresa.ToUpper()); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_PHONE", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].TelefonoEmpresa); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_E_MAIL", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].MailRepresentante); 
                textWriter.WriteEndElement();

                // AD_TYPE and the flag fields that follow are fixed codes. The licensee record
                // uses L here, while the per-structure address records below use S.
                textWriter.WriteStartElement("", "AD_TYPE", ""); 
                    textWriter.WriteString("L"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_MAN_NUMBER", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].AdManNumber); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_IS_ARCHIVE", ""); 
                    textWriter.WriteString("N"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_TAX_ADMIN_NUM", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].Ruc); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_CAT1", ""); 
                    textWriter.WriteString("JUR"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_DATA_PRIVACY", ""); 
                    textWriter.WriteString("0"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_UPDATE_STATUS", ""); 
                    textWriter.WriteString("A"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_MORSE", ""); 
                    textWriter.WriteString("0"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_USE_SIGNATURE", ""); 
                    textWriter.WriteString("0"); 
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "AD_USE_STAMP", ""); 
                    textWriter.WriteString("0"); 
                textWriter.WriteEndElement();

                // ACD_ACD_ID closes every record in the file with the same literal, so changing it
                // means changing every occurrence.
                textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                    textWriter.WriteString("1520"); 
                textWriter.WriteEndElement();

                textWriter.WriteEndElement();

                // Collects the Estructura of each station entry that has one, in station order and
                // with repeats kept. The ADDRESS loop and the SITE_DATA loop both walk this list.
                List<string> auxPpalOAlt = new List<string>();

                foreach (IdsMT ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    if (ids.Estructura != null)
                        auxPpalOAlt.Add(ids.Estructura);
                }

                // Holds the last structure written as an ADDRESS. Only consecutive repeats are
                // suppressed: structures A, A, B, A give three records, A, B and A. Because the
                // first match sets this value, a second Lista2A entry with the same
                // RegistroEstructura gives no extra record for the same station entry.
                string auxRepet="";

                foreach (string auxAlt in auxPpalOAlt)
                {
                    // Scans the full Lista2A, matching on RegistroEstructura; a station structure
                    // with no match in that list gets no ADDRESS record.
                    foreach (Clase_2A m in Persistencia.Lista2A)
                    {
                        if (m.RegistroEstructura == auxAlt && auxRepet != auxAlt)
                        {
                            auxRepet = auxAlt;

                            textWriter.WriteStartElement("", "ADDRESS", "");

                                textWriter.WriteStartElement("", "AD_ID", "");
                                    // AD_ID comes from the structure's own IdEstructura.
                                    // SID_SID_ID carries its SidId, the same property the
                                    // SITE_DATA section writes as SID_ID.
                                    textWriter.WriteString(m.IdEstructura);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_SID_ID", "");
                                    textWriter.WriteString(m.SidId);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_LWRDATE", "");
                                    textWriter.WriteString("2013-07-27T11:12:41-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_COMPANY", "");
                                    // Unlike in the licensee record, the company name is written
                                    // here without upper-casing.
                                    textWriter.WriteString(Persistencia.Lista1A[0].NombreEmpresa);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_STREET", "");
                                    // Street, city, county and district come from the structure's
                                    // Localidad, Parroquia, Provincia and Canton, upper-cased.
                                    // Parroquia fills both AD_CITY and AD_SUBURB, and a null value
                                    // among them throws.
                                    textWriter.WriteString(m.Localidad.ToUpper());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_CITY", "");
                                    textWriter.WriteString(m.Parroquia.ToUpper());//Parroquia
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_COUNTY", "");
                                    textWriter.WriteString(m.Provincia.ToUpper());//Provincia
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_DISTRICT", "");
                                    textWriter.WriteString(m.Canton.ToUpper());//Canton
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_SUBURB", "");
                                    textWriter.WriteString(m.Parroquia.ToUpper());//Parroquia
                                textWriter.WriteEndElement();


                                // S marks these records apart from the licensee ADDRESS, which
                                // uses L. AD_DELIVERY_TYPE below appears only in these
                                // per-structure records.
                                textWriter.WriteStartElement("", "AD_TYPE", "");
                                    textWriter.WriteString("S");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_IS_ARCHIVE", "");
                                    textWriter.WriteString("N");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_DATA_PRIVACY", "");
                                    textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_DELIVERY_TYPE", "");
                                    textWriter.WriteString("1");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_MORSE", "");
                                    textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_USE_SIGNATURE", "");
                                    textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_USE_STAMP", "");
                                    textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1520");
                                textWriter.WriteEndElement();
                            
                            textWriter.WriteEndElement();
                        }
                    }
                }
                

                // APPLICATION is written once per file with fixed identifiers. The same literal
                // appears as AP_AP_ID in EQUIPMENT, TEC_COMP_COMMON and TEC_COMP_SITE, and as
                // LI_ID in LICENCE, so these records keep it equal.
                textWriter.WriteStartElement("", "APPLICATION", "");

                    textWriter.WriteStartElement("", "AP_ID", "");
                        textWriter.WriteString("10410");
                   textWriter.WriteEndElement();

                    // The service, subservice and version fields are constants that do not depend
                    // on the circuit.
                    textWriter.WriteStartElement("", "SV_SV_ID", "");
                        textWriter.WriteString("8");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "SS_SS_ID", "");
                        textWriter.WriteString("800");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "LI_LI_ID", "");
                        textWriter.WriteString("10410");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_NAME", "");
                        textWriter.WriteString("0010410");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_ID_SRC_EXTERN", "");
                        textWriter.WriteString("AVIS");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_VERSION_SUB", "");
                        textWriter.WriteString("AVIS");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_REQUEST_TYPE", "");
                        textWriter.WriteString("N");
                    textWriter.WriteEndElement();
                    // AP_REF_NUMBER is left out entirely when NumeroTramite is null or empty,
                    // rather than written as an empty element.
                    if (Persistencia.Lista1A[0].NumeroTramite != null)
                    {
                        if (Persistencia.Lista1A[0].NumeroTramite != "")
                        {
                            textWriter.WriteStartElement("", "AP_REF_NUMBER", "");
                            textWriter.WriteString(Persistencia.Lista1A[0].NumeroTramite);
                            textWriter.WriteEndElement();
                        }
                    }

                    // Maps ObjetoSolicitud to a category code by exact text, accents included:
                    // Concesión gives 6, Renovación gives 2 and Frecuencias Temporales gives 1.
                    // Any other value leaves the string empty, and AP_CATEGORY is still written,
                    // with no content.
                    string auxCategoryOperation = string.Empty;

                    if (Persistencia.Lista1A[0].ObjetoSolicitud == "Concesión")
                    {
                        auxCategoryOperation = "6";
                    }
                   

                    if (Persistencia.Lista1A[0].ObjetoSolicitud == "Renovación")
                    {
                        auxCategoryOperation = "2";
                    }

                    if (Persistencia.Lista1A[0].ObjetoSolicitud == "Frecuencias Temporales")
                    {
                        auxCategoryOperation = "1";
                    }

                    textWriter.WriteStartElement("", "AP_CATEGORY", "");
                        textWriter.WriteString(auxCategoryOperation);
                    textWriter.WriteEndElement();

                    // Carries j, the one-based circuit number, so exports of different circuits
                    // can be told apart.
                    textWriter.WriteStartElement("", "AP_COMMENT_INTERN", "");
                    textWriter.WriteString(j.ToString());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1520");
                    textWriter.WriteEndElement();

                textWriter.WriteEndElement();


                                   
                //XML para escribir Antenas:
                for (int i = 0; i < auxListaAntenas3A.Count(); i++)
                {
                    // One EQUIP_ANTENNA is written for each entry of the filtered antenna list,
                    // with i indexing that list.
                    string auxUsoAntena = Persistencia.Lista3A[i].RangoFrecuencias;

                    // Ganancia holds a number and a unit separated by a single space. For "2,15
                    // dbi" the split gives "2,15" and "dbi", so EAN_GAIN becomes 2.15 and
                    // EAN_REF_ANT becomes I. A null Ganancia throws and ends the export.
                    string[] ganancia = auxListaAntenas3A[i].Ganancia.Split(' ');

                    textWriter.WriteStartElement("", "EQUIP_ANTENNA", "");

                        textWriter.WriteStartElement("", "EAN_ID", "");
                        // EAN_ID takes the antenna's IdMarca. Configuration records refer to an
                        // antenna through the station entry's Ean_id, not through this field.
                        textWriter.WriteString(auxListaAntenas3A[i].IdMarca);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_CRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:54-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_LWRDATE", "");
                            textWriter.WriteString("2013-07-23T09:08:22-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_NAME", "");
                        textWriter.WriteString(auxListaAntenas3A[i].Modelo);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_TYPE", "");
                        // The antenna type is upper-cased, and the model and manufacturer are
                        // written as stored.
                        textWriter.WriteString(auxListaAntenas3A[i].Tipo.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_GAIN", "");
                        textWriter.WriteString(ganancia[0].Replace(",", "."));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_MANUFACTURE", "");
                        textWriter.WriteString(auxListaAntenas3A[i].Marca);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_IS_ARCHIVE", "");
                            textWriter.WriteString("N");
                        textWriter.WriteEndElement();

                        // When Ganancia has no space, the split yields one element, ganancia[1]
                        // throws IndexOutOfRangeException and the empty catch swallows it, so
                        // EAN_REF_ANT is simply left out. The unit is compared case-sensitively,
                        // so dBi or dBd also give no EAN_REF_ANT.
                        try
                        {
                            if (ganancia[1] == "dbi")
                            {
                                textWriter.WriteStartElement("", "EAN_REF_ANT", "");
                                textWriter.WriteString("I");
                                textWriter.WriteEndElement();
                            }

                            if (ganancia[1] == "dbd")
                            {
                                textWriter.WriteStartElement("", "EAN_REF_ANT", "");
                                textWriter.WriteString("E");
                                textWriter.WriteEndElement();
                            }
                        }
                        catch (Exception)
                        {
                            
                        }

                        textWriter.WriteStartElement("", "EAN_POL", "");
                        // Only the first character of Polarizacion is written, so Vertical gives
                        // V. An empty string throws ArgumentOutOfRangeException, which the outer
                        // catch logs and rethrows.
                        textWriter.WriteString(auxListaAntenas3A[i].Polarizacion.Substring(0,1));
                        textWriter.WriteEndElement();

                        // The antenna record always states elevation 0; any per-installation
                        // elevation goes into the configuration records below.
                        textWriter.WriteStartElement("", "EAN_AN_ELEV", "");
                        textWriter.WriteString("0");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_COMMENT", "");
                        textWriter.WriteString("REF");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_ANT_IDENT", "");
                            textWriter.WriteString(auxListaAntenas3A[i].EanIdent);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1520");
                        textWriter.WriteEndElement();
                    textWriter.WriteEndElement();


                    
                }

                
                //XML para escribir Equipamiento RF:
                int cont = 1;

                // Writes one EQUIP_ANTENNA_CONFIG for each pair of a station entry with an Eac_id
                // and a Lista3A antenna whose Codigo equals the entry's Antena. Nothing is
                // deduplicated, so two Lista3A entries sharing a Codigo give two records with the
                // same EAC_ID. cont counts these pairs, starting at 1.
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    foreach (var esp in Persistencia.Lista3A)
                    {
                        if (ids.Eac_id != null && ids.Antena == esp.Codigo)
                        {
                            textWriter.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");

                                textWriter.WriteStartElement("", "EAC_ID", "");
                                    textWriter.WriteString(ids.Eac_id);
                                textWriter.WriteEndElement();


                                textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                    // EQ_EQ_ID ties the configuration to the EQUIPMENT record
                                    // written later with the same Eq_id.
                                    textWriter.WriteString(ids.Eq_id);
                                textWriter.WriteEndElement();


                                // An entry whose Eac_id is the literal 2392 points EAN_EAN_ID at
                                // the fixed antenna identifier 2391 instead of its own Ean_id. The
                                // same entry also triggers the companion configuration written
                                // after this record.
                                if (ids.Eac_id == "2392")//XML Temporal
                                {
                                    textWriter.WriteStartElement("", "EAN_EAN_ID", "");
                                    textWriter.WriteString("2391");
                                    textWriter.WriteEndElement();
                                }
                                else
                                {
                                    textWriter.WriteStartElement("", "EAN_EAN_ID", "");
                                    textWriter.WriteString(ids.Ean_id);
                                    textWriter.WriteEndElement();
                                }

                                

                                textWriter.WriteStartElement("", "EAC_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:53:23-05:00 ");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAC_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:53:24-05:00");
                                textWriter.WriteEndElement();

                            
                                // The mounting height comes from the matched antenna, with a
                                // decimal comma turned into a dot; a null Altura throws.
                                textWriter.WriteStartElement("", "EAC_AN_H", "");
                                    textWriter.WriteString(esp.Altura.Replace(",", "."));
                                textWriter.WriteEndElement();

                                // The first configuration written takes its effective height from
                                // the first repeater's AlturaAntenaRepetidora when the circuit has
                                // repeaters. If that height is empty, neither branch writes the
                                // element, so EAC_AN_H_EFF is missing. Every later configuration,
                                // and the first one of a circuit without repeaters, gets the fixed
                                // value 200. Example: one repeater at "15,5" gives 15.5 for record
                                // 1 and 200 for records 2 and 3.
                                if (cont == 1 && Persistencia.Circuitos5A[cir].ListaRepetidoras5A.Count != 0)
                                {
                                    if (
                                    !string.IsNullOrEmpty(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora))
                                    {
                                        textWriter.WriteStartElement("", "EAC_AN_H_EFF", ""); 
                                        textWriter.WriteString(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora.Replace(",",".")); 
                                        textWriter.WriteEndElement(); 
                                    }
                                }
                                else
                                {
                                    textWriter.WriteStartElement("", "EAC_AN_H_EFF", ""); 
                                    textWriter.WriteString("200"); 
                                    textWriter.WriteEndElement(); 
                                }

                                

                                // Configuration polarization repeats the first letter of the
                                // matched antenna's Polarizacion, with the same failure on an
                                // empty string.
                                textWriter.WriteStartElement("", "EAC_AN_POL", "");
                                    textWriter.WriteString(esp.Polarizacion.Substring(0,1));
                                textWriter.WriteEndElement();

                                // Azimuth and elevation are optional. An empty string skips the
                                // element, while any other value, null included, is passed to
                                // ReemplazarComas.
                                if (esp.Azimut != string.Empty)
                                {
                                    textWriter.WriteStartElement("", "EAC_AN_AZI", "");
                                        textWriter.WriteString(funciones.ReemplazarComas(esp.Azimut));
                                    textWriter.WriteEndElement();
                                }

                                if (esp.Angulo != string.Empty)
                                {
                                    textWriter.WriteStartElement("", "EAC_AN_ELEV", "");
                                        textWriter.WriteString(funciones.ReemplazarComas(esp.Angulo));
                                    textWriter.WriteEndElement();
                                }

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1520");
                                textWriter.WriteEndElement();
                            textWriter.WriteEndElement();

                            // The Eac_id 2392 entry is followed at once by a second configuration
                            // with fixed EAC_ID 2396, EQ_EQ_ID 2397 and EAN_EAN_ID 2391, which
                            // copies height, polarization, azimuth and elevation from the same
                            // antenna. EQ_EQ_ID 2397 is the EQ_ID of the extra EQUIPMENT written
                            // for Eq_id 2393.
                            if(ids.Eac_id=="2392") //Creación de XML temporal
                            {
                                textWriter.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");

                                    textWriter.WriteStartElement("", "EAC_ID", "");
                                        textWriter.WriteString("2396");
                                    textWriter.WriteEndElement();


                                    textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                        textWriter.WriteString("2397");
                                    textWriter.WriteEndElement();


                                    textWriter.WriteStartElement("", "EAN_EAN_ID", "");
                                        textWriter.WriteString("2391");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_CRDATE", "");
                                        textWriter.WriteString("2013-07-13T14:53:23-05:00 ");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_LWRDATE", "");
                                        textWriter.WriteString("2013-07-13T14:53:24-05:00");
                                    textWriter.WriteEndElement();


                                    textWriter.WriteStartElement("", "EAC_AN_H", "");
                                        textWriter.WriteString(esp.Altura.Replace(",", "."));
                                    textWriter.WriteEndElement();

                                    // The companion record shares cont with the primary record
                                    // just written, because cont is only incremented after both.
                                    // Unlike the primary record, it has no "200" fallback, so it
                                    // carries EAC_AN_H_EFF only for the first configuration of a
                                    // circuit whose first repeater has an antenna height.
                                    if (cont == 1 && Persistencia.Circuitos5A[cir].ListaRepetidoras5A.Count != 0 && !string.IsNullOrEmpty(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora))                                    {                                        textWriter.WriteStartElement("", "EAC_AN_H_EFF", "");                                            textWriter.WriteString(Persistencia.Circuitos5A[cir].ListaRepetidoras5A[0].AlturaAntenaRepetidora.Replace(",", "."));                                        textWriter.WriteEndElement();                                    }

                                    textWriter.WriteStartElement("", "EAC_AN_POL", "");
                                        textWriter.WriteString(esp.Polarizacion.Substring(0,1));
                                    textWriter.WriteEndElement();

                                    if (esp.Azimut != string.Empty)
                                    {
                                        textWriter.WriteStartElement("", "EAC_AN_AZI", "");
                                            textWriter.WriteString(funciones.ReemplazarComas(esp.Azimut));
                                        textWriter.WriteEndElement();
                                    }

                                    if (esp.Angulo != string.Empty)
                                    {
                                        textWriter.WriteStartElement("", "EAC_AN_ELEV", "");
                                            textWriter.WriteString(funciones.ReemplazarComas(esp.Angulo));
                                        textWriter.WriteEndElement();
                                    }

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                        textWriter.WriteString("1520");
                                    textWriter.WriteEndElement();
                                textWriter.WriteEndElement();
                            }

                            // cont advances once per matched pair, after any companion record, so
                            // the repeater height test is true only for the first pair.
                            cont++;
                        }
                    }
                }

                //XML para escribir Emisiones
                string auxGuardarId="";

                // Writes one EQUIP_EMI per emission identifier, in station order. auxGuardarId
                // remembers the last Eqe_id written, so only consecutive repeats are dropped, and
                // a second Lista4A entry with the same NEquipo adds nothing. Entries with a null
                // Eqe_id, or whose Equipo matches no NEquipo, are skipped.
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    foreach (var equip in Persistencia.Lista4A)
                    {
                        if (ids.Eqe_id!=null && ids.Equipo == equip.NEquipo)
                        {
                            if (auxGuardarId != ids.Eqe_id )
                            {
                                auxGuardarId = ids.Eqe_id;

                                textWriter.WriteStartElement("", "EQUIP_EMI", ""); 

                                textWriter.WriteStartElement("", "EQE_ID", "");
                                    textWriter.WriteString(auxGuardarId);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                    // EQ_EQ_ID links the emission to the equipment record with the
                                    // same Eq_id.
                                    textWriter.WriteString(ids.Eq_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQE_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQE_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQE_EMI", "");
                                    // Every emission record uses the emission class of the
                                    // circuit's first Lista5A entry, whichever station it belongs
                                    // to, so Lista5A must not be empty.
                                    textWriter.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].ClaseEmision);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1520");
                                textWriter.WriteEndElement();
                                textWriter.WriteEndElement();

                            }
                        }
                    }
                }
      
                // The receive and transmit bands are multiplied by 1,000,000 and the bandwidth by
                // 1,000. Dots are first replaced by commas, and double.Parse then reads the text
                // with the current culture. For example "145.5" becomes "145,5", which parses as
                // 145.5 and gives 145500000. A null or empty value throws.
                string auxBandaRx = Persistencia.Circuitos5A[cir].Lista5A[0].BandaRx;
                double bandaRX = (double.Parse(auxBandaRx.Replace('.', ','))) *1000000;

                string auxBandaTx = Persistencia.Circuitos5A[cir].Lista5A[0].BandaTX;
                double bandaTX = (double.Parse(auxBandaTx.Replace('.', ','))) * 1000000;

                string auxAnchuraBanda = Persistencia.Circuitos5A[cir].Lista5A[0].AnchuraBanda;
                // Example: a bandwidth of "12.5" becomes "12,5", parses as 12.5 and gives 12500.
                // This one value fills the channel spacing and RF bandwidth of every frequency and
                // equipment record.
                double anchBanda = (double.Parse(auxAnchuraBanda.Replace('.', ','))) * 1000;


                //XML para escribir Lista de Frecuencias del Equipo
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    // Writes one EQUIP_FREQ_LIST for each station entry with an Efl_id, with no
                    // deduplication. EQ_EQ_ID links each list to its equipment record.
                    if (ids.Efl_id != null )
                    {
                        textWriter.WriteStartElement("", "EQUIP_FREQ_LIST", "");

                        textWriter.WriteStartElement("", "EFL_ID", "");
                            textWriter.WriteString(ids.Efl_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                            textWriter.WriteString(ids.Eq_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_CRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_LWRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        // For FIJA, a transmitter (T) takes bandaRX and a receiver (R) takes
                        // bandaTX. For REPETIDOR it is the reverse: T takes bandaTX and R takes
                        // bandaRX. MOVIL writes bandaRX only for T. PORTATIL entries, and any
                        // combination not listed, get no EFL_FREQ at all.
                        if (ids.Tipo_Estacion == "FIJA")
                        {
                            if (ids.Equip_type == "T")
                            {
                                textWriter.WriteStartElement("", "EFL_FREQ", "");
                                    // ToString uses the current culture, so a product with a
                                    // fractional part is written with that culture's decimal
                                    // separator.
                                    textWriter.WriteString(bandaRX.ToString());
                                textWriter.WriteEndElement();
                            }

                            if (ids.Equip_type == "R")
                            {
                                textWriter.WriteStartElement("", "EFL_FREQ", "");
                                    textWriter.WriteString(bandaTX.ToString());
                                textWriter.WriteEndElement();
                            }
                        }

                        if (ids.Tipo_Estacion == "REPETIDOR")
                        {
                            if (ids.Equip_type == "T")
                            {
                                textWriter.WriteStartElement("", "EFL_FREQ", "");
                                    textWriter.WriteString(bandaTX.ToString());
                                textWriter.WriteEndElement();
                            }

                            if (ids.Equip_type == "R")
                            {
                                textWriter.WriteStartElement("", "EFL_FREQ", "");
                                    textWriter.WriteString(bandaRX.ToString());
                                textWriter.WriteEndElement();
                            }
                        }


                        if (ids.Tipo_Estacion == "MOVIL")
                        {
                                if (ids.Equip_type == "T")
                                {
                                    textWriter.WriteStartElement("", "EFL_FREQ", "");
                                        textWriter.WriteString(bandaRX.ToString());
                                    textWriter.WriteEndElement();
                                }
                        }

                        

                        // The frequency unit, channel spacing, operating hours and RF bandwidth
                        // are the same for every frequency record. Spacing and bandwidth both
                        // carry anchBanda, for example 12500 for a bandwidth of 12.5.
                        textWriter.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                            textWriter.WriteString("MHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_FREQ_UNIT", "");
                            textWriter.WriteString("M");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_CHANNEL_SPACE", "");
                            textWriter.WriteString(anchBanda.ToString());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_CHANNEL_SPACE_DUNIT", "");
                            textWriter.WriteString("kHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_OP_HOUR", "");
                            textWriter.WriteString("0-24");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_RF_BWIDTH", "");
                            textWriter.WriteString(anchBanda.ToString());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_RF_BWIDTH_DUNIT", "");
                            textWriter.WriteString("kHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1520");
                        textWriter.WriteEndElement();
                        textWriter.WriteEndElement();

                        // An entry whose Efl_id is the literal 2394 gets a second frequency list
                        // with fixed EFL_ID 2398 on equipment 2397. Its EFL_FREQ is bandaTX, the
                        // band the MOVIL T case above does not use, and is written only when the
                        // entry is MOVIL. For any other station type this record has no frequency.
                        if (ids.Efl_id == "2394") //XML Temporal
                        {
                            textWriter.WriteStartElement("", "EQUIP_FREQ_LIST", "");

                            textWriter.WriteStartElement("", "EFL_ID", "");
                                textWriter.WriteString("2398");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                textWriter.WriteString("2397");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_CRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_LWRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                            textWriter.WriteEndElement();

                            if (ids.Tipo_Estacion == "MOVIL")
                            {
                                textWriter.WriteStartElement("", "EFL_FREQ", "");
                                    textWriter.WriteString(bandaTX.ToString());
                                textWriter.WriteEndElement();
                            }


                            textWriter.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                                textWriter.WriteString("MHz");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_FREQ_UNIT", "");
                                textWriter.WriteString("M");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_CHANNEL_SPACE", "");
                                textWriter.WriteString(anchBanda.ToString());
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_CHANNEL_SPACE_DUNIT", "");
                                textWriter.WriteString("kHz");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_OP_HOUR", "");
                                textWriter.WriteString("0-24");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_RF_BWIDTH", "");
                              textWriter.WriteString(anchBanda.ToString());
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_RF_BWIDTH_DUNIT", "");
                                textWriter.WriteString("kHz");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1520");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();
                        }
                    }
                }

                //XML para escribir Equipos
                auxGuardarId = "";

                // Writes one EQUIPMENT per equipment identifier. It uses the same last-written
                // suppression as the emission loop, keyed on Eq_id, and skips entries with a null
                // Eq_id or no matching NEquipo.
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    foreach (var equip in Persistencia.Lista4A)
                    {
                        if (ids.Eq_id != null && ids.Equipo == equip.NEquipo)
                        {
                            if (auxGuardarId != ids.Eq_id)
                            {
                                auxGuardarId = ids.Eq_id;

                                textWriter.WriteStartElement("", "EQUIPMENT", "");

                                textWriter.WriteStartElement("", "EQ_ID", "");
                                    textWriter.WriteString(auxGuardarId);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQP_ID", "");
                                    // EQP_EQP_ID links the logical equipment to the EQUIP_PHYSICAL
                                    // record with the same Eqp_id written below.
                                    textWriter.WriteString(ids.Eqp_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AP_AP_ID", "");
                                    textWriter.WriteString("10410");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_EQUIP_TYPE", "");
                                    // The equipment type comes from the station entry's
                                    // Equip_type, which decides whether the receiver or the
                                    // transmitter section writes a record for it.
                                    textWriter.WriteString(ids.Equip_type);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_COMMENT", "");
                                    // Power from the matched Lista4A entry goes into EQ_COMMENT
                                    // with a decimal comma turned into a dot; a null Potencia
                                    // throws.
                                    textWriter.WriteString(equip.Potencia.Replace(",", "."));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_MODULATION", "");
                                    textWriter.WriteString(equip.Modulacion);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_RF_BWIDTH", "");
                                    textWriter.WriteString(anchBanda.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_RF_BWIDTH_DUNIT", "");
                                    textWriter.WriteString("kHz");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_IF_DUNIT", "");
                                    textWriter.WriteString("Hz");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", "");
                                    textWriter.WriteString("MBit/s");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1520");
                                textWriter.WriteEndElement();
                                textWriter.WriteEndElement();
                            }

                            // This check sits outside the auxGuardarId test. For an entry with
                            // Eq_id 2393, the extra EQUIPMENT with fixed EQ_ID 2397 and type R is
                            // written once per matching Lista4A entry, even when the regular
                            // record was suppressed. 2397 is the identifier that the companion
                            // configuration, frequency and receiver records point to.
                            if (ids.Eq_id == "2393") //XML Temporal
                            {
                                textWriter.WriteStartElement("", "EQUIPMENT", ""); 

                                    textWriter.WriteStartElement("", "EQ_ID", ""); 
                                        textWriter.WriteString("2397"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_EQP_ID", ""); 
                                        // The extra record reuses the triggering entry's Eqp_id,
                                        // and copies power and modulation from the same Lista4A
                                        // match.
                                        textWriter.WriteString(ids.Eqp_id);
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "AP_AP_ID", ""); 
                                        textWriter.WriteString("10410"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_CRDATE", ""); 
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_LWRDATE", ""); 
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_EQUIP_TYPE", ""); 
                                        textWriter.WriteString("R"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_COMMENT", ""); 
                                        textWriter.WriteString(equip.Potencia.Replace(",", ".")); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_MODULATION", ""); 
                                        textWriter.WriteString(equip.Modulacion); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_RF_BWIDTH", ""); 
                                        textWriter.WriteString(anchBanda.ToString()); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_RF_BWIDTH_DUNIT", ""); 
                                        textWriter.WriteString("kHz"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_IF_DUNIT", ""); 
                                        textWriter.WriteString("Hz"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", ""); 
                                        textWriter.WriteString("MBit/s"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                                        textWriter.WriteString("1520"); 
                                    textWriter.WriteEndElement(); 
                                textWriter.WriteEndElement();
                            }
                        }
                    }
                }

                //XML para escribir Equipamiento Fijo
                auxGuardarId = "";

                // Writes one EQUIP_PHYSICAL per physical equipment identifier on the fixed side,
                // dropping only consecutive repeats of Eqp_id. A null Eqp_id is not filtered here:
                // the first such entry differs from the empty auxGuardarId and is written, and
                // later consecutive nulls are then dropped.
                foreach (var ids in auxRepetidoraYFija)
                {
                    foreach (var equip in Persistencia.Lista4A)
                    {
                        if (ids.Equipo == equip.NEquipo)
                        {
                            if (auxGuardarId != ids.Eqp_id)
                            {
                                auxGuardarId = ids.Eqp_id;

                                textWriter.WriteStartElement("", "EQUIP_PHYSICAL", ""); 

                                    textWriter.WriteStartElement("", "EQP_ID", ""); 
                                        textWriter.WriteString(auxGuardarId); 
                                    textWriter.WriteEndElement(); 

                                    // TCS_TCS_ID links the physical equipment to the TEC_COMP_SITE
                                    // record with the same Tcs_id.
                                    textWriter.WriteStartElement("", "TCS_TCS_ID", ""); 
                                        textWriter.WriteString(ids.Tcs_id); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_CRDATE", ""); 
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_LWRDATE", ""); 
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                                    textWriter.WriteEndElement();
                                    string auxTipo = string.Empty; ;
                                    // The type code comes from the Lista4A Tipo text. Repetidor
                                    // gives RP, and Fija, Móvil or null give FX. Any other text,
                                    // Portátil included, leaves EQP_EQUIP_TYPE empty.
                                    if (equip.Tipo == "Repetidor")
                                    {
                                        auxTipo = "RP";
                                    } 
                                    
                                    if (equip.Tipo == "Fija" ||equip.Tipo == null || equip.Tipo == "Móvil")
                                    {
                                        auxTipo = "FX";
                                    }

                                    textWriter.WriteStartElement("", "EQP_EQUIP_TYPE", ""); 
                                        textWriter.WriteString(auxTipo); 
                                    textWriter.WriteEndElement(); 

                                    // The identifier, manufacturer and model are copied from the
                                    // matched Lista4A entry as stored.
                                    textWriter.WriteStartElement("", "EQP_EQUIP_IDENT", ""); 
                                        textWriter.WriteString(equip.Codigo); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_EQUIP_PROD", ""); 
                                        textWriter.WriteString(equip.Marca); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_EQUIP_MODEL", ""); 
                                        textWriter.WriteString(equip.Modelo); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", ""); 
                                        textWriter.WriteString("W"); 
                                    textWriter.WriteEndElement(); 

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                                        textWriter.WriteString("1520"); 
                                    textWriter.WriteEndElement(); 

                                textWriter.WriteEndElement();
                            }
                        }
                    }
                }

                //XML para escribir Equipamiento Movil
                auxGuardarId = "";
                int contador = 1;//Contador para los nombres de las tcs correspondientes a móviles y portátiles

                // The mobile side follows the same pattern and suppression, with its own type
                // mapping and an extra EQP_TYPE_APROV_NO element; auxGuardarId starts empty again
                // for this loop.
                foreach (var ids in auxMovilPortatil)
                {
                    foreach (var equip in Persistencia.Lista4A)
                    {
                        if (ids.Equipo == equip.NEquipo)
                        {
                            if (auxGuardarId != ids.Eqp_id)
                            {
                                auxGuardarId = ids.Eqp_id;

                                textWriter.WriteStartElement("", "EQUIP_PHYSICAL", "");

                                    textWriter.WriteStartElement("", "EQP_ID", "");
                                        textWriter.WriteString(auxGuardarId);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_TCS_ID", "");
                                        textWriter.WriteString(ids.Tcs_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_CRDATE", "");
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_LWRDATE", "");
                                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    string auxTipo = string.Empty;

                                    // Portátil gives PT, Móvil gives MOBILE and an empty Tipo
                                    // gives FX. Null or any other text, Repetidor and Fija
                                    // included, leaves the type empty. Matching is exact, accents
                                    // included.
                                    if (equip.Tipo == "Portátil")
                                    {
                                        auxTipo = "PT";
                                    }

                                    if (equip.Tipo == "Móvil")
                                    {
                                        auxTipo = "MOBILE";
                                    }

                                    if (equip.Tipo == "")
                                    {
                                        auxTipo = "FX";
                                    }

                                    textWriter.WriteStartElement("", "EQP_EQUIP_TYPE", "");
                                        textWriter.WriteString(auxTipo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_IDENT", "");
                                        textWriter.WriteString(equip.Codigo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_PROD", "");
                                        textWriter.WriteString(equip.Marca);
                                    textWriter.WriteEndElement();

                                    // Only mobile-side physical equipment carries
                                    // EQP_TYPE_APROV_NO, always with the value 1.
                                    textWriter.WriteStartElement("", "EQP_TYPE_APROV_NO", ""); 
                                        textWriter.WriteString("1"); 
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_MODEL", "");
                                        textWriter.WriteString(equip.Modelo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", "");
                                        textWriter.WriteString("W");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                        textWriter.WriteString("1520");
                                    textWriter.WriteEndElement();

                                textWriter.WriteEndElement();
                            }
                        }
                    }
                  }

                //XML para describir el Receptor
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    int cont2 = 1;

                    // A receiver record is written for each R entry with an Erx_id, with no
                    // deduplication. EQ_EQ_ID links it to the entry's equipment.
                    if (ids.Equip_type=="R" && ids.Erx_id!=null)
                    {
                        textWriter.WriteStartElement("", "EQUIP_RECEIVER", "");

                        textWriter.WriteStartElement("", "ERX_ID", "");
                          textWriter.WriteString(ids.Erx_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                          textWriter.WriteString(ids.Eq_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_CRDATE", "");
                          textWriter.WriteString("2013-07-13T14:48:25-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_LWRDATE", "");
                          textWriter.WriteString("2013-07-27T11:23:24-05:00");
                        textWriter.WriteEndElement();

                        // The path loss and minimum sensitivity values and their units are fixed
                        // literals shared by every receiver record.
                        textWriter.WriteStartElement("", "ERX_MPL", "");
                        textWriter.WriteString("0.00000000000000245");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_MPL_DUNIT", "");
                          textWriter.WriteString("dBm");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_MIN_SENSE", "");
                        textWriter.WriteString("0.0010839269140212");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_MIN_SENSE_DUNIT", "");
                          textWriter.WriteString("uV");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                          textWriter.WriteString("1520");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();


                        
                    }
                   
                    // A transmitter entry whose Etx_id is the literal 2395 adds a receiver record
                    // with fixed ERX_ID 2399 on equipment 2397, the extra EQUIPMENT written in the
                    // equipment section.
                    if (ids.Equip_type == "T" && ids.Etx_id == "2395" && cont2==1)
                    {
                        textWriter.WriteStartElement("", "EQUIP_RECEIVER", "");

                        textWriter.WriteStartElement("", "ERX_ID", ""); 
                          textWriter.WriteString("2399"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "EQ_EQ_ID", ""); 
                          textWriter.WriteString("2397");
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ERX_CRDATE", ""); 
                          textWriter.WriteString("2013-07-13T14:48:25-05:00");
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ERX_LWRDATE", ""); 
                          textWriter.WriteString("2013-07-27T11:23:24-05:00"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ERX_MPL", ""); 
                          textWriter.WriteString("0.00000000000000245"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ERX_MPL_DUNIT", ""); 
                          textWriter.WriteString("dBm"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ERX_MIN_SENSE", "");
                        textWriter.WriteString("0.0010839269140212");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ERX_MIN_SENSE_DUNIT", ""); 
                          textWriter.WriteString("uV"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                          textWriter.WriteString("1520"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteEndElement();

                        cont2++;
                    }
                }


                //XML para describir el Transmisor
                foreach (var ids in Persistencia.CircuitosIds5A[cir].ListaDatosPorEstacion)
                {
                    // Writes one EQUIP_TRANSMITTER per T entry with an Etx_id, again with no
                    // deduplication.
                    if (ids.Equip_type=="T" && ids.Etx_id!=null)
                    {
                        textWriter.WriteStartElement("", "EQUIP_TRANSMITTER", "");

                        textWriter.WriteStartElement("", "ETX_ID", "");
                          textWriter.WriteString(ids.Etx_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                          textWriter.WriteString(ids.Eq_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ETX_CRDATE", "");
                          textWriter.WriteString("2013-07-13T14:48:25-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ETX_LWRDATE", "");
                          textWriter.WriteString("2013-07-27T11:23:24-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ETX_POW_TYPE", "");
                          textWriter.WriteString("I");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ETX_EQ_OUTPUT", "");
                        // The output power is copied from the circuit's first Lista5A entry
                        // exactly as stored, without the comma replacement used elsewhere, so
                        // every transmitter in the circuit reports the same value.
                        textWriter.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].PotenciaSalida);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ETX_EQ_OUTPUT_DUNIT", "");
                          textWriter.WriteString("W");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                          textWriter.WriteString("1520");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();
                    }
                }

                //-----------------------------------------------------

                //XML para describir la Licencia
            string uso = funciones.ValorUsoFrecuencias();

            // uso and tipo come from Funciones calls that take no arguments from this method;
            // their results become LI_PAY_CATEGORY and LI_CAT.
            string tipo = funciones.ValorTipoUsoMt();

            // LICENCE is written once. LI_ID repeats the literal used for AP_ID and LI_LI_ID, and
            // AD_AD_ID points at the licensee ADDRESS through the IdConsecionario written there as
            // AD_ID.
            textWriter.WriteStartElement("", "LICENCE", "");

                textWriter.WriteStartElement("", "LI_ID", ""); 
                    textWriter.WriteString("10410"); 
                textWriter.WriteEndElement(); 

                textWriter.WriteStartElement("", "AD_AD_ID", ""); 
                    textWriter.WriteString(Persistencia.Lista1A[0].IdConsecionario); 
                textWriter.WriteEndElement();
                // LI_REQ_DATE is written only when FechaTramite is non-empty. A fixed time of day
                // and UTC offset are appended to it, so the stored value must hold the date part
                // alone for the result to read as one timestamp.
                if (Persistencia.Lista1A[0].FechaTramite != null)
                {
                    if (Persistencia.Lista1A[0].FechaTramite != "")
                    {
                        textWriter.WriteStartElement("", "LI_REQ_DATE", "");
                        textWriter.WriteString(Persistencia.Lista1A[0].FechaTramite + "T12:00:00-05:00");
                        textWriter.WriteEndElement();
                    }
                }
                textWriter.WriteStartElement("", "LI_PAY_CATEGORY", "");
                    textWriter.WriteString(uso);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("", "LI_CAT", "");
                    textWriter.WriteString(tipo);
                textWriter.WriteEndElement();

                // Only a "Frecuencias Temporales" request carries a licence period, written as a
                // fixed period with its category and unit 1. Every other request has unit 6.
                if (Persistencia.Lista1A[0].ObjetoSolicitud == "Frecuencias Temporales")
                {
                    textWriter.WriteStartElement("", "LI_PERIOD", "");
                    textWriter.WriteString("90");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "LI_PERIOD_CAT", ""); 
                    textWriter.WriteString("T"); 
                    textWriter.WriteEndElement(); 

                    textWriter.WriteStartElement("", "LI_PERIOD_UNIT", "");
                    textWriter.WriteString("1");
                    textWriter.WriteEndElement();
                }
                else
                {
                textWriter.WriteStartElement("", "LI_PERIOD_UNIT", ""); 
                    textWriter.WriteString("6"); 
                textWriter.WriteEndElement(); 
                }

                textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                    textWriter.WriteString("1520"); 
                textWriter.WriteEndElement(); 

            textWriter.WriteEndElement();

                //-----------------------------------------------------

                //XML para describir la Estructura

                string auxGuardarIdEs = string.Empty;

                // Same suppression as the address loop: only a structure equal to the last one
                // written is skipped, so A, A, B, A yields three SITE_DATA records. The index i
                // points into auxListaEstructuras2A.
                foreach (string auxAlt in auxPpalOAlt)
                {
                    for (int i = 0; i < auxListaEstructuras2A.Count; i++)
                    {
                        if (auxListaEstructuras2A[i].RegistroEstructura == auxAlt && auxAlt!=auxGuardarIdEs)
                        {
                            auxGuardarIdEs = auxAlt;

                            // provCantTmp is computed from the structure before the record opens
                            // and becomes SID_LOC.
                            string provCantTmp = funciones.ValorEstructura(auxListaEstructuras2A[i]);
                            textWriter.WriteStartElement("", "SITE_DATA", ""); 

                                // SID_ID is the structure's SidId, which the per-structure ADDRESS
                                // writes as SID_SID_ID.
                                textWriter.WriteStartElement("", "SID_ID", ""); 
                                    textWriter.WriteString(auxListaEstructuras2A[i].SidId);
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_CRDATE", ""); 
                                    textWriter.WriteString("2013-07-12T14:54:02-05:00"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_LWRDATE", ""); 
                                    textWriter.WriteString("2013-07-12T14:54:02-05:00"); 
                                textWriter.WriteEndElement(); 

                                // Degrees, minutes and seconds of both coordinates pass through
                                // ReemplazarComas before they are written.
                                textWriter.WriteStartElement("", "SID_LONG_DEG", "");
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].GradoLongitud));
                                textWriter.WriteEndElement();

                            // The longitude hemisphere is always W, while the latitude hemisphere
                            // is copied from UbicacionLatitud.
                            textWriter.WriteStartElement("", "SID_LONG_E_W", "");
                                textWriter.WriteString("W");
                            textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LONG_MIN", "");
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].MinutoLongitud));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LONG_SEC", "");
                                    // Seconds pass through ReemplazarComas and then lose every
                                    // apostrophe, so a value typed with a seconds mark keeps only
                                    // the number.
                                    textWriter.WriteString(funciones.ReemplazarComas((auxListaEstructuras2A[i].SegundoLongitud)).Replace("'", ""));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LAT_DEG", "");
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].GradoLatitud)); 
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LAT_N_S", ""); 
                                    textWriter.WriteString(auxListaEstructuras2A[i].UbicacionLatitud); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_LAT_MIN", "");
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].MinutoLatitud));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LAT_SEC", "");
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].SegundoLatitud).Replace("'","")); 
                                textWriter.WriteEndElement();

                                // The height from AlturaEstructura goes through the same comma
                                // handling as the coordinates.
                                textWriter.WriteStartElement("", "SID_H_NN", ""); 
                                    textWriter.WriteString(funciones.ReemplazarComas(auxListaEstructuras2A[i].AlturaEstructura)); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_LOC", ""); 
                                    textWriter.WriteString(provCantTmp); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_COMMENT", ""); 
                                    textWriter.WriteString("OK"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_IS_ARCHIVE", ""); 
                                    textWriter.WriteString("N"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_COST_CATEGORY", ""); 
                                    textWriter.WriteString("1"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_CAT1", ""); 
                                    textWriter.WriteString("1"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "SID_NOISE_CODE", ""); 
                                    textWriter.WriteString("3"); 
                                textWriter.WriteEndElement();

                                // SID_SITE_IDENT is written only when CodigoEstructura is longer
                                // than four characters: a five-character code is written and a
                                // four-character one is left out. A null code throws.
                                string aux_SID_SITE_IDENT = auxListaEstructuras2A[i].CodigoEstructura;
                                if (aux_SID_SITE_IDENT.Length > 4)
                                {
                                    textWriter.WriteStartElement("", "SID_SITE_IDENT", "");
                                    textWriter.WriteString(auxListaEstructuras2A[i].CodigoEstructura);
                                    textWriter.WriteEndElement();
                                }
                                textWriter.WriteStartElement("", "SID_LONG", "");
                                // The decimal coordinates come from ConvertirLongitud and
                                // ConvertirLatitud. Their ToString output follows the current
                                // culture and then passes through ReemplazarComas, like the
                                // degree, minute and second fields.
                                textWriter.WriteString(funciones.ReemplazarComas(funciones.ConvertirLongitud(auxListaEstructuras2A[i]).ToString()));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_LAT", "");
                                textWriter.WriteString(funciones.ReemplazarComas(funciones.ConvertirLatitud(auxListaEstructuras2A[i]).ToString()));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                                    textWriter.WriteString("1520");
                                textWriter.WriteEndElement(); 
                            textWriter.WriteEndElement();
                        }
                    }
                }

                //-----------------------------------------------------
               
                //XML para describir la Compatibilidad Técnica
                textWriter.WriteStartElement("", "TEC_COMP_COMMON", ""); 

                    // TEC_COMP_COMMON is a single record with fixed identifiers; only the network
                    // name and service type depend on the circuit.
                    textWriter.WriteStartElement("", "TCC_ID", ""); 
                        textWriter.WriteString("17728");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_AP_ID", ""); 
                        textWriter.WriteString("10410");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "TCC_CRDATE", ""); 
                        textWriter.WriteString("2013-07-27T11:23:24-05:00"); 
                    textWriter.WriteEndElement(); 

                    textWriter.WriteStartElement("", "TCC_LWRDATE", ""); 
                        textWriter.WriteString("2013-07-27T11:23:24-05:00"); 
                    textWriter.WriteEndElement(); 

                // Only the exact text Símplex, accent included, in the circuit's first Lista5A
                // entry selects network 1 and type Simplex. Any other operating mode gives network
                // 2 and NA.
                if (Persistencia.Circuitos5A[cir].Lista5A[0].ModoOperacion=="Símplex") 
                    {
                        textWriter.WriteStartElement("", "TCC_NW_NAME", "");
                        textWriter.WriteString("1");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCC_NW_SERVICE_TYPE", "");
                        textWriter.WriteString("Simplex");
                        textWriter.WriteEndElement();
                    }
                    else
                    {
                        textWriter.WriteStartElement("", "TCC_NW_NAME", "");
                        textWriter.WriteString("2");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCC_NW_SERVICE_TYPE", "");
                        textWriter.WriteString("NA");
                        textWriter.WriteEndElement();
                    }

                    textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                        textWriter.WriteString("1520"); 
                    textWriter.WriteEndElement(); 
                textWriter.WriteEndElement();

                //-----------------------------------------------------

                //XML para la Compatibilidad TCS
                auxGuardarId = "";
                // Separate running numbers name repeater, fixed, mobile and portable sites.
                // AuxCantonRepetidora works as a one-shot flag: it starts at 1, and any increment
                // turns off the later TCS_AREA_DESC checks for fixed and mobile sites.
                int countRep = 1;
                int countFijo = 1;
                int countMovil = 1;
                int countPortatil = 1;
                int AuxCantonRepetidora = 1;

                // Writes TEC_COMP_SITE records for the fixed side. Each fixed or repeater entry is
                // paired with every Lista2A structure whose TcsId equals its Tcs_id, and
                // auxGuardarId stops consecutive repeats of a Tcs_id from producing a second
                // record. An entry whose Tcs_id matches no structure gets no site record.
                foreach (var ids in auxRepetidoraYFija)
                {
                    foreach (var esp in Persistencia.Lista2A)
                    {
                        if (ids.Tcs_id == esp.TcsId)
                        {
                            if (ids.Tcs_id != auxGuardarId)
                            {

                                auxGuardarId = ids.Tcs_id;

                                textWriter.WriteStartElement("", "TEC_COMP_SITE", "");

                                textWriter.WriteStartElement("", "TCS_ID", "");
                                textWriter.WriteString(ids.Tcs_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AP_AP_ID", "");
                                textWriter.WriteString("10410");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "SID_SID_ID", "");
                                // SID_SID_ID and AD_AD_ID_SI come from the station entry and tie
                                // the site to its SITE_DATA and ADDRESS records. Only fixed-side
                                // sites carry them.
                                textWriter.WriteString(ids.Sid_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AD_AD_ID_SI", "");
                                textWriter.WriteString(ids.Ad_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "TCS_CRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:54-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "TCS_LWRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "TCS_TYPE", "");
                                textWriter.WriteString("1");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "TCS_NUM", "");
                                textWriter.WriteString("1");
                                textWriter.WriteEndElement();

                                // A repeater name appends its count after "- 0", so count 1 gives
                                // REPETIDOR- 01 and count 12 gives REPETIDOR- 012. Every repeater
                                // site carries the province of the circuit's first Lista5A entry
                                // as TCS_AREA_DESC, and raises AuxCantonRepetidora, which keeps
                                // that element off every fixed or mobile site that follows.
                                if (ids.Tipo_Estacion == "REPETIDOR")
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", "");
                                    textWriter.WriteString(ids.Tipo_Estacion + "- 0" + countRep);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_REF_NUMBER", "");
                                        // The reference number is the plain count formatted with
                                        // the invariant culture, so it never picks up group
                                        // separators.
                                        textWriter.WriteString(countRep.ToString(CultureInfo.InvariantCulture));
                                    textWriter.WriteEndElement();


                                    textWriter.WriteStartElement("", "TCS_AREA_DESC", "");
                                        textWriter.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia);
                                    textWriter.WriteEndElement();

                                    AuxCantonRepetidora++;

                                    countRep++;
                                }

                                // Fixed sites are named like repeaters: FIJA- 01, FIJA- 02 and so
                                // on. A fixed site gets TCS_AREA_DESC only while
                                // AuxCantonRepetidora is still 1, that is when no repeater and no
                                // earlier fixed site has been written, so a fixed site listed
                                // before any repeater can carry it.
                                if (ids.Tipo_Estacion == "FIJA")
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", "");
                                    textWriter.WriteString(ids.Tipo_Estacion + "- 0" + countFijo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_REF_NUMBER", "");
                                    textWriter.WriteString(countFijo.ToString(CultureInfo.InvariantCulture));
                                    textWriter.WriteEndElement();

                                    countFijo++;

                                    if (AuxCantonRepetidora == 1)
                                    {
                                        textWriter.WriteStartElement("", "TCS_AREA_DESC", "");
                                            textWriter.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia);
                                        textWriter.WriteEndElement();
                                        AuxCantonRepetidora++;
                                    }
                                }

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1520");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();
                            }
                        }
                    }
                }

                // Mobile and portable sites follow. auxGuardarId still holds the last fixed-side
                // Tcs_id here, so a first mobile entry with that same Tcs_id is skipped. These
                // records carry TCS_NUM 2 and no SID_SID_ID or AD_AD_ID_SI, and entries with a
                // null Tcs_id are skipped.
                foreach (var ids in auxMovilPortatil)
                {
                    if (ids.Tcs_id != null)//Repetir la Estructura para móviles
                    {
                        if (ids.Tcs_id != auxGuardarId)
                        {
                            auxGuardarId = ids.Tcs_id;

                            textWriter.WriteStartElement("", "TEC_COMP_SITE", ""); 

                                textWriter.WriteStartElement("", "TCS_ID", ""); 
                                    textWriter.WriteString(ids.Tcs_id); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "AP_AP_ID", ""); 
                                    textWriter.WriteString("10410"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "TCS_CRDATE", ""); 
                                    textWriter.WriteString("2013-07-13T14:46:54-05:00"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "TCS_LWRDATE", ""); 
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "TCS_TYPE", ""); 
                                    textWriter.WriteString("1"); 
                                textWriter.WriteEndElement(); 

                                textWriter.WriteStartElement("", "TCS_NUM", ""); 
                                    textWriter.WriteString("2"); 
                                textWriter.WriteEndElement(); 

                            if (ids.Tipo_Estacion == "MOVIL")
                            {
                                // Mobile names are zero-padded to three digits: count 7 gives
                                // MOVIL- 007, 42 gives MOVIL- 042 and 123 gives MOVIL- 123. Only a
                                // mobile whose count is below 10 can take TCS_AREA_DESC, and only
                                // while AuxCantonRepetidora is still 1.
                                if (countMovil < 10)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", ""); 
                                        textWriter.WriteString(ids.Tipo_Estacion + "- 00" + countMovil); 
                                    textWriter.WriteEndElement(); 

                                    if (AuxCantonRepetidora == 1)
                                    {
                                        textWriter.WriteStartElement("", "TCS_AREA_DESC", ""); 
                                            textWriter.WriteString(Persistencia.Circuitos5A[cir].Lista5A[0].Provincia); 
                                        textWriter.WriteEndElement();
                                        AuxCantonRepetidora++;                                    
                                    }
                                }

                                if (countMovil >= 10 && countMovil < 100)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", ""); 
                                        textWriter.WriteString(ids.Tipo_Estacion + "- 0" + countMovil); 
                                    textWriter.WriteEndElement(); 
                                }

                                else if (countMovil >= 100)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", "");
                                        textWriter.WriteString(ids.Tipo_Estacion + "- " + countMovil);
                                    textWriter.WriteEndElement();
                                }

                                textWriter.WriteStartElement("", "TCS_REF_NUMBER", "");
                                    textWriter.WriteString(countMovil.ToString(CultureInfo.InvariantCulture));
                                textWriter.WriteEndElement();
                                
                                // TCS_MMSI with the value G is added for a mobile whose Ean_id is
                                // the literal 2391, except in the first circuit, where cir is 0.
                                if(ids.Ean_id=="2391" && cir!=0)
                                {
                                    textWriter.WriteStartElement("", "TCS_MMSI", ""); 
                                    textWriter.WriteString("G"); 
                                    textWriter.WriteEndElement(); 
                                }


                                countMovil++;
                            }

                            if (ids.Tipo_Estacion == "PORTATIL")
                            {
                                // Portable names use the same three-digit padding from their own
                                // counter, giving PORTATIL- 001 and so on; portable sites never
                                // carry TCS_AREA_DESC.
                                if (countPortatil < 10)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", ""); 
                                        textWriter.WriteString(ids.Tipo_Estacion + "- 00" + countPortatil); 
                                    textWriter.WriteEndElement(); 
                                }

                                if (countPortatil >= 10 && countPortatil < 100)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", ""); 
                                        textWriter.WriteString(ids.Tipo_Estacion + "- 0" + countPortatil); 
                                    textWriter.WriteEndElement(); 
                                }

                                else if (countPortatil >= 100)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", ""); 
                                        textWriter.WriteString(ids.Tipo_Estacion + "- " + countPortatil); 
                                    textWriter.WriteEndElement(); 
                                }

                                textWriter.WriteStartElement("", "TCS_REF_NUMBER", ""); 
                                    textWriter.WriteString(countPortatil.ToString(CultureInfo.InvariantCulture)); 
                                textWriter.WriteEndElement(); 

                                countPortatil++;
                            }

                            textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                                textWriter.WriteString("1520"); 
                            textWriter.WriteEndElement(); 

                            textWriter.WriteEndElement();

                        }
                    }
                }

                //------------XML para describir la Clase de Servicio-------------------
                int cuentaTcsc_ID = 123;
                
                // auxGuardarId starts again for each service class loop, so the last site written
                // above still gets its record.
                auxGuardarId = "";
                foreach (var ids in auxMovilPortatil)
                {
                    // Writes one TEC_COMP_SRV_CLS with category MA for each mobile-side Tcs_id,
                    // skipping nulls and consecutive repeats. TCSC_ID counts up from 123 and
                    // carries on into the fixed-side loop: two mobile sites and then one fixed
                    // site give 123 and 124 with MA and 125 with AX.
                    if (ids.Tcs_id != null && ids.Tcs_id != auxGuardarId)
                    {
                        auxGuardarId = ids.Tcs_id;

                        textWriter.WriteStartElement("", "TEC_COMP_SRV_CLS", ""); 

                        textWriter.WriteStartElement("", "TCSC_ID", ""); 
                            textWriter.WriteString(cuentaTcsc_ID.ToString()); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCS_TCS_ID", ""); 
                            textWriter.WriteString(ids.Tcs_id); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_CRDATE", ""); 
                            textWriter.WriteString("2013-07-13T14:46:54-05:00"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_LWRDATE", ""); 
                            textWriter.WriteString("2013-07-13T14:46:59-05:00"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_S_CAT", ""); 
                            textWriter.WriteString("MA"); 
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                            textWriter.WriteString("1520"); 
                        textWriter.WriteEndElement(); 
                    textWriter.WriteEndElement();

                    cuentaTcsc_ID++;
                    }
                }

                auxGuardarId = "";
                // Fixed and repeater sites get category AX, with TCSC_ID continuing from where the
                // mobile loop stopped and the same null and consecutive-repeat skipping.
                foreach (var ids in auxRepetidoraYFija)
                {
                    if (ids.Tcs_id != null && ids.Tcs_id != auxGuardarId)
                    {
                        auxGuardarId = ids.Tcs_id;

                        textWriter.WriteStartElement("", "TEC_COMP_SRV_CLS", ""); 

                        textWriter.WriteStartElement("", "TCSC_ID", ""); 
                        textWriter.WriteString(cuentaTcsc_ID.ToString());
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCS_TCS_ID", ""); 
                        textWriter.WriteString(ids.Tcs_id);
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_CRDATE", ""); 
                            textWriter.WriteString("2013-07-13T14:46:54-05:00");
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_LWRDATE", ""); 
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "TCSC_S_CAT", ""); 
                            textWriter.WriteString("AX");
                        textWriter.WriteEndElement(); 

                        textWriter.WriteStartElement("", "ACD_ACD_ID", ""); 
                            textWriter.WriteString("1520");
                        textWriter.WriteEndElement(); 
                    textWriter.WriteEndElement();

                    cuentaTcsc_ID++;
                    }
                }

                // Closing the root ends the document, and Flush pushes any buffered output to the
                // file before the finally block closes it.
                textWriter.WriteEndElement();//SPECTRAPLUS

                textWriter.Flush();
            }

            catch(Exception ex)
            {
                // The full exception text goes to the console, and throw rethrows the same
                // exception with its stack trace intact.
                Console.WriteLine("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                if(textWriter!=null)
                {
                    // AsociacionIds is cleared whenever the writer was created, whether the export
                    // succeeded or failed, and the writer is closed in the same step.
                    Persistencia.AsociacionIds.Clear();
                    textWriter.Close();
                }
            }
        }
    }
}
