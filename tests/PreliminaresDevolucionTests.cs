/*
 * Tests which supplier-return drafts count as open for branch 950, their header, and the maximum
 * quantity per item. PrepararDatos empties OADM and CINF completely and seeds drafts 95001–95004
 * with their lines. RecepcionComprasTests rewrites OADM with different values in the same
 * database, so every test here calls PrepararDatos first. Draft 95001 is the only one that should
 * be visible. 95002 is blocked in folio control, 95003 is closed, and 95004 belongs to branch 96.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Preliminares (borradores de SAP) de devolución a proveedor
    /// </summary>
    public class PreliminaresDevolucionTests
    {
        // Sucursal 950 (almacén A950, filial 95, SAP con varias filiales); proveedor PJ23: borrador abierto 95001;
        // proveedor PJ23B: borrador 95002 bloqueado en control de folios, 95003 cerrado y 95004 de la filial 96
        private static void PrepararDatos()
        {
            // Whole-table deletes on OADM and CINF. MltpBrnchs 'Y' turns on multiple branches, so
            // drafts are filtered by BPLId against the branch's U_RENMEZO_FILIAL (95).
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\", \"MltpBrnchs\") VALUES ('MXN', 'Y')",
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '950'", "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILIAL\") VALUES ('950', '950', 95)",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" = '950'", "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"Name\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\") VALUES ('950', '950', 'A950', 'Y')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = '95002'", "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('95002', '95002', '95002', 'PD')",
                "DELETE FROM \"ODRF\" WHERE \"DocEntry\" BETWEEN 95001 AND 95004",
                "INSERT INTO \"ODRF\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocStatus\", \"ObjType\", \"CardCode\", \"BPLId\", \"DocCur\", \"DocTotal\") VALUES " +
                    "(95001, 501, '2024-04-01', 'O', '21', 'PJ23', 95, 'MXN', 50), (95002, 502, '2024-04-02', 'O', '21', 'PJ23B', 95, 'MXN', 10), " +
                    "(95003, 503, '2024-04-03', 'C', '21', 'PJ23B', 95, 'MXN', 10), (95004, 504, '2024-04-04', 'O', '21', 'PJ23B', 96, 'MXN', 10)",
                "DELETE FROM \"DRF1\" WHERE \"DocEntry\" BETWEEN 95001 AND 95004",
                "INSERT INTO \"DRF1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Quantity\", \"WhsCode\") VALUES " +
                    "(95001, 0, 'J23A', 2, 'A950'), (95001, 1, 'J23A', 1, 'A950'), (95001, 2, 'J23B', 4, 'A950'), " +
                    "(95002, 0, 'J23A', 1, 'A950'), (95003, 0, 'J23A', 1, 'A950'), (95004, 0, 'J23A', 1, 'A950')");
        }

        /// <summary>
        /// The translation argument comes back as the Referencia of each header row.
        /// </summary>
        private static XElement Encabezado(string sProveedor) => Servicio.Llamar("ObtenerEncabezadoPreliminaresDevolucion", ("sSucursal", "950"),
            ("sCodigoProveedor", sProveedor), ("sTraducionPreliminarDevolucion", "Preliminar"));

        /// <summary>
        /// The answer is the text "true" or "false", not a boolean.
        /// </summary>
        private static string Existen(string sProveedor) => Servicio.Llamar("ExistenPreliminaresDevolucionAbiertos", ("sSucursal", "950"),
            ("sCodigoProveedor", sProveedor)).Texto("ExistenPreliminaresDevolucionAbiertosResult");

        [Fact]
        public void PreliminarAbiertoYSusCantidadesMaximas()
        {
            PrepararDatos();
            Assert.Equal("true", Existen("PJ23"));
            var oEncabezado = Encabezado("PJ23");
            // DocNum 501 of draft 95001 is the only folio expected.
            Assert.Equal(new[] { "501" }, Valores(oEncabezado, "Folio"));
            Assert.Equal(new[] { "Preliminar" }, Valores(oEncabezado, "Referencia"));

            // The folio sent is the DocEntry (95001), not the DocNum (501) shown in the header.
            var oPartidas = Servicio.Llamar("ObtenerPartidasPreliminarDevolucion", ("sSucursal", "950"), ("iFolioPreliminar", 95001));
            Assert.Equal(new[] { "J23A", "J23B" }, Valores(oPartidas, "NumeroArticulo").OrderBy(s => s));
            // J23A has lines of 2 and 1, so its maximum is their sum, 3. J23B has 4. Values are
            // six-decimal strings, sorted as text.
            Assert.Equal(new[] { "3.000000", "4.000000" }, Valores(oPartidas, "CantidadMaxima").OrderBy(s => s));
        }

        [Fact]
        public void SinPreliminaresBloqueadosCerradosNiDeOtraFilial()
        {
            PrepararDatos();
            // The three PJ23B drafts are excluded for three different reasons: folio control,
            // closed status and the other branch. So none is open.
            Assert.Equal("false", Existen("PJ23B"));
            // With no drafts, the response carries no result element at all in the tempuri.org
            // namespace, rather than an empty one.
            Assert.Null(Encabezado("PJ23B").Element(XName.Get("ObtenerEncabezadoPreliminaresDevolucionResult", "http://tempuri.org/")));

            // A DocEntry that does not exist gives no rows and an empty sError; it is not treated
            // as an error.
            var oPartidas = Servicio.Llamar("ObtenerPartidasPreliminarDevolucion", ("sSucursal", "950"), ("iFolioPreliminar", 95099));
            Assert.Empty(Valores(oPartidas, "NumeroArticulo"));
            Assert.Equal("", oPartidas.Texto("sError"));
        }
    }
}
