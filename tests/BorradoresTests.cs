/*
 * Exercises the central service's draft web methods against a live database for the test branch
 * 916. Tests that seed draft rows call Limpiar first, and cleanup is keyed to the 916 prefix so
 * other branches' rows stay untouched. Sincronizar sends a folio plus a list of table/SQL-template
 * pairs; the service fills each {0} with a code it generates from the branch's control-code
 * counter. Results come back through the SOAP response, and the tests then read the database back
 * with Valor. The queue and advance-payment tests clean only the rows they seed themselves.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Sincronización de borradores de venta y traspaso (código de control por sucursal en @RENMEZO_01CODICONTSUCU)
    /// </summary>
    public class BorradoresTests
    {
        /// <summary>
        /// Both folios start with the branch code 916, so the LIKE '916%' filters in Limpiar catch
        /// every row that carries them. The sale folio lives in the Name column, while the transfer
        /// folio lives in U_RENMEZO_FOLIO.
        /// </summary>
        private const string sVenta = "916002CA000123", sTraspaso = "916002TR000045";

        /// <summary>
        /// Deletes by the 916 prefix in Code, Name or folio, depending on where each table keeps
        /// it. Generated detail codes also begin with 916, so they are removed too. The branch's
        /// control-code and branch rows go last, so every test starts from an empty counter and a
        /// fresh branch.
        /// </summary>
        private static void Limpiar()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE '916%'",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"Code\" LIKE '916%'",
                "DELETE FROM \"@RENMEZO_01TRASPASO\" WHERE U_RENMEZO_FOLIO LIKE '916%'",
                "DELETE FROM \"@RENMEZO_01TRASPASODET\" WHERE \"Code\" LIKE '916%'",
                "DELETE FROM \"@RENMEZO_01CODICONTSUCU\" WHERE U_RENMEZO_SUCURSAL = '916'",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '916'");
        }

        /// <summary>
        /// Returns the first column of the first row and throws if the query returns no rows, so
        /// absence is checked with COUNT(*) rather than through this helper.
        /// </summary>
        private static string Valor(string sConsulta) => BaseDatos.Consultar(sConsulta).Rows[0][0].ToString();

        /// <summary>
        /// Each element of afectaciones is a pair: the target table, whose control-code counter is
        /// used, and an SQL template with {0}. The branch is always 916.
        /// </summary>
        private static System.Xml.Linq.XElement Sincronizar(string sFolio, string sTipo, params string[][] afectaciones) =>
            Servicio.Llamar("SincronizarBorrador", ("sFolio", sFolio), ("oListaAfectaciones", Soap.Listas(afectaciones)), ("sSucursal", "916"), ("sTipoBorrador", sTipo));

        [Fact]
        public void SincronizarBorradorDeVenta()
        {
            Limpiar();
            // el código AAAAAAAAAAAA del detalle ya está ocupado: se salta al siguiente
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_FOLIOVENTABORR) VALUES ('916', 'J16', 5)",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\") VALUES ('916AAAAAAAAAAAA', 'J16')");
            // The template uses {0} for both Code and Name, so each detail row gets its generated
            // code twice. The two detail entries share this template, yet each must get its own
            // code.
            string sDetalle = "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\", U_RENMEZO_FOLIO) VALUES ('{0}', '{0}', '" + sVenta + "')";
            // The header template puts {0} only in Code and stores the folio in Name, which is the
            // column the later lookups filter by.
            var afectaciones = new[] {
                new[] { "@RENMEZO_01VENTA", "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_STATUS) VALUES ('{0}', '" + sVenta + "', 'A')" },
                new[] { "@RENMEZO_01VENTADETALLE", sDetalle }, new[] { "@RENMEZO_01VENTADETALLE", sDetalle } };

            // The service reports success as the text "true" in its Result element.
            Assert.Equal("true", Sincronizar(sVenta, "BOVE", afectaciones).Texto("SincronizarBorradorResult"));

            // The header table has no control row yet, so its counter starts at AAAAAAAAAAAA and
            // is prefixed with the branch, giving 916AAAAAAAAAAAA.
            Assert.Equal("916AAAAAAAAAAAA", Valor("SELECT \"Code\" FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sVenta + "'"));
            // The pre-inserted detail row already holds 916AAAAAAAAAAAA, so the service skips that
            // code. The two detail rows then receive B and C, in the order the affectations were
            // listed.
            Assert.Equal(new[] { "916AAAAAAAAAAAB", "916AAAAAAAAAAAC" }, BaseDatos.Consultar("SELECT \"Code\" FROM \"@RENMEZO_01VENTADETALLE\" WHERE U_RENMEZO_FOLIO = '" + sVenta + "' ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            // The stored control code is the next one to hand out, one past the last used code:
            // after B and C were assigned, it holds D.
            Assert.Equal("AAAAAAAAAAAD", Valor("SELECT U_RENMEZO_CODIGOCONTROL FROM \"@RENMEZO_01CODICONTSUCU\" WHERE U_RENMEZO_SUCURSAL = '916' AND U_RENMEZO_TABLA = '@RENMEZO_01VENTADETALLE'"));
            // The branch counter started at 5, and the folio's numeric tail is 123. The counter
            // becomes 124, one past the synced folio, because that value is larger than the one
            // stored.
            Assert.Equal("124", Valor("SELECT U_RENMEZO_FOLIOVENTABORR FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '916'"));

            // un borrador ya sincronizado no se vuelve a insertar
            Assert.Equal("true", Sincronizar(sVenta, "BOVE", afectaciones).Texto("SincronizarBorradorResult"));
            // A second sync of the same folio still answers true, but the detail count stays at 2,
            // so no rows are duplicated.
            Assert.Equal("2", Valor("SELECT COUNT(*) FROM \"@RENMEZO_01VENTADETALLE\" WHERE U_RENMEZO_FOLIO = '" + sVenta + "'"));
        }

        [Fact]
        public void TraspasoConservaFolioMayorYRevierteAlAgotarCodigos()
        {
            Limpiar();
            // The counter is seeded at 500, well above the transfer folio's tail of 45.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_FOLIOTRASPBORR) VALUES ('916', 'J16', 500)");
            // Unlike the sale header, the transfer header also takes the generated code as its
            // Name, and it keeps the folio in U_RENMEZO_FOLIO.
            var traspaso = new[] { "@RENMEZO_01TRASPASO", "INSERT INTO \"@RENMEZO_01TRASPASO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO) VALUES ('{0}', '{0}', '" + sTraspaso + "')" };
            var detalle = new[] { "@RENMEZO_01TRASPASODET", "INSERT INTO \"@RENMEZO_01TRASPASODET\" (\"Code\", \"Name\", U_RENMEZO_FOLIO) VALUES ('{0}', '{0}', '" + sTraspaso + "')" };

            // códigos del detalle agotados: 0624 y nada queda escrito
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01CODICONTSUCU\" (\"Code\", \"Name\", U_RENMEZO_TABLA, U_RENMEZO_SUCURSAL, U_RENMEZO_CODIGOCONTROL) VALUES ('91600', '91600', '@RENMEZO_01TRASPASODET', '916', 'Z99999999999')");
            // The detail table's control row holds a code with no successor, so generating any
            // detail code must fail.
            var oRespuesta = Sincronizar(sTraspaso, "BOTR", traspaso, detalle);
            // The failure returns false, and sError carries the error code the test expects.
            Assert.Equal("false", oRespuesta.Texto("SincronizarBorradorResult"));
            Assert.Equal("0624", oRespuesta.Texto("sError"));
            // The header was listed before the detail, yet nothing was written for it. The whole
            // sync is undone when any code cannot be generated.
            Assert.Equal("0", Valor("SELECT COUNT(*) FROM \"@RENMEZO_01TRASPASO\" WHERE U_RENMEZO_FOLIO = '" + sTraspaso + "'"));

            // Removing the control row lets the detail counter restart from the first code.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01CODICONTSUCU\" WHERE U_RENMEZO_SUCURSAL = '916'");
            Assert.Equal("true", Sincronizar(sTraspaso, "BOTR", traspaso, detalle).Texto("SincronizarBorradorResult"));
            // With no control row for the detail table, the first code is issued again, prefixed
            // by the branch.
            Assert.Equal("916AAAAAAAAAAAA", Valor("SELECT \"Code\" FROM \"@RENMEZO_01TRASPASODET\" WHERE U_RENMEZO_FOLIO = '" + sTraspaso + "'"));
            // The counter stays at 500 because 45 + 1 = 46 is smaller; the larger value is kept.
            Assert.Equal("500", Valor("SELECT U_RENMEZO_FOLIOTRASPBORR FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '916'"));
        }

        [Fact]
        public void CambiosDeEstatusDelBorrador()
        {
            Limpiar();
            // One sale draft, keyed by Name, and one transfer draft, keyed by U_RENMEZO_FOLIO,
            // both start with status A. Limpiar above removes them later.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_STATUS) VALUES ('916V', '" + sVenta + "', 'A')",
                "INSERT INTO \"@RENMEZO_01TRASPASO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_STATUS) VALUES ('916T', '916T', '" + sTraspaso + "', 'A')");

            // ActualizarBorrador takes two lists: templates that need a generated code, as in
            // Sincronizar, and plain SQL statements that run as given.
            var oRespuesta = Servicio.Llamar("ActualizarBorrador", ("sFolio", sVenta),
                ("oAfectacionesCodigoControl", Soap.Listas(new[] { "@RENMEZO_01VENTADETALLE", "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\", U_RENMEZO_FOLIO) VALUES ('{0}', '{0}', '" + sVenta + "')" })),
                ("oAfectacionesSimples", new[] { "UPDATE \"@RENMEZO_01VENTA\" SET U_RENMEZO_FOLIODESTINO = 'J16S' WHERE \"Name\" = '" + sVenta + "'" }),
                ("sSucursal", "916"), ("sTipoBorrador", "BOVE"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarBorradorResult"));
            Assert.Equal("J16S", Valor("SELECT U_RENMEZO_FOLIODESTINO FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sVenta + "'"));
            // The detail table had no control row after Limpiar, so the generated code is again
            // the first one.
            Assert.Equal("916AAAAAAAAAAAA", Valor("SELECT \"Code\" FROM \"@RENMEZO_01VENTADETALLE\" WHERE U_RENMEZO_FOLIO = '" + sVenta + "'"));

            // The cancel date is passed as a yyyyMMdd string.
            Assert.Equal("true", Servicio.Llamar("CancelarBorrador", ("sSucursal", "916"), ("sTipoBorrador", "BOVE"), ("sFolio", sVenta), ("sFechaCancelacion", "20240115")).Texto("CancelarBorradorResult"));
            // Cancelling sets status N and stores the passed date as the close date.
            Assert.Equal("N 2024-01-15", Valor("SELECT CONCAT(U_RENMEZO_STATUS, ' ', DATE(U_RENMEZO_FECHACIERREDOC)) FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sVenta + "'"));

            // The type CBTR closes a transfer draft and records the destination folio passed in
            // sFolioDestino.
            Assert.Equal("true", Servicio.Llamar("SincronizarBorradorEstatusCerrado", ("sFolio", sTraspaso), ("sFolioDestino", "916002TR000046"), ("sSucursal", "916"), ("sTipoBorrador", "CBTR")).Texto("SincronizarBorradorEstatusCerradoResult"));
            // Closing sets status C and writes the destination folio.
            Assert.Equal("C 916002TR000046", Valor("SELECT CONCAT(U_RENMEZO_STATUS, ' ', U_RENMEZO_FOLIODESTINO) FROM \"@RENMEZO_01TRASPASO\" WHERE U_RENMEZO_FOLIO = '" + sTraspaso + "'"));

            // un borrador que no existe en la central no se cancela ni se actualiza
            oRespuesta = Servicio.Llamar("CancelarBorrador", ("sSucursal", "916"), ("sTipoBorrador", "BOTR"), ("sFolio", "916002TR999999"), ("sFechaCancelacion", "20240115"));
            // An unknown folio gives false, with the error code in sError instead of an exception.
            Assert.Equal("false", oRespuesta.Texto("CancelarBorradorResult"));
            Assert.Equal("39558", oRespuesta.Texto("sError"));
            // The same unknown-folio check holds for ActualizarBorrador even when both affectation
            // lists are empty.
            oRespuesta = Servicio.Llamar("ActualizarBorrador", ("sFolio", "916002CA999999"), ("oAfectacionesCodigoControl", Soap.Listas()), ("oAfectacionesSimples", new string[0]), ("sSucursal", "916"), ("sTipoBorrador", "BOVE"));
            Assert.Equal("false", oRespuesta.Texto("ActualizarBorradorResult"));
            Assert.Equal("39558", oRespuesta.Texto("sError"));
        }

        [Fact]
        public void ColaDeBorradoresConEstatusPorActualizar()
        {
            // This test does not call Limpiar; it clears and seeds only the branch's notification
            // queue. The transfer row has ORDEN 2 and the sale row ORDEN 1.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01NOTIBORRASUC\" WHERE U_RENMEZO_SUCURSAL = '916'",
                "INSERT INTO \"@RENMEZO_01NOTIBORRASUC\" (\"Code\", \"Name\", U_RENMEZO_SUCURSAL, U_RENMEZO_FOLIO, U_RENMEZO_TIPO, U_RENMEZO_STATUS, U_RENMEZO_INSTAUTORIZA, U_RENMEZO_ORDEN) VALUES ('J16B', 'J16B', '916', '" + sTraspaso + "', 'BOTR', 'C', 1, 2)",
                "INSERT INTO \"@RENMEZO_01NOTIBORRASUC\" (\"Code\", \"Name\", U_RENMEZO_SUCURSAL, U_RENMEZO_FOLIO, U_RENMEZO_TIPO, U_RENMEZO_STATUS, U_RENMEZO_INSTAUTORIZA, U_RENMEZO_ORDEN, U_RENMEZO_COMENTAUTORIZA) VALUES ('J16A', 'J16A', '916', '" + sVenta + "', 'BOVE', 'N', 1, 1, 'J16')");

            var filas = Servicio.Llamar("ObtenerBorradoresConStatusAActualizar", ("sSucursal", "916")).Filas("ObtenerBorradoresConStatusAActualizarResult");
            // Rows come back by ORDEN, so the sale comes first even though it was inserted second.
            // The transfer row has no comment, so its line ends with an empty field.
            Assert.Equal(new[] { sVenta + " BOVE N J16", sTraspaso + " BOTR C " }, filas.Select(f => f.Campo("Folio") + " " + f.Campo("Tipo") + " " + f.Campo("Status") + " " + f.Campo("Comentarios")));

            // A queue entry is removed by branch, type, folio and order together.
            Assert.Equal("true", Servicio.Llamar("EliminarRegistroActualizacionStatusBorrador", ("sSucursal", "916"), ("sTipo", "BOVE"), ("sFolio", sVenta), ("iOrden", 1)).Texto("EliminarRegistroActualizacionStatusBorradorResult"));
            filas = Servicio.Llamar("ObtenerBorradoresConStatusAActualizar", ("sSucursal", "916")).Filas("ObtenerBorradoresConStatusAActualizarResult");
            Assert.Equal(new[] { sTraspaso }, filas.Select(f => f.Campo("Folio")));
        }

        [Fact]
        public void AnticiposDelBorradorDeVenta()
        {
            // Advance 91601 has amount 1000 and 200 applied, leaving a balance of 800. Advance
            // 91602 is cancelled (CANCELED = 'Y').
            BaseDatos.Ejecutar("DELETE FROM \"ODPI\" WHERE \"DocEntry\" IN (91601, 91602)",
                "INSERT INTO \"ODPI\" (\"DocEntry\", \"DocNum\", \"CANCELED\", \"DpmStatus\", \"DocStatus\", \"DpmAmnt\", \"DpmAppl\") VALUES (91601, 501, 'N', 'O', 'C', 1000, 200)",
                "INSERT INTO \"ODPI\" (\"DocEntry\", \"DocNum\", \"CANCELED\", \"DpmStatus\", \"DocStatus\", \"DpmAmnt\", \"DpmAppl\") VALUES (91602, 502, 'Y', 'O', 'C', 1000, 0)");
            // The service reads a DataSet named Datos holding a table Anticipos with these three
            // columns.
            var dt = new DataTable("Anticipos");
            dt.Columns.Add("DocEntry", typeof(int)); dt.Columns.Add("DocNum", typeof(int)); dt.Columns.Add("Monto", typeof(double));
            var ds = new DataSet("Datos");
            ds.Tables.Add(dt);

            // saldo de 800: alcanza para 800, no para 800.01; el anticipo cancelado no vale
            dt.Rows.Add(91601, 501, 800.0);
            // A requested 800 equals the balance of 800, so validation passes.
            var oRespuesta = Servicio.Llamar("ValidarAnticiposBorradorVenta", ("sSucursal", "916"), ("oDatosAnticipos", Soap.Conjunto(ds)), ("bEsLenguaje", false), ("sAnticiposConError", ""));
            Assert.Equal("true", oRespuesta.Texto("ValidarAnticiposBorradorVentaResult"));

            // Now 800.01 exceeds the balance by 0.01. The cancelled advance fails whatever its
            // amount.
            dt.Rows[0]["Monto"] = 800.01;
            dt.Rows.Add(91602, 502, 10.0);
            oRespuesta = Servicio.Llamar("ValidarAnticiposBorradorVenta", ("sSucursal", "916"), ("oDatosAnticipos", Soap.Conjunto(ds)), ("bEsLenguaje", false), ("sAnticiposConError", ""));
            Assert.Equal("false", oRespuesta.Texto("ValidarAnticiposBorradorVentaResult"));
            // Failing advances are reported by DocNum, each followed by a comma, in row order.
            Assert.Equal("501,502,", oRespuesta.Texto("sAnticiposConError"));
        }
    }
}
