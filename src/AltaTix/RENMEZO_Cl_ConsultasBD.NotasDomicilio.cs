using System;
using System.Web;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Obtiene los datos de la consulta 1 para cancelar la NC de Pago a Factura
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta333()
        {
            try
            {
                return "SELECT G.\"U_RENMEZO_NUMPARTIDA\" Partida, G.\"U_RENMEZO_CODIGOFP\" CodigoFormaPago, G.\"U_RENMEZO_CHEQUE\" Cheque, " +
                        "G.\"U_RENMEZO_BANCO\" CodigoBanco, G.\"U_RENMEZO_MONTONETO\" MontoNeto, G.\"U_RENMEZO_NUMCUENTAPAGO\" NumeroCuenta, " +
                        "G.\"U_RENMEZO_TIPOCAMBIO\" TipoCambio, G.\"U_RENMEZO_FECHAVENCIMIEN\" FechaVencimiento, G.\"U_RENMEZO_SECUTRANSFE\" SecuTransferencia, " +
                        "G.\"U_RENMEZO_MODINGRTARJ\" ModTarjeta, G.\"U_RENMEZO_REFERFINAN\" ReferenciaFinanciera " +
                        "FROM  \"@RENMEZO_01VENTA\" A LEFT JOIN \"@RENMEZO_01VENTACOBRO\" G ON (A.\"Name\" = G.\"U_RENMEZO_FOLIO\") " +
                        "WHERE A.\"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 7  para el alta de cliente en DI "Activar contabilidad por sucursal"
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta337()
        {
            try
            {
                return "SELECT A.\"MltpBrnchs\" Activo FROM OADM A";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 8 para el alta de cliente en DI "Almacen y dimensiones"
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta338()
        {
            try
            {
                return  "  SELECT A.U_RENMEZO_FILIAL IDBranch\r\n" +
                        "                        FROM \"@RENMEZO_01SUCURSAL\" A\r\n" +
                        "                        WHERE A.\"Code\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 9 para el alta de cliente en DI "Searching for Marketing Document"
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta339(bool bBusqueda, bool bCampoNumeroExt, bool bCampoNumeroInt, string sTraduccionNo)
        {
            try
            {
                string sConsulta;
                string sTraduccionNoSegura = (sTraduccionNo ?? "").Replace("'", "''");
                if (TipoBD == eTipoBD.SQLServer)
                {
                            sConsulta
                        = "SELECT "
                            + "  A.\"CardCode\" \"Codigo\", "
                            + "  A.\"CardName\" \"Nombre\", "
                            + "  A.\"Phone1\" \"Telefono\", "
                            + "  A.\"LicTradNum\" \"RFC\", "
                            + "  B.\"PymntGroup\" \"CondicionPago\", "
                            + "  ISNULL(A.\"CreditLine\",0) \"LimiteCredito\", "
                            + "  '' \"CodigoAlterno\", "
                            + "  '" + sTraduccionNoSegura + "' \"EsClienteAlterno\", "
                            + "  C.\"Street\" \"Calle\", "
                            + "  " + (bCampoNumeroExt ? "C.\"{4}\" " : "''") + "NumeroExterior, "
                            + "  " + (bCampoNumeroInt ? "C.\"{5}\" " : "''") + "NumeroInterior, "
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
                            + "  LEFT JOIN CRD8 F ON(A.\"CardCode\" = F.\"CardCode\") "
                            + "WHERE "
                            + "  A.\"CardType\" = '{0}' "
                            + (bBusqueda ? "AND A.\"{2}\" LIKE '%{3}%' " : "")
                + "AND F.\"BPLId\" = {6} "
                            + "ORDER BY "
                            + "  A.\"{1}\"";
                }
                else
                {
                            sConsulta
                        = "SELECT "
                            + "  A.\"CardCode\" \"Codigo\", "
                            + "  A.\"CardName\" \"Nombre\", "
                            + "  A.\"Phone1\" \"Telefono\", "
                            + "  A.\"LicTradNum\" \"RFC\", "
                            + "  B.\"PymntGroup\" \"CondicionPago\", "
                            + "  IFNULL(A.\"CreditLine\",0) \"LimiteCredito\", "
                            + "  '' \"CodigoAlterno\", "
                            + "  '" + sTraduccionNoSegura + "' \"EsClienteAlterno\", "
                            + "  C.\"Street\" \"Calle\", "
                            + "  " + (bCampoNumeroExt ? "C.\"{4}\" " : "''") + "NumeroExterior, "
                            + "  " + (bCampoNumeroInt ? "C.\"{5}\" " : "''") + "NumeroInterior, "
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
                            + "  LEFT JOIN CRD8 F ON(A.\"CardCode\" = F.\"CardCode\") "
                            + "WHERE "
                            + "  A.\"CardType\" = '{0}' "
                            + (bBusqueda ? "AND A.\"{2}\" LIKE '%{3}%' " : "")
                + "AND F.\"BPLId\" = {6} "
                            + "ORDER BY "
                            + "  A.\"{1}\"";
                }
                return sConsulta;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 10 para el alta de cliente en DI "Buscar Filial"
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta340()
        {
            try
            {
                string sConsBD;
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sConsBD
                        = "SELECT ISNULL(\"U_RENMEZO_FILIAL\", 0) Filial "
                            + "FROM \"@RENMEZO_01SUCURSAL\" "
                            + "WHERE Code = '{0}'";
                }
                else
                {
                    sConsBD
                        = "SELECT IFNULL(\"U_RENMEZO_FILIAL\", 0) Filial "
                            + "FROM \"@RENMEZO_01SUCURSAL\" "
                            + "WHERE \"Code\" = '{0}'";
                }
                return sConsBD;
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 11 para el alta de cliente en DI "Buscar partida por factura Reserva"
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta341(bool bEsFacturaReserva)
        {
            try
            {
                if (TipoBD == eTipoBD.SQLServer)
                {
                    return "SELECT B.U_RENMEZO_FOLIO Folio, B.U_RENMEZO_NUMPARTIDA NumeroPartida, ISNULL(B.U_RENMEZO_CODIGOIMPUESTO, '{0}') CodigoImpuesto, ISNULL(B.U_RENMEZO_IMPUESTOPRCNT, {1}) TasaImpuesto, "
                            + (bEsFacturaReserva ? "ISNULL(B.U_RENMEZO_CANTIDAD-ISNULL(B.U_RENMEZO_CANTIDADVERI,0), 0) CantidadPendiente " : "0 CantidadPendiente ")
                            + "FROM [@RENMEZO_01VENTADETALLE] B WHERE B.U_RENMEZO_FOLIO = '{2}' ORDER BY B.U_RENMEZO_NUMPARTIDA";
                }
                return "SELECT B.U_RENMEZO_FOLIO Folio, B.U_RENMEZO_NUMPARTIDA NumeroPartida, IFNULL(B.U_RENMEZO_CODIGOIMPUESTO, '{0}') CodigoImpuesto, IFNULL(B.U_RENMEZO_IMPUESTOPRCNT, {1}) TasaImpuesto, "
                        + (bEsFacturaReserva ? "IFNULL(B.U_RENMEZO_CANTIDAD - IFNULL(B.U_RENMEZO_CANTIDADVERI,0), 0) CantidadPendiente " : "0 CantidadPendiente ")
                        + "FROM \"@RENMEZO_01VENTADETALLE\" B WHERE B.U_RENMEZO_FOLIO = '{2}' ORDER BY B.U_RENMEZO_NUMPARTIDA";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 23 para el proceso 8 consultar detallespedido
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200002(string sCondicionDiasComprometido)
        {
            string sFuncionIsNull = "ISNULL";
            string sClausulaUniversal = "'%' + VE.U_RENMEZO_STATUS + '%' ";
            try
            {
                if(TipoBD == eTipoBD.Hana)
                {
                    sFuncionIsNull = "IFNULL";
                    sClausulaUniversal = "'%'|| VE.U_RENMEZO_STATUS || '%' ";
                }
                return "    " + sFuncionIsNull + "   ((SELECT " +
                    "       SUM(A.CANTIDAD) \"Comprometido\" " +
                    "   FROM " +
                    "   (" +
                    "       SELECT " +
                    "           SUM(VT.U_RENMEZO_CANTIDAD) \"CANTIDAD\" " +
                    "       FROM " +
                    "           \"@RENMEZO_01VENTA\" VE " +
                    "       JOIN " +
                    "           \"@RENMEZO_01VENTADETALLE\" VT ON (VE.\"Name\" = VT.U_RENMEZO_FOLIO) " +
                    "       WHERE " +
                    "           VE.U_RENMEZO_TIPO = 'DA'" +
                    "       AND " +
                       "   (SELECT CASE " +
                        "       		   WHEN FP.U_RENMEZO_ACTIVACION = '02' THEN " +
		                "		                                                   CASE FMI.U_RENMEZO_ESTADOINICIAL " +
			            "			                                               WHEN 'E' THEN 'AP' " +
			            "			                                               WHEN 'L' THEN 'APE' " +
			            "			                                               WHEN 'V' THEN 'APEL' " +
			            "			                                               END " +
		                "	                                                   WHEN  FP.U_RENMEZO_ACTIVACION = '03' THEN " +
			            "	                                                   CASE  FMI.U_RENMEZO_ESTADOFINAL " +
			            "			                                               WHEN  'L' THEN 'APE' " +
			            "			                                               WHEN  'V' THEN 'APEL' " +
			            "			                                               END " +
		                "                                                           END          ESTATUS " +
		                "                                                            FROM         \"@RENMEZO_01FLUJOMONIPRIN\" FP " +
		                "                                                            JOIN         \"@RENMEZO_01FLUJOMONIPEST\" FMI ON (FP.U_RENMEZO_CODIGOFLUJMONI = FMI.U_RENMEZO_CODIGOFLUJMONI AND FP.U_RENMEZO_CODPESTANA = FMI.U_RENMEZO_PESTANA) " +
		                "                                                            WHERE        FP.U_RENMEZO_CODIGOFLUJMONI LIKE (SELECT     U_RENMEZO_CATAFLUJMONITO " +
		                "                                                                                                       FROM       \"@RENMEZO_01SUCURSAL\" SUC " +
		                "                                                                                                       WHERE      SUC.\"Code\" = '{0}') " +
		                "                                                            AND          FP.U_RENMEZO_ACCION = 'P300') " +
                        "             LIKE " + sClausulaUniversal +            
                    "       AND VT.U_RENMEZO_NUMEROARTICULO = C.\"ItemCode\" " +
                    "       AND VE.U_RENMEZO_SUCURSALDESTIN = A.\"Code\" " + sCondicionDiasComprometido +                  
                    "       UNION ALL " +                                     
                    "        SELECT " +                                       
                    "           SUM(VT.U_RENMEZO_CANTIDAD) \"CANTIDAD\" " +       
                    "        FROM " +                                         
                    "           \"@RENMEZO_01VENTA\" VE " +                       
                    "        JOIN " +                                        
                    "           \"@RENMEZO_01VENTADETALLE\" VT ON (VE.\"Name\" = VT.U_RENMEZO_FOLIO) " +
                    "        WHERE " +                                       
                    "           VE.U_RENMEZO_TIPO = 'PE' AND VE.U_RENMEZO_DOMICILIO = 'Y'" +                    
                    "        AND " +  
                        "   (SELECT CASE " +
                        "       		   WHEN FP.U_RENMEZO_ACTIVACION = '02' THEN " +
		                "		                                                   CASE FMI.U_RENMEZO_ESTADOINICIAL " +
			            "			                                               WHEN 'E' THEN 'AP' " +
			            "			                                               WHEN 'L' THEN 'APE' " +
			            "			                                               WHEN 'V' THEN 'APEL' " +
			            "			                                               END " +
		                "	                                                   WHEN  FP.U_RENMEZO_ACTIVACION = '03' THEN " +
			            "	                                                   CASE  FMI.U_RENMEZO_ESTADOFINAL " +
			            "			                                               WHEN  'L' THEN 'APE' " +
			            "			                                               WHEN  'V' THEN 'APEL' " +
			            "			                                               END " +
		                "                                                           END          ESTATUS " +
		                "                                                            FROM         \"@RENMEZO_01FLUJOMONIPRIN\" FP " +
		                "                                                            JOIN         \"@RENMEZO_01FLUJOMONIPEST\" FMI ON (FP.U_RENMEZO_CODIGOFLUJMONI = FMI.U_RENMEZO_CODIGOFLUJMONI AND FP.U_RENMEZO_CODPESTANA = FMI.U_RENMEZO_PESTANA) " +
		                "                                                            WHERE        FP.U_RENMEZO_CODIGOFLUJMONI LIKE (SELECT     U_RENMEZO_CATAFLUJMONITO " +
		                "                                                                                                       FROM       \"@RENMEZO_01SUCURSAL\" SUC " +
		                "                                                                                                       WHERE      SUC.\"Code\" = '{0}') " +
		                "                                                            AND          FP.U_RENMEZO_ACCION = 'P300') " +
                        "             LIKE " + sClausulaUniversal + 
                    "       AND VT.U_RENMEZO_NUMEROARTICULO = C.\"ItemCode\" " + sCondicionDiasComprometido +
                    "       AND VE.U_RENMEZO_SUCURSALDESTIN = A.\"Code\" ) A), 0) ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 27 para el proceso 3 confirmar remision
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3900090(string sCondicionDiasComprometido)
        {
            string sFuncionIsNull = "ISNULL";
            try
            {
                if (TipoBD == eTipoBD.Hana)
                {
                    sFuncionIsNull = "IFNULL";
                }
                return "    " + sFuncionIsNull + "   ((SELECT " +
                    "       SUM(A.CANTIDAD) \"Comprometido\" " +
                    "   FROM " +
                    "   (" +
                    "       SELECT " +
                    "           SUM(VT.U_RENMEZO_CANTIDAD) \"CANTIDAD\" " +
                    "       FROM " +
                    "           \"@RENMEZO_01VENTA\" VE " +
                    "       JOIN " +
                    "           \"@RENMEZO_01VENTADETALLE\" VT ON (VE.\"Name\" = VT.U_RENMEZO_FOLIO) " +
                    "       WHERE " +
                    "           VE.U_RENMEZO_TIPO = 'DA'" +
                    "       AND VE.U_RENMEZO_STATUS  LIKE " +
                        "   (SELECT CASE " +
                        "       		   WHEN FP.U_RENMEZO_ACTIVACION = '02' THEN " +
		                "		                                                   CASE FMI.U_RENMEZO_ESTADOINICIAL " +
			            "			                                               WHEN 'E' THEN 'AP' " +
			            "			                                               WHEN 'L' THEN 'APE' " +
			            "			                                               WHEN 'V' THEN 'APEL' " +
			            "			                                               END " +
		                "	                                                   WHEN  FP.U_RENMEZO_ACTIVACION = '03' THEN " +
			            "	                                                   CASE  FMI.U_RENMEZO_ESTADOFINAL " +
			            "			                                               WHEN  'L' THEN 'APE' " +
			            "			                                               WHEN  'V' THEN 'APEL' " +
			            "			                                               END " +
		                "                                                           END          ESTATUS " +
		                "                                                            FROM         \"@RENMEZO_01FLUJOMONIPRIN\" FP " +
		                "                                                            JOIN         \"@RENMEZO_01FLUJOMONIPEST\" FMI ON (FP.U_RENMEZO_CODIGOFLUJMONI = FMI.U_RENMEZO_CODIGOFLUJMONI AND FP.U_RENMEZO_CODPESTANA = FMI.U_RENMEZO_PESTANA) " +
		                "                                                            WHERE        FP.U_RENMEZO_CODIGOFLUJMONI LIKE (SELECT     U_RENMEZO_CATAFLUJMONITO " +
		                "                                                                                                       FROM       \"@RENMEZO_01SUCURSAL\" SUC " +
		                "                                                                                                       WHERE      SUC.\"Code\" = '{0}') " +
		                "                                                            AND          FP.U_RENMEZO_ACCION = 'P300') " +                                       
                    "       AND VT.U_RENMEZO_NUMEROARTICULO = C.\"ItemCode\" " +
                    "       AND VE.U_RENMEZO_SUCURSALDESTIN = A.\"WhsCode\" " + sCondicionDiasComprometido +
                    "       UNION ALL " +
                    "        SELECT " +
                    "           SUM(VT.U_RENMEZO_CANTIDAD) \"CANTIDAD\" " +
                    "        FROM " +
                    "           \"@RENMEZO_01VENTA\" VE " +
                    "        JOIN " +
                    "           \"@RENMEZO_01VENTADETALLE\" VT ON (VE.\"Name\" = VT.U_RENMEZO_FOLIO) " +
                    "        WHERE " +
                    "           VE.U_RENMEZO_TIPO = 'PE' AND VE.U_RENMEZO_DOMICILIO = 'Y'" +
                    "        AND VE.U_RENMEZO_STATUS LIKE " +
                        "   (SELECT CASE " +
                        "       		   WHEN FP.U_RENMEZO_ACTIVACION = '02' THEN " +
		                "		                                                   CASE FMI.U_RENMEZO_ESTADOINICIAL " +
			            "			                                               WHEN 'E' THEN 'AP' " +
			            "			                                               WHEN 'L' THEN 'APE' " +
			            "			                                               WHEN 'V' THEN 'APEL' " +
			            "			                                               END " +
		                "	                                                   WHEN  FP.U_RENMEZO_ACTIVACION = '03' THEN " +
			            "	                                                   CASE  FMI.U_RENMEZO_ESTADOFINAL " +
			            "			                                               WHEN  'L' THEN 'APE' " +
			            "			                                               WHEN  'V' THEN 'APEL' " +
			            "			                                               END " +
		                "                                                           END          ESTATUS " +
		                "                                                            FROM         \"@RENMEZO_01FLUJOMONIPRIN\" FP " +
		                "                                                            JOIN         \"@RENMEZO_01FLUJOMONIPEST\" FMI ON (FP.U_RENMEZO_CODIGOFLUJMONI = FMI.U_RENMEZO_CODIGOFLUJMONI AND FP.U_RENMEZO_CODPESTANA = FMI.U_RENMEZO_PESTANA) " +
		                "                                                            WHERE        FP.U_RENMEZO_CODIGOFLUJMONI LIKE (SELECT     U_RENMEZO_CATAFLUJMONITO " +
		                "                                                                                                       FROM       \"@RENMEZO_01SUCURSAL\" SUC " +
		                "                                                                                                       WHERE      SUC.\"Code\" = '{0}') " +
		                "                                                            AND          FP.U_RENMEZO_ACCION = 'P300') " +
                    "       AND VT.U_RENMEZO_NUMEROARTICULO = C.\"ItemCode\" " + sCondicionDiasComprometido +
                    "       AND VE.U_RENMEZO_SUCURSALDESTIN = A.\"WhsCode\" ) A), 0) ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 20 para el proceso 8 consultar detallespedido
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200003()
        {
            try
            {
                string sFuncionIsNull = "";
                if (TipoBD == eTipoBD.SQLServer)
                {
                    sFuncionIsNull = "ISNULL";
                }
                else
                {
                    sFuncionIsNull = "IFNULL";
                }
                return   "SELECT " + sFuncionIsNull + "(A.U_RENMEZO_CALCOMPROMETID, 0) DiasComprometido " +
                        "FROM       \"@RENMEZO_01CONFIGURACION\" A";                                
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 12 para la impresion informes domicilios
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta342()
        {
            return "SELECT " +
                   "    A.\"U_RENMEZO_CALLE\" \"CalleFiscal\", A.\"U_RENMEZO_COLONIA\" \"ColoniaFiscal\", A.\"U_RENMEZO_DELMUN\" \"DelegacionMunicipioFiscal\", " +
                   "    A.\"U_RENMEZO_CIUDAD\" \"CiudadFiscal\", A.\"U_RENMEZO_CP\" \"CodigoPostalFiscal\", B.\"Name\" \"EstadoFiscal\", C.\"Name\" \"PaisFiscal\", " +
                   "    A.\"U_RENMEZO_CALLEENTREGA\" \"CalleEntrega\", A.\"U_RENMEZO_COLONIAENTREGA\" \"ColoniaEntrega\", " +
                   "    A.\"U_RENMEZO_DELMUNENTREGA\" \"DelegacionMunicipioEntrega\", A.\"U_RENMEZO_CIUDADENTREGA\" \"CiudadEntrega\", " +
                   "    A.\"U_RENMEZO_CPENTREGA\" \"CodigoPostalEntrega\", D.\"Name\" \"EstadoEntrega\", E.\"Name\" \"PaisEntrega\", " +
                   "    A.\"U_RENMEZO_NUMINTFISCAL\" \"NumIntFis\", A.\"U_RENMEZO_NUMEXTFISCAL\" \"NumExtFis\", A.\"U_RENMEZO_NUMINTENTREGA\" \"NumIntEnt\", " +
                   "    A.\"U_RENMEZO_NUMEXTENTREGA\" \"NumExtEnt\", A.\"U_RENMEZO_NOMBRE\" \"Nombre\", A.\"U_RENMEZO_RFC\" \"RFC\" " +
                   "FROM  " +
                   "  \"@RENMEZO_01FACTURA\" A " +
                   "    LEFT JOIN \"OCST\" B ON (A.\"U_RENMEZO_ESTADO\" = B.\"Code\") " +
                   "    LEFT JOIN \"OCRY\" C ON (A.\"U_RENMEZO_PAIS\" = C.\"Code\") " +
                   "    LEFT JOIN \"OCST\" D ON (A.\"U_RENMEZO_ESTADOENTREGA\" = D.\"Code\") " +
                   "    LEFT JOIN \"OCRY\" E ON (A.\"U_RENMEZO_PAISENTREGA\" = E.\"Code\") " +
                   "WHERE " +
                   "  A.\"U_RENMEZO_FOLIOVENTA\" = '{0}'" +
                   "  OR A.\"U_RENMEZO_FOLIOCREDITO\" = '{0}'";
        }
        /// <summary>
        /// Obtiene los datos de la consulta 13 para el Proceso 12 Impresion Ficha de Reparacion y Proceso REW30
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3900005()
        {
            return "SELECT " +
                   "    A.U_RENMEZO_REGION \"Region\" " +
                   " FROM " +
                   "  \"@RENMEZO_01SUCURSAL\" A " +
                   "WHERE A.\"Code\" = '{0}'";
        }

        /// <summary>
        /// Obtiene los datos de la consulta 15 para el Procesos 11, 15 y Otros 1
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3900007()
        {
            return "SELECT " +
                   "    A.U_RENMEZO_CONSOLIDARREMI \"ConsolidarRemision\" , A.U_RENMEZO_CONSOLIDARFACM \"ConsolidarFacturaCM\" " +
                   "FROM " +
                   "  \"@RENMEZO_01CONFIGURACION\" A";
        }

        /// <summary>
        /// Obtiene los datos de la consulta 16 para el Proceso 21 y 25
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4300001(string sTipoDocumento)
        {
            try
            {
                return "SELECT " +
                        " COUNT(B.\"ItemCode\") Cuenta " +
                        "FROM " +
                        " " + (sTipoDocumento == "CO" ? "OQUT" : (sTipoDocumento == "DE" ? "ORDN" : "ORDR")) + " A " +
                        "LEFT JOIN " +
                        " " + (sTipoDocumento == "CO" ? "QUT1" : (sTipoDocumento == "DE" ? "RDN1" : "RDR1")) + " B ON (B.\"DocEntry\" = A.\"DocEntry\") " +
                        "WHERE " +
                        "A.\"DocNum\" = '{0}' " +
                        "AND (SUBSTRING (B.\"ItemCode\",1 , 3) IN (SELECT Z.\"Name\" FROM \"@RENMEZO_01ARTIFERRETERI\" Z) OR SUBSTRING (B.\"ItemCode\",1 , 4) IN (SELECT Z.\"Name\" FROM \"@RENMEZO_01ARTIFERRETERI\" Z)) ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 19 para actualizar USDTransfere
        ///UPDATE  "@RENMEZO_01TRANSFDOCUDOM"
        /// SET     U_RENMEZO_TRANSFCOMPL = 'Y'
        ///WHERE   "Name" = '37458348'
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700000()
        {
            try
            {
                return "UPDATE  \"@RENMEZO_01TRANSFDOCUDOM\"\r\n" +
                            "                            SET     U_RENMEZO_TRANSFCOMPL = 'Y'\r\n" +
                            "                            WHERE   \"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 20 
        /// SELECT  COUNT(A."Name") Folio
        /// FROM    "@RENMEZO_01TRANSFDOCUDOM" A
        /// WHERE   A."Name" = '37460458'
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700001()
        {
            try
            {
                return "SELECT  COUNT(A.\"Name\") Folio\r\n" +
                            "                            FROM    \"@RENMEZO_01TRANSFDOCUDOM\" A\r\n" +
                            "                            WHERE   A.\"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene la cantidad de facturas de anticipo (FA) ligadas a una nota de domicilio
        /// SELECT  COUNT(A."Name") "Folio"
        /// FROM    "@RENMEZO_01VENTA" A
        /// WHERE   A.U_RENMEZO_TIPO = 'FA' AND A.U_RENMEZO_FOLIODESTINO = '37460458'
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700002()
        {
            try
            {
                return "SELECT  COUNT(A.\"Name\") \"Folio\"\r\n" +
                            "                            FROM    \"@RENMEZO_01VENTA\" A\r\n" +
                            "                            WHERE   A.U_RENMEZO_TIPO = 'FA'\r\n" +
                            "                                    AND A.U_RENMEZO_FOLIODESTINO = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene la filial de la sucursal que emitió la factura de anticipo (FA) de una nota de domicilio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700003()
        {
            try
            {
                return "SELECT  B.U_RENMEZO_FILIAL \"FILIAL\"\r\n" +
                            "                            FROM    \"@RENMEZO_01VENTA\" A\r\n" +
                            "                            LEFT JOIN \"@RENMEZO_01SUCURSAL\" B ON (B.\"Code\" = A.U_RENMEZO_SUCURSAL)\r\n" +
                            "                            WHERE   A.U_RENMEZO_TIPO = 'FA'\r\n" +
                            "                                    AND A.U_RENMEZO_FOLIODESTINO = '{0}'\r\n" +
                            "                            ORDER BY A.\"Name\"";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene la filial de una sucursal (sucursal de destino)
        /// SELECT  A.U_RENMEZO_FILIAL "FILIAL"
        /// FROM    "@RENMEZO_01SUCURSAL" A
        /// WHERE   A."Code" = 'SUC01'
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700004()
        {
            try
            {
                return "SELECT  A.U_RENMEZO_FILIAL \"FILIAL\"\r\n" +
                            "                            FROM    \"@RENMEZO_01SUCURSAL\" A\r\n" +
                            "                            WHERE   A.\"Code\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene la sucursal origen (anterior) y la sucursal destino de una nota de domicilio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta3700005()
        {
            try
            {
                return "SELECT  A.\"Name\" \"Folio\",\r\n" +
                            "                                    A.U_RENMEZO_SUCURSAL \"Sucursal\",\r\n" +
                            "                                    " + FuncionEsNulo + "(A.U_RENMEZO_SUCURSALANTER, '') \"SucursalOrigen\",\r\n" +
                            "                                    " + FuncionEsNulo + "(Q.\"Name\", '') \"NombreSucursalOrigen\",\r\n" +
                            "                                    " + FuncionEsNulo + "(A.U_RENMEZO_SUCURSALDESTIN, '') \"SucursalDestino\",\r\n" +
                            "                                    " + FuncionEsNulo + "(R.\"Name\", '') \"NombreSucursalDestino\"\r\n" +
                            "                            FROM    \"@RENMEZO_01VENTA\" A\r\n" +
                            "                            LEFT JOIN \"@RENMEZO_01SUCURSAL\" Q ON (Q.\"Code\" = A.U_RENMEZO_SUCURSALANTER)\r\n" +
                            "                            LEFT JOIN \"@RENMEZO_01SUCURSAL\" R ON (R.\"Code\" = A.U_RENMEZO_SUCURSALDESTIN)\r\n" +
                            "                            WHERE   A.\"Name\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 21 para obtener la venta por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200004(string sFolio)
        {
            try
            {
                return "SELECT * FROM \"@RENMEZO_01VENTA\" A WHERE A.\"Name\" = N'" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 22 para obtener la venta detalle por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200005(string sFolio)
        {
            try
            {
                return "SELECT * FROM \"@RENMEZO_01VENTADETALLE\" A WHERE A.U_RENMEZO_FOLIO = '" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 23 para obtener la venta modifica por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200006(string sFolio)
        {
            try
            {
                return "SELECT * FROM \"@RENMEZO_01VENTAMODIFICA\" A WHERE A.U_RENMEZO_FOLIO = N'" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 24 para obtener la venta kit por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200007(string sFolio)
        {
            try
            {
                return "SELECT * FROM \"@RENMEZO_01VENTAKIT\" A WHERE A.U_RENMEZO_FOLIO = '" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 25 para obtener la venta combo por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200008(string sFolio)
        {
            try
            {
                return "SELECT * FROM \"@RENMEZO_01VENTACOMBO\" A WHERE A.U_RENMEZO_FOLIO = '" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 26 para obtener la venta campos extra por medio del folio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200009(string sFolio, string sCampos)
        {
            try
            {
                return "SELECT " + sCampos + " FROM \"@RENMEZO_01VENTACAMEXT\" WHERE  \"Name\" = '" + sFolio.Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 27 para obtener el query de los datos exterior de venta 
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200010(string sFolio)
        {
            string sTipo;
            string sQuery;
            try
            {
                sTipo = sFolio.Substring(6, 2);
                switch (sTipo)
                {
                    case "DA":
                        sTipo = "1";
                        break;
                    case "PE":
                        sTipo = "2";
                        break;
                    default:
                        sTipo = "";
                        break;
                }
                if (TipoBD == eTipoBD.Hana)
                {
                    sQuery = "SELECT  STRING_AGG('U_' || T.X || ', ', '') " +
                    "FROM ( " +
                    "SELECT\t\tA.U_RENMEZO_NOMBRE X FROM\t\t\"@RENMEZO_01CAMPOEXTRADEF\" A JOIN\t\t\"@RENMEZO_01CAMEXTACTIVA\" B " +
                    "ON (A.\"Code\" = B.U_RENMEZO_CODIGOCAMPO AND B.U_RENMEZO_PADRECRIACT = " + sTipo + " AND B.U_RENMEZO_ACTIVO='Y') " +
                    "WHERE\t\tA.U_RENMEZO_ACTIVO='Y' " +
                    "GROUP BY\tA.U_RENMEZO_NOMBRE " +
                    ") T ";
                }
                else
                {
                    sQuery = "SELECT  'U_' +X + ', '" +
                    "FROM ( " +
                    "SELECT\t\tA.U_RENMEZO_NOMBRE X FROM\t\t\"@RENMEZO_01CAMPOEXTRADEF\" A JOIN\t\t\"@RENMEZO_01CAMEXTACTIVA\" B " +
                    "ON (A.Code = B.U_RENMEZO_CODIGOCAMPO AND B.U_RENMEZO_PADRECRIACT = " + sTipo + " AND B.U_RENMEZO_ACTIVO='Y') " +
                    "WHERE\t\tA.U_RENMEZO_ACTIVO='Y' " +
                    "GROUP BY\tA.U_RENMEZO_NOMBRE " +
                    ") AS X FOR XML PATH(''),TYPE ";
                }

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                sQuery = "";
            }
            return sQuery;
        }
        /// <summary>
        /// Obtiene los datos de la consulta 28 para obtener registros de notificacion por domicilio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200011(string sSucursal)
        {
            try
            {
                return "SELECT     A.\"Code\"   \"Codigo\", " +
                                "A.U_RENMEZO_FOLIO \"Folio\", " +
                                "A.U_RENMEZO_SUCURSALNOTIFI \"SucursalNotificacion\", " +
                                "A.U_RENMEZO_SUCURSALDEST \"SucursalDestino\", " +
                                "A.U_RENMEZO_ACCION \"Accion\" " +
                        "FROM       \"@RENMEZO_01NOTIFIDOMICIL\" A " +
                        "WHERE      A.U_RENMEZO_SUCURSALNOTIFI = '" + (sSucursal ?? "").Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Obtiene los datos de la consulta 29 para eliminar registros de notificacion por domicilio
        /// </summary>
        /// <returns>Cadena de texto</returns>
        public static string RegresarConsulta4200012(string sSucursal, string sFolio, string sAccion)
        {
            try
            {
                return "DELETE FROM        \"@RENMEZO_01NOTIFIDOMICIL\" " +
                        "WHERE               U_RENMEZO_FOLIO ='" + (sFolio ?? "").Replace("'", "''") + "' " +
                        "                    AND U_RENMEZO_SUCURSALNOTIFI = '" + (sSucursal ?? "").Replace("'", "''") + "' " +
                        "                    AND U_RENMEZO_ACCION = '" + (sAccion ?? "").Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
