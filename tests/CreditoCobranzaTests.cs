/*
 * Exercises customer credit, receivables and collection methods against one seeded customer, J25C,
 * and one credit sale of branch 908. PrepararCliente resets company settings (CINF version, OADM
 * currency and branches, RetailOne configuration). It then rebuilds the customer, the sale, its
 * open invoice 9251 with one partly paid installment, a collection detail, a cash payment line and
 * an unapplied incoming payment 9252. Its parameter sets the customer's additional credit days.
 * Tests then change single columns to move the customer or invoice between states. The
 * multi-branch test switches company settings and restores them in a finally block.
 */
using System;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Crédito de clientes, cuentas por cobrar y cobranza
    /// </summary>
    public class CreditoCobranzaTests
    {
        /// <summary>
        /// This folio is written into the sale's Name, the invoice's NumAtCard and the collection
        /// tables, so every lookup below can find it.
        /// </summary>
        private const string sFolio = "908002CR000001";

        /// <summary>
        /// Cliente J25C con límite 1000 y saldo 200, y una venta a crédito de la sucursal 908 con su factura abierta (vence hace 10 días)
        /// </summary>
        private static void PrepararCliente(int iDiasAdicionales)
        {
            // The customer has limit 1000, balance 200, open orders 300 and delivery balance 50.
            // The invoice has one installment of 200, with 80 paid, due ten days before today.
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (900000)",
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\", \"MainCurncy\", \"DispPosDeb\", \"SumDec\") VALUES ('N', 'MXN', 'Y', 2)",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_MAPEODIAADICRE\", \"U_RENMEZO_INCLUIRFACTSBO\", \"U_RENMEZO_FACTURAELECT\") VALUES ('1', '1', 'U_RENMEZO_DIASCREDADI', 'N', 'N')",
                "DELETE FROM \"OCRN\" WHERE \"CurrCode\" = 'MXN'", "INSERT INTO \"OCRN\" (\"CurrCode\", \"CurrName\", \"ChkName\") VALUES ('MXN', 'Peso', 'MXN')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '908'", "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\") VALUES ('908', 'Poniente')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'J25C'",
                "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"CreditLine\", \"Balance\", \"OrdersBal\", \"DNotesBal\", \"U_RENMEZO_DIASCREDADI\") VALUES ('J25C', 'Cliente J25', 1000, 200, 300, 50, " + iDiasAdicionales + ")",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '908%'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_ESTACION\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_MONEDA\", \"U_RENMEZO_TOTALNETO\", \"U_RENMEZO_COBROPARCIAL\") " +
                    "VALUES ('J25V1', '" + sFolio + "', '908', '908002', 'CR', 'A', 'J25C', '2026-03-02', 'MXN', 200, 'Y')",
                "DELETE FROM \"OINV\" WHERE \"DocEntry\" = 9251",
                "INSERT INTO \"OINV\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"CardCode\", \"DocStatus\", \"DocDueDate\", \"DocCur\", \"DocTotal\", \"U_RENMEZO_01RETAILONE\", \"DocSubType\", \"Installmnt\") " +
                    "VALUES (9251, 5251, '" + sFolio + "', 'J25C', 'O', '" + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + "', 'MXN', 200, 'Y', '--', 1)",
                "DELETE FROM \"INV6\" WHERE \"DocEntry\" = 9251",
                "INSERT INTO \"INV6\" (\"DocEntry\", \"ObjType\", \"InstlmntID\", \"Status\", \"InsTotal\", \"PaidToDate\", \"DueDate\") VALUES (9251, '13', 1, 'O', 200, 80, '" + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + "')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" IN ('" + sFolio + "', '5252')",
                "DELETE FROM \"@RENMEZO_01COBRANZADET\" WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio + "'", "INSERT INTO \"@RENMEZO_01COBRANZADET\" (\"Code\", \"U_RENMEZO_FOLIO\") VALUES ('J25K1', '" + sFolio + "')",
                "DELETE FROM \"@RENMEZO_01VENTACOBRO\" WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio + "'",
                "INSERT INTO \"@RENMEZO_01VENTACOBRO\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_CODIGOFP\", \"U_RENMEZO_MONTONETO\") VALUES ('J25P1', '" + sFolio + "', 1, 'EF', 80)",
                "DELETE FROM \"ORCT\" WHERE \"DocEntry\" = 9252",
                "INSERT INTO \"ORCT\" (\"DocEntry\", \"DocNum\", \"CardCode\", \"PayNoDoc\", \"OpenBal\", \"DocCurr\", \"DocDate\", \"U_RENMEZO_01FOLIORETAIL1\") VALUES (9252, 5252, 'J25C', 'Y', 40, 'MXN', CURDATE(), '908002CA000009')");
        }

        [Fact]
        public void CreditoDelClienteFacturasYCobranza()
        {
            PrepararCliente(30);
            // Balance 200 plus orders 300 stays under 1000, and 30 extra days cover the 10 overdue
            // days, so nothing blocks: 0.
            Assert.Equal("0", Servicio.Llamar("ValidarCondicionCredito", ("sCliente", "J25C"), ("sSucursal", "908"), ("bIncluirMontoPedidos", true),
                ("bIncluirMontoEntregas", false), ("bIncluirMontoAnticipos", false)).Texto("ValidarCondicionCreditoResult"));

            var oSaldo = Servicio.Llamar("RegresarSaldoCliente", ("sCodigoCliente", "J25C"), ("sCodigoSucursal", "908"), ("sDocumentoDestino", "EN"),
                ("bIncluirMontoPedidos", false), ("bIncluirMontoEntregas", false), ("bIncluirMontoAnticipos", false));
            // Without orders the balance is just 200. The available 750 equals the seeded limit
            // 1000 minus balance 200 minus delivery balance 50.
            Assert.Equal("200", oSaldo.Texto("RegresarSaldoClienteResult"));
            Assert.Equal("750", oSaldo.Texto("dCreditoDisponible"));
            // The invoice is open, so the result is 2.
            Assert.Equal("2", Servicio.Llamar("ValidarFacturaCreditoAbierta", ("sFolioCredito", sFolio), ("sSucursal", "908")).Texto("ValidarFacturaCreditoAbiertaResult"));

            var oFacturas = Servicio.Llamar("RegresarFacturasCredito", ("sCliente", "J25C"), ("sSucursal", "908"), ("sTabla", "Facturas"), ("sConsulta", ""));
            Assert.Contains("<FolioRetailOne>" + sFolio + "</FolioRetailOne>", oFacturas.ToString());
            // Installment 200 minus the 80 paid leaves 120.
            Assert.Contains("<Saldo>120", oFacturas.ToString());
            // una venta de contado pagada contra entrega en una ruta finalizada se lista hasta que su cobro queda en control de folios (CC)
            string sHoy = DateTime.Today.ToString("yyyy-MM-dd");
            // Seeds a cash sale (CA) paid on delivery, its open invoice 9253 due today, and a
            // finished route (FI) that carries it. Any control row for folio '9253' is removed so
            // the invoice starts without one.
            BaseDatos.Ejecutar(
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_MONEDA\", \"U_RENMEZO_PAGOCONTRAENT\") " +
                    "VALUES ('J25V2', '908002CA000002', '908', 'CA', 'A', 'J25C', 'MXN', 'Y')",
                "DELETE FROM \"OINV\" WHERE \"DocEntry\" = 9253", "DELETE FROM \"INV6\" WHERE \"DocEntry\" = 9253",
                "INSERT INTO \"OINV\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"CardCode\", \"DocStatus\", \"DocDueDate\", \"DocCur\", \"DocTotal\", \"U_RENMEZO_01RETAILONE\", \"DocSubType\", \"Installmnt\") " +
                    "VALUES (9253, 5253, '908002CA000002', 'J25C', 'O', '" + sHoy + "', 'MXN', 50, 'Y', '--', 1)",
                "INSERT INTO \"INV6\" (\"DocEntry\", \"ObjType\", \"InstlmntID\", \"Status\", \"InsTotal\", \"PaidToDate\", \"DueDate\") VALUES (9253, '13', 1, 'O', 50, 0, '" + sHoy + "')",
                "DELETE FROM \"@RENMEZO_01RUTA\" WHERE \"Name\" = 'J25R1'", "INSERT INTO \"@RENMEZO_01RUTA\" (\"Name\", \"U_RENMEZO_ESTADO\") VALUES ('J25R1', 'FI')",
                "DELETE FROM \"@RENMEZO_01RUTADOCUMENTO\" WHERE \"U_RENMEZO_FOLIORUTA\" = 'J25R1'",
                "INSERT INTO \"@RENMEZO_01RUTADOCUMENTO\" (\"U_RENMEZO_FOLIORUTA\", \"U_RENMEZO_FOLIOVENTA\", \"U_RENMEZO_TIPOENTREGA\") VALUES ('J25R1', '908002CA000002', 'T')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '9253'");
            // Queried again after each change, because the listing depends on
            // @RENMEZO_01CONTROLFOLIO.
            System.Func<string> FacturasCredito = () => Servicio.Llamar("RegresarFacturasCredito", ("sCliente", "J25C"), ("sSucursal", "908"), ("sTabla", "Facturas"), ("sConsulta", "")).ToString();
            Assert.Contains("<DocEntry>9253</DocEntry>", FacturasCredito());
            // The control row uses the invoice's DocEntry as text for its folio, with type CC.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('J25F9', 'J25F9', '9253', 'CC')");
            Assert.DoesNotContain("<DocEntry>9253</DocEntry>", FacturasCredito());
            // The seeded credit sale has U_RENMEZO_COBROPARCIAL set to Y and shows up in this
            // list.
            Assert.Contains("<FolioRetailOne>" + sFolio + "</FolioRetailOne>", Servicio.Llamar("RegresarFacturasCobroParcial", ("sSucursal", "908"), ("sTabla", "Facturas")).ToString());
            Assert.Contains("<Folio>" + sFolio + "</Folio>", Servicio.Llamar("RegresarCobranzas", ("sCliente", "J25C"), ("sFolio", sFolio), ("sFechaDesde", ""), ("sFechaHasta", ""),
                ("sSucursal", "908"), ("sTabla", "Cobranza"), ("sConsulta", "")).ToString());
            // sin folio la cobranza se busca por el rango de fechas de la venta (2 de marzo de 2026)
            System.Func<string, string, string> CobranzaPorFechas = (d, h) => Servicio.Llamar("RegresarCobranzas", ("sCliente", "J25C"), ("sFolio", ""), ("sFechaDesde", d),
                ("sFechaHasta", h), ("sSucursal", "908"), ("sTabla", "Cobranza"), ("sConsulta", "")).ToString();
            // The bounds are yyyyMMdd and inclusive of the sale day; the April range must leave
            // the sale out.
            Assert.Contains("<Folio>" + sFolio + "</Folio>", CobranzaPorFechas("20260301", "20260331"));
            Assert.DoesNotContain(sFolio, CobranzaPorFechas("20260401", "20260430"));
            // This is the single cash (EF) line of 80 seeded for the sale.
            Assert.Contains("<MontoNeto>80", Servicio.Llamar("RegresarPagosVentaCobro", ("sFolio", sFolio), ("sSucursal", "908"), ("sTabla", "Pagos"), ("sConsulta", "")).ToString());
            // Payment 9252, made without documents and with 40 still open, is listed for J25C in
            // MXN.
            Assert.Contains("<DocumentoSBO>9252</DocumentoSBO>", Servicio.Llamar("RegresarNotasCredito", ("sSucursal", "908"), ("sTabla", "Notas"), ("sCodigoSocio", "J25C"),
                ("sMonedaOperacion", "MXN"), ("sMonedaPrincipal", "MXN"), ("sNotasSeleccionadas", ""), ("sPagosSeleccionados", ""), ("sPrueba", ""),
                ("sTraduccionNotaCredito", "Nota"), ("sTraduccionConjuncionDe", "de"), ("sTraduccionPagoACuenta", "Pago a cuenta"), ("sTipoDocumento", ""),
                ("bConfiguracionBusqueda", false), ("sFiltro", "")).ToString());
        }

        [Fact]
        public void SaldoConPedidosYSucursalesSAP()
        {
            // los pedidos abiertos suben el saldo y bajan el crédito disponible: 1000 - (200 + 300)
            PrepararCliente(30);
            // Here the destination document is FA and open orders are included.
            var oSaldo = Servicio.Llamar("RegresarSaldoCliente", ("sCodigoCliente", "J25C"), ("sCodigoSucursal", "908"), ("sDocumentoDestino", "FA"),
                ("bIncluirMontoPedidos", true), ("bIncluirMontoEntregas", false), ("bIncluirMontoAnticipos", false));
            Assert.Equal(("500", "500"), (oSaldo.Texto("RegresarSaldoClienteResult"), oSaldo.Texto("dCreditoDisponible")));

            // con varias sucursales SAP (9.1+), la sucursal 908 es el branch 3: sus facturas se listan; el pago del branch 4 no
            BaseDatos.Ejecutar("UPDATE \"CINF\" SET \"Version\" = 910000", "UPDATE \"OADM\" SET \"MltpBrnchs\" = 'Y'",
                "UPDATE \"@RENMEZO_01SUCURSAL\" SET \"U_RENMEZO_FILIAL\" = '3' WHERE \"Code\" = '908'",
                "UPDATE \"OINV\" SET \"BPLId\" = 3 WHERE \"DocEntry\" = 9251", "UPDATE \"ORCT\" SET \"BPLId\" = 4 WHERE \"DocEntry\" = 9252");
            try
            {
                Assert.Contains("<FolioRetailOne>" + sFolio + "</FolioRetailOne>",
                    Servicio.Llamar("RegresarFacturasCredito", ("sCliente", "J25C"), ("sSucursal", "908"), ("sTabla", "Facturas"), ("sConsulta", "")).ToString());
                var oNotas = Servicio.Llamar("RegresarNotasCredito", ("sSucursal", "908"), ("sTabla", "Notas"), ("sCodigoSocio", "J25C"),
                    ("sMonedaOperacion", "MXN"), ("sMonedaPrincipal", "MXN"), ("sNotasSeleccionadas", ""), ("sPagosSeleccionados", ""), ("sPrueba", ""),
                    ("sTraduccionNotaCredito", "Nota"), ("sTraduccionConjuncionDe", "de"), ("sTraduccionPagoACuenta", "Pago a cuenta"), ("sTipoDocumento", ""),
                    ("bConfiguracionBusqueda", false), ("sFiltro", ""));
                // The query must finish with no error under branch filtering before the missing
                // 9252 means anything.
                Assert.Equal("", oNotas.Texto("sError"));
                Assert.DoesNotContain("<DocumentoSBO>9252</DocumentoSBO>", oNotas.ToString());
            }
            finally
            {
                // Restores single-branch settings even when an assertion fails, for tests that
                // never reseed CINF and OADM.
                BaseDatos.Ejecutar("UPDATE \"CINF\" SET \"Version\" = 900000", "UPDATE \"OADM\" SET \"MltpBrnchs\" = 'N'");
            }
        }

        /// <summary>
        /// Result code of the credit check for J25C, with only the orders flag varying.
        /// </summary>
        private static string CondicionCredito(bool bIncluirPedidos) => Servicio.Llamar("ValidarCondicionCredito", ("sCliente", "J25C"), ("sSucursal", "908"),
            ("bIncluirMontoPedidos", bIncluirPedidos), ("bIncluirMontoEntregas", false), ("bIncluirMontoAnticipos", false)).Texto("ValidarCondicionCreditoResult");

        [Fact]
        public void CondicionCreditoBloqueoVencidasYDiasAdicionales()
        {
            // vencida hace 10 días con 5 días adicionales = 2; los pedidos abiertos (900) agotan el límite = 1; ambos = 3
            PrepararCliente(5);
            // Five extra days don't cover ten overdue days, and without orders 200 stays under the
            // limit: 2.
            Assert.Equal("2", CondicionCredito(false));
            BaseDatos.Ejecutar("UPDATE \"OCRD\" SET \"OrdersBal\" = 900 WHERE \"CardCode\" = 'J25C'");
            // Orders 900 plus balance 200 make 1100, which exceeds 1000 while the invoice is still
            // overdue: 3.
            Assert.Equal("3", CondicionCredito(true));
            BaseDatos.Ejecutar("UPDATE \"OCRD\" SET \"U_RENMEZO_DIASCREDADI\" = 30 WHERE \"CardCode\" = 'J25C'");
            // Thirty extra days clear the overdue condition, leaving only the exceeded limit: 1.
            Assert.Equal("1", CondicionCredito(true));
            // Without orders, 200 stays under the limit and nothing is overdue: 0.
            Assert.Equal("0", CondicionCredito(false));
        }

        [Fact]
        public void FacturaCreditoAbiertaCerradaInexistenteYEntrega()
        {
            PrepararCliente(30);
            // An unknown folio gives 0 with error 27957.
            var oNoExiste = Servicio.Llamar("ValidarFacturaCreditoAbierta", ("sFolioCredito", "908002CR999999"), ("sSucursal", "908"));
            Assert.Equal(("0", "27957"), (oNoExiste.Texto("ValidarFacturaCreditoAbiertaResult"), oNoExiste.Texto("sError")));
            BaseDatos.Ejecutar("UPDATE \"OINV\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 9251");
            var oCerrada = Servicio.Llamar("ValidarFacturaCreditoAbierta", ("sFolioCredito", sFolio), ("sSucursal", "908"));
            // A closed invoice gives 1 with error 27958.
            Assert.Equal(("1", "27958"), (oCerrada.Texto("ValidarFacturaCreditoAbiertaResult"), oCerrada.Texto("sError")));
            // los folios de entrega (ED) se buscan en las entregas (ODLN)
            BaseDatos.Ejecutar("DELETE FROM \"ODLN\" WHERE \"DocEntry\" = 9253", "INSERT INTO \"ODLN\" (\"DocEntry\", \"NumAtCard\", \"DocStatus\") VALUES (9253, '908002ED000001', 'O')");
            // Delivery 9253 is open, so the ED folio classifies as 2, like an open invoice.
            Assert.Equal("2", Servicio.Llamar("ValidarFacturaCreditoAbierta", ("sFolioCredito", "908002ED000001"), ("sSucursal", "908")).Texto("ValidarFacturaCreditoAbiertaResult"));
        }
    }
}
