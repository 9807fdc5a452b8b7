/*
 * Builds SQL command text for the retail program and returns it as strings; nothing here opens a
 * connection or runs a query. Most methods return a template with composite-format placeholders
 * such as {0} for the caller to fill before executing. Some leave raw slots for expressions, value
 * lists or extra conditions. Where the two database dialects differ, a method reads the shared
 * TipoBD setting: ISNULL and + for SQL Server, IFNULL and || otherwise. Other methods splice in
 * the shared FuncionEsNulo function name so one text serves both dialects. Most methods catch any
 * exception, pass its text to RENMEZO_SW_RetailOne.GuardarError and return an empty string, so an
 * empty result means no query was built.
 */
using System;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        //  CONSULTAS
        #region f_RegresarConsultasSQL

        /// <summary>
        /// Regresar Consulta 107
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta107()
        {
            // Both branches below assign a non-empty text, so on success the returned string is
            // never empty.
            string sConsulta = "";

            try
            {
                // The branches read the same value, the highest TransSeq in OIVL, and differ only
                // in the null function and alias quoting. MAX over an empty table yields NULL,
                // which ISNULL/IFNULL turns into 0, so the caller always gets one row and never a
                // NULL. For example, rows with TransSeq 4 and 11 give 11, and an empty table gives
                // 0.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sConsulta = " SELECT ISNULL(MAX(A.\"TransSeq\"),0) NumeroTransaccion " +
                                " FROM \"OIVL\" A ";
                }
                else
                {
                    // The alias is quoted in this dialect, so the result column keeps the exact
                    // spelling NumeroTransaccion.
                    sConsulta = " SELECT IFNULL(MAX(A.\"TransSeq\"),0) \"NumeroTransaccion\" " +
                                " FROM \"OIVL\" A ";
                }

                return sConsulta;
            }
            catch (Exception loE)
            {
                // Logs the full exception text, stack trace included, instead of rethrowing. The
                // empty string returned here is the only failure signal a caller sees, so it must
                // be checked before the text is executed.
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }

        }

        /// <summary>
        /// Regresar Consulta 108
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta108()
        {
            string sConsulta = "";

            try
            {
                // Same shape as RegresarConsulta107 but over OINM and its TransNum column. The
                // zero substitution again means an empty table returns one row with 0.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sConsulta = " SELECT ISNULL(MAX(A.\"TransNum\"),0) NumeroTransaccion " +
                                " FROM \"OINM\" A ";
                }
                else
                {
                    sConsulta = " SELECT IFNULL(MAX(A.\"TransNum\"),0) \"NumeroTransaccion\" " +
                                " FROM \"OINM\" A ";
                }

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }

        }

        /// <summary>
        /// Regresar Consulta 109
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta109()
        {
            try
            {
                // Every identifier and alias is quoted, so the text is the same in both dialects
                // and no TipoBD branch is needed. {0} is already wrapped in quotes, so the caller
                // passes the bare folio value. Rows come back in ascending U_RENMEZO_LINEA order.
                return "SELECT " +
                            " A.\"U_RENMEZO_LINEA\" \"Linea\", " +
                            " A.\"U_RENMEZO_CODIGORETEN\" \"CodigoRetencion\", " +
                            " A.\"U_RENMEZO_TIPORETENCION\" \"TipoRetencion\", " +
                            " A.\"U_RENMEZO_TARIFA\" \"Tarifa\", " +
                            " A.\"U_RENMEZO_TIPOBASE\" \"TipoBase\", " +
                            " A.\"U_RENMEZO_PORCENTAJEBASE\" \"PorcentajeBase\" " +
                        " FROM \"@RENMEZO_01VENTARETENIMP\" A " +
                        " WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' " +
                        " ORDER BY A.\"U_RENMEZO_LINEA\"";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                // The returned text is a constant, so this path only runs if building it throws;
                // the empty string then marks the failure.
                return "";
            }

        }

        /// <summary>
        /// Regresar Consulta 110
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta110(bool bReimprimirFacturasDevueltasCanceladas)
        {
            string sConsulta = "";

            try
            {
                // Invoices are tied to their sale through U_RENMEZO_FOLIOMOSTRADOR and to the
                // workstation through the sale's U_RENMEZO_ESTACION. Both joins are inner, so an
                // invoice without a matching sale or station row drops out. Rows with an empty
                // U_RENMEZO_FECHA are excluded. When bReimprimirFacturasDevueltasCanceladas is
                // false, only sales with status 'A' remain; when it is true, the status filter is
                // left out entirely.
                if (TipoBD == eTipoBD.SQLServer)
                {

                    // FolioRefacturacion is a constant empty string, so the result has the same
                    // nine columns as RegresarConsulta111 and 112, where only the rebilled rows of
                    // RegresarConsulta111 fill it. The appended status condition has no leading
                    // space but follows text that ends in one.
                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" Fecha, " +
                                " B.\"U_RENMEZO_HORACADENA\" Hora, " +
                                " C.\"Name\" Estacion, " +
                                " A.\"U_RENMEZO_NOMBRE\" Cliente, " +
                                " '' FolioRefacturacion, " +
                                " B.\"U_RENMEZO_TOTALNETO\" TotalNeto, " +
                                " A.\"U_RENMEZO_PREFIJOFACTURA\" + ' - ' + CAST(ISNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) FolioFactura, " +
                                " B.\"U_RENMEZO_USUARIO\" Usuario, " +
                                " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                " FROM \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOMOSTRADOR\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                " WHERE A.\"U_RENMEZO_FOLIOMOSTRADOR\" = '{0}' " +
                                " AND A.\"U_RENMEZO_FECHA\" <> '' " +
                                (bReimprimirFacturasDevueltasCanceladas ? "" : "AND B.\"U_RENMEZO_STATUS\" = 'A'");
                }
                else
                {

                    // FolioFactura joins the prefix, ' - ' and the invoice number cast to text,
                    // with || in this dialect instead of +. A null number becomes 0, so prefix 'A'
                    // with no number reads 'A - 0'.
                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" \"Fecha\", " +
                                " B.\"U_RENMEZO_HORACADENA\" \"Hora\", " +
                                " C.\"Name\" \"Estacion\", " +
                                " A.\"U_RENMEZO_NOMBRE\" \"Cliente\", " +
                                " '' \"FolioRefacturacion\", " +
                                " B.\"U_RENMEZO_TOTALNETO\" \"TotalNeto\", " +
                                " A.\"U_RENMEZO_PREFIJOFACTURA\" || ' - ' || CAST(IFNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) \"FolioFactura\", " +
                                " B.\"U_RENMEZO_USUARIO\" \"Usuario\", " +
                                " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                " FROM \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOMOSTRADOR\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                " WHERE A.\"U_RENMEZO_FOLIOMOSTRADOR\" = '{0}' " +
                                " AND A.\"U_RENMEZO_FECHA\" <> '' " +
                                (bReimprimirFacturasDevueltasCanceladas ? "" : "AND B.\"U_RENMEZO_STATUS\" = 'A'");
                }

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 111
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta111(bool bReimprimirFacturasDevueltasCanceladas)
        {
            string sConsulta = "";

            try
            {
                // The result is two SELECTs joined by UNION ALL. The first returns invoices whose
                // own U_RENMEZO_FOLIOVENTA equals {0}. The second returns invoices attached to
                // sales of type 'RF' whose U_RENMEZO_FOLIODESTINO equals {0}, with that sale's
                // Name as FolioRefacturacion. Both parts use the same {0}, so one argument fills
                // both.
                if (TipoBD == eTipoBD.SQLServer)
                {

                    // The status filter applies only to this first part. Rows from the second part
                    // are returned whatever the sale's status and whatever
                    // bReimprimirFacturasDevueltasCanceladas says.
                    sConsulta = "SELECT " +
                                " A.\"U_RENMEZO_FECHA\" Fecha, " +
                                " B.\"U_RENMEZO_HORACADENA\" Hora, " +
                                " C.\"Name\" Estacion, " +
                                " A.\"U_RENMEZO_NOMBRE\" Cliente, " +
                                " '' FolioRefacturacion, " +
                                " B.\"U_RENMEZO_TOTALNETO\" TotalNeto, " +
                                " A.\"U_RENMEZO_PREFIJOFACTURA\" + ' - ' + CAST(ISNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) FolioFactura, " +
                                " B.\"U_RENMEZO_USUARIO\" Usuario, " +
                                " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                " FROM " +
                                " \"@RENMEZO_01FACTURA\" A " +
                                " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOVENTA\" = B.\"Name\") " +
                                " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                " WHERE " +
                                " A.\"U_RENMEZO_FOLIOVENTA\" = '{0}' " +
                                (!bReimprimirFacturasDevueltasCanceladas ?
                                "               AND B.\"U_RENMEZO_STATUS\" = 'A'" : "");

                    // UNION ALL pairs columns by position, so both parts must keep the same nine
                    // columns in the same order. UNION ALL also keeps duplicates, so a row
                    // matching both parts would appear twice. Here a null U_RENMEZO_CFDSELLADO
                    // comes back as an empty string, while the first part returns it as is.
                    sConsulta += "UNION ALL " +
                                " SELECT " +
                                "         A.U_RENMEZO_FECHA \"Fecha\", " +
                                "         B.U_RENMEZO_HORACADENA \"Hora\", " +
                                "         C.NAME \"Estacion\", " +
                                "         A.U_RENMEZO_NOMBRE \"Cliente\", " +
                                "         B.NAME \"FolioRefacturacion\", " +
                                "         B.U_RENMEZO_TOTALNETO \"TotalNeto\", " +
                                "         A.U_RENMEZO_PREFIJOFACTURA + ' - ' + CAST(ISNULL(A.U_RENMEZO_FOLIOFACTURA,0) AS NVARCHAR) \"FolioFactura\", " +
                                "         B.U_RENMEZO_USUARIO \"Usuario\", " +
                                "         ISNULL(A.U_RENMEZO_CFDSELLADO,'') \"CFDSellado\" " +
                                " FROM \"@RENMEZO_01FACTURA\" A " +
                                "         JOIN \"@RENMEZO_01VENTA\" B ON (A.U_RENMEZO_FOLIOVENTA = B.NAME) " +
                                "         JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.U_RENMEZO_ESTACION = C.CODE) " +
                                " WHERE " +
                                "         B.U_RENMEZO_FOLIODESTINO = '{0}' " +
                                "         AND B.U_RENMEZO_TIPO = 'RF'";

                }
                else
                {
                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" \"Fecha\", " +
                                    " B.\"U_RENMEZO_HORACADENA\" \"Hora\", " +
                                    " C.\"Name\" \"Estacion\", " +
                                    " A.\"U_RENMEZO_NOMBRE\" \"Cliente\", " +
                                    " '' \"FolioRefacturacion\", " +
                                    " B.\"U_RENMEZO_TOTALNETO\" \"TotalNeto\", " +
                                    " A.\"U_RENMEZO_PREFIJOFACTURA\" || ' - ' || CAST(IFNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) \"FolioFactura\", " +
                                    " B.\"U_RENMEZO_USUARIO\" \"Usuario\", " +
                                    " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                " FROM " +
                                    " \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOVENTA\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                " WHERE " +
                                "          A.\"U_RENMEZO_FOLIOVENTA\" = '{0}' " +
                                            (!bReimprimirFacturasDevueltasCanceladas ?
                                            "               AND B.\"U_RENMEZO_STATUS\" = 'A'" : "");

                    // The second part for the other dialect: || and IFNULL replace + and ISNULL,
                    // and Name and Code stay quoted while the U_ columns are written bare.
                    sConsulta += "UNION ALL " +
                                " SELECT " +
                                "         A.U_RENMEZO_FECHA \"Fecha\", " +
                                "         B.U_RENMEZO_HORACADENA \"Hora\", " +
                                "         C.\"Name\" \"Estacion\", " +
                                "         A.U_RENMEZO_NOMBRE \"Cliente\", " +
                                "         B.\"Name\" \"FolioRefacturacion\", " +
                                "         B.U_RENMEZO_TOTALNETO \"TotalNeto\", " +
                                "         A.U_RENMEZO_PREFIJOFACTURA || ' - ' || CAST(IFNULL(A.U_RENMEZO_FOLIOFACTURA,0) AS NVARCHAR) \"FolioFactura\", " +
                                "         B.U_RENMEZO_USUARIO \"Usuario\", " +
                                "         IFNULL(A.U_RENMEZO_CFDSELLADO,'') \"CFDSellado\" " +
                                " FROM " +
                                "           \"@RENMEZO_01FACTURA\" A " +
                                "           JOIN \"@RENMEZO_01VENTA\" B ON (A.U_RENMEZO_FOLIOVENTA = B.\"Name\") " +
                                "           JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.U_RENMEZO_ESTACION = C.\"Code\") " +
                                " WHERE " +
                                "          B.U_RENMEZO_FOLIODESTINO = '{0}' " +
                                "           AND B.U_RENMEZO_TIPO = 'RF'";

                }

                return sConsulta;

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 112
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta112(bool bReimprimirFacturasDevueltasCanceladas)
        {
            string sConsulta = "";

            try
            {
                // Same nine columns as RegresarConsulta110, but the invoice is matched to its sale
                // through U_RENMEZO_FOLIOCREDITO. There is no filter on an empty U_RENMEZO_FECHA,
                // so invoices without a date are returned too.
                if (TipoBD == eTipoBD.SQLServer)
                {

                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" Fecha, " +
                                    " B.\"U_RENMEZO_HORACADENA\" Hora, " +
                                    " C.\"Name\" Estacion, " +
                                    " A.\"U_RENMEZO_NOMBRE\" Cliente, " +
                                    " '' FolioRefacturacion, " +
                                    " B.\"U_RENMEZO_TOTALNETO\" TotalNeto, " +
                                    " A.\"U_RENMEZO_PREFIJOFACTURA\" + ' - ' + CAST(ISNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) FolioFactura, " +
                                    " B.\"U_RENMEZO_USUARIO\" Usuario, " +
                                    " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                 "FROM " +
                                    " \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOCREDITO\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                 "WHERE " +
                                    " A.\"U_RENMEZO_FOLIOCREDITO\" = '{0}' " +
                                    (!bReimprimirFacturasDevueltasCanceladas ?
                                "         AND B.\"U_RENMEZO_STATUS\" = 'A'" : "");

                }
                else
                {

                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" \"Fecha\", " +
                                    " B.\"U_RENMEZO_HORACADENA\" \"Hora\", " +
                                    " C.\"Name\" \"Estacion\", " +
                                    " A.\"U_RENMEZO_NOMBRE\" \"Cliente\", " +
                                    " '' \"FolioRefacturacion\", " +
                                    " B.\"U_RENMEZO_TOTALNETO\" \"TotalNeto\", " +
                                    " A.\"U_RENMEZO_PREFIJOFACTURA\" || ' - ' || CAST(IFNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) \"FolioFactura\", " +
                                    " B.\"U_RENMEZO_USUARIO\" \"Usuario\", " +
                                    " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                 "FROM " +
                                    " \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIOCREDITO\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                 "WHERE " +
                                    " A.\"U_RENMEZO_FOLIOCREDITO\" = '{0}' " +
                                    (!bReimprimirFacturasDevueltasCanceladas ?
                                "         AND B.\"U_RENMEZO_STATUS\" = 'A'" : "");

                }

                return sConsulta;

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 113
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta113(bool bReimprimirFacturasDevueltasCanceladas)
        {
            string sConsulta = "";

            try
            {

                // Invoices are matched to rows of @RENMEZO_01DEVOLUCION through
                // U_RENMEZO_FOLIODEVOL instead of to sales. A tenth column, FolioVenta, taken from
                // that row's U_RENMEZO_FOLIOCAJA, sits in fifth place, so every later column is
                // one position further on than in RegresarConsulta110 to 112.
                if (TipoBD == eTipoBD.SQLServer)
                {

                    // The optional status text ends with a space and '{0}' is followed by one, so
                    // ORDER BY never runs into the previous token whichever way the flag goes.
                    // Rows come back newest date first.
                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" Fecha, " +
                                    " B.\"U_RENMEZO_HORACADENA\" Hora, " +
                                    " C.\"Name\" Estacion, " +
                                    " A.\"U_RENMEZO_NOMBRE\" Cliente, " +
                                    " B.\"U_RENMEZO_FOLIOCAJA\" FolioVenta, " +
                                    " '' FolioRefacturacion, " +
                                    " B.\"U_RENMEZO_TOTALNETO\" TotalNeto, " +
                                    " A.\"U_RENMEZO_PREFIJOFACTURA\" + ' - ' + CAST(ISNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) FolioFactura, " +
                                    " B.\"U_RENMEZO_USUARIO\" Usuario, " +
                                    " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                 "FROM " +
                                    " \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01DEVOLUCION\" B ON (A.\"U_RENMEZO_FOLIODEVOL\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                 "WHERE " +
                                    " A.\"U_RENMEZO_FOLIODEVOL\" = '{0}' " +
                                     (!bReimprimirFacturasDevueltasCanceladas ?
                                     "AND B.\"U_RENMEZO_STATUS\" = 'A' " : "") +
                                     "ORDER BY A.\"U_RENMEZO_FECHA\" DESC";

                }
                else
                {

                    sConsulta = "SELECT A.\"U_RENMEZO_FECHA\" \"Fecha\", " +
                                    " B.\"U_RENMEZO_HORACADENA\" \"Hora\", " +
                                    " C.\"Name\" \"Estacion\", " +
                                    " A.\"U_RENMEZO_NOMBRE\" \"Cliente\", " +
                                    " B.\"U_RENMEZO_FOLIOCAJA\" \"FolioVenta\", " +
                                    " '' \"FolioRefacturacion\", " +
                                    " B.\"U_RENMEZO_TOTALNETO\" \"TotalNeto\", " +
                                    " A.\"U_RENMEZO_PREFIJOFACTURA\" || ' - ' || CAST(IFNULL(A.\"U_RENMEZO_FOLIOFACTURA\",0) AS NVARCHAR) \"FolioFactura\", " +
                                    " B.\"U_RENMEZO_USUARIO\" \"Usuario\", " +
                                    " A.\"U_RENMEZO_CFDSELLADO\" \"CFDSellado\" " +
                                 "FROM " +
                                    " \"@RENMEZO_01FACTURA\" A " +
                                    " JOIN \"@RENMEZO_01DEVOLUCION\" B ON (A.\"U_RENMEZO_FOLIODEVOL\" = B.\"Name\") " +
                                    " JOIN \"@RENMEZO_01ESTTRABAJO\" C ON (B.\"U_RENMEZO_ESTACION\" = C.\"Code\") " +
                                 "WHERE " +
                                    " A.\"U_RENMEZO_FOLIODEVOL\" = '{0}' " +
                                     (!bReimprimirFacturasDevueltasCanceladas ?
                                     "AND B.\"U_RENMEZO_STATUS\" = 'A' " : "") +
                                     "ORDER BY A.\"U_RENMEZO_FECHA\" DESC";

                }

                return sConsulta;

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900124
        /// Cantidad base de la lista de materiales de un artículo
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900124()
        {
            string sConsulta = "";

            try
            {
                // FuncionEsNulo supplies the null function name for the active database, which is
                // why no TipoBD branch is needed. A null HideComp reads as 'N' and a null Qauntity
                // as 1, so the caller gets a usable flag and a quantity of at least the default.
                // If {0} matches no row in OITT, the result has no rows at all.
                sConsulta = "SELECT " +
                            " " + FuncionEsNulo + "(A.\"HideComp\", 'N') \"SuprimirComponentes\", " +
                            " " + FuncionEsNulo + "(A.\"Qauntity\", 1) \"CantidadListaMateriales\" " +
                            " FROM \"OITT\" A " +
                            " WHERE A.\"Code\" = '{0}' ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900125
        /// Componentes de las listas de materiales indicadas que a su vez son listas de materiales
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900125()
        {
            try
            {
                // {0} sits inside IN (...) without quotes, so the caller supplies a ready
                // comma-separated list with its own quoting, for example 'P1','P2'. Only
                // components that are themselves headers in OITT are kept, the opposite filter to
                // RegresarConsulta3900128 and 3900129; together they split a bill into sub-bills
                // and leaf components. A line whose component equals its father is skipped.
                // DISTINCT folds a sub-bill used under several listed fathers into one row.
                return "SELECT DISTINCT " +
                            " A.\"Code\" \"Codigo\" " +
                        " FROM \"ITT1\" A " +
                            " JOIN \"OITT\" B ON (A.\"Father\" = B.\"Code\") " +
                        " WHERE A.\"Father\" IN ({0}) " +
                            " AND A.\"Code\" <> A.\"Father\" " +
                            " AND A.\"Code\" IN (SELECT Z.\"Code\" FROM \"OITT\" Z) " +
                        " ORDER BY A.\"Code\" ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900126
        /// Mapeo del artículo con el almacén de la sucursal o almacén colectivo
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900126()
        {
            try
            {
                // Placeholders are used out of order. {0} is matched against Code of
                // @RENMEZO_01SUCURSALALMA, {1} is the item code and {2} the warehouse code, all
                // quoted here. The OITM join is not tied to A; it only empties the result when
                // item {1} does not exist. A row returns when warehouse {2} has
                // U_RENMEZO_01ALMACENCOLEC = 'Y', or is listed with U_RENMEZO_ACTIVO = 'Y' under
                // Code {0}.
                return "SELECT " +
                            " A.\"WhsCode\" \"Almacen\", " +
                            " B.\"ItemCode\" \"Articulo\" " +
                        " FROM \"OWHS\" A " +
                            " JOIN \"OITM\" B ON (B.\"ItemCode\" = '{1}') " +
                        " WHERE A.\"WhsCode\" = '{2}' " +
                            " AND (A.\"U_RENMEZO_01ALMACENCOLEC\" = 'Y' " +
                                " OR A.\"WhsCode\" IN (SELECT Z.\"U_RENMEZO_CODIGOALMACEN\" " +
                                                    " FROM \"@RENMEZO_01SUCURSALALMA\" Z " +
                                                    " WHERE Z.\"Code\" = '{0}' " +
                                                    " AND Z.\"U_RENMEZO_ACTIVO\" = 'Y')) ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900127
        /// Tipo de sucursal
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900127()
        {
            try
            {
                // An unknown Code gives an empty result rather than a row with a null
                // TipoSucursal, so callers must handle both cases.
                return "SELECT " +
                            " A.\"U_RENMEZO_TIPOSUCURSAL\" \"TipoSucursal\" " +
                        " FROM \"@RENMEZO_01SUCURSAL\" A " +
                        " WHERE A.\"Code\" = '{0}' ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900128
        /// Componentes inventariables de las listas de materiales con su existencia en el almacén
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900128()
        {
            string sConsulta = "";

            // Only components that are inventory items (InvntItem 'Y') and are not headers in OITT
            // are counted. Nested sub-bills therefore add nothing here and must be expanded first,
            // for example with the codes RegresarConsulta3900125 returns.
            try
            {
                // Cantidad multiplies the component's four SalFactor values, each defaulting to 1
                // when null, by the line Quantity, then sums per component across every listed
                // father. For example, SalFactor1 = 12 with the rest null, used with Quantity 2
                // under one father and 3 under another, gives 12 × 2 + 12 × 3 = 60. The OITW row
                // for warehouse {1} is repeated on each bill line, so MAX reads it once where SUM
                // would multiply it; with no stock row, Existencia is 0.
                sConsulta = "SELECT " +
                            " A.\"Code\" \"Codigo\", " +
                            " SUM((" + FuncionEsNulo + "(B.\"SalFactor1\",1) * " + FuncionEsNulo + "(B.\"SalFactor2\",1) * " + FuncionEsNulo + "(B.\"SalFactor3\",1) * " + FuncionEsNulo + "(B.\"SalFactor4\",1)) * A.\"Quantity\") \"Cantidad\", " +
                            " " + FuncionEsNulo + "(MAX(C.\"OnHand\"), 0) \"Existencia\" " +
                            " FROM \"ITT1\" A " +
                                " JOIN \"OITM\" B ON (A.\"Code\" = B.\"ItemCode\") " +
                                " LEFT JOIN \"OITW\" C ON (C.\"ItemCode\" = A.\"Code\" AND C.\"WhsCode\" = '{1}') " +
                            " WHERE A.\"Father\" IN ({0}) " +
                                " AND A.\"Code\" NOT IN (SELECT Z.\"Code\" FROM \"OITT\" Z) " +
                                " AND B.\"InvntItem\" = 'Y' " +
                            " GROUP BY A.\"Code\" " +
                            " ORDER BY A.\"Code\" ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900129
        /// Componentes inventariables de las listas de materiales
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900129()
        {
            string sConsulta = "";

            try
            {
                // Same component totals and filters as RegresarConsulta3900128 but without the
                // stock join, so only {0}, the father list, is filled.
                sConsulta = "SELECT " +
                            " A.\"Code\" \"Codigo\", " +
                            " SUM((" + FuncionEsNulo + "(B.\"SalFactor1\",1) * " + FuncionEsNulo + "(B.\"SalFactor2\",1) * " + FuncionEsNulo + "(B.\"SalFactor3\",1) * " + FuncionEsNulo + "(B.\"SalFactor4\",1)) * A.\"Quantity\") \"Cantidad\" " +
                            " FROM \"ITT1\" A " +
                                " JOIN \"OITM\" B ON (A.\"Code\" = B.\"ItemCode\") " +
                            " WHERE A.\"Father\" IN ({0}) " +
                                " AND A.\"Code\" NOT IN (SELECT Z.\"Code\" FROM \"OITT\" Z) " +
                                " AND B.\"InvntItem\" = 'Y' " +
                            " GROUP BY A.\"Code\" " +
                            " ORDER BY A.\"Code\" ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900130
        /// Actualiza la fecha y el estado de cancelación del CFDI de un folio
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900130()
        {
            try
            {
                // {2} appears three times and one argument fills all of them. Any invoice row
                // whose U_RENMEZO_FOLIOVENTA, U_RENMEZO_FOLIOMOSTRADOR or U_RENMEZO_FOLIOCREDITO
                // equals it is updated, so several rows may change at once, or none when nothing
                // matches. {0} and {1} are already quoted, so the caller passes the cancellation
                // date and state as plain values.
                return "UPDATE \"@RENMEZO_01FACTURA\" " +
                        " SET \"U_RENMEZO_FECHACANCELA\" = '{0}', " +
                            " \"U_RENMEZO_ESTADOCANCELA\" = '{1}' " +
                        " WHERE (\"U_RENMEZO_FOLIOVENTA\" = '{2}' " +
                            " OR \"U_RENMEZO_FOLIOMOSTRADOR\" = '{2}' " +
                            " OR \"U_RENMEZO_FOLIOCREDITO\" = '{2}') ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900131
        /// Cuenta los CFDI registrados para un folio
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900131()
        {
            try
            {
                // Uses the same three-column folio match as RegresarConsulta3900130, so the count
                // equals the number of rows that update would touch. COUNT over Code skips rows
                // with a null Code. With no matching rows it still returns one row holding 0.
                return "SELECT " +
                            " COUNT(A.\"Code\") \"Contar\" " +
                        " FROM \"@RENMEZO_01FACTURA\" A " +
                        " WHERE (A.\"U_RENMEZO_FOLIOVENTA\" = '{0}' " +
                            " OR A.\"U_RENMEZO_FOLIOMOSTRADOR\" = '{0}' " +
                            " OR A.\"U_RENMEZO_FOLIOCREDITO\" = '{0}') ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900132
        /// Pedimento de los lotes de una partida de venta
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900132()
        {
            string sConsulta = "";

            try
            {
                // {0} and {1} are quoted text, while {2} is unquoted, so the line number must be
                // passed as a bare numeric literal. The inner join with OBTN on item and lot
                // number drops lots with no row there. A null MnfSerial is returned as an empty
                // PedimentoPartida.
                sConsulta = "SELECT " +
                            " " + FuncionEsNulo + "(B.\"MnfSerial\", '') \"PedimentoPartida\", " +
                            " A.\"U_RENMEZO_NUMEROLOTE\" \"Lote\" " +
                            " FROM \"@RENMEZO_01NUMEROLOTE\" A " +
                                " JOIN \"OBTN\" B ON (B.\"ItemCode\" = A.\"U_RENMEZO_NUMEROARTICULO\" AND B.\"DistNumber\" = A.\"U_RENMEZO_NUMEROLOTE\") " +
                            " WHERE A.\"U_RENMEZO_FOLIO\" = '{0}' " +
                                " AND A.\"U_RENMEZO_NUMEROARTICULO\" = '{1}' " +
                                " AND A.\"U_RENMEZO_NUMEROPARTIDA\" = {2} " +
                            " ORDER BY CASE WHEN " + FuncionEsNulo + "(B.\"MnfSerial\", '') = '' THEN 1 ELSE 0 END, A.\"U_RENMEZO_NUMEROLINEA\" ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900133
        /// Indica si la venta es factura de reserva
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900133()
        {
            string sConsulta = "";

            try
            {
                // A null U_RENMEZO_FARESERVA reads as 'N'. A sale Name that matches no row yields
                // no row at all, not 'N', so the caller has to treat an empty result separately.
                sConsulta = "SELECT " +
                            " " + FuncionEsNulo + "(A.\"U_RENMEZO_FARESERVA\", 'N') \"FacturaReserva\" " +
                            " FROM \"@RENMEZO_01VENTA\" A " +
                            " WHERE A.\"Name\" = '{0}' ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 3900148
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta3900148()
        {
            // Unlike the other builders, this one has neither a try/catch nor a dialect branch.
            // With no WHERE clause it returns one row for every row of @RENMEZO_01CONFIGURACION.
            // The column is written unquoted and only the alias is quoted.
            return "SELECT " +
                    "     A.U_RENMEZO_REIMPFACDEVCAN \"ReimprimirFacturasDevueltas\" " +
                    "FROM  " +
                    "       \"@RENMEZO_01CONFIGURACION\" A ";
        }

        /// <summary>
        /// Regresar Consulta 114
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta114()
        {
            string sConsulta = "";

            try
            {
                // Returns every OQUT header DocNum with each of its QUT1 line numbers and has no
                // filter of its own. The text ends with a space and uses aliases A and C, so the
                // fragment from RegresarConsulta116 can be appended directly.
                sConsulta = "SELECT " +
                                " A.\"DocNum\" \"NumeroSBO\", " +
                                " C.\"LineNum\" \"Partida\" " +
                                " FROM \"OQUT\" A " +
                                    " JOIN \"QUT1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 115
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta115()
        {

            string sConsulta = "";

            try
            {
                // Same shape as RegresarConsulta114 over ORDR and RDR1. It ends with the same
                // space and aliases, so the fragment from RegresarConsulta116 fits after it as
                // well.
                sConsulta = "SELECT " +
                    "     A.\"DocNum\" \"NumeroSBO\", " +
                    "     C.\"LineNum\" \"Partida\" " +
                    " FROM " +
                    "     \"ORDR\" A " +
                    "     JOIN \"RDR1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") ";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 116
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta116()
        {

            string sConsulta = "";

            try
            {
                // Only a WHERE and ORDER BY tail, with no SELECT or FROM. It refers to aliases A
                // and C, which RegresarConsulta114 and 115 define. It keeps DocNum {0}, passed as
                // quoted text, with an open header and open lines, highest line number first, so
                // the first row read is the last open line.
                sConsulta = "WHERE " +
                    "       A.\"DocNum\" = '{0}' " +
                    "       AND A.\"DocStatus\" = 'O' " +
                    "       AND C.\"LineStatus\" = 'O' " +
                    " ORDER BY C.\"LineNum\" DESC";

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }

        }

        /// <summary>
        /// Regresar Consulta 117
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta117(string sTraduccionPedido)
        {

            // Each order is joined to its lines only to filter them, and no line column is
            // selected, so DISTINCT folds an order with several qualifying lines into one row.
            // Kept orders have U_RENMEZO_01RETAILONE = 'N', open status, and at least one open
            // line whose warehouse is listed under Code {0} in @RENMEZO_01SUCURSALALMA. Rows are
            // ordered by date, then time.
            string sConsulta = "";

            // sTraduccionPedido becomes the literal label in the TipoDocumento column. A null
            // becomes an empty label, and each single quote is doubled so the text stays one SQL
            // literal; for example a'b is written as 'a''b'.
            try
            {
                //Agregamos el texo
                sConsulta = "SELECT DISTINCT " +
                            "       '" + (sTraduccionPedido ?? "").Replace("'", "''") + "' \"TipoDocumento\", " +
                            "       A.\"NumAtCard\"  Folio, " +
                            "       A.\"DocNum\" \"NumeroSBO\", " +
                            "       A.\"DocDate\" \"Fecha\", " +
                            "       A.\"DocTime\" \"Hora\", " +
                            "       A.\"Comments\" \"Comentarios\", " +
                            "       B.\"CardName\" \"Cliente\", " +
                            "       A.\"DocCur\" \"Moneda\", " +
                            "       A.\"DocTotal\" \"Total\", " +
                            "       A.\"DocStatus\" \"Estatus\", " +
                            "       'PE' \"Tipo\", " +
                            "       D.\"Name\" \"Contacto\" " +
                            " FROM " +
                            "       \"ORDR\" A " +
                            "       JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") " +
                            "       JOIN \"RDR1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") " +
                            "       LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
                            " WHERE " +
                            "       A.\"U_RENMEZO_01RETAILONE\" = 'N' " +
                            "       AND A.\"DocStatus\" = 'O' " +
                            "       AND C.\"LineStatus\" = 'O' " +
                            "       AND C.\"WhsCode\" IN (SELECT " +
                            "                                 D.\"U_RENMEZO_CODIGOALMACEN\" " +
                            "                               FROM " +
                            "                                 \"@RENMEZO_01SUCURSALALMA\" D " +
                            "                                 WHERE " +
                            "                                 D.\"Code\" = '{0}') " +
                            " {1} " +
                            " {2} " +
                            " ORDER BY A.\"DocDate\", A.\"DocTime\"";

                // {1} and {2} are spliced raw between the last condition and ORDER BY, so each
                // must be empty or a complete condition that starts with AND. Inside the warehouse
                // subquery, alias D names @RENMEZO_01SUCURSALALMA and hides the outer D used for
                // the contact join.
                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 118
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta118()
        {
            try
            {
                // Selects rows of @RENMEZO_01CAMPOEXTRA whose Code is in the fixed list 1, 9, 10,
                // 11, 12 and 13. Unlike RegresarConsulta119 to 126, it also returns Codigo so the
                // caller can tell the rows apart. Codes absent from the table simply produce fewer
                // rows.
                return "SELECT " +
                        " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                        " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\", " +
                        " A.\"Code\" \"Codigo\" " +
                    " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                    " WHERE A.\"Code\" IN(1,9,10,11,12,13) ";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 119
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta119()
        {
            try
            {
                // Reads the Activo flag and the Campo value for rows of @RENMEZO_01CAMPOEXTRA
                // named VENTAENCABEZADO003. RegresarConsulta120 to 126 repeat this lookup for the
                // names ending 004 through 010, one name per method.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO003'";


            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 120
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta120()
        {
            try
            {
                // Same lookup as RegresarConsulta119 for VENTAENCABEZADO004. A missing row gives
                // an empty result, not default values.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO004'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 121
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta121()
        {
            try
            {

                // Same lookup for VENTAENCABEZADO005; the name is a fixed literal, so this text
                // takes no placeholders.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO005'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 122
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta122()
        {
            try
            {
                // Same lookup for VENTAENCABEZADO006.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO006'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 123
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta123()
        {
            try
            {
                // Same lookup for VENTAENCABEZADO007.
                return "SELECT " +
                        " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                        " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                    " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                    " WHERE A.\"Name\" = 'VENTAENCABEZADO007'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 124
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta124()
        {
            try
            {

                // Same lookup for VENTAENCABEZADO008.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO008'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 125
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta125()
        {

            try
            {

                // Same lookup for VENTAENCABEZADO009.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO009'";


            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 126
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta126()
        {
            try
            {
                // Same lookup for VENTAENCABEZADO010, the last name in the run that starts with
                // RegresarConsulta119.
                return "SELECT " +
                            " A.\"U_RENMEZO_ACTIVO\" \"Activo\", " +
                            " A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
                        " FROM \"@RENMEZO_01CAMPOEXTRA\" A " +
                        " WHERE A.\"Name\" = 'VENTAENCABEZADO010'";

            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }

        /// <summary>
        /// Regresar Consulta 127
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta127()
        {

            string sConsulta = "";

            try
            {

                // Builds a header row for the ORDR document whose DocNum equals {29}, which is
                // passed unquoted as a number. Many columns are constants ('N' flags, NULL
                // repartidor, zona and delivery date, zero price list and combo values, 'N/A'
                // Sucursal), so the row shape does not depend on the order. The branches differ
                // only in ISNULL versus IFNULL and alias quoting.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // {0} is placed inside double quotes, so the caller passes a bare OCRD column
                    // name, and its value becomes Identificador. {1} is the fallback currency,
                    // used only when DocCur is null. {2} to {28} are raw SQL expressions, such as
                    // a quoted literal, a column of A or NULL. {2} fills Parametro1, each index n
                    // from 3 to 23 fills Parametro n, and {24} to {28} fill RepresentanteVentas1
                    // to 5.
                    sConsulta = "SELECT " +
                    "     B.\"CardName\" Nombre, " +
                    "     B.\"{0}\" Identificador, " +
                    "     ISNULL(B.\"GroupCode\", -1) Grupo, " +
                    "     A.\"CardCode\" Cliente, " +
                    "     A.\"DocNum\" DocumentoSBO, " +
                    "     A.\"DocEntry\" DocEntry, " +
                    "     A.\"SlpCode\" CodigoVendedor, " +
                    "     ISNULL(C.\"SlpName\", '') NombreVendedor, " +
                    "     A.\"DiscPrcnt\" DescuentoPorcentaje, " +
                    "     ISNULL(A.\"DocCur\", '{1}') Moneda, " +
                    "     CASE A.\"DocRate\" WHEN 0 THEN 1 ELSE A.\"DocRate\" END TipoCambio, " +
                    "     CASE A.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END Estatus, " +
                    "     'N' Factura, " +
                    "     NULL Repartidor, " +
                    "     NULL Zona, " +
                    "     'N' Pedido, " +
                    "     NULL FechaEntrega, " +
                    "     A.\"DocDueDate\" FechaVencimiento, " +
                    "     0 ListaPrecios, " +
                    "     A.\"Comments\" Comentario, " +
                    "     '' AlianzaComercial, " +
                    "     '' AlianzaComercialFolio, " +
                    "     {2} Parametro1, " +
                    "     {3} Parametro3, " +
                    "     {4} Parametro4, " +
                    "     {5} Parametro5, " +
                    "     {6} Parametro6, " +
                    "     {7} Parametro7, " +
                    "     {8} Parametro8, " +
                    "     {9} Parametro9, " +
                    "     {10} Parametro10, " +
                    "     {11} Parametro11, " +
                    "     {12} Parametro12, " +
                    "     {13} Parametro13, " +
                    "     {14} Parametro14, " +
                    "     {15} Parametro15, " +
                    "     {16} Parametro16, " +
                    "     {17} Parametro17, " +
                    "     {18} Parametro18, " +
                    "     {19} Parametro19, " +
                    "     {20} Parametro20, " +
                    "     {21} Parametro21, " +
                    "     {22} Parametro22, " +
                    "     {23} Parametro23, " +
                    "     {24} RepresentanteVentas1, " +
                    "     {25} RepresentanteVentas2, " +
                    "     {26} RepresentanteVentas3, " +
                    "     {27} RepresentanteVentas4, " +
                    "     {28} RepresentanteVentas5, " +
                    "     'N' FacturaReserva, " +
                    "     0 CantidadCombo, " +
                    "     0 PrecioCombo, " +
                    "     A.\"Instance\" Instancia, " +
                    "     D.\"CntctCode\" Contacto, " +
                    "     A.\"U_RENMEZO_01RETAILONE\" \"CreadoPorR1\", " +
                    "     'N/A' \"Sucursal\", " +
                    "      '' FormaPagoPromocion, " +
                    "     'N' Credito, " +
                    "     'N' SeguimientoEntrega " +
                    "FROM " +
                    "     \"ORDR\" A " +
                    "     JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") " +
                    "     LEFT JOIN \"OSLP\" C ON (A.\"SlpCode\" = C.\"SlpCode\") " +
                    "     LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
                    "WHERE " +
                    "     A.\"DocNum\" = {29}";
                }
                else
                {
                    // Derived values in both branches: a null GroupCode becomes -1, and a DocRate
                    // of 0 becomes 1 so TipoCambio is never zero. DocStatus 'O' maps to Estatus
                    // 'A' and any other status to 'C'; for example DocRate 0 with DocStatus 'C'
                    // reads TipoCambio 1 and Estatus 'C'. Salesperson and contact are left joins,
                    // so a missing salesperson gives an empty NombreVendedor rather than dropping
                    // the order.
                    sConsulta = "SELECT " +
                    "     B.\"CardName\" \"Nombre\", " +
                    "     B.\"{0}\" \"Identificador\", " +
                    "     IFNULL(B.\"GroupCode\", -1) \"Grupo\", " +
                    "     A.\"CardCode\" \"Cliente\", " +
                    "     A.\"DocNum\" \"DocumentoSBO\", " +
                    "     A.\"DocEntry\" \"DocEntry\", " +
                    "     A.\"SlpCode\" \"CodigoVendedor\", " +
                    "     IFNULL(C.\"SlpName\", '') \"NombreVendedor\", " +
                    "     A.\"DiscPrcnt\" \"DescuentoPorcentaje\", " +
                    "     IFNULL(A.\"DocCur\", '{1}') \"Moneda\", " +
                    "     CASE A.\"DocRate\" WHEN 0 THEN 1 ELSE A.\"DocRate\" END \"TipoCambio\", " +
                    "     CASE A.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
                    "     'N' \"Factura\", " +
                    "     NULL \"Repartidor\", " +
                    "     NULL \"Zona\", " +
                    "     'N' \"Pedido\", " +
                    "     NULL \"FechaEntrega\", " +
                    "     A.\"DocDueDate\" \"FechaVencimiento\", " +
                    "     0 \"ListaPrecios\", " +
                    "     A.\"Comments\" \"Comentario\", " +
                    "     '' \"AlianzaComercial\", " +
                    "     '' \"AlianzaComercialFolio\", " +
                    "     {2} \"Parametro1\", " +
                    "     {3} \"Parametro3\", " +
                    "     {4} \"Parametro4\", " +
                    "     {5} \"Parametro5\", " +
                    "     {6} \"Parametro6\", " +
                    "     {7} \"Parametro7\", " +
                    "     {8} \"Parametro8\", " +
                    "     {9} \"Parametro9\", " +
                    "     {10} \"Parametro10\", " +
                    "     {11} \"Parametro11\", " +
                    "     {12} \"Parametro12\", " +
                    "     {13} \"Parametro13\", " +
                    "     {14} \"Parametro14\", " +
                    "     {15} \"Parametro15\", " +
                    "     {16} \"Parametro16\", " +
                    "     {17} \"Parametro17\", " +
                    "     {18} \"Parametro18\", " +
                    "     {19} \"Parametro19\", " +
                    "     {20} \"Parametro20\", " +
                    "     {21} \"Parametro21\", " +
                    "     {22} \"Parametro22\", " +
                    "     {23} \"Parametro23\", " +
                    "     {24} \"RepresentanteVentas1\", " +
                    "     {25} \"RepresentanteVentas2\", " +
                    "     {26} \"RepresentanteVentas3\", " +
                    "     {27} \"RepresentanteVentas4\", " +
                    "     {28} \"RepresentanteVentas5\", " +
                    "     'N' \"FacturaReserva\", " +
                    "     0 \"CantidadCombo\", " +
                    "     0 \"PrecioCombo\", " +
                    "     A.\"Instance\" \"Instancia\", " +
                    "     D.\"CntctCode\" \"Contacto\", " +
                    "     A.\"U_RENMEZO_01RETAILONE\" \"CreadoPorR1\", " +
                    "     'N/A' \"Sucursal\" , " +
                    "      '' \"FormaPagoPromocion\", " +
                    "     'N' \"Credito\", " +
                    "     'N' \"SeguimientoEntrega\" " +
                    "FROM " +
                    "     \"ORDR\" A " +
                    "     JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") " +
                    "     LEFT JOIN \"OSLP\" C ON (A.\"SlpCode\" = C.\"SlpCode\") " +
                    "     LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
                    "WHERE " +
                    "     A.\"DocNum\" = {29}";

                }

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }

        }

        /// <summary>
        /// Consultar Consulta 128
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta128()
        {
            string sConsulta = "";

            try
            {

                // Lists rows of @RENMEZO_01OPERABANORTE with U_RENMEZO_ESTATUS 'A' for sale {0},
                // and only when that sale's U_RENMEZO_SUCURSAL equals {1}. Both placeholders are
                // already quoted, so the caller passes bare values.
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Seleccionado starts as the text 'False' and MontoDevolver as 0 cast to
                    // numeric(19,6), so the amount column has a decimal type even though every
                    // value is 0. A null card number or issuing bank is returned as an empty
                    // string.
                    sConsulta = " SELECT " +
                        " 'False' Seleccionado, " +
                        " CAST(0 AS numeric(19,6)) MontoDevolver, " +
                        " A.\"U_RENMEZO_MONTOABIERTO\" MontoAbierto, " +
                        " A.\"U_RENMEZO_TARJETAHABIENT\" TarjetaHabiente, " +
                        " ISNULL(A.\"U_RENMEZO_NUMEROTARJETA\", '') Tarjeta, " +
                        " A.\"U_RENMEZO_REFERENCIA\" Referencia, " +
                        " A.\"U_RENMEZO_FOLIO\" FolioOperacion, " +
                        " A.\"Name\" FolioBanorte, " +
                        " A.\"U_RENMEZO_CODIGOAUTORIZA\" CodigoAutorizacionPrev, " +
                        " ISNULL(A.\"U_RENMEZO_BANCOEMISOR\",'') Banco " +
                        " FROM \"@RENMEZO_01OPERABANORTE\" A " +
                        " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIO\" = B.\"Name\") " +
                        " WHERE B.\"Name\" = '{0}' AND A.\"U_RENMEZO_ESTATUS\" = 'A' " +
                        " AND B.\"U_RENMEZO_SUCURSAL\" = '{1}' ";
                }
                else
                {
                    sConsulta = " SELECT " +
                        " 'False' \"Seleccionado\", " +
                        " CAST(0 AS numeric(19,6)) \"MontoDevolver\", " +
                        " A.\"U_RENMEZO_MONTOABIERTO\" \"MontoAbierto\", " +
                        " A.\"U_RENMEZO_TARJETAHABIENT\" \"TarjetaHabiente\", " +
                        " IFNULL(A.\"U_RENMEZO_NUMEROTARJETA\", '') \"Tarjeta\", " +
                        " A.\"U_RENMEZO_REFERENCIA\" \"Referencia\", " +
                        " A.\"U_RENMEZO_FOLIO\" \"FolioOperacion\", " +
                        " A.\"Name\" \"FolioBanorte\", " +
                        " A.\"U_RENMEZO_CODIGOAUTORIZA\" \"CodigoAutorizacionPrev\", " +
                        " IFNULL(A.\"U_RENMEZO_BANCOEMISOR\",'') \"Banco\" " +
                        " FROM \"@RENMEZO_01OPERABANORTE\" A " +
                        " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIO\" = B.\"Name\") " +
                        " WHERE B.\"Name\" = '{0}' AND A.\"U_RENMEZO_ESTATUS\" = 'A' " +
                        " AND B.\"U_RENMEZO_SUCURSAL\" = '{1}' ";
                }

                return sConsulta;
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }

        }

        /// <summary>
        /// Regresar Consulta 129
        /// </summary>
        /// <returns></returns>
        public static string RegresarConsulta129()
        {
            try
            {
                // Counts operation rows linked to sale {0} whose U_RENMEZO_SUCURSAL is {1},
                // grouped by the sale's date, with no status filter. When there are no operations,
                // the GROUP BY yields no row at all rather than a count of 0, unlike
                // RegresarConsulta3900131. For example, three operations on one sale return a
                // single row with Cuenta 3 and that sale's date.
                return " SELECT " +
                        " COUNT(*) \"Cuenta\", " +
                        " B.\"U_RENMEZO_FECHA\" \"Fecha\" " +
                    " FROM \"@RENMEZO_01OPERABANORTE\" A " +
                    " JOIN \"@RENMEZO_01VENTA\" B ON (A.\"U_RENMEZO_FOLIO\" = B.\"Name\" ) " +
                    " WHERE B.\"Name\" = '{0}' " +
                    " AND B.\"U_RENMEZO_SUCURSAL\" = '{1}' " +
                    " GROUP BY B.\"U_RENMEZO_FECHA\" ";
            }
            catch (Exception loE)
            {
                RENMEZO_SW_RetailOne.GuardarError(loE.ToString());
                return "";
            }
        }
        #endregion
    }
}
