/*
 * Tests the tip flow for a sale. ValidarDocumentoEntregaPropina finds a sale's tip folio and
 * checks the deliveries (ODLN/DLN1) of both the sale and the tip, and ObtenerDatosDocumentoPropia
 * returns the tip's details. PrepararVenta seeds sale J35A with a tip, sale J35B without one, and
 * open deliveries 93501 for the sale and 93502 for the tip, linked through NumAtCard. The tests
 * change these rows, so each one calls PrepararVenta first. The branch passed to the service is
 * "001", even though the folios begin with 935002.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Control de propinas de los documentos de entrega
    /// </summary>
    public class PropinaTests
    {
        /// <summary>
        /// The delivery rows hold these folios in NumAtCard, which is how the service links
        /// deliveries to the sale and to the tip.
        /// </summary>
        private const string sVenta = "935002CA000001";
        private const string sPropina = "935002TP000001";

        /// <summary>
        /// Venta con propina; cada documento con una entrega (ODLN) abierta y sin surtir
        /// </summary>
        private static void PrepararVenta()
        {
            // Deletes by folio prefix and by DocEntry range 93500–93599, so reruns start from the
            // same rows.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '935002%'",
                "DELETE FROM \"@RENMEZO_01VENTAPROPINA\" WHERE \"Name\" LIKE '935002%'",
                "DELETE FROM \"ODLN\" WHERE \"NumAtCard\" LIKE '935002%'",
                "DELETE FROM \"DLN1\" WHERE \"DocEntry\" BETWEEN 93500 AND 93599",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\") VALUES ('J35A', '" + sVenta + "'), ('J35B', '935002CA000002')",
                "INSERT INTO \"@RENMEZO_01VENTAPROPINA\" (\"Code\", \"Name\", U_RENMEZO_FOLIOPROPINA, U_RENMEZO_MONTOPROPINA, U_RENMEZO_PORCENPROPINA, U_RENMEZO_CODIGOFP) " +
                "VALUES ('J35A', '" + sVenta + "', '" + sPropina + "', 15, 10, 'EF')",
                "INSERT INTO \"ODLN\" (\"DocEntry\", \"NumAtCard\", \"DocStatus\") VALUES (93501, '" + sVenta + "', 'O'), (93502, '" + sPropina + "', 'O')",
                "INSERT INTO \"DLN1\" (\"DocEntry\", \"LineNum\", \"Quantity\", \"OpenQty\") VALUES (93501, 0, 2, 2), (93502, 0, 1, 1)");
        }

        /// <summary>
        /// sError and bPropina are sent as inputs and read back from the response as outputs.
        /// sFolioPropina defaults to empty and is filled in by the service.
        /// </summary>
        private static XElement Validar(string sFolioVenta, string sFolioPropina = "") =>
            Servicio.Llamar("ValidarDocumentoEntregaPropina", ("sSucursal", "001"), ("sFolioVenta", sFolioVenta), ("sFolioPropina", sFolioPropina),
                ("sError", ""), ("bLenguaje", false), ("bPropina", false));

        [Fact]
        public void VentaConPropinaSeImprimeComoPropina()
        {
            PrepararVenta();

            var oRespuesta = Validar(sVenta);
            Assert.Equal("true", oRespuesta.Texto("ValidarDocumentoEntregaPropinaResult"));
            // The tip folio comes from the VENTAPROPINA row, and bPropina is set to true.
            Assert.Equal(sPropina, oRespuesta.Texto("sFolioPropina"));
            Assert.Equal("true", oRespuesta.Texto("bPropina"));

            var oDatos = Servicio.Llamar("ObtenerDatosDocumentoPropia", ("sSucursal", "001"), ("sFolioVenta", sVenta), ("sError", ""));
            // Single fails if the service returns zero rows or more than one.
            var oRenglon = oDatos.Descendants("Resultado").Single();
            Assert.Equal(sPropina, oRenglon.Element("FolioPropina").Value);
            Assert.Equal("EF", oRenglon.Element("FormaPago").Value);
            // StartsWith is used because the amount of 15 comes back with decimals.
            Assert.StartsWith("15", oRenglon.Element("Monto").Value);
        }

        [Fact]
        public void VentaInexistenteSinPropinaOSinEntrega()
        {
            PrepararVenta();

            // An unknown sale folio gives false with error 3488.
            var oRespuesta = Validar("935002CA999999");
            Assert.Equal("false", oRespuesta.Texto("ValidarDocumentoEntregaPropinaResult"));
            Assert.Equal("3488", oRespuesta.Texto("sError"));

            // sin propina se imprime el documento original
            oRespuesta = Validar("935002CA000002");
            // A sale with no tip row is still valid, and the tip folio stays empty.
            Assert.Equal("true", oRespuesta.Texto("ValidarDocumentoEntregaPropinaResult"));
            Assert.Equal("", oRespuesta.Texto("sFolioPropina"));

            // la venta ya no tiene su entrega: ya está en el flujo de impresión de propina
            BaseDatos.Ejecutar("DELETE FROM \"ODLN\" WHERE \"DocEntry\" = 93501");
            // With delivery 93501 deleted, the expected result is error 47279 with bPropina left
            // false.
            oRespuesta = Validar(sVenta);
            Assert.Equal("47279", oRespuesta.Texto("sError"));
            Assert.Equal("false", oRespuesta.Texto("bPropina"));
        }

        [Fact]
        public void EntregasCerradasOSurtidasDetienenElFlujo()
        {
            PrepararVenta();

            // la entrega de la venta cerrada: no hay salida abierta de la venta
            BaseDatos.Ejecutar("UPDATE \"ODLN\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 93501");
            // The open-deliveries check is called directly with both folios. The closed sale
            // delivery gives false with 39687.
            var oRespuesta = Servicio.Llamar("ValidarEntregasAbiertasFlujoPropina", ("sSucursal", "001"), ("sFolioVenta", sVenta), ("sFolioPropina", sPropina),
                ("sError", ""), ("bLenguaje", false), ("bPropina", false));
            Assert.Equal("false", oRespuesta.Texto("ValidarEntregasAbiertasFlujoPropinaResult"));
            Assert.Equal("39687", oRespuesta.Texto("sError"));

            // la entrega de la propina ya surtida en parte: documento procesado
            BaseDatos.Ejecutar("UPDATE \"ODLN\" SET \"DocStatus\" = 'O' WHERE \"DocEntry\" = 93501", "UPDATE \"DLN1\" SET \"OpenQty\" = 0 WHERE \"DocEntry\" = 93502");
            // 93502 keeps status 'O' but now has OpenQty 0 out of a Quantity of 1. That alone
            // gives 39699, and bPropina is true because the tip was found before the check failed.
            oRespuesta = Validar(sVenta);
            Assert.Equal("false", oRespuesta.Texto("ValidarDocumentoEntregaPropinaResult"));
            Assert.Equal("39699", oRespuesta.Texto("sError"));
            Assert.Equal("true", oRespuesta.Texto("bPropina"));
        }
    }
}
