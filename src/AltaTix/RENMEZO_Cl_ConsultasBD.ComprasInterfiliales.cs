/*
 * Builds SQL text for purchase, sales, transfer, down-payment and folio-control lookups, and
 * returns each statement as a plain string without running it. Where SQL Server and HANA syntax
 * differ, the dialect is chosen from RENMEZO_Cl_ConsultasBD.TipoBD. Every returned statement is a
 * template: its {n} slots must be filled before execution, and the position of each slot in the
 * text fixes what it must hold. Nullable columns get a fallback through the function name in
 * FuncionEsNulo, and caption or branch text is passed through EscaparTexto before it is embedded.
 * Most builders catch exceptions, log them through RENMEZO_SW_RetailOne.GuardarError and return an
 * empty string, so empty text signals failure.
 */
using System;

namespace AltaTix
{
    /// <summary>
    /// Clase apara consultas
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        #region Metodos

        #region Consultas

        /// <summary>
        /// Regresa la consulta 4000010
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4000010()
        {
            // Two SELECTs joined by UNION list sales folios from @RENMEZO_01VENTA whose OPRQ
            // request is not closed. The first half covers requests already copied into a purchase
            // order that is not closed, with Documento set to the OPOR DocEntry. The second covers
            // requests with no open POR1 line whose BaseRef equals the request DocNum, with
            // Documento set to the OPRQ DocEntry. The same {0} is appended after AND in both
            // halves, so it must be a complete boolean condition over aliases both halves share.
            try
            {
                // Holds the dialect-specific date column. Both branches render C.DocDate as
                // day/month/year text under the alias Fecha, and the trailing comma lets the fixed
                // column list continue after it.
                string sConsultaArea = string.Empty;
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    // Style 103 of CONVERT is the dd/mm/yyyy format in SQL Server.
                    sConsultaArea = "CONVERT(VARCHAR(10), C.\"DocDate\", 103) \"Fecha\", ";
                }
                else
                {
                    // For HANA, TO_VARCHAR with an explicit pattern produces the same
                    // day/month/year text.
                    sConsultaArea = "TO_VARCHAR(C.\"DocDate\", 'dd/mm/YYYY') \"Fecha\", ";
                }

                // Total takes G.DocTotal when the sales order currency equals MainCurncy read from
                // OADM, and G.DocTotalFC otherwise. The GROUP BY in the first half collapses the
                // several POR1 lines of one purchase order into a single row. UNION, not UNION
                // ALL, drops rows that come out identical in both halves.
                return @"SELECT     A.""Name"" ""Folio"",            A.""U_RENMEZO_CLIENTE"" ""CodigoCliente"",            B.""CardName"" ""NombreCliente"", " 
                                      + sConsultaArea + 
@"           E.""Comments"" ""Comentarios"",            E.""DocEntry"" ""Documento"",            F.""CurrName"" ""Moneda"",            CASE WHEN G.""DocCur"" = (SELECT OA.""MainCurncy"" FROM OADM OA)            THEN G.""DocTotal""            ELSE G.""DocTotalFC""            END ""Total"" FROM       ""@RENMEZO_01VENTA"" A JOIN       OCRD B ON (A.""U_RENMEZO_CLIENTE"" = B.""CardCode"") JOIN       OPRQ C ON (A.""Name"" = C.""U_RENMEZO_01FOLIORETAIL1"") JOIN       POR1 D ON (C.""DocEntry"" = D.""BaseEntry"") JOIN       OPOR E ON (D.""DocEntry"" = E.""DocEntry"") LEFT JOIN  OCRN F ON (F.""CurrCode"" = A.""U_RENMEZO_MONEDA"") JOIN       ORDR G ON (A.""Name"" = G.""NumAtCard"") WHERE      E.""DocStatus"" <> 'C' AND {0} GROUP BY   A.""Name"", A.""U_RENMEZO_CLIENTE"", B.""CardName"", C.""DocDate"", E.""Comments"", E.""DocEntry"", F.""CurrName"", G.""DocTotal"", G.""DocTotalFC"", G.""DocCur""  UNION SELECT     A.""Name"" ""Folio"",            A.""U_RENMEZO_CLIENTE"" ""CodigoCliente"",            B.""CardName"" ""NombreCliente"", " + sConsultaArea + 
@"           C.""Comments"" ""Comentarios"",            C.""DocEntry"" ""Documento"",            F.""CurrName"" ""Moneda"",            CASE WHEN G.""DocCur"" = (SELECT OA.""MainCurncy"" FROM OADM OA)            THEN G.""DocTotal""            ELSE G.""DocTotalFC""            END ""Total"" FROM       ""@RENMEZO_01VENTA"" A JOIN       OCRD B ON (A.""U_RENMEZO_CLIENTE"" = B.""CardCode"") JOIN       OPRQ C ON (A.""Name"" = C.""U_RENMEZO_01FOLIORETAIL1"") LEFT JOIN  OCRN F ON (F.""CurrCode"" = A.""U_RENMEZO_MONEDA"") JOIN       ORDR G ON (A.""Name"" = G.""NumAtCard"") WHERE      C.""DocNum"" NOT IN ( SELECT Z.""BaseRef"" FROM POR1 Z WHERE C.""DocNum"" = Z.""BaseRef"" AND Z.""LineStatus"" <> 'C') AND        C.""DocStatus"" <> 'C' AND {0} ";
            }
            catch (Exception x)
            {
                // On any exception the text is logged and an empty string returned instead of SQL.
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta300003
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta300003()
        {
            // Lists item, description and quantity of the lines of purchase order {0}, provided
            // the order is not closed. Each line is paired with the ship-to address in RDR12 of
            // the sales order whose NumAtCard equals the order's U_RENMEZO_01FOLIORETAIL1.
            string sConsulta = String.Empty;
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    // SQL Server concatenates with +. The eight address parts are joined in the
                    // order street, number, block, county, city, zip code, state and country, each
                    // separated by a comma and a space.
                    sConsulta = @"           G.""StreetS"" + ', ' + G.""StreetNoS"" + ', ' + G.""BlockS"" + ', ' + G.""CountyS"" + ', ' +            G.""CityS"" + ', ' + G.""ZipCodeS"" + ', ' + G.""StateS"" + ', ' + G.""CountryS"" ""Direccion"" ";
                }
                else
                {
                    // HANA uses the || operator, and the outer parentheses keep the whole chain as
                    // one expression under the Direccion alias.
                    sConsulta = @"           (G.""StreetS"" || ', ' || G.""StreetNoS"" || ', ' || G.""BlockS"" || ', ' || G.""CountyS"" || ', ' || " + 
                                @"            G.""CityS"" || ', '|| G.""ZipCodeS"" || ', ' || G.""StateS"" || ', '|| G.""CountryS"") ""Direccion"" ";
                }
                // sConsulta ends with a space, so FROM does not run into the Direccion alias.
                return @"SELECT     D.""ItemCode"" ""Codigo"",            D.""Dscription"" ""Descripcion"",            D.""Quantity"" ""Cantidad"", " + sConsulta + @"FROM       POR1 D JOIN       OPOR E ON (D.""DocEntry"" = E.""DocEntry"") JOIN       ORDR F ON (E.""U_RENMEZO_01FOLIORETAIL1"" = F.""NumAtCard"") JOIN       RDR12 G ON (F.""DocEntry"" = G.""DocEntry"") WHERE      E.""DocStatus"" <> 'C' AND        E.""DocEntry"" = {0}";
            }
            catch (Exception x)
            {
                // If building the text throws, the exception message itself is returned in place
                // of SQL and nothing is logged.
                return x.Message;
            }
        }

        /// <summary>
        /// Regresa la consulta 300004
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta300004()
        {
            // Uses the same address columns as RegresarConsulta300003, but the lines come from
            // purchase request {0} in OPRQ/PRQ1. No document status filter is applied here, so
            // closed requests are listed as well.
            string sConsulta = String.Empty;
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sConsulta = @"           G.""StreetS"" + ', ' + G.""StreetNoS"" + ', ' + G.""BlockS"" + ', ' + G.""CountyS"" + ', ' +            G.""CityS"" + ', ' + G.""ZipCodeS"" + ', ' + G.""StateS"" + ', ' + G.""CountryS"" ""Direccion"" ";
                }
                else
                {
                    sConsulta = @"           (G.""StreetS"" || ', ' || G.""StreetNoS"" || ', ' || G.""BlockS"" || ', ' || G.""CountyS"" || ', ' || " + 
                                @"            G.""CityS"" || ', '|| G.""ZipCodeS"" || ', ' || G.""StateS"" || ', '|| G.""CountryS"") ""Direccion"" ";
                }
                return @"SELECT     D.""ItemCode"" ""Codigo"",            D.""Dscription"" ""Descripcion"",            D.""Quantity"" ""Cantidad"", " + sConsulta + @"FROM       OPRQ C JOIN       PRQ1 D ON (C.""DocEntry"" = D.""DocEntry"") JOIN       ORDR F ON (C.""U_RENMEZO_01FOLIORETAIL1"" = F.""NumAtCard"") JOIN       RDR12 G ON (F.""DocEntry"" = G.""DocEntry"") WHERE      C.""DocEntry"" = {0}";
            }
            catch (Exception x)
            {
                // As in RegresarConsulta300003, a failure returns the exception message rather
                // than an empty string.
                return x.Message;
            }
        }

        /// <summary>
        /// Regresa la consulta 2700001
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta2700001()
        {
            // Counts control-folio rows for folio {0} and type {1}; a nonzero count shows the pair
            // is already recorded. Both slots sit inside quotes, so bare values are expected.
            return @"SELECT         COUNT(A.U_RENMEZO_FOLIO) Cuenta FROM           ""@RENMEZO_01CONTROLFOLIO"" A WHERE          A.U_RENMEZO_FOLIO = '{0}' AND A.U_RENMEZO_TIPO = '{1}' ";
        }

        /// <summary>
        /// Regresa la consulta 4700009
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4700009()
        {
            // Set-based form of RegresarConsulta2700001. {0} and {1} are placed inside IN lists
            // without surrounding quotes, so each must already be a comma-separated list of quoted
            // literals, for example 'F1','F2'. Only folios that exist come back, which tells the
            // caller which of its folios are recorded.
            return @"SELECT A.U_RENMEZO_FOLIO ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE A.U_RENMEZO_FOLIO IN ({0}) AND A.U_RENMEZO_TIPO IN ({1})";
        }

        /// <summary>
        /// Regresa la consulta 3900073: estado de las partidas del pedido de la venta.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900073()
        {
            // Returns every line of the sales order whose NumAtCard equals {0}, with LineStatus
            // exposed as StatusPartida. Rows are sorted by LineNum, so they come back in document
            // line order.
            try
            {
                return @"SELECT     B.""LineNum"" ""Partida"",            B.""ItemCode"" ""Articulo"",            B.""Quantity"" ""Cantidad"",            B.""LineStatus"" ""StatusPartida"" FROM       ""ORDR"" A JOIN       ""RDR1"" B ON (A.""DocEntry"" = B.""DocEntry"") WHERE      A.""NumAtCard"" = '{0}' ORDER BY   B.""LineNum"" ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900103: traspasos pendientes por recibir en la sucursal.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900103()
        {
            try
            {
                // Selects transfers addressed to branch {0} with TIPO 'S', STATUS 'A' and
                // INSTANCIA 1, ordered by date and then by folio. The LEFT JOIN keeps a transfer
                // whose origin code has no @RENMEZO_01SUCURSAL row; in that case
                // NombreSucursalOrigen is NULL.
                return @"SELECT     T.U_RENMEZO_FOLIO ""Folio"",            T.U_RENMEZO_SUCURSAL ""SucursalOrigen"",            S.""Name"" ""NombreSucursalOrigen"",            T.U_RENMEZO_DESTINO ""Destino"",            T.U_RENMEZO_FECHA ""Fecha"",            T.U_RENMEZO_FECHASALIDA ""FechaSalida"",            T.U_RENMEZO_HORASALIDACADE ""HoraSalida"",            T.U_RENMEZO_COMENTARIO ""Comentarios"",            T.U_RENMEZO_STATUS ""Estado"" FROM       ""@RENMEZO_01TRASPASO"" T LEFT JOIN  ""@RENMEZO_01SUCURSAL"" S ON (T.U_RENMEZO_SUCURSAL = S.""Code"") WHERE      T.U_RENMEZO_DESTINO = '{0}'            AND T.U_RENMEZO_TIPO = 'S'            AND T.U_RENMEZO_STATUS = 'A'            AND T.U_RENMEZO_INSTANCIA = 1 ORDER BY   T.U_RENMEZO_FECHA, T.U_RENMEZO_FOLIO ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900104: datos del lote de un artículo a sincronizar.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900104()
        {
            try
            {
                // Reads the OBTN batch row for item {0} and batch number {1} (DistNumber). Both
                // slots are quoted, and no row comes back when the pair does not exist.
                return @"SELECT     A.""ItemCode"" ""ItemCode"",            A.""SysNumber"" ""SysNumber"",            A.""DistNumber"" ""DistNumber"",            A.""MnfSerial"" ""MnfSerial"",            A.""LotNumber"" ""LotNumber"",            A.""ExpDate"" ""ExpDate"",            A.""MnfDate"" ""MnfDate"",            A.""InDate"" ""InDate"",            A.""Location"" ""Location"",            A.""Notes"" ""Notes"" FROM       ""OBTN"" A WHERE      A.""ItemCode"" = '{0}'            AND A.""DistNumber"" = '{1}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900105: factura de la filial proveedora y la orden de compra que referencia.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900105()
        {
            try
            {
                // Returns the invoices whose NumAtCard equals {0}, newest DocEntry first, so the
                // first row is the latest. NumeroDocumento is the highest DocEntry of an open OPOR
                // whose NumAtCard, or whose DocNum cast to text, equals the invoice's
                // U_RENMEZO_01REFERENCIAR1. With no such order the MAX is NULL and the coalescing
                // turns it into 0. A NULL reference gives an empty FolioOrdeCompra.
                return @"SELECT     A.""DocStatus"" ""Estatus"",            A.""CardCode"" ""Cliente"",            " + FuncionEsNulo + @"(A.""U_RENMEZO_01REFERENCIAR1"", '') ""FolioOrdeCompra"",            " + FuncionEsNulo + @"((SELECT MAX(P.""DocEntry"") FROM ""OPOR"" P WHERE P.""DocStatus"" = 'O' AND (P.""NumAtCard"" = A.""U_RENMEZO_01REFERENCIAR1"" OR CAST(P.""DocNum"" AS NVARCHAR(20)) = A.""U_RENMEZO_01REFERENCIAR1"")), 0) ""NumeroDocumento"" FROM       ""OINV"" A WHERE      A.""NumAtCard"" = '{0}' ORDER BY   A.""DocEntry"" DESC ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900106: estructura de la orden de compra interfilial para generar la factura por compra.
        /// </summary>
        /// <param name="iVersionSAP">Versión del SAP Business One.</param>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900106(int iVersionSAP)
        {
            // Builds a line-level view of open purchase order {1} for supplier {3}, with one row
            // per line that still has open quantity, ordered by LineNum. {0} is a currency code
            // compared with the order and line currencies to choose local or foreign amounts. {2}
            // is a branch Code whose active warehouses limit the lines, unless the order has
            // U_RENMEZO_01RETAILONE = 'Y', in which case every open line is kept.
            string sConsulta = "";
            string sEsNulo = "";
            try
            {
                // Read once and reused through the whole concatenation, so every coalescing call
                // in the statement uses the same function name.
                sEsNulo = FuncionEsNulo;

                // Documento is the @RENMEZO_01COMPRA Name for flagged orders, falling back to
                // NumAtCard, and DocNum as text for all others. Each POR3 subquery takes one
                // expense row of order {1}. GastosBruto and GastosNeto pick LineTotal plus LineVat
                // or TotalFrgn plus LineVatF according to the currency, and default to 0 when
                // there is no expense row. IndicadorImpuesto falls back to the supplier VatGroup.
                // TasaImpuesto falls back to that group's OSTC rate, and then to 0.
                sConsulta = "SELECT CASE WHEN O.\"U_RENMEZO_01RETAILONE\" = 'Y' THEN " + sEsNulo + "(C.\"Name\", O.\"NumAtCard\") ELSE CAST(O.\"DocNum\" AS NVARCHAR(20)) END \"Documento\", " +
                            "O.\"DocEntry\" \"DocEntry\", " +
                            "O.\"Confirmed\" \"Autorizado\", " +
                            "CASE O.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
                            "O.\"CardCode\" \"Proveedor\", " +
                            "O.\"GroupNum\" \"CondicionCredito\", " +
                            "(SELECT TOP 1 G.\"ExpnsCode\" FROM \"POR3\" G WHERE G.\"DocEntry\" = {1}) \"ConceptoGastos\", " +
                            sEsNulo + "((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"POR3\" G WHERE G.\"DocEntry\" = {1}),0) \"GastosBruto\", " +
                            sEsNulo + "((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + G.\"LineVat\") ELSE (G.\"TotalFrgn\" + G.\"LineVatF\") END FROM \"POR3\" G WHERE G.\"DocEntry\" = {1}),0) \"GastosNeto\", " +
                            "O.\"DocCur\" \"Moneda\", " +
                            sEsNulo + "(O.\"DiscPrcnt\", 0) \"DescuentoPorcentaje\", " +
                            sEsNulo + "((SELECT TOP 1 G.\"TaxCode\" FROM \"POR3\" G WHERE G.\"DocEntry\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", " +
                            sEsNulo + "((SELECT TOP 1 G.\"VatPrcnt\" FROM \"POR3\" G WHERE G.\"DocEntry\" = {1})," + sEsNulo + "(T.\"Rate\",0)) \"TasaImpuesto\", " +
                            "D.\"ItemCode\" \"NumeroArticulo\", " +
                            "D.\"Dscription\" \"Descripcion\", " +
                            "D.\"OpenQty\" \"CantidadAbierta\", " +
                            "D.\"PriceBefDi\" \"PBSD\", " +
                            "CASE WHEN D.\"Price\" < .05 AND " + sEsNulo + "(D.\"DiscPrcnt\", 0) > 0 THEN D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) " +
                            "WHEN ABS(D.\"DiscPrcnt\") <= 0.02 THEN D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) ELSE D.\"Price\" END \"PBCD\", " +
                            "(D.\"PriceBefDi\" * (1 + (" + sEsNulo + "(D.\"VatPrcnt\",0)/100))) \"PNSD\", " +
                            "CASE WHEN D.\"Price\" < .05 AND " + sEsNulo + "(D.\"DiscPrcnt\", 0) > 0 THEN D.\"LineTotal\" / D.\"Quantity\" ELSE D.\"PriceAfVAT\" END \"PNCD\", " +
                            sEsNulo + "(D.\"DiscPrcnt\", 0) \"Descuento\", " +
                            "CASE A.\"VATLiable\" WHEN 'N' THEN 0 ELSE CASE WHEN (CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END) <> '{0}' THEN (D.\"VatSumFrgn\" - " + sEsNulo + "(D.\"VatAppldFC\",0)) ELSE (D.\"VatSum\" - " + sEsNulo + "(D.\"VatAppld\",0)) END END \"Impuesto\", " +
                            "(D.\"PriceAfVAT\" * D.\"OpenQty\") \"Importe\", " +
                            "CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", " +
                            sEsNulo + "((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", " +
                            "D.\"LineNum\" \"NumeroPartida\", " +
                            sEsNulo + "(D.\"FreeTxt\",'') \"ComentariosPartida\", " +
                            "D.\"WhsCode\" \"Almacen\", " +
                            "D.\"TaxCode\" \"IndicadorImpuestoPartida\", " +
                            "CASE " + sEsNulo + "(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE " + sEsNulo + "(A.\"NumInBuy\",1) END \"UnidadCompra\", " +
                            "D.\"UseBaseUn\" \"MedidaInventario\", " +
                            sEsNulo + "(D.\"NumPerMsr\",1) \"CantidadEmpaque\", " +
                            (iVersionSAP < 900000 ? "-1" : sEsNulo + "(D.\"UomEntry\",-1)") + " \"CodigoEmpaque\", " +
                            (iVersionSAP < 900000 ? "''" : sEsNulo + "(D.\"UomCode\",'')") + " \"CodigoEmpaqueDescripcion\", " +
                            sEsNulo + "(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", " +
                            sEsNulo + "(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", " +
                            "O.\"DocRate\" \"TipoCambio\", " +
                            "D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" " +
                            "FROM \"OPOR\" O " +
                            "JOIN \"POR1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") " +
                            "JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") " +
                            "JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") " +
                            "LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") " +
                            "LEFT JOIN \"@RENMEZO_01COMPRA\" C ON (O.\"NumAtCard\" = C.\"Name\") " +
                            "WHERE O.\"DocEntry\" = {1} " +
                            "AND O.\"CardCode\" = '{3}' " +
                            "AND O.\"DocStatus\" = 'O' " +
                            "AND D.\"OpenQty\" > 0 " +
                            "AND (O.\"U_RENMEZO_01RETAILONE\" = 'Y' OR D.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"Code\" = '{2}' AND Z.\"U_RENMEZO_ACTIVO\" = 'Y')) " +
                            "ORDER BY D.\"LineNum\"";

                return sConsulta;
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900107: artículos de la orden de compra (SAP) no incluidos en los datos capturados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900107()
        {
            try
            {
                // Lists open lines of purchase order {0} whose item is not in list {1}, summed per
                // item. CantidadRecibida is fixed at 0, so Diferencia is the negated open
                // quantity: open lines of 3 and 2 give CantidadOrden 5 and Diferencia -5. {1} sits
                // inside NOT IN without quotes, so it must be a comma-separated list of quoted
                // codes.
                return @"SELECT     A.""ItemCode"" ""Articulo"",            B.""ItemName"" ""Descripcion"",            SUM(A.""OpenQty"") ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.""OpenQty"") ""Diferencia"" FROM       ""POR1"" A JOIN       ""OITM"" B ON (A.""ItemCode"" = B.""ItemCode"") WHERE      A.""DocEntry"" = '{0}'            AND A.""OpenQty"" > 0            AND A.""ItemCode"" NOT IN ({1}) GROUP BY   A.""ItemCode"", B.""ItemName"" ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900108: artículos de la orden de compra de otra sucursal (Retail One) no incluidos en los datos capturados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900108()
        {
            try
            {
                // Same result shape as RegresarConsulta3900107, read from the
                // @RENMEZO_01COMPRADETALLE rows of the folio whose @RENMEZO_01COMPRA Name equals
                // the NumAtCard of OPOR {0}. Only rows with a positive U_RENMEZO_CANTIDADAB count,
                // with NULL treated as 0. MAX picks one description because grouping is by item
                // number alone.
                return @"SELECT     A.U_RENMEZO_NUMEROARTICULO ""Articulo"",            MAX(A.U_RENMEZO_DESCRIPCION) ""Descripcion"",            SUM(A.U_RENMEZO_CANTIDADAB) ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.U_RENMEZO_CANTIDADAB) ""Diferencia"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{0}'            AND " + FuncionEsNulo + @"(A.U_RENMEZO_CANTIDADAB, 0) > 0            AND A.U_RENMEZO_NUMEROARTICULO NOT IN ({1}) GROUP BY   A.U_RENMEZO_NUMEROARTICULO ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900109: diferencia de un artículo contra la orden de compra de otra sucursal (Retail One).
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900109()
        {
            try
            {
                // Single-item comparison where {2} is the item code, {1} the OPOR DocEntry and {0}
                // the received quantity as a bare number. The SELECT aggregates without GROUP BY,
                // so it returns one row even when nothing matches, and the coalesced SUM then
                // reports 0 ordered. Receiving 3 against 5 ordered gives Diferencia -2; receiving
                // 3 against nothing gives 3.
                return @"SELECT     '{2}' ""Articulo"",            (SELECT Z.""ItemName"" FROM ""OITM"" Z WHERE Z.""ItemCode"" = '{2}') ""Descripcion"",            " + FuncionEsNulo + @"(SUM(A.U_RENMEZO_CANTIDADAB), 0) ""CantidadOrden"",            {0} ""CantidadRecibida"",            {0} - " + FuncionEsNulo + @"(SUM(A.U_RENMEZO_CANTIDADAB), 0) ""Diferencia"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{1}'            AND A.U_RENMEZO_NUMEROARTICULO = '{2}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900110: diferencia de un artículo contra la orden de compra (SAP).
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900110()
        {
            try
            {
                // Same single-row calculation as RegresarConsulta3900109, with the ordered
                // quantity summed from POR1.OpenQty of DocEntry {1}. No OpenQty > 0 filter is
                // applied, unlike the list queries.
                return @"SELECT     '{2}' ""Articulo"",            (SELECT Z.""ItemName"" FROM ""OITM"" Z WHERE Z.""ItemCode"" = '{2}') ""Descripcion"",            " + FuncionEsNulo + @"(SUM(A.""OpenQty""), 0) ""CantidadOrden"",            {0} ""CantidadRecibida"",            {0} - " + FuncionEsNulo + @"(SUM(A.""OpenQty""), 0) ""Diferencia"" FROM       ""POR1"" A WHERE      A.""DocEntry"" = '{1}'            AND A.""ItemCode"" = '{2}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900111: artículos de la orden de compra (SAP) coincidentes con los datos capturados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900111()
        {
            try
            {
                // Counterpart of RegresarConsulta3900107: each distinct item of order {0} that has
                // open quantity and does appear in the quoted list {1}.
                return @"SELECT DISTINCT A.""ItemCode"" ""Articulo"" FROM       ""POR1"" A WHERE      A.""DocEntry"" = '{0}'            AND A.""OpenQty"" > 0            AND A.""ItemCode"" IN ({1}) ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900112: artículos de la orden de compra de otra sucursal (Retail One) coincidentes con los datos capturados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900112()
        {
            try
            {
                // Counterpart of RegresarConsulta3900108 for the detail table: distinct item
                // numbers with positive open quantity that appear in list {1}.
                return @"SELECT DISTINCT A.U_RENMEZO_NUMEROARTICULO ""Articulo"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{0}'            AND " + FuncionEsNulo + @"(A.U_RENMEZO_CANTIDADAB, 0) > 0            AND A.U_RENMEZO_NUMEROARTICULO IN ({1}) ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900113: artículos restantes de la orden de compra (SAP) para guardar diferencias.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900113()
        {
            try
            {
                // Extends RegresarConsulta3900107 with money. Precio is the highest line Price for
                // the item, and ImporteDiferencia multiplies the negated open quantity by it, so 5
                // open at a top price of 10 gives -50. Almacen is the highest warehouse code. {1}
                // is pasted after the OpenQty condition with no connector, so it must be empty or
                // begin with AND.
                return @"SELECT     A.""ItemCode"" ""Articulo"",            B.""ItemName"" ""Descripcion"",            SUM(A.""OpenQty"") ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.""OpenQty"") ""Diferencia"",            MAX(A.""Price"") ""Precio"",            (0 - SUM(A.""OpenQty"")) * MAX(A.""Price"") ""ImporteDiferencia"",            MAX(A.""WhsCode"") ""Almacen"" FROM       ""POR1"" A JOIN       ""OITM"" B ON (A.""ItemCode"" = B.""ItemCode"") WHERE      A.""DocEntry"" = '{0}'            AND A.""OpenQty"" > 0 {1} GROUP BY   A.""ItemCode"", B.""ItemName"" ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900114: artículos restantes de la orden de compra de otra sucursal (Retail One) para guardar diferencias.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900114()
        {
            try
            {
                // Detail-table counterpart of RegresarConsulta3900113, with the price from
                // U_RENMEZO_PBCD and the warehouse from U_RENMEZO_ALMACEN. Here too {1} follows
                // the quantity condition and must be empty or start with AND.
                return @"SELECT     A.U_RENMEZO_NUMEROARTICULO ""Articulo"",            MAX(A.U_RENMEZO_DESCRIPCION) ""Descripcion"",            SUM(A.U_RENMEZO_CANTIDADAB) ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.U_RENMEZO_CANTIDADAB) ""Diferencia"",            MAX(A.U_RENMEZO_PBCD) ""Precio"",            (0 - SUM(A.U_RENMEZO_CANTIDADAB)) * MAX(A.U_RENMEZO_PBCD) ""ImporteDiferencia"",            MAX(A.U_RENMEZO_ALMACEN) ""Almacen"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{0}'            AND " + FuncionEsNulo + @"(A.U_RENMEZO_CANTIDADAB, 0) > 0 {1} GROUP BY   A.U_RENMEZO_NUMEROARTICULO ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900115: diferencia de un artículo contra la orden de compra de otra sucursal (Retail One) para guardar diferencias.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900115()
        {
            try
            {
                // Adds price and amount to RegresarConsulta3900109. Both MAX(PBCD) and
                // SUM(CANTIDADAB) are coalesced to 0, so an item absent from the order yields
                // Precio 0 and ImporteDiferencia 0. With 7 received, 5 ordered and a price of 10,
                // the row shows Diferencia 2 and ImporteDiferencia 20.
                return @"SELECT     '{2}' ""Articulo"",            (SELECT Z.""ItemName"" FROM ""OITM"" Z WHERE Z.""ItemCode"" = '{2}') ""Descripcion"",            " + FuncionEsNulo + @"(SUM(A.U_RENMEZO_CANTIDADAB), 0) ""CantidadOrden"",            {0} ""CantidadRecibida"",            {0} - " + FuncionEsNulo + @"(SUM(A.U_RENMEZO_CANTIDADAB), 0) ""Diferencia"",            " + FuncionEsNulo + @"(MAX(A.U_RENMEZO_PBCD), 0) ""Precio"",            ({0} - " + FuncionEsNulo + @"(SUM(A.U_RENMEZO_CANTIDADAB), 0)) * " + FuncionEsNulo + @"(MAX(A.U_RENMEZO_PBCD), 0) ""ImporteDiferencia"",            MAX(A.U_RENMEZO_ALMACEN) ""Almacen"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{1}'            AND A.U_RENMEZO_NUMEROARTICULO = '{2}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900116: diferencia de un artículo contra la orden de compra (SAP) para guardar diferencias.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900116()
        {
            try
            {
                // POR1 counterpart of RegresarConsulta3900115, using MAX(Price) and MAX(WhsCode)
                // over the lines of DocEntry {1} for item {2}. Only quantity and price are
                // coalesced, so Almacen is NULL when the item has no line.
                return @"SELECT     '{2}' ""Articulo"",            (SELECT Z.""ItemName"" FROM ""OITM"" Z WHERE Z.""ItemCode"" = '{2}') ""Descripcion"",            " + FuncionEsNulo + @"(SUM(A.""OpenQty""), 0) ""CantidadOrden"",            {0} ""CantidadRecibida"",            {0} - " + FuncionEsNulo + @"(SUM(A.""OpenQty""), 0) ""Diferencia"",            " + FuncionEsNulo + @"(MAX(A.""Price""), 0) ""Precio"",            ({0} - " + FuncionEsNulo + @"(SUM(A.""OpenQty""), 0)) * " + FuncionEsNulo + @"(MAX(A.""Price""), 0) ""ImporteDiferencia"",            MAX(A.""WhsCode"") ""Almacen"" FROM       ""POR1"" A WHERE      A.""DocEntry"" = '{1}'            AND A.""ItemCode"" = '{2}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900117: artículos restantes de la orden de compra (SAP) no enviados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900117()
        {
            try
            {
                // Same columns as RegresarConsulta3900107, but the exclusion comes from {1}, a
                // condition fragment appended after OpenQty > 0, rather than a fixed NOT IN list.
                return @"SELECT     A.""ItemCode"" ""Articulo"",            B.""ItemName"" ""Descripcion"",            SUM(A.""OpenQty"") ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.""OpenQty"") ""Diferencia"" FROM       ""POR1"" A JOIN       ""OITM"" B ON (A.""ItemCode"" = B.""ItemCode"") WHERE      A.""DocEntry"" = '{0}'            AND A.""OpenQty"" > 0 {1} GROUP BY   A.""ItemCode"", B.""ItemName"" ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900118: artículos restantes de la orden de compra de otra sucursal (Retail One) no enviados.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900118()
        {
            try
            {
                // Detail-table version of RegresarConsulta3900117; {1} is again a raw fragment
                // that must be empty or start with AND.
                return @"SELECT     A.U_RENMEZO_NUMEROARTICULO ""Articulo"",            MAX(A.U_RENMEZO_DESCRIPCION) ""Descripcion"",            SUM(A.U_RENMEZO_CANTIDADAB) ""CantidadOrden"",            0 ""CantidadRecibida"",            0 - SUM(A.U_RENMEZO_CANTIDADAB) ""Diferencia"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{0}'            AND " + FuncionEsNulo + @"(A.U_RENMEZO_CANTIDADAB, 0) > 0 {1} GROUP BY   A.U_RENMEZO_NUMEROARTICULO ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900119: artículos de la orden de compra (SAP).
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900119()
        {
            try
            {
                // Distinct items that still have open quantity on POR1 of DocEntry {0}, with no
                // filter from captured data.
                return @"SELECT DISTINCT A.""ItemCode"" ""Articulo"" FROM       ""POR1"" A WHERE      A.""DocEntry"" = '{0}'            AND A.""OpenQty"" > 0 ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900120: artículos de la orden de compra de otra sucursal (Retail One).
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900120()
        {
            try
            {
                // Distinct detail-table item numbers with positive open quantity for the folio
                // linked to OPOR {0}, with no filter from captured data.
                return @"SELECT DISTINCT A.U_RENMEZO_NUMEROARTICULO ""Articulo"" FROM       ""@RENMEZO_01COMPRADETALLE"" A JOIN       ""@RENMEZO_01COMPRA"" C ON (A.U_RENMEZO_FOLIO = C.""Name"") JOIN       ""OPOR"" O ON (O.""NumAtCard"" = C.""Name"") WHERE      O.""DocEntry"" = '{0}'            AND " + FuncionEsNulo + @"(A.U_RENMEZO_CANTIDADAB, 0) > 0 ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900121: cliente asociado a la filial de la sucursal.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900121()
        {
            try
            {
                // Looks up OBPL.DflCust for the U_RENMEZO_FILIAL of branch {0}. The LEFT JOIN plus
                // coalescing gives an empty string when there is no matching OBPL row, while an
                // unknown branch Code returns no row at all.
                return @"SELECT     " + FuncionEsNulo + @"(B.""DflCust"", '') ""ClienteFilial"" FROM       ""@RENMEZO_01SUCURSAL"" A LEFT JOIN  ""OBPL"" B ON (A.U_RENMEZO_FILIAL = B.""BPLId"") WHERE      A.""Code"" = '{0}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900122: monto aplicado de la factura anticipo.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900122()
        {
            try
            {
                // Returns every non-canceled ODPI document whose NumAtCard equals {0}, with a NULL
                // applied amount reported as 0. Several documents sharing that NumAtCard each
                // produce a row.
                return @"SELECT     A.""DocEntry"" ""DocEntry"",            " + FuncionEsNulo + @"(A.""DpmAppl"", 0) ""MontoAplicado"" FROM       ""ODPI"" A WHERE      A.""NumAtCard"" = '{0}'            AND A.CANCELED = 'N' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900123: folio de la orden de compra a partir de su número SAP.
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900123()
        {
            try
            {
                // For orders flagged U_RENMEZO_01RETAILONE = 'Y', the folio is NumAtCard, falling
                // back to DocNum as text when NumAtCard is NULL; every other order uses DocNum as
                // text. {0} is unquoted and is compared with the numeric DocNum.
                return @"SELECT     CASE WHEN A.""U_RENMEZO_01RETAILONE"" = 'Y' THEN " + FuncionEsNulo + @"(A.""NumAtCard"", CAST(A.""DocNum"" AS NVARCHAR(20))) ELSE CAST(A.""DocNum"" AS NVARCHAR(20)) END ""Folio"" FROM       ""OPOR"" A WHERE      A.""DocNum"" = {0} ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 3900134
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900134()
        {
            // Counts control-code rows for table name {0} and branch {1}. The same pair is the key
            // that RegresarConsulta3900137 reads and RegresarConsulta3900139 updates.
            return @"SELECT     COUNT(A.""Code"") ""Contar"" FROM       ""@RENMEZO_01CODICONTSUCU"" A WHERE      A.U_RENMEZO_TABLA = '{0}'            AND A.U_RENMEZO_SUCURSAL = '{1}' ";
        }

        /// <summary>
        /// Regresa la consulta 3900135
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900135()
        {
            try
            {
                // Computes the next numeric Code for @RENMEZO_01CODICONTSUCU as the largest Code
                // cast to an integer plus one: 41 gives 42, and an empty table gives 0 + 1 = 1.
                // The cast needs every Code to hold numeric text. The result is the kind of value
                // RegresarConsulta3900136 writes into Code and Name.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                {
                    // HANA spells the coalescing function IFNULL and the type INTEGER.
                    return @"SELECT     IFNULL(MAX(CAST(A.""Code"" AS INTEGER)),0) + 1 ""Registro"" FROM       ""@RENMEZO_01CODICONTSUCU"" A ";
                }

                // Any TipoBD other than Hana falls through to the SQL Server spelling.
                return @"SELECT     ISNULL(MAX(CAST(A.""Code"" AS INT)),0) + 1 ""Registro"" FROM       ""@RENMEZO_01CODICONTSUCU"" A ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Regresa la consulta 3900136
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900136()
        {
            // Inserts one control-code row, where {0} is written to both Code and Name, {1} is the
            // table name, {2} the branch and {3} the control code.
            return @"INSERT INTO ""@RENMEZO_01CODICONTSUCU"" ( ""Code"", ""Name"", U_RENMEZO_TABLA, U_RENMEZO_SUCURSAL, U_RENMEZO_CODIGOCONTROL ) VALUES ( '{0}', '{0}', '{1}', '{2}', '{3}' )";
        }

        /// <summary>
        /// Regresa la consulta 3900137
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900137()
        {
            // Starts from the SQL Server function name and switches only for HANA; the choice is
            // made locally rather than through FuncionEsNulo.
            string sFuncionEsNulo = "ISNULL";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                {
                    sFuncionEsNulo = "IFNULL";
                }

                // A row with a NULL control code returns the literal default instead, while a
                // missing row returns no rows at all.
                return @"SELECT     " + sFuncionEsNulo + "(A.U_RENMEZO_CODIGOCONTROL,'AAAAAAAAAAAA') \"CodigoControl\" FROM       \"@RENMEZO_01CODICONTSUCU\" A WHERE      A.U_RENMEZO_TABLA = '{0}'            AND A.U_RENMEZO_SUCURSAL = '{1}' ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Regresa la consulta 3900138
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900138()
        {
            // {0} is a table name placed inside double quotes and {1} a Code. Despite the alias
            // Contar, the query returns the Code itself, so existence is shown by whether any row
            // comes back.
            return @"SELECT      A.""Code"" ""Contar"" FROM       ""{0}"" A WHERE      A.""Code"" = '{1}' ";
        }

        /// <summary>
        /// Regresa la consulta 3900139
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900139()
        {
            // Overwrites the control code with {0} for table {1} and branch {2}; nothing is
            // created when that pair has no row.
            return @"UPDATE  ""@RENMEZO_01CODICONTSUCU"" SET          U_RENMEZO_CODIGOCONTROL = '{0}' WHERE    U_RENMEZO_TABLA = '{1}'          AND U_RENMEZO_SUCURSAL = '{2}' ";
        }

        /// <summary>
        /// Regresa la consulta 3900140
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900140()
        {
            // Counts @RENMEZO_01VENTA rows whose Name equals {0}; a result of 0 means no such
            // sales folio exists.
            return @"SELECT     COUNT(A.""Name"") ""Contar"" FROM       ""@RENMEZO_01VENTA"" A WHERE      A.""Name"" = '{0}' ";
        }

        /// <summary>
        /// Regresa la consulta 3900141
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900141()
        {
            // Counts @RENMEZO_01TRASPASO rows whose folio equals {0}, giving the transfer
            // counterpart of RegresarConsulta3900140.
            return @"SELECT     COUNT(A.U_RENMEZO_FOLIO) ""Contar"" FROM       ""@RENMEZO_01TRASPASO"" A WHERE      A.U_RENMEZO_FOLIO = '{0}' ";
        }

        /// <summary>
        /// Regresa la consulta 3900142
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900142()
        {
            try
            {
                // Raises U_RENMEZO_FOLIOVENTABORR of branch {0} to {1} + 1 only when the stored
                // value, with NULL read as 0, is lower, so the counter never moves down. A stored
                // 7 with {1} = 10 becomes 11, while a stored 15 stays 15. {1} is unquoted and must
                // be numeric.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                {
                    // On HANA the rule is a CASE inside the UPDATE, which writes the old value
                    // back when no increase is due.
                    return @"UPDATE ""@RENMEZO_01SUCURSAL"" SET U_RENMEZO_FOLIOVENTABORR =    CASE        WHEN ((SELECT IFNULL(U_RENMEZO_FOLIOVENTABORR,0) " +
                                                       @"FROM ""@RENMEZO_01SUCURSAL""                WHERE  ""Code"" = '{0}') < ({1}+1)) THEN ({1}+1)        ELSE " + 
                                                       @"U_RENMEZO_FOLIOVENTABORR    END WHERE ""Code"" = '{0}' ";
                }

                // The SQL Server form wraps the UPDATE in an IF, so the row is written only when
                // the increase applies.
                return @"IF((SELECT ISNULL(U_RENMEZO_FOLIOVENTABORR,0)     FROM [@RENMEZO_01SUCURSAL]     WHERE CODE = '{0}') < ({1}+1)) BEGIN UPDATE [@RENMEZO_01SUCURSAL] SET U_RENMEZO_FOLIOVENTABORR = ({1}+1) WHERE CODE = '{0}' END";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Regresa la consulta 3900143
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900143()
        {
            try
            {
                // Same only-upward rule as RegresarConsulta3900142, applied to
                // U_RENMEZO_FOLIOTRASPBORR. For example, a stored 3 with {1} = 3 becomes 4.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                {
                    return @"UPDATE ""@RENMEZO_01SUCURSAL"" SET U_RENMEZO_FOLIOTRASPBORR =    CASE        WHEN ((SELECT IFNULL(U_RENMEZO_FOLIOTRASPBORR,0) " +
                                                       @"FROM ""@RENMEZO_01SUCURSAL""                WHERE  ""Code"" = '{0}') < ({1}+1)) THEN ({1}+1)" + 
                                                       @"        ELSE U_RENMEZO_FOLIOTRASPBORR    END WHERE ""Code"" = '{0}' ";
                }

                return @"IF((SELECT ISNULL(U_RENMEZO_FOLIOTRASPBORR,0)     FROM [@RENMEZO_01SUCURSAL]     WHERE CODE = '{0}') < ({1}+1)) BEGIN UPDATE [@RENMEZO_01SUCURSAL] SET U_RENMEZO_FOLIOTRASPBORR = ({1}+1) WHERE CODE = '{0}' END";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Regresa la sentencia 40000015
        /// </summary>
        /// <returns>Sentencia</returns>
        public static string RegresarSentenciaUpdate40000015()
        {
            // Marks sales folio {0} with status 'C' and records {1} in U_RENMEZO_FOLIODESTINO.
            return @"UPDATE ""@RENMEZO_01VENTA"" SET    ""U_RENMEZO_STATUS"" = 'C',        ""U_RENMEZO_FOLIODESTINO"" = '{1}' WHERE  ""Name"" = '{0}'";
        }

        /// <summary>
        /// Regresa la sentencia 4100001
        /// </summary>
        /// <returns>Sentencia</returns>
        public static string RegresarSentenciaUpdate4100001()
        {
            // Marks the transfer with folio {0} as 'C' and records {1} in U_RENMEZO_FOLIODESTINO.
            return @"UPDATE ""@RENMEZO_01TRASPASO"" SET    ""U_RENMEZO_STATUS"" = 'C',        ""U_RENMEZO_FOLIODESTINO"" = '{1}' WHERE  ""U_RENMEZO_FOLIO"" = '{0}'";
        }

        /// <summary>
        /// Regresa la consulta 3900144
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900144()
        {
            // Counts down payment {0} when it is not canceled, has DpmStatus 'O' and DocStatus
            // 'C', and its unapplied amount rounded to two decimals is at least {1}. For example,
            // DpmAmnt 500 and DpmAppl 200 leave 300, which passes for {1} = 250 and fails for
            // 300.01. Because the filter is on DocEntry, the count is 0 or 1.
            return @"SELECT      COUNT(A.""DocEntry"") ""Contar"" FROM        ""ODPI"" A WHERE       A.""DocEntry"" = {0}             AND A.CANCELED = 'N'             AND A.""DpmStatus"" = 'O'             AND A.""DocStatus"" = 'C'             AND ROUND((A.""DpmAmnt"" - A.""DpmAppl""),2) >= {1} ";
        }

        /// <summary>
        /// Regresa la consulta 3900145
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900145()
        {
            // Returns the notifications of branch {0} in U_RENMEZO_ORDEN order, with NULL
            // authorization comments returned as empty text.
            return @"SELECT      A.U_RENMEZO_FOLIO ""Folio"",             A.U_RENMEZO_TIPO ""Tipo"",             A.U_RENMEZO_STATUS ""Status"",             A.U_RENMEZO_INSTAUTORIZA ""Instancia"",             A.U_RENMEZO_ORDEN ""Orden"",             " + FuncionEsNulo + @"(A.U_RENMEZO_COMENTAUTORIZA,'') ""Comentarios"" FROM        ""@RENMEZO_01NOTIBORRASUC"" A WHERE       A.U_RENMEZO_SUCURSAL = '{0}' ORDER BY    A.U_RENMEZO_ORDEN ";
        }

        /// <summary>
        /// Regresa la consulta 3900146
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900146()
        {
            // Deletes the notification matching all four keys. {3} is unquoted, so ORDEN is
            // compared as a number.
            return @"DELETE  FROM ""@RENMEZO_01NOTIBORRASUC"" WHERE   U_RENMEZO_FOLIO = '{0}'         AND U_RENMEZO_SUCURSAL = '{1}'         AND U_RENMEZO_TIPO = '{2}'         AND U_RENMEZO_ORDEN = {3} ";
        }

        /// <summary>
        /// Regresa la consulta 3900147
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta3900147()
        {
            // Sets sales folio {0} to status 'N' and writes {1} as quoted text into
            // U_RENMEZO_FECHACIERREDOC.
            return @"UPDATE  ""@RENMEZO_01VENTA"" SET         U_RENMEZO_STATUS = 'N',         U_RENMEZO_FECHACIERREDOC = '{1}' WHERE   ""Name"" = '{0}' ";
        }

        /// <summary>
        /// Regresa la consulta 4100004
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4100004()
        {
            // Sets the transfer with folio {0} to status 'N' and writes {1} as quoted text into
            // U_RENMEZO_FECHACANCELA.
            return @"UPDATE  ""@RENMEZO_01TRASPASO"" SET         U_RENMEZO_STATUS = 'N',         U_RENMEZO_FECHACANCELA = '{1}' WHERE   ""U_RENMEZO_FOLIO"" = '{0}' ";
        }

        /// <summary>
        /// Regresa la consulta 40000014
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta40000014()
        {
            // Lists credit notes from the DocEntry list {0} with relation type '01' or '03',
            // joined to their RIN6 installments with ObjType 14, giving one row per installment.
            // Total and Saldo are negated: InsTotal 1000 with PaidToDate 400 gives Total -1000 and
            // Saldo -600. The local pair is used when the note currency equals {1}, the foreign
            // pair otherwise. {2} follows the comma after Saldo, so it must be a further non-empty
            // select-list item.
            return @"SELECT   F.""NumAtCard"" ""FolioRetailOne"",         F.""DocEntry"" ""DocEntry"",         F.""DocNum"" ""DocNum"",         F.U_RENMEZO_02CFDIRELACION ""FacturaRelacionada"",         CASE WHEN F.""DocCur"" = '{1}' THEN C.""InsTotal"" * -1 ELSE C.""InsTotalFC"" * -1 END ""Total"",         CASE WHEN F.""DocCur"" = '{1}' THEN (C.""InsTotal"" - C.""PaidToDate"") * -1 ELSE (C.""InsTotalFC"" - C.""PaidFC"") * -1 END ""Saldo"",  {2} FROM    ""ORIN"" F JOIN    ""RIN6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 14) WHERE   F.""DocEntry"" IN ({0})         AND F.U_RENMEZO_02TIPORELACFDI IN ('01','03')";
        }

        /// <summary>
        /// Regresa la consulta 40000015
        /// </summary>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta40000015()
        {
            try
            {
                // Finds credit notes whose U_RENMEZO_02CFDIRELACION equals the
                // U_RENMEZO_02FOLIOOPER of an invoice in list {0} or a down payment in list {1},
                // limited to relation types '01' and '03'. UNION removes a credit note reached
                // through both sources.
                return @"SELECT     B.""NumAtCard"" ""FolioR1"",            B.U_RENMEZO_02FOLIOOPER ""FolioUUID"",            B.""DocEntry"" ""DocEntry"" FROM       ""OINV"" A JOIN       ""ORIN"" B ON (A.U_RENMEZO_02FOLIOOPER = B.U_RENMEZO_02CFDIRELACION ) WHERE      A.""DocEntry"" IN ({0})            AND B.U_RENMEZO_02TIPORELACFDI IN ('01','03')  UNION SELECT     B.""NumAtCard"" ""FolioR1"",            B.""U_RENMEZO_02FOLIOOPER"" ""FolioUUID"",            B.""DocEntry"" ""DocEntry"" FROM       ""ODPI"" A JOIN       ""ORIN"" B ON (A.U_RENMEZO_02FOLIOOPER = B.U_RENMEZO_02CFDIRELACION ) WHERE      A.""DocEntry"" IN ({1})            AND B.U_RENMEZO_02TIPORELACFDI IN ('01','03') ";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Regresa la consulta 4700006
        /// </summary>
        /// <param name="sTraduccion">Traduccion</param>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4700006(string sTraduccion)
        {
            try
            {
                // Lists open sales orders that have at least one open line in a warehouse linked
                // to branch {0}. DISTINCT turns the per-line join back into one row per order. {1}
                // and {2} are pasted before ORDER BY as further filter fragments. The caption is
                // escaped before it is embedded as the TipoDocumento literal, and Tipo is fixed at
                // 'PE'.
                return "SELECT DISTINCT '" + EscaparTexto(sTraduccion) + "' \"TipoDocumento\", A.\"NumAtCard\"  Folio, A.\"DocNum\" \"NumeroSBO\", A.\"DocDate\" \"Fecha\", A.\"DocTime\" \"Hora\", A.\"Comments\" \"Comentarios\", B.\"CardName\" \"Cliente\", A.\"DocCur\" \"Moneda\", A.\"DocTotal\" \"Total\", A.\"DocStatus\" \"Estatus\", 'PE' \"Tipo\", D.\"Name\" \"Contacto\" FROM \"ORDR\" A LEFT JOIN \"@RENMEZO_01VENTA\" V ON (A.\"NumAtCard\" = V.\"Name\" AND V.U_RENMEZO_SUCURSAL != '{0}') JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") JOIN \"RDR1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") WHERE A.\"DocStatus\" = 'O' AND C.\"LineStatus\" = 'O' AND C.\"WhsCode\" IN (SELECT D.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" D WHERE D.\"Code\" = '{0}')  {1}  {2} ORDER BY A.\"DocDate\", A.\"DocTime\"";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 4700007
        /// </summary>
        /// <param name="sTraduccion">Traduccion</param>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4700007(string sTraduccion)
        {
            try
            {
                // Lists open quotations where no line has OpenQty different from Quantity and no
                // line is closed, one row per quotation through DISTINCT. Here the branch code is
                // slot {2}, inside the LEFT JOIN, while {0} and {1} are the filter fragments. Tipo
                // is fixed at 'CO'.
                return "SELECT DISTINCT '" + EscaparTexto(sTraduccion) + "' \"TipoDocumento\", A.\"NumAtCard\" \"Folio\", A.\"DocNum\" \"NumeroSBO\", A.\"DocDate\" \"Fecha\", A.\"DocTime\" \"Hora\", A.\"Comments\" \"Comentarios\", B.\"CardName\" \"Cliente\", A.\"DocCur\" \"Moneda\", A.\"DocTotal\" \"Total\", A.\"DocStatus\" \"Estatus\", 'CO' \"Tipo\", D.\"Name\" \"Contacto\" FROM \"OQUT\" A LEFT JOIN \"@RENMEZO_01VENTA\" V ON (A.\"NumAtCard\" = V.\"Name\" AND V.U_RENMEZO_SUCURSAL != '{2}') JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") JOIN \"QUT1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") WHERE A.\"DocStatus\" = 'O' AND C.\"LineStatus\" = 'O' AND (SELECT COUNT(D.\"DocEntry\") FROM \"QUT1\" D WHERE D.\"DocEntry\" = A.\"DocEntry\" AND D.\"OpenQty\" <> D.\"Quantity\") = 0 AND A.\"DocEntry\" NOT IN (SELECT DISTINCT D.\"DocEntry\" FROM \"QUT1\" D WHERE D.\"LineStatus\" = 'C') {0} {1} ORDER BY A.\"DocDate\", A.\"DocTime\"";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 4700008
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sTraduccion">Traduccion</param>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4700008(string sTraduccion,
        GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada oTipo,
        string sSucursal,
        bool bPedidosSBO, bool bPedidosOtraSucursal, bool bCotizacionSBO, bool bCotizacionesOtraSucursal, bool bSeleccionarFilialProveedoraActivo)
        {
            // Builds the centralized search over sales orders or quotations as up to two SELECTs,
            // wrapped in an outer SELECT * FROM ( ... ) Z so the combined rows can be sorted
            // together. Which halves appear depends on the search type and the SBO and
            // other-branch flags for that type. {0} and {1} appear in each half, so one formatting
            // pass fills both halves the same way.
            string sSentencia = "";
            string sTablaEncabezado = "";
            string sTablaDetalle = "";
            string sTipo = "";

            try
            {
                // Maps the search type to its header table, its line table and the two-letter Tipo
                // shown in the result.
                switch (oTipo)
                {
                    case GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos:
                        sTablaEncabezado = "ORDR";
                        sTablaDetalle = "RDR1";
                        sTipo = "PE";
                        break;
                    case GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones:
                        sTablaEncabezado = "OQUT";
                        sTablaDetalle = "QUT1";
                        sTipo = "CO";
                        break;
                }
                sSentencia = @"SELECT * FROM ( ";

                // The first half covers documents in this branch's warehouses. Unless
                // bSeleccionarFilialProveedoraActivo is set, it keeps only U_RENMEZO_01RETAILONE =
                // 'N'. It also drops documents whose DocNum or NumAtCard is already in
                // @RENMEZO_01CONTROLFOLIO for type PE or CO.
                if ((oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones && bCotizacionSBO) || (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos && bPedidosSBO))
                {
                    // The caption and the branch code both pass through EscaparTexto before they
                    // are placed between quotes.
                    sSentencia = sSentencia + "SELECT DISTINCT    '" + EscaparTexto(sTraduccion) + "' \"TipoDocumento\",                    A.\"NumAtCard\"  \"Folio\"," +
                        "                    A.\"DocNum\" \"NumeroSBO\",                    A.\"DocDate\" \"Fecha\",                    A.\"DocTime\" \"Hora\"," +
                        "                    A.\"Comments\" \"Comentarios\",                    B.\"CardName\" \"Cliente\",                    A.\"DocCur\" \"Moneda\"," +
                        "                    A.\"DocTotal\" \"Total\",                    A.\"DocStatus\" \"Estatus\",                    '" + sTipo + "' \"Tipo\"," +
                        "                    D.\"Name\" \"Contacto\" FROM               \"" + sTablaEncabezado + "\" A JOIN" +
                        "               \"OCRD\" B ON(A.\"CardCode\" = B.\"CardCode\") JOIN               \"" + sTablaDetalle + "\" C ON(C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN" +
                        "          \"OCPR\" D ON(A.\"CntctCode\" = D.\"CntctCode\") WHERE              A.\"DocStatus\" = 'O' AND                C.\"LineStatus\" = 'O' AND" +
                        "                C.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"Code\" = '" + EscaparTexto(sSucursal) + "') {0} " +
                        (bSeleccionarFilialProveedoraActivo ? "" : "AND                A.U_RENMEZO_01RETAILONE = 'N' ") +
                        "AND                CAST(A.\"DocNum\" AS NVARCHAR(100)) NOT IN (SELECT CF.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" CF WHERE CF.U_RENMEZO_TIPO = '" +
                        (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos ? "PE" : "CO") + "')AND                " +
                        FuncionEsNulo + "(A.\"NumAtCard\", '') NOT IN (SELECT CF.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" CF WHERE CF.U_RENMEZO_TIPO = '" +
                        (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos ? "PE" : "CO") + "'){1} ";

                    // UNION is appended only when the second half will also be built, so a lone
                    // first half is not left with a dangling UNION.
                    if ((oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones && bCotizacionesOtraSucursal) ||
                        (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos && bPedidosOtraSucursal))
                    {
                        sSentencia += @" UNION ";
                    }
                }

                // The second half covers documents tied through @RENMEZO_01VENTA to a sale of
                // another branch, still limited to this branch's warehouses. Without the flag it
                // keeps U_RENMEZO_01RETAILONE = 'Y'. It excludes by NumAtCard only, not by DocNum.
                // UNION also removes rows that both halves return.
                if ((oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones && bCotizacionesOtraSucursal) ||
                    (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos && bPedidosOtraSucursal))
                {
                    sSentencia = sSentencia + "SELECT DISTINCT    '" + EscaparTexto(sTraduccion) + "' \"TipoDocumento\",                    A.\"NumAtCard\"  \"Folio\"," +
                        "                    A.\"DocNum\" \"NumeroSBO\",                    A.\"DocDate\" \"Fecha\",                    A.\"DocTime\" \"Hora\"," +
                        "                    A.\"Comments\" \"Comentarios\",                    B.\"CardName\" \"Cliente\",                    A.\"DocCur\" \"Moneda\"," +
                        "                    A.\"DocTotal\" \"Total\",                    A.\"DocStatus\" \"Estatus\",                    '" + sTipo + "' \"Tipo\"," +
                        "                    D.\"Name\" \"Contacto\" FROM               \"" + sTablaEncabezado + "\" A JOIN" +
                        "               \"@RENMEZO_01VENTA\" V ON(A.\"NumAtCard\" = V.\"Name\" AND V.U_RENMEZO_SUCURSAL != '" + EscaparTexto(sSucursal) + "') JOIN" +
                        "               \"OCRD\" B ON(A.\"CardCode\" = B.\"CardCode\") JOIN               \"" + sTablaDetalle + "\" C ON(C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN" +
                        "          \"OCPR\" D ON(A.\"CntctCode\" = D.\"CntctCode\") WHERE              A.\"DocStatus\" = 'O' AND                C.\"LineStatus\" = 'O' AND" +
                        "                C.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"Code\" = '" + EscaparTexto(sSucursal) + "') {0} " +
                        (bSeleccionarFilialProveedoraActivo ? "" : "AND                A.U_RENMEZO_01RETAILONE = 'Y' ") +
                        "AND                " + FuncionEsNulo + "(A.\"NumAtCard\", '') NOT IN (SELECT CF.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" CF WHERE CF.U_RENMEZO_TIPO = '" +
                        (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos ? "PE" : "CO") + "'){1} ";
                }

                // Closing the derived table as Z lets ORDER BY use the Fecha and Hora aliases of
                // whichever halves were built.
                sSentencia += @" ) Z ORDER BY Z.""Fecha"", Z.""Hora""";

                return sSentencia;
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 4700010
        /// </summary>
        /// <param name="sSucursal">Sucursal.</param>
        /// <param name="sTraduccion">Traduccion</param>
        /// <returns>Consulta</returns>
        public static string RegresarConsulta4700010(string sTraduccion, string sSucursal)
        {
            try
            {
                // Lists open returns with U_RENMEZO_01RETAILONE 'N' whose DocNum is not recorded
                // as a control folio of type 'DE', and labels them Tipo 'DE'. {0} follows the
                // line-status test and {1} follows the exclusion, so each must be empty or start
                // with a connector such as AND.
                return "SELECT DISTINCT    '" + EscaparTexto(sTraduccion) + "' \"TipoDocumento\",                    A.\"NumAtCard\"  \"Folio\",                    A.\"DocNum\" \"NumeroSBO\",                    A.\"DocDate\" \"Fecha\",                    A.\"DocTime\" \"Hora\",                    A.\"Comments\" \"Comentarios\",                    B.\"CardName\" \"Cliente\",                    A.\"DocCur\" \"Moneda\",                    A.\"DocTotal\" \"Total\",                    A.\"DocStatus\" \"Estatus\",                    'DE' \"Tipo\",                    D.\"Name\" \"Contacto\" FROM               \"ORDN\" A JOIN               \"OCRD\" B ON(A.\"CardCode\" = B.\"CardCode\") JOIN               \"RDN1\" C ON(C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN          \"OCPR\" D ON(A.\"CntctCode\" = D.\"CntctCode\") WHERE              A.\"DocStatus\" = 'O' AND                C.\"LineStatus\" = 'O' {0} AND                A.U_RENMEZO_01RETAILONE = 'N' AND                A.\"DocNum\" NOT IN (SELECT CF.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" CF WHERE CF.U_RENMEZO_TIPO = 'DE'){1} ORDER BY A.\"DocDate\", A.\"DocTime\"";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa la consulta 4700011
        /// </summary>
        /// <returns>Regresa la consulta correspondiente para obtener el documento buscado</returns>
        public static string RegresarConsulta4700011()
        {
            try
            {
                // Reads the header of the return whose DocNum is {2}. {0} names the OCRD column
                // reported as Identificador, and {1} is the currency used when DocCur is NULL. A
                // DocRate of 0 becomes 1, and DocStatus 'O' becomes 'A' while anything else
                // becomes 'C'. Constant empty texts, zeros, NULLs and 'N' flags fill the remaining
                // named columns. The LEFT JOINs keep the row when the salesperson or the contact
                // is missing.
                return @"SELECT B.""CardName"" ""Nombre"", B.""{0}"" ""Identificador"", " + FuncionEsNulo + @"(B.""GroupCode"", -1) ""Grupo"", A.""CardCode"" ""Cliente"", A.""DocNum"" ""DocumentoSBO"", A.""DocEntry"" ""DocEntry"", A.""SlpCode"" ""CodigoVendedor"", " +
                        FuncionEsNulo + @"(C.""SlpName"", '') ""NombreVendedor"", A.""DiscPrcnt"" ""DescuentoPorcentaje"", " + FuncionEsNulo + @"(A.""DocCur"", '{1}') ""Moneda"", CASE A.""DocRate"" WHEN 0 THEN 1 ELSE A.""DocRate"" END ""TipoCambio"", CASE A.""DocStatus"" WHEN 'O' THEN 'A' ELSE 'C' END ""Estatus"", 'N' ""Factura"", NULL ""Repartidor"", NULL ""Zona"", 'N' ""Pedido"", NULL ""FechaEntrega"", A.""DocDueDate"" ""FechaVencimiento"", 0 ""ListaPrecios"", A.""Comments"" ""Comentario"", '' ""AlianzaComercial"", '' ""AlianzaComercialFolio"", '' ""Parametro1"", '' ""Parametro3"", '' ""Parametro4"", '' ""Parametro5"", '' ""Parametro6"", '' ""Parametro7"", '' ""Parametro8"", '' ""Parametro9"", '' ""Parametro10"", '' ""Parametro11"", '' ""Parametro12"", '' ""Parametro13"", '' ""Parametro14"", '' ""Parametro15"", '' ""Parametro16"", '' ""Parametro17"", '' ""Parametro18"", '' ""Parametro19"", '' ""Parametro20"", '' ""Parametro21"", '' ""Parametro22"", '' ""Parametro23"", '' ""RepresentanteVentas1"", '' ""RepresentanteVentas2"", '' ""RepresentanteVentas3"", '' ""RepresentanteVentas4"", '' ""RepresentanteVentas5"", 'N' ""FacturaReserva"", 0 ""CantidadCombo"", 0 ""PrecioCombo"", A.""Instance"" ""Instancia"", D.""CntctCode"" ""Contacto"" FROM ""ORDN"" A JOIN ""OCRD"" B ON (A.""CardCode"" = B.""CardCode"") LEFT JOIN ""OSLP"" C ON (A.""SlpCode"" = C.""SlpCode"") LEFT JOIN ""OCPR"" D ON (A.""CntctCode"" = D.""CntctCode"") WHERE A.""DocNum"" = {2}";
            }
            catch (Exception x)
            {
                RENMEZO_SW_RetailOne.GuardarError(x.ToString());
                return "";
            }
        }
        #endregion


        #endregion
    }
}
