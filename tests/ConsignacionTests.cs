/*
 * Checks consignment sales of type CS against their SAP deliveries and orders. PrepararVenta
 * rebuilds one sale for branch J36 with a USD delivery, its installment and a two-line order. Each
 * test calls it first and then changes single columns to move the sale between states. DocEntry
 * values 93600–93699 and folios starting with 936002 keep the deletes scoped to these rows, except
 * for OADM, which is emptied and replaced.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Ventas y entregas de mercancía en consignación
    /// </summary>
    public class ConsignacionTests
    {
        /// <summary>
        /// The same value is written to the sale's Name and to the NumAtCard of both the delivery
        /// and the order.
        /// </summary>
        private const string sVenta = "936002CS000001";

        /// <summary>
        /// Venta en consignación (CS) de la sucursal J36 con su entrega (ODLN) de 5 piezas, 3 abiertas, y su pedido (ORDR)
        /// </summary>
        private static void PrepararVenta()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = 'J36'",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '936002%'",
                "DELETE FROM \"ODLN\" WHERE \"NumAtCard\" LIKE '936002%'",
                "DELETE FROM \"DLN1\" WHERE \"DocEntry\" BETWEEN 93600 AND 93699",
                "DELETE FROM \"DLN6\" WHERE \"DocEntry\" BETWEEN 93600 AND 93699",
                "DELETE FROM \"ORDR\" WHERE \"NumAtCard\" LIKE '936002%'",
                "DELETE FROM \"RDR1\" WHERE \"DocEntry\" BETWEEN 93600 AND 93699",
                "INSERT INTO \"OADM\" (\"MainCurncy\") VALUES ('MXN')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_CLIENTEVENCON) VALUES ('J36', 'Consignación', 'C936')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_TIPO, U_RENMEZO_CLIENTEALTERNO) VALUES ('J36A', '" + sVenta + "', 'CS', 'CA936')",
                "INSERT INTO \"ODLN\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"DocStatus\", \"CardCode\", \"CardName\", \"FolioPref\", \"FolioNum\", \"DocDate\", \"DocCur\", \"DocRate\", \"U_RENMEZO_01RETAILONE\") " +
                "VALUES (93601, 501, '" + sVenta + "', 'O', 'C936', 'Cliente 936', 'EN', 12, '2026-12-01', 'USD', 20, 'Y')",
                "INSERT INTO \"DLN1\" (\"DocEntry\", \"LineNum\", \"Quantity\", \"OpenQty\") VALUES (93601, 0, 5, 3)",
                "INSERT INTO \"DLN6\" (\"DocEntry\", \"ObjType\", \"InstlmntID\", \"DueDate\", \"InsTotal\", \"InsTotalFC\", \"PaidToDate\", \"PaidFC\", \"Status\") " +
                "VALUES (93601, 15, 1, '2026-12-31', 2000, 100, 800, 40, 'O')",
                "INSERT INTO \"ORDR\" (\"DocEntry\", \"NumAtCard\") VALUES (93601, '" + sVenta + "')",
                "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Quantity\", \"LineStatus\") VALUES (93601, 0, 'J36A', 1, 'C'), (93601, 1, 'J36B', 1, 'O')");
        }

        [Fact]
        public void EntregasDelClienteConsignatario()
        {
            PrepararVenta();

            // The lookup uses the alternate client CA936 recorded on the sale.
            var oRespuesta = Servicio.Llamar("RegresarEntregas", ("sClienteAlterno", "CA936"), ("sSucursal", "J36"), ("sTabla", "Entregas"), ("sPrueba", ""));
            var oEntrega = oRespuesta.Descendants("Entregas").Single();
            Assert.Equal(sVenta, oEntrega.Element("FolioRetailOne").Value);
            // The folio is FolioPref and FolioNum joined with " - ", and Trim tolerates padding.
            Assert.Equal("EN - 12", oEntrega.Element("FolioEntrega").Value.Trim());
            // documento en moneda extranjera: total y saldo en esa moneda
            Assert.StartsWith("100", oEntrega.Element("Total").Value);
            // 100 minus the 40 paid leaves 60, taken from the USD columns rather than 2000 minus
            // 800.
            Assert.StartsWith("60", oEntrega.Element("Saldo").Value);

            // An open delivery with 3 of 5 pieces still open classifies as 2.
            Assert.Equal("2", Servicio.Llamar("ValidarVentaCreditoConsignacion", ("sFolio", sVenta), ("sSucursal", "J36")).Texto("ValidarVentaCreditoConsignacionResult"));
            Assert.Equal("true", Servicio.Llamar("ValidarEstadoPartidasVenta", ("sSucursal", "J36"), ("sFolioVenta", sVenta)).Texto("ValidarEstadoPartidasVentaResult"));
        }

        [Fact]
        public void ClasificacionDeLaVentaACreditoContraSuEntrega()
        {
            PrepararVenta();
            // Local helper that returns the classification for a folio of branch J36.
            string Clasificar(string sFolio) => Servicio.Llamar("ValidarVentaCreditoConsignacion", ("sFolio", sFolio), ("sSucursal", "J36")).Texto("ValidarVentaCreditoConsignacionResult");

            Assert.Equal("0", Clasificar("936002CS999999"));  // sin entrega
            // OpenQty equal to Quantity means no piece has been supplied yet.
            BaseDatos.Ejecutar("UPDATE \"DLN1\" SET \"OpenQty\" = 5 WHERE \"DocEntry\" = 93601");
            Assert.Equal("3", Clasificar(sVenta));            // entrega sin surtir
            // Once the delivery is closed the result is 1, even though OpenQty is still 5.
            BaseDatos.Ejecutar("UPDATE \"ODLN\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 93601");
            Assert.Equal("1", Clasificar(sVenta));            // entrega cerrada
        }

        [Fact]
        public void PartidasCanceladasOInexistentes()
        {
            PrepararVenta();

            // Closing every order line leaves none open.
            BaseDatos.Ejecutar("UPDATE \"RDR1\" SET \"LineStatus\" = 'C' WHERE \"DocEntry\" = 93601");
            var oRespuesta = Servicio.Llamar("ValidarEstadoPartidasVenta", ("sSucursal", "J36"), ("sFolioVenta", sVenta));
            Assert.Equal("false", oRespuesta.Texto("ValidarEstadoPartidasVentaResult"));
            // All lines closed gives a plain false, with no error code.
            Assert.Equal("", oRespuesta.Texto("sError"));

            oRespuesta = Servicio.Llamar("ValidarEstadoPartidasVenta", ("sSucursal", "J36"), ("sFolioVenta", "936002CS999999"));
            Assert.Equal("false", oRespuesta.Texto("ValidarEstadoPartidasVentaResult"));
            // An unknown folio also gives false, but is flagged with 39142.
            Assert.Equal("39142", oRespuesta.Texto("sError"));
        }
    }
}
