/*
 * Covers stock transfers built from SAP documents. PrepararTransferencia seeds warehouses, three
 * open inventory transfers with their lines, batch and serial logs, and the quantity already
 * received. The tests read pending transfers, their lines, batches, serials and open quantities
 * through the SOAP methods. A separate test seeds sales orders and reads the orders and lines
 * available for a transfer exit. Pending quantity is the line quantity minus what TRASPASODET
 * records as received, so editing that table changes what the service lists and validates.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Traspasos armados desde documentos de SAP (transferencias de inventario OWTR y órdenes de venta)
    /// </summary>
    public class TraspasosSBOTests
    {
        // Transferencia 9311 (número 311) del CEDIS a la tienda J31ALM: partida 0 con lote (3 de 10 ya recibidas), partida 1 con serie
        private static void PrepararTransferencia()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"OWHS\" WHERE \"WhsCode\" LIKE 'J31%'",
                "DELETE FROM \"OWTR\" WHERE \"DocEntry\" IN (9311, 9313, 9314)",
                "DELETE FROM \"WTR1\" WHERE \"DocEntry\" IN (9311, 9313, 9314)",
                "DELETE FROM \"OITL\" WHERE \"DocEntry\" = 9311",
                "DELETE FROM \"ITL1\" WHERE \"ItemCode\" LIKE 'J31%'",
                "DELETE FROM \"OBTN\" WHERE \"ItemCode\" LIKE 'J31%'",
                "DELETE FROM \"OSRN\" WHERE \"ItemCode\" LIKE 'J31%'",
                "DELETE FROM \"@RENMEZO_01TRASPASODET\" WHERE \"U_RENMEZO_DOCBASE\" = '9311'",
                "DELETE FROM \"@RENMEZO_01SINONIMOARTI\" WHERE \"U_RENMEZO_ARTICULO\" LIKE 'J31%'",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '9313'",
                "INSERT INTO \"OWHS\" (\"WhsCode\", \"WhsName\", \"DropShip\") VALUES ('J31CEDIS', 'Cedis J31', 'N'), ('J31ALM', 'Tienda J31', 'N')",
                "INSERT INTO \"OWTR\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"Comments\", \"Filler\", \"DocStatus\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(9311, 311, '2024-01-10', 'Resurtido', 'J31CEDIS', 'O', 'N'), (9313, 9313, '2024-01-11', 'En uso', 'J31CEDIS', 'O', 'N'), " +
                    "(9314, 9314, '2024-01-12', 'Hecha en Retail One', 'J31CEDIS', 'O', 'Y')",
                "INSERT INTO \"WTR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"OpenQty\", \"WhsCode\", \"CodeBars\", \"Price\", \"Currency\", \"Rate\", \"UseBaseUn\", \"UomCode\", \"NumPerMsr\") VALUES " +
                    "(9311, 0, 'J31A', 'Articulo A', 10, 10, 'J31ALM', '750001', 5, 'MXN', 0, 'N', 'PZA', 1), " +
                    "(9311, 1, 'J31B', 'Articulo B', 4, 4, 'J31ALM', '750002', 7, 'MXN', 1, 'N', 'PZA', 1), " +
                    "(9313, 0, 'J31A', 'Articulo A', 1, 1, 'J31ALM', '750001', 5, 'MXN', 1, 'N', 'PZA', 1), " +
                    "(9314, 0, 'J31A', 'Articulo A', 1, 1, 'J31ALM', '750001', 5, 'MXN', 1, 'N', 'PZA', 1)",
                "INSERT INTO \"OITL\" (\"LogEntry\", \"DocEntry\", \"DocLine\", \"LocCode\", \"DocType\") VALUES (93111, 9311, 0, 'J31ALM', 67), (93112, 9311, 1, 'J31ALM', 67)",
                "INSERT INTO \"ITL1\" (\"LogEntry\", \"ItemCode\", \"SysNumber\", \"Quantity\") VALUES (93111, 'J31A', 1, 10), (93112, 'J31B', 2, 4)",
                "INSERT INTO \"OBTN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\") VALUES ('J31A', 1, 'LOTE-J31')",
                "INSERT INTO \"OSRN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\") VALUES ('J31B', 2, 'SERIE-J31')",
                "INSERT INTO \"@RENMEZO_01TRASPASODET\" (\"U_RENMEZO_DOCBASE\", \"U_RENMEZO_PARTIDABASE\", \"U_RENMEZO_CANTIDAD\") VALUES ('9311', 0, 3)",
                "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('9313', 'T')");
        }

        [Fact]
        public void TransferenciasPendientesConLotesYSeries()
        {
            // Reseeds first because another test overwrites the received quantity in TRASPASODET.
            PrepararTransferencia();

            // la transferencia bloqueada en control de folios y la ya hecha en Retail One no se listan
            var oTraspaso = Servicio.Llamar("ObtenerTraspasosSBO", ("sAlmacen", "J31ALM"), ("sFechaInicio", "20240101"), ("sFechaFinal", "20240131"), ("bDetalle", false), ("sFolio", ""))
                .Descendants("TraspasosSBO").Single();
            // Folio is the DocEntry 9311, not the DocNum 311.
            Assert.Equal("9311", (string)oTraspaso.Element("Folio"));
            // The document date is returned as day/month/year text.
            Assert.Equal("10/01/2024", (string)oTraspaso.Element("Fecha"));
            // Almacen is the name of the source warehouse in Filler, not the destination J31ALM.
            Assert.Equal("Cedis J31", (string)oTraspaso.Element("Almacen"));

            // With bDetalle true and folio 9311, the lines come back even with empty date bounds.
            var partidas = Servicio.Llamar("ObtenerTraspasosSBO", ("sAlmacen", "J31ALM"), ("sFechaInicio", ""), ("sFechaFinal", ""), ("bDetalle", true), ("sFolio", "9311"))
                .Descendants("TraspasosSBO").Select(p => (string)p.Element("Partida") + ":" + (string)p.Element("Numero"));
            // Partida counts from 1, so LineNum 0 and 1 become 1 and 2.
            Assert.Equal(new[] { "1:J31A", "2:J31B" }, partidas);

            // The batch is reached through log entry 93111, SysNumber 1 and its OBTN number.
            var oLote = Servicio.Llamar("ObtenerLotesTraspasosSBO", ("sAlmacen", "J31ALM"), ("iFolioSBO", 9311)).Descendants("Lotes").Single();
            Assert.Equal("LOTE-J31", (string)oLote.Element("NumeroLote"));
            // The serial row of J31B comes from log entry 93112 with SysNumber 2.
            var oSerie = Servicio.Llamar("ObtenerSeriesTraspasosSBO", ("sAlmacen", "J31ALM"), ("iFolioSBO", 9311)).Descendants("Series").Single();
            Assert.Equal("J31B", (string)oSerie.Element("Articulo"));
            Assert.Equal("2", (string)oSerie.Element("NumeroSistema"));
        }

        [Fact]
        public void CantidadPendientePorPartida()
        {
            PrepararTransferencia();

            // a cada partida se le resta lo ya recibido; el tipo de cambio 0 se toma como 1
            var partidas = Servicio.Llamar("ObtenerTraspasoSBOEspecifico", ("sAlmacen", "J31ALM"), ("iFolioSBO", 9311)).Descendants("Traspaso").ToList();
            Assert.Equal(new[] { 7m, 4m }, partidas.Select(p => (decimal)p.Element("CantidadA")));
            Assert.Equal(1m, (decimal)partidas[0].Element("TipoCambio"));

            Assert.Equal("true", Servicio.Llamar("ValidarPartidaTraspasoSBO", ("iPartida", 0), ("iDocumentoSBO", 9311), ("sAlmacen", "J31ALM")).Texto("ValidarPartidaTraspasoSBOResult"));

            // partida ya recibida completa: ni se carga ni se valida
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01TRASPASODET\" SET \"U_RENMEZO_CANTIDAD\" = 10 WHERE \"U_RENMEZO_DOCBASE\" = '9311'");
            partidas = Servicio.Llamar("ObtenerTraspasoSBOEspecifico", ("sAlmacen", "J31ALM"), ("iFolioSBO", 9311)).Descendants("Traspaso").ToList();
            Assert.Equal(new[] { "J31B" }, partidas.Select(p => (string)p.Element("Articulo")));
            var oRespuesta = Servicio.Llamar("ValidarPartidaTraspasoSBO", ("iPartida", 0), ("iDocumentoSBO", 9311), ("sAlmacen", "J31ALM"));
            Assert.Equal("false", oRespuesta.Texto("ValidarPartidaTraspasoSBOResult"));
            // The empty sError separates a fully received line from a failed lookup.
            Assert.Equal("", oRespuesta.Texto("sError"));

            oRespuesta = Servicio.Llamar("ValidarPartidaTraspasoSBO", ("iPartida", 99), ("iDocumentoSBO", 9311), ("sAlmacen", "J31ALM"));
            // A line number that is not in the document yields 271007.
            Assert.Equal("271007", oRespuesta.Texto("sError"));
        }

        [Fact]
        public void SalidaDeTraspasoDesdeOrdenDeVenta()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"ORDR\" WHERE \"DocEntry\" IN (9312, 9315)",
                "DELETE FROM \"RDR1\" WHERE \"DocEntry\" IN (9312, 9315)",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J31A'",
                "DELETE FROM \"@RENMEZO_01TRASPASODET\" WHERE \"U_RENMEZO_DOCUMENTOBASE\" = '9312'",
                "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"CardName\", \"DocCur\", \"DocTotal\", \"DocStatus\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(9312, 9312, '2024-01-12', 'J31C', 'Cliente J31 Norte', 'MXN', 100, 'O', 'N'), (9315, 9315, '2024-01-12', 'J31C', 'Cliente J31 Norte', 'MXN', 50, 'O', 'N')",
                "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"LineStatus\", \"WhsCode\", \"OpenCreQty\", \"ItemCode\", \"Price\", \"UseBaseUn\", \"UomCode\", \"NumPerMsr\") VALUES " +
                    "(9312, 0, 'O', 'J31ALM', 5, 'J31A', 5, 'N', 'PZA', 1), (9315, 0, 'O', 'J31OTRO', 5, 'J31A', 5, 'N', 'PZA', 1)",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"SalFactor1\", \"SalFactor2\", \"SalFactor3\", \"SalFactor4\", \"NumInSale\", \"InvntItem\") VALUES ('J31A', 1, 1, 2, 1, 1, 'Y')",
                "INSERT INTO \"@RENMEZO_01TRASPASODET\" (\"U_RENMEZO_DOCUMENTOBASE\", \"U_RENMEZO_PARTIDABASE\", \"U_RENMEZO_CANTIDAD\") VALUES ('9312', 0, 2)");

            // por cliente (los espacios buscan por partes); solo las órdenes con partidas abiertas en los almacenes de la sucursal
            var ordenes = Servicio.Llamar("ObtenerOrdenesDeVentaSalidaTraspaso", ("iTipoBusqueda", 2), ("sParametros", new[] { "", "", "J31 Norte", "20240101", "" }),
                ("sNombreTabla", "Ordenes"), ("sSucursal", "001"), ("sAlmacenes", "'J31ALM'")).Descendants("Ordenes");
            // 9315 is left out because its open line is in J31OTRO, not in the warehouses passed
            // in sAlmacenes.
            Assert.Equal(new[] { "9312" }, ordenes.Select(o => (string)o.Element("NoDocumento")));

            var oPartida = Servicio.Llamar("ObtenerPartidasOrdenDeVentaParaSalidaTraspaso", ("sFolioSBO", "9312"), ("sAlmacenes", "'J31ALM'"), ("sNombreTabla", "Partidas"), ("sSucursal", "001"))
                .Descendants("Partidas").Single();
            // OpenCreQty 5 minus the 2 already recorded gives 3.
            Assert.Equal(3m, (decimal)oPartida.Element("CantidadAbierta"));
            // Factor is expected to be 2, the only sales factor of J31A that is not 1.
            Assert.Equal(2m, (decimal)oPartida.Element("Factor"));
        }
    }
}
