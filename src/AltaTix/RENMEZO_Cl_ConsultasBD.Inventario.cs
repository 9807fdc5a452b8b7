/*
 * Builds SQL query text for stock and sales lookups, choosing SQL Server or HANA syntax from
 * TipoBD on each call. RegresarConsulta43, RegresarConsulta44 and RegresarConsulta45 return
 * fragments that fit together in that order: a SELECT whose rows are tagged Orden 1, a clause
 * starting with UNION that adds rows tagged Orden 2, and an ORDER BY over the aliases both define.
 * RegresarConsulta46 and RegresarConsulta47 return a single-value stock query for one item in one
 * warehouse, the second with committed quantity subtracted. RegresarConsulta48 counts serial- or
 * batch-managed lines of a sale. Every method returns its text with composite-format placeholders
 * such as {0} unfilled, and on an exception passes the exception text to
 * RENMEZO_SW_RetailOne.GuardarError and returns an empty string.
 */
using System;

namespace AltaTix
{
    /// <summary>
    /// Esta clase contiene los métodos que se utilizan para las operaciones relacionadas con consultas
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Función que retorna las primeras cuarenta y tres (43) líneas de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes
        /// describiendo a detalle las especificaciones de las líneas
        /// </summary>
        /// <param name="bDisminuirCantidadComprometidaExistencias">Define si se realiza disminución de cantidad comprometida en existencias</param>
        /// <param name="bOmitirValidacionExistencia">Define si se omite la validación la validación de existencia mayor a cero</param>
        /// <returns>Retorna las primeras cuarenta y tres (43) líneas de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes</returns>
        public static string RegresarConsulta43(bool bDisminuirCantidadComprometidaExistencias, bool bOmitirValidacionExistencia)
        {
            // The text assembled below yields the columns Orden, RazonSocial (the company name
            // read from OADM), Codigo, Nombre, Existencia, TransitoRecibir and TransitoEntregar.
            // {0} is the branch code compared with transfer and sale columns, and {1} is the item
            // code. The second UNION member lists warehouses flagged U_RENMEZO_01ALMACENCOLEC =
            // 'Y' that no active branch link names, giving one row per warehouse with its own
            // OnHand. In that member the optional subtraction counts sales in that warehouse only,
            // but takes its day window from branch {0}.
            string sSiguienteLinea = "";
            // TransitoRecibir sums U_RENMEZO_CANTIDADAB of transfers with status 'A' and type 'S'
            // going from the row's branch or warehouse to {0}. TransitoEntregar sums those going
            // from {0} to the row, and only that join also matches U_RENMEZO_INSTANCIA. The ISNULL
            // or IFNULL around each subquery turns "no matching transfer" into 0 instead of null.
            // UNION, rather than UNION ALL, drops result rows that are identical in every column.
            try
            {
                //Si el tipo de BD es SQL Server
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // First UNION member: one row per branch in @RENMEZO_01SUCURSAL, joined to its
                    // active warehouses (U_RENMEZO_ACTIVO = 'Y') and to their OITW stock for item
                    // {1}, and grouped by branch so that Existencia is the summed OnHand. When
                    // bDisminuirCantidadComprometidaExistencias is true, one correlated
                    // subtraction placed outside SUM removes sale-detail quantities for the item
                    // in the branch's active warehouses. It counts only sales with status 'A',
                    // PEDIDO 'N', and type 'MO' or uninvoiced 'CR', dated within the branch's
                    // U_RENMEZO_VIGENCIAMOSTRA days before GETDATE(). Example: warehouses holding
                    // 5 and 3, with 2 units on qualifying sales, give 8 - 2 = 6.
                    sSiguienteLinea = "SELECT 1 Orden, (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) RazonSocial, A.\"Code\" Codigo, A.\"Name\" Nombre, SUM(ISNULL(C.\"OnHand\",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" IN (SELECT Y.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Y WHERE Y.\"Code\" = A.\"Code\" AND Y.\"U_RENMEZO_ACTIVO\" = 'Y')) " : "") + " Existencia, ISNULL((" +
                        "SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{0}'" +
                        " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                        "AND F.\"U_RENMEZO_SUCURSAL\" = '{0}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) TransitoEntregar FROM \"@RENMEZO_01SUCURSAL\" A JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{1}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                        (bOmitirValidacionExistencia ? " " : "AND C.\"ONHAND\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\", C.\"ItemCode\" " +
                        "UNION SELECT 1 Orden, (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) RazonSocial, A.\"WhsCode\" Codigo, A.\"WhsName\" Nombre, ISNULL(B.\"OnHand\", 0) " +
                        (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{0}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " Existencia, " +
                        "ISNULL((SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{0}'" +
                        " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" " +
                        "AND F.\"U_RENMEZO_SUCURSAL\" = '{0}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) TransitoEntregar FROM \"OWHS\" A JOIN \"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{1}' " +
                        (bOmitirValidacionExistencia ? " " : "AND B.\"ONHAND\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }
                else //Si el tipo de BD es HANA
                {
                    // HANA form of the same query. IFNULL replaces ISNULL, ADD_DAYS(CURRENT_DATE,
                    // -n) replaces GETDATE() - n, and the aliases are quoted so their mixed case
                    // survives for the quoted names in RegresarConsulta45. The OnHand filter is
                    // written in exact case because quoted HANA identifiers are case-sensitive.
                    // Unless bOmitirValidacionExistencia is true, rows with OnHand of zero or less
                    // are removed before grouping. So warehouses holding 5 and -2 sum to 5 rather
                    // than 3, and a branch whose warehouses all hold zero or less yields no row at
                    // all.
                    sSiguienteLinea = "SELECT 1 \"Orden\", (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", SUM(IFNULL(C.\"OnHand\",0)) " +
                        (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" IN (SELECT Y.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Y WHERE Y.\"Code\" = A.\"Code\" AND Y.\"U_RENMEZO_ACTIVO\" = 'Y')) " : "") + " \"Existencia\", IFNULL((" +
                        "SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{0}'" +
                        " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) \"TransitoRecibir\", IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                        "AND F.\"U_RENMEZO_SUCURSAL\" = '{0}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) \"TransitoEntregar\" FROM \"@RENMEZO_01SUCURSAL\" A JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{1}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                        (bOmitirValidacionExistencia ? " " : "AND C.\"OnHand\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\", C.\"ItemCode\" " +
                        "UNION SELECT 1 \"Orden\", (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", A.\"WhsCode\" \"Codigo\", A.\"WhsName\" \"Nombre\", IFNULL(B.\"OnHand\", 0) " +
                        (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{0}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " \"Existencia\", " +
                        "IFNULL((SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{0}'" +
                        " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) \"TransitoRecibir\", IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" " +
                        "AND F.\"U_RENMEZO_SUCURSAL\" = '{0}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) \"TransitoEntregar\" FROM \"OWHS\" A JOIN \"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{1}' " +
                        (bOmitirValidacionExistencia ? " " : "AND B.\"OnHand\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }
                // The text starts with SELECT and has no ORDER BY, so the UNION fragment from
                // RegresarConsulta44 and the ordering from RegresarConsulta45 can follow it.
                return sSiguienteLinea;
            }

            catch (Exception ex)
            {
                // Any exception is handed as text to RENMEZO_SW_RetailOne.GuardarError instead of
                // propagating to the caller.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // An empty string is the failure result here, not a usable query.
                return "";
            }
        }

        /// <summary>
        /// Función que retorna las últimas cuarenta y cuatro (44) líneas de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes
        /// describiendo a detalle las especificaciones de las líneas
        /// </summary>
        /// <param name="bDisminuirCantidadComprometidaExistencias">Define si se realiza disminución de cantidad comprometida en existencias</param>
        /// <param name="bOmitirValidacionExistencia">Define si se omite la validación la validación de existencia mayor a cero</param>
        /// <returns>Retorna las últimas cuarenta y cuatro (44) líneas de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes</returns>
        public static string RegresarConsulta44(bool bDisminuirCantidadComprometidaExistencias, bool bOmitirValidacionExistencia)
        {
            // In this fragment {0} is text placed directly before most table names, {1} is the
            // branch code compared with transfer and sale columns, and {2} is the item code. This
            // numbering differs from RegresarConsulta43, where the branch is {0} and the item {1},
            // so each fragment needs its own argument list when filled.
            string sSiguienteLinea = "";
            try
            {
                //Si el tipo de BD es SQL Server
                if (TipoBD == eTipoBD.SQLServer)
                {
                        // Repeats both members of RegresarConsulta43 with every row tagged Orden 2
                        // and the {0} prefix on table names, so the branch and warehouse rows come
                        // from tables reached through that prefix. The leading UNION means this
                        // text is only valid after a complete SELECT, such as the one
                        // RegresarConsulta43 returns. Existencia, the optional sale subtraction,
                        // the two transit sums and the ONHAND > 0 filter work exactly as in that
                        // method.
                        sSiguienteLinea = "UNION SELECT 2 Orden, (SELECT Z.\"CompnyName\" FROM {0}\"OADM\" Z) RazonSocial, A.\"Code\" Codigo, A.\"Name\" Nombre, SUM(ISNULL(C.\"OnHand\",0)) " +
                            (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM {0}\"@RENMEZO_01VENTADETALLE\" D JOIN {0}\"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" IN (SELECT Y.\"U_RENMEZO_CODIGOALMACEN\" FROM {0}\"@RENMEZO_01SUCURSALALMA\" Y WHERE Y.\"Code\" = A.\"Code\" AND Y.\"U_RENMEZO_ACTIVO\" = 'Y')) " : "") + " Existencia, ISNULL((" +
                            "SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" T JOIN {0}\"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{1}'" +
                            " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" F JOIN {0}\"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                            "AND F.\"U_RENMEZO_SUCURSAL\" = '{1}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) TransitoEntregar FROM {0}\"@RENMEZO_01SUCURSAL\" A JOIN {0}\"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN {0}\"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{2}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                            (bOmitirValidacionExistencia ? " " : "AND C.\"ONHAND\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\", C.\"ItemCode\" " +
                            "UNION SELECT 2 Orden, (SELECT Z.\"CompnyName\" FROM {0}\"OADM\" Z) RazonSocial, A.\"WhsCode\" Codigo, A.\"WhsName\" Nombre, ISNULL(B.\"OnHand\", 0) " +
                            (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM {0}\"@RENMEZO_01VENTADETALLE\" D JOIN {0}\"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{1}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " Existencia, " +
                            "ISNULL((SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" T JOIN {0}\"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{1}'" +
                            " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) TransitoRecibir, ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" F JOIN {0}\"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" " +
                            "AND F.\"U_RENMEZO_SUCURSAL\" = '{1}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) TransitoEntregar FROM {0}\"OWHS\" A JOIN {0}\"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{2}' " +
                            (bOmitirValidacionExistencia ? " " : "AND B.\"ONHAND\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM {0}\"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }
                else //Si el tipo de BD es HANA
                {
                        // HANA form of the same fragment, with the same substitutions as in
                        // RegresarConsulta43. The prefix {0} sits right before each quoted table
                        // name, so any separator it needs must be part of the prefix itself; for
                        // example, a prefix S. produces S."OITW".
                        sSiguienteLinea = "UNION SELECT 2 \"Orden\", (SELECT Z.\"CompnyName\" FROM {0}\"OADM\" Z) \"RazonSocial\", A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", SUM(IFNULL(C.\"OnHand\",0)) " +
                            (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM {0}\"@RENMEZO_01VENTADETALLE\" D JOIN {0}\"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" IN (SELECT Y.\"U_RENMEZO_CODIGOALMACEN\" FROM {0}\"@RENMEZO_01SUCURSALALMA\" Y WHERE Y.\"Code\" = A.\"Code\" AND Y.\"U_RENMEZO_ACTIVO\" = 'Y')) " : "") + " \"Existencia\", IFNULL((" +
                            "SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" T JOIN {0}\"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{1}'" +
                            " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) \"TransitoRecibir\", IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" F JOIN {0}\"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" " +
                            "AND F.\"U_RENMEZO_SUCURSAL\" = '{1}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) \"TransitoEntregar\" FROM {0}\"@RENMEZO_01SUCURSAL\" A JOIN {0}\"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN {0}\"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{2}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                            (bOmitirValidacionExistencia ? " " : "AND C.\"OnHand\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\", C.\"ItemCode\" " +
                            "UNION SELECT 2 \"Orden\", (SELECT Z.\"CompnyName\" FROM {0}\"OADM\" Z) \"RazonSocial\", A.\"WhsCode\" \"Codigo\", A.\"WhsName\" \"Nombre\", IFNULL(B.\"OnHand\", 0) " +
                            (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM {0}\"@RENMEZO_01VENTADETALLE\" D JOIN {0}\"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{1}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " \"Existencia\", " +
                            "IFNULL((SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" T JOIN {0}\"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{1}'" +
                            " AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) \"TransitoRecibir\", IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM {0}\"@RENMEZO_01TRASPASO\" F JOIN {0}\"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" " +
                            "AND F.\"U_RENMEZO_SUCURSAL\" = '{1}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) \"TransitoEntregar\" FROM {0}\"OWHS\" A JOIN {0}\"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{2}' " +
                            (bOmitirValidacionExistencia ? " " : "AND B.\"OnHand\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM {0}\"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }
                // Returned with {0}, {1} and {2} unfilled. The text ends right after the NOT IN
                // list, leaving the ordering to RegresarConsulta45.
                return sSiguienteLinea;
            }

            catch (Exception ex)
            {
                // Exceptions are passed as text to RENMEZO_SW_RetailOne.GuardarError and not
                // rethrown.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // The caller receives an empty string instead of the UNION fragment.
                return "";
            }
        }

        /// <summary>
        /// Función que retorna la última línea de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes
        /// describiendo a detalle las especificaciones de la línea
        /// </summary>
        /// <returns>Retorna la última línea de la consulta hecha por el RENMEZO_Fn_ConsultaOmisionAlmacenes</returns>
        public static string RegresarConsulta45()
        {
            // Orden puts every row from the RegresarConsulta43 fragment (value 1) before those
            // from RegresarConsulta44 (value 2). Rows then sort by company name and finally by
            // Existencia from highest to lowest, e.g. 9, 6, 0. After a UNION the ORDER BY refers
            // to result columns, so it uses the aliases the fragments define, quoted to match
            // their case.
            try
            {
                //Retornara la última línea
                return "ORDER BY \"Orden\", \"RazonSocial\", \"Existencia\" DESC ";
            }

            catch (Exception ex)
            {
                // Errors are recorded through RENMEZO_SW_RetailOne.GuardarError, with an empty
                // string as the result.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Función que retorna la consulta de cantidad de artículo en la sucursal
        /// de la función RENMEZO_Fn_ConsultarCantidadArticuloSucursal
        /// describiendo a detalle las especificaciones sin comprometido
        /// </summary>
        /// <returns>Retorna la consulta de la consulta de cantidad de artículo en la sucursal</returns>
        public static string RegresarConsulta46()
        {
            // {1} is the item code and {2} the warehouse code; {0} appears only in the join
            // condition to @RENMEZO_01SUCURSALALMA. Filtering on A.WhsCode keeps only rows whose
            // warehouse exists in OWHS, so the LEFT JOIN to OWHS acts like an inner join, and rows
            // with Locked other than 'N' are left out. The fallback 0.00 only covers a null
            // OnHand. When no row matches, the query returns no rows at all, not 0.00.
            string sSiguienteLinea = "";
            try
            {
                //Si el tipo de BD es SQL Server
                if (TipoBD == eTipoBD.SQLServer)
                    sSiguienteLinea = "SELECT ISNULL(C.\"OnHand\", 0.00) Cantidad FROM \"OITW\" C LEFT JOIN \"OWHS\" A ON(A.\"WhsCode\" = C.\"WhsCode\") LEFT JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\" AND B.\"Code\" = '{0}') WHERE C.\"ItemCode\" = '{1}' " +
                        "AND A.\"WhsCode\" = '{2}' AND C.\"Locked\" = 'N' ";
                else //Si el tipo de BD es HANA
                    sSiguienteLinea = "SELECT IFNULL(C.\"OnHand\", 0.00) \"Cantidad\" FROM \"OITW\" C LEFT JOIN \"OWHS\" A ON(A.\"WhsCode\" = C.\"WhsCode\") LEFT JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\" AND B.\"Code\" = '{0}') WHERE C.\"ItemCode\" = '{1}' " +
                        "AND A.\"WhsCode\" = '{2}' AND C.\"Locked\" = 'N' ";

                // Returned unfilled. This variant reports plain OnHand, so units already committed
                // still count, unlike RegresarConsulta47.
                return sSiguienteLinea;
            }

            catch (Exception ex)
            {
                // Exceptions go to RENMEZO_SW_RetailOne.GuardarError as text.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // An empty string replaces the query on failure.
                return "";
            }
        }

        /// <summary>
        /// Función que retorna la consulta de cantidad de artículo en la sucursal
        /// de la función RENMEZO_Fn_ConsultarCantidadArticuloSucursal
        /// describiendo a detalle las especificaciones con comprometido
        /// </summary>
        /// <returns>Retorna la consulta de la consulta de cantidad de artículo en la sucursal</returns>
        public static string RegresarConsulta47()
        {
            // Same lookup as RegresarConsulta46, but Cantidad is OnHand minus IsCommited. For
            // example, 10 on hand with 4 committed gives 6, and the value goes below zero when
            // commitments exceed stock. If either column is null the difference is null, and the
            // fallback 0.00 is returned instead.
            string sSiguienteLinea = "";
            try
            {
                //Si el tipo de BD es SQL Server
                if (TipoBD == eTipoBD.SQLServer)
                    sSiguienteLinea = "SELECT ISNULL((C.\"OnHand\" - C.\"IsCommited\"), 0.00) Cantidad FROM \"OITW\" C LEFT JOIN \"OWHS\" A ON(A.\"WhsCode\" = C.\"WhsCode\") LEFT JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\" AND B.\"Code\" = '{0}') WHERE C.\"ItemCode\" = '{1}' " +
                        "AND A.\"WhsCode\" = '{2}' AND C.\"Locked\" = 'N' ";
                else //Si el tipo de BD es HANA
                    sSiguienteLinea = "SELECT IFNULL((C.\"OnHand\" - C.\"IsCommited\"), 0.00) \"Cantidad\" FROM \"OITW\" C LEFT JOIN \"OWHS\" A ON(A.\"WhsCode\" = C.\"WhsCode\") LEFT JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\" AND B.\"Code\" = '{0}') WHERE C.\"ItemCode\" = '{1}' " +
                        "AND A.\"WhsCode\" = '{2}' AND C.\"Locked\" = 'N' ";

                // Returned with {0}, {1} and {2} unfilled, in the dialect chosen by TipoBD.
                return sSiguienteLinea;
            }

            catch (Exception ex)
            {
                // Exceptions are recorded through RENMEZO_SW_RetailOne.GuardarError.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // The caller receives an empty string instead of the query.
                return "";
            }
        }

        /// <summary>
        /// Función que retorna la consulta de conteo de artículo de serie y lote de la licencia RetailOneCO000
        /// en el XML de respuesta
        /// de la función RENMEZO_Fn_ServicioWeb
        /// </summary>
        /// <returns>Retorna la consulta de la consulta de conteo de artículo de serie y lote</returns>
        public static string RegresarConsulta48()
        {
            // Counts the lines of sale folio {0} in @RENMEZO_01VENTADETALLE whose item in OITM
            // manages serial numbers or batches; the inner join drops lines whose item code has no
            // OITM row. Example: a folio with one serial-managed item, one batch-managed item and
            // one plain item gives Contar = 2. A folio with no such lines gives 0, because COUNT
            // without GROUP BY still returns one row. The same text serves both dialects, so no
            // TipoBD check is made.
            try
            {
                //Retornara la consulta
                return "SELECT COUNT(A.\"U_RENMEZO_NUMEROARTICULO\") \"Contar\" FROM \"@RENMEZO_01VENTADETALLE\" A JOIN \"OITM\" B ON (A.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\") WHERE " +
                    "A.\"U_RENMEZO_FOLIO\" = '{0}' AND (B.\"ManSerNum\" = 'Y' OR B.\"ManBtchNum\" = 'Y') ";
            }

            catch (Exception ex)
            {
                // Exceptions are recorded through RENMEZO_SW_RetailOne.GuardarError as text.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // An empty string replaces the counting query on failure.
                return "";
            }
        }
    }
}
