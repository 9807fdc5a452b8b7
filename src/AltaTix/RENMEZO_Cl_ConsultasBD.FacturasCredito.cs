/*
 * Builds the text of one SQL query that lists a customer's open items linked to rows of
 * @RENMEZO_01VENTA, in a SQL Server dialect or a SAP HANA dialect chosen by TipoBD. The method
 * only returns the query text, with placeholders {0} to {7} left unfilled; it neither formats nor
 * runs it. Each dialect unions five SELECTs tagged by TipoDocumento: FA rows from OINV with INV6,
 * NC rows from ORIN with RIN6, PC rows from ORCT, FN rows from ODPI with DPI1, and a second FA set
 * for sales with U_RENMEZO_PAGOCONTRAENT = 'Y'. Any exception is logged and turns into an empty
 * string.
 */
using System;
using System.Data.SqlClient;
using GardaLor;
using System.Data.Odbc;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        //---------    Sentencias para las consultas..

        #region "FACTURAS"
        //--******************___________________________________________________________________________________*******************//
        //--*******                   ! A P A R T A D O :   1.2.x   F A C T U R A S          !                                    *******//
        //--***************             ___________________________________________________________________________________   ********//

        //--****************   Aquí se encuentran listadas las consultas para SQL Server.
        public static string RegresarConsulta11()
        {
            // Both dialect branches below assign this variable, so its empty start value never
            // reaches the final return; an empty result can come only from the catch block.
            string StrRegresa = "";
            // Every branch keeps only rows whose source document has U_RENMEZO_01RETAILONE = 'Y'
            // and whose sale Name is absent from @RENMEZO_01CONTROLFOLIO entries of type CR or FR,
            // with a null Name compared as ''. The ORCT branch also drops cancelled payments,
            // payments whose OpenBal is not above zero, and folios whose seventh and eighth
            // characters are AN. The last branch needs route state 'FI' and delivery type 'T';
            // because the WHERE tests RD and R columns, sales with no route row drop out despite
            // the LEFT JOINs, and DocEntry values listed under control type CC are skipped.
            try
            {
                //En el caso de ser SQL Server estas son las consultas.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // SQL Server text. {0} is compared with the document currency: a match reads
                    // the local columns, any other currency reads the FC columns. {1} is the
                    // customer code, {2} goes into every WHERE, and {4} goes only into the ORCT
                    // branch. For the UNION to line up, {3} must yield one column plus a trailing
                    // comma, {5} and {6} one column each, and {7} exactly two columns. NC and PC
                    // amounts are negated: InsTotal 1000 with PaidToDate 400 in the {0} currency
                    // gives Saldo 600 for FA but -600 for NC. A null or zero DocRate becomes 1.
                    StrRegresa = @"SELECT V.""Name"" FolioRetailOne, F.""DocEntry"" DocEntry, F.""DocNum"" DocNum, (RTRIM(CAST
                                   (F.""FolioPref"" AS NCHAR(15))) + ' - ' + CAST
                                   (F.""FolioNum"" AS NCHAR(15))) FolioFactura, F.""DocDate"" Fecha, F.""DocTime"" Hora
                                   , C.""DueDate"" FechaVencimiento, CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal"" ELSE C.""InsTotalFC"" END Total, CASE WHEN F.""DocCur"" = '{0}' THEN
	                                  (C.""InsTotal"" - C.""PaidToDate"") ELSE (C.""InsTotalFC"" - C.""PaidFC"") END Saldo, F.""DocCur"" Moneda, CASE WHEN F.""DocRate"" IS NULL THEN
	                                  1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END TipoCambio, ISNULL
	                                  (C.""InstlmntID"",1) Plazo, ISNULL(F.""Installmnt"",1) PlazosTotales, F.""Comments"" Comentarios, F.""GroupNum""  CondicionPago
                                  ,F.""TaxDate"" FechaDocumento , F.""CreateDate"" FechaCreacion, 'FA' TipoDocumento, 
                                  {3}  
                                  '' ""FormaPago"",  {6} ""MetodoPago"", F.""LicTradNum"" RFC, {7} 
                                  FROM ""@RENMEZO_01VENTA"" V
	                                  JOIN ""OINV"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                  JOIN ""INV6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 13)
                                  WHERE V.""U_RENMEZO_TIPO"" = 'CR'
	                                  AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                  AND C.""Status"" = 'O'
	                                  AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                  AND F.""DocSubType"" = '--'
                                      AND V.""U_RENMEZO_TIPO"" <> 'DO' 
	                                  {2}
	                                  AND ISNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                  AND ISNULL(V.U_RENMEZO_PAGOCONTRAENT,'N') = 'N'

                                UNION	
                                 SELECT V.""Name"" FolioRetailOne, F.""DocEntry"" DocEntry, F.""DocNum"" DocNum, (RTRIM(CAST(F.""FolioPref"" AS NCHAR(15))) + ' - ' + CAST
                                   (F.""FolioNum"" AS NCHAR(15))) FolioFactura, F.""DocDate"" Fecha, F.""DocTime"" Hora
                                   , C.""DueDate"" FechaVencimiento, CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal""  * -1 ELSE C.""InsTotalFC"" * -1 END Total, CASE WHEN F.""DocCur"" = '{0}' THEN
	                                  (C.""InsTotal"" - C.""PaidToDate"") * -1 ELSE (C.""InsTotalFC"" - C.""PaidFC"") * -1 END Saldo, F.""DocCur"" Moneda, CASE WHEN F.""DocRate"" IS NULL THEN
	                                  1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END TipoCambio, ISNULL
	                                  (C.""InstlmntID"",0) Plazo, ISNULL(F.""Installmnt"",0) PlazosTotales, F.""Comments"" Comentarios, 
                                     NULL CondicionPago,  NULL FechaDocumento, NULL FechaCreacion, 'NC' TipoDocumento, 
                                      ''  ""FolioUUID"",
                                      '' ""FormaPago"",  '' MetodoPago, F.""LicTradNum"" RFC, '' ""SerieF"" , '' ""FolioF""
                                  FROM ""@RENMEZO_01VENTA"" V
	                                  JOIN ""ORIN"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                  JOIN ""RIN6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 14)
                                  WHERE V.""U_RENMEZO_TIPO"" = 'NC'
	                                  AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                  AND C.""Status"" = 'O'
	                                  AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                  AND F.""DocSubType"" = '--'
                                      AND V.""U_RENMEZO_TIPO"" <> 'DO' 
	                                  {2}
	                                  AND ISNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
                              UNION
                              SELECT V.""Name"" FolioRetailOne, F.""DocEntry"" DocEntry, F.""DocNum"" DocNum, NULL FolioFactura, F.""DocDate"" Fecha, F.""DocTime"" Hora
                                   , F.""DocDueDate"" FechaVencimiento, CASE WHEN F.""DocCurr"" = '{0}' THEN F.""OpenBal"" * -1 ELSE F.""OpenBalFc"" * -1 END Total, CASE WHEN F.""DocCurr"" = '{0}' THEN
	                                  F.""OpenBal"" * -1 ELSE F.""OpenBalFc"" * -1 END Saldo, F.""DocCurr"" Moneda, CASE WHEN F.""DocRate"" IS NULL THEN
	                                  1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END TipoCambio, NULL
	                                  Plazo, NULL PlazosTotales, F.""Comments"" Comentarios,
                                      NULL CondicionPago,  NULL FechaDocumento, NULL FechaCreacion, 'PC' TipoDocumento, 
                                      ''  ""FolioUUID"",
                                      {5} , 
                                      '' MetodoPago, A.""LicTradNum"" RFC, '' ""SerieF"" , '' ""FolioF""
                                  FROM ""@RENMEZO_01VENTA"" V
	                                  JOIN ""ORCT"" F ON (V.""Name"" = F.""U_RENMEZO_01FOLIORETAIL1"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                  LEFT JOIN OCRD A ON (A.""CardCode"" = F.""CardCode"")
                                  WHERE V.""U_RENMEZO_PAGOCUENTA"" = 'Y'
                                      AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                  AND F.""OpenBal"" > 0	
	                                  AND F.""Canceled"" = 'N'
                                      AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
                                      AND ISNULL(F.""U_RENMEZO_01FOLIORETAIL1"",'') NOT LIKE '______AN%'  
	                                  {2}	
	                                  AND ISNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                  {4}
 
                              UNION 

                                 SELECT V.""Name"" FolioRetailOne, 
                                     F.""DocEntry"" DocEntry, 
                                     F.""DocNum"" DocNum, 
                                     (RTRIM(CAST(F.""FolioPref"" AS NCHAR(15))) + ' - ' + CAST(F.""FolioNum"" AS NCHAR(15))) FolioFactura, 
                                     F.""DocDate"" Fecha, 
                                     F.""DocTime"" Hora, 
                                     F.""DocDueDate"" FechaVencimiento, 
                                     CASE WHEN F.""DocCur"" = '{0}' THEN F.""DocTotal"" ELSE F.""DocTotalFC"" END Total, 
                                     CASE WHEN F.""DocCur"" = '{0}' THEN (F.""DocTotal"" - F.""PaidToDate"") ELSE (F.""DocTotalFC""  - F.""PaidSumFc"" ) END Saldo, 
                                     F.""DocCur"" Moneda, 
                                     CASE WHEN F.""DocRate"" IS NULL THEN 1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END TipoCambio, 
                                     NULL Plazo, 
                                     NULL PlazosTotales,
									 F.""Comments"" Comentarios,
                                     F.""GroupNum""  CondicionPago, 
                                     F.""TaxDate"" FechaDocumento , 
                                     F.""CreateDate"" FechaCreacion, 	
                                     'FN' TipoDocumento, 	
                                     ''  ""FolioUUID"",
                                     '' ""FormaPago"",  
                                     {6} ""MetodoPago"", 
                                     F.""LicTradNum"" RFC, '' ""SerieF"" , '' ""FolioF"" 
                                 FROM ""@RENMEZO_01VENTA"" V
                                     JOIN ""ODPI"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
                                     JOIN ""DPI1"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 203)
                                 WHERE V.""U_RENMEZO_TIPO"" = 'FA'
                                     AND V.""U_RENMEZO_CLIENTE"" = '{1}'
                                     AND F.""DocStatus""  = 'O' 	
                                     AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
                                     AND F.""DocSubType"" = '--'
                                     AND V.""U_RENMEZO_TIPO"" <> 'DO' 
                                     {2} AND 
                                     ISNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))

                              UNION
                                 SELECT V.""Name"" FolioRetailOne, F.""DocEntry"" DocEntry, F.""DocNum"" DocNum, (RTRIM(CAST(F.""FolioPref"" AS NCHAR(15))) + ' - ' + CAST
                                   (F.""FolioNum"" AS NCHAR(15))) FolioFactura, F.""DocDate"" Fecha, F.""DocTime"" Hora
                                   , C.""DueDate"" FechaVencimiento, CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal"" ELSE C.""InsTotalFC"" END Total, CASE WHEN F.""DocCur"" = '{0}' THEN
	                                  (C.""InsTotal"" - C.""PaidToDate"") ELSE (C.""InsTotalFC"" - C.""PaidFC"") END Saldo, F.""DocCur"" Moneda, CASE WHEN F.""DocRate"" IS NULL THEN
	                                  1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END TipoCambio, ISNULL
	                                  (C.""InstlmntID"",1) Plazo, ISNULL(F.""Installmnt"",1) PlazosTotales, F.""Comments"" Comentarios, F.""GroupNum""  CondicionPago
                                  ,F.""TaxDate"" FechaDocumento , F.""CreateDate"" FechaCreacion, 'FA' TipoDocumento, 
                                  {3}  
                                  '' ""FormaPago"",  {6} ""MetodoPago"", F.""LicTradNum"" RFC, {7} 
                                  FROM ""@RENMEZO_01VENTA"" V
	                                  JOIN ""OINV"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                  JOIN ""INV6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 13)
	                                  LEFT JOIN [@RENMEZO_01RUTADOCUMENTO] RD ON (V.Name = RD.U_RENMEZO_FOLIOVENTA)
	                                  LEFT JOIN [@RENMEZO_01RUTA] R ON (RD.U_RENMEZO_FOLIORUTA = R.Name)
                                  WHERE V.""U_RENMEZO_TIPO"" = 'CA'
	                                  AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                  AND C.""Status"" = 'O'
	                                  AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                  AND F.""DocSubType"" = '--'
	                                  {2}
	                                  AND ISNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                  AND ISNULL(V.U_RENMEZO_PAGOCONTRAENT,'N') = 'Y'
	                                  AND R.U_RENMEZO_ESTADO = 'FI'
	                                  AND RD.U_RENMEZO_TIPOENTREGA = 'T'
	                                  AND F.""DocEntry"" NOT IN (SELECT U_RENMEZO_FOLIO FROM ""@RENMEZO_01CONTROLFOLIO"" CF WHERE CF.U_RENMEZO_TIPO = 'CC')
                                 ORDER BY ""Fecha"", ""Hora"", ""DocEntry"", ""Plazo"" ";

                }
                //Si es SAP HANA las consultas van aquí..
                else
                {
                    // SAP HANA text, used for every TipoBD value other than SQLServer. It keeps
                    // the same branches and placeholders but uses IFNULL and || and does not RTRIM
                    // FolioPref. Plazo and PlazosTotales pass through without the SQL Server
                    // defaults of 1 for FA and 0 for NC. SerieF and FolioF are NULL rather than ''
                    // outside the FA branches. The final filter wraps DocEntry in TO_NVARCHAR
                    // before comparing it with U_RENMEZO_FOLIO. Both texts sort the whole union by
                    // Fecha, Hora, DocEntry and Plazo. Because they use UNION, rows identical in
                    // every column appear once.
                    StrRegresa = @"SELECT V.""Name"" ""FolioRetailOne"", F.""DocEntry"" ""DocEntry"", F.""DocNum"" ""DocNum"", (CAST(F.""FolioPref"" AS NCHAR(15)) || ' - ' || CAST(F.""FolioNum"" AS NCHAR(15))) ""FolioFactura"", F.""DocDate"" ""Fecha"", F.""DocTime"" ""Hora""
                                  , C.""DueDate"" ""FechaVencimiento"", CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal"" ELSE C.""InsTotalFC"" END ""Total"", CASE WHEN F.""DocCur"" = '{0}' THEN
	                                    (C.""InsTotal"" - C.""PaidToDate"") ELSE (C.""InsTotalFC"" - C.""PaidFC"") END ""Saldo"", F.""DocCur"" ""Moneda"", CASE WHEN F.""DocRate"" IS NULL THEN
	                                    1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END ""TipoCambio"", C.""InstlmntID"" ""Plazo"", F.""Installmnt"" ""PlazosTotales"", F.""Comments"" ""Comentarios"", F.""GroupNum"" ""CondicionPago"", F.""TaxDate"" ""FechaDocumento"", F.""CreateDate"" ""FechaCreacion"", 'FA' ""TipoDocumento"", 
                                   {3}  
                                   '' ""FormaPago"",  {6} ""MetodoPago"", F.""LicTradNum"" RFC, {7} 
                                   FROM ""@RENMEZO_01VENTA"" V
	                                    JOIN ""OINV"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                    JOIN ""INV6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 13)
                                   WHERE V.""U_RENMEZO_TIPO"" = 'CR'
	                                    AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                    AND C.""Status"" = 'O'
	                                    AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                    AND F.""DocSubType"" = '--'
                                        AND V.""U_RENMEZO_TIPO"" <> 'DO' 
	                                    {2}
	                                    AND IFNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                    AND IFNULL(V.U_RENMEZO_PAGOCONTRAENT,'N') = 'N'
                                 UNION	
                                 SELECT V.""Name"" ""FolioRetailOne"", F.""DocEntry"" ""DocEntry"", F.""DocNum"" ""DocNum"", (CAST(F.""FolioPref"" AS NCHAR(15)) || ' - ' || CAST(F.""FolioNum"" AS NCHAR(15))) ""FolioFactura"", F.""DocDate"" ""Fecha"", F.""DocTime"" ""Hora""
                                  , C.""DueDate"" ""FechaVencimiento"", CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal""  * -1 ELSE C.""InsTotalFC"" * -1 END ""Total"", CASE WHEN F.""DocCur"" = '{0}' THEN
	                                    (C.""InsTotal"" - C.""PaidToDate"") * -1 ELSE (C.""InsTotalFC"" - C.""PaidFC"") * -1 END ""Saldo"", F.""DocCur"" ""Moneda"", CASE WHEN F.""DocRate"" IS NULL THEN
	                                    1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END ""TipoCambio"", C.""InstlmntID"" ""Plazo"", F.""Installmnt"" ""PlazosTotales"", F.""Comments"" ""Comentarios"", 
                                    NULL ""CondicionPago"",  NULL ""FechaDocumento"", NULL ""FechaCreacion"", 'NC' ""TipoDocumento"", 
                                        ''  ""FolioUUID"",
                                        '' ""FormaPago"",  '' MetodoPago, F.""LicTradNum"" RFC, NULL ""SerieF"", NULL ""FolioF"" 
                                  FROM ""@RENMEZO_01VENTA"" V
	                                    JOIN ""ORIN"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                    JOIN ""RIN6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 14)
                                   WHERE V.""U_RENMEZO_TIPO"" = 'NC'
	                                    AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                    AND C.""Status"" = 'O'
	                                    AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                    AND F.""DocSubType"" = '--'
                                        AND V.""U_RENMEZO_TIPO"" <> 'DO' 
	                                    {2}
	                                    AND IFNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
                                UNION
                                SELECT V.""Name"" ""FolioRetailOne"", F.""DocEntry"" ""DocEntry"", F.""DocNum"" ""DocNum"", NULL ""FolioFactura"", F.""DocDate"" ""Fecha"", F.""DocTime"" ""Hora""
                                     , F.""DocDueDate"" ""FechaVencimiento"", CASE WHEN F.""DocCurr"" = '{0}' THEN F.""OpenBal"" * -1 ELSE F.""OpenBalFc"" * -1 END ""Total"", CASE WHEN F.""DocCurr"" = '{0}' THEN
	                                    F.""OpenBal"" * -1 ELSE F.""OpenBalFc"" * -1 END ""Saldo"", F.""DocCurr"" ""Moneda"", CASE WHEN F.""DocRate"" IS NULL THEN
	                                    1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END ""TipoCambio"", NULL
	                                    ""Plazo"",NULL ""PlazosTotales"" , F.""Comments"" ""Comentarios"", 
                                    NULL ""CondicionPago"",  NULL ""FechaDocumento"", NULL ""FechaCreacion"", 'PC' ""TipoDocumento"", 
                                        ''  ""FolioUUID"",
                                        {5} , 
                                        '' MetodoPago, A.""LicTradNum"" RFC, NULL ""SerieF"", NULL ""FolioF"" 
                                  FROM ""@RENMEZO_01VENTA"" V
	                                    JOIN ""ORCT"" F ON (V.""Name"" = F.""U_RENMEZO_01FOLIORETAIL1"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                     LEFT JOIN OCRD A ON (A.""CardCode"" = F.""CardCode"")
                                   WHERE V.""U_RENMEZO_PAGOCUENTA"" = 'Y'
                                     AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                    AND F.""OpenBal"" > 0	
	                                    AND F.""Canceled"" = 'N'
                                        AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
                                        AND IFNULL(F.""U_RENMEZO_01FOLIORETAIL1"",'') NOT LIKE '______AN%'
	                                     {2}	
	                                    AND IFNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                    {4}
 
                              UNION 

                              SELECT V.""Name"" ""FolioRetailOne"", 
                                     F.""DocEntry"" ""DocEntry"", 
                                     F.""DocNum"" ""DocNum"", 
                                     (CAST(F.""FolioPref"" AS NCHAR(15)) || ' - ' || CAST(F.""FolioNum"" AS NCHAR(15))) ""FolioFactura"", 
                                     F.""DocDate"" ""Fecha"", 
                                     F.""DocTime"" ""Hora"", 
                                     F.""DocDueDate"" ""FechaVencimiento"", 
                                     CASE WHEN F.""DocCur"" = '{0}' THEN F.""DocTotal"" ELSE F.""DocTotalFC"" END ""Total"", 
                                     CASE WHEN F.""DocCur"" = '{0}' THEN (F.""DocTotal"" - F.""PaidToDate"") ELSE (F.""DocTotalFC""  - F.""PaidSumFc"" ) END ""Saldo"", 
                                     F.""DocCur"" ""Moneda"", 
                                     CASE WHEN F.""DocRate"" IS NULL THEN 1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END ""TipoCambio"", 
                                     NULL ""Plazo"", 
                                     NULL ""PlazosTotales"",
									 F.""Comments"" 	""Comentarios"",
                                     F.""GroupNum""  ""CondicionPago"", 
                                     F.""TaxDate"" ""FechaDocumento"", 
                                     F.""CreateDate"" ""FechaCreacion"", 	
                                     'FN' ""TipoDocumento"", 	
                             ''  ""FolioUUID"",
                                     '' ""FormaPago"",  
                                     {6} ""MetodoPago"", 
                                     F.""LicTradNum"" RFC, NULL ""SerieF"", NULL ""FolioF"" 
                                 FROM ""@RENMEZO_01VENTA"" V
                                     JOIN ""ODPI"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
                                     JOIN ""DPI1"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 203)
                                 WHERE V.""U_RENMEZO_TIPO"" = 'FA'
                                     AND V.""U_RENMEZO_CLIENTE"" = '{1}'
                                     AND F.""DocStatus""  = 'O' 	
                                     AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
                                     AND F.""DocSubType"" = '--'
                                     AND V.""U_RENMEZO_TIPO"" <> 'DO' 
                                     {2} AND 
                                     ifnull(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))

                              UNION
                                 SELECT V.""Name"" ""FolioRetailOne"", F.""DocEntry"" ""DocEntry"", F.""DocNum"" ""DocNum"", (CAST(F.""FolioPref"" AS NCHAR(15)) || ' - ' || CAST(F.""FolioNum"" AS NCHAR(15))) ""FolioFactura"", F.""DocDate"" ""Fecha"", F.""DocTime"" ""Hora""
                                  , C.""DueDate"" ""FechaVencimiento"", CASE WHEN F.""DocCur"" = '{0}' THEN C.""InsTotal"" ELSE C.""InsTotalFC"" END ""Total"", CASE WHEN F.""DocCur"" = '{0}' THEN
	                                    (C.""InsTotal"" - C.""PaidToDate"") ELSE (C.""InsTotalFC"" - C.""PaidFC"") END ""Saldo"", F.""DocCur"" ""Moneda"", CASE WHEN F.""DocRate"" IS NULL THEN
	                                    1 WHEN F.""DocRate"" = 0 THEN 1 ELSE F.""DocRate"" END ""TipoCambio"", C.""InstlmntID"" ""Plazo"", F.""Installmnt"" ""PlazosTotales"", F.""Comments"" ""Comentarios"", F.""GroupNum"" ""CondicionPago"", F.""TaxDate"" ""FechaDocumento"", F.""CreateDate"" ""FechaCreacion"", 'FA' ""TipoDocumento"", 
                                   {3}  
                                   '' ""FormaPago"",  {6} ""MetodoPago"", F.""LicTradNum"" RFC, {7} 
                                   FROM ""@RENMEZO_01VENTA"" V
	                                    JOIN ""OINV"" F ON (V.""Name"" = F.""NumAtCard"" AND V.""U_RENMEZO_CLIENTE"" = F.""CardCode"")
	                                    JOIN ""INV6"" C ON (F.""DocEntry"" = C.""DocEntry"" AND C.""ObjType"" = 13)
	                                    LEFT JOIN ""@RENMEZO_01RUTADOCUMENTO"" RD ON (V.""Name"" = RD.U_RENMEZO_FOLIOVENTA)
	                                    LEFT JOIN ""@RENMEZO_01RUTA"" R ON (RD.U_RENMEZO_FOLIORUTA = R.""Name"")
                                   WHERE V.""U_RENMEZO_TIPO"" = 'CA'
	                                    AND V.""U_RENMEZO_CLIENTE"" = '{1}'
	                                    AND C.""Status"" = 'O'
	                                    AND F.""U_RENMEZO_01RETAILONE"" = 'Y'
	                                    AND F.""DocSubType"" = '--'
                                        AND V.""U_RENMEZO_TIPO"" <> 'DO' 
	                                    {2}
	                                    AND IFNULL(V.""Name"",'') NOT IN (SELECT DISTINCT A.U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" A WHERE (A.U_RENMEZO_TIPO = 'CR' OR A.U_RENMEZO_TIPO = 'FR'))
	                                    AND IFNULL(V.U_RENMEZO_PAGOCONTRAENT,'N') = 'Y'
	                                    AND R.U_RENMEZO_ESTADO = 'FI'
	                                    AND RD.U_RENMEZO_TIPOENTREGA = 'T'
	                                    AND TO_NVARCHAR(F.""DocEntry"") NOT IN (SELECT CF.U_RENMEZO_FOLIO FROM ""@RENMEZO_01CONTROLFOLIO"" CF WHERE CF.U_RENMEZO_TIPO = 'CC')
                                 ORDER BY ""Fecha"", ""Hora"", ""DocEntry"", ""Plazo"" ";
                }

                // The returned text still holds placeholders {0} through {7} and no other braces.
                // If it is passed through string.Format, that call needs at least eight arguments.
                return StrRegresa;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes to
                // RENMEZO_SW_RetailOne.GuardarError before the method falls back.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // An empty string marks failure, so a caller has to check for it before formatting
                // or running the query.
                return "";
            }
        }

        #endregion

    }
}
