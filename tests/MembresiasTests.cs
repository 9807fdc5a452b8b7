/*
 * Tests membership and points services that take new record codes from the single control row in
 * @RENMEZO_01CODIGOCONTROL and log membership changes in the licensing database. Preparar clears
 * all J18 rows, rewrites the control row with three starting codes and removes earlier log
 * entries, so every test reads codes and counts from a known start. Valor, Codigos and Cambios
 * read back, in turn, a single value, the three current codes, and the number of update entries
 * logged for one membership code. The tests cover creation, updates and blocking, batched
 * promotions, and failures when the configuration, the control code or the membership table is
 * unavailable.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Membresías y puntos (códigos de @RENMEZO_01CODIGOCONTROL, registro de cambios en la base de licenciamiento)
    /// </summary>
    public class MembresiasTests
    {
        private const string sLicenciamiento = "RENMEZO_BD_LICENCIAMIENTOR1";

        private static void Preparar(string sMembresia, string sBitacora, string sBloqueo)
        {
            // A null code is written as SQL NULL and any other value as a quoted literal, which
            // lets a test start with no membership code at all.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" LIKE 'J18%' OR \"Code\" LIKE 'J18%'",
                "DELETE FROM \"@RENMEZO_01BITACOPUNTOS\" WHERE \"Code\" LIKE 'J18%'",
                "DELETE FROM \"@RENMEZO_01BLOQUEOMEMBRE\" WHERE \"Code\" LIKE 'J18%'",
                "DELETE FROM \"@RENMEZO_01CODIGOCONTROL\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CODIGOCONTROL\" (\"Code\", \"Name\", U_RENMEZO_CODIGOMEMBPUNT, U_RENMEZO_CODIGOBITAPUNT, U_RENMEZO_CODIGOBLOQMEMB) VALUES ('1', '1', " +
                    string.Join(", ", new[] { sMembresia, sBitacora, sBloqueo }.Select(s => s == null ? "NULL" : "'" + s + "'")) + ")");
            // Only log rows whose value list starts with J18 are removed, so Cambios counts
            // entries from this run alone.
            BaseDatos.EjecutarEn(sLicenciamiento, "DELETE FROM \"@RENMEZO_DT_01NDB\" WHERE RENMEZO_LISTAVALORES LIKE 'J18%'");
        }

        /// <summary>
        /// Returns the first column of the first row as text, queried in NDB unless another
        /// database is named.
        /// </summary>
        private static string Valor(string sConsulta, string sBaseDatos = "NDB") => BaseDatos.Consultar(sConsulta, sBaseDatos).Rows[0][0].ToString();

        private static string Codigos() => Valor("SELECT CONCAT(U_RENMEZO_CODIGOMEMBPUNT, ' ', U_RENMEZO_CODIGOBITAPUNT, ' ', U_RENMEZO_CODIGOBLOQMEMB) FROM \"@RENMEZO_01CODIGOCONTROL\" WHERE \"Code\" = '1'");

        /// <summary>
        /// Counts only update entries for the membership table that carry an id. The object-type
        /// literal contains a tab between its two parts.
        /// </summary>
        private static string Cambios(string sCodigo) => Valor("SELECT COUNT(*) FROM \"@RENMEZO_DT_01NDB\" WHERE RENMEZO_LISTAVALORES = '" + sCodigo +
            "' AND RENMEZO_TIPOOBJETO = '-3\t@RENMEZO_01MEMBRESIA' AND RENMEZO_TIPOTRANSACCION = 'U' AND RENMEZO_ID IS NOT NULL", sLicenciamiento);

        /// <summary>
        /// Every creation uses the same branch, customer, validity period and 25 points. Only the
        /// membership name varies, and it is also passed as the points card.
        /// </summary>
        private static System.Xml.Linq.XElement Crear(string sMembresia) => Servicio.Llamar("CrearMembresia", ("sMembresia", sMembresia), ("sFechaCreacion", "20240115"),
            ("iHoraCreacion", 1030), ("sSucursal", "918"), ("sFechaDesde", "20240115"), ("sFechaHasta", "20250115"), ("sCliente", "C918"), ("sEsAlterno", "N"),
            ("dSaldoPuntos", 25), ("sEstatus", "A"), ("sTarjetaPuntos", sMembresia), ("sMembresiaPrevia", ""), ("iUsuario", 5));

        [Fact]
        public void CrearMembresiaYConsultarSaldo()
        {
            Preparar("J18A0000", "J18B0000", "J18C0000");
            // el código J18A0000 ya lo usa otra membresía: se toma el siguiente
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01MEMBRESIA\" (\"Code\", \"Name\") VALUES ('J18A0000', 'J18M0')");

            Assert.Equal("true", Crear("J18M1").Texto("CrearMembresiaResult"));

            // The membership gets J18A0001 because J18A0000 was already taken, and the 25 points
            // are stored as given.
            Assert.Equal("J18A0001 918 C918 25.000000", Valor("SELECT CONCAT(\"Code\", ' ', U_RENMEZO_SUCURSAL, ' ', U_RENMEZO_CLIENTE, ' ', U_RENMEZO_SALDOPUNTOS) FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" = 'J18M1'"));
            // Creation also writes a points log entry of type AL, under the first log code.
            Assert.Equal("J18M1 AL", Valor("SELECT CONCAT(U_RENMEZO_MEMBRESIA, ' ', U_RENMEZO_TIPO) FROM \"@RENMEZO_01BITACOPUNTOS\" WHERE \"Code\" = 'J18B0000'"));
            // Traced: the membership counter skipped 0000, used 0001 and now holds 0002. The log
            // counter used 0000 and now holds 0001. The block counter is untouched.
            Assert.Equal("J18A0002 J18B0001 J18C0000", Codigos());
            // Exactly one change entry is logged, under the new membership's code rather than its
            // name.
            Assert.Equal("1", Cambios("J18A0001"));

            // The existence check goes by membership name, so J18M1 is found and J18M9 is not.
            Assert.Equal("true", Servicio.Llamar("ExisteMembresia", ("sMembresia", "J18M1")).Texto("ExisteMembresiaResult"));
            Assert.Equal("false", Servicio.Llamar("ExisteMembresia", ("sMembresia", "J18M9")).Texto("ExisteMembresiaResult"));

            var filas = Servicio.Llamar("RecuperarSaldoMembresía", ("sCodigoMembresia", "J18M1"), ("sSucursal", "918"), ("sTraduccionActiva", "Activa"),
                ("sTraduccionInactiva", "Inactiva"), ("sTraduccionBloqueada", "Bloqueada"), ("sTraduccionDesconocido", "?")).Filas("RecuperarSaldoMembresíaResult");
            // Estado shows the Activa translation because the membership was created with status
            // A.
            Assert.Equal(new[] { "J18A0001 25.000000 C918 Activa" }, filas.Select(f => f.Campo("CodigoControl") + " " + f.Campo("Saldo") + " " + f.Campo("Cliente") + " " + f.Campo("Estado")));
        }

        [Fact]
        public void ActualizarYBloquearMembresia()
        {
            Preparar("J18A0000", "J18B0000", "J18C0000");
            // The membership is inserted directly with code J18X, the control code both later
            // calls pass.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01MEMBRESIA\" (\"Code\", \"Name\", U_RENMEZO_SALDOPUNTOS, U_RENMEZO_ESTATUS) VALUES ('J18X', 'J18M2', 10, 'A')");

            // la sentencia llega con corchetes de SQL Server
            var oRespuesta = Servicio.Llamar("ActualizarMembresia", ("sCodigoControl", "J18X"), ("sSentenciaActualizacion", "UPDATE [@RENMEZO_01MEMBRESIA] SET [U_RENMEZO_SALDOPUNTOS] = 40 WHERE [Name] = 'J18M2'"), ("sSucursal", "918"));
            // The bracketed statement is accepted, and the balance change is logged once under
            // J18X.
            Assert.Equal("true", oRespuesta.Texto("ActualizarMembresiaResult"));
            Assert.Equal("1", Cambios("J18X"));

            // The block insert carries a {0} placeholder that receives the next block code,
            // J18C0000, as the later query confirms.
            oRespuesta = Servicio.Llamar("BloquearMembresia", ("sCodigoControl", "J18X"),
                ("sActualizacionMembresia", "UPDATE \"@RENMEZO_01MEMBRESIA\" SET U_RENMEZO_ESTATUS = 'B' WHERE \"Name\" = 'J18M2'"),
                ("sInsercionBloqueoMembresia", "INSERT INTO \"@RENMEZO_01BLOQUEOMEMBRE\" (\"Code\", \"Name\", U_RENMEZO_MEMBRESIA) VALUES ('{0}', '{0}', 'J18M2')"), ("sSucursal", "918"));
            Assert.Equal("true", oRespuesta.Texto("BloquearMembresiaResult"));
            Assert.Equal("40.000000 B", Valor("SELECT CONCAT(U_RENMEZO_SALDOPUNTOS, ' ', U_RENMEZO_ESTATUS) FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" = 'J18M2'"));
            Assert.Equal("J18M2", Valor("SELECT U_RENMEZO_MEMBRESIA FROM \"@RENMEZO_01BLOQUEOMEMBRE\" WHERE \"Code\" = 'J18C0000'"));
            // Only the block counter advanced, from 0000 to 0001. The log count rises to 2 because
            // blocking also logs a change.
            Assert.Equal("J18A0000 J18B0000 J18C0001", Codigos());
            Assert.Equal("2", Cambios("J18X"));

            // una sentencia que falla no deja registro de cambio
            oRespuesta = Servicio.Llamar("ActualizarMembresia", ("sCodigoControl", "J18X"), ("sSentenciaActualizacion", "UPDATE [@RENMEZO_01MEMBRESIA] SET [U_RENMEZO_NOEXISTE] = 1"), ("sSucursal", "918"));
            // The unknown column makes the call return false, and no log entry is added.
            Assert.Equal("false", oRespuesta.Texto("ActualizarMembresiaResult"));
            Assert.Equal("2", Cambios("J18X"));
        }

        [Fact]
        public void PromocionesDePuntos()
        {
            Preparar("J18A0000", "J18B0000", "J18C0000");
            // The same log template is passed twice, and each copy gets its own {0} code:
            // J18B0000, then J18B0001.
            string sBitacora = "INSERT INTO \"@RENMEZO_01BITACOPUNTOS\" (\"Code\", \"Name\", U_RENMEZO_MEMBRESIA, U_RENMEZO_TIPO, U_RENMEZO_PUNTOSOBTENIDO) VALUES ('{0}', '{0}', 'J18M3', 'PR', 15)";

            // The inserted membership takes J18A0000 with 100 points, and the update then sets its
            // balance to 130.
            var oRespuesta = Servicio.Llamar("ActualizarDatosPromocionesPuntos",
                ("sInsercionesMembresia", new[] { "INSERT INTO \"@RENMEZO_01MEMBRESIA\" (\"Code\", \"Name\", U_RENMEZO_SALDOPUNTOS) VALUES ('{0}', 'J18M3', 100)" }),
                ("sInsercionesBitacoraPuntos", new[] { sBitacora, sBitacora }),
                ("sActualizacionesMembresia", new[] { "UPDATE \"@RENMEZO_01MEMBRESIA\" SET U_RENMEZO_SALDOPUNTOS = 130 WHERE \"Name\" = 'J18M3'" }), ("sSucursal", "918"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarDatosPromocionesPuntosResult"));
            Assert.Equal("J18A0000 130.000000", Valor("SELECT CONCAT(\"Code\", ' ', U_RENMEZO_SALDOPUNTOS) FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" = 'J18M3'"));
            Assert.Equal("2", Valor("SELECT COUNT(*) FROM \"@RENMEZO_01BITACOPUNTOS\" WHERE \"Code\" IN ('J18B0000', 'J18B0001')"));
            // Traced: one membership code was used, so the next is 0001. Two log codes were used,
            // so the next is 0002. The block code is untouched, and only the new membership
            // J18A0000 is logged as changed.
            Assert.Equal("J18A0001 J18B0002 J18C0000", Codigos());
            Assert.Equal("1", Cambios("J18A0000"));

            // sólo puntos: avanza el código de la bitácora y no el de membresías
            oRespuesta = Servicio.Llamar("ActualizarDatosPromocionesPuntos", ("sInsercionesBitacoraPuntos", new[] { sBitacora }), ("sActualizacionesMembresia", new string[0]), ("sSucursal", "918"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarDatosPromocionesPuntosResult"));
            // The log counter moves from 0002 to 0003, while the membership counter stays at 0001.
            Assert.Equal("J18A0001 J18B0003 J18C0000", Codigos());
        }

        [Fact]
        public void SinCarpetasDeSincronizacionNoSeCreaMembresia()
        {
            Preparar("J18A0000", "J18B0000", "J18C0000");
            // The configuration file sits in the run path the service reports. The test strips its
            // ArchivosBitacora element and restores the original text in finally, so later tests
            // see the unchanged file even if an assertion fails.
            string sConfiguracion = Servicio.Llamar("ObtenerRutaEjecucion", ("sSucursal", "918")).Texto("ObtenerRutaEjecucionResult") + "RENMEZO_XM_ConsolaCentralConfiguracion.xml";
            string sOriginal = File.ReadAllText(sConfiguracion);
            File.WriteAllText(sConfiguracion, Regex.Replace(sOriginal, "<ArchivosBitacora>[^<]*</ArchivosBitacora>", ""));
            try
            {
                var oRespuesta = Crear("J18M5");
                Assert.Equal("false", oRespuesta.Texto("CrearMembresiaResult"));
                Assert.Equal("271008", oRespuesta.Texto("sError"));
            }
            finally
            {
                File.WriteAllText(sConfiguracion, sOriginal);
            }
            // Checked after the file is restored: the failed creation wrote no membership row.
            Assert.Equal("0", Valor("SELECT COUNT(*) FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" = 'J18M5'"));
        }

        [Fact]
        public void SinCodigoDeControlNoSeCreaYSinTablaSeSuponeExistente()
        {
            Preparar(null, "J18B0000", "J18C0000");
            var oRespuesta = Crear("J18M4");
            Assert.Equal("false", oRespuesta.Texto("CrearMembresiaResult"));
            // Only the prefix and suffix of the error are fixed, so the middle part can vary.
            Assert.StartsWith("066", oRespuesta.Texto("sError"));
            Assert.EndsWith("0622", oRespuesta.Texto("sError"));
            // The failed creation must not leave a membership row behind.
            Assert.Equal("0", Valor("SELECT COUNT(*) FROM \"@RENMEZO_01MEMBRESIA\" WHERE \"Name\" = 'J18M4'"));

            // Inside BaseDatos.SinTabla for the membership table, ExisteMembresia answers true
            // while setting an error code, so a failed check reads as an existing membership.
            BaseDatos.SinTabla("@RENMEZO_01MEMBRESIA", () =>
            {
                oRespuesta = Servicio.Llamar("ExisteMembresia", ("sMembresia", "J18M4"));
                Assert.Equal("true", oRespuesta.Texto("ExisteMembresiaResult"));
                Assert.Equal("271030", oRespuesta.Texto("sError"));
            });
        }
    }
}
