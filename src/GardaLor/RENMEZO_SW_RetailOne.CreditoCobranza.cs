/*
 * Exposes SOAP web methods of a partial web service that read retail and accounting data through
 * SQL built from RENMEZO_Cl_ConsultasBD templates, and that move, delete or return files kept
 * under per-branch folders. Most methods follow one path: fill the template placeholders with
 * string.Format, doubling single quotes in caller values, run the text through RegresarResultado
 * under the caller's branch code, and hand back a DataSet, DataTable, bool, double or string.
 * Failures come back through the out parameter sError as a numeric code string, a readable message
 * or the exception text, GuardarError records them, and the return value falls to null, false, 0
 * or an empty string. Several methods first call RegresarBranchSucursal to get a branch id that
 * narrows the query. The credit-invoice methods first read a configuration row, because its flags
 * decide which SQL fragments are built.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.IO.Compression;
using System.IO;
using GardaLor.Clases;
using AltaTix;
using System.Globalization;
using Ionic.Zip;

namespace GardaLor
{
    /// <summary>
    /// Descripción breve de RENMEZO_SW_RetailOne
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Expande el log si está en true
        /// </summary>
        private string sLogExtendido;

        /// <summary>
        /// Duplica las comillas simples de un valor que se inserta en una consulta
        /// </summary>
        /// <param name="sValor">Valor a escapar</param>
        /// <returns>Valor escapado</returns>
        private static string EscaparValorSql(string sValor)
        {
            // Doubles each single quote so the value stays one literal inside a quoted SQL string;
            // for example a'b becomes a''b. A null value comes back as null rather than an empty
            // string, and string.Format then inserts nothing in its place.
            return sValor == null ? null : sValor.Replace("'", "''");
        }

        #region Preliminares

        #region Devolución
        /// <summary>
        /// Obtiene las partidas del preliminar de devolución
        /// </summary>
        /// <param name="sError">Error control</param>
        /// <param name="sSucursal">Sucursal donde se registro la compra</param>
        /// <param name="iFolioPreliminar">Folio del preliminar a obtener las partidas</param>
        /// <returns>Datatable con las partidas del preliminar</returns>
        [WebMethod]
        public DataTable ObtenerPartidasPreliminarDevolucion(out string sError, string sSucursal, int iFolioPreliminar)
        {
            string sConsulta;
            try
            {
                sError = "";
                RegresarBranchSucursal(sSucursal, out sError);
                // Only the preliminary folio goes into the detail query, and since it is an int it
                // needs no quote escaping.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta345(iFolioPreliminar);
                using (DataSet oDataSet = RegresarResultado(sConsulta, "Detalle", sSucursal, out sError))
                {
                    // A null DataSet and an empty Detalle table both return null, so a failed
                    // query and a preliminary with no lines can only be told apart by reading
                    // sError.
                    if (oDataSet == null || oDataSet.Tables["Detalle"].Rows.Count.Equals(0))
                        return null;
                    else
                        return oDataSet.Tables["Detalle"];
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the branch, and its full text, stack trace
                // included, is returned in sError together with a null table.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Obtener los preliminares de cierre de mes
        /// </summary>
        /// <param name="sError">Error control</param>
        /// <param name="sSucursal">Sucursal donde se registro la compra</param>
        /// <param name="sCodigoProveedor">Codigo del cliente a obtener los preliminares</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable ObtenerEncabezadoPreliminaresDevolucion(out string sError, string sSucursal, string sCodigoProveedor, string sTraducionPreliminarDevolucion)
        {
            string sConsulta, sBranch;
            try
            {
                sError = "";
                // The branch id, the branch code and the translated preliminary label all go to
                // RegresarConsulta344 along with the supplier code; how each is used is up to that
                // template.
                sBranch = RegresarBranchSucursal(sSucursal, out sError);
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta344(sCodigoProveedor, sBranch, sSucursal, sTraducionPreliminarDevolucion);
                using (DataSet oDataSet = RegresarResultado(sConsulta, "Compras", sSucursal, out sError))
                {
                    // As in the detail method, no rows and a failed query both return null.
                    if (oDataSet == null || oDataSet.Tables["Compras"].Rows.Count.Equals(0))
                        return null;
                    else
                        return oDataSet.Tables["Compras"];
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
        /// Metodo para saber si existen preliminares
        /// </summary>
        /// <param name="sError">Error control</param>
        /// <param name="sSucursal">Sucursal donde se registro la compra</param>
        /// <param name="sCodigoProveedor">Código del proveedor para existencia de preliminar</param>
        /// <returns></returns>
        [WebMethod]
        public bool ExistenPreliminaresDevolucionAbiertos(out string sError, string sSucursal, string sCodigoProveedor)
        {
            string sConsulta, sBranch;
            try
            {
                sError = "";
                sBranch = RegresarBranchSucursal(sSucursal, out sError);
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta343(sCodigoProveedor, sBranch, sSucursal);
                using (DataSet oDataSet = RegresarResultado(sConsulta, "Preliminar", sSucursal, out sError))
                {
                    // The query is expected to give one row with a Contar column. Any count other
                    // than zero answers true, and a null DataSet answers false.
                    if (oDataSet == null || Convert.ToInt32(oDataSet.Tables["Preliminar"].Rows[0]["Contar"]) == 0)
                        return false;
                    else
                        return true;
                }
            }
            catch (Exception ex)
            {
                // An exception also answers false, the same as when no open preliminary exists, so
                // only sError shows which case happened.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }
        #endregion
        #endregion

        #region Anticipos

        /// <summary>
        /// Método para obtener las facturas a las que se les pueden aplicar anticipos
        /// </summary>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sCodigoSocio">Código del cliente</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarFacturasAnticipo(string sSucursal, string sTabla, string sCodigoSocio, out string sError, string sCodigoMoneda)
        {
            string sConsulta, sBranch, sWhereCFDI;
            string sFolioFacturaReserva = string.Empty;
            try
            {
                sError = "";

                // ValidarFacturaAnticipoCFDI runs first. It supplies the extra WHERE fragment for
                // electronic invoices, and when it returns false this method returns null with
                // whatever that call put in sError.
                if (!ValidarFacturaAnticipoCFDI(sSucursal, out sWhereCFDI, out sError))
                    return null;

                sBranch = RegresarBranchSucursal(sSucursal, out sError);

                // This query finds which document field holds the reserve invoice folio. Its
                // CAMPOSBO column is read as a field name, not as a value.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4100003();

                using (DataSet oDataSet = RegresarResultado(sConsulta, "CampoExtraReferencia", sSucursal, out sError))
                {
                    if (oDataSet.Tables["CampoExtraReferencia"].Rows.Count == 0)
                    {
                        // With no field configured, the folio expression becomes the empty SQL
                        // literal '', so the template still gets a valid expression in that
                        // position.
                        sFolioFacturaReserva = "'' ";
                    }
                    else
                    {
                        // The A. prefix matches the alias that the branch filter below also uses,
                        // so a field named X becomes the expression A.X.
                        sFolioFacturaReserva = "A." + oDataSet.Tables["CampoExtraReferencia"].Rows[0]["CAMPOSBO"].ToString();
                    }
                }

                // Placeholders are filled in this order: customer code, branch filter, CFDI
                // filter, currency code and folio expression. An empty branch id leaves a single
                // space and adds no BPLId condition, while branch id 3 adds AND A."BPLId" = 3.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta284(), sCodigoSocio.Replace("'", "''"), string.IsNullOrEmpty(sBranch) ? " " : "AND A.\"BPLId\" = " + sBranch, sWhereCFDI, EscaparValorSql(sCodigoMoneda), sFolioFacturaReserva);
                // The result table takes the caller's sTabla name, so the caller reads the
                // invoices back under the name it chose.
                using (DataSet oDataSet = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oDataSet;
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
        /// Método para Comprobar si las facturas a las que se les pueden aplicar anticipos están cerradas
        /// </summary>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="oDatos">Facturas de anticipo a validar</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public bool ValidarFacturaAnticipoAbierta(out string sError, string sSucursal, DataSet oDatos)
        {
            string sConsulta;
            bool bUSD = true;

            sError = "";
            try
            {
                // Each down-payment row is checked in turn, and the first failure returns false
                // without looking at the remaining rows. An empty FacturaAnticipo table passes
                // with true.
                foreach (DataRow odrContador in oDatos.Tables["FacturaAnticipo"].Rows)
                {
                    //20180630 Se agrega validacion para saber si la venta o nota de credito están bloqueados a otro documento
                    //El anticipo es de nota de crédito
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3400002(), EscaparValorSql(odrContador["DocumentoSBO"].ToString()));

                    // No result or no row returns the code 27923. A Cuenta above zero refuses the
                    // row with a message that names its DocumentoSBO.
                    using (DataSet oDataSet = RegresarResultado(sConsulta, "ControlFolio", sSucursal, out sError))
                    {
                        if (oDataSet == null || oDataSet.Tables["ControlFolio"].Rows.Count == 0)
                        {
                            sError = "27923";
                            return false;
                        }
                        else if (Convert.ToInt32(oDataSet.Tables["ControlFolio"].Rows[0]["Cuenta"].ToString()) > 0)
                        {
                            sError = "La factura de anticipo " + odrContador["DocumentoSBO"].ToString() + " se encuentra bloqueada, porque tiene pendiente una aplicación en otro documento";
                            return false;
                        }
                    }


                    // bUSD is reset for every row so one row's flag does not carry over to the
                    // next. It ends false only when MonedaExtranjera is exactly Y.
                    bUSD = true;
                    if (!string.IsNullOrEmpty(odrContador["MonedaExtranjera"].ToString()) && odrContador["MonedaExtranjera"].ToString() == "Y")
                        bUSD = false;

                    // The amount without tax is written with the invariant culture, so its decimal
                    // separator is a dot whatever the server locale, for example 1500.75. It is
                    // paired with the escaped document number in RegresarConsulta285, whose text
                    // depends on bUSD.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta285(bUSD), Convert.ToDouble(odrContador["MontoPagadoSinImpuesto"]).ToString(CultureInfo.InvariantCulture).Replace(",", "."), EscaparValorSql(odrContador["DocumentoSBO"].ToString()));
                    using (DataSet oDataSet = RegresarResultado(sConsulta, "Factura", sSucursal, out sError))
                    {
                        // A failed query gives 27923. A query with no rows gives 27924 followed by
                        // a comma and the document number, which lets the caller name the rejected
                        // invoice.
                        if (oDataSet == null)
                        {
                            sError = "27923";
                            return false;
                        }
                        else if (oDataSet.Tables["Factura"].Rows.Count == 0)
                        {
                            sError = "27924," + odrContador["DocumentoSBO"].ToString();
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
        #endregion

        #region BD

        /// <summary>
        /// Obtiene el comprometido
        /// </summary>
        /// <param name="sArticulo">Código del artículo</param>
        /// <param name="sAlmacenes">Almacén del artículo</param>
        /// <param name="sSucursal">Sucursal donde se realizar la consulta</param>
        /// <param name="sTabla">Tabla que regresa el resultado</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarComprometido(string sArticulo, string sAlmacenes, string sSucursal, string sTabla, out string sError, string sTraduccionPedido, string sTraduccionFacturaReserva, string sTraduccionOrdenProduccion)
        {
            double dCantidad = 0, dCantidadLM, dCantidadResultanteLM;
            bool bArbol = true;
            string sConsulta0;
            string[] ListaArticulos = new string[1];
            string sConsulta2 = "";
            string sArticuloResultante;
            string sParams = "";
            string sParams2 = "";
            short count = 1;

            DataRow odrComprometidoArbol, odrArbolPadre;

            try
            {
                sError = "";

                // The base commitment query for the requested item and warehouse list is built
                // first. Each qualifying bill-of-materials parent found later appends a fragment,
                // and RegresarConsulta8 closes the text before it runs. sAlmacenes is inserted
                // exactly as given.
                sConsulta2 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta1(sTraduccionPedido, sTraduccionFacturaReserva, sTraduccionOrdenProduccion), EscaparValorSql(sArticulo), sAlmacenes);

                ////////////////////////////////////////////
                ////Buscar si es articulo hijo 
                ////////////////////////////////////////////
                sParams2 = "'" + EscaparValorSql(sArticulo) + "'";
                // This loop walks level by level. Each pass sends the current level's quoted codes
                // in sParams2 to RegresarConsulta2, replaces them with the NumeroArticulo values
                // it returns, and stops at the first empty result, while sParams gathers every
                // code seen for the parent lookup.
                while (bArbol)
                {
                    sConsulta0 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta2(), sParams2);
                    using (DataSet oDataSet0 = RegresarResultado(sConsulta0, "Articulo", sSucursal, out sError))
                    {
                        // A null result aborts the whole method with the code 27921.
                        if (oDataSet0 == null)
                        {
                            sError = "27921";
                            return null;
                        }
                        else if (oDataSet0.Tables["Articulo"].Rows.Count == 0)
                        {
                            bArbol = false;
                            break;
                        }
                        else
                        {
                            sParams2 = "";
                            for (int i = 0; i < oDataSet0.Tables["Articulo"].Rows.Count; i++)
                            {
                                odrComprometidoArbol = oDataSet0.Tables["Articulo"].Rows[i];

                                // A comma is needed before the new fragment whenever sParams
                                // already holds text, either from earlier rows of this pass or
                                // from earlier passes.
                                if (i != 0 || sParams != "")
                                {
                                    sParams += ",";
                                }

                                if (i != 0)
                                {
                                    sParams2 += ",";
                                }

                                // The growing sParams2 is appended after every row, so codes
                                // repeat in sParams. For example, rows X then Y make sParams2
                                // 'X','Y' but sParams 'X','X','Y'.
                                sParams2 += "'" + odrComprometidoArbol["NumeroArticulo"].ToString() + "'";
                                sParams += sParams2;
                            }
                        }
                    }
                }
                ////////////////////////////////////////////
                ////Buscar si es articulo Padre
                ////////////////////////////////////////////

                if (sParams != "")
                {
                    // RegresarConsulta3 runs over the gathered codes only when the first loop
                    // found any. Otherwise the base query runs on its own.
                    sConsulta0 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3(), sParams);
                    using (DataSet oDataSet0 = RegresarResultado(sConsulta0, "ArticuloPadre", sSucursal, out sError))
                    {
                        if (oDataSet0 == null)
                        {
                            sError = "27921";
                            return null;
                        }

                        // Each returned row is a candidate parent. Only rows with Inventariable N
                        // and TipoArbol A add a commitment fragment; the rest are skipped.
                        for (int i = 0; i < oDataSet0.Tables["ArticuloPadre"].Rows.Count; i++)
                        {
                            odrArbolPadre = oDataSet0.Tables["ArticuloPadre"].Rows[i];

                            // Quotes in the parent code are doubled here because the value is
                            // inserted into later SQL templates.
                            sArticuloResultante = odrArbolPadre["NumeroArticulo"].ToString().Replace("'", "''");

                            if (odrArbolPadre["Inventariable"].ToString() == "N" && odrArbolPadre["TipoArbol"].ToString() == "A")
                            {
                                // bArbol is turned back on because the first loop left it false,
                                // and the inner walk below needs it true to start.
                                // dCantidadResultanteLM stays 1 and is never changed afterwards.
                                bArbol = true;
                                dCantidadResultanteLM = 1;

                                //20210111 Buscamos la cantidad que se consume del LM por el articulo que se buscará en el comprometido
                                sConsulta0 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4(), sArticuloResultante);
                                using (DataSet oDataSet1 = RegresarResultado(sConsulta0, "ListaMateriales", sSucursal, out sError))
                                {
                                    // The parent's list quantity read here becomes the divisor of
                                    // the final factor. A parent with no ListaMateriales row
                                    // aborts with 27922.
                                    if (oDataSet1.Tables["ListaMateriales"].Rows.Count > 0)
                                    {
                                        odrComprometidoArbol = oDataSet1.Tables["ListaMateriales"].Rows[0];
                                        dCantidadLM = double.Parse(odrComprometidoArbol["CantidadListaMateriales"].ToString());
                                    }
                                    else
                                    {
                                        sError = "27922";
                                        return null;
                                    }
                                }

                                // ListaArticulos restarts with the parent as its only element, and
                                // count points at the next free slot, so each level found below is
                                // appended after the parent.
                                sParams = "'" + sArticuloResultante + "'";
                                ListaArticulos = new string[1];
                                count = 1;
                                ListaArticulos[0] = sArticuloResultante;

                                while (bArbol)
                                {
                                    // Each pass sends the current level's codes to
                                    // RegresarConsulta5 and turns the returned Codigo values into
                                    // the next level, stopping when a level returns no rows.
                                    sConsulta0 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta5(), sParams);
                                    using (DataSet oDataSet2 = RegresarResultado(sConsulta0, "ListaMaterialesDetalle", sSucursal, out sError))
                                    {
                                        if (oDataSet2.Tables["ListaMaterialesDetalle"].Rows.Count == 0)
                                        {
                                            bArbol = false;
                                            break;
                                        }
                                        else
                                        {
                                            sParams = "";
                                            // The array grows by exactly the number of rows in
                                            // this level before they are copied in, so count stays
                                            // within bounds. For example, length 1 with a level of
                                            // 3 codes becomes length 4, and slots 1 to 3 are
                                            // filled.
                                            Array.Resize(ref ListaArticulos, oDataSet2.Tables["ListaMaterialesDetalle"].Rows.Count + ListaArticulos.Length);
                                            int i0 = 0;
                                            foreach (DataRow odr in oDataSet2.Tables["ListaMaterialesDetalle"].Rows)
                                            {
                                                // The last row of the level gets no trailing comma,
                                                // so sParams is a comma-separated list of quoted,
                                                // trimmed codes for the next pass.
                                                if ((oDataSet2.Tables["ListaMaterialesDetalle"].Rows.Count) == (i0 + 1))
                                                    sParams += "'" + odr["Codigo"].ToString().Replace("'", "''").Trim() + "'";
                                                else
                                                    sParams += "'" + odr["Codigo"].ToString().Replace("'", "''").Trim() + "', ";
                                                ListaArticulos[count] = odr["Codigo"].ToString().Replace("'", "''").Trim();

                                                i0++;
                                                count++;
                                            }
                                        }
                                    }
                                }

                                // After the walk, the whole collected list, parent first, is
                                // rebuilt into one quoted list; codes P, A and B give 'P', 'A',
                                // 'B'.
                                sParams = "";
                                for (int i0 = 0; i0 <= (ListaArticulos.Length - 1); i0++)
                                {
                                    if (ListaArticulos.Length == (i0 + 1))
                                        sParams += "'" + ListaArticulos[i0] + "'";
                                    else
                                        sParams += "'" + ListaArticulos[i0] + "', ";
                                }

                                // RegresarConsulta6 returns a Codigo and a Cantidad for the listed
                                // items, and only the row whose code equals the requested item
                                // contributes.
                                sConsulta0 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta6(), sParams);
                                using (DataSet oDataSet2 = RegresarResultado(sConsulta0, "ListaMaterialesDetalle", sSucursal, out sError))
                                {
                                    //20210111 Buscamos la cantidad factor que va a comprometido o/y la cantidad que puede quedar pendiente de de componente del LM por articulo para el artículo resultante seleccionado
                                    foreach (DataRow odr in oDataSet2.Tables["ListaMaterialesDetalle"].Rows)
                                    {
                                        sArticuloResultante = odr["Codigo"].ToString().Replace("'", "''");

                                        if (sArticuloResultante == sArticulo)
                                        {
                                            // The factor is the component quantity divided by the
                                            // parent's list quantity, times 1; a quantity of 6 in
                                            // a list of quantity 2 gives 3. A list quantity of
                                            // zero yields an infinite or NaN double, not an
                                            // exception.
                                            dCantidad = double.Parse(odr["Cantidad"].ToString()) / dCantidadLM * dCantidadResultanteLM;
                                            // Each matching parent appends one fragment from
                                            // RegresarConsulta7, filled with the factor, the
                                            // warehouse list and the quote-doubled parent code.
                                            // string.Format writes the double using the current
                                            // culture.
                                            sConsulta2 += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta7(sTraduccionPedido, sTraduccionFacturaReserva, sTraduccionOrdenProduccion), dCantidad, sAlmacenes, odrArbolPadre["NumeroArticulo"].ToString().Replace("'", "''"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // RegresarConsulta8 is appended once after all parent fragments, so the base query
                // and every fragment run together as one text in a single call.
                sConsulta2 += RENMEZO_Cl_ConsultasBD.RegresarConsulta8();

                ////////////////////////////////////////////
                //Busacar información comprometido
                ////////////////////////////////////////////
                using (DataSet oDataSet = RegresarResultado(sConsulta2, sTabla, sSucursal, out sError))
                {
                    // The final query fails with the same 27921 code as the earlier lookups, so
                    // the code alone does not show which step failed.
                    if (oDataSet == null)
                    {
                        sError = "27921";
                        return null;
                    }
                    else
                        return oDataSet;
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
        /// Regresar los lotes de un artículo
        /// </summary>
        /// <param name="sItemCode"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarLotesArticulo(string sItemCode, string sAlmacen, out string sError)
        {
            sError = "";

            DataSet oLotes = null;
            try
            {
                // The batch rows for the item are read first into a new DataSet under the table
                // name OBTN. Both queries here pass an empty branch code.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta280(), EscaparValorSql(sItemCode));
                oLotes = RegresarDatosConsulta(sConsulta, "OBTN", "", out sError);

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta281(), EscaparValorSql(sItemCode), EscaparValorSql(sAlmacen));
                // oLotes is passed by ref so this overload can place the rows for the item and
                // warehouse, under table OBTQ, in the same DataSet that is returned.
                RegresarResultado(sConsulta, "OBTQ", "", ref oLotes, out sError);
                return oLotes;
            }
            catch (Exception ex)
            {
                // Unlike most methods in this class, only ex.Message is returned and logged, and
                // GuardarError is called without a branch code.
                sError = ex.Message;
                GuardarError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Regresar las series de un articulo
        /// </summary>
        /// <param name="sItemCode"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarSeriesArticulo(string sItemCode, string sAlmacen, out string sError)
        {
            sError = "";

            DataSet oSeries = null;
            try
            {
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta282(), EscaparValorSql(sItemCode));
                // This follows the same two steps as the batch lookup. The first result comes from
                // RegresarResultado under OSRN, and the warehouse-filtered rows go in as OSRQ
                // through the ref overload.
                oSeries = RegresarResultado(sConsulta, "OSRN", "", out sError);

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta283(), EscaparValorSql(sItemCode), EscaparValorSql(sAlmacen));
                RegresarResultado(sConsulta, "OSRQ", "", ref oSeries, out sError);
                return oSeries;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                GuardarError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Método para obtener las facturas a crédito de la sucursal
        /// </summary>
        /// <param name="sCliente">Código del cliente</param>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sTabla">Tabla donde se almacenará el resultado</param>
        /// <param name="sConsulta">Consulta ejecutada</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarFacturasCredito(string sCliente, string sSucursal, string sTabla, ref string sConsulta, out string sError)
        {
            bool bProcesa;

            bool bValidarCFDI = false;
            string sMonedaSistema;
            string sSucursalBranch, sFiltros;
            string SQLIsNull = "ISNULL";
            string sCamposFolioFiscal = string.Empty;
            string sCamposValidacionFolioFiscal = string.Empty;
            string sCamposMetodoPago = string.Empty;
            string sCampoValidacionMP = "''";
            string sSerieFiscal = string.Empty;
            string sFolioFiscal = string.Empty;
            string sCamposFiscales = string.Empty;
            try
            {
                // The configuration row is read first because its flags choose between two invoice
                // templates and decide which electronic-invoice columns are built. sConsulta is a
                // ref parameter, so the caller gets back the last query text assigned, including
                // this one on an early return.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta9();
                using (DataSet oDataSetConfiguracion = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    if (oDataSetConfiguracion == null)
                    {
                        GuardarError("Error al recuperar configuración", sSucursal);
                        sError = "27925";
                        return null;
                    }

                    // IncluirFacturasSBO equal to Y selects RegresarConsulta12 below; any other
                    // value selects RegresarConsulta11.
                    if (oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["IncluirFacturasSBO"].ToString() == "Y")
                        bProcesa = true;
                    else
                        bProcesa = false;

                    // Electronic invoicing must be on and the scheme must be CFDI for the
                    // payment-method check column to be built. Only when VeresionFAE is also 3 are
                    // the UUID, payment-form and fiscal series columns built.
                    if (oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["ManejaFacturaElectronica"].ToString() == "Y" && oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["Esquema"].ToString() == "CFDI")
                    {
                        sCampoValidacionMP = (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(F.U_RENMEZO_02METODOPAGO,'')";

                        if (oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["VeresionFAE"].ToString() == "3")
                            bValidarCFDI = true;
                    }

                    // Hana uses IFNULL where SQL Server uses ISNULL, so every fragment below is
                    // assembled with the function name chosen here.
                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                    {
                        SQLIsNull = "IFNULL";
                    }

                    if (bValidarCFDI)
                    {
                        //El campo está configurado
                        if (!string.IsNullOrEmpty(oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString()))
                        {
                            // When a UUID field is mapped, its name is placed in double quotes as
                            // a column of F and cast to NVARCHAR(254). The stored operation folio
                            // comes first, the mapped field is the fallback, and an empty string
                            // is the last resort.
                            sCamposFolioFiscal = @" 
   CASE 		
		WHEN " + SQLIsNull + @"(F.U_RENMEZO_02FOLIOOPER,'') <> ''    
	    THEN F.U_RENMEZO_02FOLIOOPER        
   ELSE        
		(CASE    
			WHEN " + SQLIsNull + @"( CAST(F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @""" AS NVARCHAR(254)), '') <> '' 
        		THEN CAST(F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @""" AS NVARCHAR(254))    
		    ELSE ''        
    	END)    
    END ""FolioUUID"", ";
                        }
                        else
                        {
                            // Without a mapped field, only the stored operation folio is used, and
                            // a null becomes an empty string.
                            sCamposFolioFiscal = SQLIsNull + "(F.U_RENMEZO_02FOLIOOPER,'') \"FolioUUID\", ";
                        }
                        // With CFDI validation on, the fragment limits the listing to invoices
                        // whose U_RENMEZO_02GENERADO is N.
                        sCamposValidacionFolioFiscal = "AND F.U_RENMEZO_02GENERADO = 'N' ";

                        // The payment-form column follows the same order of precedence: the stored
                        // form first, then the mapped field when one is configured; with no
                        // mapping, only the stored form is used.
                        if (!string.IsNullOrEmpty(oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString()))
                        {
                            sCamposMetodoPago = @" CASE 
             WHEN " + SQLIsNull + @"(F.U_RENMEZO_02FORMAPAGO,'') <> '' 
			THEN F.U_RENMEZO_02FORMAPAGO 
		ELSE 
			(CASE 
				WHEN " + SQLIsNull + @"(F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString() + @""", '') <> '' 
					THEN F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFormaPagoACuenta"].ToString() + @""" 
				ELSE '' 
			END) 
	END ""FormaPago""  ";
                        }
                        else
                        {
                            sCamposMetodoPago = SQLIsNull + "(F.U_RENMEZO_02FORMAPAGO,'') \"FormaPago\" ";
                        }

                        object oBuscarSerieFolioOFFACC = oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["LeerFolioFacturaComplementoPagos"];
                        // A database null arrives as DBNull, which is not null, so it still enters
                        // the switch. There, as string yields null and the default case applies,
                        // giving the same Series and DocNum columns as the else branch.
                        if (oBuscarSerieFolioOFFACC != null)
                        {
                            switch (oBuscarSerieFolioOFFACC as string)
                            {
                                // Only the value 02 reads the fiscal series and folio from the
                                // custom fields. Any other string falls back to the document
                                // series and number cast to NVARCHAR.
                                case "02":
                                    sSerieFiscal = "F.\"U_RENMEZO_02SERIEFISCAL\" ";
                                    sFolioFiscal = "F.\"U_RENMEZO_02FOLIO\" ";
                                    break;

                                default:
                                    sSerieFiscal = "CAST(F.\"Series\" AS NVARCHAR)";
                                    sFolioFiscal = "CAST(F.\"DocNum\" AS NVARCHAR)";
                                    break;
                            }
                        }
                        else
                        {
                            sSerieFiscal = "CAST(F.\"Series\" AS NVARCHAR)";
                            sFolioFiscal = "CAST(F.\"DocNum\" AS NVARCHAR)";
                        }

                        // Rows with U_RENMEZO_01RETAILONE equal to Y always show the custom fiscal
                        // series and folio. Other rows use the source picked by the switch above,
                        // and the two columns are aliased SerieF and FolioF.
                        sCamposFiscales = @"CASE 
    WHEN F.""U_RENMEZO_01RETAILONE"" = 'Y' 
    THEN CAST(F.""U_RENMEZO_02SERIEFISCAL"" AS NVARCHAR) 
    ELSE " + sSerieFiscal + @" END ""SerieF"", CASE 
    WHEN F.""U_RENMEZO_01RETAILONE"" = 'Y' 
    THEN F.""U_RENMEZO_02FOLIO"" 
    ELSE " + sFolioFiscal + @" END ""FolioF"" ";
                    }
                    else
                    {
                        // Without CFDI validation every fiscal column becomes an empty literal, so
                        // the templates get the same column list and aliases in both cases.
                        sCamposFolioFiscal = " '' \"FolioUUID\", ";
                        sCamposValidacionFolioFiscal = string.Empty;
                        sCamposMetodoPago = " '' \"FormaPago\" ";

                        sCamposFiscales = "'' \"SerieF\" , '' \"FolioF\" ";
                    }
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta10();
                // The company's main currency from RegresarConsulta10 becomes the first template
                // argument. A failed lookup returns null with the code 27926.
                using (DataSet oDataSetCompania = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (oDataSetCompania == null)
                    {
                        sError = "27926";
                        return null;
                    }
                    else
                        sMonedaSistema = oDataSetCompania.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                // An empty branch id turns the filter below into a single space, so no branch
                // restriction is applied.
                sSucursalBranch = RegresarBranchSucursal(sSucursal, out sError);

                //Si la factura nueva viene con sucursal que coincide a un Id del branch, se lista.
                sFiltros = string.IsNullOrEmpty(sSucursalBranch) ? " " : " AND ( V.U_RENMEZO_SUCURSAL IN (SELECT A.\"Code\" FROM \"@RENMEZO_01SUCURSAL\" A WHERE A.U_RENMEZO_FILIAL = '" + sSucursalBranch + "')  OR F.\"BPLId\" IN ('" + sSucursalBranch + "'))";

                // A row passes the branch filter when V.U_RENMEZO_SUCURSAL is one of the codes
                // whose U_RENMEZO_FILIAL equals the branch id, or when F.BPLId equals it. Both
                // templates receive eight arguments in the same order: currency, customer, filter,
                // UUID column, CFDI filter, payment form, payment-method check and fiscal columns.
                if (!bProcesa)
                {
                    sConsulta = string.Format(
             RENMEZO_Cl_ConsultasBD.RegresarConsulta11(),
             sMonedaSistema, sCliente.Replace("'", "''"), sFiltros, sCamposFolioFiscal, sCamposValidacionFolioFiscal, sCamposMetodoPago, sCampoValidacionMP, sCamposFiscales);
                }
                else
                {
                    sConsulta = string.Format(
             RENMEZO_Cl_ConsultasBD.RegresarConsulta12(),
             sMonedaSistema, sCliente.Replace("'", "''"), sFiltros, sCamposFolioFiscal, sCamposValidacionFolioFiscal, sCamposMetodoPago, sCampoValidacionMP, sCamposFiscales);
                }

                // The result table is named by the caller's sTabla.
                using (DataSet oDataSet = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oDataSet;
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
        /// Método para obtener las facutas a cobrar parcialmente del cliente
        /// </summary>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sTabla">Tabla donde se almacenará el resultado de la consulta</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarFacturasCobroParcial(string sSucursal, string sTabla, out string sError)
        {
            string sConsulta;
            string sMonedaSistema;
            string SQLIsNull = "ISNULL";
            string sCamposFolioFiscal = string.Empty;
            string sCampoValidacionMP = "''";
            bool bValidarCFDI = false;
            try
            {
                // This reads the same configuration row as the credit-invoice method but builds
                // only the UUID column and the payment-method check. It adds no branch or customer
                // filter and always uses one template.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta9();
                using (DataSet oDataSetConfiguracion = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    if (oDataSetConfiguracion == null)
                    {
                        GuardarError("Error al recuperar configuración", sSucursal);
                        sError = "27925";
                        return null;
                    }

                    if (oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["ManejaFacturaElectronica"].ToString() == "Y" && oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["Esquema"].ToString() == "CFDI")
                    {
                        sCampoValidacionMP = (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(F.U_RENMEZO_02METODOPAGO,'')";

                        if (oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["VeresionFAE"].ToString() == "3")
                            bValidarCFDI = true;
                    }

                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                    {
                        SQLIsNull = "IFNULL";
                    }

                    if (bValidarCFDI)
                    {
                        if (!string.IsNullOrEmpty(oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString()))
                        {
                            // Unlike the credit-invoice version, the mapped UUID field is compared
                            // and returned without a cast to NVARCHAR.
                            sCamposFolioFiscal = @" 
   CASE 		
		WHEN " + SQLIsNull + @"(F.U_RENMEZO_02FOLIOOPER,'') <> ''    
	    THEN F.U_RENMEZO_02FOLIOOPER        
   ELSE        
		(CASE    
			WHEN " + SQLIsNull + @"(F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @""", '') <> '' 
        		THEN F.""" + oDataSetConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @"""    
		    ELSE ''        
    	END)    
    END ""FolioUUID"", ";
                        }
                        else
                        {
                            sCamposFolioFiscal = SQLIsNull + "(F.U_RENMEZO_02FOLIOOPER,'') \"FolioUUID\", ";
                        }
                    }
                    else
                    {
                        sCamposFolioFiscal = " '' \"FolioUUID\", ";
                    }
                }
                // Here the main currency comes from RegresarConsulta13 instead of
                // RegresarConsulta10, and a failed lookup again returns 27926.
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta13();
                using (DataSet oDataSetCompania = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (oDataSetCompania == null)
                    {
                        sError = "27926";
                        return null;
                    }
                    else
                        sMonedaSistema = oDataSetCompania.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                // Three arguments fill the template in order: currency, UUID column and
                // payment-method check.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta14(), sMonedaSistema, sCamposFolioFiscal, sCampoValidacionMP);

                using (DataSet oDataSet = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oDataSet;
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
        /// Método para obtener los datos del traspaso
        /// </summary>
        /// <param name="sFolio">Folio de la preparación</param>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sTabla">Tabla donde se almacenará el resultado</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarTraspaso(string sFolio, string sSucursal, string sTabla, out string sError)
        {
            string sConsulta;

            sError = "";
            try
            {
                // The folio is escaped and placed into RegresarConsulta15, and the resulting
                // DataSet is returned as it comes back, null included.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta15(), EscaparValorSql(sFolio));
                using (DataSet oDataSet = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oDataSet;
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
        /// Método para obtener los datos de la orden de compra
        /// </summary>
        /// <param name="lNumeroDocumento">Número de documento de la orden de compra</param>
        /// <param name="sSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sTabla">Tabla en donde se almacenará el resulatdo</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet RegresarOrdenCompra(long lNumeroDocumento, string sSucursal, string sTabla, out string sError)
        {
            string sConsulta;

            sError = "";
            try
            {
                // The document number is a long, so it is formatted directly with no quote
                // escaping.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta16(), lNumeroDocumento);
                using (DataSet oDataSet = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return oDataSet;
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
        /// Método para obtener el saldo del cliente
        /// </summary>
        /// <param name="sCodigoCliente">Código del cliente</param>
        /// <param name="sCodigoSucursal">Sucursal que realiza la consulta</param>
        /// <param name="sDocumentoDestino">Documento a crear</param>
        /// <param name="dCreditoDisponible">Límite de crédito - saldo</param>
        /// <param name="dLimiteCredito">Límite de crédito</param>
        /// <param name="sError">Error control</param>
        /// <param name="bIncluirMontoPedidos">Incluye los pedidos a netear el saldo</param>
        /// <param name="bIncluirMontoEntregas">Incluye las entregas a netear el saldo </param>
        /// <returns></returns>
        [WebMethod]
        public double RegresarSaldoCliente(string sCodigoCliente, string sCodigoSucursal, string sDocumentoDestino, out double dCreditoDisponible, out double dLimiteCredito, out string sError, bool bIncluirMontoPedidos, bool bIncluirMontoEntregas, bool bIncluirMontoAnticipos)
        {
            string sConsulta;
            string sConsultaAdicional = "";
            string sConsultaAdicional1 = "";

            sError = "";
            try
            {
                // Both out values start at zero so that every path, an empty result included,
                // leaves them assigned.
                dLimiteCredito = 0;
                dCreditoDisponible = 0;
                // Two mirror fragments are built: sConsultaAdicional adds open orders and
                // deliveries and subtracts unapplied down payments, while sConsultaAdicional1
                // applies the opposite signs. With only orders chosen they read + A."OrdersBal"
                // and - A."OrdersBal".
                if (bIncluirMontoPedidos)
                {
                    sConsultaAdicional += " + A.\"OrdersBal\" ";
                    sConsultaAdicional1 += " - A.\"OrdersBal\" ";
                }
                if (bIncluirMontoEntregas)
                {
                    sConsultaAdicional += " + (A.\"DNotesBal\") ";
                    sConsultaAdicional1 += " - (A.\"DNotesBal\") ";
                }
                if (bIncluirMontoAnticipos)
                {
                    // The down-payment term sums the unapplied amount plus its unapplied tax, and
                    // FuncionEsNulo turns a null result into 0.
                    sConsultaAdicional += " - (SUM(" + RENMEZO_Cl_ConsultasBD.FuncionEsNulo + @"((B.""DpmAmnt"" - B.""DpmAppl"") + (B.""VatSum"" - B.""DpmAppVat""), 0))) ";
                    sConsultaAdicional1 += " + (SUM(" + RENMEZO_Cl_ConsultasBD.FuncionEsNulo + @"((B.""DpmAmnt"" - B.""DpmAppl"") + (B.""VatSum"" - B.""DpmAppVat""), 0))) ";
                }

                // For destination EN the balance comes from RegresarConsulta278 with only the
                // customer code, so the three include flags have no effect there.
                if (sDocumentoDestino == "EN")
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta278(), EscaparValorSql(sCodigoCliente));
                }
                else
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta17(), sConsultaAdicional, sConsultaAdicional1, EscaparValorSql(sCodigoCliente));
                }

                using (DataSet oDataSet = RegresarResultado(sConsulta, "Cliente", sCodigoSucursal, out sError))
                {
                    // Only the first Cliente row is read: CreditoDisponible and LimiteCredito go
                    // to the out values, and Saldo, parsed from text with the current culture, is
                    // returned. No row or a failed query returns 0, with both out values still 0.
                    if (oDataSet != null && oDataSet.Tables["Cliente"].Rows.Count > 0)
                    {
                        DataRow odr;
                        odr = oDataSet.Tables["Cliente"].Rows[0];
                        dCreditoDisponible = Convert.ToDouble(odr["CreditoDisponible"]);
                        dLimiteCredito = Convert.ToDouble(odr["LimiteCredito"]);
                        return double.Parse(odr["Saldo"].ToString());
                    }
                    else
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // C# requires out parameters to be assigned on every exit, and the compiler does
                // not treat assignments made inside the try as done when the catch starts.
                dLimiteCredito = 0;
                dCreditoDisponible = 0;

                GuardarError(ex.ToString(), sCodigoSucursal);
                sError = ex.ToString();

                return 0;
            }
        }
        #endregion

        #region Global

        /// <summary>
        /// Método para confirmar que si hay comunicación con el ws solamente
        /// </summary>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public bool VerificarConexion(out string sError)
        {
            sError = "";
            try
            {
                // Reaching this line is the whole check. A reply of true shows the service
                // answered; no database or file is touched.
                return true;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Método para regresar la ruta de ejecución del archivo
        /// </summary>
        /// <param name="sSucursal">Sucursal que esta ejecutando</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerRutaEjecucion(string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                // Returns the physical path that Server.MapPath gives for a null virtual path.
                return Server.MapPath(null);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Método para mover el archivo a un directorio histórico
        /// </summary>
        /// <param name="sSucursal">Sucursal que manda a mover el archivo</param>
        /// <param name="sRutaArchivo">Ruta del archivo origen</param>
        /// <param name="sNombreArchivo">Nombre del archivo</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public void MoverArchivoHistoricos(string sSucursal, string sRutaArchivo, string sNombreArchivo, out string sError)
        {

            sError = "";

            try
            {
                // A missing source file stops the move with the code 27927 joined to the file
                // name, before any folder is looked up.
                if (!System.IO.File.Exists(sRutaArchivo))
                {
                    sError = "27927\uF053 " + sNombreArchivo;
                    return;
                }

                // The historic folder comes from ObtenerDirectorio, and an empty answer stops the
                // move.
                string sTemp = ObtenerDirectorio(sSucursal, "ArchivosHistoricos", true, out sError);

                if (sTemp == "")
                {
                    sError = "27928"; //‭Error al recuperar el directorio: ArchivosHistoricos
                    return;
                }

                // Both ends are checked before any file is touched: the source must be inside the
                // ArchivosSalidaSW folder, and the target built from the name must be inside
                // today's yyyyMMdd subfolder of the historic folder. A refusal is logged and
                // returned as a message.
                if (!EstaDentroDeCarpeta(sRutaArchivo, ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError))
                    || !EstaDentroDeCarpeta(sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd") + "\\" + sNombreArchivo, sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd")))
                {
                    sError = "Ruta de archivo no válida";
                    GuardarError(sError, sSucursal);
                    return;
                }

                // The dated subfolder is created by the first move of the day.
                if (!System.IO.Directory.Exists(sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd")))
                {
                    System.IO.Directory.CreateDirectory(sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd"));
                }

                // A file with the same name already in today's folder is deleted first, because
                // File.Move throws when the target exists.
                if (System.IO.File.Exists(sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd") + "\\" + sNombreArchivo))
                {
                    System.IO.File.Delete(sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd") + "\\" + sNombreArchivo);
                }

                System.IO.File.Move(sRutaArchivo, sTemp + "\\" + System.DateTime.Today.ToString("yyyyMMdd") + "\\" + sNombreArchivo);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
            }
        }

        /// <summary>
        /// Método para eliminar el archivo de fotografía
        /// </summary>
        /// <param name="sSucursal">Sucursal que manda a eliminar el archivo</param>
        /// <param name="sRutaArchivo">Ruta del archivo a eliminar</param>
        /// <param name="sError">Error control</param>
        /// <returns></returns>
        [WebMethod]
        public void EliminarArchivoFotografia(string sSucursal, string sRutaArchivo, out string sError)
        {

            sError = "";

            try
            {
                // A missing file gives the code 27927 and, unlike the move, no file name.
                if (!System.IO.File.Exists(sRutaArchivo))
                {
                    sError = "27927";
                    return;
                }
                // Only files inside ArchivosSalidaSW may be deleted; any other path is logged and
                // refused.
                if (!EstaDentroDeCarpeta(sRutaArchivo, ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError)))
                {
                    sError = "Ruta de archivo no válida";
                    GuardarError(sError, sSucursal);
                    return;
                }
                System.IO.File.Delete(sRutaArchivo);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
            }
        }

        /// <summary>
        /// Método para obtener el xml de sucursal
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal que solicita el archivo</param>
        /// <param name="sRutaArchivo">Ruta del archivo</param>
        /// <param name="sError">Error control</param>
        /// <param name="sNombreArchivo">Nombre del archivo</param>
        /// <returns></returns>
        [WebMethod]
        public string ObtenerArchivoSucursal(string sSucursal, string sRutaArchivo, out string sNombreArchivo, out string sError)
        {
            string sRegresar;

            sError = "";
            try
            {
                System.IO.FileInfo oArchivoTemporal;

                // The file name is taken before the folder check, so the out parameter
                // sNombreArchivo is set on every return path, including a refusal.
                oArchivoTemporal = new System.IO.FileInfo(sRutaArchivo);
                sNombreArchivo = oArchivoTemporal.Name;
                if (!EstaDentroDeCarpeta(sRutaArchivo, ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError)))
                {
                    sError = "Ruta de archivo no válida";
                    GuardarError(sError, sSucursal);
                    return "";
                }

                // The whole file is read as text. Empty or whitespace-only content is returned as
                // read, without compression, so callers must handle both a compressed and a raw
                // answer.
                string xmlContent = System.IO.File.ReadAllText(sRutaArchivo);

                if (xmlContent.Trim() == "")
                {
                    return xmlContent;
                }

                // An empty string from ComprimirCadena counts as a failed compression, which is
                // logged and reported with the code 27929 and the file name.
                sRegresar = RENMEZO_CL_Compresion.ComprimirCadena(xmlContent);

                if (sRegresar == "")
                {
                    GuardarError("Error al comprimir el archivo: " + sNombreArchivo, sSucursal);
                    sError = "27929\uF053: " + sNombreArchivo;
                    return "";
                }

                return sRegresar;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                // Both out values are set in the catch because C# requires them to be assigned on
                // every exit.
                sNombreArchivo = "";
                return "";
            }
        }
        #endregion
    }
}
