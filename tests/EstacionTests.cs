/*
 * Tests for the station services: storing the Retail PM token and the cashier key, and reading the
 * station's autonomy flag. Each test reseeds stations 942 and 943 first, then checks the service
 * reply and, for the writes, the stored column values.
 */
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Token de Retail PM, clave de cajero y estación autónoma
    /// </summary>
    public class EstacionTests
    {
        /// <summary>
        /// Station 942 has flag 'Y' and a token row. Station 943 has a NULL flag and no token row.
        /// </summary>
        private static void PrepararEstaciones()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" IN ('942', '943')",
                "DELETE FROM \"@RENMEZO_01ESTTOKENRPM\" WHERE \"Code\" = '942'",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\", U_RENMEZO_AUTONOMA) VALUES ('942', 'Caja 942', 'Y'), ('943', 'Caja 943', NULL)",
                "INSERT INTO \"@RENMEZO_01ESTTOKENRPM\" (\"Code\", \"Name\") VALUES ('942', 'Caja 942')");
        }

        [Fact]
        public void TokenYClaveDeCajeroDeLaEstacion()
        {
            PrepararEstaciones();

            // The values contain an apostrophe, so the stored-value checks below show that the
            // text is saved exactly as sent.
            Assert.Equal("true", Servicio.Llamar("ActualizarTokenRPM", ("sToken", "eyJ'abc"), ("sEstacion", "942"), ("sSucursal", "001")).Texto("ActualizarTokenRPMResult"));
            Assert.Equal("true", Servicio.Llamar("ActualizarClaveCajeroRPM", ("sClaveCajero", "C'42"), ("sEstacion", "942"), ("sSucursal", "001")).Texto("ActualizarClaveCajeroRPMResult"));

            Assert.Equal("eyJ'abc", BaseDatos.Consultar("SELECT U_RENMEZO_TOKEN FROM \"@RENMEZO_01ESTTOKENRPM\" WHERE \"Code\" = '942'").Rows[0][0]);
            Assert.Equal("C'42", BaseDatos.Consultar("SELECT U_RENMEZO_CLAVECAJERORPM FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = '942'").Rows[0][0]);
            // Only station 942 was updated, so the key of station 943 stays NULL.
            Assert.Equal(System.DBNull.Value, BaseDatos.Consultar("SELECT U_RENMEZO_CLAVECAJERORPM FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = '943'").Rows[0][0]);
        }

        [Fact]
        public void EstacionAutonomaSoloConBanderaY()
        {
            PrepararEstaciones();

            Assert.Equal("true", Servicio.Llamar("ValidarEstacionAutonoma", ("sEstacion", "942"), ("sSucursal", "001")).Texto("ValidarEstacionAutonomaResult"));

            // sin bandera cuenta como 'N'
            var oRespuesta = Servicio.Llamar("ValidarEstacionAutonoma", ("sEstacion", "943"), ("sSucursal", "001"));
            Assert.Equal("false", oRespuesta.Texto("ValidarEstacionAutonomaResult"));
            // An existing station without the flag gives false and an empty error.
            Assert.Equal("", oRespuesta.Texto("sError"));

            // Station 999 is not seeded: the reply is false with a message in sError.
            oRespuesta = Servicio.Llamar("ValidarEstacionAutonoma", ("sEstacion", "999"), ("sSucursal", "001"));
            Assert.Equal("false", oRespuesta.Texto("ValidarEstacionAutonomaResult"));
            Assert.Equal("No se obtuvieron registros", oRespuesta.Texto("sError"));
        }
    }
}
