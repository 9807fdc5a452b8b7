/*
 * Exposes web methods that write and read per-branch (sSucursal) data: control-folio rows,
 * supplier invoices, customer sales history, stamped documents, article details, scale formats,
 * transfer and order status, branch and warehouse lists, business partners and memberships. Write
 * methods fill query templates with String.Format, doubling single quotes in text values, and
 * either run the statements in their own transaction or pass the whole array to AfectarBaseDatos.
 * Read methods fill templates, run them through RegresarResultado or RegresarDatosConsulta and
 * return the DataSet, table or single value. Every method reports failure through its out sError,
 * as a numeric code or as exception text, and most also log through GuardarError.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Globalization;
using System.Data;
using AltaTix.RENMEZO_Cl_Generales;
using System.Data.SqlClient;
using AltaTix;
using Ionic.Zip;
using System.Data.Odbc;
using System.Web.UI;
using System.Collections.Generic;
using System.IO.Compression;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region Manejo de Datos
        #region INSERT/UPDATE/DELETE

        /// <summary>
        /// Runs a batch of insert templates inside one transaction on the branch database. It uses
        /// SqlClient or ODBC depending on the database type. It reads the current control-folio
        /// code and gives each template the next consecutive code as {0}. With a current code of 41
        /// and three templates, the inserts receive 42, 43 and 44. The method returns true only
        /// when every insert succeeded and the transaction was committed. On any failure it jumps
        /// to Escape or falls into a catch, so Commit is never reached.
        /// </summary>
        [WebMethod]
        public bool ActualizarDatosRecepcionMercancia(string[] sInsercionesControlFolio, string sSucursal, out string sError)
        {
            // Holds the last control code handed out; each loop pass increments it before use.
            int iCodigoControlFolio;
            SqlCommand sqlCom = null;
            SqlTransaction sqlTran = null;

            OdbcCommand odcCom = null;
            OdbcTransaction odcTran = null;

            // The directories are looked up only when there is at least one statement; they remain
            // empty strings otherwise.
            string sCadenaConexion, sDirectorioSalida = "", sDirectorioEntrada = "", sDirectorioBitacoras = "";
            // Result flag, assigned on every path before Escape is reached, so the final return
            // always has a value.
            bool bBandera;

            try
            {
                sError = "";

                // The connection string depends on the branch, so one service can write to several
                // branch databases.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                // Exactly "SQL" selects the SqlClient branch with EjecutarComando; any other value
                // takes the ODBC branch with EjecutarComandoHANA.
                if (ObtenerTipoBD(string.Empty, false, out sError) == "SQL")
                {
                    using (SqlConnection sqlCon = new SqlConnection(sCadenaConexion))
                    {
                        sqlCom = new SqlCommand();
                        sqlCom.Connection = sqlCon;
                        sqlCon.Open();
                        // The transaction is opened before any insert, and the command is enlisted
                        // so every EjecutarComando call below runs inside it.
                        sqlTran = sqlCon.BeginTransaction();
                        sqlCom.Transaction = sqlTran;

                        // When the current code cannot be read, the error is returned as code
                        // "066" followed by the separator and the inner error text, and no insert
                        // is attempted.
                        if (!RegresarCodigoControl(eTablaCodigoControl.ControlFolio, out string sCodigoControlFolio, sSucursal, out sError))
                        {
                            sError = "066" + RENMEZO_Cl_Textos.sSeparador + sError;
                            bBandera = false;
                            goto Escape;
                        }
                        // A code that is not an integer makes Int32.Parse throw; the general catch
                        // logs the exception and returns false.
                        iCodigoControlFolio = Int32.Parse(sCodigoControlFolio);

                        // With an empty array none of these checks run, the loop does nothing, and
                        // the empty transaction is committed, so the method returns true.
                        if (sInsercionesControlFolio.Length > 0)
                        {
                            //Obtenemos los valores para que el archivo no se elimine
                            sDirectorioSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                            sDirectorioEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                            sDirectorioBitacoras = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);
                            // A missing output, input or log directory stops the batch with
                            // "271008" before any insert runs.
                            if (String.IsNullOrEmpty(sDirectorioSalida) || String.IsNullOrEmpty(sDirectorioEntrada) || String.IsNullOrEmpty(sDirectorioBitacoras))
                            {
                                sError = "271008";
                                bBandera = false;
                                goto Escape;
                            }
                        }

                        foreach (string sInsercionControlFolio in sInsercionesControlFolio)
                        {
                            // Incrementing before formatting means the first statement gets the
                            // stored code plus one, never the stored code itself.
                            iCodigoControlFolio += 1;
                            // The template's {0} receives the code formatted with
                            // InvariantCulture, so no group separators appear. Because the text is
                            // a format string, any literal braces elsewhere in a template would
                            // have to be doubled.
                            sqlCom.CommandText = String.Format(sInsercionControlFolio, iCodigoControlFolio.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            // The description passed along includes the full command text, so a
                            // failure record shows exactly which statement failed.
                            if (!EjecutarComando(ref sqlCom, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosRecepcionMercancia, Objetivo: " +
                                "Insertar control de folio, Consulta: " + sqlCom.CommandText, sSucursal, out sError))
                            {
                                // The first failing insert ends the loop; the earlier inserts stay
                                // uncommitted.
                                bBandera = false;
                                goto Escape;
                            }
                        }

                        // Commit happens only after every statement in the array has executed
                        // successfully.
                        sqlTran.Commit();

                        sqlCon.Close();
                    }
                }
                else
                {
                    // ODBC path; it repeats the SQL Server steps with the Odbc types and
                    // EjecutarComandoHANA.
                    using (OdbcConnection odcCon = new OdbcConnection(sCadenaConexion))
                    {
                        odcCom = new OdbcCommand();
                        odcCom.Connection = odcCon;
                        odcCon.Open();
                        odcTran = odcCon.BeginTransaction();
                        odcCom.Transaction = odcTran;

                        // Same control-code lookup and "066" error prefix as the SQL Server
                        // branch.
                        if (!RegresarCodigoControl(eTablaCodigoControl.ControlFolio, out string sCodigoControlFolio, sSucursal, out sError))
                        {
                            sError = "066" + RENMEZO_Cl_Textos.sSeparador + sError;
                            bBandera = false;
                            goto Escape;
                        }
                        iCodigoControlFolio = Int32.Parse(sCodigoControlFolio);

                        // Same directory precondition as the SQL Server branch; it is checked only
                        // when there are statements.
                        if (sInsercionesControlFolio.Length > 0)
                        {
                            //Obtenemos los valores para que el archivo no se elimine
                            sDirectorioSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                            sDirectorioEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                            sDirectorioBitacoras = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);
                            if (String.IsNullOrEmpty(sDirectorioSalida) || String.IsNullOrEmpty(sDirectorioEntrada) || String.IsNullOrEmpty(sDirectorioBitacoras))
                            {
                                sError = "271008";
                                bBandera = false;
                                goto Escape;
                            }
                        }

                        foreach (string sInsercionControlFolio in sInsercionesControlFolio)
                        {
                            // Same numbering as the SQL Server branch: each statement gets the
                            // previous code plus one.
                            iCodigoControlFolio += 1;
                            odcCom.CommandText = String.Format(sInsercionControlFolio, iCodigoControlFolio.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            if (!EjecutarComandoHANA(ref odcCom, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosRecepcionMercancia, Objetivo: " +
                                "Insertar control de folio, Consulta: " + odcCom.CommandText, sSucursal, out sError))
                            {
                                bBandera = false;
                                goto Escape;
                            }
                        }

                        // Commit is reached only when no statement failed.
                        odcTran.Commit();

                        odcCon.Close();
                    }
                }

                bBandera = true;
            }
            catch (SqlException ex)
            {
                // SqlException is handled the same way as any other exception: the text goes to
                // sError and GuardarError, and the result is false.
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                bBandera = false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                bBandera = false;
            }
            finally
            {
                // The finally block also runs when a goto leaves the try block, so these
                // references are cleared on every path.
                sqlCom = null;
                sqlTran = null;
            }
            // Both the failure jumps and the normal path arrive here, and the method returns the
            // flag that was set along the way.
            Escape:

            return (bBandera);
        }

        /// <summary>
        /// Método para insertar un control de folio de cados los documentos recibidos
        /// </summary>
        /// <param name="sError"></param>
        /// <param name="sSucursal"></param>
        /// <param name="oDatos"></param>
        /// <param name="sTipoDocumento"></param>
        /// <returns></returns>
        [WebMethod]
        public bool IntertarControlFolio(out string sError, string sSucursal, DataSet oDatos, string sTipoDocumento)
        {
            // Builds one insert statement per row of the "ControlFolio" table and sends them all
            // to AfectarBaseDatos in a single call. A missing table makes Tables["ControlFolio"]
            // null; the resulting exception is caught, logged, and the method returns false.
            sError = "";
            try
            {
                // The array is sized to the row count, so each row fills exactly one slot through
                // iIndice.
                string[] sInsertarDocumentos = new string[(oDatos.Tables["ControlFolio"].Rows.Count)];
                int iIndice = 0;
                foreach (DataRow oDocumento in oDatos.Tables["ControlFolio"].Rows)
                {
                    // Template 286 receives the row's DocumentoSBO as {0}, its Estacion as {1} and
                    // the method's sTipoDocumento as {2}, each with single quotes doubled. A null
                    // sTipoDocumento reaches String.Format as null and formats as nothing.
                    sInsertarDocumentos[iIndice] = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta286(), oDocumento["DocumentoSBO"].ToString().Replace("'", "''"), oDocumento["Estacion"].ToString().Replace("'", "''"), sTipoDocumento?.Replace("'", "''"));
                    iIndice++;
                }

                // Any error text from AfectarBaseDatos is passed back unchanged in sError.
                if (!AfectarBaseDatos(sInsertarDocumentos, sSucursal, out sError))
                {
                    return (false);
                }

                return (true);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return (false);
            }
        }

        /// <summary>
        /// Método para eliminar un control de folio de cados los documentos recibidos
        /// </summary>
        /// <param name="sError"></param>
        /// <param name="sSucursal"></param>
        /// <param name="oDatos"></param>
        /// <param name="sTipoDocumento"></param>
        /// <returns></returns>
        [WebMethod]
        public bool EliminarControlFolio(out string sError, string sSucursal, DataSet oDatos, string sTipoDocumento)
        {
            // Mirror of the insert method: it builds one delete statement per "ControlFolio" row
            // and executes the whole array through AfectarBaseDatos.
            sError = "";
            try
            {
                string[] sEliminarDocumentos = new string[(oDatos.Tables["ControlFolio"].Rows.Count)];
                int iIndice = 0;
                foreach (DataRow oDocumento in oDatos.Tables["ControlFolio"].Rows)
                {
                    // Template 292 takes four values: the row's DocumentoSBO, Estacion and
                    // TipoDoc, followed by the method's sTipoDocumento, all with single quotes
                    // doubled. The row's TipoDoc column must therefore exist here, although the
                    // insert method does not read it.
                    sEliminarDocumentos[iIndice] = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta292(), oDocumento["DocumentoSBO"].ToString().Replace("'", "''"), oDocumento["Estacion"].ToString().Replace("'", "''"), oDocumento["TipoDoc"].ToString().Replace("'", "''"), sTipoDocumento?.Replace("'", "''"));
                    iIndice++;
                }

                if (!AfectarBaseDatos(sEliminarDocumentos, sSucursal, out sError))
                {
                    return (false);
                }

                return (true);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return (false);
            }
        }
        #endregion
        #region Select
        /// <summary>
        /// Método para recuperar el encabezado y detalle de las facturas a proveedor
        /// </summary>
        /// <param name="sProveedor">Proveedor a recuperar</param>
        /// <param name="sSucursal"></param>
        /// <param name="sTabla"></param>
        /// <param name="sConsulta"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarFacturasPagoAProveedores(string sProveedor, string sSucursal, string sTabla, ref string sConsulta, out string sError)
        {
            // Runs three queries in sequence. The first reads the branch payment filter mode and
            // the second the company's main currency. The third uses both values to fetch the
            // supplier's invoices. Because sConsulta is passed by ref, the caller always receives
            // the text of the last query built, including when the method fails partway.
            try
            {
                string sModoPago, sMonedaPago;

                //Consulta para recuperar configuración
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta288(), sSucursal?.Replace("'", "''"));

                using (DataSet oConfiguracion = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    // A null result or a configuration table without rows ends the method with
                    // "271013".
                    if (oConfiguracion == null || oConfiguracion.Tables["Configuracion"].Rows.Count == 0)
                    {
                        sError = "271013";
                        GuardarError("Error al recuperar la configuración", sSucursal);
                        return null;
                    }
                    // A DBNull filter value falls back to mode "4". The mode chooses which invoice
                    // template RegresarConsulta3400001 returns below.
                    sModoPago = oConfiguracion.Tables["Configuracion"].Rows[0]["FiltrarDocumentoPagoProveedor"] is DBNull ? "4" : oConfiguracion.Tables["Configuracion"].Rows[0]["FiltrarDocumentoPagoProveedor"].ToString();
                }


                //Recuperar moneda
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta289();
                using (DataSet oCompania = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    // Only a null result is checked here; the currency is read from the first row
                    // of "Compania".
                    if (oCompania == null)
                    {
                        sError = "27926";
                        return null;
                    }
                    // The currency becomes {0} of the invoice template; the supplier and the
                    // branch, both with single quotes doubled, become {1} and {2}.
                    sMonedaPago = oCompania.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                //Recuperar las facturas de proveedores
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3400001(sModoPago), sMonedaPago, sProveedor.Replace("'", "''"), sSucursal.Replace("'", "''"));

                // The invoice query result is returned as it is, in a table named by the caller's
                // sTabla.
                using (DataSet oFacturas = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oFacturas;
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
        /// Metodo que recupera el historico de venta del cliente
        /// </summary>
        /// <param name="sCliente"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sTablaEncabezado"></param>
        /// <param name="sTablaDetDoc"></param>
        /// <param name="fechaDesde"></param>
        /// <param name="sError"></param>
        /// <param name="fechaHasta"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarHistoricoVentaCliente(string sCliente, string sSucursal, string sTablaEncabezado, string sTablaDetDoc, DateTime fechaDesde, DateTime fechaHasta, out string sError,
            string sTraduccionFactura, string sTraduccionEfectivo, string sTraduccionCheque, string sTraduccionTransferencia, string sTraduccionFacturaAnticipo, string sTraduccionFacturaBase, string sTraduccionPagosACuenta, string sTraduccionNotaCredito)
        {
            // Builds a new DataSet with two tables: invoice headers for the customer and invoice
            // details within the date range. The detail query also receives the translated labels
            // for document and payment types. If either query returns null, the method returns
            // null and the header data already read is discarded.
            try
            {
                string sConsulta;

                // The same oResultado variable serves both using blocks; dsHistorico is the only
                // DataSet that is returned.
                DataSet oResultado, dsHistorico = new DataSet();
                //Recuperao el encabezado de las facturas
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta292(sCliente);

                // The header query receives only the customer, so the date range applies only to
                // the detail query.
                using (oResultado = RegresarResultado(sConsulta, sTablaEncabezado, sSucursal, out sError))
                {
                    if (oResultado == null)
                    {
                        // "271014" marks a failed header query; "271015" below marks a failed
                        // detail query.
                        sError = "271014";
                        GuardarError("Error al recuperar historico de venta de cliente", sSucursal);
                        return null;
                    }
                    // The table is copied because a DataTable that already belongs to one DataSet
                    // cannot be added to another.
                    dsHistorico.Tables.Add(oResultado.Tables[sTablaEncabezado].Copy());
                }

                //Se recupera el detalle de las facturas encontradas
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta293(sCliente, fechaDesde, fechaHasta, sTraduccionFactura, sTraduccionEfectivo, sTraduccionCheque, sTraduccionTransferencia, sTraduccionFacturaAnticipo, sTraduccionFacturaBase, sTraduccionPagosACuenta, sTraduccionNotaCredito);

                using (oResultado = RegresarResultado(sConsulta, sTablaDetDoc, sSucursal, out sError))
                {
                    if (oResultado == null)
                    {
                        sError = "271015";
                        GuardarError("Error al recuperar detalle de historico de venta de cliente", sSucursal);
                        return null;
                    }
                    // Copied for the same reason as the header table, so the detail table can join
                    // dsHistorico.
                    dsHistorico.Tables.Add(oResultado.Tables[sTablaDetDoc].Copy());
                }

                //Se regresa el dataset
                return dsHistorico;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método para recuperar el historico de venta del cliente
        /// </summary>
        /// <param name="sCliente"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sTabla"></param>
        /// <param name="fechaDesde"></param>
        /// <param name="fechaHasta"></param>
        /// <param name="sError"></param>
        [WebMethod]
        public DataSet RegresarHistoricoVentaDetalleArticulo(string sCliente, string sSucursal, string sTabla, DateTime fechaDesde, DateTime fechaHasta, out string sError)
        {
            // Runs one query over the customer and date range and returns its result directly in a
            // table named by sTabla.
            try
            {
                //Recuperao el encabezado de las facturas
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta294(sCliente, fechaDesde, fechaHasta);

                using (DataSet oResultado = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {

                    if (oResultado == null)
                    {
                        // The code replaces whatever RegresarResultado put in sError. The method
                        // still returns the null result, so callers test the return value and then
                        // read the code.
                        sError = "271016";
                        GuardarError("Error al recuperar histórico de venta detalle de artículos", sSucursal);
                    }
                    return oResultado;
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
        /// Metodo que recupera las facturas del historico a detalle de las facturas
        /// </summary>
        /// <param name="sFolioFactura"></param>
        /// <param name="sTabla"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarHistoricoVentaClienteFacturaDetalle(string sFolioFactura, string sTabla, string sSucursal, out string sError)
        {
            try
            {
                // The query is built from the invoice folio alone; the result table name is
                // whatever the caller passes as sTabla.
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta312(sFolioFactura);

                using (DataSet dsResultado = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {

                    if (dsResultado == null)
                    {
                        // "271017" is set and logged on a null result, which is still returned as
                        // null.
                        sError = "271017";
                        GuardarError("Error al recuperar histórico de venta detalle cliente a nivel factura detalle", sSucursal);
                    }
                    return dsResultado;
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
        /// Método para recuperar las compras generadas por el artículo
        /// </summary>
        /// <param name="sItemCode">Artículo</param>
        /// <param name="fechaInicio">Mes de inicio</param>
        /// <param name="fechaFinal">Mes final</param>
        /// <param name="tipoCompra">Consideración 'C': nada mas las compras registradas por panelos, 'O' Todas excepto las compras de paneles</param>
        /// <param name="sTabla">Tabla donde se guardará el resultado</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Errores</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarComprasGeneradas(string sItemCode, DateTime fechaInicio, DateTime fechaFinal, char tipoCompra, string sTabla, string sSucursal, out string sError)
        {
            try
            {
                string sConsulta = "";
                // 'C' selects template 314 and 'O' selects template 313. Both receive the item
                // with quotes doubled and the two dates written as yyyyMMdd, with no separators.
                // Any other character leaves sConsulta as "", and that text is passed on to
                // RegresarResultado.
                switch (tipoCompra)
                {
                    case 'C':
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta314(), sItemCode?.Replace("'", "''"), fechaInicio.ToString("yyyyMMdd"), fechaFinal.ToString("yyyyMMdd"));
                        break;
                    case 'O':
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta313(), sItemCode?.Replace("'", "''"), fechaInicio.ToString("yyyyMMdd"), fechaFinal.ToString("yyyyMMdd"));
                        break;
                }

                using (DataSet oResultado = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {

                    // A null result sets "271018" and is logged; the null is still returned.
                    if (oResultado == null)
                    {
                        sError = "271018";
                        GuardarError("Error al recuperar las compras generadas", sSucursal);
                    }
                    return oResultado;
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
        /// Método que busca documentos de SAP que hayan sido enviados en el Envío a Timbrar
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <param name="oDatosR1"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet DocumentosTimbradosSAP(string sSucursal, out string sError, DataSet oDatosR1)
        {
            // Sorts the incoming invoice folios into four lists by their Tipo code and builds one
            // query that looks up all of them for the branch. The result comes back through
            // RegresarDatosConsulta in a table named "DOCUMENTOSTIMBRADOSSAP".
            try
            {
                string sConsulta;

                //Creo las listas
                List<string> facturasAnticipo = new List<string>();
                List<string> facturasClientes = new List<string>();
                List<string> facturasAcreedor = new List<string>();
                List<string> cobrosClientes = new List<string>();


                //Recorro el dataset
                foreach (DataRow oDocumento in oDatosR1.Tables["Factura"].Rows)
                {
                    // Customer invoices are the types CA, AN, CR, RF and DO. Since all type codes
                    // below are distinct, a row lands in at most one list, and rows with any other
                    // type are ignored.
                    if (oDocumento["Tipo"].ToString() == "CA" || oDocumento["Tipo"].ToString() == "AN" || oDocumento["Tipo"].ToString() == "CR" || oDocumento["Tipo"].ToString() == "RF" || oDocumento["Tipo"].ToString() == "DO")//facturas de clientes
                    {
                        facturasClientes.Add(oDocumento["FolioDoc"].ToString().Replace("'", "''"));
                    }
                    // Creditor documents are DE, NC and DD.
                    if (oDocumento["Tipo"].ToString() == "DE" || oDocumento["Tipo"].ToString() == "NC" || oDocumento["Tipo"].ToString() == "DD")//facturas de Acreedor - DE, NC, DD
                    {
                        facturasAcreedor.Add(oDocumento["FolioDoc"].ToString().Replace("'", "''"));
                    }
                    // FA rows are advance-payment invoices.
                    if (oDocumento["Tipo"].ToString() == "FA")
                    {
                        facturasAnticipo.Add(oDocumento["FolioDoc"].ToString().Replace("'", "''"));
                    }
                    // CC rows are customer collections.
                    if (oDocumento["Tipo"].ToString() == "CC")//Cobro a cliente
                    {
                        cobrosClientes.Add(oDocumento["FolioDoc"].ToString().Replace("'", "''"));
                    }
                }

                //Arma la consulta en MSSQL
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta293(), sSucursal?.Replace("'", "''"), "'" + string.Join("','", facturasClientes.ToArray()) + "'", "'" + string.Join("','", facturasAcreedor.ToArray()) + "'", "'" + string.Join("','", facturasAnticipo.ToArray()) + "'", "'" + string.Join("','", cobrosClientes.ToArray()) + "'");

                // The template receives the branch as {0} and the four lists as {1} to {4}, each
                // joined as a quoted, comma-separated list. Folios A1 and B2 become 'A1','B2'; an
                // empty list yields just two quote characters.
                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "DOCUMENTOSTIMBRADOSSAP", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        // A null result is logged with "271019" and returned as null.
                        sError = "271019";
                        GuardarError("Error al recuperar Documentos timbrados de SAP", sSucursal);
                    }
                    return dsResultado;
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
        /// Método que regresa los datos de timbrado
        /// </summary>
        /// <param name="sFolios"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sTabla"></param>
        /// <param name="sCampo"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet ObtenerDatosTimbrado(string sFolios, string sSucursal, string sTabla, string sCampo, out string sError)
        {
            // Fills template 294 with the field as {0}, the table as {1} and the folios as {2}.
            // The field and table names have double quotes doubled. sFolios is inserted exactly as
            // given, so the caller supplies it already in the form the template expects.
            try
            {
                //Arma la consulta en MSSQL
                string sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta294(), sCampo?.Replace("\"", "\"\""), sTabla?.Replace("\"", "\"\""), sFolios);

                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "OBTENERDATOSTIMBRADO", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        // A null result sets "271020", is logged, and is returned as null.
                        sError = "271020";
                        GuardarError("Error al recuperar datos de timbrado", sSucursal);
                    }

                    return dsResultado;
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
        /// Metodo que recupera los detalles del articulo
        /// </summary>
        /// <param name="sCodigo"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sTabla"></param>
        /// <param name="sCampo"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet ObtenerDetallesArticulo(string sCodigo, string sSucursal, string sTabla, string sCampo, out string sError, string sTraduccionNoAplica, string sTraduccionSi, string sTraduccionNo)
        {
            // The query builder receives the article code and the three translated labels (not
            // applicable, yes, no). The result always comes back in a table named
            // "DetallesArticulo".
            try
            {
                //Arma la consulta en MSSQL
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta296(sCodigo, sTraduccionNoAplica, sTraduccionSi, sTraduccionNo);

                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "DetallesArticulo", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        // A null result sets "271021" and is logged before the null is returned.
                        sError = "271021";
                        GuardarError("Error al recuperar Los detalles del artículo", sSucursal);
                    }

                    return dsResultado;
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
        /// Combines two queries, the scale format ("FORMATOBASC") and its variable values
        /// ("VALVARI"), into one new DataSet. If either query returns null, the whole result is
        /// null with code "271022".
        /// </summary>
        [WebMethod]
        public DataSet ObtenerFormatoBascula(string sSucursal, out string sError)
        {
            DataSet dsFormato = new DataSet();

            try
            {
                //Arma la consulta en MSSQL
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta298();

                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "FORMATOBASC", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "271022";
                        GuardarError("Error al recuperar datos del formato", sSucursal);
                        return null;
                    }

                    // The table is copied because it already belongs to dsResultado, which is
                    // disposed when the using block ends.
                    dsFormato.Tables.Add(dsResultado.Tables["FORMATOBASC"].Copy());
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta299();

                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "VALVARI", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "271022";
                        GuardarError("Error al recuperar datos del formato", sSucursal);
                        return null;
                    }

                    // Copied for the same reason; dsFormato then holds both tables in query order.
                    dsFormato.Tables.Add(dsResultado.Tables["VALVARI"].Copy());
                }

                return dsFormato;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Lists branches for the mobile app. The query is not tied to a branch, so an empty branch
        /// string is passed both to the query helper and to every GuardarError call.
        /// </summary>
        [WebMethod]
        public DataSet ObtenerSucursalesMobile(out string sError)
        {

            try
            {
                //Arma la consulta en MSSQL
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta300();

                using (DataSet dsResultado = RegresarDatosConsulta(sConsulta, "RENMEZO_01SUCURSAL", "", out sError))
                {
                    if (dsResultado == null)
                    {
                        // A null result sets "271023" and is logged; the null is still returned.
                        sError = "271023";
                        GuardarError("Error al recuperar listas de sucursales para aplicación movil", "");
                    }
                    return dsResultado;
                }

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Proceso para obtener el último número de movimiento del proceso de las transacciones
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerUltimoNumeroTransacciones(string sSucursal, out string sError)
        {
            // Uses the RegresarResultado overload that returns a DataTable and reads the
            // "UltimoMovimiento" column of the first row as text. A null or empty result returns
            // null with "271024".
            sError = "";
            try
            {
                //Arma la consulta en MSSQL
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta301();

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // The check covers both a failed query (null) and a query without rows, so
                    // Rows[0] is never read from an empty table.
                    if (dtResultado == null || dtResultado.Rows.Count <= 0)
                    {
                        sError = "271024";
                        GuardarError("Error al Obtener Ultimo Numero Transacciones", "");
                        return null;
                    }

                    return dtResultado.Rows[0]["UltimoMovimiento"].ToString();
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Evalua si la factura de antipo ya fue aplicada 
        /// </summary>
        /// <param name="sFolioFactAnticipo">Factura Anticipo</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public bool FacturaAnticipoAplicada(string sFolioFactAnticipo, string sSucursal, out string sError)
        {
            // Returns false only when the query returns a row whose first column is exactly "Y",
            // compared case-sensitively; any other first-column value also returns false. A null
            // result ("271025"), a result without rows (sError "0") and an exception all return
            // true.
            try
            {
                sError = string.Empty;
                //Arma la consulta en MSSQL
                string sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta302(), sFolioFactAnticipo?.Replace("'", "''"));
                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null)
                    {
                        // The assignment sets sError to "271025" and, as an expression, passes the
                        // same code to GuardarError.
                        GuardarError(sError = "271025", sSucursal);
                    }
                    else
                    {
                        if (dtResultado.Rows.Count > 0)
                        {
                            return dtResultado.Rows[0][0].ToString().Equals("Y");
                        }
                        else
                        {
                            // "0" lets the caller tell "no row found" apart from a query failure,
                            // since both return true.
                            sError = "0";
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return true;
            }
        }

        /// <summary>
        /// Obtiene estatus de un documento
        /// </summary>
        /// <param name="sFolioDocCompra">Documento para validar</param>
        /// <param name="sTipoDoc">Tipo de Documento son 13-17 - O</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Error en su caso</param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerStatusDocumentosCompra(string sFolioDocCompra, string sTipoDoc, string sSucursal, out string sError)
        {
            // First counts the matching purchase documents with a template chosen by sTipoDoc. If
            // the count is zero, the method returns null without setting an error code of its own.
            // Otherwise a type "D" document gets a second count query and returns "C" or "O". Any
            // other type returns the "ESTADO" column of query 305. A first result without rows
            // makes Rows[0] throw, and the catch returns null.
            try
            {
                sError = string.Empty;

                //Consulta en MSSQL
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta303(sTipoDoc), sFolioDocCompra?.Replace("'", "''"));
                // This table is not inside a using block; the same variable is reused by the using
                // blocks below for the second query.
                DataTable dtDatos = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtDatos == null)
                {
                    // A null count result sets "271026" and logs the code itself.
                    sError = "271026";
                    GuardarError(sError, sSucursal);
                    return null;
                }
                else if (int.Parse(dtDatos.Rows[0]["CONTAR"].ToString()) > 0)
                {

                    //Verificamos que tipo de documento sea
                    if (sTipoDoc.Equals("D"))
                    {
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta304(), sFolioDocCompra?.Replace("'", "''"));
                        // For "D", a positive count from template 304 returns "C" and a zero count
                        // returns "O". For example, a count of 3 gives "C".
                        using (dtDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                        {
                            // A null or empty second result sets "271027", the same code used in
                            // the other branch.
                            if (dtDatos == null || dtDatos.Rows.Count <= 0)
                            {
                                sError = "271027";
                                GuardarError(sError, sSucursal);
                                return null;
                            }
                            else
                            {
                                //Verificamos que este completo
                                if (int.Parse(dtDatos.Rows[0]["CONTAR"].ToString()) > 0)
                                {
                                    return "C";
                                }
                                else
                                {
                                    return "O";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-"D" types read their status directly from the "ESTADO" column of the
                        // first row of template 305.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta305(), sFolioDocCompra?.Replace("'", "''"));
                        using (dtDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                        {
                            if (dtDatos == null || dtDatos.Rows.Count == 0)
                            {
                                sError = "271027";
                                GuardarError(sError, sSucursal);
                                return null;
                            }
                            else
                            {
                                return dtDatos.Rows[0]["ESTADO"].ToString();
                            }
                        }
                    }
                }

                // Reached only when the first count is zero; sError keeps whatever
                // RegresarResultado left in it.
                return null;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }
        #endregion
        #endregion
        #region Métodos para trabajar el envío de transacciones
        /// <summary>
        /// Función para actualizar el código control con base en una consulta en la tabla que se envíe.
        /// </summary>
        /// <param name="sCodigoControl">Código control actual</param>
        /// <param name="sTabla">Tabla del cual se recupera la información</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sCodigoControlValido">Código control válido</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        private bool ActualizarCodigoControl(string sCodigoControl, string sTabla, string sSucursal, out string sCodigoControlValido, out string sError)
        {
            // Looks for a free control code in sTabla. It queries template 306 with the candidate
            // code; if a row exists, it asks RegresarCodigoControlSiguiente for the next candidate
            // and tries again. If "10" and "11" already exist and "12" does not,
            // sCodigoControlValido comes back as "12". The loop ends only through one of its
            // returns.
            try
            {
                string sConsulta;
                sCodigoControlValido = "";
                do
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta306(), sTabla, sCodigoControl);
                    DataSet dsDatos = RegresarResultado(sConsulta, "CodigoControl", sSucursal, out sError);

                    // A null result sets sError to "271028" and returns false;
                    // sCodigoControlValido keeps its empty starting value.
                    if (dsDatos == null)
                    {
                        sCodigoControl = sError = "271028";
                        return false;
                    }
                    else if (dsDatos.Tables["CodigoControl"].Rows.Count > 0)
                    {
                        // sCodigoControl is overwritten with the next candidate, so the next loop
                        // pass queries the new value.
                        if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError))
                        {
                            // When the next code cannot be obtained, the out value is whatever
                            // RegresarCodigoControlSiguiente left in sCodigoControl.
                            sCodigoControlValido = sCodigoControl;
                            return false;
                        }
                    }
                    else
                    {
                        sCodigoControlValido = sCodigoControl;
                        return true;
                    }

                } while (true);
            }
            catch (Exception ex)
            {
                // On an exception, both out values carry ex.Message rather than the full exception
                // text used elsewhere.
                sCodigoControlValido = ex.Message;
                sError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Función para actualizar el estatus del traspaso dependiendo el SBOCobranza
        /// </summary>
        /// <param name="sFolio">Folio del pedido</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        [WebMethod]
        public bool ActualizarEstatusTraspasoSBO(string sFolio, string sSucursal, out string sError)
        {
            // Runs the single update built from template 307 with the folio, through
            // AfectarBaseDatos. Exceptions return their text in sError but are not logged.
            sError = string.Empty;
            try
            {
                string[] sArregloConsultas = new string[1];

                // The folio is the only value, {0}, with single quotes doubled.
                sArregloConsultas[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta307(), sFolio?.Replace("'", "''"));

                if (!AfectarBaseDatos(sArregloConsultas, sSucursal, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();

                return false;
            }
        }

        /// <summary>
        /// Función que verifica en la base el estatus del pedido, regresa verdadero
        /// si lo encuentra, si no lo encuentra, regresa falso.
        /// </summary>
        /// <param name="sFolio">Folio a buscar</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Error encontrado</param>
        /// <returns></returns>
        [WebMethod]
        public bool ValidarEstatusPedido(string sFolio, string sSucursal, out string sError)
        {
            // Returns true when the order already exists, meaning its count differs from "0",
            // which the caller treats as an error. False covers both "not found" and failures;
            // sError tells them apart: empty when not found, "271029" for a null result, exception
            // text otherwise.
            sError = string.Empty;
            try
            {
                //Verificamos en la base que el pedido no esté procesado
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta309(), sFolio?.Replace("'", "''"));

                // The result must contain a "PEDIDO" table with a "CUENTA" column in its first
                // row; a table without rows throws and ends in the catch with false.
                DataSet dsDatos = RegresarResultado(sConsulta, "PEDIDO", sSucursal, out sError);

                if (dsDatos == null)
                {
                    sError = "271029";
                    return false;
                }
                else if (dsDatos.Tables["PEDIDO"].Rows[0]["CUENTA"].ToString() == "0")
                {
                    return false;
                }
                //Regresa True, para marcar error
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                return false;
            }
        }
        #endregion
        #region Implementación de la nueva configuración de envío automático de traspasos
        /// <summary>
        /// Método que recupera las sucursales disponibles para enviar los traspasos
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarSucursalesPorFilial(string sSucursal, string sTabla, bool bIncluirSolicitante, int iFilial, out string sError)
        {
            sError = "";
            try
            {
                string sConsulta;

                // The flag chooses the template variant and its arguments. Including the
                // requesting branch passes only the subsidiary as {0}. Excluding it also passes
                // the branch, quotes doubled, as {1}.
                if (bIncluirSolicitante)
                {
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta310(bIncluirSolicitante), iFilial.ToString());
                }
                else
                {
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta310(bIncluirSolicitante), iFilial.ToString(), sSucursal?.Replace("'", "''"));
                }

                // A null result is passed straight through, with no error code of its own and no
                // logging.
                using (DataSet dsDatos = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsDatos;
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
        /// Regresa los almacenes que pertenecen a otras sucursales pero de únicamente una fililal
        /// de la sucursal en la que se está trabajando.
        /// </summary>
        /// <param name="sError"></param>
        /// <param name="sSucursal"></param>
        /// <param name="iFilial"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarAlmacenesExternosPorFilial(out string sError, string sSucursal, int iFilial)
        {
            // Fills template 311 with the branch (quotes doubled) as {0} and the subsidiary as
            // {1}. The query runs with an empty branch argument, so sSucursal appears only inside
            // the query text. Failures are not logged.
            sError = "";
            string sConsulta = "";

            try
            {
                //Arma la consulta en MSSQL
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta311(), sSucursal?.Replace("'", "''"), iFilial.ToString());

                return RegresarResultado(sConsulta, "Almacenes", "", out sError);
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                return null;
            }
        }
        #region Socio de negocios
        /// <summary>
        /// Método para buscar los socios de negocio por tipo.
        /// </summary>
        /// <param name="sError"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sCampoBusqueda"></param>
        /// <param name="sOrdenar"></param>
        /// <param name="sIdentificador"></param>
        /// <param name="sTipo"></param>
		/// <param name="sTraduccionNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarSociosNegociosPorTipo(out string sError, string sSucursal, string sCampoBusqueda, string sOrdenar, string sIdentificador, string sTipo, string sTraduccionNo)
        {
            // Works in three steps. It reads which exterior and interior number fields are
            // configured, then the branch's subsidiary. It then runs a partner search, using
            // template 339 when the subsidiary is not 0 and template 316 otherwise. A missing
            // configuration or subsidiary returns null without a code of its own, and the final
            // search runs with an empty branch argument.
            sError = "";
            string sConsulta = "";

            try
            {
                //Arma la consulta en MSSQL para obtener el numero interior y exterior
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta315();

                string sExterior, sInterior;
                int iFilial;
                bool bBuscar;
                DataSet dsResultado;

                using (dsResultado = RegresarResultado(sConsulta, "NumerosInteriorExterior", sSucursal, out sError))
                {
                    // Both values come from the first row; an empty string later counts as "not
                    // configured" through the IsNullOrEmpty flags.
                    if (dsResultado == null || dsResultado.Tables["NumerosInteriorExterior"].Rows.Count < 1)
                    {
                        return null;
                    }
                    sExterior = dsResultado.Tables["NumerosInteriorExterior"].Rows[0]["Exterior"].ToString();
                    sInterior = dsResultado.Tables["NumerosInteriorExterior"].Rows[0]["Interior"].ToString();
                }

                //Validamos el campo de ordenamiento y el de busqueda
                if (String.IsNullOrEmpty(sOrdenar))
                {
                    // Without an explicit ordering field, results are ordered by CardName.
                    sOrdenar = "CardName";
                }
                // Filtering applies only when both the search field and the identifier are
                // non-empty.
                bBuscar = !String.IsNullOrEmpty(sCampoBusqueda) && !String.IsNullOrEmpty(sIdentificador);
                // Spaces become % so the words match with anything between them: "red box" becomes
                // "red%box". This runs even when bBuscar is false, so a null identifier throws
                // here and the method returns null.
                sIdentificador = sIdentificador.Replace(" ", "%").Replace("'", "''");

                //Consulta para obtener la filial
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta340(), sSucursal?.Replace("'", "''"));

                using (dsResultado = RegresarResultado(sConsulta, "FilialSucursal", sSucursal, out sError))
                {
                    if (dsResultado == null || dsResultado.Tables["FilialSucursal"].Rows.Count < 1)
                    {
                        return null;
                    }
                    // Convert.ToInt32 throws on non-numeric text, which ends in the catch with
                    // null.
                    iFilial = Convert.ToInt32(dsResultado.Tables["FilialSucursal"].Rows[0]["Filial"].ToString());
                }

                if (iFilial != 0)
                {
                    // Arguments in order: type {0}, ordering {1}, search field {2}, identifier
                    // {3}, exterior {4}, interior {5}. Only this variant also receives the
                    // subsidiary as {6}.
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta339(bBuscar, !String.IsNullOrEmpty(sExterior), !String.IsNullOrEmpty(sInterior), sTraduccionNo), sTipo?.Replace("'", "''"), sOrdenar, sCampoBusqueda, sIdentificador, sExterior, sInterior, iFilial.ToString());
                }
                else
                {
                    // Same arguments as above without the subsidiary, for branches whose
                    // subsidiary is 0.
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta316(bBuscar, !String.IsNullOrEmpty(sExterior), !String.IsNullOrEmpty(sInterior), sTraduccionNo), sTipo?.Replace("'", "''"), sOrdenar, sCampoBusqueda, sIdentificador, sExterior, sInterior);
                }

                return RegresarResultado(sConsulta, "BusquedaCliente", "", out sError);
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                return null;
            }
        }
        #endregion
        #endregion
        #region Implementación de la membresia de clientes
        /// <summary>
        /// Reports whether a membership exists. It returns false only when the first row's
        /// "ExisteMembresia" value is exactly "N". A null result ("271030") and exceptions both
        /// return true, so callers check sError before relying on true.
        /// </summary>
        [WebMethod]
        public bool ExisteMembresia(string sMembresia, out string sError)
        {
            try
            {
                sError = "";
                //Arma la consulta en MSSQL
                string sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta321(), sMembresia?.Replace("'", "''"));

                DataSet dsResultado = new DataSet();

                // The query runs without a branch, so the connection depends only on what
                // RegresarResultado does with an empty branch.
                dsResultado = RegresarResultado(sConsulta, "Membresia", "", out sError);
                if (dsResultado == null)
                {
                    sError = "271030";
                    return true;
                }
                else
                {
                    // Any value other than "N", including an empty one, counts as existing.
                    return dsResultado.Tables["Membresia"].Rows[0]["ExisteMembresia"].ToString().Equals("N") ? false : true;
                }
            }
            catch (Exception ex)
            {
                // Uses the GuardarError overload without a branch argument.
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return true;
            }
        }
        #endregion

    }
}
