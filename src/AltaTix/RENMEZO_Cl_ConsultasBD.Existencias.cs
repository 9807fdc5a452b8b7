/*
 * Builds SQL text for looking up one item's stock, commitments, transfers in transit and open
 * purchase orders across branches and collective warehouses, in the SQL Server or HANA dialect
 * picked from TipoBD. The builders return strings that still hold format placeholders such as {0},
 * {1} and {2}, which a later formatting step must fill before the query runs. The eight-parameter
 * RegresarConsulta36 and RegresarConsulta37 emit the same 13 columns in the same order, tagged
 * Orden 1 and Orden 2, so their texts can be joined by UNION, and RegresarConsulta38 supplies the
 * ORDER BY that has to close the combined text. The three-parameter RegresarConsulta36 carries its
 * own ORDER BY, and RegresarConsulta39 is a separate single-item lookup. On an exception a builder
 * logs it through RENMEZO_SW_RetailOne.GuardarError and returns an empty string.
 */
namespace AltaTix
{
    using System;

    /// <summary>
    /// Código para Crear los querys de consultas a la BD sin importar si es MSSQL o HANA.
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Regresar la consulta sin inventario de Alta de Solicitud de Traspaso.
        /// </summary>
        /// <param name="bOmitirValidacionAlmacenBloqueoVenta"></param>
        /// <param name="bOmitirValidacionExistencia"></param>
        /// <param name="bIncluirComprometido"></param>
        /// <returns></returns>
        public static string RegresarConsulta36(bool bOmitirValidacionAlmacenBloqueoVenta, bool bOmitirValidacionExistencia, bool bIncluirComprometido)
        {
            try
            {
                // Takes the null-replacement function name from FuncionEsNulo so one template
                // serves both engines; it turns a missing OnHand or IsCommited into 0.
                string sISNULL = FuncionEsNulo;

                // The inner query totals OnHand, plus IsCommited when bIncluirComprometido (else
                // 0), per branch with U_RENMEZO_CANCELADA = 'N' over its active warehouses for
                // item '{1}'. The outer query regroups by branch and adds constant columns: 0
                // transit, 0 ordered, NULL date, and empty RazonSocial and Region. '{{1}}'
                // survives interpolation as '{1}' for the later format step. Unless
                // bOmitirValidacionExistencia is set, only warehouses with OnHand > 0 count;
                // unless bOmitirValidacionAlmacenBloqueoVenta is set, only those with
                // U_RENMEZO_BLOQUEARVENTA = 'N'. Example: warehouses with 4 and 6 units and 3
                // committed give Existencia 10, Comprometido 3, Disponible 7.
                string sConsultaRegreso = $"SELECT  1 \"Orden\", X.\"RazonSocial\" \"RazonSocial\"," +
                $"        X.\"Codigo\" \"Codigo\"," +
                $"        X.\"Nombre\" \"Nombre\" ," +
                $"        SUM(X.\"Existencia\") \"Existencia\"," +
                $"        0 \"TransitoRecibir\"," +
                $"        0 \"TransitoEntregar\"," +
                $"        SUM(X.\"Comprometido\") \"Comprometido\"," +
                $"        SUM(X.\"Existencia\" - X.\"Comprometido\") \"Disponible\"," +
                $"        0 \"Disponible\"," +
                $"        '' \"Region\"," +
                $"        {sISNULL}( X.\"AlmacenColectivo\",'N') \"AlmacenColectivo\"," +
                $"        0 \"CantidadOrdenada\"," +
                $"        NULL \"Fecha\"" +
                $" FROM" +
                $"        (  " +
                $"         SELECT      '' \"RazonSocial\"," +
                $"                        A.\"Code\" \"Codigo\"," +
                $"                        A.\"Name\" \"Nombre\"," +
                $"                        SUM({sISNULL}(C.\"OnHand\",0))  \"Existencia\"," +
                $"                        '' \"AlmacenColectivo\", " +
                $"                        {(bIncluirComprometido ? $"SUM({sISNULL}(C.\"IsCommited\", 0))" : "0")} \"Comprometido\" " +
                $"            FROM        \"@RENMEZO_01SUCURSAL\" A " +
                $"                        JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") " +
                $"                        JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\")" +
                $"            WHERE       C.\"ItemCode\" = '{{1}}' " +
                $"                        AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                $"                        AND A.\"U_RENMEZO_CANCELADA\" = 'N' " +
                $"                        {(bOmitirValidacionExistencia ? " " : "                       AND C.\"OnHand\" > 0 ")} " +
                $"                        {(bOmitirValidacionAlmacenBloqueoVenta ? " " : "                       AND B.\"U_RENMEZO_BLOQUEARVENTA\" = 'N' ")} " +
                $"           GROUP BY   A.\"Code\", A.\"Name\", C.\"ItemCode\"" +
                $"        )AS X GROUP BY    X.\"RazonSocial\", X.\"Codigo\", X.\"Nombre\" , X.\"AlmacenColectivo\"" +
                $"  ORDER BY   \"Orden\", \"Codigo\", \"RazonSocial\", \"Existencia\" DESC ";

                // The returned text already ends with ORDER BY and uses only the {1} placeholder,
                // so nothing else should be appended to it.
                return sConsultaRegreso;
            }
            catch (Exception ex)
            {
                // The exception text is logged and an empty string is returned, so a caller must
                // treat "" as a failed build, not as a query.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa el primer SELECT (sin ORDER BY) de la consulta de existencias de la base de datos local, por sucursal y almacén colectivo.
        /// Se complementa con las partes UNION de RegresarConsulta37 y con el ORDER BY de RegresarConsulta38. {0} = Sucursal, {1} = Artículo.
        /// </summary>
        /// <param name="sRegion">Región de la sucursal que consulta (Region 1 = misma región, 3 = otra región, 2 = almacén colectivo).</param>
        /// <param name="bConsolidarRemision">Descuenta las remisiones de mostrador pendientes de consolidar.</param>
        /// <param name="bConsolidarFacturaCM">Descuenta las facturas de cliente mostrador pendientes de consolidar.</param>
        /// <param name="sConsultaComprometido">Expresión del comprometido por sucursal (usa A."Code" y C."ItemCode").</param>
        /// <param name="bDisminuirCantidadComprometidaExistencias">Descuenta las ventas de mostrador vigentes de la existencia.</param>
        /// <param name="bOmitirValidacionAlmacenBloqueoVenta">Omite la validación de almacenes bloqueados para venta.</param>
        /// <param name="bOmitirValidacionExistencia">Omite la validación de existencia mayor a cero.</param>
        /// <param name="bIncluirComprometido">Usa el comprometido de SAP (IsCommited) en lugar de la expresión de comprometido.</param>
        /// <returns></returns>
        public static string RegresarConsulta36(string sRegion, bool bConsolidarRemision, bool bConsolidarFacturaCM, string sConsultaComprometido, bool bDisminuirCantidadComprometidaExistencias, bool bOmitirValidacionAlmacenBloqueoVenta, bool bOmitirValidacionExistencia, bool bIncluirComprometido)
        {
            try
            {
                // Picks each dialect-specific fragment once up front; any TipoBD other than
                // SQLServer gets the HANA forms.
                bool bSQLServer = TipoBD == eTipoBD.SQLServer;
                string sISNULL = bSQLServer ? "ISNULL" : "IFNULL";
                // Today without a time part; the purchase-order date subquery keeps only lines
                // whose ShipDate is today or later.
                string sFechaActual = bSQLServer ? "CONVERT(DATE, GETDATE())" : "CURRENT_DATE";
                // The region text goes inside a quoted literal of a string that is formatted
                // later, so its braces are doubled to come out literally: "N{2}" becomes "N{{2}}"
                // and prints back as "N{2}". Null becomes "", so branches with no region (read as
                // '') then count as same-region. A branch whose region equals this text gets
                // Region 1, any other branch gets 3, and collective warehouses always get 2.
                string sRegionConsulta = (sRegion ?? "").Replace("{", "{{").Replace("}", "}}");
                // A blank expression becomes the literal 0 so the Comprometido column stays valid
                // SQL; otherwise its braces are doubled like the region's, so any placeholder in
                // it is not filled by the later format step.
                string sComprometidoSucursal = string.IsNullOrWhiteSpace(sConsultaComprometido) ? "0" : sConsultaComprometido.Replace("{", "{{").Replace("}", "}}");
                // With IsCommited, each warehouse row holds its own figure, so the branch total is
                // a SUM. When the sConsultaComprometido expression depends only on branch and
                // item, it repeats on every warehouse row of a branch, and MAX keeps it once: two
                // warehouses each showing 8 give 8, where SUM would give 16. Disponible subtracts
                // the same aggregate from the summed Existencia.
                string sAgregadoComprometido = bIncluirComprometido ? "SUM" : "MAX";
                // Maps the flags to the U_RENMEZO_FACTURA values to deduct. Both flags give
                // 'N','Y', only bConsolidarRemision gives 'N', and only bConsolidarFacturaCM gives
                // 'Y'. When both flags are false the value goes unused, because
                // sVentaPorConsolidar is then empty.
                string sFacturasConsolidar = bConsolidarRemision && bConsolidarFacturaCM ? "'N','Y'" : (bConsolidarRemision ? "'N'" : "'Y'");

                // When bDisminuirCantidadComprometidaExistencias is off this yields nothing.
                // Otherwise it yields a " - (subquery)" appended to OnHand. The subquery subtracts
                // the quantities of this item and warehouse on active ('A'), non-order sales that
                // are of type MO, or of type CR and not yet invoiced. Only sales dated within the
                // last U_RENMEZO_VIGENCIAMOSTRA days of the branch whose code expression is passed
                // in count. SQL Server subtracts the days from GETDATE(); HANA uses ADD_DAYS on
                // CURRENT_DATE. The inner null replacement turns "no matching lines" into 0, so
                // OnHand does not become NULL.
                Func<string, string> fnVentaMostrador = sCodigoSucursal => !bDisminuirCantidadComprometidaExistencias ? "" :
                    " - (SELECT " + sISNULL + "(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON (F.\"Name\" = D.\"U_RENMEZO_FOLIO\") " +
                    "WHERE F.\"U_RENMEZO_FECHA\" >= " +
                    (bSQLServer
                        ? "(GETDATE() - (SELECT Z.\"U_RENMEZO_VIGENCIAMOSTRA\" FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = " + sCodigoSucursal + ")) "
                        : "(SELECT ADD_DAYS(CURRENT_DATE, -Z.\"U_RENMEZO_VIGENCIAMOSTRA\") FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = " + sCodigoSucursal + ") ") +
                    "AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) " +
                    "AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' " +
                    "AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = C.\"WhsCode\")";

                // When either consolidation flag is set, deducts the item and warehouse quantities
                // of CA sales with a null or empty consolidation folio. Those sales must have
                // U_RENMEZO_FACTURA in the chosen list, a status other than 'N' or 'S', and be
                // billed to the counter client configured on the sale's own branch. It is one
                // shared string because nothing in it depends on which branch row uses it.
                string sVentaPorConsolidar = !(bConsolidarRemision || bConsolidarFacturaCM) ? "" :
                    " - (SELECT " + sISNULL + "(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON (F.\"Name\" = D.\"U_RENMEZO_FOLIO\") " +
                    "WHERE " + sISNULL + "(F.\"U_RENMEZO_FOLIOCONSOLID\",'') = '' AND F.\"U_RENMEZO_TIPO\" = 'CA' " +
                    "AND F.\"U_RENMEZO_FACTURA\" IN (" + sFacturasConsolidar + ") AND F.\"U_RENMEZO_STATUS\" NOT IN ('N','S') " +
                    "AND F.\"U_RENMEZO_CLIENTE\" = (SELECT Z.\"U_RENMEZO_CLIENTEMOS\" FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = F.\"U_RENMEZO_SUCURSAL\") " +
                    "AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = C.\"WhsCode\")";

                // Yields a per-item total of active ('A') type 'S' transfers whose destination is
                // the branch in {0} and whose origin is the given code expression. It sums
                // U_RENMEZO_CANTIDADAB with nulls as 0, and the outer null replacement gives 0
                // when no transfer matches.
                Func<string, string> fnTransitoRecibir = sCodigoOrigen =>
                    sISNULL + "((SELECT SUM(" + sISNULL + "(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") " +
                    "WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                    "AND T.\"U_RENMEZO_DESTINO\" = '{0}' AND T.\"U_RENMEZO_SUCURSAL\" = " + sCodigoOrigen + "),0)";

                // Counterpart of fnTransitoRecibir: it counts transfers leaving the branch in {0}
                // toward the given code, with header and detail matched on both folio and
                // U_RENMEZO_INSTANCIA.
                Func<string, string> fnTransitoEntregar = sCodigoDestino =>
                    sISNULL + "((SELECT SUM(" + sISNULL + "(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" G ON (T.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND T.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") " +
                    "WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                    "AND T.\"U_RENMEZO_SUCURSAL\" = '{0}' AND T.\"U_RENMEZO_DESTINO\" = " + sCodigoDestino + "),0)";

                // Earliest DocDate among purchase orders with open quantity for this item and
                // warehouse that ship today or later; it is NULL when there is none, and the outer
                // MIN then ignores it.
                string sFechaOrdenCompra = "(SELECT MIN(Q.\"DocDate\") FROM \"POR1\" P JOIN \"OPOR\" Q ON (P.\"DocEntry\" = Q.\"DocEntry\") " +
                    "WHERE P.\"ItemCode\" = C.\"ItemCode\" AND P.\"WhsCode\" = C.\"WhsCode\" AND P.\"OpenQty\" > 0 AND P.\"ShipDate\" >= " + sFechaActual + ")";

                // Builds per-warehouse rows in the derived table X and groups them into one row
                // per branch or collective warehouse, with Orden 1 and no ORDER BY. Branch rows
                // come from active warehouses of non-cancelled branches. Collective rows come from
                // OWHS warehouses flagged U_RENMEZO_01ALMACENCOLEC = 'Y' that are not an active
                // warehouse of any branch, so no stock is counted twice, and they skip the
                // sale-block filter. Transit columns use MAX because each warehouse row of a
                // branch repeats the same branch-level total: two warehouses each showing 5 give
                // 5, where SUM would give 10.
                string sConsultaRegreso = "SELECT 1 \"Orden\", X.\"RazonSocial\" \"RazonSocial\", X.\"Codigo\" \"Codigo\", X.\"Nombre\" \"Nombre\", " +
                    "SUM(X.\"Existencia\") \"Existencia\", " +
                    "MAX(X.\"TransitoRecibir\") \"TransitoRecibir\", " +
                    "MAX(X.\"TransitoEntregar\") \"TransitoEntregar\", " +
                    sAgregadoComprometido + "(X.\"Comprometido\") \"Comprometido\", " +
                    "SUM(X.\"Existencia\") - " + sAgregadoComprometido + "(X.\"Comprometido\") \"Disponible\", " +
                    "X.\"Region\" \"Region\", X.\"AlmacenColectivo\" \"AlmacenColectivo\", " +
                    "SUM(X.\"CantidadOrdenada\") \"CantidadOrdenada\", " +
                    "MIN(X.\"Fecha\") \"Fecha\" " +
                    "FROM (" +
                    " SELECT (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", " +
                    "CASE WHEN " + sISNULL + "(A.\"U_RENMEZO_REGION\",'') = '" + sRegionConsulta + "' THEN 1 ELSE 3 END \"Region\", 'N' \"AlmacenColectivo\", " +
                    sISNULL + "(C.\"OnHand\",0)" + fnVentaMostrador("A.\"Code\"") + sVentaPorConsolidar + " \"Existencia\", " +
                    fnTransitoRecibir("A.\"Code\"") + " \"TransitoRecibir\", " +
                    fnTransitoEntregar("A.\"Code\"") + " \"TransitoEntregar\", " +
                    (bIncluirComprometido ? sISNULL + "(C.\"IsCommited\",0)" : sComprometidoSucursal) + " \"Comprometido\", " +
                    sISNULL + "(C.\"OnOrder\",0) \"CantidadOrdenada\", " +
                    sFechaOrdenCompra + " \"Fecha\" " +
                    "FROM \"@RENMEZO_01SUCURSAL\" A " +
                    "JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") " +
                    "JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") " +
                    "WHERE C.\"ItemCode\" = '{1}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                    "AND " + sISNULL + "(A.\"U_RENMEZO_CANCELADA\",'N') = 'N' " +
                    (bOmitirValidacionExistencia ? "" : "AND C.\"OnHand\" > 0 ") +
                    (bOmitirValidacionAlmacenBloqueoVenta ? "" : "AND B.\"U_RENMEZO_BLOQUEARVENTA\" = 'N' ") +
                    "UNION ALL" +
                    " SELECT (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", W.\"WhsCode\" \"Codigo\", W.\"WhsName\" \"Nombre\", " +
                    "2 \"Region\", 'Y' \"AlmacenColectivo\", " +
                    sISNULL + "(C.\"OnHand\",0)" + fnVentaMostrador("'{0}'") + sVentaPorConsolidar + " \"Existencia\", " +
                    fnTransitoRecibir("W.\"WhsCode\"") + " \"TransitoRecibir\", " +
                    fnTransitoEntregar("W.\"WhsCode\"") + " \"TransitoEntregar\", " +
                    (bIncluirComprometido ? sISNULL + "(C.\"IsCommited\",0)" : "0") + " \"Comprometido\", " +
                    sISNULL + "(C.\"OnOrder\",0) \"CantidadOrdenada\", " +
                    sFechaOrdenCompra + " \"Fecha\" " +
                    "FROM \"OWHS\" W " +
                    "JOIN \"OITW\" C ON (W.\"WhsCode\" = C.\"WhsCode\") " +
                    "WHERE W.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND C.\"ItemCode\" = '{1}' " +
                    (bOmitirValidacionExistencia ? "" : "AND C.\"OnHand\" > 0 ") +
                    "AND W.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')" +
                    ") X " +
                    "GROUP BY X.\"RazonSocial\", X.\"Codigo\", X.\"Nombre\", X.\"Region\", X.\"AlmacenColectivo\" ";

                // The text ends with the GROUP BY and has no ORDER BY, so UNION parts can still
                // follow it.
                return sConsultaRegreso;
            }
            catch (Exception ex)
            {
                // Logged and returned as an empty string, which callers must check before
                // appending the UNION and ORDER BY parts.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds UNION parts, each with Orden 2, that follow a SELECT with the same 13 columns.
        /// There are three blocks: branches sharing the region of branch {1} (Region 1), branches
        /// in another region (Region 3), and collective warehouses not assigned as an active branch
        /// warehouse (Region 2). {0} prefixes most table names, {1} is a branch code and {2} is the
        /// item code. Each branch block groups by warehouse as well as branch, so a branch with two
        /// stocked warehouses yields two rows. Plain UNION drops rows identical to ones already
        /// produced.
        /// </summary>
        public static string RegresarConsulta37( string sConsultaComprometido, string sConsultaComprometidoOtrasSucursales, bool bDisminuirCantidadComprometidaExistencias, bool OmitirValidacionAlmacenBloqueoVenta, 
bool bOmitirValidacionExistencia, bool bUsarCampoIsCommitedEnComprometido)
        {
            string sConsulta = "";
            try
            {
                // Subquery for the earliest DocDate of purchase orders for item {2} with open
                // quantity whose ShipDate is on or after SYSDATETIME() or CURRENT_DATE. It takes
                // the first row in ascending order, using TOP 1 on SQL Server and LIMIT 1 on HANA.
                // The text 'ALMACENES' inside IN (...) is a marker that each block replaces with
                // its own warehouse column: C."WhsCode" for branches, A."WhsCode" for collective
                // warehouses.
                string sConsultaFecha = "(SELECT " + (TipoBD == eTipoBD.SQLServer ? " TOP 1 " : " ") + @" B.""DocDate"" FROM {0}POR1 A JOIN {0}OPOR B ON (A.""DocEntry"" = B.""DocEntry"") " +
                 @"WHERE A.""ItemCode"" = '{2}' AND A.""WhsCode"" IN ('ALMACENES') AND A.""OpenQty"" > 0 " +
                 @"AND A.""ShipDate"" >= " + (TipoBD == eTipoBD.SQLServer ? "SYSDATETIME()" : @"(SELECT CURRENT_DATE FROM DUMMY)") + $" {(TipoBD == eTipoBD.SQLServer ? @"ORDER BY B.""DocDate"" ASC" : @"ORDER BY B.""DocDate"" ASC LIMIT 1")}) \"Fecha\" ";

                // SQL Server text: unquoted aliases, ISNULL, and a sales validity window computed
                // as GETDATE() minus the day count.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Existencia is summed OnHand less, with
                    // bDisminuirCantidadComprometidaExistencias, the still-valid counter sales of
                    // the row's warehouse. It uses the branch's own validity days, or those of
                    // branch {1} for collective warehouses. With
                    // bUsarCampoIsCommitedEnComprometido, the summed IsCommited is both
                    // Comprometido and the amount taken off Disponible. Otherwise
                    // sConsultaComprometido is pasted unchanged in both places, so it must be
                    // valid inside the grouped SELECT, and its braces reach the format step.
                    // Collective rows show Comprometido 0 but subtract
                    // sConsultaComprometidoOtrasSucursales from Disponible.
                    sConsulta = @"UNION SELECT 2 Orden, (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) RazonSocial, A.""Code"" Codigo, A.""Name"" Nombre, SUM(ISNULL(C.""OnHand"",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT ISNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - " +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = A.""Code"")) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", ISNULL((SELECT SUM(ISNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = " +
                        @"D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND " +
                        @"T.""U_RENMEZO_SUCURSAL"" =  A.""Code"" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""Code"" ),0) TransitoEntregar, " +
                        $@"{(bUsarCampoIsCommitedEnComprometido ? @" SUM(ISNULL(C.""IsCommited"",0))""Comprometido"", " : sConsultaComprometido + @" ""Comprometido"", ")} SUM(ISNULL(C.""OnHand"",0)) - { (bUsarCampoIsCommitedEnComprometido ? @" SUM(ISNULL(C.""IsCommited"",0)) " : sConsultaComprometido) }" +
                        @" ""Disponible"", 1 Region, 'N' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"C.""WhsCode""") + "" +
                        @" FROM {0}""@RENMEZO_01SUCURSAL"" A JOIN {0}""@RENMEZO_01SUCURSALALMA"" B ON (A.""Code"" = B.""Code"") JOIN {0}""OITW"" C ON (B.""U_RENMEZO_CODIGOALMACEN"" = C.""WhsCode"") WHERE C.""ItemCode"" = '{2}' AND B.""U_RENMEZO_ACTIVO"" = 'Y' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        @"AND ISNULL(A.""U_RENMEZO_REGION"",'') = ISNULL((SELECT A.""U_RENMEZO_REGION"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{1}'),'')" + $"{(OmitirValidacionAlmacenBloqueoVenta ? " " : @"AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ")}" +
                        @"GROUP BY A.""Code"", A.""Name"", C.""ItemCode"", C.""WhsCode"" " +

                        @"UNION SELECT 2 Orden, (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) RazonSocial, A.""Code"" Codigo, A.""Name"" Nombre, SUM(ISNULL(C.""OnHand"",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT ISNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - " +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = A.""Code"")) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", ISNULL((SELECT SUM(ISNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = " +
                        @"D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND " +
                        @"T.""U_RENMEZO_SUCURSAL"" =  A.""Code"" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""Code"" ),0) TransitoEntregar, " +
                        $"{(bUsarCampoIsCommitedEnComprometido ? @" SUM(ISNULL(C.""IsCommited"",0))""Comprometido"", " : sConsultaComprometido + @" ""Comprometido"", ")}" +
                        $"SUM(ISNULL(C.\"OnHand\",0)) - { (bUsarCampoIsCommitedEnComprometido ? " SUM(ISNULL(C.\"IsCommited\",0)) " : sConsultaComprometido) }" +
                        @" ""Disponible"", 3 Region, 'N' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"C.""WhsCode""") + "" +
                        "" +
                        @" FROM {0}""@RENMEZO_01SUCURSAL"" A JOIN {0}""@RENMEZO_01SUCURSALALMA"" B ON (A.""Code"" = B.""Code"") JOIN {0}""OITW"" C ON (B.""U_RENMEZO_CODIGOALMACEN"" = C.""WhsCode"") " +
                        @"WHERE C.""ItemCode"" = '{2}' AND B.""U_RENMEZO_ACTIVO"" = 'Y' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        @"AND ISNULL(A.""U_RENMEZO_REGION"",'') <> ISNULL((SELECT A.""U_RENMEZO_REGION"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{1}'),'')" + $"{(OmitirValidacionAlmacenBloqueoVenta ? " " : " AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ")}" +
                        @"GROUP BY A.""Code"", A.""Name"", C.""ItemCode"", C.""WhsCode"" " +

                        @"UNION SELECT 2 Orden, (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) RazonSocial, A.""WhsCode"" Codigo, A.""WhsName"" Nombre, ISNULL(C.""OnHand"", 0) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT ISNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - " +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = '{1}')) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", ISNULL((SELECT SUM(ISNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = " +
                        @"D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND " +
                        @"T.""U_RENMEZO_SUCURSAL"" =  A.""WhsCode"" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""WhsCode"" ),0) TransitoEntregar , 0 Comprometido, SUM(ISNULL(C.""OnHand"",0)) - " + sConsultaComprometidoOtrasSucursales + @" " +
                        @"""Disponible"", 2 Region, 'Y' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"A.""WhsCode""") + "" +
                        @" FROM {0}""OWHS"" A " +
                        @"JOIN {0}""OITW"" C ON(A.""WhsCode"" = C.""WhsCode"") " +
                        @"WHERE  A.""U_RENMEZO_01ALMACENCOLEC"" = 'Y' AND C.""ItemCode"" = '{2}' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        @"AND A.""WhsCode"" NOT IN(SELECT DISTINCT Z.""U_RENMEZO_CODIGOALMACEN"" FROM {0}""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""U_RENMEZO_ACTIVO"" = 'Y') " +
                        @"Group By A.""WhsCode"", A.""WhsName"",C.""OnHand"",C.""ItemCode"", C.""WhsCode"" ";
                }
                else
                {
                    // HANA text with the same three blocks and conditions, using IFNULL,
                    // ADD_DAYS(CURRENT_DATE, -days) for the sales window, and mostly quoted
                    // aliases. The filters appear in a different order but select the same rows as
                    // the SQL Server text.
                    sConsulta = @"UNION SELECT 2 ""Orden"", (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) ""RazonSocial"", A.""Code"" ""Codigo"", A.""Name"" ""Nombre"", SUM(IFNULL(C.""OnHand"",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT IFNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -" +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = A.""Code"")) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", IFNULL((SELECT SUM(IFNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND T.""U_RENMEZO_SUCURSAL"" =  A.""Code"" ),0) ""TransitoRecibir"", IFNULL((SELECT SUM(IFNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM " +
                        @"{0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""Code"" ),0) ""TransitoEntregar"", " +
                        $"{(bUsarCampoIsCommitedEnComprometido ? @" SUM(IFNULL(C.""IsCommited"",0))""Comprometido"", " : sConsultaComprometido + @" ""Comprometido"", ")}" +
                        $@"SUM(IFNULL(C.""OnHand"",0)) - { (bUsarCampoIsCommitedEnComprometido ? " SUM(IFNULL(C.\"IsCommited\",0)) " : sConsultaComprometido) }" +
                        @" ""Disponible"", 1 Region, 'N' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"C.""WhsCode""") + "" +
                        @" FROM {0}""@RENMEZO_01SUCURSAL"" A JOIN {0}""@RENMEZO_01SUCURSALALMA"" B ON (A.""Code"" = B.""Code"") JOIN {0}""OITW"" C ON (B.""U_RENMEZO_CODIGOALMACEN"" = C.""WhsCode"") WHERE C.""ItemCode"" = '{2}' AND B.""U_RENMEZO_ACTIVO"" = 'Y' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        $"{(OmitirValidacionAlmacenBloqueoVenta ? " " : @"AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ")}" +
                            @"AND IFNULL(A.""U_RENMEZO_REGION"",'') = IFNULL((SELECT A.""U_RENMEZO_REGION"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{1}'),'')" +
                        @"GROUP BY A.""Code"", A.""Name"", C.""ItemCode"", C.""WhsCode"" " +

                        @"UNION SELECT 2 ""Orden"", (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) ""RazonSocial"", A.""Code"" ""Codigo"", A.""Name"" ""Nombre"", SUM(IFNULL(C.""OnHand"",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT IFNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -" +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = A.""Code"")) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", IFNULL((SELECT SUM(IFNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND T.""U_RENMEZO_SUCURSAL"" =  A.""Code"" ),0) ""TransitoRecibir"", IFNULL((SELECT " +
                        @"SUM(IFNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""Code"" ),0) ""TransitoEntregar"", " +
                        $"{(bUsarCampoIsCommitedEnComprometido ? @" SUM(IFNULL(C.""IsCommited"",0))""Comprometido"", " : sConsultaComprometido + @" ""Comprometido"", ")}" +
                        $@"SUM(IFNULL(C.""OnHand"",0)) - { (bUsarCampoIsCommitedEnComprometido ? " SUM(IFNULL(C.\"IsCommited\",0)) " : sConsultaComprometido) }" +
                        @" ""Disponible"", 3 Region, 'N' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"C.""WhsCode""") + "" +
                        @" FROM {0}""@RENMEZO_01SUCURSAL"" A JOIN {0}""@RENMEZO_01SUCURSALALMA"" B ON (A.""Code"" = B.""Code"") JOIN {0}""OITW"" C ON (B.""U_RENMEZO_CODIGOALMACEN"" = C.""WhsCode"") " +
                        @"WHERE C.""ItemCode"" = '{2}' AND B.""U_RENMEZO_ACTIVO"" = 'Y' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        @"AND IFNULL(A.""U_RENMEZO_REGION"",'') <> IFNULL((SELECT A.""U_RENMEZO_REGION"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{1}'),'')" +
                        $"{(OmitirValidacionAlmacenBloqueoVenta ? " " : @"AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ")}" +
                        @"GROUP BY A.""Code"", A.""Name"", C.""ItemCode"", C.""WhsCode"" " +

                        @"UNION SELECT 2 ""Orden"", (SELECT Z.""CompnyName"" FROM {0}""OADM"" Z) ""RazonSocial"", A.""WhsCode"" ""Codigo"", A.""WhsName"" ""Nombre"", IFNULL(C.""OnHand"", 0) " +
                        (bDisminuirCantidadComprometidaExistencias ? @"- (SELECT IFNULL(SUM(D.""U_RENMEZO_CANTIDAD""),0) FROM {0}""@RENMEZO_01VENTADETALLE"" D JOIN {0}""@RENMEZO_01VENTA"" F ON(F.""Name"" = D.""U_RENMEZO_FOLIO"") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -" +
                        @"(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM ""@RENMEZO_01SUCURSAL"" Z WHERE Z.""Code"" = '{1}')) AND (F.""U_RENMEZO_TIPO"" = 'MO' OR (F.""U_RENMEZO_TIPO"" = 'CR' AND F.""U_RENMEZO_FACTURA"" = 'N')) " +
                        @"AND F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_PEDIDO"" = 'N' AND D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND D.""U_RENMEZO_ALMACEN"" = C.""WhsCode"") " : "" ) +
                        @" ""Existencia"", IFNULL((SELECT SUM(IFNULL(D.""U_RENMEZO_CANTIDADAB"",0)) FROM {0}""@RENMEZO_01TRASPASO"" T JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" D ON (T.""U_RENMEZO_FOLIO"" = D.""U_RENMEZO_FOLIO"") WHERE T.""U_RENMEZO_STATUS"" = 'A' AND T.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"D.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND T.""U_RENMEZO_DESTINO"" = '{1}' AND T.""U_RENMEZO_SUCURSAL"" =  A.""WhsCode"" ),0) ""TransitoRecibir"", IFNULL((SELECT SUM(IFNULL(G.""U_RENMEZO_CANTIDADAB"",0)) FROM " +
                        @"{0}""@RENMEZO_01TRASPASO"" F JOIN {0}" +
                        @"""@RENMEZO_01TRASPASODET"" G ON (F.""U_RENMEZO_FOLIO"" = G.""U_RENMEZO_FOLIO"" AND F.""U_RENMEZO_INSTANCIA"" = G.""U_RENMEZO_INSTANCIA"") WHERE F.""U_RENMEZO_STATUS"" = 'A' AND F.""U_RENMEZO_TIPO"" = 'S' AND " +
                        @"G.""U_RENMEZO_NUMEROARTICULO"" = C.""ItemCode"" AND F.""U_RENMEZO_SUCURSAL"" = '{1}' AND F.""U_RENMEZO_DESTINO"" = A.""WhsCode"" ),0) ""TransitoEntregar"", 0 Comprometido, SUM(IFNULL(C.""OnHand"",0)) - " + sConsultaComprometidoOtrasSucursales + @" " +
                        @"""Disponible"", 2 Region, 'Y' ""AlmacenColectivo"", SUM(C.""OnOrder"") ""CantidadOrdenada"", " + sConsultaFecha.Replace("'ALMACENES'", @"A.""WhsCode""") + "" +
                        @" FROM {0}""OWHS"" A " +
                        @"JOIN {0}""OITW"" C ON(A.""WhsCode"" = C.""WhsCode"") " +
                        @"WHERE  A.""U_RENMEZO_01ALMACENCOLEC"" = 'Y' AND C.""ItemCode"" = '{2}' " +
                        $"{(bOmitirValidacionExistencia ? " " : @"AND C.""OnHand"" > 0 ")}" +
                        @"AND A.""WhsCode"" NOT IN(SELECT DISTINCT Z.""U_RENMEZO_CODIGOALMACEN"" FROM {0}""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""U_RENMEZO_ACTIVO"" = 'Y') " +
                        @"Group By A.""WhsCode"", A.""WhsName"",C.""OnHand"",C.""ItemCode"", C.""WhsCode"" ";
                }

                return sConsulta;
            }
            catch (Exception ex)
            {
                // Logged; the empty string lets the caller see that no UNION part was built.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Closing clause for the combined text; it names output aliases, so it must be appended
        /// after every SELECT and UNION part. Rows with Orden 1 come before Orden 2, then rows sort
        /// by Codigo and RazonSocial, and only rows tied on those are ordered by Existencia,
        /// largest first.
        /// </summary>
        public static string RegresarConsulta38()
        {

            try
            {
                return @"ORDER BY ""Orden"", ""Codigo"", ""RazonSocial"", ""Existencia"" DESC ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Query for a per-item maximum read from OITM: {0} completes the user field name after U_,
        /// and {1} is the item code.
        /// </summary>
        public static string RegresarConsulta39()
        {
            string sConsulta = "";

            try
            {
                if(TipoBD == eTipoBD.SQLServer)
                {
                    // A NULL field comes back as -1, so the caller gets a number whenever the item
                    // exists; an unknown item code returns no row.
                    sConsulta = @"SELECT ISNULL(A.""U_{0}"",-1) CantidadMax FROM ""OITM"" A WHERE A.""ITEMCODE"" = '{1}' ";
                }
                else
                {
                    // HANA form with IFNULL and the alias quoted so the column keeps the name
                    // CantidadMax with that casing.
                    sConsulta = @"SELECT IFNULL(A.""U_{0}"",-1) ""CantidadMax"" FROM ""OITM"" A WHERE A.""ItemCode"" = '{1}' ";
                }

                return sConsulta;
            }
            catch (Exception ex)
            {
                // Logged; callers receive "" instead of a query.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
