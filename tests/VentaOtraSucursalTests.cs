/*
 * Tests reading another branch's sales documents: reprint data for a credit sale and its cancelled
 * return, its withholding, and its payment-operation rows. PrepararVenta clears the whole
 * configuration table and the rows with the 937001 and J37 prefixes, then reseeds them. It takes
 * the U_RENMEZO_REIMPFACDEVCAN flag as its argument, so a test can call it twice with different
 * settings. The lookups pass branch "001", while the seeded sale belongs to branch 937.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Documentos de venta de otra sucursal (reimpresión, retenciones, pagos Banorte)
    /// </summary>
    public class VentaOtraSucursalTests
    {
        private const string sCredito = "937001CR000045";
        /// <summary>
        /// The return points to the credit sale through U_RENMEZO_FOLIOCAJA.
        /// </summary>
        private const string sDevolucion = "937001DE000046";

        /// <summary>
        /// Venta a crédito de la sucursal 937 con su factura, una retención, una operación Banorte activa y otra cancelada, y una devolución facturada
        /// </summary>
        private static void PrepararVenta(string sReimprimir)
        {
            // The configuration gets a single row, Code '1'. Invoice J37A links to the sale
            // through FOLIOCREDITO, and J37D links to the return through FOLIODEVOL. The return
            // has status 'C'. The operations table gets one row in status 'A' for 116 and one in
            // status 'C' for 10.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\"",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = '937'",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '937001%'",
                "DELETE FROM \"@RENMEZO_01DEVOLUCION\" WHERE \"Name\" LIKE '937001%'",
                "DELETE FROM \"@RENMEZO_01FACTURA\" WHERE \"Code\" LIKE 'J37%'",
                "DELETE FROM \"@RENMEZO_01VENTARETENIMP\" WHERE U_RENMEZO_FOLIO LIKE '937001%'",
                "DELETE FROM \"@RENMEZO_01OPERABANORTE\" WHERE U_RENMEZO_FOLIO LIKE '937001%'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", U_RENMEZO_REIMPFACDEVCAN) VALUES ('1', '1', '" + sReimprimir + "')",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\") VALUES ('937', 'Caja 937')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_TIPO, U_RENMEZO_STATUS, U_RENMEZO_SUCURSAL, U_RENMEZO_ESTACION, U_RENMEZO_HORACADENA, U_RENMEZO_TOTALNETO, U_RENMEZO_USUARIO, U_RENMEZO_FECHA) " +
                "VALUES ('J37A', '" + sCredito + "', 'CR', 'A', '937', '937', '10:30', 116, 'U1', '2026-12-01')",
                "INSERT INTO \"@RENMEZO_01DEVOLUCION\" (\"Code\", \"Name\", U_RENMEZO_FOLIOCAJA, U_RENMEZO_STATUS, U_RENMEZO_ESTACION, U_RENMEZO_HORACADENA, U_RENMEZO_TOTALNETO, U_RENMEZO_USUARIO) " +
                "VALUES ('J37D', '" + sDevolucion + "', '" + sCredito + "', 'C', '937', '11:00', 58, 'U1')",
                "INSERT INTO \"@RENMEZO_01FACTURA\" (\"Code\", \"Name\", U_RENMEZO_FOLIOCREDITO, U_RENMEZO_FOLIODEVOL, U_RENMEZO_FECHA, U_RENMEZO_NOMBRE, U_RENMEZO_PREFIJOFACTURA, U_RENMEZO_FOLIOFACTURA, U_RENMEZO_CFDSELLADO) VALUES " +
                "('J37A', 'J37A', '" + sCredito + "', NULL, '2026-12-01', 'Cliente 937', 'F', 45, 'Y'), ('J37D', 'J37D', NULL, '" + sDevolucion + "', '2026-12-02', 'Cliente 937', 'NC', 7, 'Y')",
                "INSERT INTO \"@RENMEZO_01VENTARETENIMP\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_LINEA, U_RENMEZO_CODIGORETEN, U_RENMEZO_TIPORETENCION, U_RENMEZO_TARIFA, U_RENMEZO_TIPOBASE, U_RENMEZO_PORCENTAJEBASE) " +
                "VALUES ('J37A', 'J37A', '" + sCredito + "', 1, 'ISR', 'R', 10, 'S', 100)",
                "INSERT INTO \"@RENMEZO_01OPERABANORTE\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_MONTOABIERTO, U_RENMEZO_TARJETAHABIENT, U_RENMEZO_REFERENCIA, U_RENMEZO_CODIGOAUTORIZA, U_RENMEZO_ESTATUS) " +
                "VALUES ('J37A', 'B937A', '" + sCredito + "', 116, 'JUAN', 'R1', 'A1', 'A'), ('J37B', 'B937B', '" + sCredito + "', 10, 'JUAN', 'R2', 'A2', 'C')");
        }

        [Fact]
        public void ReimpresionRetencionesYOperacionesBanorte()
        {
            PrepararVenta("N");

            var oFactura = Servicio.Llamar("RegresarFacturaOtraSucursal", ("sFolio", sCredito), ("sSucursal", "001"), ("sTipo", "CR")).Descendants("Reimpresion").Single();
            // The expected value is the prefix, " - ", then the invoice number, giving "F - 45".
            Assert.Equal("F - 45", oFactura.Element("FolioFactura").Value);
            // The station name comes from the @RENMEZO_01ESTTRABAJO row with Code '937'.
            Assert.Equal("Caja 937", oFactura.Element("Estacion").Value);

            var oRetencion = Servicio.Llamar("ObtenerRetencionVentaOtraSucursal", ("sFolio", sCredito), ("sSucursal", "001")).Descendants("Retenciones").Single();
            Assert.Equal("ISR", oRetencion.Element("CodigoRetencion").Value);

            // solo las operaciones activas, y solo si la venta es de la sucursal dada
            var oOperaciones = Servicio.Llamar("RegresarOperacionesBanorteOtraSucursal", ("sSucursal", "937"), ("sTabla", "Operaciones"), ("sFolioVenta", sCredito));
            Assert.Equal(new[] { "B937A" }, oOperaciones.Descendants("FolioBanorte").Select(e => e.Value));
            // The same folio queried with branch "001" returns no rows, because the sale's branch
            // is 937.
            Assert.Empty(Servicio.Llamar("RegresarOperacionesBanorteOtraSucursal", ("sSucursal", "001"), ("sTabla", "Operaciones"), ("sFolioVenta", sCredito)).Descendants("FolioBanorte"));

            // The count is expected to be 2, so this call includes the cancelled row that the
            // operations query leaves out.
            Assert.Equal("2", Servicio.Llamar("RegresarPagosBanorte", ("sSucursal", "937"), ("sTabla", "Pagos"), ("sFolioVenta", sCredito)).Descendants("Cuenta").Single().Value);
        }

        [Fact]
        public void ReimpresionDeDocumentosCanceladosSegunConfiguracion()
        {
            // la devolución está cancelada: solo se reimprime con la configuración en Y
            PrepararVenta("N");
            // With the flag at 'N', the cancelled return gives no Reimpresion element at all; the
            // call does not return an error.
            Assert.Empty(Servicio.Llamar("RegresarFacturaOtraSucursal", ("sFolio", sDevolucion), ("sSucursal", "001"), ("sTipo", "DE")).Descendants("Reimpresion"));

            PrepararVenta("Y");
            var oFactura = Servicio.Llamar("RegresarFacturaOtraSucursal", ("sFolio", sDevolucion), ("sSucursal", "001"), ("sTipo", "DE")).Descendants("Reimpresion").Single();
            // FolioVenta is filled from the return's FOLIOCAJA.
            Assert.Equal(sCredito, oFactura.Element("FolioVenta").Value);
            Assert.Equal("NC - 7", oFactura.Element("FolioFactura").Value);

            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01CONFIGURACION\"");
            var oRespuesta = Servicio.Llamar("RegresarFacturaOtraSucursal", ("sFolio", sCredito), ("sSucursal", "001"), ("sTipo", "CR"));
            // The credit sale is active, yet with no configuration row the call returns this
            // error, so the configuration is read whatever the document's status.
            Assert.Equal("Error al obtener la configuración para reimprimir facturas devueltas o canceladas", oRespuesta.Texto("sError"));
        }
    }
}
