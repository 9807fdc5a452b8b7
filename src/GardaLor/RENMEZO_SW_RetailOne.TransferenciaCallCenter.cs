using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Reflection;
using System.Web.Services;
using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {    
        #region variables globales

        /// <summary>
        /// Metodo que Notifica accion completada de una nota de domicillio para HANA.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolio">Numero de Folio.</param>
        /// <param name="sAccion">Accion</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns></returns>
        private bool NotificarAccionCompletadaDomicilioHANA(string sSucursal, string sFolio, string    sAccion, out string sError)
        {
            OdbcCommand oComandoHANA;
            OdbcTransaction oTransaccion = null;

            sError = string.Empty;
            try
            {
                string sConsulta;
                using (OdbcConnection Conexion = new OdbcConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoHANA = new OdbcCommand();
                    oComandoHANA.Connection = Conexion;
                    Conexion.Open();
                    oTransaccion = Conexion.BeginTransaction();
                    oComandoHANA.Transaction = oTransaccion;

                    switch (sAccion)
                    {
                        //Prearación Terminada
                        case "T":
                            //Actualizar Nota
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200012(sSucursal, sFolio, sAccion);
                            oComandoHANA.CommandText = sConsulta;
                            if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }

                            //Insertar Transferencia de Nota
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200013(sFolio);
                            oComandoHANA.CommandText = sConsulta;
                            if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                        //Repartidor Asignado
                        case "R":
                        //Entraga terminada
                        case "E":
                        //Cancelada
                        case "C":
                            //Actualizar Nota
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200012(sSucursal, sFolio, sAccion);
                            oComandoHANA.CommandText = sConsulta;
                            if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                    }

                    oTransaccion.Commit();
                    Conexion.Close();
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


        #endregion

        #region Metodos Publicos
       

        #region Monitoreo

        /// <summary>
        /// Metodo que obtiene las notas de domicllio que coinciden con los parametros enviados.
        /// </summary>
        /// <param name="sFiltroNota">Filtro de la nota (Empleado y/o Orden).</param>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sPendientes">Indicador de notas pendientes de delivery (S: Incluir, N: No incluir).</param>
        /// <param name="sEnProceso">Indicador de notas preparadas pero sin repartidor asigando del delivery (S: Incluir, N: No incluir).</param>
        /// <param name="sEmpacado">Indicador de notas empacadas del delivery (S: Incluir, N: No incluir).</param>
        /// <param name="sPorEnviar">Indicador de notas con repartidor asignado del delivery (S: Incluir, N: No incluir).</param>
        /// <param name="sEnviado">Indicador de notas cerradas entregadas (S: Incluir, N: No incluir).</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>DataTable con los detalles de las notas.</returns>
        [WebMethod]
        public DataTable ObtenerNotasMonitoreo(string sFiltroNota, string sSucursal, string sPendientes, string sEnProceso, string sEmpacado, string sPorEnviar, string sEnviado, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                DataSet oDatos = new DataSet();
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900063(), EscaparValorConsulta(sPendientes), EscaparValorConsulta(sEnProceso), EscaparValorConsulta(sEmpacado), EscaparValorConsulta(sPorEnviar), EscaparValorConsulta(sEnviado), sFiltroNota, EscaparValorConsulta(sSucursal), "U_RENMEZO_SUCURSALANTER");
                sConsulta += " UNION ";
                sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900063(),
                                EscaparValorConsulta(sPendientes), EscaparValorConsulta(sEnProceso), EscaparValorConsulta(sEmpacado), EscaparValorConsulta(sPorEnviar), EscaparValorConsulta(sEnviado), sFiltroNota, EscaparValorConsulta(sSucursal), "U_RENMEZO_SUCURSALDESTIN");
                sConsulta += " ORDER BY \"Prioridad\" DESC, \"EntregaTienda\" DESC, \"Fecha\" ASC, \"HoraEntrega\" ASC, E.\"Code\" ASC ";

                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null)
                    {
                        oDatos.Tables.Add(dt);
                        return oDatos.Tables[0];
                    }
                }

                sError = "271034";
                return null;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Metodo que obtiene el detalle de una nota de domicilio en especifico.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFiltroDetalle">Filtro para la consulta.</param>
        /// <param name="sCampoPrecio">Campo del precio total de la nota.</param>
        /// <param name="sCampoMoneda">Campo de la moneda referente al campo del precio.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>DataTable con los detalles de una nota.</returns>
        [WebMethod]
        public DataTable ObtenerDetalleNotasMonitoreo(string sSucursal, string sFiltroDetalle, string sCampoPrecio, string sCampoMoneda, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                DataSet oDatos = new DataSet();
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900064(), sCampoPrecio, sCampoMoneda?.Replace("\"", "\"\""), sFiltroDetalle, EscaparValorConsulta(sSucursal));
                
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null)
                    {
                        oDatos.Tables.Add(dt);
                        return oDatos.Tables[0];
                    }
                }

                sError = "271035";
                return null;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        #endregion Monitoreo

        #region Transferencia

        /// <summary>
        /// Metodo que obtiene los datos completos de una nota de domicilio.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolio">Numero de Folio.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>DataSet que contiene todos los detalles de la venta.</returns>
        [WebMethod]
        public DataSet ObtenerDatosVenta(string sSucursal, string sFolio, out string sError)
        {
            DataSet oDatos = null;
            string sConsulta;
            string sCampoFolioFactura = string.Empty;
            try
            {
                sError = string.Empty;
                
                //Consultar si la venta a procesar existe
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200014(sFolio);
                oDatos = RegresarResultado(sConsulta, "Venta", sSucursal, out sError);

                if (oDatos == null)
                {
                    return null;
                }
                
                if (oDatos.Tables["Venta"].Rows.Count == 0) //No se encontró la venta
                {
                    return null;
                }

                #region Datos de la venta
                //Datos del encabezado de la factura
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900065(), EscaparValorConsulta(sFolio));
                oDatos = RegresarResultado(sConsulta, "Encabezado", sSucursal, out sError);
                if (oDatos.Tables["Encabezado"].Rows.Count == 0)
                {
                    sError = "19113"; //El documento no existe en el sistema.
                    GuardarError(sError);
                    return null;
                }

                //Total del documento
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900070(), EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "TotalDocumento", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }

                //UDF referente al folio de la factura
                string sTipoVenta = oDatos.Tables["Encabezado"].Rows[0]["TipoVenta"].ToString();
                switch (sTipoVenta)
                {
                    case "OR":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOMOSTRADOR";
                        break;
                    case "DA":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOMOSTRADOR";
                        break;
                    case "CR":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOCREDITO";
                        break;
                    case "CA":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOVENTA";
                        break;
                    case "CM":
                        sCampoFolioFactura = string.Empty;
                        break;
                    case "PE":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOMOSTRADOR";
                        break;
                    case "FA":
                        sCampoFolioFactura = "U_RENMEZO_FOLIOVENTA";
                        break;
                    default:
                        sCampoFolioFactura = "U_RENMEZO_FOLIOMOSTRADOR";
                        break;
                }

                //Datos del documento
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900071(), sCampoFolioFactura, EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "DatosFactura", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }
                #endregion
                


                //Detalles
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900066(), EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "Detalle", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }
                
                //Modificadores
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900067(), EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "Modificadores", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }

                //Código de barras de los Kits
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900068(), EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "Kits", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }

                //Código de barras de los Combos
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900069(), EscaparValorConsulta(sFolio));
                if (!RegresarResultado(sConsulta, "Combos", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }

                //Campos extras (Description) de las tablas IBT1 Y OIBT
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200010(sFolio);
                string sCamposExtras;
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null && dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                    {
                        sCamposExtras = dt.Rows[0].ItemArray[0].ToString().Remove(dt.Rows[0].ItemArray[0].ToString().Length - 2);
                        sCamposExtras = "Code, Name, " + sCamposExtras;
                    }
                    else
                    {
                        return null;
                    }
                }
                

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4200009(sFolio, sCamposExtras);                
                if (!RegresarResultado(sConsulta, "CamposExtras", sSucursal, ref oDatos, out sError))
                {
                    return null;
                }

                return oDatos;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método que obtiene la cantidad de anticipos de una nota de domicilio. (Abonos)
        /// </summary>
        /// <param name="sSucursal">Sucursal origen.</param>
        /// <param name="sFolio">Numero de folio.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Cantidad de anticipos (Abonos).</returns>
        [WebMethod]
        public int ObtenerAnticiposNotaDomicilio(string sSucursal, string sFolio, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900072(), EscaparValorConsulta(sFolio));
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return Convert.ToInt32(dt.Rows[0]["TotalAnticipos"]);
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return 0;
            }
        }      

        /// <summary>
        /// Metodo que verifica si los folios de destino ya fueron procesados por otra sucursal diferente a la que realiza la transferencia.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolios">Folios de destino (Abonos)</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>0: Ningun folio de los encontrados fue transferido, 1: Se ecnontro al menos un folio ya transferido a otra sucursal, -1: Erro al ejecutar la consulta, -2: Un anticipo ya fue facturado.</returns>
        [WebMethod]
        public int ValidarFoliosDestino(string sSucursal, string sFolios, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;

                //Verificar si un anticipo ya fue facturado
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900084(), sFolios);
                    
                //Resultado de la consulta anterior
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    //Si un anticipo tiene facturacion, Interrumpir la transaccion
                    if (dt != null && dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0]["Registros"]) > 0)
                    {
                        return -2;
                    }
                }

                //Verificar si los folios fueron procesados totalmente por otra sucursal
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000005(), sFolios, EscaparValorConsulta(sSucursal));
                //Resultado de la consulta anterior
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if (Convert.ToInt32(dt.Rows[0]["TotalFoliosDestino"]) == 0)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Metodo encargado de verificar si un anticipo ya fue facturado.
        /// </summary>
        /// <param name="sSucursal">Sucursal Origen de la NC.</param>
        /// <param name="sSucursalDestino">Sucursal al que se transferira el documento.</param>
        /// <param name="sFolio">Número de folio (Factura de Anticipo).</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero: Si el documento no tiene anticipo o su proveedor coincide con el de la sucursal de destino, Falso: En otro caso</returns>
        [WebMethod]
        public bool ObtenerAnticipoFacturado(string sSucursal, string sSucursalDestino, string sFolio, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700002(), EscaparValorConsulta(sFolio));
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (Convert.ToInt32(dt.Rows[0]["Folio"]) > 0)
                    {
                        //Obtener el proveedor para el anticipo
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700003(), EscaparValorConsulta(sFolio));
                        using (DataTable dtProveedorAnticipo = RegresarResultado(sConsulta, sSucursal, out sError))
                        {
                            //Obtener los datos de la sucursal de destino
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700004(), EscaparValorConsulta(sSucursalDestino));
                            DataTable dtDatosSucursale = RegresarResultado(sConsulta, sSucursal, out sError);

                            //Verificar si el proveedor es igual al de la sucursal de destino
                            if (dtProveedorAnticipo.Rows[0]["FILIAL"].ToString() != dtDatosSucursale.Rows[0]["FILIAL"].ToString())
                            {
                                //Cuando no coincide el proveedor del anticipo
                                sError = "271036";
                                return false;
                            }
                        }
                    }

                    //Documento sin anticipo
                    return true;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Metodo que obtiene los datos de origen y destino de una nota de domlicillio.
        /// </summary>
        /// <param name="sFolio">Número de Folio.</param>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>DataTable con los detalles de sucursal Origen Destino.</returns>
        [WebMethod]
        public DataSet ObtenerSucursaleOrigenDestino(string sFolio, string sSucursal, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700005(), EscaparValorConsulta(sFolio));
                using (DataSet oDatos = RegresarResultado(sConsulta, "Sucursal", sSucursal, out sError))
                {
                    if (oDatos == null)
                    {
                        sError = "271037";
                        return null;
                    }
                    else
                    {
                        return oDatos;
                    }
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Metodo para la transferencia del documento de origen Call Center.
        /// Crear tabla U_RENMEZO_TRANSFERENCIAN.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolio">Numero de folio.</param>
        /// <param name="sSucursalDestino">Sucursal al que se le transferira la venta.</param>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero/Falso</returns>
        [WebMethod]
        public bool TransferenciaNotaDomicilioCallCenter(string sSucursal, string sFolio, string sSucursalDestino, DataTable oDatosTransferencia, out string sError)
        {
            try
            {
                sError = string.Empty;
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    if (!TransferenciaNotaDomicilioCallCenterSQL(sSucursal, sFolio, sSucursalDestino, oDatosTransferencia, out sError))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!TransferenciaNotaDomicilioCallCenterHANA(sSucursal, sFolio, sSucursalDestino, oDatosTransferencia, out sError))
                    {
                        return false;
                    }
                }

                if (!ActualizarFolioTransferenciaNotaDomicilioCallCenter(oDatosTransferencia, sSucursal, out sError))
                {
                    return false;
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

        /// <summary>
        /// Metodo para la transferencia del documento de origen Call Center para SAP Sql.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolio">Numero de folio.</param>
        /// <param name="sSucursalDestino">Sucursal al que se le transferira la venta.</param>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero/Falso</returns>
        private bool TransferenciaNotaDomicilioCallCenterSQL(string sSucursal, string sFolio, string sSucursalDestino, DataTable oDatosTransferencia, out string sError)
        {
            SqlCommand oComandoSQL = null;
            SqlTransaction oTransaccion = null;
            SqlConnection Conexion = null;
            bool bError = true;
            try
            {
                sError = string.Empty;
                bool bYaFue = false;
                string sFolioDoc = "1";
                string sConsulta = string.Empty;
                string sUltimaTransferenciaAux = string.Empty;

                using (Conexion = new SqlConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoSQL = new SqlCommand();
                    oComandoSQL.Connection = Conexion;
                    Conexion.Open();
                    oTransaccion = Conexion.BeginTransaction();
                    oComandoSQL.Transaction = oTransaccion;


                    //Actualizar sucursal origen de la nota
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000009(), EscaparValorConsulta(sFolio));
                    using (DataTable dt = RegresarResultadoTransaccion(sConsulta, ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                    {
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            return false;
                        }

                        if (dt.Rows.Count != 0)
                        {
                            sUltimaTransferenciaAux = dt.Rows[0]["Sucursal"].ToString();
                        }

                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate4000006(), EscaparValorConsulta(sFolio), sUltimaTransferenciaAux, EscaparValorConsulta(sSucursalDestino));
                        oComandoSQL.CommandText = sConsulta;

                        if (!EjecutarComando(ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                        {
                            return false;
                        }
                    }

                   

                    if (!bYaFue) //Primera vez que se realiza la consulta
                    {
                        //Obtener el folio actual de la NFDC
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4000007();

                        using (DataTable dt = RegresarResultadoTransaccion(sConsulta, ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                        {
                            if (dt == null)
                            {
                                return false;
                            }
                            if (dt.Rows.Count != 0)
                            {
                                sFolioDoc = dt.Rows[0]["Folio"].ToString();
                            }
                        }

                        bYaFue = true;

                    }
                    else //Ya se realizó la sentencia una vez, solo aumentar el folio actual
                    {
                        sFolioDoc = (Convert.ToInt32(sFolioDoc) + 1).ToString();
                    }

                    List<string> sSentencias = new List<string>();

                    //Abonos
                    for (int i = 0; i < 2; i++)
                    {
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000008(), sFolioDoc, EscaparValorConsulta(sFolio), (i == 0 ? "U_RENMEZO_SUCURSALANTER" : "U_RENMEZO_SUCURSALDESTIN"), (i == 0 ? "R" : "T"));
                        sSentencias.Add(sConsulta);
                        sFolioDoc = (Convert.ToInt32(sFolioDoc) + 1).ToString();
                    }

                    if (!EjecutarComandoTransaccion(sSentencias.ToArray(), ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                    {
                        return false;
                    }

                    //Insertar datos en tabla de transferencias
                    if (!InsertarTransferenciaNotaDomicilioCallCenter(oDatosTransferencia, sSucursal, ref oComandoSQL, out sError))
                    {
                        GuardarError(sError);
                        return false;
                    }

                    //Finalizó la transacción sin errores... Aceptar los cambios
                    oTransaccion.Commit();
                    Conexion.Close();
                }

                bError = false;
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
            finally
            {
                if (bError)
                {
                    try
                    {
                        if (oTransaccion != null && oTransaccion.Connection != null)
                        {
                            oTransaccion.Rollback();
                        }
                    }
                    catch (Exception exRollback)
                    {
                        GuardarError(exRollback.ToString());
                    }

                    if (Conexion != null)
                    {
                        Conexion.Close();
                    }
                }

                oComandoSQL = null;
                oTransaccion = null;
            }
        }

        /// <summary>
        /// Metodo para la transferencia del documento de origen Call Center para SAP Hana.
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sFolio">Numero de folio.</param>
        /// <param name="sSucursalDestino">Sucursal al que se le transferira la venta.</param>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero/Falso</returns>
        private bool TransferenciaNotaDomicilioCallCenterHANA(string sSucursal, string sFolio, string sSucursalDestino, DataTable oDatosTransferencia, out string sError)
        {
            OdbcCommand oComandoHANA = null;
            OdbcTransaction oTransaccion = null;
            OdbcConnection Conexion = null;
            bool bError = true;
            try
            {
                sError = string.Empty;
                bool bYaFue = false;
                string sFolioDoc = "1";
                string sConsulta = string.Empty;
                string sUltimaTransferenciaAux = string.Empty;

                using (Conexion = new OdbcConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoHANA = new OdbcCommand();
                    oComandoHANA.Connection = Conexion;
                    Conexion.Open();
                    oTransaccion = Conexion.BeginTransaction();
                    oComandoHANA.Transaction = oTransaccion;

                    //Actualizar sucursal origen de la nota
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000009(), EscaparValorConsulta(sFolio));
                    using (DataTable dt = RegresarResultadoTransaccionHANA(sConsulta, ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                    {
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            return false;
                        }

                        if (dt.Rows.Count != 0)
                        {
                            sUltimaTransferenciaAux = dt.Rows[0]["Sucursal"].ToString();
                        }

                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate4000006(), EscaparValorConsulta(sFolio), sUltimaTransferenciaAux, EscaparValorConsulta(sSucursalDestino));
                        oComandoHANA.CommandText = sConsulta;

                        if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                        {
                            return false;
                        }
                    }

                    if (!bYaFue) //Primera vez que se realiza la consulta
                    {
                        //Obtener el folio actual de la NFDC
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta4000007();

                        GuardarError(sConsulta);

                        using (DataTable dt = RegresarResultadoTransaccionHANA(sConsulta, ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                        {
                            if (dt == null)
                            {
                                return false;
                            }
                            if (dt.Rows.Count != 0)
                            {
                                sFolioDoc = dt.Rows[0]["Folio"].ToString();
                            }
                        }

                        bYaFue = true;

                    }
                    else //Ya se realizó la sentencia una vez, solo aumentar el folio actual
                    {
                        sFolioDoc = (Convert.ToInt32(sFolioDoc) + 1).ToString();
                    }

                    List<string> sSentencias = new List<string>();

                    //Abonos
                    for (int i = 0; i < 2; i++)
                    {
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000008(), sFolioDoc, EscaparValorConsulta(sFolio), (i == 0 ? "U_RENMEZO_SUCURSALANTER" : "U_RENMEZO_SUCURSALDESTIN"), (i == 0 ? "R" : "T"));
                        GuardarError(sConsulta);
                        sSentencias.Add(sConsulta);
                        sFolioDoc = (Convert.ToInt32(sFolioDoc) + 1).ToString();
                    }

                    if (!EjecutarComandoTransaccionHANA(sSentencias.ToArray(), ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                    {
                        return false;
                    }

                    //Insertar datos en tabla de transferencias
                    if (!InsertarTransferenciaNotaDomicilioCallCenterHANA(oDatosTransferencia, sSucursal, ref oComandoHANA, out sError))
                    {
                        GuardarError(sError);
                        return false;
                    }

                    //Finalizó la transacción sin errores... Aceptar los cambios
                    oTransaccion.Commit();
                    Conexion.Close();
                }

                bError = false;
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
            finally
            {
                if (bError)
                {
                    try
                    {
                        if (oTransaccion != null && oTransaccion.Connection != null)
                        {
                            oTransaccion.Rollback();
                        }
                    }
                    catch (Exception exRollback)
                    {
                        GuardarError(exRollback.ToString());
                    }

                    if (Conexion != null)
                    {
                        Conexion.Close();
                    }
                }

                oComandoHANA = null;
                oTransaccion = null;
            }
        }

        #region Transaccion

        [WebMethod]
        private DataTable RegresarResultadoTransaccion(string sConsulta, ref SqlCommand oComandoSQL, string Origen, string sSucursal, out string sError)
        {
            sError = string.Empty;
            DataTable dtTabla;
            try
            {
                oComandoSQL.CommandText = sConsulta;
                dtTabla = new DataTable("Resultado");
                SqlDataAdapter adAdapter = new SqlDataAdapter(oComandoSQL);
                adAdapter.Fill(dtTabla);
                return dtTabla.Copy();
            }
            catch (SqlException sqlEx)
            {
                throw new Exception(sqlEx.Message);
            }
            catch (Exception ex)
            {
                sError = "Error: " + ex.ToString() + Environment.NewLine + "Consulta: " + oComandoSQL.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return null;
            }
            finally
            {
                dtTabla = null;
            }
        }

        [WebMethod]
        private bool EjecutarComandoTransaccion(string[] sConsulta, ref SqlCommand oComandoSQL, string Origen, string sSucursal, out string sError)
        {
            try
            {
                sError = string.Empty;
                foreach (string sSentencia in sConsulta)
                {
                    if (sLogExtendido == "Y")
                    {
                        GuardarError("Log Extendido: " + sSentencia);
                    }
                    oComandoSQL.CommandText = sSentencia;
                    oComandoSQL.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = "Error: " + ex.ToString() + Environment.NewLine + "Consulta: " + oComandoSQL.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return false;
            }
        }

        [WebMethod]
        private DataTable RegresarResultadoTransaccionHANA(string sConsulta, ref OdbcCommand oComandoHANA, string Origen, string sSucursal, out string sError)
        {
            sError = string.Empty;
            DataTable dtTabla;
            try
            {
                oComandoHANA.CommandText = sConsulta;
                dtTabla = new DataTable("Resultado");
                OdbcDataAdapter adAdapter = new OdbcDataAdapter(oComandoHANA);
                adAdapter.Fill(dtTabla);
                return dtTabla.Copy();
            }
            catch (OdbcException odbcEx)
            {
                throw new Exception(odbcEx.Message);
            }
            catch (Exception ex)
            {
                sError = "Error: " + ex.ToString() + Environment.NewLine + "Consulta: " + oComandoHANA.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return null;
            }
            finally
            {
                dtTabla = null;
            }
        }

        [WebMethod]
        private bool EjecutarComandoTransaccionHANA(string[] sConsulta, ref OdbcCommand oComandoHANA, string Origen, string sSucursal, out string sError)
        {
            try
            {
                sError = string.Empty;
                foreach (string sSentencia in sConsulta)
                {
                    oComandoHANA.CommandText = sSentencia;
                    oComandoHANA.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = "Error: " + ex.ToString() + Environment.NewLine + "Consulta: " + oComandoHANA.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return false;
            }
        }

        #endregion Transaccion


        /// <summary>
        /// Método para insertar los datos de una transferencia de nota de domicilio al folio actual obenido.
        /// </summary>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="oComandoSQL">Comando de SQL Server.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero / Falso</returns>
        private bool InsertarTransferenciaNotaDomicilioCallCenter(DataTable oDatosTransferencia, string sSucursal, ref SqlCommand oComandoSQL, out string sError)
        {
            sError = string.Empty;
            try
            {
                //Verificar si ya se ejecutaron las sentencias antes
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000011(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()));
                GuardarError(sConsulta);
                if (Convert.ToInt32(RegresarResultadoTransaccion(sConsulta, ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError).Rows[0]["Folio"]) == 1) //Ya se ejecutaron las sentencias antes
                {
                    return true;
                }

                //Escribir el numero de folio de la transferencia en el jWT de la factura de venta
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate40000012(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["FolioDocumento"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()));
                oComandoSQL.CommandText = sConsulta;
                if (!EjecutarComando(ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                {
                    return false;
                }

                //Insertar los datos de la transferencia en la tabla U_RENMEZO_TRANSFERENCIAN
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000010(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["FolioDocumento"].ToString()),
                    ((DateTime)oDatosTransferencia.Rows[0]["Fecha"]).ToString("yyyyMMdd"), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Hora"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["HoraCadena"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["SucursalDestino"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["SucursalOrigen"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["Usuario"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Estacion"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["TransferenciaCompleta"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["UltimaTransferencia"].ToString()));
                
                oComandoSQL.CommandText = sConsulta;
                if (!EjecutarComando(ref oComandoSQL, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                {
                    return false;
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

        /// <summary>
        /// Método para insertar los datos de una transferencia de nota de domicilio al folio actual obenido.
        /// </summary>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="oComandoHANA">Comando de HANA.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero / Falso</returns>
        private bool InsertarTransferenciaNotaDomicilioCallCenterHANA(DataTable oDatosTransferencia, string sSucursal, ref OdbcCommand oComandoHANA, out string sError)
        {
            sError = string.Empty;
            try
            {
                //Verificar si ya se ejecutaron las sentencias antes
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000011(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()));
                
                if (Convert.ToInt32(RegresarResultadoTransaccionHANA(sConsulta, ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError).Rows[0]["Folio"]) == 1) //Ya se ejecutaron las sentencias antes
                {
                    return true;
                }

                //Escribir el numero de folio de la transferencia en el jWT de la factura de venta
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate40000012(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["FolioDocumento"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()));
                oComandoHANA.CommandText = sConsulta;
                if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                {
                    return false;
                }

                //Insertar los datos de la transferencia en la tabla U_RENMEZO_TRANSFERENCIAN
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000010(), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Folio"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["FolioDocumento"].ToString()),
                    ((DateTime)oDatosTransferencia.Rows[0]["Fecha"]).ToString("yyyyMMdd"), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Hora"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["HoraCadena"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["SucursalDestino"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["SucursalOrigen"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["Usuario"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["Estacion"].ToString()),
                    EscaparValorConsulta(oDatosTransferencia.Rows[0]["TransferenciaCompleta"].ToString()), EscaparValorConsulta(oDatosTransferencia.Rows[0]["UltimaTransferencia"].ToString()));

                oComandoHANA.CommandText = sConsulta;
                if (!EjecutarComandoHANA(ref oComandoHANA, MethodBase.GetCurrentMethod().Name, sSucursal, out sError))
                {
                    return false;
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

        /// <summary>
        /// Metodo para actualizar el folio actual de la U_RENMEZO_TRANSFERENCIA
        /// </summary>
        /// <param name="oDatosTransferencia">Datos de la transferencia.</param>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sError">Parametro de salida de tipo string.</param>
        /// <returns>Verdadero/Falso</returns>
        private bool ActualizarFolioTransferenciaNotaDomicilioCallCenter(DataTable oDatosTransferencia, string sSucursal, out string sError)
        {
            sError = string.Empty;
            try
            {
                int iFolioofDoc = Convert.ToInt32(oDatosTransferencia.Rows[0]["Folio"].ToString().Substring(8));
                string sActualizar = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate40000014(), iFolioofDoc, sSucursal);
                if (!AfectarBaseDatos(new string[] { sActualizar }, sSucursal, out sError))
                {
                    return false;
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

        #endregion Transferencia
       
        #endregion Metodos Publicos
    }
}
