/*
 * Exercises the customer-return operations of the service on one cash sale, seeded by
 * PrepararVenta with its branches, customer, item and warehouse. Each test rebuilds that sale,
 * changes one column at a time with UPDATE statements and checks the returned error code or data.
 * PrepararVenta deletes every sale and detail row whose folio starts with 905, so calling it again
 * replaces the sale rather than adding a second one. It also wipes the global CINF and OADM
 * tables. The last test adds further sales, an invoice, a payment and a lot for the balance,
 * payment, lot and re-invoicing checks.
 */
using System;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Devoluciones de clientes, incluidas las ventas de otra sucursal y las caducadas
    /// </summary>
    public class DevolucionesTests
    {
        /// <summary>
        /// Folio of the seeded sale. Its 905 prefix and 905002 station match the branch and
        /// workstation rows, and the cleanup with LIKE '905%' relies on that prefix.
        /// </summary>
        private const string sFolio = "905002CA000001";

        /// <summary>
        /// Venta de contado de la sucursal 905 (filial 1) con una partida; sFecha es la fecha de la venta
        /// </summary>
        private static void PrepararVenta(DateTime dFecha)
        {
            // The date is concatenated into the SQL as yyyy-MM-dd text, so the caller sets the
            // sale date; the period test moves it relative to today.
            string sFecha = dFecha.ToString("yyyy-MM-dd");
            // Branches 905 and 906 share filial 1 while 907 is filial 2; 906 also uses customer
            // group 124, and customer J24C is in group 100. The single detail line sells 2 units
            // of J24A with a net amount of 232 including 32 tax, matching the sale total of 232.
            // J24A starts with neither serial nor batch management, which the rejection test later
            // changes.
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\", \"MainCurncy\", \"DispPosDeb\", \"SumDec\") VALUES ('Y', 'MXN', 'N', 2)",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_ARTICULOCDR\") VALUES ('1', '1', 'J24CR')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('905', '906', '907')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILIAL\", \"U_RENMEZO_USARGRUPOCLIEN\", \"U_RENMEZO_GRUPOCLIENTES\", \"U_RENMEZO_CLIENTEMOS\") VALUES " +
                    "('905', 'Centro', '1', 'N', NULL, 'J24C'), ('906', 'Norte', '1', 'Y', '124', 'J24C'), ('907', 'Sur', '2', 'N', NULL, 'J24C')",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = '905002'", "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\") VALUES ('905002', 'Caja 2')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'J24C'",
                "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"LicTradNum\", \"GroupCode\") VALUES ('J24C', 'Cliente J24', 'XAXX010101000', 100)",
                "DELETE FROM \"OSLP\" WHERE \"SlpCode\" = 924", "INSERT INTO \"OSLP\" (\"SlpCode\", \"SlpName\") VALUES (924, 'Vendedor J24')",
                "DELETE FROM \"OCRN\" WHERE \"CurrCode\" = 'MXN'", "INSERT INTO \"OCRN\" (\"CurrCode\", \"CurrName\") VALUES ('MXN', 'Peso')",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J24A'", "INSERT INTO \"OITM\" (\"ItemCode\", \"ManSerNum\", \"ManBtchNum\") VALUES ('J24A', 'N', 'N')",
                "DELETE FROM \"OWHS\" WHERE \"WhsCode\" = 'J24W'", "INSERT INTO \"OWHS\" (\"WhsCode\", \"U_RENMEZO_01ALMACENCOLEC\") VALUES ('J24W', 'N')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '905%'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_ESTACION\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_FACTURA\", " +
                    "\"U_RENMEZO_FARESERVA\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_VENDEDOR\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_MONEDA\", \"U_RENMEZO_TIPOCAMBIO\", \"U_RENMEZO_TOTALNETO\", \"U_RENMEZO_DCTOPORCENTAJE\") " +
                    "VALUES ('J24V1', '" + sFolio + "', '905', '905002', 'CA', 'A', 'N', 'N', '" + sFecha + "', '924', 'J24C', 'MXN', 1, 232, 0)",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" LIKE '905%'",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_CANTIDAD\", \"U_RENMEZO_CANTIDADAB\", " +
                    "\"U_RENMEZO_CANTIDADVERI\", \"U_RENMEZO_IMPUESTO\", \"U_RENMEZO_IMPORTENETO\", \"U_RENMEZO_ESARTIREDONDEO\", \"U_RENMEZO_ALMACEN\", \"U_RENMEZO_PBSD\") " +
                    "VALUES ('J24D1', '" + sFolio + "', 1, 'J24A', 2, 2, 0, 32, 232, 'N', 'J24W', 100)");
        }

        /// <summary>
        /// Loads the sale for a return at another branch. sVigencia is the return period in days,
        /// passed as text, and sSucursalDevolucion is the branch taking the return. The table name
        /// and the false negative-lines flag are the same for every caller.
        /// </summary>
        private static System.Xml.Linq.XElement Devolucion(string sVigencia, string sSucursalDevolucion) =>
            Servicio.Llamar("RegresarDevolucionOtraSucursal", ("sFolio", sFolio), ("sTabla", "Detalle"), ("sVigenciaDevolucion", sVigencia),
                ("bHayPartidasNegativas", false), ("sSucursalDevolucion", sSucursalDevolucion));

        [Fact]
        public void DevolucionOtraSucursalCargaLaVenta()
        {
            // Branch 906 is in the same filial 1 as 905, so the sale loads with no error, together
            // with its customer and its line.
            PrepararVenta(DateTime.Today);
            var oRespuesta = Devolucion("30", "906");
            Assert.Equal("", oRespuesta.Texto("sError"));
            Assert.Equal("J24C", oRespuesta.Texto("sCodigoSocioNegocios"));
            Assert.Equal("Contado", oRespuesta.Texto("sTipoVenta"));
            Assert.Contains("<NumeroArticulo>J24A</NumeroArticulo>", oRespuesta.ToString());
            Assert.Equal("false", oRespuesta.Texto("bEstaEntregada"));
            // facturada y con todo lo vendido aún abierto: la factura sigue aceptada y la venta se marca entregada
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_FACTURA\" = 'Y' WHERE \"Name\" = '" + sFolio + "'");
            oRespuesta = Devolucion("30", "906");
            Assert.Equal(("true", "true"), (oRespuesta.Texto("bFacturaAceptada"), oRespuesta.Texto("bEstaEntregada")));
            // Reverting the invoice flag keeps the expired-sale call below working on an
            // uninvoiced sale.
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_FACTURA\" = 'N' WHERE \"Name\" = '" + sFolio + "'");
            // la devolución de una venta caducada carga la misma venta
            var oCaducada = Servicio.Llamar("RegresarDevolucionCaducadaOtraSucursal", ("sFolio", sFolio), ("sTabla", "Detalle"), ("bHayPartidasNegativas", false));
            Assert.Equal(("", "J24C"), (oCaducada.Texto("sError"), oCaducada.Texto("sCodigoSocioNegocios")));
            Assert.Contains("<NumeroArticulo>J24A</NumeroArticulo>", oCaducada.ToString());
        }

        [Fact]
        public void PeriodoDeDevolucionMarcaLaVentaCaducadaSinBloquearla()
        {
            // dentro del periodo de 30 días: la venta de hace 29 días vale; la de hace 30 días ya caducó (corte = hoy - (30 - 1))
            PrepararVenta(DateTime.Today.AddDays(-29));
            Assert.Equal("", Devolucion("30", "905").Texto("sError"));
            // PrepararVenta first deletes the previous 905 sale, so only the sale dated 30 days
            // ago exists for the next call.
            PrepararVenta(DateTime.Today.AddDays(-30));
            var oCaducada = Devolucion("30", "905");
            // Error "C" marks the sale as expired, yet the response still carries the J24A line,
            // so expiry is reported without blocking the load.
            Assert.Equal("C", oCaducada.Texto("sError"));
            Assert.Contains("<NumeroArticulo>J24A</NumeroArticulo>", oCaducada.ToString());
            // vigencia 0: solo las ventas del mes en curso
            PrepararVenta(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
            Assert.Equal("", Devolucion("0", "905").Texto("sError"));
            // The day before the 1st always falls in the previous month, so with period 0 that
            // sale is reported as expired.
            PrepararVenta(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1));
            Assert.Equal("C", Devolucion("0", "905").Texto("sError"));
        }

        [Fact]
        public void DevolucionRechazaOtraFilialGrupoSerieLoteCerradaODesconocida()
        {
            PrepararVenta(DateTime.Today);
            // 907 is in filial 2, unlike the sale's branch 905 in filial 1, and the return is
            // rejected with 27946.
            Assert.Equal("27946", Devolucion("30", "907").Texto("sError"));

            // Branch 905 now restricts returns to customer group 124 while J24C is in group 100.
            // This setting is not reverted in this test; only the next PrepararVenta restores it.
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01SUCURSAL\" SET \"U_RENMEZO_USARGRUPOCLIEN\" = 'Y', \"U_RENMEZO_GRUPOCLIENTES\" = '124' WHERE \"Code\" = '905'");
            Assert.Equal("03144", Devolucion("30", "905").Texto("sError"));

            // Making J24A batch-managed rejects the normal return with 27947 and the expired
            // return with 271038.
            BaseDatos.Ejecutar("UPDATE \"OITM\" SET \"ManBtchNum\" = 'Y' WHERE \"ItemCode\" = 'J24A'");
            Assert.Equal("27947", Devolucion("30", "905").Texto("sError"));
            Assert.Equal("271038", Servicio.Llamar("RegresarDevolucionCaducadaOtraSucursal", ("sFolio", sFolio), ("sTabla", "Detalle"),
                ("bHayPartidasNegativas", false)).Texto("sError"));

            // una venta a domicilio cerrada y sin folio de caja no se puede devolver
            BaseDatos.Ejecutar("UPDATE \"OITM\" SET \"ManBtchNum\" = 'N' WHERE \"ItemCode\" = 'J24A'",
                "UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_TIPO\" = 'DO', \"U_RENMEZO_STATUS\" = 'C' WHERE \"Name\" = '" + sFolio + "'");
            // Both return paths give the same code for a closed home-delivery sale.
            Assert.Equal("27949", Devolucion("30", "905").Texto("sError"));
            Assert.Equal("27949", Servicio.Llamar("RegresarDevolucionCaducadaOtraSucursal", ("sFolio", sFolio), ("sTabla", "Detalle"),
                ("bHayPartidasNegativas", false)).Texto("sError"));
            // una venta a domicilio con estatus N no se devuelve como caducada
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_STATUS\" = 'N' WHERE \"Name\" = '" + sFolio + "'");
            // Only the expired path is checked for status N.
            Assert.Equal("27951", Servicio.Llamar("RegresarDevolucionCaducadaOtraSucursal", ("sFolio", sFolio), ("sTabla", "Detalle"),
                ("bHayPartidasNegativas", false)).Texto("sError"));

            // With its sale and detail rows removed, the folio is unknown and the return reports
            // 017.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sFolio + "'", "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio + "'");
            Assert.Equal("017", Devolucion("30", "905").Texto("sError"));
        }

        [Fact]
        public void VentaFacturadaSaldoPagoPedimentoYRefacturacion()
        {
            // Folio 2 is an invoiced reservation sale; folio 3 is the re-invoice that folio 1
            // points to through FOLIODESTINO.
            const string sFolio2 = "905002CA000002", sFolio3 = "905002RF000003";
            PrepararVenta(DateTime.Today);
            BaseDatos.Ejecutar(
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_ESTACION\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_FACTURA\", " +
                    "\"U_RENMEZO_FARESERVA\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_MONEDA\", \"U_RENMEZO_TOTALNETO\", \"U_RENMEZO_FOLIODESTINO\") VALUES " +
                    "('J24V2', '" + sFolio2 + "', '905', '905002', 'CA', 'A', 'Y', 'Y', CURDATE(), 'J24C', 'MXN', 232, NULL), " +
                    "('J24V3', '" + sFolio3 + "', '905', '905002', 'CA', 'A', 'Y', 'N', CURDATE(), 'J24C', 'MXN', 116, NULL)",
                "UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_FOLIODESTINO\" = '" + sFolio3 + "' WHERE \"Name\" = '" + sFolio + "'",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_CANTIDAD\", \"U_RENMEZO_CANTIDADAB\", \"U_RENMEZO_ESARTIREDONDEO\") VALUES " +
                    "('J24D2', '" + sFolio2 + "', 1, 'J24A', 2, 2, 'N'), ('J24D3', '" + sFolio3 + "', 1, 'J24A', 1, 1, 'N')",
                "DELETE FROM \"@RENMEZO_01FACTURA\" WHERE \"U_RENMEZO_FOLIOVENTA\" LIKE '905%'", "INSERT INTO \"@RENMEZO_01FACTURA\" (\"U_RENMEZO_FOLIOVENTA\", \"U_RENMEZO_NOMBRE\") VALUES ('" + sFolio3 + "', 'Cliente refacturado')",
                "DELETE FROM \"OINV\" WHERE \"DocEntry\" = 9241", "INSERT INTO \"OINV\" (\"DocEntry\", \"NumAtCard\", \"U_RENMEZO_01RETAILONE\", \"DocStatus\", \"PaidSum\", \"DocTotal\", \"DocCur\", \"PaidToDate\") " +
                    "VALUES (9241, '" + sFolio2 + "', 'Y', 'O', 0, 232, 'MXN', 50)",
                "DELETE FROM \"RCT2\" WHERE \"DocNum\" = 9242", "INSERT INTO \"RCT2\" (\"DocEntry\", \"DocNum\", \"InvType\") VALUES (9241, 9242, '13')",
                "DELETE FROM \"ORCT\" WHERE \"DocEntry\" = 9242", "INSERT INTO \"ORCT\" (\"DocEntry\", \"U_RENMEZO_01FOLIORETAIL1\") VALUES (9242, '" + sFolio2 + "')",
                "DELETE FROM \"@RENMEZO_01NUMEROLOTE\" WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio2 + "'",
                "INSERT INTO \"@RENMEZO_01NUMEROLOTE\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_NUMEROPARTIDA\", \"U_RENMEZO_NUMEROLOTE\", \"U_RENMEZO_NUMEROLINEA\") VALUES ('" + sFolio2 + "', 'J24A', 1, 'J24L1', 0)",
                "DELETE FROM \"OBTN\" WHERE \"ItemCode\" = 'J24A'", "INSERT INTO \"OBTN\" (\"ItemCode\", \"DistNumber\", \"MnfSerial\") VALUES ('J24A', 'J24L1', '24 47 3807 4000123')");

            // The open balance is DocTotal minus PaidToDate: 232 - 50 = 182. Parsing with the
            // invariant culture reads the decimal point the same way on any machine culture.
            Assert.Equal(182, double.Parse(Servicio.Llamar("ObtenerSaldoFactura", ("sFolio", sFolio2), ("bFacturaCredito", false), ("sFolioUltimaDevolucion", ""), ("sSucursal", "905"))
                .Texto("ObtenerSaldoFacturaResult"), System.Globalization.CultureInfo.InvariantCulture));
            // A folio with no invoice gives error 27979 instead of a balance.
            Assert.Equal("27979", Servicio.Llamar("ObtenerSaldoFactura", ("sFolio", "905002CA999999"), ("bFacturaCredito", false), ("sFolioUltimaDevolucion", ""), ("sSucursal", "905")).Texto("sError"));
            // factura abierta sin pagos = 2
            Assert.Equal("2", Servicio.Llamar("ValidarFacturaReservaCredito", ("sFolioCredito", sFolio2), ("sSucursal", "905")).Texto("ValidarFacturaReservaCreditoResult"));
            Assert.Equal("true", Servicio.Llamar("ValidarCondicionPago", ("sFolio", sFolio2), ("sSucursal", "905")).Texto("ValidarCondicionPagoResult"));
            var oPedimento = Servicio.Llamar("ObtenerPedimentoEnBaseALotesArticulosDevolucion", ("sPedimento", ""), ("sSucursal", "905"), ("sFolio", sFolio2), ("sNumeroArticulo", "J24A"), ("iPartida", 1));
            Assert.Equal("24 47 3807 4000123", oPedimento.Texto("sPedimento"));
            Assert.Equal("true", Servicio.Llamar("ValidarFacturaReservaParaPedimentoBasadoEnLotes", ("bAplicaDocumento", false), ("sSucursal", "905"), ("sFolio", sFolio2)).Texto("bAplicaDocumento"));
            // Folio 1 is passed, not folio 3, so the re-invoice is reached through FOLIODESTINO.
            // The other parameters are left empty or zero.
            var oRefactura = Servicio.Llamar("RegresarDevolucionRefacturacion", ("sFolio", sFolio), ("sDescuentoPorcentaje", ""), ("sMoneda", ""), ("sTipoCambio", ""), ("sDateFecha", ""),
                ("sEstacionOrigen", ""), ("dTotalADevolver", 0), ("sTipoSubdocumento", ""), ("dPorcentaje1Percepcion", 0), ("dPorcentaje2Percepcion", 0), ("dDescuentoPorcentaje", 0),
                ("sTipoVenta", ""), ("bHayPartidasNegativas", false), ("sTabla", "Detalle"), ("sSucursal", "905"));
            Assert.Equal("true", oRefactura.Texto("bEsRefacturacion"));
            // 116 is the TOTALNETO of folio 3, not the 232 of the original sale.
            Assert.Equal("116", oRefactura.Texto("dTotalADevolver"));
            Assert.Contains("Cliente refacturado", oRefactura.ToString());
            // The pending quantity of 2 matches folio 2's single detail line of 2 units.
            Assert.Contains("<CantidadPendiente>2", Servicio.Llamar("RegresarDetalleDevolucionEnRegeneracion", ("sCodigoImpuesto", "IVA"), ("dTasaImpuesto", 16), ("bEsFacturaReserva", true),
                ("sFolioCaja", sFolio2), ("sSucursal", "905")).ToString());

            // flujo: venta sin factura = 1, folio desconocido = 0638, cantidades distintas = 4, la venta facturada pasa
            Func<string, double, System.Xml.Linq.XElement> Flujo = (f, d) => Servicio.Llamar("ValidarFlujoDevolucion", ("sFolio", f), ("bCancelacion", false), ("bVentaCredito", false),
                ("bFacturaReserva", false), ("bFacturaPagada", false), ("dCantidadArticulos", d), ("sSucursal", "905"));
            // Folio 1 keeps its FACTURA flag at N, which gives code 1.
            Assert.Equal("1", Flujo(sFolio, 2).Texto("sError"));
            Assert.Equal("0638", Flujo("905002CA999999", 2).Texto("sError"));
            // Three articles against the two sold on folio 2 give code 4, while asking for exactly
            // 2 passes.
            Assert.Equal("4", Flujo(sFolio2, 3).Texto("sError"));
            Assert.Equal("true", Flujo(sFolio2, 2).Texto("ValidarFlujoDevolucionResult"));
        }
    }
}
