/*
 * Drives the gift-certificate and discount-voucher methods of the service against the database.
 * Certificates are inserted from SQL text, and the service fills in their Code from the counter in
 * @RENMEZO_01CODIGOCONTROL. They are then redeemed, queried and checked for existence. Preparar
 * wipes the rows whose keys start with J19 and resets that counter to J19C0000, so each
 * certificate test calls it first to get predictable codes. Redemptions travel as a DataSet built
 * by Redimir and wrapped by Soap.Conjunto.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Certificados de regalo y vales de descuento
    /// </summary>
    public class CertificadosTests
    {
        /// <summary>
        /// Insert text handed to the service. '#' is replaced with the certificate number, Code and
        /// Name are sent as NULL so the service assigns them, and every certificate starts with a
        /// balance of 500.
        /// </summary>
        private const string sInsercion = "INSERT INTO \"@RENMEZO_01CERTIREGALO\" (\"Code\", \"Name\", U_RENMEZO_CERTIFICADO, U_RENMEZO_SALDO) VALUES (NULL, NULL, '#', 500)";

        /// <summary>
        /// Removes only J19-prefixed sale and certificate rows. Control row '1' is replaced
        /// entirely, so the counter restarts at J19C0000 on every call.
        /// </summary>
        private static void Preparar()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01CERTIREGALO\" WHERE U_RENMEZO_CERTIFICADO LIKE 'J19%'",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"Code\" LIKE 'J19%'",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" LIKE 'J19%'",
                "DELETE FROM \"@RENMEZO_01CODIGOCONTROL\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CODIGOCONTROL\" (\"Code\", \"Name\", U_RENMEZO_CODIGOCERTREGA) VALUES ('1', '1', 'J19C0000')");
        }

        /// <summary>
        /// Returns the first column of the first row as text, and throws when the query returns no
        /// rows.
        /// </summary>
        private static string Valor(string sConsulta) => BaseDatos.Consultar(sConsulta).Rows[0][0].ToString();

        /// <summary>
        /// Each row array gives Certificado and Monto in that order. Neither column is given a
        /// type, so both default to string, which lets a non-numeric amount reach the service.
        /// </summary>
        private static DataSet Redimir(params object[][] filas)
        {
            var dt = new DataTable("RedimirCertificado");
            dt.Columns.Add("Certificado"); dt.Columns.Add("Monto");
            foreach (object[] fila in filas) dt.Rows.Add(fila);
            var ds = new DataSet("Datos");
            ds.Tables.Add(dt);
            return ds;
        }

        [Fact]
        public void VenderRedimirYConsultarCertificado()
        {
            Preparar();
            // Sale J19V1, whose detail line sold J19GC1 for 500; RecuperarSaldoCertificadoRegalo
            // joins this back later.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_FECHA, U_RENMEZO_HORACADENA) VALUES ('J19V1', 'J19V1', '2024-01-15', '10:30')",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_CERTIFICADOREG, U_RENMEZO_IMPORTENETO) VALUES ('J19D1', 'J19D1', 'J19V1', 'J19GC1', 500)");

            // The service takes the current counter value as the certificate's Code and then
            // advances the counter by one.
            var oRespuesta = Servicio.Llamar("ActualizarDatosCertificadoRegalo", ("sConsultaCertificado", sInsercion.Replace("#", "J19GC1")), ("sSucursal", "919"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarDatosCertificadoRegaloResult"));
            Assert.Equal("J19C0000", Valor("SELECT \"Code\" FROM \"@RENMEZO_01CERTIREGALO\" WHERE U_RENMEZO_CERTIFICADO = 'J19GC1'"));
            Assert.Equal("J19C0001", Valor("SELECT U_RENMEZO_CODIGOCERTREGA FROM \"@RENMEZO_01CODIGOCONTROL\" WHERE \"Code\" = '1'"));

            oRespuesta = Servicio.Llamar("ActualizarSaldoCertificadoRegalo", ("oDatosCertificado", Soap.Conjunto(Redimir(new object[] { "J19GC1", "150.5" }))), ("sSucursal", "919"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarSaldoCertificadoRegaloResult"));

            var filas = Servicio.Llamar("ObtenerSaldoCertificadoRegalo", ("sSucursal", "919"), ("sEstacion", "001"), ("sCertificado", "J19GC1")).Filas("ObtenerSaldoCertificadoRegaloResult");
            // 500 minus the 150.5 redeemed leaves 349.5, which comes back with six decimals.
            Assert.Equal("349.500000", filas.Single().Campo("Saldo"));

            filas = Servicio.Llamar("RecuperarSaldoCertificadoRegalo", ("sCodigoCertificado", "J19GC1"), ("sSucursal", "919")).Filas("RecuperarSaldoCertificadoRegaloResult");
            // One row per sale that sold the certificate, giving the folio, the amount sold and
            // the current balance.
            Assert.Equal(new[] { "J19V1 500.000000 349.500000" }, filas.Select(f => f.Campo("Folio") + " " + f.Campo("Importe") + " " + f.Campo("Saldo")));

            oRespuesta = Servicio.Llamar("ValidarExistenciaCertificados", ("sCertificados", "'J19GC1','J19GC9'"), ("sSucursal", "919"));
            // The result is false as soon as any listed certificate exists. The existing ones come
            // back in sCertificadosExistentes, while J19GC9 was never created.
            Assert.Equal("false", oRespuesta.Texto("ValidarExistenciaCertificadosResult"));
            Assert.Equal(new[] { "J19GC1" }, oRespuesta.Elements().Single(e => e.Name.LocalName == "sCertificadosExistentes").Elements().Select(e => e.Value));
            Assert.Equal("true", Servicio.Llamar("ValidarExistenciaCertificados", ("sCertificados", "'J19GC9'"), ("sSucursal", "919")).Texto("ValidarExistenciaCertificadosResult"));
        }

        [Fact]
        public void VariosCertificadosLlevanCodigosConsecutivos()
        {
            Preparar();
            // Both insert texts go in one call, as an array.
            var oRespuesta = Servicio.Llamar("ActualizarDatosCertificadosRegalo", ("sConsultasCertificado", new[] { sInsercion.Replace("#", "J19GC2"), sInsercion.Replace("#", "J19GC3") }), ("sSucursal", "919"));

            Assert.Equal("true", oRespuesta.Texto("ActualizarDatosCertificadosRegaloResult"));
            // Codes follow the array order: J19GC2 takes J19C0000 and J19GC3 takes J19C0001,
            // leaving the counter at J19C0002.
            Assert.Equal(new[] { "J19GC2 J19C0000", "J19GC3 J19C0001" }, BaseDatos.Consultar("SELECT CONCAT(U_RENMEZO_CERTIFICADO, ' ', \"Code\") FROM \"@RENMEZO_01CERTIREGALO\" WHERE U_RENMEZO_CERTIFICADO LIKE 'J19%' ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            Assert.Equal("J19C0002", Valor("SELECT U_RENMEZO_CODIGOCERTREGA FROM \"@RENMEZO_01CODIGOCONTROL\" WHERE \"Code\" = '1'"));

            // una redención con un monto inválido no descuenta nada de ningún certificado
            oRespuesta = Servicio.Llamar("ActualizarSaldoCertificadoRegalo", ("oDatosCertificado", Soap.Conjunto(Redimir(new object[] { "J19GC2", "100" }, new object[] { "J19GC3", "cien" }))), ("sSucursal", "919"));
            // The whole batch fails, so J19GC2 keeps its 500 even though its own amount of 100 was
            // valid.
            Assert.Equal("false", oRespuesta.Texto("ActualizarSaldoCertificadoRegaloResult"));
            Assert.Equal("500.000000", Valor("SELECT U_RENMEZO_SALDO FROM \"@RENMEZO_01CERTIREGALO\" WHERE U_RENMEZO_CERTIFICADO = 'J19GC2'"));
        }

        [Fact]
        public void ValeDeDescuentoAplicado()
        {
            // Voucher J19VD1 starts with status A.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01VALEDESCUENTO\" WHERE \"Name\" LIKE 'J19%'",
                "INSERT INTO \"@RENMEZO_01VALEDESCUENTO\" (\"Code\", \"Name\", U_RENMEZO_ESTATUS) VALUES ('J19VD1', 'J19VD1', 'A')");

            // The application date arrives as yyyyMMdd and is stored as a date.
            var oRespuesta = Servicio.Llamar("ActualizarEstatusValeDescuento", ("sFolioVale", "J19VD1"), ("sFolioAplica", "919002CA000001"), ("sFechaAplica", "20240115"), ("sSucursal", "919"));

            Assert.Equal("true", oRespuesta.Texto("ActualizarEstatusValeDescuentoResult"));
            // The status changes from A to C, and the applying folio and date are recorded.
            Assert.Equal("C 919002CA000001 2024-01-15", Valor("SELECT CONCAT(U_RENMEZO_ESTATUS, ' ', U_RENMEZO_FOLIOAPLICA, ' ', DATE(U_RENMEZO_FECHAAPLICA)) FROM \"@RENMEZO_01VALEDESCUENTO\" WHERE \"Name\" = 'J19VD1'"));
        }
    }
}
