/*
 * Seeds batches and serial numbers for two items spread over two warehouses. It checks that the
 * listing services return every master row for the item, but only the quantity rows held in the
 * requested warehouse. It also fetches one batch by its number for synchronization and checks its
 * system number and expiry.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Lotes y números de serie de un artículo, con sus cantidades en el almacén pedido
    /// </summary>
    public class LotesSeriesTests
    {
        [Fact]
        public void LotesYSeriesDeUnArticuloPorAlmacen()
        {
            // Batch item J03A has one batch in each warehouse. Serial item J03S has two serials in
            // J03W and one in J03X.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OBTN\" WHERE \"ItemCode\" = 'J03A'",
                "INSERT INTO \"OBTN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\", \"ExpDate\", \"Notes\") VALUES ('J03A', 1, 'LOTE-J03-1', '2027-01-31', 'a'), ('J03A', 2, 'LOTE-J03-2', '2027-02-28', 'b')",
                "DELETE FROM \"OBTQ\" WHERE \"ItemCode\" = 'J03A'",
                "INSERT INTO \"OBTQ\" (\"ItemCode\", \"SysNumber\", \"WhsCode\", \"Quantity\") VALUES ('J03A', 1, 'J03W', 5), ('J03A', 2, 'J03X', 7)",
                "DELETE FROM \"OSRN\" WHERE \"ItemCode\" = 'J03S'",
                "INSERT INTO \"OSRN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\") VALUES ('J03S', 1, 'SER-J03-1'), ('J03S', 2, 'SER-J03-2'), ('J03S', 3, 'SER-J03-3')",
                "DELETE FROM \"OSRQ\" WHERE \"ItemCode\" = 'J03S'",
                "INSERT INTO \"OSRQ\" (\"ItemCode\", \"SysNumber\", \"WhsCode\", \"Quantity\") VALUES ('J03S', 1, 'J03W', 1), ('J03S', 2, 'J03W', 1), ('J03S', 3, 'J03X', 1)");

            var oLotes = Servicio.Llamar("RegresarLotesArticulo", ("sItemCode", "J03A"), ("sAlmacen", "J03W"));
            // An empty sError, not a missing one, marks a successful call.
            Assert.Equal("", oLotes.Texto("sError"));
            // Both batch masters come back regardless of warehouse, but only the J03W quantity
            // row, for system number 1, is returned.
            Assert.Equal(new[] { "LOTE-J03-1", "LOTE-J03-2" }, oLotes.Descendants("OBTN").Select(x => x.Element("DistNumber").Value));
            Assert.Equal(new[] { "1" }, oLotes.Descendants("OBTQ").Select(x => x.Element("SysNumber").Value));

            var oSeries = Servicio.Llamar("RegresarSeriesArticulo", ("sItemCode", "J03S"), ("sAlmacen", "J03W"));
            // All three serial masters are returned, while the quantity rows are limited to
            // serials 1 and 2, the ones held in J03W.
            Assert.Equal(3, oSeries.Descendants("OSRN").Count());
            Assert.Equal(new[] { "1", "2" }, oSeries.Descendants("OSRQ").Select(x => x.Element("SysNumber").Value));

            // Looked up by its batch number, the second batch resolves to system number 2.
            // StartsWith allows any time part after the expiry date.
            var oLote = Servicio.Llamar("ObtenerLotesASincronizar", ("sSucursal", "921"), ("sArticulo", "J03A"), ("sNumeroLote", "LOTE-J03-2"))
                .Descendants("Lote").Single();
            Assert.Equal("2", oLote.Element("SysNumber").Value);
            Assert.StartsWith("2027-02-28", oLote.Element("ExpDate").Value);
        }
    }
}
