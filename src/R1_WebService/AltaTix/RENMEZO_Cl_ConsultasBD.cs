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
                        sDatosAdicionales += "'N/A' BinDefault ";
                    }
                    //A Partir de versiones 2014
                    else
                    {
                        sDatosAdicionales += "CASE ISNULL(D.BINACTIVAT,'N') WHEN 'Y' THEN ISNULL(C.BINCODE,'N/A') END BinDefault ";
                    }

                    sDatosAdicionales += "FROM OITW A  "+
                        "JOIN [@RENMEZO_01SUCURSALALMA] B ON (A.WhsCode = B.U_RENMEZO_CODIGOALMACEN) ";

                    //A Partir de versiones 2014
                    if (versionSAP >= 900000)
                    {
                        sDatosAdicionales += "LEFT JOIN OBIN C ON (A.DFTBINABS = C.ABSENTRY) ";
                    }

                    sDatosAdicionales = sDatosAdicionales +
                        "JOIN OWHS D ON (A.WHSCODE = D.WHSCODE)  WHERE A.ItemCode ='{0}' AND B.U_RENMEZO_ACTIVO ='Y' " +
                        (bOmitirValidacionAlmacenBloqueoVenta ? " " : " AND B.U_RENMEZO_BLOQUEARVENTA = 'N' ");

                    //Inicio del Primer UNION del query
                    sConsulta = sDatosAdicionales + " AND A.MinStock >0 UNION " + sDatosAdicionales + (bOmitirValidacionExistencia ? " " : " AND A.\"OnHand\" >0 ");
                }
                else
                {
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
                return " SELECT        COUNT(A.COLUMN_NAME) \"VersionCFDI\"   " +
                    "FROM          INFORMATION_SCHEMA.\"COLUMNS\" A  " +
                    "WHERE         A.TABLE_NAME = 'ODPI'                AND A.COLUMN_NAME = 'U_RENMEZO_02VERSIONCFDI' ";
            }
            //Hana
            else
            {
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
            string vNumeroDecimales = "ISNULL";
            try
            {
                //Si esta en hana entonces definimos un comodin IFNULL
                if (TipoBD == eTipoBD.Hana)
                {
                    vNumeroDecimales = "IFNULL";
                }

                vNumeroDecimales = vNumeroDecimales + "((SELECT TOP 1 A.\"SumDec\" FROM \"OADM\" A), 2)";

                //Definimos el query
                return "SELECT A.\"DocEntry\" \"DocEntry\" FROM \"ODPI\" A WHERE A.\"CANCELED\" = 'N' AND A.\"DpmStatus\" = 'O' AND A.\"DocStatus\" = 'C'" +
                    " AND A.\"DocEntry\" NOT IN (SELECT B.U_RENMEZO_FOLIO FROM \"@RENMEZO_01CONTROLFOLIO\" B WHERE B.U_RENMEZO_TIPO = 'F') " +
                    (bMonedaLocal ?
                        "AND ROUND(A.\"DpmAmnt\" - A.\"DpmAppl\", " + vNumeroDecimales + ") >= {0} "
                        : " AND ROUND(A.\"DpmAmntFC\" - A.\"DpmApplFc\", " + vNumeroDecimales + ") >= {0}") +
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
                    vConsultaBase = "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_ESTACION, U_RENMEZO_TIPO, U_RENMEZO_PROCESADO) " +
                        "SELECT ISNULL(MAX(CAST(ISNULL(A.CODE,0) AS INT)),0) + 1, ISNULL(MAX(CAST(ISNULL(A.CODE,0) AS INT)),0) + 1, '{0}', '{1}', '{2}', 'N' " +
                        " FROM [@RENMEZO_01CONTROLFOLIO] A ";
                }
                //Hana
                else
                {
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
                    vConsultaBase = "DELETE \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '{2} + {0}' AND  \"U_RENMEZO_ESTACION\" = '{1}' AND \"U_RENMEZO_TIPO\" = '{3}'";
                }
                //Hana
                else
                {
                    vConsultaBase = "DELETE \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '{2} + {0}' AND  \"U_RENMEZO_ESTACION\" = '{1}' AND \"U_RENMEZO_TIPO\" = '{3}'";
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
