/*
 * Seeds one customer's receivables for a single month and checks the sales-history service three
 * ways: the document list with its balances, the per-item totals, and the lines of one invoice
 * looked up by its external folio. PrepararDatos deletes and then reinserts every row it needs, so
 * each test starts from the same state however often it runs. Historico fixes the customer,
 * branch, date window and every translation label, so the document-type strings asserted later are
 * exactly the labels passed in. A second test runs the same call inside BaseDatos.SinTabla for the
 * contacts table to check the error path.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Histórico de venta del cliente (documentos, artículos y detalle de una factura)
    /// </summary>
    public class HistoricoVentaClienteTests
    {
        // Cliente CJ40 en mayo de 2024: factura 96001 (vencida, J40A 2 y J40B 1), nota de crédito 96003 (J40A 1), cobro por transferencia 96004,
        // anticipo 96005; la factura 96002 de junio queda fuera del periodo
        private static void PrepararDatos()
        {
            // Each table is cleared by the same key it is then seeded with, so reruns never hit
            // duplicate keys. The sales row's Code equals invoice 96001's NumAtCard, and that link
            // is what lets the invoice-detail call find the invoice by folio.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'CJ40'",
                "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"Balance\", \"CreditLine\", \"CntctPrsn\", \"PymCode\") VALUES ('CJ40', 'Cliente J40', 250, 1000, 'Ana', 'J40EF')",
                "DELETE FROM \"OCPR\" WHERE \"CardCode\" = 'CJ40'", "INSERT INTO \"OCPR\" (\"CardCode\", \"Name\", \"FirstName\", \"LastName\", \"Tel1\", \"E_MailL\") VALUES ('CJ40', 'Ana', 'Ana', 'Lopez', '5550040', 'ana@j40.mx')",
                "DELETE FROM \"OPYM\" WHERE \"PayMethCod\" = 'J40EF'", "INSERT INTO \"OPYM\" (\"PayMethCod\", \"Descript\") VALUES ('J40EF', 'Efectivo J40')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"U_RENMEZO_CLIENTE\" = 'CJ40'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_FECHA\") VALUES ('960002CR000001', '960002CR000001', 'CJ40', '2024-05-10')",
                "DELETE FROM \"OINV\" WHERE \"CardCode\" = 'CJ40'",
                "INSERT INTO \"OINV\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocDueDate\", \"DocStatus\", \"CANCELED\", \"CardCode\", \"NumAtCard\", \"DocCur\", \"DocTotal\", \"PaidToDate\") VALUES " +
                    "(96001, 96001, '2024-05-10', '2024-05-20', 'O', 'N', 'CJ40', '960002CR000001', 'MXN', 300, 100), (96002, 96002, '2024-06-15', '2024-06-30', 'C', 'N', 'CJ40', '960002CA000002', 'MXN', 80, 80)",
                "DELETE FROM \"INV1\" WHERE \"DocEntry\" IN (96001, 96002)",
                "INSERT INTO \"INV1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"LineTotal\") VALUES " +
                    "(96001, 0, 'J40A', 'Uno', 2, 200), (96001, 1, 'J40B', 'Dos', 1, 100), (96002, 0, 'J40A', 'Uno', 1, 80)",
                "DELETE FROM \"ORIN\" WHERE \"CardCode\" = 'CJ40'",
                "INSERT INTO \"ORIN\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocDueDate\", \"DocStatus\", \"CANCELED\", \"CardCode\", \"DocCur\", \"DocTotal\", \"PaidToDate\") VALUES " +
                    "(96003, 96003, '2024-05-12', '2024-05-12', 'O', 'N', 'CJ40', 'MXN', 50, 0)",
                "DELETE FROM \"RIN1\" WHERE \"DocEntry\" = 96003", "INSERT INTO \"RIN1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Quantity\", \"LineTotal\") VALUES (96003, 0, 'J40A', 1, 50)",
                "DELETE FROM \"ORCT\" WHERE \"CardCode\" = 'CJ40'",
                "INSERT INTO \"ORCT\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"DocCurr\", \"DocTotal\", \"Canceled\", \"PayNoDoc\", \"TrsfrSum\") VALUES (96004, 96004, '2024-05-15', 'CJ40', 'MXN', 100, 'N', 'N', 100)",
                "DELETE FROM \"ODPI\" WHERE \"CardCode\" = 'CJ40'",
                "INSERT INTO \"ODPI\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CANCELED\", \"CardCode\", \"DocCur\", \"DocTotal\", \"PaidToDate\") VALUES (96005, 96005, '2024-05-20', 'N', 'CJ40', 'MXN', 40, 40)",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J40A', 'J40B')", "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\") VALUES ('J40A', 'Uno'), ('J40B', 'Dos')");
        }

        /// <summary>
        /// The window covers one month only, which is why invoice 96002, dated in the following
        /// month, must not appear among the documents or the item totals.
        /// </summary>
        private static XElement Historico() => Servicio.Llamar("RegresarHistoricoVentaCliente", ("sCliente", "CJ40"), ("sSucursal", "960"),
            ("sTablaEncabezado", "Facturas"), ("sTablaDetDoc", "Detalle"), ("fechaDesde", new DateTime(2024, 5, 1)), ("fechaHasta", new DateTime(2024, 5, 31)),
            ("sTraduccionFactura", "Factura"), ("sTraduccionEfectivo", "Efectivo"), ("sTraduccionCheque", "Cheque"), ("sTraduccionTransferencia", "Transferencia"),
            ("sTraduccionFacturaAnticipo", "Anticipo"), ("sTraduccionFacturaBase", "Base"), ("sTraduccionPagosACuenta", "Pago a cuenta"), ("sTraduccionNotaCredito", "Nota de crédito"));

        [Fact]
        public void HistoricoDelClienteEnElPeriodo()
        {
            PrepararDatos();
            // Traced with the seed data: 300 for invoice 96001 less 50 for credit note 96003 gives
            // the 250 asserted next. The other invoice is closed and falls outside the window.
            var oHistorico = Historico();
            // encabezado: saldo vencido = facturas vencidas abiertas menos notas de crédito vencidas abiertas
            Assert.Equal(new[] { "250.000000" }, Valores(oHistorico, "SaldoVencido"));
            // saldo pendiente: lo que falta por pagar de las facturas menos lo que falta por aplicar de las notas de crédito
            BaseDatos.Ejecutar("UPDATE \"ORIN\" SET \"PaidToDate\" = 20 WHERE \"DocEntry\" = 96003");
            // The history is requested again because oHistorico was read before the credit note's
            // paid amount changed. Traced: the invoice owes 300 − 100 = 200, the credit note has
            // 50 − 20 = 30 left, and 200 − 30 = 170.
            Assert.Equal(new[] { "170.000000" }, Valores(Historico(), "SaldoPendiente"));
            // The description reaches the header through the customer's PymCode, which matches the
            // seeded OPYM row. It is read under the element name Deescript.
            Assert.Equal(new[] { "Efectivo J40" }, Valores(oHistorico, "Deescript"));
            // There is one row per seeded document in the period, and the expected order matches
            // their dates. Each label is the translation Historico passed, and the receipt is
            // labelled Transferencia because its amount is in TrsfrSum.
            Assert.Equal(new[] { "Factura", "Nota de crédito", "Transferencia", "Anticipo" }, Valores(oHistorico, "TipoDocumento"));

            // The per-item summary uses the same customer, branch and window, but only the result
            // table name is given, with no translations.
            var oArticulos = Servicio.Llamar("RegresarHistoricoVentaDetalleArticulo", ("sCliente", "CJ40"), ("sSucursal", "960"), ("sTabla", "Articulos"),
                ("fechaDesde", new DateTime(2024, 5, 1)), ("fechaHasta", new DateTime(2024, 5, 31)));
            Assert.Equal(new[] { "J40A", "J40B" }, Valores(oArticulos, "Articulo"));
            // Traced: J40A is 200 invoiced minus 50 credited, giving 150, and J40B stays at 100.
            // The J40A line on the excluded invoice adds nothing.
            Assert.Equal(new[] { "150.000000", "100.000000" }, Valores(oArticulos, "Importe"));   // la nota de crédito resta

            // The folio is matched against the invoice's external reference (NumAtCard), not its
            // DocNum, so this resolves to invoice 96001 and its two lines.
            var oFactura = Servicio.Llamar("RegresarHistoricoVentaClienteFacturaDetalle", ("sFolioFactura", "960002CR000001"), ("sTabla", "Partidas"), ("sSucursal", "960"));
            Assert.Equal(new[] { "J40A", "J40B" }, Valores(oFactura, "Articulo"));
        }

        [Fact]
        public void HistoricoSinTablaDeContactosRegresaElCodigo()
        {
            PrepararDatos();
            // Inside BaseDatos.SinTabla for OCPR, the history call is expected to put an error
            // code in sError and return no document rows at all, rather than a partial list.
            BaseDatos.SinTabla("OCPR", () =>
            {
                var oRespuesta = Historico();
                Assert.Equal("271014", oRespuesta.Texto("sError"));
                Assert.Empty(Valores(oRespuesta, "TipoDocumento"));
            });
        }
    }
}
