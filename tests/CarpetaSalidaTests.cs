/*
 * Tests that the central console's output folder takes an encrypted file from one branch, stores
 * it decrypted under the destination branch and a dated `_00001` subfolder, lists it for that
 * branch, and hands it out compressed before moving it to the history folder. Each test talks to
 * the service only through `Servicio.Llamar` and checks the files on disk directly. The tests also
 * check what the service refuses: paths outside the output folder, names that climb out of it,
 * unencrypted content and a malformed branch. They also check that emptying a branch clears old,
 * empty dated folders and pending files.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using GardaLor.Clases;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Carpeta de salida de la consola central "ArchivosSalidaSW" (archivos que esperan a una sucursal)
    /// </summary>
    public class CarpetaSalidaTests
    {
        /// <summary>
        /// Root of the output folder on disk; each branch gets a subfolder named by its code.
        /// </summary>
        private const string sSalida = "/var/lib/retailone/ConsolaCentral/Salida";
        /// <summary>
        /// Today's date as yyyyMMdd, matching the dated subfolder and history folder names the
        /// service creates.
        /// </summary>
        private static readonly string sHoy = DateTime.Today.ToString("yyyyMMdd");

        /// <summary>
        /// Encrypts the content the way a sending branch would, through `Encriptar3DES`, and
        /// discards its out value; the service rejects content not passed through it (see
        /// `NombresYContenidoRechazados`).
        /// </summary>
        public static string Cifrar(string sTexto) => new RENMEZO_CL_Encripcion_Local().Encriptar3DES(sTexto, out _);

        [Fact]
        public void ArchivoDeSalidaHastaLaSucursal()
        {
            // Starts from an empty branch folder so the received file lands in the `_00001`
            // subfolder that `sRuta` expects.
            if (Directory.Exists(Path.Combine(sSalida, "908"))) Directory.Delete(Path.Combine(sSalida, "908"), true);
            string sArchivo = "RENMEZO_XM_SER_908_" + sHoy + "_000001.xml";
            string sRuta = Path.Combine(sSalida, "908", sHoy + "_00001", sArchivo);

            var oRecibir = Servicio.Llamar("RecibirArchivoSalida", ("sNombreArchivo", sArchivo), ("sContenido", Cifrar("<Datos>J08</Datos>")), ("sSucursal", "001"), ("sSucursalDestino", "908"));
            Assert.Equal("true", oRecibir.Texto("RecibirArchivoSalidaResult"));
            // The stored file holds the decrypted text, not the encrypted form that was sent.
            Assert.Equal("<Datos>J08</Datos>", File.ReadAllText(sRuta));

            // An image file placed beside the XML should not be listed as a download; it should
            // only set the photo flag.
            File.WriteAllText(Path.Combine(sSalida, "908", sHoy + "_00001", "RENMEZO_IM_SER_908_foto.jpg"), "foto");
            var oPorDescargar = Servicio.Llamar("VerificarArchivosPorDescargar", ("sSucursal", "908"), ("sRazonSocial", "J08"), ("bExisteArchivosReplica", false),
                ("bExisteArchivosFotos", false), ("bExisteArchivosOpcionales", false), ("bExisteArchivosPublicidad", false), ("bExisteArchivoFotoTiendaLinea", false));
            // Only the XML path is returned in the `string` rows; the `.jpg` is left out.
            Assert.Equal(new[] { sRuta }, oPorDescargar.FilasDeTabla("string").Select(e => e.Value));
            Assert.Equal("true", oPorDescargar.Texto("bExisteArchivosFotos"));
            Assert.Equal("false", oPorDescargar.Texto("bExisteArchivosPublicidad"));

            // la sucursal recoge el archivo comprimido (longitud de 4 bytes + GZip, en base64)
            var oObtener = Servicio.Llamar("ObtenerArchivoSucursal", ("sSucursal", "908"), ("sRutaArchivo", sRuta));
            byte[] arrComprimido = Convert.FromBase64String(oObtener.Texto("ObtenerArchivoSucursalResult"));
            // The `MemoryStream` starts at offset 4 and is 4 bytes shorter, so it skips the
            // prefix; for example, 40 decoded bytes give 36 bytes of GZip data.
            using (var oLector = new StreamReader(new GZipStream(new MemoryStream(arrComprimido, 4, arrComprimido.Length - 4), CompressionMode.Decompress), Encoding.UTF8))
                Assert.Equal("<Datos>J08</Datos>", oLector.ReadToEnd());
            Assert.Equal(sArchivo, oObtener.Texto("sNombreArchivo"));

            // An empty `sError` means the move worked; the file goes to
            // `Historicos/<today>/<name>`.
            Assert.Equal("", Servicio.Llamar("MoverArchivoHistoricos", ("sSucursal", "908"), ("sRutaArchivo", sRuta), ("sNombreArchivo", sArchivo)).Texto("sError"));
            string sHistorico = Path.Combine("/var/lib/retailone/ConsolaCentral/Historicos", sHoy, sArchivo);
            Assert.True(File.Exists(sHistorico) && !File.Exists(sRuta));
            File.Delete(sHistorico);
            // With both the source and the history copy gone, a second move fails with this code,
            // a fixed character, a space and the file name.
            Assert.Equal("27927\uF053 " + sArchivo, Servicio.Llamar("MoverArchivoHistoricos", ("sSucursal", "908"), ("sRutaArchivo", sRuta), ("sNombreArchivo", sArchivo)).Texto("sError"));

            // un archivo fuera de la carpeta de salida no se entrega ni se mueve
            string sFuera = "/var/lib/retailone/" + sArchivo;
            File.WriteAllText(sFuera, "<Datos>J08</Datos>");
            // The same file name under a path outside the output folder is refused by both the
            // fetch and the move calls.
            Assert.Equal("Ruta de archivo no válida", Servicio.Llamar("ObtenerArchivoSucursal", ("sSucursal", "908"), ("sRutaArchivo", sFuera)).Texto("sError"));
            Assert.Equal("Ruta de archivo no válida", Servicio.Llamar("MoverArchivoHistoricos", ("sSucursal", "908"), ("sRutaArchivo", sFuera), ("sNombreArchivo", sArchivo)).Texto("sError"));
            Assert.True(File.Exists(sFuera) && !File.Exists(sHistorico));
            File.Delete(sFuera);
        }

        [Fact]
        public void NombresYContenidoRechazados()
        {
            // Covers both backslash and forward-slash forms of a name that climbs out of the
            // branch folder.
            foreach (string sNombre in new[] { @"..\..\J08.xml", "../../J08.xml" })
            {
                var oRespuesta = Servicio.Llamar("RecibirArchivoSalida", ("sNombreArchivo", sNombre), ("sContenido", Cifrar("x")), ("sSucursal", "001"), ("sSucursalDestino", "908"));
                Assert.Equal("false", oRespuesta.Texto("RecibirArchivoSalidaResult"));
                Assert.Equal("Ruta de archivo no válida", oRespuesta.Texto("sError"));
            }
            // A rejected name must not have written anything two levels up.
            Assert.False(File.Exists("/var/lib/retailone/ConsolaCentral/J08.xml"));
            // Content sent unencrypted is refused with this error code.
            Assert.Equal("27953", Servicio.Llamar("RecibirArchivoSalida", ("sNombreArchivo", "RENMEZO_XM_SER_908_plano.xml"), ("sContenido", "texto plano"),
                ("sSucursal", "001"), ("sSucursalDestino", "908")).Texto("sError"));
            // A branch code that is not all digits is refused with this error code.
            Assert.Equal("27930", Servicio.Llamar("RegresarArchivosBajada", ("sSucursal", "98X"), ("sPatronBusqueda", "*.xml")).Texto("sError"));
        }

        [Fact]
        public void PendientesSeBorranYCarpetasVaciasViejasSeEliminan()
        {
            string sSucursal = Path.Combine(sSalida, "908");
            if (Directory.Exists(sSucursal)) Directory.Delete(sSucursal, true);
            // An empty folder with an old date, which the listing call is expected to remove.
            Directory.CreateDirectory(Path.Combine(sSucursal, "20240101_00001"));
            Directory.CreateDirectory(Path.Combine(sSucursal, sHoy + "_00001"));
            File.WriteAllText(Path.Combine(sSucursal, sHoy + "_00001", "RENMEZO_XM_SER_908_1.xml"), "<a />");
            File.WriteAllText(Path.Combine(sSucursal, sHoy + "_00001", "RENMEZO_XM_SER_908_2.xml"), "<b />");

            // Both XML files under today's folder match the pattern.
            Assert.Equal(2, Servicio.Llamar("RegresarArchivosBajada", ("sSucursal", "908"), ("sPatronBusqueda", "RENMEZO_XM_SER_908_*.xml")).FilasDeTabla("string").Length);
            Assert.False(Directory.Exists(Path.Combine(sSucursal, "20240101_00001")));

            // A true result should leave no files under the branch folder at any depth.
            Assert.Equal("true", Servicio.Llamar("VerificarArchivosPendientesCarpetaSalida", ("sSucurusal", "908")).Texto("VerificarArchivosPendientesCarpetaSalidaResult"));
            Assert.Empty(Directory.GetFiles(sSucursal, "*", SearchOption.AllDirectories));
        }
    }
}
