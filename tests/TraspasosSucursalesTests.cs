/*
 * Tests the branch-transfer service operations against a seeded database. Each test first calls
 * PrepararTraspaso, which deletes and reinserts every row for the J32 branches, so runs don't
 * depend on each other's leftovers. Each test then calls service operations by name through
 * Servicio.Llamar and checks the XML they return. Between calls the tests change tables directly,
 * such as closing the OWTQ request, changing the transfer type or adding OWTR/WTR1 and
 * folio-control rows, to move one transfer through each expected outcome.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Traspasos de Retail One entre sucursales (envío, recepción, almacén externo)
    /// </summary>
    public class TraspasosSucursalesTests
    {
        /// <summary>
        /// Shared by the setup and all three tests. The setup's LIKE 'J32%' deletes only match
        /// folios with this prefix, so a folio without it would survive from one run to the next.
        /// </summary>
        private const string sFolio = "J32002TR000045";

        // Traspaso J32002TR000045 de la sucursal J32 a J3B, con una partida, un número de serie y un lote; solicitud de SAP (OWTQ) abierta
        private static void PrepararTraspaso()
        {
            // Deletes come before inserts so the setup can be re-run. The main folio is inserted
            // with status 'A' and type 'S', and a second folio ending in 046 with status 'C'. Two
            // serial rows are inserted, one of type 'TM' and one of type 'VE', plus one lot of 5
            // units. The OWTQ request 9321 is open ('O') and points back to the folio through
            // U_RENMEZO_01FOLIORETAIL1.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('J32', 'J3B')",
                "DELETE FROM \"OHEM\" WHERE \"empID\" IN (9321, 9322)",
                "DELETE FROM \"@RENMEZO_01TRASPASO\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J32%'",
                "DELETE FROM \"@RENMEZO_01TRASPASODET\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J32%'",
                "DELETE FROM \"@RENMEZO_01NUMEROSSERIE\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J32%'",
                "DELETE FROM \"@RENMEZO_01NUMEROLOTE\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J32%'",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" LIKE 'J32%'",
                "DELETE FROM \"OWTQ\" WHERE \"DocEntry\" = 9321",
                "DELETE FROM \"OWTR\" WHERE \"DocEntry\" = 9321",
                "DELETE FROM \"WTR1\" WHERE \"DocEntry\" = 9321",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\") VALUES ('J32', 'Sucursal J32'), ('J3B', 'Destino J32')",
                "INSERT INTO \"OHEM\" (\"empID\", \"firstName\", \"lastName\") VALUES (9321, 'Ana', 'Ruiz'), (9322, 'Luis', 'Paz')",
                "INSERT INTO \"@RENMEZO_01TRASPASO\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_INSTANCIA\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_STATUS\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_DESTINO\", " +
                    "\"U_RENMEZO_FECHA\", \"U_RENMEZO_COMENTARIO\", \"U_RENMEZO_RESPEMBARQUE\", \"U_RENMEZO_CHOFER\") VALUES " +
                    "('" + sFolio + "', 1, 'S', 'A', 'J32', 'J3B', '2024-01-15', 'Envio', 9321, 9322), ('J32002TR000046', 1, 'S', 'C', 'J32', 'J3B', '2024-01-15', 'Recibido', 9321, 9322)",
                "INSERT INTO \"@RENMEZO_01TRASPASODET\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_INSTANCIA\", \"U_RENMEZO_NUMPARTIDA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_CANTIDADAB\") VALUES " +
                    "('" + sFolio + "', 1, 1, 'J32A', 5)",
                "INSERT INTO \"@RENMEZO_01NUMEROSSERIE\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_INSTANCIA\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_NUMEROPARTIDA\", \"U_RENMEZO_NUMEROLINEA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_IDENTIFICADOR\") VALUES " +
                    "('" + sFolio + "', 1, 'TM', 1, 1, 'J32A', 'SER-J32'), ('" + sFolio + "', 1, 'VE', 1, 2, 'J32A', 'SER-VENTA')",
                "INSERT INTO \"@RENMEZO_01NUMEROLOTE\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_INSTANCIA\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_NUMEROPARTIDA\", \"U_RENMEZO_NUMEROLINEA\", \"U_RENMEZO_NUMEROARTICULO\", \"U_RENMEZO_NUMEROLOTE\", \"U_RENMEZO_CANTIDAD\") VALUES " +
                    "('" + sFolio + "', 1, 'TM', 1, 1, 'J32A', 'LOT-J32', 5)",
                "INSERT INTO \"OWTQ\" (\"DocEntry\", \"DocNum\", \"DocStatus\", \"U_RENMEZO_01FOLIORETAIL1\") VALUES (9321, 9321, 'O', '" + sFolio + "')");
        }

        /// <summary>
        /// Reads one transfer with its detail, serials and lots, then checks what the destination
        /// branch sees as pending to receive.
        /// </summary>
        [Fact]
        public void TraspasoConSeriesLotesYPendientesDeRecibir()
        {
            PrepararTraspaso();

            var oTraspaso = Servicio.Llamar("RegresarTraspaso", ("sFolio", sFolio), ("sSucursal", "J32"), ("sTabla", "Traspaso")).Descendants("Traspaso").Single();
            // The branch is expected as code, " - ", then name, built from the @RENMEZO_01SUCURSAL
            // row.
            Assert.Equal("J32 - Sucursal J32", (string)oTraspaso.Element("Sucursal"));
            // The shipping responsible, employee 9321, is expected as the OHEM first name and last
            // name joined by one space.
            Assert.Equal("Ana Ruiz", (string)oTraspaso.Element("ResponsableEmbarque"));
            Assert.Equal("J32A", (string)oTraspaso.Element("Articulo"));

            var series = Servicio.Llamar("ObtenerNumerosSerieTraspaso", ("sFolio", sFolio), ("sSucursal", "J32")).Descendants("NumerosSerie");
            // Only the 'TM' serial is expected back; the 'VE' row for the same line and article is
            // left out.
            Assert.Equal(new[] { "SER-J32" }, series.Select(s => (string)s.Element("IdentificadorR1")));
            var oLote = Servicio.Llamar("ObtenerLotesTraspaso", ("sFolio", sFolio), ("sSucursal", "J32")).Descendants("Lotes").Single();
            Assert.Equal("LOT-J32", (string)oLote.Element("NumeroLote"));

            // la sucursal destino solo ve los traspasos abiertos
            var oPendientes = Servicio.Llamar("ObtenerTraspasosPendientesRecibir", ("sSucursal", "J3B"));
            Assert.Equal("true", oPendientes.Texto("ObtenerTraspasosPendientesRecibirResult"));
            // Both folios target J3B, but only the one with status 'A' is listed; folio 046 has
            // status 'C'.
            Assert.Equal(new[] { sFolio }, oPendientes.Descendants("TraspasosPendientesRecibir").Select(t => (string)t.Element("Folio")));
        }

        [Fact]
        public void EstatusSoloSeCierraConLaSolicitudDeSAPCerrada()
        {
            PrepararTraspaso();
            // Rows[0] relies on the setup having inserted exactly this folio.
            string sEstado() => (string)BaseDatos.Consultar("SELECT \"U_RENMEZO_STATUS\" FROM \"@RENMEZO_01TRASPASO\" WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio + "'").Rows[0][0];

            Assert.Equal("true", Servicio.Llamar("ActualizarEstatusTraspasoSBO", ("sFolio", sFolio), ("sSucursal", "J32")).Texto("ActualizarEstatusTraspasoSBOResult"));
            // The call succeeds but leaves status 'A' because OWTQ 9321 is still open.
            Assert.Equal("A", sEstado());

            BaseDatos.Ejecutar("UPDATE \"OWTQ\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 9321");
            Assert.Equal("true", Servicio.Llamar("ActualizarEstatusTraspasoSBO", ("sFolio", sFolio), ("sSucursal", "J32")).Texto("ActualizarEstatusTraspasoSBOResult"));
            // The same call after the request is closed changes the stored status to 'C'.
            Assert.Equal("C", sEstado());
        }

        [Fact]
        public void ValidacionDeSolicitudAlmacenExternoEnOrden()
        {
            // Each step below builds on the state left by the step before it, so the order of the
            // assertions matters.
            PrepararTraspaso();
            (string, string) Validar(string sFolioValidar)
            {
                // Returns the result flag and sError as a pair so that each step checks both.
                var oRespuesta = Servicio.Llamar("ValidarSolicitudTraspasoAlmacenExterno", ("sSucursal", "J32"), ("sFolio", sFolioValidar));
                return (oRespuesta.Texto("ValidarSolicitudTraspasoAlmacenExternoResult"), oRespuesta.Texto("sError"));
            }

            // folio que no existe: nada que validar
            Assert.Equal(("true", ""), Validar("J32002TR999999"));
            // traspaso de tipo distinto de O: ya no está abierto
            Assert.Equal(("false", "39659"), Validar(sFolio));

            // With type 'O' and the request still open, validation passes.
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01TRASPASO\" SET \"U_RENMEZO_TIPO\" = 'O' WHERE \"U_RENMEZO_FOLIO\" = '" + sFolio + "'");
            Assert.Equal(("true", ""), Validar(sFolio));

            BaseDatos.Ejecutar("UPDATE \"OWTQ\" SET \"DocStatus\" = 'C' WHERE \"DocEntry\" = 9321");
            // A closed request is expected to give the same code, 39659, as the wrong type.
            Assert.Equal(("false", "39659"), Validar(sFolio));

            // ya transferido en SAP (OWTR con base en la solicitud)
            BaseDatos.Ejecutar("INSERT INTO \"OWTR\" (\"DocEntry\", \"DocNum\") VALUES (9321, 9321)", "INSERT INTO \"WTR1\" (\"DocEntry\", \"LineNum\", \"BaseEntry\") VALUES (9321, 0, 9321)");
            // OWTQ is still closed here, yet 39663 comes back instead of 39659, so the check for a
            // transfer linked through WTR1.BaseEntry is expected to run before the closed-request
            // check.
            Assert.Equal(("false", "39663"), Validar(sFolio));

            // en uso en control de folios: se revisa antes que todo lo demás
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('" + sFolio + "', 'F')");
            // The control row holds only the folio and type 'F'. The next PrepararTraspaso removes
            // it through the LIKE delete.
            Assert.Equal(("false", "39661"), Validar(sFolio));
        }
    }
}
