/*
 * Builds the SQL text for a set of numbered lookups over the sale header and detail tables, the
 * invoice data table and the branch table, and returns each as a template string whose '{0}'
 * placeholder takes a folio or code. The methods keep no state of their own. Those that exist in
 * two dialects read the shared TipoBD setting on every call: they pick ISNULL and + concatenation
 * for SQL Server, or IFNULL and || for any other value. TipoBD must therefore be set before they
 * are called. Every method sends any exception to RENMEZO_SW_RetailOne.GuardarError and returns an
 * empty string, so a caller has to treat "" as "no query".
 */
using System;

namespace AltaTix
{
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        public static string RegresarConsulta64()
        {
            // Both branches below overwrite this initial empty value. Any TipoBD other than
            // SQLServer takes the else branch.
            string Consulta = "";
            try
            {

                // The two query texts differ only in the null-replacement function, so the
                // returned columns and filter rules match for both database types.
                if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.SQLServer)
                {
                    // The CASE keeps a row only when it yields 1. DO rows pass at any status. CA
                    // rows pass only with status 'A'. CR rows also need Factura = 'Y'. For
                    // example, a CR row with status 'A' and Factura 'N' gives 0 and is dropped. A
                    // null discount percentage comes back as 0.
                    Consulta = @"SELECT
                                    A.""U_RENMEZO_TIPO"" ""Tipo"",
                                    A.""U_RENMEZO_FOLIODESTINO"" ""FolioDestino"",
                                    A.""U_RENMEZO_STATUS"" ""Estatus"",
                                    A.""U_RENMEZO_FARESERVA"" ""FacturaReserva"",
                                    ISNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"",
                                    A.""U_RENMEZO_FACTURA"" ""Factura""
                                FROM ""@RENMEZO_01VENTA"" A
                                WHERE A.""U_RENMEZO_TIPO"" IN ('CA','CR','DO')
                                    AND 1 = CASE
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'CA' AND A.""U_RENMEZO_STATUS"" = 'A' THEN 1
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'DO' THEN 1
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'CR' AND A.""U_RENMEZO_STATUS"" = 'A' AND A.""U_RENMEZO_FACTURA"" = 'Y' THEN 1
		                                    ELSE 0
	                                    END
                                    AND A.""Name"" = '{0}'";
                }
                else
                {
                    // Same columns and CASE filter as the SQL Server text, with IFNULL in place of
                    // ISNULL.
                    Consulta = @"SELECT
                                    A.""U_RENMEZO_TIPO"" ""Tipo"",
                                    A.""U_RENMEZO_FOLIODESTINO"" ""FolioDestino"",
                                    A.""U_RENMEZO_STATUS"" ""Estatus"",
                                    A.""U_RENMEZO_FARESERVA"" ""FacturaReserva"",
                                    IFNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"",
                                    A.""U_RENMEZO_FACTURA"" ""Factura""
                                FROM ""@RENMEZO_01VENTA"" A
                                WHERE A.""U_RENMEZO_TIPO"" IN ('CA','CR','DO')
                                    AND 1 = CASE
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'CA' AND A.""U_RENMEZO_STATUS"" = 'A' THEN 1
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'DO' THEN 1
		                                    WHEN A.""U_RENMEZO_TIPO"" = 'CR' AND A.""U_RENMEZO_STATUS"" = 'A' AND A.""U_RENMEZO_FACTURA"" = 'Y' THEN 1
		                                    ELSE 0
	                                    END
                                    AND A.""Name"" = '{0}'";
                }



                // The text still holds the literal '{0}', so the caller must substitute the folio
                // before it runs the query.
                return Consulta;

            }
            catch (Exception ex)
            {
                // The error goes to the shared log and the empty string tells the caller there is
                // no query to run.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta65()
        {
            try
            {
                string Consulta = @"SELECT A.""Code"" ""Codigo"" FROM ""@RENMEZO_01VENTA"" A WHERE A.""U_RENMEZO_STATUS"" = 'A' AND A.""Name"" = '{0}'";

                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Sums the quantities still pending verification over all detail lines of one folio: total
        /// CANTIDAD minus total CANTIDADVERI, where a null verified quantity counts as 0. For
        /// example, lines of 5 and 3 with verified 2 and null give 8 - 2 = 6. A folio with no lines
        /// gives a single row whose Cantidad is NULL, because SUM over no rows is NULL.
        /// </summary>
        public static string RegresarConsulta66()
        {
            string Consulta = "";
            try
            {

                if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.SQLServer)
                {
                    // In this dialect the alias Cantidad is written without quotes. The other
                    // branch quotes it.
                    Consulta = @"SELECT (SUM(A.""U_RENMEZO_CANTIDAD"") - SUM(ISNULL(A.""U_RENMEZO_CANTIDADVERI"",0))) Cantidad FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}'";
                }
                else
                {
                    // This is the same arithmetic with IFNULL, and the result column is the quoted
                    // alias "Cantidad".
                    Consulta = @"SELECT (SUM(A.""U_RENMEZO_CANTIDAD"") - SUM(IFNULL(A.""U_RENMEZO_CANTIDADVERI"",0))) ""Cantidad"" FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}'";
                }
                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta67()
        {
            try
            {
                // Comentarios is a constant empty column, so the result has that field even though
                // the table supplies no value for it.
                string Consulta = @"SELECT A.""U_RENMEZO_NOMBRE"" ""Nombre"", A.""U_RENMEZO_RFC"" ""RFC"", '' ""Comentarios"", A.""U_RENMEZO_CALLE"" ""Calle"", A.""U_RENMEZO_COLONIA"" ""Colonia"", A.""U_RENMEZO_CIUDAD"" ""Ciudad"", A.""U_RENMEZO_DELMUN"" ""DelegacionMunicipio"", A.""U_RENMEZO_CP"" ""CodigoPostal"", A.""U_RENMEZO_PAIS"" ""Pais"", A.""U_RENMEZO_ESTADO"" ""Estado"", A.""U_RENMEZO_FECHA"" ""Fecha"", A.""U_RENMEZO_NUMINTFISCAL"" ""NumIntFis"", A.""U_RENMEZO_NUMEXTFISCAL"" ""NumExtFis"", A.""U_RENMEZO_NUMINTENTREGA"" ""NumIntEnt"", A.""U_RENMEZO_NUMEXTENTREGA"" ""NumExtEnt"", A.""U_RENMEZO_HORA"" ""Hora"", A.""U_RENMEZO_CALLEENTREGA"" ""CalleEntrega"", A.""U_RENMEZO_COLONIAENTREGA"" ""ColoniaEntrega"", A.""U_RENMEZO_CIUDADENTREGA"" ""CiudadEntrega"", A.""U_RENMEZO_DELMUNENTREGA"" ""DelegacionMunicipioEntrega"", A.""U_RENMEZO_CPENTREGA"" ""CodigoPostalEntrega"", A.""U_RENMEZO_PAISENTREGA"" ""PaisEntrega"", A.""U_RENMEZO_ESTADOENTREGA"" ""EstadoEntrega"", A.""U_RENMEZO_IDENTIFISCAL2"" ""IdentificadorFiscal2"", A.""U_RENMEZO_LUGEXPEDICION"" ""LugarExpedicion"", A.""U_RENMEZO_METODOPAGO"" ""MetodoPago"", A.""U_RENMEZO_NUMCUENTAPAGO"" ""NumeroCuentaPago"", A.""U_RENMEZO_REGIMENFISCAL"" ""RegimenFiscal"", A.""U_RENMEZO_CFDIUSOCFDI"" ""UsoCFDICliente"" 
                                            FROM ""@RENMEZO_01FACTURA"" A
                                            WHERE (A.""U_RENMEZO_FOLIOVENTA"" = '{0}'
                                            OR A.""U_RENMEZO_FOLIOMOSTRADOR"" = '{0}'
                                            OR A.""U_RENMEZO_FOLIOCREDITO"" = '{0}') ";

                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        public static string RegresarConsulta68()
        {
            try
            {
                string Consulta = @"SELECT A.""U_RENMEZO_GRUPOCLIENTES"" ""GrupoClientes"", A.""U_RENMEZO_USARGRUPOCLIEN"" ""FiltrarGrupoClientes"", A.""U_RENMEZO_VALIDARFCGRUPO"" ""ValidarRFCGrupo"" FROM ""@RENMEZO_01SUCURSAL"" A WHERE A.""Code"" = '{0}'";

                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Loads the header of a sale for the return screen: seller, customer, date, originating
        /// station, currency, exchange rate, discounts, perception amounts, commercial alliance,
        /// sales representatives and net total. The Name must equal '{0}' and the status must be
        /// outside 'S' and 'N'. A null status also fails the NOT IN test, so such rows are
        /// excluded.
        /// </summary>
        public static string RegresarConsulta69()
        {
            string Consulta = "";
            try
            {

                if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.SQLServer)
                {
                    // OCRD and @RENMEZO_01ESTTRABAJO are inner joins, so a sale whose customer or
                    // station code has no match returns no row. The seller, currency and invoice
                    // joins are left joins and leave nulls. Customer RFC and name come from the
                    // invoice data when it exists and fall back to LicTradNum and CardName.
                    // Example: a sale with no invoice row shows the OCRD values. Because the
                    // invoice join matches any of three folio columns, two matching invoice rows
                    // would return the header twice. A null exchange rate becomes 1.00.
                    Consulta = @"SELECT A.""U_RENMEZO_VENDEDOR"" Vendedor,
	                                    B.""SlpName"" NombreVendedor,
	                                    ISNULL(F.""U_RENMEZO_RFC"" ,C.""LicTradNum"") Cliente,
	                                    ISNULL(F.""U_RENMEZO_NOMBRE"", C.""CardName"") NombreCliente,
	                                    A.""U_RENMEZO_FECHA"" Fecha,
	                                    A.""U_RENMEZO_ESTACION"" + ' - ' + D.""Name"" EstacionOrigen,
	                                    A.""U_RENMEZO_CLIENTE"" CodigoCliente,
	                                    ISNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) DescuentoPorcentaje,
	                                    C.""GroupCode"" Grupo,
	                                    A.""U_RENMEZO_TIPO"" Tipo,
	                                    A.""U_RENMEZO_MONEDA"" + '-' + E.""CurrName"" Moneda,
	                                    ISNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) TipoCambio,
	                                    A.""U_RENMEZO_AUTORIZADO"" Autorizado,
	                                    ISNULL(A.""U_RENMEZO_PORCENTA1PERCE"",0) Porcentaje1Percepcion,
	                                    ISNULL(A.""U_RENMEZO_PORCENTA2PERCE"",0) Porcentaje2Percepcion,
	                                    ISNULL(A.""U_RENMEZO_IMPORTE1PERCEP"",0) Importe1Percepcion,
	                                    ISNULL(A.""U_RENMEZO_IMPORTE2PERCEP"",0) Importe2Percepcion,
	                                    ISNULL(A.""U_RENMEZO_ALIANZACOMER"",'') AlianzaComercial,
	                                    ISNULL(A.""U_RENMEZO_FOLIOALIANZA"",'') AlianzaComercialFolio,
	                                    ISNULL(A.""U_RENMEZO_REPRVENTASENC1"",'') RepresentanteVentas1,
	                                    ISNULL(A.""U_RENMEZO_REPRVENTASENC2"",'') RepresentanteVentas2,
	                                    ISNULL(A.""U_RENMEZO_REPRVENTASENC3"",'') RepresentanteVentas3,
	                                    ISNULL(A.""U_RENMEZO_REPRVENTASENC4"",'') RepresentanteVentas4,
	                                    ISNULL(A.""U_RENMEZO_REPRVENTASENC5"",'') RepresentanteVentas5,
	                                    ISNULL(A.""U_RENMEZO_TOTALNETO"",0) TotalADevolver
                                    FROM ""@RENMEZO_01VENTA"" A
                                    LEFT JOIN ""OSLP"" B ON(A.""U_RENMEZO_VENDEDOR"" = B.""SlpCode"")
                                    JOIN ""OCRD"" C ON(A.""U_RENMEZO_CLIENTE"" = C.""CardCode"")
                                    JOIN ""@RENMEZO_01ESTTRABAJO"" D ON(A.""U_RENMEZO_ESTACION"" = D.""Code"")
                                    LEFT JOIN ""OCRN"" E ON (E.""CurrCode"" = A.""U_RENMEZO_MONEDA"")
                                    LEFT JOIN ""@RENMEZO_01FACTURA"" F ON (A.""Name"" = F.""U_RENMEZO_FOLIOMOSTRADOR"" OR A.""Name"" = F.""U_RENMEZO_FOLIOVENTA"" OR A.""Name"" = F.""U_RENMEZO_FOLIOCREDITO"")
                                    WHERE A.""Name"" = '{0}'
	                                    AND A.""U_RENMEZO_STATUS"" NOT IN ('S','N')";
                }
                else
                {
                    // Same joins, filters and column set as the SQL Server text, using IFNULL and
                    // || concatenation and quoted aliases.
                    Consulta = @"SELECT A.""U_RENMEZO_VENDEDOR"" ""Vendedor"",
	                                    B.""SlpName"" ""NombreVendedor"",
	                                    IFNULL(F.""U_RENMEZO_RFC"" ,C.""LicTradNum"") Cliente,
	                                    IFNULL(F.""U_RENMEZO_NOMBRE"", C.""CardName"") ""NombreCliente"",
	                                    A.""U_RENMEZO_FECHA"" ""Fecha"",
	                                    A.""U_RENMEZO_ESTACION"" || ' - ' || D.""Name"" ""EstacionOrigen"",
	                                    A.""U_RENMEZO_CLIENTE"" ""CodigoCliente"",
	                                    IFNULL(A.""U_RENMEZO_DCTOPORCENTAJE"",0) ""DescuentoPorcentaje"",
	                                    C.""GroupCode"" ""Grupo"",
	                                    A.""U_RENMEZO_TIPO"" ""Tipo"",
	                                    A.""U_RENMEZO_MONEDA"" || ' - ' || E.""CurrName"" ""Moneda"",
	                                    IFNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) ""TipoCambio"",
	                                    A.""U_RENMEZO_AUTORIZADO"" ""Autorizado"",
	                                    IFNULL(A.""U_RENMEZO_PORCENTA1PERCE"",0) ""Porcentaje1Percepcion"",
	                                    IFNULL(A.""U_RENMEZO_PORCENTA2PERCE"",0) ""Porcentaje2Percepcion"",
	                                    IFNULL(A.""U_RENMEZO_IMPORTE1PERCEP"",0) ""Importe1Percepcion"",
	                                    IFNULL(A.""U_RENMEZO_IMPORTE2PERCEP"",0) ""Importe2Percepcion"",
	                                    IFNULL(A.""U_RENMEZO_ALIANZACOMER"",'') ""AlianzaComercial"",
	                                    IFNULL(A.""U_RENMEZO_FOLIOALIANZA"",'') ""AlianzaComercialFolio"",
	                                    IFNULL(A.""U_RENMEZO_REPRVENTASENC1"",'') ""RepresentanteVentas1"",
	                                    IFNULL(A.""U_RENMEZO_REPRVENTASENC2"",'') ""RepresentanteVentas2"",
	                                    IFNULL(A.""U_RENMEZO_REPRVENTASENC3"",'') ""RepresentanteVentas3"",
	                                    IFNULL(A.""U_RENMEZO_REPRVENTASENC4"",'') ""RepresentanteVentas4"",
	                                    IFNULL(A.""U_RENMEZO_REPRVENTASENC5"",'') ""RepresentanteVentas5"",
	                                    IFNULL(A.""U_RENMEZO_TOTALNETO"",0) ""TotalADevolver""
                                    FROM ""@RENMEZO_01VENTA"" A
                                    LEFT JOIN ""OSLP"" B ON(A.""U_RENMEZO_VENDEDOR"" = B.""SlpCode"")
                                    JOIN ""OCRD"" C ON(A.""U_RENMEZO_CLIENTE"" = C.""CardCode"")
                                    JOIN ""@RENMEZO_01ESTTRABAJO"" D ON(A.""U_RENMEZO_ESTACION"" = D.""Code"")
                                    LEFT JOIN ""OCRN"" E ON (E.""CurrCode"" = A.""U_RENMEZO_MONEDA"")
                                    LEFT JOIN ""@RENMEZO_01FACTURA"" F ON (A.""Name"" = F.""U_RENMEZO_FOLIOMOSTRADOR"" OR A.""Name"" = F.""U_RENMEZO_FOLIOVENTA"" OR A.""Name"" = F.""U_RENMEZO_FOLIOCREDITO"")
                                    WHERE A.""Name"" = '{0}'
	                                    AND A.""U_RENMEZO_STATUS"" NOT IN ('S','N')";
                }
                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns one row per detail line of the folio, flagged 'Y' when its quantity is negative
        /// and 'N' otherwise. A caller can scan the rows for any 'Y'. Lines whose ANTICIPO is 'Y'
        /// or null fail the = 'N' test and are left out.
        /// </summary>
        public static string RegresarConsulta70()
        {
            try
            {
                // A quantity of exactly 0 counts as 'N'.
                string Consulta = @" SELECT CASE WHEN A.""U_RENMEZO_CANTIDAD"" < 0 THEN 'Y' ELSE 'N' END ""PartidaNegativa"" FROM ""@RENMEZO_01VENTADETALLE"" A WHERE A.""U_RENMEZO_FOLIO"" = '{0}' AND A.""U_RENMEZO_ANTICIPO"" = 'N'";

                return Consulta;

            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Lists the returnable detail lines of a folio: lines not marked as rounding items and
        /// with CANTIDADAB above 0, ordered by line number. Each row carries prices, discounts,
        /// per-unit tax, the first additional expense, unit-of-measure data, promotion type and
        /// several folio-wide values that repeat on every row.
        /// </summary>
        public static string RegresarConsulta71()
        {
            string Consulta = "";
            try
            {

                if (RENMEZO_Cl_ConsultasBD.TipoBD == eTipoBD.SQLServer)
                {
                    Consulta = @"SELECT (ROW_NUMBER() OVER(ORDER BY A.""U_RENMEZO_NUMPARTIDA"")) NumeroPartida, A.""U_RENMEZO_NUMEROARTICULO"" NumeroArticulo, A.""U_RENMEZO_CANTIDADAB"" CantidadAB, A.""U_RENMEZO_CANTIDADAB"" CantidadAB2, A.""U_RENMEZO_PBSD"" PrecioBrutoSinDescuento, A.""U_RENMEZO_PBCD"" PrecioBrutoConDescuento, A.""U_RENMEZO_PNSD"" PrecioNetoSinDescuento, A.""U_RENMEZO_PNCD"" PrecioNetoConDescuento, A.""U_RENMEZO_DESCUENTO"" Descuento, A.""U_RENMEZO_DCTOPORCENTDX1"" DescuentoDX1, A.""U_RENMEZO_DCTOPORCENTDX2"" DescuentoDX2, A.""U_RENMEZO_IMPORTENETO"" ImporteNeto, (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") Impuesto, (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") Impuesto2, 'Y' Yes, A.""U_RENMEZO_NUMPARTIDA"" NumPartida, A.""U_RENMEZO_PARAMETRO1"" Parametro1, A.""U_RENMEZO_PARAMETRO2"" Parametro2, A.""U_RENMEZO_PARAMETRO3"" Parametro3, A.""U_RENMEZO_COMENTARIOS"" Comentarios, A.""U_RENMEZO_MONEDA"" Moneda, ISNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) TipoCambio, A.""U_RENMEZO_DESCRIPCION"" Descripcion, A.""U_RENMEZO_ALMACEN"" Almacen, A.""U_RENMEZO_CODIGOBARRAS"" CodigoBarras,A.""U_RENMEZO_SINONIMO"" Sinonimo, A.""U_RENMEZO_CANTIDADSINONI"" CantidadSinonimo, A.""U_RENMEZO_NOCATALOGADO"" Nocatalogado, 
                                CASE ISNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN NULL ELSE G1.""U_RENMEZO_CODIGOGASTO"" END CodigoGasto1Partida, 
                                CASE ISNULL(X1.""BaseMethod"", 'N') 
                                    WHEN 'N' THEN 0 
                                    WHEN 'Q' THEN ( ISNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    WHEN 'T' THEN ( ISNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    ELSE ISNULL(G1.""U_RENMEZO_IMPORTE"",0) - ISNULL((SELECT SUM (Z.""U_RENMEZO_IMPORTE"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) 
                                END ImporteGasto1Partida, 
                                CASE ISNULL(X1.""BaseMethod"", 'N') 
                                    WHEN 'N' THEN 0 
                                    WHEN 'Q' THEN ( ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    WHEN 'T' THEN ( ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    ELSE ISNULL(G1.""U_RENMEZO_IMPUESTO"",0) - ISNULL((SELECT SUM (Z.""U_RENMEZO_IMPUESTO"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) 
                                END ImpuestoGasto1Partida, 
                                ISNULL(X1.""BaseMethod"", 'N') MetodoGasto1Partida, A.""U_RENMEZO_VENDEDOR"" Vendedor, A.""U_RENMEZO_CANTIDAD"" CantidadOriginal, A.""U_RENMEZO_PUNTOS"" Puntos, A.""U_RENMEZO_TIPOCAMBMONCIF"" TipoCambioMonedaCIF, A.""U_RENMEZO_PORCENTIMPUCIF"" PorcentajeImpuestoCIF, A.""U_RENMEZO_CODIGOIMPUESTO"" CodigoImpuesto, 
                                B.""U_RENMEZO_FACTURA"" SeFactura, ISNULL(A.""U_RENMEZO_IMPUESTOPRCNT"",0) TasaImpuesto, ISNULL(A.U_RENMEZO_UNIDADMEDIDAIN, 'N') UMI, ISNULL(A.U_RENMEZO_CODIUNIMEDINV, '') CodigoUMI, 
                                ISNULL(A.U_RENMEZO_CANTUNIMEDINV, 1) CantidadUMI, (SELECT   SUM(ISNULL(Z.""U_RENMEZO_CANTIDAD"" - ISNULL(Z.""U_RENMEZO_CANTIDADVERI"",0), 0)) PendienteEntrega FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}') PendienteEntrega,
                                 S.""U_RENMEZO_CLIENTEMOS"" ""ClienteMostrador"", PR.""U_RENMEZO_TIPO"" ""TipoPromocion"", CASE WHEN ((SELECT COUNT(Z.""Code"") FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}' AND ISNULL(Z.U_RENMEZO_CERTIFICADOREG,'')<>'') > 0 AND
                                           (SELECT COUNT(Y.""Code"") FROM ""@RENMEZO_01VENTACOBRO"" Y WHERE Y.""U_RENMEZO_FOLIO"" = '{0}') = 0 AND B.""U_RENMEZO_TIPO"" = 'CA' AND B.""U_RENMEZO_FACTURA"" = 'Y') THEN 'Y' 
                                     ELSE 'N' END ""PagadaTotalCertificado"", (SELECT TOP 1 Z.""U_RENMEZO_CODIGO"" FROM ""@RENMEZO_01TABLA12SUNAT"" Z WHERE Z.""U_RENMEZO_TIPOOPERACION"" = 'DE' AND Z.""U_RENMEZO_ESVALORDEFECTO"" = 'Y' ) ""TipoOperacionPeru12"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", B.""U_RENMEZO_FECHA"" ""Fecha"", B.""U_RENMEZO_AUTORIZADO"" ""Autorizado""
                                FROM ""@RENMEZO_01VENTADETALLE"" A
                                    JOIN ""@RENMEZO_01VENTA"" B ON (A.""U_RENMEZO_FOLIO"" = B.""Name"")
                                    LEFT JOIN ""@RENMEZO_01VENTAGASTOSAD"" G1 ON (A.""U_RENMEZO_FOLIO"" = G1.""U_RENMEZO_FOLIO"" AND A.""U_RENMEZO_NUMPARTIDA"" = G1.""U_RENMEZO_NUMPARTIDA"" AND G1.""U_RENMEZO_LINEAGASTO"" = 1)
                                    LEFT JOIN ""OEXD"" X1 ON (G1.""U_RENMEZO_CODIGOGASTO"" = X1.""ExpnsCode"")
                                    LEFT JOIN ""@RENMEZO_01SUCURSAL"" S ON (B.""U_RENMEZO_SUCURSAL"" = S.""Code"")
                                    LEFT JOIN ""@RENMEZO_01PROMOCION"" PR ON (A.""U_RENMEZO_NUMEPROMODICR"" = PR.""U_RENMEZO_PROMOCION"" AND A.""U_RENMEZO_CODIPROMODICR"" = PR.""Code"")
                                WHERE A.""U_RENMEZO_FOLIO"" = '{0}' 
                                    AND A.""U_RENMEZO_ESARTIREDONDEO"" = 'N' 
                                    AND A.""U_RENMEZO_CANTIDADAB"" > 0
                                ORDER BY A.""U_RENMEZO_NUMPARTIDA"" ";
                }
                else
                {
                    // Same logic and columns as the SQL Server text, with IFNULL and quoted
                    // aliases. The three '{0}' slots in the subqueries and the one in WHERE all
                    // take the same folio.
                    Consulta = @"SELECT (ROW_NUMBER() OVER(ORDER BY A.""U_RENMEZO_NUMPARTIDA"")) ""NumeroPartida"", A.""U_RENMEZO_NUMEROARTICULO"" ""NumeroArticulo"", A.""U_RENMEZO_CANTIDADAB"" ""CantidadAB"", A.""U_RENMEZO_CANTIDADAB"" ""CantidadAB2"", A.""U_RENMEZO_PBSD"" ""PrecioBrutoSinDescuento"", A.""U_RENMEZO_PBCD"" ""PrecioBrutoConDescuento"", A.""U_RENMEZO_PNSD"" ""PrecioNetoSinDescuento"", A.""U_RENMEZO_PNCD"" ""PrecioNetoConDescuento"", A.""U_RENMEZO_DESCUENTO"" ""Descuento"", A.""U_RENMEZO_DCTOPORCENTDX1"" ""DescuentoDX1"", A.""U_RENMEZO_DCTOPORCENTDX2"" ""DescuentoDX2"", A.""U_RENMEZO_IMPORTENETO"" ""ImporteNeto"", (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") ""Impuesto"", (A.""U_RENMEZO_IMPUESTO"" / A.""U_RENMEZO_CANTIDAD"") ""Impuesto2"", 'Y' ""Yes"", A.""U_RENMEZO_NUMPARTIDA"" ""NumPartida"", A.""U_RENMEZO_PARAMETRO1"" ""Parametro1"", A.""U_RENMEZO_PARAMETRO2"" ""Parametro2"", A.""U_RENMEZO_PARAMETRO3"" ""Parametro3"", A.""U_RENMEZO_COMENTARIOS"" ""Comentarios"", A.""U_RENMEZO_MONEDA"" ""Moneda"", IFNULL(A.""U_RENMEZO_TIPOCAMBIO"",1.00) ""TipoCambio"", A.""U_RENMEZO_DESCRIPCION"" ""Descripcion"", A.""U_RENMEZO_ALMACEN"" ""Almacen"", A.""U_RENMEZO_CODIGOBARRAS"" ""CodigoBarras"",A.""U_RENMEZO_SINONIMO"" ""Sinonimo"", A.""U_RENMEZO_CANTIDADSINONI"" ""CantidadSinonimo"", A.""U_RENMEZO_NOCATALOGADO"" ""Nocatalogado"", 
                                CASE IFNULL(X1.""BaseMethod"", 'N') WHEN 'N' THEN NULL ELSE G1.""U_RENMEZO_CODIGOGASTO"" END ""CodigoGasto1Partida"", 
                                CASE IFNULL(X1.""BaseMethod"", 'N') 
                                    WHEN 'N' THEN 0 
                                    WHEN 'Q' THEN ( IFNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    WHEN 'T' THEN ( IFNULL(G1.""U_RENMEZO_IMPORTE"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    ELSE IFNULL(G1.""U_RENMEZO_IMPORTE"",0) - IFNULL((SELECT SUM (Z.""U_RENMEZO_IMPORTE"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) 
                                END ""ImporteGasto1Partida"", 
                                CASE IFNULL(X1.""BaseMethod"", 'N') 
                                    WHEN 'N' THEN 0 
                                    WHEN 'Q' THEN ( IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    WHEN 'T' THEN ( IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) / A.""U_RENMEZO_CANTIDAD"" * A.""U_RENMEZO_CANTIDADAB"" ) 
                                    ELSE IFNULL(G1.""U_RENMEZO_IMPUESTO"",0) - IFNULL((SELECT SUM (Z.""U_RENMEZO_IMPUESTO"") FROM ""@RENMEZO_01DEVOLUCIONGAS"" Z WHERE Z.""U_RENMEZO_DOCUMENTOBASE"" = G1.""U_RENMEZO_FOLIO"" AND Z.""U_RENMEZO_PARTIDABASE"" = G1.""U_RENMEZO_NUMPARTIDA"" AND Z.""U_RENMEZO_LINEAGASTO"" = 1),0) 
                                END ""ImpuestoGasto1Partida"", 
                                IFNULL(X1.""BaseMethod"", 'N') ""MetodoGasto1Partida"", A.""U_RENMEZO_VENDEDOR"" ""Vendedor"", A.""U_RENMEZO_CANTIDAD"" ""CantidadOriginal"", A.""U_RENMEZO_PUNTOS"" ""Puntos"", A.""U_RENMEZO_TIPOCAMBMONCIF"" ""TipoCambioMonedaCIF"", A.""U_RENMEZO_PORCENTIMPUCIF"" ""PorcentajeImpuestoCIF"", A.""U_RENMEZO_CODIGOIMPUESTO"" ""CodigoImpuesto"", 
                                B.""U_RENMEZO_FACTURA"" ""SeFactura"", IFNULL(A.""U_RENMEZO_IMPUESTOPRCNT"",0) ""TasaImpuesto"", IFNULL(A.U_RENMEZO_UNIDADMEDIDAIN, 'N') ""UMI"", IFNULL(A.U_RENMEZO_CODIUNIMEDINV, '') ""CodigoUMI"", 
                                IFNULL(A.U_RENMEZO_CANTUNIMEDINV, 1) ""CantidadUMI"", (SELECT   SUM(IFNULL(Z.""U_RENMEZO_CANTIDAD"" - IFNULL(Z.""U_RENMEZO_CANTIDADVERI"",0), 0)) PendienteEntrega FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}') ""PendienteEntrega"",
                                 S.""U_RENMEZO_CLIENTEMOS"" ""ClienteMostrador"", PR.""U_RENMEZO_TIPO"" ""TipoPromocion"", CASE WHEN ((SELECT COUNT(Z.""Code"") FROM ""@RENMEZO_01VENTADETALLE"" Z WHERE Z.""U_RENMEZO_FOLIO"" = '{0}' AND IFNULL(Z.U_RENMEZO_CERTIFICADOREG,'')<>'') > 0 AND
                                           (SELECT COUNT(Y.""Code"") FROM ""@RENMEZO_01VENTACOBRO"" Y WHERE Y.""U_RENMEZO_FOLIO"" = '{0}') = 0 AND B.""U_RENMEZO_TIPO"" = 'CA' AND B.""U_RENMEZO_FACTURA"" = 'Y') THEN 'Y' 
                                     ELSE 'N' END ""PagadaTotalCertificado"", (SELECT TOP 1 Z.""U_RENMEZO_CODIGO"" FROM ""@RENMEZO_01TABLA12SUNAT"" Z WHERE Z.""U_RENMEZO_TIPOOPERACION"" = 'DE' AND Z.""U_RENMEZO_ESVALORDEFECTO"" = 'Y' ) ""TipoOperacionPeru12"", A.""U_RENMEZO_PARTIDAPADRE"" ""PartidaPadre"", B.""U_RENMEZO_FECHA"" ""Fecha"", B.""U_RENMEZO_AUTORIZADO"" ""Autorizado""
                                FROM ""@RENMEZO_01VENTADETALLE"" A
                                    JOIN ""@RENMEZO_01VENTA"" B ON (A.""U_RENMEZO_FOLIO"" = B.""Name"")
                                    LEFT JOIN ""@RENMEZO_01VENTAGASTOSAD"" G1 ON (A.""U_RENMEZO_FOLIO"" = G1.""U_RENMEZO_FOLIO"" AND A.""U_RENMEZO_NUMPARTIDA"" = G1.""U_RENMEZO_NUMPARTIDA"" AND G1.""U_RENMEZO_LINEAGASTO"" = 1)
                                    LEFT JOIN ""OEXD"" X1 ON (G1.""U_RENMEZO_CODIGOGASTO"" = X1.""ExpnsCode"")
                                    LEFT JOIN ""@RENMEZO_01SUCURSAL"" S ON (B.""U_RENMEZO_SUCURSAL"" = S.""Code"")
                                    LEFT JOIN ""@RENMEZO_01PROMOCION"" PR ON (A.""U_RENMEZO_NUMEPROMODICR"" = PR.""U_RENMEZO_PROMOCION"" AND A.""U_RENMEZO_CODIPROMODICR"" = PR.""Code"")
                                WHERE A.""U_RENMEZO_FOLIO"" = '{0}' 
                                    AND A.""U_RENMEZO_ESARTIREDONDEO"" = 'N' 
                                    AND A.""U_RENMEZO_CANTIDADAB"" > 0
                                ORDER BY A.""U_RENMEZO_NUMPARTIDA"" ";
                }
                // Whichever branch ran, every '{0}' in the returned text still has to be filled
                // before execution.
                return Consulta;

            }
            catch (Exception ex)
            {
                // Same failure handling as the other builders: log through GuardarError and return
                // an empty string.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Combines two sources into one column. The first is the Names of type RF sale rows whose
        /// FOLIODESTINO is '{0}'. The second is the FOLIOVENTA of invoice rows whose FOLIOSECUN is
        /// '{0}'. UNION removes duplicates, so a folio found in both appears once, and no order is
        /// set. The text has no null functions, so one version serves both database types.
        /// </summary>
        public static string RegresarConsulta336()
        {
            try
            {
                // 336 - Obtenemos las facturas de refacturacion relacionadas a un folio de venta mostrador
                string Consulta = @"SELECT
	                                    A.""Name"" ""FolioRefacturacion""
                                    FROM
	                                    ""@RENMEZO_01VENTA"" A
                                    WHERE
	                                    A.""U_RENMEZO_FOLIODESTINO"" = '{0}'
	                                    AND A.""U_RENMEZO_TIPO"" = 'RF'
                                    UNION
                                    SELECT
	                                    A.U_RENMEZO_FOLIOVENTA ""FolioRefacturacion""
                                    FROM
	                                    ""@RENMEZO_01FACTURA"" A
                                    WHERE
	                                    A.U_RENMEZO_FOLIOSECUN = '{0}'";

                // An empty result means no rebilling folio points at the given folio from either
                // table.
                return Consulta;
            }
            catch (Exception ex)
            {
                // The empty string returned here is distinct from an empty result set, and the
                // caller must not run it as a query.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
    }
}
