/*
 * Builds SQL text for a retail add-on and returns it without running it; nothing here opens a
 * connection. The queries read and write the credit-note, incoming-payment and delivery tables,
 * the company and configuration tables, and the add-on's own station and license tables. Many
 * strings keep {n} slots that are not filled here, so the caller must substitute them before
 * execution. Several methods choose between SQL Server syntax and HANA syntax through TipoBD.
 * RegresarConsulta146 opens an IN list that only RegresarConsulta147 closes, so a caller puts its
 * column list between the two. On an exception, a method passes the exception text to GuardarError
 * and returns an empty string.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient; 
using AltaTix;
using Ionic.Zip;
using System.Data.Odbc;
using System.Web.Services;
using System.Web.Security;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        #region "FUNCIONES Y PROCEDIMIENTOS"


        #region "CONSULTAS BASES DE DATOS"
        /// <summary>
        /// Builds the list of open credit notes and open payments on account for one business
        /// partner and currency. It returns either one document type or the union of both. Slots:
        /// {0} is compared with the document currency to choose local or foreign amounts; {1} is
        /// the currency; {2} is the partner code; {3} is an extra condition fragment; {4} is the
        /// payment form column; {5} is the FolioUUID expression. sFiltro is appended as raw SQL
        /// text.
        /// </summary>
        public static string RegresarConsulta130(string sNotasSeleccionadas, string sPagosSeleccionados, string sTraduccionNotaCredito, string sTraduccionConjuncionDe, string sTraduccionPagoACuenta, bool bConfiguracionBusqueda, string sFiltro, string sTipoDocumento)
        {
            string sConsulta = "";
            try
            {
                // Doubles each apostrophe so a translated label stays inside its quoted literal; a
                // label such as O'Brien becomes O''Brien. A null label becomes an empty literal.
                sTraduccionNotaCredito = (sTraduccionNotaCredito ?? "").Replace("'", "''");
                sTraduccionConjuncionDe = (sTraduccionConjuncionDe ?? "").Replace("'", "''");
                sTraduccionPagoACuenta = (sTraduccionPagoACuenta ?? "").Replace("'", "''");

                // When true, only the type named by sTipoDocumento is queried and sFiltro narrows
                // it. When false, both types are joined with UNION and sFiltro is not used.
                if (bConfiguracionBusqueda == true)
                {
                    // Only the exact text "NC" selects credit notes; any other value, null
                    // included, selects payments on account.
                    if (sTipoDocumento == "NC")
                    {
                        if (TipoBD == eTipoBD.SQLServer)
                        {
                            // A non-empty sNotasSeleccionadas replaces the default
                            // CasillaVerificacion and Aplicado columns, so it must supply both
                            // columns and end with a comma. A null also passes the test but adds
                            // nothing, which leaves both columns out. The amounts come per
                            // installment from RIN6. For example, when DocCur equals {0}, InsTotal
                            // 1000 with PaidToDate 400 gives 600; otherwise the FC columns are
                            // used. STR(n, LEN(n)) sizes the text to the digit count, so FolioNum
                            // 1234 yields '1234' without padding. Notes whose DocNum is already in
                            // the folio control table under type NC are skipped.
                            sConsulta = " SELECT " + (sNotasSeleccionadas != "" ? sNotasSeleccionadas : " 'False' CasillaVerificacion,  CASE WHEN A.\"DocCur\" = '{0}' THEN (B.\"InsTotal\" - B.\"PaidToDate\") ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END Aplicado,") + " '" + sTraduccionNotaCredito + "'  TipoDocumento, A.\"DocNum\" NumeroDocumento, A.\"DocEntry\" DocumentoSBO, A.\"NumAtCard\" FolioR1, A.\"DocDate\" Fecha,  A.\"FolioPref\" + ' - ' + STR(A.\"FolioNum\", LEN(A.\"FolioNum\")) FolioFiscal, STR(B.\"InstlmntID\", LEN(B.\"InstlmntID\")) + ' ' +('" + sTraduccionConjuncionDe + "') + ' ' + STR(A.\"Installmnt\", LEN(A.\"Installmnt\")) Plazo,  C.\"CurrCode\" Moneda, CASE WHEN A.\"DocCur\" = '{0}'  THEN (B.\"InsTotal\" - B.\"PaidToDate\")  ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END Saldo,  {5} FolioUUID,  '' \"FormaPago\"  FROM \"ORIN\" A "
                            + "JOIN \"RIN6\" B ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"ObjType\" = 14) "
                            + "JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCur\") WHERE A.\"DocStatus\" = 'O' AND A.\"DocCur\" = '{1}' AND A.\"CardCode\" = '{2}' AND ISNULL(A.\"DocNum\",'') NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'NC')  {3} " + sFiltro + "";
                        }
                        else
                        {
                            // This HANA version concatenates with || and TO_VARCHAR instead of +
                            // and STR, and maps a null DocNum to 0 instead of ''. It has no {3}
                            // slot, so only sFiltro narrows it.
                            sConsulta = " SELECT " + (sNotasSeleccionadas != "" ? sNotasSeleccionadas : " 'False' \"CasillaVerificacion\",  CASE WHEN A.\"DocCur\" = '{0}' THEN (B.\"InsTotal\" - B.\"PaidToDate\") ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END \"Aplicado\",") + " '" + sTraduccionNotaCredito + "'  \"TipoDocumento\", A.\"DocNum\" \"NumeroDocumento\", A.\"DocEntry\" \"DocumentoSBO\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\",  CAST(A.\"FolioPref\" AS NCHAR) || ' - ' || TO_VARCHAR(A.\"FolioNum\") \"FolioFiscal\", TO_VARCHAR(B.\"InstlmntID\") || ' ' ||('" + sTraduccionConjuncionDe + "') || ' ' || TO_VARCHAR(A.\"Installmnt\") \"Plazo\",  C.\"CurrCode\" \"Moneda\", CASE WHEN A.\"DocCur\" = '{0}'  THEN (B.\"InsTotal\" - B.\"PaidToDate\")  ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END \"Saldo\",  {5} \"FolioUUID\",  '' \"FormaPago\"  FROM \"ORIN\" A "
                            + "JOIN \"RIN6\" B ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"ObjType\" = 14) "
                            + "JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCur\") WHERE A.\"DocStatus\" = 'O' AND A.\"DocCur\" = '{1}' AND IFNULL(A.\"DocNum\",0) NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'NC')  AND A.\"CardCode\" = '{2}' " + sFiltro + "";
                        }
                    }
                    else
                    {
                        if (TipoBD == eTipoBD.SQLServer)
                        {
                            // Selects payments made without invoices (PayNoDoc 'Y') that still
                            // have an open balance. The six underscores in the LIKE pattern each
                            // match exactly one character, so a FolioR1 whose 7th and 8th
                            // characters are AN, such as 'ABC123AN9', is excluded. A null FolioR1
                            // becomes '' and is kept. {4} sits where the credit-note query has ''
                            // "FormaPago", so it must produce that single column. Payments already
                            // listed under type PC in the folio control table are dropped.
                            sConsulta = " SELECT " + (sPagosSeleccionados != "" ? sPagosSeleccionados : " 'False' CasillaVerificacion, CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END Aplicado,") + " '" + sTraduccionPagoACuenta + "' TipoDocumento, A.\"DocNum\" NumeroDocumento, A.\"DocEntry\" DocumentoSBO, A.\"U_RENMEZO_01FOLIORETAIL1\" FolioR1, A.\"DocDate\" Fecha,  '' FolioFiscal, '' Plazo,  C.\"CurrCode\" Moneda, CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END Saldo,  {5} FolioUUID,  {4}  FROM \"ORCT\" A JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCurr\") WHERE A.\"PayNoDoc\" = 'Y' AND A.\"OpenBal\" > 0 AND A.\"DocCurr\" = '{1}' AND A.\"CardCode\" = '{2}' AND ISNULL(A.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%'  AND ISNULL(A.\"DocNum\",'') NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'PC') {3} " + sFiltro + "";
                        }
                        else
                        {
                            sConsulta = " SELECT " + (sPagosSeleccionados != "" ? sPagosSeleccionados : " 'False' \"CasillaVerificacion\",  CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END \"Aplicado\",") + " '" + sTraduccionPagoACuenta + "' \"TipoDocumento\", A.\"DocNum\" \"NumeroDocumento\", A.\"DocEntry\" \"DocumentoSBO\", A.\"U_RENMEZO_01FOLIORETAIL1\" \"FolioR1\", A.\"DocDate\" \"Fecha\",  '' \"FolioFiscal\", '' \"Plazo\",  C.\"CurrCode\" \"Moneda\", CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END \"Saldo\",  {5} \"FolioUUID\",  {4}  FROM \"ORCT\" A JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCurr\") WHERE A.\"PayNoDoc\" = 'Y' AND A.\"OpenBal\" > 0 AND A.\"DocCurr\" = '{1}' AND A.\"CardCode\" = '{2}' AND IFNULL(A.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%'  AND IFNULL(A.\"DocNum\",0) NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'PC') {3} " + sFiltro + "";
                        }
                    }

                    // The quoted names match the aliases in both branches, so the same ORDER BY
                    // works on SQL Server and on HANA.
                    sConsulta += " ORDER BY \"TipoDocumento\" ,\"Fecha\", \"NumeroDocumento\" ";
                }
                else
                { //COMPLETA
                    // Both halves must give the same number of columns in the same order. If the
                    // caller overrides only one of sNotasSeleccionadas and sPagosSeleccionados, it
                    // must still supply the same two columns. The closing ORDER BY sorts the whole
                    // union, and UNION drops rows that are identical in every column. In the HANA
                    // union, Moneda comes from OCRN ChkName instead of CurrCode, and {3} appears
                    // only in the payment half.
                    if (TipoBD == eTipoBD.SQLServer)
                    {
                        //NOTAS CREDITO Y PAGO A CUENTA SQL
                        sConsulta = " SELECT " + (sNotasSeleccionadas != "" ? sNotasSeleccionadas : " 'False' CasillaVerificacion,  CASE WHEN A.\"DocCur\" = '{0}' THEN (B.\"InsTotal\" - B.\"PaidToDate\") ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END Aplicado,") + " '" + sTraduccionNotaCredito + "'  TipoDocumento, A.\"DocNum\" NumeroDocumento, A.\"DocEntry\" DocumentoSBO, A.\"NumAtCard\" FolioR1, A.\"DocDate\" Fecha,  A.\"FolioPref\" + ' - ' + STR(A.\"FolioNum\", LEN(A.\"FolioNum\")) FolioFiscal, STR(B.\"InstlmntID\", LEN(B.\"InstlmntID\")) + ' ' +('" + sTraduccionConjuncionDe + "') + ' ' + STR(A.\"Installmnt\", LEN(A.\"Installmnt\")) Plazo,  C.\"CurrCode\" Moneda, CASE WHEN A.\"DocCur\" = '{0}'  THEN (B.\"InsTotal\" - B.\"PaidToDate\")  ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END Saldo,  {5} FolioUUID,  '' \"FormaPago\"  FROM \"ORIN\" A "
                            + "JOIN \"RIN6\" B ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"ObjType\" = 14) "
                            + "JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCur\") WHERE A.\"DocStatus\" = 'O' AND A.\"DocCur\" = '{1}' AND A.\"CardCode\" = '{2}' AND ISNULL(A.\"DocNum\",'') NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'NC')  {3} "
                            + " UNION "
                            + "SELECT " + (sPagosSeleccionados != "" ? sPagosSeleccionados : " 'False' CasillaVerificacion, CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END Aplicado,") + " '" + sTraduccionPagoACuenta + "' TipoDocumento, A.\"DocNum\" NumeroDocumento, A.\"DocEntry\" DocumentoSBO, A.\"U_RENMEZO_01FOLIORETAIL1\" FolioR1, A.\"DocDate\" Fecha,  '' FolioFiscal, '' Plazo,  C.\"CurrCode\" Moneda, CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END Saldo,  {5} FolioUUID,  {4}  FROM \"ORCT\" A JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCurr\") WHERE A.\"PayNoDoc\" = 'Y' AND A.\"OpenBal\" > 0 AND A.\"DocCurr\" = '{1}' AND A.\"CardCode\" = '{2}' AND ISNULL(A.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%'  AND ISNULL(A.\"DocNum\",'') NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'PC') {3} " + " ORDER BY TipoDocumento ,Fecha, NumeroDocumento";
                    }
                    else
                    {
                        //NOTAS CREDITO Y PAGO A CUENTA HANA
                        sConsulta = " SELECT " + (sNotasSeleccionadas != "" ? sNotasSeleccionadas : " 'False' \"CasillaVerificacion\",  CASE WHEN A.\"DocCur\" = '{0}' THEN (B.\"InsTotal\" - B.\"PaidToDate\") ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END \"Aplicado\",") + " '" + sTraduccionNotaCredito + "'  \"TipoDocumento\", A.\"DocNum\" \"NumeroDocumento\", A.\"DocEntry\" \"DocumentoSBO\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\",  CAST(A.\"FolioPref\" AS NCHAR) || ' - ' || TO_VARCHAR(A.\"FolioNum\") \"FolioFiscal\", TO_VARCHAR(B.\"InstlmntID\") || ' ' ||('" + sTraduccionConjuncionDe + "') || ' ' || TO_VARCHAR(A.\"Installmnt\") \"Plazo\",  C.\"ChkName\" \"Moneda\", CASE WHEN A.\"DocCur\" = '{0}'  THEN (B.\"InsTotal\" - B.\"PaidToDate\")  ELSE (B.\"InsTotalFC\" - B.\"PaidFC\") END \"Saldo\",  {5} \"FolioUUID\",  '' \"FormaPago\"  FROM \"ORIN\" A "
                            + "JOIN \"RIN6\" B ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"ObjType\" = 14) "
                            + "JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCur\") WHERE A.\"DocStatus\" = 'O' AND A.\"DocCur\" = '{1}' AND A.\"CardCode\" = '{2}' AND IFNULL(A.\"DocNum\",0) NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'NC')  "
                            + "UNION "
                            + "SELECT " + (sPagosSeleccionados != "" ? sPagosSeleccionados : " 'False' \"CasillaVerificacion\",  CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END \"Aplicado\",") + " '" + sTraduccionPagoACuenta + "' \"TipoDocumento\", A.\"DocNum\" \"NumeroDocumento\", A.\"DocEntry\" \"DocumentoSBO\", A.\"U_RENMEZO_01FOLIORETAIL1\" \"FolioR1\", A.\"DocDate\" \"Fecha\",  '' \"FolioFiscal\", '' \"Plazo\",  C.\"ChkName\" \"Moneda\", CASE WHEN A.\"DocCurr\" = '{0}' THEN A.\"OpenBal\" ELSE A.\"OpenBalFc\" END \"Saldo\",  {5} \"FolioUUID\",  {4}  FROM \"ORCT\" A JOIN \"OCRN\" C ON (C.\"CurrCode\" = A.\"DocCurr\") WHERE A.\"PayNoDoc\" = 'Y' AND A.\"OpenBal\" > 0 AND A.\"DocCurr\" = '{1}' AND A.\"CardCode\" = '{2}' AND IFNULL(A.\"U_RENMEZO_01FOLIORETAIL1\",'') NOT LIKE '______AN%'  AND IFNULL(A.\"DocNum\",0) NOT IN (SELECT D.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" D WHERE D.U_RENMEZO_TIPO = 'PC') {3} " + " ORDER BY \"TipoDocumento\" ,\"Fecha\", \"NumeroDocumento\"";
                    }

                }
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                // Callers see an empty string instead of the exception, so they have to treat ""
                // as a failed build.
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads the electronic-invoicing settings from the configuration row whose Code is '1'.
        /// There is no slot to fill and no try block. Only the null-replacement function changes
        /// with TipoBD: HANA gets IFNULL, and every other value gets ISNULL.
        /// </summary>
        public static string RegresarConsulta3900089()
        {
            // A null MapeoFormaPagoACuenta comes back as '', so the caller gets text in that
            // column.
            string sConsulta = "SELECT "
                        + "        A.U_RENMEZO_FACTURAELECT \"ManejaFacturaElectronica\","
                        + "                A.U_RENMEZO_ESQUEMA \"Esquema\","
                        + "                A.U_RENMEZO_VERSIONFAE \"VeresionFAE\","
                        + "                " + (TipoBD == eTipoBD.Hana ? "IFNULL" : "ISNULL") + "(A.U_RENMEZO_MAPFORPAGCUEN,'') \"MapeoFormaPagoACuenta\" FROM " //Mapeo de u_renmezo_catalogtype pagos acuenta 0
                        + "          \"@RENMEZO_01CONFIGURACION\" A WHERE"
                        + "          A.\"Code\" = '1'";
            return sConsulta;
        }

        // Valida la informacion de la compra proporcionada por el Retail ONE para el folio del proveedor (Compra de Plaza) 
        public static string RegresarConsulta131()
        {
            string sConsulta = "";
            try
            {
                // Both versions look for type 'FP' rows matching {0} supplier, {1} prefix and {2}
                // folio, but they differ on a null folio.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // ISNULL turns a null folio into '', so a row with no folio matches when {2}
                    // is filled with nothing.
                    sConsulta = "SELECT A.\"U_RENMEZO_TIPO\" Tipo, A.\"U_RENMEZO_PROVEEDOR\" Proveedor, A.\"U_RENMEZO_PREFIJO\" Prefijo, A.\"U_RENMEZO_FOLIO\" Folio FROM \"@RENMEZO_01COMPRA\" A WHERE A.\"U_RENMEZO_TIPO\" = 'FP' AND A.\"U_RENMEZO_PROVEEDOR\" ='{0}'AND A.\"U_RENMEZO_PREFIJO\" ='{1}' AND ISNULL(A.\"U_RENMEZO_FOLIO\",'') ='{2}'";
                }
                else
                {
                    // The folio is compared directly here, so a row whose folio is null never
                    // matches, whatever {2} holds.
                    sConsulta = "SELECT A.\"U_RENMEZO_TIPO\" \"Tipo\", A.\"U_RENMEZO_PROVEEDOR\" \"Proveedor\", A.\"U_RENMEZO_PREFIJO\" \"Prefijo\", A.\"U_RENMEZO_FOLIO\" \"Folio\" FROM \"@RENMEZO_01COMPRA\" A WHERE A.\"U_RENMEZO_TIPO\" = 'FP' AND A.\"U_RENMEZO_PROVEEDOR\" ='{0}'AND A.\"U_RENMEZO_PREFIJO\" ='{1}' AND A.\"U_RENMEZO_FOLIO\" ='{2}'";
                }
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //Consulta la moneda principal de SAP
        public static string RegresarConsulta132()
        {
            try
            {
                // Has no slot and no branch. It reads MainCurncy from the company table OADM,
                // whose value is the kind compared with DocCur through {0} in the other queries.
                string sConsulta =  "SELECT A.\"MainCurncy\" \"MonedaPrincipal\" FROM \"OADM\" A";                   
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta los datos del cliente generico seleccionado
        public static string RegresarConsulta133()
        {
            try
            {
                // {0} is matched against the branch table's Code. The result is that branch's
                // U_RENMEZO_CLIENTEVENCON value, or no row when the code is unknown.
                string sConsulta = " SELECT A.\"U_RENMEZO_CLIENTEVENCON\" \"Cliente\" FROM \"@RENMEZO_01SUCURSAL\" A WHERE \"Code\" = '{0}'";         
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta las notas de venta a credito entregadas para ser facturadas
        public static string RegresarConsulta134()
        {
            string sConsulta = "";
            try
            {
                // Links each sales note of type 'CS' to its delivery through Name = NumAtCard,
                // then to the delivery's open installments in DLN6. Slots: {0} is the currency
                // compared with DocCur, {1} the delivery's customer code, and {2} the alternate
                // customer on the sales note.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // TipoCambio becomes 1 when DocRate is null or 0, so a rate of 0 reads as 1
                    // and a rate of 17.5 stays 17.5. Saldo for one installment with InsTotal 500
                    // and PaidToDate 200 in matching currency is 300. Each open installment yields
                    // its own row.
                    sConsulta = "SELECT V.\"Name\" FolioRetailOne, E.\"DocEntry\" DocEntry, E.\"CardCode\" CodigoCliente, E.\"CardName\" NombreCliente, E.\"DocNum\" DocNum, (E.\"FolioPref\" + ' - ' + CAST(E.\"FolioNum\" AS NCHAR(15))) FolioEntrega, E.\"DocDate\" Fecha, E.\"DocTime\" Hora, C.\"DueDate\" FechaVencimiento, CASE WHEN E.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END Total, CASE WHEN E.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END Saldo, E.\"DocCur\" Moneda, CASE WHEN E.\"DocRate\" IS NULL THEN 1 WHEN E.\"DocRate\" = 0 THEN 1 ELSE E.\"DocRate\" END TipoCambio, C.\"InstlmntID\" Plazo, E.\"Installmnt\" PlazosTotales, E.\"DiscPrcnt\" DescuentoGlobal,E.\"DiscSum\" SumaDescuento, 'EN' TipoDocumento, E.LicTradNum RFC FROM \"@RENMEZO_01VENTA\" V JOIN \"ODLN\" E ON (V.\"Name\" = E.\"NumAtCard\") JOIN \"DLN6\" C ON (E.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 15) WHERE V.\"U_RENMEZO_TIPO\" = 'CS' AND E.\"CardCode\" = '{1}'AND V.\"U_RENMEZO_CLIENTEALTERNO\" = '{2}' AND C.\"Status\" = 'O' AND E.\"U_RENMEZO_01RETAILONE\" = 'Y' ";
                }
                else
                {
                    // This is the same query with HANA concatenation (||) and quoted aliases. The
                    // RFC alias is left unquoted, and HANA folds it to upper case, which it
                    // already is.
                    sConsulta = "SELECT V.\"Name\" \"FolioRetailOne\", E.\"DocEntry\" \"DocEntry\", E.\"CardCode\" \"CodigoCliente\", E.\"CardName\" \"NombreCliente\", E.\"DocNum\" \"DocNum\", (E.\"FolioPref\" || ' - ' || CAST(E.\"FolioNum\" AS NCHAR(15))) \"FolioEntrega\", E.\"DocDate\" \"Fecha\", E.\"DocTime\" \"Hora\", C.\"DueDate\" \"FechaVencimiento\", CASE WHEN E.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END \"Total\", CASE WHEN E.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END \"Saldo\", E.\"DocCur\" \"Moneda\", CASE WHEN E.\"DocRate\" IS NULL THEN 1 WHEN E.\"DocRate\" = 0 THEN 1 ELSE E.\"DocRate\" END \"TipoCambio\", C.\"InstlmntID\" \"Plazo\", E.\"Installmnt\" \"PlazosTotales\", E.\"DiscPrcnt\" \"DescuentoGlobal\",E.\"DiscSum\" \"SumaDescuento\", 'EN' \"TipoDocumento\", E.\"LicTradNum\" RFC FROM \"@RENMEZO_01VENTA\" V JOIN \"ODLN\" E ON (V.\"Name\" = E.\"NumAtCard\") JOIN \"DLN6\" C ON (E.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 15) WHERE V.\"U_RENMEZO_TIPO\" = 'CS' AND E.\"CardCode\" = '{1}'AND V.\"U_RENMEZO_CLIENTEALTERNO\" = '{2}' AND C.\"Status\" = 'O' AND E.\"U_RENMEZO_01RETAILONE\" = 'Y' ";
                }               
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        // Consulta si la nota de venta (FolioRetailOne) ya fue entregada y pasada a cuentas por cobrar
        public static string RegresarConsulta135()
        {
            try
            {
                // Counts deliveries whose NumAtCard equals {0}; a result of 0 means no delivery
                // carries that folio.
                string sConsulta = "SELECT COUNT(\"DocEntry\") \"Registros\" FROM \"ODLN\" WHERE \"NumAtCard\" = '{0}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        // Confirma que no se halla cancelado la factura asociada a la nota de venta ("FolioRetailOne")
        public static string RegresarConsulta136()
        {
            try
            {
                // Narrows the previous count to deliveries with DocStatus 'C'. A delivery that is
                // still open is not counted.
                string sConsulta = "SELECT COUNT(\"DocEntry\") \"Registros\" FROM \"ODLN\" WHERE \"NumAtCard\" = '{0}'AND \"DocStatus\" = 'C'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta la cantidad original y la abierta de la entrega asociada a la nota de venta ("FolioRetailOne")
        public static string RegresarConsulta137()
        {
            try
            {
                // Joins delivery lines to their header by DocEntry. TOP 1 with no ORDER BY returns
                // just one line, and the database chooses which one when several lines match {0}.
                string sConsulta = "SELECT TOP 1 B.\"Quantity\" \"CantidadOriginal\", B.\"OpenQty\" \"CantidadAbierta\" FROM \"DLN1\" B JOIN \"ODLN\" A ON (A.\"DocEntry\" = B.\"DocEntry\") WHERE A.\"NumAtCard\"= '{0}' ";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        // Consulta los schemas de Hana DB
        public static string RegresarConsulta287()
        {
            try
            {
                // Reads the HANA system view PUBLIC.SCHEMAS and has no SQL Server branch, so it
                // only suits a HANA connection.
                string sConsulta = "SELECT schema_name nombre from PUBLIC.SCHEMAS";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta la licencia dada por el Retail One
        public static string RegresarConsulta138()
        {
            try
            {               
                // Has no WHERE clause, so every license row is returned and the caller decides
                // which one to use.
                string sConsulta = "SELECT A.\"U_RENMEZO_LICENCIA\" \"Licencia\" FROM \"@RENMEZO_01LICENCIA\" A";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta la cantidad de estaciones por licencia
        public static string RegresarConsulta139()
        {
            try
            {
                // COUNT(*) counts every registered station row without filtering, and it returns 0
                // when the table is empty.
                string sConsulta = "SELECT COUNT(*) \"Estaciones\" FROM \"@RENMEZO_01ESTACIONESINS\" ";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta la base de datos donde esta conectada la base de datos
        public static string RegresarConsulta140()
        {
            string sConsulta = "";
            try
            {
                // Both branches alias the result as Bd, so the caller reads the same column on
                // either database. On HANA the current schema plays the role of the database name.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sConsulta = "SELECT DB_NAME() AS \"Bd\"";
                }
                else
                {
                    sConsulta = "SELECT CURRENT_SCHEMA \"Bd\" FROM DUMMY";
                }
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        //// Consulta el codigo de la estacion por medio de su nombre
        public static string RegresarConsulta141()
        {
            try
            {
                // {0} is the station name. If several stations share a name, more than one code
                // comes back.
                string sConsulta = "SELECT A.\"Code\" \"Codigo\" FROM \"@RENMEZO_01ESTTRABAJO\" A WHERE A.\"Name\" = '{0}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        //// Consulta el codigo de la sucursal por medio de su nombre
        public static string RegresarConsulta142()
        {
            try
            {
                // {0} is the branch name; the query returns that branch's Code, the same key that
                // RegresarConsulta133 filters on.
                string sConsulta = "SELECT A.\"Code\" \"Codigo\" FROM \"@RENMEZO_01SUCURSAL\" A WHERE A.\"Name\" = '{0}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta el nombre de la compañia
        public static string RegresarConsulta143()
        {
            try
            {
                // Reads the company name from OADM with no filter, in the same way
                // RegresarConsulta132 reads the main currency.
                string sConsulta = "SELECT A.\"CompnyName\" \"Compañia\" FROM \"OADM\" A";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Inserta una nuva estacion
        public static string RegresarConsulta144()
        {
            try
            {
                // The eight slots follow the column list in order: {0} device key, {1} station
                // code, {2} database, {3} station name, {4} branch code, {5} branch name, {6}
                // company name, {7} license type. U_RENMEZO_TIPOESTACION is not set here, unlike
                // in RegresarConsulta335.
                string sConsulta = "INSERT INTO \"@RENMEZO_01ESTACIONESINS\" (U_RENMEZO_CLAVEDISPOSITIVO, U_RENMEZO_CODIGOESTACION, U_RENMEZO_BASEDATOS, U_RENMEZO_NOMBREESTACION, U_RENMEZO_CODIGOSUCURSAL, U_RENMEZO_NOMBRESUCURSAL, U_RENMEZO_RAZONSOCIAL, U_RENMEZO_TIPOLICENCIA ) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta las cantidad de registros por codigo de estacion y nombre de base de datos (Busca estacion ingresada - registrada)
        public static string RegresarConsulta334()
        {
            try
            {
                // {0} is the station code and {1} the database name. A count above 0 means the
                // station is already in this database, and RegresarConsulta335 then updates that
                // row.
                string sConsulta = "SELECT COUNT(U_RENMEZO_CODIGOESTACION) \"Cuenta\" FROM " +
                                                "  \"@RENMEZO_01ESTACIONESINS\" " +
                                                "WHERE" +
                                                "  U_RENMEZO_CODIGOESTACION = '{0}' AND U_RENMEZO_BASEDATOS = '{1}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        // Actualiza la calve del dispositivo 
        public static string RegresarConsulta335()
        {
            try
            {
                // The slot order differs from the column order: {0} sets the device key and {3}
                // sets the license type, while {1} station code and {2} database pick the rows.
                // Every row matching both keys gets TIPOESTACION 1.
                string sConsulta = "UPDATE \"@RENMEZO_01ESTACIONESINS\" " +
                                               "   SET " +
                                               "   U_RENMEZO_CLAVEDISPOSITIVO = '{0}', " +
                                               "  U_RENMEZO_TIPOLICENCIA = '{3}', " +
                                               "  U_RENMEZO_TIPOESTACION = 1 " +
                                               "WHERE " +
                                               " U_RENMEZO_CODIGOESTACION = '{1}' AND U_RENMEZO_BASEDATOS = '{2}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //Se elimina la estacion desafiliada 
        public static string RegresarConsulta145()
        {
            try
            {
                // Removes only rows where device key {0}, database {1} and station code {2} all
                // match, so a row with a different device key for the same station stays.
                string sConsulta = "DELETE \"@RENMEZO_01ESTACIONESINS\" WHERE \"U_RENMEZO_CLAVEDISPOSITIVO\" = '{0}' AND  \"U_RENMEZO_BASEDATOS\" = '{1}' AND \"U_RENMEZO_CODIGOESTACION\" = '{2}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Consulta Esquema validacion shema SQL
        public static string RegresarConsulta146()
        {
            string sConsulta = "";

            try
            {
                // Reads column metadata for table {0}. The string ends inside an open IN list, so
                // it is only valid SQL once a list of quoted column names and RegresarConsulta147
                // are appended.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // INFORMATION_SCHEMA.COLUMNS covers the current database only, so the table
                    // name alone is enough to filter.
                    sConsulta = "SELECT A.\"TABLE_NAME\" Tabla, A.\"COLUMN_NAME\" Campo, A.\"DATA_TYPE\" TipoDato, A.\"CHARACTER_MAXIMUM_LENGTH\" Medida,  " +
                            "A.\"IS_NULLABLE\" PermiteNulos, A.\"COLUMN_DEFAULT\" ValorInicial, A.\"NUMERIC_PRECISION\" Precision, A.\"NUMERIC_SCALE\" Escala   " +

                            "FROM \"INFORMATION_SCHEMA\".COLUMNS A   " +
                            "WHERE A.\"TABLE_NAME\" = '{0}' AND A.\"COLUMN_NAME\" IN ( ";
                }
                else
                {
                    // TABLE_COLUMNS spans every schema, so this branch also filters on SCHEMA_NAME
                    // with the text shown. Precision is 19 for DECIMAL columns and null for every
                    // other type, because the CASE has no ELSE.
                    sConsulta = "SELECT A.\"TABLE_NAME\" \"Tabla\", A.\"COLUMN_NAME\" \"Campo\", A.\"DATA_TYPE_NAME\" \"TipoDato\", A.\"LENGTH\" \"Medida\",  " +
                         "A.\"IS_NULLABLE\" \"PermiteNulos\", A.\"DEFAULT_VALUE\" \"ValorInicial\",  " +
                         "CASE A.\"DATA_TYPE_NAME\" WHEN 'DECIMAL' THEN 19 END \"Precision\",  " +
                         "A.\"SCALE\" \"Escala\"   " +

                          "FROM \"TABLE_COLUMNS\" A   " +
                          "WHERE A.\"TABLE_NAME\" = '{0}' AND A.\"SCHEMA_NAME\" = 'NOMBRE_BASE_DATOS_SCHEMA_NAME' AND A.\"COLUMN_NAME\" IN ( ";
                }
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Finaliza consulta 
        public static string RegresarConsulta147()
        {
            try
            {
                // Supplies only the closing parenthesis for the IN list opened by
                // RegresarConsulta146. For example, the caller appends 'CAMPO1','CAMPO2' between
                // the two strings.
                string sConsulta = " )";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        // Valida si la estacion ya esta registrada(asociada a una licencia) 
        public static string RegresarConsulta148()
        {
            try
            {
                // {0} is the station code, {1} the device key and {2} the database. A count of 0
                // means no row pairs this station with this key in this database.
                string sConsulta = "SELECT COUNT(*) \"Estaciones\"  FROM \"@RENMEZO_01ESTACIONESINS\" A WHERE A.\"U_RENMEZO_CODIGOESTACION\" = '{0}' AND A.\"U_RENMEZO_CLAVEDISPOSITIVO\" = '{1}' AND A.\"U_RENMEZO_BASEDATOS\" = '{2}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //// Consulta la licencia dada por el Retail One
        public static string RegresarConsulta149()
        {
            try
            {
                // The text is identical to RegresarConsulta138: every license row, with no filter.
                string sConsulta = "SELECT A.\"U_RENMEZO_LICENCIA\" \"Licencia\" FROM \"@RENMEZO_01LICENCIA\" A";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //// Consulta la licencia dada por el Retail One
        public static string RegresarConsulta150()
        {
            try
            {

                // This also returns every row of the license table under the Licencia alias, with
                // no slot to fill.
                string sConsulta = "SELECT A.\"U_RENMEZO_LICENCIA\" \"Licencia\" FROM \"@RENMEZO_01LICENCIA\" A";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //// Consulta la cantidad de estaciones por licencia
        public static string RegresarConsulta151()
        {
            try
            {

                // Counts all station rows with no filter, giving the same result as
                // RegresarConsulta139.
                string sConsulta = "SELECT COUNT(*) \"Estaciones\"  FROM \"@RENMEZO_01ESTACIONESINS\"";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads every license row without the table alias, and the returned column is still named
        /// Licencia.
        /// </summary>
        public static string RegresarConsulta152()
        {
            try
            {                
                string sConsulta = "SELECT \"U_RENMEZO_LICENCIA\" \"Licencia\" FROM \"@RENMEZO_01LICENCIA\"";                
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }

        //// Consulta las cantidad de registros por codigo de estacion, clave de disposito, codigo de sucursal y razon social. (Busca estacion ingresada - registrada)
        public static string RegresarConsulta153()
        {
            try
            {
                // Matches {0} device key, {1} station code, {2} branch code and {3} company name.
                // All four must be equal for a row to count, so a station moved to another branch
                // counts as 0.
                string sConsulta = "SELECT COUNT(*) \"Estaciones\"  FROM \"@RENMEZO_01ESTACIONESINS\" WHERE \"U_RENMEZO_CLAVEDISPOSITIVO\" = '{0}' AND \"U_RENMEZO_CODIGOESTACION\" = '{1}' AND \"U_RENMEZO_CODIGOSUCURSAL\" = '{2}' AND \"U_RENMEZO_RAZONSOCIAL\" = '{3}'";
                return sConsulta;
            }
            catch (Exception excepcion)
            {
                RENMEZO_SW_RetailOne.GuardarError(excepcion.ToString());
                return "";
            }
        }
        #endregion

        #endregion
    }
}
