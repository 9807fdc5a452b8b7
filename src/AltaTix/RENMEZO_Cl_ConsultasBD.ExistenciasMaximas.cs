/*
 * Builds the text of a stock query for one item and returns it as a format template. The caller
 * fills in the placeholders. The query joins @RENMEZO_01SUCURSAL rows and collection warehouses to
 * the OITW stock rows. For each one it returns a capped Existencia figure and the quantities of
 * active transfers in each direction between that row and a given code. The TipoBD setting picks
 * between two SQL dialect versions of the same query. Any exception is logged and an empty string
 * is returned.
 */
using System;
using System.Data.SqlClient;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        #region Multiples

        /// <summary>
        /// Returns a template with placeholders {0}, {1} and {3}. {0} is matched against ItemCode,
        /// {1} is the cap on Existencia, and {3} is matched against the transfer SUCURSAL/DESTINO
        /// columns. {2} is never used, so a String.Format call over the result still needs at least
        /// four arguments. bDisminuirCantidadComprometidaExistencias appends a subtraction of open
        /// sale-line quantities. bOmitirValidacionExistencia drops the OnHand &gt; 0 filter, so
        /// rows with zero or negative stock are listed too.
        /// </summary>
        public static string RegresarConsulta40(bool bDisminuirCantidadComprometidaExistencias, bool bOmitirValidacionExistencia)
        {
            // Starts empty, so the dialect branches assign the whole query and the catch result
            // matches this initial value.
            string Cadena = "";

            try
            {
                // Both branches build the same two SELECTs joined by UNION. The first gives one
                // row per @RENMEZO_01SUCURSAL code, and the second gives one row per flagged
                // warehouse. Orden is 1 in both. UNION rather than UNION ALL drops rows that come
                // out identical. Any change to one dialect string must be repeated in the other.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // First SELECT, grouped by sucursal code, name and item. Existencia re-sums
                    // OnHand over every active link of the same code through a correlated
                    // subquery, once for the test and once for the ELSE. It is then capped at {1}.
                    // For example, on hand of 4 and 6 with {1}=8 gives 10 >= 8, so 8; with {1}=15
                    // it gives 10. With the flag set, sale lines for the same item and warehouse
                    // are subtracted. Only lines count whose sale is dated within the sucursal's
                    // U_RENMEZO_VIGENCIAMOSTRA days, is of type MO (or CR with FACTURA 'N'), and
                    // has STATUS 'A' and PEDIDO 'N'. The OnHand > 0 filter is applied per
                    // warehouse row before grouping.
                    Cadena = "SELECT 1 Orden, (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) RazonSocial, A.\"Code\" Codigo, A.\"Name\" Nombre," +
                    "( CASE WHEN (SELECT SUM(ISNULL(G.\"OnHand\",0)) " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = G.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = G.\"WhsCode\") " : "") +
                    " Existencia FROM \"@RENMEZO_01SUCURSAL\" E JOIN \"@RENMEZO_01SUCURSALALMA\" F ON (E.\"Code\" = F.\"Code\") JOIN \"OITW\" G ON (F.\"U_RENMEZO_CODIGOALMACEN\" = G.\"WhsCode\") WHERE G.\"ItemCode\" = '{0}' AND F.\"U_RENMEZO_ACTIVO\" = 'Y' AND A.\"Code\" = E.\"Code\" ) >= {1} THEN {1} ELSE " +
                    "(SELECT SUM(ISNULL(G.\"OnHand\",0)) " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = G.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = G.\"WhsCode\") " : "") +
                    " Existencia FROM \"@RENMEZO_01SUCURSAL\" E JOIN \"@RENMEZO_01SUCURSALALMA\" F ON (E.\"Code\" = F.\"Code\") JOIN \"OITW\" G ON (F.\"U_RENMEZO_CODIGOALMACEN\" = G.\"WhsCode\") WHERE G.\"ItemCode\" = '{0}' AND F.\"U_RENMEZO_ACTIVO\" = 'Y' AND A.\"Code\" = E.\"Code\" ) END ) Existencia, " +
                    "ISNULL((SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{3}' AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) TransitoRecibir, " +
                    "ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND F.\"U_RENMEZO_SUCURSAL\" = '{3}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) TransitoEntregar " +
                    "FROM \"@RENMEZO_01SUCURSAL\" A JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{0}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " + (bOmitirValidacionExistencia ? " " : "AND C.\"ONHAND\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\",C.\"ItemCode\" " +
                    "UNION " +
                    "SELECT 1 Orden, (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) RazonSocial, A.\"WhsCode\" Codigo, A.\"WhsName\" Nombre, " +
                    "CASE WHEN ISNULL(B.\"OnHand\", 0) >= '{1}' THEN {1} ELSE ISNULL(B.\"OnHand\", 0) END " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{3}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " Existencia, " +
                    "ISNULL((SELECT SUM(ISNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{3}' AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) TransitoRecibir, " +
                    "ISNULL((SELECT SUM(ISNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND F.\"U_RENMEZO_SUCURSAL\" = '{3}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) TransitoEntregar " +
                    "FROM \"OWHS\" A JOIN \"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{0}' " + (bOmitirValidacionExistencia ? " " : "AND B.\"ONHAND\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }
                else
                {
                    // Same query for the other dialect. It uses IFNULL for ISNULL and
                    // ADD_DAYS(CURRENT_DATE, -n) for GETDATE() - n, and its aliases are
                    // double-quoted so the result columns keep their exact case. In both strings
                    // the second SELECT covers OWHS warehouses with U_RENMEZO_01ALMACENCOLEC 'Y'
                    // that no active link uses. There the cap is applied before the sale
                    // subtraction, so on hand 10, cap 8 and 3 committed gives 5. That sale window
                    // uses the VIGENCIAMOSTRA of code {3}. TransitoRecibir sums transfers from the
                    // row to {3}, and TransitoEntregar sums transfers from {3} to the row.
                    Cadena = "SELECT 1 \"Orden\", (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\"," +
                    "( CASE WHEN (SELECT SUM(IFNULL(G.\"OnHand\",0)) " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = G.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = G.\"WhsCode\") " : "") +
                    " \"Existencia\" FROM \"@RENMEZO_01SUCURSAL\" E JOIN \"@RENMEZO_01SUCURSALALMA\" F ON (E.\"Code\" = F.\"Code\") JOIN \"OITW\" G ON (F.\"U_RENMEZO_CODIGOALMACEN\" = G.\"WhsCode\") WHERE G.\"ItemCode\" = '{0}' AND F.\"U_RENMEZO_ACTIVO\" = 'Y' AND A.\"Code\" = E.\"Code\" ) >= {1} THEN {1} ELSE " +
                    "(SELECT SUM(IFNULL(G.\"OnHand\",0)) " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = A.\"Code\")) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = G.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = G.\"WhsCode\") " : "") +
                    " \"Existencia\" FROM \"@RENMEZO_01SUCURSAL\" E JOIN \"@RENMEZO_01SUCURSALALMA\" F ON (E.\"Code\" = F.\"Code\") JOIN \"OITW\" G ON (F.\"U_RENMEZO_CODIGOALMACEN\" = G.\"WhsCode\") WHERE G.\"ItemCode\" = '{0}' AND F.\"U_RENMEZO_ACTIVO\" = 'Y' AND A.\"Code\" = E.\"Code\" ) END ) \"Existencia\", " +
                    "IFNULL((SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{3}' AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"Code\" ),0) \"TransitoRecibir\", " +
                    "IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = C.\"ItemCode\" AND F.\"U_RENMEZO_SUCURSAL\" = '{3}' AND F.\"U_RENMEZO_DESTINO\" = A.\"Code\" ),0) \"TransitoEntregar\" " +
                    "FROM \"@RENMEZO_01SUCURSAL\" A JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") JOIN \"OITW\" C ON (B.\"U_RENMEZO_CODIGOALMACEN\" = C.\"WhsCode\") WHERE C.\"ItemCode\" = '{0}' AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " + (bOmitirValidacionExistencia ? " " : "AND C.\"OnHand\" > 0 ") + "GROUP BY A.\"Code\", A.\"Name\",C.\"ItemCode\" " +
                    "UNION " +
                    "SELECT 1 \"Orden\", (SELECT Z.\"CompnyName\" FROM \"OADM\" Z) \"RazonSocial\", A.\"WhsCode\" \"Codigo\", A.\"WhsName\" \"Nombre\", " +
                    "CASE WHEN IFNULL(B.\"OnHand\", 0) >= '{1}' THEN {1} ELSE IFNULL(B.\"OnHand\", 0) END " + (bDisminuirCantidadComprometidaExistencias ? "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") WHERE F.U_RENMEZO_FECHA >= ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = '{3}')) AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = B.\"WhsCode\") " : "") + " \"Existencia\", " +
                    "IFNULL((SELECT SUM(IFNULL(D.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" T JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\") WHERE T.\"U_RENMEZO_STATUS\" = 'A' AND T.\"U_RENMEZO_TIPO\" = 'S' AND D.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND T.\"U_RENMEZO_DESTINO\" = '{3}' AND T.\"U_RENMEZO_SUCURSAL\" =  A.\"WhsCode\" ),0) \"TransitoRecibir\", " +
                    "IFNULL((SELECT SUM(IFNULL(G.\"U_RENMEZO_CANTIDADAB\",0)) FROM \"@RENMEZO_01TRASPASO\" F JOIN \"@RENMEZO_01TRASPASODET\" G ON (F.\"U_RENMEZO_FOLIO\" = G.\"U_RENMEZO_FOLIO\" AND F.\"U_RENMEZO_INSTANCIA\" = G.\"U_RENMEZO_INSTANCIA\") WHERE F.\"U_RENMEZO_STATUS\" = 'A' AND F.\"U_RENMEZO_TIPO\" = 'S' AND G.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\" AND F.\"U_RENMEZO_SUCURSAL\" = '{3}' AND F.\"U_RENMEZO_DESTINO\" = A.\"WhsCode\" ),0) \"TransitoEntregar\" " +
                    "FROM \"OWHS\" A JOIN \"OITW\" B ON (A.\"WhsCode\" = B.\"WhsCode\") WHERE A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' AND B.\"ItemCode\" = '{0}' " + (bOmitirValidacionExistencia ? " " : "AND B.\"OnHand\" > 0 ") + "AND A.\"WhsCode\" NOT IN (SELECT DISTINCT Z.\"U_RENMEZO_CODIGOALMACEN\" FROM \"@RENMEZO_01SUCURSALALMA\" Z WHERE Z.\"U_RENMEZO_ACTIVO\" = 'Y')";
                }

                // The string still holds the unfilled placeholders. Values are substituted by the
                // caller, not here.
                return Cadena;
            }
            catch (Exception ex)
            {
                // The exception text, including its stack trace from ToString, goes to the shared
                // error log instead of propagating to the caller.
                RENMEZO_SW_RetailOne.GuardarError(ex + "");
                // An empty string signals failure, so callers must check for it before executing
                // or formatting the query.
                return "";
            }
        }

        #endregion
    }
}
