/*
 * Builds SQL text for reading and updating sale documents kept in user tables (headers, detail
 * lines, modifiers, kits, combos, payments, advances, retentions, invoices and delivery
 * transfers), joined where needed to the item table OITM and the currency table OCRN. Each method
 * returns a string. The parameterless ones leave composite-format placeholders such as {0} for the
 * caller to fill before running the text. The ones taking a folio splice it in directly, with
 * single quotes doubled. Where HANA and SQL Server syntax differ, the methods branch on the shared
 * TipoBD setting or use FuncionEsNulo as the null-replacement function name. Most methods wrap the
 * build in try/catch, log the exception through RENMEZO_SW_RetailOne.GuardarError and return an
 * empty string, so callers must treat an empty result as a failure.
 */
using System;

namespace AltaTix
{
    //Proyecto para mover los querys hardcodeados que estaban desarolladas dentro de
    //los webservices aqui.
    static public partial class RENMEZO_Cl_ConsultasBD
    {
        #region RENMEZO_PR_WS_FacturacionElectronica

        // Regresa la consulta 3900064
        public static string RegresarConsulta3900064()
        {
            // The dialect is chosen once for the whole statement: HANA gets a self-join ranking
            // and STRING_AGG, and any other TipoBD value gets ROW_NUMBER and FOR XML PATH
            // concatenation. Both texts return the same column names and leave the same four
            // placeholders. {0} is the price column of the detail table and {1} the OCRN column
            // shown as the currency symbol. {2} is a fragment spliced right after the
            // document-type test, so it must be empty or begin with a logical operator such as
            // AND. {3} is the parent-branch code.
            if (TipoBD == eTipoBD.Hana)
            {
                // HANA text: delivery lines of 'DA' documents plus 'PE' documents with DOMICILIO =
                // 'Y', limited to sales whose previous or destination branch has parent {3}.
                // Indice avoids window functions: each detail row Z joins every row X of its folio
                // that sorts at or before it by partida, then by $rowid$, and COUNT(1) per Z gives
                // its position. With partidas 1, 2, 3 the row with partida 2 matches two X rows,
                // so its Indice is 2. Modificadores joins modifier names with commas and appends
                // Comentarios with no separator.
                return "SELECT\t\t\tZ.U_RENMEZO_FOLIO \"Folio\", \t\t\t\tCOUNT(1) \"Indice\"  ,                Z.U_RENMEZO_NUMPARTIDA \"NumeroPartida\",                Z.U_RENMEZO_DESCRIPCION \"Articulo\", \t\t\t\tCASE Z.U_RENMEZO_SINONIMO \t\t\t\t\tWHEN 'Y' \t\t\t\t\tTHEN Z.U_RENMEZO_CANTSINONIMOS \t\t\t\t\tELSE Z.U_RENMEZO_CANTIDAD                END \"Cantidad\", \t\t\t\tCONCAT (IFNULL((SELECT STRING_AGG(CASE AA.U_RENMEZO_TIPO \t\t\t\t\t\t\t\t\t\t  WHEN 'A' \t\t\t\t\t\t\t\t          \tTHEN C.\"ItemName\" \t\t\t\t\t\t\t\t          \tELSE AA.U_RENMEZO_IDENTIFICADOR \t\t\t\t\t\t\t\t          END,',') FROM \"@RENMEZO_01VENTAMODIFICA\" AA LEFT JOIN OITM C ON (C.\"ItemCode\" = AA.U_RENMEZO_IDENTIFICADOR) WHERE AA.U_RENMEZO_FOLIO = Z.U_RENMEZO_FOLIO AND AA.U_RENMEZO_NUMERPARTIBASE = Z.U_RENMEZO_NUMPARTIDA),''), \t\t\t\t\t\t\t\t          Z.U_RENMEZO_COMENTARIOS) \"Modificadores\", \t\t\t\tZ.U_RENMEZO_COMENTARIOS \"Comentarios\", \t\t\t\tZ.{0} \"Precio\", \t\t\t\tZ.{0} * Z.U_RENMEZO_CANTIDAD \"Total\", \t\t\t\tD.\"{1}\" \"SimboloMoneda\",  \t\t\t\tZ.U_RENMEZO_STATUSENTREGA \"EstatusEntrega\", \t\t\t\t'Y' \"PerteneceArea\" FROM \t\t\t\"@RENMEZO_01VENTADETALLE\" Z INNER JOIN \t\"@RENMEZO_01VENTADETALLE\" X ON (Z.U_RENMEZO_FOLIO = X.U_RENMEZO_FOLIO AND (Z.U_RENMEZO_NUMPARTIDA > X.U_RENMEZO_NUMPARTIDA \t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tOR (Z.U_RENMEZO_NUMPARTIDA = X.U_RENMEZO_NUMPARTIDA AND Z.\"$rowid$\" >= X.\"$rowid$\")))LEFT JOIN \t\t\"@RENMEZO_01VENTA\" A ON (A.\"Name\" = Z.U_RENMEZO_FOLIO) LEFT JOIN \t\tOCRN D ON (D.\"CurrCode\" = Z.U_RENMEZO_MONEDA) LEFT JOIN      \"@RENMEZO_01SUCURSAL\" O ON (A.U_RENMEZO_SUCURSALANTER = O.\"Code\" OR A.U_RENMEZO_SUCURSALDESTIN = O.\"Code\") LEFT JOIN      \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y') WHERE           A.U_RENMEZO_TIPO = 'DA'                {2}                AND O.U_RENMEZO_SUCURSALPADRE = '{3}' GROUP BY \t\tZ.U_RENMEZO_FOLIO, Z.U_RENMEZO_NUMPARTIDA, Z.\"$rowid$\",Z.U_RENMEZO_DESCRIPCION,Z.U_RENMEZO_CANTIDAD,Z.U_RENMEZO_CANTSINONIMOS,Z.U_RENMEZO_SINONIMO,Z.U_RENMEZO_COMENTARIOS,Z.{0},Z.U_RENMEZO_STATUSENTREGA,                D.\"{1}\" UNION ALL SELECT\t\t\tZ.U_RENMEZO_FOLIO \"Folio\", \t\t\t\tCOUNT(1) \"Indice\" , \t\t\t\tZ.U_RENMEZO_NUMPARTIDA \"NumeroPartida\", \t\t\t\tZ.U_RENMEZO_DESCRIPCION \"Articulo\", \t\t\t\tCASE Z.U_RENMEZO_SINONIMO \t\t\t\t\tWHEN 'Y' \t\t\t\t\tTHEN Z.U_RENMEZO_CANTSINONIMOS \t\t\t\t\tELSE Z.U_RENMEZO_CANTIDAD \t\t\t\tEND \"Cantidad\", \t\t\t\tCONCAT (IFNULL((SELECT STRING_AGG(CASE AA.U_RENMEZO_TIPO \t\t\t\t\t\t\t\t\t\t  WHEN 'A' \t\t\t\t\t\t\t\t          \tTHEN C.\"ItemName\" \t\t\t\t\t\t\t\t          \tELSE AA.U_RENMEZO_IDENTIFICADOR \t\t\t\t\t\t\t\t          END,',') FROM \"@RENMEZO_01VENTAMODIFICA\" AA LEFT JOIN OITM C ON (C.\"ItemCode\" = AA.U_RENMEZO_IDENTIFICADOR) WHERE AA.U_RENMEZO_FOLIO = Z.U_RENMEZO_FOLIO AND AA.U_RENMEZO_NUMERPARTIBASE = Z.U_RENMEZO_NUMPARTIDA),''), \t\t\t\t\t\t\t\t          Z.U_RENMEZO_COMENTARIOS) \"Modificadores\", \t\t\t\tZ.U_RENMEZO_COMENTARIOS \"Comentarios\", \t\t\t\tZ.{0} \"Precio\", \t\t\t\tZ.{0} * Z.U_RENMEZO_CANTIDAD \"Total\", \t\t\t\tD.\"{1}\" \"SimboloMoneda\", \t\t\t\tZ.U_RENMEZO_STATUSENTREGA \"EstatusEntrega\", \t\t\t\t'Y' \"PerteneceArea\" FROM \t\t\t\"@RENMEZO_01VENTADETALLE\" Z INNER JOIN     \"@RENMEZO_01VENTADETALLE\" X ON ( Z.U_RENMEZO_FOLIO = X.U_RENMEZO_FOLIO AND (Z.U_RENMEZO_NUMPARTIDA > X.U_RENMEZO_NUMPARTIDA \t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tOR (Z.U_RENMEZO_NUMPARTIDA = X.U_RENMEZO_NUMPARTIDA AND Z.\"$rowid$\" >= X.\"$rowid$\"))) LEFT JOIN \t\t\"@RENMEZO_01VENTA\" A ON (A.\"Name\" = Z.U_RENMEZO_FOLIO) LEFT JOIN \t\tOCRN D ON (D.\"CurrCode\" = Z.U_RENMEZO_MONEDA) LEFT JOIN      \"@RENMEZO_01SUCURSAL\" O ON (A.U_RENMEZO_SUCURSALANTER = O.\"Code\" OR A.U_RENMEZO_SUCURSALDESTIN = O.\"Code\") LEFT JOIN       \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y') WHERE           A.U_RENMEZO_TIPO = 'PE' AND A.U_RENMEZO_DOMICILIO = 'Y'                {2}                AND O.U_RENMEZO_SUCURSALPADRE = '{3}' GROUP BY \t\tZ.U_RENMEZO_FOLIO, Z.U_RENMEZO_NUMPARTIDA, Z.\"$rowid$\",Z.U_RENMEZO_DESCRIPCION,Z.U_RENMEZO_CANTIDAD,Z.U_RENMEZO_CANTSINONIMOS,Z.U_RENMEZO_SINONIMO,Z.U_RENMEZO_COMENTARIOS,Z.{0},Z.U_RENMEZO_STATUSENTREGA,                D.\"{1}\" ORDER BY \t\t\"Folio\", \"Indice\" ";
            }
            else
            {
                // SQL Server text with the same filters, reading only detail rows with
                // ESMODIFICADOR = 'N' and numbering them per folio with ROW_NUMBER. Modificadores
                // uses FOR XML PATH(''): each modifier description (ItemName for type 'A',
                // otherwise the identifier) and the comment, when not empty, are each followed by
                // ', '. Modifiers X and Y with comment Z therefore give 'X, Y, Z, '. This text has
                // no ORDER BY, so row order is left to the server. P, the last-transfer row, is
                // joined in both texts, but only the {2} fragment can refer to it.
                return "SELECT          B.U_RENMEZO_FOLIO \"Folio\",                ROW_NUMBER()  OVER (PARTITION BY B.U_RENMEZO_FOLIO ORDER BY B.U_RENMEZO_FOLIO) AS \"Indice\", \t            B.U_RENMEZO_NUMPARTIDA \"NumeroPartida\",                B.U_RENMEZO_DESCRIPCION \"Articulo\",                CASE B.U_RENMEZO_SINONIMO WHEN 'Y' THEN B.U_RENMEZO_CANTSINONIMOS ELSE B.U_RENMEZO_CANTIDAD END \"Cantidad\",                (ISNULL((                            SELECT H + ', '                            FROM ( SELECT(                                                    CASE AA.U_RENMEZO_TIPO                                                     WHEN 'A' THEN BB.\"ItemName\"                                                     ELSE AA.U_RENMEZO_IDENTIFICADOR END)  AS H\t                                    FROM            \"@RENMEZO_01VENTAMODIFICA\" AA                                     LEFT JOIN       OITM BB ON (BB.\"ItemCode\" = AA.U_RENMEZO_IDENTIFICADOR)                                     WHERE           (AA.U_RENMEZO_FOLIO = B.U_RENMEZO_FOLIO AND AA.U_RENMEZO_NUMERPARTIBASE = B.U_RENMEZO_NUMPARTIDA)                                    UNION ALL                                    SELECT          B.U_RENMEZO_COMENTARIOS                                     WHERE           B.U_RENMEZO_COMENTARIOS != '') AS L                             FOR XML PATH(''),TYPE)                 , '')) \"Modificadores\",                B.U_RENMEZO_COMENTARIOS \"Comentarios\",                B.{0} \"Precio\",                B.{0} * B.U_RENMEZO_CANTIDAD \"Total\", \t            D.\"{1}\" \"SimboloMoneda\",                B.U_RENMEZO_STATUSENTREGA \"EstatusEntrega\",                'Y' \"PerteneceArea\" FROM           \"@RENMEZO_01VENTA\" A                LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\" AND B.U_RENMEZO_ESMODIFICADOR = 'N') \t            LEFT JOIN OITM C ON (C.\"ItemCode\" = B.U_RENMEZO_NUMEROARTICULO) \t            LEFT JOIN OCRN D ON (D.\"CurrCode\" = B.U_RENMEZO_MONEDA)                LEFT JOIN \"@RENMEZO_01SUCURSAL\" O ON (A.U_RENMEZO_SUCURSALANTER = O.\"Code\" OR A.U_RENMEZO_SUCURSALDESTIN = O.\"Code\")                LEFT JOIN \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y') WHERE          A.U_RENMEZO_TIPO = 'DA'                {2}                AND O.U_RENMEZO_SUCURSALPADRE = '{3}' GROUP BY B.U_RENMEZO_NUMEROARTICULO,B.U_RENMEZO_NUMPARTIDA,B.U_RENMEZO_FOLIO,B.U_RENMEZO_DESCRIPCION,B.{0},D.\"{1}\",B.U_RENMEZO_COMENTARIOS,B.U_RENMEZO_CANTIDAD,B.U_RENMEZO_STATUSENTREGA,B.U_RENMEZO_SINONIMO,B.U_RENMEZO_CANTSINONIMOS UNION ALL  SELECT         B.U_RENMEZO_FOLIO \"Folio\",                ROW_NUMBER()  OVER (PARTITION BY B.U_RENMEZO_FOLIO ORDER BY B.U_RENMEZO_FOLIO) AS \"Indice\", \t            B.U_RENMEZO_NUMPARTIDA \"NumeroPartida\",                B.U_RENMEZO_DESCRIPCION \"Articulo\",                CASE B.U_RENMEZO_SINONIMO WHEN 'Y' THEN B.U_RENMEZO_CANTSINONIMOS ELSE B.U_RENMEZO_CANTIDAD END \"Cantidad\",                (ISNULL((                            SELECT H + ', '                            FROM ( SELECT(                                                    CASE AA.U_RENMEZO_TIPO                                                     WHEN 'A' THEN BB.\"ItemName\"                                                     ELSE AA.U_RENMEZO_IDENTIFICADOR END)  AS H\t                                    FROM            \"@RENMEZO_01VENTAMODIFICA\" AA                                     LEFT JOIN       OITM BB ON (BB.\"ItemCode\" = AA.U_RENMEZO_IDENTIFICADOR)                                     WHERE           (AA.U_RENMEZO_FOLIO = B.U_RENMEZO_FOLIO AND AA.U_RENMEZO_NUMERPARTIBASE = B.U_RENMEZO_NUMPARTIDA)                                    UNION ALL                                    SELECT          B.U_RENMEZO_COMENTARIOS                                     WHERE           B.U_RENMEZO_COMENTARIOS != '') AS L                             FOR XML PATH(''),TYPE)                 , '')) \"Modificadores\",                B.U_RENMEZO_COMENTARIOS \"Comentarios\",                B.{0} \"Precio\",                B.{0} * B.U_RENMEZO_CANTIDAD \"Total\", \t            D.\"{1}\" \"SimboloMoneda\",                B.U_RENMEZO_STATUSENTREGA \"EstatusEntrega\",                'Y' \"PerteneceArea\" FROM           \"@RENMEZO_01VENTA\" A                LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\" AND B.U_RENMEZO_ESMODIFICADOR = 'N') \t            LEFT JOIN OITM C ON (C.\"ItemCode\" = B.U_RENMEZO_NUMEROARTICULO) \t            LEFT JOIN OCRN D ON (D.\"CurrCode\" = B.U_RENMEZO_MONEDA)                LEFT JOIN \"@RENMEZO_01SUCURSAL\" O ON (A.U_RENMEZO_SUCURSALANTER = O.\"Code\" OR A.U_RENMEZO_SUCURSALDESTIN = O.\"Code\")                LEFT JOIN \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y') WHERE          A.U_RENMEZO_TIPO = 'PE'                AND A.U_RENMEZO_DOMICILIO = 'Y'                {2}                AND O.U_RENMEZO_SUCURSALPADRE = '{3}' GROUP BY B.U_RENMEZO_NUMEROARTICULO,B.U_RENMEZO_NUMPARTIDA,B.U_RENMEZO_FOLIO,B.U_RENMEZO_DESCRIPCION,B.{0},D.\"{1}\",B.U_RENMEZO_COMENTARIOS,B.U_RENMEZO_CANTIDAD,B.U_RENMEZO_STATUSENTREGA,B.U_RENMEZO_SINONIMO,B.U_RENMEZO_CANTSINONIMOS ";

            }
        }

        // Regresa la consulta 4200013
        public static string RegresarConsulta4200013(string sFolioDocumento)
        {
            // Marks the folio's delivery transfer as complete. A null folio is replaced by an
            // empty string before quotes are doubled. Only the row flagged ULTIMATRANSFER = 'Y' is
            // updated, so earlier transfers of the same folio keep their TRANSFCOMPL value.
            try
            {
                // Doubling single quotes keeps the whole folio inside the literal; for example,
                // AB'1 becomes 'AB''1'.
                return "UPDATE \"@RENMEZO_01TRANSFDOCUDOM\" SET U_RENMEZO_TRANSFCOMPL = 'Y' WHERE U_RENMEZO_FOLIODOC = '" + (sFolioDocumento ?? "").Replace("'", "''") + "' AND U_RENMEZO_ULTIMATRANSFER = 'Y'";
            }
            catch (Exception ex)
            {
                // ToString on the exception includes its type, message and stack trace, so the log
                // keeps the full failure text.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200014
        public static string RegresarConsulta4200014(string sFolioDocumento)
        {
            // Existence check for a sale header: the result holds one row named Folio when a
            // document with that Name exists and no rows otherwise. A null folio is looked up as
            // the empty string.
            try
            {
                return "SELECT Name \"Folio\" FROM \"@RENMEZO_01VENTA\" WHERE Name = '" + (sFolioDocumento ?? "").Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200015
        public static string RegresarConsulta4200015(string sFolioDocumento)
        {
            // The null-replacement function is picked before the try: ISNULL for SQL Server,
            // IFNULL when TipoBD is HANA; both take two arguments, so the rest of the text is
            // shared.
            string IFN = "ISNULL";

            if (TipoBD == eTipoBD.Hana)
            { IFN = "IFNULL"; }
            
            try
            {
                // Reads the invoice data stored for a counter folio (FOLIOMOSTRADOR). Invoice
                // folio, approval number and approval year default to 0, and the secondary folio
                // and CAI number default to an empty string; every other column may come back
                // null. The N prefix makes the folio a Unicode literal.
                return "SELECT      A.U_RENMEZO_RESOLUCION, A.U_RENMEZO_SEGUNDO, A.U_RENMEZO_CODIGOCLIENTE, A.U_RENMEZO_NOMBRE, A.U_RENMEZO_RFC, A.U_RENMEZO_CALLE, A.U_RENMEZO_COLONIA, A.U_RENMEZO_CIUDAD, A.U_RENMEZO_DELMUN, A.U_RENMEZO_CP, A.U_RENMEZO_PAIS, A.U_RENMEZO_ESTADO, A.U_RENMEZO_FOLIOMOSTRADOR, A.U_RENMEZO_NUMINTFISCAL, A.U_RENMEZO_NUMEXTFISCAL, A.U_RENMEZO_NUMINTENTREGA, A.U_RENMEZO_NUMEXTENTREGA, A.U_RENMEZO_CALLEENTREGA, A.U_RENMEZO_COLONIAENTREGA, A.U_RENMEZO_CIUDADENTREGA, A.U_RENMEZO_DELMUNENTREGA, A.U_RENMEZO_CPENTREGA, A.U_RENMEZO_PAISENTREGA, A.U_RENMEZO_ESTADOENTREGA, A.U_RENMEZO_FECHA, A.U_RENMEZO_HORA, " + IFN + "(A.U_RENMEZO_FOLIOFACTURA,0) U_RENMEZO_FOLIOFACTURA, A.U_RENMEZO_PREFIJOFACTURA, "
                    + IFN + "(A.U_RENMEZO_NUMEROAPROB,0) U_RENMEZO_NUMEROAPROB, " + IFN + "(A.U_RENMEZO_ANOAPROB,0) U_RENMEZO_ANOAPROB, A.U_RENMEZO_NUMEROCERT, A.U_RENMEZO_CADENAORIGINAL, A.U_RENMEZO_SELLODIGITAL, A.U_RENMEZO_CFDSELLADO, A.U_RENMEZO_FOLIOOPER, A.U_RENMEZO_FECHATIMB, A.U_RENMEZO_SELLOSAT, A.U_RENMEZO_NUMCERTSAT, A.U_RENMEZO_SERIEALTERNA, A.U_RENMEZO_CODBIDI, A.U_RENMEZO_IDENTIFISCAL2, A.U_RENMEZO_LUGEXPEDICION, A.U_RENMEZO_METODOPAGO, A.U_RENMEZO_NUMCUENTAPAGO, A.U_RENMEZO_REGIMENFISCAL, "
                    + IFN + "(A.U_RENMEZO_FOLIOSECUN,'') U_RENMEZO_FOLIOSECUN, " + IFN + "(A.U_RENMEZO_NUMCAI,'') U_RENMEZO_NUMCAI, A.U_RENMEZO_FECHLIMEMI , A.U_RENMEZO_TELEFONOCLI, A.U_RENMEZO_TELEFONOCON FROM       \"@RENMEZO_01FACTURA\" A WHERE A.U_RENMEZO_FOLIOMOSTRADOR = N'" + sFolioDocumento.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                // Reached when sFolioDocumento is null, because Replace is called on it without
                // the null fallback used by the two methods above; the caller then receives an
                // empty string.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200016
        public static string RegresarConsulta4200016(string sFolioDocumento)
        {
            try
            {
                // Retention lines of the sale, returned in LINEA order so callers can rebuild them
                // in sequence.
                return "SELECT     A.U_RENMEZO_LINEA,            A.U_RENMEZO_CODIGORETEN,            A.U_RENMEZO_TIPORETENCION,            A.U_RENMEZO_TARIFA,            A.U_RENMEZO_TIPOBASE,            A.U_RENMEZO_PORCENTAJEBASE,            A.U_RENMEZO_IMPORTEBASE,            A.U_RENMEZO_IMPORTESUJETO,            A.U_RENMEZO_IMPORTERETEN FROM       \"@RENMEZO_01VENTARETENIMP\" A WHERE      A.U_RENMEZO_FOLIO = N'" + sFolioDocumento.Replace("'", "''") + "' ORDER BY   A.U_RENMEZO_LINEA";
            }
            catch (Exception ex)
            {
                // A null folio ends here as well, through the Replace call.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200017
        public static string RegresarConsulta4200017(string sFolioDocumento)
        {
            try
            {
                // Advance-payment records whose FOLIOVENTA is the folio; there is no ORDER BY, so
                // rows arrive in the server's order.
                return " SELECT     A.Name,            A.U_RENMEZO_FOLIOVENTA,             A.U_RENMEZO_MONTOANTIC,             A.U_RENMEZO_FECHA,             A.U_RENMEZO_HORA,             A.U_RENMEZO_HORACADENA,             A.U_RENMEZO_USUARIO,             A.U_RENMEZO_ESTACION,             A.U_RENMEZO_VERSION,             A.U_RENMEZO_FOLIOCORTEX,             A.U_RENMEZO_FOLIOCONSOLID,             A.U_RENMEZO_SUCURSAL  FROM       \"@RENMEZO_01VENTANTICIPO\" A  WHERE      A.U_RENMEZO_FOLIOVENTA = '" + sFolioDocumento.Replace("'", "''") + "' ";
            }
            catch (Exception ex)
            {
                // Same null-folio path: the Replace call throws and the error is logged.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200018
        public static string RegresarConsulta4200018(string sFolioDocumento)
        {
            // Same dialect choice as in the invoice query above, fixed before the text is built.
            string IFN = "ISNULL";

            if (TipoBD == eTipoBD.Hana)
            { IFN = "IFNULL"; }

            try
            {
                // Payment lines of the sale, ordered by NUMPARTIDA. The extra cheque data defaults
                // to '' and the commission percentage to 0, so callers can read those two without
                // null checks; the amounts and all other columns may still be null.
                return "SELECT         A.U_RENMEZO_FOLIO,                A.U_RENMEZO_NUMPARTIDA,                A.U_RENMEZO_CODIGOFP,                A.U_RENMEZO_CHEQUE,                A.U_RENMEZO_BANCO,                A.U_RENMEZO_MONTOCOBRADO,                A.U_RENMEZO_MONTONETO,                A.U_RENMEZO_NUMEROTARJETA,                A.U_RENMEZO_NUMAUTORIZA,                A.U_RENMEZO_NUMIDENPERSONA,                A.U_RENMEZO_NUMEROTELEFONO,                A.U_RENMEZO_NUMEROTRANSFER,                A.U_RENMEZO_FECHATRANSFER,                A.U_RENMEZO_FECHACHEQUE,                A.U_RENMEZO_FOLIODEVOL, "
                    + IFN + "(A.U_RENMEZO_DATOEXTRACHE,'') U_RENMEZO_DATOEXTRACHE,                A.U_RENMEZO_TIPOCAMBIO, "
                    + IFN + "(A.U_RENMEZO_PORCENTAJECOMI, 0) U_RENMEZO_PORCENTAJECOMI,                A.U_RENMEZO_NUMCUENTAPAGO,                A.U_RENMEZO_FECHAVENCIMIEN,                A.U_RENMEZO_PUNTOSBANC,                A.U_RENMEZO_MONTOPUNTOS,                A.U_RENMEZO_SECUTRANSFE,                A.U_RENMEZO_MODINGRTARJ,                A.U_RENMEZO_REFERFINAN FROM           \"@RENMEZO_01VENTACOBRO\" A WHERE          A.U_RENMEZO_FOLIO = '" + sFolioDocumento.Replace("'", "''") + "' ORDER          BY A.U_RENMEZO_NUMPARTIDA";
            }
            catch (Exception ex)
            {
                // A null folio makes the Replace call throw, which lands here.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 4200019
        public static string RegresarConsulta4200019(string sFolioDocumento)
        {
            try
            {
                // Names of the advance invoices (TIPO 'FA') that point to the folio through
                // FOLIODESTINO. The totals query 3900070 sums the same documents, and 3900072
                // counts them.
                return " SELECT     A.Name  FROM       \"@RENMEZO_01VENTA\" A  WHERE      A.U_RENMEZO_TIPO = 'FA' AND A.U_RENMEZO_FOLIODESTINO = '" + sFolioDocumento.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                // A null folio lands here through Replace, like the other folio-taking methods.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900065
        public static string RegresarConsulta3900065() 
        {
            // This method has no try/catch; the returned text is plain concatenation of literals
            // and the chosen function name.
            string IFN = "ISNULL";

            if (TipoBD == eTipoBD.Hana)
            { IFN = "IFNULL"; }

            // Reads the full header of one sale, with {0} the sale Name filled in by the caller.
            // The advance percentage, retention and perception values default to 0,
            // EsCantidadBasePromocion to 'N' and SucursalAnterior to ''. FolioConsolid is the only
            // unquoted alias, so its returned case follows the server's identifier rules; HANA
            // folds unquoted names to upper case.
            return "SELECT A.Name \"Folio\", A.U_RENMEZO_AUTORIZADO \"Autorizado\", A.U_RENMEZO_TOTALNETOMONED \"TotalNetoMoneda\", A.U_RENMEZO_MONEDA \"Moneda\", A.U_RENMEZO_TIPOCAMBIO \"TipoCambio\", A.U_RENMEZO_HORACADENA \"HoraFormatoCadena\", A.U_RENMEZO_FECHA \"FechaDocumento\", A.U_RENMEZO_HORA \"HoraFormatoEntero\", A.U_RENMEZO_ESTACION \"Estacion\", A.U_RENMEZO_USUARIO \"CodigoUsuario\", A.U_RENMEZO_VENDEDOR \"CodigoVendedor\", A.U_RENMEZO_CLIENTE \"Cliente\", A.U_RENMEZO_TOTALNETO \"TotalNeto\", A.U_RENMEZO_COMENTARIO \"Comentarios\", A.U_RENMEZO_FACTURA \"EsFactura\", A.U_RENMEZO_TIPO \"TipoVenta\", A.U_RENMEZO_STATUS \"Status\", A.U_RENMEZO_SUCURSAL \"Sucursal\", A.U_RENMEZO_FOLIODESTINO \"FolioDestino\", A.U_RENMEZO_REPARTIDOR \"Repartidor\", A.U_RENMEZO_PEDIDO \"Pedido\", " + IFN + "(A.U_RENMEZO_PORCENTAJEANTI,0) \"PorcentajeAnticipo\", A.U_RENMEZO_FECHAENTREGA \"FechaEntrega\", A.U_RENMEZO_DCTOPORCENTAJE \"DescuentoGlobalPorcentaje\", A.U_RENMEZO_DCTOMONTO \"DescuentoGlobalImporte\", A.U_RENMEZO_DOCUMENTOSBO \"DocumentosSBO\", A.U_RENMEZO_FECHAVENC \"FechaVenc\", A.U_RENMEZO_SINCRONIZADO \"Sincronizado\", A.U_RENMEZO_VERIFICADO \"Verificado\", A.U_RENMEZO_FOLIOCORTEX \"FolioCorteX\", A.U_RENMEZO_REFERENCIA \"Referencia\", A.U_RENMEZO_FARESERVA \"FacturaReserva\", A.U_RENMEZO_ZONA \"CodigoZona\", A.U_RENMEZO_CANTIDADPROMO \"CantidadPromocion\", A.U_RENMEZO_PRECIOPROMO \"PrecioPromocion\", " + IFN + "(A.U_RENMEZO_RETENCIONIMPU,0) \"Retencion\", " + IFN + "(A.U_RENMEZO_PORCENTA1PERCE,0) \"Porcentaje1Percepcion\", " + IFN + "(A.U_RENMEZO_PORCENTA2PERCE,0) \"Porcentaje2Percepcion\", " + IFN + "(A.U_RENMEZO_IMPORTE1PERCEP,0) \"Importe1Percepcion\", " + IFN + "(A.U_RENMEZO_IMPORTE2PERCEP,0) \"Importe2Percepcion\", " + IFN + "(A.U_RENMEZO_ESCANTBASEPROM,'N') \"EsCantidadBasePromocion\", A.U_RENMEZO_CONDICIONPAGO \"CondicionDePago\", A.U_RENMEZO_GASTOSADICIONA \"GastosAdicionales\", A.U_RENMEZO_CLIENTEALTERNO \"CodigoClienteAlterno\", A.U_RENMEZO_REPRVENTASENC1 \"RepresenteVentasEnc1\", A.U_RENMEZO_REPRVENTASENC2 \"RepresenteVentasEnc2\", A.U_RENMEZO_REPRVENTASENC3 \"RepresenteVentasEnc3\", A.U_RENMEZO_REPRVENTASENC4 \"RepresenteVentasEnc4\", A.U_RENMEZO_REPRVENTASENC5 \"RepresenteVentasEnc5\", A.U_RENMEZO_LISTAPRECIO \"ListaPrecios\", A.U_RENMEZO_PAGOCUENTA \"PagoCuenta\", A.U_RENMEZO_DESCUENTMANUAL \"HayDescuentoManual\", A.U_RENMEZO_ALIANZACOMER \"AlianzaComercial\", A.U_RENMEZO_FOLIOALIANZA \"AlianzaComercialFolio\", A.U_RENMEZO_EMPLEADODESC \"EmpleadoDescuento\", A.U_RENMEZO_COBROPARCIAL \"CobroParcial\", A.U_RENMEZO_REMISION \"EsNotaRemision\", A.U_RENMEZO_DCTOMONTODEIMP \"PromoDescuentoImporte\", A.U_RENMEZO_CREDITO \"Credito\", A.U_RENMEZO_FOLIOCONSOLID FolioConsolid, A.U_RENMEZO_TIPOSUBDOC \"TipoDocumentoChile\", A.U_RENMEZO_ANTICIPO \"Anticipo\", A.U_RENMEZO_SUCURSALDESTIN \"SucursalDestino\", A.U_RENMEZO_PARAMETRO1 \"Parametro1\", A.U_RENMEZO_PARAMETRO3 \"Parametro3\", A.U_RENMEZO_PARAMETRO4 \"Parametro4\", A.U_RENMEZO_PARAMETRO5 \"Parametro5\", A.U_RENMEZO_PARAMETRO6 \"Parametro6\", A.U_RENMEZO_PARAMETRO7 \"Parametro7\", A.U_RENMEZO_PARAMETRO8 \"Parametro8\", A.U_RENMEZO_PARAMETRO9 \"Parametro9\", A.U_RENMEZO_PARAMETRO10 \"Parametro10\", A.U_RENMEZO_HORAINICIO \"HoraInicioEntero\", A.U_RENMEZO_HORAFIN \"HoraFinEntero\", A.U_RENMEZO_CODIGOCONTACTO \"CodigoContacto\", A.U_RENMEZO_HORAACTUALIZA \"HoraActualiza\", A.U_RENMEZO_MESA \"CodigoMesa\", A.U_RENMEZO_INSTACTUALIZA \"InstaActualiza\", A.U_RENMEZO_VENTACAMBIO \"VentaCambio\", A.U_RENMEZO_FOLIOREFACONSO \"FolioRefaConso\", A.U_RENMEZO_FORMAPAGOPROMO \"FormaPagoPromocion\", A.U_RENMEZO_FOLIONCCONSO \"FolioNCConso\", A.U_RENMEZO_NUMEPROMOESC \"NumeroPromocionEscala\", A.U_RENMEZO_CODIPROMOESC \"CodigoPromocionEscala\", A.U_RENMEZO_CONFIRMAPEDIDO \"ConfirmaPedido\", A.U_RENMEZO_TIPOARCHIVOXML \"TipoArchivoXML\", A.U_RENMEZO_VERSIONR1 \"VersionR1\", A.U_RENMEZO_METODOENVIO \"MetodoEnvio\", A.U_RENMEZO_DIRFISCAL \"DireccionFiscal\", A.U_RENMEZO_DIRDESPACHO \"DireccionEntrega\", A.U_RENMEZO_HORAENTREGA \"HoraEntrega\", A.U_RENMEZO_HORAENTCADENA \"HoraEntregaCadena\", A.U_RENMEZO_FORMATOSELECDA \"FormatoSeleccionado\", A.U_RENMEZO_IMPUESTO \"ImpuestoNetoPartida\", A.U_RENMEZO_DOMICILIO \"DocumentoDomicilio\", A.U_RENMEZO_INTERCOMPANIA \"DocumentoIntercompania\", " + IFN + "(A.U_RENMEZO_SUCURSALANTER,'') \"SucursalAnterior\" FROM \"@RENMEZO_01VENTA\" A WHERE A.Name = '{0}'";
        }
        // Regresa la consulta 3900066
        /// <summary>
        /// Partidas (detalle) de la venta
        /// </summary>
        public static string RegresarConsulta3900066()
        {
            try
            {
                // Detail lines of folio {0} in NUMPARTIDA order. No ESMODIFICADOR filter is
                // applied, so modifier rows come back too, with EsModificador reported as 'N' when
                // null. Tax rate defaults to 0, exchange rate to 1 and gift certificate to ''.
                return "SELECT     A.U_RENMEZO_FOLIO \"Folio\", " +
                       "           A.U_RENMEZO_NUMPARTIDA \"NumeroPartida\", " +
                       "           A.U_RENMEZO_NUMEROARTICULO \"NumeroArticulo\", " +
                       "           A.U_RENMEZO_DESCRIPCION \"Descripcion\", " +
                       "           A.U_RENMEZO_CODIGOBARRAS \"CodigoBarras\", " +
                       "           A.U_RENMEZO_CANTIDAD \"Cantidad\", " +
                       "           A.U_RENMEZO_SINONIMO \"Sinonimo\", " +
                       "           A.U_RENMEZO_CANTSINONIMOS \"CantidadSinonimos\", " +
                       "           A.U_RENMEZO_ALMACEN \"Almacen\", " +
                       "           A.U_RENMEZO_PBSD \"PrecioBrutoSinDescuento\", " +
                       "           A.U_RENMEZO_PBCD \"PrecioBrutoConDescuento\", " +
                       "           A.U_RENMEZO_PNSD \"PrecioNetoSinDescuento\", " +
                       "           A.U_RENMEZO_PNCD \"PrecioNetoConDescuento\", " +
                       "           A.U_RENMEZO_DESCUENTO \"Descuento\", " +
                       "           A.U_RENMEZO_CODIGOIMPUESTO \"CodigoImpuesto\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_IMPUESTOPRCNT, 0) \"TasaImpuesto\", " +
                       "           A.U_RENMEZO_IMPUESTO \"Impuesto\", " +
                       "           A.U_RENMEZO_IMPORTENETO \"ImporteNeto\", " +
                       "           A.U_RENMEZO_MONEDA \"Moneda\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_TIPOCAMBIO, 1) \"TipoCambio\", " +
                       "           A.U_RENMEZO_COMENTARIOS \"Comentarios\", " +
                       "           A.U_RENMEZO_STATUSENTREGA \"EstatusEntrega\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_ESMODIFICADOR, 'N') \"EsModificador\", " +
                       "           A.U_RENMEZO_PARTIDAPADRE \"PartidaPadre\", " +
                       "           A.U_RENMEZO_VENDEDOR \"Vendedor\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_CERTIFICADOREG, '') \"CertificadoRegalo\" " +
                       "FROM       \"@RENMEZO_01VENTADETALLE\" A " +
                       "WHERE      A.U_RENMEZO_FOLIO = '{0}' " +
                       "ORDER BY   A.U_RENMEZO_NUMPARTIDA";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900067
        /// <summary>
        /// Modificadores de las partidas de la venta
        /// </summary>
        public static string RegresarConsulta3900067()
        {
            try
            {
                // Modifiers of every line of folio {0}, ordered by the base line number.
                // Descripcion follows the same rule as Modificadores in 3900064: for type 'A' the
                // identifier is an item code and the item name is shown; otherwise the identifier
                // text itself is shown. The LEFT JOIN keeps modifiers with no matching item.
                return "SELECT     A.U_RENMEZO_FOLIO \"Folio\", " +
                       "           A.U_RENMEZO_NUMERPARTIBASE \"NumeroPartidaBase\", " +
                       "           A.U_RENMEZO_TIPO \"Tipo\", " +
                       "           A.U_RENMEZO_IDENTIFICADOR \"Identificador\", " +
                       "           CASE A.U_RENMEZO_TIPO WHEN 'A' THEN B.\"ItemName\" ELSE A.U_RENMEZO_IDENTIFICADOR END \"Descripcion\" " +
                       "FROM       \"@RENMEZO_01VENTAMODIFICA\" A " +
                       "LEFT JOIN  OITM B ON (B.\"ItemCode\" = A.U_RENMEZO_IDENTIFICADOR) " +
                       "WHERE      A.U_RENMEZO_FOLIO = '{0}' " +
                       "ORDER BY   A.U_RENMEZO_NUMERPARTIBASE";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900068
        /// <summary>
        /// Kits de la venta con su código de barras
        /// </summary>
        public static string RegresarConsulta3900068()
        {
            try
            {
                // Kit lines of folio {0} in LINEA order. The LEFT JOIN on OITM keeps a kit whose
                // code matches no item, with Descripcion and CodigoBarras null.
                return "SELECT     A.U_RENMEZO_FOLIO \"Folio\", " +
                       "           A.U_RENMEZO_LINEA \"Linea\", " +
                       "           A.U_RENMEZO_CODIGOKIT \"CodigoKit\", " +
                       "           B.\"ItemName\" \"Descripcion\", " +
                       "           B.\"CodeBars\" \"CodigoBarras\" " +
                       "FROM       \"@RENMEZO_01VENTAKIT\" A " +
                       "LEFT JOIN  OITM B ON (B.\"ItemCode\" = A.U_RENMEZO_CODIGOKIT) " +
                       "WHERE      A.U_RENMEZO_FOLIO = '{0}' " +
                       "ORDER BY   A.U_RENMEZO_LINEA";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900069
        /// <summary>
        /// Combos de la venta con su código de barras
        /// </summary>
        public static string RegresarConsulta3900069()
        {
            try
            {
                // Combo lines of folio {0} in LINEA order, with the stored quantity, price and
                // quantity type of each combo. Item name and barcode come from OITM and are null
                // when no item matches.
                return "SELECT     A.U_RENMEZO_FOLIO \"Folio\", " +
                       "           A.U_RENMEZO_LINEA \"Linea\", " +
                       "           A.U_RENMEZO_CODIGOCOMBO \"CodigoCombo\", " +
                       "           B.\"ItemName\" \"Descripcion\", " +
                       "           B.\"CodeBars\" \"CodigoBarras\", " +
                       "           A.U_RENMEZO_CANTIDAD \"CantidadCombo\", " +
                       "           A.U_RENMEZO_PRECIO \"PrecioCombo\", " +
                       "           A.U_RENMEZO_TIPOCANTIDAD \"TipoCantidad\" " +
                       "FROM       \"@RENMEZO_01VENTACOMBO\" A " +
                       "LEFT JOIN  OITM B ON (B.\"ItemCode\" = A.U_RENMEZO_CODIGOCOMBO) " +
                       "WHERE      A.U_RENMEZO_FOLIO = '{0}' " +
                       "ORDER BY   A.U_RENMEZO_LINEA";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900070
        /// <summary>
        /// Totales del documento (impuesto, subtotal, total, anticipos y saldo)
        /// </summary>
        public static string RegresarConsulta3900070()
        {
            try
            {
                // Tax is summed over every detail row of the folio, modifier rows included, and
                // defaults to 0 when there are none. The expression is kept in a variable because
                // it is embedded twice: once for Impuesto and once inside Subtotal.
                string sImpuesto = FuncionEsNulo + "((SELECT SUM(B.U_RENMEZO_IMPUESTO) FROM \"@RENMEZO_01VENTADETALLE\" B WHERE B.U_RENMEZO_FOLIO = A.\"Name\"), 0)";
                // Advances are the TOTALNETO sum of 'FA' documents pointing to the folio plus the
                // MONTOANTIC sum in VENTANTICIPO. Each sum defaults to 0 separately, because
                // adding a null sum would make the whole result null. The outer parentheses matter
                // because the expression is later subtracted from the total.
                string sAnticipos = "(" + FuncionEsNulo + "((SELECT SUM(V.U_RENMEZO_TOTALNETO) FROM \"@RENMEZO_01VENTA\" V WHERE V.U_RENMEZO_TIPO = 'FA' AND V.U_RENMEZO_FOLIODESTINO = A.\"Name\"), 0) + " +
                                    FuncionEsNulo + "((SELECT SUM(VA.U_RENMEZO_MONTOANTIC) FROM \"@RENMEZO_01VENTANTICIPO\" VA WHERE VA.U_RENMEZO_FOLIOVENTA = A.\"Name\"), 0))";

                // Totals for folio {0}. Subtotal is the total minus the summed tax, and Saldo is
                // the total minus advances. For a total of 1160 with 160 tax, one FA of 300 and
                // one advance of 200, Subtotal is 1000, TotalAnticipos 500 and Saldo 660.
                // CantidadArticulos sums the quantities of non-modifier rows only, counting a null
                // flag as 'N'. The exchange rate defaults to 1.
                return "SELECT     A.\"Name\" \"Folio\", " +
                       "           A.U_RENMEZO_MONEDA \"Moneda\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_TIPOCAMBIO, 1) \"TipoCambio\", " +
                       "           " + FuncionEsNulo + "((SELECT SUM(B.U_RENMEZO_CANTIDAD) FROM \"@RENMEZO_01VENTADETALLE\" B WHERE B.U_RENMEZO_FOLIO = A.\"Name\" AND " + FuncionEsNulo + "(B.U_RENMEZO_ESMODIFICADOR, 'N') = 'N'), 0) \"CantidadArticulos\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_DCTOMONTO, 0) \"DescuentoGlobal\", " +
                       "           (" + FuncionEsNulo + "(A.U_RENMEZO_TOTALNETO, 0) - " + sImpuesto + ") \"Subtotal\", " +
                       "           " + sImpuesto + " \"Impuesto\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_TOTALNETO, 0) \"Total\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_TOTALNETOMONED, 0) \"TotalMoneda\", " +
                       "           " + sAnticipos + " \"TotalAnticipos\", " +
                       "           (" + FuncionEsNulo + "(A.U_RENMEZO_TOTALNETO, 0) - " + sAnticipos + ") \"Saldo\" " +
                       "FROM       \"@RENMEZO_01VENTA\" A " +
                       "WHERE      A.\"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900071
        /// <summary>
        /// Datos de la factura de la venta; {0} es el campo del folio de la venta en la factura (vacío si el tipo de venta no tiene factura)
        /// </summary>
        public static string RegresarConsulta3900071()
        {
            try
            {
                // Looks up the invoice by a column chosen at run time without putting a column
                // name into the SQL. The CASE compares the literal {0} with three column names and
                // yields the matching column, which is then compared with {1}. With {0} =
                // U_RENMEZO_FOLIOCREDITO and {1} = C1, the filter is FOLIOCREDITO = 'C1'. For an
                // empty or unknown {0} the CASE gives NULL, the comparison is never true and no
                // rows return.
                return "SELECT     A.\"Name\" \"Codigo\", " +
                       "           A.U_RENMEZO_TIPO \"Tipo\", " +
                       "           A.U_RENMEZO_PREFIJOFACTURA \"Prefijo\", " +
                       "           A.U_RENMEZO_FOLIOFACTURA \"FolioFactura\", " +
                       "           A.U_RENMEZO_FECHA \"Fecha\", " +
                       "           A.U_RENMEZO_HORA \"Hora\", " +
                       "           A.U_RENMEZO_CODIGOCLIENTE \"CodigoCliente\", " +
                       "           A.U_RENMEZO_NOMBRE \"Nombre\", " +
                       "           A.U_RENMEZO_RFC \"RFC\", " +
                       "           A.U_RENMEZO_CALLE \"Calle\", " +
                       "           A.U_RENMEZO_NUMEXTFISCAL \"NumeroExterior\", " +
                       "           A.U_RENMEZO_NUMINTFISCAL \"NumeroInterior\", " +
                       "           A.U_RENMEZO_COLONIA \"Colonia\", " +
                       "           A.U_RENMEZO_CIUDAD \"Ciudad\", " +
                       "           A.U_RENMEZO_DELMUN \"DelegacionMunicipio\", " +
                       "           A.U_RENMEZO_CP \"CodigoPostal\", " +
                       "           A.U_RENMEZO_ESTADO \"Estado\", " +
                       "           A.U_RENMEZO_PAIS \"Pais\", " +
                       "           A.U_RENMEZO_TELEFONOCLI \"TelefonoCliente\", " +
                       "           A.U_RENMEZO_TELEFONOCON \"TelefonoContacto\", " +
                       "           A.U_RENMEZO_CALLEENTREGA \"CalleEntrega\", " +
                       "           A.U_RENMEZO_NUMEXTENTREGA \"NumeroExteriorEntrega\", " +
                       "           A.U_RENMEZO_NUMINTENTREGA \"NumeroInteriorEntrega\", " +
                       "           A.U_RENMEZO_COLONIAENTREGA \"ColoniaEntrega\", " +
                       "           A.U_RENMEZO_CIUDADENTREGA \"CiudadEntrega\", " +
                       "           A.U_RENMEZO_DELMUNENTREGA \"DelegacionMunicipioEntrega\", " +
                       "           A.U_RENMEZO_CPENTREGA \"CodigoPostalEntrega\", " +
                       "           A.U_RENMEZO_ESTADOENTREGA \"EstadoEntrega\", " +
                       "           A.U_RENMEZO_PAISENTREGA \"PaisEntrega\", " +
                       "           A.U_RENMEZO_METODOPAGO \"MetodoPago\", " +
                       "           A.U_RENMEZO_NUMCUENTAPAGO \"NumeroCuentaPago\", " +
                       "           A.U_RENMEZO_REGIMENFISCAL \"RegimenFiscal\", " +
                       "           A.U_RENMEZO_LUGEXPEDICION \"LugarExpedicion\", " +
                       "           " + FuncionEsNulo + "(A.U_RENMEZO_FOLIOOPER, '') \"FolioOperacion\", " +
                       "           A.U_RENMEZO_FECHATIMB \"FechaTimbrado\", " +
                       "           A.U_RENMEZO_NUMEROCERT \"NumeroCertificado\", " +
                       "           A.U_RENMEZO_NUMCERTSAT \"NumeroCertificadoSAT\", " +
                       "           A.U_RENMEZO_SELLODIGITAL \"SelloDigital\", " +
                       "           A.U_RENMEZO_SELLOSAT \"SelloSAT\", " +
                       "           A.U_RENMEZO_CADENAORIGINAL \"CadenaOriginal\" " +
                       "FROM       \"@RENMEZO_01FACTURA\" A " +
                       "WHERE      CASE '{0}' " +
                       "               WHEN 'U_RENMEZO_FOLIOMOSTRADOR' THEN A.U_RENMEZO_FOLIOMOSTRADOR " +
                       "               WHEN 'U_RENMEZO_FOLIOCREDITO' THEN A.U_RENMEZO_FOLIOCREDITO " +
                       "               WHEN 'U_RENMEZO_FOLIOVENTA' THEN A.U_RENMEZO_FOLIOVENTA " +
                       "           END = '{1}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900072
        /// <summary>
        /// Cantidad de anticipos (facturas de anticipo y abonos) de una nota de domicilio
        /// </summary>
        public static string RegresarConsulta3900072()
        {
            try
            {
                // Counts the advances of folio {0} by stacking, with UNION ALL, the 'FA' documents
                // that name it as destination and its VENTANTICIPO rows, so duplicates are kept;
                // two FA documents and one advance give 3. Both branches use the same placeholder,
                // so the caller supplies a single value.
                return "SELECT     COUNT(X.\"Folio\") \"TotalAnticipos\" " +
                       "FROM       (SELECT     V.\"Name\" \"Folio\" " +
                       "            FROM       \"@RENMEZO_01VENTA\" V " +
                       "            WHERE      V.U_RENMEZO_TIPO = 'FA' " +
                       "                       AND V.U_RENMEZO_FOLIODESTINO = '{0}' " +
                       "            UNION ALL " +
                       "            SELECT     VA.\"Name\" \"Folio\" " +
                       "            FROM       \"@RENMEZO_01VENTANTICIPO\" VA " +
                       "            WHERE      VA.U_RENMEZO_FOLIOVENTA = '{0}') X";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        // Regresa la consulta 3900084
        /// <summary>
        /// Cantidad de facturas de anticipo (FA) de los folios de destino; {0} es la lista de folios ya entrecomillados
        /// </summary>
        public static string RegresarConsulta3900084()
        {
            try
            {
                // {0} is inserted into IN as given, so the caller must pass at least one quoted
                // folio, for example 'F1','F2'; an empty list yields IN (), which is not valid
                // SQL. The count covers all listed folios together, not one count per folio.
                return "SELECT     COUNT(A.\"Name\") \"Registros\" " +
                       "FROM       \"@RENMEZO_01VENTA\" A " +
                       "WHERE      A.U_RENMEZO_TIPO = 'FA' " +
                       "           AND A.U_RENMEZO_FOLIODESTINO IN ({0})";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        #endregion
    }
}
