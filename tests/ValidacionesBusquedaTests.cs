/*
 * Tests the checks the centralized search runs before importing a sales order. PrepararPedido
 * seeds order 9282 (DocNum 5282) with two open lines, a Retail One sale row linked by folio, and a
 * rate for currency J28 dated today. Small helpers wrap each service call with fixed branch 912
 * and this folio. The tests then close lines or the header, renumber lines or change the sale row
 * between calls, and check the result flag and the code returned in sError.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Validaciones de la búsqueda centralizada antes de importar un documento de SAP
    /// </summary>
    public class ValidacionesBusquedaTests
    {
        /// <summary>
        /// Stored both as ORDR.NumAtCard and as the sale row's Name; that shared value is what
        /// links the order to the sale.
        /// </summary>
        private const string sFolio = "J28PE1";

        /// <summary>
        /// Pedido 5282 (venta de Retail One J28PE1, sucursal 912) abierto con las partidas 0 y 1 del artículo J28A; tipo de cambio del dólar de hoy 17.5
        /// </summary>
        private static void PrepararPedido()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"ORDR\" WHERE \"DocEntry\" = 9282",
                "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"CardCode\", \"DocStatus\") VALUES (9282, 5282, '" + sFolio + "', 'J28C', 'O')",
                "DELETE FROM \"RDR1\" WHERE \"DocEntry\" = 9282",
                "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"LineStatus\", \"U_RENMEZO_01NUMPARTIDA\") VALUES (9282, 0, 'J28A', 'O', '1'), (9282, 1, 'J28A', 'O', '2')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sFolio + "'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\") VALUES ('J28V1', '" + sFolio + "', '912', 'PE', 'A')",
                "DELETE FROM \"ORTT\" WHERE \"Currency\" = 'J28'",
                "INSERT INTO \"ORTT\" (\"RateDate\", \"Currency\", \"Rate\") VALUES (CURDATE(), 'J28', 17.5)");
        }

        /// <summary>
        /// Las partidas del documento de Retail One como las manda la caja por SOAP (DataTable: esquema y diffgram)
        /// </summary>
        private static XElement TiposCambio(DateTime dFecha, double dTipoCambio)
        {
            // Builds two rows: partida 1 always at 17.5 and partida 2 at dTipoCambio, both dated
            // dFecha as yyyyMMdd. The schema and the DiffGram are serialized separately and sent
            // as the two elements of oDocumentoR1. Example: with dTipoCambio 18, only partida 2
            // differs from the stored 17.5, and sResultado is expected to be "2".
            var oTabla = new DataTable("Partidas");
            // Only TipoCambio is typed double so that the schema declares it numeric; the other
            // columns default to string.
            oTabla.Columns.Add("NumeroPartida"); oTabla.Columns.Add("Fecha"); oTabla.Columns.Add("Moneda"); oTabla.Columns.Add("TipoCambio", typeof(double));
            oTabla.Rows.Add("1", dFecha.ToString("yyyyMMdd"), "J28", 17.5);
            oTabla.Rows.Add("2", dFecha.ToString("yyyyMMdd"), "J28", dTipoCambio);
            var oEsquema = new StringWriter(); oTabla.WriteXmlSchema(oEsquema);
            var oDiffgram = new StringWriter(); oTabla.WriteXml(oDiffgram, XmlWriteMode.DiffGram);
            return Servicio.Llamar("ValidarTiposCambioPartidas", ("oDocumentoR1", new object[] { XElement.Parse(oEsquema.ToString()), XElement.Parse(oDiffgram.ToString()) }),
                ("sSucursal", "912"), ("sResultado", ""));
        }

        private static XElement PedidoAbierto() => Servicio.Llamar("ValidarPedidoAbierto", ("sFolio", sFolio), ("sSucursal", "912"), ("sResultado", ""));
        /// <summary>
        /// Passes DocNum 5282, not DocEntry 9282.
        /// </summary>
        private static XElement Consecutivas() => Servicio.Llamar("ValidarPartidasConsecutivasBusquedaCen", ("sFolioSBO", "5282"), ("sTipo", "PE"), ("sSucursal", "912"));
        /// <summary>
        /// Each entry is folio, type and partida joined by commas, for partidas 1 and 2.
        /// </summary>
        private static XElement StatusDocumento() => Servicio.Llamar("RegresarStatusDocumento", ("sFolios", new[] { sFolio + ",PE,1", sFolio + ",PE,2" }));
        private static XElement EstatusDocumento(string sPartida) => Servicio.Llamar("ValidarEstatusDocumento", ("sSucursal", "912"), ("sFolioBase", sFolio),
            ("sPartidaBase", sPartida), ("bFolioSBO", false));
        /// <summary>
        /// Returns only the result text. It is "false" while the sale row has no FOLIODESTINO and
        /// "true" after one is set.
        /// </summary>
        private static string EstatusPedido() => Servicio.Llamar("ValidarEstatusPedido", ("sFolio", sFolio), ("sSucursal", "912")).Texto("ValidarEstatusPedidoResult");

        [Fact]
        public void PedidoAbiertoConPartidasConsecutivasYTiposDeCambio()
        {
            PrepararPedido();
            Assert.Equal("true", PedidoAbierto().Texto("ValidarPedidoAbiertoResult"));
            Assert.Equal("true", Consecutivas().Texto("ValidarPartidasConsecutivasBusquedaCenResult"));
            Assert.Equal("true", StatusDocumento().Texto("RegresarStatusDocumentoResult"));
            Assert.Equal("true", EstatusDocumento("2").Texto("ValidarEstatusDocumentoResult"));
            Assert.Equal("false", EstatusPedido());
            Assert.Equal("true", TiposCambio(DateTime.Today, 17.5).Texto("ValidarTiposCambioPartidasResult"));
        }

        [Fact]
        public void DocumentoCerradoOPartidaCerradaSeRechazan()
        {
            PrepararPedido();
            BaseDatos.Ejecutar("UPDATE \"RDR1\" SET \"LineStatus\" = 'C' WHERE \"DocEntry\" = 9282 AND \"LineNum\" = 1");
            // The expected text puts 1, J28A and the folio after code 1866.
            Assert.Equal("1866\uF0531\uF053J28A\uF053" + sFolio, StatusDocumento().Texto("sError"));
            Assert.Equal("47191", EstatusDocumento("2").Texto("sError"));
            Assert.Equal("true", EstatusDocumento("1").Texto("ValidarEstatusDocumentoResult"));
            // partidas 0 y 2: falta la 1
            BaseDatos.Ejecutar("UPDATE \"RDR1\" SET \"LineStatus\" = 'O' WHERE \"DocEntry\" = 9282", "UPDATE \"RDR1\" SET \"LineNum\" = 2 WHERE \"DocEntry\" = 9282 AND \"LineNum\" = 1");
            // With lines numbered 0 and 2, the gap is expected to give 3779.
            Assert.Equal("3779", Consecutivas().Texto("sError"));

            BaseDatos.Ejecutar("UPDATE \"ORDR\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 9282");
            Assert.Equal("1865\uF053" + sFolio, StatusDocumento().Texto("sError"));
            var oCerrado = PedidoAbierto();
            // The sale row's status is 'A' and the order's DocStatus is now 'C'; sResultado is
            // expected to hold "A - C".
            Assert.Equal(("false", "271004", "A - C"), (oCerrado.Texto("ValidarPedidoAbiertoResult"), oCerrado.Texto("sError"), oCerrado.Texto("sResultado")));
            // el pedido ya procesado en Retail One (con folio destino) se marca como error
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01VENTA\" SET \"U_RENMEZO_FOLIODESTINO\" = '912002CA000001' WHERE \"Name\" = '" + sFolio + "'");
            Assert.Equal("true", EstatusPedido());
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sFolio + "'");
            // The order is still closed, yet 0678 comes back rather than 271004, so the missing
            // sale row is checked first.
            Assert.Equal("0678", PedidoAbierto().Texto("sError"));
        }

        [Fact]
        public void TipoDeCambioDistintoOInexistente()
        {
            PrepararPedido();
            var oDistinto = TiposCambio(DateTime.Today, 18);
            Assert.Equal(("false", "271006", "2"), (oDistinto.Texto("ValidarTiposCambioPartidasResult"), oDistinto.Texto("sError"), oDistinto.Texto("sResultado")));
            // With no ORTT rate for yesterday, the expected code is 271005 even though the rates
            // match.
            Assert.Equal("271005", TiposCambio(DateTime.Today.AddDays(-1), 17.5).Texto("sError"));
        }
    }
}
