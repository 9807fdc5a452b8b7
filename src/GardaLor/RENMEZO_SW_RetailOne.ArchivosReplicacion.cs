/*
 * Implements the web-service side of file exchange and lookups between branch stores and a central
 * console. Uploaded branch files first go to a temporary folder under the application path. They
 * are then moved, through a TMP_-prefixed name, into folders taken from the XML configuration
 * file; for operation files the folder also depends on a per-day sequence counter. Replication and
 * extra-field zip files waiting in the configured FTP folder are listed oldest first. Credit and
 * invoice checks format queries from RENMEZO_Cl_ConsultasBD and run them through RegresarResultado
 * against a branch. Most methods report failure through their return value plus an sError code or
 * exception text, and log details through GuardarError, which itself never throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AltaTix;
using System.IO;
using SBODI_Server;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.Services;
using Ionic.Zip;
using GardaLor.Clases;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Linq;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Método para desencriptar el archivo enviado por la sucursal, guardarlo en la carpeta de archivos pendientes
        /// </summary>
        /// <param name="sNombreArchivo"></param>
        /// <param name="sContenido"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public bool RecibirArchivoSucursal(string sNombreArchivo, string sContenido, string sSucursal, out string sError)
        {
            // Any exception not handled by an inner block lands in the outer catch, which returns
            // false with the exception message in sError.
            try
            {
                sError = "";
                // Path.GetFileName keeps only the last segment of the sent name, so folder parts
                // in it are dropped and every path below is built from the bare file name.
                sNombreArchivo = Path.GetFileName(sNombreArchivo);

                // Server.MapPath(null) gives the physical folder for the current request, and the
                // "Archivos temporales" folder is created beneath it.
                string sRutaApp = Server.MapPath(null);
                // The ArchivosEntradaSW value is the root for all three destination kinds. An
                // empty result stops the upload before anything is decrypted, whether it comes
                // from a missing file, a missing element or an exception.
                string sDirectorioDestino = ObtenerDirectorio(sSucursal, "ArchivosEntradaSW", true, out sError);
                if (sDirectorioDestino == "")
                {
                    sError = "27955";
                    return false;
                }

                RENMEZO_CL_Encripcion_Local oEncriptar = new RENMEZO_CL_Encripcion_Local();
                // Decryption happens before any disk write, so a payload that fails to decrypt
                // leaves no file behind. The decrypted text, not the text as sent, is what gets
                // stored.
                sContenido = oEncriptar.Desencriptar3DES(sContenido, out bool bResultado);
                if (!bResultado)
                {
                    sError = "27953";
                    return false;
                }

                // The temporary folder is created on first use. If creating it fails, the failure
                // is logged with the full exception and reported with its own code.
                if (!Directory.Exists(sRutaApp + "\\Archivos temporales"))
                {
                    try
                    {
                        Directory.CreateDirectory(sRutaApp + "\\Archivos temporales");
                    }
                    catch (Exception ex)
                    {
                        sError = "27954";
                        GuardarError(ex.ToString(), sSucursal);
                        return false;
                    }
                }

                // Each file name maps to one temporary path, so a later upload with a repeated
                // name replaces whatever an earlier one left there.
                if (File.Exists(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo))
                {
                    File.Delete(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo);
                }

                File.WriteAllText(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo, sContenido);

                // This existence check, like the two after the moves below, returns false without
                // assigning a new code to sError.
                if (!File.Exists(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo))
                {
                    return false;
                }

                // Routing is by substring of the file name, checked in this order. A name
                // containing both COMPROBACION and LOGACCESO goes to Comprobaciones, and a name
                // containing neither is treated as an operation file.
                if (sNombreArchivo.Contains("COMPROBACION"))
                {
                    //mover a carpeta de comprobaciones
                    sDirectorioDestino = sDirectorioDestino + "\\" + eTipoArchivoEntrada.Comprobaciones.ToString();
                }
                else if (sNombreArchivo.Contains("LOGACCESO"))
                {
                    //mover a carpeta de logs
                    sDirectorioDestino = sDirectorioDestino + "\\" + eTipoArchivoEntrada.Logs.ToString();
                }
                else
                {
                    //crear registro de secuencia diaria para operaciones, si aun no se ha creado
                    string sRutaConfiguracionDatos = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\RetailOne\\" + ObtenerBaseDatos(out sError) + "\\CONSOLA\\";
                    // The counter file sits under the common application data folder, in a
                    // RetailOne subfolder named after the configured database. Its name carries
                    // today's date as yyyyMMdd, so numbering starts again each day.
                    string sArchivoSecuencia = sRutaConfiguracionDatos + "RENMEZO_CAS_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    int iSecuenciaDiaria;

                    if (!Directory.Exists(sRutaConfiguracionDatos))
                    {
                        Directory.CreateDirectory(sRutaConfiguracionDatos);
                    }

                    // A missing counter file is seeded with "0", so the first operation file of
                    // the day gets sequence 1.
                    if (!File.Exists(sArchivoSecuencia))
                    {
                        File.WriteAllText(sArchivoSecuencia, "0");
                    }

                    try
                    {
                        // Convert.ToInt32 accepts the trailing newline that WriteLine leaves in
                        // the file. Content that is not an integer is logged and the sequence
                        // falls back to 1.
                        iSecuenciaDiaria = Convert.ToInt32(File.ReadAllText(sArchivoSecuencia)) + 1;
                    }
                    catch (Exception ex)
                    {
                        GuardarError(ex.ToString(), sSucursal);
                        iSecuenciaDiaria = 1;
                    }

                    int iSegmentacion;
                    try
                    {
                        // Groups operation files into folders of
                        // iNumeroArchivosSegmentacionEntrada files each. With a group size of 100,
                        // sequences 1 to 100 give group 1, 101 gives ceil(1.01) = 2 and 250 gives
                        // 3. A group size of zero makes the division infinite, which
                        // Convert.ToInt32 rejects, so the catch puts the file in group 1.
                        iSegmentacion = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iSecuenciaDiaria) / iNumeroArchivosSegmentacionEntrada));
                    }
                    catch (Exception ex)
                    {
                        GuardarError(ex.ToString(), sSucursal);
                        iSegmentacion = 1;
                    }

                    sDirectorioDestino = sDirectorioDestino + "\\" + RENMEZO_SW_RetailOne.eTipoArchivoEntrada.Operaciones.ToString();

                    // The group folder name is the date plus the group number padded to five
                    // digits, so group 3 becomes yyyyMMdd_00003 under the Operaciones folder.
                    sDirectorioDestino = sDirectorioDestino + "\\" + DateTime.Now.ToString("yyyyMMdd") + "_" + iSegmentacion.ToString().PadLeft(5, '0');
                    if (!Directory.Exists(sDirectorioDestino))
                    {
                        Directory.CreateDirectory(sDirectorioDestino);
                    }

                    // The new sequence is saved only after the group folder exists. Each exception
                    // while writing counts one retry. After five failures the loop ends silently,
                    // the counter keeps its previous value and the upload still goes on.
                    const int REINTENTOS = 5;
                    int iConteoReintentos = 0;

                    while (iConteoReintentos < REINTENTOS)
                    {
                        try
                        {
                            // Opening with append set to false replaces the whole file, so it
                            // always holds just the latest sequence number.
                            using (StreamWriter swArchivo = new StreamWriter(sArchivoSecuencia, false))
                            {
                                swArchivo.WriteLine(iSecuenciaDiaria);
                            }

                            // Setting the counter to the limit is how a successful write leaves
                            // the loop.
                            iConteoReintentos = REINTENTOS;
                        }
                        catch
                        {
                            iConteoReintentos += 1;
                        }
                    }
                }

                // The Comprobaciones and Logs folders are created here on first use; the
                // operations branch above has already created its own folder.
                if (!Directory.Exists(sDirectorioDestino))
                {
                    Directory.CreateDirectory(sDirectorioDestino);
                }

                // A leftover TMP_ file from an earlier attempt is removed first, because File.Move
                // throws when its destination already exists.
                if (File.Exists(sDirectorioDestino + "\\TMP_" + sNombreArchivo))
                {
                    File.Delete(sDirectorioDestino + "\\TMP_" + sNombreArchivo);
                }

                // The file moves in two steps: first to TMP_ plus the name, then to the final
                // name. This way the final name appears only after the whole content is already in
                // the destination folder.
                File.Move(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo, sDirectorioDestino + "\\TMP_" + sNombreArchivo);

                if (!File.Exists(sDirectorioDestino + "\\TMP_" + sNombreArchivo))
                {
                    return false;
                }

                // An existing file with the final name is deleted, so a repeated upload replaces
                // the earlier copy instead of making the last move throw.
                if (File.Exists(sDirectorioDestino + "\\" + sNombreArchivo))
                {
                    File.Delete(sDirectorioDestino + "\\" + sNombreArchivo);
                }

                File.Move(sDirectorioDestino + "\\TMP_" + sNombreArchivo, sDirectorioDestino + "\\" + sNombreArchivo);

                if (!File.Exists(sDirectorioDestino + "\\" + sNombreArchivo))
                {
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                // Only the message goes back to the caller; the full exception text goes to the
                // branch's error log.
                sError = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método para recibir un archivo de la sucursal, guardarlo en la carpeta de archivos pendientes
        /// </summary>
        /// <param name="sNombreArchivo"></param>
        /// <param name="byContenido"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public bool RecibirArchivoAdjuntoSucursal(string sNombreArchivo, byte[] byContenido, string sSucursal, out string sError)
        {
            // Stores the same way as RecibirArchivoSucursal, but for raw bytes. There is no
            // decryption, no routing by name and no sequence counter: the file goes straight into
            // the configured ArchivosEntradaSW folder itself.
            try
            {
                sError = "";
                sNombreArchivo = Path.GetFileName(sNombreArchivo);

                string sRutaApp = Server.MapPath(null);
                string sDirectorioDestino = ObtenerDirectorio(sSucursal, "ArchivosEntradaSW", true, out sError);
                if (sDirectorioDestino == "")
                {
                    sError = "27955";
                    return false;
                }

                if (!Directory.Exists(sRutaApp + "\\Archivos temporales"))
                {
                    try
                    {
                        Directory.CreateDirectory(sRutaApp + "\\Archivos temporales");
                    }
                    catch (Exception ex)
                    {
                        sError = "27954";
                        GuardarError(ex.ToString(), sSucursal);
                        return false;
                    }
                }

                if (File.Exists(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo))
                {
                    File.Delete(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo);
                }

                // A null byContenido makes the Length read throw, which the outer catch reports as
                // failure. An empty array produces an empty file.
                using (FileStream fsEscribir = File.Create(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo))
                {
                    fsEscribir.Write(byContenido, 0, byContenido.Length);
                    fsEscribir.Close();
                }

                // Unlike the encrypted upload, this path creates the configured root itself when
                // it does not exist yet.
                if (!Directory.Exists(sDirectorioDestino))
                {
                    Directory.CreateDirectory(sDirectorioDestino);
                }

                if (File.Exists(sDirectorioDestino + "\\TMP_" + sNombreArchivo))
                {
                    File.Delete(sDirectorioDestino + "\\TMP_" + sNombreArchivo);
                }

                // The same two-step move through a TMP_ name is used as for the encrypted upload,
                // with the same cleanup of leftover and existing files.
                File.Move(sRutaApp + "\\Archivos temporales\\" + sNombreArchivo, sDirectorioDestino + "\\TMP_" + sNombreArchivo);

                if (!File.Exists(sDirectorioDestino + "\\TMP_" + sNombreArchivo))
                {
                    return false;
                }

                if (File.Exists(sDirectorioDestino + "\\" + sNombreArchivo))
                {
                    File.Delete(sDirectorioDestino + "\\" + sNombreArchivo);
                }

                File.Move(sDirectorioDestino + "\\TMP_" + sNombreArchivo, sDirectorioDestino + "\\" + sNombreArchivo);

                if (!File.Exists(sDirectorioDestino + "\\" + sNombreArchivo))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Método que ejecuta un mensaje SOAP en el DI Server
        /// </summary>
        /// <param name="sMensajeSOAP"></param>
        /// <param name="sRespuestaSOAP"></param>
        /// <param name="bComprimido"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public bool EjecutarInstruccionDIServer(string sMensajeSOAP, out string sRespuestaSOAP, out bool bComprimido, out string sError)
        {
            // Passes a SOAP message to the DI Server through an SBODI_Server Node and hands back
            // the reply, compressed when it is long.
            Node oNode = null;
            sError = "";
            try
            {

                // A new Node is created for each call and released in the finally block.
                oNode = new Node();

                //se llama al DI Server
                sRespuestaSOAP = oNode.Interact(sMensajeSOAP);

                // Replies of up to 8000 characters are returned as they are, with bComprimido
                // false. A reply of 8000 characters stays plain; one of 8001 is compressed, and
                // bComprimido tells the caller to decompress it.
                if (sRespuestaSOAP.Length <= 8000)
                {
                    bComprimido = false;
                    return true;
                }

                //comprimimos y pasamos a base 64
                bComprimido = true;
                sRespuestaSOAP = RENMEZO_CL_Compresion.ComprimirCadena(sRespuestaSOAP);

                // An empty string from ComprimirCadena is treated as a compression failure and
                // reported with its own code.
                if (sRespuestaSOAP == "")
                {
                    sError = "27956";
                    GuardarError("Error al comprimir respuesta SOAP", "ConsolaCentral");
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {

                // Errors here are logged under the fixed name ConsolaCentral because no branch
                // code is passed in. sRespuestaSOAP carries "Error: " plus the message, while
                // sError carries the full exception text.
                GuardarError(ex.ToString(), "ConsolaCentral");

                sError = ex.ToString();
                sRespuestaSOAP = "Error: " + ex.Message;
                bComprimido = false;
                return false;

            }
            finally
            {
                oNode = null;
            }
        }

        /// <summary>
        /// Método para consultar si el cliente tiene condiciones de crédito
        /// </summary>
        /// <param name="sCliente"></param>
        /// <param name="out sError"></param>
        /// <returns>Regresa 3 = Cliente bloqueado y tiene facturas vencidas, 2 = Tiene facturas vencidas, 1 = Cliente bloqueado, 0 = Valido, -1 = Error</returns>
        [WebMethod]
        public int ValidarCondicionCredito(string sCliente, string sSucursal, out string sError, bool bIncluirMontoPedidos, bool bIncluirMontoEntregas, bool bIncluirMontoAnticipos)
        {
            // sMontosPersonalizados collects SQL terms that are spliced into the balance
            // expression of query 73 or 74.
            string sConsultaPersonalizada;
            string sMontosPersonalizados = "";

            sError = "";
            try
            {
                sConsultaPersonalizada = RENMEZO_Cl_ConsultasBD.RegresarConsulta72();

                bool bVisualizarSaldoPositivo;
                // The VisualizarSaldoPositivo setting decides the sign convention for every term
                // below. char.Parse throws unless the value is exactly one character, and an empty
                // table makes Rows[0] throw; both end in -1.
                using (DataSet dtsRespuesta = RegresarResultado(sConsultaPersonalizada, "Saldo", sSucursal, out sError))
                {
                    bVisualizarSaldoPositivo = (char.Parse(dtsRespuesta.Tables["Saldo"].Rows[0]["VisualizarSaldoPositivo"].ToString()) == 'Y');
                }

                // With the setting at Y, orders and deliveries are subtracted and open down
                // payments added; otherwise the signs flip. For example, orders plus down payments
                // with Y produce " - A.\"OrdersBal\"  + (SUM(...)) ".
                if (bIncluirMontoPedidos)
                {
                    // BalScTotal = incluye pedidos abiertos
                    // OrdersBal = Pedidos 
                    if (bVisualizarSaldoPositivo)
                    {
                        sMontosPersonalizados += " - A.\"OrdersBal\" ";
                    }
                    else
                    {
                        sMontosPersonalizados += " + A.\"OrdersBal\" ";
                    }
                }

                if (bIncluirMontoEntregas)
                {
                    // BalScTotal = incluye Entregas abiertas
                    // DNotesBal = Entregas
                    if (bVisualizarSaldoPositivo)
                    {
                        sMontosPersonalizados += " - (A.\"DNotesBal\") ";
                    }
                    else
                    {
                        sMontosPersonalizados += " + (A.\"DNotesBal\") ";
                    }
                }

                if (bIncluirMontoAnticipos)
                {
                    // Dpm = Linea de anticipo
                    // DpmAmnt = Importe del anticipo
                    // DpmAppl = Aplicado al anticipo
                    // VatSum = impuestos
                    // DpmAppVat = impuesto aplicado al anticipo
                    if (bVisualizarSaldoPositivo)
                    {
                        // Each B row contributes its unapplied amount plus its unapplied tax. Null
                        // results count as 0 through the null function supplied by
                        // RENMEZO_Cl_ConsultasBD, and the rows are summed.
                        sMontosPersonalizados += " + (SUM(" + RENMEZO_Cl_ConsultasBD.FuncionEsNulo + "((B.\"DpmAmnt\" - B.\"DpmAppl\") + (B.\"VatSum\" - B.\"DpmAppVat\"), 0))) ";
                    }
                    else
                    {
                        sMontosPersonalizados += " - (SUM(" + RENMEZO_Cl_ConsultasBD.FuncionEsNulo + "((B.\"DpmAmnt\" - B.\"DpmAppl\") + (B.\"VatSum\" - B.\"DpmAppVat\"), 0))) ";
                    }
                }

                // Query 73 or 74 is chosen by the same setting. Single quotes in the client code
                // are doubled before it is placed in the text, and a null client stays null.
                if (bVisualizarSaldoPositivo)
                {
                    //CreditLine = Límite de creditos
                    //CmpPrvLine = Misma línea de crédito en partes, esto para validar cliendes/proveedores que son los mismos.
                    //Debit = Saldo después de devoluciones
                    //ChecksBal = Cheques postechados o abiertos
                    //OrdersBal = Pedidos
                    //DNotesBal = Entregas
                    sConsultaPersonalizada = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta73(), sCliente?.Replace("'", "''"), sMontosPersonalizados);
                }
                else
                {
                    //CreditLine = Límite de crédito
                    //CmpPrvLine = Misma línea de crédito en partes, esto para validar cliendes/proveedores que son los mismos.
                    //Debit = Saldo después de devoluciones
                    //ChecksBal = Cheques postechados o abiertos
                    //OrdersBal = Pedidos
                    //DNotesBal = Entregas
                    sConsultaPersonalizada = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta74(), sCliente?.Replace("'", "''"), sMontosPersonalizados);
                }

                // A CondicionCredito of R counts as blocked. A blocked client returns 3 when
                // overdue invoices are also found, and 1 otherwise, including when the overdue
                // check itself returns -1.
                using (DataSet dtsRespuesta = RegresarResultado(sConsultaPersonalizada, "Cliente", sSucursal, out sError))
                {
                    //validar si esta bloqueado
                    if (char.Parse(dtsRespuesta.Tables["Cliente"].Rows[0]["CondicionCredito"].ToString()) == 'R')
                    {
                        //valida si tiene facturas vencidas
                        if (ValidarFacturasVencidas(sSucursal, sCliente, out sError) == 2)
                        {
                            return 3; //esta bloqueado y tiene facturas vencidas
                        }

                        return 1; //esta bloqueado el cliente
                    }
                }

                //valida si que no tenga Facturas vencidas
                return ValidarFacturasVencidas(sSucursal, sCliente, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Realiza la validación si el cliente tiene facturas fuera los dias límite
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sCliente"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        private int ValidarFacturasVencidas(string sSucursal, string sCliente, out string sError)
        {
            // Returns 2 when the count query finds overdue invoices, 0 when it finds none and -1
            // on any exception.
            string sConsulta;
            string sDiasAdicionalesCredito;

            try
            {
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta2700002());

                // The extra credit days are read as text from the first configuration row and
                // passed unchanged to the builder of query 75.
                using (DataSet dtsResultado = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    // De la configuración, obtenemos el número de días adicionales para facturas de crédito
                    sDiasAdicionalesCredito = dtsResultado.Tables["Configuracion"].Rows[0]["MapeoDiasCreditoAdicionales"].ToString();
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta75(sDiasAdicionalesCredito), sCliente?.Replace("'", "''"));

                using (DataSet dtsResultado = RegresarResultado(sConsulta, "Factura", sSucursal, out sError))
                {
                    // Only a count above zero matters. A missing row or a non-numeric count throws
                    // and yields -1.
                    if (int.Parse(dtsResultado.Tables["Factura"].Rows[0]["Numero"].ToString()) > 0)
                    {
                        return 2; //tiene facturas fuera de fecha
                    }
                }

                return 0; //el cliente esta sin bloqueo
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Regresa la fecha del servidor en formato yyyyMMdd
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="out sError"></param>
        /// <returns></returns>
        private string RegresarFechaServidor(string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                string sConsulta;

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta76();

                using (DataSet dtsFecha = RegresarResultado(sConsulta, "Fecha", sSucursal, out sError))
                {
                    // Returns the first ten characters of the text form of the value from query
                    // 76. A shorter value, an empty table or a failed query returns "", logged
                    // without a branch code.
                    return dtsFecha.Tables["Fecha"].Rows[0]["Fecha"].ToString().Substring(0, 10);

                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return "";
            }
            finally
            {
            }
        }

        /// <summary>
        /// Regresa el tipo de base de datos SQL o HANA
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="bGuardarError"></param>
        /// <param name="out sError"></param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerTipoBD(string sSucursal, bool bGuardarError, out string sError)
        {
            sError = "";
            try
            {
                // The configuration file is read from the application path on every call; nothing
                // is cached between calls.
                string sRutaApp = Server.MapPath(null);

                if (!File.Exists(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml"))
                {
                    sError = "27937";
                    return "";
                }

                // Only the first TipoBD element in document order is examined. The exact,
                // case-sensitive text HANA gives "HANA"; any other text, including "hana" or
                // empty, gives "SQL". A file with no such element returns "" with the same code as
                // a missing file.
                foreach (XElement xElemento in XElement.Load(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml").Descendants().Where(oElementos => oElementos.Name == "TipoBD"))
                {
                    if (xElemento.Value.Equals("HANA"))
                    {
                        return "HANA";
                    }
                    return "SQL";
                }

                sError = "27937";
                return "";
            }
            catch (Exception ex)
            {
                // bGuardarError lets callers skip logging when they only want the value.
                if (bGuardarError)
                {
                    GuardarError(ex.ToString(), sSucursal);
                }
                sError = ex.ToString();
                return "";
            }
            finally
            {
            }
        }

        /// <summary>
        /// Regresa el nombre de la base de datos configurada
        /// </summary>
        /// <param name="out sError"></param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerBaseDatos(out string sError)
        {
            sError = "";
            try
            {
                string sRutaApp = Server.MapPath(null);

                if (!File.Exists(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml"))
                {
                    sError = "27937";
                    return "";
                }

                // Takes the first BaseDatos element at any depth and returns its text as it is,
                // even when empty.
                foreach (XElement xElemento in XElement.Load(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml").Descendants().Where(oElementos => oElementos.Name == "BaseDatos"))
                {
                    return xElemento.Value.ToString();
                }

                sError = "27937";
                return "";
            }
            catch (Exception ex)
            {
                // Logs through the one-argument GuardarError, so the entry has no branch code.
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return "";
            }
            finally
            {
            }
        }

        /// <summary>
        /// Método para obtener la ruta de un directorio configurado, registrando los errores en la bitácora de la sucursal
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal que solicito la información</param>
        /// <param name="sDirectorio">Directorio ArchivosEntrada, ArchivosSalida</param>
        /// <param name="bGuardarError">TRUE: registra el error en la bitácora</param>
        /// <returns></returns>
        private string ObtenerDirectorio(string sSucursal, string sDirectorio, bool bGuardarError, out string sError)
        {
            // Looks up the text of the first element named sDirectorio at any depth of the
            // configuration file.
            sError = "";

            try
            {
                string sRutaApp = Server.MapPath(null);

                if (!File.Exists(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml"))
                {
                    sError = "27937";
                    return "";
                }

                // The element name must match sDirectorio exactly. No match returns "" without
                // setting sError, so callers treat "" as the failure signal and set their own
                // codes.
                foreach (XElement xElemento in XElement.Load(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml").Descendants().Where(oElementos => oElementos.Name == sDirectorio))
                {
                    return xElemento.Value;
                }

                return "";
            }

            catch (Exception ex)
            {
                // GuardarError calls this method with bGuardarError false. A failure while reading
                // the configuration during logging therefore does not start another logging call
                // and recurse.
                if (bGuardarError)
                {
                    GuardarError(ex.ToString(), sSucursal);
                }

                sError = ex.ToString();
                return "";
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método para obtener la ruta de un directorio configurado
        /// </summary>
        /// <param name="sDirectorio">Directorio ArchivosEntrada, ArchivosSalida</param>
        /// <param name="bGuardarError">TRUE: registra el error en la bitácora</param>
        /// <returns></returns>
        private string ObtenerDirectorio(string sDirectorio, bool bGuardarError, out string sError)
        {
            // Does the same lookup as the overload above, but with no branch code; its errors go
            // to the one-argument GuardarError.
            sError = "";

            try
            {
                string sRutaApp = Server.MapPath(null);

                if (!File.Exists(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml"))
                {
                    sError = "27937";
                    return "";
                }

                foreach (XElement xElemento in XElement.Load(sRutaApp + "\\RENMEZO_XM_ConsolaCentralConfiguracion.xml").Descendants().Where(oElementos => oElementos.Name == sDirectorio))
                {
                    return xElemento.Value;
                }

                return "";
            }

            catch (Exception ex)
            {
                // Logging is skipped here for the same reason as in the overload above:
                // GuardarError(string) calls this method with false, which avoids recursion.
                if (bGuardarError)
                {
                    GuardarError(ex.ToString());
                }

                sError = ex.ToString();
                return "";
            }
            finally
            {

            }
        }

        /// <summary>
        /// Regresa una lista de directorios dependiendo el patrón de búsqueda indicado en sPatronBusqueda
        /// </summary>
        /// <param name="sRutaDirectorio">Ruta del directorio en donde se realizará la búsqueda, ej. C:\RetailOne\ConsolaCentral\63_RetailOne_Default</param>
        /// <param name="sPatronBusqueda">Patrón de búsqueda de directorios, ej. Comprobaciones*, Operaciones*</param>
        /// <param name="oOpcionesBusqueda">Indica si la búsqueda se realiza solo en el directorio actual o también en todos los subdirectorios</param>
        /// <returns></returns>
        private List<DirectoryInfo> ObtenerDirectorios(string sRutaDirectorio, string sPatronBusqueda,     System.IO.SearchOption oOpcionesBusqueda)
        {
            // Returns null both when the folder is missing and on any exception, and a possibly
            // empty list when the search runs. Callers must check for null before counting.
            try
            {
                if (!Directory.Exists(sRutaDirectorio))
                { return null; }

                var dirInfo = new DirectoryInfo(sRutaDirectorio);

                // The pattern follows DirectoryInfo.GetDirectories wildcard rules, and
                // oOpcionesBusqueda decides whether nested folders are searched too.
                return dirInfo.GetDirectories(sPatronBusqueda, oOpcionesBusqueda).ToList();
            }
            catch
            {
                return null;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Elimina un directorio y todos sus subdirectorios
        /// </summary>
        /// <param name="sDirectorio">Ruta de directorio a eliminar, ej. C:\RetailOne\ConsolaCentral\63_RetailOne_Default\Operaciones\20130901_000001</param>
        private void EliminarDirectorio(string sDirectorio)
        {
            try
            {
                // Deletes the folder with all its contents. Any failure, such as a missing folder
                // or a locked file, is swallowed, so the caller gets no signal.
                Directory.Delete(sDirectorio, true);
            }
            catch
            { }
        }

        /// <summary>
        /// Crea un directorio y todos sus subdirectorios
        /// </summary>
        /// <param name="sDirectorio">Ruta de directorio a crear, ej. C:\RetailOne\ConsolaCentral\63_RetailOne_Default\Operaciones\20130901_000001</param>
        private bool CrearDirectorio(string sDirectorio, ref string sError)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and succeeds when the folder
                // already exists. sError is touched only on failure, which is why it is passed by
                // ref.
                Directory.CreateDirectory(sDirectorio);
                return true;
            }
            catch
            {
                sError = "271039";
                return false;
            }
        }

        /// <summary>
        /// Registra en la bitacora de errores de sucursal el mensaje enviado
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        private void GuardarError(string sError, string sSucursal)
        {
            try
            {
                string sDirectorioBitacora;
                // Writes to ErroresServicioWeb_yyyyMMdd.txt in an Errores subfolder of the
                // configured ArchivosBitacoraSW folder, giving one file per day. When that setting
                // cannot be read, it falls back to the application path.
                sDirectorioBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out string sError2);

                if (sDirectorioBitacora == "")
                {
                    sDirectorioBitacora = Server.MapPath(null);
                }

                if (!Directory.Exists(sDirectorioBitacora + "\\Errores"))
                {
                    Directory.CreateDirectory(sDirectorioBitacora + "\\Errores");
                }

                // Each entry is the time with ten-thousandths of a second, a tab, "Sucursal: "
                // plus the branch, a tab and the message, then a blank line. For example:
                // 14:03:07:1234, tab, Sucursal: 001, tab, message.
                File.AppendAllText(sDirectorioBitacora + "\\Errores\\ErroresServicioWeb_" + DateTime.Today.ToString("yyyyMMdd") + ".txt",
                    DateTimeOffset.Now.ToString("HH:mm:ss:ffff") + "\tSucursal: " + sSucursal + "\t" + sError + "\n" + Environment.NewLine + Environment.NewLine);

                return;
            }
            catch
            {
                // Every failure is swallowed, so logging, which is called from catch blocks
                // throughout this class, never throws back into them.
                return;
            }
        }

        /// <summary>
        /// Registra en la bitacora de errores el mensaje enviado
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public void GuardarError(string sError)
        {
            try
            {
                string sDirectorioBitacora;
                // Uses the same daily file and format as the overload above, but leaves the branch
                // column empty (two tabs in a row). It serves callers that have no branch code.
                sDirectorioBitacora = ObtenerDirectorio("ArchivosBitacoraSW", false, out string sError2);

                if (sDirectorioBitacora == "")
                {
                    sDirectorioBitacora = Server.MapPath(null);
                }

                if (!Directory.Exists(sDirectorioBitacora + "\\Errores"))
                {
                    Directory.CreateDirectory(sDirectorioBitacora + "\\Errores");
                }

                File.AppendAllText(sDirectorioBitacora + "\\Errores\\ErroresServicioWeb_" + DateTime.Today.ToString("yyyyMMdd") + ".txt", DateTimeOffset.Now.ToString("HH:mm:ss:ffff") + "\t\t" + sError + "\n" + Environment.NewLine + Environment.NewLine);

                return;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Método para consultar si la factura de credito ya se creó
        /// </summary>
        /// <param name="sFolioCredito"></param>
        /// <param name="out sError"></param>
        /// <returns></returns>
        [WebMethod]
        public int ValidarFacturaCreditoAbierta(string sFolioCredito, string sSucursal, out string sError)
        {
            // Returns 0 when the credit invoice does not exist, 1 when it exists but the second
            // query does not find it open, 2 when both counts are non-zero and -1 on exceptions.
            string sConsulta = "";
            sError = "";
            try
            {
                // Characters seven and eight of the folio choose the query pair. In
                // "ABC123ED0001", Substring(6, 2) is "ED", which selects queries 4200020 and
                // 4200021; any other value uses 77 and 78. A null folio or one shorter than eight
                // characters throws and returns -1.
                if (sFolioCredito.Substring(6, 2) == "ED")
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4200020(), sFolioCredito.Replace("'", "''"));
                }
                else
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta77(), sFolioCredito.Replace("'", "''"));
                }

                using (DataSet dtsRespuesta = RegresarResultado(sConsulta, "Cuenta1", sSucursal, out sError))
                {
                    // Both checks read a REGISTROS count from the first row. The second query runs
                    // only when the first count is non-zero.
                    if (Convert.ToInt32(dtsRespuesta.Tables["Cuenta1"].Rows[0]["REGISTROS"]) == 0)
                    {
                        sError = "27957"; // No existe la factura de crédito
                        return 0;
                    }
                }

                if (sFolioCredito.Substring(6, 2) == "ED")
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4200021(), sFolioCredito.Replace("'", "''"));
                }
                else
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta78(), sFolioCredito.Replace("'", "''"));
                }

                using (DataSet dtsRespuesta = RegresarResultado(sConsulta, "Cuenta2", sSucursal, out sError))
                {
                    if (Convert.ToInt32(dtsRespuesta.Tables["Cuenta2"].Rows[0]["REGISTROS"]) == 0)
                    {
                        sError = "27958"; // Existe la factura de crédito pero no esta abierta
                        return 1;
                    }
                }

                //la factura existe y esta abierta
                return 2;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Metodo que regresa las sucursales registradas en el servidor
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sTabla"></param>
        /// <param name="bIncluirSolicitante"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarSucursales(string sSucursal, string sTabla, bool bIncluirSolicitante, out string sError)
        {
            // Returns the branch list as a DataSet whose table is named sTabla. It returns null
            // when the version lookup finds nothing or anything throws.
            sError = "";
            try
            {
                string sConsulta;
                int iVersion;

                //obtiene la versión de la tabla Liquidación puntos de venta del servidor
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                // The version read through query 277 is passed to the builder of query 79. A null
                // result or no rows stops the method here with null.
                using (DataSet dtsVersionHana = RegresarResultado(sConsulta, "Version", sSucursal, out sError))
                {
                    if (dtsVersionHana is null || dtsVersionHana.Tables["Version"].Rows.Count == 0)
                    {
                        return null;
                    }

                    iVersion = Convert.ToInt32(dtsVersionHana.Tables["Version"].Rows[0]["Version"]);
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta79(iVersion);

                // When bIncluirSolicitante is false, the requesting branch is excluded through the
                // fragment from query 80, with its quotes doubled. Query 81 is appended last in
                // both cases.
                if (!bIncluirSolicitante)
                {
                    sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta80(), sSucursal?.Replace("'", "''"));
                }

                sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta81();

                using (DataSet dtsRespuesta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dtsRespuesta;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Elimina los caracteres no permitidos en una cadena, ej. ', /, ?, etc...
        /// </summary>
        /// <param name="sCadena">Cadena en la cual se borraran los caracteres ilegales</param>
        /// <returns>Cadena sin caracteres ilegales</returns>
        private string BorrarCaracteresIlegales(string sCadena, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                // Removes every *, _, \, /, ?, ', <, > and : and trims the ends, so " Mi_Empresa:
                // S/A " becomes "MiEmpresa SA". Stripping * and ? keeps the result from acting as
                // a wildcard inside a file search pattern. Stripping _ keeps it from adding extra
                // underscore-separated fields. A null input throws and returns "".
                return sCadena.Replace("*", "").Replace("_", "").Replace(@"\", "").Replace("/", "").Replace("?", "").Replace("'", "").Replace("''", "").Replace("<", "").Replace(">", "").Replace("'", "").Replace(":", "").Trim();
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Obtiene  la razón social
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        private string ObtenerRazonSocial(string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                // Reads RazonSocial from the first row of query 82 and cleans it with
                // BorrarCaracteresIlegales, so it can be placed inside the replication file
                // pattern.
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta82();

                using (DataSet dtsResultado = RegresarResultado(sConsulta, "RazonS", sSucursal, out sError))
                {
                    // A null DataSet or an empty table gives "" and a code instead of throwing on
                    // Rows[0].
                    if (dtsResultado == null || dtsResultado.Tables["RazonS"].Rows.Count < 1)
                    {
                        sError = "27959";
                        return "";
                    }

                    return BorrarCaracteresIlegales(dtsResultado.Tables["RazonS"].Rows[0]["RazonSocial"].ToString(), sSucursal, out sError);
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Método para verificar si hay archivos de replicación que no han sido procesados en el servidor
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public string[] VerificarArchivosReplicacionSinc(string sSucursal, string sRazonSocial, out string sError)
        {
            try
            {
                string sDirectorioBase;

                sError = "";

                // The base folder comes from the ArchivosFTP setting. An empty setting and a
                // missing folder are reported with different codes.
                sDirectorioBase = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);
                if (sDirectorioBase == "")
                {
                    sError = "27960";
                    return null;
                }

                if (!Directory.Exists(sDirectorioBase))
                {
                    sError = "27963";
                    return null;
                }

                DirectoryInfo diInfo = new DirectoryInfo(sDirectorioBase);

                // Matches RENMEZO_ZP_ReplicaDatos_ plus the branch, the razón social and any
                // suffix ending in .zip, in the top folder only. The razón social is used exactly
                // as the caller sent it, with no cleaning.
                List<FileInfo> lsArchivosReplica = diInfo.GetFiles("RENMEZO_ZP_ReplicaDatos_" + sSucursal + "_" + sRazonSocial + "_*.zip", SearchOption.TopDirectoryOnly).ToList();

                if (lsArchivosReplica.Count == 0)
                {
                    sError = "27962";
                    return null;
                }

                // Sorting by creation time puts the oldest file first.
                var listaOrdenado = lsArchivosReplica.OrderBy(oArchivo => oArchivo.CreationTime);

                if (listaOrdenado.Count() == 0)
                {
                    sError = "27962";
                    return null;
                }

                string[] arrNombres;

                // At most 30 names are returned. With 45 matching files the array holds the 30
                // oldest; with 12 it holds all 12.
                if (listaOrdenado.Count() > 30)
                {
                    arrNombres = new string[30];
                }
                else
                {
                    arrNombres = new string[listaOrdenado.Count()];
                }

                int iContador = 0;
                foreach (FileInfo item in listaOrdenado)
                {
                    arrNombres[iContador] = item.Name;
                    iContador++;

                    // The break at 30 keeps the loop inside the array size chosen above.
                    if (iContador == 30)
                    {
                        break;
                    }
                }

                // The array is never empty here, because zero matches already returned null with a
                // code.
                return arrNombres;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método para verificar si una sucursal con una estructura determinada tiene replicas de datos
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public string[] VerificarArchivosReplicacion(string sSucursal, out string sError)
        {
            try
            {
                sError = "";


                string sDirectorioBase;

                // Does the same lookup as VerificarArchivosReplicacionSinc, except that the razón
                // social is read from the database here. An empty ArchivosFTP setting is reported
                // with a different code.
                sDirectorioBase = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);
                if (sDirectorioBase == "")
                {
                    sError = "27971";
                    return null;
                }

                if (!Directory.Exists(sDirectorioBase))
                {
                    sError = "27963";
                    return null;
                }

                // If this lookup fails, the name is "", so the pattern becomes
                // RENMEZO_ZP_ReplicaDatos_ plus the branch followed by two underscores. The
                // lookup's code stays in sError unless a later step sets another.
                string sRazonSocial = ObtenerRazonSocial(sSucursal, out sError);

                DirectoryInfo diInfo = new DirectoryInfo(sDirectorioBase);

                List<FileInfo> lsArchivosReplica = diInfo.GetFiles("RENMEZO_ZP_ReplicaDatos_" + sSucursal + "_" + sRazonSocial + "_*.zip", SearchOption.TopDirectoryOnly).ToList();

                if (lsArchivosReplica.Count == 0)
                {
                    sError = "27962";
                    return null;
                }

                // Files are ordered oldest first and capped at 30 names, as in
                // VerificarArchivosReplicacionSinc.
                var listaOrdenado = lsArchivosReplica.OrderBy(oArchivo => oArchivo.CreationTime);

                if (listaOrdenado.Count() == 0)
                {
                    sError = "27962";
                    return null;
                }

                string[] arrNombres;

                if (listaOrdenado.Count() > 30)
                {
                    arrNombres = new string[30];
                }
                else
                {
                    arrNombres = new string[listaOrdenado.Count()];
                }

                int iContador = 0;
                foreach (FileInfo item in listaOrdenado)
                {
                    arrNombres[iContador] = item.Name;
                    iContador++;

                    if (iContador == 30)
                    {
                        break;
                    }
                }

                return arrNombres;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método para verificar si hay archivos de campos extras en la carpeta de la sucursal
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns>Nombres de hasta 30 archivos encontrados, null si no hay archivos o hubo error</returns>
        [WebMethod]
        public string[] VerificarArchivosCamposExtra(string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                string sDirectorioBase;

                sDirectorioBase = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);
                if (sDirectorioBase == "")
                {
                    sError = "27971";
                    return null;
                }

                if (!Directory.Exists(sDirectorioBase))
                {
                    sError = "27963";
                    return null;
                }

                DirectoryInfo diInfo = new DirectoryInfo(sDirectorioBase);

                // Matches RENMEZO_ADC_SUC_ plus the branch and any suffix ending in .zip, in the
                // top folder only; no razón social is part of the name.
                List<FileInfo> lsArchivos = diInfo.GetFiles("RENMEZO_ADC_SUC_" + sSucursal + "_*.zip", SearchOption.TopDirectoryOnly).ToList();

                if (lsArchivos.Count == 0)
                {
                    sError = "27962";
                    return null;
                }

                // Files are ordered oldest first, and at most 30 names are returned, as with the
                // replication lists.
                var listaOrdenado = lsArchivos.OrderBy(oArchivo => oArchivo.CreationTime);

                if (listaOrdenado.Count() == 0)
                {
                    sError = "27964";
                    return null;
                }

                string[] arrNombres;

                if (listaOrdenado.Count() > 30)
                {
                    arrNombres = new string[30];
                }
                else
                {
                    arrNombres = new string[listaOrdenado.Count()];
                }

                int iContador = 0;
                foreach (FileInfo oItem in listaOrdenado)
                {
                    arrNombres[iContador] = oItem.Name;
                    iContador++;

                    if (iContador == 30)
                    {
                        break;
                    }
                }

                return arrNombres;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }
    }
}
