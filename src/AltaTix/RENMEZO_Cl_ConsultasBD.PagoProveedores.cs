/*
 * Builds SQL text for supplier payables and a customer credit summary, and switches syntax on
 * TipoBD so the same queries run on SQL Server or the other supported database.
 * RegresarConsulta3400001 returns a format template, not a finished query. Callers must still fill
 * {0} with the currency that each document's currency is compared against, {1} with the supplier
 * code and, for filter 3, {2} with the branch value. RegresarConsulta292 escapes the customer
 * code, inserts it itself and returns a query ready to run. Both methods log exceptions through
 * RENMEZO_SW_RetailOne.GuardarError and return an empty string, which is also what an unknown
 * filter yields, so callers should treat "" as no query.
 */
using System;

using GardaLor;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD { 

        #region CXP
        /// <summary>
        /// Picks one of three query templates by sFiltro and returns it unformatted. Every branch
        /// is a UNION of three SELECTs with the same column list. The first gives open purchase
        /// invoice installments tagged FA. The second gives open credit memo installments tagged
        /// NC, with amounts negated. The third gives outgoing payments with an open balance, tagged
        /// PC, with that balance negated. Summing Saldo over the result therefore nets what is owed
        /// against what offsets it. DocEntry is only unique within its own document table, so a row
        /// is identified by TipoDocumento together with DocEntry.
        /// </summary>
        public static string RegresarConsulta3400001(string sFiltro)
        {
            string sConsulta = "";
            try
            {
                switch(sFiltro)
                {
                    // Filter 1 lists documents whose U_RENMEZO_01RETAILONE is 'N' and reads them
                    // straight from the document tables, so FolioRetailOne is always an empty
                    // literal. FolioFactura joins prefix and number with '+' on SQL Server and
                    // '||' otherwise. FuncionEsNulo is spliced in as a function name applied to
                    // (column, fallback), so Plazo becomes 1 when InstlmntID is null.
                    case "1":
                        // Installment rows come from PCH6 and RPC6, so a document split into
                        // several installments yields one row per installment, each with its own
                        // due date and amounts. The CASE on '{0}' uses local-currency columns when
                        // the document currency equals that value and foreign-currency columns
                        // otherwise. An installment with InsTotal 1000 and PaidToDate 400 gives
                        // Total 1000 and Saldo 600; the same figures on a credit memo give -1000
                        // and -600. TipoCambio falls back to 1 when DocRate is null or zero. A
                        // payment on account (PayNoDoc 'Y') with OpenBal 250 shows -250 as both
                        // Total and Saldo.
                        sConsulta = "SELECT '' \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",1) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "F.\"GroupNum\" \"CondicionPago\", " +
                                            "F.\"TaxDate\" \"FechaDocumento\", " +
                                            "F.\"CreateDate\" \"FechaCreacion\", " +
                                            "'FA' \"TipoDocumento\" " +
                                        "FROM \"OPCH\" F " +
                                        "JOIN \"PCH6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 18) " +
                                        "WHERE F.\"CardCode\" = '{1}' " +
                                        "AND C.\"Status\" = 'O' " +
                                        "AND F.\"DocSubType\" = '--' " +
                                        "AND F.\"U_RENMEZO_01RETAILONE\" = 'N' " +
                                        "UNION " +
                                        "SELECT '' \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" * -1 ELSE C.\"InsTotalFC\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") * -1 ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") * -1 END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",2) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'NC' \"TipoDocumento\" " +
                                        "FROM \"ORPC\" F " +
                                        "JOIN \"RPC6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 19) " +
                                        "WHERE F.\"CardCode\" = '{1}' " +
                                        "AND C.\"Status\" = 'O' " +
                                        "AND F.\"DocSubType\" = '--' " +
                                        "AND F.\"U_RENMEZO_01RETAILONE\" = 'N' " +
                                        "UNION " +
                                        "SELECT '' \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            "NULL \"FolioFactura\", " +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "F.\"DocDueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Saldo\", " +
                                            "F.\"DocCurr\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            "NULL \"Plazo\", " +
                                            "NULL \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'PC' \"TipoDocumento\" " +
                                        "FROM \"OVPM\" F " +
                                        "WHERE F.\"CardCode\" = '{1}' " +
                                        "AND F.\"PayNoDoc\" = 'Y' " +
                                        "AND F.\"OpenBal\" > 0 " +
                                        "AND F.\"Canceled\" = 'N' " +
                                        "AND F.\"U_RENMEZO_01RETAILONE\" = 'N' " +
                                        "ORDER BY \"Fecha\", \"Hora\", \"DocEntry\", \"Plazo\"";
                        // The ORDER BY at the end of the template sorts the whole union by output
                        // aliases. Installments of one document share Fecha, Hora and DocEntry, so
                        // Plazo puts installment 1 before installment 2.
                        break;
                    // Filters 2 and 3 share one template. The only difference is a branch
                    // condition on U_RENMEZO_SUCURSAL with placeholder {2}, which is appended to
                    // each of the three SELECTs only when sFiltro is "3".
                    case "2":
                    case "3":
                        // Each SELECT here starts from a user table (@RENMEZO_01COMPRA,
                        // @RENMEZO_01DEVOLCOMPRA or @RENMEZO_01PAGOPROVEED). It reaches the
                        // document through NumAtCard or U_RENMEZO_01FOLIORETAIL1 plus the supplier
                        // code, and keeps only documents flagged 'Y'. The FULL JOIN to
                        // @RENMEZO_01CONTROLFOLIO together with O.U_RENMEZO_FOLIO IS NULL keeps
                        // only folios with no row in that table. The other WHERE conditions need
                        // user-table and document columns, so rows that come only from the control
                        // table are discarded. Payment rows are further limited to
                        // U_RENMEZO_PAGOCUENTA = 'Y' and to folios whose seventh and eighth
                        // characters are not AN.
                        sConsulta = "SELECT A.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",1) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "F.\"GroupNum\" \"CondicionPago\", " +
                                            "F.\"TaxDate\" \"FechaDocumento\", " +
                                            "F.\"CreateDate\" \"FechaCreacion\", " +
                                            "'FA' \"TipoDocumento\" " +
                                      "FROM \"@RENMEZO_01COMPRA\" A " +
                                      "JOIN \"OPCH\" F ON (A.\"Name\" = F.\"NumAtCard\" AND A.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\") " +
                                      "JOIN \"PCH6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 18) " +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = A.\"Name\") " +
                                      "WHERE A.\"U_RENMEZO_TIPO\" = 'FP' " +
                                      "AND A.\"U_RENMEZO_PROVEEDOR\" = '{1}' " +
                                      "AND C.\"Status\" = 'O' " +
                                      "AND F.\"U_RENMEZO_01RETAILONE\" = 'Y' " +
                                      "AND F.\"DocSubType\" = '--' " +
                                      "AND A.\"U_RENMEZO_TIPO\" <> 'DO' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL " +
                                      (sFiltro == "3" ? "AND A.U_RENMEZO_SUCURSAL = '{2}' " : "") +
                                      "UNION " +
                                      "SELECT V.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\"  * -1 ELSE C.\"InsTotalFC\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") * -1 ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") * -1 END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",1) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'NC' \"TipoDocumento\" " +
                                      "FROM \"@RENMEZO_01DEVOLCOMPRA\" V " +
                                      "JOIN \"ORPC\" F ON (V.\"Name\" = F.\"NumAtCard\" AND V.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\") " +
                                      "JOIN \"RPC6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 19) " +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = V.\"Name\") " +
                                      "WHERE V.\"U_RENMEZO_PROVEEDOR\" = '{1}' " +
                                      "AND C.\"Status\" = 'O' " +
                                      "AND F.\"U_RENMEZO_01RETAILONE\" = 'Y' " +
                                      "AND F.\"DocSubType\" = '--' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL " +
                                      (sFiltro == "3" ? "AND V.U_RENMEZO_SUCURSAL = '{2}' " : "") +
                                      "UNION " +
                                      "SELECT A.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            "NULL \"FolioFactura\", " +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "F.\"DocDueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Saldo\", " +
                                            "F.\"DocCurr\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            "NULL \"Plazo\", " +
                                            "NULL \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'PC' \"TipoDocumento\" " +
                                      "FROM \"@RENMEZO_01PAGOPROVEED\" A " +
                                      "JOIN \"OVPM\" F ON(A.\"Name\" = F.U_RENMEZO_01FOLIORETAIL1 AND A.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\")" +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = A.\"Name\") " +
                                      "WHERE F.\"CardCode\" = '{1}' " +
                                      "AND F.\"OpenBal\" > 0 " +
                                      "AND F.\"Canceled\" = 'N' " +
                                      "AND F.\"U_RENMEZO_01RETAILONE\" = 'Y' " +
                                      "AND A.U_RENMEZO_PAGOCUENTA = 'Y' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL AND " + FuncionEsNulo + "(F.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%' " +
                                      (sFiltro == "3" ? "AND A.U_RENMEZO_SUCURSAL = '{2}' " : "") +
                                      "ORDER BY \"Fecha\", \"Hora\", \"DocEntry\", \"Plazo\" ";
                        // The sucursal condition is inserted before each UNION and before the
                        // ORDER BY, so it binds to the SELECT it follows rather than to the whole
                        // union.
                        break;
                    // Filter 4 has no RetailOne-flag or PayNoDoc conditions, so it can return
                    // flagged and unflagged documents together. A payment with a null
                    // U_RENMEZO_01FOLIORETAIL1 is compared as '' and passes the NOT LIKE test.
                    case "4":
                        // Each SELECT starts from the document table and joins the user table with
                        // LEFT JOIN, so a document with no matching folio still appears with a
                        // null FolioRetailOne. For such a row V.Name or A.Name is null, the
                        // control-folio join cannot match, O.U_RENMEZO_FOLIO stays null, and the
                        // row is kept. Only documents whose folio is listed in
                        // @RENMEZO_01CONTROLFOLIO are removed. Conditions on the user tables, such
                        // as U_RENMEZO_TIPO = 'FP' and U_RENMEZO_PAGOCUENTA = 'Y', sit in the ON
                        // clauses, so they narrow the match without dropping the document.
                        sConsulta = "SELECT V.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",1) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "F.\"GroupNum\" \"CondicionPago\", " +
                                            "F.\"TaxDate\" \"FechaDocumento\", " +
                                            "F.\"CreateDate\" \"FechaCreacion\", " +
                                            "'FA' \"TipoDocumento\" " +
                                      "FROM \"OPCH\" F " +
                                      "JOIN \"PCH6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 18) " +
                                      "LEFT JOIN \"@RENMEZO_01COMPRA\" V ON (V.\"Name\" = F.\"NumAtCard\" AND V.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\" AND V.\"U_RENMEZO_TIPO\" = 'FP') " +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = V.\"Name\") " +
                                      "WHERE F.\"CardCode\" = '{1}' " +
                                      "AND C.\"Status\" = 'O' " +
                                      "AND F.\"DocSubType\" = '--' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL " +
                                      "UNION " +
                                      "SELECT V.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            (TipoBD == eTipoBD.SQLServer ?
                                                "(F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", " :
                                                "(F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", ") +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "C.\"DueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\"  * -1 ELSE C.\"InsTotalFC\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") * -1 ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") * -1 END \"Saldo\", " +
                                            "F.\"DocCur\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            FuncionEsNulo + "(C.\"InstlmntID\",1) \"Plazo\", " +
                                            FuncionEsNulo + "(F.\"Installmnt\",1) \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'NC' \"TipoDocumento\" " +
                                      "FROM \"ORPC\" F " +
                                      "JOIN \"RPC6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 19) " +
                                      "LEFT JOIN \"@RENMEZO_01DEVOLCOMPRA\" V ON (V.\"Name\" = F.\"NumAtCard\" AND V.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\" ) " +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = V.\"Name\") " +
                                      "WHERE F.\"CardCode\" = '{1}' " +
                                      "AND C.\"Status\" = 'O' " +
                                      "AND F.\"DocSubType\" = '--' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL " +
                                      "UNION " +
                                      "SELECT A.\"Name\" \"FolioRetailOne\", " +
                                            "F.\"DocEntry\" \"DocEntry\", " +
                                            "F.\"DocNum\" \"DocNum\", " +
                                            "NULL \"FolioFactura\", " +
                                            "F.\"DocDate\" \"Fecha\", " +
                                            "F.\"DocTime\" \"Hora\", " +
                                            "F.\"DocDueDate\" \"FechaVencimiento\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Total\", " +
                                            "CASE WHEN F.\"DocCurr\" = '{0}' THEN F.\"OpenBal\" * -1 ELSE F.\"OpenBalFc\" * -1 END \"Saldo\", " +
                                            "F.\"DocCurr\" \"Moneda\", " +
                                            "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", " +
                                            "NULL \"Plazo\", " +
                                            "NULL \"PlazosTotales\", " +
                                            "F.\"Comments\" \"Comentarios\", " +
                                            "NULL \"CondicionPago\", " +
                                            "NULL \"FechaDocumento\", " +
                                            "NULL \"FechaCreacion\", " +
                                            "'PC' \"TipoDocumento\" " +
                                      "FROM \"OVPM\" F " +
                                      "LEFT JOIN \"@RENMEZO_01PAGOPROVEED\" A ON (A.\"Name\" = F.U_RENMEZO_01FOLIORETAIL1 AND A.\"U_RENMEZO_PROVEEDOR\" = F.\"CardCode\" AND A.U_RENMEZO_PAGOCUENTA = 'Y')" +
                                      "FULL JOIN \"@RENMEZO_01CONTROLFOLIO\" O ON (O.\"U_RENMEZO_FOLIO\" = A.\"Name\") " +
                                      "WHERE F.\"CardCode\" = '{1}' " +
                                      "AND F.\"OpenBal\" > 0 " +
                                      "AND F.\"Canceled\" = 'N' " +
                                      "AND " + FuncionEsNulo + "(F.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%' " +
                                      "AND O.\"U_RENMEZO_FOLIO\" IS NULL " +
                                      "ORDER BY \"Fecha\", \"Hora\", \"DocEntry\", \"Plazo\" ";
                        break;
                    // An unknown filter, or a null one since null matches no case label, lands
                    // here and leaves sConsulta as the empty string from its declaration.
                    default:
                        break;
                }
                // The template still holds {0}, {1} and, for filter 3, {2}, and nothing formats it
                // here. The caller's String.Format must supply at least as many arguments as the
                // highest index used, or it throws FormatException.
                return sConsulta;
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace via ToString, goes to the
                // log. Callers then get the same empty string as for an unknown filter and cannot
                // tell the two apart.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta292(string sCliente)
        {
            string sConsulta = "";
            try
            {
                // Doubling each single quote keeps the code inside the '{0}' literal: AB'C becomes
                // AB''C, which the database reads back as AB'C. A null code becomes an empty
                // string instead of throwing NullReferenceException on Replace.
                string sClienteSeguro = (sCliente ?? "").Replace("'", "''");
                // Any TipoBD value other than SQLServer takes the else branch.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Overdue figures come from a derived table. It sums, per customer, the open
                    // invoices (OINV) and open credit memos (ORIN) due before the current time,
                    // negates the credit-memo sums, and adds the two rows. Overdue invoices of
                    // 5000 with 2000 paid and credit memos of 500 with nothing paid give rows
                    // (5000, 2000) and (-500, 0), so SaldoVencido is 4500 and SaldoPendiente 2500.
                    // SaldoDisponible is CreditLine minus Balance, for example 10000 - 3500 =
                    // 6500, and becomes 0 when either is null. Both derived tables are grouped per
                    // customer, so joining them does not repeat the customer row.
                    sConsulta = String.Format("SELECT " +
                                                    "C.CardCode CardCode, " +
                                                    "ISNULL(C.Balance,0) Balance, " +
                                                    "ISNULL(A.DocTotal,0) AS SaldoVencido, " +
                                                    "ISNULL(A.DocTotal-A.PaidToDate,0) AS SaldoPendiente, " +
                                                    "ISNULL((C.CreditLine - C.BALANCE),0) AS SaldoDisponible, " +
                                                    "C.Currency, " +
                                                    "ISNULL(C.E_Mail,'') AS E_MailCliente, " +
                                                    "ISNULL(C.Free_Text,'') AS Free_Text, " +
                                                    "ISNULL(E.FirstName,'') AS FirstName, " +
                                                    "ISNULL(E.LastName,'') AS LastName, " +
                                                    "ISNULL(E.Tel1,'') AS Tel1, " +
                                                    "ISNULL(E.E_MailL,'') AS E_Mail, " +
                                                    "F.UltFechaCompra,ISNULL(E.Name,'') AS Name, " +
                                                    "ISNULL(G.PayMethCod,'') AS PayMethCod, " +
                                                    "ISNULL(G.Descript,'') AS Deescript " +
                                                "FROM OCRD C  LEFT JOIN OCPR E ON E.CardCode = C.CardCode AND E.Name = C.CntctPrsn " +
                                                "LEFT JOIN (SELECT U_RENMEZO_CLIENTE,MAX(U_RENMEZO_FECHA) AS UltFechaCompra FROM [@RENMEZO_01VENTA] GROUP BY U_RENMEZO_CLIENTE) AS F ON F.U_RENMEZO_CLIENTE = C.CardCode " +
                                                "LEFT JOIN OPYM G ON G.PayMethCod = C.PymCode " +
                                                "LEFT JOIN ( SELECT A.CardCode,SUM(A.DocTotal) DocTotal,SUM(A.PaidToDate) PaidToDate " +
                                                "FROM (SELECT A.CardCode,SUM(A.DocTotal) AS DocTotal,SUM(A.PaidToDate) AS PaidToDate  FROM OINV A WHERE A.DocDueDate < GETDATE() AND A.DocStatus ='O' " +
                                                "GROUP BY A.CardCode UNION SELECT G.CardCode,(SUM(G.DocTotal)*-1) AS DocTotal,(SUM(G.PaidToDate)*-1) AS PaidToDate  FROM ORIN G WHERE G.DocDueDate < GETDATE() AND G.DocStatus = 'O' " +
                                                "GROUP BY G.CardCode) AS A   GROUP BY A.CardCode ) AS A ON A.CardCode = C.CardCode " +
                                                "WHERE C.CardCode='{0}'", sClienteSeguro);
                }
                else
                {
                    // Same query in the other dialect: IFNULL replaces ISNULL, NOW() replaces
                    // GETDATE(), and identifiers are double-quoted instead of bracketed. Aliases
                    // outside quotes, such as CardCode or SaldoVencido, follow the database's
                    // rules for unquoted names. Quoted names like UltFechaCompra keep their exact
                    // case. Callers that read columns by name should allow for that difference in
                    // case.
                    sConsulta = String.Format("SELECT " + 
                                                        "C.\"CardCode\" CardCode, " + 
                                                        "IFNULL(C.\"Balance\",0) Balance, " + 
                                                        "IFNULL(A.\"DocTotal\",0) AS SaldoVencido, " + 
                                                        "IFNULL(A.\"DocTotal\"-A.\"PaidToDate\",0) AS SaldoPendiente, " + 
                                                        "IFNULL((C.\"CreditLine\" - C.\"Balance\"),0) AS SaldoDisponible, " + 
                                                        "C.\"Currency\", " + 
                                                        "IFNULL(C.\"E_Mail\",'') AS E_MailCliente, " + 
                                                        "IFNULL(C.\"Free_Text\",'') AS Free_Text, " + 
                                                        "IFNULL(E.\"FirstName\",'') AS FirstName, " + 
                                                        "IFNULL(E.\"LastName\",'') AS LastName, " + 
                                                        "IFNULL(E.\"Tel1\",'') AS Tel1, " + 
                                                        "IFNULL(E.\"E_MailL\",'') AS E_Mail, " + 
                                                        "F.\"UltFechaCompra\"," +
                                                        "IFNULL(E.\"Name\",'') AS Name, " + 
                                                        "IFNULL(G.\"PayMethCod\",'') AS PayMethCod, " + 
                                                        "IFNULL(G.\"Descript\",'') AS Deescript " +
                                                    "FROM " +
                                                    "\"OCRD\" C " + 
                                                    "LEFT JOIN \"OCPR\" E ON (E.\"CardCode\" = C.\"CardCode\" AND E.\"Name\" = C.\"CntctPrsn\") " + 
                                                    "LEFT JOIN " + 
                                                    "( " + 
                                                        "SELECT " +
                                                        "H.\"U_RENMEZO_CLIENTE\", " + 
                                                        "MAX(H.\"U_RENMEZO_FECHA\") AS \"UltFechaCompra\" " + 
                                                        "FROM \"@RENMEZO_01VENTA\" H " + 
                                                        "GROUP BY H.\"U_RENMEZO_CLIENTE\" " + 
                                                    ") AS F ON (F.\"U_RENMEZO_CLIENTE\" = C.\"CardCode\") " + 
                                                    "LEFT JOIN \"OPYM\" G ON (G.\"PayMethCod\" = C.\"PymCode\") " + 
                                                    "LEFT JOIN " + 
                                                    "( " + 
                                                        "SELECT " + 
                                                        "A.\"CardCode\", " + 
                                                        "SUM(A.\"DocTotal\") \"DocTotal\", " + 
                                                        "SUM(A.\"PaidToDate\") \"PaidToDate\" " + 
                                                        "FROM " + 
                                                        "( " + 
                                                        "SELECT " + 
                                                        "A.\"CardCode\", " + 
                                                        "SUM(A.\"DocTotal\") AS \"DocTotal\", " + 
                                                        "SUM(A.\"PaidToDate\") AS \"PaidToDate\" " + 
                                                        "FROM " + 
                                                        "\"OINV\" A " + 
                                                        "WHERE A.\"DocDueDate\" < NOW() AND A.\"DocStatus\" = 'O' " + 
                                                        "GROUP BY A.\"CardCode\" " + 
                                                        "UNION " + 
                                                        "SELECT " + 
                                                        "G.\"CardCode\", " + 
                                                        "(SUM(G.\"DocTotal\") * -1) AS \"DocTotal\", " + 
                                                        "(SUM(G.\"PaidToDate\") * -1) AS \"PaidToDate\" " + 
                                                        "FROM " + 
                                                        "\"ORIN\" G " + 
                                                        "WHERE " + 
                                                        "G.\"DocDueDate\" < NOW() AND G.\"DocStatus\" = 'O' " + 
                                                        "GROUP BY G.\"CardCode\" " + 
                                                        ") " + 
                                                        "AS A " + 
                                                        "GROUP BY A.\"CardCode\" " + 
                                                    ") AS A ON (A.\"CardCode\" = C.\"CardCode\") " + 
                                                    "WHERE " +
                                                    "C.\"CardCode\" = '{0}'", sClienteSeguro);
                }
                return sConsulta;
            }
            catch (Exception er)
            {
                // Logs the failure and returns an empty string, the same signal
                // RegresarConsulta3400001 gives, so callers must check for "" before running the
                // query.
                RENMEZO_SW_RetailOne.GuardarError(er.ToString());
                return "";
            }
        }
        #endregion
    }
}
