using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace App_Escritorio.Clases
{
    /// <summary>
    /// Holds no state besides the last output path. Everything it writes is read from static
    /// Persistencia collections and from a Funciones helper created on each call, so the export
    /// reflects whatever those collections contain at the moment ImprimirMdbaEnlaces runs.
    /// </summary>
    class XML_MDBA
    {
        /// <summary>
        /// Set to the path on every call and used only to open the writer; it keeps the most recent
        /// path after the call returns.
        /// </summary>
        string _mStrFileName;
        
        /// <summary>
        /// Writes the whole document in one pass under a single root. It reads
        /// Persistencia.Lista1B[0] for the concessionaire, Lista2A for structures, Lista3A for
        /// antennas, Lista4A for equipment, AsociarIds9A for point-to-point links, and
        /// CircuitosIds9B with Circuito9B for circuits. Lista1B must hold at least one entry, since
        /// index 0 is read without a check and an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public void ImprimirMdbaEnlaces(string path)
        {
            // Declared outside the try so the finally block can reach it; it is assigned before
            // the try begins, so it is non-null in every path that reaches the finally.
            System.Xml.XmlTextWriter textWriter = null;
            _mStrFileName = path;
                // Creates the file at the path, replacing any existing file; passing null as the
                // encoding makes XmlTextWriter write UTF-8. This runs before the try, so if the
                // file cannot be opened the exception leaves the method without the console log
                // and without clearing AsociacionIds.
                textWriter = new System.Xml.XmlTextWriter(_mStrFileName, null);
                // Everything from building the helper lists to the last element runs inside this
                // try, so a failure in any Funciones call or any list lookup is logged by the
                // catch and still reaches the finally.
                try
                {
                // One Funciones instance serves the whole export; later steps read its FreqLo and
                // FreqUp after calling ValorFrecuenciaMdba, so those reads depend on the most
                // recent call made on this same instance.
                Funciones objFunciones = new Funciones();
                string ObjSolicitud = objFunciones.ValorObjetoSolicitud();

                List<IdsPuntoPunto> ListaDeTransmisores = new List<IdsPuntoPunto>();
                List<IdsPuntoPunto> ListaDeReceptores = new List<IdsPuntoPunto>();

                List<IdsPuntoPunto> ListaFactorFin = new List<IdsPuntoPunto>();
                List<IdsPuntoPunto> ListaFactorInicio = new List<IdsPuntoPunto>();
                // The 9B lists declared here are reassigned inside the circuit loops further down,
                // and each loop assigns its list before reading it, so contents left from an
                // earlier circuit or group are never what a later one writes.
                List<Ids9B> ListaFactorFinal = new List<Ids9B>();
                List<Ids9B> ListaFactorInic = new List<Ids9B>();

                List<Ids9B> ListaFactorFinal1 = new List<Ids9B>();
                List<Ids9B> ListaFactorInic1 = new List<Ids9B>();

                List<Clase_3A> listaMDBARemoveDuplicates = new List<Clase_3A>();
                List<Clase_2A> listaMdbaRemoveEstructuras = new List<Clase_2A>();

                // Lista3A is reduced through RemoveDuplicates for the EQUIP_ANTENNA group only;
                // both antenna-configuration groups further down still loop over the full
                // Persistencia.Lista3A.
                listaMDBARemoveDuplicates = objFunciones.RemoveDuplicates(Persistencia.Lista3A);
                // The reduced structure list feeds SITE_DATA only; the ADDRESS, TEC_COMP_SITE and
                // TEC_COMP_SRV_CLS groups read the full Persistencia.Lista2A, so those groups can
                // hold more elements than SITE_DATA.
                listaMdbaRemoveEstructuras = objFunciones.RemoveEstructures(Persistencia.Lista2A);
                // ListaFactorFin drives the point-to-point EQUIP_PHYSICAL group.
                ListaFactorFin = objFunciones.RemoveEquiposPp(Persistencia.AsociarIds9A);
                
                // Transmitters and receivers of the point-to-point links supply the
                // EQUIP_TRANSMITTER and EQUIP_RECEIVER rows. They are also searched by Etx_id and
                // Erx_id when each LINK_EQ picks its EQ_EQ_ID_TX and EQ_EQ_ID_RX.
                ListaDeTransmisores=objFunciones.TransmisoresPP();
                ListaDeReceptores=objFunciones.ReceptoresPP();
              
                // Produced by the same call on the same input as ListaFactorFin, this list drives
                // the point-to-point TEC_COMP_SITE group near the end.
                ListaFactorInicio = objFunciones.RemoveEquiposPp(Persistencia.AsociarIds9A);

                    // Indented output with six spaces per nesting level, since the writer's
                    // default indent character is a space.
                    textWriter.Formatting = System.Xml.Formatting.Indented;
                    textWriter.Indentation = 6;
                    // Namespace support is switched off before the first write, which is when
                    // XmlTextWriter allows the change. Every WriteStartElement call below passes
                    // an empty prefix and an empty namespace, as a writer with namespaces off
                    // requires.
                    textWriter.Namespaces = false;

                    // Writes the XML declaration; because no encoding object was given to the
                    // constructor, it carries no encoding attribute.
                    textWriter.WriteStartDocument();

                    // Root element; it stays open through every group and is closed by the last
                    // WriteEndElement before Flush, so every group below is one of its children.
                    textWriter.WriteStartElement("", "SPECTRAPLUS", "");

                    // The first ADDRESS element describes the concessionaire from Lista1B[0]; the
                    // structures get their own ADDRESS elements in the loop that follows.
                    textWriter.WriteStartElement("", "ADDRESS", "");

                    textWriter.WriteStartElement("", "AD_ID", "");
                    // IdConsecionario is written again as AD_AD_ID in LICENCE, so both elements
                    // carry the same identifier and must stay in step.
                    textWriter.WriteString(Persistencia.Lista1B[0].IdConsecionario);
                    textWriter.WriteEndElement();

                    // Creation and last-write stamps throughout the document are fixed literals,
                    // not the current time, so every export carries the same values whatever the
                    // input.
                    textWriter.WriteStartElement("", "AD_CRDATE", "");
                    textWriter.WriteString("2013-04-06T11:48:38-05:00");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_LWRDATE", "");
                    textWriter.WriteString("2013-07-27T11:11:56-05:00");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_COMPANY", "");
                    // Company, street, city and county are upper-cased with the current culture's
                    // rules. Each of these fields must be non-null, since ToUpper on null throws
                    // NullReferenceException and ends the export through the outer catch.
                    textWriter.WriteString(Persistencia.Lista1B[0].NombreEmpresa.ToUpper());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_STREET", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].DireccionEmpresa.ToUpper());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_CITY", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].CiudadEmpresa.ToUpper());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_COUNTY", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].ProvinciaEmpresa.ToUpper());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_DISTRICT", "");
                    // AD_DISTRICT reuses CiudadEmpresa, the same value already written as AD_CITY.
                    textWriter.WriteString(Persistencia.Lista1B[0].CiudadEmpresa.ToUpper());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_PHONE", "");
                    // Phone, e-mail, AD_MAN_NUMBER and the tax number are written unchanged;
                    // WriteString escapes characters such as & and <, so the text stays
                    // well-formed XML.
                    textWriter.WriteString(Persistencia.Lista1B[0].TelefonoEmpresa);
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_E_MAIL", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].MailRepresentante);
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_TYPE", "");
                    // The flags from AD_TYPE through AD_USE_STAMP are literals that do not depend
                    // on the input.
                    textWriter.WriteString("S");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_MAN_NUMBER", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].AdManNumber);
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_IS_ARCHIVE", "");
                    textWriter.WriteString("N");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_TAX_ADMIN_NUM", "");
                    textWriter.WriteString(Persistencia.Lista1B[0].Ruc);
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

                    /*---------------------------------------------------------------------*/

                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                    // Every top-level group in the document ends with ACD_ACD_ID holding this same
                    // literal, so changing it means changing each occurrence.
                    textWriter.WriteString("1989");
                    textWriter.WriteEndElement();

                    // Closes the concessionaire ADDRESS; every WriteStartElement in this method is
                    // paired with a WriteEndElement in the same block, which keeps the nesting
                    // balanced.
                    textWriter.WriteEndElement();

                    //    //         <Id_SID_SITE_VERIFY9>	ADDRESS

                    for (int i=0; i < Persistencia.Lista2A.Count; i++)
                    {
                        // One ADDRESS per Lista2A entry, in list order, taken from the full list
                        // rather than the reduced one; an empty Lista2A writes none.
                        textWriter.WriteStartElement("", "ADDRESS", "");

                        textWriter.WriteStartElement("", "AD_ID", "");
                        // IdEstructura and SidId come from the structure entry; SITE_DATA later
                        // writes a SidId as its SID_ID, which links the two elements.
                        textWriter.WriteString(Persistencia.Lista2A[i].IdEstructura);
                        textWriter.WriteEndElement();

                        /*---------------------------------------------------------------------*/
                        textWriter.WriteStartElement("", "SID_SID_ID", "");
                        textWriter.WriteString(Persistencia.Lista2A[i].SidId);
                        textWriter.WriteEndElement();
                        /*---------------------------------------------------------------------*/

                        textWriter.WriteStartElement("", "AD_CRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_LWRDATE", "");
                        textWriter.WriteString("2013-07-27T11:12:41-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_COMPANY", "");
                        // AD_COMPANY here is the concessionaire's name from Lista1B[0], written
                        // without the ToUpper used in the first ADDRESS.
                        textWriter.WriteString(Persistencia.Lista1B[0].NombreEmpresa);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_STREET", "");
                        textWriter.WriteString(Persistencia.Lista2A[i].Localidad.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_CITY", "");
                        // Parroquia fills both AD_CITY and AD_SUBURB, Canton goes to AD_DISTRICT
                        // and Provincia to AD_COUNTY. All are upper-cased, so each must be
                        // non-null.
                        textWriter.WriteString(Persistencia.Lista2A[i].Parroquia.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_COUNTY", "");
                        textWriter.WriteString(Persistencia.Lista2A[i].Provincia.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_DISTRICT", "");
                        textWriter.WriteString(Persistencia.Lista2A[i].Canton.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_SUBURB", "");
                        textWriter.WriteString(Persistencia.Lista2A[i].Parroquia.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_TYPE", "");
                        textWriter.WriteString("S");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "AD_IS_ARCHIVE", "");
                        textWriter.WriteString("N");
                        textWriter.WriteEndElement();
                        //----------------------------------------------------------------------------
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

                        /*---------------------------------------------------------------------*/

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        // Closes one structure ADDRESS before the next iteration opens another.
                        textWriter.WriteEndElement();
                    }

                    //            //        <ID_SID_SITE_VERIFY_FREQ9>	APPLICATION

                    /*---------------------------------------------------------------------*/
                    textWriter.WriteStartElement("", "APPLICATION", "");

                    // APPLICATION is written once, with fixed identifiers. Its AP_ID literal
                    // reappears as AP_AP_ID in EQUIPMENT, TEC_COMP_COMMON and TEC_COMP_SITE, and
                    // its LI_LI_ID literal reappears as LI_ID in LICENCE, so each pair must be
                    // changed together.
                    textWriter.WriteStartElement("", "AP_ID", "");
                    textWriter.WriteString("21433");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_ID_SRC_EXTERN", "");
                    textWriter.WriteString("AVIS");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "SV_SV_ID", "");
                    textWriter.WriteString("2");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "SS_SS_ID", "");
                    textWriter.WriteString("209");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "LI_LI_ID", "");
                    textWriter.WriteString("21432");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_NAME", "");
                    textWriter.WriteString("0021433");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_REQUEST_TYPE", "");
                    textWriter.WriteString("N");
                    textWriter.WriteEndElement();


                    // AP_REF_NUMBER is written only when NumeroTramite is neither null nor empty.
                    // The inner if has no braces of its own and governs the block below, so both
                    // tests must pass; a value made only of spaces still passes and is written.
                    if (!(Persistencia.Lista1B[0].NumeroTramite == null))
                      if (Persistencia.Lista1B[0].NumeroTramite != "")
                    {
                        textWriter.WriteStartElement("", "AP_REF_NUMBER", "");
                        textWriter.WriteString(Persistencia.Lista1B[0].NumeroTramite);
                        textWriter.WriteEndElement();
                    }

                    textWriter.WriteStartElement("", "AP_CATEGORY", "");
                    // AP_CATEGORY calls ValorObjetoSolicitud again at this point and writes its
                    // result as returned.
                    textWriter.WriteString(objFunciones.ValorObjetoSolicitud());
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_VERSION", "");
                    textWriter.WriteString("1");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_VERSION_SUB", "");
                    textWriter.WriteString("AVIS");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                    textWriter.WriteString("1989");
                    textWriter.WriteEndElement();


                    textWriter.WriteEndElement();

                    //        //     <ID_SID_SITE_VERIFY9A>	EQUIP_ANTENNA


                    for (int i = 0; i < listaMDBARemoveDuplicates.Count(); i++)
                    {
                        // A fresh two-item list for each antenna: index 0 holds FreqLo and index 1
                        // holds FreqUp, read right after ValorFrecuenciaMdba runs on the antenna's
                        // RangoFrecuencias.
                        List<long> frecuencias = new List<long>();

                        string rango = listaMDBARemoveDuplicates[i].RangoFrecuencias;

                        // The return value is not used. FreqLo and FreqUp are read from
                        // objFunciones on the next two lines, before any other call on the helper.
                        objFunciones.ValorFrecuenciaMdba(rango);

                        frecuencias.Add(objFunciones.FreqLo);
                        frecuencias.Add(objFunciones.FreqUp);

                        //--------------------------------------------------------------

                        string[] ganancia = listaMDBARemoveDuplicates[i].Ganancia.Split(' ');

                        // The line above splits Ganancia on single spaces. For "14,5 dbi" the
                        // parts are "14,5" and "dbi", giving EAN_GAIN 14.5 and EAN_REF_ANT I. Two
                        // spaces in a row produce an empty middle part, so "14,5  dbi" leaves
                        // ganancia[1] empty and no EAN_REF_ANT is written. A null Ganancia throws
                        // before this element opens.
                        textWriter.WriteStartElement("", "EQUIP_ANTENNA", "");

                        textWriter.WriteStartElement("", "EAN_ID", "");
                        // IdMarca becomes EAN_ID; the configuration groups below take their
                        // EAN_EAN_ID from each association's own Ean_id field, not from this list.
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].IdMarca);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_CRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:54-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_LWRDATE", "");
                        textWriter.WriteString("2013-07-23T09:08:22-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_NAME", "");
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].Modelo);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_TYPE", "");
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].Tipo.ToUpper());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_GAIN", "");
                        // Only the text before the first space is written, with its commas turned
                        // into dots: "3,5" becomes "3.5".
                        textWriter.WriteString(ganancia[0].Replace(",","."));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_MANUFACTURE", "");
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].Marca);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_VARIANT", "");
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].Impedancia);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_IS_ARCHIVE", "");
                        textWriter.WriteString("N");
                        textWriter.WriteEndElement();
                        

                        //-------------------------------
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
                            // The exception is rethrown unchanged and reaches the outer catch,
                            // which logs it and ends the export.
                            throw;
                        }
                        //------------------------------
                        textWriter.WriteStartElement("", "EAN_FREQ_GAIN", "");
                        // EAN_FREQ_GAIN takes the lower bound and EAN_FREQ_GAIN_RX the upper bound
                        // of the parsed range. A long's default string has no decimal or group
                        // separator, so no culture is passed here.
                        textWriter.WriteString(frecuencias[0].ToString());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_FREQ_GAIN_DUNIT", "");
                        textWriter.WriteString("MHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_FREQ_GAIN_RX", "");
                        textWriter.WriteString(frecuencias[1].ToString());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_FREQ_GAIN_RX_DUNIT", "");
                        textWriter.WriteString("MHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_COMMENT", "");
                        textWriter.WriteString("REF");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EAN_ANT_IDENT", "");
                        // EanIdent is written unchanged as EAN_ANT_IDENT, after the fixed
                        // EAN_COMMENT literal.
                        textWriter.WriteString(listaMDBARemoveDuplicates[i].EanIdent);
                        textWriter.WriteEndElement();

                        /*---------------------------------------------------------------------*/

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();
                    }

                    //        //        <ID_SID_SITE_VERIFY_FREQ9A>	EQUIP_ANTENNA_CONFIG

                    for (int i = 0; i < Persistencia.AsociarIds9A.Count; i++)
                    {
                        // Every pair of association and Lista3A entry is tested. An association
                        // whose Antena matches two Lista3A rows with the same Codigo yields two
                        // EQUIP_ANTENNA_CONFIG elements with the same EAC_ID, and one with no
                        // match yields none.
                        for (int j = 0; j < Persistencia.Lista3A.Count; j++)
                        {
                            if (Persistencia.AsociarIds9A[i].Antena == Persistencia.Lista3A[j].Codigo)
                            {
                                textWriter.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");

                                textWriter.WriteStartElement("", "EAC_ID", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Eac_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Eq_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAN_EAN_ID", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Ean_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAC_CRDATE", "");
                                textWriter.WriteString("2013-07-13T14:53:23-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAC_LWRDATE", "");
                                textWriter.WriteString("2013-07-13T14:53:24-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAC_AN_H", "");
                                // Height has its commas turned into dots: "25,5" is written as
                                // "25.5".
                                textWriter.WriteString(Persistencia.Lista3A[j].Altura.Replace(",","."));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EAC_AN_POL", "");
                                // Only the first character of Polarizacion is kept, so "Vertical"
                                // becomes "V". An empty Polarizacion makes Substring throw
                                // ArgumentOutOfRangeException, and a null one throws
                                // NullReferenceException.
                                textWriter.WriteString(Persistencia.Lista3A[j].Polarizacion.Substring(0,1));
                                textWriter.WriteEndElement();

                                // Azimuth and elevation are optional. Each is left out only when
                                // the field equals the empty string; a null field passes this test
                                // and is handed to ReemplazarComas.
                                if (Persistencia.Lista3A[j].Azimut!= string.Empty)
                                {
                                    textWriter.WriteStartElement("", "EAC_AN_AZI", "");
                                    textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.Lista3A[j].Azimut));
                                    textWriter.WriteEndElement();
                                }

                                if (Persistencia.Lista3A[j].Angulo != string.Empty)
                                {
                                    textWriter.WriteStartElement("", "EAC_AN_ELEV", "");
                                    textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.Lista3A[j].Angulo));
                                    textWriter.WriteEndElement();
                                }

                                /*---------------------------------------------------------------------*/

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();
                            }
                        }
                    }

                    //        //        <ID_SID_CIRC_VERIFY9B>	EQUIP_ANTENNA_CONFIG
                    for (int c = 0; c < Persistencia.CircuitosIds9B.Count; c++)
                    {
                        // The same configuration rows are written for circuits by looping over
                        // circuits, then each circuit's entries, then every Lista3A row. The
                        // output follows circuit order and, within a circuit, entry order.
                        for (int i = 0; i < Persistencia.CircuitosIds9B[c].ListaDatosPor9B.Count; i++)
                        {
                            for (int j = 0; j < Persistencia.Lista3A.Count; j++)
                            {
                                // Matching, height, polarization and the optional azimuth and
                                // elevation follow the same rules as the point-to-point block
                                // above.
                                if (Persistencia.CircuitosIds9B[c].ListaDatosPor9B[i].Antena == Persistencia.Lista3A[j].Codigo)
                                {
                                    textWriter.WriteStartElement("", "EQUIP_ANTENNA_CONFIG", "");

                                    textWriter.WriteStartElement("", "EAC_ID", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[c].ListaDatosPor9B[i].Eac_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[c].ListaDatosPor9B[i].Eq_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAN_EAN_ID", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[c].ListaDatosPor9B[i].Ean_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:53:23-05:00 ");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:53:24-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_AN_H", "");
                                    textWriter.WriteString(Persistencia.Lista3A[j].Altura.Replace(",","."));
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EAC_AN_POL", "");
                                    textWriter.WriteString(Persistencia.Lista3A[j].Polarizacion.Substring(0,1));
                                    textWriter.WriteEndElement();

                                    if (Persistencia.Lista3A[j].Azimut!=string.Empty)
                                    {
                                        textWriter.WriteStartElement("", "EAC_AN_AZI", "");
                                        textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.Lista3A[j].Azimut));
                                        textWriter.WriteEndElement();
                                    }

                                    if (Persistencia.Lista3A[j].Angulo != string.Empty)
                                    {
                                        textWriter.WriteStartElement("", "EAC_AN_ELEV", "");
                                        textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.Lista3A[j].Angulo));
                                        textWriter.WriteEndElement();
                                    }

                                    /*---------------------------------------------------------------------*/

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteEndElement();
                                }
                            }
                        }
                    }


                    //       //         <ID_SID_SITE_VERIFY_FREQ9A> EQUIP_FREQ_LIST

                    for (int i = 0; i < Persistencia.AsociarIds9A.Count; i++)
                    {

                        List<long> frecuencias = new List<long>();

                        string rango = Persistencia.AsociarIds9A[i].Freq;

                        // Each association's Freq is parsed the same way as an antenna's range,
                        // and FreqLo and FreqUp are read right after the call.
                        objFunciones.ValorFrecuenciaMdba(rango);

                        frecuencias.Add(objFunciones.FreqLo);
                        frecuencias.Add(objFunciones.FreqUp);

                        textWriter.WriteStartElement("", "EQUIP_FREQ_LIST", "");

                        textWriter.WriteStartElement("", "EFL_ID", "");
                        textWriter.WriteString(Persistencia.AsociarIds9A[i].Efl_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                        textWriter.WriteString(Persistencia.AsociarIds9A[i].Eq_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_CRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_LWRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        // EFL_FREQ carries index 0, the lower bound of the association's Freq
                        // range, formatted with the invariant culture. One EQUIP_FREQ_LIST is
                        // written per association, with no matching step, so an empty AsociarIds9A
                        // writes none.
                        textWriter.WriteStartElement("", "EFL_FREQ", "");
                        textWriter.WriteString(frecuencias[0].ToString(CultureInfo.InvariantCulture));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                        textWriter.WriteString("MHz");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EFL_FREQ_UNIT", "");
                        textWriter.WriteString("M");
                        textWriter.WriteEndElement();

                        /*---------------------------------------------------------------------*/

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();
                    }

                    //       //  <ID_SID_CIRC_VERIFY_FREQ9B>	EQUIP_FREQ_LIST
                    for (int j = 0; j < Persistencia.CircuitosIds9B.Count(); j++)
                    {
                        for (int i = 0; i < Persistencia.CircuitosIds9B[j].ListaDatosPor9B.Count(); i++)
                        {
                            // For each circuit entry only FreqLo is kept, so Frecuency[0] is the
                            // lower bound of that entry's Freq range.
                            List<long> Frecuency = new List<long>();

                            objFunciones.ValorFrecuenciaMdba(Persistencia.CircuitosIds9B[j].ListaDatosPor9B[i].Freq);

                            Frecuency.Add(objFunciones.FreqLo);

                            textWriter.WriteStartElement("", "EQUIP_FREQ_LIST", "");

                            textWriter.WriteStartElement("", "EFL_ID", "");
                            textWriter.WriteString(Persistencia.CircuitosIds9B[j].ListaDatosPor9B[i].Efl_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                            textWriter.WriteString(Persistencia.CircuitosIds9B[j].ListaDatosPor9B[i].Eq_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_CRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_LWRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_FREQ", "");
                            textWriter.WriteString(Frecuency[0].ToString(CultureInfo.InvariantCulture));
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_FREQ_DUNIT", "");
                            textWriter.WriteString("MHz");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EFL_FREQ_UNIT", "");
                            textWriter.WriteString("M");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1989");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();
                        }
                    }

                 //             //           <ID_SID_SITE_VERIFY9A>          EQUIPMENT
                    foreach (var item in Persistencia.AsociarIds9A)
                    {
                        // Each association is compared with every Lista4A entry by Equipo and
                        // NEquipo. Each match writes one EQUIPMENT, so duplicate NEquipo values
                        // give duplicate elements and an association without a match gives none.
                        foreach (var item4 in Persistencia.Lista4A)
                        {
                            if (item.Equipo == item4.NEquipo)
                            {
                                // RangoOpeeracion of the matched equipment gives the EQ_FREQ_LO
                                // and EQ_FREQ_UP bounds, while the association's own Freq is used
                                // for the band and for EQ_EQUIP_OTHER.
                                objFunciones.ValorFrecuenciaMdba(item4.RangoOpeeracion);
                                List<long> frecuencias = new List<long>();
                                frecuencias.Add(objFunciones.FreqLo);
                                frecuencias.Add(objFunciones.FreqUp);

                                // ValorBandaFrecuenciasMdba turns the association's Freq into the
                                // EQ_FREQ_BAND text, and that text is computed before the element
                                // opens.
                                string ValorFreqBand = objFunciones.ValorBandaFrecuenciasMdba(item.Freq);

                                textWriter.WriteStartElement("", "EQUIPMENT", "");

                                textWriter.WriteStartElement("", "EQ_ID", "");
                                textWriter.WriteString(item.Eq_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQP_ID", "");
                                textWriter.WriteString(item.Eqp_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "AP_AP_ID", "");
                                textWriter.WriteString("21433");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_CRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_LWRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_EQUIP_TYPE", "");
                                textWriter.WriteString(item.Equip_type);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_EQUIP_OTHER", "");
                                // EQ_EQUIP_OTHER gets the raw Freq text, not the parsed bounds.
                                textWriter.WriteString(item.Freq);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_COMMENT", "");
                                // The matched equipment's power, passed through ReemplazarComas,
                                // is stored in EQ_COMMENT.
                                textWriter.WriteString(objFunciones.ReemplazarComas(item4.Potencia));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_BAND", "");
                                textWriter.WriteString(ValorFreqBand);
                                textWriter.WriteEndElement();
                                //--------------------------------------------------------------
                                textWriter.WriteStartElement("", "EQ_MULTIPLEX", "");
                                // The multiplex value is the operation type of the equipment's own link.
                                textWriter.WriteString(Persistencia.Lista9A.First(l => l.Eqp_Id1 == item.Eqp_id || l.Eqp_Id2 == item.Eqp_id).TipoOperacion);
                                // The First lookup above throws InvalidOperationException when no
                                // Lista9A link has this Eqp_id as Eqp_Id1 or Eqp_Id2, and the
                                // export then stops through the outer catch.
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_MODULATION", "");
                                textWriter.WriteString(item4.Modulacion);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_LO", "");
                                // EQ_FREQ_LO and EQ_FREQ_UP take the lower and upper bounds read
                                // after ValorFrecuenciaMdba ran on RangoOpeeracion, formatted with
                                // the invariant culture; the diversity flags that follow are fixed
                                // zeros.
                                textWriter.WriteString(frecuencias[0].ToString(CultureInfo.InvariantCulture));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_LO_DUNIT", "");
                                textWriter.WriteString("MHz");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_UP", "");
                                textWriter.WriteString(frecuencias[1].ToString(CultureInfo.InvariantCulture));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_UP_DUNIT", "");
                                textWriter.WriteString("MHz");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FREQ_DIVERSITY", "");
                                textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_SPACE_DIVERSITY", "");
                                textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_ANGLE_DIVERSITY", "");
                                textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_POL_DIVERSITY", "");
                                textWriter.WriteString("0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_IF_DUNIT", "");
                                textWriter.WriteString("Hz");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", "");
                                textWriter.WriteString("MBit/s");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();
                            }
                        }
                    }

                    //          //           <ID_SID_CIRC_VERIFY9B>          EQUIPMENT
                    for (int i = 0; i < Persistencia.CircuitosIds9B.Count; i++)
                    {
                        // The circuit version loops by circuit index i so that EQ_MULTIPLEX can
                        // read Circuito9B at the same index; entries are matched to Lista4A
                        // exactly as above.
                        foreach (var item in Persistencia.CircuitosIds9B[i].ListaDatosPor9B)
                        {
                            foreach (var item4 in Persistencia.Lista4A)
                            {
                                if (item.Equipo == item4.NEquipo)
                                {
                                    objFunciones.ValorFrecuenciaMdba(item4.RangoOpeeracion);
                                    List<long> frecuencias = new List<long>();
                                    frecuencias.Add(objFunciones.FreqLo);
                                    frecuencias.Add(objFunciones.FreqUp);

                                    string ValorFreqBand = objFunciones.ValorBandaFrecuenciasMdba(item.Freq);

                                    textWriter.WriteStartElement("", "EQUIPMENT", "");

                                    textWriter.WriteStartElement("", "EQ_ID", "");
                                    textWriter.WriteString(item.Eq_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQP_ID", "");
                                    textWriter.WriteString(item.Eqp_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "AP_AP_ID", "");
                                    textWriter.WriteString("21433");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_EQUIP_TYPE", "");
                                    textWriter.WriteString(item.Equip_type);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_EQUIP_OTHER", "");
                                    textWriter.WriteString(item.Freq);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_COMMENT", "");
                                    textWriter.WriteString(objFunciones.ReemplazarComas(item4.Potencia));
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_BAND", "");
                                    textWriter.WriteString(ValorFreqBand);
                                    textWriter.WriteEndElement();
                                    //--------------------------------------------------------------
                                    textWriter.WriteStartElement("", "EQ_MULTIPLEX", "");
                                    // The multiplex value is the operation type of the equipment's
                                    // own circuit (CircuitosIds9B[i] belongs to Circuito9B[i]).
                                    textWriter.WriteString(Persistencia.Circuito9B[i].Lista9B[0].TipoOperacion);
                                    // The lookup above needs Circuito9B to have an entry at index
                                    // i whose Lista9B is not empty; otherwise indexing throws
                                    // ArgumentOutOfRangeException. All equipment of one circuit
                                    // share the TipoOperacion of that circuit's first link.
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_MODULATION", "");
                                    textWriter.WriteString(item4.Modulacion);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_LO", "");
                                    textWriter.WriteString(frecuencias[0].ToString(CultureInfo.InvariantCulture));
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_LO_DUNIT", "");
                                    textWriter.WriteString("MHz");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_UP", "");
                                    textWriter.WriteString(frecuencias[1].ToString(CultureInfo.InvariantCulture));
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_UP_DUNIT", "");
                                    textWriter.WriteString("MHz");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FREQ_DIVERSITY", "");
                                    textWriter.WriteString("0");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_SPACE_DIVERSITY", "");
                                    textWriter.WriteString("0");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_ANGLE_DIVERSITY", "");
                                    textWriter.WriteString("0");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_POL_DIVERSITY", "");
                                    textWriter.WriteString("0");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_IF_DUNIT", "");
                                    textWriter.WriteString("Hz");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQ_FS_TRANSFER_RATE_DUNIT", "");
                                    textWriter.WriteString("MBit/s");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteEndElement();
                                }
                            }
                        }
                    }

                    //                //               <ID_SID_SITE_VERIFY9A>					EQUIP_PHYSICAL
                   foreach (var item6 in ListaFactorFin)
                   {
                     // One EQUIP_PHYSICAL for each pair of ListaFactorFin entry and Lista4A entry
                     // with equal Equipo and NEquipo. EQP_ID and TCS_TCS_ID come from the
                     // association, and the code, make and model come from the equipment.
                     foreach (var item4 in Persistencia.Lista4A)
                        { 
                            if (item6.Equipo == item4.NEquipo)
                            {
                                textWriter.WriteStartElement("", "EQUIP_PHYSICAL", "");

                                textWriter.WriteStartElement("", "EQP_ID", "");
                                textWriter.WriteString(item6.Eqp_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "TCS_TCS_ID", "");
                                textWriter.WriteString(item6.Tcs_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_CRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_LWRDATE", "");
                                textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQUIP_TYPE", "");
                                // The physical equipment type is always the literal FX, and the
                                // maximum aggregate power unit is always W.
                                textWriter.WriteString("FX");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQUIP_IDENT", "");
                                textWriter.WriteString(item4.Codigo);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQUIP_PROD", "");
                                textWriter.WriteString(item4.Marca);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_TYPE_APROV_NO", "");
                                textWriter.WriteString("1");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_EQUIP_MODEL", "");
                                textWriter.WriteString(item4.Modelo);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", "");
                                textWriter.WriteString("W");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();


                                textWriter.WriteEndElement();
                            }
                        }
                    }

                    //              //            <ID_SID_CIRC_VERIFY9B>     EQUIP_PHYSICAL
                    for (int i = 0; i < Persistencia.CircuitosIds9B.Count(); i++)
                    {
                        // RemoveEquipos reduces each circuit's own entry list before matching, and
                        // its result replaces whatever ListaFactorFinal1 held for the previous
                        // circuit.
                        ListaFactorFinal1 = objFunciones.RemoveEquipos(Persistencia.CircuitosIds9B[i].ListaDatosPor9B);
                        foreach (var item10 in ListaFactorFinal1)
                        {
                            foreach (var item4 in Persistencia.Lista4A)
                            {
                                if (item10.Equipo == item4.NEquipo)
                                {
                                    textWriter.WriteStartElement("", "EQUIP_PHYSICAL", "");

                                    textWriter.WriteStartElement("", "EQP_ID", "");
                                    textWriter.WriteString(item10.Eqp_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_TCS_ID", "");
                                    textWriter.WriteString(item10.Tcs_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_TYPE", "");
                                    textWriter.WriteString("FX");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_IDENT", "");
                                    textWriter.WriteString(item4.Codigo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_PROD", "");
                                    textWriter.WriteString(item4.Marca);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_TYPE_APROV_NO", "");
                                    textWriter.WriteString("1");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_EQUIP_MODEL", "");
                                    textWriter.WriteString(item4.Modelo);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EQP_MAX_AGGREG_POW_DUNIT", "");
                                    textWriter.WriteString("W");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();


                                    textWriter.WriteEndElement();
                                }
                            }
                        }
                    }

                    //       //               <ID_SID_SITE_VERIFY9A>          EQUIP_RECEIVER

                   int numero1 = ListaDeReceptores.Count();
         
                   // numero1 is taken once before the loop. One EQUIP_RECEIVER is written per
                   // receiver, with ERX_ID and EQ_EQ_ID from the list and fixed timestamps.
                   for (int i = 0; i < numero1; i++)
                   {
                       textWriter.WriteStartElement("", "EQUIP_RECEIVER", "");

                       textWriter.WriteStartElement("", "ERX_ID", "");
                       textWriter.WriteString(ListaDeReceptores[i].Erx_id);
                       textWriter.WriteEndElement();

                       textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                       textWriter.WriteString(ListaDeReceptores[i].Eq_id);
                       textWriter.WriteEndElement();

                       textWriter.WriteStartElement("", "ERX_CRDATE", "");
                       textWriter.WriteString("2013-07-13T14:48:25-05:00");
                       textWriter.WriteEndElement();

                       textWriter.WriteStartElement("", "ERX_LWRDATE", "");
                       textWriter.WriteString("2013-07-27T11:23:24-05:00");
                       textWriter.WriteEndElement();

                       textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                       textWriter.WriteString("1989");
                       textWriter.WriteEndElement();

                       textWriter.WriteEndElement();
                   }
                  
                    //               <ID_SID_CIRC_VERIFY9B>     EQUIP_RECEIVER

                    for (int a = 0; a < Persistencia.CircuitosIds9B.Count(); a++)
                    {
                        // Receptores is given only the circuit index a, and its whole result is
                        // written. The same method is called again in the circuit LINK_EQ group
                        // for the EQ_EQ_ID_RX lookup.
                        ListaFactorInic1 = objFunciones.Receptores(a);
                        for (int i = 0; i < ListaFactorInic1.Count(); i++)
                        {
                            textWriter.WriteStartElement("", "EQUIP_RECEIVER", "");

                            textWriter.WriteStartElement("", "ERX_ID", "");
                            textWriter.WriteString(ListaFactorInic1[i].Erx_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                            textWriter.WriteString(ListaFactorInic1[i].Eq_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ERX_CRDATE", "");
                            textWriter.WriteString("2013-07-13T14:48:25-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ERX_LWRDATE", "");
                            textWriter.WriteString("2013-07-27T11:23:24-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1989");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();
                        }
                    }

                  //                          //<ID_SID_SITE_VERIFY9A>				EQUIP_TRANSMITTER

                    int numero2 = ListaDeTransmisores.Count();
                    // Each transmitter's output power is the one of its own end of the link,
                    // which AsociarPuntoPunto stored in Potencia.
                    for (int i = 0; i < numero2; i++)
                    {
                        textWriter.WriteStartElement("", "EQUIP_TRANSMITTER", "");

                        textWriter.WriteStartElement("", "ETX_ID", "");
                        textWriter.WriteString(ListaDeTransmisores[i].Etx_id);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                        textWriter.WriteString(ListaDeTransmisores[i].Eq_id);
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

                        // The empty-string test comes first, but neither test touches a member of
                        // Potencia, so a null value simply fails the second test and the element
                        // is skipped without an exception.
                        if (ListaDeTransmisores[i].Potencia != string.Empty && ListaDeTransmisores[i].Potencia != null)
                        {
                            textWriter.WriteStartElement("", "ETX_EQ_OUTPUT", "");
                            // Commas become dots, so "12,5" is written as "12.5"; no other
                            // normalisation is applied.
                            textWriter.WriteString(ListaDeTransmisores[i].Potencia.Replace(',', '.'));
                            textWriter.WriteEndElement();
                        }

                        textWriter.WriteStartElement("", "ETX_EQ_OUTPUT_DUNIT", "");
                        textWriter.WriteString("mW");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();
                    }

                    //               <ID_SID_CIRC_VERIFY9B>     EQUIP_TRANSMITTER

                    for (int a = 0; a < Persistencia.CircuitosIds9B.Count(); a++)
                    {
                        // Transmisores takes the circuit index, and its list replaces the previous
                        // circuit's in ListaFactorInic; the transmitter elements follow the same
                        // rules as in the point-to-point block.
                        ListaFactorInic = objFunciones.Transmisores(a);
                        for (int i = 0; i < ListaFactorInic.Count(); i++)
                        {
                            textWriter.WriteStartElement("", "EQUIP_TRANSMITTER", "");

                            textWriter.WriteStartElement("", "ETX_ID", "");
                            textWriter.WriteString(ListaFactorInic[i].Etx_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "EQ_EQ_ID", "");
                            textWriter.WriteString(ListaFactorInic[i].Eq_id);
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

                            if (ListaFactorInic[i].Potencia != string.Empty && ListaFactorInic[i].Potencia != null)
                            {
                                textWriter.WriteStartElement("", "ETX_EQ_OUTPUT", "");
                                textWriter.WriteString(ListaFactorInic[i].Potencia.Replace(',', '.'));
                                textWriter.WriteEndElement();
                            }

                            textWriter.WriteStartElement("", "ETX_EQ_OUTPUT_DUNIT", "");
                            textWriter.WriteString("mW");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1989");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();
                        }
                    }
                    //-------------------------------------------
                     
                  //      //                                      <ID_SID_SITE_VERIFY9A>		LICENCE
                    string ReferenciaTipoUso = objFunciones.ValorTipoUso();

                    // ValorTipoUso was evaluated before LICENCE opens and is written as LI_CAT;
                    // the licence is a single element for the whole document.
                    textWriter.WriteStartElement("", "LICENCE", "");

                    textWriter.WriteStartElement("", "LI_ID", "");
                    textWriter.WriteString("21432");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AD_AD_ID", "");
                    // AD_AD_ID points the licence at the concessionaire by repeating the AD_ID of
                    // the first ADDRESS.
                    textWriter.WriteString(Persistencia.Lista1B[0].IdConsecionario);

                    textWriter.WriteEndElement();

                    // LI_REQ_DATE is written only for a non-null, non-empty FechaTramite. The
                    // stored text is not parsed; it just gets a fixed time of day and UTC offset
                    // appended, so the result is a full timestamp only if FechaTramite holds a
                    // bare year-month-day date.
                    if (!(Persistencia.Lista1B[0].FechaTramite == null))
                        if (Persistencia.Lista1B[0].FechaTramite != "")
                        {
                            textWriter.WriteStartElement("", "LI_REQ_DATE", "");
                            textWriter.WriteString(Persistencia.Lista1B[0].FechaTramite+ "T12:00:00-05:00");
                            textWriter.WriteEndElement();
                        }

                    

                    textWriter.WriteStartElement("", "LI_PAY_CATEGORY", "");
                    textWriter.WriteString("CO");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "LI_CAT", "");
                    textWriter.WriteString(ReferenciaTipoUso);
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "LI_PERIOD_UNIT", "");
                    textWriter.WriteString("6");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                    textWriter.WriteString("1989");
                    textWriter.WriteEndElement();

                    textWriter.WriteEndElement();

                    //      //              <ID_SID_SITE_VERIFY_FREQ9A> LINK_EQ

                    int ValorTx_Rx = 2;

                    // ValorTx_Rx starts at 2. After each LINK_EQ is written it goes from 2 to 3
                    // and is reset to 1, or from 1 to 2, so the LEQ_TX_TYPE values run 2, 1, 2, 1
                    // across the associations that have a Leq_num.
                    foreach (var item9 in Persistencia.AsociarIds9A)
                    {
                        // Associations with an empty Leq_num write no LINK_EQ and leave ValorTx_Rx
                        // unchanged, so they do not break the alternation. A null Leq_num is not
                        // equal to the empty string and passes this test.
                        if (item9.Leq_num != string.Empty)
                        {
                            textWriter.WriteStartElement("", "LINK_EQ", "");

                            textWriter.WriteStartElement("", "LEQ_NUM", "");
                            textWriter.WriteString(item9.Leq_num);
                            textWriter.WriteEndElement();

                            // Every transmitter whose Etx_id equals the association's is written
                            // as EQ_EQ_ID_TX, so two matches write two elements and no match
                            // writes none; receivers are searched the same way by Erx_id.
                            foreach (var item8 in ListaDeTransmisores)
                            {
                                if (item9.Etx_id == item8.Etx_id)
                                {
                                    textWriter.WriteStartElement("", "EQ_EQ_ID_TX", "");
                                    textWriter.WriteString(item8.Eq_id);
                                    textWriter.WriteEndElement();
                                }
                            }

                            foreach (var item7 in ListaDeReceptores)
                            {
                                if (item9.Erx_id == item7.Erx_id)
                                {
                                    textWriter.WriteStartElement("", "EQ_EQ_ID_RX", "");
                                    textWriter.WriteString(item7.Eq_id);
                                    textWriter.WriteEndElement();
                                }
                            }

                            textWriter.WriteStartElement("", "LEQ_TX_TYPE", "");
                            textWriter.WriteString(ValorTx_Rx.ToString());
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "LEQ_TRANSFER_RATE_DUNIT", "");
                            textWriter.WriteString("MBit/s");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1989");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();

                            // The counter advances only after a LINK_EQ is written. Trace: 2 is
                            // written and ++ gives 3, which the check resets to 1; then 1 is
                            // written and ++ gives 2, and the cycle repeats.
                            ValorTx_Rx++;

                            if (ValorTx_Rx == 3)
                            {
                                ValorTx_Rx = 1;
                            }
                        }
                    }

                    //              //          <ID_SID_CIRCUIT_VERIFY9B>	LINK_EQ

                    int ValorTx_Rx1 = 2;

                    // A second counter starts at 2 for the circuits and is not reset between
                    // circuits. If one circuit writes three LINK_EQ elements (2, 1, 2), the next
                    // circuit's first element gets 1.
                    for (int a = 0; a < Persistencia.CircuitosIds9B.Count(); a++)
                    {
                        // Both lists are rebuilt for each circuit from its index: ListaFactorFinal
                        // holds that circuit's transmitters and ListaFactorInic its receivers for
                        // the TX and RX lookups below.
                        ListaFactorFinal = objFunciones.Transmisores(a);
                        ListaFactorInic = objFunciones.Receptores(a);

                        // Entries of each circuit with an empty Leq_num are skipped and leave
                        // ValorTx_Rx1 unchanged, as in the point-to-point loop.
                        for (int i = 0; i < Persistencia.CircuitosIds9B[a].ListaDatosPor9B.Count(); i++)
                        {
                            if (Persistencia.CircuitosIds9B[a].ListaDatosPor9B[i].Leq_num != string.Empty)
                            {
                                textWriter.WriteStartElement("", "LINK_EQ", "");

                                textWriter.WriteStartElement("", "LEQ_NUM", "");
                                textWriter.WriteString(Persistencia.CircuitosIds9B[a].ListaDatosPor9B[i].Leq_num);
                                textWriter.WriteEndElement();

                                foreach (var item8 in ListaFactorFinal)
                                {
                                    if (Persistencia.CircuitosIds9B[a].ListaDatosPor9B[i].Etx_id == item8.Etx_id)
                                    {
                                        textWriter.WriteStartElement("", "EQ_EQ_ID_TX", "");
                                        textWriter.WriteString(item8.Eq_id);
                                        textWriter.WriteEndElement();
                                    }
                                }

                                foreach (var item7 in ListaFactorInic)
                                {
                                    if (Persistencia.CircuitosIds9B[a].ListaDatosPor9B[i].Erx_id == item7.Erx_id)
                                    {
                                        textWriter.WriteStartElement("", "EQ_EQ_ID_RX", "");
                                        textWriter.WriteString(item7.Eq_id);
                                        textWriter.WriteEndElement();
                                    }
                                }

                                textWriter.WriteStartElement("", "LEQ_TX_TYPE", "");
                                // Circuit rows use ValorTx_Rx1 with the same 2, 1 cycle as the
                                // point-to-point counter.
                                textWriter.WriteString(ValorTx_Rx1.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "LEQ_TRANSFER_RATE_DUNIT", "");
                                textWriter.WriteString("MBit/s");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();

                                ValorTx_Rx1++;

                                if (ValorTx_Rx1 == 3)
                                {
                                    ValorTx_Rx1 = 1;
                                }
                            }
                        }
                    }

                    //        //     <ID_SID_SITE_VERIFY_FREQ9A> LINK_EQ_DATA
                    string leqNumAnterior = "";

                    // leqNumAnterior remembers the last Leq_num written, so only a change from one
                    // association to the next starts a new LINK_EQ_DATA: the sequence L1, L1, L2,
                    // L1 writes L1, L2 and L1 again. Empty Leq_num values are skipped without
                    // updating it, so L1, empty, L1 writes one element.
                    for (int i = 0; i < Persistencia.AsociarIds9A.Count(); i++)
                    {
                        if (Persistencia.AsociarIds9A[i].Leq_num != string.Empty)
                        {
                            if (leqNumAnterior != Persistencia.AsociarIds9A[i].Leq_num)
                            {
                                leqNumAnterior = Persistencia.AsociarIds9A[i].Leq_num;

                                textWriter.WriteStartElement("", "LINK_EQ_DATA", "");

                                textWriter.WriteStartElement("", "LEQ_NUM", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Leq_num);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "LEQD_CIRC_LEN", "");
                                // LEQD_CIRC_LEN is the Distancia of the first association in each
                                // run of equal Leq_num values; the later ones in the same run are
                                // not read.
                                textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.AsociarIds9A[i].Distancia));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();
                            }
                        }
                    }

                  //  //            <ID_SID_CIRCUIT_VERIFY9B>		LINK_EQ_DATA
                    for (int i = 0; i < Persistencia.CircuitosIds9B.Count(); i++)
                    {
                        // The tracker is reset to empty at the start of each circuit, so a circuit
                        // whose first Leq_num equals the previous circuit's last one still writes
                        // its own LINK_EQ_DATA.
                        string leqNumAnteriorCircuito = "";

                        for (int j = 0; j < Persistencia.CircuitosIds9B[i].ListaDatosPor9B.Count(); j++)
                        {
                            if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num != string.Empty)
                            {
                                if (leqNumAnteriorCircuito != Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num)
                                {
                                    leqNumAnteriorCircuito = Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num;

                                    textWriter.WriteStartElement("", "LINK_EQ_DATA", "");

                                    textWriter.WriteStartElement("", "LEQ_NUM", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "LEQD_CIRC_LEN", "");
                                    textWriter.WriteString(objFunciones.ReemplazarComas(Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Distancia));
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteEndElement();
                                }
                            }
                        }
                    }

                   // //             <ID_SID_SITE_VERIFY_FREQ9A>	LINK_EQ_FREQ

                    int ValorLEF_NUM = 2768861;

                    // ValorLEF_NUM starts from a fixed literal, and contador counts the elements
                    // written under the current number. Each pair of associations with a Leq_num
                    // shares one LEF_NUM, and then the number goes up by one, so four such
                    // associations get N, N, N+1, N+1, where N is the starting literal.
                    int contador = 0;

                    for (int i = 0; i < Persistencia.AsociarIds9A.Count(); i++)
                    {
                        if (Persistencia.AsociarIds9A[i].Leq_num != string.Empty)
                        {
                            // contador is reset to 0 whenever it reaches 2, so this test passes
                            // for every association that has a Leq_num.
                            if (contador < 2)
                            {
                                textWriter.WriteStartElement("", "LINK_EQ_FREQ", "");

                                textWriter.WriteStartElement("", "LEF_NUM", "");
                                textWriter.WriteString(ValorLEF_NUM.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EFL_EFL_ID", "");
                                // Each LINK_EQ_FREQ ties the association's transmit and receive
                                // frequency-list ids to its Leq_num under the shared LEF_NUM.
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Efl_efl_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "EFL_EFL_RX_ID", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Efl_efl_rx_id);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "LEQ_LEQ_NUM", "");
                                textWriter.WriteString(Persistencia.AsociarIds9A[i].Leq_num);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                textWriter.WriteString("1989");
                                textWriter.WriteEndElement();

                                textWriter.WriteEndElement();

                                contador++;

                                // After the second element of a pair the number advances and the
                                // count restarts; an odd total leaves contador at 1 with the last
                                // number used once.
                                if (contador == 2)
                                {
                                    ValorLEF_NUM++;
                                    contador = 0;
                                }
                            }
                        }
                    }

                //    //                    <ID_SID_CIRCUIT_VERIFY9B> LINK_EQ_FREQ

                    for (int i = 0; i < Persistencia.CircuitosIds9B.Count(); i++)
                    {
                        // ValorLEF_NUM continues from where the point-to-point group left it,
                        // while contador1 restarts at 0 for each circuit. With three
                        // point-to-point entries (N, N, N+1), the first circuit pair also uses
                        // N+1; likewise a circuit that writes an odd number of elements leaves its
                        // last number to the next circuit's first pair.
                        int contador1 = 0;
                        for (int j = 0; j < Persistencia.CircuitosIds9B[i].ListaDatosPor9B.Count(); j++)
                        {
                            if (Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num != string.Empty)
                            {
                                if (contador1 < 2)
                                {
                                    textWriter.WriteStartElement("", "LINK_EQ_FREQ", "");

                                    textWriter.WriteStartElement("", "LEF_NUM", "");
                                    textWriter.WriteString(ValorLEF_NUM.ToString());
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EFL_EFL_ID", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "EFL_EFL_RX_ID", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Efl_efl_rx_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "LEQ_LEQ_NUM", "");
                                    textWriter.WriteString(Persistencia.CircuitosIds9B[i].ListaDatosPor9B[j].Leq_num);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteEndElement();

                                    contador1++;

                                    // Within a circuit the pairing is the same as above: two
                                    // elements per LEF_NUM, then the number advances.
                                    if (contador1 == 2)
                                    {
                                        ValorLEF_NUM++;
                                        contador1 = 0;
                                    }
                                }
                            }
                        }
                    }

                    //       //          <ID_SID_SITE_VERIFY9A> SITE_DATA
                    for (int i = 0; i < listaMdbaRemoveEstructuras.Count; i++)
                    {
                        // ValorEstructura derives SID_LOC from the whole structure entry before
                        // the element opens; one SITE_DATA is written per entry of the reduced
                        // structure list.
                        string Valor = objFunciones.ValorEstructura(listaMdbaRemoveEstructuras[i]);

                        textWriter.WriteStartElement("", "SITE_DATA", "");

                        textWriter.WriteStartElement("", "SID_ID", "");
                        // SID_ID repeats the SidId that the structure's ADDRESS wrote as
                        // SID_SID_ID, which ties the two elements together.
                        textWriter.WriteString(listaMdbaRemoveEstructuras[i].SidId);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_CRDATE", "");
                        textWriter.WriteString("2013-07-12T14:54:02-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LWRDATE", "");
                        textWriter.WriteString("2013-07-12T14:54:02-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LONG_DEG", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].GradoLongitud));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LONG_E_W", "");
                        // The longitude hemisphere is always the literal W, while SID_LAT_N_S
                        // comes from the entry's UbicacionLatitud.
                        textWriter.WriteString("W");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LONG_MIN", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].MinutoLongitud));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LONG_SEC", "");
                        // Seconds also lose every apostrophe after ReemplazarComas, so a stored
                        // value such as 30' is written as 30.
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].SegundoLongitud).Replace("'",""));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LAT_DEG", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].GradoLatitud));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LAT_N_S", "");
                        textWriter.WriteString(listaMdbaRemoveEstructuras[i].UbicacionLatitud);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LAT_MIN", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].MinutoLatitud));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LAT_SEC", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].SegundoLatitud).Replace("'", ""));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_H_NN", "");
                        textWriter.WriteString(objFunciones.ReemplazarComas(listaMdbaRemoveEstructuras[i].AlturaEstructura));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LOC", "");
                        textWriter.WriteString(Valor);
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

                        // Reading CodigoEstructura into Validar writes nothing, so SID_NOISE_CODE
                        // still closes with only its literal.
                        string Validar = listaMdbaRemoveEstructuras[i].CodigoEstructura;
                        textWriter.WriteEndElement();

                        // SID_SITE_IDENT is written only for codes longer than four characters:
                        // "ABCD" is left out and "ABCDE" is written. A null CodigoEstructura makes
                        // Length throw NullReferenceException.
                        if (Validar.Length > 4)
                        {
                            textWriter.WriteStartElement("", "SID_SITE_IDENT", "");
                            textWriter.WriteString(listaMdbaRemoveEstructuras[i].CodigoEstructura);
                            textWriter.WriteEndElement();
                        }

                        textWriter.WriteStartElement("", "SID_LONG", "");
                        // The longitude from ConvertirLongitud is turned into text with the
                        // current culture and then passed through ReemplazarComas.
                        textWriter.WriteString(objFunciones.ReemplazarComas(objFunciones.ConvertirLongitud(listaMdbaRemoveEstructuras[i]).ToString()));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "SID_LAT", "");
                        // Latitude follows the same path as longitude, except that any "E-" in its
                        // text is removed before ReemplazarComas runs.
                        textWriter.WriteString(objFunciones.ReemplazarComas(objFunciones.ConvertirLatitud(listaMdbaRemoveEstructuras[i]).ToString().Replace("E-", "")));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();
                    }

                    //      //               <ID_SID_SITE_VERIFY9A>	TEC_COMP_COMMON

                    textWriter.WriteStartElement("", "TEC_COMP_COMMON", "");

                    textWriter.WriteStartElement("", "TCC_ID", "");
                    // TEC_COMP_COMMON is written once, with fixed identifiers and the same
                    // application literal used as AP_ID in APPLICATION.
                    textWriter.WriteString("17728");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "AP_AP_ID", "");
                    textWriter.WriteString("21433");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "TCC_CRDATE", "");
                    textWriter.WriteString("2013-07-27T11:23:24-05:00");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "TCC_LWRDATE", "");
                    textWriter.WriteString("2013-07-27T11:23:24-05:00");
                    textWriter.WriteEndElement();

                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                    textWriter.WriteString("1989");
                    textWriter.WriteEndElement();

                    textWriter.WriteEndElement();

                   //          //                                <ID_SID_CIRC_VERIFY9B> TEC_COMP_SITE
                    int NumeroCircuito = 0;
                    // Circuit sites are written before the point-to-point sites here.
                    // NumeroCircuito counts every circuit, including ones that write no site, so
                    // the point-to-point link numbers below start right after the last circuit
                    // number.
                    for (int c = 0; c < Persistencia.CircuitosIds9B.Count(); c++)
                    {
                        int NumeroSitio = 0;
                        // Each circuit's entries are reduced by RemoveEquipos and then matched to
                        // Lista2A by Estructura and RegistroEstructura; every match writes one
                        // TEC_COMP_SITE and advances NumeroSitio.
                        ListaFactorInic1 = objFunciones.RemoveEquipos(Persistencia.CircuitosIds9B[c].ListaDatosPor9B);
                        foreach (var itemCircuito in ListaFactorInic1)
                        {
                            foreach (var itemClase2A in Persistencia.Lista2A)
                            {
                                if (itemCircuito.Estructura == itemClase2A.RegistroEstructura)
                                {
                                    textWriter.WriteStartElement("", "TEC_COMP_SITE", "");

                                    textWriter.WriteStartElement("", "TCS_ID", "");
                                    textWriter.WriteString(itemCircuito.Tcs_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "AP_AP_ID", "");
                                    textWriter.WriteString("21433");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "SID_SID_ID", "");
                                    textWriter.WriteString(itemCircuito.Sid_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "AD_AD_ID_SI", "");
                                    textWriter.WriteString(itemCircuito.Ad_id);
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_CRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:54-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_LWRDATE", "");
                                    textWriter.WriteString("2013-07-13T14:46:59-05:00");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteStartElement("", "TCS_NUM", "");
                                    // TCS_NUM is the literal 1 for every site; the position of the
                                    // site is carried by TCS_NAME instead.
                                    textWriter.WriteString("1");
                                    textWriter.WriteEndElement();

                                    // TCS_NAME is the circuit number and the site number, each
                                    // counted from 1 and padded with a leading zero below 10.
                                    // NumeroCircuito 0 with NumeroSitio 0 gives "01-01",
                                    // NumeroCircuito 1 with NumeroSitio 9 gives "02-10", and
                                    // NumeroCircuito 10 with NumeroSitio 2 gives "11-03".
                                    if (NumeroCircuito < 9)
                                    {
                                        if (NumeroSitio < 9)
                                        {
                                            textWriter.WriteStartElement("", "TCS_NAME", "");
                                            textWriter.WriteString("0" + (NumeroCircuito + 1) + "-0" + (NumeroSitio + 1));
                                            textWriter.WriteEndElement();
                                        }
                                        else
                                        {
                                            textWriter.WriteStartElement("", "TCS_NAME", "");
                                            textWriter.WriteString("0" + (NumeroCircuito + 1) + "-" + (NumeroSitio + 1));
                                            textWriter.WriteEndElement();
                                        }
                                    }
                                    else
                                    {
                                        if (NumeroSitio < 9)
                                        {
                                            textWriter.WriteStartElement("", "TCS_NAME", "");
                                            textWriter.WriteString((NumeroCircuito + 1) + "-0" + (NumeroSitio + 1));
                                            textWriter.WriteEndElement();
                                        }
                                        else
                                        {
                                            textWriter.WriteStartElement("", "TCS_NAME", "");
                                            textWriter.WriteString((NumeroCircuito + 1) + "-" + (NumeroSitio + 1));
                                            textWriter.WriteEndElement();
                                        }
                                    }

                                    textWriter.WriteStartElement("", "TCS_SIGNATURE", "");
                                    textWriter.WriteString(itemClase2A.NombreNodo.ToUpper());
                                    textWriter.WriteEndElement();

                                    // The first site written for a circuit is marked PM and every
                                    // later one PP; the two tests exclude each other, so exactly
                                    // one TCS_FX_SERVICE_TYPE is written per site.
                                    if (NumeroSitio == 0)
                                    {
                                        textWriter.WriteStartElement("", "TCS_FX_SERVICE_TYPE", "");
                                        textWriter.WriteString("PM");
                                        textWriter.WriteEndElement();
                                    }
                                    if (NumeroSitio != 0)
                                    {
                                        textWriter.WriteStartElement("", "TCS_FX_SERVICE_TYPE", "");
                                        textWriter.WriteString("PP");
                                        textWriter.WriteEndElement();
                                    }

                                    textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                                    textWriter.WriteString("1989");
                                    textWriter.WriteEndElement();

                                    textWriter.WriteEndElement();
                                    // NumeroSitio advances only when a site was written, so
                                    // entries that match no structure leave no gap in the
                                    // numbering.
                                    NumeroSitio++;
                                }
                            }
                        }
                        // Advances once per circuit, whether or not any site matched.
                        NumeroCircuito++;
                    }

                  //          //                                <ID_SID_SITE_VERIFY_FREQ9A> TEC_COMP_SITE
                int sitioDelPar = 1;
                // sitioDelPar numbers the two ends of each point-to-point link as 1 and 2, and
                // numeroEnlace continues from the circuit count.
                int numeroEnlace = NumeroCircuito;
                // Trace with two circuits: numeroEnlace is 2, so the first match is named "03-01"
                // and sitioDelPar becomes 2. The second match is "03-02", after which sitioDelPar
                // drops to 0 and numeroEnlace rises to 3. The increment at the end brings
                // sitioDelPar back to 1, and the third match is "04-01".
                foreach (var itemAsoc in ListaFactorInicio)
                {
                    foreach (var itemClase2A in Persistencia.Lista2A)
                    {
                        // Matching uses Estructura against RegistroEstructura over the full
                        // Lista2A. An entry that matches no structure writes nothing and does not
                        // advance sitioDelPar, so later sites pair up differently.
                        if (itemAsoc.Estructura == itemClase2A.RegistroEstructura)
                        {
                            textWriter.WriteStartElement("", "TEC_COMP_SITE", "");

                            textWriter.WriteStartElement("", "TCS_ID", "");
                            textWriter.WriteString(itemAsoc.Tcs_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "AP_AP_ID", "");
                            textWriter.WriteString("21433");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "SID_SID_ID", "");
                            textWriter.WriteString(itemAsoc.Sid_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "AD_AD_ID_SI", "");
                            textWriter.WriteString(itemAsoc.Ad_id);
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "TCS_CRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:54-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "TCS_LWRDATE", "");
                            textWriter.WriteString("2013-07-13T14:46:59-05:00");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "TCS_NUM", "");
                            textWriter.WriteString("1");
                            textWriter.WriteEndElement();

                            // The link number is numeroEnlace + 1, zero-padded to two digits below
                            // 10, so numeroEnlace = 3 gives "04" and numeroEnlace = 9 gives "10".
                            if (numeroEnlace < 9)
                            {
                                if (sitioDelPar < 3)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", "");
                                    textWriter.WriteString("0" + (numeroEnlace + 1) + "-0" + sitioDelPar);
                                    textWriter.WriteEndElement();
                                }
                                // Reset to 0 rather than 1 because the sitioDelPar++ at the end of
                                // the element brings it to 1 for the next site.
                                if (sitioDelPar == 2)
                                {
                                    sitioDelPar = 0;
                                    numeroEnlace++;
                                }
                            }
                            else
                            {
                                if (sitioDelPar < 3)
                                {
                                    textWriter.WriteStartElement("", "TCS_NAME", "");
                                    // From numeroEnlace 9 upward the link number has two or more
                                    // digits and gets no padding, while the site number is still
                                    // prefixed with 0.
                                    textWriter.WriteString((numeroEnlace + 1) + "-0" + sitioDelPar);
                                    textWriter.WriteEndElement();
                                }

                                if (sitioDelPar == 2)
                                {
                                    sitioDelPar = 0;
                                    numeroEnlace++;
                                }
                            }

                            textWriter.WriteStartElement("", "TCS_SIGNATURE", "");
                            textWriter.WriteString(itemClase2A.NombreNodo.ToUpper());
                            textWriter.WriteEndElement();

                            // Point-to-point sites are all PP; only the circuit group marks a
                            // first site PM.
                            textWriter.WriteStartElement("", "TCS_FX_SERVICE_TYPE", "");
                            textWriter.WriteString("PP");
                            textWriter.WriteEndElement();

                            textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                            textWriter.WriteString("1989");
                            textWriter.WriteEndElement();

                            textWriter.WriteEndElement();
                            sitioDelPar++;
                        }
                    }
                }

                //        //               TEC_COMP_SRV_CLS
                    int ConsecutivoCircuitof = 1;
                    // One TEC_COMP_SRV_CLS per entry of the full Lista2A, with TCS_TCS_ID set to a
                    // counter from 1 rather than to a field of the entry: three entries give 1, 2
                    // and 3.
                    for (int i = 0; i < Persistencia.Lista2A.Count; i++)
                    {
                        textWriter.WriteStartElement("", "TEC_COMP_SRV_CLS", "");

                        textWriter.WriteStartElement("", "TCSC_ID", "");
                        // TCSC_ID is the entry's own TcsId; only TCS_TCS_ID is positional.
                        textWriter.WriteString(Persistencia.Lista2A[i].TcsId);
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCS_TCS_ID", "");
                        textWriter.WriteString(ConsecutivoCircuitof.ToString());
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCSC_CRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:54-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCSC_LWRDATE", "");
                        textWriter.WriteString("2013-07-13T14:46:59-05:00");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "TCSC_S_CAT", "");
                        textWriter.WriteString("FX");
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("", "ACD_ACD_ID", "");
                        textWriter.WriteString("1989");
                        textWriter.WriteEndElement();

                        textWriter.WriteEndElement();

                        ConsecutivoCircuitof++;
                    }

            
                    // Closes SPECTRAPLUS. It must stay the last WriteEndElement, since every group
                    // above is written as a child of the root.
                    textWriter.WriteEndElement();
                    // Flush pushes the buffered text to the file before the finally block closes
                    // the writer.
                    textWriter.Flush();
                }
                catch (Exception ex)
                {
                    // Any exception during writing is printed to the console and passed on, so the
                    // caller shows it instead of taking the partial file for a finished export.
                    Console.WriteLine("Exception: {0}", ex.ToString());
                    throw;
                }
                finally
                {
                    // textWriter was assigned before the try, so this test passes whenever the
                    // finally runs; the clear and the close happen after success and after failure
                    // alike.
                    if (textWriter != null)
                    {
                        // Persistencia.AsociacionIds is emptied after every export attempt,
                        // successful or not, so anything reading it afterwards finds it empty.
                        Persistencia.AsociacionIds.Clear();
                        // Closing the writer also closes the file stream its constructor opened,
                        // releasing the file when the method returns or throws.
                        textWriter.Close();
                    }
                }
        }

    }

}
