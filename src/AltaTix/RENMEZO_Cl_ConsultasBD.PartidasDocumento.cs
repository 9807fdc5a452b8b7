/*
 * Builds SQL text for an ERP database and returns it as a string; nothing here runs a query. Most
 * methods wrap the return in a try/catch that logs the exception text through GuardarError and
 * returns "" instead, so callers must treat an empty string as having no query. Several results
 * keep placeholders such as {0} or {6} for the caller to fill before use. RegresarConsulta35 also
 * changes its SQL according to TipoBD and its flag arguments.
 */
using System;
using System.Web;
using System.Web.Services;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Reads the Activo and CampoSBO settings of the extra-field row named 'VentaPartida001'.
        /// </summary>
        public static string RegresarConsulta32()
        {
            try
            {
                return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"CampoSBO\" FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\"='VentaPartida001'";
            }
            catch (Exception ex)
            {
                // The full exception text goes to GuardarError, and the caller receives "" instead
                // of a query.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Same shape as RegresarConsulta32, but for the row named 'VentaPartida003'.
        /// </summary>
        public static string RegresarConsulta33()
        {
            try
            {
                return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"CampoSBO\" FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\"='VentaPartida003'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns a SELECT-list fragment, not a whole query. It ends in ", " so it can be spliced
        /// before further columns, and it expects the line table aliased B.
        /// </summary>
        public static string RegresarConsulta34()
        {
            try
            {
                // {0} takes a document type. For 'CO' the column is always ''. Otherwise it is 'Y'
                // when UseBaseUn is 'Y', or when it is 'N' with NumPerMsr = 1. For example,
                // UseBaseUn 'N' with NumPerMsr 12 gives 'N'.
                return "CASE '{0}' WHEN 'CO' THEN '' ELSE (CASE WHEN B.\"UseBaseUn\" = 'Y' OR (B.\"UseBaseUn\" = 'N' AND B.\"NumPerMsr\" = 1) THEN 'Y' ELSE 'N' END) END AS \"ManejaUnidadBase\", ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds the query for the open lines of one document. sTipoDoc picks the tables: "CO"
        /// uses OQUT/QUT1/QUT2, "DE" uses ORDN/RDN1/RDN2, and any other value uses ORDR/RDR1/RDR2.
        /// The caller still fills {0}/{1} (weight columns, only when bActivarPrecioPeso), {2}/{3}
        /// (raw Parametro1/Parametro3 expressions), {4}/{7} (currency codes compared with DocCur)
        /// and {6} (the DocNum). {5} sits directly before A."DocDate", so its fill must be empty or
        /// end in a comma.
        /// </summary>
        public static string RegresarConsulta35(bool bActivarPrecioPeso, string sTipoDoc, bool bCamposAlternos, string sCampo2, Int32 iVersionSBO, string sTraduccionNada, bool bCFDI33)
        {
            string sConsulta = "";
            try
            {
                // Both branches produce the same columns and joins. The SQL Server text uses
                // ISNULL and mostly unquoted aliases; the other uses IFNULL and quoted aliases. A
                // change to one branch needs the same change in the other.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Price columns, worked for PriceBefDi 100, DiscPrcnt 10, VatPrcnt 16 on a
                    // VAT-liable item: PBSD 100, PBCD 90.000000, PNSD 116, PNCD 104.4. When the
                    // item is not VAT-liable, PNSD and PNCD drop the tax. With bCFDI33, Impuesto
                    // is Price*OpenQty*Rate/100, so 90 × 2 × 16 / 100 = 28.8, or 0 when VatSum is
                    // 0. Without it, a zero header discount takes VatSum or VatSumFrgn by
                    // currency; otherwise the tax is backed out of PriceAfVAT using INMPrice.
                    // Importe and every quantity use OpenQty, not the original quantity.
                    sConsulta = "SELECT B.\"ItemCode\" NumeroArticulo, (ROW_NUMBER() OVER(ORDER BY B.\"LineNum\")) NumeroPartida, B.\"LineNum\" PartidaSBO, B.\"OpenQty\" Cantidad, B.\"PriceBefDi\" PBSD,  CAST( ( B.\"PriceBefDi\" * ( 1 -(B.\"DiscPrcnt\"/100) ) ) " +
                                "AS NUMERIC(19,6) ) \"PBCD\", (B.\"PriceBefDi\" + (CASE WHEN C.\"VATLiable\" = 'Y' THEN (B.\"PriceBefDi\" * (B.\"VatPrcnt\"/100)) ELSE 0 END) ) PNSD, " +
                                "           (CASE WHEN C.\"VATLiable\" = 'Y' " +
                                "           THEN(CAST(((B.\"PRICEBEFDI\" * (1 - (ISNULL(B.\"DiscPrcnt\", 0) / 100)))) AS NUMERIC(19,6) ) " +
                                " * (1 + (ISNULL(B.\"VatPrcnt\", 0) / 100))) " +
                                "            ELSE CAST(((B.\"PRICEBEFDI\" * (1 - (ISNULL(B.\"DiscPrcnt\", 0) / 100)) ) ) AS NUMERIC(19,6) ) " +
                                " END) \"PNCD\", " +
                                "ISNULL(B.\"DiscPrcnt\", 0) Descuento, " +
                                " (B.\"PriceAfVAT\" * B.\"OpenQty\") Importe,  " +
                                (bCFDI33 ? "CASE WHEN ISNULL(B.\"VatSum\", 0) = 0 THEN 0 " +
                                          "ELSE (B.\"Price\" * B.\"OpenQty\" * E.\"Rate\" / 100) END "
                                         : "CASE WHEN ISNULL(A.\"DiscPrcnt\", 0) = 0 THEN " +
                                            "(CASE WHEN A.\"DocCur\" = '{7}' THEN B.\"VatSum\" ELSE B.\"VatSumFrgn\" END) " +
                                            "ELSE ( ((B.\"PriceAfVAT\" - CAST( ( B.\"INMPrice\" / ( 1 -(A.\"DiscPrcnt\"/100) ) ) AS NUMERIC(19,6) )) * B.\"OpenQty\") ) " +
                                            "END ") + 
                                " Impuesto, B.\"SlpCode\" VendedorPartida, B.\"OpenQty\" CantidadAbierta, B.\"U_RENMEZO_01PRECIOMANUAL\" PrecioManual, CASE B.\"TreeType\" WHEN 'N' THEN '' WHEN 'I' THEN H.\"Father\" ELSE B.\"ItemCode\" END ListaMateriales, CASE B.\"TreeType\" WHEN 'T' THEN 'M' WHEN 'S' THEN 'V' WHEN 'I' THEN 'V' WHEN 'N' THEN 'N' ELSE '' END TipoListaMateriales, 1 CantidadListaMateriales, CASE C.\"TreeType\" WHEN 'N' THEN 'N' ELSE 'Y' END EsPadre, CASE C.\"TreeType\" WHEN 'N' THEN '' ELSE (SELECT TOP 1 Z.\"U_RENMEZO_01CODIGOALT\" FROM \"OITT\" Z WHERE Z.\"Code\" = B.\"ItemCode\") END CodigoAlternativo, ISNULL((C.\"SalFactor1\" * C.\"SalFactor2\" * C.\"SalFactor3\" * C.\"SalFactor4\"),1) CantidadOriginal, CASE WHEN B.\"Currency\" IS NULL THEN A.\"DocCur\" WHEN B.\"Currency\" = '' THEN A.\"DocCur\" ELSE B.\"Currency\" END MonedaPartida, B.\"Dscription\" Descripcion, -1 ListaPrecio, " +
                        "" + (bActivarPrecioPeso ? "B.\"{0}\" " : " 0 ") + " PesoTeorico, " +
                        "" + (bActivarPrecioPeso ? "C.\"{1}\" " : " 0 ") + " PesoReal, B.\"WhsCode\" Almacen, CASE WHEN B.\"Rate\" IS NULL THEN 1 WHEN B.\"Rate\" = 0 THEN 1 WHEN B.\"Currency\" = A.\"DocCur\" THEN A.\"DocRate\" ELSE B.\"Rate\" END TipoCambioPartida, {2} Parametro1, " +
                        "" + (bCamposAlternos && sCampo2 != "" ? "ISNULL(D." + sCampo2 + ",'" + (sTraduccionNada ?? "").Replace("'", "''") + "') Parametro2, " : " '' Parametro2, ") +
                        "{3} Parametro3, ISNULL(B.\"FreeTxt\",'') ComentariosPartida, ISNULL(B.\"CodeBars\",'') CodigoBarras, ISNULL(B.\"U_RENMEZO_01SINONIMO\",'N') Sinonimo, " +
                        " ISNULL(D.\"U_RENMEZO_CANTIDAD\", 1) CantidadSinonimo, CASE B.\"LineStatus\" WHEN 'O' THEN 'A' ELSE 'C' END Estatus, A.\"CardCode\" Cliente, 'N' FacturaReserva, B.\"TaxCode\" CodigoImpuesto, E.\"Rate\" TasaImpuesto, F.\"ExpnsCode\" CodigoGasto1Partida, ISNULL((CASE A.\"DocCur\" WHEN '{4}' THEN F.\"LineTotal\" ELSE F.\"TotalFrgn\" END), 0) ImporteGasto1Partida, ISNULL((CASE A.\"DocCur\" WHEN '{4}' THEN F.\"VatSum\" ELSE F.\"VatSumFrgn\" END), 0) ImpuestoGasto1Partida " +
                        ", " + (iVersionSBO >= 900000 ? "B.UseBaseUn UMI, B.UomCode CodigoUMI, B.NumPerMsr CantidadUMI, " : "'N' UMI, '' CodigoUMI, 1 CantidadUMI, ") + "{5} A.\"DocDate\" FechaCreacion " +
                        "FROM " + (sTipoDoc == "CO" ? "OQUT" : (sTipoDoc == "DE" ? "ORDN" : "ORDR")) + " A " +
                        "JOIN " + (sTipoDoc == "CO" ? "QUT1" : (sTipoDoc == "DE" ? "RDN1" : "RDR1")) + " B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                        "JOIN \"OITM\" C ON (B.\"ItemCode\" = C.\"ItemCode\") " +
                        "LEFT JOIN \"@RENMEZO_01SINONIMOARTI\" D ON (B.\"ItemCode\" = D.\"U_RENMEZO_ARTICULO\" AND B.\"CodeBars\" = D.\"U_RENMEZO_CODIGOSINONIMO\" AND ISNULL(B.\"U_RENMEZO_01SINONIMO\",'N') = 'Y') " +
                        "LEFT JOIN \"OSTC\" E ON (B.\"TaxCode\" = E.\"Code\") " +
                        "LEFT JOIN " + (sTipoDoc == "CO" ? "QUT2" : (sTipoDoc == "DE" ? "RDN2" : "RDR2")) + " F ON (B.\"DocEntry\" = F.\"DocEntry\" AND B.\"LineNum\" = F.\"LineNum\" AND F.\"GroupNum\" = 0) " +
                        "LEFT JOIN \"ITT1\" H ON (B.\"ItemCode\" = H.\"Code\" AND B.\"TreeType\" != 'N' AND H.\"Father\" IN (SELECT B.\"ItemCode\" FROM " + (sTipoDoc == "CO" ? "QUT1" : (sTipoDoc == "DE" ? "RDN1" : "RDR1")) + " B LEFT JOIN " + (sTipoDoc == "CO" ? "OQUT" : (sTipoDoc == "DE" ? "ORDN" : "ORDR")) + " A ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"TreeType\" = 'S') WHERE A.\"DocNum\" = {6})) " +
                        "LEFT JOIN \"OITT\" G ON (H.\"Father\" = G.\"Code\") WHERE A.\"DocNum\" = {6} AND B.\"LineStatus\" = 'O' ORDER BY B.\"LineNum\" ";
                }
                else
                {
                    sConsulta = "SELECT B.\"ItemCode\" \"NumeroArticulo\", (ROW_NUMBER() OVER(ORDER BY B.\"LineNum\")) \"NumeroPartida\", " +
                                    "B.\"LineNum\" \"PartidaSBO\", " +
                                    "B.\"OpenQty\" \"Cantidad\", " +
                                    "B.\"PriceBefDi\" \"PBSD\", " +
                                    "CAST(( B.\"PriceBefDi\" * ( 1 -(B.\"DiscPrcnt\"/100) ) ) AS NUMERIC(19,6) ) \"PBCD\", " +
                                    "(B.\"PriceBefDi\" + (CASE WHEN C.\"VATLiable\" = 'Y' THEN (B.\"PriceBefDi\" * (B.\"VatPrcnt\"/100)) ELSE 0 END) ) PNSD, " +
                                    "           (CASE WHEN C.\"VATLiable\" = 'Y' " +
                                    "           THEN(CAST(((B.\"PriceBefDi\" * (1 - (IFNULL(B.\"DiscPrcnt\", 0) / 100)))) AS NUMERIC(19,6) ) " +
                                    " * (1 + (IFNULL(B.\"VatPrcnt\", 0) / 100))) " +
                                    "            ELSE CAST(((B.\"PriceBefDi\" * (1 - (IFNULL(B.\"DiscPrcnt\", 0) / 100)) ) ) AS NUMERIC(19,6) ) " +
                                    " END) \"PNCD\", " +
                                    "IFNULL(B.\"DiscPrcnt\", 0) \"Descuento\", " +
                                    " (B.\"PriceAfVAT\" * B.\"OpenQty\") \"Importe\",  " +
                                    (bCFDI33 ? "CASE WHEN IFNULL(B.\"VatSum\", 0) = 0 THEN 0 " +
                                              "ELSE (B.\"Price\" * B.\"OpenQty\" * E.\"Rate\" / 100) END "
                                             : "CASE WHEN IFNULL(A.\"DiscPrcnt\", 0) = 0 THEN " +
                                            "(CASE WHEN A.\"DocCur\" = '{7}' THEN B.\"VatSum\" ELSE B.\"VatSumFrgn\" END) " +
                                            "ELSE ( ((B.\"PriceAfVAT\" - CAST( ( B.\"INMPrice\" / ( 1 -(A.\"DiscPrcnt\"/100) ) ) AS NUMERIC(19,6) )) * B.\"OpenQty\") ) " +
                                            "END ") + 
                                    " Impuesto, " +
                                    "B.\"SlpCode\" \"VendedorPartida\", " +
                                    "B.\"OpenQty\" \"CantidadAbierta\", " +
                                    "B.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\", CASE B.\"TreeType\" WHEN 'N' THEN '' WHEN 'I' THEN H.\"Father\" ELSE B.\"ItemCode\" END \"ListaMateriales\", CASE B.\"TreeType\" WHEN 'T' THEN 'M' WHEN 'S' THEN 'V' WHEN 'I' THEN 'V' WHEN 'N' THEN 'N' ELSE '' END \"TipoListaMateriales\", 1 \"CantidadListaMateriales\", CASE C.\"TreeType\" WHEN 'N' THEN 'N' ELSE 'Y' END \"EsPadre\", CASE C.\"TreeType\" WHEN 'N' THEN '' ELSE (SELECT TOP 1 Z.\"U_RENMEZO_01CODIGOALT\" FROM \"OITT\" Z WHERE Z.\"Code\" = B.\"ItemCode\") END \"CodigoAlternativo\", IFNULL((C.\"SalFactor1\" * C.\"SalFactor2\" * C.\"SalFactor3\" * C.\"SalFactor4\"),1) \"CantidadOriginal\", " +
                                    "CASE WHEN B.\"Currency\" IS NULL THEN A.\"DocCur\" WHEN B.\"Currency\" = '' THEN A.\"DocCur\" ELSE B.\"Currency\" END \"MonedaPartida\", " +
                                    "B.\"Dscription\" \"Descripcion\", -1 \"ListaPrecio\", " +
                        "" + (bActivarPrecioPeso ? "B.\"{0}\" " : " 0 ") + " \"PesoTeorico\", " +
                        "" + (bActivarPrecioPeso ? "C.\"{1}\" " : " 0 ") + " \"PesoReal\", " +
                                    "B.\"WhsCode\" \"Almacen\", " +
                                    "CASE WHEN B.\"Rate\" IS NULL THEN 1 WHEN B.\"Rate\" = 0 THEN 1 WHEN B.\"Currency\" = A.\"DocCur\" THEN A.\"DocRate\" ELSE B.\"Rate\" END \"TipoCambioPartida\", " +
                                    "{2} \"Parametro1\", " +
                        "" + (bCamposAlternos && sCampo2 != "" ? "IFNULL(D." + sCampo2 + ",'" + (sTraduccionNada ?? "").Replace("'", "''") + "') \"Parametro2\", " : " '' \"Parametro2\", ") +
                        "{3} \"Parametro3\", " +
                                    "IFNULL(B.\"FreeTxt\",'') \"ComentariosPartida\", IFNULL(B.\"CodeBars\",'') \"CodigoBarras\", IFNULL(B.\"U_RENMEZO_01SINONIMO\",'N') \"Sinonimo\", " +
                                    " IFNULL(D.\"U_RENMEZO_CANTIDAD\", 1) \"CantidadSinonimo\", " +
                                    "CASE B.\"LineStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", A.\"CardCode\" \"Cliente\", 'N' \"FacturaReserva\", B.\"TaxCode\" \"CodigoImpuesto\", E.\"Rate\" \"TasaImpuesto\", F.\"ExpnsCode\" \"CodigoGasto1Partida\", IFNULL((CASE A.\"DocCur\" WHEN '{4}' THEN F.\"LineTotal\" ELSE F.\"TotalFrgn\" END), 0) \"ImporteGasto1Partida\", IFNULL((CASE A.\"DocCur\" WHEN '{4}' THEN F.\"VatSum\" ELSE F.\"VatSumFrgn\" END), 0) \"ImpuestoGasto1Partida\" " +
                                    ", " + (iVersionSBO >= 900000 ? "B.\"UseBaseUn\" \"UMI\", B.\"UomCode\" \"CodigoUMI\", B.\"NumPerMsr\" \"CantidadUMI\", " : "'N' \"UMI\", '' \"CodigoUMI\", 1 \"CantidadUMI\", ") + "{5} A.\"DocDate\" \"FechaCreacion\" " +
                                    "FROM " + (sTipoDoc == "CO" ? "OQUT" : (sTipoDoc == "DE" ? "ORDN" : "ORDR")) + " A " +
                                    "JOIN " + (sTipoDoc == "CO" ? "QUT1" : (sTipoDoc == "DE" ? "RDN1" : "RDR1")) + " B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                                    "JOIN \"OITM\" C ON (B.\"ItemCode\" = C.\"ItemCode\") " +
                                    "LEFT JOIN \"@RENMEZO_01SINONIMOARTI\" D ON (B.\"ItemCode\" = D.\"U_RENMEZO_ARTICULO\" AND B.\"CodeBars\" = D.\"U_RENMEZO_CODIGOSINONIMO\" AND IFNULL(B.\"U_RENMEZO_01SINONIMO\",'N') = 'Y') " +
                                    "LEFT JOIN \"OSTC\" E ON (B.\"TaxCode\" = E.\"Code\") " +
                                    "LEFT JOIN " + (sTipoDoc == "CO" ? "QUT2" : (sTipoDoc == "DE" ? "RDN2" : "RDR2")) + " F ON (B.\"DocEntry\" = F.\"DocEntry\" AND B.\"LineNum\" = F.\"LineNum\" AND F.\"GroupNum\" = 0) " +
                                    "LEFT JOIN \"ITT1\" H ON (B.\"ItemCode\" = H.\"Code\" AND B.\"TreeType\" != 'N' AND H.\"Father\" IN (SELECT B.\"ItemCode\" FROM " + (sTipoDoc == "CO" ? "QUT1" : (sTipoDoc == "DE" ? "RDN1" : "RDR1")) + " B LEFT JOIN " + (sTipoDoc == "CO" ? "OQUT" : (sTipoDoc == "DE" ? "ORDN" : "ORDR")) + " A ON (A.\"DocEntry\" = B.\"DocEntry\" AND B.\"TreeType\" = 'S') WHERE A.\"DocNum\" = {6})) " +
                                    "LEFT JOIN \"OITT\" G ON (H.\"Father\" = G.\"Code\") WHERE A.\"DocNum\" = {6} AND B.\"LineStatus\" = 'O' ORDER BY B.\"LineNum\"";
                }

                // Reached only when building the string did not throw; any exception leads instead
                // to the logged "" below.
                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Takes MainCurncy from the first OADM row as MONEDA_LOCAL.
        /// </summary>
        public static string RegresarConsulta346()
        {
            try
            {
                return "SELECT TOP 1 C.\"MainCurncy\" \"MONEDA_LOCAL\" FROM OADM C";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Unlike the other methods there is no try/catch here, so nothing is logged and no "" is
        /// returned on failure. {0} is the branch Code, placed inside quotes, and the query returns
        /// the legal name of the subsidiary that this branch's U_RENMEZO_FILIAL points to.
        /// </summary>
        public static string RegresarConsulta3400001A()
        {
            return "SELECT " +
                    "     A.U_RENMEZO_RAZONSOCIAL RazonSocial " +
                    "FROM " +
                    "    \"@RENMEZO_01FILIALES\" A " +
                    "JOIN " +
                    "    \"@RENMEZO_01SUCURSAL\" B ON (A.\"Code\" = B.U_RENMEZO_FILIAL) " +
                    "WHERE " +
                    "   B.\"Code\" = '{0}'";
        }
    }
}
