/*
 * Integration tests for the stock operations RegresarExistencias and RegresarComprometido. Each
 * test seeds fixed codes into the main database and into the sister company database NDB2, calls
 * the service through Servicio.Llamar, and checks rows of the XML response by their Codigo
 * element. PrepararExistencias has to run before LlamarExistencias, because the expected numbers
 * come from its rows; some tests then change one setting and call the service again. Tests that
 * rename the configuration file or add a column undo the change in finally blocks, so later tests
 * see the same files and schema.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Existencias por sucursal y por sociedad intercompañía (NDB2 en SO1_XM_ConsolaCentralConfiguracion.xml), comprometido
    /// </summary>
    public class ExistenciasTests
    {
        /// <summary>
        /// Seeds item J01A in four places: own branches 901 (region R1) and 902 (R2), the own
        /// collective warehouse J01C, and in NDB2 branches 951 (R1) and 952 (R9) plus the
        /// collective J01HC. Every insert is preceded by a delete of the same keys, so reruns start
        /// from the same state. The razón social argument is stored on filial F901, the parent of
        /// both own branches, and is the value the third test varies. Seeded OnHand/IsCommited
        /// values: J01A1 10/2, J01A2 7/1, J01C 30/5, J01H1 4/1, J01H2 6/0, J01HC 50/0.
        /// </summary>
        private static void PrepararExistencias(string sRazonSocial)
        {
            // The configuration row starts with U_RENMEZO_CALCOMPROMETID at 3; the first test
            // later sets it to 0. Only branch 901 is linked to monitor flow FJ01 through
            // U_RENMEZO_CATAFLUJMONITO, and 902 has none. The two approved deliveries dated
            // CURRENT_DATE always fall on the day the test runs.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"CompnyName\") VALUES ('Empresa J01')",
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\"",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_CALCOMPROMETID\", \"U_RENMEZO_CONSOLIDARREMI\", \"U_RENMEZO_CONSOLIDARFACM\") VALUES ('1', '1', 3, 'N', 'N')",
                "DELETE FROM \"@RENMEZO_01FILIALES\" WHERE \"Code\" = 'F901'",
                "INSERT INTO \"@RENMEZO_01FILIALES\" (\"Code\", \"Name\", \"U_RENMEZO_RAZONSOCIAL\") VALUES ('F901', 'F901', '" + sRazonSocial + "')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('901', '902')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILIAL\", \"U_RENMEZO_REGION\", \"U_RENMEZO_CANCELADA\", \"U_RENMEZO_CATAFLUJMONITO\") VALUES ('901', 'Sucursal J01', 'F901', 'R1', 'N', 'FJ01'), ('902', 'Otra J01', 'F901', 'R2', 'N', NULL)",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" IN ('901', '902')",
                "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"LineId\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_NOMBREALMACEN\", \"U_RENMEZO_ACTIVO\", \"U_RENMEZO_BLOQUEARVENTA\") VALUES ('901', 1, 'J01A1', 'Almacen 901', 'Y', 'N'), ('902', 1, 'J01A2', 'Almacen 902', 'Y', 'N')",
                "DELETE FROM \"OWHS\" WHERE \"WhsCode\" IN ('J01A1', 'J01A2', 'J01C')",
                "INSERT INTO \"OWHS\" (\"WhsCode\", \"WhsName\", \"U_RENMEZO_01ALMACENCOLEC\") VALUES ('J01A1', 'Almacen 901', 'N'), ('J01A2', 'Almacen 902', 'N'), ('J01C', 'Colectivo J01', 'Y')",
                "DELETE FROM \"OITW\" WHERE \"ItemCode\" = 'J01A'",
                "INSERT INTO \"OITW\" (\"ItemCode\", \"WhsCode\", \"OnHand\", \"IsCommited\", \"OnOrder\", \"Locked\") VALUES ('J01A', 'J01A1', 10, 2, 0, 'N'), ('J01A', 'J01A2', 7, 1, 0, 'N'), ('J01A', 'J01C', 30, 5, 0, 'N')",
                // entregas a domicilio autorizadas (flujo del monitor) hoy: 8 al colectivo de la sociedad hermana, 3 a la sucursal 901
                "DELETE FROM \"@RENMEZO_01FLUJOMONIPRIN\" WHERE \"U_RENMEZO_CODIGOFLUJMONI\" = 'FJ01'",
                "INSERT INTO \"@RENMEZO_01FLUJOMONIPRIN\" (\"Code\", \"U_RENMEZO_CODIGOFLUJMONI\", \"U_RENMEZO_CODPESTANA\", \"U_RENMEZO_ACTIVACION\", \"U_RENMEZO_ACCION\") VALUES ('FJ01', 'FJ01', 'P1', '02', 'P300')",
                "DELETE FROM \"@RENMEZO_01FLUJOMONIPEST\" WHERE \"U_RENMEZO_CODIGOFLUJMONI\" = 'FJ01'",
                "INSERT INTO \"@RENMEZO_01FLUJOMONIPEST\" (\"Code\", \"U_RENMEZO_CODIGOFLUJMONI\", \"U_RENMEZO_PESTANA\", \"U_RENMEZO_ESTADOINICIAL\") VALUES ('FJ01', 'FJ01', 'P1', 'E')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" IN ('J01V1', 'J01V2')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_SUCURSALDESTIN\", \"U_RENMEZO_FECHAENTREGA\") VALUES ('J01V1', 'J01V1', 'DA', 'AP', 'J01HC', CURRENT_DATE), ('J01V2', 'J01V2', 'DA', 'AP', '901', CURRENT_DATE)",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" IN ('J01V1', 'J01V2')",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_CANTIDAD\") VALUES ('J01V1', 'J01V1', 'J01A', 8), ('J01V2', 'J01V2', 'J01A', 3)");

            // la sociedad intercompañía NDB2
            BaseDatos.EjecutarEn("NDB2",
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"CompnyName\") VALUES ('Hermana J01')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('951', '952')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_REGION\", \"U_RENMEZO_CANCELADA\") VALUES ('951', 'Hermana misma region', 'R1', 'N'), ('952', 'Hermana otra region', 'R9', 'N')",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" IN ('951', '952')",
                "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"LineId\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\", \"U_RENMEZO_BLOQUEARVENTA\") VALUES ('951', 1, 'J01H1', 'Y', 'N'), ('952', 1, 'J01H2', 'Y', 'N')",
                "DELETE FROM \"OWHS\" WHERE \"WhsCode\" IN ('J01H1', 'J01H2', 'J01HC')",
                "INSERT INTO \"OWHS\" (\"WhsCode\", \"WhsName\", \"U_RENMEZO_01ALMACENCOLEC\") VALUES ('J01H1', 'Hermana 1', 'N'), ('J01H2', 'Hermana 2', 'N'), ('J01HC', 'Colectivo hermana', 'Y')",
                "DELETE FROM \"OITW\" WHERE \"ItemCode\" = 'J01A'",
                "INSERT INTO \"OITW\" (\"ItemCode\", \"WhsCode\", \"OnHand\", \"IsCommited\", \"OnOrder\", \"Locked\") VALUES ('J01A', 'J01H1', 4, 1, 0, 'N'), ('J01A', 'J01H2', 6, 0, 0, 'N'), ('J01A', 'J01HC', 50, 0, 0, 'N')");
        }

        /// <summary>
        /// Asks for item J01A from branch 901 with no maximum-quantity field and all three flags
        /// false. Tests that need other flags call the service directly.
        /// </summary>
        private static XElement LlamarExistencias() => Servicio.Llamar("RegresarExistencias", ("sArticulo", "J01A"), ("sSucursal", "901"), ("sTabla", "Existencias"),
            ("sCampoCantidadMaxima", ""), ("bDisminuirCantidadComprometidaExistencias", false), ("bOmitirValidacionAlmacenBloqueoVenta", false), ("bOmitirValidacionExistencia", false));

        /// <summary>
        /// Single throws when the code is missing or appears twice, so each lookup also asserts
        /// that the warehouse code occurs exactly once in the response.
        /// </summary>
        private static XElement Fila(XElement oRespuesta, string sCodigo) => oRespuesta.Descendants("Existencias").Single(x => x.Element("Codigo").Value == sCodigo);

        /// <summary>
        /// Parses with the invariant culture so the decimal text in the XML reads the same on any
        /// host locale.
        /// </summary>
        private static decimal Valor(XElement oFila, string sCampo) => decimal.Parse(oFila.Element(sCampo).Value, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// The expected row order is own branches, then the own collective, then the NDB2 branches
        /// and the NDB2 collective. For branch 901, 10 on hand minus 2 committed gives 8 available.
        /// </summary>
        [Fact]
        public void ExistenciasDeSucursalesColectivoYSociedadIntercompania()
        {
            PrepararExistencias("Razon J01");

            var oRespuesta = LlamarExistencias();

            Assert.Equal("", oRespuesta.Texto("sError"));
            Assert.Equal(new[] { "901", "902", "J01C", "951", "952", "J01HC" }, oRespuesta.Descendants("Existencias").Select(x => x.Element("Codigo").Value));
            Assert.Equal(8m, Valor(Fila(oRespuesta, "901"), "Disponible"));
            // Region is reported relative to the requesting branch 901: 902 (R2) and the sister
            // branch 952 (R9) come back as "3", and the sister branch 951, which shares R1, comes
            // back as "1".
            Assert.Equal("3", Fila(oRespuesta, "902").Element("Region").Value);
            Assert.Equal("Y", Fila(oRespuesta, "J01C").Element("AlmacenColectivo").Value);
            var oHermana = Fila(oRespuesta, "951");
            // The sister row takes its RazonSocial from NDB2's OADM company name, not from the
            // filial's razón social.
            Assert.Equal("Hermana J01", oHermana.Element("RazonSocial").Value);
            Assert.Equal("2", oHermana.Element("Orden").Value);
            Assert.Equal("1", oHermana.Element("Region").Value);
            // J01HC has 50 on hand and nothing committed, and delivery J01V1 of 8 units targets
            // it, so the next assertion expects 50 − 8 = 42.
            Assert.Equal("3", Fila(oRespuesta, "952").Element("Region").Value);
            // el colectivo de la sociedad hermana descuenta las entregas a domicilio autorizadas
            Assert.Equal(42m, Valor(Fila(oRespuesta, "J01HC"), "Disponible"));
            Assert.Equal(2, oRespuesta.Descendants("ExistenciaDetalles").Count());
            // con 0 días de comprometido cuentan las entregas de hoy
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01CONFIGURACION\" SET \"U_RENMEZO_CALCOMPROMETID\" = 0");
            // Dropping the setting from 3 to 0 still gives 42, because the delivery date is
            // CURRENT_DATE and is counted even with zero days.
            Assert.Equal(42m, Valor(Fila(LlamarExistencias(), "J01HC"), "Disponible"));
        }

        [Fact]
        public void LaVentaDeMostradorSeDescuentaYLaFechaDeCompraEsLaPrimera()
        {
            // Besides the base data, branch 901 gets U_RENMEZO_VIGENCIAMOSTRA 3. NDB2 gets a
            // counter sale of 5 units from J01HC dated today and two open purchase orders into
            // J01HC; the later-dated order 9011 is inserted first.
            PrepararExistencias("Razon J01");
            // la sociedad hermana: una venta de mostrador de hoy en su colectivo y dos órdenes de compra abiertas
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01SUCURSAL\" SET \"U_RENMEZO_VIGENCIAMOSTRA\" = 3 WHERE \"Code\" = '901'");
            BaseDatos.EjecutarEn("NDB2",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = 'J01M1'", "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" = 'J01M1'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_PEDIDO\", \"U_RENMEZO_FECHA\") VALUES ('J01M1', 'J01M1', 'MO', 'A', 'N', CURRENT_DATE)",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_ALMACEN\", \"U_RENMEZO_CANTIDAD\") VALUES ('J01M1', 'J01M1', 'J01A', 'J01HC', 5)",
                "DELETE FROM \"OPOR\" WHERE \"DocEntry\" IN (9011, 9012)", "DELETE FROM \"POR1\" WHERE \"DocEntry\" IN (9011, 9012)",
                "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocDate\") VALUES (9011, '2030-01-20'), (9012, '2030-01-10')",
                "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"WhsCode\", \"OpenQty\", \"ShipDate\") VALUES (9011, 0, 'J01A', 'J01HC', 4, '2030-02-01'), (9012, 0, 'J01A', 'J01HC', 6, '2030-02-01')");

            // Unlike LlamarExistencias, this call sets bDisminuirCantidadComprometidaExistencias
            // to true, which is the case under test.
            var oRespuesta = Servicio.Llamar("RegresarExistencias", ("sArticulo", "J01A"), ("sSucursal", "901"), ("sTabla", "Existencias"),
                ("sCampoCantidadMaxima", ""), ("bDisminuirCantidadComprometidaExistencias", true), ("bOmitirValidacionAlmacenBloqueoVenta", false), ("bOmitirValidacionExistencia", false));

            Assert.Equal("", oRespuesta.Texto("sError"));
            // 50 on hand minus the counter sale of 5 gives 45; the home delivery of 8 does not
            // reduce Existencia.
            Assert.Equal(45m, Valor(Fila(oRespuesta, "J01HC"), "Existencia"));
            // Both order lines share the same ShipDate, so Fecha follows DocDate and takes the
            // earlier order 9012 rather than the first inserted order 9011.
            Assert.StartsWith("2030-01-10", Fila(oRespuesta, "J01HC").Element("Fecha").Value);
        }

        [Fact]
        public void LaRazonSocialCambiaElComprometidoOLaConsulta()
        {
            // Sigma: comprometido de las entregas a domicilio en lugar del de SAP (IsCommited)
            PrepararExistencias("Cliente Ejemplo Sigma");
            // With the first business name, branch 901's Comprometido is the 3 units of delivery
            // J01V2 rather than the warehouse's 2, so Disponible is 10 − 3 = 7.
            var oRespuesta = LlamarExistencias();
            Assert.Equal(3m, Valor(Fila(oRespuesta, "901"), "Comprometido"));
            Assert.Equal(7m, Valor(Fila(oRespuesta, "901"), "Disponible"));

            // Theta: consulta especial, solo las sucursales de la base propia
            PrepararExistencias("Cliente Ejemplo Theta");
            // With the second business name, only the own branches 901 and 902 are returned, and
            // 901's Comprometido is back to the warehouse's 2.
            oRespuesta = LlamarExistencias();
            Assert.Equal("", oRespuesta.Texto("sError"));
            Assert.Equal(new[] { "901", "902" }, oRespuesta.Descendants("Existencias").Select(x => x.Element("Codigo").Value));
            Assert.Equal(2m, Valor(Fila(oRespuesta, "901"), "Comprometido"));
        }

        [Fact]
        public void LaCantidadMaximaDelArticuloTopaLaExistencia()
        {
            // The column is added only if missing and is dropped in finally, so other tests that
            // insert into OITM never see it.
            PrepararExistencias("Razon J01");
            // el campo de usuario del artículo lo nombra la caja (sCampoCantidadMaxima)
            BaseDatos.Ejecutar("ALTER TABLE \"OITM\" ADD COLUMN IF NOT EXISTS \"U_J01MAXIMO\" DECIMAL(19,6)");
            try
            {
                // Rewrites J01A's OITM row with the maximum given as SQL literal text, so "NULL"
                // means no maximum. It then names the field without its U_ prefix in
                // sCampoCantidadMaxima.
                XElement Llamar(string sMaximo)
                {
                    BaseDatos.Ejecutar("DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J01A'", "INSERT INTO \"OITM\" (\"ItemCode\", \"U_J01MAXIMO\") VALUES ('J01A', " + sMaximo + ")");
                    return Servicio.Llamar("RegresarExistencias", ("sArticulo", "J01A"), ("sSucursal", "901"), ("sTabla", "Existencias"), ("sCampoCantidadMaxima", "J01MAXIMO"),
                        ("bDisminuirCantidadComprometidaExistencias", false), ("bOmitirValidacionAlmacenBloqueoVenta", false), ("bOmitirValidacionExistencia", false));
                }

                // sin máximo: las existencias de la sociedad hermana vienen de NDB2
                var oRespuesta = Llamar("NULL");
                Assert.Equal("Hermana J01", Fila(oRespuesta, "951").Element("RazonSocial").Value);
                // Without a maximum, J01C shows its full 30 on hand.
                Assert.Equal(30m, Valor(Fila(oRespuesta, "J01C"), "Existencia"));

                // con máximo 5 cada almacén muestra a lo más 5, también los de la sociedad hermana
                oRespuesta = Llamar("5");
                Assert.Equal("", oRespuesta.Texto("sError"));
                // A maximum of 5 caps each Existencia at min(stock, 5): 901 10→5, J01C 30→5, J01HC
                // 50→5, 952 6→5, and 951 keeps its 4. The cap applies to rows read from NDB2 too.
                Assert.Equal(new[] { 5m, 5m, 5m, 5m, 4m }, new[] { "901", "J01C", "J01HC", "952", "951" }.Select(s => Valor(Fila(oRespuesta, s), "Existencia")));
            }
            finally
            {
                BaseDatos.Ejecutar("ALTER TABLE \"OITM\" DROP COLUMN IF EXISTS \"U_J01MAXIMO\"");
            }
        }

        [Fact]
        public void SinConfiguracionIntercompaniaRegresa27937()
        {
            // The folder comes from ObtenerRutaEjecucion. Renaming the file with a .j01 suffix
            // removes it under its expected name for the call, and finally moves it back so the
            // other tests can still reach NDB2.
            string sArchivo = Path.Combine(Servicio.Llamar("ObtenerRutaEjecucion", ("sSucursal", "901")).Texto("ObtenerRutaEjecucionResult"), "SO1_XM_ConsolaCentralConfiguracion.xml");
            File.Move(sArchivo, sArchivo + ".j01");
            try
            {
                var oRespuesta = LlamarExistencias();
                Assert.Null(oRespuesta.Element(XName.Get("RegresarExistenciasResult", "http://tempuri.org/")));
                Assert.Equal("27937", oRespuesta.Texto("sError"));
            }
            finally
            {
                File.Move(sArchivo + ".j01", sArchivo);
            }
        }

        /// <summary>
        /// J01B is ordered directly, through kit J01K at 3 per kit, and through kit J01G, which
        /// holds 1 J01K. The deletes also clear J01L, whose ITT1 row the end of this test leaves
        /// behind.
        /// </summary>
        [Fact]
        public void ComprometidoIncluyeLosPadresDeListaDeMateriales()
        {
            // J01B va en el kit J01K (3 piezas) y en el artículo de producción J01M; J01K va en el kit J01G
            BaseDatos.Ejecutar(
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J01B', 'J01K', 'J01M', 'J01G', 'J01L')",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"InvntItem\", \"TreeType\", \"SalFactor1\", \"SalFactor2\", \"SalFactor3\", \"SalFactor4\") VALUES ('J01B', 'Y', 'N', 1, 1, 1, 1), ('J01K', 'N', 'A', 1, 1, 1, 1), ('J01M', 'Y', 'P', 1, 1, 1, 1), ('J01G', 'N', 'A', 1, 1, 1, 1), ('J01L', 'N', 'A', 1, 1, 1, 1)",
                "DELETE FROM \"OITT\" WHERE \"Code\" IN ('J01K', 'J01M', 'J01G', 'J01L')", "INSERT INTO \"OITT\" (\"Code\", \"Qauntity\") VALUES ('J01K', 1), ('J01M', 1), ('J01G', 1)",
                "DELETE FROM \"ITT1\" WHERE \"Father\" IN ('J01K', 'J01M', 'J01G', 'J01L')", "INSERT INTO \"ITT1\" (\"Father\", \"Code\", \"Quantity\") VALUES ('J01K', 'J01B', 3), ('J01M', 'J01B', 1), ('J01G', 'J01K', 1)",
                "DELETE FROM \"ORDR\" WHERE \"DocEntry\" IN (90101, 90102, 90103)", "DELETE FROM \"RDR1\" WHERE \"DocEntry\" IN (90101, 90102, 90103)",
                "INSERT INTO \"ORDR\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocTime\", \"NumAtCard\", \"U_RENMEZO_01RETAILONE\") VALUES (90101, 90101, '2026-12-01', 1000, '901002CA000001', 'Y'), (90102, 90102, '2026-12-02', 1100, '', 'N'), (90103, 90103, '2026-12-03', 1200, '', 'N')",
                "INSERT INTO \"RDR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"WhsCode\", \"OpenQty\") VALUES (90101, 0, 'J01B', 'J01A1', 2), (90102, 0, 'J01K', 'J01A1', 2), (90103, 0, 'J01G', 'J01A1', 1)");
            (string, object)[] parametros = { ("sArticulo", "J01B"), ("sAlmacenes", "'J01A1'"), ("sSucursal", "901"), ("sTabla", "Comprometido"),
                ("sTraduccionPedido", "Pedido"), ("sTraduccionFacturaReserva", "Factura"), ("sTraduccionOrdenProduccion", "Orden") };

            // sAlmacenes is passed as a quoted list string, and the three translation parameters
            // label the kinds of source document.
            var oRespuesta = Servicio.Llamar("RegresarComprometido", parametros);

            Assert.Equal("", oRespuesta.Texto("sError"));
            var filas = oRespuesta.Descendants("Comprometido").ToList();
            // Only order 90101 carries a NumAtCard, with U_RENMEZO_01RETAILONE set to Y; the other
            // two rows have an empty Folio. Rows follow orders 90101, 90102, 90103.
            Assert.Equal(new[] { "901002CA000001", "", "" }, filas.Select(x => x.Element("Folio").Value));
            // el pedido del kit compromete 2 kits x 3 piezas; el del kit J01G, 1 x (1 J01K x 3 piezas)
            Assert.Equal(new[] { 2m, 6m, 3m }, filas.Select(x => Valor(x, "Cantidad")));

            // un kit no inventariable sin lista de materiales no tiene cantidad base
            BaseDatos.Ejecutar("INSERT INTO \"ITT1\" (\"Father\", \"Code\", \"Quantity\") VALUES ('J01L', 'J01B', 1)");
            // J01L is a non-inventory kit with component J01B in ITT1 but no OITT row, so the same
            // call now fails with 27922, although no order references J01L.
            Assert.Equal("27922", Servicio.Llamar("RegresarComprometido", parametros).Texto("sError"));
        }
    }
}
