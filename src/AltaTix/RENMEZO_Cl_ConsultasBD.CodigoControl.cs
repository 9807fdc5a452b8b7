/*
 * Builds SQL text for database reads and hands it back as a string. Nothing here runs a query;
 * each public static method returns a fixed query or a query fragment with positional {n}
 * placeholders left for the caller to fill. A few methods vary the text: on the database type held
 * in TipoBD or oTipoBaseDatos (ISNULL/CONVERT versus IFNULL/TO_VARCHAR), on iVersionSBO to pick
 * the unit-of-measure columns, or on a folio string to choose order versus quotation tables. Two
 * groups are pieces meant to be joined into one statement, the OnHand pivot pieces and the ORDR
 * search pieces, so their leading spaces, trailing commas and open parentheses matter. Every
 * method logs failures through GuardarError and returns an empty string instead of throwing.
 */
using System;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        #region consultas personalizadas Lote 8

        public static string RegresarConsulta154()
        {
            string sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_STATUS\" \"EstadoV\", B.\"DocStatus\" \"EstadoOV\" FROM \"@RENMEZO_01VENTA\" A JOIN \"ORDR\" B ON (A.\"Name\"=B.\"NumAtCard\") WHERE A.\"Name\" = '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                // Every method in this class has this same catch: the exception text goes to
                // GuardarError and the caller gets an empty string instead of an exception. An
                // empty return therefore means the text could not be built and must not be sent to
                // the database.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Template for the ORTT rate of one currency on one date. {0} is the RateDate and {1} the
        /// Currency code, both placed inside quotes. A date or currency with no ORTT row returns an
        /// empty result rather than a zero rate, so the caller has to handle the missing row.
        /// </summary>
        public static string RegresarConsulta155()
        {
            string sSQL = "";
            try
            {
                sSQL = " SELECT A.\"Rate\" \"TipoCambio\"  FROM \"ORTT\" A WHERE A.\"RateDate\" = '{0}' AND A.\"Currency\" = '{1}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// The folio string chooses both the table and the filter column. Split(',')[1] picks ORDR
        /// when the second comma-separated part is exactly PE and OQUT otherwise. The WHERE column
        /// is NumAtCard when PE or CO appears anywhere in sFolio, and DocEntry otherwise. Traces:
        /// '123,PE' gives ORDR by NumAtCard; '123,CO' gives OQUT by NumAtCard; '123,XX' gives OQUT
        /// by DocEntry. A folio without a comma makes [1] throw IndexOutOfRangeException and a null
        /// folio throws NullReferenceException; both reach the catch and return an empty string.
        /// </summary>
        public static string RegresarConsulta156(string sFolio)
        {
            string sSQL = "";
            try
            {
                // Contains scans the whole folio, first part included. So 'PE7,XX' selects OQUT,
                // because its second part is not PE, yet filters by NumAtCard, because PE appears
                // in the first part. In both cases {0} is compared as quoted text, even when the
                // column is DocEntry.
                sSQL = "SELECT A.\"DocStatus\" \"Estatus\", A.\"DocEntry\" \"FolioSBO\" FROM " + (sFolio.Split(',')[1] == "PE" ? "\"ORDR\"" : "\"OQUT\"") + " A WHERE " + (sFolio.Contains("PE") || sFolio.Contains("CO") ? "A.\"NumAtCard\" " : "A.\"DocEntry\" ") + " = '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Line-level companion to RegresarConsulta156. The same second comma-separated part of
        /// sFolio picks RDR1 when it is exactly PE and QUT1 otherwise, and a missing comma or a
        /// null folio likewise ends in the catch with an empty result. {0} is the DocEntry as
        /// quoted text. {1} is the LineNum inserted without quotes, so it must already be a plain
        /// number.
        /// </summary>
        public static string RegresarConsulta157(string sFolio)
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"LineStatus\" \"Estatus\", A.\"ItemCode\" \"Articulo\" FROM " + (sFolio.Split(',')[1] == "PE" ? "\"RDR1\"" : "\"QUT1\"") + " A WHERE A.\"DocEntry\" = '{0}' AND A.\"LineNum\" = {1}";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        #endregion

        #region Consultas SQL
        public static string RegresarConsulta158()
        {
            string sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CARREPINV\" \"Caracter\" FROM \"@RENMEZO_01SINCCENTRAL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta159()
        {
            string sSQL = "";
            try
            {
                sSQL = "SELECT     A.\"Code\" \"Codigo\",            A.\"{0}\" \"Talla\" FROM       \"@{1}\" A WHERE      A.\"U_GSP_GroupSize\" = '{2}' ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// One select-list column for a pivot. When C's column {0} equals the value {1}, the row's
        /// OnHand appears under alias {2}; on every other row it is NULL. The fragment ends with a
        /// comma so one copy per pivot value can be appended in a run. The comma after the last
        /// copy must be removed before a FROM or closing parenthesis follows.
        /// </summary>
        public static string RegresarConsulta160()
        {
            string sSQL = "";
            try
            {
                sSQL = "CASE WHEN C.\"{0}\" = '{1}' THEN C.\"OnHand\" ELSE NULL END AS \"{2}\",";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta161()
        {
            string sSQL = "";
            try
            {
                // {1} sits directly before the FROM of the middle query and {0} directly before
                // FROM (, so neither list may end with a comma. The inner join on the active flag
                // drops any warehouse without a link row.
                sSQL = "SELECT     C.\"Code\" \"Sucursal\",            C.\"Name\" \"NombreSucursal\",            {0} FROM (            SELECT      A.\"Almacen\",                        {1}            FROM                   (                        SELECT      A.\"{2}\" \"Talla\",                                    B.\"WhsCode\" \"Almacen\",                                    B.\"OnHand\" \"Existencia\"                        FROM        OITM A                                    JOIN OITW B ON (A.\"ItemCode\" = B.\"ItemCode\")                        WHERE       A.\"{3}\" = '{4}'            ) AS A )          AS X            JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (X.\"Almacen\" = B.\"U_RENMEZO_CODIGOALMACEN\" AND B.\"U_RENMEZO_ACTIVO\" = 'Y')            JOIN \"@RENMEZO_01SUCURSAL\" C ON (C.\"Code\" = B.\"Code\") GROUP BY   C.\"Code\", C.\"Name\" ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Aggregated pivot column over the derived table E. The column named {0} is summed; a
        /// total of exactly 0 becomes NULL and any other total is cast to INT, so it loses its
        /// fractional part. Example: totals 0, 5 and 7.0 show as NULL, 5 and 7. A group holding
        /// only NULLs also gives NULL, through the ELSE branch. {0} serves as both source column
        /// and alias, so the outer result keeps the inner column names. The trailing comma follows
        /// the same rule as the other list fragments.
        /// </summary>
        public static string RegresarConsulta162()
        {
            string sSQL = "";
            try
            {
                sSQL = "CASE WHEN SUM(E.\"{0}\") = 0 THEN NULL ELSE CAST(SUM(E.\"{0}\") AS INT) END AS \"{0}\",";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Opens a derived table whose first column is D.CodigoAlmacen. It ends with a comma and
        /// leaves the parenthesis open, so further list items and a FROM clause must come next, and
        /// a later fragment must supply the closing parenthesis. RegresarConsulta167 begins with
        /// the ) E that closes a derived table.
        /// </summary>
        public static string RegresarConsulta163()
        {
            string sSQL = "";
            try
            {
                sSQL = @" FROM (SELECT D.""CodigoAlmacen"", ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// One column taken from the D-level derived table. The comma is part of the fragment, so
        /// each copy can be appended after the previous one. The last copy in a run must have its
        /// comma trimmed before a FROM.
        /// </summary>
        public static string RegresarConsulta164()
        {
            string sSQL = "";
            try
            {
                sSQL = "D.\"{0}\",";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Inner part of the same assembly. The innermost query takes OnHand, column {1} and
        /// WhsCode (as CodigoAlmacen) for items where column {2} equals {3} and column {4} equals
        /// {5}. {0} is placed right before C.CodigoAlmacen with no separator, so it must be empty
        /// or end in its own comma. The text stops after GROUP BY D.CodigoAlmacen, so more grouped
        /// columns must follow. Every plain column selected from D has to be grouped, and the
        /// D.{0}, fragment of RegresarConsulta166 has that shape.
        /// </summary>
        public static string RegresarConsulta165()
        {
            string sSQL = "";
            try
            {
                sSQL = @" FROM (SELECT {0} C.""CodigoAlmacen"" FROM (SELECT B.""OnHand"", A.""{1}"", B.""WhsCode"" ""CodigoAlmacen"" FROM ""OITM"" A INNER JOIN ""OITW"" B ON (A.""ItemCode"" = B.""ItemCode"") WHERE A.""{2}"" = '{3}' AND A.""{4}"" = '{5}') C) D GROUP BY D.""CodigoAlmacen"", ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Same text as RegresarConsulta164. After the last grouped column the trailing comma must
        /// be removed, because RegresarConsulta167 opens with a closing parenthesis and SQL rejects
        /// a comma right before it.
        /// </summary>
        public static string RegresarConsulta166()
        {
            string sSQL = "";
            try
            {
                sSQL = "D.\"{0}\",";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta167()
        {
            string sSQL = "";
            try
            {
                sSQL = @") E LEFT JOIN ""@RENMEZO_01SUCURSALALMA"" F ON (E.""CodigoAlmacen"" = F.""U_RENMEZO_CODIGOALMACEN"") LEFT JOIN ""@RENMEZO_01SUCURSAL"" G ON (F.""Code"" = G.""Code"") WHERE F.""U_RENMEZO_ACTIVO"" = 'Y' GROUP BY F.""Code"", G.""Name""";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Base SELECT over ORDR with no filter. The trailing space after A lets a fragment that
        /// begins with WHERE and no leading space, such as RegresarConsulta169, 170 or 173, be
        /// appended directly.
        /// </summary>
        public static string RegresarConsulta168()
        {
            string sSQL = "";
            try
            {
                sSQL = "SELECT A.\"DocNum\" \"NoDocumento\"," +
                       " A.\"DocDate\" \"Fecha\"," +
                       " A.\"CardName\" \"Cliente\"," +
                       " A.\"Comments\" \"Comentarios\"," +
                       " A.\"DocCur\" \"Moneda\"," +
                       " A.\"DocTotal\" \"Total\"" +
                       " FROM \"ORDR\" A ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Filter on DocNum, compared as quoted text. It supplies the single WHERE that the AND
        /// fragments of RegresarConsulta171, 172, 174, 175 and 176 extend.
        /// </summary>
        public static string RegresarConsulta169()
        {
            string sSQL = "";
            try
            {
                sSQL = "WHERE A.\"DocNum\" = '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Starts the WHERE clause with an exact CardCode match. Like RegresarConsulta169 it has no
        /// leading space and relies on the space that ends RegresarConsulta168.
        /// </summary>
        public static string RegresarConsulta170()
        {
            string sSQL = "";
            try
            {
                sSQL = "WHERE A.\"CardCode\" = '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Lower DocDate bound, inclusive because of &gt;=. It begins with AND, so it only forms
        /// valid SQL after one of the WHERE fragments.
        /// </summary>
        public static string RegresarConsulta171()
        {
            string sSQL = "";
            try
            {
                sSQL = " AND A.\"DocDate\" >= '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Inclusive upper DocDate bound. Together with RegresarConsulta171 it gives a closed
        /// range: a {0} earlier than the lower bound leaves no rows.
        /// </summary>
        public static string RegresarConsulta172()
        {
            string sSQL = "";
            try
            {
                sSQL = " AND A.\"DocDate\" <= '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Substring match on CardName, with {0} wrapped in % on both sides. For example, 'ana'
        /// matches any name that contains it. An empty {0} becomes '%%' and matches every non-null
        /// CardName.
        /// </summary>
        public static string RegresarConsulta173()
        {
            string sSQL = "";
            try
            {
                sSQL = "WHERE A.\"CardName\" LIKE '%{0}%' ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Same text as RegresarConsulta171 and bound to the same rules: inclusive, and valid only
        /// after a WHERE.
        /// </summary>
        public static string RegresarConsulta174()
        {
            string sSQL = "";
            try
            {
                sSQL = " AND A.\"DocDate\" >= '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Same text as RegresarConsulta172; used after a WHERE, it closes the date range from the
        /// other end.
        /// </summary>
        public static string RegresarConsulta175()
        {
            String sSQL = "";
            try
            {
                sSQL = " AND A.\"DocDate\" <= '{0}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Last fragment of the ORDR search. It keeps orders with DocStatus 'O' and
        /// U_RENMEZO_01RETAILONE exactly 'N', which excludes NULL values too. The COUNT subquery
        /// also requires at least one open line (LineStatus 'O') whose WhsCode is in {0}. {0} goes
        /// inside IN(...) as it stands, so it must be a non-empty comma-separated list of quoted
        /// codes such as 'A1','A2'. The text ends with ORDER BY, so nothing can be appended after
        /// it; rows come newest DocDate first, then by ascending DocNum.
        /// </summary>
        public static string RegresarConsulta176()
        {
            String sSQL = "";
            try
            {
                sSQL = " AND A.\"DocStatus\" = 'O' AND \"U_RENMEZO_01RETAILONE\" = 'N' "
                + " AND (SELECT COUNT(B.\"DocEntry\") FROM \"RDR1\" B WHERE B.\"DocEntry\" = A.\"DocEntry\" AND B.\"LineStatus\" = 'O' AND B.\"WhsCode\" IN({0})) >= 1 "
                + " ORDER BY A.\"DocDate\" DESC, A.\"DocNum\"";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta177()
        {
            String sSQL = "";
            try
            {
                // Fecha is formatted according to oTipoBaseDatos: CONVERT style 103 on SQL Server,
                // TO_VARCHAR with DD/MM/YYYY otherwise. Both give two-digit day, two-digit month
                // and four-digit year separated by slashes. By SQL rules, a NULL U_RENMEZO_FOLIO
                // in the subquery makes NOT IN match nothing, and <> 'Y' also drops rows whose
                // U_RENMEZO_01RETAILONE is NULL.
                sSQL = "SELECT DISTINCT A.\"DocEntry\" \"Folio\", A.\"DocNum\" \"DocNum\", "
                + (oTipoBaseDatos == eTipoBD.SQLServer ? "CONVERT(VARCHAR(10), A.\"DocDate\", 103)" : "(TO_VARCHAR (A.\"DocDate\", 'DD/MM/YYYY')) ")
                + " \"Fecha\", A.\"Comments\" \"Comentario\", B.\"WhsName\" \"Almacen\" FROM \"OWTR\" A  JOIN \"OWHS\" B ON (A.\"Filler\" = B.\"WhsCode\") JOIN \"WTR1\" C ON (A.\"DocEntry\" = C.\"DocEntry\") WHERE "

                + " C.\"WhsCode\" = '{0}' AND A.\"DocStatus\" = 'O' AND CAST(A.\"DocEntry\" AS NVARCHAR) NOT IN (SELECT B.\"U_RENMEZO_FOLIO\" FROM \"@RENMEZO_01CONTROLFOLIO\" B WHERE B.\"U_RENMEZO_TIPO\" = 'T')"
                + " AND A.\"DocDate\" BETWEEN '{1}' AND '{2}' AND A.\"U_RENMEZO_01RETAILONE\" <> 'Y' ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Returns the lines of one OWTR document for one warehouse. Partida is LineNum plus one,
        /// so the first line (LineNum 0) shows as 1. {0} is the DocEntry inserted without quotes
        /// and must be numeric; {1} is the WhsCode as quoted text.
        /// </summary>
        public static string RegresarConsulta178()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"LineNum\" + 1 \"Partida\", "
                + " A.\"ItemCode\" \"Numero\", A.\"Dscription\" \"Descripcion\", A.\"Quantity\" \"Cantidad\" FROM"
                + " \"WTR1\" A WHERE A.\"DocEntry\" = {0} AND A.\"WhsCode\" = '{1}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Batch rows from the inventory log for one document. OITL supplies the header, filtered
        /// by DocEntry {0}, LocCode {1} and DocType 67. ITL1 gives the quantity per SysNumber, and
        /// OBTN turns each SysNumber into its DistNumber. The join matches both SysNumber and
        /// ItemCode, so a batch row is taken only for the same item. Each log line and batch pair
        /// gives one row.
        /// </summary>
        public static string RegresarConsulta179()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"DocLine\" \"LineaLote\", C.\"ItemCode\" \"Articulo\", C.\"DistNumber\" \"NumeroLote\", B.\"Quantity\" \"Cantidad\""
                + " FROM \"OITL\" A JOIN \"ITL1\" B ON (A.\"LogEntry\" = B.\"LogEntry\") JOIN \"OBTN\" C ON (B.\"SysNumber\" = C.\"SysNumber\" AND B.\"ItemCode\" = C.\"ItemCode\")"
                + " WHERE A.\"DocEntry\" = {0} AND A.\"LocCode\" = '{1}' AND A.\"DocType\" = 67 ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Returns exactly the same text as RegresarConsulta179, so the two give identical rows for
        /// the same arguments.
        /// </summary>
        public static string RegresarConsulta180()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"DocLine\" \"LineaLote\", C.\"ItemCode\" \"Articulo\", C.\"DistNumber\" \"NumeroLote\", B.\"Quantity\" \"Cantidad\""
                + " FROM \"OITL\" A JOIN \"ITL1\" B ON (A.\"LogEntry\" = B.\"LogEntry\") JOIN \"OBTN\" C ON (B.\"SysNumber\" = C.\"SysNumber\" AND B.\"ItemCode\" = C.\"ItemCode\")"
                + " WHERE A.\"DocEntry\" = {0} AND A.\"LocCode\" = '{1}' AND A.\"DocType\" = 67 ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Serial counterpart of RegresarConsulta179. It uses the same OITL and ITL1 filter but
        /// resolves ITL1 against OSRN, and returns the SysNumber itself as NumeroSistema instead of
        /// a distribution number.
        /// </summary>
        public static string RegresarConsulta181()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"DocLine\" \"LineaSerie\", C.\"ItemCode\" \"Articulo\", C.\"SysNumber\" \"NumeroSistema\", B.\"Quantity\" \"Cantidad\""
                + " FROM \"OITL\" A "
                + " JOIN \"ITL1\" B ON (A.\"LogEntry\" = B.\"LogEntry\") JOIN \"OSRN\" C ON (B.\"SysNumber\" = C.\"SysNumber\" AND B.\"ItemCode\" = C.\"ItemCode\")"
                + " WHERE A.\"DocEntry\" = {0} AND A.\"LocCode\" = '{1}' AND A.\"DocType\" = 67 ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta182(int iVersionSBO)
        {
            String sSQL = "";
            try
            {
                // Both branches return the same columns. SQL Server uses ISNULL, CONVERT and
                // unquoted aliases; the other branch uses IFNULL, TO_VARCHAR and quoted aliases.
                // Fecha differs: style 103 gives day/month/year, while TO_VARCHAR without a format
                // uses the database's default. A NULL or 0 Rate becomes 1, and with no synonym
                // match the LEFT JOIN leaves CantidadSinonimo at 1. With iVersionSBO at or above
                // 900000 the UoM columns are read; below it, 'N', '' and 1 come back under the
                // same aliases.
                if (TipoBD == eTipoBD.SQLServer)
                    sSQL = "SELECT " +
                                    " A.\"DocEntry\" Folio," +
                                    " CONVERT(VARCHAR(10), A.\"DocDate\", 103) Fecha," +
                                    " A.\"Comments\" Comentario," +
                                    " C.\"WhsName\" Almacen," +
                                    " B.\"LineNum\" Partida," +
                                    " B.\"ItemCode\" Articulo," +
                                    " B.\"CodeBars\" CodigoBarras," +
                                    " B.\"Dscription\" Descripcion," +
                                    " B.\"Price\" Precio," +
                                    " B.\"Price\" * B.\"OpenQty\" Importe," +
                                    " B.\"Currency\" Moneda," +
                                    " CASE WHEN B.\"Rate\" IS NULL THEN 1 WHEN B.\"Rate\" = 0 THEN 1 ELSE B.\"Rate\" END TipoCambio," +
                                    " ISNULL(B.\"U_RENMEZO_01SINONIMO\",'N') Sinonimo," +
                                    " ISNULL(D.\"U_RENMEZO_CANTIDAD\",1) CantidadSinonimo, " +
                                    (iVersionSBO >= 900000 ? "B.\"UseBaseUn\" \"UMI\", B.\"UomCode\" \"CodigoUMI\", B.\"NumPerMsr\" \"CantidadUMI\", " : "'N' \"UMI\", '' \"CodigoUMI\", 1 \"CantidadUMI\", ") +
                                    "B.\"Quantity\" - CAST((SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_PARTIDABASE\" = B.\"LineNum\" AND D.\"U_RENMEZO_DOCBASE\" = CONVERT(NVARCHAR, A.\"DocEntry\")) AS NUMERIC(19,6)) CantidadA " +
                            "FROM \"OWTR\"  A " +
                                "  JOIN \"WTR1\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                                " JOIN \"OWHS\" C ON (A.\"Filler\" = C.\"WhsCode\") " +
                                "  LEFT JOIN \"@RENMEZO_01SINONIMOARTI\" D ON (B.\"ItemCode\" = D.\"U_RENMEZO_ARTICULO\" AND B.\"CodeBars\" = D.\"U_RENMEZO_CODIGOSINONIMO\" AND ISNULL(B.\"U_RENMEZO_01SINONIMO\",'N') = 'Y') " +
                            " WHERE " +
                                " A.\"DocEntry\" = {0}" +
                                " AND B.\"WhsCode\" = '{1}'" +
                                " AND (B.\"Quantity\"  - CAST((SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_PARTIDABASE\" = B.\"LineNum\" AND D.\"U_RENMEZO_DOCBASE\" = CONVERT(NVARCHAR, A.\"DocEntry\")) AS NUMERIC(19,6))) > 0 ";
                else
                    sSQL = "SELECT " +
                                    " A.\"DocEntry\" \"Folio\"," +
                                    " TO_VARCHAR(A.\"DocDate\") \"Fecha\"," +
                                    " A.\"Comments\" \"Comentario\"," +
                                    " C.\"WhsName\" \"Almacen\"," +
                                    " B.\"LineNum\" \"Partida\"," +
                                    " B.\"ItemCode\" \"Articulo\"," +
                                    " B.\"CodeBars\" \"CodigoBarras\"," +
                                    " B.\"Dscription\" \"Descripcion\"," +
                                    " B.\"Price\" \"Precio\"," +
                                    " B.\"Price\" * B.\"OpenQty\" \"Importe\"," +
                                    " B.\"Currency\" \"Moneda\"," +
                                    " CASE WHEN B.\"Rate\" IS NULL THEN 1 WHEN B.\"Rate\" = 0 THEN 1 ELSE B.\"Rate\" END \"TipoCambio\"," +
                                    " IFNULL(B.\"U_RENMEZO_01SINONIMO\",'N') \"Sinonimo\"," +
                                    " IFNULL(D.\"U_RENMEZO_CANTIDAD\",1) \"CantidadSinonimo\", " +
                                    (iVersionSBO >= 900000 ? "B.\"UseBaseUn\" \"UMI\", B.\"UomCode\" \"CodigoUMI\", B.\"NumPerMsr\" \"CantidadUMI\", " : "'N' \"UMI\", '' \"CodigoUMI\", 1 \"CantidadUMI\", ") +
                                    "B.\"Quantity\" - CAST((SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_PARTIDABASE\" = B.\"LineNum\" AND D.\"U_RENMEZO_DOCBASE\" =TO_VARCHAR(A.\"DocEntry\")) AS NUMERIC(19,6)) \"CantidadA\" FROM \"OWTR\"  A " +
                                "  JOIN \"WTR1\" B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                                " JOIN \"OWHS\" C ON (A.\"Filler\" = C.\"WhsCode\") " +
                                "  LEFT JOIN \"@RENMEZO_01SINONIMOARTI\" D ON (B.\"ItemCode\" = D.\"U_RENMEZO_ARTICULO\" AND B.\"CodeBars\" = D.\"U_RENMEZO_CODIGOSINONIMO\" AND IFNULL(B.\"U_RENMEZO_01SINONIMO\",'N') = 'Y') " +
                            " WHERE " +
                                " A.\"DocEntry\" = {0}" +
                                " AND B.\"WhsCode\" = '{1}'" +
                                " AND (B.\"Quantity\"  - CAST((SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_PARTIDABASE\" = B.\"LineNum\" AND D.\"U_RENMEZO_DOCBASE\" = TO_VARCHAR(A.\"DocEntry\")) AS NUMERIC(19,6))) > 0";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Reads the Quantity of one WTR1 line. {0} is the WhsCode as quoted text; {1} the DocEntry
        /// and {2} the LineNum are inserted without quotes and must be numeric. The OWTR join adds
        /// no columns; it only keeps lines whose header row exists.
        /// </summary>
        public static string RegresarConsulta183()
        {
            String sSQL = "";
            try
            {
                sSQL = " SELECT A.\"Quantity\" \"CantidadSBO\"  " +
                              " FROM \"WTR1\" A " +
                              " JOIN \"OWTR\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                              " WHERE A.\"WhsCode\" = '{0}' AND A.\"DocEntry\" = {1} AND A.\"LineNum\" = {2}";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta184()
        {
            String sSQL = "";
            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sSQL = " SELECT ISNULL(SUM(A.\"U_RENMEZO_CANTIDAD\"),0) Cantidad " +
                                  " FROM \"@RENMEZO_01TRASPASODET\" A " +
                                  " WHERE A.\"U_RENMEZO_DOCBASE\" = {0} " +
                                  " AND A.\"U_RENMEZO_PARTIDABASE\" = {1} ";
                }
                else
                {
                    sSQL = " SELECT IFNULL(SUM(A.\"U_RENMEZO_CANTIDAD\"),0) \"Cantidad\" " +
                                  " FROM \"@RENMEZO_01TRASPASODET\" A " +
                                  " WHERE A.\"U_RENMEZO_DOCBASE\" = {0} " +
                                  " AND A.\"U_RENMEZO_PARTIDABASE\" = {1} ";
                }
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta185(int iVersionSBO)
        {
            String sSQL = "";
            try
            {
                // The branches differ only in ISNULL versus IFNULL and in alias quoting. The
                // iVersionSBO test picks columns as in RegresarConsulta182. {1} must be a
                // non-empty list for IN ( ) to parse.
                if (TipoBD == eTipoBD.SQLServer)
                    sSQL = "SELECT B.\"DocEntry\" ClaveDoc," +
                                        "B.\"DocNum\" NumeroDoc, " +
                                        "A.\"LineNum\" PartidaBase," +
                                        "A.\"OpenCreQty\" CantidadAbiertaDoc, " +
                                        "A.\"ItemCode\" Numero," +
                                        "A.\"CodeBars\" CodigoBarras," +
                                        "A.\"Price\" Precio, " +
                                        "(C.\"SalFactor1\" * C.\"SalFactor2\" * C.\"SalFactor3\" * C.\"SalFactor4\") Factor," +
                                        "(A.\"OpenCreQty\" - (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0)" +
                                        "FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_DOCUMENTOBASE\"  = A.\"DocEntry\" AND D.\"U_RENMEZO_PARTIDABASE\" = A.\"LineNum\")) CantidadAbierta, " +
                                        (iVersionSBO >= 900000 ? "A.\"UseBaseUn\" \"UMI\", A.\"UomCode\" \"CodigoUMI\", A.\"NumPerMsr\" \"CantidadUMI\", " : "'N' \"UMI\", '' \"CodigoUMI\", 1 \"CantidadUMI\", ") +
                                        "A.\"Dscription\" Descripcion, " +
                                        "C.\"NumInSale\" UnidadVenta, " +
                                        "C.\"PicturName\" Foto " +
                            "FROM \"RDR1\" A " +
                            "INNER JOIN \"ORDR\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                            "INNER JOIN \"OITM\" C ON (C.\"ItemCode\" = A.\"ItemCode\") " +
                            "WHERE " +
                            "B.\"DocNum\" = {0} " +
                            "AND A.\"WhsCode\" IN ({1}) " +
                            " AND C.\"InvntItem\" = 'Y' AND (A.\"OpenCreQty\" - (SELECT ISNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0)FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_DOCUMENTOBASE\"  = A.\"DocEntry\" AND D.\"U_RENMEZO_PARTIDABASE\" = A.\"LineNum\")) > 0 ";
                else
                    sSQL = "SELECT B.\"DocEntry\" \"ClaveDoc\"," +
                                        "B.\"DocNum\" \"NumeroDoc\", " +
                                        "A.\"LineNum\" \"PartidaBase\", " +
                                        "A.\"OpenCreQty\" \"CantidadAbiertaDoc\", " +
                                        "A.\"ItemCode\" \"Numero\", " +
                                        "A.\"CodeBars\" \"CodigoBarras\", " +
                                        "A.\"Price\" \"Precio\", " +
                                        "(C.\"SalFactor1\" * C.\"SalFactor2\" * C.\"SalFactor3\" * C.\"SalFactor4\") \"Factor\"," +
                                        "(A.\"OpenCreQty\" - (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0)" +
                                        "FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_DOCUMENTOBASE\"  = A.\"DocEntry\" AND D.\"U_RENMEZO_PARTIDABASE\" = A.\"LineNum\")) \"CantidadAbierta\", " +
                                        (iVersionSBO >= 900000 ? "A.\"UseBaseUn\" \"UMI\", A.\"UomCode\" \"CodigoUMI\", A.\"NumPerMsr\" \"CantidadUMI\", " : "'N' \"UMI\", '' \"CodigoUMI\", 1 \"CantidadUMI\", ") +
                                        "A.\"Dscription\" \"Descripcion\", " +
                                        "C.\"NumInSale\" \"UnidadVenta\", " +
                                        "C.\"PicturName\" \"Foto\" " +
                            "FROM \"RDR1\" A " +
                            "INNER JOIN \"ORDR\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                            "INNER JOIN \"OITM\" C ON (C.\"ItemCode\" = A.\"ItemCode\") " +
                            "WHERE " +
                            "B.\"DocNum\" = {0} " +
                            "AND A.\"WhsCode\" IN ({1}) " +
                            " AND C.\"InvntItem\" = 'Y' AND (A.\"OpenCreQty\" - (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0)FROM \"@RENMEZO_01TRASPASODET\" D WHERE D.\"U_RENMEZO_DOCUMENTOBASE\"  = A.\"DocEntry\" AND D.\"U_RENMEZO_PARTIDABASE\" = A.\"LineNum\")) > 0 ";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        #region EventosRetailOne
        public static string RegresarConsulta186()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOBLOQMEMB\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta187()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCERTREGA\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta188()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVALEDESC\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta189()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOTIEMPAIR\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta190()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOSUGERDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta191()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOSUGEREN\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta192()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOACTPRECI\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta193()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOACTPREDE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta194()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCONTMUEB\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta195()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOMUEBLE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta196()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOMUARTI\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta197()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOACTIVIDA\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta198()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOETAPAOP\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta199()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOOPORVENT\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// The only control-code lookup with a null default. A null U_RENMEZO_CODIGOVENTA becomes
        /// the fixed eight-character text 'AAAAAAAA', using ISNULL or IFNULL as TipoBD selects. A
        /// missing Code '1' row still gives no rows, because the default applies only to a null
        /// column in an existing row.
        /// </summary>
        public static string RegresarConsulta200()
        {
            String sSQL = "";
            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sSQL = "SELECT ISNULL(A.\"U_RENMEZO_CODIGOVENTA\",'AAAAAAAA') CodigoControl FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                }
                else
                {
                    sSQL = "SELECT IFNULL(A.\"U_RENMEZO_CODIGOVENTA\",'AAAAAAAA') \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                }
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// No null default here, so an empty U_RENMEZO_CODIGOVENTADET comes back as NULL, where
        /// RegresarConsulta200 would return its default text.
        /// </summary>
        public static string RegresarConsulta201()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVENTADET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta202()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVENTACOB\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta203()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOFACTURA\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta204()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLUCI\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta205()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta206()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLPAG\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta207()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODINERO\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// The column name is fixed in the text, so reading another control column takes another
        /// method of this shape. RegresarConsulta40000013 instead takes the column name as a
        /// placeholder.
        /// </summary>
        public static string RegresarConsulta208()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOTRASPASO\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta209()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOTRASPDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta210()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCOBRADET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta211()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVENTAPER\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta212()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCOMPRA\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta213()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCOMPRDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta214()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLCOM\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta215()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVCOMDE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta216()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCORTECAJ\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta217()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCORTECIE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta218()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCORTEDEN\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta219()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOENTRAMER\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta220()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOENTRADET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta221()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOSALIDMER\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta222()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOSALIDDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta223()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEPOBANC\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta224()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEPOBDET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Code is compared with the quoted text '1', as in every lookup of this group, so the row
        /// must carry exactly that key.
        /// </summary>
        public static string RegresarConsulta225()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCONTINVE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta226()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCONTINCR\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta227()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODINEROFP\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta228()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODINDEPTO\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta229()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODINEDENO\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta230()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGONOTACRED\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta231()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGONUMSERIE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta232()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGONUMLOTE\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Same single-row read as its neighbours. Callers that need several control codes issue
        /// one query per column, each returning at most one CodigoControl value.
        /// </summary>
        public static string RegresarConsulta233()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVENTARET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta234()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLRET\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta235()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOVENTAGAS\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta236()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGODEVOLGAS\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta237()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCORTEPEN\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta238()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOFOLIOUNI\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta239()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOLOGACCES\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta240()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOCONSOPAR\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta241()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOMEMBPUNT\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta242()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"U_RENMEZO_CODIGOBITAPUNT\" \"CodigoControl\" FROM \"@RENMEZO_01CODIGOCONTROL\" A WHERE A.\"Code\" = '1'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta243()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT " + FuncionEsNulo + "(MAX(CAST(A.\"Code\" AS INT)),0) \"CodigoControl\" FROM \"@RENMEZO_01CONTROLFOLIO\" A";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        public static string RegresarConsulta40000013()
        {
            String sSQL = "";
            try
            {
                sSQL = "SELECT A.\"{0}\" \"CodigoControl\" FROM \"@RENMEZO_01SUCURSAL\" A WHERE A.\"Code\" = '{1}'";
                return sSQL;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        #endregion
        #endregion
    }
}
