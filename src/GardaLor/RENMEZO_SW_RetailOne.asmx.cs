/*
 * Runs the branch-office web calls that look up a sale document by folio for a refund, and that
 * store encrypted files sent for another branch. The three RegresarResultado overloads follow the
 * same path. They read connection parts through RegresarCadenaConexion and decrypt the password.
 * They then query SQL Server through SqlClient, or HANA through ODBC when the engine value is
 * "HANA", and return a DataSet, a DataTable or a bool. RegresarDevolucionCaducadaOtraSucursal
 * chains many of those queries, each built from a RegresarConsultaNN format with an escaped value.
 * It stops at the first rule that fails and leaves a code in sError. RecibirArchivoSalida decrypts
 * incoming text, writes it to a temporary folder and then moves it in two steps into a dated
 * folder for the destination branch. The class fields sLogExtendido and iTiempoSQL are shared by
 * all query helpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Data.Odbc;
using System.Globalization;
using Ionic.Zip;
using System.Linq;

using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Drawing;
using AltaTix;


namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {

        /// <summary>
        /// Runs sConsulta and returns a new DataSet holding one table named sTabla, or null on any
        /// failure. On a failed decrypt or an exception, sError is set. The command timeout here is
        /// a fixed 500 seconds rather than iTiempoSQL.
        /// </summary>
        private System.Data.DataSet RegresarResultado(string sConsulta, string sTabla, string sSucursal, out string sError) {
            bool bRegreso;
            GardaLor.Clases.RENMEZO_CL_Encripcion_Local oEncripcion;

            string sCadenaConexion = "";
            string[] cResultado = new string[6];
            sError = "";
            try {
                oEncripcion = new GardaLor.Clases.RENMEZO_CL_Encripcion_Local();
                // cResultado comes back with the server (0), a value compared with "HANA" (1), the
                // catalog or schema (2), the user (3) and the encrypted password (4). sError is
                // passed without ref, so when this returns false the method returns null with
                // sError still empty.
                if (!RegresarCadenaConexion(sError, RENMEZO_SW_RetailOne.eTipoCadenaConexion.ConServidorLicencias, ref cResultado)) {
                    return null;
                }
                // This builds the SQL Server string even when the engine is HANA, because this
                // decrypt call is what sets bRegreso for the check further down.
                sCadenaConexion = "Data Source = " + cResultado[0] + @";Initial Catalog = " + cResultado[2] + @"; user id = " + cResultado[3] + @";password = " + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso);
                if (cResultado[1] == "HANA") {
                    // Only this overload replaces the placeholder, and only for HANA. For example,
                    // with schema ABC, "SELECT * FROM NOMBRE_BASE_DATOS_SCHEMA_NAME.T" becomes
                    // "SELECT * FROM ABC.T". The SQL Server path receives the query text
                    // unchanged.
                    sConsulta = sConsulta.Replace(@"NOMBRE_BASE_DATOS_SCHEMA_NAME", cResultado[2]);
                }

                // A failed decrypt yields code "067" and a null result before any connection is
                // opened.
                if (!bRegreso) {
                    sError = "067";
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    return null;
                }
                // When extended logging is on ("Y"), the full query text goes to the error log
                // before it runs.
                if (sLogExtendido == "Y") {
                    GuardarError("Log Extendido: " + sConsulta);
                }
                DataSet dDataSet = new DataSet();
                if (cResultado[1] != "HANA") {
                    using (SqlConnection mConexion = new SqlConnection(sCadenaConexion)) {
                        using (SqlCommand cmmComando = new SqlCommand(sConsulta, mConexion)) {
                            // CommandTimeout is in seconds.
                            cmmComando.CommandType = CommandType.Text; cmmComando.CommandTimeout = 500; cmmComando.CommandText = sConsulta;
                            SqlDataAdapter sqlData = new SqlDataAdapter(cmmComando);
                            // Fill opens the closed connection itself and creates or fills the
                            // table named sTabla in dDataSet.
                            sqlData.Fill(dDataSet, sTabla); mConexion.Close();
                        }
                    }
                } else { //Conexión a HANA
                    // The node string starts from the raw server value. If that value already
                    // carries a databaseName entry (checked case-insensitively), only
                    // currentSchema is appended. Otherwise the string names database NDB and uses
                    // CS. Example: server "srv:1" and schema ABC give
                    // SERVERNODE=srv:1;DATABASE=NDB;CS="ABC".
                    string strServerNode = "SERVERNODE=" + cResultado[0] + ";";
                    if (!strServerNode.ToLower().Contains("databasename=")) {
                        strServerNode += "DATABASE=NDB;CS=";                    
                    } else {
                        strServerNode += "currentSchema=";       
                    }

                    // The driver name depends on process bitness. The password is decrypted again
                    // for the ODBC string, and the schema is wrapped in double quotes at the end
                    // of the node string.
                    using (OdbcConnection mConexion = new OdbcConnection(@"DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + cResultado[3] + @";PWD=" + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso) + @";" + strServerNode + "\"" + cResultado[2] + "\"")) {
                        // The connection is opened explicitly here, so Fill leaves it open until
                        // Close or the end of the using block.
                        OdbcDataAdapter odbcData = new OdbcDataAdapter(sConsulta, mConexion); mConexion.Open();
                        odbcData.Fill(dDataSet, sTabla); mConexion.Close();
                    }
                }

                return dDataSet;
            } catch (Exception e) {
                // Both the log entry and sError carry the full exception text plus the query. In
                // sError the two are joined with no separator.
                GuardarError(e.ToString() + " " + sConsulta, sSucursal);
                sError = e.ToString() + sConsulta;
                return null;
            } finally {
                // Clearing the locals only drops references; the out value of sError is already
                // set by this point.
                cResultado = null;
                oEncripcion = null;
            }
        }

        /**
         * Si es 64 bits se necesita "{HDBODBC}", para 32 bits se necesita "{HDBODBC32}"
         * */
        string ObtenerControladorConexionHANA() {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. It reflects the running
            // process, not the machine, so a 32-bit worker process on a 64-bit server picks
            // {HDBODBC32}.
            try {
                string sControlador;
                if (IntPtr.Size == 8) {
                    sControlador = "{HDBODBC}"; //Si es de 64bits
                } else {
                    sControlador = "{HDBODBC32}"; //Si es de 32bits
                }

                return sControlador;

            } catch (Exception e) {
                GuardarError(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same flow as the DataSet overload, but it returns a single DataTable named "Resultado".
        /// It uses iTiempoSQL for the command timeout and for the ODBC connection timeout, and it
        /// does not replace the schema placeholder.
        /// </summary>
        private DataTable RegresarResultado(string sConsulta, string sSucursal, out string sError)
        {
            bool bRegreso;
            GardaLor.Clases.RENMEZO_CL_Encripcion_Local oEncripcion;

            string sCadenaConexion = "";
            string[] cResultado = new string[6];
            sError = "";
            try
            {
                oEncripcion = new GardaLor.Clases.RENMEZO_CL_Encripcion_Local();
                if (!RegresarCadenaConexion(sError, RENMEZO_SW_RetailOne.eTipoCadenaConexion.ConServidorLicencias, ref cResultado))
                {
                    return null;
                }

                // This decrypt sets bRegreso, which is checked before either engine is used.
                sCadenaConexion = @"Data Source = " + cResultado[0] + @";Initial Catalog = " + cResultado[2] + @"; user id = " + cResultado[3] + @";password = " + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso);

                if (!bRegreso)
                {
                    sError = "067";
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    return null;
                }
                if (sLogExtendido == "Y")
                {
                    GuardarError("Log Extendido: " + sConsulta);
                }

                // The table name is fixed, whatever the query, so callers read columns from
                // "Resultado".
                DataTable dDataTable = new DataTable("Resultado");

                if (cResultado[1] != "HANA") {
                    using (SqlConnection mConexion = new SqlConnection(sCadenaConexion)) {
                        using (SqlCommand cmmComando = new SqlCommand(sConsulta, mConexion)) {
                            // iTiempoSQL is taken in seconds for the SQL Server command.
                            cmmComando.CommandType = CommandType.Text; cmmComando.CommandTimeout = iTiempoSQL; cmmComando.CommandText = sConsulta;
                            SqlDataAdapter sqlData = new SqlDataAdapter(cmmComando);

                            sqlData.Fill(dDataTable); mConexion.Close();
                        }
                    }
                } else { //Conexion a HANA
                    string strServerNode = "SERVERNODE=" + cResultado[0] + ";";
                    if (!strServerNode.ToLower().Contains("databasename=")) {
                        strServerNode += "DATABASE=NDB;CS=";
                    } else {
                        strServerNode += "currentSchema=";
                    }
                    using (OdbcConnection mConexion = new OdbcConnection(@"DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + cResultado[3] + @";PWD=" + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso) + @";" + strServerNode + "\"" + cResultado[2] + "\"")) {

                        OdbcDataAdapter odbcData = new OdbcDataAdapter(sConsulta, mConexion);

                        // ConnectionTimeout only applies to opening the connection, so it has to
                        // be set before Open.
                        mConexion.ConnectionTimeout = iTiempoSQL;

                        mConexion.Open();

                        odbcData.Fill(dDataTable); mConexion.Close();
                    }
                    
                }
                // An empty result returns an empty DataTable, not null; null means a failure.
                return dDataTable;
            }
            catch (Exception e)
            {
                GuardarError(e.ToString() + " " + sConsulta, sSucursal);
                sError = e.ToString() + sConsulta;
                return null;
            }
            finally
            {
                cResultado = null;
                oEncripcion = null;
            }
        }

        /// <summary>
        /// Appends the query result into the caller's oDatos under table sTabla and reports success
        /// as a bool instead of returning a new object. Unlike the other overloads, sError on an
        /// exception holds only the exception text, without the query.
        /// </summary>
        private bool RegresarResultado(string sConsulta, string sTabla, string sSucursal, ref DataSet oDatos, out string sError)
        {
            bool bRegreso;
            GardaLor.Clases.RENMEZO_CL_Encripcion_Local oEncripcion;

            string sCadenaConexion = "";
            string[] cResultado = new string[6];
            sError = "";
            try
            {
                oEncripcion = new GardaLor.Clases.RENMEZO_CL_Encripcion_Local();
                if (!RegresarCadenaConexion(sError, RENMEZO_SW_RetailOne.eTipoCadenaConexion.ConServidorLicencias, ref cResultado))
                {
                    return false;
                }

                // This decrypt sets bRegreso for the check that follows; on failure sError becomes
                // "067" and the method returns false.
                sCadenaConexion = @"Data Source = " + cResultado[0] + @";Initial Catalog = " + cResultado[2] + @"; user id = " + cResultado[3] + @";password = " + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso);

                if (!bRegreso)
                {
                    GuardarError("Error al desencriptar la contraseña de base de datos", sSucursal);
                    sError = "067";
                    return false;
                }
                if (sLogExtendido == "Y")
                {
                    GuardarError("Log Extendido: " + sConsulta);
                }

                if (cResultado[1] != "HANA") {
                    using (SqlConnection mConexion = new SqlConnection(sCadenaConexion)) {
                        using (SqlCommand cmmComando = new SqlCommand(sConsulta, mConexion)) {
                            cmmComando.CommandType = CommandType.Text; cmmComando.CommandTimeout = iTiempoSQL; cmmComando.CommandText = sConsulta;
                            SqlDataAdapter sqlData = new SqlDataAdapter(cmmComando);
                            // If oDatos already holds a table named sTabla, Fill adds rows to it,
                            // merging on a primary key if one is defined. A null oDatos makes Fill
                            // throw, which ends in the catch with false.
                            sqlData.Fill(oDatos, sTabla); mConexion.Close();
                        }
                    }
                } else { //Conexión a SAP HANA 
                    string strServerNode = "SERVERNODE=" + cResultado[0] + ";";
                    if (!strServerNode.ToLower().Contains("databasename=")) {
                        strServerNode += "DATABASE=NDB;CS=";
                    } else {
                        strServerNode += "currentSchema=";
                    }

                    using (OdbcConnection mConexion = new OdbcConnection(@"DRIVER=" + ObtenerControladorConexionHANA() + ";UID=" + cResultado[3] + @";PWD=" + oEncripcion.Desencriptar3DES(cResultado[4], out bRegreso) + @";" + strServerNode + "\"" + cResultado[2] + "\"")) {
                        // The connection is not opened explicitly on this path, so Fill opens it
                        // and closes it again after reading.
                        mConexion.ConnectionTimeout = iTiempoSQL;
                        OdbcDataAdapter odbcData = new OdbcDataAdapter(sConsulta, mConexion);
                        odbcData.Fill(oDatos, sTabla); 
                        mConexion.Close();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                GuardarError(e.ToString(), sSucursal);
                sError = e.ToString();
                return false;
            }
            finally
            {
                cResultado = null;
                oEncripcion = null;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal in the format
        /// strings; for example A'B becomes A''B. A null value stays null, which string.Format
        /// renders as empty text.
        /// </summary>
        private static string EscaparValorConsulta(string sValor)
        {
            return sValor == null ? null : sValor.Replace("'", "''");
        }

        /// <summary>
        /// Both paths are made absolute first, so ".." segments are resolved before comparing. A
        /// separator is added to the base so that "D:\Base" does not match "D:\BaseX\f.txt". The
        /// comparison ignores case. Example: base "D:\Temp" and path "D:\Temp\..\x.txt" resolve to
        /// "D:\x.txt", which does not start with "D:\Temp\", so the result is false.
        /// </summary>
        private static bool EstaDentroDeCarpeta(string sRuta, string sCarpetaBase)
        {
            string sBase = Path.GetFullPath(sCarpetaBase).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(sRuta).StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        #region DevolucionDineroOtraSucursal

        /// <summary>
        /// Checks a sale identified by sFolio against a chain of rules, using one query per rule.
        /// It fills every header output and returns the article rows in table sTabla. Any rejection
        /// returns null with a code in sError. The first three characters of the folio are the
        /// branch code used for logging and branch settings. bHayPartidasNegativas is ref and is
        /// only ever set to true here, so the caller's starting value stands when no negative line
        /// is found.
        /// </summary>
        [WebMethod]
        public DataSet RegresarDevolucionCaducadaOtraSucursal(string sFolio, string sTabla, out bool bFacturaAceptada, out bool bFacturaReserva,
            out string sCodigoVendedor, out string sNombreVendedor, out string sCodigoCliente, out string sNombreCliente, out string sDescuentoPorcentaje,
            out string sMoneda, out string sTipoCambio, out string sCodigoSocioNegocios, out string sDateFecha, out string sEstacionOrigen,
            out bool bFacturaPagada, out string sTipoVenta, out string sError, out bool bFactura, out DataTable oTablaFactura,
            out double dPorcentaje1Percepcion, out double dPorcentaje2Percepcion, out string[] sEncabezadoVentas, out double dDescuentoPorcentaje,
            out string sAlianzaComercial, out string sAlianzaComercialFolio, ref bool bHayPartidasNegativas, out double dTotalADevolver)
        {
            string sConsulta;
            string sSucursal = "";
            string sFacturaContrato = "";
            dDescuentoPorcentaje = 0;
            try
            {
                sError = "";
                bool bGrupoClientes = false;
                bFacturaPagada = false;
                int iGrupoClientes = 0;
                bFacturaAceptada = false;
                bFacturaReserva = false;
                sCodigoVendedor = "";
                sNombreVendedor = "";
                sCodigoCliente = "";
                sNombreCliente = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                sDateFecha = "";
                sEstacionOrigen = "";
                bFacturaPagada = false;
                sTipoVenta = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                sAlianzaComercial = "";
                sAlianzaComercialFolio = "";
                bFactura = false;
                oTablaFactura = null;
                // A folio shorter than three characters, or a null folio, throws here. The catch
                // then resets all outputs while sSucursal is still empty.
                sSucursal = sFolio.Substring(0, 3);
                dPorcentaje1Percepcion = 0;
                dPorcentaje2Percepcion = 0;
                sEncabezadoVentas = new string[] { "", "", "", "", "" };
                dTotalADevolver = 0;

                //Validar si hay partidas con número de serie o lote
                //Verificar si hay configurado le manejarl por lotes o por serie
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta61(), EscaparValorConsulta(sFolio));
                DataSet dDatos;
                // Rejects with 271038 when the first row reports a count above zero. If the helper
                // returns null, reading Tables throws, and the outer catch replaces sError with
                // the exception text. The table name must match the one read on the next line.
                using (DataSet dSeriesLotes = RegresarResultado(sConsulta, "SreiesLotes", sSucursal, out sError))
                {
                    if (dSeriesLotes.Tables["SreiesLotes"].Rows.Count > 0)
                    {
                        DataRow dtDatos = dSeriesLotes.Tables["SreiesLotes"].Rows[0];
                        if (int.Parse(dtDatos["Contar"].ToString()) > 0)
                        {
                            sError = "271038";
                            GuardarError("Las partidas del documento tiene números de serie o lotes", sSucursal);
                            return null;
                        }
                    }
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta62(), EscaparValorConsulta(sFolio));
                // The same pattern checks a second count and rejects with 27948 when it is above
                // zero.
                using (DataSet dSeriesLotes = RegresarResultado(sConsulta, "SeriesLotes", sSucursal, out sError))
                {
                    if (dSeriesLotes.Tables["SeriesLotes"].Rows.Count > 0)
                    {
                        DataRow dtDatos = dSeriesLotes.Tables["SeriesLotes"].Rows[0];
                        if (int.Parse(dtDatos["Contar"].ToString()) > 0)
                        {
                            sError = "27948";
                            GuardarError("Las partidas del documento tienen almacén colectivo", sSucursal);
                            return null;
                        }
                    }
                }

                #region Factura de Contrato
                // For the first row of Consulta63: when Factura is "Y", a refactura folio from
                // Consulta336 becomes the contract folio, or empty if none is found. Otherwise
                // bFactura is set only when Consulta336 finds a row. The bFactura value set in
                // this region is overwritten from the sale row below; only sFacturaContrato
                // carries on, where it picks the folio for the invoice data.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta63(), EscaparValorConsulta(sFolio));

                using (DataSet dtSeFactura = RegresarResultado(sConsulta, "SeFactura", sSucursal, out sError)) {
                    if (dtSeFactura.Tables["SeFactura"].Rows.Count > 0) {
                        DataRow dtSeFacturaDatos = dtSeFactura.Tables["SeFactura"].Rows[0];
                        if (dtSeFacturaDatos["Factura"].ToString() == "Y") {
                            bFactura = true;
                            string sFolioFactura;
                            using (DataSet dtRefactura = RegresarResultado(string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta336(), EscaparValorConsulta(sFolio)), "Refactura", sSucursal, out sError)) {
                                if (dtRefactura.Tables["Refactura"].Rows.Count > 0) {
                                    sFolioFactura = dtRefactura.Tables["Refactura"].Rows[0]["FolioRefacturacion"].ToString();
                                } else {
                                    sFolioFactura = "";
                                }
                            }
                            sFacturaContrato = sFolioFactura;
                        } else {
                            using (DataSet dtRefactura = RegresarResultado(string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta336(), EscaparValorConsulta(sFolio)), "Refactura", sSucursal, out sError)) {
                                if (dtRefactura.Tables["Refactura"].Rows.Count > 0) {
                                    bFactura = true;
                                    sFacturaContrato = dtRefactura.Tables["Refactura"].Rows[0]["FolioRefacturacion"].ToString();
                                } else {
                                    bFactura = false;
                                }
                            }
                        }
                    }
                }
                #endregion

                // Reads the main sale row. No row gives code "017". DescuentoPorcentaje is parsed
                // with the current culture, and any Factura value other than "N" marks the sale as
                // invoiced and accepted.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta64(), EscaparValorConsulta(sFolio));
                using (DataSet dVentas = RegresarResultado(sConsulta, "Venta", sSucursal, out sError))
                {
                    DataRow dtVentas;
                    if (dVentas.Tables["Venta"].Rows.Count > 0)
                    {
                        dtVentas = dVentas.Tables["Venta"].Rows[0];
                        dDescuentoPorcentaje = double.Parse(dtVentas["DescuentoPorcentaje"].ToString());
                        if (dtVentas["Factura"].ToString() == "N")
                        {
                            bFactura = false;
                            bFacturaAceptada = false;
                        }
                        else
                        {
                            bFactura = true;
                            bFacturaAceptada = true;
                        }
                        //VERIFICAR SI LA DEVOLUCION ES DE UNA VENTA A DOMICILIO
                        if (dtVentas["Tipo"].ToString() == "DO")
                        {
                            // For type "DO" with a destination folio, that folio must exist in
                            // Consulta65 (else 27945). It then replaces sFolio for every later
                            // query and validation, while sSucursal keeps the original branch
                            // prefix. With no destination folio, status "C" rejects with 27949.
                            if (dtVentas["FolioDestino"].ToString() != "")
                            {
                                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta65(), EscaparValorConsulta(dtVentas["FolioDestino"].ToString()));

                                using (DataSet dVentasDomicilio = RegresarResultado(sConsulta, "VentaDomicilio", sSucursal, out sError))
                                {
                                    if (dVentasDomicilio.Tables["VentaDomicilio"].Rows.Count > 0)
                                    {
                                        sFolio = dtVentas["FolioDestino"].ToString();
                                    }
                                    else
                                    {
                                        sError = "27945";
                                        GuardarError("Error al recuperar folio de caja para venta a domicilio", sSucursal);
                                        return null;
                                    }
                                }
                            }
                            else if (dtVentas["Estatus"].ToString() == "C")
                            {
                                sError = "27949";
                                GuardarError("El documento está cerrado", sSucursal);
                                return null;
                            }
                        }
                    }
                    else
                    {
                        sError = "017";
                        GuardarError("No existen registros coincidentes", sSucursal);
                        return null;
                    }
                    // dtVentas is always assigned here, because the branch with no rows returns
                    // before this point.
                    if (dtVentas["FacturaReserva"].ToString() == "Y")
                    {
                        bFacturaReserva = true;
                    }
                    else
                    {
                        bFacturaReserva = false;
                    }
                    if (bFacturaReserva)
                    {
                        // For a reserve invoice, a non-zero Cantidad in the first row of
                        // Consulta66 rejects with 27950.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta66(), EscaparValorConsulta(sFolio));
                        using (DataSet dLineas = RegresarResultado(sConsulta, "FacturaReservaParcial", sSucursal, out sError))
                        {
                            if (dLineas.Tables["FacturaReservaParcial"].Rows.Count > 0)
                            {
                                DataRow dtLineas = dLineas.Tables["FacturaReservaParcial"].Rows[0];
                                if (double.Parse(dtLineas["Cantidad"].ToString()) != 0)
                                {
                                    sError = "27950";
                                    GuardarError("La factura de reserva esta parcialmente entregada", sSucursal);
                                    return null;
                                }
                            }
                        }
                    }

                    if (bFactura)
                    {
                        // Invoice data is read for the contract folio when one was found,
                        // otherwise for sFolio. oTablaFactura is set only when that query returns
                        // rows, so it can stay null even with bFactura true.
                        sConsulta = sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta67(), EscaparValorConsulta((sFacturaContrato != "") ? sFacturaContrato : sFolio));
                        using (DataSet dtFactura = RegresarResultado(sConsulta, "DatosFactura", sSucursal, out sError))
                         {
                            if (dtFactura.Tables["DatosFactura"].Rows.Count > 0)
                            {
                                oTablaFactura = dtFactura.Tables["DatosFactura"];
                            }
                        }
                    }
                    // Branch settings are read by the three-character prefix. With
                    // FiltrarGrupoClientes "Y", a missing GrupoClientes rejects with 2948;
                    // otherwise that group is compared with the sale's group below.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta68(), EscaparValorConsulta(sSucursal));

                    using (DataSet oSucursal = RegresarResultado(sConsulta, "Sucursal", sSucursal, out sError))
                    {
                        if (oSucursal.Tables["Sucursal"].Rows.Count > 0)
                        {
                            DataRow dtSucursal = oSucursal.Tables["Sucursal"].Rows[0];
                            if (dtSucursal["FiltrarGrupoClientes"].ToString() == "Y")
                            {
                                bGrupoClientes = true;
                                if (dtSucursal["GrupoClientes"] is System.DBNull)
                                {
                                    sError = "2948";
                                    GuardarError("Error al recuperar grupo de clientes", sSucursal);
                                    return null;
                                }
                                iGrupoClientes = System.Convert.ToInt32(dtSucursal["GrupoClientes"]);
                            }
                            else
                            {
                                bGrupoClientes = false;
                            }
                        }
                    }
                    // Consulta69 supplies the header outputs. No row is reported as code 27951. A
                    // customer group that differs from the branch's group rejects with 03144.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta69(), EscaparValorConsulta(sFolio));
                    using (DataSet dResultado = RegresarResultado(sConsulta, "Venta", sSucursal, out sError))
                    {
                        if (dResultado.Tables["Venta"].Rows.Count > 0)
                        {
                            DataRow dtResultado = dResultado.Tables["Venta"].Rows[0];

                            if (bGrupoClientes == true)
                            {
                                if (iGrupoClientes != System.Convert.ToInt32(dtResultado["Grupo"]))
                                {
                                    sError = "03144";
                                    GuardarError("Grupo de clientes no valido", sSucursal);
                                    return null;
                                }
                            }
                            sAlianzaComercial = dtResultado["AlianzaComercial"].ToString();
                            sAlianzaComercialFolio = dtResultado["AlianzaComercialFolio"].ToString();
                            sCodigoVendedor = dtResultado["Vendedor"].ToString();
                            sNombreVendedor = dtResultado["NombreVendedor"].ToString();
                            sCodigoCliente = dtResultado["Cliente"].ToString();
                            sNombreCliente = dtResultado["NombreCliente"].ToString();
                            // Formats with four decimals in the server's current culture; 12.5
                            // gives "12.5000" where the culture uses a period. This string and
                            // dDescuentoPorcentaje come from two different queries.
                            sDescuentoPorcentaje = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N4}", dtResultado["DescuentoPorcentaje"]);
                            sMoneda = dtResultado["Moneda"].ToString();
                            sTipoCambio = dtResultado["TipoCambio"].ToString();
                            sCodigoSocioNegocios = dtResultado["CodigoCliente"].ToString();
                            DateTime dtConvertidorFecha;
                            // A date that fails to parse leaves DateTime.MinValue, giving
                            // 01/01/0001. The "/" in the format is replaced by the current
                            // culture's date separator.
                            DateTime.TryParse(dtResultado["Fecha"].ToString(), out dtConvertidorFecha);
                            sDateFecha = dtConvertidorFecha.ToString("dd/MM/yyyy"); ;
                            sEstacionOrigen = dtResultado["EstacionOrigen"].ToString();
                            // An empty or DBNull total gives 0. Otherwise the value is converted
                            // with invariant culture, unlike the other numeric fields here.
                            dTotalADevolver = string.IsNullOrEmpty(dtResultado["TotalADevolver"].ToString()) ? 0 : System.Convert.ToDouble(dtResultado["TotalADevolver"], System.Globalization.CultureInfo.InvariantCulture);

                            // Columns RepresentanteVentas1 to RepresentanteVentas5 fill slots 0 to
                            // 4 in order.
                            for (int i = 0; i < 5; i++)
                            {
                                sEncabezadoVentas[i] = dtResultado["RepresentanteVentas" + (i + 1).ToString()].ToString();
                            }

                            if (System.Convert.ToDouble(dtResultado["Importe1Percepcion"]) > 0 || System.Convert.ToDouble(dtResultado["Importe2Percepcion"]) > 0)
                            {
                                dPorcentaje1Percepcion = System.Convert.ToDouble(dtResultado["Porcentaje1Percepcion"]);
                                dPorcentaje2Percepcion = System.Convert.ToDouble(dtResultado["Porcentaje2Percepcion"]);
                            }
                            else
                            {
                                dPorcentaje1Percepcion = 0;
                                dPorcentaje2Percepcion = 0;
                            }

                            // The sale type is taken from the header row of Consulta69, not from
                            // the earlier sale row. An unrecognized type leaves sTipoVenta empty
                            // and still returns the articles.
                            switch (dtResultado["Tipo"].ToString())
                            {
                                case "CR":
                                    if (bFacturaReserva || bFacturaAceptada)
                                    {
                                        // For a reserve or accepted invoice, ValidarEstadoFactura
                                        // may update bFacturaPagada and bFacturaAceptada through
                                        // ref. Its failure returns null with the sError it set.
                                        if (!ValidarEstadoFactura(sFolio, sSucursal, ref bFacturaPagada, ref bFacturaAceptada, out sError))
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        sError = "";
                                        // Without an invoice, the open-credit check must pass. On
                                        // failure only the outputs listed below are cleared;
                                        // bFactura, oTablaFactura, sEncabezadoVentas, the alliance
                                        // fields and dTotalADevolver keep the values read above.
                                        if (!ValidarFacturaCreditoAbiertaLocal(sFolio, sSucursal, out sError))// o se revisar que no tenga una factura abierta
                                        {
                                            bFacturaAceptada = false;
                                            bFacturaReserva = false;
                                            sCodigoVendedor = "";
                                            sNombreVendedor = "";
                                            sCodigoCliente = "";
                                            sNombreCliente = "";
                                            sDescuentoPorcentaje = "";
                                            sMoneda = "";
                                            sTipoCambio = "";
                                            sCodigoSocioNegocios = "";
                                            sDateFecha = "";
                                            sEstacionOrigen = "";
                                            bFacturaPagada = false;
                                            sTipoVenta = "";
                                            sDescuentoPorcentaje = "";
                                            sMoneda = "";
                                            sTipoCambio = "";
                                            sCodigoSocioNegocios = "";
                                            dPorcentaje1Percepcion = 0;
                                            dPorcentaje2Percepcion = 0;

                                            return null;
                                        }
                                        bFacturaPagada = false;
                                    }
                                    sTipoVenta = "Credito";

                                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta70(), EscaparValorConsulta(sFolio));
                                    using (DataSet dDetalle = RegresarResultado(sConsulta, "Detalle", sSucursal, out sError))
                                    {
                                        // Scanning stops at the first line flagged "Y", since one
                                        // such line is enough to set the flag.
                                        foreach (DataRow vDetalle in dDetalle.Tables["Detalle"].Rows)
                                        {
                                            if (vDetalle["PartidaNegativa"].ToString() == "Y")
                                            {
                                                bHayPartidasNegativas = true;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                case "CA":
                                    sTipoVenta = "Contado";
                                    break;
                                case "DO":
                                    sTipoVenta = "Domicilio";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            GuardarError("Venta caducada", sSucursal);
                            sError = "27951";
                            return null;
                        }
                    }

                    //Traer el Arreglo de Articulos
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta71(), EscaparValorConsulta(sFolio));
                    // The Consulta71 result in table sTabla is the return value. When that query
                    // fails, null comes back with the helper's sError, because the value is not
                    // read here.
                    using (dDatos = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                    {
                        return dDatos;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every out parameter is reset so the caller sees no partial header after an
                // exception. The ref flag bHayPartidasNegativas keeps whatever was set before the
                // error.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                bFacturaAceptada = false;
                bFacturaReserva = false;
                sCodigoVendedor = "";
                sNombreVendedor = "";
                sCodigoCliente = "";
                sNombreCliente = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                sDateFecha = "";
                sEstacionOrigen = "";
                bFacturaPagada = false;
                sTipoVenta = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                bFactura = false;
                oTablaFactura = null;
                dPorcentaje1Percepcion = 0;
                dPorcentaje2Percepcion = 0;
                sEncabezadoVentas = new string[] { "", "", "", "", "" };
                sAlianzaComercial = "";
                sAlianzaComercialFolio = "";
                dTotalADevolver = 0;
                return null;
            }
            finally
            {
                sConsulta = null;
            }
        }
        #endregion

        #region RecibirArchivoSalida

        /// <summary>
        /// Stores a file sent for another branch. The 3DES-encrypted text is decrypted and written
        /// to "Archivos temporales" under the mapped site folder. It is then moved to
        /// "&lt;salida&gt;\&lt;destino&gt;\&lt;yyyyMMdd&gt;_00001\TMP_&lt;name&gt;" and finally
        /// renamed inside that folder. Returns true only when the final file is found in place.
        /// </summary>
        [WebMethod]
        public bool RecibirArchivoSalida(string sNombreArchivo, string sContenido, string sSucursal, string sSucursalDestino, out string sError)
        {
            try
            {
                sError = "";
                bool bRegreso;
                string sRutaArchivos = Server.MapPath(null);


                string sSalidaSW;

                // ObtenerDirectorio resolves the ArchivosSalidaSW folder for the sending branch;
                // an empty answer rejects with 27952.
                sSalidaSW = ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError);
                if (sSalidaSW == "")
                {
                    sError = "27952";
                    return false;
                }

                // Both the temporary path and the destination path must stay inside their base
                // folders after resolving. For example, destination "..\x" resolves outside the
                // output folder and is refused, as is a name such as "..\a.txt".
                if (string.IsNullOrEmpty(sNombreArchivo)
                    || !EstaDentroDeCarpeta(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo, sRutaArchivos + @"\Archivos temporales")
                    || !EstaDentroDeCarpeta(sSalidaSW + "\\" + sSucursalDestino + "\\" + sNombreArchivo, sSalidaSW))
                {
                    sError = "Ruta de archivo no válida";
                    GuardarError(sError, sSucursal);
                    return false;
                }

                GardaLor.Clases.RENMEZO_CL_Encripcion_Local oEncripcion = new GardaLor.Clases.RENMEZO_CL_Encripcion_Local();
                // The content is replaced by its decrypted text; a failed decrypt yields 27953 and
                // nothing is written.
                sContenido = oEncripcion.Desencriptar3DES(sContenido, out bRegreso);
                if (!bRegreso)
                {
                    sError = "27953";
                    return false;
                }
                if (!Directory.Exists(sRutaArchivos + @"\Archivos temporales"))
                {
                    try
                    {
                        Directory.CreateDirectory(sRutaArchivos + @"\Archivos temporales");
                    }
                    catch (Exception ex)
                    {
                        sError = "27954";
                        GuardarError(ex.ToString(), sSucursal);
                        return false;
                    }
                }

                if (File.Exists(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo))
                {
                    File.Delete(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo);
                }
                // WriteAllText writes the text as UTF-8 without a byte order mark.
                File.WriteAllText(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo, sContenido);
                if (File.Exists(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo))
                {
                    if (!Directory.Exists(sSalidaSW + "\\" + sSucursalDestino))
                    {
                        if (!CrearDirectorio(sSalidaSW + "\\" + sSucursalDestino, ref sError))
                        {
                            GuardarError(sError, sSucursal);
                            return false;
                        }
                    }
                    // The folder name uses the server's local date with a fixed "_00001" suffix,
                    // so all files for one destination on the same day share one folder.
                    var sFecha = DateTime.Now.ToString("yyyyMMdd") + "_00001";
                    if (!Directory.Exists(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha))
                    {
                        if (!CrearDirectorio(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha, ref sError))
                        {
                            GuardarError(sError, sSucursal);
                            return false;
                        }
                    }
                    // File.Move does not overwrite an existing target, so any leftover file with
                    // the same name is deleted before each of the two moves.
                    if (File.Exists(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\TMP_" + sNombreArchivo))
                    {
                        File.Delete(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\TMP_" + sNombreArchivo);
                    }
                    File.Move(sRutaArchivos + @"\Archivos temporales\" + sNombreArchivo, sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\TMP_" + sNombreArchivo);
                    if (File.Exists(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\TMP_" + sNombreArchivo))
                    {
                        if (File.Exists(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\" + sNombreArchivo))
                        {
                            File.Delete(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\" + sNombreArchivo);
                        }
                        // The final name appears only through this rename within the same folder,
                        // after the whole content is already on disk under the TMP_ name.
                        File.Move(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\TMP_" + sNombreArchivo, sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\" + sNombreArchivo);
                        if (File.Exists(sSalidaSW + "\\" + sSucursalDestino + "\\" + sFecha + "\\" + sNombreArchivo))
                        {
                            return true;
                        }
                    }
                }

                // Reached when any existence check after writing or moving fails; the method
                // returns false without setting an error code.
                return false;
            }
            catch (Exception ex)
            {
                // The caller gets only the exception message, while the log keeps the full
                // exception text.
                sError = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
            }
        }
        #endregion


    }
}
