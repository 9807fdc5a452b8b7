/*
 * Builds SQL text for purchase-line comparisons, returns, exchanges, sale and customer lookups,
 * discount vouchers, memberships, business-partner data, collections and sync records. Each method
 * returns either a finished statement or a composite-format template whose {n} slots the caller
 * fills. Where dialects differ, a method reads the shared TipoBD setting and emits SQL Server
 * syntax (ISNULL, +, bracketed names, bare aliases) or the other engine's syntax (IFNULL, ||,
 * quoted aliases, sequence NEXTVAL). Several templates are fragments meant to be combined: an
 * EXCEPT slot takes a subquery, RegresarConsulta264 supplies a UNION keyword, and
 * RegresarConsulta330 is extended by RegresarConsulta331 or RegresarConsulta332. Apart from the
 * two delegating methods, every method catches any exception, passes its text to
 * RENMEZO_SW_RetailOne.GuardarError and returns an empty string, so an empty result signals
 * failure.
 */
namespace AltaTix
{
    using System;

    public static partial class RENMEZO_Cl_ConsultasBD
    {
        //***********************************************************************
        /*             C O N S U L T A S   D E   0 7 P O R T A D A             */
        //***********************************************************************
        public static string RegresarConsulta0700004()
        {
            // Returns the open lines (LineNum as PartidaBase, OpenQty as Cantidad) of PCH1
            // document {0} for item {1}, minus the rows returned by the subquery placed in {2}.
            // EXCEPT compares whole rows, so {2} must yield two compatible columns in the same
            // order, and a line is dropped only when both values match. For example, with lines
            // (0, 5) and (1, 3), a {2} returning (1, 3) leaves only (0, 5), while a {2} returning
            // (1, 2) leaves both. EXCEPT also removes duplicate rows.
            try
            {
                // The EXCEPT sits inside a derived table aliased A, so the outer query sorts the
                // final set by PartidaBase. The OpenQty > 0 filter removes lines with nothing open
                // before the subtraction happens.
                return "" 
                    + " SELECT \"PartidaBase\", \"Cantidad\" "
                    + "FROM"
                    + "("
                    + "  SELECT A.\"LineNum\" \"PartidaBase\", A.\"OpenQty\" \"Cantidad\" "
                    + "FROM \"PCH1\" A "
                    + "WHERE A.\"DocEntry\" = '{0}' "
                    + "AND A.\"ItemCode\" = '{1}' "
                    + "AND A.\"OpenQty\" > 0 "
                    + "EXCEPT({2})"
                    + ") A "
                    + "ORDER BY \"PartidaBase\" ";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   0 3 D E V O L U C I O N             */
        //***********************************************************************
        public static string RegresarConsulta260()
        {
            try
            {
                // Selects the item code only when a purchase-detail row with folio {0} and item
                // {1} exists, so a caller can test presence by whether any row comes back. Both
                // slots are quoted as text.
                return ""
                    + " SELECT A.\"U_RENMEZO_NUMEROARTICULO\" "
                    + " FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_NUMEROARTICULO\" = '{1}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta261()
        {
            try
            {
                return ""
                    + " SELECT \"PartidaBase\", \"Cantidad\" "
                    + "FROM"
                    + "("
                    + "  SELECT A.\"U_RENMEZO_NUMPARTIDA\" \"PartidaBase\", A.\"U_RENMEZO_CANTIDADAB\" \"Cantidad\" "
                    + " FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_NUMEROARTICULO\" = '{1}' "
                    + "AND A.\"U_RENMEZO_CANTIDADAB\" > 0 "
                    + "EXCEPT({2})"
                    + ") A "
                    + "ORDER BY \"PartidaBase\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Lists every line of folio {0} in the purchase-detail table, with no item filter, whose
        /// CANTIDADAB is positive, minus the rows of subquery {1}. The exclusion slot is {1} here,
        /// not {2} as in RegresarConsulta261, because no item slot precedes it.
        /// </summary>
        public static string RegresarConsulta262()
        {
            string sSentencia = "";
            try
            {
                // Both branches build the same text, so the returned template does not vary with
                // TipoBD.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = ""
                    + " SELECT A.\"U_RENMEZO_NUMPARTIDA\" \"PartidaBase\", A.\"U_RENMEZO_CANTIDADAB\" \"Cantidad\" "
                    + "FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_CANTIDADAB\" > 0 "
                    + "EXCEPT ({1}) "
                    + "ORDER BY \"PartidaBase\"";
                }
                else
                {
                    sSentencia = ""
                    + " SELECT A.\"U_RENMEZO_NUMPARTIDA\" \"PartidaBase\", A.\"U_RENMEZO_CANTIDADAB\" \"Cantidad\" "
                    + "FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_CANTIDADAB\" > 0 "
                    + "EXCEPT ({1}) "
                    + "ORDER BY \"PartidaBase\"";
                }
                // The ORDER BY follows the EXCEPT directly. In a set operation the final ORDER BY
                // applies to the combined result, so the whole set is sorted by PartidaBase.
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Lists the lines of purchase-order document {0} from POR1 (LineNum as PartidaBase,
        /// OpenQty as Cantidad) that still have a positive open quantity, excluding the rows
        /// returned by subquery {1}.
        /// </summary>
        public static string RegresarConsulta263()
        {
            string sSentencia = "";
            try
            {
                // As in RegresarConsulta262, the two branches produce identical text.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = ""
                    + " SELECT A.\"LineNum\" \"PartidaBase\", A.\"OpenQty\" \"Cantidad\" "
                        + "FROM \"POR1\" A "
                        + "WHERE A.\"DocEntry\" = '{0}' "
                        + "AND A.\"OpenQty\" > 0 "
                        + "EXCEPT ({1}) "
                        + "ORDER BY \"PartidaBase\"";
                }
                else
                {
                    sSentencia = ""
                    + " SELECT A.\"LineNum\" \"PartidaBase\", A.\"OpenQty\" \"Cantidad\" "
                        + "FROM \"POR1\" A "
                        + "WHERE A.\"DocEntry\" = '{0}' "
                        + "AND A.\"OpenQty\" > 0 "
                        + "EXCEPT ({1}) "
                        + "ORDER BY \"PartidaBase\"";
                }
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   0 7 D E V O L U C I O N             */
        //***********************************************************************
        public static string RegresarConsulta0700006()
        {
            try
            {
                // Uses OpenInvQty rather than OpenQty as the open amount of each PCH1 line of
                // document {0}. Only positive values are kept and the rows of subquery {1} are
                // subtracted; the ORDER BY applies to the result of the EXCEPT.
                return ""
                    + " SELECT A.\"LineNum\" \"PartidaBase\", A.\"OpenInvQty\" \"Cantidad\" "
                    + "FROM \"PCH1\" A "
                    + "WHERE A.\"DocEntry\" = '{0}' "
                    + "AND A.\"OpenInvQty\" > 0 "
                    + "EXCEPT ({1}) "
                    + "ORDER BY \"PartidaBase\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   23 D E V O L U C I O N AO             */
        //***********************************************************************
        public static string RegresarConsulta345(int iFolioPreliminar)
        {
            try
            {
                // Totals the DRF1 lines of draft iFolioPreliminar per item. For example, two lines
                // of one item with Quantity 3 and 2 yield a single row with CantidadMaxima 5. The
                // integer is appended directly, so this returns a finished statement with no slots
                // and no quoting.
                return ""
                    + "SELECT "
                    + "       A.\"ItemCode\" \"NumeroArticulo\", "
                    + "       SUM(A.\"Quantity\") \"CantidadMaxima\""
                    + " FROM "
                    + "  \"DRF1\" A "
                    + "WHERE A.\"DocEntry\" = " + iFolioPreliminar + ""
                    + " GROUP BY A.\"ItemCode\" ";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta344(string sProveedor, string sBranch, string sSucursal, string sTraducionPreliminarDevolucion)
        {
            try
            {
                // The outer query reads header data for the DocEntry set chosen by the inner
                // query, whose GROUP BY collapses a draft with several matching lines into one
                // entry. The reference text and 'P' become constant columns on every row. The name
                // held in FuncionEsNulo is spliced in front of (DocTotal, DocTotalFC) to produce
                // Total. Rows come newest first, by DocDate and then DocTime.
                return "SELECT "
                        + "       A.\"DocNum\" \"Folio\", "
                        + "       A.\"DocDate\" \"Fecha\", "
                        + "       '" + (sTraducionPreliminarDevolucion ?? "").Replace("'", "''") + "' \"Referencia\", "
                        + "       A.\"Comments\" \"Comentarios\", "
                        + "       M.\"CurrName\" \"Moneda\", "
                        + "       'P' \"Origen\", "
                        + "       A.\"DocEntry\" \"FolioOrigen\", "
                        + "       " + FuncionEsNulo + "(A.\"DocTotal\", A.\"DocTotalFC\") Total "
                        + "FROM "
                        + "  \"ODRF\" A "
                        + "       LEFT JOIN \"OCRN\" M ON (M.\"CurrCode\" = A.\"DocCur\") "
                        + "WHERE  A.\"DocEntry\" IN ("
                        + "       SELECT A.\"DocEntry\" "
                        + "       FROM \"ODRF\" A "
                        + "           JOIN \"DRF1\" B ON (A.\"DocEntry\" = B.\"DocEntry\")"
                        + "        WHERE A.\"DocStatus\" = 'O' "
                        + "           AND A.\"ObjType\" = 21 "
                        + "           AND A.\"CardCode\" = '" + sProveedor.Replace("'", "''") + "' "
                        + "           AND B.\"WhsCode\" IN (SELECT C.U_RENMEZO_CODIGOALMACEN FROM \"@RENMEZO_01SUCURSALALMA\" C WHERE C.\"Code\" = '" + (sSucursal ?? "").Replace("'", "''") + "' AND C.U_RENMEZO_ACTIVO = 'Y') "
                        + "           AND 0 = (SELECT COUNT(C.U_RENMEZO_FOLIO) FROM \"@RENMEZO_01CONTROLFOLIO\" C WHERE C.U_RENMEZO_FOLIO = A.\"DocEntry\") "
                        + "           " + ((sBranch.Equals("")) ? "" : "AND A.\"BPLId\" = " + Convert.ToInt32(sBranch) + " ")
                        + "       GROUP BY A.\"DocEntry\") ORDER BY A.\"DocDate\" DESC, A.\"DocTime\" DESC ";
            }
            catch (Exception Err)
            {
                // Reached, for example, when a null supplier or branch, or a branch value that is
                // not an Int32, throws while the text is being built.
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }


        /// <summary>
        /// Counts the drafts that RegresarConsulta344 lists, using the same status, type, supplier,
        /// warehouse, control-folio and branch conditions, so the count matches that list only
        /// while both sets of filters stay identical. COUNT(DISTINCT DocEntry) is needed because
        /// the join to DRF1 repeats a draft once per matching line: a draft with three lines in the
        /// store's warehouses still counts as one. Input handling and exceptions behave as in
        /// RegresarConsulta344.
        /// </summary>
        public static string RegresarConsulta343(string sProveedor, string sBranch, string sSucursal)
        {
            try
            {
                        return "SELECT COUNT(DISTINCT A.\"DocEntry\") \"Contar\" "
                        + "FROM \"ODRF\" A "
                        + "JOIN \"DRF1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") "
                        + "WHERE A.\"DocStatus\" = 'O' "
                        + "AND A.\"ObjType\" = 21 "
                        + "AND A.\"CardCode\" = '" + sProveedor.Replace("'", "''") + "' "
                        + "AND B.\"WhsCode\" IN (SELECT C.U_RENMEZO_CODIGOALMACEN FROM \"@RENMEZO_01SUCURSALALMA\" C WHERE C.\"Code\" = '" + (sSucursal ?? "").Replace("'", "''") + "' AND C.U_RENMEZO_ACTIVO = 'Y') "
                        + "AND 0 = (SELECT COUNT(C.U_RENMEZO_FOLIO) FROM \"@RENMEZO_01CONTROLFOLIO\" C WHERE C.U_RENMEZO_FOLIO = A.\"DocEntry\") "
                        + ((sBranch.Equals("")) ? "" : "AND A.\"BPLId\" = " + Convert.ToInt32(sBranch) + " ");
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns only the UNION keyword with a leading space, so it can be placed between two
        /// SELECT fragments. Unlike UNION ALL, UNION removes duplicate rows from the combined
        /// result.
        /// </summary>
        public static string RegresarConsulta264()
        {
            try
            {
                return " UNION";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*                  C O N S U L T A S   D E   0 2 D E V O L U C I O N    2 0 1        */
        //***********************************************************************
        public static string RegresarConsulta265()
        {
            // Template for one scan row of a purchase-detail line. {0} and {1} are spliced as raw
            // column expressions for Partida and CantidadEscaneada, {2} is the quoted folio, and
            // {3} is the unquoted line number, so {3} must be numeric text. The inner join to OITM
            // returns no row when the item code is missing from OITM. Descripcion falls back to
            // FrgnName when ItemName is null.
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = ""
                    + " SELECT {0}  Partida, A.\"U_RENMEZO_NUMEROARTICULO\" NumeroArticulo, B.\"CodeBars\" CodigoBarras, "
                    + "ISNULL(B.\"ItemName\", B.\"FrgnName\") Descripcion, A.\"U_RENMEZO_CANTIDADAB\" CantidadOriginal, {1} CantidadEscaneada "
                    + "FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "JOIN \"OITM\" B ON (A.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\") "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{2}' "
                    + "AND A.\"U_RENMEZO_NUMPARTIDA\" = {3}";
                }
                else
                {
                    // This branch double-quotes the aliases so their mixed case is kept and uses
                    // IFNULL; the SQL Server branch leaves the aliases bare and uses ISNULL.
                    sSentencia = ""
                    + " SELECT {0}  \"Partida\", A.\"U_RENMEZO_NUMEROARTICULO\" \"NumeroArticulo\", B.\"CodeBars\" \"CodigoBarras\", "
                    + "IFNULL(B.\"ItemName\", B.\"FrgnName\") \"Descripcion\", A.\"U_RENMEZO_CANTIDADAB\" \"CantidadOriginal\", {1} \"CantidadEscaneada\" "
                    + "FROM \"@RENMEZO_01COMPRADETALLE\" A "
                    + "JOIN \"OITM\" B ON (A.\"U_RENMEZO_NUMEROARTICULO\" = B.\"ItemCode\") "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{2}' "
                    + "AND A.\"U_RENMEZO_NUMPARTIDA\" = {3}";
                }
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*                  C O N S U L T A S   D E   0 4 D E V O L U C I O N    0 4        */
        //***********************************************************************
        public static string RegresarConsulta266()
        {
            // Same scan-row shape as RegresarConsulta265, but over POR1: {2} is the DocEntry, {3}
            // the unquoted LineNum, and OpenQty serves as CantidadOriginal. A line whose item is
            // missing from OITM gives no row.
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = ""
                    + " SELECT {0} Partida, A.\"ItemCode\" NumeroArticulo, B.\"CodeBars\" CodigoBarras, "
                    + "ISNULL(B.\"ItemName\", B.\"FrgnName\") Descripcion, A.\"OpenQty\" CantidadOriginal, {1} CantidadEscaneada "
                    + "FROM \"POR1\" A "
                    + "JOIN \"OITM\" B ON (A.\"ItemCode\" = B.\"ItemCode\") "
                    + "WHERE A.\"DocEntry\" = '{2}' "
                    + "AND A.\"LineNum\" = {3}";
                }
                else
                {
                    sSentencia = ""
                    + " SELECT {0} \"Partida\", A.\"ItemCode\" \"NumeroArticulo\", B.\"CodeBars\" \"CodigoBarras\", "
                    + "IFNULL(B.\"ItemName\", B.\"FrgnName\") \"Descripcion\", A.\"OpenQty\" \"CantidadOriginal\", {1} \"CantidadEscaneada\" "
                    + "FROM \"POR1\" A "
                    + "JOIN \"OITM\" B ON (A.\"ItemCode\" = B.\"ItemCode\") "
                    + "WHERE A.\"DocEntry\" = '{2}' "
                    + "AND A.\"LineNum\" = {3}";
                }
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   0 7 D E V O L U C I O N   0 5        */
        //***********************************************************************
        public static string RegresarConsulta0700007()
        {
            // Unlike RegresarConsulta265 and RegresarConsulta266, only the null-coalescing
            // function name varies by engine here. sSentencia therefore holds just ISNULL or
            // IFNULL, and a single statement with quoted aliases serves both engines.
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = "ISNULL";
                }
                else
                {
                    sSentencia = "IFNULL";
                }

                // Uses OpenInvQty of PCH1 line {3} of document {2} as CantidadOriginal. {0} and
                // {1} are raw expressions, as in the other scan-row templates.
                return ""
                    + " SELECT {0} \"Partida\", A.\"ItemCode\" \"NumeroArticulo\", B.\"CodeBars\" \"CodigoBarras\", "
                    + "" + sSentencia + "(B.\"ItemName\", B.\"FrgnName\") \"Descripcion\", A.\"OpenInvQty\" \"CantidadOriginal\", {1} \"CantidadEscaneada\" "
                    + "FROM \"PCH1\" A "
                    + "JOIN \"OITM\" B ON (A.\"ItemCode\" = B.\"ItemCode\") "
                    + "WHERE A.\"DocEntry\" = '{2}' "
                    + "AND A.\"LineNum\" = {3}";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   P A R A   0 2 C A M B I O   010    */
        //***********************************************************************
        public static string RegresarConsulta267()
        {
            try
            {
                // Returns the invoice value stored on the sale whose Name equals {0}; no row comes
                // back when that folio does not exist.
                return "" 
                    + " SELECT A.\"U_RENMEZO_FACTURA\" \"Factura\" "
                    + "FROM \"@RENMEZO_01VENTA\" A "
                    + "WHERE A.\"Name\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta268()
        {
            try
            {
                // Finds log entries for folio {0} whose operation type is exactly 'FACA'; any
                // number of rows may match.
                return ""
                    + " SELECT A.\"Code\"  "
                    + "FROM \"@RENMEZO_01LOGOPERACION\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_TIPOOPER\" = 'FACA'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta269()
        {
            try
            {
                // Lists the detail codes of folio {0} that have CANTIDADFAC set. Rows with a null
                // value are left out, but a zero still counts as set.
                return ""
                    + " SELECT A.\"Code\"  "
                    + "FROM \"@RENMEZO_01VENTADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "AND A.\"U_RENMEZO_CANTIDADFAC\" IS NOT NULL";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }


        public static string RegresarConsulta270()
        {
            try
            {
                // SUM folds every detail quantity of folio {0} into one row. When no line matches,
                // or all quantities are null, that row carries NULL rather than 0.
                return ""
                    + " SELECT SUM(V.\"U_RENMEZO_CANTIDAD\") \"Cantidad\" "
                    + "FROM \"@RENMEZO_01VENTADETALLE\" V "
                    + "WHERE V.\"U_RENMEZO_FOLIO\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   P A R A   0 4 C A M B I O   012    */
        //***********************************************************************
        public static string RegresarConsulta271()
        {
            try
            {
                // Returns the codes of return records whose cash folio equals {0}.
                return ""
                    +" SELECT A.\"Code\"  "
                    + "FROM \"@RENMEZO_01DEVOLUCION\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIOCAJA\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   P A R A   0 2 C L I E N T E   0 3 2              */
        //***********************************************************************
        public static string RegresarConsulta272()
        {
            try
            {
                // Self-join on @RENMEZO_01VENTA: B is the 'CA' record named {0}, and A is the 'PE'
                // record whose Name equals B's FOLIODESTINO, so the query yields A's Code. If {0}
                // names a record that is not of type 'CA', or the target is not of type 'PE',
                // nothing is returned.
                return ""
                    + " SELECT A.\"Code\"  "
                    + "FROM \"@RENMEZO_01VENTA\" A "
                    + " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"Name\" = B.\"U_RENMEZO_FOLIODESTINO\" AND A.\"U_RENMEZO_TIPO\" = 'PE' AND B.\"U_RENMEZO_TIPO\" = 'CA') "
                    + "WHERE B.\"Name\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   P A R A   0 2 V E N T A   0 2 8              */
        //***********************************************************************
        public static string RegresarConsulta273()
        {
            try
            {
                // Lists the collection-detail codes for folio {0}; an empty result means the folio
                // has no collection lines.
                return ""
                    + " SELECT A.\"Code\"  "
                    + "FROM \"@RENMEZO_01COBRANZADET\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   V A L E S   D E   D E S C U E N T O             */
        //***********************************************************************
        /// <summary>
        /// Actualiza el estatus del vale de descuento como aplicado: {0} = Folio de aplicación, {1} = Fecha de aplicación, {2} = Folio del vale.
        /// </summary>
        public static string RegresarConsulta295()
        {
            try
            {
                // All three values are quoted, so the date in {1} must be text in a form the
                // engine converts. Every row whose Name matches {2} is set to status 'C'.
                return ""
                    + "UPDATE \"@RENMEZO_01VALEDESCUENTO\" "
                    + "SET \"U_RENMEZO_FOLIOAPLICA\" = '{0}', "
                    + "\"U_RENMEZO_FECHAAPLICA\" = '{1}', "
                    + "\"U_RENMEZO_ESTATUS\" = 'C' "
                    + "WHERE \"Name\" = '{2}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   M E M B R E S I A S             */
        //***********************************************************************
        /// <summary>
        /// Inserta una membresía. {0} Código de control, {1} Membresía, {3} Sucursal, {6} Cliente, {7} Es alterno, {9} Estatus,
        /// {10} Tarjeta de puntos y {11} Membresía previa llegan entrecomillados o como NULL; {2}, {4} y {5} son fechas y {8} el saldo de puntos.
        /// </summary>
        public static string RegresarConsulta317()
        {
            try
            {
                // The twelve columns pair with the twelve VALUES slots by position, so Code
                // receives {0} and Name receives {1}. A new column needs its slot inserted at the
                // same position in VALUES.
                return ""
                    + "INSERT INTO \"@RENMEZO_01MEMBRESIA\" "
                    + "(\"Code\", \"Name\", \"U_RENMEZO_FECHACREACION\", \"U_RENMEZO_SUCURSAL\", "
                    + "\"U_RENMEZO_FECHADESDE\", \"U_RENMEZO_FECHAHASTA\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_ESALTERNO\", "
                    + "\"U_RENMEZO_SALDOPUNTOS\", \"U_RENMEZO_ESTATUS\", \"U_RENMEZO_TARJETAPUNTOS\", \"U_RENMEZO_MEMBRESIAPREV\") "
                    + "VALUES ({0}, {1}, '{2}', {3}, '{4}', '{5}', {6}, {7}, {8}, {9}, {10}, {11})";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Inserta en la tabla sincronizadora el alta de la membresía: {0} Código de control, {4} Tabla de sincronización, {5} Secuencia (HANA).
        /// </summary>
        public static string RegresarConsulta318()
        {
            // Delegates to RegresarConsulta276, so the arguments must reach that template's
            // highest slot. The SQL Server text uses {0} and {4} and needs at least five format
            // arguments; the other engine's text also uses {5} and needs six. Slots {1} to {3} are
            // ignored. When formatted with string.Format, an index beyond the argument list throws
            // FormatException.
            return RegresarConsulta276();
        }

        /// <summary>
        /// Actualiza los códigos de control de membresías {0} y de bitácora de puntos {1}.
        /// </summary>
        public static string RegresarConsulta319()
        {
            // Returns the RegresarConsulta245 template unchanged and has no catch of its own.
            return RegresarConsulta245();
        }

        /// <summary>
        /// Inserta un movimiento en la bitácora de puntos. {0} Código de control y {1} Membresía llegan entrecomillados o como NULL,
        /// {2} Fecha, {3} Hora, {4} Tipo (entrecomillado), {5} Folio, {6} a {9} Puntos iniciales, obtenidos, utilizados y finales, {10} Usuario.
        /// </summary>
        public static string RegresarConsulta320()
        {
            try
            {
                // {0} fills both Code and Name, so each log row's Name equals its Code. The twelve
                // columns pair with VALUES by position, and {2} is the only slot the template
                // itself quotes.
                return ""
                    + "INSERT INTO \"@RENMEZO_01BITACOPUNTOS\" "
                    + "(\"Code\", \"Name\", \"U_RENMEZO_MEMBRESIA\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_HORA\", "
                    + "\"U_RENMEZO_TIPO\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_PUNTOSINICIO\", \"U_RENMEZO_PUNTOSOBTENIDO\", "
                    + "\"U_RENMEZO_PUNTOSUTILIZA\", \"U_RENMEZO_PUNTOSFINALES\", \"U_RENMEZO_USUARIO\") "
                    + "VALUES ({0}, {0}, {1}, '{2}', {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   S O C I O S   D E   N E G O C I O             */
        //***********************************************************************
        /// <summary>
        /// Regresa los datos generales del socio de negocio {0}.
        /// </summary>
        public static string RegresarConsulta322()
        {
            try
            {
                // The LEFT JOIN to OCTG keeps the partner row even when its payment terms have no
                // match, leaving NombreCondicionPago null.
                return ""
                    + "SELECT A.\"CardCode\" \"Codigo\", A.\"CardName\" \"Nombre\", A.\"CardFName\" \"NombreExtranjero\", "
                    + "A.\"CardType\" \"Tipo\", A.\"GroupCode\" \"Grupo\", A.\"LicTradNum\" \"RFC\", "
                    + "A.\"Phone1\" \"Telefono1\", A.\"Phone2\" \"Telefono2\", A.\"Cellular\" \"Celular\", A.\"Fax\" \"Fax\", "
                    + "A.\"E_Mail\" \"Correo\", A.\"CntctPrsn\" \"PersonaContacto\", "
                    + "A.\"GroupNum\" \"CondicionPago\", B.\"PymntGroup\" \"NombreCondicionPago\", A.\"ListNum\" \"ListaPrecios\", "
                    + "A.\"SlpCode\" \"Vendedor\", A.\"Currency\" \"Moneda\", A.\"CreditLine\" \"LimiteCredito\", A.\"Balance\" \"Saldo\", "
                    + "A.\"Discount\" \"DescuentoPorcentaje\", A.\"BillToDef\" \"DireccionFacturacion\", A.\"ShipToDef\" \"DireccionEntrega\", "
                    + "A.\"frozenFor\" \"Bloqueado\", A.\"validFor\" \"Activo\", A.\"Free_Text\" \"Comentarios\" "
                    + "FROM \"OCRD\" A "
                    + "LEFT JOIN \"OCTG\" B ON (A.\"GroupNum\" = B.\"GroupNum\") "
                    + "WHERE A.\"CardCode\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa las direcciones (facturación y entrega) del socio de negocio {0}.
        /// </summary>
        public static string RegresarConsulta323()
        {
            try
            {
                // PorDefecto is 'Y' only when an address's type and name match the partner's
                // default for that type: a 'B' row whose name equals BillToDef, or an 'S' row
                // whose name equals ShipToDef. An 'S' row that shares BillToDef's name stays 'N'.
                // Country and state names come from left joins, so unknown codes give nulls
                // instead of dropping the address. Rows sort by AdresType then LineNum, which
                // places 'B' rows before 'S' rows.
                return ""
                    + "SELECT A.\"Address\" \"Direccion\", A.\"AdresType\" \"TipoDireccion\", A.\"Street\" \"Calle\", "
                    + "A.\"StreetNo\" \"NumeroCalle\", A.\"Building\" \"Edificio\", A.\"Block\" \"Colonia\", A.\"City\" \"Ciudad\", "
                    + "A.\"County\" \"Delegacion\", A.\"ZipCode\" \"CodigoPostal\", A.\"State\" \"CodigoEstado\", C.\"Name\" \"Estado\", "
                    + "A.\"Country\" \"CodigoPais\", B.\"Name\" \"Pais\", "
                    + "CASE WHEN (A.\"AdresType\" = 'B' AND A.\"Address\" = D.\"BillToDef\") OR (A.\"AdresType\" = 'S' AND A.\"Address\" = D.\"ShipToDef\") "
                    + "THEN 'Y' ELSE 'N' END \"PorDefecto\" "
                    + "FROM \"CRD1\" A "
                    + "JOIN \"OCRD\" D ON (A.\"CardCode\" = D.\"CardCode\") "
                    + "LEFT JOIN \"OCRY\" B ON (B.\"Code\" = A.\"Country\") "
                    + "LEFT JOIN \"OCST\" C ON (C.\"Country\" = A.\"Country\" AND C.\"Code\" = A.\"State\") "
                    + "WHERE A.\"CardCode\" = '{0}' "
                    + "ORDER BY A.\"AdresType\", A.\"LineNum\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa las personas de contacto del socio de negocio {0}.
        /// </summary>
        public static string RegresarConsulta324()
        {
            try
            {
                // PorDefecto compares the contact's Name with the partner's CntctPrsn text, so two
                // contacts sharing that name would both be marked 'Y'. Because of the inner join,
                // rows appear only when the partner exists in OCRD.
                return ""
                    + "SELECT A.\"CntctCode\" \"Codigo\", A.\"Name\" \"Nombre\", A.\"FirstName\" \"PrimerNombre\", "
                    + "A.\"MiddleName\" \"SegundoNombre\", A.\"LastName\" \"Apellido\", A.\"Title\" \"Titulo\", A.\"Position\" \"Puesto\", "
                    + "A.\"Address\" \"Direccion\", A.\"Tel1\" \"Telefono1\", A.\"Tel2\" \"Telefono2\", A.\"Cellolar\" \"Celular\", "
                    + "A.\"Fax\" \"Fax\", A.\"E_MailL\" \"Correo\", A.\"Active\" \"Activo\", "
                    + "CASE WHEN A.\"Name\" = B.\"CntctPrsn\" THEN 'Y' ELSE 'N' END \"PorDefecto\" "
                    + "FROM \"OCPR\" A "
                    + "JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") "
                    + "WHERE A.\"CardCode\" = '{0}' "
                    + "ORDER BY A.\"CntctCode\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa los 17 campos extra del socio de negocio (Activo, CampoSBO), ordenados por número de campo.
        /// </summary>
        public static string RegresarConsulta325()
        {
            try
            {
                // LIKE 'SOCIONEGOCIO%' picks every field definition whose Name begins with that
                // prefix, and ORDER BY Name sorts them as text rather than by any numeric suffix.
                return ""
                    + "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"CampoSBO\" "
                    + "FROM \"@RENMEZO_01CAMPOEXTRA\" A "
                    + "WHERE A.\"Name\" LIKE 'SOCIONEGOCIO%' "
                    + "ORDER BY A.\"Name\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresa los valores de los campos extra activos {0} (lista de columnas de OCRD con alias A) del socio de negocio {1}.
        /// </summary>
        public static string RegresarConsulta326()
        {
            try
            {
                // {0} is pasted as raw SQL, so it must contain at least one column expression
                // valid against OCRD aliased A. {1} is the quoted partner code.
                return ""
                    + "SELECT {0} "
                    + "FROM \"OCRD\" A "
                    + "WHERE A.\"CardCode\" = '{1}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S  D E   0 7   R E C I B O   P O R   F A C T U R A        */
        //***********************************************************************
        public static string RegresarConsulta327()
        {
            try
            {
                // Returns the sale's FOLIODESTINO only when that destination folio appears as
                // FOLIOVENTA in @RENMEZO_01FACTURA. No row means either the sale named {0} does
                // not exist or its destination folio has no invoice record.
                return "SELECT A.U_RENMEZO_FOLIODESTINO FOLIODESTINO "+
                   " FROM \"@RENMEZO_01VENTA\" A "+
                   "WHERE A.\"Name\"= '{0}' "+
                   "AND A.U_RENMEZO_FOLIODESTINO IN (SELECT B.U_RENMEZO_FOLIOVENTA FROM \"@RENMEZO_01FACTURA\" B)"; 
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   P A R A   0 7   V E N T A   0 2 6                    */
        //***********************************************************************
        public static string RegresarConsulta328()
        {
            try
            {
                // Reads the fiscal and delivery data recorded for sale folio {0}; Comentarios is
                // always an empty string constant, not a stored column.
                return ""+
                    "SELECT A.\"U_RENMEZO_NOMBRE\" \"Nombre\", A.\"U_RENMEZO_RFC\" \"RFC\", '' \"Comentarios\", "+
                    "A.\"U_RENMEZO_CALLE\" \"Calle\", A.\"U_RENMEZO_COLONIA\" \"Colonia\", A.\"U_RENMEZO_CIUDAD\" \"Ciudad\", "+
                    "A.\"U_RENMEZO_DELMUN\" \"DelegacionMunicipio\", A.\"U_RENMEZO_NUMINTFISCAL\" \"NumIntFis\", A.\"U_RENMEZO_NUMEXTFISCAL\" \"NumExtFis\", "+
                    "A.\"U_RENMEZO_NUMINTENTREGA\" \"NumIntEnt\", A.\"U_RENMEZO_NUMEXTENTREGA\" \"NumExtEnt\", A.\"U_RENMEZO_CP\" \"CodigoPostal\", "+
                    "A.\"U_RENMEZO_PAIS\" \"Pais\", A.\"U_RENMEZO_ESTADO\" \"Estado\", "+
                    "A.\"U_RENMEZO_FECHA\" \"Fecha\", A.\"U_RENMEZO_HORA\" \"Hora\", "+
                    "A.\"U_RENMEZO_CALLEENTREGA\" \"CalleEntrega\", A.\"U_RENMEZO_COLONIAENTREGA\" \"ColoniaEntrega\", "+
                    "A.\"U_RENMEZO_CIUDADENTREGA\" \"CiudadEntrega\", A.\"U_RENMEZO_DELMUNENTREGA\" \"DelegacionMunicipioEntrega\", "+
                    "A.\"U_RENMEZO_CPENTREGA\" \"CodigoPostalEntrega\", A.\"U_RENMEZO_PAISENTREGA\" \"PaisEntrega\", "+
                    "A.\"U_RENMEZO_ESTADOENTREGA\" \"EstadoEntrega\", A.\"U_RENMEZO_IDENTIFISCAL2\" \"IdentificadorFiscal2\", "+
                    "A.\"U_RENMEZO_LUGEXPEDICION\" \"LugarExpedicion\", A.\"U_RENMEZO_METODOPAGO\" \"MetodoPago\", "+
                    "A.\"U_RENMEZO_NUMCUENTAPAGO\" \"NumeroCuentaPago\", A.\"U_RENMEZO_REGIMENFISCAL\" \"RegimenFiscal\" "+
                    "FROM \"@RENMEZO_01FACTURA\" A "+
                    "WHERE A.\"U_RENMEZO_FOLIOVENTA\" = '{0}' ";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta329()
        {
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = "SELECT A.\"U_RENMEZO_VENDEDOR\" Vendedor, B.\"SlpName\" NombreVendedor, "
                    + "C.\"LicTradNum\" Cliente, ISNULL(F.\"U_RENMEZO_NOMBRE\", C.\"CardName\") NombreCliente, A.\"U_RENMEZO_FECHA\" Fecha, "
                    + "A.\"U_RENMEZO_ESTACION\" + ' - ' + D.\"Name\" EstacionOrigen, A.\"U_RENMEZO_CLIENTE\" CodigoCliente, "
                    + "ISNULL(A.\"U_RENMEZO_DCTOPORCENTAJE\",0) DescuentoPorcentaje, ISNULL(C.\"GroupCode\", -1) Grupo, "
                    + "A.\"U_RENMEZO_TIPO\" Tipo, A.\"U_RENMEZO_MONEDA\" + '-' + E.\"CurrName\" Moneda, ISNULL(A.\"U_RENMEZO_TIPOCAMBIO\",1.00) TipoCambio, "
                    + "ISNULL(A.\"U_RENMEZO_PORCENTA1PERCE\",0) Porcentaje1Percepcion, ISNULL(A.\"U_RENMEZO_PORCENTA2PERCE\",0) Porcentaje2Percepcion, "
                    + "ISNULL(A.\"U_RENMEZO_IMPORTE1PERCEP\",0) Importe1Percepcion, ISNULL(A.\"U_RENMEZO_IMPORTE2PERCEP\",0) Importe2Percepcion, "
                    + "ISNULL(A.\"U_RENMEZO_ALIANZACOMER\",'') AlianzaComercial, ISNULL(A.\"U_RENMEZO_FOLIOALIANZA\",'') AlianzaComercialFolio, "
                    + "ISNULL(A.\"U_RENMEZO_REPRVENTASENC1\",'') RepresentanteVentas1, ISNULL(A.\"U_RENMEZO_REPRVENTASENC2\",'') RepresentanteVentas2, "
                    + "ISNULL(A.\"U_RENMEZO_REPRVENTASENC3\",'') RepresentanteVentas3, ISNULL(A.\"U_RENMEZO_REPRVENTASENC4\",'') RepresentanteVentas4, "
                    + "ISNULL(A.\"U_RENMEZO_REPRVENTASENC5\",'') RepresentanteVentas5, A.\"U_RENMEZO_TIPOSUBDOC\" TipoSubdocumento, ISNULL(A.\"U_RENMEZO_TOTALNETO\",0) TotalADevolver "
                    + "FROM \"@RENMEZO_01VENTA\" A "
                    + "LEFT JOIN \"OSLP\" B ON(A.\"U_RENMEZO_VENDEDOR\" = B.\"SlpCode\") "
                    + "JOIN \"OCRD\" C ON(A.\"U_RENMEZO_CLIENTE\" = C.\"CardCode\") "
                    + "JOIN \"@RENMEZO_01ESTTRABAJO\" D ON(A.\"U_RENMEZO_ESTACION\" = D.\"Code\") "
                    + "LEFT JOIN \"OCRN\" E ON (E.\"CurrCode\" = A.\"U_RENMEZO_MONEDA\") "
                    + "LEFT JOIN \"@RENMEZO_01FACTURA\" F ON (A.\"Name\" = F.\"U_RENMEZO_FOLIOMOSTRADOR\" OR A.\"Name\" = F.\"U_RENMEZO_FOLIOVENTA\" OR A.\"Name\" = F.\"U_RENMEZO_FOLIOCREDITO\") "
                    + "WHERE   A.\"Name\" = '{0}'";
                }
                else
                {
                    // This branch joins text with || and uses IFNULL and quoted aliases. In both
                    // branches a missing currency leaves CurrName null, which makes the whole
                    // Moneda concatenation null under default settings.
                    sSentencia = "SELECT A.\"U_RENMEZO_VENDEDOR\" \"Vendedor\", B.\"SlpName\" \"NombreVendedor\", "
                    + "C.\"LicTradNum\" \"Cliente\", IFNULL(F.\"U_RENMEZO_NOMBRE\", C.\"CardName\") \"NombreCliente\", A.\"U_RENMEZO_FECHA\" \"Fecha\", "
                    + "A.\"U_RENMEZO_ESTACION\" || ' - ' || D.\"Name\" \"EstacionOrigen\", A.\"U_RENMEZO_CLIENTE\" \"CodigoCliente\", "
                    + "IFNULL(A.\"U_RENMEZO_DCTOPORCENTAJE\",0) \"DescuentoPorcentaje\", IFNULL(C.\"GroupCode\", -1) \"Grupo\", "
                    + "A.\"U_RENMEZO_TIPO\" \"Tipo\", A.\"U_RENMEZO_MONEDA\" || '-' || E.\"CurrName\" \"Moneda\", IFNULL(A.\"U_RENMEZO_TIPOCAMBIO\",1.00) \"TipoCambio\", "
                    + "IFNULL(A.\"U_RENMEZO_PORCENTA1PERCE\",0) \"Porcentaje1Percepcion\", IFNULL(A.\"U_RENMEZO_PORCENTA2PERCE\",0) \"Porcentaje2Percepcion\", "
                    + "IFNULL(A.\"U_RENMEZO_IMPORTE1PERCEP\",0) \"Importe1Percepcion\", IFNULL(A.\"U_RENMEZO_IMPORTE2PERCEP\",0) \"Importe2Percepcion\", "
                    + "IFNULL(A.\"U_RENMEZO_ALIANZACOMER\",'') \"AlianzaComercial\", IFNULL(A.\"U_RENMEZO_FOLIOALIANZA\",'') \"AlianzaComercialFolio\", "
                    + "IFNULL(A.\"U_RENMEZO_REPRVENTASENC1\",'') \"RepresentanteVentas1\", IFNULL(A.\"U_RENMEZO_REPRVENTASENC2\",'') \"RepresentanteVentas2\", "
                    + "IFNULL(A.\"U_RENMEZO_REPRVENTASENC3\",'') \"RepresentanteVentas3\", IFNULL(A.\"U_RENMEZO_REPRVENTASENC4\",'') \"RepresentanteVentas4\", "
                    + "IFNULL(A.\"U_RENMEZO_REPRVENTASENC5\",'') \"RepresentanteVentas5\", A.\"U_RENMEZO_TIPOSUBDOC\" \"TipoSubdocumento\", IFNULL(A.\"U_RENMEZO_TOTALNETO\",0) \"TotalADevolver\" "
                    + "FROM \"@RENMEZO_01VENTA\" A "
                    + "LEFT JOIN \"OSLP\" B ON(A.\"U_RENMEZO_VENDEDOR\" = B.\"SlpCode\") "
                    + "JOIN \"OCRD\" C ON(A.\"U_RENMEZO_CLIENTE\" = C.\"CardCode\") "
                    + "JOIN \"@RENMEZO_01ESTTRABAJO\" D ON(A.\"U_RENMEZO_ESTACION\" = D.\"Code\") "
                    + "LEFT JOIN \"OCRN\" E ON (E.\"CurrCode\" = A.\"U_RENMEZO_MONEDA\") "
                    + "LEFT JOIN \"@RENMEZO_01FACTURA\" F ON (A.\"Name\" = F.\"U_RENMEZO_FOLIOMOSTRADOR\" OR A.\"Name\" = F.\"U_RENMEZO_FOLIOVENTA\" OR A.\"Name\" = F.\"U_RENMEZO_FOLIOCREDITO\") "
                    + "WHERE   A.\"Name\" = '{0}'";
                }

                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        //***********************************************************************
        /*             C O N S U L T A S   D E   C O B R A N Z A S             */
        //***********************************************************************
        /// <summary>
        /// Encabezado de la consulta de cobranzas del cliente {0}; {1} agrega el filtro por filial (alias E = sucursal).
        /// Termina con el WHERE abierto para agregar RegresarConsulta331 o RegresarConsulta332.
        /// </summary>
        public static string RegresarConsulta330()
        {
            try
            {
                // The EXISTS keeps only sales with at least one row in @RENMEZO_01COBRANZADET. The
                // inner join to @RENMEZO_01SUCURSAL drops sales whose branch code has no match
                // there. {1} is pasted raw, so an empty string simply omits the branch filter.
                return ""
                    + "SELECT A.\"Name\" \"Folio\", A.\"U_RENMEZO_FECHA\" \"Fecha\", A.\"U_RENMEZO_HORACADENA\" \"Hora\", "
                    + "A.\"U_RENMEZO_SUCURSAL\" \"Sucursal\", E.\"Name\" \"NombreSucursal\", A.\"U_RENMEZO_ESTACION\" \"Estacion\", "
                    + "A.\"U_RENMEZO_CLIENTE\" \"Cliente\", C.\"CardName\" \"NombreCliente\", A.\"U_RENMEZO_TIPO\" \"Tipo\", "
                    + "A.\"U_RENMEZO_MONEDA\" \"Moneda\", A.\"U_RENMEZO_TIPOCAMBIO\" \"TipoCambio\", "
                    + "A.\"U_RENMEZO_TOTALNETO\" \"Total\", A.\"U_RENMEZO_STATUS\" \"Estatus\" "
                    + "FROM \"@RENMEZO_01VENTA\" A "
                    + "JOIN \"@RENMEZO_01SUCURSAL\" E ON (A.\"U_RENMEZO_SUCURSAL\" = E.\"Code\") "
                    + "LEFT JOIN \"OCRD\" C ON (A.\"U_RENMEZO_CLIENTE\" = C.\"CardCode\") "
                    + "WHERE A.\"U_RENMEZO_CLIENTE\" = '{0}' "
                    + "AND EXISTS (SELECT B.\"Code\" FROM \"@RENMEZO_01COBRANZADET\" B WHERE B.\"U_RENMEZO_FOLIO\" = A.\"Name\") "
                    + "{1} ";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Filtro de la consulta de cobranzas por folio {0}.
        /// </summary>
        public static string RegresarConsulta331()
        {
            try
            {
                // The slot restarts at {0}, so this fragment needs its own formatting: if it were
                // appended to RegresarConsulta330 before formatting, its {0} would receive that
                // template's client code. It adds no ORDER BY.
                return " AND A.\"Name\" = '{0}'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Filtro de la consulta de cobranzas por rango de fechas {0} a {1}.
        /// </summary>
        public static string RegresarConsulta332()
        {
            try
            {
                // Both bounds are inclusive and compared as text literals, so {0} and {1} must be
                // in a date form the engine converts. Because this fragment ends with ORDER BY,
                // nothing can be appended after it. Its {0} and {1} would collide with
                // RegresarConsulta330's if the two were joined before formatting.
                return ""
                    + " AND A.\"U_RENMEZO_FECHA\" >= '{0}' "
                    + "AND A.\"U_RENMEZO_FECHA\" <= '{1}' "
                    + "ORDER BY A.\"U_RENMEZO_FECHA\", A.\"Name\"";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        /// <summary>
        /// Derives a delivery status for each distinct pair of CANTIDAD and CANTIDADVERI in folio
        /// {0}; grouping by both columns lets the CASE use them outside an aggregate. A null
        /// verified value gives 'N'. A quantity above the verified value gives 'P', for example 5
        /// against 3. A zero summed difference gives 'T', for example 5 against 5 over any number
        /// of lines. A verified value above the quantity, for example 5 against 3, matches no
        /// branch and yields NULL. A folio can return several rows, one per distinct pair.
        /// </summary>
        public static string RegresarConsulta274()
        {
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    sSentencia = " SELECT "
                    + "CASE "
                    + "  WHEN \"U_RENMEZO_CANTIDADVERI\" IS NULL THEN 'N' "
                    + "WHEN ISNULL(A.\"U_RENMEZO_CANTIDAD\",0) > ISNULL(A.\"U_RENMEZO_CANTIDADVERI\",0) THEN 'P' "
                    + "WHEN SUM(ISNULL(A.\"U_RENMEZO_CANTIDAD\",0)  - ISNULL(A.\"U_RENMEZO_CANTIDADVERI\",0)) = 0 THEN 'T' "
                    + "END EstatusEntrega "
                    + "FROM \"@RENMEZO_01VENTADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "GROUP BY A.\"U_RENMEZO_CANTIDAD\", A.\"U_RENMEZO_CANTIDADVERI\" ";
                }
                else
                {
                    // Same logic as the SQL Server branch, using IFNULL and a quoted alias.
                    sSentencia = " SELECT "
                    + "CASE "
                    + "  WHEN \"U_RENMEZO_CANTIDADVERI\" IS NULL THEN 'N' "
                    + "WHEN IFNULL(A.\"U_RENMEZO_CANTIDAD\",0) > IFNULL(A.\"U_RENMEZO_CANTIDADVERI\",0) THEN 'P' "
                    + "WHEN SUM(IFNULL(A.\"U_RENMEZO_CANTIDAD\",0)  - IFNULL(A.\"U_RENMEZO_CANTIDADVERI\",0)) = 0 THEN 'T' "
                    + "END \"EstatusEntrega\" "
                    + "FROM \"@RENMEZO_01VENTADETALLE\" A "
                    + "WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' "
                    + "GROUP BY A.\"U_RENMEZO_CANTIDAD\", A.\"U_RENMEZO_CANTIDADVERI\" ";
                }
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta275()
        {
            try
            {
                // Writes {0} into CODIGOBLOQMEMB of the control row whose Code is '1'. No other
                // row is touched, and nothing is updated if that row is absent.
                return ""
                    + "UPDATE \"@RENMEZO_01CODIGOCONTROL\" "
                    + "SET \"U_RENMEZO_CODIGOBLOQMEMB\" = '{0}'"
                    + "WHERE \"Code\" = '1'";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta276()
        {
            string sSentencia = "";
            try
            {
                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    // Writes a sync record into table {4} of RENMEZO_BD_LicenciamientoR1 under the
                    // DBO schema. The object-type literal contains a C# tab escape, so the stored
                    // value has a real tab character between -3 and @RENMEZO_01MEMBRESIA. The
                    // record has transaction type 'U' and lists one column, Code, with value {0};
                    // RENMEZO_ID is not in the column list on this branch.
                    sSentencia = ""
                        + "INSERT INTO [RENMEZO_BD_LicenciamientoR1].DBO.[{4}] "
                        + "(RENMEZO_TIPOOBJETO,RENMEZO_TIPOTRANSACCION,RENMEZO_NUMCOLUMNAS,"
                        + "RENMEZO_LISTACOLUMNAS,RENMEZO_LISTAVALORES) "
                        + "VALUES ('-3\t@RENMEZO_01MEMBRESIA', 'U', 1, "
                        + "'Code', '{0}')";
                }
                else
                {
                    // This branch addresses the schema and table with double quotes and fills
                    // RENMEZO_ID from sequence {5} via NEXTVAL, so callers on this engine must
                    // supply a sequence name at index 5.
                    sSentencia = ""
                        + "INSERT INTO \"RENMEZO_BD_LICENCIAMIENTOR1\".\"{4}\" "
                        + "(RENMEZO_ID, RENMEZO_TIPOOBJETO, RENMEZO_TIPOTRANSACCION, "
                        + "RENMEZO_NUMCOLUMNAS, RENMEZO_LISTACOLUMNAS, RENMEZO_LISTAVALORES) "
                        + "VALUES (\"RENMEZO_BD_LICENCIAMIENTOR1\".\"{5}\".NEXTVAL, "
                        + "'-3\t@RENMEZO_01MEMBRESIA', 'U', 1, "
                        + "'Code', '{0}')";
                }
                return sSentencia;
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }

        public static string RegresarConsulta277()
        {
            try
            {
                // Reads Version from CINF with no WHERE clause, so every row of that table is
                // returned.
                return ""
                    + "SELECT A.\"Version\" \"Version\" "
                    + "FROM \"CINF\" A";
            }
            catch (Exception Err)
            {
                RENMEZO_SW_RetailOne.GuardarError(Err.ToString());
                return "";
            }
        }
    }
}
