/*
 * Provides web methods that look up a branch's credit-invoice status and the serial numbers, lots
 * and line data of transfers and collective-warehouse documents, check whether consolidations are
 * still pending, and start an external exporter that generates stock files. Each lookup doubles
 * single quotes in its arguments, formats them into SQL text from RENMEZO_Cl_ConsultasBD, and runs
 * it through RegresarResultado, which connects to SQL Server or to HANA over ODBC. Failures are
 * logged with GuardarError and reported through an out or ref string holding either a numeric code
 * or the exception text. The GenerarExistencias methods run their checks in a fixed order and stop
 * at the first failure. They then start RetailOneExportadorDatos.exe with fifteen quoted arguments
 * and do not wait for it to finish.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Xml.Schema;
using Ionic.Zip;
using System.Diagnostics;
using GardaLor.Clases;
using System.Security.AccessControl;
using System.Security.Principal;
using RENMEZO_Cl_ConsultasBD = AltaTix.RENMEZO_Cl_ConsultasBD;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns a status code for the invoice of a credit folio, taken from the first row of
        /// query 98. No row gives 0. Estatus "C" gives 1 when Pagado &gt; 0, 5 when both Pagado and
        /// Total are 0, and 3 otherwise; for example Pagado 0 with Total 200 gives 3, and so does a
        /// negative Pagado. Estatus "O" or "D" gives 2 when Pagado is 0 and 4 otherwise. Any other
        /// Estatus gives -1 with code 27989, and an exception gives -1 with its text.
        /// </summary>
        [WebMethod]
        public int ValidarFacturaReservaCredito(string sFolioCredito, string sSucursal, out string sError)
        {
            string sConsulta;

            DataRow oRenglonFactura;

            try
            {
                sError = "";
                // Doubling single quotes keeps the folio inside its SQL literal; a null folio is
                // sent as an empty string.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta98(), (sFolioCredito ?? "").Replace("'", "''"));

                // Only the first row is kept. The row is read after the using block ends, through
                // the reference held in oRenglonFactura.
                using (DataSet odtsFacturas = RegresarResultado(sConsulta, "Factura", sSucursal, out sError))
                {
                    if (odtsFacturas.Tables["Factura"].Rows.Count == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        oRenglonFactura = odtsFacturas.Tables["Factura"].Rows[0];
                    }
                }

                if (oRenglonFactura["Estatus"].ToString() == "C")
                {
                    if (Convert.ToDouble(oRenglonFactura["Pagado"]) > 0)
                    {
                        return 1;
                    }
                    if (Convert.ToDouble(oRenglonFactura["Pagado"]) == 0 && Convert.ToDouble(oRenglonFactura["Total"]) == 0)
                    {
                        return 5;
                    }
                    return 3;
                }
                else
                {
                    // Under "O" or "D" only Total is ignored: any Pagado other than exactly 0,
                    // including a negative one, gives 4.
                    if (oRenglonFactura["Estatus"].ToString() == "O" || oRenglonFactura["Estatus"].ToString() == "D")
                    {
                        if (Convert.ToDouble(oRenglonFactura["Pagado"]) == 0)
                        {
                            return 2;
                        }
                        return 4;
                    }
                }
                // Reached only when Estatus is none of "C", "O" or "D".
                sError = "27989";
                return -1;
            }
            catch (Exception ex)
            {
                // The full exception text is both logged for the branch and handed back in sError.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
            finally
            {
                oRenglonFactura = null;
            }
        }

        /// <summary>
        /// Returns the "NumerosSerie" table that query 99 produces for a transfer folio. When
        /// RegresarResultado yields no DataSet, it sets code 27990 and returns null.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerNumerosSerieTraspaso(string sFolio, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                // Unlike the invoice lookup, sFolio is not null-coalesced, so a null folio throws
                // here and ends in the catch branch with a null result.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta99(), sFolio.Replace("'", "''"));

                using (DataSet odtsNumerosSerie = RegresarResultado(sConsulta, "NumerosSerie", sSucursal, out sError))
                {
                    if (odtsNumerosSerie == null)
                    {
                        sError = "27990";
                        return null;
                    }
                    return odtsNumerosSerie.Tables["NumerosSerie"];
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
        /// Returns the "Lotes" table that query 100 produces for a transfer folio. A missing
        /// DataSet gives code 27991 and null, and a null folio goes to the catch branch.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerLotesTraspaso(string sFolio, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta100(), sFolio.Replace("'", "''"));

                using (DataSet odtsLotes = RegresarResultado(sConsulta, "Lotes", sSucursal, out sError))
                {
                    if (odtsLotes == null)
                    {
                        sError = "27991";
                        return null;
                    }
                    return odtsLotes.Tables["Lotes"];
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
        /// Returns the "Detalle" table of query 101, filtered by folio and by the sPartidas text,
        /// which is inserted into the SQL as given after quote doubling. A null sPartidas becomes
        /// empty and a null folio throws. A missing DataSet gives code 27992.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerDatosPartidasAlmacenColectivo(string sFolio, string sPartidas, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta101(), sFolio.Replace("'", "''"), (sPartidas ?? "").Replace("'", "''"));

                using (DataSet odtsDetalle = RegresarResultado(sConsulta, "Detalle", sSucursal, out sError))
                {
                    if (odtsDetalle == null)
                    {
                        sError = "27992";
                        return null;
                    }
                    return odtsDetalle.Tables["Detalle"];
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
        /// Returns the "Series" table of query 102 for one line of a document. Both keys are
        /// null-coalesced and quote-escaped. A missing DataSet gives code 27993.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerSeriesPartidaAlmacenColectivo(string sDocumentoSBO, string sLinea, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta102(), (sDocumentoSBO ?? "").Replace("'", "''"), (sLinea ?? "").Replace("'", "''"));

                using (DataSet odtsSeries = RegresarResultado(sConsulta, "Series", sSucursal, out sError))
                {
                    if (odtsSeries == null)
                    {
                        sError = "27993";
                        return null;
                    }
                    return odtsSeries.Tables["Series"];
                }
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Returns the "Lotes" table of query 103 for one document line. It reports a missing
        /// DataSet with the same code 27991 used by ObtenerLotesTraspaso.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerLotesPartidaAlmacenColectivo(string sDocumentoSBO, string sLinea, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta103(), (sDocumentoSBO ?? "").Replace("'", "''"), (sLinea ?? "").Replace("'", "''"));

                using (DataSet odtsLotes = RegresarResultado(sConsulta, "Lotes", sSucursal, out sError))
                {
                    if (odtsLotes == null)
                    {
                        sError = "27991";
                        return null;
                    }
                    return odtsLotes.Tables["Lotes"];
                }
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Returns true when the branch may generate inventory movements. It reads the
        /// consolidation settings from query 104, then counts pending remissions (flag "N") and
        /// pending invoices (flag "Y") with query 105, optionally limited to the given articles. A
        /// positive count gives false with code 11541. A missing DataSet gives false with the SQL
        /// text placed in sError.
        /// </summary>
        [WebMethod]
        public bool ValidarConsolidacionesPendientes(string sSucursal, string[] lstArticulos, out string sError)
        {
            bool bConsolidarRemisiones = false;
            bool bConsolidarFacturas = false;
            bool bValidarArticulo;

            sError = "";
            try
            {
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta104();
                string sArticulosLista;

                using (DataSet odtsConsolidar = RegresarResultado(sConsulta, "Consolidar", sSucursal, out sError))
                {
                    if (odtsConsolidar == null)
                    {
                        sError = sConsulta;
                        return false;
                    }
                    // With no settings row, or with both flags "N", there is nothing to check.
                    if (odtsConsolidar.Tables["Consolidar"].Rows.Count == 0)
                    {
                        return true;
                    }

                    if (odtsConsolidar.Tables["Consolidar"].Rows[0]["ConsolidarRemision"].ToString() == "N" &&
                        odtsConsolidar.Tables["Consolidar"].Rows[0]["ConsolidarFacturas"].ToString() == "N")
                    {
                        return true;
                    }

                    // Only an exact "Y" turns a check on. A pair such as "N" and "X" passes the
                    // earlier test yet enables neither check, so the method falls through to true.
                    bConsolidarRemisiones = odtsConsolidar.Tables["Consolidar"].Rows[0]["ConsolidarRemision"].ToString().Equals("Y");
                    bConsolidarFacturas = odtsConsolidar.Tables["Consolidar"].Rows[0]["ConsolidarFacturas"].ToString().Equals("Y");
                }

                // Without articles the query variant without an article filter is requested and
                // the list placeholder stays empty.
                if (lstArticulos == null || lstArticulos.Count().Equals(0))
                {
                    bValidarArticulo = false;
                    sArticulosLista = string.Empty;
                }
                else
                {
                    bValidarArticulo = true;
                    // Builds a quoted SQL IN list; for example ["A1", "B'2"] becomes 'A1','B''2',
                    // and a null item becomes ''.
                    sArticulosLista = "'" + string.Join("','", lstArticulos.Select(sArticulo => (sArticulo ?? "").Replace("'", "''"))) + "'";
                }

                if (bConsolidarRemisiones)
                {
                    // Placeholder 0 is the branch, 1 is the "N"/"Y" flag that selects remissions
                    // or invoices, and 2 is the article list. The bValidarArticulo argument
                    // chooses whether the SQL text uses that list.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta105(bValidarArticulo), (sSucursal ?? "").Replace("'", "''"), "N", sArticulosLista);

                    using (DataSet odtsConsolidar = RegresarResultado(sConsulta, "Contar", sSucursal, out sError))
                    {
                        if (odtsConsolidar == null)
                        {
                            sError = sConsulta;
                            return false;
                        }
                        // The count query is expected to return one row; if it returns none,
                        // Rows[0] throws and the method returns false from the catch block.
                        if (Convert.ToInt32(odtsConsolidar.Tables["Contar"].Rows[0]["Contar"]) > 0)
                        {
                            //Tienen que consolidar remisiones pendientes, antes de generar los movimientos de inventario.
                            sError = "11541";
                            return false;
                        }
                    }
                }

                // Runs independently of the remission check, so with both flags "Y" both counts
                // must be zero before the method returns true.
                if (bConsolidarFacturas)
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta105(bValidarArticulo), (sSucursal ?? "").Replace("'", "''"), "Y", sArticulosLista);

                    using (DataSet odtsConsolidar = RegresarResultado(sConsulta, "Contar", sSucursal, out sError))
                    {
                        if (odtsConsolidar == null)
                        {
                            sError = sConsulta;
                            return false;
                        }
                        if (Convert.ToInt32(odtsConsolidar.Tables["Contar"].Rows[0]["Contar"]) > 0)
                        {
                            //Tienen que consolidar facturas pendientes, antes de generar los movimientos de inventario.
                            sError = "11541";
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Runs one SQL text and returns a new DataSet whose result table is named sTabla, or null
        /// on any failure. Connection values come in six slots: 0 server, 1 database type, 2
        /// catalog or schema, 3 user, 4 encrypted password. The type "HANA" selects the ODBC path
        /// and any other value selects SqlClient. Both paths use the command timeout iTiempoSQL.
        /// </summary>
        private DataSet RegresarResultado(string sConsulta, string sTabla, string sSucursal, int iSegundosConexion, out string sError)
        {
            bool bObtuvoDatos2007;
            RENMEZO_CL_Encripcion_Local oEncripcion;
            string sCadenaConexion = "";
            string[] arrValores = new string[6];
            string sConexionHANA;
            DataSet odtsResultado;
            try
            {
                sError = "";
                oEncripcion = new RENMEZO_CL_Encripcion_Local();
                // When the connection values cannot be read, null is returned without setting a
                // code.
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.ConServidorLicencias, ref arrValores))
                {
                    return null;
                }
                sCadenaConexion = "Data Source = " +
                    arrValores[0] +
                    ";Initial Catalog = " +
                    arrValores[2] +
                    "; user id = " +
                    arrValores[3] +
                    ";password = " +
                    oEncripcion.Desencriptar3DES(arrValores[4], out bObtuvoDatos2007);
                // A failed 3DES decryption stops before any connection attempt and returns code
                // 067.
                if (!bObtuvoDatos2007)
                {
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    sError = "067";
                    return null;
                }

                // With extended logging on, every SQL text is written to the log before it runs.
                if (sLogExtendido == "Y")
                {
                    GuardarError("Log Extendido: " + sConsulta);
                }

                odtsResultado = new DataSet();
                if (arrValores[1] != "HANA")
                {
                    using (SqlConnection odbcConSQL = new SqlConnection(sCadenaConexion))
                    {
                        using (SqlCommand odbcCmdSQL = new SqlCommand())
                        {
                            odbcCmdSQL.Connection = odbcConSQL;
                            odbcCmdSQL.CommandTimeout = iTiempoSQL;
                            odbcCmdSQL.CommandText = sConsulta;
                            odbcCmdSQL.CommandType = CommandType.Text;
                            SqlDataAdapter odtmAdaptador = new SqlDataAdapter(odbcCmdSQL);
                            // Fill opens the closed connection itself and closes it again, so no
                            // explicit Open is needed.
                            odtmAdaptador.Fill(odtsResultado, sTabla);
                        }
                    }
                }
                else
                {
                    // The server slot may already carry connection keys. If it contains
                    // "databasename=" in any letter case, only currentSchema is appended;
                    // otherwise DATABASE=NDB is added before CS. For example server "srv:30015"
                    // and schema "ESQ" give SERVERNODE=srv:30015;DATABASE=NDB;CS="ESQ".
                    sConexionHANA = "SERVERNODE=" + arrValores[0] + ";";
                    if (!sConexionHANA.ToLower().Contains("databasename="))
                    {
                        sConexionHANA = sConexionHANA + @"DATABASE=NDB;CS=";
                    }
                    else
                    {
                        sConexionHANA = sConexionHANA + @"currentSchema=";
                    }
                    // The password is decrypted a second time for the ODBC string; the schema name
                    // is wrapped in double quotes.
                    using (OdbcConnection odbcConSQL = new OdbcConnection(@"DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + arrValores[3] + ";PWD=" + oEncripcion.Desencriptar3DES(arrValores[4], out bObtuvoDatos2007) + ";" + sConexionHANA + "\"" + arrValores[2] + "\""))
                    {
                        using (OdbcCommand odbcCmdSQL = new OdbcCommand())
                        {
                            odbcCmdSQL.Connection = odbcConSQL;
                            odbcCmdSQL.CommandTimeout = iTiempoSQL;
                            odbcCmdSQL.CommandText = sConsulta;
                            odbcCmdSQL.CommandType = CommandType.Text;
                            OdbcDataAdapter odbcAdaptador = new OdbcDataAdapter(odbcCmdSQL);
                            odbcAdaptador.Fill(odtsResultado, sTabla);
                        }
                    }
                }

                return odtsResultado;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                // The return value is evaluated before this block runs, so clearing the locals
                // does not affect the DataSet the caller receives.
                odtsResultado = null;
                arrValores = null;
                oEncripcion = null;
            }
        }

        /// <summary>
        /// Starts the stock exporter for a branch and then reads the current transaction number. On
        /// failure sArchivo receives a code or the exception message. On success sArchivo holds the
        /// generated base file name and iTransNum the number read from query 106.
        /// </summary>
        [WebMethod]
        public bool GenerarExistencias(string sSucursal, ref string sArchivo, ref int iTransNum)
        {
            bool bObtuvoDatos2007;
            Clases.RENMEZO_CL_Encripcion_Local oEncripcion;
            string sArgumentos, sTipoBD, sDirectorioBitacora, sDirSalida, sDirTemp, sConsulta;
            string[] arrParametrosExportador;
            string[] arrArchivosSalida, arrArchivosEntrada;
            string sError = "";

            try
            {
                // The branch is trimmed before use because it is embedded in file patterns, file
                // names and the exporter arguments.
                sSucursal = sSucursal.Trim();
                arrParametrosExportador = new string[15];
                // Slots 0 to 3 of the fifteen exporter arguments are filled with connection
                // values; the rest are set below.
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref arrParametrosExportador))
                {
                    return false;
                }

                sDirTemp = Server.MapPath(null);
                // An empty password slot is passed on empty; otherwise it is replaced by its
                // decrypted text, and a failed decryption returns code 067.
                if (arrParametrosExportador[3] != "")
                {
                    oEncripcion = new Clases.RENMEZO_CL_Encripcion_Local();
                    arrParametrosExportador[3] = oEncripcion.Desencriptar3DES(arrParametrosExportador[3], out bObtuvoDatos2007);
                    if (!bObtuvoDatos2007)
                    {
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                // An empty database type stops the run with code 27966.
                sTipoBD = ObtenerTipoBD(sSucursal, false, out sError);
                if (sTipoBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                // A null result from either file lookup counts as no pending files. Any outgoing
                // SER file for the branch gives code 1610, and any incoming SUC file gives code
                // 169.
                arrArchivosSalida = RegresarArchivosBajada(sSucursal, "RENMEZO_XM_SER_" + sSucursal + "*.xml", out sError);
                if (arrArchivosSalida != null)
                {
                    if (arrArchivosSalida.Length > 0)
                    {
                        sArchivo = "1610";
                        GuardarError("Faltan archivos por procesar en la carpeta de salida de la consola central", sSucursal);
                        return false;
                    }
                }

                arrArchivosEntrada = RegresarArchivosEntrada(sSucursal, "RENMEZO_XM_SUC_" + sSucursal + "*.xml", out sError);
                if (arrArchivosEntrada != null)
                {
                    if (arrArchivosEntrada.Length > 0)
                    {
                        sArchivo = "169";
                        GuardarError("Faltan archivos por procesar de la carpeta de entrada en la consola central", sSucursal);
                        return false;
                    }
                }

                // A missing log directory is not an error; the application directory is used
                // instead.
                sDirectorioBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);
                if (sDirectorioBitacora == "")
                {
                    sDirectorioBitacora = sDirTemp;
                }

                sDirSalida = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);
                if (sDirSalida == "")
                {
                    sArchivo = "27971";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                // The base name has the form
                // RENMEZO_ZP_Existencias_<branch>_<yyyyMMdd>_<HHmmssfff>. The exporter writes the
                // zip and the log under this name.
                sArchivo = "RENMEZO_ZP_Existencias_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmssfff");
                arrParametrosExportador[4] = sArchivo + ".zip"; ///Nombre zip
                arrParametrosExportador[5] = sSucursal;///Identificador
                arrParametrosExportador[6] = "---"; ///Directorio Shelve
                // Trailing backslashes are trimmed because a backslash right before the closing
                // quote of an argument would escape that quote when the command line is parsed.
                arrParametrosExportador[7] = sDirTemp.TrimEnd('\\'); //Ruta Ejecutable
                arrParametrosExportador[8] = sDirectorioBitacora.TrimEnd('\\');///Ruta Bitácora
                arrParametrosExportador[9] = sDirSalida.TrimEnd('\\');///FTP
                arrParametrosExportador[10] = sArchivo + ".txt"; ///Nombre Bitácora
                arrParametrosExportador[11] = "EESL"; //Evento
                arrParametrosExportador[12] = "2007";///Versión Servicios Web
                arrParametrosExportador[13] = "";///Nombre parametro conexión shelve
                arrParametrosExportador[14] = sTipoBD;///Tipo BD

                // Write access is checked in order for the application, log and FTP directories,
                // giving codes 27967, 27968 and 27969. The exporter executable must exist in the
                // application directory, or the run fails with code 27970.
                if (!ValidarPermisosDirectorio(sDirTemp, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirectorioBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirSalida, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sDirTemp + "\\RetailOneExportadorDatos.exe"))
                {
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                Process p = new Process();
                p.StartInfo.RedirectStandardError = false;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.FileName = sDirTemp + "\\RetailOneExportadorDatos.exe";
                // Output is not redirected and the process is not waited on, so the exporter keeps
                // running after this method returns.
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = false;
                sArgumentos = "";
                // Each argument is wrapped in double quotes, with inner quotes escaped as \" and
                // null written as an empty argument; for example ab"c becomes "ab\"c" followed by
                // a space.
                foreach (string sValor in arrParametrosExportador)
                {
                    sArgumentos += "\"" + (sValor ?? "").Replace("\"", "\\\"") + "\" ";
                }
                p.StartInfo.Arguments = sArgumentos;
                p.Start();

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta106();
                // The transaction number query runs right after the exporter starts, not after it
                // finishes.
                using (DataSet odtsTransac = RegresarResultado(sConsulta, "NumTransac", sSucursal, 300, out sError))
                {
                    if (odtsTransac == null)
                    {
                        // A failed query returns false while sArchivo still holds the generated
                        // file name and not a code.
                        return false;
                    }
                    if (odtsTransac.Tables["NumTransac"].Rows.Count > 0)
                    {
                        // int.Parse throws on an empty or non-numeric value, which is handled by
                        // the catch block.
                        iTransNum = int.Parse(odtsTransac.Tables["NumTransac"].Rows[0]["NUMEROTRANSACCION"].ToString());
                    }
                    else
                    {
                        sArchivo = "27994";
                        GuardarError("Número de transacción no encontrado", sSucursal);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // On an exception only the message goes back to the caller; the full text goes to
                // the log.
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                oEncripcion = null;
                arrParametrosExportador = null;
                arrArchivosSalida = null;
                arrArchivosEntrada = null;
            }
        }

        /// <summary>
        /// Works like GenerarExistencias, but incoming SUC files do not always block the run. Files
        /// for other branches and files whose CampoControl is in the accepted list are ignored, and
        /// the caller supplies the version argument. It reads the transaction number with query 107
        /// when bEsSAP88 is set and with query 108 otherwise.
        /// </summary>
        [WebMethod]
        public bool GenerarExistencias88(string sSucursal, ref string sArchivo, ref int iTransNum, bool bEsSAP88, string sVersion)
        {
            bool bObtuvoDatos2007;
            Clases.RENMEZO_CL_Encripcion_Local oEncripcion;
            string sArgumentos, sTipoBD, sDirectorioBitacora, sDirSalida, sDirTemp, sConsulta;
            string[] arrParametrosExportador;
            string[] arrArchivosSalida;
            string[] arrArchivosEntrada = null;
            string sError = "";
            XmlDocument odtdDocumento;
            XmlNodeList odtlElementos = null;
            Process oProceso;
            List<FileInfo> odarArchivosEntrada = null;
            try
            {
                sSucursal = sSucursal.Trim();
                arrParametrosExportador = new string[15];
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref arrParametrosExportador))
                {
                    return false;
                }

                sDirTemp = Server.MapPath(null);
                if (arrParametrosExportador[3] != "")
                {
                    oEncripcion = new Clases.RENMEZO_CL_Encripcion_Local();
                    arrParametrosExportador[3] = oEncripcion.Desencriptar3DES(arrParametrosExportador[3], out bObtuvoDatos2007);
                    if (!bObtuvoDatos2007)
                    {
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                sTipoBD = ObtenerTipoBD(sSucursal, false, out sError);
                if (sTipoBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                arrArchivosSalida = RegresarArchivosBajada(sSucursal, "RENMEZO_XM_SER_" + sSucursal + "*.xml", out sError);
                if (arrArchivosSalida != null)
                {
                    if (arrArchivosSalida.Length > 0)
                    {
                        sArchivo = "1610";
                        GuardarError("Faltan archivos por procesar en la carpeta de salida de la consola central", sSucursal);
                        return false;
                    }
                }

                // The incoming files come from RegresarArchivosEntradaCampoControl rather than
                // RegresarArchivosEntrada.
                arrArchivosEntrada = RegresarArchivosEntradaCampoControl(sSucursal, "RENMEZO_XM_SUC_" + sSucursal + "*.xml", out sError);
                if (arrArchivosEntrada != null)
                {
                    odarArchivosEntrada = arrArchivosEntrada.Select(f => new FileInfo(f)).ToList();
                }
                if (arrArchivosEntrada != null)
                {
                    if (arrArchivosEntrada.Length > 0)
                    {
                        odtdDocumento = new XmlDocument();
                        // Each file is loaded as XML, and malformed XML throws into the catch
                        // block. Its branch comes from the first Sucursal element, or from
                        // Identificador when there is no Sucursal. A file with neither element is
                        // skipped.
                        foreach (FileInfo fi in odarArchivosEntrada)
                        {
                            odtdDocumento.Load(fi.ToString());
                            odtlElementos = odtdDocumento.GetElementsByTagName("Sucursal");
                            if (odtlElementos.Count.Equals(0))
                            {
                                odtlElementos = odtdDocumento.GetElementsByTagName("Identificador");
                                if (odtlElementos.Count.Equals(0))
                                {
                                    continue;
                                }
                                // Only text longer than three characters is compared, by its first
                                // three characters. With branch "012", "0120045" is examined
                                // further, "0340001" is skipped, and "034" is still examined.
                                if (odtlElementos[0].InnerText.Length > 3 && !odtlElementos[0].InnerText.Substring(0, 3).Equals(sSucursal))
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (odtlElementos[0].InnerText.Length > 3 && !odtlElementos[0].InnerText.Substring(0, 3).Equals(sSucursal))
                                {
                                    continue;
                                }
                            }
                            // A file without CampoControl is not examined further and does not
                            // block the run.
                            odtlElementos = odtdDocumento.GetElementsByTagName("CampoControl");
                            if (!odtlElementos.Count.Equals(0))
                            {
                                // Files whose control value is in this list may stay pending. Any
                                // other value stops the run with code 169.
                                switch (odtlElementos[0].InnerText)
                                {
                                    case "FAPS":
                                    case "ENPS":
                                    case "ELMB":
                                    case "MAMB":
                                    case "NOMO":
                                    case "ACFP":
                                    case "AFNC":
                                    case "ARND":
                                    case "LOGM":
                                    case "ACPA":
                                    case "ACPR":
                                    case "APCA":
                                    case "CACO":
                                    case "ACCL":
                                    case "ALCL":
                                    case "ACCA":
                                    case "ACLA":
                                    case "COCR":
                                    case "PACU":
                                    case "COCO":
                                    case "COC2":
                                    case "ALCO":
                                    case "ACCT":
                                    case "CACI":
                                    case "ENFE":
                                    case "FOAR":
                                    case "CICZ":
                                    case "COCX":
                                    case "DEBA":
                                    case "DECS":
                                    case "MODI":
                                    case "FADO":
                                    case "OCAC":
                                    case "ORCO":
                                    case "ANPE":
                                    case "SUGE":
                                    case "CASU":
                                    case "NOCO":
                                    case "OPAN":
                                    case "VEPE":
                                    case "FOCR":
                                    case "COAC":
                                    case "NOSU":
                                    case "SIAU":
                                    case "COSU":
                                    case "COOP":
                                    case "SOAA":
                                    case "COSI":
                                    case "PAPR":
                                    case "PCPR":
                                    case "RRIN":
                                        break;
                                    default:
                                        sArchivo = "169";
                                        GuardarError("Faltan archivos por procesar en la carpeta de entrada de la consola central", sSucursal);
                                        return false;
                                }
                            }
                        }
                    }
                }

                sDirectorioBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);
                if (sDirectorioBitacora == "")
                {
                    sDirectorioBitacora = sDirTemp;
                }

                sDirSalida = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);
                if (sDirSalida == "")
                {
                    sArchivo = "27971";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                sArchivo = "RENMEZO_ZP_Existencias_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmssfff");
                arrParametrosExportador[4] = sArchivo + ".zip";///Nombre zip
                arrParametrosExportador[5] = sSucursal;///Identificador
                arrParametrosExportador[6] = "---";///Directorio Shelve
                arrParametrosExportador[7] = sDirTemp.TrimEnd('\\');//Ruta Ejecutable
                arrParametrosExportador[8] = sDirectorioBitacora.TrimEnd('\\');///Ruta Bitácora
                arrParametrosExportador[9] = sDirSalida.TrimEnd('\\');///FTP
                arrParametrosExportador[10] = sArchivo + ".txt"; ///Nombre Bitácora
                arrParametrosExportador[11] = "EESL";//Evento
                // The caller's sVersion goes into the version argument here, where
                // GenerarExistencias passes "2007".
                arrParametrosExportador[12] = sVersion;///Versión Servicios Web
                arrParametrosExportador[13] = "";///Nombre parametro conexión shelve
                arrParametrosExportador[14] = sTipoBD;///Tipo BD

                if (!ValidarPermisosDirectorio(sDirTemp, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirectorioBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirSalida, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sDirTemp + "\\RetailOneExportadorDatos.exe"))
                {
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                oProceso = new Process();
                oProceso.StartInfo.RedirectStandardError = false;
                oProceso.StartInfo.RedirectStandardOutput = false;
                oProceso.StartInfo.FileName = sDirTemp + "\\RetailOneExportadorDatos.exe";
                oProceso.StartInfo.UseShellExecute = true;
                oProceso.StartInfo.CreateNoWindow = false;
                sArgumentos = "";
                foreach (string sValor in arrParametrosExportador)
                {
                    sArgumentos += "\"" + (sValor ?? "").Replace("\"", "\\\"") + "\" ";
                }
                oProceso.StartInfo.Arguments = sArgumentos;
                oProceso.Start();

                if (bEsSAP88)
                {
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta107();
                }
                else
                {
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta108();
                }
                // Unlike GenerarExistencias, no timeout is passed with this query.
                using (DataSet odtsTransac = RegresarResultado(sConsulta, "NumTransac", sSucursal, out sError))
                {
                    if (odtsTransac == null)
                    {
                        return false;
                    }
                    if (odtsTransac.Tables["NumTransac"].Rows.Count > 0)
                    {
                        iTransNum = int.Parse(odtsTransac.Tables["NumTransac"].Rows[0]["NUMEROTRANSACCION"].ToString());
                    }
                    else
                    {
                        // A missing row returns false without a code; sArchivo keeps the generated
                        // file name.
                        GuardarError("Número de transacción no encontrado", sSucursal);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                oEncripcion = null;
                arrParametrosExportador = null;
                arrArchivosSalida = null;
                arrArchivosEntrada = null;
            }
        }

        /// <summary>
        /// Starts the exporter with event "EESM" and version "8.8" and returns true once the
        /// process has launched. It does not trim the branch, does not look for pending SER or SUC
        /// files and does not read a transaction number. A missing FTP directory gives code 27963.
        /// </summary>
        [WebMethod]
        public bool GenerarExistenciasSucursalMovil(string sSucursal, ref string sArchivo)
        {
            bool bObtuvoDatos2007;
            Clases.RENMEZO_CL_Encripcion_Local oEncripcion;
            string sArgumentos, sTipoBD, sDirectorioBitacora, sDirSalida, sDirTemp;
            string[] arrParametrosExportador;

            string sError = "";

            try
            {
                arrParametrosExportador = new string[15];
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref arrParametrosExportador))
                {
                    return false;
                }

                sDirTemp = Server.MapPath(null);
                if (arrParametrosExportador[3] != "")
                {
                    oEncripcion = new Clases.RENMEZO_CL_Encripcion_Local();
                    arrParametrosExportador[3] = oEncripcion.Desencriptar3DES(arrParametrosExportador[3], out bObtuvoDatos2007);
                    if (!bObtuvoDatos2007)
                    {
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                sTipoBD = ObtenerTipoBD(sSucursal, false, out sError);
                if (sTipoBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                sDirectorioBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);
                if (sDirectorioBitacora == "")
                {
                    sDirectorioBitacora = sDirTemp;
                }

                sDirSalida = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);
                if (sDirSalida == "")
                {
                    sArchivo = "27963";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                sArchivo = "RENMEZO_ZP_Existencias_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmssfff");
                arrParametrosExportador[4] = sArchivo + ".zip"; ///Nombre zip
                arrParametrosExportador[5] = sSucursal;///Identificador
                arrParametrosExportador[6] = "---"; ///Directorio Shelve
                arrParametrosExportador[7] = sDirTemp.TrimEnd('\\'); //Ruta Ejecutable
                arrParametrosExportador[8] = sDirectorioBitacora.TrimEnd('\\');///Ruta Bitácora
                arrParametrosExportador[9] = sDirSalida.TrimEnd('\\');///FTP
                arrParametrosExportador[10] = sArchivo + ".txt"; ///Nombre Bitácora
                arrParametrosExportador[11] = "EESM"; //Evento
                arrParametrosExportador[12] = "8.8";///Versión Servicios Web
                arrParametrosExportador[13] = "";///Nombre parametro conexión shelve
                arrParametrosExportador[14] = sTipoBD;///Tipo BD                

                if (!ValidarPermisosDirectorio(sDirTemp, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirectorioBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sDirSalida, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sDirTemp + "\\RetailOneExportadorDatos.exe"))
                {
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                Process p = new Process();
                p.StartInfo.RedirectStandardError = false;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.FileName = sDirTemp + "\\RetailOneExportadorDatos.exe";
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = false;
                sArgumentos = "";
                foreach (string sValor in arrParametrosExportador)
                {
                    sArgumentos += "\"" + (sValor ?? "").Replace("\"", "\\\"") + "\" ";
                }
                p.StartInfo.Arguments = sArgumentos;
                // Success only means the process started; whether the export finishes is not
                // tracked here.
                p.Start();

                return true;
            }
            catch (Exception ex)
            {
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                oEncripcion = null;
                arrParametrosExportador = null;
            }
        }
    }
}
