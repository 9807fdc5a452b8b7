/*
 * Checks the service's diagnostic calls and its reading of the SAP version from CINF, which each
 * test rewrites first. The first test seeds version 1000230 and checks connection, database type
 * and name, execution path, version and connection string. The other tests change or remove the
 * version row or the configuration table and check the fallback results.
 */
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Diagnóstico del servicio y lectura de la configuración
    /// </summary>
    public class DiagnosticoTests
    {
        [Fact]
        public void DiagnosticoYConfiguracion()
        {
            // Deleting every CINF row first leaves exactly one version row for the calls below.
            BaseDatos.Ejecutar("DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)");

            Assert.Equal("true", Servicio.Llamar("VerificarConexion").Texto("VerificarConexionResult"));
            Assert.Equal("true", Servicio.Llamar("VerificarConexionBD", ("sSucursal", "001")).Texto("VerificarConexionBDResult"));
            Assert.Equal("HANA", Servicio.Llamar("ObtenerTipoBD", ("sSucursal", "001"), ("bGuardarError", true)).Texto("ObtenerTipoBDResult"));
            Assert.Equal("NDB", Servicio.Llamar("ObtenerBaseDatos").Texto("ObtenerBaseDatosResult"));
            Assert.EndsWith("web/", Servicio.Llamar("ObtenerRutaEjecucion", ("sSucursal", "001")).Texto("ObtenerRutaEjecucionResult"));
            Assert.Equal("9", Servicio.Llamar("ObtenerVersionSBO", ("sSucursal", "001")).Texto("ObtenerVersionSBOResult"));
            // la contraseña viaja cifrada en la configuración y el servicio la regresa descifrada
            Assert.Contains("PWD=ClaveSQL123;", Servicio.Llamar("RegresarCadenadeConexion", ("sSucursal", "001")).Texto("RegresarCadenadeConexionResult"));
        }

        [Fact]
        public void VersionSBOSeTraduceYSinVersionRegresaCero()
        {
            BaseDatos.Ejecutar("DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (881200)");
            // Version 881200 must come back as "8.81", and with no CINF row the result must be "0"
            // rather than an error.
            Assert.Equal("8.81", Servicio.Llamar("ObtenerVersionSBO", ("sSucursal", "001")).Texto("ObtenerVersionSBOResult"));

            BaseDatos.Ejecutar("DELETE FROM \"CINF\"");
            Assert.Equal("0", Servicio.Llamar("ObtenerVersionSBO", ("sSucursal", "001")).Texto("ObtenerVersionSBOResult"));
        }

        [Fact]
        public void VerificarConexionBDSinTablaDeConfiguracion()
        {
            // Inside BaseDatos.SinTabla for the configuration table, the check must return false
            // together with error 27973.
            BaseDatos.SinTabla("@RENMEZO_01CONFIGURACION", () =>
            {
                var oRespuesta = Servicio.Llamar("VerificarConexionBD", ("sSucursal", "001"));
                Assert.Equal("false", oRespuesta.Texto("VerificarConexionBDResult"));
                Assert.Equal("27973", oRespuesta.Texto("sError"));
            });
        }
    }
}
