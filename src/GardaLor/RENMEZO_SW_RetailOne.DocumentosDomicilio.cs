using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Web.Services;
using System.Globalization;
using System.Data.OleDb;
using Ionic.Zip;
using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
        {
        #region Datos SBO

        /// <summary>
        /// Permite obtener los datos de un socio de negocio 
        /// </summary>
        /// <param name="sError">Mensaje de error</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sCodigoCliente">CodigoCliente</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarEntidadSociosNegociosR1(out string sError, string sSucursal, string sCodigoCliente)
        {
            // Builds one DataSet holding the customer, its addresses and its contacts as the
            // tables DatosCliente, Direcciones and Contactos, plus a CamposExtra table of
            // configured extra fields; all queries add to the same oRetorno, and any failure stops
            // before the later queries run.
            DataSet oRetorno = null;
            DataTable oDataTable = null;
            DataRow oRow = null;
            string sConsulta = "";
            string pszUserFields = "";
            sError = "";

            try
            {
                #region Datos Cliente

                oRetorno = new DataSet();
                // The customer code is escaped before it goes into the template; the same escaped
                // value feeds the address, contact and extra-field queries below.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta322(), EscaparValorConsulta(sCodigoCliente.ToString()));

                // The bool result of this ref overload is not read; success is judged instead by
                // whether the named table exists and has rows.
                RegresarResultado(sConsulta, "DatosCliente", sSucursal, ref oRetorno, out sError);

                // A missing table or zero rows means the customer was not found; the code plus the
                // query text is logged and null is returned, so callers must check both the return
                // value and sError.
                if (oRetorno.Tables["DatosCliente"] == null || oRetorno.Tables["DatosCliente"].Rows.Count < 1)
                {
                    sError = "1981";
                    GuardarError(sError + sConsulta);
                    return null;
                }

                #endregion

                #region Direcciones

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta323(), EscaparValorConsulta(sCodigoCliente.ToString()));
                RegresarResultado(sConsulta, "Direcciones", sSucursal, ref oRetorno, out sError);

                // Unlike the customer table, addresses may be empty: only a missing table counts
                // as a failure.
                if (oRetorno.Tables["Direcciones"] == null)
                {
                    sError = "271031";
                    GuardarError(sError + sConsulta);
                    return null;
                }

                #endregion

                #region Contactos

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta324(), EscaparValorConsulta(sCodigoCliente.ToString()));
                RegresarResultado(sConsulta, "Contactos", sSucursal, ref oRetorno, out sError);

                // As with addresses, an empty contact table is accepted and only a missing table
                // fails.
                if (oRetorno.Tables["Contactos"] == null)
                {
                    sError = "271032";
                    GuardarError(sError + sConsulta);
                    return null;
                }

                #endregion

                #region Campos Usuario

                // Reads the extra-field configuration, which must hold exactly 17 rows; each row's
                // 1-based position becomes the field number reported to the client.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta325();
                using (DataTable oDataTableCampos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // Any row count other than 17, an empty result included, is treated as a
                    // configuration error with code 4165.
                    if (oDataTableCampos == null || oDataTableCampos.Rows.Count != 17)
                    {
                        sError = "4165";
                        GuardarError(sError + sConsulta);
                        return null;
                    }
                    else
                    {
                        List<string> lstCampos = new List<string>();
                        List<string> lstNumCampos = new List<string>();

                        // Only rows with Activo = 'Y' and a non-empty CampoSBO are kept; lstCampos
                        // and lstNumCampos are filled together, so entry i of one always belongs
                        // to entry i of the other.
                        foreach (DataRow dRowCampo in oDataTableCampos.Rows)
                        {
                            if (dRowCampo["Activo"].ToString() == "Y" && !string.IsNullOrEmpty(dRowCampo["CampoSBO"].ToString()))
                            {
                                lstCampos.Add(dRowCampo["CampoSBO"].ToString());
                                // IndexOf gives the row's zero-based position, so the third
                                // configuration row yields number 3 even when earlier rows were
                                // skipped.
                                lstNumCampos.Add((oDataTableCampos.Rows.IndexOf(dRowCampo) + 1).ToString());
                            }
                        }

                        // When no field is active the query is skipped and an empty CamposExtra
                        // table is added, so on success callers always find a table by that name.
                        if (lstNumCampos.Count > 0)
                        {
                            pszUserFields = "";
                            List<string> oLstSQLUserTable = new List<string>();
                            for (int i = 0; i < lstNumCampos.Count; i++)
                            {
                                // Worked example: active rows 3 and 7 with fields U_A and U_B give
                                // the items A."U_A" Campo3, and A."U_B" Campo7, each ending in a
                                // comma and a space, while pszUserFields grows to {0}{1}.
                                oLstSQLUserTable.Add("A.\"" + lstCampos[i] + "\" Campo" + lstNumCampos[i] + ", ");
                                pszUserFields += "{" + i + "}";
                            }

                            // Takes the comma out of the last select item so the column list ends
                            // without a separator; in the example the last item becomes A."U_B"
                            // Campo7 followed by a space.
                            oLstSQLUserTable[oLstSQLUserTable.Count - 1] = oLstSQLUserTable[oLstSQLUserTable.Count - 1].Replace(",", "");
                            // Formatting the placeholder string with the item array joins the
                            // items in order into one column list, which then becomes argument 0
                            // of the customer extra-field query.
                            pszUserFields = string.Format(pszUserFields, oLstSQLUserTable.ToArray());
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta326(), pszUserFields, EscaparValorConsulta(sCodigoCliente));

                            using (DataTable oDataTableCamposUsuario = RegresarResultado(sConsulta, sSucursal, out sError))
                            {
                                // The customer row must exist; an empty result reuses code 4165.
                                if (oDataTableCamposUsuario == null || oDataTableCamposUsuario.Rows.Count < 1)
                                {
                                    sError = "4165";
                                    GuardarError(sError + sConsulta);
                                    return null;
                                }

                                // Pivots the single result row into number/value rows. Column i of
                                // the result is paired with lstNumCampos[i], so the query must
                                // return exactly the selected columns in the order they were
                                // listed. In the example, column 0 gives (3, value of U_A) and
                                // column 1 gives (7, value of U_B).
                                oDataTable = new DataTable("CamposExtra");
                                oDataTable.Columns.Add("NumeroCampoExtra");
                                oDataTable.Columns.Add("ValorCampoExtra");

                                for (int i = 0; i < oDataTableCamposUsuario.Columns.Count; i++)
                                {
                                    oRow = oDataTable.NewRow();
                                    oRow["NumeroCampoExtra"] = lstNumCampos[i].ToString();
                                    // Values are stored as strings, so a DBNull value becomes an
                                    // empty string through ToString.
                                    oRow["ValorCampoExtra"] = oDataTableCamposUsuario.Rows[0][i].ToString();
                                    oDataTable.Rows.Add(oRow);
                                }
                            }
                            // oDataTable is separate from the query table disposed at the end of
                            // the using block, so it stays usable when added to the result.
                            oRetorno.Tables.Add(oDataTable);
                        }
                        else
                        {
                            oRetorno.Tables.Add("CamposExtra");
                        }

                        // The returned DataSet holds the tables DatosCliente, Direcciones,
                        // Contactos and CamposExtra.
                        return oRetorno;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception returns null with the full exception text in sError, including an
                // index error from the pivot above.
                sError = ex.ToString();
                GuardarError(sError);
                return null;
            }
            finally
            {
                oRetorno = null;
                oDataTable = null;
                oRow = null;
            }
        }

        /// <summary>
        /// Regresa los valores de Devolución o Refacturación
        /// </summary>
        /// <param name="sFolio">Folio</param>
        /// <param name="bEsRefacturacion">Bool Es Refacturación</param>
        /// <param name="otablaRefacturacion">Data Table Refacturaciones</param>
        /// <param name="sDescuentoPorcentaje">Descuento Porcentaje</param>
        /// <param name="sMoneda">Moneda</param>
        /// <param name="sTipoCambio">Tipo de Cambio</param>
        /// <param name="sDateFecha">Fecha</param>
        /// <param name="sEstacionOrigen">Estación Origen</param>
        /// <param name="dTotalADevolver">Total a devolver</param>
        /// <param name="sTipoSubdocumento">Tipo de SubDocumento</param>
        /// <param name="dPorcentaje1Percepcion">Porcentaje 1 Percepción</param>
        /// <param name="dPorcentaje2Percepcion">Porcentaje 2 Percepción</param>
        /// <param name="dDescuentoPorcentaje">Descuento Porcentaje</param>
        /// <param name="oDatosRefactura">Datos Refactura</param>
        /// <param name="sTipoVenta">Tipo de Venta</param>
        /// <param name="bHayPartidasNegativas">Bool Hay Partidas Negativas</param>
        /// <param name="sTabla">Tabla para el Data Set</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        [WebMethod]
        public bool RegresarDevolucionRefacturacion(string sFolio, out bool bEsRefacturacion, out DataTable otablaRefacturacion,
                                                    ref string sDescuentoPorcentaje, ref string sMoneda, ref string sTipoCambio, ref string sDateFecha,
                                                    ref string sEstacionOrigen, ref double dTotalADevolver, ref string sTipoSubdocumento,
                                                    ref double dPorcentaje1Percepcion, ref double dPorcentaje2Percepcion, ref double dDescuentoPorcentaje,
                                                    out DataSet oDatosRefactura, ref string sTipoVenta, ref bool bHayPartidasNegativas, string sTabla, string sSucursal, out string sError)
        {
            // Determines whether a folio was re-invoiced and, if so, fills the ref and out
            // parameters with the destination sale's header values, its re-invoice rows and its
            // detail rows. It returns true both when the folio was re-invoiced and when it was
            // not, so bEsRefacturacion is what tells the two cases apart.
            string sConsulta = string.Empty;
            string sFolioD = string.Empty;
            try
            {
                // The out parameters are assigned first so that every return path, an early false
                // included, leaves them set.
                bEsRefacturacion = false;
                otablaRefacturacion = null;
                oDatosRefactura = null;

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta327(), EscaparValorConsulta(sFolio));
                using (DataTable dtbResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // A non-empty FOLIODESTINO in the first row marks the folio as re-invoiced and
                    // supplies the destination folio used by all later queries.
                    if (dtbResultado != null && dtbResultado.Rows.Count > 0 && !string.IsNullOrEmpty(dtbResultado.Rows[0].Field<string>("FOLIODESTINO").ToString()))
                    {
                        bEsRefacturacion = true;
                        sFolioD = dtbResultado.Rows[0].Field<string>("FOLIODESTINO").ToString();
                    }
                }

                if (bEsRefacturacion)
                {
                    // From here on every query targets the destination folio sFolioD, not the
                    // folio passed in.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta329(), sFolioD);

                    using (DataSet ods = RegresarResultado(sConsulta, "Venta", sSucursal, out sError))
                    {
                        // Without a header row for the destination sale the method returns false,
                        // and the ref values keep whatever the caller passed.
                        if (ods.Tables["Venta"].Rows.Count > 0)
                        {
                            DataRow dr = ods.Tables["Venta"].Rows[0];

                            // DescuentoPorcentaje is parsed from its string form with the current
                            // culture, whereas TotalADevolver below uses the invariant culture.
                            dDescuentoPorcentaje = Convert.ToDouble(dr["DescuentoPorcentaje"].ToString());
                            sMoneda = dr["Moneda"].ToString();
                            sTipoCambio = dr["TipoCambio"].ToString();
                            DateTime dDate;
                            // If the date text does not parse, dDate stays DateTime.MinValue and
                            // sDateFecha becomes 01/01/0001; the slash in the format is the
                            // current culture's date separator.
                            DateTime.TryParse(dr["Fecha"].ToString(), out dDate);
                            sDateFecha = dDate.ToString("dd/MM/yyyy");
                            sEstacionOrigen = dr["EstacionOrigen"].ToString();
                            // DBNull or an empty string gives 0; otherwise a value such as 125.5
                            // is converted with the invariant culture.
                            dTotalADevolver = dr["TotalADevolver"] is DBNull || string.IsNullOrEmpty(dr["TotalADevolver"].ToString()) ? 0 : Convert.ToDouble(dr["TotalADevolver"], CultureInfo.InvariantCulture);
                            sTipoSubdocumento = dr["TipoSubdocumento"].ToString();

                            // Both percentages are copied when at least one of the two perception
                            // amounts is positive, so amounts 0 and 12.50 copy both; when neither
                            // is positive, both percentages are reset to 0.
                            if ((Convert.ToDouble(dr["Importe1Percepcion"]) > 0) || (Convert.ToDouble(dr["Importe2Percepcion"]) > 0))
                            {
                                dPorcentaje1Percepcion = Convert.ToDouble(dr["Porcentaje1Percepcion"]);
                                dPorcentaje2Percepcion = Convert.ToDouble(dr["Porcentaje2Percepcion"]);
                            }
                            else
                            {
                                dPorcentaje1Percepcion = 0;
                                dPorcentaje2Percepcion = 0;
                            }

                            // Maps the sale type code to a label; any other code leaves sTipoVenta
                            // as the caller passed it.
                            switch (dr["Tipo"].ToString())
                            {
                                case "CA": sTipoVenta = "Contado";
                                    break;
                                case "DO": sTipoVenta = "Domicilio";
                                    break;
                                case "FA": sTipoVenta = "Anticipo";
                                    break;

                                default: break;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // otablaRefacturacion is assigned only when rows exist; otherwise it keeps the
                    // null set at the start.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta328(), sFolioD);
                    using (DataSet odsRefactura = RegresarResultado(sConsulta, "DatosRefactura", sSucursal, out sError))
                    {
                        if (odsRefactura.Tables["DatosRefactura"].Rows.Count > 0)
                        {
                            otablaRefacturacion = odsRefactura.Tables["DatosRefactura"];
                        }
                    }

                    // The certificate article code is read from the first row of Certificado,
                    // which must exist; an empty table throws and the catch returns false.
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta59();
                    DataSet dsArticulosEquipo = RegresarResultado(sConsulta, "Certificado", sSucursal, out sError);
                    string sArticuloCertificado = dsArticulosEquipo.Tables["Certificado"].Rows[0]["ArticuloCR"].ToString();

                    // The article code is passed along with the destination folio, and the result
                    // is placed in a table named by sTabla.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta60(), sFolioD, sArticuloCertificado);
                    using (DataSet odsd = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                    {
                        oDatosRefactura = odsd;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // On failure the out values are reset to false or null, but ref values set before
                // the exception keep their new contents.
                bEsRefacturacion = false;
                otablaRefacturacion = null;
                oDatosRefactura = null;
                sError = ex.ToString();
                GuardarError(sError);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Regresa los Datos del Web Service
        /// </summary>
        /// <param name="sCliente">Cliente</param>
        /// <param name="sFolio">Folio</param>
        /// <param name="sFechaDesde">Fecha Desde</param>
        /// <param name="sFechaHasta">Fecha Hasta</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sTabla">Tabla Cobranza</param>
        /// <param name="sConsulta">Consulta</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarCobranzas(string sCliente, string sFolio, string sFechaDesde, string sFechaHasta, string sSucursal, string sTabla, ref string sConsulta, out string sError)
        {
            try
            {
                // Gets the branch id used as a filter, where an empty id means no filter; this
                // call also assigns sError, which the final query call overwrites.
                var pszBranch = RegresarBranchSucursal(sSucursal, out sError);

                // Argument 1 is a single space when there is no branch, or for example AND
                // E.U_RENMEZO_FILIAL = 3 for branch id 3; single quotes in the customer code are
                // doubled.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta330(), sCliente.Replace("'", "''"), string.IsNullOrEmpty(pszBranch) ? " " : " AND E.U_RENMEZO_FILIAL = " + pszBranch);

                // A folio narrows the search to one document and the date range is then ignored;
                // sFechaDesde and sFechaHasta are appended only when no folio is given.
                if (!string.IsNullOrEmpty(sFolio))
                {
                    sConsulta = sConsulta + string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta331(), sFolio.Replace("'", "''"));
                }
                else
                {
                    sConsulta = sConsulta + string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta332(), EscaparValorConsulta(sFechaDesde), EscaparValorConsulta(sFechaHasta));
                }

                // Because sConsulta is a ref parameter, the caller receives the exact query text
                // that was run.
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
        /// Regresa el Pago de Venta en Cobros
        /// </summary>
        /// <param name="sFolio">Folio</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sTabla">Tabla Pagos</param>
        /// <param name="sConsulta">Consulta</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarPagosVentaCobro(string sFolio, string sSucursal, string sTabla, ref string sConsulta, out string sError)
        {
            try
            {
                // Single quotes in the folio are doubled before formatting, and the generated
                // query is handed back through the ref sConsulta along with the result.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta333(), sFolio.Replace("'", "''"));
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
        /// Verifica si la estacion tiene Licencia
        /// </summary>
        /// <param name="sEstacion"></param>
        /// <param name="sBasedeDatos"></param>
        /// <param name="sSucursal"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public bool ExisteLicenciaEstacion(string sEstacion, string sBasedeDatos, string sSucursal, out string sError)
        {
            try
            {
                // Station and database names are escaped, and the query runs against the licensing
                // database through RegresarResultadosBDLicenciamiento rather than through the
                // branch database.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta334(), EscaparValorConsulta(sEstacion), EscaparValorConsulta(sBasedeDatos));

                DataSet odsResultado = RegresarResultadosBDLicenciamiento(sConsulta, "Estaciones", sSucursal, out sError);

                // A missing table or no rows returns false with code 271033, without logging.
                if (odsResultado.Tables["Estaciones"] == null || odsResultado.Tables["Estaciones"].Rows.Count == 0)
                {
                    sError = "271033";
                    return false;
                }

                // The station counts as licensed when the Cuenta value in the first row is above
                // zero; a non-numeric value throws and goes to the catch.
                return int.Parse(odsResultado.Tables["Estaciones"].Rows[0]["Cuenta"].ToString()) > 0;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return true;
            }
        }

        /// <summary>
        /// Regresa el Branch de la Sucursal
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        [WebMethod]
        public string RegresarBranchSucursal(string sSucursal, out string sError)
        {
            // Returns the branch id only after three checks, and each failed check yields an empty
            // string: the version value must be at least 910000, the branch setting must not be N,
            // and a branch row must exist for sSucursal.
            try
            {
                var confq = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();
                var version = RegresarResultado(confq, "Version", sSucursal, out sError);

                if (version == null || version.Tables["Version"].Rows.Count == 0)
                {
                    return "";
                }

                // Worked example: a version of 900000 stops here with an empty string, while
                // 910000 or higher goes on to the setting check.
                if (Convert.ToInt32(version.Tables["Version"].Rows[0]["Version"]) < 910000)
                {
                    return "";
                }

                confq = RENMEZO_Cl_ConsultasBD.RegresarConsulta337();
                var activo = RegresarResultado(confq, "Branch", sSucursal, out sError);

                if (activo == null || activo.Tables["Branch"].Rows.Count == 0)
                {
                    return "";
                }

                // Only the exact value N turns branches off; any other value, an empty one
                // included, lets the lookup continue.
                if (activo.Tables["Branch"].Rows[0]["Activo"].ToString() == "N")
                {
                    return "";
                }

                confq = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta338(), EscaparValorConsulta(sSucursal));
                var branch = RegresarResultado(confq, "Branch", sSucursal, out sError);

                if (branch == null || branch.Tables["Branch"].Rows.Count == 0)
                {
                    return "";
                }

                // IDBranch is returned as text and is inserted as-is into queries such as the one
                // built in RegresarCobranzas.
                return branch.Tables["Branch"].Rows[0]["IDBranch"].ToString();
            }
            catch (Exception ex)
            {
                // Errors return an empty string, which RegresarCobranzas treats the same as having
                // no branch filter.
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Regresa el Detalle de la Devolución En Regeneración
        /// </summary>
        /// <param name="sCodigoImpuesto">Código Impuesto</param>
        /// <param name="dTasaImpuesto">Tasa Impuesto</param>
        /// <param name="bEsFacturaReserva">Bool Es Factura Reserva</param>
        /// <param name="sFolioCaja">Folio de Caja</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarDetalleDevolucionEnRegeneracion(string sCodigoImpuesto, double dTasaImpuesto, bool bEsFacturaReserva, string sFolioCaja, string sSucursal, out string sError)
        {
            try
            {
                sError = string.Empty;
                // bEsFacturaReserva selects the template, and the tax rate is inserted through
                // string.Format, so its text form follows the current culture.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta341(bEsFacturaReserva), EscaparValorConsulta(sCodigoImpuesto), dTasaImpuesto, EscaparValorConsulta(sFolioCaja));
                DataSet dsDetalle = RegresarResultado(sConsulta, "DevolucionDetalle", sSucursal, out sError);

                return dsDetalle;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Funcion que regresa la Direccion Fiscal
        /// </summary>
        /// <param name="sFolio">Folio</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Error</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable RegresarDireccionFiscal(string sFolio, string sSucursal, out string sError)
        {
            try
            {
                sError = string.Empty;
                // The table comes straight from the DataTable overload, and a null result passes
                // through unchanged to the caller.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta342(), EscaparValorConsulta(sFolio));
                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Regresa si existen archivos por descargar
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sRazonSocial">Razón Social</param>
        /// <param name="bExisteArchivosReplica">Bool Existe Archivos Replica</param>
        /// <param name="bExisteArchivosFotos">Bool Existe Archivos Fotos</param>
        /// <param name="bExisteArchivosOpcionales">Bool Existe Archivos Opcionales</param>
        /// <param name="bExisteArchivosPublicidad">Bool Existe Archivos Publicidad</param>
        /// <param name="bExisteArchivoFotoTiendaLinea">Bool Existe Ararchivo Foto Tienda En Línea</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        [WebMethod]
        public string[] VerificarArchivosPorDescargar(string sSucursal, string sRazonSocial, ref bool bExisteArchivosReplica, ref bool bExisteArchivosFotos,
            ref bool bExisteArchivosOpcionales, ref bool bExisteArchivosPublicidad, ref bool bExisteArchivoFotoTiendaLinea, out string sError)
        {
            try
            {
                // All five flags are cleared first, so a missing directory leaves them false
                // rather than keeping the caller's values.
                bExisteArchivosReplica = false;
                bExisteArchivosFotos = false;
                bExisteArchivosOpcionales = false;
                bExisteArchivosPublicidad = false;
                bExisteArchivoFotoTiendaLinea = false;

                // ObtenerDirectorio resolves the configured folder; the replica flag needs that
                // folder to exist and to hold at least one matching zip at its top level.
                string szRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);
                if (!string.IsNullOrEmpty(szRutaFTP) && Directory.Exists(szRutaFTP))
                {
                    DirectoryInfo di = new DirectoryInfo(szRutaFTP);

                    // Worked example: branch 01 with company name ABC searches for
                    // RENMEZO_ZP_ReplicaDatos_01_ABC_*.zip.
                    if ((from file in di.GetFiles("RENMEZO_ZP_ReplicaDatos_" + sSucursal + "_" + sRazonSocial + "_*.zip", SearchOption.TopDirectoryOnly) select file).ToList().Count > 0)
                    {
                        bExisteArchivosReplica = true;
                    }
                }

                string szRutaSalida = ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError);
                // The output folder is searched in a subfolder named after the branch, for example
                // the path plus \01, and each of the four prefixes below is looked for there and
                // in all its subfolders.
                if (!string.IsNullOrEmpty(szRutaSalida) && Directory.Exists(szRutaSalida + "\\" + sSucursal))
                {
                    ObtenerDirectorios(szRutaSalida + "\\" + sSucursal, "*", SearchOption.AllDirectories);
                    if (Directory.GetFiles(szRutaSalida + "\\" + sSucursal, "RENMEZO_IM_SER_" + sSucursal + "_*.*", SearchOption.AllDirectories).Count() > 0)
                    {
                        bExisteArchivosFotos = true;
                    }

                    if (Directory.GetFiles(szRutaSalida + "\\" + sSucursal, "RENMEZO_ADJ_" + sSucursal + "_*.*", SearchOption.AllDirectories).Count() > 0)
                    {
                        bExisteArchivosOpcionales = true;
                    }

                    if (Directory.GetFiles(szRutaSalida + "\\" + sSucursal, "RENMEZO_PUB_" + sSucursal + "_*.*", SearchOption.AllDirectories).Count() > 0)
                    {
                        bExisteArchivosPublicidad = true;
                    }

                    if (Directory.GetFiles(szRutaSalida + "\\" + sSucursal, "RENMEZO_TL_SER_" + sSucursal + "_*.*", SearchOption.AllDirectories).Count() > 0)
                    {
                        bExisteArchivoFotoTiendaLinea = true;
                    }
                }

                // The returned array comes from RegresarArchivosBajada with a pattern such as
                // RENMEZO_XM_SER_01_*.xml; sError ends up with whatever that call sets, replacing
                // the values left by the directory lookups.
                return RegresarArchivosBajada(sSucursal, "RENMEZO_XM_SER_" + sSucursal + "_*.xml", out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Obtiene la Consulta del Comprometido
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sArticulo">Artículo</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        public string ObtenerConsultaComprometido(string sSucursal, string sArticulo, out string sError)
        {
            try
            {
                sError = string.Empty;
                // The date condition is passed into the template builder and the escaped branch is
                // then filled in by string.Format; the conditions produced by
                // ObtenerCondicionFechaComprometido contain no braces, which keeps that Format
                // call valid.
                string sCondicionFecha = ObtenerCondicionFechaComprometido(sSucursal, out sError);

                return string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4200002(sCondicionFecha), EscaparValorConsulta(sSucursal));
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Obtiene la Consulta del Comprometido para Trabajar con Sucursales Restringidas
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sArticulo">Artículo</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        public string ObtenerConsultaComprometidoOtrasSucursales(string sSucursal, string sArticulo, out string sError)
        {
            try
            {
                sError = string.Empty;
                string sCondicionFecha = ObtenerCondicionFechaComprometido(sSucursal, out sError);
                // Built the same way as ObtenerConsultaComprometido, but with the template for
                // restricted branches.
                return string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900090(sCondicionFecha), EscaparValorConsulta(sSucursal));
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Actualiza la bandera CargadoSistema de un documento de transferencia
        /// </summary>
        /// <param name="sFolio">Folio</param>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Mensaje de error</param>
        /// <returns></returns>
        [WebMethod]
        public bool ActualizarTransferenciaDocumento(string sFolio, string sSucursal, out string sError)
        {
            sError = string.Empty;
            try
            {
                // Confirms the transfer first: the first row must carry a non-zero Folio value,
                // otherwise false is returned and the update never runs.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700001(), EscaparValorConsulta(sFolio));
                using (DataSet odsTransferencia = RegresarResultado(sConsulta, "Transferencia", sSucursal, out sError))
                {
                    // A result with no rows throws on Rows[0], which the catch also turns into
                    // false.
                    if (odsTransferencia == null || Convert.ToInt32(odsTransferencia.Tables["Transferencia"].Rows[0]["Folio"]) == 0)
                    {
                        return false;
                    }
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700000(), EscaparValorConsulta(sFolio));
                // The flag update runs as a one-statement batch through AfectarBaseDatos, whose
                // result is returned directly.
                return AfectarBaseDatos(new string[] { sConsulta }, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                // Exceptions here are reported only through sError and are not logged.
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Obtiene las Fechas de Comprometido
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Mensaje de Error</param>
        /// <returns></returns>
        public string ObtenerCondicionFechaComprometido(string sSucursal, out string sError)
        {
            try
            {
                // Builds a WHERE fragment on the delivery date VE.U_RENMEZO_FECHAENTREGA for the
                // committed-stock queries, in HANA or SQL Server syntax depending on
                // RENMEZO_Cl_ConsultasBD.TipoBD.
                sError = string.Empty;
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200003();
                using (DataSet dsDiasComprometido = RegresarResultado(sConsulta, "DiasComprometido", sSucursal, out sError))
                {
                    // A missing setting or a value of 0 days restricts the match to deliveries
                    // dated today.
                    if (dsDiasComprometido == null || dsDiasComprometido.Tables["DiasComprometido"].Rows.Count == 0 ||
                        Convert.ToInt32(dsDiasComprometido.Tables["DiasComprometido"].Rows[0]["DiasComprometido"]) == 0)
                    {
                        if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                        {
                            return " AND CAST(VE.U_RENMEZO_FECHAENTREGA AS DATE)  =  CAST(NOW() AS DATE) ";
                        }

                        // Style 112 turns a date into yyyymmdd text, so casting it back drops the
                        // time of day on both sides and only calendar days are compared.
                        return "AND CAST(CONVERT (VARCHAR(10), VE.U_RENMEZO_FECHAENTREGA, 112) AS DATETIME) = CAST(CONVERT (VARCHAR(10), GETDATE(), 112) AS DATETIME)  ";
                    }

                    // With N days configured, deliveries up to N days ahead count as committed;
                    // for example N = 3 on HANA gives AND VE.U_RENMEZO_FECHAENTREGA <=
                    // ADD_DAYS(NOW(), 3).
                    int iDiasComprometido = Convert.ToInt32(dsDiasComprometido.Tables["DiasComprometido"].Rows[0]["DiasComprometido"]);

                    //Si la fecha de entrega es menor o igual a la fecha maxima se manda en comprometido
                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                    {
                        return "AND VE.U_RENMEZO_FECHAENTREGA <= ADD_DAYS(NOW(), " + iDiasComprometido + ")";
                    }

                    // The SQL Server form truncates both sides to whole days, so with N = 3 a
                    // delivery at any hour of the third day still qualifies.
                    return "AND CAST(CONVERT (VARCHAR(10), VE.U_RENMEZO_FECHAENTREGA, 112) AS DATETIME) <= CAST(CONVERT (VARCHAR(10), DATEADD(DAY, " + iDiasComprometido + ", GETDATE()), 112) AS DATETIME) ";
                }
            }
            catch (Exception ex)
            {
                // On error a fallback condition is still returned, so the caller can keep building
                // its query.
                GuardarError(ex.ToString());
                sError = ex.ToString();
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                {
                    return "AND VE.U_RENMEZO_FECHAENTREGA = NOW()";
                }

                return "AND VE.U_RENMEZO_FECHAENTREGA = GETDATE()";
            }
        }

        #region Documentos A Domicilio

        /// <summary>
        /// Permite Obtener los Datos de un Documento a Domicilio
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sFolio">Folio</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet ObtenerDatosDocumentoADomicilio(string sSucursal, string sFolio)
        {
            // Gathers a home-delivery sale into one DataSet: header, detail, modifiers, kits,
            // combos, extra fields, invoice, withholdings, and advances with their collections.
            // Every failure returns null, and because sError is local the caller gets no error
            // text, only the logged codes.
            string sConsulta = string.Empty;
            string sError = string.Empty;
            DataSet odsResultado = null;
            try
            {
                //Verificamos que exista el Folio de venta
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200014(sFolio);
                odsResultado = RegresarResultado(sConsulta, "Venta", sSucursal, out sError);

                //Verifica que venga el DataSet No nulo
                if (odsResultado == null)
                {
                    return null;
                }

                //Verifica que haya Encontrado un Registro
                if (odsResultado.Tables["Venta"].Rows.Count == 0)
                {
                    return null;
                }

                //Encabezado
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200004(sFolio);

                // This overload returns a new DataSet, and from here on the later queries add
                // their tables to it through the ref overload.
                odsResultado = RegresarResultado(sConsulta, "Encabezado", sSucursal, out sError);

                // A missing header logs code 19113, missing detail logs 4134 and a missing invoice
                // logs 1971; modifiers, kits, combos, withholdings and advances are not checked
                // for rows.
                if (odsResultado.Tables["Encabezado"].Rows.Count == 0)
                {
                    sError = "19113";
                    GuardarError(sError);
                    return null;
                }

                //Detalle
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200005(sFolio);
                if (!RegresarResultado(sConsulta, "Detalle", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                if (odsResultado.Tables["Detalle"].Rows.Count == 0)
                {
                    sError = "4134";
                    GuardarError(sError);
                    return null;
                }

                //Modificadores
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200006(sFolio);
                if (!RegresarResultado(sConsulta, "Modificadores", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                //Kits
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200007(sFolio);
                if (!RegresarResultado(sConsulta, "Kits", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                //Combos
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200008(sFolio);
                if (!RegresarResultado(sConsulta, "Combos", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                //Campos de Usuario
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200010(sFolio);
                string sSCampos;
                using (var odtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // The first cell holds a generated column list; it must be non-empty, or the
                    // whole document returns null.
                    if (odtResultado != null && odtResultado.Rows.Count > 0 && !string.IsNullOrEmpty(odtResultado.Rows[0][0].ToString()))
                    {
                        // Drops the last two characters and adds the fixed columns, so U_A, U_B,
                        // becomes U_A, U_B and then Code, Name, U_A, U_B.
                        sSCampos = odtResultado.Rows[0].ItemArray[0].ToString().Remove(odtResultado.Rows[0].ItemArray[0].ToString().Length - 2);
                        sSCampos = "Code, Name, " + sSCampos;
                    }
                    else
                    {
                        return null;
                    }
                }
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200009(sFolio, sSCampos);
                if (!RegresarResultado(sConsulta, "CamposExtras", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                //Factura
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200015(sFolio);

                if (!RegresarResultado(sConsulta, "Factura", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                if (odsResultado.Tables["Factura"].Rows.Count == 0)
                {
                    sError = "1971";
                    GuardarError(sError);
                    return null;
                }

                //Retenciones
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200016(sFolio);

                if (!RegresarResultado(sConsulta, "Retenciones", sSucursal, ref
                    odsResultado, out sError))
                {
                    return null;
                }

                //Anticipos No Facturados
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200017(sFolio);

                if (!RegresarResultado(sConsulta, "AnticiposNoFacturados", sSucursal, ref odsResultado, out sError))
                {
                    return null;
                }

                // Each non-invoiced advance, identified by its Name, has its collections queried
                // into the same CobroAntiNoFacturados table name on every pass.
                foreach (DataRow dr in odsResultado.Tables["AnticiposNoFacturados"].Rows)
                {
                    //Cobros de los anticipos No Facturados
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200018(dr["Name"].ToString());

                    if (!RegresarResultado(sConsulta, "CobroAntiNoFacturados", sSucursal, ref odsResultado, out sError))
                    {
                        return null;
                    }
                }

                //Facturas de anticipo
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200019(sFolio);
                // For each advance invoice, the header, detail, invoice and collection are loaded
                // with the same templates used for the main sale but into separate table names;
                // the loop needs the DataTable overload to return a table rather than null.
                foreach (DataRow dr in RegresarResultado(sConsulta, sSucursal, out sError).Rows)
                {
                    //Encabezado
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200004(dr["Name"].ToString());

                    if (!RegresarResultado(sConsulta, "EncabezadoFA", sSucursal, ref odsResultado, out sError))
                    {
                        return null;
                    }

                    //Detalle 
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200005(dr["Name"].ToString());

                    if (!RegresarResultado(sConsulta, "DetalleFA", sSucursal, ref odsResultado, out sError))
                    {
                        return null;
                    }

                    //Factura de anticipo
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200015(dr["Name"].ToString());

                    if (!RegresarResultado(sConsulta, "FacturaANFA", sSucursal, ref odsResultado, out sError))
                    {
                        return null;
                    }

                    //Cobro de anticipo
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200018(dr["Name"].ToString());

                    if (!RegresarResultado(sConsulta, "CobroAntiFacturados", sSucursal, ref odsResultado, out sError))
                    {
                        return null;
                    }
                }

                // Reaching this line means every query above succeeded.
                return odsResultado;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Verifica las notificaciones disponibles en la tabla de notificaciones.
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sError">Mensaje de error</param>
        /// <returns>DataTable</returns>
        [WebMethod]
        public DataTable VerificarNotificacionesDomicilio(string sSucursal, out string sError)
        {
            sError = string.Empty;
            string sConsulta = string.Empty;
            try
            {
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200011(sSucursal);
                // The Domicilio table is taken straight from the returned DataSet; a null DataSet
                // throws and the catch returns null.
                return RegresarResultado(sConsulta, "Domicilio", sSucursal, out sError).Tables["Domicilio"];
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Permite confirmar que las notificaciones con la sucursal dada fueron resueltas
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sFolio">Folio</param>
        /// <param name="sAccion">Acción</param>
        /// <param name="sError">Mensaje de error</param>
        /// <returns>bool</returns>
        [WebMethod]
        public bool NotificarAccionCompletadaDomicilio(string sSucursal, string sFolio, string sAccion, out string sError)
        {
            try
            {
                // ObtenerTipoBD is called with an empty first argument; only the exact result SQL
                // selects the SQL Server path, and any other value goes to the HANA
                // implementation.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {

                    if (!NotificarAccionCompletadaDomicilioSQL(sSucursal, sFolio, sAccion, out sError))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!NotificarAccionCompletadaDomicilioHANA(sSucursal, sFolio, sAccion, out sError))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
        }

        #region SQL

        /// <summary>
        /// Permite confirmar que las notificaciones con la sucursal dada fueron resueltas
        /// </summary>
        /// <param name="sSucursal">Sucursal</param>
        /// <param name="sFolio">Folio</param>
        /// <param name="sAccion">Acción</param>
        /// <param name="sError">Error</param>
        /// <returns>bool</returns>
        private bool NotificarAccionCompletadaDomicilioSQL(string sSucursal, string sFolio, string sAccion, out string sError)
        {
            // Runs the update statements for one notification inside a single transaction on the
            // branch connection; the action code decides how many statements run.
            sError = string.Empty;
            SqlCommand cmd;
            SqlTransaction tran = null;
            try
            {
                RegresarCadenadeConexion(sSucursal, out sError);

                using (SqlConnection con = new SqlConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    cmd = new SqlCommand();
                    cmd.Connection = con;
                    con.Open();
                    // The transaction is attached to the command before any statement runs, so
                    // every EjecutarComando call below belongs to it.
                    tran = con.BeginTransaction();
                    cmd.Transaction = tran;
                    string sConsulta;

                    switch (sAccion)
                    {
                        // Action T runs the notification statement and then a second statement for
                        // the folio; if the second one fails, the first is not committed either.
                        case "T":
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200012(sSucursal, sFolio, sAccion);
                            cmd.CommandText = sConsulta;

                            // MethodBase.GetCurrentMethod().Name passes
                            // NotificarAccionCompletadaDomicilioSQL to EjecutarComando as the
                            // calling method's name.
                            if (!EjecutarComando(ref cmd, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }

                            // The second statement is built from the folio alone.
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200013(sFolio);
                            cmd.CommandText = sConsulta;

                            if (!EjecutarComando(ref cmd, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                        // E, C and R share one path that runs only the notification statement,
                        // passing the action code through.
                        case "E":
                        case "C":
                        case "R":
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200012(sSucursal, sFolio, sAccion);
                            cmd.CommandText = sConsulta;

                            if (!EjecutarComando(ref cmd, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                    }

                    // Commit is reached only after all statements succeed. An early return false
                    // leaves the using block without committing, and disposing the connection
                    // discards the open transaction. An unlisted action code runs no statement and
                    // commits an empty transaction.
                    tran.Commit();
                    con.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and return false, and in that case the transaction is
                // never committed.
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
            finally
            {
                cmd = null;
                tran = null;
            }
        }

        #endregion

        #endregion

    }
}
