/*
 * Tests for monitoring home-delivery notes and the branch notifications tied to them. Every test
 * seeds its own rows with BaseDatos.Ejecutar before calling the service through Servicio.Llamar.
 * The notification tests share the folio sNota and the seeding routine PrepararNotificaciones. The
 * tests then check the XML reply, and also the tables directly through the local Valores helper,
 * which turns query rows into "|"-joined strings.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Monitoreo de notas a domicilio y notificaciones por sucursal
    /// </summary>
    public class DomicilioTests
    {
        /// <summary>
        /// A single folio serves as the delivery note, the notification folio and the transfer
        /// folio. This lets the tests clean up by deleting on this value.
        /// </summary>
        private const string sNota = "933002DA000077";

        /// <summary>
        /// The whole notification table is cleared, not only this folio's rows, so the notice list
        /// checked later contains only these three rows. Notices 93301 (T) and 93302 (E) belong to
        /// branch 933 and notice 93303 (T) to branch 934. Of the two transfers, only the second is
        /// marked as the last one.
        /// </summary>
        private static void PrepararNotificaciones()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01NOTIFIDOMICIL\"",
                "DELETE FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE U_RENMEZO_FOLIODOC = '" + sNota + "'",
                "INSERT INTO \"@RENMEZO_01NOTIFIDOMICIL\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_SUCURSALNOTIFI, U_RENMEZO_SUCURSALDEST, U_RENMEZO_ACCION) VALUES " +
                "('93301', '93301', '" + sNota + "', '933', '934', 'T'), ('93302', '93302', '" + sNota + "', '933', '934', 'E'), ('93303', '93303', '" + sNota + "', '934', '934', 'T')",
                "INSERT INTO \"@RENMEZO_01TRANSFDOCUDOM\" (\"Code\", \"Name\", U_RENMEZO_FOLIODOC, U_RENMEZO_TRANSFCOMPL, U_RENMEZO_ULTIMATRANSFER) VALUES " +
                "('933002TD000001', '933002TD000001', '" + sNota + "', 'N', 'N'), ('933002TD000002', '933002TD000002', '" + sNota + "', 'N', 'Y')");
        }

        /// <summary>
        /// Each row becomes one string: its columns converted to text and joined with "|". A row
        /// (Name, flag) therefore reads "933002TD000001|N", and a DBNull column becomes an empty
        /// segment.
        /// </summary>
        private static string[] Valores(string sConsulta) =>
            BaseDatos.Consultar(sConsulta).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();

        /// <summary>
        /// Branch 933 sees only its own notices. Completing action T removes just its T notice and
        /// closes only the last transfer.
        /// </summary>
        [Fact]
        public void NotificacionesDeLaSucursalYAccionTerminada()
        {
            PrepararNotificaciones();

            // The expected order is compared without sorting, so it relies on the reply listing
            // 93301 (T) before 93302 (E). Notice 93303 is left out because its notifying branch is
            // 934.
            var oAvisos = Servicio.Llamar("VerificarNotificacionesDomicilio", ("sSucursal", "933"));
            Assert.Equal(new[] { "T", "E" }, oAvisos.Descendants("Accion").Select(e => e.Value));

            // The operation reports success as the text "true".
            Assert.Equal("true", Servicio.Llamar("NotificarAccionCompletadaDomicilio", ("sSucursal", "933"), ("sFolio", sNota), ("sAccion", "T")).Texto("NotificarAccionCompletadaDomicilioResult"));
            // solo se borra el aviso T de la sucursal 933, y solo la última transferencia queda completada
            Assert.Equal(new[] { "93302", "93303" }, Valores("SELECT \"Code\" FROM \"@RENMEZO_01NOTIFIDOMICIL\" ORDER BY \"Code\""));
            // The transfer with U_RENMEZO_ULTIMATRANSFER 'Y' gets TRANSFCOMPL 'Y'; the other one
            // stays 'N'.
            Assert.Equal(new[] { "933002TD000001|N", "933002TD000002|Y" }, Valores("SELECT \"Name\", U_RENMEZO_TRANSFCOMPL FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE U_RENMEZO_FOLIODOC = '" + sNota + "' ORDER BY \"Name\""));
        }

        /// <summary>
        /// Actions other than T remove at most their own notice and never mark a transfer as
        /// completed.
        /// </summary>
        [Fact]
        public void AccionesDistintasDeTerminadaNoCompletanLaTransferencia()
        {
            // The data is reseeded so this test does not depend on what the previous test deleted.
            PrepararNotificaciones();

            // Action E removes notice 93302 of branch 933.
            Assert.Equal("true", Servicio.Llamar("NotificarAccionCompletadaDomicilio", ("sSucursal", "933"), ("sFolio", sNota), ("sAccion", "E")).Texto("NotificarAccionCompletadaDomicilioResult"));
            // una acción desconocida no ejecuta nada y aun así responde verdadero
            Assert.Equal("true", Servicio.Llamar("NotificarAccionCompletadaDomicilio", ("sSucursal", "933"), ("sFolio", sNota), ("sAccion", "X")).Texto("NotificarAccionCompletadaDomicilioResult"));

            // After E and X, only 93302 is gone: X matched nothing, and 93303 belongs to branch
            // 934.
            Assert.Equal(new[] { "93301", "93303" }, Valores("SELECT \"Code\" FROM \"@RENMEZO_01NOTIFIDOMICIL\" ORDER BY \"Code\""));
            // Neither call was for action T, so no transfer of this folio has TRANSFCOMPL 'Y'.
            Assert.Empty(Valores("SELECT \"Name\" FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE U_RENMEZO_FOLIODOC = '" + sNota + "' AND U_RENMEZO_TRANSFCOMPL = 'Y'"));
        }

        /// <summary>
        /// Checks the detail lines of monitored notes: the branch filter, the modifier text, the
        /// line total and the currency symbol.
        /// </summary>
        [Fact]
        public void DetalleDeNotasDelMonitor()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('933', 'J33')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Code\" LIKE 'J33%' OR \"Name\" IN ('" + sNota + "', 'J33002DA000001')",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"Code\" LIKE 'J33%' OR U_RENMEZO_FOLIO IN ('" + sNota + "', 'J33002DA000001')",
                "DELETE FROM \"@RENMEZO_01VENTAMODIFICA\" WHERE \"Code\" LIKE 'J33%' OR U_RENMEZO_FOLIO = '" + sNota + "'",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" IN ('J33A', 'J33M')",
                "DELETE FROM \"OCRN\" WHERE \"CurrCode\" = 'J33'",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_SUCURSALPADRE) VALUES ('933', 'Centro', '933'), ('J33', 'Otra', 'J33')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_TIPO, U_RENMEZO_SUCURSALANTER, U_RENMEZO_SUCURSALDESTIN) VALUES " +
                "('J33A', '" + sNota + "', 'DA', '933', NULL), ('J33B', 'J33002DA000001', 'DA', 'J33', NULL)",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_NUMPARTIDA, U_RENMEZO_DESCRIPCION, U_RENMEZO_CANTIDAD, U_RENMEZO_SINONIMO, " +
                "U_RENMEZO_PNCD, U_RENMEZO_MONEDA, U_RENMEZO_COMENTARIOS, U_RENMEZO_STATUSENTREGA, U_RENMEZO_NUMEROARTICULO) VALUES " +
                "('J33A1', 'J33A1', '" + sNota + "', 1, 'Pizza', 2, 'N', 50, 'J33', ' sin queso', 'P', 'J33A'), " +
                "('J33A2', 'J33A2', '" + sNota + "', 2, 'Refresco', 1, 'N', 20, 'J33', '', 'P', 'J33A'), " +
                "('J33B1', 'J33B1', 'J33002DA000001', 1, 'Refresco', 1, 'N', 20, 'J33', '', 'P', 'J33A')",
                "INSERT INTO \"@RENMEZO_01VENTAMODIFICA\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_NUMERPARTIBASE, U_RENMEZO_TIPO, U_RENMEZO_IDENTIFICADOR) VALUES " +
                "('J33M1', 'J33M1', '" + sNota + "', 1, 'A', 'J33M'), ('J33M2', 'J33M2', '" + sNota + "', 2, 'T', 'sin hielo')",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\") VALUES ('J33A', 'Pizza grande'), ('J33M', 'Extra salsa')",
                "INSERT INTO \"OCRN\" (\"CurrCode\", \"CurrName\") VALUES ('J33', '$')");

            // The price and currency columns are passed by name: U_RENMEZO_PNCD supplies the price
            // and CurrName supplies the symbol.
            var oDetalle = Servicio.Llamar("ObtenerDetalleNotasMonitoreo", ("sSucursal", "933"), ("sFiltroDetalle", ""), ("sCampoPrecio", "U_RENMEZO_PNCD"), ("sCampoMoneda", "CurrName"));
            // solo las notas de las sucursales hijas de 933, una vez cada partida con su índice; el modificador se nombra por su artículo
            Assert.Equal(new[] { sNota + "|1|Extra salsa sin queso", sNota + "|2|sin hielo" }, oDetalle.Descendants("Resultado")
                .Select(r => string.Join("|", r.Element("Folio").Value, r.Element("Indice").Value, r.Element("Modificadores").Value)));
            var oRenglon = oDetalle.Descendants("Resultado").First();
            // The total is quantity times price: 2 × 50 = 100. It is parsed with the invariant
            // culture so the decimal point is read the same way on any machine.
            Assert.Equal(100m, decimal.Parse(oRenglon.Element("Total").Value, System.Globalization.CultureInfo.InvariantCulture));
            // The line's currency J33 resolves through OCRN to the CurrName '$'.
            Assert.Equal("$", oRenglon.Element("SimboloMoneda").Value);

            // un campo de precio que no existe hace fallar la consulta: código 271035
            var oError = Servicio.Llamar("ObtenerDetalleNotasMonitoreo", ("sSucursal", "933"), ("sFiltroDetalle", ""), ("sCampoPrecio", "U_RENMEZO_NOEXISTE"), ("sCampoMoneda", "CurrName"));
            // The whole query fails, so the reply carries only the error code, with no rows.
            Assert.Equal("271035", oError.Texto("sError"));
        }

        /// <summary>
        /// Checks the monitored-note list: the status labels, the order of notes and the sum of
        /// advances per note.
        /// </summary>
        [Fact]
        public void NotasDelMonitorConSusAnticipos()
        {
            // Note J3M002DA000001 (status P, zone 2) has an invoice J3M002FA000001 whose
            // U_RENMEZO_FOLIODESTINO points back to it, plus two advances of 25 and 5. Order
            // J3M002PE000001 (status A, zone 1) has a single advance of 15.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = 'J3M'",
                "DELETE FROM \"@RENMEZO_01ZONA\" WHERE \"Code\" IN ('J3Z1', 'J3Z2')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Code\" LIKE 'J3M%'",
                "DELETE FROM \"@RENMEZO_01VENTANTICIPO\" WHERE \"Code\" LIKE 'J3M%'",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_SUCURSALPADRE) VALUES ('J3M', 'Monitor', 'J3M')",
                "INSERT INTO \"@RENMEZO_01ZONA\" (\"Code\", \"Name\") VALUES ('J3Z1', 'Zona 1'), ('J3Z2', 'Zona 2')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_TIPO, U_RENMEZO_DOMICILIO, U_RENMEZO_STATUS, U_RENMEZO_ZONA, U_RENMEZO_SUCURSALANTER, " +
                "U_RENMEZO_FECHAENTREGA, U_RENMEZO_HORAENTCADENA, U_RENMEZO_FOLIODESTINO, U_RENMEZO_TOTALNETO) VALUES " +
                "('J3M1', 'J3M002DA000001', 'DA', 'N', 'P', 'J3Z2', 'J3M', '2026-03-02', '10:30', NULL, 100), " +
                "('J3M2', 'J3M002PE000001', 'PE', 'Y', 'A', 'J3Z1', 'J3M', '2026-03-02', '10:30', NULL, 80), " +
                "('J3M3', 'J3M002FA000001', 'FA', 'N', 'A', NULL, NULL, NULL, NULL, 'J3M002DA000001', 30)",
                "INSERT INTO \"@RENMEZO_01VENTANTICIPO\" (\"Code\", \"Name\", U_RENMEZO_FOLIOVENTA, U_RENMEZO_MONTOANTIC) VALUES " +
                "('J3M1', 'J3M1', 'J3M002DA000001', 25), ('J3M4', 'J3M4', 'J3M002DA000001', 5), ('J3M2', 'J3M2', 'J3M002PE000001', 15)");

            // The status labels are passed as parameters and echoed in the reply. As expected
            // below, status A shows the sPendientes text and status P shows sEnProceso. The FA
            // invoice is not listed by itself. The order's total of 15 comes only from its
            // advance. Totals are formatted with "0" so the comparison ignores decimal places.
            var oNotas = Servicio.Llamar("ObtenerNotasMonitoreo", ("sFiltroNota", ""), ("sSucursal", "J3M"), ("sPendientes", "Pendiente"),
                ("sEnProceso", "En proceso"), ("sEmpacado", "Empacado"), ("sPorEnviar", "Por enviar"), ("sEnviado", "Enviado"));
            // nota a domicilio (DA) y pedido a domicilio (PE) de la sucursal, a la misma hora: primero la zona de código menor;
            // anticipos: facturas de anticipo más anticipos de la venta (30 + 25 + 5, aunque las dos sumas sean iguales)
            Assert.Equal(new[] { "J3M002PE000001|Zona 1|Pendiente|15", "J3M002DA000001|Zona 2|En proceso|60" },
                oNotas.Descendants("Resultado").Select(r => string.Join("|", r.Element("Folio").Value, r.Element("Zona").Value, r.Element("Estatus").Value,
                    decimal.Parse(r.Element("TotalAnticipos").Value, System.Globalization.CultureInfo.InvariantCulture).ToString("0"))));
        }
    }
}
