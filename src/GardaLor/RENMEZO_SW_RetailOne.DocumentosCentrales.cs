using System;
using System.Data;
using System.Web;
using System.Web.Services;
using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        [WebMethod]
        public bool ValidarInventarioAlmacenColectivoListaMateriales(string sSucursal, string sNumeroArticulo, string sAlmacen, double dCantidad, out bool bLenguaje, out string sError)
        {
            #region Variables
            string sConsulta = string.Empty;
            string sListaArticulos = string.Empty;
            string[] ArrayListaArticulos = new string[1];
            bool bEncontrado = true;
            bool bVenta = false;
            double dCantidadSubComponente = 0;
            double dCantidadTExistencia = 0;
            int iArticuloEstructuraAPadre = 0;
            int iArticuloEstructuraA = 0;
            int iArticuloEstructuraAHijo = 0;
            int iArticuloEstructuraHijo = 0;
            #endregion

            try
            {
                sError = string.Empty;
                bLenguaje = false;

                #region Obtener información del artículo a validar
                //Cantidad para la lista de materiales
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900124(), sNumeroArticulo.Replace("'", "''"));
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        bLenguaje = true;
                        sError = "0144";
                        return false;
                    }
                    bool bSuprimirComponentes = dt.Rows[0]["SuprimirComponentes"].ToString() == "Y";
                    dCantidadTExistencia = double.Parse(dt.Rows[0]["CantidadListaMateriales"].ToString());
                }
                #endregion

                #region Obtener artículos subcomponentes

                sListaArticulos = "'" + sNumeroArticulo.Replace("'", "''") + "'";

                iArticuloEstructuraAPadre = 1;
                ArrayListaArticulos = new string[1];
                ArrayListaArticulos[0] = sNumeroArticulo.Replace("'", "''");

                while (bEncontrado)
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900125(), sListaArticulos);

                    using (DataTable dtArticulosSubComponente = RegresarResultado(sConsulta, sSucursal, out sError))
                    {
                        if (dtArticulosSubComponente.Rows.Count == 0)
                        {
                            bEncontrado = false;
                            break;
                        }

                        iArticuloEstructuraA = 0;
                        sListaArticulos = "";
                        Array.Resize(ref ArrayListaArticulos, dtArticulosSubComponente.Rows.Count + ArrayListaArticulos.Length);

                        foreach (DataRow dr in dtArticulosSubComponente.Rows)
                        {
                            if (dtArticulosSubComponente.Rows.Count == iArticuloEstructuraA + 1)
                            {
                                sListaArticulos += "'" + dr["Codigo"].ToString().Replace("'", "''").Trim() + "'";
                            }
                            else
                            {
                                sListaArticulos += "'" + dr["Codigo"].ToString().Replace("'", "''").Trim() + "', ";
                            }

                            ArrayListaArticulos[iArticuloEstructuraAPadre] = dr["Codigo"].ToString().Replace("'", "''").Trim();
                            iArticuloEstructuraA++;
                            iArticuloEstructuraAPadre++;
                        }
                    }

                }

                //Obtener artículos en una estructura de datos
                sListaArticulos = "";
                iArticuloEstructuraA = 0;
                for (; iArticuloEstructuraA <= ArrayListaArticulos.Length - 1; iArticuloEstructuraA++)
                {
                    if (ArrayListaArticulos.Length == iArticuloEstructuraA + 1)
                    {
                        sListaArticulos += "'" + ArrayListaArticulos[iArticuloEstructuraA] + "'";
                    }
                    else
                    {
                        sListaArticulos += "'" + ArrayListaArticulos[iArticuloEstructuraA] + "', ";
                    }
                }
                #endregion



                #region Tipo de sucursal

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900127(), sSucursal.Replace("'", "''"));

                using (DataTable dtSucursal = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtSucursal == null || dtSucursal.Rows.Count == 0)
                    {
                        sError = "1958";
                        bLenguaje = true;
                        return false;
                    }

                    bVenta = dtSucursal.Rows[0]["TipoSucursal"].ToString() == "N";
                }

                #endregion

                #region Consulta Mapeo

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900126(), sSucursal.Replace("'", "''"), sNumeroArticulo.Replace("'", "''"), sAlmacen.Replace("'", "''"));
                using (DataTable dtMapeo = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtMapeo == null || dtMapeo.Rows.Count == 0)
                    {
                        bLenguaje = true;
                        sError = "07297";
                        return false;
                    }
                    iArticuloEstructuraAHijo = 0;
                    foreach (DataRow drMapeo in dtMapeo.Rows)
                    {
                        iArticuloEstructuraAHijo++;
                        iArticuloEstructuraA = 0;

                        if (bVenta)
                        {
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900128(), sListaArticulos, sAlmacen.Replace("'", "''"));
                        }
                        else
                        {
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900129(), sListaArticulos);
                        }

                        using (DataTable dtArticulosSubComponente = RegresarResultado(sConsulta, sSucursal, out sError))
                        {
                            foreach (DataRow dr in dtArticulosSubComponente.Rows)
                            {
                                iArticuloEstructuraA++;
                                iArticuloEstructuraHijo++;

                                #region Obtener artículo y calcular cantidad
                                sNumeroArticulo = dr["Codigo"].ToString().Replace("'", "''");

                                dCantidadSubComponente = dCantidad * (double.Parse(dr["Cantidad"].ToString()) / dCantidadTExistencia);
                                #endregion

                                #region Revisar existencia
                                if (bVenta && double.Parse(dr["Existencia"].ToString()) - dCantidadSubComponente < 0)
                                {
                                    sError = "0136";
                                    bLenguaje = true;
                                    return false;
                                }
                                #endregion
                            }
                        }
                    }
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                bLenguaje = false;
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
        }

        [WebMethod]
        public bool ValidarEstatusDocumento(string sSucursal, string sFolioBase, string sPartidaBase, bool bFolioSBO, out string sError)
        {
            string sConsulta = string.Empty;
            string campoFolio = string.Empty;
            string campoPartida = string.Empty;

            try
            {
                sError = string.Empty;
                if (bFolioSBO)
                {
                    campoFolio = "DocNum";
                    campoPartida = "LineNum";
                }
                else
                {
                    campoFolio = "NumAtCard";
                    campoPartida = "U_RENMEZO_01NUMPARTIDA";
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100001(), campoFolio, EscaparValorConsulta(sFolioBase), campoPartida, EscaparValorConsulta(sPartidaBase));

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if(dtResultado == null)
                    {
                        sError = sConsulta;
                        return false;
                    }
                    if(dtResultado.Rows.Count == 0)
                    {
                        sError = sError + sConsulta;
                        return true;
                    }
                    if(Convert.ToInt32(dtResultado.Rows[0]["Contar"]) != 0)
                    {
                        sError = "47191";
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                return false;
            }
        }

        [WebMethod]
        public bool ActualizarEstadoCancelacionCFDI(string sSucursal, string sFolio, string sEstado, string sFecha, out bool bLenguaje, out string sError)
        {
            string sConsulta = string.Empty;

            try
            {
                sError = string.Empty;
                bLenguaje = false;

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900131(), sFolio.Replace("'", "''"));

                using (DataTable dtResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtResultado == null || dtResultado.Rows.Count == 0)
                    {
                        sError = "0635";
                        bLenguaje = true;
                        return false;
                    }
                    if (Convert.ToInt32(dtResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "27939";
                        bLenguaje = true;
                        return false;
                    }
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900130(), (sFecha ?? string.Empty).Replace("'", "''"), (sEstado ?? string.Empty).Replace("'", "''"), sFolio.Replace("'", "''"));

                if (!AfectarBaseDatos(new string[] { sConsulta }, sSucursal, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                bLenguaje = false;
                return false;
            }
        }
        [WebMethod]
        public bool ObtenerPedimentoEnBaseALotesArticulosDevolucion(ref string sPedimento, string sSucursal, string sFolio, string sNumeroArticulo, int iPartida, out bool bLenguaje, out string sError)
        {
            string sConsulta = string.Empty;

            try
            {
                sError = string.Empty;
                bLenguaje = false;
                sPedimento = string.Empty;

                #region Recuperar datos de venta
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900132(), sFolio.Replace("'", "''"), sNumeroArticulo.Replace("'", "''"), iPartida);
                using (DataTable dtVenta = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtVenta == null || dtVenta.Rows.Count == 0)
                    {
                        sError = "39482";
                        GuardarError("Error al obtener el pedimento del artículo " + sNumeroArticulo);
                        bLenguaje = true;
                        return false;
                    }

                    sPedimento = dtVenta.Rows[0]["PedimentoPartida"].ToString().Replace("'", "''");
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                bLenguaje = false;
                sError = ex.ToString();
                GuardarError(ex.ToString());
                return false;
            }
        }

        [WebMethod]
        public bool ValidarFacturaReservaParaPedimentoBasadoEnLotes(ref bool bAplicaDocumento, string sSucursal, string sFolio, out string sError, out bool bLenguaje)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                bLenguaje = false;
                bAplicaDocumento = false;

                #region Recuperar datos de venta
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900133(), sFolio.Replace("'", "''"));
                using (DataTable dtVenta = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dtVenta == null || dtVenta.Rows.Count == 0)
                    {
                        sError = "0635";
                        GuardarError("Error al recuperar datos de venta " + sFolio);
                        bLenguaje = true;
                        return false;
                    }

                    if (dtVenta.Rows[0]["FacturaReserva"].ToString() == "Y")
                    {
                        bAplicaDocumento = true;
                    }
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                bLenguaje = false;
                sError = ex.ToString();
                bAplicaDocumento = false;
                return false;
            }
        }

        [WebMethod]
        public DataTable ObtenerDocumentosEntregaProveedor(string sSucursal, string sCondiciones, out string sError)
        {
            try
            {
                string sConsulta = string.Empty;

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000010(), sCondiciones);

                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataTable ObtenerDetalleDocumentoEntregaProveedor(string sSucursal, string sDocumento, out string sError)
        {
            string sConsulta = string.Empty;
            DataTable dtResultado = null;

            try
            {
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta300003(), EscaparValorConsulta(sDocumento));

                dtResultado = RegresarResultado(sConsulta, sSucursal, out sError);

                if (dtResultado == null || dtResultado.Rows.Count == 0)
                {
                    dtResultado = RegresarResultado(string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta300004(), EscaparValorConsulta(sDocumento)), sSucursal, out sError);
                    if (!string.IsNullOrEmpty(sError))
                    {
                        throw new Exception(sError);
                    }
                    else if (dtResultado == null)
                    {
                        sError = "40113";
                    }
                    else if (dtResultado.Rows.Count == 0)
                    {
                        sError = "1721";
                    }
                }

                return dtResultado;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerNotasCreditoRelacionadas(string sSucursal, string sFolios, out string sError)
        {
            string sQuery;
            string campoISNULL = "ISNULL";
            string sCampos = string.Empty;

            try
            {
                sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta9();

                using (DataSet dsConfiguracion = RegresarResultado(sQuery, "Configuracion", sSucursal, out sError))
                {
                    if (dsConfiguracion == null)
                    {
                        GuardarError("Error al recuperar configuración", sSucursal);
                        sError = "27925";
                        return null;
                    }

                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                    {
                        campoISNULL = "IFNULL";
                    }
                    if (dsConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() != "")
                    {
                        sCampos = @"   CASE 		WHEN " + campoISNULL + "(F.U_RENMEZO_02FOLIOOPER,'') <> ''     	    THEN F.U_RENMEZO_02FOLIOOPER        ELSE        		(CASE    			WHEN " + campoISNULL + @"( CAST(F.""" + dsConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @""" AS NVARCHAR(254)), '') <> '' 	        		THEN CAST(F.""" + dsConfiguracion.Tables["Configuracion"].Rows[0]["MapeoFolioUUID"].ToString() + @""" AS NVARCHAR(254))    		    ELSE ''        	END)    END ""FolioUUID"" ";
                    }
                    else
                    {
                        sCampos = campoISNULL + @"(F.U_RENMEZO_02FOLIOOPER,'') ""FolioUUID"" ";
                    }
                }

                sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta10();

                string sMonedaPrincipal;

                using (DataSet dsMonedaPrincipal = RegresarResultado(sQuery, "Compania", sSucursal, out sError))
                {
                    if (dsMonedaPrincipal == null)
                    {
                        GuardarError("Error al recuperar moneda principal", sSucursal);
                        sError = "27926";
                        return null;
                    }

                    sMonedaPrincipal = dsMonedaPrincipal.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000014(), sFolios, sMonedaPrincipal, sCampos);

                using (DataSet dsDatosNotaCredito = RegresarResultado(sQuery, "CFDIRelacion", sSucursal, out sError))
                {
                    return dsDatosNotaCredito;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerFacturasNotasCreditoRelacionadas(string sSucursal, string sFoliosCredito, string sFoliosAnticipos, out string sError)
        {
            try
            {
                if (string.IsNullOrEmpty(sFoliosCredito))
                {
                    sFoliosCredito = "''";
                }
                if (string.IsNullOrEmpty(sFoliosAnticipos))
                {
                    sFoliosAnticipos = "''";
                }

                var sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000015(), sFoliosCredito, sFoliosAnticipos);

                using (DataSet dsDatosNotaCredito = RegresarResultado(sQuery, "NotasRelacionas", sSucursal, out sError))
                {
                    return dsDatosNotaCredito;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataTable RegresarDocumentosBusquedaCentralizada(string sSucursal, eTipoBusquedaCentralizada oTipoBusqueda, string sCondiciones, bool bPedidosSBO, bool bPedidosOtraSucursal, bool bCotizacionSBO, bool bCotizacionesOtraSucursal, out string sError, string sTraduccion)
        {
            DataTable dtResultado;
            string sQuery;
            string sCondicion;
            sError = "";

            try
            {
                var branch = RegresarBranchSucursal(sSucursal, out sError);
                bool bConfiguracionFilialProveedora = RegresarConfiguracionSucursalFilialProveedora(sSucursal, out sError);

                switch (oTipoBusqueda)
                {
                    case eTipoBusquedaCentralizada.Cotizaciones:
                    case eTipoBusquedaCentralizada.Pedidos:
                        sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700008(sTraduccion, oTipoBusqueda, sSucursal, bPedidosSBO, bPedidosOtraSucursal, bCotizacionSBO, bCotizacionesOtraSucursal, bConfiguracionFilialProveedora), string.IsNullOrEmpty(branch) ? " " : "AND A.\"BPLId\" = " + branch, sCondiciones);
                        break;

                    case eTipoBusquedaCentralizada.Devoluciones:
                        sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700010(sTraduccion, sSucursal), string.IsNullOrEmpty(branch) ? " " : "AND A.\"BPLId\" = " + branch, sCondiciones);
                        break;
                        
                    default:
                        return null;
                }

                using (dtResultado = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    return dtResultado;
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
                dtResultado = null;
            }
        }

        [WebMethod]
        public bool ValidarBloqueoControlFolios(out string[] sFoliosBloqueados, string sSucursal, string sFolios, string sTipos)
        {
            sFoliosBloqueados = new string[0];
            try
            {
                string sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700009(), sFolios, sTipos);

                string sError;

                DataTable dtFoliosBloqueados = RegresarResultado(sQuery, sSucursal, out sError);

                if (dtFoliosBloqueados == null)
                {
                    return false;
                }

                foreach (DataRow rowFoliosBloqueados in dtFoliosBloqueados.Rows)
                {
                    Array.Resize(ref sFoliosBloqueados, sFoliosBloqueados.Length + 1);
                    sFoliosBloqueados[sFoliosBloqueados.Length - 1] = rowFoliosBloqueados["Folio"].ToString();
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }

        [WebMethod]
        public DataSet RegresarEncabezadoDevolucion(string sSucursal, string sTabla, string sFolio, string sCampoIdentificadorCliente, string sMonedaPrincipal, out string sError)
        {
            string sConsulta;
            sError = "";

            try
            {
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700011(), sCampoIdentificadorCliente?.Replace("\"", "\"\""), EscaparValorConsulta(sMonedaPrincipal), EscaparValorConsulta(sFolio));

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

        private string RegresarFecha()
        {
            try
            {
                DateTime dtUPdate = DateTime.Now;
                return dtUPdate.ToString("yyyyMMdd");
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        [WebMethod]
        public DataSet RegresarEncabezadoDocumentoCentral(string sSucursal, string sTabla, string sFolio, string sCampoIdentificadorCliente, string sMonedaPrincipal, eTipoBusquedaCentralizada oTipo, out string sError)
        {
            sError = "";

            try
            {
                var sCampoDifProntoPago = "";
                var sIdCampoDifProntoPago = "";
                var sMontoPagoAnticipo = "";
                var sDocEntryPedido = "";
                var sFolioPedido = "";
                var sDocEntryPedidoApartado = "";
                var sDocNumPedidoApartado = "";
                var sBusinessPayment = "";
                var sMontoCurrencyUSDReference = "";
                var sCampoVentaEncabezado11 = "";

                string sConsulta;

                var sCamposExtra = new string[] { "", "", "", "", "", "", "", "", "", "", "", "" };
                var sUDPs = new string[] { "", "", "", "", "" };

                //Regresar propiedad Campo Diferencia Pronto Pago configurada en hoja configuración
                if (oTipo != eTipoBusquedaCentralizada.Devoluciones)
                {
                    DataRow drFilaRow;

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta118();
                    using (var dsCampoExtra = RegresarResultado(sConsulta, "CampoExtra", sSucursal, out sError))
                    {
                        //Si existiera algún campo configurado en la propiedad Campo Diferencia Pronto Pago
                        foreach (DataRow dr in dsCampoExtra.Tables["CampoExtra"].Rows)
                        {
                            if (dr["Activo"].ToString() == "Y")
                            {
                                if (dr["Codigo"].ToString() == "1")
                                {
                                    sCampoDifProntoPago = dr["Campo"].ToString();
                                }
                                else
                                {
                                    sUDPs[Convert.ToInt32(dr["Codigo"].ToString()) - 9] = dr["Campo"].ToString();
                                }
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta119();
                    using (var dsCampoExtra3 = RegresarResultado(sConsulta, "Parametro3", sSucursal, out sError))
                    {
                        //Si existiera algún campo configurado en la propiedad Campo Diferencia Pronto Pago
                        if (dsCampoExtra3.Tables["Parametro3"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra3.Tables["Parametro3"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sIdCampoDifProntoPago = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta120();
                    using (var dsCampoExtra4 = RegresarResultado(sConsulta, "Parametro4", sSucursal, out sError))
                    {
                        //Si existiera algún campo configurado en la propiedad Campo Pago Anticipo
                        if (dsCampoExtra4.Tables["Parametro4"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra4.Tables["Parametro4"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sMontoPagoAnticipo = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta121();
                    using (var dsCampoExtra5 = RegresarResultado(sConsulta, "Parametro5", sSucursal, out sError))
                    {
                        if (dsCampoExtra5.Tables["Parametro5"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra5.Tables["Parametro5"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sDocEntryPedido = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta122();
                    using (var dsCampoExtra6 = RegresarResultado(sConsulta, "Parametro6", sSucursal, out sError))
                    {
                        if (dsCampoExtra6.Tables["Parametro6"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra6.Tables["Parametro6"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sFolioPedido = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta123();
                    using (var dsCampoExtra7 = RegresarResultado(sConsulta, "Parametro7", sSucursal, out sError))
                    {
                        if (dsCampoExtra7.Tables["Parametro7"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra7.Tables["Parametro7"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sDocEntryPedidoApartado = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta124();
                    using (var dsCampoExtra8 = RegresarResultado(sConsulta, "Parametro8", sSucursal, out sError))
                    {
                        if (dsCampoExtra8.Tables["Parametro8"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra8.Tables["Parametro8"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sDocNumPedidoApartado = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta125();
                    using (var dsCampoExtra9 = RegresarResultado(sConsulta, "Parametro9", sSucursal, out sError))
                    {
                        if (dsCampoExtra9.Tables["Parametro9"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra9.Tables["Parametro9"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sBusinessPayment = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta126();
                    using (var dsCampoExtra10 = RegresarResultado(sConsulta, "Parametro10", sSucursal, out sError))
                    {
                        if (dsCampoExtra10.Tables["Parametro10"].Rows.Count > 0)
                        {
                            drFilaRow = dsCampoExtra10.Tables["Parametro10"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sMontoCurrencyUSDReference = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700003(), "VENTAENCABEZADO011");
                    using (var dsParametro = RegresarResultado(sConsulta, "Parametro11", sSucursal, out sError))
                    {
                        if (dsParametro.Tables["Parametro11"].Rows.Count > 0)
                        {
                            drFilaRow = dsParametro.Tables["Parametro11"].Rows[0];
                            if (drFilaRow["Activo"].ToString() == "Y")
                            {
                                sCampoVentaEncabezado11 = drFilaRow["Campo"].ToString();
                            }
                        }
                    }

                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4700002();
                    using (var dsParametro = RegresarResultado(sConsulta, "Parametros", sSucursal, out sError))
                    {
                        if (dsParametro.Tables["Parametros"].Rows.Count > 0)
                        {
                            int iPosicion = 0;
                            foreach (DataRow dr in dsParametro.Tables["Parametros"].Rows)
                            {
                                if (dr["Activo"].ToString() == "Y")
                                {
                                    sCamposExtra[iPosicion] = dr["Campo"].ToString();
                                }
                                iPosicion++;
                            }
                        }
                    }
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700013(oTipo), sCampoIdentificadorCliente?.Replace("\"", "\"\""), EscaparValorConsulta(sMonedaPrincipal), 
                    sCampoDifProntoPago == "" ? "'' " : "A.\"" + sCampoDifProntoPago + "\"", sIdCampoDifProntoPago == "" ? "'' " : "A.\"" + sIdCampoDifProntoPago + "\"", 
                    sMontoPagoAnticipo == "" ? "'' " : "A.\"" + sMontoPagoAnticipo + "\"", sDocEntryPedido == "" ? "'' " : "A.\"" + sDocEntryPedido + "\"", 
                    sFolioPedido == "" ? "'' " : "A.\"" + sFolioPedido + "\"", sDocEntryPedidoApartado == "" ? "'' " : "A.\"" + sDocEntryPedidoApartado + "\"", 
                    sDocNumPedidoApartado == "" ? "'' " : "A.\"" + sDocNumPedidoApartado + "\"", sBusinessPayment == "" ? "'' " : "A.\"" + sBusinessPayment + "\"",
                    sMontoCurrencyUSDReference == "" ? "'' " : "A.\"" + sMontoCurrencyUSDReference + "\"", sCampoVentaEncabezado11 == "" ? "'' " : "A.\"" + sCampoVentaEncabezado11 + "\"", 
                    sCamposExtra[0] == "" ? "'' " : "A.\"" + sCamposExtra[0] + "\"", sCamposExtra[1] == "" ? "'' " : "A.\"" + sCamposExtra[1] + "\"", 
                    sCamposExtra[2] == "" ? "'' " : "A.\"" + sCamposExtra[2] + "\"", sCamposExtra[3] == "" ? "'' " : "A.\"" + sCamposExtra[3] + "\"", 
                    sCamposExtra[4] == "" ? "'' " : "A.\"" + sCamposExtra[4] + "\"", sCamposExtra[5] == "" ? "'' " : "A.\"" + sCamposExtra[5] + "\"", 
                    sCamposExtra[6] == "" ? "'' " : "A.\"" + sCamposExtra[6] + "\"", sCamposExtra[7] == "" ? "'' " : "A.\"" + sCamposExtra[7] + "\"", 
                    sCamposExtra[8] == "" ? "'' " : "A.\"" + sCamposExtra[8] + "\"", sCamposExtra[9] == "" ? "'' " : "A.\"" + sCamposExtra[9] + "\"", 
                    sCamposExtra[10] == "" ? "'' " : "A.\"" + sCamposExtra[10] + "\"", sCamposExtra[11] == "" ? "'' " : "A.\"" + sCamposExtra[11] + "\"",
                    sUDPs[0] == "" ? "'' " : "A.\"" + sUDPs[0] + "\"", sUDPs[1] == "" ? "'' " : "A.\"" + sUDPs[1] + "\"", 
                    sUDPs[2] == "" ? "'' " : "A.\"" + sUDPs[2] + "\"", sUDPs[3] == "" ? "'' " : "A.\"" + sUDPs[3] + "\"",
                    sUDPs[4] == "" ? "'' " : "A.\"" + sUDPs[4] + "\"", EscaparValorConsulta(sFolio));

                using (var dsDatos = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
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

        [WebMethod]
        public bool ObtenerFormaMetodoPagoAnticiposCFDI(string sFolioR1, string sDocEntry, string sSucursal, out string sFormaPago, out string sMetodoPago, out string sError)
        {
            sFormaPago = "";
            sMetodoPago = "";

            try
            {
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700014(), string.IsNullOrEmpty(sDocEntry)? "NumAtCard" : "DocEntry", EscaparValorConsulta(string.IsNullOrEmpty(sDocEntry) ? sFolioR1 : sDocEntry));

                using (var dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sFormaPago = dt.Rows[0]["FormaPago"].ToString();
                        sMetodoPago = dt.Rows[0]["MetodoPago"].ToString();
                    }
                }
                
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                GuardarError(ex.ToString());
                return false;
            }
        }
    }
}
