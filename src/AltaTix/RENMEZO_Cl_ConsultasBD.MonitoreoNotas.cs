/*
 * Builds the text of one SQL query that lists delivery sales documents for a branch, in either the
 * SAP HANA or the SQL Server dialect. The single method reads the class-level TipoBD to choose the
 * dialect and returns a string without running anything. In both dialects, two SELECTs joined by
 * UNION produce the same columns: one for documents of type 'DA', and one for documents of type
 * 'PE' flagged U_RENMEZO_DOMICILIO = 'Y'. The text contains the composite-format placeholders {0}
 * to {7}, which must be filled in before the query can run. Any column change has to be repeated
 * in all four SELECTs and their GROUP BY lists.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Security.Cryptography;


namespace AltaTix
{
    public static partial class  RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Every SELECT uses the same placeholders. {0} to {4} become the Estatus labels for the
        /// status codes 'A', 'P', 'E', 'L' and 'V'; any other code, or NULL, leaves Estatus NULL.
        /// {5} is inserted as raw text right after the type filter, so it must be empty or begin
        /// with AND. {6} sits inside quotes and is compared to the parent-branch column of the
        /// branch joined as O. {7} must be a column name of the sales table that holds a branch
        /// Code. O is left-joined but then filtered in WHERE, so documents with no matching branch
        /// row are dropped.
        /// </summary>
        public static String RegresarConsulta3900063()
        {
            // Only the Hana value selects the HANA text (IFNULL, || and TO_NVARCHAR); every other
            // TipoBD value gets the SQL Server text (ISNULL, + and CONVERT). Both return the same
            // column names in the same order, but FechaCreacion is formatted differently: HANA
            // gives YYYY/MM/DD, while SQL Server style 103 gives dd/mm/yyyy. Code that parses that
            // column has to accept both. In both dialects a missing creation date falls back to
            // the server's current date. A missing driver row makes the concatenated name NULL, so
            // NombreRepartidor shows 'Entrega en tienda'.
            if (TipoBD == eTipoBD.Hana)
            {
                // Fecha combines the delivery date with characters 1–2 and 4–5 of the
                // delivery-time string, so that string is expected in HH:MM form. For example,
                // '14:30' gives the date followed by 14:30:00, and a NULL time gives 00:00:00.
                // Counting detail line numbers per folio requires the long GROUP BY, which must
                // list every non-aggregated column. TotalAnticipos adds the net totals of 'FA'
                // documents that point at this folio to its rows in the advance table: 300 and 200
                // give 500. With neither present both sums are NULL and IFNULL returns 0. UNION
                // removes rows repeated across the two halves.
                return
"SELECT         'false' \"Seleccionado\","+
"               CAST( \t\t            TO_NVARCHAR(A.U_RENMEZO_FECHAENTREGA, 'YYYY/MM/DD') || ' ' ||    \t\t        "+
"IFNULL(SUBSTRING(A.U_RENMEZO_HORAENTCADENA,1,2),'00') || ':' ||    \t\t        IFNULL(SUBSTRING(A.U_RENMEZO_HORAENTCADENA,4,2),'00') ||':00'               "+
" AS DATETIME) \"Fecha\",               A.\"Name\" \"Folio\",               IFNULL((H.\"firstName\" || ' ' || H.\"lastName\"), 'Entrega en tienda') "+
"\"NombreRepartidor\",               C.\"CardCode\" \"CodigoCliente\",              "+
" IFNULL(N.U_RENMEZO_RAZONSOCIAL, C.\"CardName\") \"Cliente\",               C.\"GroupCode\" \"CodigoGrupoCliente\",               "+
"D.\"TrnspName\" \"MetodoEnvio\",               A.U_RENMEZO_HORAENTCADENA \"Hora\",                F.\"Name\" \"Contacto\",              "+
"E.\"Name\" \"Zona\",               E.\"Code\" \"CodigoZona\",               "+
" COUNT(B.U_RENMEZO_NUMPARTIDA) \"NumeroArticulosDocumento\",              "+
" A.U_RENMEZO_COMENTARIO \"Comentario\",               IFNULL(A.U_RENMEZO_FOLIODESTINO,'') \"FolioVenta\",              "+
" A.U_RENMEZO_AUTORIZADO \"AutorizadoCallCenter\",               A.U_RENMEZO_MONEDA \"Moneda\",               A.U_RENMEZO_TIPOCAMBIO \"TipoCambio\",               "+
"A.U_RENMEZO_TOTALNETO \"TotalNeto\",               IFNULL(G.\"PymntGroup\",'') \"CondicionPago\",              "+
" '' \"ProximaRecurrencia\",                '' \"DescripcionEstatusOR\",                '' \"EstatusOrdenRecurrente\",                "+
"CASE A.U_RENMEZO_STATUS WHEN 'A' THEN '{0}' WHEN 'P' THEN '{1}' WHEN 'E' THEN '{2}' WHEN 'L' THEN '{3}' WHEN 'V' THEN '{4}' END "+
"\"Estatus\",              A.U_RENMEZO_TOTALNETOMONED \"Total\",               K.U_RENMEZO_TELEFONOCLI \"Telefono\",               "+
"IFNULL(K.U_RENMEZO_CALLEENTREGA,'') || ' ' || IFNULL(K.U_RENMEZO_NUMEXTENTREGA,'') || ' ' || IFNULL(K.U_RENMEZO_NUMINTENTREGA,'') "+
" || ' ' || IFNULL(K.U_RENMEZO_COLONIAENTREGA,'') || ' '                || IFNULL(K.U_RENMEZO_DELMUNENTREGA,'')|| ' ' || "+
"IFNULL(K.U_RENMEZO_CPENTREGA,'') || ' ' || IFNULL(M.\"Name\",'') || ' ' || IFNULL(L.\"Name\",'') \"Direccion\" ,              "+
"IFNULL(C.\"Notes\",'') \"ComentariosCliente\" ,              IFNULL(D.U_RENMEZO_01PRIORIDAD, 'N') \"Prioridad\",               "+
"IFNULL (D.U_RENMEZO_01ENTRETIENDA, 'N') \"EntregaTienda\",               A.U_RENMEZO_HORAENTREGA \"HoraEntrega\",               "+
"IFNULL((SELECT          SUM(A.TOTAL) \"TotalAnticipo\"                        FROM                        (              "+
"              SELECT          SUM(V.U_RENMEZO_TOTALNETO) TOTAL              "+
"              FROM            \"@RENMEZO_01VENTA\" V              "+
"              WHERE           V.U_RENMEZO_TIPO = 'FA'              "+
"                              AND V.U_RENMEZO_FOLIODESTINO = A.\"Name\"            "+
"                UNION ALL          "+
"              SELECT          SUM(VA.U_RENMEZO_MONTOANTIC) TOTAL              "+
"              FROM            \"@RENMEZO_01VENTANTICIPO\" VA              "+
"              WHERE           VA.U_RENMEZO_FOLIOVENTA = A.\"Name\"                         ) A ), 0) \"TotalAnticipos\",              "+
" IFNULL(A.U_RENMEZO_SUCURSALANTER,'') \"Sucursal\",               IFNULL(A.U_RENMEZO_SUCURSALDESTIN,'') \"SucursalDestino\",               "+
"IFNULL(Q.\"Name\",'') \"NombreSucursal\",               IFNULL(R.\"Name\",'') \"NombreSucursalDestino\",              "+
" CASE A.U_RENMEZO_AUTORIZADO                WHEN 'N'                THEN 'RENMEZO_IM_NoAutorizado.png'              "+
"  ELSE                    CASE P.U_RENMEZO_TRANSFCOMPL                    WHEN  'N'                    THEN 'RENMEZO_IM_EnEspera.png'                    ELSE 'RENMEZO_IM_Completado.png'                  "+
" END                END \"Autorizado\",               A.U_RENMEZO_CONDICIONPAGO \"CodigoCondicionPago\",               "+
"IFNULL(TO_NVARCHAR(A.U_RENMEZO_FECHA, 'YYYY/MM/DD'),TO_NVARCHAR(GETDATE(), 'YYYY/MM/DD')) \"FechaCreacion\",              "+
" IFNULL(A.U_RENMEZO_HORACADENA,'') \"HoraCreacion\",               IFNULL(A.U_RENMEZO_USUARIO,'') \"CodigoUsuarioCreacion\",               "+
"IFNULL(S.\"Name\",'') \"NombreUsuarioCreacion\" FROM           \"@RENMEZO_01VENTA\" A LEFT JOIN      \"@RENMEZO_01VENTADETALLE\" B "+
"ON (B.U_RENMEZO_FOLIO = A.\"Name\") LEFT JOIN      OCRD C ON (C.\"CardCode\" = A.U_RENMEZO_CLIENTE) LEFT JOIN      OSHP D ON (D.\"TrnspCode\" = A.U_RENMEZO_METODOENVIO) "+
"LEFT JOIN      \"@RENMEZO_01ZONA\" E ON (E.\"Code\" = A.U_RENMEZO_ZONA) LEFT JOIN      OCPR F ON (F.\"CntctCode\" = A.U_RENMEZO_CODIGOCONTACTO) "+
"LEFT JOIN      OCTG G ON (G.\"GroupNum\" = A.U_RENMEZO_CONDICIONPAGO) LEFT JOIN      OHEM H ON (A.U_RENMEZO_REPARTIDOR = H.\"empID\") "+
"LEFT JOIN      \"@RENMEZO_01FACTURA\" K ON (K.U_RENMEZO_FOLIOMOSTRADOR = A.\"Name\") LEFT JOIN      OCRY L ON (K.U_RENMEZO_PAISENTREGA = L.\"Code\") "+
"LEFT JOIN      OCST M ON (K.U_RENMEZO_ESTADOENTREGA = M.\"Code\") LEFT JOIN      \"@RENMEZO_01CLIEALTERNO\" N ON (A.U_RENMEZO_CLIENTEALTERNO = N.\"Code\") "+
"LEFT JOIN      \"@RENMEZO_01SUCURSAL\" O ON (A.{7} = O.\"Code\") LEFT JOIN           \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" "+
"AND P.U_RENMEZO_ULTIMATRANSFER = 'Y') LEFT JOIN      \"@RENMEZO_01SUCURSAL\" Q ON (Q.\"Code\" = A.U_RENMEZO_SUCURSALANTER) LEFT JOIN      \"@RENMEZO_01SUCURSAL\" R "+
"ON (R.\"Code\" = A.U_RENMEZO_SUCURSALDESTIN) LEFT JOIN      \"@RENMEZO_01AUTEMPROL\" S ON (A.U_RENMEZO_USUARIO = S.\"Code\" AND S.U_RENMEZO_TIPO = 'E') WHERE          A.U_RENMEZO_TIPO = 'DA'                "+
"{5}                AND O.U_RENMEZO_SUCURSALPADRE = '{6}' GROUP  BY      D.U_RENMEZO_01PRIORIDAD, D.U_RENMEZO_01ENTRETIENDA,"+
" A.U_RENMEZO_HORAENTREGA, A.\"Name\", C.\"CardName\", D.\"TrnspName\", F.\"Name\", A.U_RENMEZO_HORAENTCADENA, E.\"Name\", E.\"Code\", A.U_RENMEZO_COMENTARIO,                A.U_RENMEZO_FOLIODESTINO, A.U_RENMEZO_MONEDA, A.U_RENMEZO_TIPOCAMBIO, A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_STATUS, G.\"PymntGroup\", A.U_RENMEZO_FECHAENTREGA,"+
"(H.\"firstName\" || ' ' || H.\"lastName\"),                A.U_RENMEZO_TOTALNETOMONED, C.\"CardCode\", C.\"GroupCode\", K.U_RENMEZO_TELEFONOCLI, C.\"Notes\", U_RENMEZO_CALLEENTREGA, U_RENMEZO_NUMINTENTREGA, "+
"U_RENMEZO_NUMEXTENTREGA, U_RENMEZO_COLONIAENTREGA,                U_RENMEZO_DELMUNENTREGA, U_RENMEZO_CIUDADENTREGA, U_RENMEZO_CPENTREGA, U_RENMEZO_PAISENTREGA, U_RENMEZO_ESTADOENTREGA, L.\"Name\", M.\"Name\","+
" N.U_RENMEZO_RAZONSOCIAL, A.U_RENMEZO_SUCURSALANTER,                A.U_RENMEZO_SUCURSALDESTIN, A.U_RENMEZO_AUTORIZADO, P.U_RENMEZO_TRANSFCOMPL,A.U_RENMEZO_CONDICIONPAGO,Q.\"Name\", R.\"Name\",A.U_RENMEZO_FECHA,A.U_RENMEZO_HORACADENA,"+
"A.U_RENMEZO_USUARIO,S.\"Name\"  UNION              SELECT         'false' \"Seleccionado\",                "+
"   CAST( \t\t            TO_NVARCHAR(A.U_RENMEZO_FECHAENTREGA, 'YYYY/MM/DD') || ' ' ||    \t\t        IFNULL(SUBSTRING(A.U_RENMEZO_HORAENTCADENA,1,2),'00') || ':' ||"+
"     \t\t        IFNULL(SUBSTRING(A.U_RENMEZO_HORAENTCADENA,4,2),'00') ||':00'                AS DATETIME) \"Fecha\",                A.\"Name\" \"Folio\",   "+
"            IFNULL((H.\"firstName\" || ' ' || H.\"lastName\"), 'Entrega en tienda') \"NombreRepartidor\",                C.\"CardCode\" \"CodigoCliente\",            "+
"    IFNULL(N.U_RENMEZO_RAZONSOCIAL, C.\"CardName\") \"Cliente\",                C.\"GroupCode\" \"CodigoGrupoCliente\",                D.\"TrnspName\" \"MetodoEnvio\",         "+
"       A.U_RENMEZO_HORAENTCADENA \"Hora\",                F.\"Name\" \"Contacto\",                E.\"Name\" \"Zona\",            "+
"    E.\"Code\" \"CodigoZona\",                COUNT(B.U_RENMEZO_NUMPARTIDA) \"NumeroArticulosDocumento\",                A.U_RENMEZO_COMENTARIO \"Comentario\",             "+
"   IFNULL(A.U_RENMEZO_FOLIODESTINO,'') \"FolioVenta\",                A.U_RENMEZO_AUTORIZADO \"AutorizadoCallCenter\",                A.U_RENMEZO_MONEDA \"Moneda\",              "+
"  A.U_RENMEZO_TIPOCAMBIO \"TipoCambio\",                A.U_RENMEZO_TOTALNETO \"TotalNeto\",                IFNULL(G.\"PymntGroup\",'') \"CondicionPago\",                ''"+
" \"ProximaRecurrencia\",                '' \"DescripcionEstatusOR\",                '' \"EstatusOrdenRecurrente\",                CASE A.U_RENMEZO_STATUS WHEN 'A' THEN '{0}'"+
" WHEN 'P' THEN '{1}' WHEN 'E' THEN '{2}' WHEN 'L' THEN '{3}' WHEN 'V' THEN '{4}' END \"Estatus\",                A.U_RENMEZO_TOTALNETOMONED \"Total\",               "+
" K.U_RENMEZO_TELEFONOCLI \"Telefono\",                IFNULL(K.U_RENMEZO_CALLEENTREGA,'') || ' ' || IFNULL(K.U_RENMEZO_NUMEXTENTREGA,'') || ' ' || IFNULL(K.U_RENMEZO_NUMINTENTREGA,'') "+
" || ' ' || IFNULL(K.U_RENMEZO_COLONIAENTREGA,'') || ' '                || IFNULL(K.U_RENMEZO_DELMUNENTREGA,'')|| ' ' || IFNULL(K.U_RENMEZO_CPENTREGA,'') || ' ' || IFNULL(M.\"Name\",'')"+
" || ' ' || IFNULL(L.\"Name\",'') \"Direccion\" ,                IFNULL(C.\"Notes\",'') \"ComentariosCliente\" ,                IFNULL(D.U_RENMEZO_01PRIORIDAD, 'N') \"Prioridad\","+
"                IFNULL (D.U_RENMEZO_01ENTRETIENDA, 'N') \"EntregaTienda\",                A.U_RENMEZO_HORAENTREGA \"HoraEntrega\",                IFNULL((SELECT          SUM(A.TOTAL) "+
"\"TotalAnticipo\"                        FROM                        (                            SELECT          SUM(V.U_RENMEZO_TOTALNETO) TOTAL                          "+
"  FROM            \"@RENMEZO_01VENTA\" V                            WHERE           V.U_RENMEZO_TIPO = 'FA'                                            AND V.U_RENMEZO_FOLIODESTINO = A.\"Name\"                           "+
" UNION ALL                        SELECT          SUM(VA.U_RENMEZO_MONTOANTIC) TOTAL                            FROM            \"@RENMEZO_01VENTANTICIPO\" VA                          "+
"  WHERE           VA.U_RENMEZO_FOLIOVENTA = A.\"Name\"                         ) A ), 0) \"TotalAnticipos\",                IFNULL(A.U_RENMEZO_SUCURSALANTER,'') \"Sucursal\",   "+
"             IFNULL(A.U_RENMEZO_SUCURSALDESTIN,'') \"SucursalDestino\",                IFNULL(Q.\"Name\",'') \"NombreSucursal\",                IFNULL(R.\"Name\",'') \"NombreSucursalDestino\",         "+
"       CASE A.U_RENMEZO_AUTORIZADO                WHEN 'N'                THEN 'RENMEZO_IM_NoAutorizado.png'                ELSE                    CASE P.U_RENMEZO_TRANSFCOMPL                    WHEN  'N'                    THEN 'RENMEZO_IM_EnEspera.png'   "+
"                 ELSE 'RENMEZO_IM_Completado.png'                    END                END \"Autorizado\",                A.U_RENMEZO_CONDICIONPAGO \"CodigoCondicionPago\",           "+
"     IFNULL(TO_NVARCHAR(A.U_RENMEZO_FECHA, 'YYYY/MM/DD'),TO_NVARCHAR(GETDATE(), 'YYYY/MM/DD')) \"FechaCreacion\",               IFNULL(A.U_RENMEZO_HORACADENA,'')"+
" \"HoraCreacion\",                IFNULL(A.U_RENMEZO_USUARIO,'') \"CodigoUsuarioCreacion\",                IFNULL(S.\"Name\",'') \"NombreUsuarioCreacion\" FROM           \"@RENMEZO_01VENTA\" A    "+
"            LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\")                LEFT JOIN OCRD C ON (C.\"CardCode\" = A.U_RENMEZO_CLIENTE) "+
"               LEFT JOIN OSHP D ON (D.\"TrnspCode\" = A.U_RENMEZO_METODOENVIO)                LEFT JOIN \"@RENMEZO_01ZONA\" E ON (E.\"Code\" = A.U_RENMEZO_ZONA)                "+
"LEFT JOIN OCPR F ON (F.\"CntctCode\" = A.U_RENMEZO_CODIGOCONTACTO)                LEFT JOIN OCTG G ON (G.\"GroupNum\" = A.U_RENMEZO_CONDICIONPAGO)  "+
"              LEFT JOIN OHEM H ON (A.U_RENMEZO_REPARTIDOR = H.\"empID\")                LEFT JOIN \"@RENMEZO_01FACTURA\" K ON "+
"(K.U_RENMEZO_FOLIOMOSTRADOR = A.\"Name\")                LEFT JOIN OCRY L ON (K.U_RENMEZO_PAISENTREGA = L.\"Code\")                LEFT JOIN OCST M ON (K.U_RENMEZO_ESTADOENTREGA = M.\"Code\")    "+
"            LEFT JOIN \"@RENMEZO_01CLIEALTERNO\" N ON (A.U_RENMEZO_CLIENTEALTERNO = N.\"Code\")                LEFT JOIN \"@RENMEZO_01SUCURSAL\" O ON (A.{7} = O.\"Code\") "+
"               LEFT JOIN \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y')                LEFT JOIN \"@RENMEZO_01SUCURSAL\" Q ON (Q.\"Code\" = A.U_RENMEZO_SUCURSALANTER)                "+
"LEFT JOIN \"@RENMEZO_01SUCURSAL\" R ON (R.\"Code\" = A.U_RENMEZO_SUCURSALDESTIN) LEFT JOIN      \"@RENMEZO_01AUTEMPROL\" S ON (A.U_RENMEZO_USUARIO = S.\"Code\" AND S.U_RENMEZO_TIPO = 'E') WHERE          A.U_RENMEZO_TIPO = 'PE' "+
"AND A.U_RENMEZO_DOMICILIO = 'Y'                {5}                AND O.U_RENMEZO_SUCURSALPADRE = '{6}' GROUP  BY      D.U_RENMEZO_01PRIORIDAD, D.U_RENMEZO_01ENTRETIENDA, "+
"A.U_RENMEZO_HORAENTREGA, A.\"Name\", C.\"CardName\", D.\"TrnspName\", F.\"Name\", A.U_RENMEZO_HORAENTCADENA, E.\"Name\", E.\"Code\", A.U_RENMEZO_COMENTARIO,                A.U_RENMEZO_FOLIODESTINO,"+
" A.U_RENMEZO_MONEDA, A.U_RENMEZO_TIPOCAMBIO, A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_STATUS, G.\"PymntGroup\", A.U_RENMEZO_FECHAENTREGA,(H.\"firstName\" || ' ' || H.\"lastName\"),                "+
"A.U_RENMEZO_TOTALNETOMONED, C.\"CardCode\", C.\"GroupCode\", K.U_RENMEZO_TELEFONOCLI, C.\"Notes\", U_RENMEZO_CALLEENTREGA, U_RENMEZO_NUMINTENTREGA, U_RENMEZO_NUMEXTENTREGA, U_RENMEZO_COLONIAENTREGA,"+
"                U_RENMEZO_DELMUNENTREGA, U_RENMEZO_CIUDADENTREGA, U_RENMEZO_CPENTREGA, U_RENMEZO_PAISENTREGA, U_RENMEZO_ESTADOENTREGA, L.\"Name\", M.\"Name\", N.U_RENMEZO_RAZONSOCIAL, A.U_RENMEZO_SUCURSALANTER,"+
"                A.U_RENMEZO_SUCURSALDESTIN, A.U_RENMEZO_AUTORIZADO, P.U_RENMEZO_TRANSFCOMPL,A.U_RENMEZO_CONDICIONPAGO,Q.\"Name\", R.\"Name\",A.U_RENMEZO_FECHA,A.U_RENMEZO_HORACADENA,A.U_RENMEZO_USUARIO,S.\"Name\""+
"  ";
            }
            else
            {
                // This version pads the time string instead of slicing fixed positions. '930'
                // becomes '0930', giving hour 09 and minute 30. '1430' and '14:30' both give 14
                // and 30, because the hour part is cast to varchar(4) and the minute part to
                // varchar(5) before the right-hand cut; NULL becomes '00', giving 00:00. The
                // Autorizado icon is NoAutorizado when U_RENMEZO_AUTORIZADO is 'N'. Otherwise it
                // is EnEspera only when the latest transfer row (ULTIMATRANSFER 'Y') has
                // TRANSFCOMPL 'N', and Completado in every other case, including a NULL flag or no
                // transfer row.
                return
"SELECT         'false' \"Seleccionado\",              cast(                    convert(char(8), U_RENMEZO_FECHAENTREGA, 112) + ' ' +                "+
"    left(right('0000' + cast(ISNULL(U_RENMEZO_HORAENTCADENA,'00') as varchar(4)), 4), 2) + ':' +                    right(right('0000' + cast(ISNULL(U_RENMEZO_HORAENTCADENA,'00') as "+
"varchar(5)), 4), 2)                as datetime)  \"Fecha\",                A.\"Name\" \"Folio\",                ISNULL((H.\"firstName\"+' ' + H.\"lastName\"), 'Entrega en tienda') "+
"\"NombreRepartidor\",                C.\"CardCode\" \"CodigoCliente\",                ISNULL(N.U_RENMEZO_RAZONSOCIAL, C.\"CardName\") \"Cliente\",                C.\"GroupCode\" \"CodigoGrupoCliente\",  "+
"              D.\"TrnspName\" \"MetodoEnvio\",                A.U_RENMEZO_HORAENTCADENA \"Hora\",                F.\"Name\" \"Contacto\",                E.\"Name\" \"Zona\", "+
"              E.\"Code\" \"CodigoZona\",                COUNT(B.U_RENMEZO_NUMPARTIDA) \"NumeroArticulosDocumento\",                A.U_RENMEZO_COMENTARIO \"Comentario\",                ISNULL(A.U_RENMEZO_FOLIODESTINO,'') \"FolioVenta\",   "+
"             A.U_RENMEZO_AUTORIZADO \"AutorizadoCallCenter\",                A.U_RENMEZO_MONEDA \"Moneda\",                A.U_RENMEZO_TIPOCAMBIO \"TipoCambio\",                A.U_RENMEZO_TOTALNETO \"TotalNeto\",   "+
"             ISNULL( G.\"PymntGroup\",'') \"CondicionPago\",                '' \"ProximaRecurrencia\",                '' \"DescripcionEstatusOR\",                '' \"EstatusOrdenRecurrente\",               "+
" CASE A.U_RENMEZO_STATUS WHEN 'A' THEN '{0}' WHEN 'P' THEN '{1}' WHEN 'E' THEN '{2}' WHEN 'L' THEN '{3}' WHEN 'V' THEN '{4}' END \"Estatus\",                A.U_RENMEZO_TOTALNETOMONED \"Total\",             "+
"   K.U_RENMEZO_TELEFONOCLI \"Telefono\",                ISNULL(K.U_RENMEZO_CALLEENTREGA,'') + ' ' + ISNULL(K.U_RENMEZO_NUMEXTENTREGA,'') + ' ' + ISNULL(K.U_RENMEZO_NUMINTENTREGA,'')  + ' ' + ISNULL(K.U_RENMEZO_COLONIAENTREGA,'') + ' '  + ISNULL(K.U_RENMEZO_DELMUNENTREGA,'')+ ' ' + "+
"ISNULL(K.U_RENMEZO_CPENTREGA,'') + ' ' +  ISNULL(M.\"Name\",'') + ' ' + ISNULL(L.\"Name\",'') \"Direccion\" ,                ISNULL(C.\"Notes\",'') \"ComentariosCliente\" ,            "+
"   ISNULL(D.U_RENMEZO_01PRIORIDAD, 'N') \"Prioridad\",                ISNULL(D.U_RENMEZO_01ENTRETIENDA, 'N') \"EntregaTienda\",                A.U_RENMEZO_HORAENTREGA \"HoraEntrega\",                ISNULL((SELECT "+
"          SUM(A.TOTAL) \"TotalAnticipo\"                        FROM                        (                            SELECT          SUM(V.U_RENMEZO_TOTALNETO) TOTAL                           "+
" FROM            \"@RENMEZO_01VENTA\" V                            WHERE           V.U_RENMEZO_TIPO = 'FA'                                            AND V.U_RENMEZO_FOLIODESTINO = A.\"Name\"                           "+
" UNION ALL                        SELECT          SUM(VA.U_RENMEZO_MONTOANTIC) TOTAL                            FROM            \"@RENMEZO_01VENTANTICIPO\" VA                           "+
" WHERE           VA.U_RENMEZO_FOLIOVENTA = A.\"Name\"                         ) A ), 0) \"TotalAnticipos\",                ISNULL(A.U_RENMEZO_SUCURSALANTER,'') \"Sucursal\",               "+
" ISNULL(A.U_RENMEZO_SUCURSALDESTIN,'') \"SucursalDestino\",                ISNULL(Q.NAME,'') \"NombreSucursal\",                ISNULL(R.NAME,'') \"NombreSucursalDestino\",                CASE A.U_RENMEZO_AUTORIZADO"+
"                WHEN 'N'                THEN 'RENMEZO_IM_NoAutorizado.png'                ELSE                    CASE P.U_RENMEZO_TRANSFCOMPL                    WHEN  'N'                    THEN 'RENMEZO_IM_EnEspera.png'                    "+
"ELSE 'RENMEZO_IM_Completado.png'                    END   "+
" END \"Autorizado\",                A.U_RENMEZO_CONDICIONPAGO \"CodigoCondicionPago\",       ISNULL( CONVERT(CHAR(10),A.U_RENMEZO_FECHA,103),CONVERT(CHAR(10), CURRENT_TIMESTAMP, 103)) "+
"\"FechaCreacion\",               ISNULL(A.U_RENMEZO_HORACADENA,'') \"HoraCreacion\",                ISNULL(A.U_RENMEZO_USUARIO,'') \"CodigoUsuarioCreacion\",                ISNULL(S.Name,'') \"NombreUsuarioCreacion\" FROM           \"@RENMEZO_01VENTA\" A"+
"                LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\")                LEFT JOIN OCRD C ON (C.\"CardCode\" = A.U_RENMEZO_CLIENTE)  "+
"              LEFT JOIN OSHP D ON (D.\"TrnspCode\" = A.U_RENMEZO_METODOENVIO)                LEFT JOIN \"@RENMEZO_01ZONA\" E ON (E.\"Code\" = A.U_RENMEZO_ZONA)           "+
"     LEFT JOIN OCPR F ON (F.\"CntctCode\" = A.U_RENMEZO_CODIGOCONTACTO)                LEFT JOIN OCTG G ON (G.\"GroupNum\" = A.U_RENMEZO_CONDICIONPAGO)                LEFT JOIN OHEM H ON (A.U_RENMEZO_REPARTIDOR = H.\"empID\") "+
"               LEFT JOIN \"@RENMEZO_01FACTURA\" K ON (K.U_RENMEZO_FOLIOMOSTRADOR = A.\"Name\")                LEFT JOIN OCRY L ON (K.U_RENMEZO_PAISENTREGA = L.\"Code\")            "+
"    LEFT JOIN OCST M ON (K.U_RENMEZO_ESTADOENTREGA = M.\"Code\")                LEFT JOIN \"@RENMEZO_01CLIEALTERNO\" N ON (A.U_RENMEZO_CLIENTEALTERNO = N.\"Code\")                LEFT JOIN \"@RENMEZO_01SUCURSAL\" O ON (A.{7} = O.\"Code\") "+
"               LEFT JOIN \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y')                LEFT JOIN \"@RENMEZO_01SUCURSAL\" Q ON "+
"(Q.\"Code\" = A.U_RENMEZO_SUCURSALANTER)                LEFT JOIN \"@RENMEZO_01SUCURSAL\" R ON (R.\"Code\" = A.U_RENMEZO_SUCURSALDESTIN) LEFT JOIN      \"@RENMEZO_01AUTEMPROL\" S ON (A.U_RENMEZO_USUARIO = S.\"Code\" AND S.U_RENMEZO_TIPO = 'E') "+
"WHERE          A.U_RENMEZO_TIPO = 'DA'               {5}                AND O.U_RENMEZO_SUCURSALPADRE = '{6}' GROUP  BY      D.U_RENMEZO_01PRIORIDAD, D.U_RENMEZO_01ENTRETIENDA, "+
"A.U_RENMEZO_HORAENTREGA, A.\"Name\", C.\"CardName\", D.\"TrnspName\", F.\"Name\", A.U_RENMEZO_HORAENTCADENA, E.\"Name\", E.\"Code\", A.U_RENMEZO_COMENTARIO,                "+
"A.U_RENMEZO_FOLIODESTINO, A.U_RENMEZO_MONEDA, A.U_RENMEZO_TIPOCAMBIO, A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_STATUS, G.\"PymntGroup\", A.U_RENMEZO_FECHAENTREGA,(H.\"firstName\"+' ' + H.\"lastName\"),                "+
"A.U_RENMEZO_TOTALNETOMONED, C.\"CardCode\", C.\"GroupCode\", K.U_RENMEZO_TELEFONOCLI, C.\"Notes\", U_RENMEZO_CALLEENTREGA, U_RENMEZO_NUMINTENTREGA, U_RENMEZO_NUMEXTENTREGA, U_RENMEZO_COLONIAENTREGA,       "+
"         U_RENMEZO_DELMUNENTREGA, U_RENMEZO_CIUDADENTREGA, U_RENMEZO_CPENTREGA, U_RENMEZO_PAISENTREGA, U_RENMEZO_ESTADOENTREGA, L.\"Name\", M.\"Name\", N.U_RENMEZO_RAZONSOCIAL, A.U_RENMEZO_SUCURSALANTER, "+
"A.U_RENMEZO_SUCURSALDESTIN,                A.U_RENMEZO_AUTORIZADO,P.U_RENMEZO_TRANSFCOMPL,A.U_RENMEZO_CONDICIONPAGO,Q.NAME, R.NAME,A.U_RENMEZO_FECHA,A.U_RENMEZO_HORACADENA,A.U_RENMEZO_USUARIO,"+
"S.\"Name\"  UNION SELECT         'false' \"Seleccionado\",              cast(                    convert(char(8), U_RENMEZO_FECHAENTREGA, 112) + ' ' +                   "+
" left(right('0000' + cast(ISNULL(U_RENMEZO_HORAENTCADENA,'00') as varchar(4)), 4), 2) + ':' +                    right(right('0000' + cast(ISNULL(U_RENMEZO_HORAENTCADENA,'00') "+
"as varchar(5)), 4), 2)                as datetime)  \"Fecha\",                A.\"Name\" \"Folio\",                ISNULL((H.\"firstName\"+' ' + H.\"lastName\"), 'Entrega en tienda') "+
"\"NombreRepartidor\",                C.\"CardCode\" \"CodigoCliente\",                ISNULL(N.U_RENMEZO_RAZONSOCIAL, C.\"CardName\") \"Cliente\",                C.\"GroupCode\" \"CodigoGrupoCliente\",     "+
"           D.\"TrnspName\" \"MetodoEnvio\",                A.U_RENMEZO_HORAENTCADENA \"Hora\",                F.\"Name\" \"Contacto\",                E.\"Name\" \"Zona\",  "+
"              E.\"Code\" \"CodigoZona\",                COUNT(B.U_RENMEZO_NUMPARTIDA) \"NumeroArticulosDocumento\",                A.U_RENMEZO_COMENTARIO \"Comentario\",                ISNULL(A.U_RENMEZO_FOLIODESTINO,'') \"FolioVenta\",                A.U_RENMEZO_AUTORIZADO \"AutorizadoCallCenter\", "+
"               A.U_RENMEZO_MONEDA \"Moneda\",                A.U_RENMEZO_TIPOCAMBIO \"TipoCambio\",                A.U_RENMEZO_TOTALNETO \"TotalNeto\",                ISNULL( G.\"PymntGroup\",'') \"CondicionPago\",                "+
"'' \"ProximaRecurrencia\",                '' \"DescripcionEstatusOR\",                '' \"EstatusOrdenRecurrente\",                CASE A.U_RENMEZO_STATUS WHEN 'A' THEN '{0}' WHEN 'P' THEN '{1}' WHEN 'E' THEN '{2}' WHEN 'L' THEN '{3}' WHEN 'V' "+
"THEN '{4}' END \"Estatus\",                A.U_RENMEZO_TOTALNETOMONED \"Total\",                K.U_RENMEZO_TELEFONOCLI \"Telefono\",                ISNULL(K.U_RENMEZO_CALLEENTREGA,'') + ' ' + ISNULL(K.U_RENMEZO_NUMEXTENTREGA,'') + ' ' + "+
"ISNULL(K.U_RENMEZO_NUMINTENTREGA,'')  + ' ' + ISNULL(K.U_RENMEZO_COLONIAENTREGA,'') + ' '  + ISNULL(K.U_RENMEZO_DELMUNENTREGA,'')+ ' ' + ISNULL(K.U_RENMEZO_CPENTREGA,'') + ' ' +  ISNULL(M.\"Name\",'') + ' ' + ISNULL(L.\"Name\",'') \"Direccion\" ,                ISNULL(C.\"Notes\",'') \"ComentariosCliente\"    "+
"        ,               ISNULL(D.U_RENMEZO_01PRIORIDAD, 'N') \"Prioridad\",                ISNULL(D.U_RENMEZO_01ENTRETIENDA, 'N') \"EntregaTienda\",                A.U_RENMEZO_HORAENTREGA \"HoraEntrega\",                ISNULL((SELECT             "+
"SUM(A.TOTAL) \"TotalAnticipo\"                        FROM                        (                            SELECT             SUM(V.U_RENMEZO_TOTALNETO) TOTAL                "+
"            FROM               \"@RENMEZO_01VENTA\" V                            WHERE              V.U_RENMEZO_TIPO = 'FA'                                               AND V.U_RENMEZO_FOLIODESTINO = A.\"Name\"       "+
"                     UNION ALL                        SELECT             SUM(VA.U_RENMEZO_MONTOANTIC) TOTAL                            FROM               \"@RENMEZO_01VENTANTICIPO\" VA                 "+
"           WHERE              VA.U_RENMEZO_FOLIOVENTA = A.\"Name\"                         ) A ), 0) \"TotalAnticipos\",                ISNULL(A.U_RENMEZO_SUCURSALANTER,'') \"Sucursal\",                 "+
"ISNULL(A.U_RENMEZO_SUCURSALDESTIN,'') \"SucursalDestino\",                ISNULL(Q.NAME,'') \"NombreSucursal\",                ISNULL(R.NAME,'') \"NombreSucursalDestino\",           "+
"     CASE A.U_RENMEZO_AUTORIZADO                WHEN 'N'                THEN 'RENMEZO_IM_NoAutorizado.png'                ELSE                    CASE P.U_RENMEZO_TRANSFCOMPL                    WHEN  'N'                    THEN 'RENMEZO_IM_EnEspera.png'                  "+
"  ELSE 'RENMEZO_IM_Completado.png'                    END                END \"Autorizado\",                A.U_RENMEZO_CONDICIONPAGO \"CodigoCondicionPago\",                "+
"ISNULL( CONVERT(CHAR(10),A.U_RENMEZO_FECHA,103),CONVERT(CHAR(10), CURRENT_TIMESTAMP, 103)) \"FechaCreacion\",               ISNULL(A.U_RENMEZO_HORACADENA,'') \"HoraCreacion\",                "+
"ISNULL(A.U_RENMEZO_USUARIO,'') \"CodigoUsuarioCreacion\",                ISNULL(S.\"Name\",'') \"NombreUsuarioCreacion\" FROM           \"@RENMEZO_01VENTA\" A                LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\")  "+
"              LEFT JOIN OCRD C ON (C.\"CardCode\" = A.U_RENMEZO_CLIENTE)                LEFT JOIN OSHP D ON (D.\"TrnspCode\" = A.U_RENMEZO_METODOENVIO)                LEFT JOIN \"@RENMEZO_01ZONA\" E ON "+
"(E.\"Code\" = A.U_RENMEZO_ZONA)                LEFT JOIN OCPR F ON (F.\"CntctCode\" = A.U_RENMEZO_CODIGOCONTACTO)                LEFT JOIN OCTG G ON (G.\"GroupNum\" = A.U_RENMEZO_CONDICIONPAGO)               "+
" LEFT JOIN OHEM H ON (A.U_RENMEZO_REPARTIDOR = H.\"empID\")                LEFT JOIN \"@RENMEZO_01FACTURA\" K ON (K.U_RENMEZO_FOLIOMOSTRADOR = A.\"Name\")                LEFT JOIN OCRY L ON (K.U_RENMEZO_PAISENTREGA = L.\"Code\")       "+
"         LEFT JOIN OCST M ON (K.U_RENMEZO_ESTADOENTREGA = M.\"Code\")                LEFT JOIN \"@RENMEZO_01CLIEALTERNO\" N ON (A.U_RENMEZO_CLIENTEALTERNO = N.\"Code\")                LEFT JOIN \"@RENMEZO_01SUCURSAL\" "+
"O ON (A.{7} = O.\"Code\")                LEFT JOIN \"@RENMEZO_01TRANSFDOCUDOM\" P ON (P.U_RENMEZO_FOLIODOC = A.\"Name\" AND P.U_RENMEZO_ULTIMATRANSFER = 'Y')                LEFT JOIN \"@RENMEZO_01SUCURSAL\" Q "+
"ON (Q.\"Code\" = A.U_RENMEZO_SUCURSALANTER)                LEFT JOIN \"@RENMEZO_01SUCURSAL\" R ON (R.\"Code\" = A.U_RENMEZO_SUCURSALDESTIN)                LEFT JOIN \"@RENMEZO_01AUTEMPROL\" S ON (A.U_RENMEZO_USUARIO = S.\"Code\" AND"+
" S.U_RENMEZO_TIPO = 'E') WHERE          A.U_RENMEZO_TIPO = 'PE' AND A.U_RENMEZO_DOMICILIO = 'Y'               {5}                AND O.U_RENMEZO_SUCURSALPADRE = '{6}' GROUP  BY "+
"     D.U_RENMEZO_01PRIORIDAD, D.U_RENMEZO_01ENTRETIENDA, A.U_RENMEZO_HORAENTREGA, A.\"Name\", C.\"CardName\", D.\"TrnspName\", F.\"Name\", A.U_RENMEZO_HORAENTCADENA, E.\"Name\","+
" E.\"Code\", A.U_RENMEZO_COMENTARIO,                A.U_RENMEZO_FOLIODESTINO, A.U_RENMEZO_MONEDA, A.U_RENMEZO_TIPOCAMBIO, A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_STATUS, G.\"PymntGroup\", "+
"A.U_RENMEZO_FECHAENTREGA,(H.\"firstName\"+' ' + H.\"lastName\"),                A.U_RENMEZO_TOTALNETOMONED, C.\"CardCode\", C.\"GroupCode\", K.U_RENMEZO_TELEFONOCLI, C.\"Notes\", U_RENMEZO_CALLEENTREGA, "+
"U_RENMEZO_NUMINTENTREGA, U_RENMEZO_NUMEXTENTREGA, U_RENMEZO_COLONIAENTREGA,                U_RENMEZO_DELMUNENTREGA, U_RENMEZO_CIUDADENTREGA, U_RENMEZO_CPENTREGA, U_RENMEZO_PAISENTREGA, U_RENMEZO_ESTADOENTREGA, L.\"Name\", "+
"M.\"Name\", N.U_RENMEZO_RAZONSOCIAL, A.U_RENMEZO_SUCURSALANTER, A.U_RENMEZO_SUCURSALDESTIN,                A.U_RENMEZO_AUTORIZADO,P.U_RENMEZO_TRANSFCOMPL,A.U_RENMEZO_CONDICIONPAGO, Q.NAME, R.NAME,A.U_RENMEZO_FECHA,"+
"A.U_RENMEZO_HORACADENA,A.U_RENMEZO_USUARIO,S.\"Name\" ";
            }
        }
    }
}
