/*
 * Tests the collective-warehouse stock queries, bill-of-materials validation and the lookups of
 * served lines with their serials and batches. PrepararColectivo rewrites every branch, warehouse,
 * stock, item and bill-of-materials row these facts read, so the facts do not depend on the order
 * they run in. Cantidad wraps the two stock methods for branch 911 and warehouse J02C and returns
 * the result text along with sError. The expected quantities below are derived from the seeded
 * OnHand and IsCommited values.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Almacén colectivo: cantidad disponible, listas de materiales y partidas surtidas (series y lotes)
    /// </summary>
    public class AlmacenColectivoTests
    {
        // el tipo char viaja por SOAP como su código numérico
        private const int D = 'D', E = 'E', X = 'X';

        /// <summary>
        /// Branch 911 ("N") owns active warehouse J02W, and branch 912 ("A") owns none. Only J02C
        /// is flagged as collective. Stock in J02C: J02A 12 on hand with 4 committed, J02E 3 with
        /// 5, J02B 10 and J02D 5. J02B is serial-managed and J02D batch-managed.
        /// </summary>
        private static void PrepararColectivo() => BaseDatos.Ejecutar(
            "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('911', '912')",
            "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_TIPOSUCURSAL\") VALUES ('911', 'Venta J02', 'N'), ('912', 'Almacen J02', 'A')",
            "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" IN ('911', '912')",
            "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"LineId\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\") VALUES ('911', 1, 'J02W', 'Y')",
            "DELETE FROM \"OWHS\" WHERE \"WhsCode\" IN ('J02C', 'J02W', 'J02X')",
            "INSERT INTO \"OWHS\" (\"WhsCode\", \"WhsName\", \"U_RENMEZO_01ALMACENCOLEC\") VALUES ('J02C', 'Colectivo J02', 'Y'), ('J02W', 'Almacen 911', 'N'), ('J02X', 'Ajeno J02', 'N')",
            "DELETE FROM \"OITW\" WHERE \"ItemCode\" IN ('J02A', 'J02E', 'J02B', 'J02D')",
            "INSERT INTO \"OITW\" (\"ItemCode\", \"WhsCode\", \"OnHand\", \"IsCommited\", \"Locked\") VALUES ('J02A', 'J02C', 12, 4, 'N'), ('J02E', 'J02C', 3, 5, 'N'), ('J02B', 'J02C', 10, 0, 'N'), ('J02D', 'J02C', 5, 0, 'N')",
            "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J02K', 'J02S', 'J02B', 'J02D')",
            "INSERT INTO \"OITM\" (\"ItemCode\", \"InvntItem\", \"TreeType\", \"ManSerNum\", \"ManBtchNum\", \"SalFactor1\", \"SalFactor2\", \"SalFactor3\", \"SalFactor4\") VALUES ('J02K', 'N', 'S', 'N', 'N', 1, 1, 1, 1), ('J02S', 'N', 'S', 'N', 'N', 1, 1, 1, 1), ('J02B', 'Y', 'N', 'Y', 'N', 1, 1, 1, 1), ('J02D', 'Y', 'N', 'N', 'Y', 1, 1, 1, 1)",
            // J02K = 2 x J02B + 1 x J02S (lista de materiales), J02S = 4 x J02D
            "DELETE FROM \"OITT\" WHERE \"Code\" IN ('J02K', 'J02S')", "INSERT INTO \"OITT\" (\"Code\", \"Qauntity\", \"HideComp\") VALUES ('J02K', 1, 'N'), ('J02S', 1, 'N')",
            "DELETE FROM \"ITT1\" WHERE \"Father\" IN ('J02K', 'J02S')", "INSERT INTO \"ITT1\" (\"Father\", \"Code\", \"Quantity\") VALUES ('J02K', 'J02B', 2), ('J02K', 'J02S', 1), ('J02S', 'J02D', 4)");

        /// <summary>
        /// cValidacion is sent as the character's code, the way the constants above declare it.
        /// </summary>
        private static string Cantidad(string sMetodo, string sArticulo, int cValidacion, out string sError)
        {
            var oRespuesta = Servicio.Llamar(sMetodo, ("sArticulo", sArticulo), ("sSucursal", "911"), ("sAlmacenColectivo", "J02C"), ("cValidacion", cValidacion));
            sError = oRespuesta.Texto("sError");
            return oRespuesta.Texto(sMetodo + "Result");
        }

        [Fact]
        public void InventarioColectivoDisponibleOExistencia()
        {
            PrepararColectivo();
            // With D the result is OnHand minus IsCommited: 12 - 4 = 8.
            Assert.Equal("8", Cantidad("RegresarInventarioColectivo", "J02A", D, out string sError));
            Assert.Equal("", sError);
            // With E only OnHand is returned: 12.
            Assert.Equal("12", Cantidad("RegresarInventarioColectivo", "J02A", E, out sError));
        }

        [Fact]
        public void SinCantidadPositivaSoloLaSucursalMovilRegresaLaCantidad()
        {
            PrepararColectivo();
            // J02E has 3 - 5 = -2 available; because that is not positive, the plain method
            // answers 0 with code 27938.
            Assert.Equal("0", Cantidad("RegresarInventarioColectivo", "J02E", D, out string sError));
            Assert.Equal("27938", sError);
            // The mobile-branch variant returns the negative -2 itself, with no error.
            Assert.Equal("-2", Cantidad("RegresarInventarioColectivoSucursalMovil", "J02E", D, out sError));
            Assert.Equal("", sError);
            // With X the mobile variant gives 0 and 27938, even for J02A, which has stock.
            Assert.Equal("0", Cantidad("RegresarInventarioColectivoSucursalMovil", "J02A", X, out sError));
            Assert.Equal("27938", sError);
        }

        [Fact]
        public void ListaDeMaterialesContraElAlmacenColectivo()
        {
            PrepararColectivo();
            (string bResultado, string bLenguaje, string sError) Validar(string sSucursal, string sArticulo, string sAlmacen, double dCantidad)
            {
                // Local helper that returns result, bLenguaje and sError as one tuple, so each
                // case below is a single assert.
                var oRespuesta = Servicio.Llamar("ValidarInventarioAlmacenColectivoListaMateriales", ("sSucursal", sSucursal), ("sNumeroArticulo", sArticulo),
                    ("sAlmacen", sAlmacen), ("dCantidad", dCantidad));
                return (oRespuesta.Texto("ValidarInventarioAlmacenColectivoListaMaterialesResult"), oRespuesta.Texto("bLenguaje"), oRespuesta.Texto("sError"));
            }

            // One kit needs 2 of J02B (10 on hand) and 4 of J02D (5 on hand), so it validates.
            Assert.Equal(("true", "false", ""), Validar("911", "J02K", "J02C", 1));
            // 2 kits piden 8 de J02D (componente de la sublista J02S) y hay 5
            Assert.Equal(("false", "true", "0136"), Validar("911", "J02K", "J02C", 2));
            // una sucursal que no es de venta no valida existencia
            Assert.Equal(("true", "false", ""), Validar("912", "J02K", "J02C", 2));
            // J02Z is not seeded, so the validation fails with 0144.
            Assert.Equal(("false", "true", "0144"), Validar("911", "J02Z", "J02C", 1));
            // Branch 919 is not seeded, which gives 1958.
            Assert.Equal(("false", "true", "1958"), Validar("919", "J02K", "J02C", 1));
            // J02X exists but is not flagged collective, which gives 07297.
            Assert.Equal(("false", "true", "07297"), Validar("911", "J02K", "J02X", 1));
        }

        [Fact]
        public void PartidasSeriesYLotesSurtidosDelColectivo()
        {
            PrepararColectivo();
            BaseDatos.Ejecutar(
                "DELETE FROM \"OINV\" WHERE \"DocEntry\" = 91101", "INSERT INTO \"OINV\" (\"DocEntry\", \"DocNum\", \"NumAtCard\") VALUES (91101, 91101, '911002CA000001')",
                "DELETE FROM \"INV1\" WHERE \"DocEntry\" = 91101",
                "INSERT INTO \"INV1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"WhsCode\", \"DelivrdQty\", \"U_RENMEZO_01NUMPARTIDA\") VALUES (91101, 0, 'J02B', 'J02C', 2, 1), (91101, 1, 'J02D', 'J02C', 3, 2), (91101, 2, 'J02B', 'J02C', 1, 3)",
                "DELETE FROM \"OITL\" WHERE \"BaseEntry\" = 91101", "INSERT INTO \"OITL\" (\"LogEntry\", \"BaseType\", \"BaseEntry\", \"BaseLine\", \"ManagedBy\") VALUES (91101, 13, 91101, 0, 10000045), (91102, 13, 91101, 1, 10000044)",
                "DELETE FROM \"ITL1\" WHERE \"LogEntry\" IN (91101, 91102)", "INSERT INTO \"ITL1\" (\"LogEntry\", \"ItemCode\", \"SysNumber\", \"Quantity\") VALUES (91101, 'J02B', 1, -1), (91101, 'J02B', 2, -1), (91102, 'J02D', 1, -3), (91102, 'J02D', 2, -2)",
                "DELETE FROM \"OSRN\" WHERE \"ItemCode\" = 'J02B'", "INSERT INTO \"OSRN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\", \"Location\") VALUES ('J02B', 1, 'SERJ02-1', 'L1'), ('J02B', 2, 'SERJ02-2', 'L2')",
                "DELETE FROM \"OBTN\" WHERE \"ItemCode\" = 'J02D'", "INSERT INTO \"OBTN\" (\"ItemCode\", \"SysNumber\", \"DistNumber\", \"Notes\") VALUES ('J02D', 1, 'LOTEJ02', 'nota 1'), ('J02D', 2, 'LOTEJ02B', 'nota 2')",
                // una devolución del folio: partida 1 no entregada (remisión de devolución), partida 2 entregada (nota de crédito)
                "DELETE FROM \"@RENMEZO_01DEVOLUCION\" WHERE \"Name\" = 'J02DEV1'", "INSERT INTO \"@RENMEZO_01DEVOLUCION\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIOCAJA\") VALUES ('J02DEV1', 'J02DEV1', '911002CA000001')",
                "DELETE FROM \"@RENMEZO_01DEVOLUCIONDET\" WHERE \"U_RENMEZO_FOLIO\" = 'J02DEV1'",
                "INSERT INTO \"@RENMEZO_01DEVOLUCIONDET\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_PARTIDAVENTA\", \"U_RENMEZO_CANTIDAD\", \"U_RENMEZO_AFECTAINVETARI\") VALUES ('J02DEV1', 'J02DEV1', 1, 2, 1, 'Y')",
                "DELETE FROM \"ORIN\" WHERE \"DocEntry\" = 91121", "INSERT INTO \"ORIN\" (\"DocEntry\", \"NumAtCard\") VALUES (91121, 'J02DEV1')",
                "DELETE FROM \"RIN1\" WHERE \"DocEntry\" = 91121", "INSERT INTO \"RIN1\" (\"DocEntry\", \"LineNum\", \"BaseEntry\") VALUES (91121, 0, NULL)",
                "DELETE FROM \"ODLN\" WHERE \"DocEntry\" = 91111", "INSERT INTO \"ODLN\" (\"DocEntry\", \"NumAtCard\") VALUES (91111, 'J02DEV1')",
                "DELETE FROM \"DLN1\" WHERE \"DocEntry\" = 91111", "INSERT INTO \"DLN1\" (\"DocEntry\", \"BaseEntry\", \"BaseLine\", \"Quantity\") VALUES (91111, 91101, 0, 1)");

            var oPartidas = Servicio.Llamar("ObtenerDatosPartidasAlmacenColectivo", ("sFolio", "911002CA000001"), ("sPartidas", "1,2"), ("sSucursal", "911"))
                .Descendants("Detalle").ToList();
            Assert.Equal(new[] { "J02B", "J02D" }, oPartidas.Select(x => x.Element("Articulo").Value));
            // Follows each item's seeded ManSerNum: J02B "Y", J02D "N".
            Assert.Equal(new[] { "Y", "N" }, oPartidas.Select(x => x.Element("ManejaSeries").Value));
            // The returned quantities are decimals, parsed with the invariant culture so the
            // decimal separator does not depend on the machine.
            Assert.Equal(new[] { 1m, 0m }, oPartidas.Select(x => decimal.Parse(x.Element("CantidadNoEntregadaDevuelta").Value, System.Globalization.CultureInfo.InvariantCulture)));
            Assert.Equal(new[] { 0m, 1m }, oPartidas.Select(x => decimal.Parse(x.Element("CantidadEntregadaDevuelta").Value, System.Globalization.CultureInfo.InvariantCulture)));

            var oSeries = Servicio.Llamar("ObtenerSeriesPartidaAlmacenColectivo", ("sDocumentoSBO", "91101"), ("sLinea", "0"), ("sSucursal", "911"));
            Assert.Equal(new[] { "SERJ02-1", "SERJ02-2" }, oSeries.Descendants("Series").Select(x => x.Element("DistNumber").Value));

            var oLotes = Servicio.Llamar("ObtenerLotesPartidaAlmacenColectivo", ("sDocumentoSBO", "91101"), ("sLinea", "1"), ("sSucursal", "911"));
            // cada lote con sus propias notas
            Assert.Equal(new[] { "LOTEJ02", "LOTEJ02B" }, Filas.Valores(oLotes, "NumeroLote"));
            // The quantities are the magnitudes of the -3 and -2 ITL1 rows; the "0" format drops
            // any decimal places before comparing.
            Assert.Equal(new[] { "3", "2" }, Filas.Valores(oLotes, "Cantidad").Select(c => decimal.Parse(c, System.Globalization.CultureInfo.InvariantCulture).ToString("0")));
            Assert.Equal(new[] { "nota 1", "nota 2" }, Filas.Valores(oLotes, "Notes"));

            // sin documento SAP la consulta no se puede formar
            Assert.Equal("27993", Servicio.Llamar("ObtenerSeriesPartidaAlmacenColectivo", ("sDocumentoSBO", ""), ("sLinea", "0"), ("sSucursal", "911")).Texto("sError"));
        }
    }
}
