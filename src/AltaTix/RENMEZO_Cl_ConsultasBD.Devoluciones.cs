/*
 * Builds the SQL text for looking up sales, their detail lines, invoice data and branch or
 * configuration settings. Each method returns a query string with positional placeholders such as
 * {0} and {1}, which callers fill in before running it. Some methods choose between two dialects
 * using the shared static TipoBD: the SQL Server form uses ISNULL and + for concatenation, and the
 * other form uses IFNULL and ||. Every method wraps its work in the same try/catch: it logs the
 * exception text through GuardarError and returns an empty string, so callers should treat "" as
 * "no query available".
 */
using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Web.Configuration;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Counts the detail lines of sale folio {0} whose warehouse has U_RENMEZO_01ALMACENCOLEC
        /// set to 'Y' and is not among the active warehouses linked to branch code {1}. A result of
        /// 0 means each flagged warehouse on the sale belongs to that branch. Example: two flagged
        /// lines, one in a linked active warehouse, gives 1.
        /// </summary>
        public static string RegresarConsulta49()
        {
            // Only the return statement sits inside the try. If anything in it throws, the catch
            // logs the full exception and returns "", the same failure value used throughout this
            // class.
            try
            {
                return @"SELECT COUNT(B.""U_RENMEZO_01ALMACENCOLEC"") ""Contar"" FROM ""@RENMEZO_01VENTADETALLE"" A JOIN ""OWHS"" B ON (A.""U_RENMEZO_ALMACEN"" = B.""WhsCode"") WHERE A.""U_RENMEZO_FOLIO"" = '{0}' AND B.""U_RENMEZO_01ALMACENCOLEC"" = 'Y' AND B.""WhsCode"" NOT IN (SELECT Z.U_RENMEZO_CODIGOALMACEN FROM ""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""Code"" = '{1}' AND Z.""U_RENMEZO_ACTIVO"" = 'Y')";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the U_RENMEZO_FACTURA value of the sale whose Name equals {0}. No row comes back
        /// when no sale has that Name.
        /// </summary>
        public static string RegresarConsulta50()
        {
            try
            {
                return @"SELECT A.""U_RENMEZO_FACTURA"" ""Factura"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""Name"" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// The single placeholder {0} appears three times, so one folio argument is matched against
        /// the sale, counter and credit folio columns at once. Comentarios is a constant empty
        /// string, which keeps that column present in the result.
        /// </summary>
        public static string RegresarConsulta51()
        {
            try
            {
                return @"SELECT A.""U_RENMEZO_NOMBRE"" ""Nombre"", A.""U_RENMEZO_RFC"" ""RFC"", '' ""Comentarios"", A.""U_RENMEZO_CALLE"" ""Calle"", A.""U_RENMEZO_COLONIA"" ""Colonia"", A.""U_RENMEZO_CIUDAD"" ""Ciudad"", A.""U_RENMEZO_DELMUN"" ""DelegacionMunicipio"", A.""U_RENMEZO_NUMINTFISCAL"" ""NumIntFis"", A.""U_RENMEZO_NUMEXTFISCAL"" ""NumExtFis"", A.""U_RENMEZO_NUMINTENTREGA"" ""NumIntEnt"", A.""U_RENMEZO_NUMEXTENTREGA"" ""NumExtEnt"", A.""U_RENMEZO_CP"" ""CodigoPostal"", A.""U_RENMEZO_PAIS"" ""Pais"", A.""U_RENMEZO_ESTADO"" ""Estado"", A.""U_RENMEZO_FECHA"" ""Fecha"", A.""U_RENMEZO_HORA"" ""Hora"", A.""U_RENMEZO_CALLEENTREGA"" ""CalleEntrega"", A.""U_RENMEZO_COLONIAENTREGA"" ""ColoniaEntrega"", A.""U_RENMEZO_CIUDADENTREGA"" ""CiudadEntrega"", A.""U_RENMEZO_DELMUNENTREGA"" ""DelegacionMunicipioEntrega"", A.""U_RENMEZO_CPENTREGA"" ""CodigoPostalEntrega"", A.""U_RENMEZO_PAISENTREGA"" ""PaisEntrega"", A.""U_RENMEZO_ESTADOENTREGA"" ""EstadoEntrega"", A.""U_RENMEZO_IDENTIFISCAL2"" ""IdentificadorFiscal2"", A.""U_RENMEZO_LUGEXPEDICION"" ""LugarExpedicion"", A.""U_RENMEZO_METODOPAGO"" ""MetodoPago"", A.""U_RENMEZO_NUMCUENTAPAGO"" ""NumeroCuentaPago"", A.""U_RENMEZO_REGIMENFISCAL"" ""RegimenFiscal"", A.""U_RENMEZO_CFDIUSOCFDI"" ""UsoCFDICliente"" FROM ""@RENMEZO_01FACTURA"" A WHERE (A.""U_RENMEZO_FOLIOVENTA"" = '{0}' OR A.""U_RENMEZO_FOLIOMOSTRADOR"" = '{0}' OR A.""U_RENMEZO_FOLIOCREDITO"" = '{0}') ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads the customer group and its two related flags from the branch row whose Code is
        /// {0}. Callers get no row when the branch code is unknown.
        /// </summary>
        public static string RegresarConsulta52()
        {
            try
            {
                return @"SELECT A.""U_RENMEZO_GRUPOCLIENTES"" ""GrupoClientes"", A.""U_RENMEZO_USARGRUPOCLIEN"" ""FiltrarGrupoClientes"", A.""U_RENMEZO_VALIDARFCGRUPO"" ""ValidarRFCGrupo"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the sale header only when its type passes a per-type rule. CA and ED need status
        /// 'A'; CR needs status 'A' and Factura 'Y'; DO and FA always pass. Example: a CR sale with
        /// status 'A' and Factura 'N' makes the CASE yield 0, so no row is returned. The two
        /// branches differ only in ISNULL versus IFNULL.
        /// </summary>
        public static string RegresarConsulta53()
        {
            string vlsQuery = "";
            try
            {
                // Any TipoBD value other than SQLServer falls to the IFNULL form below.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    vlsQuery = @"SELECT A.""U_RENMEZO_TIPO"" ""Tipo"", A.""U_RENMEZO_FOLIODESTINO"" ""FolioDestino"", A.""U_RENMEZO_STATUS"" ""Estatus"", A.""U_RENMEZO_FARESERVA"" ""FacturaReserva"", ISNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"", A.""U_RENMEZO_FACTURA"" ""Factura"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""U_RENMEZO_TIPO"" IN ('CA','CR','DO','FA', 'ED') AND 1 = CASE WHEN A.""U_RENMEZO_TIPO"" = 'CA' AND A.""U_RENMEZO_STATUS"" = 'A' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'DO' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'CR' AND A.""U_RENMEZO_STATUS"" = 'A' AND A.""U_RENMEZO_FACTURA"" = 'Y' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'FA' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'ED' AND A.""U_RENMEZO_STATUS"" = 'A'  THEN 1 ELSE 0 END AND A.""Name"" = '{0}'";
                }
                else
                {
                    vlsQuery = @"SELECT A.""U_RENMEZO_TIPO"" ""Tipo"", A.""U_RENMEZO_FOLIODESTINO"" ""FolioDestino"", A.""U_RENMEZO_STATUS"" ""Estatus"", A.""U_RENMEZO_FARESERVA"" ""FacturaReserva"", IFNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"", A.""U_RENMEZO_FACTURA"" ""Factura"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""U_RENMEZO_TIPO"" IN ('CA','CR','DO','FA', 'ED') AND 1 = CASE WHEN A.""U_RENMEZO_TIPO"" = 'CA' AND A.""U_RENMEZO_STATUS"" = 'A' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'DO' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'CR' AND A.""U_RENMEZO_STATUS"" = 'A' AND A.""U_RENMEZO_FACTURA"" = 'Y' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'FA' THEN 1 WHEN A.""U_RENMEZO_TIPO"" = 'ED' AND A.""U_RENMEZO_STATUS"" = 'A'  THEN 1 ELSE 0 END AND A.""Name"" = '{0}'";
                }

                return vlsQuery;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta54()
        {
            try
            {
                return @"SELECT A.""Code"" ""Codigo"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""U_RENMEZO_STATUS"" = 'A' AND A.""Name"" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Totals the ordered quantity and the verified quantity over all lines of folio {0},
        /// counting a NULL verified quantity as 0. Example: lines with quantities 3 and 2 and
        /// verified values 3 and NULL give Cantidad 5 and CantidadVeri 3. A folio with no lines
        /// returns one row with both sums NULL.
        /// </summary>
        public static string RegresarConsulta55()
        {
            string vlsQuery = "";

            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // This branch leaves the aliases unquoted, while the other branch quotes them
                    // so their case is kept exactly as written.
                    vlsQuery = @"SELECT SUM(A.""U_RENMEZO_CANTIDAD"") Cantidad, SUM(ISNULL(A.""U_RENMEZO_CANTIDADVERI"",0)) CantidadVeri FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}'";
                }
                else
                {
                    vlsQuery = @"SELECT SUM(A.""U_RENMEZO_CANTIDAD"") ""Cantidad"", SUM(IFNULL(A.""U_RENMEZO_CANTIDADVERI"",0)) ""CantidadVeri"" FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}'";
                }

                return vlsQuery;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Takes {0} as a cutoff date and {1} as the sale Name. VentaCaduca is 'N' when the sale
        /// date is on or after the cutoff and 'Y' when it is earlier. Customer RFC and name come
        /// from the invoice table when a matching invoice row exists, and otherwise from OCRD.
        /// Missing numeric values default to 0, the exchange rate defaults to 1.00 and Grupo
        /// defaults to -1.
        /// </summary>
        public static string RegresarConsulta56()
        {
            string vlsQuery = "";

            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // OCRD and the station table are inner joins, so a sale whose customer or
                    // station row is missing returns nothing. Seller, currency and invoice are
                    // left joins and keep the row. The invoice join matches on any of three folio
                    // columns, so it yields one row per matching invoice record. Moneda is NULL
                    // when no currency matches, because concatenating NULL gives NULL.
                    vlsQuery = @"SELECT A.""U_RENMEZO_VENDEDOR"" Vendedor, B.""SlpName"" NombreVendedor, ISNULL(F.""U_RENMEZO_RFC"" ,C.""LicTradNum"") Cliente, ISNULL(F.""U_RENMEZO_NOMBRE"", C.""CardName"") NombreCliente, A.""U_RENMEZO_FECHA"" Fecha, A.""U_RENMEZO_ESTACION"" + ' - ' + D.""Name"" EstacionOrigen, A.""U_RENMEZO_CLIENTE"" CodigoCliente, ISNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) DescuentoPorcentaje, ISNULL(C.""GroupCode"", -1) Grupo, A.""U_RENMEZO_TIPO"" Tipo, A.""U_RENMEZO_AUTORIZADO"" Autorizado, A.""U_RENMEZO_MONEDA"" + '-' + E.""CurrName"" Moneda, ISNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) TipoCambio, ISNULL(A.""U_RENMEZO_PORCENTA1PERCE"",0) Porcentaje1Percepcion, ISNULL(A.""U_RENMEZO_PORCENTA2PERCE"",0) Porcentaje2Percepcion, ISNULL(A.""U_RENMEZO_IMPORTE1PERCEP"",0) Importe1Percepcion, ISNULL(A.""U_RENMEZO_IMPORTE2PERCEP"",0) Importe2Percepcion, ISNULL(A.""U_RENMEZO_ALIANZACOMER"",'') AlianzaComercial, ISNULL(A.""U_RENMEZO_FOLIOALIANZA"",'') AlianzaComercialFolio, ISNULL(A.""U_RENMEZO_REPRVENTASENC1"",'') RepresentanteVentas1, ISNULL(A.""U_RENMEZO_REPRVENTASENC2"",'') RepresentanteVentas2, ISNULL(A.""U_RENMEZO_REPRVENTASENC3"",'') RepresentanteVentas3, ISNULL(A.""U_RENMEZO_REPRVENTASENC4"",'') RepresentanteVentas4, ISNULL(A.""U_RENMEZO_REPRVENTASENC5"",'') RepresentanteVentas5, A.""U_RENMEZO_TIPOSUBDOC"" TipoSubdocumento, ISNULL(A.""U_RENMEZO_TOTALNETO"",0) TotalADevolver, CASE WHEN A.U_RENMEZO_FECHA >= '{0}' THEN 'N' ELSE 'Y' END VentaCaduca FROM ""@RENMEZO_01VENTA"" A LEFT JOIN ""OSLP"" B ON(A.""U_RENMEZO_VENDEDOR"" = B.""SlpCode"") JOIN ""OCRD"" C ON(A.""U_RENMEZO_CLIENTE"" = C.""CardCode"") JOIN ""@RENMEZO_01ESTTRABAJO"" D ON(A.""U_RENMEZO_ESTACION"" = D.""Code"") LEFT JOIN ""OCRN"" E ON (E.""CurrCode"" = A.""U_RENMEZO_MONEDA"") LEFT JOIN ""@RENMEZO_01FACTURA"" F ON (A.""Name"" = F.""U_RENMEZO_FOLIOMOSTRADOR"" OR A.""Name"" = F.""U_RENMEZO_FOLIOVENTA"" OR A.""Name"" = F.""U_RENMEZO_FOLIOCREDITO"") WHERE A.""Name"" = '{1}'";
                }
                else
                {
                    vlsQuery = @"SELECT A.""U_RENMEZO_VENDEDOR"" ""Vendedor"", B.""SlpName"" ""NombreVendedor"", IFNULL(F.""U_RENMEZO_RFC"" ,C.""LicTradNum"") Cliente, IFNULL(F.""U_RENMEZO_NOMBRE"", C.""CardName"") ""NombreCliente"", A.""U_RENMEZO_FECHA"" ""Fecha"", A.""U_RENMEZO_ESTACION"" || ' - ' || D.""Name"" ""EstacionOrigen"", A.""U_RENMEZO_CLIENTE"" ""CodigoCliente"", IFNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"", IFNULL(C.""GroupCode"", -1) ""Grupo"", A.""U_RENMEZO_TIPO"" ""Tipo"", A.""U_RENMEZO_AUTORIZADO"" ""Autorizado"", A.""U_RENMEZO_MONEDA"" || '-' || E.""CurrName"" ""Moneda"", IFNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) ""TipoCambio"", IFNULL(A.""U_RENMEZO_PORCENTA1PERCE"",0) ""Porcentaje1Percepcion"", IFNULL(A.""U_RENMEZO_PORCENTA2PERCE"",0) ""Porcentaje2Percepcion"", IFNULL(A.""U_RENMEZO_IMPORTE1PERCEP"",0) ""Importe1Percepcion"", IFNULL(A.""U_RENMEZO_IMPORTE2PERCEP"",0) ""Importe2Percepcion"", IFNULL(A.""U_RENMEZO_ALIANZACOMER"",'') ""AlianzaComercial"", IFNULL(A.""U_RENMEZO_FOLIOALIANZA"",'') ""AlianzaComercialFolio"", IFNULL(A.""U_RENMEZO_REPRVENTASENC1"",'') ""RepresentanteVentas1"", IFNULL(A.""U_RENMEZO_REPRVENTASENC2"",'') ""RepresentanteVentas2"", IFNULL(A.""U_RENMEZO_REPRVENTASENC3"",'') ""RepresentanteVentas3"", IFNULL(A.""U_RENMEZO_REPRVENTASENC4"",'') ""RepresentanteVentas4"", IFNULL(A.""U_RENMEZO_REPRVENTASENC5"",'') ""RepresentanteVentas5"", A.""U_RENMEZO_TIPOSUBDOC"" ""TipoSubdocumento"", IFNULL(A.""U_RENMEZO_TOTALNETO"",0) ""TotalADevolver"", CASE WHEN A.U_RENMEZO_FECHA >= '{0}' THEN 'N' ELSE 'Y' END ""VentaCaduca"" FROM ""@RENMEZO_01VENTA"" A LEFT JOIN ""OSLP"" B ON(A.""U_RENMEZO_VENDEDOR"" = B.""SlpCode"") JOIN ""OCRD"" C ON(A.""U_RENMEZO_CLIENTE"" = C.""CardCode"") JOIN ""@RENMEZO_01ESTTRABAJO"" D ON(A.""U_RENMEZO_ESTACION"" = D.""Code"") LEFT JOIN ""OCRN"" E ON (E.""CurrCode"" = A.""U_RENMEZO_MONEDA"") LEFT JOIN ""@RENMEZO_01FACTURA"" F ON (A.""Name"" = F.""U_RENMEZO_FOLIOMOSTRADOR"" OR A.""Name"" = F.""U_RENMEZO_FOLIOVENTA"" OR A.""Name"" = F.""U_RENMEZO_FOLIOCREDITO"") WHERE A.""Name"" = '{1}'";
                }

                return vlsQuery;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns one row per non-advance line of folio {0}, marked 'Y' when its quantity is
        /// negative. The caller can look for any 'Y' to detect negative lines.
        /// </summary>
        public static string RegresarConsulta57()
        {
            try
            {
                return @"SELECT CASE WHEN A.""U_RENMEZO_CANTIDAD"" < 0 THEN 'Y' ELSE 'N' END ""PartidaNegativa"" FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}' AND A.""U_RENMEZO_ANTICIPO"" = 'N'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Net quantity is total U_RENMEZO_CANTIDAD minus total U_RENMEZO_CANTIDADAB over the
        /// folio's lines. Example: quantities 6 and 4 with CANTIDADAB values 1 and 3 give 10 − 4 =
        /// 6. SUM skips NULLs, and a folio with no lines yields NULL.
        /// </summary>
        public static string RegresarConsulta58()
        {
            try
            {
                return @"SELECT (SUM(A.""U_RENMEZO_CANTIDAD"") - SUM(A.""U_RENMEZO_CANTIDADAB"")) ""Cantidad"" FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads one setting, U_RENMEZO_ARTICULOCDR, from the configuration row whose Code is fixed
        /// at '1'. This method takes no placeholder.
        /// </summary>
        public static string RegresarConsulta59()
        {
            try
            {
                return @"SELECT A.""U_RENMEZO_ARTICULOCDR"" ""ArticuloCR"" FROM ""@RENMEZO_01CONFIGURACION"" A WHERE A.""Code"" = '1'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
