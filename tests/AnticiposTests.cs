/*
 * Tests the service's down-payment invoice methods: listing a customer's invoices, validating that
 * an amount can still be applied, and reporting whether an invoice is applied or blocked.
 * PrepararAnticipo resets company and configuration rows and a single ODPI invoice 9261 for
 * customer J26C. AnticipoAbierto builds the DataSet a register would send and joins the result and
 * sError with "|", so one assert checks both. The facts then change DpmAppl, the foreign-currency
 * balance columns or the folio control table to move the invoice between states.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Facturas de anticipo (ODPI) que se pueden aplicar a una venta
    /// </summary>
    public class AnticiposTests
    {
        /// <summary>
        /// Stored as the invoice's NumAtCard; the status and applied checks look the invoice up by
        /// this folio.
        /// </summary>
        private const string sFolio = "909002AN000001";

        /// <summary>
        /// Anticipo abierto 9261 del cliente J26C: 100 más 16 de impuesto, sin aplicar, con CFDI 3.3
        /// </summary>
        private static void PrepararAnticipo()
        {
            // CINF and OADM are emptied completely and refilled with one row each. The
            // folio-control rows for 9261 are deleted, so a block left by an earlier fact does not
            // carry over. The open balance is DpmAmnt 100 minus DpmAppl 0.
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (900000)",
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\", \"MainCurncy\", \"DispPosDeb\", \"SumDec\") VALUES ('N', 'MXN', 'N', 2)",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'", "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_MAPFOLIOUUID\") VALUES ('1', '1', '')",
                "DELETE FROM \"@RENMEZO_01CAMPOEXTRA\" WHERE \"Code\" = '6'",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '9261'",
                "DELETE FROM \"ODPI\" WHERE \"DocEntry\" = 9261",
                "INSERT INTO \"ODPI\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"CardCode\", \"U_RENMEZO_01RETAILONE\", \"CANCELED\", \"DpmStatus\", \"DocStatus\", \"DocTotal\", \"DpmAmnt\", \"DpmAppl\", " +
                    "\"VatSum\", \"DpmAppVat\", \"DocCur\", \"DocDate\", \"U_RENMEZO_02VERSIONCFDI\", \"U_RENMEZO_02FOLIOOPER\") " +
                    "VALUES (9261, 5261, '" + sFolio + "', 'J26C', 'Y', 'N', 'O', 'C', 116, 100, 0, 16, 0, 'MXN', CURDATE(), 3.3, 'UUID-J26')",
                "DELETE FROM \"DPI1\" WHERE \"DocEntry\" = 9261", "INSERT INTO \"DPI1\" (\"DocEntry\", \"VatPrcnt\", \"TaxCode\", \"TaxStatus\") VALUES (9261, 16, 'IVA16', 'Y')");
        }

        /// <summary>
        /// Lists J26C's invoices in MXN under table name "Anticipos".
        /// </summary>
        private static XElement RegresarAnticipos() => Servicio.Llamar("RegresarFacturasAnticipo", ("sSucursal", "909"), ("sTabla", "Anticipos"), ("sCodigoSocio", "J26C"), ("sCodigoMoneda", "MXN"));

        /// <summary>
        /// El DataSet "FacturaAnticipo" como lo manda la caja por SOAP (esquema y diffgram)
        /// </summary>
        private static string AnticipoAbierto(double dMontoPagado, string sMonedaExtranjera = "N", params double[] dMontosLocalesSiguientes)
        {
            // Only the first row can be marked foreign currency; every extra amount is added as a
            // local-currency row for the same invoice.
            var oDatos = new DataSet("Datos");
            var oTabla = oDatos.Tables.Add("FacturaAnticipo");
            oTabla.Columns.Add("DocumentoSBO"); oTabla.Columns.Add("MonedaExtranjera"); oTabla.Columns.Add("MontoPagadoSinImpuesto", typeof(double));
            oTabla.Rows.Add("9261", sMonedaExtranjera, dMontoPagado);
            foreach (double dMonto in dMontosLocalesSiguientes)
                oTabla.Rows.Add("9261", "N", dMonto);
            // Schema and diffgram are written separately and sent as the two child elements that a
            // DataSet parameter carries in SOAP.
            var oEsquema = new StringWriter(); oDatos.WriteXmlSchema(oEsquema);
            var oDiffgram = new StringWriter(); oDatos.WriteXml(oDiffgram, XmlWriteMode.DiffGram);
            var oParametro = Servicio.Llamar("ValidarFacturaAnticipoAbierta", ("sSucursal", "909"),
                ("oDatos", new object[] { XElement.Parse(oEsquema.ToString()), XElement.Parse(oDiffgram.ToString()) }));
            return oParametro.Texto("ValidarFacturaAnticipoAbiertaResult") + "|" + oParametro.Texto("sError");
        }

        [Fact]
        public void AnticiposDelClienteSeListanYSeValidan()
        {
            PrepararAnticipo();
            var oAnticipos = RegresarAnticipos();
            Assert.Equal("", oAnticipos.Texto("sError"));
            Assert.Contains("<FolioR1>" + sFolio + "</FolioR1>", oAnticipos.ToString());
            // Nothing has been applied yet, so the whole DocTotal of 116 is still pending.
            Assert.Contains("<ImporteNetoPendiente>116", oAnticipos.ToString());
            Assert.Contains("UUID-J26", oAnticipos.ToString());

            // 50 fits within the 100 balance.
            Assert.Equal("true|", AnticipoAbierto(50));
            // en moneda extranjera se compara el saldo en esa moneda, también con un monto entero
            BaseDatos.Ejecutar("UPDATE \"ODPI\" SET \"DpmAmntFC\" = 60, \"DpmApplFc\" = 0 WHERE \"DocEntry\" = 9261");
            Assert.Equal("true|", AnticipoAbierto(60, "Y"));
            // tras una partida en moneda extranjera, la siguiente en moneda local se compara con el saldo local
            Assert.Equal("true|", AnticipoAbierto(60, "Y", 90));
            Assert.Equal("false", Servicio.Llamar("FacturaAnticipoAplicada", ("sFolioFactAnticipo", sFolio), ("sSucursal", "909")).Texto("FacturaAnticipoAplicadaResult"));
            Assert.Equal("true", Servicio.Llamar("ValidarEstadoFacturaAnticipo", ("sSucursal", "909"), ("sFolio", sFolio)).Texto("ValidarEstadoFacturaAnticipoResult"));
        }

        [Fact]
        public void AnticipoSinSaldoBloqueadoOAplicado()
        {
            PrepararAnticipo();
            // 100.5 exceeds the 100 balance, so the error is code 27924 followed by the DocEntry.
            Assert.Equal("false|27924,9261", AnticipoAbierto(100.5));
            // aplicado por completo: la consulta de estado y la de aplicada lo ven
            BaseDatos.Ejecutar("UPDATE \"ODPI\" SET \"DpmAppl\" = 100 WHERE \"DocEntry\" = 9261");
            // DpmAppl now equals DpmAmnt, so the invoice reports as applied and its status check
            // returns 39367.
            Assert.Equal("true", Servicio.Llamar("FacturaAnticipoAplicada", ("sFolioFactAnticipo", sFolio), ("sSucursal", "909")).Texto("FacturaAnticipoAplicadaResult"));
            Assert.Equal("39367", Servicio.Llamar("ValidarEstadoFacturaAnticipo", ("sSucursal", "909"), ("sFolio", sFolio)).Texto("sError"));
            // A folio with no invoice gives 271025.
            Assert.Equal("271025", Servicio.Llamar("ValidarEstadoFacturaAnticipo", ("sSucursal", "909"), ("sFolio", "909002AN999999")).Texto("sError"));
            // bloqueado por otro documento (control de folios tipo F): ni se lista ni se puede aplicar
            BaseDatos.Ejecutar("UPDATE \"ODPI\" SET \"DpmAppl\" = 0 WHERE \"DocEntry\" = 9261",
                "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('J26F1', '9261', 'F')");
            // The blocking message starts with the DocEntry, and the blocked invoice is also left
            // out of the listing.
            Assert.StartsWith("false|La factura de anticipo 9261 se encuentra bloqueada", AnticipoAbierto(50));
            Assert.DoesNotContain(sFolio, RegresarAnticipos().ToString());
        }

        [Fact]
        public void SinConfiguracionDelConsolidadorNoHayAnticipos()
        {
            PrepararAnticipo();
            // The configuration file sits in the folder returned by ObtenerRutaEjecucion; renaming
            // it makes the service miss it.
            string sArchivo = Path.Combine(Servicio.Llamar("ObtenerRutaEjecucion", ("sSucursal", "909")).Texto("ObtenerRutaEjecucionResult"), "SO1_XM_ConsolaCentralConfiguracion.xml");
            File.Move(sArchivo, sArchivo + ".j26");
            try
            {
                var oRespuesta = RegresarAnticipos();
                // Without the file, the listing returns 27937 and no result rows.
                Assert.Equal("27937", oRespuesta.Texto("sError"));
                Assert.DoesNotContain(oRespuesta.Elements(), e => e.Name.LocalName == "RegresarFacturasAnticipoResult" && e.HasElements);
            }
            finally
            {
                // Runs even when an assert fails, restoring the file the other facts need.
                File.Move(sArchivo + ".j26", sArchivo);
            }
        }
    }
}
