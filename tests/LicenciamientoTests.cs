/*
 * Exercises station registration and license checks across two databases. One is the company
 * database, seeded with a company name, one workstation and one branch. The other is the licensing
 * database named by sLicenciamiento, whose station and license tables are emptied before each
 * test. RegistroDeEstacion walks through the lookup helpers, registers a station, and then
 * registers it again from another device to show the row is updated in place. The other tests
 * cover a missing company name and the chain of license checks when no license row exists, each
 * asserting a result flag and an error code.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Comprobaciones de licencia y registro de estaciones en la base de licenciamiento.
    /// No hay (ni se escribe) renglón de licencia: las comprobaciones se prueban detrás de su rechazo.
    /// </summary>
    public class LicenciamientoTests
    {
        /// <summary>
        /// Database name passed to EjecutarEn and Consultar. Station rows are read from here, not
        /// from the database the service queries by default.
        /// </summary>
        private const string sLicenciamiento = "RENMEZO_BD_LICENCIAMIENTOR1";

        private static void PrepararEmpresa(string sCompania)
        {
            // sCompania is spliced into the SQL as written, so callers pass either a quoted
            // literal or the bare word NULL. OADM is emptied first, so the inserted row is the
            // only company row.
            BaseDatos.Ejecutar("DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"CompnyName\") VALUES (" + sCompania + ")",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = 'J12E'", "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\") VALUES ('J12E', 'Caja J12')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '912'", "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\") VALUES ('912', 'Sucursal J12')");
            // Both licensing tables are emptied completely, which is what lets tests assert an
            // exact row count of zero or one.
            BaseDatos.EjecutarEn(sLicenciamiento, "DELETE FROM \"@RENMEZO_01ESTACIONESINS\"", "DELETE FROM \"@RENMEZO_01LICENCIA\"");
        }

        private static System.Data.DataTable Estaciones() =>
            BaseDatos.Consultar("SELECT * FROM \"@RENMEZO_01ESTACIONESINS\"", sLicenciamiento);

        [Fact]
        public void RegistroDeEstacion()
        {
            PrepararEmpresa("'Empresa J12'");
            // Branch and station are passed as code-dash-name pairs. The same array is reused for
            // both verification calls, so only the database state differs between them.
            var estacion = new (string, object)[] { ("sSucursal", "912-Sucursal J12"), ("sClaveDispositivo", "DISP-J12"), ("sEstacion", "J12E-Caja J12"), ("sRazonSocial", "Empresa J12") };

            // These lookups resolve a value from a branch code or a name: the database name for
            // branch 912, the station code from its name within that branch, and the branch code
            // from its name.
            Assert.Equal("NDB", Servicio.Llamar("ObtenerNombreBD", ("sSucursal", "912")).Texto("ObtenerNombreBDResult"));
            Assert.Equal("J12E", Servicio.Llamar("ObtenerCodigoEstacion", ("sSucursal", "912"), ("sEstacion", "Caja J12")).Texto("ObtenerCodigoEstacionResult"));
            Assert.Equal("912", Servicio.Llamar("ObtenerCodigoSucursal", ("sSucursal", "Sucursal J12")).Texto("ObtenerCodigoSucursalResult"));
            // Before registration, the station is not yet in the licensing table, so verification
            // succeeds.
            Assert.Equal("true", Servicio.Llamar("VerificarEstacionInstalada", estacion).Texto("VerificarEstacionInstaladaResult"));

            var oRespuesta = Servicio.Llamar("InsertarEstacion", ("sSucursal", "912-Sucursal J12"), ("sClaveDispositivo", "DISP-J12"), ("sEstacion", "J12E-Caja J12"), ("oTipoEstacion", "Productiva"));
            Assert.Equal("true", oRespuesta.Texto("InsertarEstacionResult"));
            var oRenglon = Estaciones().Rows.Cast<System.Data.DataRow>().Single();
            // Each column of the single inserted row is checked by adding the suffix to a common
            // prefix. The codes and names match the two halves of the dash-separated inputs, and
            // the Productiva station type is stored as license type 1.
            Assert.Equal(new[] { "DISP-J12", "J12E", "NDB", "Caja J12", "912", "Sucursal J12", "Empresa J12", "1" }, new[] { "CLAVEDISPOSITIVO", "CODIGOESTACION",
                "BASEDATOS", "NOMBREESTACION", "CODIGOSUCURSAL", "NOMBRESUCURSAL", "RAZONSOCIAL", "TIPOLICENCIA" }.Select(c => oRenglon["U_RENMEZO_" + c].ToString()));

            // ya instalada: la verificación la rechaza; el número de estaciones la cuenta
            oRespuesta = Servicio.Llamar("VerificarEstacionInstalada", estacion);
            // With the row now present, the same verification returns false and sets an error
            // code, while the station count for branch 912 reads 1.
            Assert.Equal("false", oRespuesta.Texto("VerificarEstacionInstaladaResult"));
            Assert.Equal("271002", oRespuesta.Texto("sError"));
            Assert.Equal("1", Servicio.Llamar("ObtenerNumeroEstaciones", ("sSucursal", "912")).Texto("ObtenerNumeroEstacionesResult"));

            // la misma estación en otro dispositivo actualiza su renglón (clave y tipo de licencia) en lugar de agregar otro
            oRespuesta = Servicio.Llamar("InsertarEstacion", ("sSucursal", "912-Sucursal J12"), ("sClaveDispositivo", "DISP-J12B"), ("sEstacion", "J12E-Caja J12"), ("oTipoEstacion", "Pruebas"));
            Assert.Equal("true", oRespuesta.Texto("InsertarEstacionResult"));
            // Single() again proves that no second row was added, and the Pruebas type is stored
            // as license type 2.
            oRenglon = Estaciones().Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("DISP-J12B", oRenglon["U_RENMEZO_CLAVEDISPOSITIVO"]);
            Assert.Equal("2", oRenglon["U_RENMEZO_TIPOLICENCIA"]);
        }

        [Fact]
        public void SinNombreDeCompaniaNoSeRegistraLaEstacion()
        {
            // The bare NULL leaves OADM with a row that has no company name. Registration must
            // fail with its error code and write nothing to the station table.
            PrepararEmpresa("NULL");
            var oRespuesta = Servicio.Llamar("InsertarEstacion", ("sSucursal", "912-Sucursal J12"), ("sClaveDispositivo", "DISP-J12"), ("sEstacion", "J12E-Caja J12"), ("oTipoEstacion", "Productiva"));
            Assert.Equal("false", oRespuesta.Texto("InsertarEstacionResult"));
            Assert.Equal("27997", oRespuesta.Texto("sError"));
            Assert.Equal(0, Estaciones().Rows.Count);
        }

        [Fact]
        public void ComprobacionesDeLicenciaSinLicencia()
        {
            PrepararEmpresa("'Empresa J12'");
            // A station row is written straight into the licensing database with no matching
            // license row. The checks below can therefore pass their existence tests and still
            // fail on the license itself.
            BaseDatos.EjecutarEn(sLicenciamiento, "INSERT INTO \"@RENMEZO_01ESTACIONESINS\" (\"U_RENMEZO_CLAVEDISPOSITIVO\", \"U_RENMEZO_CODIGOESTACION\", \"U_RENMEZO_BASEDATOS\") VALUES ('DISP-J11', 'J11E', 'NDB')");

            var oRespuesta = Servicio.Llamar("ValidarBaseDatosLicenciamiento");
            Assert.Equal("true", oRespuesta.Texto("ValidarBaseDatosLicenciamientoResult"));
            Assert.Equal("true", oRespuesta.Texto("bExisteBaseDatos"));
            // Runs the given SQL against the licensing database and serializes the result without
            // formatting, so the count element can be matched as plain text.
            Assert.Contains("<Cuenta>1</Cuenta>", Servicio.Llamar("RegresarResultadosBDLicenciamiento", ("sConsulta", "SELECT COUNT(*) \"Cuenta\" FROM \"@RENMEZO_01ESTACIONESINS\" WHERE \"U_RENMEZO_CODIGOESTACION\" = 'J11E'"),
                ("sTabla", "T"), ("sSucursal", "911")).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            // J11E exists with database NDB, so the station check passes. Code J11X does not
            // exist, so the same check fails.
            Assert.Equal("true", Servicio.Llamar("ExisteLicenciaEstacion", ("sEstacion", "J11E"), ("sBasedeDatos", "NDB"), ("sSucursal", "911")).Texto("ExisteLicenciaEstacionResult"));
            Assert.Equal("false", Servicio.Llamar("ExisteLicenciaEstacion", ("sEstacion", "J11X"), ("sBasedeDatos", "NDB"), ("sSucursal", "911")).Texto("ExisteLicenciaEstacionResult"));
            // la diagonal inversa es un carácter más en el literal, como en HANA
            Assert.Equal("false", Servicio.Llamar("ExisteLicenciaEstacion", ("sEstacion", "VCE9\\"), ("sBasedeDatos", "NDB"), ("sSucursal", "911")).Texto("ExisteLicenciaEstacionResult"));
            // With no license row, the license string comes back empty rather than missing.
            Assert.Equal("", Servicio.Llamar("ObtenerCadenaLicencia", ("sSucursal", "911")).Texto("ObtenerCadenaLicenciaResult"));

            // estación no registrada en este dispositivo: 271001; registrada: pasa esa prueba y la rechaza la falta de licencia
            oRespuesta = Servicio.Llamar("VerificarExistenciaEstacionLicencia", ("sSucursal", "911"), ("sCodigoEstacion", "J11E"), ("sClaveDispositivo", "OTRO"));
            Assert.Equal("false", oRespuesta.Texto("VerificarExistenciaEstacionLicenciaResult"));
            Assert.Equal("271001", oRespuesta.Texto("sError"));
            oRespuesta = Servicio.Llamar("VerificarExistenciaEstacionLicencia", ("sSucursal", "911"), ("sCodigoEstacion", "J11E"), ("sClaveDispositivo", "DISP-J11"));
            Assert.Equal("false", oRespuesta.Texto("VerificarExistenciaEstacionLicenciaResult"));
            // The registered device gets past the station check, so the error must differ from the
            // not-registered code, and no validity value is returned.
            Assert.NotEqual("271001", oRespuesta.Texto("sError"));
            Assert.Null(oRespuesta.Texto("sVigencia"));

            // With no license, the synchronizer validity check, its station-consistency flag and
            // the license-count check all return false.
            oRespuesta = Servicio.Llamar("VerificarVigenciaSincronizador", ("sSucursal", "911"));
            Assert.Equal("false", oRespuesta.Texto("VerificarVigenciaSincronizadorResult"));
            Assert.Equal("false", oRespuesta.Texto("bEstacionesCorrectas"));
            Assert.Equal("false", Servicio.Llamar("VerificarNumeroLicencias", ("sSucursal", "911")).Texto("VerificarNumeroLicenciasResult"));
        }
    }
}
