/*
 * Exposes web methods for supplier invoices, deliveries, sales and order status checks, and for
 * licensing and station registration. Most methods build a SQL text from a query template in
 * RENMEZO_Cl_ConsultasBD, doubling single quotes in caller values, and run it through
 * RegresarResultado or RegresarResultadosBDLicenciamiento for the branch in sSucursal. Failures
 * are caught, logged with GuardarError and reported through the out sError string, either as a
 * short numeric code or as the exception text. The license checks share one decoding path: the
 * stored license text is decrypted twice with Desencriptar3DES, then split on '|'. Field 1 gives
 * the validity, field 2 the licensed station count and field 3 the maximum version.
 */
using System;
using System.Linq;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using AltaTix;
using GardaLor.Clases;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Fills the supplier, prefix and folio into query 131 and returns the resulting DataSet,
        /// with the table named "FacturaProveedor". On an exception it logs, puts the exception
        /// text in sError and returns null.
        /// </summary>
        [WebMethod]
        public DataSet RegresarDatosFacturasProveedor(string sSucursal, string sCodigoProveedor, string sPrefijo, string sFolio, out string sError)
        {
            string sConsulta;
            DataSet ds;

            try
            {
                sError = "";
                // Each caller value has its single quotes doubled before it goes into the
                // template, so a folio such as O'1 is sent as O''1.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta131(), sCodigoProveedor.Replace("'", "''"), sPrefijo.Replace("'","''"), sFolio.Replace("'", "''"));
                using (ds = RegresarResultado(sConsulta, "FacturaProveedor", sSucursal,out sError))
                {
                    return ds;
                }
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
            finally
            {
                ds = null;
            }
        }

        /// <summary>
        /// Runs three queries in sequence, each feeding the next. The first reads the company's
        /// main currency, the second reads the client tied to this branch, and the third uses both
        /// with sClienteAlterno to return the rows in a table named by the caller. sPrueba always
        /// holds the most recent query text.
        /// </summary>
        [WebMethod]
        public DataSet RegresarEntregas(string sClienteAlterno, string sSucursal, string sTabla, ref string sPrueba, out string sError)
        {
            string sConsulta = "";
            try
            {
                sError = "";
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta132();
                string sMoneda, sCliente;
                using (DataSet ds = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    sPrueba = sConsulta;
                    // A null result from the company query ends the method with its own code, so a
                    // missing currency is told apart from a missing branch client.
                    if (ds == null)
                    {
                        sError = "27926";
                        return null;
                    }
                    // Only the first row is read, so the query is expected to return at least one
                    // company row. An empty table throws, which lands in the catch.
                    sMoneda = ds.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta133(), sSucursal.Replace("'", "''"));
                using (DataSet ds = RegresarResultado(sConsulta, "Sucursal", sSucursal, out sError))
                {
                    sPrueba = sConsulta;
                    if (ds == null)
                    {
                        sError = "27996";
                        return null;
                    }
                    sCliente = ds.Tables["Sucursal"].Rows[0]["Cliente"].ToString();
                }
                // Currency and client come from the database rows and are inserted as read. Only
                // the caller-supplied alternate client has its quotes doubled.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta134(),sMoneda, sCliente, sClienteAlterno.Replace("'", "''"));
                using (DataSet ds = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    sPrueba = sConsulta;
                    return ds;
                }
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
        }

        /// <summary>
        /// Classifies a folio by running up to three queries in a fixed order and returning at the
        /// first match. It returns 0 when the first count is zero and 1 when the second count is
        /// exactly one. It returns 2 when the original quantity is greater than the open quantity,
        /// otherwise 3, and -1 on any exception.
        /// </summary>
        [WebMethod]
        public int ValidarVentaCreditoConsignacion(ref string sFolio, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta135(), sFolio.Replace("'", "''"));
                using (DataSet ds1 = RegresarResultado(sConsulta, "Cuenta1", sSucursal, out sError))
                {
                    // Reads the REGISTROS column of the first row. A missing row or null result
                    // throws and is reported as -1.
                    if (Convert.ToInt32(ds1.Tables["Cuenta1"].Rows[0]["REGISTROS"]) == 0)
                        return 0;
                }
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta136(), sFolio.Replace("'", "''"));
                using (DataSet ds1 = RegresarResultado(sConsulta, "Cuenta1", sSucursal, out sError))
                {
                    if (Convert.ToInt32(ds1.Tables["Cuenta1"].Rows[0]["REGISTROS"]) == 1)
                        return 1;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta137(), sFolio.Replace("'", "''"));
                using (DataSet ds1 = RegresarResultado(sConsulta, "Cantidades", sSucursal, out sError))
                {
                    // Both quantities are parsed from text. For example, an original of 10 and an
                    // open of 4 returns 2, and 10 and 10 falls through to 3.
                    if (double.Parse(ds1.Tables["Cantidades"].Rows[0]["CantidadOriginal"].ToString()) > double.Parse(ds1.Tables["Cantidades"].Rows[0]["CantidadAbierta"].ToString()))
                        return 2;
                }
                return 3;

            }
            catch (Exception Error)
            {
                // On failure the ref folio is overwritten with the exception text, so callers
                // cannot reuse sFolio after a -1.
                sFolio = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Checks whether the licensing database or schema exists on the configured server. The
        /// return value says whether the check could be done, and bExisteBaseDatos says whether the
        /// database was found. The connection entries are read as server in slot 0, database type
        /// in slot 1, schema or database name in slot 2, user in slot 3 and encrypted password in
        /// slot 4.
        /// </summary>
        [WebMethod]
        public bool ValidarBaseDatosLicenciamiento(out bool bExisteBaseDatos, out string sError)
        {
            // Sized for the five connection entries that RegresarCadenaConexion fills by
            // reference.
            string[] sCadena = new string[5];
            try
            {
                sError = "";
                RENMEZO_CL_Encripcion_Local oEncripcion = new RENMEZO_CL_Encripcion_Local();
                string sServidor, sUsuario, sContraseña;
                string sCadenaConexion;
                bool bResultado;
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.Normal, ref sCadena))
                {
                    bExisteBaseDatos = false;
                    return false;
                }
                else
                {
                    sServidor = sCadena[0];
                    sUsuario = sCadena[3];
                    // The password is decrypted before the branch, so a decryption failure stops
                    // both database paths with code "067".
                    sContraseña = oEncripcion.Desencriptar3DES(sCadena[4], out bResultado);
                    if (!bResultado)
                    {
                        sError = "067";
                        GuardarError("Error al desencriptar la contraseña de base de datos", "");
                        bExisteBaseDatos = false;
                        return false;
                    }
                    // Any type string other than exactly "HANA" goes down the SQL Server path,
                    // including an empty or differently cased value.
                    if (sCadena[1] != "HANA")  //Si es diferente a HANA es SQL Server
                    {
                        try
                        {
                            // A direct connection to master is tried first. If it throws, the
                            // error is logged and the alternate check through RegresarResultado is
                            // used instead, so one connection failure alone does not fail the
                            // method.
                            bResultado = ValidarBaseDatosLicenciamientoSQL(sServidor, sUsuario, sContraseña, out bExisteBaseDatos);
                        }
                        catch (Exception Error)
                        {
                            GuardarError("Error al validar la base de datos de licenciamiento de SQL" + Environment.NewLine + Error.ToString(), "");
                            bResultado = ValidarBaseDatosLicenciamientoSQLAlterno(out bExisteBaseDatos);
                        }
                        if (!bResultado)
                        {
                            sError = "271040";
                            GuardarError("Error al validar la base de datos de licenciamiento de SQL", "");
                            return false;
                        }
                        return true;

                    }
                    else //Si es HANA
                    {
                        // Builds the ODBC connection string in two steps. First the node plus a
                        // target clause is assembled, then the driver and credentials are
                        // prepended and the quoted schema name is appended last.
                        sCadenaConexion = "SERVERNODE=" + sCadena[0] + ";";

                        // The test looks at the server entry just added. If the server text
                        // already carries "databasename=", only currentSchema is appended.
                        // Otherwise the NDB database and CS are used.
                        if (!sCadenaConexion.ToLower().Contains("databasename="))
                        {
                            sCadenaConexion += "DATABASE=NDB;CS=";
                        }
                        else
                        {
                            sCadenaConexion += "currentSchema=";
                        }

                        // For server "h:30015", user "u" and schema "S", the result is
                        // DRIVER=<driver>;UID=u;PWD=<password>;SERVERNODE=h:30015;DATABASE=NDB;CS="S".
                        sCadenaConexion = "DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + sCadena[3] + ";PWD=" + oEncripcion.Desencriptar3DES(sCadena[4], out bResultado) + ";" + sCadenaConexion + "\"" + sCadena[2] + "\"";
                        string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta287();


                        DataSet ds = new DataSet();
                        using (System.Data.Odbc.OdbcConnection ConexionODBC = new System.Data.Odbc.OdbcConnection(sCadenaConexion))
                        {
                            using (System.Data.Odbc.OdbcDataAdapter comando = new System.Data.Odbc.OdbcDataAdapter(sConsulta, ConexionODBC))
                            {
                                ConexionODBC.Open();
                                comando.Fill(ds, "Schemas");
                            }
                        }

                        // The schema name is compared case-sensitively against the "nombre"
                        // column. A found schema sets the flag, and a finished loop without a
                        // match still returns true because the check itself succeeded.
                        for (int i = 0; i < ds.Tables["Schemas"].Rows.Count; i++)
                        {
                            if (ds.Tables["Schemas"].Rows[i]["nombre"].ToString() == "RENMEZO_BD_LICENCIAMIENTOR1")
                            {
                                bExisteBaseDatos = true;
                                return true;
                            }
                        }

                        bExisteBaseDatos = false;
                        return true;
                    }
                }

            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), "");
                sError = Error.ToString();
                bExisteBaseDatos = false;
                return false;
            }


        }

        /// <summary>
        /// Fallback existence check that runs the sys.databases count through the RegresarResultado
        /// overload returning a DataTable. It returns true when the query ran and sets
        /// bExisteBaseDatos only when the count is exactly 1. Any exception gives false with the
        /// flag cleared.
        /// </summary>
        private bool ValidarBaseDatosLicenciamientoSQLAlterno(out bool bExisteBaseDatos)
        {
            string sError;
            try
            {
                bExisteBaseDatos = false;
                using (DataTable dt = RegresarResultado("select COUNT(A.name) Cuenta from sys.databases A where A.name = 'RENMEZO_BD_LicenciamientoR1'"  , "" , out sError))
                {
                    // The count is converted to Int16 and compared with the boxed value 1, so a
                    // count of 2 leaves the flag false.
                    if (Convert.ToInt16(dt.Rows[0]["Cuenta"]).Equals(1))
                        bExisteBaseDatos = true;
                   
                }
                return true;
            }
            catch(Exception Error)
            {
                GuardarError(Error.ToString());
                bExisteBaseDatos = false;
                return false;
            }
        }

        /// <summary>
        /// Valida en el servidor SQL si existe la base de datos de licenciamiento
        /// </summary>
        private bool ValidarBaseDatosLicenciamientoSQL(string sServidor, string sUsuario, string sContraseña, out bool bExisteBaseDatos)
        {
            // Connects to master with the decrypted credentials and counts databases with the
            // licensing name. The flag is set only for a count of exactly 1. The method itself
            // only returns true, and connection or query failures propagate to the caller's catch,
            // which switches to the alternate check.
            bExisteBaseDatos = false;
            using (SqlConnection ConexionSQL = new SqlConnection("Data Source = " + sServidor + ";Initial Catalog = master; user id = " + sUsuario + ";password = " + sContraseña))
            {
                using (SqlCommand comando = new SqlCommand("select COUNT(A.name) Cuenta from sys.databases A where A.name = 'RENMEZO_BD_LicenciamientoR1'", ConexionSQL))
                {
                    ConexionSQL.Open();
                    if (Convert.ToInt16(comando.ExecuteScalar()).Equals(1))
                        bExisteBaseDatos = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the trimmed license text from the first row of the licensing database, or an
        /// empty string. The empty string is returned when the result is null, has no rows or an
        /// exception occurs, so callers must read sError to tell these cases apart.
        /// </summary>
        [WebMethod]
        public string ObtenerCadenaLicencia(string sSucursal, out string sError)
        {
            string sConsulta;
            string sCadenaLicencia = "";
            try
            {
                sError = "";
                DataSet ds = new DataSet();
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta138();
                ds = RegresarResultadosBDLicenciamiento(sConsulta, "Licencia", sSucursal, out sError);
                if (ds != null)
                {
                    if (ds.Tables["Licencia"].Rows.Count > 0)
                        sCadenaLicencia = ds.Tables["Licencia"].Rows[0]["Licencia"].ToString().Trim();
                }
                return sCadenaLicencia;
            }
            catch (SqlException Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return sCadenaLicencia;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return sCadenaLicencia;
            }
        }

        /// <summary>
        /// Returns the Estaciones value of the first row as text. A null DataSet or empty table
        /// throws inside the try and is returned as null with the exception text in sError.
        /// </summary>
        [WebMethod]
        public string ObtenerNumeroEstaciones(string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta;

                DataSet ds = new DataSet();

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta139();
                ds = RegresarResultadosBDLicenciamiento(sConsulta, "Licencia", sSucursal, out sError);
                return ds.Tables["Licencia"].Rows[0]["Estaciones"].ToString();
            }
            catch (SqlException Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
        }
        
        /// <summary>
        /// Returns the trimmed Bd value from the first row. An empty table gives "" while an
        /// exception gives null. Callers such as VerificarExistenciaEstacionLicencia test with
        /// IsNullOrEmpty to cover both.
        /// </summary>
        [WebMethod]
        public string ObtenerNombreBD(string sSucursal, out string sError)
        {
            string sConsulta;
            string sNombre = "";
            try
            {
                sError = "";
                DataSet ds = new DataSet();
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta140();
                ds = RegresarResultado(sConsulta, "Bases", sSucursal, out sError);
                if (ds.Tables["Bases"].Rows.Count > 0)
                {
                    sNombre = ds.Tables["Bases"].Rows[0]["Bd"].ToString().Trim();
                }
                return sNombre;
            }
            catch (SqlException Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
        }
        
        /// <summary>
        /// Looks up one station by the given value and returns its trimmed Codigo. A missing row
        /// throws and becomes null. The table name "Etacion" must match the name read back on the
        /// next lines.
        /// </summary>
        [WebMethod]
        public string ObtenerCodigoEstacion(string sSucursal, string sEstacion, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta;
                DataSet ds = new DataSet();
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta141(), sEstacion.Replace("'", "''"));
                ds = RegresarResultado(sConsulta, "Etacion", sSucursal, out sError);
                return ds.Tables["Etacion"].Rows[0]["Codigo"].ToString().Trim();
            }
            catch (SqlException Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
        }
        
        /// <summary>
        /// Returns the branch Codigo from the first row, untrimmed, unlike ObtenerCodigoEstacion,
        /// or null on any failure.
        /// </summary>
        [WebMethod]
        public string ObtenerCodigoSucursal(string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta;
                DataSet ds = new DataSet();
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta142(), sSucursal.Replace("'", "''"));
                ds = RegresarResultado(sConsulta, "Sucursal", sSucursal, out sError);
                return ds.Tables["Sucursal"].Rows[0]["Codigo"].ToString();
            }
            catch (SqlException Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                return null;
            }
        }
        
        /// <summary>
        /// Registers a device for a station in the licensing database. It reads the company name,
        /// the database name, the licensing connection string and the database type, then runs one
        /// of two templates depending on whether the station already has a license. The SQL or ODBC
        /// provider is picked by type. Success means at least one affected row.
        /// </summary>
        [WebMethod]
        public bool InsertarEstacion(string sSucursal, string sClaveDispositivo, string sEstacion, eTipoEstacion oTipoEstacion, out string sError)
        {
            string sConsulta;
            string sCompania, sCadena;

            string[] sSucursalDatos;
            string[] sEstacionDatos;
            string sBD;

            int iRegistros = 0;

            string sTipoBD;
            try
            {
                sError = "";
                DataSet ds = new DataSet();
                // Branch and station values are expected as "code-name" pairs. For example,
                // "S01-Centro" gives code S01 and name Centro. Only the new-station template reads
                // index 1 of each, so a value without '-' fails there with an index exception
                // caught below.
                sSucursalDatos = sSucursal.Split('-');
                 sEstacionDatos = sEstacion.Split('-');

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta143();
                // The company query result is indexed directly. A null result or empty table
                // throws and is caught, while an empty company name is reported with its own code.
                sCompania = RegresarResultado(sConsulta, "Compañias", sSucursal, out sError).Tables["Compañias"].Rows[0]["Compañia"].ToString();
                    
                if (string.IsNullOrEmpty(sCompania))
                {
                    sError = "27997";
                    return false;
                }
                
               sBD = ObtenerNombreBD(sSucursal, out sError);
                sCadena = RegresarCadenadeConexionLicencia(sSucursal, out sError);
                    sTipoBD = ObtenerTipoBD("", false, out sError);
                // Only the station code, the part before the first '-', and the database name
                // decide which template is used.
                if (ExisteLicenciaEstacion(sEstacionDatos[0].Trim(),sBD.Trim(), sSucursal,out sError))
                {
                    // The station type maps to "1" for Productiva and "2" for any other value. The
                    // database name is inserted without quote doubling.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta335(), sClaveDispositivo.Trim().Replace("'", "''"), sEstacionDatos[0].Trim().Replace("'", "''"), sBD.Trim(), oTipoEstacion == eTipoEstacion.Productiva ? "1" : "2");
                }
                else
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta144(), sClaveDispositivo.Trim().Replace("'", "''"), sEstacionDatos[0].Trim().Replace("'", "''"), sBD.Trim(), sEstacionDatos[1].Trim().Replace("'", "''"), sSucursalDatos[0].Trim().Replace("'", "''"), sSucursalDatos[1].Trim().Replace("'", "''"), sCompania.Trim().Replace("'", "''"), oTipoEstacion == eTipoEstacion.Productiva ? "1" : "2");
                }

                    // The same type check style as ValidarBaseDatosLicenciamiento applies: any
                    // value other than exactly "HANA" uses SqlConnection with the licensing
                    // connection string.
                    if (sTipoBD!="HANA")
                    {
                        using (SqlConnection ConexionSQL = new SqlConnection(sCadena))
                        {
                            SqlCommand cm = new SqlCommand(sConsulta, ConexionSQL);
                            ConexionSQL.Open();
                            iRegistros = cm.ExecuteNonQuery();
                            ConexionSQL.Close();
                        }
                    }
                    else
                    {
                        using (System.Data.Odbc.OdbcConnection ConexionODBC = new System.Data.Odbc.OdbcConnection(sCadena))
                        {
                            System.Data.Odbc.OdbcCommand cm = new System.Data.Odbc.OdbcCommand(sConsulta, ConexionODBC);
                            ConexionODBC.Open();
                            iRegistros = cm.ExecuteNonQuery();
                            ConexionODBC.Close();
                        }
                    }
                    // Zero affected rows is treated as failure with code "27998", even though no
                    // exception occurred.
                    if (iRegistros > 0)
                    {
                        return true;
                    }
                    else
                    {
                        sError = "27998";
                        return false;
                    }
            }
            catch (SqlException Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Removes a device and station registration from the licensing database. The query text is
        /// written to the error log before it runs, and at least one deleted row counts as success.
        /// This method opens a SqlConnection with no database-type branch, unlike InsertarEstacion.
        /// </summary>
        [WebMethod]
        public bool BorrarEstacion(string sSucursal, string sClaveDispositivo, string sEstacion, out string sError)
        {
            try
            {
                sError = "";
                string sBD;
                string sConsulta;
                sBD = ObtenerNombreBD(sSucursal, out sError);
                // Only the part before the first '-' of the station value is used, so a value with
                // no '-' is used whole.
                string[] sArrayEstacion = sEstacion.Split('-');

                int iRegistros;
                using (SqlConnection ConexionSQL = new SqlConnection(RegresarCadenadeConexionLicencia(sSucursal, out sError)))
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta145(), sClaveDispositivo.Trim().Replace("'", "''"), sBD.Trim(), sArrayEstacion[0].Trim().Replace("'", "''"));
                    GuardarError(sConsulta, sSucursal);
                    SqlCommand cm = new SqlCommand(sConsulta, ConexionSQL);
                    ConexionSQL.Open();
                    iRegistros = cm.ExecuteNonQuery();
                    ConexionSQL.Close();
                }

                if (iRegistros > 0)
                {
                    return true;
                }
                else
                {
                    sError = "27999";
                    return false;
                }

            }
            catch (SqlException Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds one query from two template pieces with a quoted, comma-separated list of the
        /// requested field names between them. It returns the DataSet for the branch. sError is
        /// assigned only by RegresarResultado or the catch.
        /// </summary>
        [WebMethod]
        public DataSet ObtenerCampos(string[] sCampos, string sTablaCampos, string sTabla, string sSucursal, out string sError)
        {
            string sConsulta = "";
            try
            {
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta146(), sTablaCampos.Replace("'", "''"));
                // For {"A","B'C"} the appended text is 'A','B''C'. A single name gets no comma,
                // and an empty array appends nothing between the two pieces.
                for (int i = 0; i < sCampos.Length; i++)
                {
                    sConsulta += "'" + sCampos[i].Replace("'", "''") + "'";

                    if (sCampos.Length > 1 && i >= 0 && i < sCampos.Length - 1)
                    {
                        sConsulta += ",";
                    }
                }
                sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta147();
                return RegresarResultado(sConsulta, sTabla, sSucursal, out sError);
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Checks that a station and device pair is registered, then decodes the license to report
        /// validity, maximum version and whether the permitted station count fits the license.
        /// Early failures before decoding return false. A decryption failure or an empty permitted
        /// count returns true with null outputs, so the return value alone does not show that the
        /// license data was read.
        /// </summary>
        [WebMethod]
        public bool VerificarExistenciaEstacionLicencia(string sSucursal, string sCodigoEstacion, string sClaveDispositivo, out string sVigencia, out string sVersionMaxima, out bool bEstacionesCorrectas, out string sError)
        {

            try
            {
                sError = "";
                DataSet ds = new DataSet();
                RENMEZO_CL_Encripcion_Local Encriptar = new RENMEZO_CL_Encripcion_Local();
                string sCadena, sDatosE, sConsulta, sEstaciones;
                string[] sDatosA;
                string sEstacionesPermitidas;
                string sBD = ObtenerNombreBD(sSucursal, out sError);
                bool bRespuesta;
                if (string.IsNullOrEmpty(sBD))
                {
                    sError = "271000";
                    GuardarError("Error al obtener el nombre de la base de datos", sSucursal);
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return false;
                }
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta148(), sCodigoEstacion.Replace("'", "''"), sClaveDispositivo.Replace("'", "''"), sBD);
                // The first row's Estaciones must parse to at least 1. Empty or zero stops with
                // code "271001", and non-numeric text throws into the catch.
                sEstaciones = RegresarResultadosBDLicenciamiento(sConsulta, "Estacion", sSucursal, out sError).Tables["Estacion"].Rows[0]["Estaciones"].ToString();

                if (string.IsNullOrEmpty(sEstaciones) || int.Parse(sEstaciones) < 1)
                {
                    sError = "271001";
                    GuardarError("Error al verificar existenia de estación de trabajo " + sConsulta, sSucursal);
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return false;
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta149();
                sCadena = RegresarResultadosBDLicenciamiento(sConsulta, "Cadena", sSucursal, out sError).Tables["Cadena"].Rows[0]["Licencia"].ToString().Trim();
                // The stored license is decrypted twice in a row. The second pass yields the
                // '|'-separated fields, and bRespuesta reflects that second call.
                sCadena = Encriptar.Desencriptar3DES(sCadena, out bRespuesta);
                sDatosE = Encriptar.Desencriptar3DES(sCadena, out bRespuesta);

                if (!bRespuesta)
                {
                    sError = "3745";
                    GuardarError("Error al desencriptar", sSucursal);
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return true;
                }
                sEstacionesPermitidas = ObtenerNumeroEstaciones(sSucursal, out sError);
                sDatosA = sDatosE.Split('|');

                if (string.IsNullOrEmpty(sEstacionesPermitidas))
                {
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return true;
                }

                // On success sError is set to the validity field rather than cleared, so callers
                // reading sError after a true result get the validity text.
                sError = sDatosA[1];
                sVigencia = sDatosA[1];
                // The last character of field 3 is dropped, so a field "abc;" gives "abc". An
                // empty field 3 throws and is caught.
                sVersionMaxima = sDatosA[3].Substring(0, sDatosA[3].Length - 1);
                // The permitted count is compared with license field 2. For example, 5 permitted
                // against a field value of 4 sets the flag false, and 4 against 4 sets it true.
                if (int.Parse(sEstacionesPermitidas) > int.Parse(sDatosA[2]))
                {
                    bEstacionesCorrectas = false;
                }
                else
                {
                    bEstacionesCorrectas = true;
                }
                return true;
            }
            catch (SqlException Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                sVigencia = null;
                sVersionMaxima = null;
                bEstacionesCorrectas = false;
                return false;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                sVigencia = null;
                sVersionMaxima = null;
                bEstacionesCorrectas = false;
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Decodes the license the same way as VerificarExistenciaEstacionLicencia but without a
        /// station lookup. It returns validity, maximum version and the station-count flag. bSeguir
        /// is never changed, so every non-exception path returns true and only the catch blocks
        /// return false.
        /// </summary>
        [WebMethod]
        public bool VerificarVigenciaSincronizador(string sSucursal, out string sVigencia, out string sVersionMaxima, out bool bEstacionesCorrectas, out string sError)
        {
            try
            {
                sError = "";

                DataSet ds = new DataSet();
                RENMEZO_CL_Encripcion_Local Encriptar = new RENMEZO_CL_Encripcion_Local();
                string sCadena, sDatosE, sConsulta, sEstaciones;
                string[] sDatosA;
                bool bSeguir = true;
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta150();
                // Unlike the station check, the license text is not trimmed before decryption
                // here.
                sCadena = RegresarResultadosBDLicenciamiento(sConsulta, "Cadena", sSucursal, out sError).Tables["Cadena"].Rows[0]["Licencia"].ToString();

                bool bResultado;
                sCadena = Encriptar.Desencriptar3DES(sCadena, out bResultado);
                sDatosE = Encriptar.Desencriptar3DES(sCadena, out bResultado);

                // Only the result of the second decryption pass decides this early exit with code
                // "3745".
                if (!bResultado)
                {
                    sError = "3745";
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return bSeguir;
                }

                sEstaciones = ObtenerNumeroEstaciones(sSucursal, out sError);
                sDatosA = sDatosE.Split('|');

                if (string.IsNullOrEmpty(sEstaciones))
                {
                    sError = "271002";
                    sVigencia = null;
                    sVersionMaxima = null;
                    bEstacionesCorrectas = false;
                    return bSeguir;
                }

                sVigencia = sDatosA[1];
                sVersionMaxima = sDatosA[3].Substring(0, sDatosA[3].Length - 1);
                if (int.Parse(sEstaciones) > int.Parse(sDatosA[2]))
                {
                    bEstacionesCorrectas = false;
                }
                else
                {
                    bEstacionesCorrectas = true;
                }
                return bSeguir;
            }
            catch (SqlException Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                sVigencia = null;
                sVersionMaxima = null;
                bEstacionesCorrectas = false;
                return false;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                sVigencia = null;
                sVersionMaxima = null;
                bEstacionesCorrectas = false;
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Compares the station count from the licensing database with license field 2. It returns
        /// false with "271003" when stations exceed the license. An empty count is treated as 0, so
        /// an empty result passes whenever field 2 parses.
        /// </summary>
        [WebMethod]
        public bool VerificarNumeroLicencias(string sSucursal, out string sError)
        {

            try
            {
                sError = "";
                string[] sDatosSucursal = sSucursal.Split('-');                
                RENMEZO_CL_Encripcion_Local Encriptar = new RENMEZO_CL_Encripcion_Local();
                string sEstaciones, sLicencia, sConsulta;
                string[] sLicenciaArray;
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta151();
                sEstaciones = RegresarResultadosBDLicenciamiento(sConsulta, "Estacion", sSucursal, out sError).Tables["Estacion"].Rows[0]["Estaciones"].ToString();
                if (string.IsNullOrEmpty(sEstaciones))
                {
                    sEstaciones = "0";
                }
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta152();
                sLicencia = RegresarResultadosBDLicenciamiento(sConsulta, "Cadena", sSucursal, out sError).Tables["Cadena"].Rows[0]["Licencia"].ToString();
                bool bResultado;
                sLicencia = Encriptar.Desencriptar3DES(sLicencia, out bResultado);
                // The decryption results are not checked here. A failed decode that leaves fewer
                // than three fields throws on index 2 and is reported through the catch.
                sLicenciaArray = Encriptar.Desencriptar3DES(sLicencia, out bResultado).Split('|');

                if (int.Parse(sEstaciones) > int.Parse(sLicenciaArray[2]))
                {
                    sError = "271003";
                    return false;
                }
                return true;

            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns true when the replication file list is null or empty and false when any file is
        /// listed. Exceptions also give false, so false alone does not show that files are pending.
        /// </summary>
        [WebMethod]
        public bool VerificarArchivosPendientesFTP(string sSucurusal, out string sError)
        {
            try
            {
                sError = "";

                string[] Respuesta = VerificarArchivosReplicacion(sSucurusal, out sError);
                if (Respuesta == null)
                    return true;
                if (Respuesta.Length > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), "");
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Looks for outgoing XML files for the branch using a pattern built from a fixed prefix,
        /// the branch and "_*.xml". Any files found are deleted through EliminarArchivosSalida. The
        /// result is false only if that deletion fails or an exception occurs, so pending files by
        /// themselves do not fail the check.
        /// </summary>
        [WebMethod]
        public bool VerificarArchivosPendientesCarpetaSalida(string sSucurusal, out string sError)
        {
            try
            {
                sError = "";
                string[] Respuesta;
                Respuesta = RegresarArchivosBajada(sSucurusal, "RENMEZO_XM_SER_" + sSucurusal + "_" + "*.xml", out sError);



                if (Respuesta == null)
                    return true;
                if (Respuesta.Length > 0)
                {
                    if (!EliminarArchivosSalida(sSucurusal, out sError))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), "");
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Deletes the branch's outgoing XML files one at a time, asking for the file list again
        /// after each delete. It stops when the list comes back empty. A null list throws inside
        /// the try and is reported as false.
        /// </summary>
        public bool EliminarArchivosSalida(string sSucurusal, out string sError)
        {
            try
            {
                sError = "";
                while (true)
                {
                    string[] Respuesta;
                    Respuesta = RegresarArchivosBajada(sSucurusal, "RENMEZO_XM_SER_" + sSucurusal + "_" + "*.xml", out sError);
                    if (Respuesta.Length == 0)
                    {
                        break;
                    }
                    else
                    {
                        // Only the first listed path is deleted per pass. The loop's ending
                        // depends on the next listing no longer containing that file.
                        File.Delete(Respuesta[0]);
                    }
                }


                return true;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), "");
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks whether the device and station code are already recorded for the branch code and
        /// company name. An empty or zero count returns true. A positive count returns false with
        /// "271002", the same code VerificarVigenciaSincronizador uses for an empty station count.
        /// </summary>
        [WebMethod]
        public bool VerificarEstacionInstalada(string sSucursal, string sClaveDispositivo, string sEstacion, string sRazonSocial, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta;
                string[] sSucursalDato = sSucursal.Split('-');
                string[] sEstacionDato = sEstacion.Split('-');
                string sEstaciones;
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta153(), sClaveDispositivo.Replace("'", "''"), sEstacionDato[0].Replace("'", "''"), sSucursalDato[0].Replace("'", "''"), sRazonSocial.Replace("'", "''"));
                sEstaciones = RegresarResultadosBDLicenciamiento(sConsulta, "Estacion", sSucursal, out sError).Tables["Estacion"].Rows[0]["Estaciones"].ToString();
                if (string.IsNullOrEmpty(sEstaciones))
                {
                    return true;
                }
                if (int.Parse(sEstaciones) > 0)
                {
                    sError = "271002";
                    return false;
                }
                return true;
            }
            catch (Exception Error)
            {
                sError = Error.ToString();
                GuardarError(Error.ToString(), sSucursal);
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks the state of an order folio. It returns false with "0678" when no row is found
        /// and false with "271004" when either EstadoV or EstadoOV is "C". sResultado first
        /// receives the query's error through out, then is overwritten with "-" or the two states,
        /// for example "C - O".
        /// </summary>
        [WebMethod]
        public bool ValidarPedidoAbierto(string sFolio, string sSucursal, ref string sResultado, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta154(), sFolio.Replace("'", "''"));
                using (DataSet ds = RegresarResultado(sConsulta, "Estado", sSucursal, out sResultado))
                {
                    if (ds.Tables["Estado"].Rows.Count.Equals(0))
                    {
                        sResultado = "-";
                        sError = "0678";
                        return false;
                    }

                    if (ds.Tables["Estado"].Rows[0]["EstadoV"].ToString().Equals("C") | ds.Tables["Estado"].Rows[0]["EstadoOV"].ToString().Equals("C"))
                    {
                        sResultado = ds.Tables["Estado"].Rows[0]["EstadoV"].ToString() + " - " + ds.Tables["Estado"].Rows[0]["EstadoOV"].ToString();
                        sError = "271004";
                        return false;
                    }
                }

                return true;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                sResultado = Error.ToString();
                return false;
            }
        }

        /// <summary>
        /// Checks each row of the incoming table against the stored exchange rate for that row's
        /// date and currency. It stops at the first row with no stored rate ("271005") or with a
        /// different rate ("271006", with the row's NumeroPartida in sResultado). An empty table
        /// returns true.
        /// </summary>
        [WebMethod]
        public bool ValidarTiposCambioPartidas(DataTable oDocumentoR1, string sSucursal, ref string sResultado, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta;
                foreach (DataRow DrDocumentoR1 in oDocumentoR1.Rows)
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta155(), DrDocumentoR1["Fecha"].ToString().Replace("'", "''"), DrDocumentoR1["Moneda"].ToString().Replace("'", "''"));
                    using (DataSet ds = RegresarResultado(sConsulta, "TipoCambio", sSucursal, out sResultado))
                    {
                        int RegistrosEncontrados = ds.Tables["TipoCambio"].Rows.Count;

                        if (RegistrosEncontrados.Equals(0))
                        {
                            sResultado = "-";
                            sError = "271005";
                            return false;
                        }
                        else
                        {
                            // Both sides are parsed to double and compared exactly, so "17.5" and
                            // "17.50" match but "17.5" and "17.5000001" do not. Parsing uses the
                            // server's current culture.
                            if (!double.Parse(ds.Tables["TipoCambio"].Rows[0]["TipoCambio"].ToString()).Equals(double.Parse(DrDocumentoR1["TipoCambio"].ToString())))
                            {
                                sResultado = DrDocumentoR1["NumeroPartida"].ToString();
                                sError = "271006";
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sSucursal);
                sError = Error.ToString();
                sResultado = Error.ToString();
                return false;
            }
        }

        /// <summary>
        /// Checks each "folio,x,line" entry in order and returns false at the first document or
        /// detail line that is no longer in the expected state. Documents with no row are skipped.
        /// Error codes are built by joining a number and the details with the '\xf053' separator
        /// character.
        /// </summary>
        [WebMethod]
        public bool RegresarStatusDocumento(string[] sFolios, out string sError)
        {

            string sConsulta = "";
            string sFolioSBO = "";
            Int16 FolioDetalle;
            DataSet ds;
            try
            {
                sError = "";
                foreach (string FolioPartida in sFolios)
                {
                    // The template is chosen from the whole entry text, while only the part before
                    // the first comma is inserted as the folio.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta156(FolioPartida), FolioPartida.Split(',')[0].Replace("'", "''"));
                    ds = RegresarResultado(sConsulta, "Documento", sConsulta, out sError);
                    if (ds.Tables["Documento"].Rows.Count > 0)
                    {
                        // A header whose Estatus is "C" stops with "1865" plus the folio. Any
                        // other status moves on to the detail line check.
                        if (ds.Tables["Documento"].Rows[0]["Estatus"].ToString() != "C")
                        {
                            FolioDetalle = Convert.ToInt16(FolioPartida.Split(',')[2]);
                            sFolioSBO = ds.Tables["Documento"].Rows[0]["FolioSBO"].ToString();
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta157(FolioPartida), sFolioSBO, Convert.ToString(FolioDetalle - 1));
                            ds = RegresarResultado(sConsulta, "DocumentoDetalle", sConsulta, out sError);
                            if (ds.Tables["DocumentoDetalle"].Rows.Count > 0)
                            {
                                // A detail row whose Estatus is not "O" fails with "1866", the
                                // zero-based line, the Articulo and a folio. The folio is the
                                // entry's own folio when the entry text contains "PE" or "CO",
                                // otherwise the FolioSBO from the header row.
                                if (ds.Tables["DocumentoDetalle"].Rows[0]["Estatus"].ToString() != "O")
                                {
                                    sError = "1866" + '\xf053' + Convert.ToString(FolioDetalle - 1) + '\xf053' + ds.Tables["DocumentoDetalle"].Rows[0]["Articulo"].ToString() + '\xf053' + (FolioPartida.Contains("PE") || FolioPartida.Contains("CO") ? FolioPartida.Split(',')[0] : sFolioSBO);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            sError = "1865" + '\xf053' + FolioPartida.Split(',')[0];
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception Error)
            {
                GuardarError(Error.ToString(), sConsulta);
                sError = Error.ToString();
                return false;
            }
            finally
            {
                sConsulta = null;
                ds = null;
            }
        }




    }
}
