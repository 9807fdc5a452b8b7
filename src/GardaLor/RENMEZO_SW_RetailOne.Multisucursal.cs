/*
 * Exposes web methods that let a point-of-sale client read data from another branch's database and
 * start a catalog replica export. Most methods take a query template from RENMEZO_Cl_ConsultasBD,
 * fill it with string.Format after doubling single quotes in caller values, and run it through the
 * shared RegresarResultado overloads together with the branch key. Connection details come from
 * RegresarCadenaConexion as a string array, and the meaning of each slot depends on the
 * eTipoCadenaConexion requested. Failures are logged with GuardarError and reported through an out
 * or ref string that holds either a short numeric code or the exception text.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using Ionic.Zip;
using AltaTix;
using GardaLor.Clases;
using static AltaTix.RENMEZO_Cl_ConsultasBD;

namespace GardaLor
{
    /// <summary>
    /// Summary description for RENMEZO_SW_RetailOne
    /// </summary>
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region Servicios Web

        /// <summary>
        /// Genera la réplica de catálogos para la sucursal móvil
        /// </summary>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sArchivo">Nombre del Archivo</param>
        /// <returns>Regresa si se inicio o fallo la generación del archivo de la réplica de catálogos</returns>
        [WebMethod]
        public bool GenerarReplicaCatalogosSucursalMovil(string sSucursal, ref string sArchivo)
        {
            // Set by Desencriptar3DES to report whether decryption succeeded; it is the only
            // success signal the cipher call gives here.
            bool bBandera = false;
            RENMEZO_CL_Encripcion_Local oClsCifrado = null;
            // Slots 0 to 3 are filled by RegresarCadenaConexion. Slots 4 to 14 are filled below,
            // and the whole array is passed in order as the exporter's positional arguments.
            string[] sCadenaConexion = new string[15];
            string sArgumentos = "";
            string sConsulta = "";
            string sTipoBD = "";
            string sRutaFTP = "";
            string sRutaB1 = "";
            string sRutaBitacora = "";
            try
            {
                sCadenaConexion = new string[15];
                // sConsulta is still empty when it is passed here. If this call fails, the method
                // returns false without writing sArchivo, so the caller keeps whatever value it
                // sent in.
                if (!RegresarCadenaConexion(sConsulta, eTipoCadenaConexion.SinTipoBD, ref sCadenaConexion))
                    return false;
                
                // MapPath(null) gives the physical directory of the current request. That
                // directory is where the exporter executable must be, and it is also the fallback
                // log directory.
                sRutaB1 = Server.MapPath(null);
                // Slot 3 is decrypted in place only when it is non-empty, so the exporter receives
                // the decrypted value among its arguments. An empty slot is passed on as is.
                if (sCadenaConexion[3] != "")
                {
                    oClsCifrado = new RENMEZO_CL_Encripcion_Local();
                    sCadenaConexion[3] = oClsCifrado.Desencriptar3DES(sCadenaConexion[3], out bBandera);
                    if (!bBandera)
                    {
                        // On every failure path sArchivo holds a code or message instead of a file
                        // name, so callers must read it that way whenever the method returns
                        // false.
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }
                // sConsulta receives an out value that is never read afterwards; only the returned
                // type string matters. An empty type stops the export.
                sTipoBD = ObtenerTipoBD(sSucursal, false, out sConsulta);
                if (sTipoBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }
                // The log directory is optional and falls back to the site directory. The FTP
                // directory below is mandatory.
                sRutaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sConsulta);
                if (sRutaBitacora == "")
                    sRutaBitacora = sRutaB1;
                sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sConsulta);
                if (sRutaFTP == "")
                {
                    sArchivo = "27961";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }
                // The base name joins the branch, the date and the time down to milliseconds. For
                // branch "S01" at 13:05:07.123 it ends in "_S01_<yyyyMMdd>_130507123", so two
                // requests in the same second still get different names.
                sArchivo = "RENMEZO_ZP_ReplicaCatalogos_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmssfff");
                // Fixed positional layout for the exporter: the zip name, the branch, a literal
                // "---", three directories, the text log name, the mode "RCSM", two empty slots
                // and the database type. Changing the order changes what the exporter reads.
                sCadenaConexion[4] = sArchivo + ".zip";
                sCadenaConexion[5] = sSucursal;
                sCadenaConexion[6] = "---";
                // Trailing backslashes are trimmed so that each directory argument ends without a
                // separator.
                sCadenaConexion[7] = sRutaB1.TrimEnd('\\');
                sCadenaConexion[8] = sRutaBitacora.TrimEnd('\\');
                sCadenaConexion[9] = sRutaFTP.TrimEnd('\\');
                sCadenaConexion[10] = sArchivo + ".txt";
                sCadenaConexion[11] = "RCSM";
                sCadenaConexion[12] = "";
                sCadenaConexion[13] = "";
                sCadenaConexion[14] = sTipoBD;

                // The three directories are checked in order, and the first one that fails decides
                // the code. That code is also the only text written to the log.
                if (!ValidarPermisosDirectorio(sRutaB1, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }
                if (!ValidarPermisosDirectorio(sRutaBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }
                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                // The exporter is expected directly in the site directory. If it is missing, the
                // method stops before any process is created.
                if (!File.Exists(sRutaB1 + "\\RetailOneExportadorDatos.exe"))
                {
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                // The exporter runs through the shell with no output redirection.
                Process proc = new Process();
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.StartInfo.FileName = sRutaB1 + "\\RetailOneExportadorDatos.exe";
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.CreateNoWindow = false;
                // Every slot, empty or null included, becomes a quoted argument followed by a
                // space, so the exporter always receives fifteen arguments. A null slot turns into
                // "" because concatenation treats null as empty.
                foreach (string sParametro in sCadenaConexion)
                    sArgumentos = sArgumentos + "\"" + EscaparArgumento(sParametro) + "\" ";
                proc.StartInfo.Arguments = sArgumentos;
                // The method returns right after Start without waiting for the exporter. True
                // therefore means the process was launched; the zip named by sArchivo appears
                // later.
                proc.Start();
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message goes back to the caller, while the full exception
                // text goes to the log.
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                oClsCifrado = null;
                sCadenaConexion = null;
            }
        }

        /// <summary>
        /// Escapa un valor para usarlo como argumento entre comillas en la línea de comandos
        /// </summary>
        /// <param name="sValor">Valor a escapar</param>
        /// <returns>El valor escapado</returns>
        private static string EscaparArgumento(string sValor)
        {
            // Null or empty values come back unchanged. The caller still wraps them in quotes, so
            // they reach the exporter as "".
            if (string.IsNullOrEmpty(sValor))
                return sValor;
            // Follows the Windows command-line quoting rule: each run of backslashes in front of a
            // double quote is doubled, and the quote gets its own backslash. For example a\"b
            // becomes a\\\"b, which the exporter reads back as a\"b.
            sValor = Regex.Replace(sValor, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they cannot escape the closing quote the caller
            // appends. For example C:\dir\ becomes C:\dir\\ and is read back as C:\dir\.
            return Regex.Replace(sValor, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// Obtiene los datos son de una retencion de la otra sucursal
        /// </summary>
        /// <param name="sFolio">Folio de SBO</param>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa el Datatable de la retencion buscada</returns>
        [WebMethod]
        public DataTable ObtenerRetencionVentaOtraSucursal(string sFolio, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                // Single quotes in the folio are doubled before it goes into the template. A null
                // sFolio throws here, so the method logs it and returns null through the catch.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta109(), sFolio.Replace("'","''"));
                using (DataSet dtsResultado = RegresarResultado(sConsulta, "Retenciones", sConsulta, out sError))
                {
                    // A null DataSet is the only case mapped to a code. An empty table is returned
                    // as is.
                    if (dtsResultado == null)
                    {
                        sError = "27995";
                        return null;
                    }
                    // Disposing the DataSet at the end of the using does not clear its tables, so
                    // the returned table still holds its rows.
                    return dtsResultado.Tables["Retenciones"];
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
        /// Regresa los datos necesarios para reimprimir una factura de otra sucursal
        /// </summary>
        /// <param name="sFolio">Folio de SBO</param>
        /// <param name="sSucursal">Clave de Sucursal</param>
        /// <param name="sTipo">Tipo de comprobante a Buscar</param>
        /// <param name="sError">Variable de Error</param>
        [WebMethod]
        public DataSet RegresarFacturaOtraSucursal(string sFolio, string sSucursal, string sTipo, out string sError)
        {
            string sConsulta = "";
            bool bReimprimir = false;
            try
            {
                sError = "";
                // The configuration query runs first, through the DataTable overload, to learn
                // whether returned or cancelled invoices may be reprinted.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta3900148();
                using (DataTable dtbResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // Without a configuration row the method cannot choose a template variant, so
                    // it stops with a message rather than a code.
                    if (dtbResultado == null || dtbResultado.Rows.Count == 0)
                    {
                        sError = "Error al obtener la configuración para reimprimir facturas devueltas o canceladas";
                        return null;
                    }
                    // Only the first row is read, and only an exact "Y" turns reprinting on. That
                    // flag is passed to each template builder below.
                    bReimprimir = dtbResultado.Rows[0]["ReimprimirFacturasDevueltas"].ToString().Equals("Y");
                }

                // The document type chooses the template. "DO" uses 110; "CA", "AN" and "RF" share
                // 111; "CR" uses 112; and "DE" uses 113. For any other type sConsulta still holds
                // the configuration query text, and that text is what runs below.
                switch (sTipo)
                {
                    case "DO":
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta110(bReimprimir), sFolio?.Replace("'", "''"));
                        break;
                    case "CA":
                    case "AN":
                    case "RF":
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta111(bReimprimir), sFolio?.Replace("'", "''"));
                        break;
                    case "CR":
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta112(bReimprimir), sFolio?.Replace("'", "''"));
                        break;
                    case "DE":
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta113(bReimprimir), sFolio?.Replace("'", "''"));
                        break;
                }

                // The DataSet is returned from inside the using. Dispose does not remove its
                // tables, so the caller still receives the filled data.
                using (DataSet dtsConsulta = RegresarResultado(sConsulta, "Reimpresion", sSucursal, out sError))
                    return dtsConsulta;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Ejecuta una consulta y regresa el resultado de la sucursal
        /// </summary>
        /// <param name="sConsulta">Consulta a ejecutar</param>
        /// <param name="sTabla">Tabla</param>
        /// <param name="sSucursal">Clave de Sucursal</param>
        /// <param name="oDatos">DataSet que regresa</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa el si la ejecución fue exitoso o no</returns>
        [WebMethod]
        public bool RegresarResultadoOtraSucursal(string sConsulta, string sTabla, string sSucursal, ref DataSet oDatos, out string sError)
        {
            try
            {
                sError = "";

                // Delegates to the ref overload, which fills oDatos. sError carries whatever that
                // overload reports, and any exception is logged with the branch key.
                if (!RegresarResultado(sConsulta, sTabla, sSucursal, ref oDatos, out sError))
                    return false;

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
        /// Ejecuta una consulta y regresa el resultado de la sucursal
        /// </summary>
        /// <param name="sConsulta">Consulta a ejecutar</param>
        /// <param name="sTabla">Tabla</param>
        /// <param name="sSucursal">Clave de Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa el DataSet de la ejecución</returns>
        [WebMethod]
        public DataSet RegresarResultadosOtraSucursal(string sConsulta, string sTabla, string sSucursal, out string sError)
        {
            bool bBandera = false;
            RENMEZO_CL_Encripcion_Local oClsCifrado = null;
            string sConexion = "";
            // With ConServidorLicencias, the code reads slot 0 as the server, slot 1 as the
            // database type, slot 2 as the catalog or schema, slot 3 as the user and slot 4 as the
            // encrypted password.
            string[] sCadenaConexion = new string[6];
            string sConfiguracionConexionHANA;
            DataSet dtsConsulta = null;
            try
            {
                sError = "";
                oClsCifrado = new RENMEZO_CL_Encripcion_Local();
                // The empty sError is passed as the helper's first argument. If the helper fails,
                // null is returned and sError stays empty.
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.ConServidorLicencias, ref sCadenaConexion))
                    return null;
                // The password is decrypted while the SqlClient string is built. The decryption
                // flag is checked right after, even when the HANA branch will be used instead.
                sConexion = "Data Source = " + sCadenaConexion[0] + ";Initial Catalog = " + sCadenaConexion[2] + "; user id = " + sCadenaConexion[3] + ";password = " + oClsCifrado.Desencriptar3DES(sCadenaConexion[4], out bBandera);
                if (!bBandera)
                {
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    sError = "067";
                    return null;
                }

                // With extended logging on, the raw query text is written to the error log before
                // it runs.
                if (sLogExtendido == "Y")
                    GuardarError("Log Extendido: " + sConsulta);

                dtsConsulta = new DataSet();
                // Any type other than exactly "HANA" goes through SqlClient.
                if (sCadenaConexion[1] != "HANA")
                {
                    using (SqlConnection sqlDatos = new SqlConnection(sConexion))
                    {
                        // Fill opens the connection itself when it is closed, so no explicit Open
                        // is needed on this branch.
                        SqlDataAdapter adaDatos = new SqlDataAdapter(sConsulta, sqlDatos);
                        adaDatos.Fill(dtsConsulta, sTabla);
                        sqlDatos.Close();
                    }
                }
                else
                {
                    // The ODBC string starts from the server node only. The databasename= test is
                    // therefore true only when slot 0 itself holds that text. Otherwise it gets
                    // DATABASE=NDB;CS= followed by the quoted schema, for example
                    // SERVERNODE=h:30015;DATABASE=NDB;CS="DEMO".
                    sConfiguracionConexionHANA = "SERVERNODE=" + sCadenaConexion[0] + ";";
                    if (!sConfiguracionConexionHANA.ToLower().Contains("databasename="))
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "DATABASE=NDB;CS=";
                    else
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "currentSchema=";
                    // The password is decrypted a second time for the ODBC string. The driver name
                    // comes from ObtenerControladorConexionHANA.
                    using (OdbcConnection odbDatos = new OdbcConnection("DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + sCadenaConexion[3] + ";PWD=" + oClsCifrado.Desencriptar3DES(sCadenaConexion[4], out bBandera) + ";" + sConfiguracionConexionHANA + "\"" + sCadenaConexion[2] + "\""))
                    {
                        OdbcDataAdapter adaODBC = new OdbcDataAdapter(sConsulta, odbDatos);
                        odbDatos.Open();
                        adaODBC.Fill(dtsConsulta, sTabla);
                        odbDatos.Close();
                    }
                }
                return dtsConsulta;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dtsConsulta = null;
                sCadenaConexion = null;
                oClsCifrado = null;
            }
        }

        /// <summary>
        /// Valida las Partidas Consecutivas de la Búsqueda Centralizada
        /// </summary>
        /// <param name="sFolioSBO">Folio de SBO</param>
        /// <param name="sTipo">Tipo de Búsqueda</param>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Si existen Partidas pendientes o no</returns>
        [WebMethod]
        public bool ValidarPartidasConsecutivasBusquedaCen(string sFolioSBO, string sTipo, string sSucursal, out string sError)
        {
            string sConsulta = "";
            try
            {
                sError = "";
                // "CO" and "PE" each choose a base query. Any other type leaves sConsulta empty,
                // so only the template 116 text, with the folio, is run.
                switch (sTipo)
                {
                    case "CO":
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta114();
                        break;
                    case "PE":
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta115();
                        break;
                }
                sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta116(), sFolioSBO?.Replace("'", "''"));

                using (DataSet dtsConsulta = RegresarResultado(sConsulta, "Partidas", sSucursal, out sError))
                {
                    // The check passes only when the row count equals the first row's Partida plus
                    // one. For example, 4 rows with a first Partida of 3 pass, while 4 rows with a
                    // first Partida of 5 fail. No rows, or a null DataSet, also fail with code
                    // "3779". A DBNull Partida throws and ends in the catch.
                    if (dtsConsulta == null || dtsConsulta.Tables["Partidas"].Rows.Count == 0 || dtsConsulta.Tables["Partidas"].Rows.Count != (Convert.ToInt32(dtsConsulta.Tables["Partidas"].Rows[0]["Partida"]) + 1))
                    {
                        sError = "3779";
                        return false;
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
        /// Regresa la cadena de conexión
        /// </summary>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa si se genero o fallo la cadena de conexión</returns>
        [WebMethod]
        public string RegresarCadenadeConexion(string sSucursal, out string sError)
        {
            bool bBandera = false;
            RENMEZO_CL_Encripcion_Local oClsCifrado = null;
            string sCadenaConexion = "";
            // With SinTipoBD, the code reads slot 0 as the server, slot 1 as the catalog or
            // schema, slot 2 as the user and slot 3 as the encrypted password. This is one slot
            // lower than the ConServidorLicencias layout.
            string[] sCadenaConexionTemp = new string[5];
            string sConfiguracionConexionHANA = "";
            string sDriverODBCHANA = "";
            try
            {
                sError = "";
                oClsCifrado = new RENMEZO_CL_Encripcion_Local();
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref sCadenaConexionTemp))
                    return null;
                
                // The type is looked up with an empty branch key and overwrites sError through its
                // out parameter. Only "SQL" produces a SqlClient string; every other value
                // produces an ODBC string.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    // The returned text contains the decrypted password, so it is a complete,
                    // ready-to-use connection string.
                    sCadenaConexion = "Data Source = " + sCadenaConexionTemp[0] + ";Initial Catalog = " + sCadenaConexionTemp[1] + "; user id = " + sCadenaConexionTemp[2] + ";password = " + oClsCifrado.Desencriptar3DES(sCadenaConexionTemp[3], out bBandera);
                }
                else
                {
                    // An 8-byte IntPtr means a 64-bit process, which needs the 64-bit ODBC driver
                    // name. A 32-bit process gets the other name.
                    if (IntPtr.Size == 8)
                        sDriverODBCHANA = "{HDBODBC}";
                    else
                        sDriverODBCHANA = "{HDBODBC32}";

                    // The same NDB or currentSchema choice as the other ODBC builders, with the
                    // schema taken from slot 1 and wrapped in double quotes.
                    sConfiguracionConexionHANA = "SERVERNODE=" + sCadenaConexionTemp[0] + ";";
                    if (!sConfiguracionConexionHANA.ToLower().Contains("databasename="))
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "DATABASE=NDB;CS=";
                    else
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "currentSchema=";

                    sCadenaConexion = "DRIVER=" + sDriverODBCHANA + ";UID=" + sCadenaConexionTemp[2] + ";PWD=" + oClsCifrado.Desencriptar3DES(sCadenaConexionTemp[3], out bBandera) + ";" + sConfiguracionConexionHANA + "\"" + sCadenaConexionTemp[1] + "\"";
                }
                return sCadenaConexion;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                sCadenaConexionTemp = null;
                oClsCifrado = null;
            }
        }

        /// <summary>
        /// Regresa la cadena de conexión a BD Licenciamiento
        /// </summary>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa si se genero o fallo la cadena de conexión</returns>
        private string RegresarCadenadeConexionLicencia(string sSucursal, out string sError)
        {
            bool bBandera = false;
            RENMEZO_CL_Encripcion_Local oClsCifrado = null;
            string sCadenaConexion = "";
            string[] sCadenaConexionTemp = new string[5];
            string sConfiguracionConexionHANA = "";
            try
            {
                sError = "";
                oClsCifrado = new RENMEZO_CL_Encripcion_Local();
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref sCadenaConexionTemp))
                    return null;
                
                // Unlike the public builder above, the type here comes from the static TipoBD
                // rather than from a query.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.SQLServer)
                {
                    // The catalog is fixed to the licensing database, so only the server and
                    // credentials come from the array.
                    sCadenaConexion = "Data Source = " + sCadenaConexionTemp[0] + ";Initial Catalog = RENMEZO_BD_LicenciamientoR1; user id = " + sCadenaConexionTemp[2] + ";password = " + oClsCifrado.Desencriptar3DES(sCadenaConexionTemp[3], out bBandera);
                }
                else
                {

                    sConfiguracionConexionHANA = "SERVERNODE=" + sCadenaConexionTemp[0] + ";";
                    if (!sConfiguracionConexionHANA.ToLower().Contains("databasename="))
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "DATABASE=NDB;CS=";
                    else
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "currentSchema=";

                    // The schema name is upper-case and quoted, so it is matched exactly as
                    // written.
                    sCadenaConexion = "DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + sCadenaConexionTemp[2] + ";PWD=" + oClsCifrado.Desencriptar3DES(sCadenaConexionTemp[3], out bBandera) + ";" + sConfiguracionConexionHANA + "\"RENMEZO_BD_LICENCIAMIENTOR1\"";
                }

                return sCadenaConexion;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                sCadenaConexionTemp = null;
                oClsCifrado = null;
            }
        }

        /// <summary>
        /// Ejecuta una consulta y regresa el resultado de la sucursal
        /// </summary>
        /// <param name="sConsulta">Consulta a ejecutar</param>
        /// <param name="sTabla">Tabla</param>
        /// <param name="sSucursal">Clave de Sucursal</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Regresa el DataSet de la ejecución</returns>
        [WebMethod]
        public DataSet RegresarResultadosBDLicenciamiento(string sConsulta, string sTabla, string sSucursal, out string sError)
        {
            bool bBandera = false;
            RENMEZO_CL_Encripcion_Local oClsCifrado = null;
            string sConexion = "";
            string[] sCadenaConexion = new string[6];
            string sConfiguracionConexionHANA;
            DataSet dtsConsulta = null;
            try
            {
                sError = "";
                oClsCifrado = new RENMEZO_CL_Encripcion_Local();
                // Uses the same ConServidorLicencias slot layout as
                // RegresarResultadosOtraSucursal, but always targets the fixed licensing database.
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.ConServidorLicencias, ref sCadenaConexion))
                    return null;
                sConexion = "Data Source = " + sCadenaConexion[0] + ";Initial Catalog = RENMEZO_BD_LicenciamientoR1; user id = " + sCadenaConexion[3] + ";password = " + oClsCifrado.Desencriptar3DES(sCadenaConexion[4], out bBandera);
                // A failed decryption returns null with code "067" before any connection is
                // attempted.
                if (!bBandera)
                {
                    sError = "067";
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    return null;
                }

                if (sLogExtendido == "Y")
                    GuardarError("Log Extendido: " + sConsulta);

                dtsConsulta = new DataSet();
                if (sCadenaConexion[1] != "HANA")
                {
                    using (SqlConnection sqlDatos = new SqlConnection(sConexion))
                    {
                        SqlDataAdapter adaDatos = new SqlDataAdapter(sConsulta, sqlDatos);
                        adaDatos.Fill(dtsConsulta, sTabla);
                        sqlDatos.Close();
                    }
                }
                else
                {
                    sConfiguracionConexionHANA = "SERVERNODE=" + sCadenaConexion[0] + ";";
                    if (!sConfiguracionConexionHANA.ToLower().Contains("databasename="))
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "DATABASE=NDB;CS=";
                    else
                        sConfiguracionConexionHANA = sConfiguracionConexionHANA + "currentSchema=";
                    // The same fixed licensing schema is used on the ODBC branch, whatever schema
                    // slot 2 holds.
                    using (OdbcConnection odbDatos = new OdbcConnection("DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + sCadenaConexion[3] + ";PWD=" + oClsCifrado.Desencriptar3DES(sCadenaConexion[4], out bBandera) + ";" + sConfiguracionConexionHANA + "\"RENMEZO_BD_LICENCIAMIENTOR1\""))
                    {
                        OdbcDataAdapter adaODBC = new OdbcDataAdapter(sConsulta, odbDatos);
                        // Unlike the other ODBC branch, this one does not call Open explicitly;
                        // Fill opens and closes the connection itself.
                        adaODBC.Fill(dtsConsulta, sTabla);
                        odbDatos.Close();
                    }
                }
                return dtsConsulta;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dtsConsulta = null;
                sCadenaConexion = null;
                oClsCifrado = null;
            }
        }

        #endregion

        #region Servicios Web para el Punto de Venta (Multisucursal)

        /*
         * Pedido
         */

        /// <summary>
        /// Múltisucrusal: Busca los pedidos de la sucursal seleccionada
        /// </summary>
        /// <param name="sSucursal">Clave de la sucursal a buscar</param>
        /// <param name="sTabla">Tabla con los datos de salida</param>
        /// <param name="sCondiciones">Condiciones de búsqueda en la consulta</param>
        /// <param name="sError">Variable de Error</param>
        /// <param name="sTraduccionPedido">Traducción para el objeto del Pedido</param>
        /// <returns>Donde se guardaran los datos de la búsqueda</returns>
        [WebMethod]
        public DataSet RegresarBusquedaCentralizadaPedidos(string sSucursal, string sTabla, string sCondiciones, out string sError, string sTraduccionPedido)
        {
            string sConsulta;
            string sBranchInSucursal;
            try
            {
                sError = "";
                // An empty branch id yields a single space in the filter slot, so no BPLId
                // condition is added. Otherwise the numeric id is appended as an AND on A."BPLId".
                // sError from this lookup is overwritten by the later query.
                sBranchInSucursal = RegresarBranchSucursal(sSucursal, out sError);
                // sCondiciones goes into the template unchanged, so it must already be valid SQL
                // text for it. Only the branch key gets its quotes doubled.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta117(sTraduccionPedido), sSucursal?.Replace("'", "''"), sCondiciones, string.IsNullOrEmpty(sBranchInSucursal) ? " " : "AND A.\"BPLId\" = " + sBranchInSucursal);

                using (DataSet dtsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                    return dtsConsulta;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Múltisucrusal: Obtiene los datos de la cabecera del pedido
        /// </summary>
        /// <param name="sSucursal">Clave de la sucursal a buscar</param>
        /// <param name="sTabla">Tabla con los datos de salida</param>
        /// <param name="sFolio">Número del pedido a buscar</param>
        /// <param name="sCampoIdentificadorCliente">Campo que identifica al cliente</param>
        /// <param name="sMonedaPrincipal">Moneda del pedido</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Donde se guardaran los datos de la búsqueda</returns>
        [WebMethod]
        public DataSet RegresarEncabezadoPedido(string sSucursal, string sTabla, string sFolio, string sCampoIdentificadorCliente, string sMonedaPrincipal, out string sError)
        {
            string sConsulta = "";
            string sCampoUsuario3Universidad = "";
            string sCampoUsuario4Escuela = "";
            string sCampoUsuario5Grado = "";
            string sCampoUsuario6Materia = "";
            string sCampoUsuario7Facultad = "";
            string sCampoUsuario8Carrera = "";
            string sCampoUsuario9Colegio = "";
            string sCampoUsuario10PerfilCliente = "";
            string sCampoUsuario11DireccionEnvio = "";
            string sCampoPedido23 = "";
            // Twelve positional slots for the order fields and five for the perception fields.
            // Slots stay "" unless an active configuration row fills them.
            string[] sCamposPedidos = { "", "", "", "", "", "", "", "", "", "", "", "" };
            string[] sCamposPedidosPercepciones = { "", "", "", "", "" };
            DataSet dtsConsulta;
            DataRow drwConsulta;
            try
            {
                sError = "";
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta118();
                // Each lookup reuses dtsConsulta. A null result throws when .Tables is read, and
                // the catch returns null.
                using (dtsConsulta = RegresarResultado(sConsulta, "CampoExtra", sSucursal, out sError))
                {
                    foreach (DataRow drwRegistro in dtsConsulta.Tables["CampoExtra"].Rows)
                    {
                        // Only active rows count. Code "1" names the university field; every other
                        // code fills perception slot Codigo minus 9, so codes 9 to 13 map to slots
                        // 0 to 4. For example "11" fills slot 2, and a code outside 9 to 13 throws
                        // and ends in the catch.
                        if (drwRegistro["Activo"].ToString() == "Y")
                        {
                            if (drwRegistro["Codigo"].ToString() == "1")
                                sCampoUsuario3Universidad = drwRegistro["Campo"].ToString();
                            else
                                sCamposPedidosPercepciones[(Convert.ToInt32(drwRegistro["Codigo"].ToString()) - 9)] = drwRegistro["Campo"].ToString();
                        }
                    }
                }

                // Each of the following single-parameter lookups reads only the first row, and
                // uses its Campo as a column name only when Activo is "Y".
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta119();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro3", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro3"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro3"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario4Escuela = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta120();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro4", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro4"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro4"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario5Grado = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta121();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro5", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro5"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro5"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario6Materia = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta122();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro6", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro6"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro6"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario7Facultad = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta123();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro7", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro7"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro7"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario8Carrera = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta124();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro8", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro8"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro8"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario9Colegio = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta125();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro9", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro9"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro9"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario10PerfilCliente = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta126();
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro10", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro10"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro10"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoUsuario11DireccionEnvio = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                // This lookup uses the shared template 4700003 with the key "VENTAENCABEZADO011".
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700003(), "VENTAENCABEZADO011");
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametro11", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametro11"].Rows.Count > 0)
                    {
                        drwConsulta = dtsConsulta.Tables["Parametro11"].Rows[0];
                        if (drwConsulta["Activo"].ToString() == "Y")
                        {
                            sCampoPedido23 = drwConsulta["Campo"].ToString();
                        }
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4700002();
                // Rows map to slots by position: row i fills slot i when active. The index still
                // advances past inactive rows, so positions stay aligned. A thirteenth row would
                // overflow the twelve slots and throw.
                using (dtsConsulta = RegresarResultado(sConsulta, "Parametros", sSucursal, out sError))
                {
                    if (dtsConsulta.Tables["Parametros"].Rows.Count > 0)
                    {
                        int iIndice = 0;
                        foreach (DataRow drwRegistro in dtsConsulta.Tables["Parametros"].Rows)
                        {
                            if (drwRegistro["Activo"].ToString() == "Y")
                            {
                                sCamposPedidos[iIndice] = drwRegistro["Campo"].ToString();
                            }
                            iIndice++;
                        }
                    }
                }

                // Every empty field becomes the literal '' so the column positions in the select
                // list never shift; a filled one becomes A."name". The argument order is the
                // quote-escaped client field, the currency, the ten user fields, the twelve order
                // fields, the five perception fields and finally the folio at index 29.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta127(), sCampoIdentificadorCliente?.Replace("\"", "\"\""), sMonedaPrincipal?.Replace("'", "''")
                    , (sCampoUsuario3Universidad == "") ? "'' " : "A.\"" + sCampoUsuario3Universidad + "\"", (sCampoUsuario4Escuela == "") ? "'' " : "A.\"" + sCampoUsuario4Escuela + "\"", (sCampoUsuario5Grado == "") ? "'' " : "A.\"" + sCampoUsuario5Grado + "\"", (sCampoUsuario6Materia == "") ? "'' " : "A.\"" + sCampoUsuario6Materia + "\"", (sCampoUsuario7Facultad == "") ? "'' " : "A.\"" + sCampoUsuario7Facultad + "\"", (sCampoUsuario8Carrera == "") ? "'' " : "A.\"" + sCampoUsuario8Carrera + "\"", (sCampoUsuario9Colegio == "") ? "'' " : "A.\"" + sCampoUsuario9Colegio + "\"", (sCampoUsuario10PerfilCliente == "") ? "'' " : "A.\"" + sCampoUsuario10PerfilCliente + "\"", (sCampoUsuario11DireccionEnvio == "") ? "'' " : "A.\"" + sCampoUsuario11DireccionEnvio + "\"", (sCampoPedido23 == "") ? "'' " : "A.\"" + sCampoPedido23 + "\"",
                    (sCamposPedidos[0] == "") ? "'' " : "A.\"" + sCamposPedidos[0] + "\"", (sCamposPedidos[1] == "") ? "'' " : "A.\"" + sCamposPedidos[1] + "\"", (sCamposPedidos[2] == "") ? "'' " : "A.\"" + sCamposPedidos[2] + "\"", (sCamposPedidos[3] == "") ? "'' " : "A.\"" + sCamposPedidos[3] + "\"", (sCamposPedidos[4] == "") ? "'' " : "A.\"" + sCamposPedidos[4] + "\"", (sCamposPedidos[5] == "") ? "'' " : "A.\"" + sCamposPedidos[5] + "\"", (sCamposPedidos[6] == "") ? "'' " : "A.\"" + sCamposPedidos[6] + "\"", (sCamposPedidos[7] == "") ? "'' " : "A.\"" + sCamposPedidos[7] + "\"", (sCamposPedidos[8] == "") ? "'' " : "A.\"" + sCamposPedidos[8] + "\"", (sCamposPedidos[9] == "") ? "'' " : "A.\"" + sCamposPedidos[9] + "\"", (sCamposPedidos[10] == "") ? "'' " : "A.\"" + sCamposPedidos[10] + "\"", (sCamposPedidos[11] == "") ? "'' " : "A.\"" + sCamposPedidos[11] + "\"",
                    (sCamposPedidosPercepciones[0] == "") ? "'' " : "A.\"" + sCamposPedidosPercepciones[0] + "\"", (sCamposPedidosPercepciones[1] == "") ? "'' " : "A.\"" + sCamposPedidosPercepciones[1] + "\"", (sCamposPedidosPercepciones[2] == "") ? "'' " : "A.\"" + sCamposPedidosPercepciones[2] + "\"", (sCamposPedidosPercepciones[3] == "") ? "'' " : "A.\"" + sCamposPedidosPercepciones[3] + "\"", (sCamposPedidosPercepciones[4] == "") ? "'' " : "A.\"" + sCamposPedidosPercepciones[4] + "\"",
                    sFolio?.Replace("'", "''"));

                // The DataSet is returned from inside the using, and its tables stay readable
                // after Dispose.
                using (dtsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                    return dtsConsulta;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dtsConsulta = null;
                drwConsulta = null;
            }
        }
        /*
         * Operaciones de Banorte No Navegables
         */

        /// <summary>
        /// Multisucursal: Regresa las operaciones que se hicieron por Banorte No Navegable de otra sucursal
        /// </summary>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sTabla">La Tabla en donde se guardaran los resultados</param>
        /// <param name="sFolioVenta">Folio de la venta a buscar</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Las operaciones de Banorte No Navegables en un DataSet</returns>
        [WebMethod]
        public DataSet RegresarOperacionesBanorteOtraSucursal(string sSucursal, string sTabla, string sFolioVenta, out string sError)
        {
            string sConsulta;
            try
            {
                sError = "";
                // The folio and branch are passed in that order with quotes doubled. The DataSet
                // from RegresarResultado is returned as is, including null on failure.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta128(), sFolioVenta?.Replace("'", "''"), sSucursal?.Replace("'", "''"));

                return RegresarResultado(sConsulta, sTabla, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Multisucursal: Regresa los pagos con Banorte No Navegable de otra sucursal
        /// </summary>
        /// <param name="sSucursal">Clave de la Sucursal</param>
        /// <param name="sTabla">La Tabla en donde se guardaran los resultados</param>
        /// <param name="sFolioVenta">Folio de la venta a buscar</param>
        /// <param name="sError">Variable de Error</param>
        /// <returns>Los pagos con Banorte No Navegables en un DataSet</returns>
        [WebMethod]
        public DataSet RegresarPagosBanorte(string sSucursal, string sTabla, string sFolioVenta, out string sError)
        {
            string sConsulta;
            try
            {
                sError = "";
                // Same pattern as the operations lookup, with template 129 for the payments.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta129(), sFolioVenta?.Replace("'", "''"), sSucursal?.Replace("'", "''"));

                return RegresarResultado(sConsulta, sTabla, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /*
         * Nota de Crédito
         */

        /// <summary>
        /// Multisucrusal: Devuelve las Notas de Crédito
        /// </summary>
        /// <param name="sSucursal">Clave de la sucursal a buscar</param>
        /// <param name="sTabla">Tabla con los datos de salida</param>
        /// <param name="sCodigoSocio">Código del Socio de Negocio</param>
        /// <param name="sMonedaOperacion">Moneda de la Operación</param>
        /// <param name="sMonedaPrincipal">Moneda Principal</param>
        /// <param name="sNotasSeleccionadas">Notas seleccionadas</param>
        /// <param name="sPagosSeleccionados">Pagos seleccionados</param>
        /// <param name="sPrueba">Regresa la consulta ejecutada</param>
        /// <param name="sError">Variable de Error</param>
        /// <param name="sTraduccionNotaCredito">Traducción para Descuento</param>
        /// <param name="sTraduccionConjuncionDe">Traducción para la Conjunción "De"</param>
        /// <param name="sTraduccionPagoACuenta">Traducción para Pago a Cuenta</param>
        /// <param name="sTipoDocumento">Tipo de Documento</param>
        /// <param name="bConfiguracionBusqueda">Configuración de la búsqueda</param>
        /// <param name="sFiltro">Filtro de la búsqueda</param>
        /// <returns>Donde se guardaran los datos de la búsqueda de los pagos</returns>
        [WebMethod]
        public DataSet RegresarNotasCredito(string sSucursal, string sTabla, string sCodigoSocio, string sMonedaOperacion, string sMonedaPrincipal, string sNotasSeleccionadas, string sPagosSeleccionados, ref string sPrueba, out string sError, string sTraduccionNotaCredito, string sTraduccionConjuncionDe, string sTraduccionPagoACuenta, string sTipoDocumento, bool bConfiguracionBusqueda, string sFiltro)
        {
            string sConsulta = string.Empty;
            string sBranchInSucursal;
            string sCampoFormaPagoCashPaymentfield = string.Empty;
            string sIsNullSQLHANASintax = "ISNULL";
            bool boManejaFacturaElectronica = false;

            try
            {
                sError = "";
                // The branch id decides whether a BPLId filter is added to the query. An empty id
                // adds none.
                sBranchInSucursal = RegresarBranchSucursal(sSucursal, out sError);

                #region Query
                // Configuracion
                string query = RENMEZO_Cl_ConsultasBD.RegresarConsulta3900089();
                // Configuration is read first because it decides how the FormaPago column is
                // built. A null result stops with code "27925".
                using (DataSet data = RegresarResultado(query, "Configuracion", sSucursal, out sError))
                {
                    if (data == null)
                    {
                        GuardarError("Error al recuperar configuración", sSucursal);
                        sError = "27925";
                        return null;
                    }

                    // Only the first configuration row is read. All three columns must match
                    // exactly ("Y", "CFDI" and "3") for electronic-invoice handling to turn on. An
                    // empty table throws and ends in the catch.
                    if (data.Tables["Configuracion"].Rows[0]["ManejaFacturaElectronica"].ToString() == "Y"
                       && data.Tables["Configuracion"].Rows[0]["Esquema"].ToString() == "CFDI"
                       && data.Tables["Configuracion"].Rows[0]["VeresionFAE"].ToString() == "3")
                    {
                        boManejaFacturaElectronica = true;
                    }

                    // HANA spells the null-coalescing function IFNULL, while the default here is
                    // ISNULL.
                    if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.Hana)
                    {
                        sIsNullSQLHANASintax = "IFNULL";
                    }

                    if (boManejaFacturaElectronica)
                    {
                        // When a mapping column is configured, the CASE takes
                        // U_RENMEZO_02FORMAPAGO if it is non-empty, then the mapped column, and
                        // otherwise ''.
                        if (!string.IsNullOrEmpty(data.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString()))
                        {
                            sCampoFormaPagoCashPaymentfield = $" CASE " +
                                $"       WHEN {sIsNullSQLHANASintax}(A.U_RENMEZO_02FORMAPAGO,'') <> '' " +
                                $"			THEN A.U_RENMEZO_02FORMAPAGO " +
                                $"		ELSE " +
                                $"			(CASE " +
                                $"				WHEN {sIsNullSQLHANASintax}(A." + "\"" + data.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString() + "\"" + ", '') <> '' " +
                                $"					THEN A." + "\"" + data.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString() + "\" " +
                                $"				ELSE '' " +
                                $"			END) " +
                                $"	END \"FormaPago\"  ";
                        }
                        else
                        {
                            // Without a mapping column, FormaPago is just the coalesced user
                            // field.
                            sCampoFormaPagoCashPaymentfield = $"{sIsNullSQLHANASintax}(A.U_RENMEZO_02FORMAPAGO,'') " + "\"FormaPago\" ";
                        }
                    }
                    else
                    {
                        // Without electronic invoicing, FormaPago is a constant empty column, so
                        // the result keeps the same shape.
                        sCampoFormaPagoCashPaymentfield = $" '' " + "\"FormaPago\" ";
                    }
                }

                // The template is chosen from the selection lists, translations, search flag,
                // filter and document type, then formatted with the two currencies, the partner
                // code, the branch filter, the FormaPago expression and either the operation-folio
                // column or ''. A null sCodigoSocio throws here.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta130(sNotasSeleccionadas, sPagosSeleccionados, sTraduccionNotaCredito, sTraduccionConjuncionDe, sTraduccionPagoACuenta, bConfiguracionBusqueda, sFiltro, sTipoDocumento), sMonedaPrincipal?.Replace("'", "''"), sMonedaOperacion?.Replace("'", "''"), sCodigoSocio.Replace("'", "''"), string.IsNullOrEmpty(sBranchInSucursal) ? " " : " AND A.\"BPLId\" = " + sBranchInSucursal, sCampoFormaPagoCashPaymentfield, boManejaFacturaElectronica ? "A.\"U_RENMEZO_02FOLIOOPER\""
                    : "''");
                #endregion

                using (DataSet dtsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    // sPrueba receives the executed query text only on this path. On an exception
                    // it keeps the caller's value.
                    sPrueba = sConsulta;
                    return dtsConsulta;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                sConsulta = null;
            }
        }

        #endregion
    }
}
