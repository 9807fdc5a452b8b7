/*
 * Tests receiving supplier purchase orders and reserve invoices at branch 920, and the reports of
 * differences between scanned and open quantities. PrepararDatos rebuilds every fixture on each
 * run. It sets up order 92001 with an open J20A line (5) and a closed J20B line, order 92002
 * blocked in folio control, and order 92003 for warehouse A921, tied to the Retail One purchase
 * F921OC1 in currency U20. It also adds reserve invoice 92011 with J20B (2). Expense rows exist
 * only on 92002 and 92012, so expenses read from the wrong document would show 99. Each sDatos
 * argument is a SELECT on DUMMY returning (line, quantity) pairs for lines already received at the
 * register.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Recepción de órdenes de compra y facturas de reserva de proveedor, y diferencias de cantidades
    /// </summary>
    public class RecepcionComprasTests
    {
        // Sucursal 920 (almacén A920), proveedor PJ20: orden 92001 (J20A abierta, J20B cerrada), orden 92002 bloqueada en control de folios,
        // factura de reserva 92011, y la orden 92003 de la sucursal 921 (compra Retail One F921OC1)
        private static void PrepararDatos()
        {
            // Whole-table deletes on OADM and CINF. This sets MltpBrnchs 'N', unlike
            // PreliminaresDevolucionTests. The U20 rate is dated CURDATE(), so it is "today's"
            // rate whenever the test runs.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\", \"MltpBrnchs\") VALUES ('MXN', 'N')",
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"OCRN\" WHERE \"CurrCode\" = 'MXN'", "INSERT INTO \"OCRN\" (\"CurrCode\", \"CurrName\") VALUES ('MXN', 'Peso')",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" = '920'", "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"Name\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\") VALUES ('920', '920', 'A920', 'Y')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'PJ20'", "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"VatGroup\") VALUES ('PJ20', 'Proveedor J20', 'IVA16')",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J20A', 'J20B')",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"CodeBars\", \"VATLiable\") VALUES ('J20A', 'Uno', '750A', 'Y'), ('J20B', 'Dos', '750B', 'Y')",
                "DELETE FROM \"OSLP\" WHERE \"SlpCode\" = 920", "INSERT INTO \"OSLP\" (\"SlpCode\", \"SlpName\") VALUES (920, 'Compras J20')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" IN ('92002', 'F921OC1')",
                "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('92002', '92002', '92002', 'OC')",
                "DELETE FROM \"OPOR\" WHERE \"DocEntry\" IN (92001, 92002, 92003)",
                "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocStatus\", \"Confirmed\", \"CardCode\", \"NumAtCard\", \"DocCur\", \"DocTotal\", \"U_RENMEZO_01RETAILONE\", \"SlpCode\") VALUES " +
                    "(92001, 92001, '2024-01-10', 'O', 'Y', 'PJ20', NULL, 'MXN', 116, 'N', 920), (92002, 92002, '2024-01-11', 'O', 'Y', 'PJ20', NULL, 'MXN', 50, 'N', 920), " +
                    "(92003, 92003, '2024-01-12', 'O', 'Y', 'PJ20', 'F921OC1', 'MXN', 80, 'Y', 920)",
                "DELETE FROM \"POR1\" WHERE \"DocEntry\" IN (92001, 92002, 92003)",
                "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"OpenQty\", \"Price\", \"PriceBefDi\", \"PriceAfVAT\", \"WhsCode\", \"LineStatus\") VALUES " +
                    "(92001, 0, 'J20A', 'Uno', 5, 5, 10, 10, 11.6, 'A920', 'O'), (92001, 1, 'J20B', 'Dos', 2, 0, 20, 20, 23.2, 'A920', 'C'), " +
                    "(92002, 0, 'J20A', 'Uno', 1, 1, 10, 10, 11.6, 'A920', 'O'), (92003, 0, 'J20A', 'Uno', 8, 8, 10, 10, 11.6, 'A921', 'O')",
                "DELETE FROM \"POR3\" WHERE \"DocEntry\" IN (92001, 92002)", "INSERT INTO \"POR3\" (\"DocEntry\", \"ExpnsCode\", \"LineTotal\") VALUES (92002, 1, 99)",
                "DELETE FROM \"PCH3\" WHERE \"DocEntry\" IN (92011, 92012)", "INSERT INTO \"PCH3\" (\"DocEntry\", \"ExpnsCode\", \"LineTotal\") VALUES (92012, 1, 99)",
                "DELETE FROM \"OPCH\" WHERE \"DocEntry\" IN (92011, 92012)",
                "INSERT INTO \"OPCH\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"DocCur\", \"DocTotal\", \"isIns\", \"InvntSttus\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(92011, 92011, '2024-01-13', 'PJ20', 'MXN', 46.4, 'Y', 'O', 'N'), (92012, 92012, '2024-01-14', 'PJ20B', 'MXN', 9, 'Y', 'O', 'N')",
                "DELETE FROM \"PCH1\" WHERE \"DocEntry\" = 92011",
                "INSERT INTO \"PCH1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"OpenQty\", \"OpenInvQty\", \"Price\", \"PriceBefDi\", \"PriceAfVAT\", \"WhsCode\") VALUES " +
                    "(92011, 0, 'J20B', 'Dos', 2, 2, 2, 20, 20, 23.2, 'A920')",
                "DELETE FROM \"@RENMEZO_01COMPRA\" WHERE \"Name\" = 'F921OC1'",
                "INSERT INTO \"@RENMEZO_01COMPRA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_AUTORIZADO\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_DOCDESTINO\", \"U_RENMEZO_PROVEEDOR\") VALUES " +
                    "('F921OC1', 'F921OC1', '921', 'OC', 'Y', '2024-01-12', 'FP', 'PJ20')",
                "DELETE FROM \"@RENMEZO_01COMPRADETALLE\" WHERE \"U_RENMEZO_FOLIO\" = 'F921OC1'",
                "INSERT INTO \"@RENMEZO_01COMPRADETALLE\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_CANTIDAD\", \"U_RENMEZO_CANTIDADAB\", \"U_RENMEZO_PNCD\", \"U_RENMEZO_IMPUESTO\", \"U_RENMEZO_MONEDA\") VALUES " +
                    "('F921OC1-0', 'F921OC1-0', 'F921OC1', 0, 'J20A', 8, 8, 11.6, 12.8, 'U20')",
                "DELETE FROM \"ORTT\" WHERE \"Currency\" = 'U20'", "INSERT INTO \"ORTT\" (\"RateDate\", \"Currency\", \"Rate\") VALUES (CURDATE(), 'U20', 17.5)");
        }

        [Fact]
        public void OrdenesAbiertasDeLaSucursalYSusPartidas()
        {
            PrepararDatos();

            // Without other branches, only 92001 is listed. 92002 is held back by folio control,
            // and 92003 is for another branch's warehouse.
            var oOrdenes = Servicio.Llamar("ObtenerOrdenesCompraProveedor", ("sProveedor", "PJ20"), ("bIncluirOtrasSucursales", false), ("sSucursal", "920"),
                ("sTraduccionFacturaProveedor", "Factura"), ("sTraduccionEntradaProveedor", "Entrada"));
            Assert.Equal(new[] { "92001" }, Valores(oOrdenes, "Folio"));

            // Only the open J20A line is returned, with its open quantity of 5. The closed J20B
            // line is dropped.
            var oOrden = Servicio.Llamar("ObtenerOrdenCompra", ("sNumeroDocumento", "92001"), ("bEsOtraSucursal", false), ("sSucursal", "920"));
            Assert.Equal(new[] { "J20A" }, Valores(oOrden, "NumeroArticulo"));
            Assert.Equal(new[] { "5.000000" }, Valores(oOrden, "CantidadAbierta"));

            // This method takes the document number as a long (92001L), while the other methods
            // take it as a string.
            Assert.Equal(new[] { "J20A" }, Valores(Servicio.Llamar("RegresarOrdenCompra", ("lNumeroDocumento", 92001L), ("sSucursal", "920"), ("sTabla", "Orden")), "NumeroArticulo"));
            // la partida trae los gastos de su propia orden, no los de otra
            var oPartida = Servicio.Llamar("RecuperarPartidaRecepcionadaCentral", ("sNumeroDocumento", "92001"), ("sPartidaBase", "0"), ("sSucursal", "920"));
            Assert.Equal(new[] { "Uno" }, Valores(oPartida, "Descripcion"));
            // GastosBruto is parsed and rounded, so number formatting does not matter. 92001 has
            // no POR3 rows, so 0 shows that expenses from 92002 (99) were not pulled in.
            Assert.Equal(new[] { "0" }, Valores(oPartida, "GastosBruto").Select(v => decimal.Parse(v).ToString("0")));
        }

        [Fact]
        public void PartidasCentralesArticuloAjenoSinSaldoYYaRecibido()
        {
            PrepararDatos();
            PartidasAbiertas("RecuperarPartidasCentrales", "J20Z", "SELECT 9, 9 FROM DUMMY", "15255\uF053J20Z", new string[0]);
            // The J20B line is closed with OpenQty 0, so the call gives 15256.
            PartidasAbiertas("RecuperarPartidasCentrales", "J20B", "SELECT 9, 9 FROM DUMMY", "15256\uF053J20B", new string[0]);
            // sDatos: las partidas ya recibidas en la caja, que se restan de las abiertas
            PartidasAbiertas("RecuperarPartidasCentrales", "J20A", "SELECT 0, 5 FROM DUMMY", "15256\uF053J20A", new string[0]);
            PartidasAbiertas("RecuperarPartidasCentrales", "J20A", "SELECT 0, 2 FROM DUMMY", "", new[] { "0" });
            // Invoice 92011 has only J20B, so asking for J20A gives 271011.
            PartidasAbiertas("RecuperarPartidasCentralesFacturaReserva", "J20A", "SELECT 9, 9 FROM DUMMY", "271011\uF053J20A", new string[0]);
            PartidasAbiertas("RecuperarPartidasCentralesFacturaReserva", "J20B", "SELECT 9, 9 FROM DUMMY", "", new[] { "0" });
        }

        private static void PartidasAbiertas(string sMetodo, string sArticulo, string sDatos, string sErrorEsperado, string[] partidas)
        {
            // The document is chosen by the method name: names ending in "Reserva" use invoice
            // 92011, and all others use order 92001.
            var oRespuesta = Servicio.Llamar(sMetodo, ("sNumeroDocumento", sMetodo.EndsWith("Reserva") ? "92011" : "92001"), ("sNumeroArticulo", sArticulo), ("sDatos", sDatos), ("sSucursal", "920"));
            Assert.Equal(sErrorEsperado, oRespuesta.Texto("sError"));
            // An empty array is expected whenever an error code is expected.
            Assert.Equal(partidas, Valores(oRespuesta, "PartidaBase"));
        }

        [Fact]
        public void DiferenciasDeOrdenYFacturaReserva()
        {
            PrepararDatos();
            var oDiferencias = Servicio.Llamar("ValidarDiferenciasOrdenCompra", ("sNumeroDocumento", "92001"), ("bOrdenCompraOtraSucursal", false), ("sDatos", "SELECT 0, 3 FROM DUMMY"), ("sSucursal", "920"));
            Assert.Equal(new[] { "5.000000" }, Valores(oDiferencias, "Cantidad"));
            oDiferencias = Servicio.Llamar("ValidarDiferenciasOrdenCompra", ("sNumeroDocumento", "92001"), ("bOrdenCompraOtraSucursal", false), ("sDatos", "SELECT 0, 5 FROM DUMMY"), ("sSucursal", "920"));
            Assert.Empty(Valores(oDiferencias, "Cantidad"));

            var oEscaneo = Servicio.Llamar("RegresarDiferenciasOrdenCompra", ("sNumeroDocumento", "92001"), ("bOrdenCompraOtraSucursal", false),
                ("sPartida", new[] { "0", "1" }), ("sCantidad", new[] { "3", "1" }), ("sSucursal", "920"));
            Assert.Equal(new[] { "750A", "750B" }, Valores(oEscaneo, "CodigoBarras"));
            Assert.Equal(new[] { "3", "1" }, Valores(oEscaneo, "CantidadEscaneada"));

            // Only 92011 is listed, because 92012 belongs to PJ20B.
            Assert.Equal(new[] { "92011" }, Valores(Servicio.Llamar("ObtenerFacturasReservaProveedor", ("sProveedor", "PJ20"), ("sSucursal", "920")), "Folio"));
            Assert.Equal(new[] { "J20B" }, Valores(Servicio.Llamar("ObtenerFacturaReservaProveedor", ("sNumeroDocumento", "92011"), ("sSucursal", "920")), "NumeroArticulo"));
            // GastosBruto is 0 because the PCH3 row belongs to 92012, not 92011.
            var oPartidaFP = Servicio.Llamar("RecuperarPartidaRecepcionadaCentralFP", ("sNumeroDocumento", "92011"), ("sPartidaBase", "0"), ("sSucursal", "920"));
            Assert.Equal(new[] { "J20B" }, Valores(oPartidaFP, "NumeroArticulo"));
            Assert.Equal(new[] { "0" }, Valores(oPartidaFP, "GastosBruto").Select(v => decimal.Parse(v).ToString("0")));
            // Scanning 1 of 2 leaves a difference, reported as the invoice quantity 2.000000.
            Assert.Equal(new[] { "2.000000" }, Valores(Servicio.Llamar("ValidarDiferenciasFacturaReservaProveedor", ("sNumeroDocumento", "92011"), ("sDatos", "SELECT 0, 1 FROM DUMMY"), ("sSucursal", "920")), "Cantidad"));
            Assert.Equal(new[] { "1" }, Valores(Servicio.Llamar("RegresarDiferenciasFacturaReservaProveedor", ("sNumeroDocumento", "92011"),
                ("sPartida", new[] { "0" }), ("sCantidad", new[] { "1" }), ("sSucursal", "920")), "CantidadEscaneada"));
        }

        [Fact]
        public void CompraDeOtraSucursal()
        {
            PrepararDatos();
            var oOrdenes = Servicio.Llamar("ObtenerOrdenesCompraProveedor", ("sProveedor", "PJ20"), ("bIncluirOtrasSucursales", true), ("sSucursal", "920"),
                ("sTraduccionFacturaProveedor", "Factura"), ("sTraduccionEntradaProveedor", "Entrada"));
            // The other branch's order is listed under its Retail One folio F921OC1, not DocNum
            // 92003, and after 92001. The Last call below relies on that order.
            Assert.Equal(new[] { "92001", "F921OC1" }, Valores(oOrdenes, "Folio"));
            // DocDestino 'FP' in the purchase record shows up as the invoice translation that was
            // passed in.
            Assert.Equal("Factura", oOrdenes.Descendants("Ordenes").Last().Element("DocumentoDestino").Value);

            // When looked up by DocEntry 92003 with the other-branch flag, the order's Documento
            // is its NumAtCard, F921OC1.
            Assert.Equal(new[] { "F921OC1" }, Valores(Servicio.Llamar("ObtenerOrdenCompra", ("sNumeroDocumento", "92003"), ("bEsOtraSucursal", true), ("sSucursal", "920")), "Documento"));
            // el tipo de cambio es el del día para la moneda de la partida
            var oPartida = Servicio.Llamar("RecuperarPartidaRecepcionadaOtraSucursal", ("sFolio", "F921OC1"), ("sPartidaBase", "0"), ("sMonedaPrincipal", "MXN"), ("iLista", 1), ("sSucursal", "920"));
            Assert.Equal(new[] { "17.500000" }, Valores(oPartida, "TipoCambio"));
            Assert.Equal(new[] { "0" }, Valores(Servicio.Llamar("RecuperarPartidasOtraSucursal", ("sFolio", "F921OC1"), ("sNumeroArticulo", "J20A"), ("sDatos", "SELECT 0, 1 FROM DUMMY"), ("sSucursal", "920")), "PartidaBase"));
            // J20B is not in the purchase detail, so the call gives the same 15255 error as an
            // item missing from a central order.
            Assert.Equal("15255\uF053J20B", Servicio.Llamar("RecuperarPartidasOtraSucursal", ("sFolio", "F921OC1"), ("sNumeroArticulo", "J20B"), ("sDatos", "SELECT 9, 9 FROM DUMMY"), ("sSucursal", "920")).Texto("sError"));
            // With the other-branch flag set, the Retail One folio is sent instead of a DocEntry.
            // 1 of 8 scanned reports 8.000000.
            Assert.Equal(new[] { "8.000000" }, Valores(Servicio.Llamar("ValidarDiferenciasOrdenCompra", ("sNumeroDocumento", "F921OC1"), ("bOrdenCompraOtraSucursal", true), ("sDatos", "SELECT 0, 1 FROM DUMMY"), ("sSucursal", "920")), "Cantidad"));
            // 6 scanned out of 8 leaves a difference, reported under J20A's barcode, 750A.
            Assert.Equal(new[] { "750A" }, Valores(Servicio.Llamar("RegresarDiferenciasOrdenCompra", ("sNumeroDocumento", "F921OC1"), ("bOrdenCompraOtraSucursal", true),
                ("sPartida", new[] { "0" }), ("sCantidad", new[] { "6" }), ("sSucursal", "920")), "CodigoBarras"));
        }
    }
}
