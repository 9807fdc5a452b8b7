/*
 * Tests for the Peruvian QR string. PrepararVentas seeds the company tax id, three sales, their
 * invoice rows, a return of the credit sale and its credit note, all under keys starting with J30
 * that are deleted first. CadenaQR calls the operation and returns sCadenaQR, whose expected value
 * is ten pipe-separated fields.
 */
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Facturación electrónica Perú (cadena QR de SUNAT)
    /// </summary>
    public class FacturacionPeruTests
    {
        /// <summary>
        /// The method name contains an accented character; its result element is this name plus
        /// "Result".
        /// </summary>
        private const string sMetodoQR = "RegresarCadenaQRFacturaciónPeru";

        private static void PrepararVentas()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"TaxIdNum\") VALUES ('20123456789')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE 'J30%'",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J30%'",
                "DELETE FROM \"@RENMEZO_01FACTURA\" WHERE \"Code\" LIKE 'J30%'",
                "DELETE FROM \"@RENMEZO_01DEVOLUCION\" WHERE \"Name\" LIKE 'J30%'",
                "DELETE FROM \"@RENMEZO_01DEVOLUCIONDET\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J30%'",
                "DELETE FROM \"@RENMEZO_01NOTACREDITO\" WHERE \"U_RENMEZO_FOLIODEVOL\" LIKE 'J30%'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Name\", \"U_RENMEZO_PARAMETRO1\", \"U_RENMEZO_TOTALNETO\", \"U_RENMEZO_FECHA\") VALUES " +
                    "('J30002CA000123', '6', 118, '2024-01-15'), ('J30002CR000124', '1', 59, '2024-01-16'), ('J30002CA000125', '6', 10, '2024-01-17')",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_IMPUESTO\") VALUES " +
                    "('J30002CA000123', 10), ('J30002CA000123', 8), ('J30002CR000124', 9), ('J30002CA000125', 1.5)",
                "INSERT INTO \"@RENMEZO_01FACTURA\" (\"Code\", \"U_RENMEZO_FOLIOVENTA\", \"U_RENMEZO_FOLIOCREDITO\", \"U_RENMEZO_PREFIJOFACTURA\", \"U_RENMEZO_FOLIOFACTURA\", \"U_RENMEZO_FOLIOOPER\", \"U_RENMEZO_RFC\") VALUES " +
                    "('J30F1', 'J30002CA000123', NULL, 'F001', '00000123', 'OPER-1', '20600000001'), " +
                    "('J30F2', NULL, 'J30002CR000124', 'B001', '00000124', 'OPER-2', '12345678'), " +
                    "('J30F3', 'J30002CA000125', NULL, 'F001', '00000125', NULL, '20600000001')",
                "INSERT INTO \"@RENMEZO_01DEVOLUCION\" (\"Name\", \"U_RENMEZO_TOTALNETOMONED\", \"U_RENMEZO_FECHA\", \"U_RENMEZO_FOLIOCAJA\") VALUES ('J30002ED000001', 59, '2024-01-20', 'J30002CR000124')",
                "INSERT INTO \"@RENMEZO_01DEVOLUCIONDET\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_IMPUESTO\") VALUES ('J30002ED000001', 9)",
                "INSERT INTO \"@RENMEZO_01NOTACREDITO\" (\"U_RENMEZO_FOLIODEVOL\", \"U_RENMEZO_PREFINOTACREDI\", \"U_RENMEZO_FOLIONOTACREDI\", \"U_RENMEZO_FOLIOOPER\", \"U_RENMEZO_RFC\") VALUES " +
                    "('J30002ED000001', 'FC01', '00000007', 'OPER-3', '12345678')");
        }

        /// <summary>
        /// bDevolucion makes the folio be looked up among returns instead of sales.
        /// </summary>
        private static string CadenaQR(string sFolio, bool bDevolucion) =>
            Servicio.Llamar(sMetodoQR, ("sSucursal", "001"), ("sFolioDocumento", sFolio), ("bDevolucion", bDevolucion)).Texto("sCadenaQR");

        [Fact]
        public void CadenaQRDeFactura()
        {
            PrepararVentas();

            // The fields are: tax id, type 01, prefix F001, folio 00000123, tax 18, net 118, sale
            // date, U_RENMEZO_PARAMETRO1 6, RFC, and operation folio OPER-1.
            Assert.Equal("20123456789|01|F001|00000123|18|118|2024-01-15|6|20600000001|OPER-1", CadenaQR("J30002CA000123", false));

            // The same U_RENMEZO_PARAMETRO1 value 6 comes back as sTipoDocumento.
            var oTipo = Servicio.Llamar("ObtenerDatosVentaDevolucionParaQRPeru", ("sSucursal", "001"), ("sFolioVenta", "J30002CA000123"));
            Assert.Equal("true", oTipo.Texto("ObtenerDatosVentaDevolucionParaQRPeruResult"));
            Assert.Equal("6", oTipo.Texto("sTipoDocumento"));
        }

        [Fact]
        public void TipoDeDocumentoFolioDeCreditoDevolucionYSinFolioDeOperacion()
        {
            // The credit sale yields tax 9 and total 59. The return takes its tax 9 from the
            // return detail, its total 59 from U_RENMEZO_TOTALNETOMONED, the 1 from the credit
            // sale reached through U_RENMEZO_FOLIOCAJA, and its prefix, folio, RFC and operation
            // folio from the credit note.
            PrepararVentas();

            // venta a crédito: se busca por el folio de crédito; adquiriente tipo 1 = nota de venta (03)
            Assert.Equal("20123456789|03|B001|00000124|9|59|2024-01-16|1|12345678|OPER-2", CadenaQR("J30002CR000124", false));
            // devolución: nota de crédito (07) con el adquiriente de la venta original
            Assert.Equal("20123456789|07|FC01|00000007|9|59|2024-01-20|1|12345678|OPER-3", CadenaQR("J30002ED000001", true));
            // sin folio de operación no hay cadena
            Assert.Equal("", CadenaQR("J30002CA000125", false));

            // An unknown folio returns false with error 40113 and bLenguaje true.
            var oRespuesta = Servicio.Llamar(sMetodoQR, ("sSucursal", "001"), ("sFolioDocumento", "J30002CA999999"), ("bDevolucion", false));
            Assert.Equal("false", oRespuesta.Texto(sMetodoQR + "Result"));
            Assert.Equal("40113", oRespuesta.Texto("sError"));
            Assert.Equal("true", oRespuesta.Texto("bLenguaje"));
        }
    }
}
