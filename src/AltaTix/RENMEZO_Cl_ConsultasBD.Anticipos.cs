using GardaLor;
using System;
using System.Data.Common;

namespace AltaTix
{
    /// <summary>
    /// Este archivo solo debera de contener las consultas para la Base de Datos, no las sentencias ad-hoc que solo el programador se encarga de revisar
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        #region Metodos

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 7.2 Folios USB para nuevas versiones de SAP
        /// </summary>
        /// <param name="versionSAP">Version de SAP</param>
        /// <param name="bDisminuirCantidadComprometidaExistencias">Indica si se muestrn las existencias restando las cantidades comprometidas</param>
        /// <param name="bOmitirValidacionAlmacenBloqueoVenta">Indica si se omite la validación de un almacen de bloqueo de venta</param>
        /// <param name="bOmitirValidacionExistencia">Indica si se omite la validación de una existencia positiva</param>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta279(double versionSAP, bool bDisminuirCantidadComprometidaExistencias, bool bOmitirValidacionAlmacenBloqueoVenta, bool bOmitirValidacionExistencia)
        {
            try
            {
                string sConsulta = "";

                #region Inicio Creación de la Consulta
                /*
                1. La siguente consulta se intenta realizar mediante UNION ya que en el caso donde no haya coincidencias
                   en el WHERE la consulta no traerá nada, crea doble consulta con diferente condición para que si no hay
                   coincidencias no traiga datos y si las hay traiga datos. La Sentencia de DFTBINABS es para que nos traiga
                   todos los almacenes y cuando el almacen tenga BIN lo demuestre, cuando el almacen no tenga BIN demuestre 
                   el código de N/A
               */

                //SQL Server 2008 R2
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // The SQL Server text is built once into sDatosAdicionales and appended twice,
                    // around a UNION. Every piece must form a complete SELECT ... WHERE. Both
                    // halves are the same except for their last condition.
                    string sDatosAdicionales = "SELECT A.WhsCode Almacen,  B.U_RENMEZO_NOMBREALMACEN Nombre,  A.\"OnHand\" " +
                        (bDisminuirCantidadComprometidaExistencias ?
                        "- (SELECT ISNULL(SUM(D.U_RENMEZO_CANTIDAD),0) FROM [@RENMEZO_01VENTADETALLE] D JOIN [@RENMEZO_01VENTA] F ON(F.NAME = D.U_RENMEZO_FOLIO) " +
                        "WHERE F.U_RENMEZO_FECHA >= (GETDATE() - (SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = B.\"Code\")) " +
                        "AND (F.U_RENMEZO_TIPO = 'MO' OR (F.U_RENMEZO_TIPO = 'CR' AND F.U_RENMEZO_FACTURA = 'N')) AND F.U_RENMEZO_STATUS = 'A' AND F.U_RENMEZO_PEDIDO = 'N' " +
                        "AND D.U_RENMEZO_NUMEROARTICULO = A.ItemCode AND D.U_RENMEZO_ALMACEN = A.WhsCode) "
                        : "") +
                        "Existencia,  A.IsCommited Comprometido,  B.Code Codigo, A.MinStock Minimo, ";

                    //Hasta Version 2012, no se tiene nada porque estas versiones no manejaban BIN
                    if (versionSAP < 900000)
                    {
                        // The column list before this ends with a comma, so this value closes the
                        // SELECT list before the FROM.
                        sDatosAdicionales += "'N/A' BinDefault ";
                    }
                    //A Partir de versiones 2014
                    else
                    {
                        // When bins are active but no default bin exists, this yields 'N/A'. When
                        // bins are not active, the CASE has no ELSE, so BinDefault comes back
                        // NULL, not 'N/A'. Aliases C (OBIN) and D (OWHS) are only joined further
                        // down, so the version tests here and at the LEFT JOIN must stay the same.
                        sDatosAdicionales += "CASE ISNULL(D.BINACTIVAT,'N') WHEN 'Y' THEN ISNULL(C.BINCODE,'N/A') END BinDefault ";
                    }

                    sDatosAdicionales += "FROM OITW A  "+
                        "JOIN [@RENMEZO_01SUCURSALALMA] B ON (A.WhsCode = B.U_RENMEZO_CODIGOALMACEN) ";

                    //A Partir de versiones 2014
                    if (versionSAP >= 900000)
                    {
                        // LEFT JOIN keeps warehouses whose DFTBINABS matches no bin, so they still
                        // appear with a NULL bin.
                        sDatosAdicionales += "LEFT JOIN OBIN C ON (A.DFTBINABS = C.ABSENTRY) ";
                    }

                    // The finished fragment ends in a WHERE on the item code and the active flag.
                    // The first half of the UNION keeps warehouses with MinStock > 0. The second
                    // half keeps those with OnHand > 0, or every active warehouse when
                    // bOmitirValidacionExistencia is true. UNION, not UNION ALL, drops the
                    // duplicate row of a warehouse that meets both conditions. {0} therefore
                    // appears twice, and both take the same item code.
                    sDatosAdicionales = sDatosAdicionales +
                        "JOIN OWHS D ON (A.WHSCODE = D.WHSCODE)  WHERE A.ItemCode ='{0}' AND B.U_RENMEZO_ACTIVO ='Y' " +
                        (bOmitirValidacionAlmacenBloqueoVenta ? " " : " AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ");

                    //Inicio del Primer UNION del query
                    sConsulta = sDatosAdicionales + " AND A.MinStock >0 UNION " + sDatosAdicionales + (bOmitirValidacionExistencia ? " " : " AND A.\"OnHand\" >0 ");
                }
                else
                {
                    // The Hana branch has no UNION, no MinStock or OnHand filter, and no Minimo or
                    // BinDefault columns. versionSAP and bOmitirValidacionExistencia do not change
                    // the text here. The window start is ADD_DAYS(CURRENT_DATE, -n) read from
                    // DUMMY, where SQL Server uses GETDATE() - n days.
                    sConsulta = "SELECT A.\"WhsCode\" \"Almacen\",  B.\"U_RENMEZO_NOMBREALMACEN\" \"Nombre\", A.\"OnHand\" " +
                        (bDisminuirCantidadComprometidaExistencias ?
                        "- (SELECT IFNULL(SUM(D.\"U_RENMEZO_CANTIDAD\"),0) FROM \"@RENMEZO_01VENTADETALLE\" D JOIN \"@RENMEZO_01VENTA\" F ON(F.\"Name\" = D.\"U_RENMEZO_FOLIO\") " +
                        "WHERE F.U_RENMEZO_FECHA >= (" +
                            "SELECT ADD_DAYS(CURRENT_DATE, -(SELECT Z.U_RENMEZO_VIGENCIAMOSTRA FROM \"@RENMEZO_01SUCURSAL\" Z WHERE Z.\"Code\" = B.\"Code\")) FROM DUMMY"
                        + ") AND (F.\"U_RENMEZO_TIPO\" = 'MO' OR (F.\"U_RENMEZO_TIPO\" = 'CR' AND F.\"U_RENMEZO_FACTURA\" = 'N')) AND F.\"U_RENMEZO_STATUS\" = 'A' " +
                        "AND F.\"U_RENMEZO_PEDIDO\" = 'N' AND D.\"U_RENMEZO_NUMEROARTICULO\" = A.\"ItemCode\" AND D.\"U_RENMEZO_ALMACEN\" = A.\"WhsCode\") "
                        : "") +
                        "\"Existencia\",   A.\"IsCommited\" \"Comprometido\",  B.\"Code\" \"Codigo\"  FROM \"OITW\" A  " +
                        "JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\")  WHERE A.\"ItemCode\" ='{0}' AND B.\"U_RENMEZO_ACTIVO\" ='Y' " +
                        (bOmitirValidacionAlmacenBloqueoVenta ? " " : " AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ");
                }
                #endregion

                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                // An empty string is the failure result throughout this file. The error text is
                // logged first, and callers must treat "" as no query.
                return "";
            }
        }


        /// <summary>
        /// Método que regresa la consulta del reporte Obtener información del articulo tipo Lote
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta280()
        {
            try
            {
                #region Inicio Creación de la Consulta
                #region Consulta
                // {0} is the item code, placed between single quotes by the caller's formatting.
                // This method doubles no quotes.
                return " SELECT " +
                    " A.\"ItemCode\" " +
                    ",A.\"SysNumber\" " +
                    ",A.\"DistNumber\" " +
                    ",A.\"MnfSerial\" " +
                    ",A.\"LotNumber\" " +
                    ",A.\"ExpDate\" " +
                    ",A.\"MnfDate\" " +
                    ",A.\"InDate\" " +
                    ",A.\"GrntStart\" " +
                    ",A.\"GrntExp\" " +
                    ",A.\"CreateDate\" " +
                    ",A.\"Location\" " +
                    ",A.\"Status\" " +
                    ",A.\"Notes\" " +
                    ",A.\"DataSource\" " +
                    ",A.\"UserSign\" " +
                    ",A.\"Transfered\" " +
                    ",A.\"Instance\" " +
                    ",A.\"AbsEntry\" " +
                    ",A.\"ObjType\" " +
                    ",A.\"itemName\" " +
                    ",A.\"LogInstanc\" " +
                    ",A.\"UserSign2\" " +
                    ",A.\"UpdateDate\" " +
                    ",A.\"CostTotal\" " +
                    ",A.\"Quantity\" " +
                    ",A.\"QuantOut\" " +
                    ",A.\"PriceDiff\" " +
                    ",A.\"Balance\" " +
                    ",A.\"TrackingNt\" " +
                    ",A.\"TrackiNtLn\" " +
                    ",A.\"U_CIF\" " +
                    " FROM " +
                    " \"OBTN\" A " +
                    " WHERE A.\"ItemCode\" = '{0}'";
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }


        /// <summary>
        /// Método que regresa la consulta del reporte Obtener información de los datos de cantidades por lote 
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta281()
        {
            try
            {
                #region Inicio Creación de la Consulta
                #region Consulta
                // {0} item code, {1} warehouse code. It has the same column list as
                // RegresarConsulta283, so one reader serves batches and serials.
                return " SELECT " +
                    " A.\"ItemCode\" " +
                    ",A.\"SysNumber\" " +
                    ",A.\"WhsCode\" " +
                    ",A.\"Quantity\" " +
                    ",A.\"CommitQty\" " +
                    ",A.\"CountQty\" " +
                    ",A.\"AbsEntry\" " +
                    ",A.\"MdAbsEntry\" " +
                    ",A.\"TrackingNt\" " +
                    ",A.\"TrackiNtLn\" " +
                    ",A.\"CCDQuant\" " +
                    ",A.\"U_RENMEZO_01CADENAR1\" " +
                    " FROM " +
                    "\"OBTQ\" A " +
                    " WHERE " +
                    " A.\"ItemCode\" = '{0}' " +
                    " AND A.\"WhsCode\" = '{1}' ";
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Método que regresa la consulta del reporte Obtener información del articulo tipo Serial
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta282()
        {
            try
            {
                #region Inicio Creación de la Consulta
                #region Consulta
                // Same column list as RegresarConsulta280, read from the serial table instead of
                // the batch table.
                return " SELECT " +
                    " A.\"ItemCode\" " +
                    ",A.\"SysNumber\" " +
                    ",A.\"DistNumber\" " +
                    ",A.\"MnfSerial\" " +
                    ",A.\"LotNumber\" " +
                    ",A.\"ExpDate\" " +
                    ",A.\"MnfDate\" " +
                    ",A.\"InDate\" " +
                    ",A.\"GrntStart\" " +
                    ",A.\"GrntExp\" " +
                    ",A.\"CreateDate\" " +
                    ",A.\"Location\" " +
                    ",A.\"Status\" " +
                    ",A.\"Notes\" " +
                    ",A.\"DataSource\" " +
                    ",A.\"UserSign\" " +
                    ",A.\"Transfered\" " +
                    ",A.\"Instance\" " +
                    ",A.\"AbsEntry\" " +
                    ",A.\"ObjType\" " +
                    ",A.\"itemName\" " +
                    ",A.\"LogInstanc\" " +
                    ",A.\"UserSign2\" " +
                    ",A.\"UpdateDate\" " +
                    ",A.\"CostTotal\" " +
                    ",A.\"Quantity\" " +
                    ",A.\"QuantOut\" " +
                    ",A.\"PriceDiff\" " +
                    ",A.\"Balance\" " +
                    ",A.\"TrackingNt\" " +
                    ",A.\"TrackiNtLn\" " +
                    ",A.\"U_CIF\" " +
                    " FROM " +
                    " \"OSRN\" A " +
                    " WHERE A.\"ItemCode\" = '{0}'";
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Método que regresa la consulta del reporte Obtener información de los datos de cantidades por serial
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta283()
        {
            try
            {
                #region Inicio Creación de la Consulta
                #region Consulta
                return " SELECT " +
                    " A.\"ItemCode\" " +
                    ",A.\"SysNumber\" " +
                    ",A.\"WhsCode\" " +
                    ",A.\"Quantity\" " +
                    ",A.\"CommitQty\" " +
                    ",A.\"CountQty\" " +
                    ",A.\"AbsEntry\" " +
                    ",A.\"MdAbsEntry\" " +
                    ",A.\"TrackingNt\" " +
                    ",A.\"TrackiNtLn\" " +
                    ",A.\"CCDQuant\" " +
                    ",A.\"U_RENMEZO_01CADENAR1\" " +
                    " FROM " +
                    "\"OSRQ\" A " +
                    " WHERE " +
                    " A.\"ItemCode\" = '{0}' " +
                    " AND A.\"WhsCode\" = '{1}' ";
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 4.2 Documentos pendientes de cancelar DpM
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta284()
        {
            // Placeholders: {0} customer code, {1} extra filter text, {2} text placed before the
            // VatPrcnt column, {3} currency, {4} reference expression. {1} sits between two
            // conditions, so it must be empty or begin with AND. The "Arrastrar" and "Pendiente"
            // columns hold the same figures. Example: DpmAmnt 1000, DpmAppl 400, VatSum 160,
            // DpmAppVat 64 give gross 600, tax 96, net 696.
            try
            {
                //Variable que nos aporta el query base para todos los casos de la consulta
                string vConsultaBase = "SELECT 'False' \"Seleccion\", A.\"DocEntry\" \"DocEntry\",  A.\"DocNum\" \"NumeroDocumento\", " +
                    " CASE WHEN A.U_RENMEZO_01RETAILONE = 'Y' THEN A.\"NumAtCard\" ELSE '' END \"FolioR1\", 'FA' \"TipoDocumento\", " +
                    " A.\"Comments\" \"Comentarios\", A.\"DpmAmnt\" - A.\"DpmAppl\" \"ImporteBrutoArrastrar\", " +
                    " A.\"DpmAmntFC\" - A.\"DpmApplFc\" \"ImporteBrutoArrastrarFC\", A.\"VatSum\" - A.\"DpmAppVat\" \"ImporteImpuestoArrastrar\"," +
                    " A.\"VatSumFC\" - A.\"DpmAppVatF\" \"ImporteImpuestoArrastrarFC\", (A.\"DpmAmnt\" - A.\"DpmAppl\") + (A.\"VatSum\" - A.\"DpmAppVat\") \"ImporteNetoArrastrar\"," +
                    " (A.\"DpmAmntFC\" - A.\"DpmApplFc\") + (A.\"VatSumFC\" - A.\"DpmAppVatF\") \"ImporteNetoArrastrarFC\", A.\"DpmAmnt\" - A.\"DpmAppl\" \"ImporteBrutoPendiente\"," +
                    " A.\"DpmAmntFC\" - A.\"DpmApplFc\" \"ImporteBrutoPendienteFC\", A.\"VatSum\" - A.\"DpmAppVat\" \"ImporteImpuestoPendiente\"," +
                    " A.\"VatSumFC\" - A.\"DpmAppVatF\" \"ImporteImpuestoPendienteFC\", (A.\"DpmAmnt\" - A.\"DpmAppl\") + (A.\"VatSum\" - A.\"DpmAppVat\") \"ImporteNetoPendiente\"," +
                    " (A.\"DpmAmntFC\" - A.\"DpmApplFc\") + (A.\"VatSumFC\" - A.\"DpmAppVatF\") \"ImporteNetoPendienteFC\", A.\"DocDate\" \"FechaDocumento\", " +
                    " {2} B.\"VatPrcnt\" \"Impuesto\", " +
                    " {4} \"Referencia\" FROM \"ODPI\" A JOIN DPI1 B ON (A.\"DocEntry\" = B.\"DocEntry\") WHERE A.\"CANCELED\" = 'N' AND A.\"DpmStatus\" = 'O' AND A.\"DocStatus\" = 'C'" +
                    " AND A.\"DocTotal\" >= 0.01 " +
                    " AND A.\"DocEntry\" NOT IN " +
                        " (SELECT B.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" B WHERE B.U_RENMEZO_TIPO = 'F') " +
                        " AND A.\"CardCode\" = '{0}'" +
                        " AND A.\"DocEntry\" NOT IN(SELECT A.\"DocEntry\" FROM \"ODPI\" A JOIN \"DPI1\" B ON (A.\"DocEntry\"=B.\"DocEntry\") GROUP BY A.\"DocEntry\" HAVING COUNT(Distinct B.\"TaxCode\") > 1 OR COUNT(Distinct B.\"TaxStatus\") > 1) " +
                        " AND " + (TipoBD == eTipoBD.SQLServer ? "ISNULL" : "IFNULL") + "(A.U_RENMEZO_01REFERENCIAR1,'') = '' AND (A.\"DpmAmnt\" - A.\"DpmAppl\") >= 0.5  {1} AND A.\"DocCur\" = '{3}'";

                //Regresamos el query
                return vConsultaBase;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 911
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta3700006(string sBaseDatos)
        {
            //SQL Server 2008 R2
            if (TipoBD == eTipoBD.SQLServer)
            {
                // Returns 1 when ODPI has the column and 0 otherwise. On SQL Server
                // INFORMATION_SCHEMA covers only the current database, so sBaseDatos is not used
                // there.
                return " SELECT        COUNT(A.COLUMN_NAME) \"VersionCFDI\"   " +
                    "FROM          INFORMATION_SCHEMA.\"COLUMNS\" A  " +
                    "WHERE         A.TABLE_NAME = 'ODPI'                AND A.COLUMN_NAME = 'U_RENMEZO_02VERSIONCFDI' ";
            }
            //Hana
            else
            {
                // TABLE_COLUMNS lists every schema, so the schema name is required. Its single
                // quotes are doubled.
                return " SELECT        COUNT(A.COLUMN_NAME) \"VersionCFDI\"   FROM          TABLE_COLUMNS A  WHERE         A.TABLE_NAME = 'ODPI'                AND A.COLUMN_NAME = 'U_RENMEZO_02VERSIONCFDI'                AND A.SCHEMA_NAME = '" + (sBaseDatos ?? "").Replace("'", "''") + "'";
            }
        }


        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 912
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta3700007()
        {
            return "SELECT A.U_RENMEZO_MAPFOLIOUUID \"MapeoUUID\" FROM \"@RENMEZO_01CONFIGURACION\" A ";
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte Obtener el nombre del campo que se mapea en lugar de la referencia
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta4100003()
        {
            try
            {

                // Code '6' is fixed. A NULL field already fails the <> '' test, so an empty result
                // means no active mapping.
                return "SELECT "+
                        "        E.U_RENMEZO_CAMPOSBO CAMPOSBO "+
                        "FROM "+
                        "        \"@RENMEZO_01CAMPOEXTRA\" E "+
                        "WHERE "+
                        "        E.\"Code\" = '6' "+
                        "AND "+
                        "        E.U_RENMEZO_ACTIVO = 'Y' "+
                        "AND "+
                        "        E.U_RENMEZO_CAMPOSBO <> '' "+
                        "AND "+
                        "        E.U_RENMEZO_CAMPOSBO IS NOT NULL ";

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 4.1 Documentos pendientes de cancelar DpM
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta285(bool bMonedaLocal)
        {
            // Starts as the SQL Server function name and is replaced only for Hana.
            string vNumeroDecimales = "ISNULL";
            try
            {
                //Si esta en hana entonces definimos un comodin IFNULL
                if (TipoBD == eTipoBD.Hana)
                {
                    vNumeroDecimales = "IFNULL";
                }

                // The rounding scale is the company's SumDec, or 2 when it is NULL, wrapped in
                // ISNULL or IFNULL by database. Pending amounts are rounded to that scale before
                // the comparison with {0}. Example: with 2 decimals, 99.996 pending rounds to
                // 100.00 and passes >= 100.
                vNumeroDecimales = vNumeroDecimales + "((SELECT TOP 1 A.\"SumDec\" FROM \"OADM\" A), 2)";

                //Definimos el query
                return "SELECT A.\"DocEntry\" \"DocEntry\" FROM \"ODPI\" A WHERE A.\"CANCELED\" = 'N' AND A.\"DpmStatus\" = 'O' AND A.\"DocStatus\" = 'C'" +
                    " AND A.\"DocEntry\" NOT IN (SELECT B.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" B WHERE B.U_RENMEZO_TIPO = 'F') " +
                    (bMonedaLocal ?
                        "AND ROUND(A.\"DpmAmnt\" - A.\"DpmAppl\", " + vNumeroDecimales + ") >= {0} "
                        : " AND ROUND(A.\"DpmAmntFC\" - A.\"DpmApplFc\", " + vNumeroDecimales + ") >= {0} ") +
                    "AND A.\"DocEntry\" = {1}";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }





        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 911
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta3400002()
        {

            // A count above 0 means folio {0} is already registered with type F. The queries for
            // documents pending cancellation exclude such folios.
            return "SELECT " +
                   "     COUNT(\"Code\") Cuenta " +
                   "FROM " +
                   "    \"@RENMEZO_01CONTROLFOLIO\" " +
                   "WHERE  " +
                   "     U_RENMEZO_FOLIO = '{0}' " +
                   "AND U_RENMEZO_TIPO = 'F' ";
        }


        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 2.8 Reporte de control de folios
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta286()
        {
            try
            {
                string vConsultaBase;
                //SQL Server 2008 R2
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // Code and Name both receive the highest numeric Code plus one. On an empty
                    // table ISNULL turns the NULL MAX into 0, so the first row gets 1; with codes
                    // 1 to 41 the new row gets 42. Every existing Code must cast to INT or the
                    // INSERT fails. {0} is the folio, {1} the station and {2} the type; PROCESADO
                    // always starts as 'N'.
                    vConsultaBase = "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_ESTACION, U_RENMEZO_TIPO, U_RENMEZO_PROCESADO) " +
                        "SELECT ISNULL(MAX(CAST(ISNULL(A.CODE,0) AS INT)),0) + 1, ISNULL(MAX(CAST(ISNULL(A.CODE,0) AS INT)),0) + 1, '{0}', '{1}', '{2}', 'N' " +
                        " FROM [@RENMEZO_01CONTROLFOLIO] A ";
                }
                //Hana
                else
                {
                    // Same numbering as the SQL Server branch, written with IFNULL and the quoted
                    // "Code" column.
                    vConsultaBase = "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_ESTACION, U_RENMEZO_TIPO, U_RENMEZO_PROCESADO) " +
                        "SELECT IFNULL(MAX(CAST(IFNULL(A.\"Code\",0) AS INT)),0) + 1, IFNULL(MAX(CAST(IFNULL(A.\"Code\",0) AS INT)),0) + 1, '{0}', '{1}', '{2}', 'N' " +
                        " FROM \"@RENMEZO_01CONTROLFOLIO\" A ";
                }

                return vConsultaBase;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }


        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 2.9 Reporte de control de folios
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta292()
        {
            try
            {
                string vConsultaBase;
                //SQL Server 2008 R2
                if (TipoBD == eTipoBD.SQLServer)
                {
                    // The folio matched is {2} followed by {0}, joined with + on SQL Server and ||
                    // on Hana. Example: 'A' and '15' match 'A15'.
                    vConsultaBase = "DELETE \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '{2}' + '{0}' AND  \"U_RENMEZO_ESTACION\" = '{1}' AND \"U_RENMEZO_TIPO\" = '{3}'";
                }
                //Hana
                else
                {
                    vConsultaBase = "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '{2}' || '{0}' AND  \"U_RENMEZO_ESTACION\" = '{1}' AND \"U_RENMEZO_TIPO\" = '{3}'";
                }

                return vConsultaBase;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los documentos de SAP timbrados que fueron enviados en el Envío a Timbrar
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta293()
        {
            try
            {
                // Four SELECTs are joined by UNION ALL, so they must keep the same column count
                // and order. TablaSAP tells the caller which table each row came from. {1} to {4}
                // go inside IN (), so each must be a non-empty list of quoted values or the
                // statement does not parse. Only rows with a non-empty FOLIOOPER are returned.
                // Payments match on FOLIORETAIL1 instead of NumAtCard.
                string sConsulta;

                //{0} Sucursal, {1} Facturas de clientes, {2} Documentos de acreedor, {3} Facturas de anticipo, {4} Cobros a cliente
                sConsulta = "SELECT '{0}' \"Sucursal\", A.\"NumAtCard\" \"FolioDoc\", A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"DocNum\", " +
                        "A.\"DocDate\" \"Fecha\", A.U_RENMEZO_02FOLIOOPER \"FolioUUID\", 'OINV' \"TablaSAP\" " +
                        "FROM \"OINV\" A " +
                        "WHERE A.\"NumAtCard\" IN ({1}) AND A.\"CANCELED\" <> 'C' AND " + FuncionEsNulo + "(A.U_RENMEZO_02FOLIOOPER,'') <> '' " +
                        "UNION ALL " +
                        "SELECT '{0}' \"Sucursal\", A.\"NumAtCard\" \"FolioDoc\", A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"DocNum\", " +
                        "A.\"DocDate\" \"Fecha\", A.U_RENMEZO_02FOLIOOPER \"FolioUUID\", 'ORIN' \"TablaSAP\" " +
                        "FROM \"ORIN\" A " +
                        "WHERE A.\"NumAtCard\" IN ({2}) AND A.\"CANCELED\" <> 'C' AND " + FuncionEsNulo + "(A.U_RENMEZO_02FOLIOOPER,'') <> '' " +
                        "UNION ALL " +
                        "SELECT '{0}' \"Sucursal\", A.\"NumAtCard\" \"FolioDoc\", A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"DocNum\", " +
                        "A.\"DocDate\" \"Fecha\", A.U_RENMEZO_02FOLIOOPER \"FolioUUID\", 'ODPI' \"TablaSAP\" " +
                        "FROM \"ODPI\" A " +
                        "WHERE A.\"NumAtCard\" IN ({3}) AND A.\"CANCELED\" <> 'C' AND " + FuncionEsNulo + "(A.U_RENMEZO_02FOLIOOPER,'') <> '' " +
                        "UNION ALL " +
                        "SELECT '{0}' \"Sucursal\", A.\"U_RENMEZO_01FOLIORETAIL1\" \"FolioDoc\", A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"DocNum\", " +
                        "A.\"DocDate\" \"Fecha\", A.U_RENMEZO_02FOLIOOPER \"FolioUUID\", 'ORCT' \"TablaSAP\" " +
                        "FROM \"ORCT\" A " +
                        "WHERE A.\"U_RENMEZO_01FOLIORETAIL1\" IN ({4}) AND A.\"Canceled\" <> 'C' AND " + FuncionEsNulo + "(A.U_RENMEZO_02FOLIOOPER,'') <> '' ";

                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del detalle de documentos del historico de venta del cliente
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta293(string sCliente, DateTime fechaDesde, DateTime fechaHasta, string sTraduccionFactura, string sTraduccionEfectivo, string sTraduccionCheque, string sTraduccionTransferencia, string sTraduccionFacturaAnticipo, string sTraduccionFacturaBase, string sTraduccionPagosACuenta, string sTraduccionNotaCredito)
        {
            try
            {
                string sConsulta;
                // Each text argument turns null into empty and doubles single quotes before it is
                // embedded between quotes in the SQL.
                string sClienteSeguro = (sCliente ?? "").Replace("'", "''");
                // yyyyMMdd with the invariant culture gives the same eight-digit literal on any
                // machine culture. Both ends of the range are inclusive.
                string sDesde = fechaDesde.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                string sHasta = fechaHasta.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                string sFactura = (sTraduccionFactura ?? "").Replace("'", "''");
                string sEfectivo = (sTraduccionEfectivo ?? "").Replace("'", "''");
                string sCheque = (sTraduccionCheque ?? "").Replace("'", "''");
                string sTransferencia = (sTraduccionTransferencia ?? "").Replace("'", "''");
                string sFacturaAnticipo = (sTraduccionFacturaAnticipo ?? "").Replace("'", "''");
                string sFacturaBase = (sTraduccionFacturaBase ?? "").Replace("'", "''");
                string sPagosACuenta = (sTraduccionPagosACuenta ?? "").Replace("'", "''");
                string sNotaCredito = (sTraduccionNotaCredito ?? "").Replace("'", "''");

                // Invoices with a down payment amount above 0 are labelled with sFacturaBase.
                // Credit notes and payments have Total and Saldo negated, so summing Total gives
                // the net position. Example: invoice 1000, credit note -200 and payment -800 add
                // to 0. Each payment gets one label, tested in order: on account, then transfer,
                // then check, else cash. A payment with both a transfer and a check is labelled as
                // a transfer.
                sConsulta = "SELECT CASE WHEN " + FuncionEsNulo + "(A.\"DpmAmnt\",0) > 0 THEN '" + sFacturaBase + "' ELSE '" + sFactura + "' END \"TipoDocumento\", " +
                        "A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"NumeroDocumento\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\", A.\"DocDueDate\" \"FechaVencimiento\", " +
                        "A.\"DocCur\" \"Moneda\", A.\"DocTotal\" \"Total\", (A.\"DocTotal\" - A.\"PaidToDate\") \"Saldo\" " +
                        "FROM \"OINV\" A " +
                        "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"CANCELED\" = 'N' " +
                        "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                        "UNION ALL " +
                        "SELECT '" + sFacturaAnticipo + "' \"TipoDocumento\", " +
                        "A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"NumeroDocumento\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\", A.\"DocDueDate\" \"FechaVencimiento\", " +
                        "A.\"DocCur\" \"Moneda\", A.\"DocTotal\" \"Total\", (A.\"DocTotal\" - A.\"PaidToDate\") \"Saldo\" " +
                        "FROM \"ODPI\" A " +
                        "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"CANCELED\" = 'N' " +
                        "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                        "UNION ALL " +
                        "SELECT '" + sNotaCredito + "' \"TipoDocumento\", " +
                        "A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"NumeroDocumento\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\", A.\"DocDueDate\" \"FechaVencimiento\", " +
                        "A.\"DocCur\" \"Moneda\", A.\"DocTotal\" * -1 \"Total\", (A.\"DocTotal\" - A.\"PaidToDate\") * -1 \"Saldo\" " +
                        "FROM \"ORIN\" A " +
                        "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"CANCELED\" = 'N' " +
                        "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                        "UNION ALL " +
                        "SELECT CASE WHEN A.\"PayNoDoc\" = 'Y' THEN '" + sPagosACuenta + "' " +
                                "WHEN " + FuncionEsNulo + "(A.\"TrsfrSum\",0) > 0 THEN '" + sTransferencia + "' " +
                                "WHEN " + FuncionEsNulo + "(A.\"CheckSum\",0) > 0 THEN '" + sCheque + "' " +
                                "ELSE '" + sEfectivo + "' END \"TipoDocumento\", " +
                        "A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"NumeroDocumento\", A.\"U_RENMEZO_01FOLIORETAIL1\" \"FolioR1\", A.\"DocDate\" \"Fecha\", A.\"DocDueDate\" \"FechaVencimiento\", " +
                        "A.\"DocCurr\" \"Moneda\", A.\"DocTotal\" * -1 \"Total\", " + FuncionEsNulo + "(A.\"OpenBal\",0) * -1 \"Saldo\" " +
                        "FROM \"ORCT\" A " +
                        "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"Canceled\" = 'N' " +
                        "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                        "ORDER BY \"Fecha\", \"DocEntry\"";

                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los datos de timbrado ({0} campo, {1} tabla, {2} lista de folios)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta294()
        {
            try
            {
                // {0} and {1} are identifiers placed inside double quotes. {2} must be a non-empty
                // list of quoted folios.
                return "SELECT A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"DocNum\", A.\"NumAtCard\" \"FolioDoc\", A.\"{0}\" \"DatoTimbrado\" " +
                       "FROM \"{1}\" A " +
                       "WHERE A.\"NumAtCard\" IN ({2})";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del historico de venta del cliente detallado por articulo
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta294(string sCliente, DateTime fechaDesde, DateTime fechaHasta)
        {
            try
            {
                string sClienteSeguro = (sCliente ?? "").Replace("'", "''");
                string sDesde = fechaDesde.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                string sHasta = fechaHasta.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                // Credit note lines are negated, so the sum per item is the net. Example: 5 sold
                // and 2 returned give Cantidad 3. The LEFT JOIN keeps item codes missing from
                // OITM, with a NULL Descripcion. MAX(ItemName) lets the name appear next to GROUP
                // BY ItemCode.
                return "SELECT X.\"ItemCode\" \"Articulo\", MAX(I.\"ItemName\") \"Descripcion\", SUM(X.\"Cantidad\") \"Cantidad\", " +
                       "SUM(X.\"Importe\") \"Importe\", MAX(X.\"Fecha\") \"UltimaFecha\" " +
                       "FROM (" +
                            "SELECT B.\"ItemCode\" \"ItemCode\", B.\"Quantity\" \"Cantidad\", B.\"LineTotal\" \"Importe\", A.\"DocDate\" \"Fecha\" " +
                            "FROM \"OINV\" A JOIN \"INV1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                            "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"CANCELED\" = 'N' " +
                            "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                            "UNION ALL " +
                            "SELECT B.\"ItemCode\" \"ItemCode\", B.\"Quantity\" * -1 \"Cantidad\", B.\"LineTotal\" * -1 \"Importe\", A.\"DocDate\" \"Fecha\" " +
                            "FROM \"ORIN\" A JOIN \"RIN1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                            "WHERE A.\"CardCode\" = '" + sClienteSeguro + "' AND A.\"CANCELED\" = 'N' " +
                            "AND A.\"DocDate\" >= '" + sDesde + "' AND A.\"DocDate\" <= '" + sHasta + "' " +
                       ") X " +
                       "LEFT JOIN \"OITM\" I ON (I.\"ItemCode\" = X.\"ItemCode\") " +
                       "GROUP BY X.\"ItemCode\" " +
                       "ORDER BY X.\"ItemCode\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los detalles del articulo
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta296(string sCodigo, string sTraduccionNoAplica, string sTraduccionSi, string sTraduccionNo)
        {
            try
            {
                string sCodigoSeguro = (sCodigo ?? "").Replace("'", "''");
                string sNoAplica = (sTraduccionNoAplica ?? "").Replace("'", "''");
                string sSi = (sTraduccionSi ?? "").Replace("'", "''");
                string sNo = (sTraduccionNo ?? "").Replace("'", "''");

                // The code is matched against either ItemCode or CodeBars. One item's barcode can
                // equal another item's code, so more than one row can come back. A FirmCode of -1
                // is shown as not applicable, just like a missing manufacturer.
                return "SELECT A.\"ItemCode\" \"Codigo\", A.\"ItemName\" \"Nombre\", " + FuncionEsNulo + "(A.\"FrgnName\",'') \"NombreExtranjero\", " +
                       FuncionEsNulo + "(A.\"CodeBars\",'') \"CodigoBarras\", " + FuncionEsNulo + "(B.\"ItmsGrpNam\",'" + sNoAplica + "') \"Grupo\", " +
                       "CASE WHEN M.\"FirmName\" IS NULL OR A.\"FirmCode\" = -1 THEN '" + sNoAplica + "' ELSE M.\"FirmName\" END \"Fabricante\", " +
                       "CASE WHEN P.\"CardName\" IS NULL THEN '" + sNoAplica + "' ELSE P.\"CardName\" END \"ProveedorPredeterminado\", " +
                       FuncionEsNulo + "(A.\"InvntryUom\",'" + sNoAplica + "') \"UnidadInventario\", " +
                       FuncionEsNulo + "(A.\"SalUnitMsr\",'" + sNoAplica + "') \"UnidadVenta\", " +
                       "CASE A.\"InvntItem\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Inventariable\", " +
                       "CASE A.\"SellItem\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Venta\", " +
                       "CASE A.\"PrchseItem\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Compra\", " +
                       "CASE A.\"ManBtchNum\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Lote\", " +
                       "CASE A.\"ManSerNum\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Serie\", " +
                       "CASE A.\"frozenFor\" WHEN 'Y' THEN '" + sSi + "' ELSE '" + sNo + "' END \"Inactivo\", " +
                       FuncionEsNulo + "(A.\"SWeight1\",0) \"Peso\", " +
                       FuncionEsNulo + "(A.\"OnHand\",0) \"Existencia\", " + FuncionEsNulo + "(A.\"IsCommited\",0) \"Comprometido\", " +
                       FuncionEsNulo + "(A.\"OnOrder\",0) \"Solicitado\" " +
                       "FROM \"OITM\" A " +
                       "LEFT JOIN \"OITB\" B ON (A.\"ItmsGrpCod\" = B.\"ItmsGrpCod\") " +
                       "LEFT JOIN \"OMRC\" M ON (A.\"FirmCode\" = M.\"FirmCode\") " +
                       "LEFT JOIN \"OCRD\" P ON (A.\"CardCode\" = P.\"CardCode\") " +
                       "WHERE A.\"ItemCode\" = '" + sCodigoSeguro + "' OR A.\"CodeBars\" = '" + sCodigoSeguro + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del formato de la bascula
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta298()
        {
            try
            {
                return "SELECT A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", A.\"U_RENMEZO_PREFIJO\" \"Prefijo\", A.\"U_RENMEZO_FORMATO\" \"Formato\", " +
                       "A.\"U_RENMEZO_ACTIVO\" \"Activo\" " +
                       "FROM \"@RENMEZO_01FORMATOBASC\" A " +
                       "ORDER BY A.\"Code\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los valores variables del formato de la bascula
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta299()
        {
            try
            {
                // Ordered by format and then position, so each format's fields come back in
                // position order.
                return "SELECT A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", A.\"U_RENMEZO_CODIGOFORMATO\" \"CodigoFormato\", A.\"U_RENMEZO_VARIABLE\" \"Variable\", " +
                       "A.\"U_RENMEZO_POSICION\" \"Posicion\", A.\"U_RENMEZO_LONGITUD\" \"Longitud\", A.\"U_RENMEZO_DECIMALES\" \"Decimales\" " +
                       "FROM \"@RENMEZO_01VALVARI\" A " +
                       "ORDER BY A.\"U_RENMEZO_CODIGOFORMATO\", A.\"U_RENMEZO_POSICION\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de las sucursales para la aplicacion movil
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta300()
        {
            try
            {
                return "SELECT A.\"Code\" \"Codigo\", A.\"Name\" \"Nombre\", " + FuncionEsNulo + "(A.\"U_RENMEZO_FILIAL\",0) \"Filial\" " +
                       "FROM \"@RENMEZO_01SUCURSAL\" A " +
                       "ORDER BY A.\"Code\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del ultimo numero de movimiento de las transacciones de inventario
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta301()
        {
            try
            {
                // Returns 0 when OINM has no rows.
                return "SELECT " + FuncionEsNulo + "(MAX(A.\"TransNum\"),0) \"UltimoMovimiento\" FROM \"OINM\" A";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para saber si la factura de anticipo ya fue aplicada (Y/N)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta302()
        {
            try
            {
                // 'Y' when the down payment is closed, or when the applied amount reaches a
                // positive DpmAmnt. Example: 500 applied of 500 gives 'Y'. The DpmAmnt > 0 test
                // stops a zero-amount document from reading as applied. Newest DocEntry comes
                // first when the folio repeats.
                return "SELECT CASE WHEN A.\"DpmStatus\" = 'C' OR (A.\"DpmAmnt\" > 0 AND " + FuncionEsNulo + "(A.\"DpmAppl\",0) >= A.\"DpmAmnt\") THEN 'Y' ELSE 'N' END \"Aplicada\" " +
                       "FROM \"ODPI\" A " +
                       "WHERE A.\"NumAtCard\" = '{0}' AND A.\"CANCELED\" = 'N' " +
                       "ORDER BY A.\"DocEntry\" DESC";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para saber si existe el documento de compra (D: borrador, otro: orden de compra)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta303(string sTipoDoc)
        {
            try
            {
                // Only "D" reads drafts (ODRF with ObjType '22'); any other value, null included,
                // reads OPOR. {0} matches either DocEntry as text or NumAtCard.
                if (sTipoDoc == "D")
                {
                    return "SELECT COUNT(A.\"DocEntry\") \"CONTAR\" FROM \"ODRF\" A " +
                           "WHERE A.\"ObjType\" = '22' AND (CAST(A.\"DocEntry\" AS NVARCHAR(20)) = '{0}' OR A.\"NumAtCard\" = '{0}')";
                }
                return "SELECT COUNT(A.\"DocEntry\") \"CONTAR\" FROM \"OPOR\" A " +
                       "WHERE (CAST(A.\"DocEntry\" AS NVARCHAR(20)) = '{0}' OR A.\"NumAtCard\" = '{0}')";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para saber si el borrador del documento de compra ya fue completado
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta304()
        {
            try
            {
                return "SELECT COUNT(A.\"DocEntry\") \"CONTAR\" FROM \"ODRF\" A " +
                       "WHERE A.\"ObjType\" = '22' AND A.\"DocStatus\" = 'C' AND (CAST(A.\"DocEntry\" AS NVARCHAR(20)) = '{0}' OR A.\"NumAtCard\" = '{0}')";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del estado de la orden de compra
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta305()
        {
            try
            {
                // When several orders match, TOP 1 with DESC returns the newest.
                return "SELECT TOP 1 A.\"DocStatus\" \"ESTADO\" FROM \"OPOR\" A " +
                       "WHERE (CAST(A.\"DocEntry\" AS NVARCHAR(20)) = '{0}' OR A.\"NumAtCard\" = '{0}') " +
                       "ORDER BY A.\"DocEntry\" DESC";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para validar si el codigo control ya existe en la tabla ({0} tabla, {1} codigo)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta306()
        {
            try
            {
                // {0} is a table name placed inside double quotes, not a value.
                return "SELECT A.\"Code\" \"CodigoControl\" FROM \"{0}\" A WHERE A.\"Code\" = '{1}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la sentencia para actualizar el estatus del traspaso cuando la solicitud de SAP ya esta cerrada
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta307()
        {
            try
            {
                // Changes only rows still in status 'A', and only once the related OWTQ request is
                // closed. Running it again changes nothing more.
                return "UPDATE \"@RENMEZO_01TRASPASO\" SET \"U_RENMEZO_STATUS\" = 'C' " +
                       "WHERE \"U_RENMEZO_FOLIO\" = '{0}' AND \"U_RENMEZO_STATUS\" = 'A' " +
                       "AND EXISTS (SELECT C.\"DocEntry\" FROM \"OWTQ\" C WHERE C.\"U_RENMEZO_01FOLIORETAIL1\" = '{0}' AND C.\"DocStatus\" = 'C')";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para validar si la venta tiene anticipos aplicados
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta308()
        {
            try
            {
                // An empty result means the sale has no advance, either from VENTANTICIPO or from
                // a type FA sale pointing to it. UNION drops repeated codes.
                return "SELECT A.\"Code\" FROM \"@RENMEZO_01VENTANTICIPO\" A WHERE A.\"U_RENMEZO_FOLIOVENTA\" = '{0}' " +
                       "UNION " +
                       "SELECT B.\"Code\" FROM \"@RENMEZO_01VENTA\" B WHERE B.\"U_RENMEZO_TIPO\" = 'FA' AND B.\"U_RENMEZO_FOLIODESTINO\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para saber si el pedido ya fue procesado
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta309()
        {
            try
            {
                // A count above 0 means the order is no longer active or already has a destination
                // folio. A NULL destination counts as empty.
                return "SELECT COUNT(A.\"Code\") \"CUENTA\" FROM \"@RENMEZO_01VENTA\" A " +
                       "WHERE A.\"Name\" = '{0}' AND A.\"U_RENMEZO_TIPO\" = 'PE' " +
                       "AND (A.\"U_RENMEZO_STATUS\" <> 'A' OR " + FuncionEsNulo + "(A.\"U_RENMEZO_FOLIODESTINO\",'') <> '')";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de las sucursales no canceladas de una filial, con las columnas de RegresarSucursales (79)
        /// ({0} filial, {1} sucursal solicitante a excluir)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta310(bool bIncluirSolicitante)
        {
            try
            {
                // {0} is compared unquoted, so it must be numeric. A NULL filial counts as 0, so
                // with {0} = 0 branches without a filial match. {1} is used only when
                // bIncluirSolicitante is false.
                return "SELECT A.\"Code\" \"Codigo\", A.\"Name\" \"Sucursal\", A.\"U_RENMEZO_DIRECORREONOFI\" \"Correo\", A.\"U_RENMEZO_TIPOSUCURSAL\" \"TipoSucursal\", " +
                       "A.\"U_RENMEZO_REGION\" \"Region\", " + FuncionEsNulo + "(A.\"U_RENMEZO_FILIAL\",0) \"Filial\", A.\"U_RENMEZO_CLIENTEMOS\" \"ClienteMostrador\", " +
                       "A.\"U_RENMEZO_COLOR\" \"Color\", " + FuncionEsNulo + "(A.\"U_RENMEZO_ALMACRESGUARDO\",'') \"AlmacenResguardo\" " +
                       "FROM \"@RENMEZO_01SUCURSAL\" A " +
                       "WHERE A.\"U_RENMEZO_CANCELADA\" = 'N' AND " + FuncionEsNulo + "(A.\"U_RENMEZO_FILIAL\",0) = {0} " +
                       (bIncluirSolicitante ? "" : "AND A.\"Code\" <> '{1}' ") +
                       "ORDER BY A.\"Code\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los almacenes de las otras sucursales de la misma filial ({0} sucursal, {1} filial)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta311()
        {
            try
            {
                // {1} is unquoted and must be numeric; a NULL filial is compared as 0. Only active
                // warehouses of the other branches are listed.
                return "SELECT B.\"U_RENMEZO_CODIGOALMACEN\" \"Codigo\", W.\"WhsName\" \"Nombre\", A.\"Code\" \"Sucursal\", A.\"Name\" \"NombreSucursal\" " +
                       "FROM \"@RENMEZO_01SUCURSAL\" A " +
                       "JOIN \"@RENMEZO_01SUCURSALALMA\" B ON (A.\"Code\" = B.\"Code\") " +
                       "JOIN \"OWHS\" W ON (W.\"WhsCode\" = B.\"U_RENMEZO_CODIGOALMACEN\") " +
                       "WHERE A.\"Code\" <> '{0}' AND " + FuncionEsNulo + "(A.\"U_RENMEZO_FILIAL\",0) = {1} AND B.\"U_RENMEZO_ACTIVO\" = 'Y' " +
                       "ORDER BY A.\"Code\", B.\"U_RENMEZO_CODIGOALMACEN\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del detalle de la factura del historico de venta del cliente
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta312(string sFolioFactura)
        {
            try
            {
                string sFolioSeguro = (sFolioFactura ?? "").Replace("'", "''");

                // Matches NumAtCard or DocEntry as text and returns one row per invoice line.
                return "SELECT A.\"DocEntry\" \"DocEntry\", A.\"DocNum\" \"NumeroDocumento\", A.\"NumAtCard\" \"FolioR1\", A.\"DocDate\" \"Fecha\", " +
                       "B.\"LineNum\" \"Partida\", B.\"ItemCode\" \"Articulo\", B.\"Dscription\" \"Descripcion\", B.\"Quantity\" \"Cantidad\", " +
                       "B.\"unitMsr\" \"UnidadMedida\", B.\"Price\" \"Precio\", " + FuncionEsNulo + "(B.\"DiscPrcnt\",0) \"Descuento\", " +
                       "B.\"LineTotal\" \"Importe\", B.\"VatSum\" \"Impuesto\", B.\"GTotal\" \"Total\", B.\"WhsCode\" \"Almacen\" " +
                       "FROM \"OINV\" A JOIN \"INV1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                       "WHERE A.\"NumAtCard\" = '" + sFolioSeguro + "' OR CAST(A.\"DocEntry\" AS NVARCHAR(20)) = '" + sFolioSeguro + "' " +
                       "ORDER BY A.\"DocEntry\", B.\"LineNum\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de las compras generadas del articulo, todas excepto las registradas desde Retail One ({0} articulo, {1} fecha inicio, {2} fecha final)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta313()
        {
            try
            {
                // A NULL RETAILONE flag counts as 'N'. This query and RegresarConsulta314
                // therefore split the purchases with no overlap. {1} and {2} are inclusive date
                // literals.
                return "SELECT YEAR(A.\"DocDate\") \"Anio\", MONTH(A.\"DocDate\") \"Mes\", SUM(B.\"Quantity\") \"Cantidad\", SUM(B.\"LineTotal\") \"Importe\", " +
                       "COUNT(DISTINCT A.\"DocEntry\") \"Documentos\" " +
                       "FROM \"OPOR\" A JOIN \"POR1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                       "WHERE B.\"ItemCode\" = '{0}' AND A.\"DocDate\" >= '{1}' AND A.\"DocDate\" <= '{2}' AND A.\"CANCELED\" = 'N' " +
                       "AND " + FuncionEsNulo + "(A.\"U_RENMEZO_01RETAILONE\",'N') <> 'Y' " +
                       "GROUP BY YEAR(A.\"DocDate\"), MONTH(A.\"DocDate\") " +
                       "ORDER BY \"Anio\", \"Mes\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de las compras generadas del articulo registradas desde Retail One ({0} articulo, {1} fecha inicio, {2} fecha final)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta314()
        {
            try
            {
                // Counterpart of RegresarConsulta313: it keeps only purchases flagged 'Y'.
                return "SELECT YEAR(A.\"DocDate\") \"Anio\", MONTH(A.\"DocDate\") \"Mes\", SUM(B.\"Quantity\") \"Cantidad\", SUM(B.\"LineTotal\") \"Importe\", " +
                       "COUNT(DISTINCT A.\"DocEntry\") \"Documentos\" " +
                       "FROM \"OPOR\" A JOIN \"POR1\" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                       "WHERE B.\"ItemCode\" = '{0}' AND A.\"DocDate\" >= '{1}' AND A.\"DocDate\" <= '{2}' AND A.\"CANCELED\" = 'N' " +
                       "AND " + FuncionEsNulo + "(A.\"U_RENMEZO_01RETAILONE\",'N') = 'Y' " +
                       "GROUP BY YEAR(A.\"DocDate\"), MONTH(A.\"DocDate\") " +
                       "ORDER BY \"Anio\", \"Mes\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de los campos de CRD1 mapeados como numero exterior e interior
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta315()
        {
            try
            {
                // MAX over zero matching rows is NULL, so the fallback names 'StreetNo' and
                // 'Building' apply only when no CAMPOEXTRA row has that Name. If the row exists
                // but is inactive or has an empty field, MAX returns '' and the fallback is not
                // used. Selecting from OADM returns one row per OADM row.
                return "SELECT " +
                       "COALESCE((SELECT MAX(CASE WHEN E.\"U_RENMEZO_ACTIVO\" = 'Y' THEN " + FuncionEsNulo + "(E.\"U_RENMEZO_CAMPOSBO\",'') ELSE '' END) " +
                            "FROM \"@RENMEZO_01CAMPOEXTRA\" E WHERE E.\"Name\" = 'SOCIONEGOCIO001'), 'StreetNo') \"Exterior\", " +
                       "COALESCE((SELECT MAX(CASE WHEN E.\"U_RENMEZO_ACTIVO\" = 'Y' THEN " + FuncionEsNulo + "(E.\"U_RENMEZO_CAMPOSBO\",'') ELSE '' END) " +
                            "FROM \"@RENMEZO_01CAMPOEXTRA\" E WHERE E.\"Name\" = 'SOCIONEGOCIO002'), 'Building') \"Interior\" " +
                       "FROM \"OADM\" A";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta de la busqueda de socios de negocio por tipo cuando la sucursal no tiene filial
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta316(bool bBuscar, bool bCampoNumeroExt, bool bCampoNumeroInt, string sTraduccionNo)
        {
            try
            {
                string sConsulta;
                string sTraduccionNoSegura = (sTraduccionNo ?? "").Replace("'", "''");

                // Placeholders: {0} CardType, {1} sort column, {2} search column, {3} search text
                // inside LIKE '%...%'. {4} and {5} are CRD1 column names. When a flag is false, ''
                // takes that column's place so the column list stays the same. Only the default
                // bill-to address of type 'B' is joined; customers without one still appear with
                // NULL address fields.
                sConsulta = "SELECT "
                    + "  A.\"CardCode\" \"Codigo\", "
                    + "  A.\"CardName\" \"Nombre\", "
                    + "  A.\"Phone1\" \"Telefono\", "
                    + "  A.\"LicTradNum\" \"RFC\", "
                    + "  B.\"PymntGroup\" \"CondicionPago\", "
                    + "  " + FuncionEsNulo + "(A.\"CreditLine\",0) \"LimiteCredito\", "
                    + "  '' \"CodigoAlterno\", "
                    + "  '" + sTraduccionNoSegura + "' \"EsClienteAlterno\", "
                    + "  C.\"Street\" \"Calle\", "
                    + "  " + (bCampoNumeroExt ? "C.\"{4}\"" : "''") + " \"NumeroExterior\", "
                    + "  " + (bCampoNumeroInt ? "C.\"{5}\"" : "''") + " \"NumeroInterior\", "
                    + "  C.\"Block\" \"Colonia\", "
                    + "  C.\"City\" \"Ciudad\", "
                    + "  C.\"County\" \"Delegacion\", "
                    + "  C.\"ZipCode\" \"CodigoPostal\", "
                    + "  E.\"Name\" \"Estado\",  "
                    + "  D.\"Name\" \"Pais\", "
                    + "  A.\"frozenFor\" \"Bloqueado\", "
                    + "  '-' \"TipoClienteAlterno\" "
                    + "FROM "
                    + "  OCRD A "
                    + "  JOIN OCTG B ON (A.\"GroupNum\" = B.\"GroupNum\") "
                    + "  LEFT JOIN CRD1 C ON(A.\"BillToDef\" = C.\"Address\" AND A.\"CardCode\" = C.\"CardCode\" AND 'B' = C.\"AdresType\") "
                    + "  LEFT JOIN OCRY D ON(D.\"Code\" = C.\"Country\") "
                    + "  LEFT JOIN OCST E ON(E.\"Country\" = C.\"Country\" AND E.\"Code\" = C.\"State\") "
                    + "WHERE "
                    + "  A.\"CardType\" = '{0}' "
                    + (bBuscar ? "AND A.\"{2}\" LIKE '%{3}%' " : "")
                    + "ORDER BY "
                    + "  A.\"{1}\"";

                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta para saber si existe la membresia (Y/N)
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta321()
        {
            try
            {
                // COUNT always yields one row, so the result is always 'Y' or 'N'.
                return "SELECT CASE WHEN COUNT(A.\"Code\") > 0 THEN 'Y' ELSE 'N' END \"ExisteMembresia\" " +
                       "FROM \"@RENMEZO_01MEMBRESIA\" A WHERE A.\"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Metodo que nos regresa la consulta del reporte 288 - Circular K
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta288()
        {
            try
            {
                return "SELECT A.\"U_RENMEZO_FILTDOCPAGOPRO\" \"FiltrarDocumentoPagoProveedor\" FROM \"@RENMEZO_01SUCURSAL\" A WHERE A.\"Code\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }


        //Inicio Modificación V4.2.9.0 [27/08/2020]

        /// <summary>
        /// Metodo que nos regresa la consulta para determinar cual es la moneda principal que se esta usando en SAP
        /// </summary>
        /// <returns>Consulta en formato string</returns>
        public static string RegresarConsulta289()
        {
            try
            {
                return "SELECT A.\"MainCurncy\" \"MonedaPrincipal\" FROM \"OADM\" A";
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
//Fin Modificación V4.2.9.0 [27/08/2020]
