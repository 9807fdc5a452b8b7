/*
 * Builds SQL command text for membership points, gift certificates, exchange rates, incoming
 * payments and purchase-document lines, and leaves composite-format placeholders such as {0} in
 * the returned text for the caller to supply. Several methods pick one of two dialects by TipoBD:
 * the SQL Server text uses ISNULL and bracketed names, and the other uses IFNULL, double-quoted
 * names and a sequence NEXTVAL for the key. Most methods wrap their body in try/catch, pass the
 * exception text to RENMEZO_SW_RetailOne.GuardarError and return an empty string. Only
 * RegresarConsulta249 puts argument text into the SQL, escaping it through EscaparTexto, while
 * RegresarConsulta257 and RegresarConsulta0700005 choose column fragments by a version number.
 */
using System;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Turns text into something that can sit inside a single-quoted SQL literal by doubling
        /// each apostrophe, so "O'Brien" becomes "O''Brien". A null input gives an empty string,
        /// which yields an empty literal ''. Braces are left as they are, so a '{' in the input
        /// stays in the returned SQL text.
        /// </summary>
        private static string EscaparTexto(string sTexto)
        {
            // The null-coalesce runs before Replace, so a null argument cannot reach the Replace
            // call.
            return (sTexto ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Returns an INSERT that writes one row into the table named by {4} in the licensing
        /// database. The row records object '-3' followed by a tab and the membership table name,
        /// transaction 'U', one column named Code, and the value {0}.
        /// </summary>
        public static string RegresarConsulta244()
        {
            string sConsulta = "";
            try
            {
                // The SQL Server table fills its own key, so that branch lists five columns. The
                // other branch adds RENMEZO_ID and takes it from the sequence named by {5}. If the
                // text is filled with string.Format, every index up to the highest one used ({4}
                // or {5}) needs an argument, even though {1} to {3} do not appear.
                if (TipoBD == eTipoBD.SQLServer)
                    sConsulta = "INSERT INTO [RENMEZO_BD_LicenciamientoR1].DBO.[{4}] (RENMEZO_TIPOOBJETO,RENMEZO_TIPOTRANSACCION,RENMEZO_NUMCOLUMNAS,RENMEZO_LISTACOLUMNAS,RENMEZO_LISTAVALORES) VALUES ('-3\t@RENMEZO_01MEMBRESIA', 'U', 1, 'Code', '{0}')";
                else
                    sConsulta = "INSERT INTO \"RENMEZO_BD_LICENCIAMIENTOR1\".\"{4}\" (RENMEZO_ID, RENMEZO_TIPOOBJETO, RENMEZO_TIPOTRANSACCION, RENMEZO_NUMCOLUMNAS, RENMEZO_LISTACOLUMNAS, RENMEZO_LISTAVALORES) VALUES (\"RENMEZO_BD_LICENCIAMIENTOR1\".\"{5}\".NEXTVAL, '-3\t@RENMEZO_01MEMBRESIA', 'U', 1, 'Code', '{0}')";

                return sConsulta;
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns an UPDATE on the control table's single row with Code '1'. It stores {0} in the
        /// membership-points code column and {1} in the points-log code column. Both values end up
        /// inside quotes, so they are written as text.
        /// </summary>
        public static string RegresarConsulta245()
        {
            try
            {
                return "UPDATE \"@RENMEZO_01CODIGOCONTROL\" SET \"U_RENMEZO_CODIGOMEMBPUNT\" = '{0}', \"U_RENMEZO_CODIGOBITAPUNT\" = '{1}' WHERE \"Code\" = '1'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds exactly the same INSERT as RegresarConsulta244, with the same placeholders and
        /// the same split between SQL Server and the other dialect.
        /// </summary>
        public static string RegresarConsulta246()
        {
            string sConsulta = "";
            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                    sConsulta = "INSERT INTO [RENMEZO_BD_LicenciamientoR1].DBO.[{4}] (RENMEZO_TIPOOBJETO,RENMEZO_TIPOTRANSACCION,RENMEZO_NUMCOLUMNAS,RENMEZO_LISTACOLUMNAS,RENMEZO_LISTAVALORES) VALUES ('-3\t@RENMEZO_01MEMBRESIA', 'U', 1, 'Code', '{0}')";
                else
                    sConsulta = "INSERT INTO \"RENMEZO_BD_LICENCIAMIENTOR1\".\"{4}\" (RENMEZO_ID, RENMEZO_TIPOOBJETO, RENMEZO_TIPOTRANSACCION, RENMEZO_NUMCOLUMNAS, RENMEZO_LISTACOLUMNAS, RENMEZO_LISTAVALORES) VALUES (\"RENMEZO_BD_LICENCIAMIENTOR1\".\"{5}\".NEXTVAL, '-3\t@RENMEZO_01MEMBRESIA', 'U', 1, 'Code', '{0}')";

                return sConsulta;
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns an UPDATE that stores {0} as the gift-certificate code in the control row whose
        /// Code is '1'.
        /// </summary>
        public static string RegresarConsulta247()
        {
            try
            {
                return "UPDATE \"@RENMEZO_01CODIGOCONTROL\" SET \"U_RENMEZO_CODIGOCERTREGA\" = '{0}' WHERE \"Code\" = '1'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Selects the certificate numbers from the gift-certificate table that appear in the list
        /// put in for {0}. The placeholder has no quotes around it, so the caller's list must
        /// already be a comma-separated set of quoted literals such as 'A1','B2'. Only certificates
        /// that exist come back, so comparing the result with the input shows which ones are
        /// missing. An empty list leaves "IN ()", which is not valid SQL.
        /// </summary>
        public static string RegresarConsulta4700004()
        {
            return "SELECT A.U_RENMEZO_CERTIFICADO \"Certificado\" FROM \"@RENMEZO_01CERTIREGALO\" A WHERE A.U_RENMEZO_CERTIFICADO IN ({0})";
        }

        /// <summary>
        /// Returns an UPDATE that subtracts {0} from the saldo of the certificate whose number is
        /// {1}. {0} has no quotes, so it must be a plain numeric literal with a dot as the decimal
        /// separator. A saldo of 100 with {0} = 30 becomes 70.
        /// </summary>
        public static string RegresarConsulta248()
        {
            try
            {
                return "UPDATE \"@RENMEZO_01CERTIREGALO\" SET \"U_RENMEZO_SALDO\" = (\"U_RENMEZO_SALDO\" - {0}) WHERE \"U_RENMEZO_CERTIFICADO\" = '{1}'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds the points history of one membership, the one whose Name is {0}. Each log row
        /// gets a running Consecutivo, its date, hour and folio, the four point figures, and the
        /// membership's control code, points balance, alternate flag, customer and validity range.
        /// Importe is the constant 0.
        /// </summary>
        public static string RegresarConsulta249(string sTraduccionActiva, string sTraduccionInactiva, string sTraduccionBloqueada, string sTraduccionDesconocido)
        {
            try
            {
                // The four translated labels are escaped and spliced in as literals. Status 'A',
                // 'I' and 'B' map to the active, inactive and blocked labels, and any other value,
                // NULL included, maps to the unknown label. The join to the membership is an inner
                // join, so log rows with no matching membership are dropped. Sales are joined only
                // for type 'CA' and returns only for type 'DE'.
                return " SELECT ROW_NUMBER() OVER(ORDER BY B.\"U_RENMEZO_FECHA\") \"Consecutivo\", B.\"U_RENMEZO_FECHA\" \"Fecha\", B.\"U_RENMEZO_HORA\" \"Hora\", B.\"U_RENMEZO_FOLIO\" \"Folio\", 0 \"Importe\", B.\"U_RENMEZO_PUNTOSINICIO\" \"PuntosIniciales\", B.\"U_RENMEZO_PUNTOSOBTENIDO\" \"PuntosObtenidos\", B.\"U_RENMEZO_PUNTOSUTILIZA\" \"PuntosUtilizados\", B.\"U_RENMEZO_PUNTOSFINALES\" \"PuntosFinales\", A.\"Code\" \"CodigoControl\", A.\"U_RENMEZO_SALDOPUNTOS\" \"Saldo\", A.\"U_RENMEZO_ESALTERNO\" \"Alterno\", A.\"U_RENMEZO_CLIENTE\" \"Cliente\", A.\"U_RENMEZO_FECHADESDE\" \"FechaDesde\", A.\"U_RENMEZO_FECHAHASTA\" \"FechaHasta\", CASE A.\"U_RENMEZO_ESTATUS\" WHEN 'A' THEN '" + EscaparTexto(sTraduccionActiva) + "' WHEN 'I' THEN '" + EscaparTexto(sTraduccionInactiva) + "' WHEN 'B' THEN '" + EscaparTexto(sTraduccionBloqueada) + "' ELSE '" + EscaparTexto(sTraduccionDesconocido) + "' END \"Estado\" FROM \"@RENMEZO_01BITACOPUNTOS\" B LEFT JOIN \"@RENMEZO_01VENTA\" V ON (B.\"U_RENMEZO_TIPO\" = 'CA' AND V.\"Name\" = B.\"U_RENMEZO_FOLIO\") LEFT JOIN \"@RENMEZO_01DEVOLUCION\" D ON (B.\"U_RENMEZO_TIPO\" = 'DE' AND D.\"Name\" = B.\"U_RENMEZO_FOLIO\") JOIN \"@RENMEZO_01MEMBRESIA\" A On(A.\"Name\" = B.\"U_RENMEZO_MEMBRESIA\") WHERE A.\"Name\" = '{0}' ORDER BY B.\"U_RENMEZO_FECHA\", B.\"U_RENMEZO_HORA\"";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds the usage history of the certificate numbered {0}: one row per sale detail line
        /// that redeemed it, with the sale's date, time text, folio and net amount, plus the
        /// certificate's current Saldo. Both joins are LEFT JOINs, so a certificate that was never
        /// used still gives a single row with null date, folio and amount and its balance. The
        /// point columns are constant zeros.
        /// </summary>
        public static string RegresarConsulta250()
        {
            try
            {
                return " SELECT ROW_NUMBER() OVER(ORDER BY V.\"U_RENMEZO_FECHA\") \"Consecutivo\", V.\"U_RENMEZO_FECHA\" \"Fecha\", V.\"U_RENMEZO_HORACADENA\" \"Hora\", B.\"U_RENMEZO_FOLIO\" \"Folio\", B.\"U_RENMEZO_IMPORTENETO\" \"Importe\", 0 \"PuntosIniciales\", 0 \"PuntosObtenidos\", 0 \"PuntosUtilizados\", 0 \"PuntosFinales\", A.\"U_RENMEZO_SALDO\" \"Saldo\" FROM \"@RENMEZO_01CERTIREGALO\" A LEFT JOIN \"@RENMEZO_01VENTADETALLE\" B On(A.\"U_RENMEZO_CERTIFICADO\" = B.\"U_RENMEZO_CERTIFICADOREG\") LEFT JOIN \"@RENMEZO_01VENTA\" V On(V.\"Name\" = B.\"U_RENMEZO_FOLIO\") WHERE A.\"U_RENMEZO_CERTIFICADO\" = '{0}' ORDER BY V.\"U_RENMEZO_FECHA\", V.\"U_RENMEZO_HORA\"";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Lists the rows in ORTT whose RateDate equals {0}, with currency, rate, data source and
        /// user sign. {0} is compared as quoted text, so it must be written in a date format the
        /// database accepts.
        /// </summary>
        public static string RegresarConsulta251()
        {
            try
            {
                return " SELECT A.\"RateDate\" \"Fecha\", A.\"Currency\" \"Moneda\", A.\"Rate\" \"Valor\", A.\"DataSource\" \"Data\", A.\"UserSign\" \"Userasi\"  FROM \"ORTT\" A  WHERE A.\"RateDate\" = '{0}'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Finds the DocEntry of OINV documents flagged 'Y' in U_RENMEZO_01RETAILONE whose
        /// NumAtCard equals {0}. Nothing here limits the result to one row, so it can return
        /// several rows when several documents share that reference.
        /// </summary>
        public static string RegresarConsulta252()
        {
            try
            {
                return " SELECT A.\"DocEntry\" \"Documento\" FROM \"OINV\" A WHERE A.\"U_RENMEZO_01RETAILONE\" = 'Y' AND A.\"NumAtCard\" = '{0}'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the distinct RCT2 DocNum values for the document in {0} where InvType is 13. The
        /// parentheses after DISTINCT only group the single column; DISTINCT still applies to the
        /// whole row. {0} has no quotes, so it must be a number.
        /// </summary>
        public static string RegresarConsulta253()
        {
            try
            {
                return " SELECT DISTINCT(A.\"DocNum\") \"PagoRecibido\" FROM \"RCT2\" A WHERE A.\"DocEntry\" = {0} AND A.\"InvType\" = 13";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Does the reverse of RegresarConsulta253: it gives the distinct RCT2 DocEntry values for
        /// the DocNum in {0}, which must be numeric because it has no quotes.
        /// </summary>
        public static string RegresarConsulta254()
        {
            try
            {
                return " SELECT DISTINCT(A.\"DocEntry\") \"PagoRecibido\" FROM \"RCT2\" A WHERE A.\"DocNum\" = {0}";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads the U_RENMEZO_01FOLIORETAIL1 folio from the ORCT row whose DocEntry is the number
        /// in {0}.
        /// </summary>
        public static string RegresarConsulta2700003()
        {
            return "SELECT         A.\"U_RENMEZO_01FOLIORETAIL1\" \"FolioR1\" FROM           \"ORCT\" A WHERE          A.\"DocEntry\" = {0}";
        }

        /// <summary>
        /// Loads one stored purchase line: the row in the purchase-detail table with folio {3} and
        /// line number {4}. Fallbacks fill in the gaps: a missing purchase unit becomes 1,
        /// inventory measure becomes 'N', open SC quantity becomes 0, currency becomes {0} and
        /// price list becomes {2}. The output also includes an unnamed constant 1 column.
        /// </summary>
        public static string RegresarConsulta255()
        {
            string sConsulta = "";
            try
            {
                // Importe is net price with discount times open quantity. Impuesto spreads the
                // stored tax over the open quantity: tax 30 on quantity 10 with 4 still open gives
                // 30 / 10 * 4 = 12. TipoCambio takes the ORTT rate for the line's currency on date
                // {1}, and uses 1 when no rate is found, for example for a currency that has no
                // ORTT row on that date.
                if (TipoBD == eTipoBD.SQLServer)
                    sConsulta = "SELECT A.\"U_RENMEZO_NUMEROARTICULO\" NumeroArticulo, A.\"U_RENMEZO_DESCRIPCION\" \"Descripcion\", 1, ISNULL(A.\"U_RENMEZO_UNIDADCOMPRA\",1) UnidadCompra, ISNULL(A.\"U_RENMEZO_MEDIDAINVENTA\",'N') MedidaInventario, A.\"U_RENMEZO_CANTIDADAB\" CantidadAbierta, A.\"U_RENMEZO_PBSD\" PBSD, A.\"U_RENMEZO_PBCD\" PBCD, A.\"U_RENMEZO_PNSD\" PNSD, A.\"U_RENMEZO_PNCD\" PNCD, A.\"U_RENMEZO_DESCUENTO\" Descuento, (A.\"U_RENMEZO_PNCD\" * A.\"U_RENMEZO_CANTIDADAB\") Importe, (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") * A.\"U_RENMEZO_CANTIDADAB\" Impuesto, (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") * A.\"U_RENMEZO_CANTIDADAB\" Impuesto, A.\"U_RENMEZO_LISTAMAT\" ListaMateriales, A.\"U_RENMEZO_ESPADRE\" EsPadre, A.\"U_RENMEZO_TIPOLM\" TipoListaMateriales, A.\"U_RENMEZO_CANTIDADORIG\" CantidadOriginal, A.\"U_RENMEZO_CODIGOALT\" CodigoAlterno, A.\"U_RENMEZO_FOLIO\" Folio,  A.\"U_RENMEZO_NUMPARTIDA\" NumeroPartida, A.\"U_RENMEZO_COMENTARIOS\" ComentariosPartida, ISNULL(A.\"U_RENMEZO_MONEDA\", '{0}') MonedaPartida, ISNULL((SELECT B.\"Rate\" FROM \"ORTT\" B WHERE B.\"Currency\" = A.\"U_RENMEZO_MONEDA\" AND B.\"RateDate\" = '{1}'),1) TipoCambio, A.\"U_RENMEZO_ALMACEN\" Almacen, A.\"U_RENMEZO_INDICAIMPUESTO\" IndicadorImpuestoPartida, A.\"U_RENMEZO_TASAIMPUESTO\" TasaImpuestoPartida, ISNULL(A.\"U_RENMEZO_CANTIDADSC\",0) CantidadSC, ISNULL(A.\"U_RENMEZO_LISTAPRECIOS\", '{2}') ListaPrecios, A.\"U_RENMEZO_PRECIOMANUAL\" PrecioManual, A.\"U_RENMEZO_CANTIDADEMPAQ\" CantidadEmpaque, A.\"U_RENMEZO_CODIGOEMPAQ\" CodigoEmpaque, A.\"U_RENMEZO_CODIGODESEMPAQ\" CodigoEmpaqueDescripcion FROM \"@RENMEZO_01COMPRADETALLE\" A WHERE A.\"U_RENMEZO_FOLIO\" = '{3}' AND A.\"U_RENMEZO_NUMPARTIDA\" = {4}";
                else
                    sConsulta = "SELECT A.\"U_RENMEZO_NUMEROARTICULO\" \"NumeroArticulo\", A.\"U_RENMEZO_DESCRIPCION\" \"Descripcion\", 1, IFNULL(A.\"U_RENMEZO_UNIDADCOMPRA\",1) \"UnidadCompra\", IFNULL(A.\"U_RENMEZO_MEDIDAINVENTA\",'N') \"MedidaInventario\", A.\"U_RENMEZO_CANTIDADAB\" \"CantidadAbierta\", A.\"U_RENMEZO_PBSD\" \"PBSD\", A.\"U_RENMEZO_PBCD\" \"PBCD\", A.\"U_RENMEZO_PNSD\" \"PNSD\", A.\"U_RENMEZO_PNCD\" \"PNCD\", A.\"U_RENMEZO_DESCUENTO\" \"Descuento\", (A.\"U_RENMEZO_PNCD\" * A.\"U_RENMEZO_CANTIDADAB\") \"Importe\", (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") * A.\"U_RENMEZO_CANTIDADAB\" \"Impuesto\", (A.\"U_RENMEZO_IMPUESTO\" / A.\"U_RENMEZO_CANTIDAD\") * A.\"U_RENMEZO_CANTIDADAB\" \"Impuesto\", A.\"U_RENMEZO_LISTAMAT\" \"ListaMateriales\", A.\"U_RENMEZO_ESPADRE\" \"EsPadre\", A.\"U_RENMEZO_TIPOLM\" \"TipoListaMateriales\", A.\"U_RENMEZO_CANTIDADORIG\" \"CantidadOriginal\", A.\"U_RENMEZO_CODIGOALT\" \"CodigoAlterno\", A.\"U_RENMEZO_FOLIO\" \"Folio\",  A.\"U_RENMEZO_NUMPARTIDA\" \"NumeroPartida\", A.\"U_RENMEZO_COMENTARIOS\" \"ComentariosPartida\", IFNULL(A.\"U_RENMEZO_MONEDA\", '{0}') \"MonedaPartida\", IFNULL((SELECT B.\"Rate\" FROM \"ORTT\" B WHERE B.\"Currency\" = A.\"U_RENMEZO_MONEDA\" AND B.\"RateDate\" = '{1}'),1) \"TipoCambio\", A.\"U_RENMEZO_ALMACEN\" \"Almacen\", A.\"U_RENMEZO_INDICAIMPUESTO\" \"IndicadorImpuestoPartida\", A.\"U_RENMEZO_TASAIMPUESTO\" \"TasaImpuestoPartida\", IFNULL(A.\"U_RENMEZO_CANTIDADSC\",0) \"CantidadSC\", IFNULL(A.\"U_RENMEZO_LISTAPRECIOS\", '{2}') \"ListaPrecios\", A.\"U_RENMEZO_PRECIOMANUAL\" \"PrecioManual\", A.\"U_RENMEZO_CANTIDADEMPAQ\" CantidadEmpaque, A.\"U_RENMEZO_CODIGOEMPAQ\" CodigoEmpaque, A.\"U_RENMEZO_CODIGODESEMPAQ\" CodigoEmpaqueDescripcion FROM \"@RENMEZO_01COMPRADETALLE\" A WHERE A.\"U_RENMEZO_FOLIO\" = '{3}' AND A.\"U_RENMEZO_NUMPARTIDA\" = {4}";

                return sConsulta;
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reads MainCurncy from OADM and names it MonedaPrincipal.
        /// </summary>
        public static string RegresarConsulta256()
        {
            try
            {
                return "SELECT A.\"MainCurncy\" \"MonedaPrincipal\" FROM \"OADM\" A";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Loads one open line, LineNum {2}, of the OPOR document whose DocNum is {1}. The
        /// document's U_RENMEZO_01RETAILONE flag must be 'N' and OpenQty must be above zero,
        /// otherwise no row is returned. {0} is compared with DocCur: when they match, expenses use
        /// LineTotal, otherwise TotalFrgn. DocStatus 'O' becomes 'A' and every other value becomes
        /// 'C'.
        /// </summary>
        public static string RegresarConsulta257(Int32 iVersionSBO)
        {
            string sConsulta = "";
            try
            {
                // The POR3 subqueries declare their own O and filter on DocNum {1}, so they read
                // the same document as the outer query. With no ORDER BY, TOP 1 takes whichever
                // expense row the database returns first. The tax code falls back to the vendor's
                // VatGroup, and the rate falls back to the OSTC rate and then to 0. PNSD =
                // PriceBefDi * (1 + VatPrcnt / 100), so 100 at 16 gives 116. Impuesto = (116 -
                // 100) * 3 open = 48, and Importe = 116 * 3 = 348.
                if (TipoBD == eTipoBD.SQLServer)
                    sConsulta = "SELECT O.\"DocEntry\" Documento, O.\"Confirmed\" Autorizado, CASE O.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END Estatus, O.\"GroupNum\" CondicionCredito, (SELECT TOP 1 G.\"ExpnsCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}) ConceptoGastos, ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),0) GastosBruto, ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),0) GastosNeto, O.\"DocCur\" Moneda, ROUND(O.\"DiscPrcnt\",2) DescuentoPorcentaje, ISNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),P.\"VatGroup\") IndicadorImpuesto, ISNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),ISNULL(T.\"Rate\",0)) TasaImpuesto, D.\"ItemCode\" NumeroArticulo, D.\"Dscription\" \"Descripcion\", D.\"OpenQty\" CantidadAbierta, D.\"PriceBefDi\" PBSD, D.\"Price\" PBCD, (D.\"PriceBefDi\" * (1 + (ISNULL(D.\"VatPrcnt\",0)/100))) PNSD, D.\"PriceAfVAT\" PNCD, D.\"DiscPrcnt\" Descuento, ((D.\"PriceAfVAT\" - D.\"Price\") * D.\"OpenQty\") Impuesto, (D.\"PriceAfVAT\" * D.\"OpenQty\") Importe, CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END MonedaPartida, ISNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) CantidadOriginal, D.\"LineNum\" NumeroPartida, ISNULL(D.\"FreeTxt\",'') ComentariosPartida, D.\"WhsCode\" Almacen, D.\"TaxCode\" IndicadorImpuestoPartida, CASE ISNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE ISNULL(A.\"NumInBuy\",1) END UnidadCompra, D.\"UseBaseUn\" MedidaInventario, ISNULL(D.\"NumPerMsr\",1) CantidadEmpaque, " + (iVersionSBO < 900000 ? " -1 " : "ISNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " + (iVersionSBO < 900000 ? " '' " : "ISNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, ISNULL(D.\"VatPrcnt\",0) TasaImpuestoPartida, ISNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) ListaPrecios, O.\"DocRate\" TipoCambio, D.\"U_RENMEZO_01PRECIOMANUAL\" PrecioManual FROM \"OPOR\" O JOIN \"POR1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") WHERE O.\"DocNum\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = 'N' AND D.\"LineNum\" = {2} AND D.\"OpenQty\" > 0 ORDER BY D.\"LineNum\"";
                else
                    sConsulta = "SELECT O.\"DocEntry\" \"Documento\", O.\"Confirmed\" \"Autorizado\", CASE O.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", O.\"GroupNum\" \"CondicionCredito\", (SELECT TOP 1 G.\"ExpnsCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}) \"ConceptoGastos\", IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),0) \"GastosBruto\", IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),0) \"GastosNeto\", O.\"DocCur\" \"Moneda\", ROUND(O.\"DiscPrcnt\",2) \"DescuentoPorcentaje\", IFNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", IFNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"POR3\" G, \"OPOR\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocNum\" = {1}),IFNULL(T.\"Rate\",0)) \"TasaImpuesto\", D.\"ItemCode\" \"NumeroArticulo\", D.\"Dscription\" \"Descripcion\", D.\"OpenQty\" \"CantidadAbierta\", D.\"PriceBefDi\" \"PBSD\", D.\"Price\" \"PBCD\", (D.\"PriceBefDi\" * (1 + (IFNULL(D.\"VatPrcnt\",0)/100))) \"PNSD\", D.\"PriceAfVAT\" \"PNCD\", D.\"DiscPrcnt\" \"Descuento\", ((D.\"PriceAfVAT\" - D.\"Price\") * D.\"OpenQty\") \"Impuesto\", (D.\"PriceAfVAT\" * D.\"OpenQty\") \"Importe\", CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", IFNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", D.\"LineNum\" \"NumeroPartida\", IFNULL(D.\"FreeTxt\",'') \"ComentariosPartida\", D.\"WhsCode\" \"Almacen\", D.\"TaxCode\" \"IndicadorImpuestoPartida\", CASE IFNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE IFNULL(A.\"NumInBuy\",1) END \"UnidadCompra\", D.\"UseBaseUn\" \"MedidaInventario\", IFNULL(D.\"NumPerMsr\",1) CantidadEmpaque, " + (iVersionSBO < 900000 ? " -1 " : "IFNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " + (iVersionSBO < 900000 ? " '' " : "IFNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, IFNULL(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", IFNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", O.\"DocRate\" \"TipoCambio\", D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" FROM \"OPOR\" O JOIN \"POR1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") WHERE O.\"DocNum\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = 'N' AND D.\"LineNum\" = {2} AND D.\"OpenQty\" > 0 ORDER BY D.\"LineNum\"";

                return sConsulta;
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds the same column set as RegresarConsulta257, but from OPCH and PCH1 keyed by
        /// DocEntry {1} instead of DocNum. Autorizado is the constant 'Y'. Estatus comes from
        /// InvntSttus, and the open quantity is OpenInvQty. Impuesto and Importe are per unit here,
        /// not multiplied by quantity: PriceAfVAT 116 and Price 100 give 16 and 116 whatever the
        /// quantity.
        /// </summary>
        public static string RegresarConsulta0700005(Int32 iVersionSBO)
        {
            string sConsulta = "";
            try
            {
                // A version number below 900000 puts the constants -1 and '' in place of the
                // UomEntry and UomCode columns. For example, 880000 gives -1 and '', while 900000
                // or higher reads the columns, with -1 and '' used when they are null. A blank or
                // null line currency falls back to DocCur. CantidadOriginal is the product of the
                // four purchase factors and is 1 when that product is null. A NumInBuy that is
                // null or 0 becomes 1.
                if (TipoBD == eTipoBD.SQLServer)
                    sConsulta = "SELECT O.\"DocEntry\" \"Documento\", 'Y' \"Autorizado\", CASE O.\"InvntSttus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", O.\"GroupNum\" \"CondicionCredito\", (SELECT TOP 1 G.\"ExpnsCode\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}) \"ConceptoGastos\", ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosBruto\", ISNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosNeto\", O.\"DocCur\" \"Moneda\", ROUND(O.\"DiscPrcnt\",2) \"DescuentoPorcentaje\", ISNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", ISNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),ISNULL(T.\"Rate\",0)) \"TasaImpuesto\", D.\"ItemCode\" \"NumeroArticulo\", D.\"Dscription\" \"Descripcion\", D.\"OpenInvQty\" \"CantidadAbierta\", D.\"PriceBefDi\" \"PBSD\", D.\"Price\" \"PBCD\", (D.\"PriceBefDi\" * (1 + (ISNULL(D.\"VatPrcnt\",0)/100))) \"PNSD\", D.\"PriceAfVAT\" \"PNCD\", D.\"DiscPrcnt\" \"Descuento\", ((D.\"PriceAfVAT\" - D.\"Price\")) \"Impuesto\", (D.\"PriceAfVAT\") \"Importe\", CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", ISNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", D.\"LineNum\" \"NumeroPartida\", ISNULL(D.\"FreeTxt\",'') \"ComentariosPartida\", D.\"WhsCode\" \"Almacen\", D.\"TaxCode\" \"IndicadorImpuestoPartida\", CASE ISNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE ISNULL(A.\"NumInBuy\",1) END \"UnidadCompra\", D.\"UseBaseUn\" \"MedidaInventario\", ISNULL(D.\"NumPerMsr\",1) CantidadEmpaque, " + (iVersionSBO < 900000 ? " -1 " : "ISNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " + (iVersionSBO < 900000 ? " '' " : "ISNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, ISNULL(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", ISNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", O.\"DocRate\" \"TipoCambio\", D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" FROM \"OPCH\" O JOIN \"PCH1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") WHERE O.\"DocEntry\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = 'N' AND D.\"LineNum\" = {2} AND D.\"OpenInvQty\" > 0 ORDER BY D.\"LineNum\"";
                else
                    sConsulta = "SELECT O.\"DocEntry\" \"Documento\", 'Y' \"Autorizado\", CASE O.\"InvntSttus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", O.\"GroupNum\" \"CondicionCredito\", (SELECT TOP 1 G.\"ExpnsCode\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}) \"ConceptoGastos\", IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN G.\"LineTotal\" ELSE G.\"TotalFrgn\" END FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosBruto\", IFNULL((SELECT TOP 1 CASE WHEN O.\"DocCur\" = '{0}' THEN (G.\"LineTotal\" + \"LineVat\") ELSE (G.\"TotalFrgn\" + \"LineVatF\") END FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),0) \"GastosNeto\", O.\"DocCur\" \"Moneda\", ROUND(O.\"DiscPrcnt\",2) \"DescuentoPorcentaje\", IFNULL((SELECT TOP 1 G.\"TaxCode\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),P.\"VatGroup\") \"IndicadorImpuesto\", IFNULL((SELECT TOP 1 G.\"VatPrcnt\" FROM \"PCH3\" G, \"OPCH\" O WHERE G.\"DocEntry\" = O.\"DocEntry\" AND O.\"DocEntry\" = {1}),IFNULL(T.\"Rate\",0)) \"TasaImpuesto\", D.\"ItemCode\" \"NumeroArticulo\", D.\"Dscription\" \"Descripcion\", D.\"OpenInvQty\" \"CantidadAbierta\", D.\"PriceBefDi\" \"PBSD\", D.\"Price\" \"PBCD\", (D.\"PriceBefDi\" * (1 + (IFNULL(D.\"VatPrcnt\",0)/100))) \"PNSD\", D.\"PriceAfVAT\" \"PNCD\", D.\"DiscPrcnt\" \"Descuento\", ((D.\"PriceAfVAT\" - D.\"Price\")) \"Impuesto\", (D.\"PriceAfVAT\") \"Importe\", CASE WHEN D.\"Currency\" IS NULL THEN O.\"DocCur\" WHEN D.\"Currency\" = '' THEN O.\"DocCur\" ELSE D.\"Currency\" END \"MonedaPartida\", IFNULL((A.\"PurFactor1\" * A.\"PurFactor2\" * A.\"PurFactor3\" * A.\"PurFactor4\"),1) \"CantidadOriginal\", D.\"LineNum\" \"NumeroPartida\", IFNULL(D.\"FreeTxt\",'') \"ComentariosPartida\", D.\"WhsCode\" \"Almacen\", D.\"TaxCode\" \"IndicadorImpuestoPartida\", CASE IFNULL(A.\"NumInBuy\",1) WHEN 0 THEN 1 ELSE IFNULL(A.\"NumInBuy\",1) END \"UnidadCompra\", D.\"UseBaseUn\" \"MedidaInventario\", IFNULL(D.\"NumPerMsr\",1) CantidadEmpaque, " + (iVersionSBO < 900000 ? " -1 " : "IFNULL(D.\"UomEntry\",-1) ") + " CodigoEmpaque, " + (iVersionSBO < 900000 ? " '' " : "IFNULL(D.\"UomCode\",'') ") + " CodigoEmpaqueDescripcion, IFNULL(D.\"VatPrcnt\",0) \"TasaImpuestoPartida\", IFNULL(D.\"U_RENMEZO_01LISTAPRECIOS\",0) \"ListaPrecios\", O.\"DocRate\" \"TipoCambio\", D.\"U_RENMEZO_01PRECIOMANUAL\" \"PrecioManual\" FROM \"OPCH\" O JOIN \"PCH1\" D ON (O.\"DocEntry\" = D.\"DocEntry\") JOIN \"OCRD\" P ON (O.\"CardCode\" = P.\"CardCode\") JOIN \"OITM\" A ON (D.\"ItemCode\" = A.\"ItemCode\") LEFT JOIN \"OSTC\" T ON (P.\"VatGroup\" = T.\"Code\") WHERE O.\"DocEntry\" = {1} AND O.\"U_RENMEZO_01RETAILONE\" = 'N' AND D.\"LineNum\" = {2} AND D.\"OpenInvQty\" > 0 ORDER BY D.\"LineNum\"";

                return sConsulta;
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the ItemCode of any POR1 line with DocEntry {0} and ItemCode {1}, so a non-empty
        /// result shows that the item is on that document. Both values are compared as quoted text.
        /// </summary>
        public static string RegresarConsulta258()
        {
            try
            {
                return " SELECT A.\"ItemCode\"  FROM \"POR1\" A WHERE A.\"DocEntry\" = '{0}' AND A.\"ItemCode\" = '{1}'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        public static string RegresarConsulta259()
        {
            try
            {
                return " SELECT \"PartidaBase\", \"Cantidad\" FROM(  SELECT A.\"LineNum\" \"PartidaBase\", A.\"OpenQty\" \"Cantidad\" FROM \"POR1\" A WHERE A.\"DocEntry\" = '{0}' AND A.\"ItemCode\" = '{1}' AND A.\"OpenQty\" > 0 EXCEPT ({2})) A ORDER BY \"PartidaBase\" ";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }

        /// <summary>
        /// Does the same existence check as RegresarConsulta258 against PCH1: it returns ItemCode
        /// when document {0} has a line for item {1}.
        /// </summary>
        public static string RegresarConsulta0700003()
        {
            try
            {
                return " SELECT A.\"ItemCode\"  FROM \"PCH1\" A WHERE A.\"DocEntry\" = '{0}' AND A.\"ItemCode\" = '{1}'";
            }
            catch (Exception oException)
            {
                RENMEZO_SW_RetailOne.GuardarError(oException.ToString());
                return "";
            }
        }
    }
}
