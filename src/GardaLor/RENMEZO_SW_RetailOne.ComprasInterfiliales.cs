#region Using directives

using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Web.Services;
using AltaTix;
using System.Globalization;

#endregion

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region  MÉTODOS WEB : VENTA ARTÍCULOS CONSIGNADOS

        /// <summary>
        /// Método que tiene la finalidad de validar el estado de las partidas de la venta.
        /// </summary>
        /// <param name="sSucursal">Cadena que contiene la sucursal a la que se hará la conexión.</param>
        /// <param name="sFolioVenta">Cadena que contiene el folio de la venta.</param>
        /// <param name="sError">Cadena que contiene error.</param>
        [WebMethod]
        public bool ValidarEstadoPartidasVenta(string sSucursal, string sFolioVenta, out string sError)
        {
            string sConsulta = string.Empty;

            //SE INICIALIZA LA VARIABLE
            int iManejoCantidadSKU = 0;

            try
            {
                sError = string.Empty;

                // Single quotes are doubled so the folio stays inside its quoted literal. A null
                // folio becomes an empty string.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900073(), (sFolioVenta ?? string.Empty).Replace("'", "''"));

                using (System.Data.DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    //SE VALIDA QUE EXISTA AL MENOS UN REGISTRO
                    if (oDatos != null && oDatos.Rows.Count > 0)
                    {
                        // Each row whose StatusPartida is "C" adds one to the cancelled count.
                        foreach (DataRow oRenglon in oDatos.Rows)
                        {
                            //SE CUENTAN LAS PARTIDAS EN ESTADO CANCELADO "C"
                            if (oRenglon["StatusPartida"].ToString() == "C")
                            {
                                iManejoCantidadSKU++;
                            }
                        }

                        //COMPARAMOS SI LA CANTIDAD DE PARTIDAS EN ESTADO "C" ES IGUAL A LA CANTIDAD DEL FOLIO
                        if (iManejoCantidadSKU == oDatos.Rows.Count)
                        {
                            // If every line is cancelled, this returns false. Three rows all "C"
                            // give 3 == 3 and false, while two of three give true.
                            return false;
                        }

                        return true;
                    }
                    else
                    {
                        //SE ASIGNA EL CÓDIGO DE ERROR
                        sError = "39142";
                        // This false carries code 39142 for a missing folio. The all-cancelled
                        // false leaves sError as RegresarResultado set it.
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception returns false, with the full text logged against the branch.
                sError = ex.ToString();
                GuardarError(sError, sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Método web que determina la consulta con el campo F.Conta.CFDI
        /// </summary>
        /// <param name="sSucursal"></param>
        /// <param name="sConsultaUUID"></param>
        /// <param name="sError"></param>
        /// <returns></returns>
        public bool ValidarFacturaAnticipoCFDI(string sSucursal, out string sConsultaUUID, out string sError)
        {
            string sConsulta = string.Empty;
            sConsultaUUID = string.Empty;
            try
            {
                // If the configuration file is missing from the application root, this returns
                // 27937 before touching the database.
                string sRutaArchivoCConfiguracionConsolidador = Server.MapPath(null) + @"\SO1_XM_ConsolaCentralConfiguracion.xml";
                if (!File.Exists(sRutaArchivoCConfiguracionConsolidador))
                {
                    sError = "27937";
                    return false;
                }
                //Se obtiene el nombre de la base de datos que se esta utilizando.
                string Basedatos = XElement.Load(sRutaArchivoCConfiguracionConsolidador).Descendants(XName.Get("BaseDatos")).First().Value;

                // The first row must carry VersionCFDI. An empty result throws at Rows[0] and
                // returns false through the catch.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700006(Basedatos));
                
                //Se ejecuta la consulta con la base de datos que se esta trabajando.
                if (Convert.ToInt32(RegresarResultado(sConsulta, sSucursal, out sError).Rows[0]["VersionCFDI"]) >= 1)
                {
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3700007());
                    using (System.Data.DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                    {
                        // MapeoUUID names the fallback column used when U_RENMEZO_02FOLIOOPER is
                        // null.
                        if (!string.IsNullOrEmpty(oDatos.Rows[0]["MapeoUUID"].ToString()))
                        {
                            // SQL Server uses ISNULL with a bare column name. The other database
                            // type uses IFNULL with a double-quoted identifier.
                            if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                                sConsultaUUID = "CASE  WHEN  A.U_RENMEZO_02VERSIONCFDI = 3.3  THEN  ISNULL(A.U_RENMEZO_02FOLIOOPER, A." + oDatos.Rows[0]["MapeoUUID"].ToString() + ")  ELSE  '' END    \"FolioUUID\",";
                            else
                                sConsultaUUID = "CASE  WHEN  A.U_RENMEZO_02VERSIONCFDI = 3.3  THEN  IFNULL(A.U_RENMEZO_02FOLIOOPER, A.\"" + oDatos.Rows[0]["MapeoUUID"].ToString() + "\")  ELSE  '' END    \"FolioUUID\",";
                        }
                        else
                        {
                            sConsultaUUID = "CASE  WHEN  A.U_RENMEZO_02VERSIONCFDI = 3.3  THEN  A.U_RENMEZO_02FOLIOOPER  ELSE  '' END    \"FolioUUID\",";
                        }
                    }
                }
                else
                {
                    // Every variant ends with the alias "FolioUUID" and a comma, so the caller can
                    // place it before further select items.
                    sConsultaUUID = " '' \"FolioUUID\", ";
                }
                // sError keeps whatever the last RegresarResultado call set, even when this
                // returns true.
                return true;
            }
            catch (Exception ex)
            {
                sError = string.Empty;
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Método que tiene la finalidad de registrar en la base de datos.
        /// </summary>
        /// <param name="sFolio">Cadena que contiene el folio del documento.</param>
        /// <param name="sTabla">Cadena que contiene la tabla de donde se obtendrá la información.</param>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sError">Cadena que muestra el error en caso de existir alguno.</param>
        /// <returns>Si el registro fue exitoso o no.</returns>
        [WebMethod]
        public DataSet RegresarUUIDOperacion(string sFolio, string sTabla, string sSucursal, out string sError)
        {
            string sQuery;
            // This empty DataSet is always replaced before use.
            DataSet dsResultado = new DataSet();

            try
            {
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700001(), (sFolio ?? string.Empty).Replace("'", "''"));
                dsResultado = RegresarResultado(sQuery, sTabla, sSucursal, out sError);
                // sTabla names the table inside the returned DataSet. If that table is missing,
                // the lookup throws and null is returned.
                if (dsResultado != null && dsResultado.Tables[sTabla].Rows.Count > 0)
                    return dsResultado;
                else 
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

        #region MÉTODOS WEB : TRASPASOS

        /// <summary>
        /// Método que tiene la finalidad de registrar en la base de datos.
        /// </summary>
        /// <param name="sError">Cadena que muestra el error en caso de existir alguno.</param>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sFolio">Cadena que contiene el folio del documento.</param>
        /// <param name="sEstacion">Cadena que contiene el código de la estación.</param>
        /// <param name="sTipoDocumento">Cadena que contiene el tipo de documento a registrar.</param>
        /// <returns>Si el registro fue exitoso o no.</returns>
        [WebMethod]
        public bool InsertarControlFolio(out string sError, string sSucursal, string sFolio, string sEstacion, string sTipoDocumento)
        {

            // The insert runs as a one-statement batch, and the result and sError of
            // AfectarBaseDatos pass straight through.
            try
            {
                //INICIALIZAR VARIABLES
                sError = string.Empty;

                //DECLARACIÓN DE VARIABLES
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta286(), (sFolio ?? string.Empty).Replace("'", "''"), (sEstacion ?? string.Empty).Replace("'", "''"), (sTipoDocumento ?? string.Empty).Replace("'", "''"));

                //REALIZAR INSERT SOBRE LA TABLA @RENMEZO_02TBLCONTROLFOLIOS
                if (!AfectarBaseDatos(new string[] { sConsulta }, sSucursal, out sError))
                    return false;

                return true;

            }
            catch (Exception ex)
            {
                //SE REGISTRA EL ERROR
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Método Web para bloquear operaciones de un determinado folio.
        /// </summary>
        /// <param name="sError">Cadena que muestra el error en caso de existir alguno.</param>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sFolio">Cadena que contiene el folio del documento.</param>
        /// <param name="sTipoDocumento">Cadena que contiene el tipo de documento a registrar.</param>
        /// <returns>Si el registro fue exitoso o no.</returns>
        [WebMethod]
        public bool BloqueoControlFolio(out string sError, string sSucursal, string sFolio, string sTipoDocumento)
        {
            try
            {
                //INICIALIZAR VARIABLES
                sError = string.Empty;

                //DECLARACIÓN DE VARIABLES
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta2700001(), (sFolio ?? string.Empty).Replace("'", "''"), (sTipoDocumento ?? string.Empty).Replace("'", "''"));

                //SE CONSULTA EL REGISTRO DEL FOLIO
                using (System.Data.DataTable dtRegistro = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // A null result counts as blocked.
                    if (dtRegistro == null)
                        return true;

                    // This returns true when Cuenta is above zero. An empty table throws here, and
                    // the catch also reports the folio as blocked.
                    return Convert.ToInt32(dtRegistro.Rows[0]["Cuenta"]) > 0;
                }
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                // Any error reports the folio as blocked.
                return true;
            }
        }

        /// <summary>
        /// Función que tiene la finalidad de obtener los traspasos pendientes por recibir.
        /// </summary>
        /// <param name="oDatosTraspasos">DataSet que tiene la información de los traspasos pendientes por recibir.</param>
        /// <returns>Si el registro fue exitoso o no.</returns>
        [WebMethod]
        public bool ObtenerTraspasosPendientesRecibir(string sSucursal, ref DataSet oDatosTraspasos, out string sError)
        {
            try
            {
                sError = string.Empty;
                // A null sSucursal throws here and ends in the catch, which returns false.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900103(), sSucursal.Replace("'", "''"));
                oDatosTraspasos = RegresarResultado(sConsulta, "TraspasosPendientesRecibir", sSucursal, out sError);
                if (oDatosTraspasos == null)
                    return false;
                // A null DataSet or a missing table returns false. An empty table still returns
                // true.
                if (oDatosTraspasos.Tables["TraspasosPendientesRecibir"] == null)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                // Unlike most methods here, this catch does not call GuardarError.
                return false;
            }
        }

        /// <summary>
        /// Método que tiene la finalidad de obtener la lotes a sincronizar.
        /// </summary>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sArticulo">Cadena que contiene el código del artículo.</param>
        /// <param name="sNumeroLote">Cadena que contiene el número de lote.</param>
        /// <param name="sError">Cadena que muestra el error en caso de existir alguno.</param>
        /// <returns>DataSet que contiene la información.</returns>
        [WebMethod]
        public DataSet ObtenerLotesASincronizar(string sSucursal, string sArticulo, string sNumeroLote, out string sError)
        {
            try
            {
                sError = string.Empty;

                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900104(), (sArticulo ?? string.Empty).Replace("'", "''"), (sNumeroLote ?? string.Empty).Replace("'", "''"));

                // A null result from RegresarResultado goes to the caller as is, with its sError.
                return RegresarResultado(sConsulta, "Lote", sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }
        #endregion

        #region MÉTODOS WEB : CONFIGURACIÓN DE ESTACIÓN Y SUCURSAL

        /// <summary>
        /// Método Web que tiene la finalidad de validar que la estación sea autonoma o no.
        /// </summary>
        /// <param name="sEstacion">Cadena que contiene el número de la estación.</param>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sError">Cadena que muestra el error en caso de existir alguno.</param>
        /// <returns>Si la estación es autonoma.</returns>
        [WebMethod]
        public bool ValidarEstacionAutonoma(string sEstacion, string sSucursal, out string sError)
        {
            try
            {
                sError = string.Empty;

                string sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4200022(), (sEstacion ?? string.Empty).Replace("'", "''"));
                DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError);
                if (oDatos == null || oDatos.Rows.Count == 0)
                {
                    // This path returns a literal message rather than a numeric code.
                    sError = "No se obtuvieron registros";
                    return false;
                }
                // Only the exact value "Y" counts as autonomous. A blank or lowercase value gives
                // false.
                if (oDatos.Rows[0]["AUTONOMA"].ToString() == "Y")
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }
        #endregion

        #region MÉTODOS WEB: ORDEN DE COMPRA INTERFILIAL

        /// <summary>
        /// Método web que tiene la finalidad de recuperar una entrada por compra
        /// para llevar a cabo la facturación sobre preferencias de orden de compra Interfilial.
        /// </summary>
        /// <param name="sSucursal">Cadena que contiene la sucursal</param>
        /// <param name="sError">Cadena que contiene error</param>
        /// <returns>Dataset que contiene la estructura de una factura por compra</returns>
        [WebMethod]
        public DataTable RecuperarFacturaOrdenCompraInterfilial(string sFolioDocumento, string sFolioOrdeCompra, string sSucursal, string sCodigoProveedor, out string sNumeroDocumento, out bool bErrorFacutra, out string sError)
        {
            string sConsulta, sMonedaLocal;
            string sClienteFilial = string.Empty;
            int iVersionSAP;
            int iFolioOrdeCompra = 0;
            
            try
            {
                sNumeroDocumento = string.Empty;
                sError = string.Empty;
                bErrorFacutra = false;

                //SE OBTIENE EL VALOR DEL CAMPO CLIENTE ASOCIADO A LA SUCURSAL

                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900121(), sSucursal.Replace("'", "''"));
                // The branch must have a filial client. A null or empty result gives code 0625,
                // and an empty value gives code 39360.
                using (DataTable oTabla = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (oTabla == null)
                    {
                        bErrorFacutra = true;
                        sError = "0625";
                        return null;
                    }
                    if (oTabla.Rows.Count == 0)
                    {
                        bErrorFacutra = true;
                        sError = "0625";
                        return null;
                    }
                    sClienteFilial = oTabla.Rows[0]["ClienteFilial"].ToString();
                }

                if(String.IsNullOrEmpty(sClienteFilial))
                {
                    bErrorFacutra = true;
                    sError = "39360";
                    return null;
                }

                // The entry document must exist. A failed query gives 19133 and no row gives
                // 271026. The document must also have status "O" (otherwise 39346) and belong to
                // the branch's filial client (otherwise 39359).
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900105(), (sFolioDocumento ?? string.Empty).Replace("'", "''"));
                using (DataTable oTabla = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (oTabla == null)
                    {
                        bErrorFacutra = true;
                        sError = "19133";
                        return null;
                    }
                    if (oTabla.Rows.Count == 0)
                    {
                        bErrorFacutra = true;
                        sError = "271026";
                        return null;
                    }

                    if (oTabla.Rows[0]["Estatus"].ToString() != "O")
                    {
                        bErrorFacutra = true;
                        sError = "39346";
                        return null;
                    }

                    if (oTabla.Rows[0]["Cliente"].ToString() != sClienteFilial)
                    {
                        bErrorFacutra = true;
                        sError = "39359";
                        return null;
                    }

                    // The folio reaches query 3900123 only after it parses as an Int32.
                    if (Int32.TryParse(sFolioOrdeCompra, out iFolioOrdeCompra))
                    {
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900123(), sFolioOrdeCompra);
                        using (DataTable oTabla2 = RegresarResultado(sConsulta, sSucursal, out sError))
                        {
                            if (oTabla2 == null)
                            {
                                bErrorFacutra = true;
                                sError = "19133";
                                return null;
                            }
                            // When the lookup finds a row, its Folio must equal the document's
                            // FolioOrdeCompra. Otherwise the raw text must match exactly, so "012"
                            // against "12" gives 4082.
                            if (oTabla2.Rows.Count > 0)
                            {
                                if (oTabla2.Rows[0]["Folio"].ToString() != oTabla.Rows[0]["FolioOrdeCompra"].ToString())
                                {
                                    bErrorFacutra = true;
                                    sError = "4082";
                                    return null;
                                }
                            }
                            else
                            {
                                if (oTabla.Rows[0]["FolioOrdeCompra"].ToString() != sFolioOrdeCompra)
                                {
                                    bErrorFacutra = true;
                                    sError = "4082";
                                    return null;
                                }
                            }
                        }
                        }
                    else
                    {
                        // A non-numeric folio is compared as exact text against the document.
                        if (oTabla.Rows[0]["FolioOrdeCompra"].ToString() != sFolioOrdeCompra)
                        {
                            bErrorFacutra = true;
                            sError = "4082";
                            return null;
                        }
                    }
                    
                    // This is set only after every check has passed, and it feeds the final query.
                    sNumeroDocumento = oTabla.Rows[0]["NumeroDocumento"].ToString();
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta96();
                using (DataSet oDatosMonedaLocal = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (oDatosMonedaLocal == null)
                    {
                        bErrorFacutra = true;
                        sError = "27980";
                        return null;
                    }
                    // The first row of Compania is read without a row check. An empty table throws
                    // and ends in the catch.
                    sMonedaLocal = oDatosMonedaLocal.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                using (DataTable odtVesionSAP = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // A null result or a non-integer Version throws and ends in the catch.
                    iVersionSAP = int.Parse(odtVesionSAP.Rows[0]["Version"].ToString());
                }


                // The version picks the query variant. The branch and supplier are quote-escaped,
                // and a null sCodigoProveedor throws.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900106(iVersionSAP), sMonedaLocal, sNumeroDocumento, sSucursal.Replace("'", "''"), sCodigoProveedor.Replace("'", "''"));

                //SE REALIZA LA CONSULTA
                using (System.Data.DataSet oDatosResultado = RegresarResultado(sConsulta, "Orden", sSucursal, out sError))
                {
                    if(oDatosResultado == null)
                    {
                        bErrorFacutra = true;
                        sError = "27983";
                        return null;
                    }
                    return oDatosResultado.Tables["Orden"];
                }

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                // Every failure exit leaves bErrorFacutra true and returns null.
                sNumeroDocumento = string.Empty;
                bErrorFacutra = true;
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Método web que tiene la finalidad de validar si las diferenctas son correctas.
        /// </summary>
        /// <returns>Si todo fue correctamente</returns>
        [WebMethod]
        public DataTable ValidarDiferenciasOrdenCompraInterFilial(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string sDatos, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;

            try
            {
                sError = string.Empty;
                if (bOrdenCompraOtraSucursal)
                {
                    // bOrdenCompraInterfilial is always true, so this test always passes inside
                    // the branch. True selects query 3900108, and false selects 3900107.
                    if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                        sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900108(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sDatos);
                }
                else
                {
                    sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900107(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sDatos);
                }

                //SE EJECUTA LA CONSULTA
                using (System.Data.DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    // A null result is thrown into the catch, which clears sError and returns
                    // null. The caller gets null with an empty sError.
                    if (oTabla == null)
                        throw new Exception(sError);

                    // The result is always renamed "Diferencias" before it is returned.
                    oTabla.TableName = "Diferencias";
                    return oTabla;
                }
            }
            catch (Exception ex)
            {
                sError = string.Empty;
                GuardarError(ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Método que tiene la finalidad de regresar las diferencias entre las ordenes de compra interfilial.
        /// </summary>
        /// <returns>Si todo fue correctamente</returns>
        [WebMethod]
        public DataTable RegresarDiferenciasOrdenCompraInterfilial(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string[] sArticulos, string[] sCantidad, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;
            
            try
            {
                sError = string.Empty;
                int iPartida = 0;
                // This adds one subquery per article, joined with UNION, which also drops
                // duplicate rows. sCantidad must have at least as many entries as sArticulos, or
                // the index throws and null is returned. An empty sArticulos passes an empty
                // query.
                foreach (string sArticulo in sArticulos)
                {
                    // UNION goes between pieces only, never before the first one.
                    if (iPartida > 0)
                    {
                        sQuery += " UNION ";
                    }

                    if (bOrdenCompraOtraSucursal)
                    {
                        // A comma in the quantity becomes a dot, so "1,5" is sent as "1.5".
                        if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                            sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900109(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), (sArticulo ?? string.Empty).Replace("'", "''"));
                    }
                    else
                    {
                        sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900110(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), (sArticulo ?? string.Empty).Replace("'", "''"));
                    }

                    iPartida++;
                }

                //SE EJECUTA LA CONSULTA
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (oTabla == null)
                        throw new Exception(sError);

                    oTabla.TableName = "Diferencias";
                    // On success sError holds the query text that was run, not an error.
                    sError = sQuery;
                    return oTabla;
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
        /// Método que tiene la finalidad de regresar los artículos que no son coincidentes con la orden de compra.
        /// </summary>
        /// <returns>Si todo fue correctamente</returns>
        [WebMethod]
        public string RecuperarArticulosCoincidentesOrdenCompraInterfilial(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string sDatos, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;
            string sArticulosCoincidentes = string.Empty;

            try
            {
                sError = string.Empty;
                if (bOrdenCompraOtraSucursal)
                {
                    // bOrdenCompraInterfilial is always true. True selects query 3900112, and
                    // false selects 3900111.
                    if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                    {
                        sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900112(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sDatos);
                    }
                }
                else
                {
                    sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900111(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sDatos);
                }

                //SE EJECUTA LA CONSULTA
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (oTabla == null)
                        throw new Exception(sError);

                    foreach (DataRow oRenglon in oTabla.Rows)
                    {
                        // This builds a comma-separated list of quoted codes for an IN clause.
                        // Rows A and B give "'A','B'" once the last comma is removed.
                        sArticulosCoincidentes = sArticulosCoincidentes + "'" + oRenglon["Articulo"].ToString() + "',";
                    }

                    if (!string.IsNullOrEmpty(sArticulosCoincidentes))
                    {
                        //SE CORTA EL ÚLTIMO CARÁCTER DEL FINAL
                        return sArticulosCoincidentes.Substring(0, sArticulosCoincidentes.Length - 1);
                    }
                    // No matching rows give an empty string.
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return string.Empty;
            }
        }

        [WebMethod]
        public DataTable RegresarArticulosOrdenCompraInterfilialGuardarDiferencias(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string[] sArticulos, string[] sCantidad, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;
            string sArticulosEnviados = string.Empty;
            try
            {
                sError = string.Empty;
                int iPartida = 0;
                foreach (string sArticulo in sArticulos)
                {
                    // Quotes are doubled here, so a null entry in sArticulos throws and ends in
                    // the catch with a null result.
                    sArticulosEnviados = sArticulosEnviados + "'" + sArticulo.Replace("'", "''") + "',";
                    if (iPartida > 0)
                    {
                        sQuery += " UNION ";
                    }

                    if (bOrdenCompraOtraSucursal)
                    {
                        if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                            sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900115(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sArticulo.Replace("'", "''"));
                    }
                    else
                    {
                        sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900116(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sArticulo.Replace("'", "''"));
                    }
                    iPartida++;
                }

                // The trailing UNION is added only when articles were sent, so the remainder query
                // becomes the last member. With no articles, the remainder query is the whole
                // statement and has no NOT IN filter.
                if(!string.IsNullOrEmpty(sArticulosEnviados))
                {
                    //SE CONCATENA EL OPERADOR UNION A LA CONSULTA
                    sQuery += " UNION ";

                    //SE CORTA EL ÚLTIMO CARÁCTER DEL FINAL
                    sArticulosEnviados = sArticulosEnviados.Substring(0, sArticulosEnviados.Length - 1);
                }

                // NOT IN leaves out the articles already covered by the subqueries above, so each
                // article comes from one source only. For ["A","B"] the result is sub(A) UNION
                // sub(B) UNION remainder NOT IN ('A','B').
                if (bOrdenCompraOtraSucursal)
                {
                    if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                        sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900114(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), string.IsNullOrEmpty(sArticulosEnviados) ? "" : "AND A.U_RENMEZO_NUMEROARTICULO NOT IN (" + sArticulosEnviados + ") ");
                }
                else
                {
                    sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900113(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), string.IsNullOrEmpty(sArticulosEnviados)? "": " AND A.\"ItemCode\" NOT IN ( " + sArticulosEnviados + ") ");
                }

                //SE EJECUTA LA CONSULTA
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (oTabla == null)
                        throw new Exception(sError);

                    oTabla.TableName = "Diferencias";
                    // On success sError holds the query text that was run.
                    sError = sQuery;
                    return oTabla;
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
        /// Método que tiene la finalidad de obtener todos los artículos de una Orden de Compra Interfilial.
        /// </summary>
        /// <returns>Si todo fue correctamente</returns>
        [WebMethod]
        public DataTable RegresarTodosArticulosOrdenCompraInterfilial(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string[] sArticulos, string[] sCantidad, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;
            string sArticulosEnviados = string.Empty;
            
            try
            {
                sError = string.Empty;
                int iPartida = 0;
                foreach (string sArticulo in sArticulos)
                {
                    sArticulosEnviados = sArticulosEnviados + "'" + sArticulo.Replace("'", "''") + "',";
                    if (iPartida > 0)
                    {
                        sQuery += " UNION ";
                    }

                    if (bOrdenCompraOtraSucursal)
                    {
                        if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                            sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900109(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sArticulo.Replace("'", "''"));
                    }
                    else
                    {
                        sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900110(), sCantidad[iPartida].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", "."), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), sArticulo.Replace("'", "''"));
                    }
                    iPartida++;
                }

                // This builds the same sub(A) UNION sub(B) UNION remainder shape as the method
                // above, using queries 3900118 and 3900117 for the remainder.
                if(!string.IsNullOrEmpty(sArticulosEnviados))
                {
                    //SE CONCATENA EL OPERADOR UNION A LA CONSULTA
                    sQuery += " UNION ";

                    //SE CORTA EL ÚLTIMO CARÁCTER DEL FINAL
                    sArticulosEnviados = sArticulosEnviados.Substring(0, sArticulosEnviados.Length - 1);
                }

                // The other-branch remainder filters on U_RENMEZO_NUMEROARTICULO, while the local
                // one filters on "ItemCode".
                if (bOrdenCompraOtraSucursal)
                {
                    if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                        sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900118(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), string.IsNullOrEmpty(sArticulosEnviados) ? "" : "AND A.U_RENMEZO_NUMEROARTICULO NOT IN (" + sArticulosEnviados + ") ");
                }
                else
                {
                    sQuery += String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900117(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"), string.IsNullOrEmpty(sArticulosEnviados) ? "" : " AND A.\"ItemCode\" NOT IN ( " + sArticulosEnviados + ") ");
                }

                //SE EJECUTA LA CONSULTA
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (oTabla == null)
                        throw new Exception(sError);
                    oTabla.TableName = "Diferencias";
                    // On success sError holds the query text that was run.
                    sError = sQuery;
                    return oTabla;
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
        /// Método que tiene la finalidad de obtener todos los articulos de la Orden de Compra Interfilial.
        /// </summary>
        /// <returns>Si todo fue correctamente</returns>
        [WebMethod]
        public string ObtenerArticulosOrdenCompraInterfilial(string sNumeroDocumento, bool bOrdenCompraOtraSucursal, string sSucursal, out string sError)
        {
            bool bOrdenCompraInterfilial = true;
            string sQuery = string.Empty;
            string sArticulosEnviados = string.Empty;

            try
            {
                sError = string.Empty;
                if (bOrdenCompraOtraSucursal)
                {
                    if (bOrdenCompraOtraSucursal == bOrdenCompraInterfilial)
                        sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900120(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"));

                }
                else
                {
                    sQuery = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900119(), (sNumeroDocumento ?? string.Empty).Replace("'", "''"));
                }

                //SE EJECUTA LA CONSULTA
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    // A failed query returns an empty string and sets no error of its own.
                    if (oTabla == null)
                        return string.Empty;
                    foreach (DataRow oRenglon in oTabla.Rows)
                    {
                        // Quotes are doubled so the list can be placed inside an IN clause. Rows A
                        // and B give "'A','B'".
                        sArticulosEnviados = sArticulosEnviados + "'" + oRenglon["Articulo"].ToString().Replace("'", "''") + "',";
                    }
                    if (!string.IsNullOrEmpty(sArticulosEnviados))
                    {
                        //SE CORTA EL ÚLTIMO CARÁCTER DEL FINAL
                        sArticulosEnviados = sArticulosEnviados.Substring(0, sArticulosEnviados.Length - 1);
                    }
                    return sArticulosEnviados;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return string.Empty;
            }
        }

        #endregion

        #region MÉTODOS WEB : CERTIFICADOS DE REGALO

        /// <summary>
        /// Método que tienen por finalidad insertar información a la tabla RENMEZO_33TBLCERTIFICADOREGALO
        /// </summary>
        /// <param name="sConsultasCertificado">Arreglo con las consultas de los certificado que se registraran en la transacción.</param>
        /// <param name="sSucursal">Cadena que contiene el código de la sucursal.</param>
        /// <param name="sError">ref Cadena que contiene el error.</param>
        /// <param name="">Si todo fue correcto.</param>
        [WebMethod]
        public bool ActualizarDatosCertificadosRegalo(string[] sConsultasCertificado, string sSucursal, out string sError)
        {
            SqlCommand objSQLComando = null;
            SqlTransaction objSQLTransaction = null;
            OdbcCommand odcSQLComando = null;
            OdbcTransaction odcTransaction = null;
            string sCadenaconexion, sCodigoControl, sMensajeError;
            try
            {
                sError = "";
                sCadenaconexion = RegresarCadenadeConexion(sSucursal, out sError);

                // The result "SQL" selects SqlClient with EjecutarComando. Any other result uses
                // ODBC with EjecutarComandoHANA, and both paths follow the same steps.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection objSQLConexion = new SqlConnection(sCadenaconexion))
                    {
                        objSQLComando = new SqlCommand();
                        objSQLComando.Connection = objSQLConexion;

                        objSQLConexion.Open();

                        objSQLTransaction = objSQLConexion.BeginTransaction();
                        objSQLComando.Transaction = objSQLTransaction;

                        // Any early return from here to the commit leaves the using block without
                        // calling Commit. Disposing the connection then discards the open
                        // transaction, so no inserts from this call remain.
                        if (!RegresarCodigoControl(eTablaCodigoControl.CertificadoRegalo, out sCodigoControl, sSucursal, out sError))
                            return false;

                        foreach (string sConsultaCertificado in sConsultasCertificado)
                        {
                            // Each statement must contain the exact text "(NULL, NULL, " for the
                            // current control code to replace both leading NULLs. Statements
                            // without it run unchanged and still advance the code.
                            objSQLComando.CommandText = sConsultaCertificado.Replace("(NULL, NULL, ", "('" + sCodigoControl + "', '" + sCodigoControl + "', ");

                            if (!EjecutarComando(ref objSQLComando, "Clase: RENMEZO_PR_RetailOne.asmx, " +
                                "Método: ActualizarDatosCertificadoRegalo, " +
                                "Objetivo: Insertar certificado ", sSucursal, out sError))
                                return false;

                            // Each certificate uses the current code and then moves to the next
                            // one. With three statements starting at code k, the inserts get k,
                            // k+1 and k+2, and sCodigoControl ends at k+3.
                            if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError))
                                return false;
                        }

                        // This stores the code one past the last one used, k+3 in the example
                        // above. With an empty array nothing is inserted, but the starting code k
                        // is still written.
                        sMensajeError = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta247(), sCodigoControl);
                        objSQLComando.CommandText = sMensajeError;

                        if (!EjecutarComando(ref objSQLComando, "Clase: RENMEZO_PR_RetailOne.asmx, " +
                            "Método: ActualizarDatosCertificadoRegalo, " +
                            "Objetivo: Actualizar codigos de control ", sSucursal, out sError))
                            return false;

                        // The commit happens only after every insert and the control-code update
                        // have succeeded.
                        objSQLTransaction.Commit();
                        objSQLConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection odcConexion = new OdbcConnection(sCadenaconexion))
                    {
                        odcSQLComando = new OdbcCommand();
                        odcSQLComando.Connection = odcConexion;

                        odcConexion.Open();

                        odcTransaction = odcConexion.BeginTransaction();
                        odcSQLComando.Transaction = odcTransaction;

                        if (!RegresarCodigoControl(eTablaCodigoControl.CertificadoRegalo, out sCodigoControl, sSucursal, out sError))
                            return false;

                        foreach (string sConsultaCertificado in sConsultasCertificado)
                        {
                            odcSQLComando.CommandText = sConsultaCertificado.Replace("(NULL, NULL, ", "('" + sCodigoControl + "', '" + sCodigoControl + "', ");

                            if (!EjecutarComandoHANA(ref odcSQLComando, "Clase: RENMEZO_PR_RetailOne.asmx, " +
                                "Método: ActualizarDatosCertificadoRegalo, " +
                                "Objetivo: Insertar certificado ", sSucursal, out sError))
                                return false;

                            if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError))
                                return false;
                        }

                        sMensajeError = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta247(), sCodigoControl);
                        odcSQLComando.CommandText = sMensajeError;

                        if (!EjecutarComandoHANA(ref odcSQLComando, "Clase: RENMEZO_PR_RetailOne.asmx, " +
                            "Método: ActualizarDatosCertificadoRegalo, " +
                            "Objetivo: Actualizar codigos de control ", sSucursal, out sError))
                            return false;

                        odcTransaction.Commit();
                        odcConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException Exc)
            {
                sError = Exc.ToString();
                GuardarError(Exc.ToString(), sSucursal);
                return false;
            }
            catch (Exception Exc)
            {
                sError = Exc.ToString();
                GuardarError(Exc.ToString(), sSucursal);
                return false;
            }
            finally
            {
                objSQLComando = null;
                objSQLTransaction = null;
            }
        }
        #endregion

        #region MÉTODOS WEB : VALIDAR EXISTENCIA CERTIFICADOS


        /// <summary>
        /// Método Web que tiene la finalidad de validar si los certificados existen o no.
        /// </summary>
        /// <param name="sCertificados">Arreglo de certificados a validar.</param>
        /// <param name="sCertificadosExistentes">Arreglo de certificados que existen.</param>
        /// <param name="">Si todo fue correctamente.</param>
        [WebMethod]
        public bool ValidarExistenciaCertificados(string sCertificados, string sSucursal, out string[] sCertificadosExistentes, out string sError)
        {
            string sConsulta = string.Empty;
            int iContador = 0;

            // This stays null unless the query returns rows.
            sCertificadosExistentes = null;

            try
            {
                sError = string.Empty;

                // sCertificados is inserted into the query exactly as received. The caller must
                // pass it already formatted as the query template expects.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4700004(), sCertificados);

                using (System.Data.DataTable oTabla = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (oTabla == null)
                        return false;

                    if (oTabla.Rows.Count > 0)
                    {
                        sCertificadosExistentes = new string[oTabla.Rows.Count];

                        foreach (DataRow oRenglon in oTabla.Rows)
                        {
                            sCertificadosExistentes[iContador] = oRenglon["Certificado"].ToString();
                            iContador++;
                        }

                        // This returns false when at least one certificate already exists, and
                        // sCertificadosExistentes then lists them. A true result means none exist.
                        // An error also returns false, but with a null array and a non-empty
                        // sError.
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }

        #endregion
        /// <summary>
        /// Método que tiene la finalidad de validar el cobro de una factura anticipo.
        /// </summary>
        /// <param name="sSucursal">Cadena que contiene la sucursal a la que se hará la conexión.</param>
        /// <param name="sFolio">Cadena que contiene el folio de la factura anticipo.</param>
        /// <param name="sError">Cadena que contiene error.</param>
        [WebMethod]
        public bool ValidarEstadoFacturaAnticipo(string sSucursal, string sFolio, out string sError)
        {
            string sConsulta = string.Empty;

            try
            {
                sError = string.Empty;
                // A null sFolio throws here and ends in the catch, which returns false.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900122(), sFolio.Replace("'", "''") );

                using (System.Data.DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    //SE VALIDA QUE EXISTA AL MENOS UN REGISTRO
                    if (oDatos == null || oDatos.Rows.Count == 0)
                    {
                        //SE ASIGNA EL CÓDIGO DE ERROR
                        sError = "271025";
                        return false;
                    }
                    // Any applied amount other than zero rejects the invoice with 39367. A null
                    // amount makes the conversion throw and ends in the catch.
                    if (Convert.ToDouble(oDatos.Rows[0]["MontoAplicado"]) != 0)
                    {
                        sError = "39367";
                        return false;
                    }
                        
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                // This catch returns the error text without calling GuardarError.
                return false;
            }
        }
    }
}
