/*
 * Builds SQL text that reads the lines of a sale identified by its folio, together with each
 * line's first additional expense and flags taken from the sale header, branch and promotion. It
 * also builds a few small lookups on the same sale. Each method only returns a string and never
 * runs it. The short methods and RegresarConsulta60 return templates with {0} and {1} placeholders
 * that the caller fills, for example with string.Format. RegresarConsulta4700005 inserts its
 * arguments itself and returns a finished query. On an exception every method logs it through
 * RENMEZO_SW_RetailOne.GuardarError and returns an empty string, so callers must treat "" as
 * failure.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Dynamic;
using Microsoft.VisualBasic;
using AltaTix;
using System.Net.Mail;
using System.Net.Mime;
using Ionic.Zip;
using ToBase64 = System.Convert;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Returns a template where {0} is the folio and {1} an article number whose lines are kept
        /// even when their CantidadAB is not above zero; the template has no other braces, so
        /// string.Format fills it without escaping.
        /// </summary>
        public static string RegresarConsulta60()
        {
            string re = "";
            try
            {
                // Any TipoBD other than SQLServer gets the second string, which uses IFNULL and
                // quoted aliases instead of ISNULL; both strings must select the same columns in
                // the same order, so a change to one has to be repeated in the other.
                if (TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                {
                    re = @"SELECT (ROW_NUMBER() OVER(ORDER BY A.""U_RENMEZO_NUMPARTIDA"")) NumeroPartida, A.""U_RENMEZO_NUMEROARTICULO"" NumeroArticulo, A.""U_RENMEZO_CANTIDADAB"" CantidadAB, A.""U_RENMEZO_CANTIDADAB"" CantidadAB2, A.""U_RENMEZO_PBSD"" PrecioBrutoSinDescuento, A.""U_RENMEZO_PBCD"" PrecioBrutoConDescuento, A.""U_RENMEZO_PNSD"" PrecioNetoSinDescuento, A.""U_RENMEZO_PNCD"" PrecioNetoConDescuento, A.""U_RENMEZO_DESCUENTO"" Descuento, A.""U_RENMEZO_DCTOPORCENTDX1"" DescuentoDX1, A.""U_RENMEZO_DCTOPORCENTDX2"" DescuentoDX2, A.""U_RENMEZO_IMPORTENETO"" ImporteNeto, (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") Impuesto, (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") Impuesto2, 'Y' Yes, A.""U_RENMEZO_NUMPARTIDA"" NumPartida, A.""U_RENMEZO_PARAMETRO1"" Parametro1, A.""U_RENMEZO_PARAMETRO2"" Parametro2, A.""U_RENMEZO_PARAMETRO3"" Parametro3, A.""U_RENMEZO_COMENTARIOS"" Comentarios, A.""U_RENMEZO_MONEDA"" Moneda, ISNULL(A.""U_RENMEZO_TIPOCAMBIO"", 1.00) TipoCambio, A.""U_RENMEZO_DESCRIPCION"" Descripcion, A.""U_RENMEZO_ALMACEN"" Almacen, A.""U_RENMEZO_CODIGOBARRAS"" CodigoBarras, A.""U_RENMEZO_SINONIMO"" Sinonimo, A.""U_RENMEZO_CANTIDADSINONI"" CantidadSinonimo, A.""U_RENMEZO_NOCATALOGADO"" Nocatalogado, CASE ISNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN NULL ELSE G1.""U_RENMEZO_CODIGOGASTO"" END CodigoGasto1Partida, CASE ISNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( ISNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) WHEN 'T' THEN ( ISNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) ELSE ISNULL(G1.""U_RENMEZO_IMPORTE"",0) - ISNULL((SELECT SUM (Z.""U_RENMEZO_IMPORTE"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) END ImporteGasto1Partida, CASE ISNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) WHEN 'T' THEN ( ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) ELSE ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) - ISNULL((SELECT SUM (Z.""U_RENMEZO_IMPUESTO"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) END ImpuestoGasto1Partida, ISNULL(X1.""BaseMethod"", 'N') MetodoGasto1Partida, A.""U_RENMEZO_VENDEDOR"" Vendedor, A.""U_RENMEZO_CANTIDAD"" CantidadOriginal, A.""U_RENMEZO_PUNTOS"" Puntos, A.""U_RENMEZO_TIPOCAMBMONCIF"" TipoCambioMonedaCIF, A.""U_RENMEZO_PORCENTIMPUCIF"" PorcentajeImpuestoCIF, A.""U_RENMEZO_CODIGOIMPUESTO"" CodigoImpuesto, ISNULL(A.""U_RENMEZO_IMPUESTOPRCNT"",0) TasaImpuesto, ISNULL(A.U_RENMEZO_UNIDADMEDIDAIN, 'N') UMI, ISNULL(A.U_RENMEZO_CODIUNIMEDINV, '') CodigoUMI, ISNULL(A.U_RENMEZO_CANTUNIMEDINV, 1) CantidadUMI, (SELECT   SUM(ISNULL(Z.""U_RENMEZO_CANTIDAD"" - ISNULL(Z.""U_RENMEZO_CANTIDADVERI"",0), 0)) PendienteEntrega FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}') PendienteEntrega,  S.""U_RENMEZO_CLIENTEMOS"" ""ClienteMostrador"", PR.""U_RENMEZO_TIPO"" ""TipoPromocion"", CASE WHEN ((SELECT COUNT(Z.""Code"") FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}' AND ISNULL(Z.U_RENMEZO_CERTIFICADOREG,'')<>'') > 0 AND            (SELECT COUNT(Y.""Code"") FROM ""@RENMEZO_01VENTACOBRO"" Y WHERE Y.""U_RENMEZO_FOLIO"" = '{0}') = 0 AND V.""U_RENMEZO_TIPO"" = 'CA' AND V.""U_RENMEZO_FACTURA"" = 'Y') THEN 'Y'      ELSE 'N' END ""PagadaTotalCertificado"", (SELECT TOP 1 Z.""U_RENMEZO_CODIGO"" FROM ""@RENMEZO_01TABLA12SUNAT"" Z WHERE Z.""U_RENMEZO_TIPOOPERACION"" = 'DE' AND Z.""U_RENMEZO_ESVALORDEFECTO"" = 'Y' ) ""TipoOperacionPeru12"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", V.""U_RENMEZO_AUTORIZADO"" ""Autorizado"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", 'Y' ""AfectaInventario"", 'N' ""CancelarCantidadPendiente"" FROM ""@RENMEZO_01VENTADETALLE"" A LEFT JOIN ""@RENMEZO_01VENTAGASTOSAD"" G1 ON (A.""U_RENMEZO_FOLIO"" = G1.""U_RENMEZO_FOLIO"" AND A.""U_RENMEZO_NUMPARTIDA"" = G1.""U_RENMEZO_NUMPARTIDA"" AND G1.""U_RENMEZO_LINEAGASTO"" = 1) LEFT JOIN ""OEXD"" X1 ON (G1.""U_RENMEZO_CODIGOGASTO"" = X1.""ExpnsCode"") LEFT JOIN ""@RENMEZO_01VENTA"" V ON (V.""Name"" = A.""U_RENMEZO_FOLIO"") LEFT JOIN ""@RENMEZO_01SUCURSAL"" S ON (V.""U_RENMEZO_SUCURSAL"" = S.""Code"") LEFT JOIN ""@RENMEZO_01PROMOCION"" PR ON (A.""U_RENMEZO_NUMEPROMODICR"" = PR.""U_RENMEZO_PROMOCION"" AND A.""U_RENMEZO_CODIPROMODICR"" = PR.""Code"") WHERE A.""U_RENMEZO_FOLIO"" = '{0}'  AND A.""U_RENMEZO_ESARTIREDONDEO"" = 'N' AND (A.""U_RENMEZO_CANTIDADAB"" > 0 OR A.""U_RENMEZO_NUMEROARTICULO"" = '{1}') ORDER BY A.""U_RENMEZO_NUMPARTIDA"" ";
                }
                else
                {
                    // PendienteEntrega sums CANTIDAD minus CANTIDADVERI over the whole folio, so
                    // every row carries the same total. PagadaTotalCertificado is 'Y' only when
                    // some line has a non-empty CERTIFICADOREG, the folio has no VENTACOBRO rows,
                    // and the header has TIPO 'CA' and FACTURA 'Y'. TipoOperacionPeru12 takes one
                    // default 'DE' code with TOP 1 and no ORDER BY, so one is picked at random if
                    // several match.
                    re = @"SELECT (ROW_NUMBER() OVER(ORDER BY A.""U_RENMEZO_NUMPARTIDA"")) ""NumeroPartida"", A.""U_RENMEZO_NUMEROARTICULO"" ""NumeroArticulo"", A.""U_RENMEZO_CANTIDADAB"" ""CantidadAB"", A.""U_RENMEZO_CANTIDADAB"" ""CantidadAB2"", A.""U_RENMEZO_PBSD"" ""PrecioBrutoSinDescuento"", A.""U_RENMEZO_PBCD"" ""PrecioBrutoConDescuento"", A.""U_RENMEZO_PNSD"" ""PrecioNetoSinDescuento"", A.""U_RENMEZO_PNCD"" ""PrecioNetoConDescuento"", A.""U_RENMEZO_DESCUENTO"" ""Descuento"", A.""U_RENMEZO_DCTOPORCENTDX1"" ""DescuentoDX1"", A.""U_RENMEZO_DCTOPORCENTDX2"" ""DescuentoDX2"", A.""U_RENMEZO_IMPORTENETO"" ""ImporteNeto"", (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") ""Impuesto"", (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") ""Impuesto2"", 'Y' ""Yes"", A.""U_RENMEZO_NUMPARTIDA"" ""NumPartida"", A.""U_RENMEZO_PARAMETRO1"" ""Parametro1"", A.""U_RENMEZO_PARAMETRO2"" ""Parametro2"", A.""U_RENMEZO_PARAMETRO3"" ""Parametro3"", A.""U_RENMEZO_COMENTARIOS"" ""Comentarios"", A.""U_RENMEZO_MONEDA"" ""Moneda"", IFNULL(A.""U_RENMEZO_TIPOCAMBIO"", 1.00) ""TipoCambio"", A.""U_RENMEZO_DESCRIPCION"" ""Descripcion"", A.""U_RENMEZO_ALMACEN"" ""Almacen"", A.""U_RENMEZO_CODIGOBARRAS"" ""CodigoBarras"", A.""U_RENMEZO_SINONIMO"" ""Sinonimo"", A.""U_RENMEZO_CANTIDADSINONI"" ""CantidadSinonimo"", A.""U_RENMEZO_NOCATALOGADO"" ""Nocatalogado"", CASE IFNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN NULL ELSE G1.""U_RENMEZO_CODIGOGASTO"" END ""CodigoGasto1Partida"", CASE IFNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( IFNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) WHEN 'T' THEN ( IFNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) ELSE IFNULL(G1.""U_RENMEZO_IMPORTE"",0) - IFNULL((SELECT SUM (Z.""U_RENMEZO_IMPORTE"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) END ""ImporteGasto1Partida"", CASE IFNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) WHEN 'T' THEN ( IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) ELSE IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) - IFNULL((SELECT SUM (Z.""U_RENMEZO_IMPUESTO"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) END ""ImpuestoGasto1Partida"", IFNULL(X1.""BaseMethod"", 'N') ""MetodoGasto1Partida"", A.""U_RENMEZO_VENDEDOR"" ""Vendedor"", A.""U_RENMEZO_CANTIDAD"" ""CantidadOriginal"", A.""U_RENMEZO_PUNTOS"" ""Puntos"", A.""U_RENMEZO_TIPOCAMBMONCIF"" ""TipoCambioMonedaCIF"", A.""U_RENMEZO_PORCENTIMPUCIF"" ""PorcentajeImpuestoCIF"", A.""U_RENMEZO_CODIGOIMPUESTO"" ""CodigoImpuesto"", IFNULL(A.""U_RENMEZO_IMPUESTOPRCNT"",0) ""TasaImpuesto"", IFNULL(A.U_RENMEZO_UNIDADMEDIDAIN, 'N') ""UMI"", IFNULL(A.U_RENMEZO_CODIUNIMEDINV, '') ""CodigoUMI"", IFNULL(A.U_RENMEZO_CANTUNIMEDINV, 1) ""CantidadUMI"", (SELECT   SUM(IFNULL(Z.""U_RENMEZO_CANTIDAD"" - IFNULL(Z.""U_RENMEZO_CANTIDADVERI"",0), 0)) PendienteEntrega FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}') ""PendienteEntrega"",  S.""U_RENMEZO_CLIENTEMOS"" ""ClienteMostrador"", PR.""U_RENMEZO_TIPO"" ""TipoPromocion"", CASE WHEN ((SELECT COUNT(Z.""Code"") FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}' AND IFNULL(Z.U_RENMEZO_CERTIFICADOREG,'')<>'') > 0 AND            (SELECT COUNT(Y.""Code"") FROM ""@RENMEZO_01VENTACOBRO"" Y WHERE Y.""U_RENMEZO_FOLIO"" = '{0}') = 0 AND V.""U_RENMEZO_TIPO"" = 'CA' AND V.""U_RENMEZO_FACTURA"" = 'Y') THEN 'Y'      ELSE 'N' END ""PagadaTotalCertificado"", (SELECT TOP 1 Z.""U_RENMEZO_CODIGO"" FROM ""@RENMEZO_01TABLA12SUNAT"" Z WHERE Z.""U_RENMEZO_TIPOOPERACION"" = 'DE' AND Z.""U_RENMEZO_ESVALORDEFECTO"" = 'Y' ) ""TipoOperacionPeru12"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", V.""U_RENMEZO_AUTORIZADO"" ""Autorizado"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", 'Y' ""AfectaInventario"", 'N' ""CancelarCantidadPendiente"" FROM ""@RENMEZO_01VENTADETALLE"" A LEFT JOIN ""@RENMEZO_01VENTAGASTOSAD"" G1 ON (A.""U_RENMEZO_FOLIO"" = G1.""U_RENMEZO_FOLIO"" AND A.""U_RENMEZO_NUMPARTIDA"" = G1.""U_RENMEZO_NUMPARTIDA"" AND G1.""U_RENMEZO_LINEAGASTO"" = 1) LEFT JOIN ""OEXD"" X1 ON (G1.""U_RENMEZO_CODIGOGASTO"" = X1.""ExpnsCode"") LEFT JOIN ""@RENMEZO_01VENTA"" V ON (V.""Name"" = A.""U_RENMEZO_FOLIO"") LEFT JOIN ""@RENMEZO_01SUCURSAL"" S ON (V.""U_RENMEZO_SUCURSAL"" = S.""Code"") LEFT JOIN ""@RENMEZO_01PROMOCION"" PR ON (A.""U_RENMEZO_NUMEPROMODICR"" = PR.""U_RENMEZO_PROMOCION"" AND A.""U_RENMEZO_CODIPROMODICR"" = PR.""Code"") WHERE A.""U_RENMEZO_FOLIO"" = '{0}'  AND A.""U_RENMEZO_ESARTIREDONDEO"" = 'N' AND (A.""U_RENMEZO_CANTIDADAB"" > 0 OR A.""U_RENMEZO_NUMEROARTICULO"" = '{1}') ORDER BY A.""U_RENMEZO_NUMPARTIDA"" ";
                }
                return re;
            }
            catch (System.Exception ex)
            {
                // Logs the whole exception text, including the stack, before handing back the
                // empty string.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Unlike RegresarConsulta60, this returns a complete query. Each sale line is split into
        /// rows by how much of it has been verified, and each row has its own quantity and
        /// AfectaInventario flag.
        /// </summary>
        public static string RegresarConsulta4700005(string sFolio, string sArticuloCertificadoRegalo)
        {
            string re = "";
            try
            {
                string sConsulta;
                // A null argument becomes an empty string, and single quotes are doubled so the
                // value stays inside its SQL literal: O'Neil becomes O''Neil.
                string sFolioSQL = (sFolio ?? "").Replace("'", "''");
                string sArticuloSQL = (sArticuloCertificadoRegalo ?? "").Replace("'", "''");

                // sConsulta is itself a format template. {0} is the CantidadAB expression, {1} the
                // AfectaInventario flag and {2} the CantidadAB2 expression. FuncionEsNulo is put
                // in place of a fixed ISNULL/IFNULL. The text ends inside the WHERE clause, so
                // each branch below can append conditions with AND. It adds Fecha and
                // FacturaReserva, lists PartidaPadre once, and has no ROW_NUMBER or ORDER BY,
                // which the outer query supplies. The folio and article are concatenated before
                // string.Format runs, so a brace in either makes Format throw, and the catch turns
                // that into "".
                sConsulta = "SELECT A.\"U_RENMEZO_NUMEROARTICULO\" \"NumeroArticulo\", {0} \"CantidadAB\", {2} \"CantidadAB2\", A.\"U_RENMEZO_PBSD\" \"PrecioBrutoSinDescuento\", A.\"U_RENMEZO_PBCD\" \"PrecioBrutoConDescuento\", A.\"U_RENMEZO_PNSD\" \"PrecioNetoSinDescuento\", A.\"U_RENMEZO_PNCD\" \"PrecioNetoConDescuento\", A.\"U_RENMEZO_DESCUENTO\" \"Descuento\", A.\"U_RENMEZO_DCTOPORCENTDX1\" \"DescuentoDX1\", A.\"U_RENMEZO_DCTOPORCENTDX2\" \"DescuentoDX2\", A.\"U_RENMEZO_IMPORTENETO\" \"ImporteNeto\", (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") \"Impuesto\", (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") \"Impuesto2\", 'Y' \"Yes\", A.\"U_RENMEZO_NUMPARTIDA\" \"NumPartida\", A.\"U_RENMEZO_PARAMETRO1\" \"Parametro1\", A.\"U_RENMEZO_PARAMETRO2\" \"Parametro2\", A.\"U_RENMEZO_PARAMETRO3\" \"Parametro3\", A.\"U_RENMEZO_COMENTARIOS\" \"Comentarios\", A.\"U_RENMEZO_MONEDA\" \"Moneda\", " + FuncionEsNulo + "(A.\"U_RENMEZO_TIPOCAMBIO\", 1.00) \"TipoCambio\", A.\"U_RENMEZO_DESCRIPCION\" \"Descripcion\", A.\"U_RENMEZO_ALMACEN\" \"Almacen\", A.\"U_RENMEZO_CODIGOBARRAS\" \"CodigoBarras\", A.\"U_RENMEZO_SINONIMO\" \"Sinonimo\", A.\"U_RENMEZO_CANTIDADSINONI\" \"CantidadSinonimo\", A.\"U_RENMEZO_NOCATALOGADO\" \"Nocatalogado\", CASE " + FuncionEsNulo + "(X1.\"BaseMethod\", 'N') WHEN 'N' THEN NULL ELSE G1.\"U_RENMEZO_CODIGOGASTO\" END \"CodigoGasto1Partida\", CASE " + FuncionEsNulo + "(X1.\"BaseMethod\", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPORTE\",0) / A.\"U_RENMEZO_CANTIDAD\" * A.\"U_RENMEZO_CANTIDADAB\" ) WHEN 'T' THEN ( " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPORTE\",0) / A.\"U_RENMEZO_CANTIDAD\" * A.\"U_RENMEZO_CANTIDADAB\" ) ELSE " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPORTE\",0) - " + FuncionEsNulo + "((SELECT SUM (Z.\"U_RENMEZO_IMPORTE\") FROM \"@RENMEZO_01DEVOLUCIONGAS\" Z WHERE Z.\"U_RENMEZO_DOCUMENTOBASE\" = G1.\"U_RENMEZO_FOLIO\" AND Z.\"U_RENMEZO_PARTIDABASE\" = G1.\"U_RENMEZO_NUMPARTIDA\" AND Z.\"U_RENMEZO_LINEAGASTO\" = 1),0) END \"ImporteGasto1Partida\", CASE " + FuncionEsNulo + "(X1.\"BaseMethod\", 'N') WHEN 'N' THEN 0 WHEN 'Q' THEN ( " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPUESTO\",0) / A.\"U_RENMEZO_CANTIDAD\" * A.\"U_RENMEZO_CANTIDADAB\" ) WHEN 'T' THEN ( " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPUESTO\",0) / A.\"U_RENMEZO_CANTIDAD\" * A.\"U_RENMEZO_CANTIDADAB\" ) ELSE " + FuncionEsNulo + "(G1.\"U_RENMEZO_IMPUESTO\",0) - " + FuncionEsNulo + "((SELECT SUM (Z.\"U_RENMEZO_IMPUESTO\") FROM \"@RENMEZO_01DEVOLUCIONGAS\" Z WHERE Z.\"U_RENMEZO_DOCUMENTOBASE\" = G1.\"U_RENMEZO_FOLIO\" AND Z.\"U_RENMEZO_PARTIDABASE\" = G1.\"U_RENMEZO_NUMPARTIDA\" AND Z.\"U_RENMEZO_LINEAGASTO\" = 1),0) END \"ImpuestoGasto1Partida\", " + FuncionEsNulo + "(X1.\"BaseMethod\", 'N') \"MetodoGasto1Partida\", A.\"U_RENMEZO_VENDEDOR\" \"Vendedor\", A.\"U_RENMEZO_CANTIDAD\" \"CantidadOriginal\", A.\"U_RENMEZO_PUNTOS\" \"Puntos\", A.\"U_RENMEZO_TIPOCAMBMONCIF\" \"TipoCambioMonedaCIF\", A.\"U_RENMEZO_PORCENTIMPUCIF\" \"PorcentajeImpuestoCIF\", A.\"U_RENMEZO_CODIGOIMPUESTO\" \"CodigoImpuesto\", " + FuncionEsNulo + "(A.\"U_RENMEZO_IMPUESTOPRCNT\",0) \"TasaImpuesto\", " + FuncionEsNulo + "(A.U_RENMEZO_UNIDADMEDIDAIN, 'N') \"UMI\", " + FuncionEsNulo + "(A.U_RENMEZO_CODIUNIMEDINV, '') \"CodigoUMI\", " + FuncionEsNulo + "(A.U_RENMEZO_CANTUNIMEDINV, 1) \"CantidadUMI\", (SELECT   SUM(" + FuncionEsNulo + "(Z.\"U_RENMEZO_CANTIDAD\" - " + FuncionEsNulo + "(Z.\"U_RENMEZO_CANTIDADVERI\",0), 0)) PendienteEntrega FROM \"@RENMEZO_01VENTADETALLE\" Z WHERE Z.\"U_RENMEZO_FOLIO\" = '" + sFolioSQL + "') \"PendienteEntrega\",  S.\"U_RENMEZO_CLIENTEMOS\" \"ClienteMostrador\", PR.\"U_RENMEZO_TIPO\" \"TipoPromocion\", CASE WHEN ((SELECT COUNT(Z.\"Code\") FROM \"@RENMEZO_01VENTADETALLE\" Z WHERE Z.\"U_RENMEZO_FOLIO\" = '" + sFolioSQL + "' AND " + FuncionEsNulo + "(Z.U_RENMEZO_CERTIFICADOREG,'')<>'') > 0 AND            (SELECT COUNT(Y.\"Code\") FROM \"@RENMEZO_01VENTACOBRO\" Y WHERE Y.\"U_RENMEZO_FOLIO\" = '" + sFolioSQL + "') = 0 AND V.\"U_RENMEZO_TIPO\" = 'CA' AND V.\"U_RENMEZO_FACTURA\" = 'Y') THEN 'Y'      ELSE 'N' END \"PagadaTotalCertificado\", (SELECT TOP 1 Z.\"U_RENMEZO_CODIGO\" FROM \"@RENMEZO_01TABLA12SUNAT\" Z WHERE Z.\"U_RENMEZO_TIPOOPERACION\" = 'DE' AND Z.\"U_RENMEZO_ESVALORDEFECTO\" = 'Y' ) \"TipoOperacionPeru12\", V.\"U_RENMEZO_AUTORIZADO\" \"Autorizado\", A.\"U_RENMEZO_PARTIDAPADRE\" \"PartidaPadre\", '{1}' \"AfectaInventario\", 'N' \"CancelarCantidadPendiente\", V.\"U_RENMEZO_FECHA\" \"Fecha\", V.\"U_RENMEZO_FARESERVA\" \"FacturaReserva\" FROM \"@RENMEZO_01VENTADETALLE\" A LEFT JOIN \"@RENMEZO_01VENTAGASTOSAD\" G1 ON (A.\"U_RENMEZO_FOLIO\" = G1.\"U_RENMEZO_FOLIO\" AND A.\"U_RENMEZO_NUMPARTIDA\" = G1.\"U_RENMEZO_NUMPARTIDA\" AND G1.\"U_RENMEZO_LINEAGASTO\" = 1) LEFT JOIN \"OEXD\" X1 ON (G1.\"U_RENMEZO_CODIGOGASTO\" = X1.\"ExpnsCode\") LEFT JOIN \"@RENMEZO_01VENTA\" V ON (V.\"Name\" = A.\"U_RENMEZO_FOLIO\") LEFT JOIN \"@RENMEZO_01SUCURSAL\" S ON (V.\"U_RENMEZO_SUCURSAL\" = S.\"Code\") LEFT JOIN \"@RENMEZO_01PROMOCION\" PR ON (A.\"U_RENMEZO_NUMEPROMODICR\" = PR.\"U_RENMEZO_PROMOCION\" AND A.\"U_RENMEZO_CODIPROMODICR\" = PR.\"Code\") WHERE A.\"U_RENMEZO_FOLIO\" = '" + sFolioSQL + "'  AND A.\"U_RENMEZO_ESARTIREDONDEO\" = 'N' AND (A.\"U_RENMEZO_CANTIDADAB\" > 0 OR A.\"U_RENMEZO_NUMEROARTICULO\" = '" + sArticuloSQL + "') ";

                // Four branches go into a union. Branch 1: unverified lines (CANTIDADVERI 0) keep
                // CANTIDADAB with flag N. Branches 2 and 3: partly verified lines (0 < VERI <
                // CANTIDAD) give two rows. One row has AB - VERI with flag N and CantidadAB2 = AB
                // - CANTENTABIERTA, and the other has CANTENTABIERTA with flag Y. Branch 4: fully
                // verified lines (VERI = CANTIDAD) give VERI with flag Y. Example: AB 5, VERI 2,
                // CANTENTABIERTA 2 gives rows of 3/N and 2/Y. Lines whose VERI is above CANTIDAD
                // match no branch. The outer ROW_NUMBER numbers all rows, so a split line takes
                // two consecutive numbers.
                re = "SELECT (ROW_NUMBER() OVER(ORDER BY Z.\"NumPartida\")) \"NumeroPartida\", Z.* FROM (" + string.Format(sConsulta + " AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) = 0 ", "A.U_RENMEZO_CANTIDADAB", "N", "A.U_RENMEZO_CANTIDADAB") + " UNION " + string.Format(sConsulta + " AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) > 0 AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) < A.U_RENMEZO_CANTIDAD ", "A.U_RENMEZO_CANTIDADAB - A.U_RENMEZO_CANTIDADVERI", "N", "A.U_RENMEZO_CANTIDADAB - A.U_RENMEZO_CANTENTABIERTA") + " UNION " + string.Format(sConsulta + " AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) > 0 AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) < A.U_RENMEZO_CANTIDAD ", "A.U_RENMEZO_CANTENTABIERTA", "Y", "A.U_RENMEZO_CANTENTABIERTA") + " UNION " + string.Format(sConsulta + " AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) > 0 AND " + FuncionEsNulo + "(A.U_RENMEZO_CANTIDADVERI, 0) = A.U_RENMEZO_CANTIDAD ", "A.U_RENMEZO_CANTIDADVERI", "Y", "A.U_RENMEZO_CANTIDADAB") + ") AS Z ORDER BY Z.\"NumPartida\" ";

                // The caller gets SQL with both arguments already embedded, so it must not pass
                // the result through string.Format again.
                return re;
            }
            catch (System.Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Template with {0} as the folio, returning the Filial of the branch recorded on that
        /// sale. Because of the inner join, a sale whose branch code matches no SUCURSAL row yields
        /// no row at all.
        /// </summary>
        public static string RegresarConsulta339()
        {
            try
            {
                // No exception can arise from returning a constant, so the catch below only keeps
                // the shape shared by the other builders.
                return @"SELECT B.U_RENMEZO_FILIAL ""Filial"" FROM ""@RENMEZO_01VENTA"" A JOIN ""@RENMEZO_01SUCURSAL"" B ON (A.U_RENMEZO_SUCURSAL = B.""Code"") WHERE A.""Name"" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Template with {0} as the folio, counting its lines whose item has ManSerNum or
        /// ManBtchNum set to 'Y'. A count above zero means at least one line needs serial or batch
        /// handling. Lines whose article has no OITM row are dropped by the inner join and not
        /// counted.
        /// </summary>
        public static string RegresarConsulta61()
        {
            try
            {
                // COUNT over the article column skips lines where it is NULL, so such lines never
                // add to Contar.
                return @"SELECT COUNT(A.""U_RENMEZO_NUMEROARTICULO"") ""Contar"" FROM ""@RENMEZO_01VENTADETALLE"" A JOIN ""OITM"" B ON (A.""U_RENMEZO_NUMEROARTICULO"" = B.""ItemCode"") WHERE A.""U_RENMEZO_FOLIO"" = '{0}' AND (B.""ManSerNum"" = 'Y' OR B.""ManBtchNum"" = 'Y') ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Template with {0} as the folio, counting its lines stored in a warehouse whose
        /// U_RENMEZO_01ALMACENCOLEC is 'Y'. The inner join ignores lines whose warehouse code has
        /// no OWHS row.
        /// </summary>
        public static string RegresarConsulta62()
        {
            try
            {
                return @"SELECT COUNT(B.""U_RENMEZO_01ALMACENCOLEC"") ""Contar"" FROM ""@RENMEZO_01VENTADETALLE"" A JOIN ""OWHS"" B ON (A.""U_RENMEZO_ALMACEN"" = B.""WhsCode"") WHERE A.""U_RENMEZO_FOLIO"" = '{0}' AND B.""U_RENMEZO_01ALMACENCOLEC"" = 'Y' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Template with {0} as the folio, reading the FACTURA flag from the sale header whose Name
        /// equals the folio. An unknown folio gives an empty result rather than a NULL row.
        /// </summary>
        public static string RegresarConsulta63()
        {
            try
            {
                return @"SELECT A.""U_RENMEZO_FACTURA"" ""Factura"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""Name"" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
