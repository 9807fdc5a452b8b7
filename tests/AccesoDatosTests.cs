using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Consultas y afectaciones genéricas por SOAP; instrucciones al DI Server
    /// </summary>
    public class AccesoDatosTests
    {
        /// <summary>
        /// The same query serves as the SOAP argument for every read method and as the direct read
        /// in Nombre, so both paths look at the one row J14A.
        /// </summary>
        private const string sConsulta = "SELECT \"Name\" FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = 'J14A'";

        /// <summary>
        /// Delete then insert leaves exactly one J14A row named "Caja J14", whatever an earlier
        /// fact renamed it to; the rollback checks compare against that name.
        /// </summary>
        private static void PrepararEstacion() =>
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = 'J14A'", "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\") VALUES ('J14A', 'Caja J14')");

        /// <summary>
        /// Reads the database directly rather than through the service, so an update is confirmed
        /// independently of the method that made it; Rows[0] throws if the row is missing.
        /// </summary>
        private static string Nombre() =>
            BaseDatos.Consultar(sConsulta).Rows[0]["Name"].ToString();

        /// <summary>
        /// The name is concatenated into the statement text; only the fixed test names are passed
        /// here.
        /// </summary>
        private static string Actualizar(string sNombre) =>
            "UPDATE \"@RENMEZO_01ESTTRABAJO\" SET \"Name\" = '" + sNombre + "' WHERE \"Code\" = 'J14A'";

        // Como las sucursales cifran sus sentencias: 3DES de RENMEZO_CL_Encripcion_Local (misma llave y vector)
        private static string Cifrar(string sTexto)
        {
            byte[] byLlave = Convert.FromBase64String("TExBVkVfM0RFU19BUVVJ"), byVector = Convert.FromBase64String("+/+/+/+/");
            // Array.Resize truncates or pads with zero bytes, so key and vector end up at the 16
            // and 8 bytes TripleDES takes, whatever length the Base64 strings decode to.
            Array.Resize(ref byLlave, 16);
            Array.Resize(ref byVector, 8);
            byte[] byTexto = Encoding.UTF8.GetBytes(sTexto);
            // TransformFinalBlock encrypts the whole UTF-8 text in one call with the provider's
            // default mode and padding; the Base64 result lets the ciphertext travel as a string
            // element.
            using (var oCifrador = new TripleDESCryptoServiceProvider().CreateEncryptor(byLlave, byVector))
                return Convert.ToBase64String(oCifrador.TransformFinalBlock(byTexto, 0, byTexto.Length));
        }

        /// <summary>
        /// Collects column sColumna from every sTabla element anywhere in the response, in document
        /// order; a row without that column contributes null.
        /// </summary>
        private static string[] Valores(XElement oRespuesta, string sTabla, string sColumna) =>
            oRespuesta.Descendants(sTabla).Select(e => (string)e.Element(sColumna)).ToArray();

        [Fact]
        public void ConsultasYAfectacionesGenericas()
        {
            PrepararEstacion();

            // Three methods answer the same query under table name "T", and each must return
            // exactly the one seeded row.
            Assert.Equal(new[] { "Caja J14" }, Valores(Servicio.Llamar("RegresarDatosConsulta", ("sConsulta", sConsulta), ("sNombreConsulta", "T"), ("sSucursal", "914")), "T", "Name"));
            Assert.Equal(new[] { "Caja J14" }, Valores(Servicio.Llamar("RegresarResultadosOtraSucursal", ("sConsulta", sConsulta), ("sTabla", "T"), ("sSucursal", "914")), "T", "Name"));
            Assert.Equal(new[] { "Caja J14" }, Valores(Servicio.Llamar("RegresarSalidaTransferenciaAbierta", ("sSucursal", "914"), ("sTabla", "T"), ("sConsulta", sConsulta)), "T", "Name"));
            // el DataSet va y vuelve por referencia: la caja manda el suyo (vacío) y lo recibe lleno
            var oRespuesta = Servicio.Llamar("RegresarResultadoOtraSucursal", ("sConsulta", sConsulta), ("sTabla", "T"), ("sSucursal", "914"), ("oDatos", ""));
            // The boolean result and the filled DataSet come back in the same response, so both
            // are read from oRespuesta.
            Assert.Equal("true", oRespuesta.Texto("RegresarResultadoOtraSucursalResult"));
            Assert.Equal(new[] { "Caja J14" }, Valores(oRespuesta, "T", "Name"));

            // Plain statements go to AfectarBaseDatos, and the new name is then read back
            // directly.
            Assert.Equal("true", Servicio.Llamar("AfectarBaseDatos", ("sAfectaciones", new[] { Actualizar("Caja J14 B") }), ("sSucursal", "914")).Texto("AfectarBaseDatosResult"));
            Assert.Equal("Caja J14 B", Nombre());
            // The encrypted path takes statements from Cifrar plus an affectation type; success
            // again shows up as the changed name.
            Assert.Equal("true", Servicio.Llamar("ActualizarDatosServidorCentral", ("sConsultasEncriptadas", new[] { Cifrar(Actualizar("Caja J14 C")) }),
                ("sTipoAfectacion", "ESTTRABAJO"), ("sSucursal", "914")).Texto("ActualizarDatosServidorCentralResult"));
            Assert.Equal("Caja J14 C", Nombre());

            // Asks for two fields of the station table; each comes back as a "C" row with Campo,
            // Tabla and Medida.
            oRespuesta = Servicio.Llamar("ObtenerCampos", ("sCampos", new[] { "Code", "Name" }), ("sTablaCampos", "@RENMEZO_01ESTTRABAJO"), ("sTabla", "C"), ("sSucursal", "914"));
            // Sorted before comparing, so the row order the service uses does not matter.
            Assert.Equal(new[] { "Code", "Name" }, Valores(oRespuesta, "C", "Campo").OrderBy(s => s));
            Assert.All(Valores(oRespuesta, "C", "Tabla"), s => Assert.Equal("@RENMEZO_01ESTTRABAJO", s));
            // Only the Code row's Medida is pinned, expected as "50".
            Assert.Equal("50", oRespuesta.Descendants("C").Single(e => (string)e.Element("Campo") == "Code").Element("Medida").Value);
        }

        [Fact]
        public void AfectacionesEnUnaSolaTransaccion()
        {
            PrepararEstacion();

            // la segunda sentencia falla: la primera no queda
            var oRespuesta = Servicio.Llamar("AfectarBaseDatos", ("sAfectaciones", new[] { Actualizar("Caja J14 X"), "UPDATE \"NO_EXISTE_J14\" SET \"A\" = 1" }), ("sSucursal", "914"));
            // The batch fails as a whole: false, plus an sError that starts with "Error:".
            Assert.Equal("false", oRespuesta.Texto("AfectarBaseDatosResult"));
            Assert.StartsWith("Error:", oRespuesta.Texto("sError"));
            // The name is still the seeded one, showing the first, valid UPDATE was rolled back
            // with the failing one.
            Assert.Equal("Caja J14", Nombre());

            // una sentencia que no viene cifrada: 3745, y la anterior tampoco queda
            oRespuesta = Servicio.Llamar("ActualizarDatosServidorCentral", ("sConsultasEncriptadas", new[] { Cifrar(Actualizar("Caja J14 Y")), Actualizar("Caja J14 Z") }),
                ("sTipoAfectacion", "ESTTRABAJO"), ("sSucursal", "914"));
            Assert.Equal("false", oRespuesta.Texto("ActualizarDatosServidorCentralResult"));
            // Mixing one encrypted statement with a plain one yields code 3745, and the check
            // below shows the encrypted one was not applied either.
            Assert.Equal("3745", oRespuesta.Texto("sError"));
            Assert.Equal("Caja J14", Nombre());
        }

        [Fact]
        public void InstruccionDIServerSeComprimeArribaDe8000Caracteres()
        {
            string Mensaje(string sContenido) => "<?xml version=\"1.0\"?><env:Envelope xmlns:env=\"http://schemas.xmlsoap.org/soap/envelope/\"><env:Body>" +
                "<dis:ExecuteSQL xmlns:dis=\"http://www.sap.com/SBO/DIS\"><DoQuery>" + sContenido + "</DoQuery></dis:ExecuteSQL></env:Body></env:Envelope>";

            var oRespuesta = Servicio.Llamar("EjecutarInstruccionDIServer", ("sMensajeSOAP", Mensaje("SELECT 1")));
            Assert.Equal("true", oRespuesta.Texto("EjecutarInstruccionDIServerResult"));
            // A short reply is sent uncompressed, and sRespuestaSOAP holds the reply XML as text
            // that can be parsed directly.
            Assert.Equal("false", oRespuesta.Texto("bComprimido"));
            XElement oDI = XElement.Parse(oRespuesta.Texto("sRespuestaSOAP"));
            Assert.Equal("SELECT 1", oDI.Descendants().Single(e => e.Name.LocalName == "ExecuteSQLResponse").Value);

            // respuesta de más de 8000 caracteres: base64 de la longitud (4 bytes) y el flujo GZip
            string sLargo = new string('J', 9000);
            // 9000 characters of content make the echoed reply exceed the compression threshold.
            oRespuesta = Servicio.Llamar("EjecutarInstruccionDIServer", ("sMensajeSOAP", Mensaje(sLargo)));
            Assert.Equal("true", oRespuesta.Texto("EjecutarInstruccionDIServerResult"));
            Assert.Equal("true", oRespuesta.Texto("bComprimido"));
            // The compressed form is Base64 of a 4-byte length prefix followed by the GZip stream,
            // so decompression starts at offset 4.
            byte[] byComprimido = Convert.FromBase64String(oRespuesta.Texto("sRespuestaSOAP"));
            using (var oFlujo = new GZipStream(new MemoryStream(byComprimido, 4, byComprimido.Length - 4), CompressionMode.Decompress))
            using (var oLector = new StreamReader(oFlujo, Encoding.UTF8))
            {
                string sRespuesta = oLector.ReadToEnd();
                // The prefix must equal the UTF-8 byte count of the decompressed reply, read with
                // BitConverter in the machine's byte order.
                Assert.Equal(Encoding.UTF8.GetByteCount(sRespuesta), BitConverter.ToInt32(byComprimido, 0));
                Assert.Equal(sLargo, XElement.Parse(sRespuesta).Descendants().Single(e => e.Name.LocalName == "ExecuteSQLResponse").Value);
            }
        }
    }
}
