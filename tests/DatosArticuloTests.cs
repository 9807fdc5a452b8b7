/*
 * Checks three read-only lookups of the service against rows the test writes itself: item details
 * found by barcode, the scale-label format with its variable fields, and the exchange rates for
 * one day. Each test deletes and re-inserts its own rows through BaseDatos.Ejecutar before calling
 * Servicio.Llamar, so it does not rely on earlier contents of those tables.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Datos maestros del artículo, formato de etiqueta de báscula y tipos de cambio
    /// </summary>
    public class DatosArticuloTests
    {
        /// <summary>
        /// Fixes branch 970 and passes the translation texts, so the assertions can check that Y/N
        /// flags come back as "Sí"/"No" and a missing value as "N/A".
        /// </summary>
        private static XElement Detalles(string sCodigo) => Servicio.Llamar("ObtenerDetallesArticulo", ("sCodigo", sCodigo), ("sSucursal", "970"), ("sTabla", "DetallesArticulo"),
            ("sCampo", ""), ("sTraduccionNoAplica", "N/A"), ("sTraduccionSi", "Sí"), ("sTraduccionNo", "No"));

        [Fact]
        public void ArticuloFormatoBasculaYTiposDeCambio()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J41A'",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"CodeBars\", \"ItmsGrpCod\", \"FirmCode\", \"InvntItem\", \"SellItem\", \"OnHand\") VALUES ('J41A', 'Queso', '7500041', 941, -1, 'Y', 'N', 12)",
                "DELETE FROM \"OITB\" WHERE \"ItmsGrpCod\" = 941", "INSERT INTO \"OITB\" (\"ItmsGrpCod\", \"ItmsGrpNam\") VALUES (941, 'Lácteos')",
                "DELETE FROM \"@RENMEZO_01FORMATOBASC\" WHERE \"Code\" = 'J41F'", "INSERT INTO \"@RENMEZO_01FORMATOBASC\" (\"Code\", \"Name\", \"U_RENMEZO_PREFIJO\", \"U_RENMEZO_FORMATO\", \"U_RENMEZO_ACTIVO\") VALUES ('J41F', 'Peso J41', '20', 'PPCCCCCWWWWWD', 'Y')",
                "DELETE FROM \"@RENMEZO_01VALVARI\" WHERE \"U_RENMEZO_CODIGOFORMATO\" = 'J41F'",
                "INSERT INTO \"@RENMEZO_01VALVARI\" (\"Code\", \"Name\", \"U_RENMEZO_CODIGOFORMATO\", \"U_RENMEZO_VARIABLE\", \"U_RENMEZO_POSICION\", \"U_RENMEZO_LONGITUD\", \"U_RENMEZO_DECIMALES\") VALUES ('J41V2', 'Peso', 'J41F', 'W', 8, 5, 3), ('J41V1', 'Codigo', 'J41F', 'C', 3, 5, 0)",
                "DELETE FROM \"ORTT\" WHERE \"RateDate\" IN ('2031-07-09', '2031-07-10')",
                "INSERT INTO \"ORTT\" (\"RateDate\", \"Currency\", \"Rate\") VALUES ('2031-07-09', 'U41', 17.1), ('2031-07-09', 'E41', 18.9), ('2031-07-10', 'U41', 17.2)");

            // por código o por código de barras, con los sí/no y "no aplica" traducidos
            var oDetalle = Detalles("7500041");
            // The lookup passes the barcode 7500041, yet item code J41A comes back, so details are
            // found by barcode as well as by code.
            Assert.Equal(new[] { "J41A" }, Valores(oDetalle, "Codigo"));
            Assert.Equal(new[] { "Lácteos" }, Valores(oDetalle, "Grupo"));
            // With FirmCode -1 seeded, the manufacturer comes back as the N/A text passed in.
            Assert.Equal(new[] { "N/A" }, Valores(oDetalle, "Fabricante"));
            Assert.Equal(new[] { "Sí" }, Valores(oDetalle, "Inventariable"));
            Assert.Equal(new[] { "No" }, Valores(oDetalle, "Venta"));
            // An unknown code yields no Codigo value instead of an error.
            Assert.Empty(Valores(Detalles("J41Z"), "Codigo"));

            var oFormato = Servicio.Llamar("ObtenerFormatoBascula", ("sSucursal", "970"));
            // The format matches the variable rows: C starts at position 3 with length 5
            // (characters 3 to 7) and W at position 8 with length 5 (characters 8 to 12).
            Assert.Equal("PPCCCCCWWWWWD", oFormato.Descendants("FORMATOBASC").Single(e => e.Element("Codigo").Value == "J41F").Element("Formato").Value);
            // The rows were inserted W first, so expecting C then W checks the order in which the
            // service returns them.
            Assert.Equal(new[] { "C", "W" }, oFormato.Descendants("VALVARI").Where(e => e.Element("CodigoFormato").Value == "J41F").Select(e => e.Element("Variable").Value));

            var oTipos = Servicio.Llamar("RecuperarTiposCambioMonedasExtranjeras", ("sSucursal", "970"), ("sFecha", "20310709"));
            // Only the rates for the requested day are expected; the 17.2 rate stored for the
            // following day must be left out. Sorting makes the check independent of row order,
            // and the values carry six decimal places.
            Assert.Equal(new[] { "E41", "U41" }, Valores(oTipos, "Moneda").OrderBy(s => s));
            Assert.Equal(new[] { "17.100000", "18.900000" }, Valores(oTipos, "Valor").OrderBy(s => s));
        }

        [Fact]
        public void FormatoBasculaSinTablaDeVariablesRegresaElCodigo()
        {
            // Inside BaseDatos.SinTabla for the variables table, the call must report code 271022
            // and return no format rows at all.
            BaseDatos.SinTabla("@RENMEZO_01VALVARI", () =>
            {
                var oRespuesta = Servicio.Llamar("ObtenerFormatoBascula", ("sSucursal", "970"));
                Assert.Equal("271022", oRespuesta.Texto("sError"));
                Assert.Empty(oRespuesta.Descendants("FORMATOBASC"));
            });
        }
    }
}
