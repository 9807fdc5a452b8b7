using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Web.Services;
using AltaTix;
using Ionic.Zip;
using Microsoft.VisualBasic;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region Consultas

        /// <summary>
        /// Regresa los tipos de cambio en un rango de fechas de todas las monedas extranjeras activas en Retail One.
        /// </summary>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sFecha">Fecha a consultar.</param>
        /// <returns>El DataSet compuesto en las monedas extranjeras con la tasa de cambio.</returns>
        [WebMethod]
        public DataSet RecuperarTiposCambioMonedasExtranjeras(string sSucursal, out string sError, string sFecha)
        {

            try
            {
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta251(), EscaparComillasConsulta(sFecha));

                // The DataSet is built with the table name "MonedaWeb" and returned from inside a
                // using block.
                using (DataSet dsResultado = RegresarResultado(sConsulta, "MonedaWeb", sSucursal, out sError))
                {
                    return dsResultado;
                }
            }
            catch (SqlException SQLEx)
            {
                GuardarError(SQLEx.ToString(), sSucursal);
                sError = SQLEx.ToString();
                return null;
            }
            catch (Exception Ex)
            {
                sError = Ex.ToString();
                GuardarError(Ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Valida que la condición de pagó este pagada o recibida.
        /// </summary>
        /// <param name="sFolio">Folio a validar.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>True o False si esta pagada o recibida.</returns>
        [WebMethod]
        public bool ValidarCondicionPago(string sFolio, string sSucursal, out string sError)
        {
            string sConsulta;
            DataTable dtResultado;
            try
            {
                //Recuperar el documento base de la venta
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta252(), EscaparComillasConsulta(sFolio));
                // If this call fails without rows, reading Rows throws and the catch returns false
                // with the exception text in sError.
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    return false;
                }

                //Recuperar el documento 

                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta253(), dtResultado.Rows[0]["Documento"].ToString());
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                // Exactly one base document must match. Zero or several rows both count as not
                // valid.
                if (dtResultado.Rows.Count.Equals(0) || dtResultado.Rows.Count > 1)
                {
                    return false;
                }

                // This value links to the payment document used by the next two queries.
                string sDocEntry = dtResultado.Rows[0]["PagoRecibido"].ToString();

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta254(), sDocEntry);
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                // Exactly one payment row must exist. None or several return false.
                if (!dtResultado.Rows.Count.Equals(1))
                {
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta2700003(), sDocEntry);
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                // An empty or blank FolioR1 counts as not paid or received, just like a missing
                // row.
                if (dtResultado == null || dtResultado.Rows.Count == 0 || dtResultado.Rows[0]["FolioR1"].ToString().Trim().Equals(""))
                {
                    return false;
                }

                return true;
            }
            catch (SqlException SQLEx)
            {
                GuardarError(SQLEx.ToString(), sSucursal);
                sError = SQLEx.ToString();
                return false;
            }
            catch (Exception Ex)
            {
                sError = Ex.ToString();
                GuardarError(Ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                // dtResultado is only dropped here. The table is never disposed.
                dtResultado = null;
            }
        }

        /// <summary>
        /// Regresa un objeto de partida del documento de entrada especificado dentro del parámetro sFolio, si sólo tuviera artículos sin seguimiento
        /// </summary>
        /// <param name="sFolio">El folio de venta en Retail One.</param>
        /// <param name="sPartidaBase">El número de línea del artículo en el documento.</param>
        /// <param name="sMonedaPrincipal">La moneda principal de la compañía.</param>
        /// <param name="iLista">La lista de precios del artículo.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidaRecepcionadaOtraSucursal(string sFolio, string sPartidaBase, string sMonedaPrincipal, int iLista, string sSucursal, out string sError)
        {
            string sConsulta = "";
            try
            {
                // Prices are evaluated on the server's current local date, formatted as yyyyMMdd,
                // for example 20240131.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta255(), EscaparComillasConsulta(sMonedaPrincipal), DateTime.Today.ToString("yyyyMMdd"), iLista.ToString(), EscaparComillasConsulta(sFolio), EscaparComillasConsulta(sPartidaBase));
                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (SqlException SQLEx)
            {
                GuardarError(SQLEx.ToString(), sSucursal);
                sError = SQLEx.ToString();
                return null;
            }
            catch (Exception Ex)
            {
                sError = Ex.ToString();
                // Only the generic catch appends the query text to the log. A SqlException logs
                // the exception alone.
                GuardarError(Ex.ToString() + Environment.NewLine + sConsulta, sSucursal);
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Regresa un objeto de partida del documento de entrada en el SAP Business One definido en el parámetro sNumeroDocumento.
        /// </summary>
        /// <param name="sNumeroDocumento">El número de documento es el DocEntry en el SAP Business One que corresponde a la Orden de Compra..</param>
        /// <param name="sPartidaBase">El número de línea del artículo en el documento.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidaRecepcionadaCentral(string sNumeroDocumento, string sPartidaBase, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta256();
                string sMonedaPrincipal;
                int iVersion;
                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }
                    // A company query with no rows makes Rows[0] throw. The catch logs the
                    // exception and returns null with its text in sError.
                    sMonedaPrincipal = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // The SBO version number picks the query variant. A missing or non-numeric
                    // "Version" throws and ends in null.
                    iVersion = int.Parse(dtResultado.Rows[0]["Version"].ToString());
                }
                // The placeholders are filled in this order: main currency {0}, document {1}, base
                // line {2}.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta257(iVersion), sMonedaPrincipal, sNumeroDocumento, sPartidaBase);

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Orden", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27983";
                        return null;
                    }
                    // The Orden table is returned from inside the using block that disposes its
                    // DataSet.
                    return dsResultado.Tables["Orden"];
                }
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                sError = Ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Regresa un objeto de partida de la Factura Reserva en el SAP Business One definido en el parámetro sNumeroDocumento.
        /// </summary>
        /// <param name="sNumeroDocumento">El número de documento en el SAP Business One que corresponde a la Factura de Reserva.</param>
        /// <param name="sPartidaBase">El número de línea del artículo en el documento.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidaRecepcionadaCentralFP(string sNumeroDocumento, string sPartidaBase, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta256();
                string sMonedaPrincipal;
                int iVersion;
                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }
                    sMonedaPrincipal = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // The SBO version number picks the query variant. A missing or non-numeric
                    // "Version" throws and ends in null.
                    iVersion = int.Parse(dtResultado.Rows[0]["Version"].ToString());
                }
                // The placeholders are filled in this order: main currency {0}, document {1}, base
                // line {2}.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700005(iVersion), sMonedaPrincipal, sNumeroDocumento, sPartidaBase);

                using (DataSet dsResultado = RegresarResultado(sConsulta, "FacturaReserva", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "271010";
                        return null;
                    }
                    // The FacturaReserva table is returned from inside the using block that
                    // disposes its DataSet.
                    return dsResultado.Tables["FacturaReserva"];
                }
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                sError = Ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Regresa objetos de partidas del documento de entrada (Orden de Compra) en el SAP Business One definido en el parámetro sNumeroDocumento.
        /// </summary>
        /// <param name="sNumeroDocumento">El número de documento es el DocEntry en el SAP Business One que corresponde a la Orden de Compra.</param>
        /// <param name="sNumeroArticulo">El número corresponde al artículo deseado.</param>
        /// <param name="sDatos">Información adicional para la consulta.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidasCentrales(string sNumeroDocumento, string sNumeroArticulo, string sDatos, string sSucursal, out string sError)
        {
            string sConsulta = "";
            DataTable dtResultado = null;
            try
            {
                sError = "";
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta258(), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(sNumeroArticulo));
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "15255" + '\uF053' + sNumeroArticulo;
                    return dtResultado;
                }
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta259(), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(sNumeroArticulo), sDatos);
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "15256" + '\uF053' + sNumeroArticulo;
                }
                return dtResultado;
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                sError = Ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Regresa objetos de partidas del documento de entrada (Factura Reserva) en el SAP Business One definido en el parámetro sNumeroDocumento.
        /// </summary>
        /// <param name="sNumeroDocumento">El número de documento es el DocEntry en el SAP Business One que corresponde a la Factura Reserva.</param>
        /// <param name="sNumeroArticulo">El número corresponde al artículo deseado.</param>
        /// <param name="sDatos">Información adicional para la consulta.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidasCentralesFacturaReserva(string sNumeroDocumento, string sNumeroArticulo, string sDatos, string sSucursal, out string sError)
        {
            string sConsulta = "";
            DataTable dtResultado = null;
            try
            {
                sError = "";
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700003(), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(sNumeroArticulo));
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "271011" + '\uF053' + sNumeroArticulo;
                    return dtResultado;
                }
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700004(), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(sNumeroArticulo), sDatos);
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "15256" + '\uF053' + sNumeroArticulo;
                }
                return dtResultado;
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                sError = Ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Regresa objetos de partidas de otra sucursal según al ecuación del FOLIO menos 100 (FOLIO_SUCURSAL=FOLIO_CENTRAL-100)
        /// </summary>
        /// <param name="sFolio">El número de folio.</param>
        /// <param name="sNumeroArticulo">El número corresponde al artículo deseado.</param>
        /// <param name="sDatos">Información adicional para la consulta.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto en el se definen los lotes mediante la consulta especificada.</returns>
        [WebMethod]
        public DataTable RecuperarPartidasOtraSucursal(string sFolio, string sNumeroArticulo, string sDatos, string sSucursal, out string sError)
        {
            string sConsulta;
            DataTable dtResultado = null;
            try
            {
                sError = "";
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta260(), EscaparComillasConsulta(sFolio), EscaparComillasConsulta(sNumeroArticulo));
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "15255" + '\uF053' + sNumeroArticulo;
                    return dtResultado;
                }
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta261(), EscaparComillasConsulta(sFolio), EscaparComillasConsulta(sNumeroArticulo), sDatos);
                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado.Rows.Count.Equals(0))
                {
                    sError = "15256" + '\uF053' + sNumeroArticulo;
                }
                return dtResultado;
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                sError = Ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Valida que las cantidades y precios de las líneas de la Orden de Compra sean previamente calculadas en la base de datos pivote contra 
        /// el DocEntry de la salida asignadas para evitar que las consultas sean demasiado lentas.
        /// </summary>
        /// <param name="sNumeroDocumento">El DocEntry de la Orden de Compra en SBO.</param>
        /// <param name="sDatos">Información adicional para la consulta.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto con el detalle de partidad de orden de compra en SBO y en Retail One.</returns>
        [WebMethod]
        public DataTable ValidarDiferenciasOrdenCompra(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string sDatos, string sSucursal, out string sError)
        {
            bool bOtraSucursal = true;
            try
            {
                sError = "";
                string sConsulta = "";
                if (bOrdenCompraOtraSucursal)
                {
                    // Inside this branch the comparison always holds, so query 262 is used
                    // whenever bOrdenCompraOtraSucursal is true and query 263 otherwise.
                    if (bOrdenCompraOtraSucursal == bOtraSucursal)
                    {
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta262(), EscaparComillasConsulta(sNumeroDocumento), sDatos);
                    }
                }
                else
                {
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta263(), EscaparComillasConsulta(sNumeroDocumento), sDatos);
                }
                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null)
                    {
                        // A null result becomes an exception so that it is logged through
                        // GuardarError and the caller receives null with the message in sError.
                        throw new Exception(sError);
                    }
                    // A DataTable returned from a web method must have a TableName, or XML
                    // serialization fails.
                    dtResultado.TableName = "Diferencias";
                    return dtResultado;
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
        /// Valida que las cantidades y precios de las líneas de la Factura Reserva sean previamente calculadas en la base de datos pivote contra 
        /// el DocEntry de la salida asignadas para evitar que las consultas sean demasiado lentas.
        /// </summary>
        /// <param name="sNumeroDocumento">El DocEntry del documento de entrada en Retail One.</param>
        /// <param name="sDatos">Información adicional para la consulta.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto con el detalle de partidas en SBO y de la Factura Reserva de Retail One.</returns>
        [WebMethod]
        public DataTable ValidarDiferenciasFacturaReservaProveedor(string sNumeroDocumento, string sDatos, string sSucursal, out string sError)
        {

            try
            {
                sError = "";
                string sConsulta = "";
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700006(), EscaparComillasConsulta(sNumeroDocumento), sDatos);
                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null)
                    {
                        throw new Exception(sError);
                    }
                    // A DataTable returned from a web method must have a TableName, or XML
                    // serialization fails.
                    dtResultado.TableName = "Diferencias";
                    return dtResultado;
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
        /// Regresa un dataset de partidad con las líneas y cantidades modificadas por el usuario.
        /// </summary>
        /// <param name="sNumeroDocumento">El DocEntry del documento de entrada en Retail One.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sPartida">Lista de las partidas con modificación.</param>
        /// <param name="sCantidad">Lista de las cantidades con modificación.</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto con el detalle de partidas en SBO y las líneas y cantidades actualizadas.</returns>
        [WebMethod]
        public DataTable RegresarDiferenciasOrdenCompra(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string[] sPartida, string[] sCantidad, string sSucursal, out string sError)
        {
            bool bOtraSucursal = true;
            try
            {
                sError = "";
                string sConsulta = "";
                int i = 0;
                foreach (string partidaBase in sPartida)
                {
                    if (i > 0)
                    {
                        // Query 264 joins the per-line fragments, so it goes only between
                        // fragments and never before the first. For example, two lines give
                        // fragment(1) + 264 + fragment(2).
                        sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta264();
                    }
                    if (bOrdenCompraOtraSucursal)
                    {
                        if (bOrdenCompraOtraSucursal == bOtraSucursal)
                        {
                            // Each fragment receives its 1-based position, the quantity at the
                            // same index, the document and the base line. sCantidad must be at
                            // least as long as sPartida, or the indexer throws and the method
                            // returns null.
                            sConsulta += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta265(), (i + 1).ToString(), EscaparComillasConsulta(sCantidad[i]), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(partidaBase));
                        }
                    }
                    else
                    {
                        sConsulta += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta266(), (i + 1).ToString(), EscaparComillasConsulta(sCantidad[i]), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(partidaBase));
                    }
                    i++;
                }

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null)
                    {
                        throw new Exception(sError);
                    }
                    dtResultado.TableName = "Diferencias";
                    // On success sError carries the composed SQL text rather than an error. A
                    // non-empty sError therefore does not mean failure here; a null table does.
                    sError = sConsulta;
                    return dtResultado;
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
        /// Regresa un dataset de partidad con las líneas y cantidades modificadas por el usuario.
        /// </summary>
        /// <param name="sNumeroDocumento">El DocEntry del documento de entrada en Retail One.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sPartida">Lista de las partidas con modificación.</param>
        /// <param name="sCantidad">Lista de las cantidades con modificación.</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El DataTable compuesto con el detalle de partidas en SBO y las líneas y cantidades actualizadas.</returns>
        [WebMethod]
        public DataTable RegresarDiferenciasFacturaReservaProveedor(string sNumeroDocumento, string[] sPartida, string[] sCantidad, string sSucursal, out string sError)
        {
            try
            {
                sError = "";
                string sConsulta = "";
                int i = 0;
                foreach (string partidaBase in sPartida)
                {
                    if (i > 0)
                    {
                        // Query 264 goes only between fragments. Each line uses its 1-based
                        // position and the quantity at the same index, so sCantidad must be at
                        // least as long as sPartida.
                        sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta264();
                    }
                    sConsulta += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700007(), (i + 1).ToString(), EscaparComillasConsulta(sCantidad[i]), EscaparComillasConsulta(sNumeroDocumento), EscaparComillasConsulta(partidaBase));
                    i++;
                }

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null)
                    {
                        throw new Exception(sError);
                    }
                    // As in the purchase-order variant, the fragments are joined with query 264,
                    // and on success sError returns the composed SQL text.
                    dtResultado.TableName = "Diferencias";
                    sError = sConsulta;
                    return dtResultado;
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
        /// Valida que se cumplan los criterios para que se realice una devolución.
        /// </summary>
        /// <param name="sFolio">El folio de venta en Retail One.</param>
        /// <param name="bCancelacion">Si es cancelación o devolución.</param>
        /// <param name="bVentaCredito">Si es venta a crédito.</param>
        /// <param name="bFacturaReserva">Si la venta es una Factura de Reserva.</param>
        /// <param name="bFacturaPagada">Si la Factura de Reserva esta pagada.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>True o False si se cumplen los requisitos para la devolución.</returns>
        [WebMethod]
        public bool ValidarFlujoDevolucion(string sFolio, bool bCancelacion, bool bVentaCredito, bool bFacturaReserva, bool bFacturaPagada, double dCantidadArticulos, string sSucursal, out string sError)
        {
            bool bOtraSucursal = true;
            sError = "";
            DataTable dtResultadoAux;
            try
            {
                // The checks run in a fixed order and each returns on its first failure, so the
                // code in sError tells which step stopped the return. Reordering them changes
                // which code the caller gets when several conditions fail at once.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta267(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux.Rows.Count.Equals(0))
                {
                    sError = "0638";
                    return false;
                }

                if (dtResultadoAux.Rows[0]["Factura"].ToString().Equals("N"))
                {
                    sError = "1";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta268(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux.Rows.Count > 0)
                {
                    sError = "2";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta269(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux.Rows.Count > 0)
                {
                    sError = "3";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta270(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux == null || dtResultadoAux.Rows.Count.Equals(0))
                {
                    sError = "271012";
                    return false;
                }

                // The quantity to return must equal the stored "Cantidad" exactly. For example, 3
                // against "3" passes, while 2 against "3" fails with "4". double.Parse uses the
                // server culture, and a parse failure ends in "13".
                if ((dCantidadArticulos - double.Parse(dtResultadoAux.Rows[0]["Cantidad"].ToString())) != 0)
                {
                    sError = "4";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta271(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux.Rows.Count > 0)
                {
                    sError = "5";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta272(), EscaparComillasConsulta(sFolio));
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultadoAux.Rows.Count > 0)
                {
                    sError = "6";
                    return false;
                }

                // This check uses inline SQL instead of a query from RENMEZO_Cl_ConsultasBD, and
                // quotes in the folio are doubled by hand. A sale paid with a form of payment of
                // type 'T' and dated before RegresarFecha() blocks the flow. It returns false
                // without setting a numbered code, so sError keeps whatever RegresarResultado left
                // in it.
                sConsulta = "SELECT VC.U_RENMEZO_FOLIO \"Folio\" FROM \"@RENMEZO_01VENTACOBRO\" VC JOIN \"@RENMEZO_01VENTA\" V ON(VC.U_RENMEZO_FOLIO = V.\"Name\") JOIN \"@RENMEZO_01FORMAPAGO\" FP ON(VC.U_RENMEZO_CODIGOFP = FP.\"Code\") WHERE VC.U_RENMEZO_FOLIO = '" + (sFolio ?? "").Replace("'", "''") + "' AND FP.U_RENMEZO_TIPOFORMAPAGO = 'T' AND V.U_RENMEZO_FECHA < '" + RegresarFecha() + "'";
                dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);
                if (dtResultadoAux.Rows.Count > 0)
                {
                    return false;
                }

                if (!bVentaCredito)
                {
                    if (bFacturaReserva)
                    {
                        string sEstatusEntrega = ValidarEstatusEntrega(sFolio, sSucursal, out sError);
                        // This condition reduces to sEstatusEntrega == "P". Only a "P" status
                        // rejects a cash sale with a reserve invoice, and "N", "T" or any other
                        // value lets it continue.
                        if (sEstatusEntrega != "N" && sEstatusEntrega != "T" && sEstatusEntrega == "P")
                        {
                            sError = "7";
                            return false;
                        }
                    }

                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta273(), EscaparComillasConsulta(sFolio));
                    dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);
                    if (dtResultadoAux.Rows.Count > 0)
                    {
                        sError = "8";
                        return false;
                    }

                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta308(), EscaparComillasConsulta(sFolio));
                    dtResultadoAux = RegresarResultado(sConsulta, sSucursal, out sError);
                    if (dtResultadoAux.Rows.Count > 0)
                    {
                        sError = "9";
                        return false;
                    }
                }
                else if (bVentaCredito == bOtraSucursal)
                {
                    if (bFacturaReserva)
                    {
                        if (bFacturaReserva == bOtraSucursal)
                        {
                            string sEstatusEntrega = ValidarEstatusEntrega(sFolio, sSucursal, out sError);
                            // For a credit reserve invoice, "N" and "T" pass only when the invoice
                            // is paid ("10" otherwise), and "P" always fails with "11". Any other
                            // status falls through to the payment-condition check.
                            switch (sEstatusEntrega)
                            {
                                case "N":
                                case "T":
                                    if (bFacturaPagada)
                                    {
                                        break;
                                    }
                                    sError = "10";
                                    return false;
                                case "P":
                                    sError = "11";
                                    return false;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        if (!bFacturaPagada)
                        {
                            sError = "12";
                            return false;
                        }
                    }
                    // Every credit sale that passes the checks above must also satisfy
                    // ValidarCondicionPago. A false result is turned into an exception, so the
                    // caller receives "13", not false with a specific code.
                    if (!ValidarCondicionPago(sFolio, sSucursal, out sError))
                    {
                        throw new Exception(sError);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every exception ends here with code "13", which replaces the detail the caller
                // would otherwise see. This includes the exception thrown when
                // ValidarCondicionPago fails, so its own sError reaches only the log.
                sError = "13";
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                dtResultadoAux = null;
            }
        }

        /// <summary>
        /// Valida que el estatus de entrega de la factura de reserva no haya sido entregado en otra sucursal o en el centro.
        /// </summary>
        /// <param name="sFolio">El folio de venta en Retail One.</param>        
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>El estatus de la Entrega.</returns>
        private string ValidarEstatusEntrega(string sFolio, string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta274(), EscaparComillasConsulta(sFolio));

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    return dtResultado.Rows[0]["EstatusEntrega"].ToString();
                }
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                // Any failure, including a folio with no rows (Rows[0] throws), is reported as
                // "N". A lookup error therefore looks like status "N": it passes for cash sales
                // and needs bFacturaPagada for credit reserve invoices.
                return "N";
            }
        }

        #endregion

        #region Afectaciones

        /// <summary>
        /// Actualiza masivamente diferentes tablas en Retail One.
        /// </summary>
        /// <param name="sAfectaciones">Listado de sentencias SQL.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>True o False si se realizó el procedimiento de forma correcta.</returns>
        [WebMethod]
        public bool AfectarBaseDatos(string[] sAfectaciones, string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                string sCadena = RegresarCadenadeConexion(sSucursal, out sError);

                // ObtenerTipoBD picks the provider. "SQL" uses SqlClient and EjecutarComando, and
                // anything else goes through ODBC with EjecutarComandoHANA. Both branches must
                // stay in step.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadena))
                    {
                        SqlCommand oComando = new SqlCommand();
                        oComando.Connection = oConexion;
                        oConexion.Open();
                        SqlTransaction oTransaccion = oConexion.BeginTransaction();
                        oComando.Transaction = oTransaccion;

                        // The statements run in array order, so each may depend on rows written by
                        // the ones before it. An empty array commits an empty transaction and
                        // returns true. A null array throws and returns false.
                        foreach (string sAfectacion in sAfectaciones)
                        {
                            // When extended logging is on, each statement is logged before it
                            // runs, so the log shows the statement that failed last.
                            if (sLogExtendido == "Y")
                                GuardarError("Log Extendido: " + sAfectacion);

                            oComando.CommandText = sAfectacion;

                            if (!EjecutarComando(ref oComando, "Clase: RENMEZO_PR_RetailOne.asmx, Método: AfectarBaseDatos, Objetivo: Actualizar BD ", sSucursal, out sError))
                            {
                                return false;
                            }
                        }

                        // All statements share one transaction and are committed only after the
                        // last one succeeds. An early return skips Commit, and disposing the
                        // connection with the transaction still pending rolls it back, so either
                        // all statements apply or none do.
                        oTransaccion.Commit();
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadena))
                    {
                        OdbcCommand oComando = new OdbcCommand();
                        oComando.Connection = oConexion;
                        oConexion.Open();
                        OdbcTransaction oTransaccion = oConexion.BeginTransaction();
                        oComando.Transaction = oTransaccion;

                        foreach (string sAfectacion in sAfectaciones)
                        {
                            if (sLogExtendido == "Y")
                                GuardarError("Log Extendido: " + sAfectacion);

                            oComando.CommandText = sAfectacion;

                            if (!EjecutarComandoHANA(ref oComando, "Clase: RENMEZO_PR_RetailOne.asmx, Método: AfectarBaseDatos, Objetivo: Actualizar BD ", sSucursal, out sError))
                            {
                                return false;
                            }
                        }

                        oTransaccion.Commit();
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException SQLEx)
            {
                sError = SQLEx.ToString();
                GuardarError(SQLEx.ToString(), sSucursal);
                return false;
            }
            catch (Exception Ex)
            {
                sError = Ex.ToString();
                GuardarError(Ex.ToString(), sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Opera el bloqueo de membresías de forma masiva en Retail One.
        /// </summary>
        /// <param name="sCodigoControl">El código de la membresía a bloquear.</param>
        /// <param name="sActualizacionMembresia">Sentencia SQL para la acturalización de la membresía.</param>
        /// <param name="sInsercionBloqueoMembresia">Sentencia SQL para la inserción del bloqueo de membresía.</param>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>True o False si se realizó el procedimiento de forma correcta.</returns>
        [WebMethod]
        public bool BloquearMembresia(string sCodigoControl, string sActualizacionMembresia, string sInsercionBloqueoMembresia, string sSucursal, out string sError)
        {
            // These two calls run before the try block, so an exception from ObtenerBaseDatos is
            // not logged here. Their sError is reset at the start of the try.
            string sBaseDatosConsulta = "@RENMEZO_DT_01" + ObtenerBaseDatos(out sError);
            string sBaseDatosTablaServidor = "IDT" + ObtenerBaseDatos(out sError);
            string sProgramaOrigen = "Clase: RENMEZO_PR_RetailOne.asmx, Método: BloquearMembresia, Objetivo: Bloquear membresía";

            try
            {
                sError = "";

                string sCadena = RegresarCadenadeConexion(sSucursal, out sError);

                string sCodigo;
                string sDirectorio;
                string sArchivosSalida;
                string sArchivosEntrada;
                string sArchivosBitacora;

                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadena))
                    {
                        SqlCommand oComando = new SqlCommand();
                        oComando.Connection = oConexion;
                        oConexion.Open();
                        SqlTransaction oTransaccion = oConexion.BeginTransaction();
                        oComando.Transaction = oTransaccion;

                        // The three directories are read before any write. If one is empty, the
                        // method returns "271008" with nothing executed, and the open transaction
                        // is discarded with the connection.
                        sArchivosSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        sArchivosEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sArchivosBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        if (string.IsNullOrEmpty(sArchivosSalida) || string.IsNullOrEmpty(sArchivosEntrada) || string.IsNullOrEmpty(sArchivosBitacora))
                        {
                            sError = "271008";
                            return false;
                        }
                        oComando.CommandText = sActualizacionMembresia;

                        if (!EjecutarComando(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        // The steps must keep this order. The membership update comes first, then
                        // the current control code is read and placed as {0} in the insert
                        // statement. Only after that insert is the code advanced, and query 275
                        // receives the advanced value.
                        if (!RegresarCodigoControl(eTablaCodigoControl.BloqueoMembresia, out sCodigo, sSucursal, out sError))
                        {
                            return false;
                        }

                        // sInsercionBloqueoMembresia is a format string and must contain {0} for
                        // the control code. Any other brace in it makes string.Format throw, which
                        // returns false.
                        oComando.CommandText = string.Format(sInsercionBloqueoMembresia, sCodigo);

                        if (!EjecutarComando(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        if (!RegresarCodigoControlSiguiente(sCodigo, out sCodigo, sSucursal, out sError))
                        {
                            return false;
                        }

                        sDirectorio = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta275(), sCodigo);
                        oComando.CommandText = sDirectorio;

                        if (!EjecutarComando(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        // Query 276 takes six arguments in this order: the membership code, the
                        // output, log and input directories, then the two names built from
                        // ObtenerBaseDatos.
                        sDirectorio = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta276(), sCodigoControl, sArchivosSalida, sArchivosBitacora, sArchivosEntrada, sBaseDatosConsulta, sBaseDatosTablaServidor);
                        oComando.CommandText = sDirectorio;

                        if (!EjecutarComando(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        // The update, the insert and both control-code statements commit together.
                        // A failure at any step leaves none of them applied.
                        oTransaccion.Commit();
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadena))
                    {
                        OdbcCommand oComando = new OdbcCommand();
                        oComando.Connection = oConexion;
                        oConexion.Open();
                        OdbcTransaction oTransaccion = oConexion.BeginTransaction();
                        oComando.Transaction = oTransaccion;

                        sArchivosSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        sArchivosEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sArchivosBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        if (string.IsNullOrEmpty(sArchivosSalida) || string.IsNullOrEmpty(sArchivosEntrada) || string.IsNullOrEmpty(sArchivosBitacora))
                        {
                            sError = "271008";
                            return false;
                        }
                        oComando.CommandText = sActualizacionMembresia;

                        if (!EjecutarComandoHANA(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        if (!RegresarCodigoControl(eTablaCodigoControl.BloqueoMembresia, out sCodigo, sSucursal, out sError))
                        {
                            return false;
                        }

                        oComando.CommandText = string.Format(sInsercionBloqueoMembresia, sCodigo);

                        if (!EjecutarComandoHANA(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        if (!RegresarCodigoControlSiguiente(sCodigo, out sCodigo, sSucursal, out sError))
                        {
                            return false;
                        }

                        sDirectorio = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta275(), sCodigo);
                        oComando.CommandText = sDirectorio;

                        if (!EjecutarComandoHANA(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        sDirectorio = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta276(), sCodigoControl, sArchivosSalida, sArchivosBitacora, sArchivosEntrada, sBaseDatosConsulta, sBaseDatosTablaServidor);
                        oComando.CommandText = sDirectorio;

                        if (!EjecutarComandoHANA(ref oComando, sProgramaOrigen, sSucursal, out sError))
                        {
                            return false;
                        }

                        oTransaccion.Commit();
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException SQLEx)
            {
                sError = SQLEx.ToString();
                GuardarError(SQLEx.ToString(), sSucursal);
                return false;
            }
            catch (Exception Ex)
            {
                sError = Ex.ToString();
                GuardarError(Ex.ToString(), sSucursal);
                return false;
            }
        }

        #endregion

        #region Métodos adicionales

        /// <summary>
        /// Regresa la versión del SAP Business One.
        /// </summary>
        /// <param name="sSucursal">Nombre lógico de la BD</param>
        /// <param name="sError">El mensaje de error capturado en la tabla "OADM".</param>
        /// <returns>La versión del SAP Business One.</returns>
        [WebMethod]
        public string ObtenerVersionSBO(string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                string sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();
                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // A missing row or a non-numeric "Version" throws here, and the method returns
                    // "0".
                    int iVersion = int.Parse(dtResultado.Rows[0]["Version"].ToString());
                    // The version number maps to a release label by upper bounds. Below 880000
                    // gives "2007", below 881000 "8.8", below 882000 "8.81", below 883000 "8.82",
                    // and anything from 883000 up gives "9". For example, 881500 returns "8.81".
                    if (Convert.ToInt32(dtResultado.Rows[0]["Version"]) < 880000)
                    {
                        return "2007";
                    }
                    else if (Convert.ToInt32(dtResultado.Rows[0]["Version"]) < 881000)
                    {
                        return "8.8";
                    }
                    else if (Convert.ToInt32(dtResultado.Rows[0]["Version"]) < 882000)
                    {
                        return "8.81";
                    }
                    else if (Convert.ToInt32(dtResultado.Rows[0]["Version"]) < 883000)
                    {
                        return "8.82";
                    }
                    else
                    {
                        return "9";
                    }
                }
            }
            catch (Exception Ex)
            {
                GuardarError(Ex.ToString(), sSucursal);
                // "0" is the failure value, so callers must tell it apart from a real version
                // label.
                return "0";
            }
        }

        #endregion
    }
}
