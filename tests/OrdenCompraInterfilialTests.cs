/*
 * Tests the services that match a filial's invoice against a branch purchase order and compute
 * item differences between the two. PrepararDatos seeds two branches, of which only one filial has
 * a default customer. It adds three invoices that point at order 93001 but differ in status or
 * customer. It also adds two orders: one with lines in POR1, and one flagged U_RENMEZO_01RETAILONE
 * = 'Y' whose lines come from its purchase detail rows. The difference services take items either
 * as a quoted comma list or as parallel arrays of items and quantities.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Órdenes de compra interfiliales (factura de la filial contra la orden de compra de la sucursal)
    /// </summary>
    public class OrdenCompraInterfilialTests
    {
        // Sucursal 930 de la filial 930 (cliente CJ21), sucursal 931 de una filial sin cliente; orden 93001 del proveedor PJ21 (J21A 4, J21B 2)
        // facturada por la filial con la factura 930002FA000045; la orden 93002 es de otra sucursal (compra Retail One F931OC1)
        private static void PrepararDatos()
        {
            // OADM and CINF are emptied and given a single row each. Branch 930 maps to filial
            // 930, whose OBPL row names CJ21 as its default customer, while filial 931 gets no
            // OBPL row.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\", \"MltpBrnchs\") VALUES ('MXN', 'N')",
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('930', '931')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILIAL\") VALUES ('930', '930', 930), ('931', '931', 931)",
                "DELETE FROM \"OBPL\" WHERE \"BPLId\" IN (930, 931)", "INSERT INTO \"OBPL\" (\"BPLId\", \"DflCust\") VALUES (930, 'CJ21')",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" = '930'", "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"Name\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\") VALUES ('930', '930', 'A930', 'Y')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'PJ21'", "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\") VALUES ('PJ21', 'Filial proveedora')",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J21A', 'J21B')", "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\") VALUES ('J21A', 'Uno'), ('J21B', 'Dos')",
                "DELETE FROM \"OINV\" WHERE \"NumAtCard\" LIKE '93%'",
                "INSERT INTO \"OINV\" (\"DocEntry\", \"DocStatus\", \"CardCode\", \"NumAtCard\", \"U_RENMEZO_01REFERENCIAR1\") VALUES " +
                    "(93001, 'O', 'CJ21', '930002FA000045', '93001'), (93002, 'C', 'CJ21', '930002FA000046', '93001'), (93003, 'O', 'COTRO', '930002FA000047', '93001')",
                "DELETE FROM \"OPOR\" WHERE \"DocEntry\" IN (93001, 93002)",
                "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocNum\", \"DocStatus\", \"Confirmed\", \"CardCode\", \"NumAtCard\", \"DocCur\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(93001, 93001, 'O', 'Y', 'PJ21', NULL, 'MXN', 'N'), (93002, 93002, 'O', 'Y', 'PJ21', 'F931OC1', 'MXN', 'Y')",
                "DELETE FROM \"POR1\" WHERE \"DocEntry\" IN (93001, 93002)",
                "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"OpenQty\", \"Price\", \"WhsCode\") VALUES " +
                    "(93001, 0, 'J21A', 'Uno', 4, 4, 10, 'A930'), (93001, 1, 'J21B', 'Dos', 2, 2, 20, 'A930'), (93002, 0, 'J21A', 'Uno', 7, 7, 10, 'A931')",
                "DELETE FROM \"@RENMEZO_01COMPRA\" WHERE \"Name\" = 'F931OC1'", "INSERT INTO \"@RENMEZO_01COMPRA\" (\"Code\", \"Name\") VALUES ('F931OC1', 'F931OC1')",
                "DELETE FROM \"@RENMEZO_01COMPRADETALLE\" WHERE \"U_RENMEZO_FOLIO\" = 'F931OC1'",
                "INSERT INTO \"@RENMEZO_01COMPRADETALLE\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_DESCRIPCION\", \"U_RENMEZO_CANTIDADAB\", \"U_RENMEZO_PBCD\") VALUES " +
                    "('F931OC1-0', 'F931OC1-0', 'F931OC1', 'J21A', 'Uno', 7, 10)");
        }

        /// <summary>
        /// The supplier is always PJ21, the supplier of both seeded orders, so tests vary only the
        /// invoice folio, the order and the branch.
        /// </summary>
        private static XElement RecuperarFactura(string sFolioDocumento, string sFolioOrdenCompra, string sSucursal) =>
            Servicio.Llamar("RecuperarFacturaOrdenCompraInterfilial", ("sFolioDocumento", sFolioDocumento), ("sFolioOrdeCompra", sFolioOrdenCompra),
                ("sSucursal", sSucursal), ("sCodigoProveedor", "PJ21"));

        [Fact]
        public void FacturaDeLaFilialContraLaOrdenDeCompra()
        {
            PrepararDatos();
            // The invoice is open, billed to CJ21 and references order 93001, so it is accepted,
            // and the order's two items come back.
            var oRespuesta = RecuperarFactura("930002FA000045", "93001", "930");
            Assert.Equal("", oRespuesta.Texto("sError"));
            Assert.Equal("93001", oRespuesta.Texto("sNumeroDocumento"));
            Assert.Equal(new[] { "J21A", "J21B" }, Valores(oRespuesta, "NumeroArticulo"));
        }

        [Fact]
        public void FacturaRechazada()
        {
            PrepararDatos();
            // Each call changes one input from the accepted case, so each expected error code
            // belongs to a single failed condition.
            Assert.Equal("39360", RecuperarFactura("930002FA000045", "93001", "931").Texto("sError"));   // la filial de la sucursal no tiene cliente
            Assert.Equal("0625", RecuperarFactura("930002FA000045", "93001", "939").Texto("sError"));    // sucursal desconocida
            Assert.Equal("271026", RecuperarFactura("930002FA000099", "93001", "930").Texto("sError"));  // la factura no existe
            Assert.Equal("39346", RecuperarFactura("930002FA000046", "93001", "930").Texto("sError"));   // factura cerrada
            Assert.Equal("39359", RecuperarFactura("930002FA000047", "93001", "930").Texto("sError"));   // factura de otro cliente
            var oRespuesta = RecuperarFactura("930002FA000045", "93099", "930");                         // otra orden de compra
            Assert.Equal("4082", oRespuesta.Texto("sError"));
            // The order mismatch also sets the flag read under the name bErrorFacutra.
            Assert.Equal("true", oRespuesta.Texto("bErrorFacutra"));
        }

        [Fact]
        public void DiferenciasEntreFacturaYOrden()
        {
            PrepararDatos();
            // The order's items come back as one string of quoted, comma-separated codes.
            Assert.Equal("'J21A','J21B'", Servicio.Llamar("ObtenerArticulosOrdenCompraInterfilial", ("sNumeroDocumento", "93001"), ("bOrdenCompraOtraSucursal", false),
                ("sSucursal", "930")).Texto("ObtenerArticulosOrdenCompraInterfilialResult"));
            // Of the items sent, only those on the order come back, so J21Z is dropped.
            Assert.Equal("'J21A'", Servicio.Llamar("RecuperarArticulosCoincidentesOrdenCompraInterfilial", ("sNumeroDocumento", "93001"), ("bOrdenCompraOtraSucursal", false),
                ("sDatos", "'J21A','J21Z'"), ("sSucursal", "930")).Texto("RecuperarArticulosCoincidentesOrdenCompraInterfilialResult"));
            // This is the inverse: order items missing from the sent list, which here is J21B.
            Assert.Equal(new[] { "J21B" }, Valores(Servicio.Llamar("ValidarDiferenciasOrdenCompraInterFilial", ("sNumeroDocumento", "93001"), ("bOrdenCompraOtraSucursal", false),
                ("sDatos", "'J21A'"), ("sSucursal", "930")), "Articulo"));

            // J21A llega de menos, J21Z no está en la orden
            var oDiferencias = Servicio.Llamar("RegresarDiferenciasOrdenCompraInterfilial", ("sNumeroDocumento", "93001"), ("bOrdenCompraOtraSucursal", false),
                ("sArticulos", new[] { "J21A", "J21Z" }), ("sCantidad", new[] { "3", "1" }), ("sSucursal", "930"));
            // The difference is received minus ordered: J21A gives 3 − 4 = −1, and J21Z, not on
            // the order, counts its full 1. Values are parsed and reformatted as integers so the
            // decimal scale does not matter.
            Assert.Equal(new[] { "-1", "1" }, Valores(oDiferencias, "Diferencia").Select(s => decimal.Parse(s).ToString("0")));

            // al guardar, los artículos de la orden que no llegaron cuentan como faltantes, con su importe
            var oGuardar = Servicio.Llamar("RegresarArticulosOrdenCompraInterfilialGuardarDiferencias", ("sNumeroDocumento", "93001"), ("bOrdenCompraOtraSucursal", false),
                ("sArticulos", new[] { "J21A" }), ("sCantidad", new[] { "3" }), ("sSucursal", "930"));
            // J21B was not sent but is still listed. It counts as received 0, so both order items
            // appear.
            Assert.Equal(new[] { "J21A", "J21B" }, Valores(oGuardar, "Articulo"));
            // Importe is the difference times the order price: J21A gives (3 − 4) × 10 = −10, and
            // J21B gives (0 − 2) × 20 = −40.
            Assert.Equal(new[] { "-10", "-40" }, Valores(oGuardar, "ImporteDiferencia").Select(s => decimal.Parse(s).ToString("0")));
            // Every order item is returned, even though only J21A was sent and its quantity
            // matches the order.
            Assert.Equal(new[] { "J21A", "J21B" }, Valores(Servicio.Llamar("RegresarTodosArticulosOrdenCompraInterfilial", ("sNumeroDocumento", "93001"),
                ("bOrdenCompraOtraSucursal", false), ("sArticulos", new[] { "J21A" }), ("sCantidad", new[] { "4" }), ("sSucursal", "930")), "Articulo"));

            // orden de otra sucursal: las partidas salen de la compra Retail One
            Assert.Equal("'J21A'", Servicio.Llamar("ObtenerArticulosOrdenCompraInterfilial", ("sNumeroDocumento", "93002"), ("bOrdenCompraOtraSucursal", true),
                ("sSucursal", "930")).Texto("ObtenerArticulosOrdenCompraInterfilialResult"));
            // For order 93002, with the other-branch flag set, the purchase detail holds 7 of
            // J21A, so receiving 5 yields −2.
            Assert.Equal(new[] { "-2" }, Valores(Servicio.Llamar("RegresarDiferenciasOrdenCompraInterfilial", ("sNumeroDocumento", "93002"), ("bOrdenCompraOtraSucursal", true),
                ("sArticulos", new[] { "J21A" }), ("sCantidad", new[] { "5" }), ("sSucursal", "930")), "Diferencia").Select(s => decimal.Parse(s).ToString("0")));
        }
    }
}
