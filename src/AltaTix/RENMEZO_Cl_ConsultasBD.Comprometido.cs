/*
 * Builds SQL query text for stock and item lookups and returns it as strings for other code to
 * format and run; nothing here opens a connection or executes anything. The stock query is built
 * in pieces. RegresarConsulta1 gives three unioned SELECTs for one item. RegresarConsulta7 gives a
 * fragment that begins with UNION, for a component item scaled by a factor. RegresarConsulta8
 * gives the closing ORDER BY, so the pieces are joined in that order. Most texts keep {0}, {1} or
 * {2} placeholders for a later String.Format, and the TipoBD setting chooses between ISNULL and
 * IFNULL and how aliases are quoted. Each RegresarConsulta method catches any exception, logs it
 * through GuardarError and returns an empty string.
 */
using System;
using AltaTix;

namespace AltaTix
{
    /// <summary>
    /// Clase para guardar todas las consultas de la BD
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Regresa una consulta que se usa para consultar el stock de los articulos simples
        /// </summary>
        /// <param name="sTraduccionPedido">Cadena en el idioma de la empresa donde se mostraran los pedidos</param>
        /// <param name="sTraduccionFacturaReserva">Cadena en el idioma de la empresa donde se mostraran las facturas de reservas</param>
        /// <param name="sTraduccionOrdenProduccion">Cadena en el idioma de la empresa donde se mostraran las ordenes de produccion</param>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta1(string sTraduccionPedido, string sTraduccionFacturaReserva, string sTraduccionOrdenProduccion)
        {
            // Holds the text built by whichever dialect branch runs; the catch block returns its
            // own empty string, not this variable.
            string sqlText = "";

            // Each row of the result is one open document per warehouse, tagged in TipoOperacion
            // with a translated label so the three sources can be told apart after the UNION. The
            // caller fills {0} with the item code, which already sits inside quotes, and fills {1}
            // with the text that goes inside IN ( ), such as 'ALM1','ALM2'.
            try
            {
                // Any value other than SQLServer takes the else branch, which uses IFNULL and
                // double-quoted aliases; both branches return the same seven columns in the same
                // order.
                if (TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    // The first SELECT sums OpenQty of order lines per document and warehouse, and
                    // the second does the same for invoices whose isIns is 'Y'. The third sums
                    // PlannedQty minus IssuedQty for production orders, with a null IssuedQty
                    // counted as 0. HAVING drops groups that total zero or less, so planned 10
                    // with 10 issued gives no row. Folio shows NumAtCard only when
                    // U_RENMEZO_01RETAILONE is 'Y'. Production orders put PostDate in Fecha and a
                    // constant '0' in Hora so all three column lists line up for the UNION, which
                    // also removes rows that match in every column.
                    sqlText = "SELECT " +
                            "    '" + EscaparComillas(sTraduccionPedido) + "' TipoOperacion, " +
                            "    CASE WHEN ISNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN ISNULL(B.\"NumAtCard\",'') ELSE '' END Folio, " +
                            "    B.\"DocNum\" NumeroSBO, " +
                            "    B.\"DocDate\" Fecha, " +
                            "    B.\"DocTime\" Hora, " +
                            "    A.\"WhsCode\" Almacen, " +
                            "    SUM(A.\"OpenQty\") Cantidad " +
                            "FROM " +
                            "    \"RDR1\" A JOIN \"ORDR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"WhsCode\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                            "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                            "HAVING " +
                            "    SUM(A.\"OpenQty\") > 0 " +
                            "UNION " +
                            "SELECT " +
                            "    '" + EscaparComillas(sTraduccionFacturaReserva) + "' TipoOperacion, " +
                            "    CASE WHEN ISNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN ISNULL(B.\"NumAtCard\",'') ELSE '' END Folio, " +
                            "    B.\"DocNum\" NumeroSBO, " +
                            "    B.\"DocDate\" Fecha, " +
                            "    B.\"DocTime\" Hora, " +
                            "    A.\"WhsCode\" Almacen, " +
                            "    SUM (A.\"OpenQty\") Cantidad " +
                            "FROM " +
                            "    \"INV1\" A JOIN \"OINV\" B ON (B.\"DocEntry\" = A.\"DocEntry\" AND ISNULL(B.\"isIns\",'N') = 'Y') " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"WhsCode\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                            "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                            "HAVING " +
                            "    SUM(A.\"OpenQty\") > 0 " +
                            "UNION " +
                            "SELECT " +
                            "    '" + EscaparComillas(sTraduccionOrdenProduccion) + "' TipoOperacion, " +
                            "    '' Folio, " +
                            "    B.\"DocNum\" NumeroSBO, " +
                            "    B.\"PostDate\" Fecha, " +
                            "    '0' Hora, " +
                            "    A.\"wareHouse\" Almacen, " +
                            "    SUM (A.\"PlannedQty\" - ISNULL(A.\"IssuedQty\",0)) Cantidad " +
                            "FROM " +
                            "    \"WOR1\" A JOIN \"OWOR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"wareHouse\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"wareHouse\", B.\"DocNum\", B.\"PostDate\" " +
                            "HAVING " +
                            "    SUM(A.\"PlannedQty\" - ISNULL(A.\"IssuedQty\",0)) > 0 ";
                }
                else
                {
                    // Same three SELECTs as the SQL Server text, with IFNULL instead of ISNULL and
                    // every alias quoted, so the mixed-case names such as "Fecha" and "Hora"
                    // survive for the ORDER BY from RegresarConsulta8.
                    sqlText = "SELECT " +
                            "    '" + EscaparComillas(sTraduccionPedido) + "' \"TipoOperacion\", " +
                            "    CASE WHEN IFNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN IFNULL(B.\"NumAtCard\",'') ELSE '' END \"Folio\", " +
                            "    B.\"DocNum\" \"NumeroSBO\", " +
                            "    B.\"DocDate\" \"Fecha\", " +
                            "    B.\"DocTime\" \"Hora\", " +
                            "    A.\"WhsCode\" \"Almacen\", " +
                            "    SUM(A.\"OpenQty\") \"Cantidad\" " +
                            "FROM " +
                            "    \"RDR1\" A JOIN \"ORDR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"WhsCode\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                            "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                            "HAVING " +
                            "    SUM(A.\"OpenQty\") > 0 " +
                            "UNION " +
                            "SELECT " +
                            "    '" + EscaparComillas(sTraduccionFacturaReserva) + "' \"TipoOperacion\", " +
                            "    CASE WHEN IFNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN IFNULL(B.\"NumAtCard\",'') ELSE '' END \"Folio\", " +
                            "    B.\"DocNum\" \"NumeroSBO\", " +
                            "    B.\"DocDate\" \"Fecha\", " +
                            "    B.\"DocTime\" \"Hora\", " +
                            "    A.\"WhsCode\" \"Almacen\", " +
                            "    SUM (A.\"OpenQty\") \"Cantidad\" " +
                            "FROM " +
                            "    \"INV1\" A JOIN \"OINV\" B ON (B.\"DocEntry\" = A.\"DocEntry\" AND IFNULL(B.\"isIns\",'N') = 'Y') " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"WhsCode\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                            "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                            "HAVING " +
                            "    SUM(A.\"OpenQty\") > 0 " +
                            "UNION " +
                            "SELECT " +
                            "    '" + EscaparComillas(sTraduccionOrdenProduccion) + "' \"TipoOperacion\", " +
                            "    '' \"Folio\", " +
                            "    B.\"DocNum\" \"NumeroSBO\", " +
                            "    B.\"PostDate\" \"Fecha\", " +
                            "    '0' \"Hora\", " +
                            "    A.\"wareHouse\" \"Almacen\", " +
                            "    SUM (A.\"PlannedQty\" - IFNULL(A.\"IssuedQty\",0)) \"Cantidad\" " +
                            "FROM " +
                            "    \"WOR1\" A JOIN \"OWOR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                            "WHERE " +
                            "    A.\"ItemCode\" = '{0}' AND   A.\"wareHouse\" IN ({1}) " +
                            "GROUP BY " +
                            "    A.\"DocEntry\", A.\"wareHouse\", B.\"DocNum\", B.\"PostDate\" " +
                            "HAVING " +
                            "    SUM(A.\"PlannedQty\" - IFNULL(A.\"IssuedQty\",0)) > 0 ";
                }

                // The placeholders are returned unfilled; substituting the item code and warehouse
                // list is left to the caller.
                return sqlText;
            }
            catch (Exception e)
            {
                // e.ToString() includes the exception type, message and stack trace, so the log
                // keeps the full failure detail.
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                // Callers get an empty string instead of an exception and need to check for it
                // before formatting or running the text.
                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para consultar los articulos que tienen sustituto
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta2()
        {
            // Returns the Father column of ITT1 rows whose Code is in the {0} list, that is, the
            // parents that use any of the given codes as a component. There is no DISTINCT or
            // GROUP BY, so a parent with several matching component rows appears once per row.
            try
            {
                // The text is the same on both database types, so TipoBD is not checked; the alias
                // is quoted so it keeps its case.
                string sqlText = "SELECT " +
                    "    A.\"Father\" \"NumeroArticulo\" " +
                    "FROM " +
                    "    \"ITT1\" A " +
                    "WHERE " +
                    "    A.\"Code\" IN ({0})";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtenr información del artículo para pasarla a una lista de cadenas
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta3()
        {
            // For each code in the {0} list, reads the item code with its InvntItem and TreeType
            // columns from OITM; a listed code with no OITM row simply yields no row.
            try
            {
                // The caller must supply {0} as the complete text inside IN ( ), with each code
                // already quoted and separated by commas.
                string sqlText = "SELECT " +
                    "    A.\"ItemCode\" \"NumeroArticulo\", " +
                    "    A.\"InvntItem\" \"Inventariable\", " +
                    "    A.\"TreeType\" \"TipoArbol\" " +
                    "FROM " +
                    "    \"OITM\" A " +
                    "WHERE " +
                    "    A.\"ItemCode\" IN ({0})";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtener información de los articulos que tienen listas de materiales
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta4()
        {
            // For the single code in {0}, returns a constant 'Y' with the Qauntity column of its
            // OITT row; if that code has no OITT row, the result is empty.
            try
            {
                // The LEFT JOIN to OITM adds no selected column, and the WHERE tests only OITT's
                // Code, so OITT alone decides which row is returned.
                string sqlText = "SELECT " +
                    "    'Y' \"SuprimirComponentes\", " +
                    "    A.\"Qauntity\" \"CantidadListaMateriales\" " +
                    "FROM " +
                    "    \"OITT\" A LEFT JOIN \"OITM\" B ON (A.\"Code\" = B.\"ItemCode\") " +
                    "WHERE " +
                    "    A.\"Code\" = '{0}'";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtener la lista de materiales envasadas
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta5()
        {
            // Lists the components of the parents in {0} that have an OITT entry of their own,
            // meaning components that are themselves lists. RegresarConsulta6 takes the complement
            // of this set with NOT IN.
            try
            {
                // The inner SELECT reuses the alias A for OITT, which hides the outer A only
                // inside that subquery. The join on Father keeps only parents that have an OITT
                // row.
                string sqlText = "SELECT " +
                    "    A.\"Code\" \"Codigo\" " +
                    "FROM " +
                    "    \"ITT1\" A JOIN \"OITT\" B ON (A.\"Father\" = B.\"Code\") " +
                    "WHERE " +
                    "    A.\"Father\" IN ({0}) AND A.\"Code\" IN (SELECT A.\"Code\" FROM \"OITT\" A)";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtener la lista de materiales a granel
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta6()
        {
            // For the parents in {0}, totals each component that has no OITT entry. Each line
            // contributes its Quantity times the product of the item's four SalFactor values. For
            // example, Quantity 2 with factors 1, 12, 1 and 1 gives 24. A component used under two
            // parents adds both lines into a single row.
            try
            {
                // If any SalFactor is NULL the product for that line is NULL, and SUM skips it.
                // The ORDER BY on Code returns the components in a stable order.
                string sqlText = "SELECT " +
                    "    A.\"Code\" \"Codigo\", " +
                    "    SUM((B.\"SalFactor1\" * B.\"SalFactor2\" * B.\"SalFactor3\" * B.\"SalFactor4\") * A.\"Quantity\") \"Cantidad\" " +
                    "FROM " +
                    "    \"ITT1\" A JOIN \"OITM\" B ON (A.\"Code\" = B.\"ItemCode\") " +
                    "WHERE " +
                    "    A.\"Father\" IN ({0}) AND A.\"Code\" NOT IN (SELECT A.\"Code\" FROM \"OITT\" A) " +
                    "GROUP BY A.\"Code\" " +
                    "ORDER BY A.\"Code\"";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para consultar el stock del articulo hijo de un artículo articulo hijo
        /// </summary>
        /// <param name="sTraduccionPedido">Cadena en el idioma de la empresa donde se mostraran los pedidos</param>
        /// <param name="sTraduccionFacturaReserva">Cadena en el idioma de la empresa donde se mostraran las facturas de reservas</param>
        /// <param name="sTraduccionOrdenProduccion">Cadena en el idioma de la empresa donde se mostraran las ordenes de produccion</param>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta7(string sTraduccionPedido, string sTraduccionFacturaReserva, string sTraduccionOrdenProduccion)
        {
            // Starts with UNION, so this text can only be appended after the text of
            // RegresarConsulta1 or of an earlier call to this method, and cannot run alone. {0} is
            // a multiplier applied to each quantity, {1} is the IN list of warehouses and {2} is
            // the component's item code.
            string sqlText = " UNION ";

            try
            {
                // The branch condition is the same as in RegresarConsulta1, so that SQL Server
                // pieces are only joined with other SQL Server pieces and HANA pieces with HANA
                // pieces.
                if (TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    // HAVING still tests the unscaled sums, so whether a row appears does not
                    // depend on {0}. For example, 5 open units with {0} = 0.5 keep the row with
                    // Cantidad 2.5, and {0} = 0 keeps it with Cantidad 0. {0} is inserted as bare
                    // SQL, so it must be a numeric literal with a decimal point, such as 2 or 0.5.
                    sqlText = sqlText +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionPedido) + "' TipoOperacion, " +
                           "    CASE WHEN ISNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN ISNULL(B.\"NumAtCard\",'') ELSE '' END Folio, " +
                           "    B.\"DocNum\" NumeroSBO, " +
                           "    B.\"DocDate\" Fecha, " +
                           "    B.\"DocTime\" Hora, " +
                           "    A.\"WhsCode\" Almacen, " +
                           "    SUM(A.\"OpenQty\" * {0}) Cantidad " +
                           "FROM " +
                           "    \"RDR1\" A JOIN \"ORDR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"WhsCode\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                           "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                           "HAVING " +
                           "    SUM(A.\"OpenQty\") > 0 " +
                           "UNION " +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionFacturaReserva) + "' TipoOperacion, " +
                           "    CASE WHEN ISNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN ISNULL(B.\"NumAtCard\",'') ELSE '' END Folio, " +
                           "    B.\"DocNum\" NumeroSBO, " +
                           "    B.\"DocDate\" Fecha, " +
                           "    B.\"DocTime\" Hora, " +
                           "    A.\"WhsCode\" Almacen, " +
                           "    SUM (A.\"OpenQty\" * {0}) Cantidad " +
                           "FROM " +
                           "    \"INV1\" A JOIN \"OINV\" B ON (B.\"DocEntry\" = A.\"DocEntry\" AND ISNULL(B.\"isIns\",'N') = 'Y') " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"WhsCode\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                           "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                           "HAVING " +
                           "    SUM(A.\"OpenQty\") > 0 " +
                           "UNION " +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionOrdenProduccion) + "' TipoOperacion, " +
                           "    '' Folio, " +
                           "    B.\"DocNum\" NumeroSBO, " +
                           "    B.\"PostDate\" Fecha, " +
                           "    '0' Hora, " +
                           "    A.\"wareHouse\" Almacen, " +
                           "    SUM ((A.\"PlannedQty\" - ISNULL(A.\"IssuedQty\",0)) * {0}) Cantidad " +
                           "FROM " +
                           "    \"WOR1\" A JOIN \"OWOR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"wareHouse\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"wareHouse\", B.\"DocNum\", B.\"PostDate\" " +
                           "HAVING " +
                           "    SUM(A.\"PlannedQty\" - ISNULL(A.\"IssuedQty\",0)) > 0";
                }
                else
                {
                    // IFNULL and quoted aliases, with the same placeholders and column order as
                    // the SQL Server branch, so this text unions cleanly with the HANA text of
                    // RegresarConsulta1.
                    sqlText = sqlText +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionPedido) + "' \"TipoOperacion\", " +
                           "    CASE WHEN IFNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN IFNULL(B.\"NumAtCard\",'') ELSE '' END \"Folio\", " +
                           "    B.\"DocNum\" \"NumeroSBO\", " +
                           "    B.\"DocDate\" \"Fecha\", " +
                           "    B.\"DocTime\" \"Hora\", " +
                           "    A.\"WhsCode\" \"Almacen\", " +
                           "    SUM(A.\"OpenQty\" * {0}) \"Cantidad\" " +
                           "FROM " +
                           "    \"RDR1\" A JOIN \"ORDR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"WhsCode\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                           "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                           "HAVING " +
                           "    SUM(A.\"OpenQty\") > 0 " +
                           "UNION " +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionFacturaReserva) + "' \"TipoOperacion\", " +
                           "    CASE WHEN IFNULL(B.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' THEN IFNULL(B.\"NumAtCard\",'') ELSE '' END \"Folio\", " +
                           "    B.\"DocNum\" \"NumeroSBO\", " +
                           "    B.\"DocDate\" \"Fecha\", " +
                           "    B.\"DocTime\" \"Hora\", " +
                           "    A.\"WhsCode\" \"Almacen\", " +
                           "    SUM (A.\"OpenQty\" * {0}) \"Cantidad\" " +
                           "FROM " +
                           "    \"INV1\" A JOIN \"OINV\" B ON (B.\"DocEntry\" = A.\"DocEntry\" AND IFNULL(B.\"isIns\",'N') = 'Y') " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"WhsCode\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"WhsCode\", A.\"ItemCode\", B.\"U_RENMEZO_01RETAILONE\", " +
                           "    B.\"NumAtCard\", B.\"DocNum\", B.\"DocDate\", B.\"DocTime\" " +
                           "HAVING " +
                           "    SUM(A.\"OpenQty\") > 0 " +
                           "UNION " +
                           "SELECT " +
                           "    '" + EscaparComillas(sTraduccionOrdenProduccion) + "' \"TipoOperacion\", " +
                           "    '' \"Folio\", " +
                           "    B.\"DocNum\" \"NumeroSBO\", " +
                           "    B.\"PostDate\" \"Fecha\", " +
                           "    '0' \"Hora\", " +
                           "    A.\"wareHouse\" \"Almacen\", " +
                           "    SUM ((A.\"PlannedQty\" - IFNULL(A.\"IssuedQty\",0)) * {0}) \"Cantidad\" " +
                           "FROM " +
                           "    \"WOR1\" A JOIN \"OWOR\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                           "WHERE " +
                           "    A.\"ItemCode\" = '{2}' AND   A.\"wareHouse\" IN ({1}) " +
                           "GROUP BY " +
                           "    A.\"DocEntry\", A.\"wareHouse\", B.\"DocNum\", B.\"PostDate\" " +
                           "HAVING " +
                           "    SUM(A.\"PlannedQty\" - IFNULL(A.\"IssuedQty\",0)) > 0";
                }

                // The returned text still holds {0}, {1} and {2}, and the caller must fill them
                // before it is appended.
                return sqlText;
            }
            catch (Exception e)
            {
                // Logs the exception before returning.
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                // Returns the empty string rather than the leading " UNION ", so appending it
                // after a failure leaves the earlier part of the query unchanged.
                return "";
            }
        }

        /// <summary>
        /// Regresa un string que contiene la parte que se usa para ordenar las consultas
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta8()
        {
            // Supplies the clause that closes the combined stock query and goes after the last
            // UNION part.
            try
            {
                // An ORDER BY placed after the UNIONs sorts the whole combined result and must
                // name output aliases, which is why every SELECT part uses the same Fecha and Hora
                // names. Rows are sorted by date first, then by time.
                string sqlText = " ORDER BY " +
                    " \"Fecha\", \"Hora\" ";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtener información extra de cada configuración que no se puede por medio de la interface
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta9()
        {
            // ISNULL is the default; only Hana switches to IFNULL, so any other TipoBD value gets
            // the SQL Server function.
            string sTraduccion = "ISNULL";

            try
            {
                if (TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.Hana)
                    sTraduccion = "IFNULL";

                // Reads the configuration row whose Code is '1' from the user table; if no such
                // row exists, the result is empty. The three mapping columns come back as ''
                // instead of NULL, while IncluirFacturasSBO, ManejaFacturaElectronica, Esquema and
                // VeresionFAE can still be NULL.
                string sqlText = "SELECT " +
                    "        A.\"U_RENMEZO_INCLUIRFACTSBO\" \"IncluirFacturasSBO\", " +
                    "        A.U_RENMEZO_FACTURAELECT \"ManejaFacturaElectronica\", " +
                    "        A.U_RENMEZO_ESQUEMA \"Esquema\", " +
                    "        A.U_RENMEZO_VERSIONFAE \"VeresionFAE\", " +
                    "        "+sTraduccion+"(A.U_RENMEZO_MAPFOLIOUUID,'') \"MapeoFolioUUID\", " +
                    "        "+sTraduccion+"(A.U_RENMEZO_MAPFORPAGCUEN,'') \"MapeoFormaPagoACuenta\", " +
                    "        "+sTraduccion+"(A.U_RENMEZO_LEEFOLFACCPAG,'') \"LeerFolioFacturaComplementoPagos\" " +
                    "FROM " +
                    "    \"@RENMEZO_01CONFIGURACION\" A " +
                    "WHERE " +
                    "    A.\"Code\" = '1'";

                return sqlText;
            }
            catch (Exception e)
            {
                // Logs the exception before returning.
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Regresa una consulta que se usa para obtener la moneda principal de la empresa
        /// </summary>
        /// <returns>Cadena</returns>
        public static string RegresarConsulta10()
        {
            // Has no placeholders and no dialect differences, so the text is returned as is.
            try
            {
                // There is no WHERE clause, so the query returns one row for every OADM row, each
                // carrying its MainCurncy as MonedaPrincipal.
                string sqlText = "SELECT A.\"MainCurncy\" \"MonedaPrincipal\" FROM \"OADM\" A";

                return sqlText;
            }
            catch (Exception e)
            {
                RENMEZO_SW_RetailOne.GuardarError(e.ToString());

                return "";
            }
        }

        /// <summary>
        /// Duplica las comillas simples de una cadena para usarla como literal dentro de una consulta
        /// </summary>
        /// <param name="sCadena">Cadena a escapar</param>
        /// <returns>Cadena</returns>
        private static string EscaparComillas(string sCadena)
        {
            // A null becomes '' and each single quote is doubled, so a'b becomes a''b and a label
            // cannot end the surrounding literal early. Only the three translation labels pass
            // through here; the values later put into the placeholders do not.
            return (sCadena ?? "").Replace("'", "''");
        }
    }
}
