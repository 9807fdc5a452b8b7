/*
 * Builds SQL text for lookups over OPOR/POR1, OPCH/PCH1, OINV/INV1, the OITL/ITL1 log and several
 * @RENMEZO_ user tables, and returns strings that still contain {0}, {1} and {2} placeholders for
 * the caller to fill. Several methods read the shared TipoBD setting to choose between SQL Server
 * syntax (ISNULL) and the other engine's syntax (IFNULL). The two line-level queries also take
 * iVersionSBO to decide whether unit-of-measure columns are read or replaced by constants. Each
 * method logs any exception through RENMEZO_SW_RetailOne.GuardarError and returns an empty string,
 * so callers must treat empty text as a failure before running it.
 */
using System;
using GardaLor;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {

        public static string RegresarConsulta97(bool bEsOtraSucursal, int iVersionSBO)
        {
            // Starts empty so that a failure before assignment still leaves nothing usable.
            string strConsulta = "";
            try
            {

                // The two branches build the same columns and filters and differ only in null
                // function (ISNULL or IFNULL) and alias quoting, so a change to one branch must be
                // copied into the other.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // The expense subqueries declare their own alias O over OPOR and filter on
                    // DocEntry {1}, so they read that document's POR3 row whatever the outer row
                    // is. With no POR3 row, GastosBruto and GastosNeto fall back to 0,
                    // IndicadorImpuesto falls back to the vendor's VatGroup, and TasaImpuesto
                    // falls back to that group's OSTC Rate, or 0 when none matches. PBCD rebuilds
                    // a tiny price from the pre-discount price: PriceBefDi 300 with DiscPrcnt
                    // 99.99 and Price 0.03 gives 300 × 0.0001 = 0.03. A discount within ±0.02,
                    // such as 0.01 on 100, gives 99.99. Otherwise PBCD is Price, which includes
                    // the case where DiscPrcnt is NULL, because ABS(NULL) <= 0.02 is not true.
                    strConsulta = "SELECT " +
                                  (bEsOtraSucursal ? "C.\"Name\"" : "O.\"DocNum\"") +
                                  " Documento, " +
                                  "O.\"Confirmed\" Autorizado, " +
                                  "CASE O.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END Estatus, " +
                                  "O.\"GroupNum\" CondicionCredito, " +
                                  "(SELECT TOP 1 G.\"ExpnsCode\" FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}) ConceptoGastos, " +
                                  "ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) GastosBruto, " +
                                  "ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) GastosNeto, " +
                                  "O.\"DocCur\" Moneda, " +
                                  "ISNULL(O.\"DiscPrcnt\", 0) DescuentoPorcentaje, " +
                                  "ISNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),P.\"VatGroup\") IndicadorImpuesto, " +
                                  "ISNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),ISNULL(T.\"Rate\",0)) TasaImpuesto, " +
                                  "D.\"ItemCode\" NumeroArticulo, " +
                                  "D.\"Dscription\" Descripcion, " +
                                  "D.\"OpenQty\" CantidadAbierta, " +
                                  "D.\"PriceBefDi\" PBSD, " +
                                  "CASE " +
                                    "WHEN D.\"Price\" < .05 AND ISNULL(D.\"DiscPrcnt\", 0) > 0 THEN " +
                                    " D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) " +
                                    "WHEN ABS(D.\"DiscPrcnt\") <= 0.02 THEN D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) " +
                                    "ELSE D.\"Price\" END PBCD, " +
                                  "(D.\"PriceBefDi\" * (1 + (ISNULL(D.\"VatPrcnt\",0)/100))) PNSD, " +
                                  "CASE " +
                                    "WHEN D.\"Price\" < .05 AND ISNULL(D.\"DiscPrcnt\", 0) > 0 THEN D.\"LineTotal\" / D.\"Quantity\" " +
                                    "ELSE D.\"PriceAfVAT\" END PNCD, " +
                                  "ISNULL(D.\"DiscPrcnt\", 0) Descuento, " +
                                  "CASE A.\"VATLiable\" WHEN 'N' THEN 0 ELSE CASE WHEN (CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END) <> '{0}' THEN (D.\"VatSumFrgn\" - ISNULL(D.\"VatAppldFC\",0)) ELSE (D.\"VatSum\" - ISNULL(D.\"VatAppld\",0)) END END \"Impuesto\", " +
                                  "(D.\"PriceAfVAT\" * D.\"OpenQty\") Importe, " +
                                  "CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END MonedaPartida, " +
                                  "ISNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) CantidadOriginal, " +
                                  "D.\"LineNum\"  NumeroPartida, " +
                                  "ISNULL(D.\"FreeTxt\",'') ComentariosPartida, " +
                                  "D.\"WhsCode\" Almacen, " +
                                  "D.\"TaxCode\" IndicadorImpuestoPartida, " +
                                  "CASE ISNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE ISNULL(A.\"NumInBuy\",1) END UnidadCompra, " +
                                  "D.\"UseBaseUn\" MedidaInventario, " +
                                  "ISNULL(D.\"NumPerMsr\",1) CantidadEmpaque, " +
                                  (iVersionSBO < 900000 ? " -1 " : "ISNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " +
                                   (iVersionSBO < 900000 ? " '' " : "ISNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, " +
                                  "ISNULL(D.\"VatPrcnt\",0) TasaImpuestoPartida, " +
                                  "ISNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) ListaPrecios, " +
                                  "O.\"DocRate\" TipoCambio, " +
                                  "D.\"U_RENMEZO_01PRECIOMANUAL\" PrecioManual " +
                                  "FROM \"OPOR\" O " +
                                  "JOIN \"POR1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") " +
                                  "JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") " +
                                    "JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") " +
                                  "LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") " +
                                  (bEsOtraSucursal ? "JOIN \"@RENMEZO_01COMPRA\" C ON (O.\"NumAtCard\" = C.\"Name\") " : "") +
                                  "WHERE O.\"DocEntry\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = '" + (bEsOtraSucursal ? "Y" : "N") + "' AND D.\"OpenQty\" > 0 " +
                                  (bEsOtraSucursal ? "" : " AND D.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE \"Code\" = '{2}' AND \"U_RENMEZO_ACTIVO\" = 'Y') ") +
                                  " ORDER BY D.\"LineNum\"";

                }
                else
                {
                    // Same query as the SQL Server branch, but with IFNULL and double-quoted
                    // aliases. This branch is taken for every TipoBD value other than SQLServer.
                    strConsulta = "SELECT " +
                                  (bEsOtraSucursal ? "C.\"Name\"" : "O.\"DocNum\"") +
                                  " \"Documento\", " +
                                  "O.\"Confirmed\" \"Autorizado\", " +
                                  "CASE O.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
                                  "O.\"GroupNum\" \"CondicionCredito\", " +
                                  "(SELECT TOP 1 G.\"ExpnsCode\" FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}) \"ConceptoGastos\", " +
                                  "IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosBruto\", " +
                                  "IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"POR3\" G, \"OPOR\" O " +
                                  "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosNeto\", " +
                                  "O.\"DocCur\" \"Moneda\", " +
                                  "IFNULL(O.\"DiscPrcnt\", 0) \"DescuentoPorcentaje\", " +
                                  "IFNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", " +
                                  "IFNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),IFNULL(T.\"Rate\",0)) \"TasaImpuesto\", " +
                                  "D.\"ItemCode\" \"NumeroArticulo\", " +
                                  "D.\"Dscription\" Descripcion, " +
                                  "D.\"OpenQty\" \"CantidadAbierta\", " +
                                  "D.\"PriceBefDi\" \"PBSD\", " +
                                  "CASE " +
                                    "WHEN D.\"Price\" < .05 AND IFNULL(D.\"DiscPrcnt\", 0) > 0 THEN " +
                                    " D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) " +
                                    "WHEN ABS(D.\"DiscPrcnt\") <= 0.02 THEN D.\"PriceBefDi\" * (1 - (D.\"DiscPrcnt\" / 100)) " +
                                    "ELSE D.\"Price\" END \"PBCD\", " +
                                  "(D.\"PriceBefDi\" * (1 + (IFNULL(D.\"VatPrcnt\",0)/100))) \"PNSD\", " +
                                  "CASE " +
                                    "WHEN D.\"Price\" < .05 AND IFNULL(D.\"DiscPrcnt\", 0) > 0 THEN D.\"LineTotal\" / D.\"Quantity\" " +
                                    "ELSE D.\"PriceAfVAT\" END \"PNCD\", " +
                                  "IFNULL(D.\"DiscPrcnt\", 0) \"Descuento\", " +
                                  "CASE A.\"VATLiable\" WHEN 'N' THEN 0 ELSE CASE WHEN (CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END) <> '{0}' THEN (D.\"VatSumFrgn\" - IFNULL(D.\"VatAppldFC\",0)) ELSE (D.\"VatSum\" - IFNULL(D.\"VatAppld\",0)) END END \"Impuesto\", " +
                                  "(D.\"PriceAfVAT\" * D.\"OpenQty\") \"Importe\", " +
                                  "CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", " +
                                  "IFNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", " +
                                  "D.\"LineNum\"  \"NumeroPartida\", " +
                                  "IFNULL(D.\"FreeTxt\",'') \"ComentariosPartida\", " +
                                  "D.\"WhsCode\" \"Almacen\", " +
                                  "D.\"TaxCode\" \"IndicadorImpuestoPartida\", " +
                                  "CASE IFNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE IFNULL(A.\"NumInBuy\",1) END \"UnidadCompra\", " +
                                  "D.\"UseBaseUn\" \"MedidaInventario\", " +
                                  "IFNULL(D.\"NumPerMsr\",1) \"CantidadEmpaque\", " +
                                  (iVersionSBO < 900000 ? " -1 " : "IFNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " +
                                   (iVersionSBO < 900000 ? " '' " : "IFNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, " +
                                  "IFNULL(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", " +
                                  "IFNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", " +
                                  "O.\"DocRate\" \"TipoCambio\", " +
                                  "D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" " +
                                  "FROM \"OPOR\" O " +
                                  "JOIN \"POR1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") " +
                                  "JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") " +
                                    "JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") " +
                                  "LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") " +
                                  (bEsOtraSucursal ? "JOIN \"@RENMEZO_01COMPRA\" C ON (O.\"NumAtCard\" = C.\"Name\") " : "") +
                                  "WHERE O.\"DocEntry\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = '" + (bEsOtraSucursal ? "Y" : "N") + "' AND D.\"OpenQty\" > 0 " +
                                  (bEsOtraSucursal ? "" : " AND D.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE \"Code\" = '{2}' AND \"U_RENMEZO_ACTIVO\" = 'Y') ") +
                                  " ORDER BY D.\"LineNum\"";
                }

               

                // Callers receive the text with placeholders still in place and substitute {0},
                // {1} and {2} themselves.
                return strConsulta;
            }
            catch (Exception ex)
            {
                // Logs the full exception text, including the stack trace, before the empty result
                // is returned.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // The empty string stands in for any failure, so an unchecked caller would end up
                // with blank SQL rather than an exception.
                return "";
            }
        }

        /// <summary>
        /// Builds the same kind of open-line query as RegresarConsulta97, but over OPCH/PCH1/PCH3.
        /// It always uses the 'N' RetailOne flag and the warehouse filter for branch {2}. Documento
        /// is DocEntry, and Estatus comes from InvntSttus: 'O' maps to 'A' and anything else to
        /// 'C'. Unlike the purchase order query, PBCD and PNCD are taken straight from Price and
        /// PriceAfVAT, and DescuentoPorcentaje is not defaulted when null.
        /// </summary>
        public static string RegresarConsulta0700002(int iVersionSBO)
        {
            try
            {

                // Holds the engine's null-replacement function name, so that one string can serve
                // both engines instead of two copied branches.
                string strISNull;
                string strConsulta = "";


                // Any TipoBD other than SQLServer gets IFNULL.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    strISNull = "ISNULL";


                }
                else
                {
                    strISNull = "IFNULL";

                }
                // ImpuestoBase is an extra column that RegresarConsulta97 does not return. It
                // recomputes tax from the discounted unit price on the open quantity: Price 50,
                // VatPrcnt 16 and OpenQty 3 give 50 × 0.16 × 3 = 24, and it is 0 when the item's
                // VATLiable is 'N'. Impuesto instead takes the stored VatSum or VatSumFrgn minus
                // the amount already applied. The line currency falls back to DocCur when it is
                // NULL or empty, and the foreign-currency figures are used whenever that currency
                // differs from {0}. When iVersionSBO is below 900000, CodigoEmpaque is the
                // constant -1 and CodigoEmpaqueDescripcion is the empty string, so the column set
                // stays the same.
                strConsulta = "SELECT " +
                     "O.\"DocEntry\" \"Documento\", " +
                     "O.\"Confirmed\" \"Autorizado\", " +
                     "CASE O.\"InvntSttus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
                     "O.\"GroupNum\" \"CondicionCredito\", " +
                     "(SELECT TOP 1 G.\"ExpnsCode\" FROM \"PCH3\" G, \"OPCH\" O " +
                     "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}) \"ConceptoGastos\", " +
                     strISNull + "((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"PCH3\" G, \"OPCH\" O " +
                     "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosBruto\", " +
                     strISNull + "((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"PCH3\" G, \"OPCH\" O " +
                     "WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosNeto\", " +
                     "O.\"DocCur\" \"Moneda\", " +
                     "O.\"DiscPrcnt\" \"DescuentoPorcentaje\", " +
                     strISNull + "((SELECT TOP 1 G.\"TaxCode\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", " +
                     strISNull + "((SELECT TOP 1 G.\"VatPrcnt\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1})," + strISNull + "(T.\"Rate\",0)) \"TasaImpuesto\", " +
                     "D.\"ItemCode\" \"NumeroArticulo\", " +
                     "D.\"Dscription\" Descripcion, " +
                     "D.\"OpenQty\" \"CantidadAbierta\", " +
                     "D.\"PriceBefDi\" \"PBSD\", " +
                     "D.\"Price\" \"PBCD\", " +
                     "(D.\"PriceBefDi\" * (1 + (" + strISNull + "(D.\"VatPrcnt\",0)/100))) \"PNSD\", " +
                     "D.\"PriceAfVAT\" \"PNCD\", " +
                     strISNull + "(D.\"DiscPrcnt\", 0) \"Descuento\", " +
                     "CASE A.\"VATLiable\" WHEN 'N' THEN 0 ELSE " +
                     "(D.\"Price\" * (" + strISNull + "(D.\"VatPrcnt\",0) / 100) * D.\"OpenQty\") END \"ImpuestoBase\", " +
                     "CASE A.\"VATLiable\" WHEN 'N' THEN 0 ELSE CASE WHEN (CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END) <> '{0}' THEN (D.\"VatSumFrgn\" - " + strISNull + "(D.\"VatAppldFC\",0)) ELSE (D.\"VatSum\" - " + strISNull + "(D.\"VatAppld\",0)) END END \"Impuesto\", " +
                     "(D.\"PriceAfVAT\" * D.\"OpenQty\") \"Importe\", " +
                     "CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", " +
                     strISNull + "((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", " +
                     "D.\"LineNum\"  \"NumeroPartida\", " +
                     strISNull + "(D.\"FreeTxt\",'') \"ComentariosPartida\", " +
                     "D.\"WhsCode\" \"Almacen\", " +
                     "D.\"TaxCode\" \"IndicadorImpuestoPartida\", " +
                     "CASE " + strISNull + "(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE " + strISNull + "(A.\"NumInBuy\",1) END \"UnidadCompra\", " +
                     "D.\"UseBaseUn\" \"MedidaInventario\", " +
                     strISNull + "(D.\"NumPerMsr\",1) \"CantidadEmpaque\", " +
                     (iVersionSBO < 900000 ? " -1 " : strISNull + "(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " +
                     (iVersionSBO < 900000 ? " '' " : strISNull + "(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, " +
                     strISNull + "(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", " +
                     strISNull + "(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", " +
                     "O.\"DocRate\" \"TipoCambio\", " +
                     "D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" " +
                     "FROM \"OPCH\" O " +
                     "JOIN \"PCH1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") " +
                     "JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") " +
                     "JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") " +
                     "LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") " +
                     "WHERE O.\"DocEntry\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = 'N' AND D.\"OpenQty\" > 0 " +
                     " AND D.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE \"Code\" = '{2}' AND \"U_RENMEZO_ACTIVO\" = 'Y') " +
                     " ORDER BY D.\"LineNum\"";




                // As in the other builders, {0}, {1} and {2} are still unresolved in the returned
                // text.
                return strConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

     
        /// <summary>
        /// Looks up the OINV header whose NumAtCard equals {0} and returns its status, paid amount
        /// and total. The syntax is common to both engines, so TipoBD is not consulted. If several
        /// invoices share the same NumAtCard, all of them are returned.
        /// </summary>
        public static string RegresarConsulta98()
        {
            try
            {
                // {0} sits inside single quotes, so the caller must supply a value that is already
                // escaped for SQL.
                return "SELECT A.\"DocStatus\" \"Estatus\", A.\"PaidSum\" \"Pagado\", A.\"DocTotal\" Total FROM \"OINV\" A WHERE A.\"NumAtCard\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta99()
        {
            try
            {
                // Ordering by line item and then by line number keeps the serials of one line item
                // together, in the order they were entered.
                return "SELECT A.\"U_RENMEZO_NUMEROPARTIDA\" \"NumeroPartida\", A.\"U_RENMEZO_NUMEROLINEA\" \"LineNS\", A.\"U_RENMEZO_NUMEROARTICULO\" \"NumeroArticulo\", A.\"U_RENMEZO_NUMEROSISTEMA\" \"NumeroSistema\", " +
                       "A.\"U_RENMEZO_IDENTIFICADOR\" \"IdentificadorR1\", A.\"U_RENMEZO_ESTADO\" \"Estado\" FROM \"@RENMEZO_01NUMEROSSERIE\" A WHERE A.\"U_RENMEZO_TIPO\" = 'TM' AND A.\"U_RENMEZO_FOLIO\" = '{0}' AND A.\"U_RENMEZO_INSTANCIA\" = '1' " +
                       "ORDER BY A.\"U_RENMEZO_NUMEROPARTIDA\", A.\"U_RENMEZO_NUMEROLINEA\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta100()
        {
            try
            {
                return "SELECT A.\"U_RENMEZO_NUMEROPARTIDA\" \"NumeroPartida\", A.\"U_RENMEZO_NUMEROARTICULO\" \"NumeroArticulo\", A.\"U_RENMEZO_NUMEROLINEA\" \"LineaLote\", A.\"U_RENMEZO_NUMEROLOTE\" \"NumeroLote\", A.\"U_RENMEZO_CANTIDAD\" \"Cantidad\", A.\"U_RENMEZO_CANTIDADAB\" \"CantidadAbierta\" " +
                       "FROM \"@RENMEZO_01NUMEROLOTE\" A WHERE A.\"U_RENMEZO_TIPO\" = 'TM' AND A.\"U_RENMEZO_FOLIO\" = '{0}' AND A.\"U_RENMEZO_INSTANCIA\" = '1' " +
                       "ORDER BY A.\"U_RENMEZO_NUMEROPARTIDA\", A.\"U_RENMEZO_NUMEROLINEA\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the INV1 lines of the invoice whose NumAtCard is {0}, restricted to the
        /// U_RENMEZO_01NUMPARTIDA values in {1}. For each line it adds the item's serial and batch
        /// flags, the delivered quantity and two returned-quantity totals. {1} is inserted bare
        /// inside IN (...), so the caller must pass a ready-made comma-separated list.
        /// </summary>
        public static string RegresarConsulta101()
        {
            try
            {
                return "SELECT B.\"DocEntry\" \"DocumentoSBO\", B.\"U_RENMEZO_01NUMPARTIDA\" \"Partida\", B.\"LineNum\" \"PartidaSBO\", B.\"ItemCode\" \"Articulo\", C.\"ManSerNum\" \"ManejaSeries\", C.\"ManBtchNum\" \"ManejaLotes\", B.\"DelivrdQty\" \"CantidadEntregada\", " +
                       "(SELECT " + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(SUM(" + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(Y.\"Quantity\",0)),0) FROM ODLN Z " +
                        "LEFT JOIN  DLN1 Y ON (Z.\"DocEntry\" = Y.\"DocEntry\") " +
                        "JOIN \"@RENMEZO_01DEVOLUCION\"  V ON (Z.\"NumAtCard\" = V.\"Name\") " +
                       "WHERE Y.\"BaseEntry\" = B.\"DocEntry\" AND Y.\"BaseLine\" = B.\"LineNum\") CantidadNoEntregadaDevuelta, " +
                       "(SELECT " + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(SUM(DET.U_RENMEZO_CANTIDAD),0) " +
                       "FROM \"@RENMEZO_01DEVOLUCION\" DEV " +
                       "LEFT JOIN \"@RENMEZO_01DEVOLUCIONDET\" DET ON (DEV.\"Name\" = DET.U_RENMEZO_FOLIO) " +
                       "LEFT JOIN ORIN ORI ON (ORI.\"NumAtCard\" = DEV.\"Name\") " +
                       "JOIN RIN1 RIN ON (RIN.\"DocEntry\" = ORI.\"DocEntry\" AND RIN.\"LineNum\" = (DET.U_RENMEZO_NUMPARTIDA - 1) AND RIN.\"BaseEntry\" IS NULL) " +
                       "WHERE DEV.U_RENMEZO_FOLIOCAJA = A.\"NumAtCard\" AND DET.U_RENMEZO_PARTIDAVENTA = B.\"U_RENMEZO_01NUMPARTIDA\" AND DET.U_RENMEZO_AFECTAINVETARI = 'Y') CantidadEntregadaDevuelta " +
                       "FROM \"OINV\" A JOIN \"INV1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") JOIN \"OITM\" C ON (B.\"ItemCode\" = C.\"ItemCode\") " +
                       "WHERE A.\"NumAtCard\" = '{0}' AND B.\"U_RENMEZO_01NUMPARTIDA\" IN ({1}) ORDER BY B.\"LineNum\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Lists the serial numbers that the OITL/ITL1 transaction log records for base document
        /// {0}, line {1}, with BaseType 13 and ManagedBy '10000045', joined to their OSRN records.
        /// </summary>
        public static string RegresarConsulta102()
        {
            try
            {
                // ROW_NUMBER uses the same ordering as the outer ORDER BY, so Linea runs 1, 2, 3
                // in the order the rows are returned. C.* appends every OSRN column after the
                // three named ones, which means column positions depend on the current shape of
                // that table.
                return "SELECT ROW_NUMBER() OVER (ORDER BY A.\"LogEntry\", B.\"SysNumber\") \"Linea\", B.\"SysNumber\" \"NumeroSistema\", C.\"Location\" \"Identificador\", " +
                       "C.* FROM \"OITL\" A JOIN \"ITL1\" B ON (A.\"LogEntry\" = B.\"LogEntry\") " +
                       "JOIN \"OSRN\" C ON (B.\"ItemCode\" = C.\"ItemCode\" AND B.\"SysNumber\" = C.\"SysNumber\") " +
                       "WHERE A.\"BaseType\" = 13 AND A.\"BaseEntry\" = {0} AND A.\"BaseLine\" = {1} AND A.\"ManagedBy\" = '10000045' ORDER BY A.\"LogEntry\", B.\"SysNumber\" ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns one row per batch moved by base document {0}, line {1}, with BaseType 13, joined
        /// to OBTN for the batch attributes. Quantities are summed per batch with their sign
        /// flipped, so log entries of −2 and −3 for the same batch report a Cantidad of 5.
        /// </summary>
        public static string RegresarConsulta103()
        {
            try
            {
                // Notes is read through a separate TOP 1 subquery, which keeps this text column
                // out of the GROUP BY list that holds the other batch attributes.
                return "SELECT C.\"DistNumber\" \"NumeroLote\", C.\"SysNumber\" \"NumeroSistema\", SUM(B.\"Quantity\" * -1) \"Cantidad\", C.\"ItemCode\", C.\"SysNumber\", C.\"DistNumber\", C.\"MnfSerial\", C.\"LotNumber\", C.\"ExpDate\", C.\"MnfDate\", C.\"InDate\", C.\"CreateDate\", C.\"Location\", " +
                    "(SELECT TOP 1 Z.\"Notes\" FROM \"OBTN\" Z WHERE Z.\"ItemCode\" = B.\"ItemCode\" AND Z.\"SysNumber\" = B.\"SysNumber\") \"Notes\" FROM \"OITL\" A JOIN \"ITL1\" B ON (A.\"LogEntry\" = B.\"LogEntry\") JOIN \"OBTN\" C ON (B.\"ItemCode\" = C.\"ItemCode\" AND B.\"SysNumber\" = C.\"SysNumber\") " +
                       "WHERE A.\"BaseType\" = 13 AND A.\"BaseEntry\" = {0} AND A.\"BaseLine\" = {1} " +
                       "GROUP BY B.\"ItemCode\", B.\"SysNumber\", C.\"DistNumber\", C.\"SysNumber\", C.\"ItemCode\", C.\"SysNumber\", C.\"DistNumber\", C.\"MnfSerial\", C.\"LotNumber\", C.\"ExpDate\", C.\"MnfDate\", C.\"InDate\", C.\"CreateDate\", C.\"Location\" ORDER BY C.\"DistNumber\" ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta104()
        {
            try
            {
                return "SELECT A.\"U_RENMEZO_CONSOLIDARREMI\" \"ConsolidarRemision\", A.\"U_RENMEZO_CONSOLIDARFACM\" \"ConsolidarFacturas\" FROM \"@RENMEZO_01CONFIGURACION\" A WHERE \"Code\" = '1'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Counts sales of type 'CA' and returns that are not yet consolidated for branch {0} and
        /// invoice {1}. Both must belong to the branch's U_RENMEZO_CLIENTEMOS client and have a
        /// status other than 'N' or 'S'. When bValidarPorPartidas is true, each header is joined to
        /// its detail rows and limited to the article list {2}, so COUNT then counts matching
        /// detail rows: a sale with three matching lines adds 3.
        /// </summary>
        public static string RegresarConsulta105(bool bValidarPorPartidas)
        {
            string strConsulta = "";
            try
            {

                // The two branches differ only in ISNULL versus IFNULL and alias quoting. Any
                // change to the filters has to be made in both.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Inside each scalar subquery, alias B refers to @RENMEZO_01SUCURSAL and not
                    // to the detail join, so that subquery resolves the branch's client code. The
                    // outer alias B names the derived table whose counts are summed.
                    strConsulta = "SELECT      SUM(B.\"CONTAR\") Contar " +
                                       "FROM (SELECT      COUNT(A.\"Name\") Contar " +
                                        "FROM        \"@RENMEZO_01VENTA\" A " +
                                        (bValidarPorPartidas ? "JOIN\t\t\"@RENMEZO_01VENTADETALLE\" B ON (A.\"Name\" = B.U_RENMEZO_FOLIO)" : "") +
                                        "WHERE       ISNULL(A.U_RENMEZO_FOLIOCONSOLID,'') = '' " +
                                        "AND A.U_RENMEZO_CLIENTE = (SELECT B.U_RENMEZO_CLIENTEMOS FROM \"@RENMEZO_01SUCURSAL\" B WHERE B.\"Code\" = '{0}') " +
                                        "AND A.U_RENMEZO_SUCURSAL = '{0}' " +
                                        "AND A.U_RENMEZO_TIPO = 'CA' " +
                                        "AND A.U_RENMEZO_FACTURA = '{1}' " +
                                        "AND A.U_RENMEZO_STATUS NOT IN ('N','S') " +
                                        (bValidarPorPartidas ? "AND B.U_RENMEZO_NUMEROARTICULO IN ({2})" : "") +
                                        "UNION " +
                                        "SELECT      COUNT(A.\"Name\") Contar " +
                                        "FROM        \"@RENMEZO_01DEVOLUCION\" A " +
                                        (bValidarPorPartidas ? "JOIN\t\t\"@RENMEZO_01DEVOLUCIONDET\" B ON (A.\"Name\" = B.U_RENMEZO_FOLIO)" : "") +
                                        "WHERE       ISNULL(A.U_RENMEZO_FOLIOCONSOLID,'') = '' " +
                                        "AND A.U_RENMEZO_CLIENTE = (SELECT B.U_RENMEZO_CLIENTEMOS FROM \"@RENMEZO_01SUCURSAL\" B WHERE B.\"Code\" = '{0}') " +
                                        "AND A.U_RENMEZO_SUCURSAL = '{0}' " +
                                        "AND A.U_RENMEZO_FACTURA = '{1}' " +
                                        "AND A.U_RENMEZO_STATUS NOT IN ('N','S') " +
                                        (bValidarPorPartidas ? "AND B.U_RENMEZO_NUMEROARTICULO IN ({2})" : "") +
                                        ") AS B ";
                }
                else
                {
                    // Same counting query as the SQL Server branch, written with IFNULL and the
                    // quoted "Contar" alias.
                    strConsulta = "SELECT SUM(B.\"Contar\") \"Contar\" " +
                                  "FROM (SELECT      COUNT(A.\"Name\") \"Contar\" " +
                                        "FROM        \"@RENMEZO_01VENTA\" A " +
                                        (bValidarPorPartidas ? "JOIN\t\t\"@RENMEZO_01VENTADETALLE\" B ON (A.\"Name\" = B.U_RENMEZO_FOLIO)" : "") +
                                        "WHERE       IFNULL(\"U_RENMEZO_FOLIOCONSOLID\",'') = '' " +
                                        "AND A.U_RENMEZO_CLIENTE = (SELECT B.U_RENMEZO_CLIENTEMOS FROM \"@RENMEZO_01SUCURSAL\" B WHERE B.\"Code\" = '{0}') " +
                                        "AND A.U_RENMEZO_SUCURSAL = '{0}' " +
                                        "AND A.U_RENMEZO_TIPO = 'CA' " +
                                        "AND A.U_RENMEZO_FACTURA = '{1}' " +
                                        "AND A.U_RENMEZO_STATUS NOT IN ('N','S') " +
                                        (bValidarPorPartidas ? "AND B.U_RENMEZO_NUMEROARTICULO IN ({2})" : "") +
                                        "UNION " +
                                        "SELECT      COUNT(A.\"Name\") \"Contar\" " +
                                        "FROM        \"@RENMEZO_01DEVOLUCION\" A " +
                                        (bValidarPorPartidas ? "JOIN\t\t\"@RENMEZO_01DEVOLUCIONDET\" B ON (A.\"Name\" = B.U_RENMEZO_FOLIO)" : "") +
                                        "WHERE       IFNULL(A.U_RENMEZO_FOLIOCONSOLID,'') = '' " +
                                        "AND A.U_RENMEZO_CLIENTE = (SELECT B.U_RENMEZO_CLIENTEMOS FROM \"@RENMEZO_01SUCURSAL\" B WHERE B.\"Code\" = '{0}') " +
                                        "AND A.U_RENMEZO_SUCURSAL = '{0}' " +
                                        "AND A.U_RENMEZO_FACTURA = '{1}' " +
                                        "AND A.U_RENMEZO_STATUS NOT IN ('N','S') " +
                                        (bValidarPorPartidas ? "AND B.U_RENMEZO_NUMEROARTICULO IN ({2})" : "") +
                                        ") AS B ";
                }



                // {0} and {1} are always present in the text, while {2} appears only when
                // bValidarPorPartidas is true.
                return strConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the highest TransNum in OINM. When the table is empty, MAX yields NULL rather
        /// than zero, so callers have to handle a null value.
        /// </summary>
        public static string RegresarConsulta106()
        {
            try
            {
                return "SELECT MAX(A.\"TransNum\") \"NumeroTransaccion\"  FROM \"OINM\" A ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
