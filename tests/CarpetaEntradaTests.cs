/*
 * Tests how the central service stores files uploaded by branch 909 into the console's input
 * folder on disk. LimpiarSucursal deletes the branch's files before each test and again in
 * finally, so a failed assertion leaves nothing behind. Recibir uploads content encrypted with the
 * output-side helper and returns sError, which is empty on success. Operation files are spread
 * into dated batch subfolders using a daily counter file. Check and access-log files go to their
 * own folders, and attachments stay in the root, where the listing and verification methods look.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Carpeta de entrada de la consola central "ArchivosEntradaSW" (archivos que suben las sucursales)
    /// </summary>
    public class CarpetaEntradaTests
    {
        /// <summary>
        /// The tests read the stored files directly from here, so this must be the same folder the
        /// service writes to.
        /// </summary>
        private const string sEntrada = "/var/lib/retailone/ConsolaCentral/Entrada";
        // contador diario: CommonApplicationData (/usr/share en Mono) \RetailOne\<BaseDatos>\CONSOLA
        private static readonly string sContador = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "RetailOne", "NDB", "CONSOLA", "RENMEZO_CAS_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");

        private static void LimpiarSucursal()
        {
            // AllDirectories also reaches the Operaciones, Comprobaciones and Logs subfolders.
            foreach (string sArchivo in Directory.GetFiles(sEntrada, "RENMEZO_XM_SUC_909_*", SearchOption.AllDirectories))
                File.Delete(sArchivo);
        }

        private static string Recibir(string sNombre, string sContenido) =>
            Servicio.Llamar("RecibirArchivoSucursal", ("sNombreArchivo", sNombre), ("sContenido", sContenido), ("sSucursal", "909")).Texto("sError");

        [Fact]
        public void ArchivosDeLaSucursalSeReparten()
        {
            LimpiarSucursal();
            try
            {
                // The counter file does not exist before the day's first operation file, so the
                // count starts at 0.
                int iContador = File.Exists(sContador) ? int.Parse(File.ReadAllText(sContador)) : 0;
                // The service decrypts the content before storing it, which is why the stored file
                // holds the plain text.
                Assert.Equal("", Recibir("RENMEZO_XM_SUC_909_000001.xml", CarpetaSalidaTests.Cifrar("<Operacion />")));
                Assert.Equal(iContador + 1, int.Parse(File.ReadAllText(sContador)));
                // Batches hold 500 files, and the batch number is (iContador + 500) / 500 in
                // integer division. For counts 0 to 499 this gives 00001, and a count of 500 gives
                // 00002.
                string sOperaciones = Path.Combine(sEntrada, "Operaciones", DateTime.Now.ToString("yyyyMMdd") + "_" + ((iContador + 500) / 500).ToString("00000"));
                Assert.Equal("<Operacion />", File.ReadAllText(Path.Combine(sOperaciones, "RENMEZO_XM_SUC_909_000001.xml")));

                // Check and access-log files are routed by their name to the Comprobaciones and
                // Logs folders.
                Assert.Equal("", Recibir("RENMEZO_XM_SUC_909_COMPROBACION_1.xml", CarpetaSalidaTests.Cifrar("<C />")));
                Assert.Equal("", Recibir("RENMEZO_XM_SUC_909_LOGACCESO_1.xml", CarpetaSalidaTests.Cifrar("<L />")));
                Assert.True(File.Exists(Path.Combine(sEntrada, "Comprobaciones", "RENMEZO_XM_SUC_909_COMPROBACION_1.xml")));
                Assert.True(File.Exists(Path.Combine(sEntrada, "Logs", "RENMEZO_XM_SUC_909_LOGACCESO_1.xml")));
                // Those two kinds do not advance the daily counter.
                Assert.Equal(iContador + 1, int.Parse(File.ReadAllText(sContador)));
                // Content that is not encrypted is rejected with an error code.
                Assert.Equal("27953", Recibir("RENMEZO_XM_SUC_909_plano.xml", "<sin cifrar />"));

                // los de la raíz son los que la consola aún no procesa
                Assert.Equal("true", Servicio.Llamar("VerificarArchivosDeEntrada", ("sSucursal", "909")).Texto("VerificarArchivosDeEntradaResult"));
                // Nothing matches in the root yet, since every received file went to a subfolder,
                // so the listing reports an error code.
                Assert.Equal("27931", Servicio.Llamar("RegresarArchivosEntrada", ("sSucursal", "909"), ("sPatronBusqueda", "RENMEZO_XM_SUC_909_*.xml")).Texto("sError"));
                // The attachment travels as base64 and is written unchanged, as raw bytes, to the
                // root folder.
                byte[] arrAdjunto = Encoding.UTF8.GetBytes("<Datos><Sucursal>909</Sucursal><CampoControl>FAPS</CampoControl></Datos>");
                Assert.Equal("true", Servicio.Llamar("RecibirArchivoAdjuntoSucursal", ("sNombreArchivo", "RENMEZO_XM_SUC_909_ADJ.xml"), ("byContenido", Convert.ToBase64String(arrAdjunto)),
                    ("sSucursal", "909")).Texto("RecibirArchivoAdjuntoSucursalResult"));
                Assert.Equal(arrAdjunto, File.ReadAllBytes(Path.Combine(sEntrada, "RENMEZO_XM_SUC_909_ADJ.xml")));

                string sRuta = Path.Combine(sEntrada, "RENMEZO_XM_SUC_909_ADJ.xml");
                // The listings return full paths. Only the attachment matches, because the
                // subfolders are not searched.
                Assert.Equal(new[] { sRuta }, Servicio.Llamar("RegresarArchivosEntrada", ("sSucursal", "909"), ("sPatronBusqueda", "RENMEZO_XM_SUC_909_*.xml")).FilasDeTabla("string").Select(e => e.Value));
                Assert.Equal(new[] { sRuta }, Servicio.Llamar("RegresarArchivosEntradaCampoControl", ("sSucursal", "909"), ("sPatronBusqueda", "RENMEZO_XM_SUC_909_*.xml"))
                    .FilasDeTabla("string").Select(e => e.Value));
                // Once a file sits in the root, the check turns false and gives an error code.
                var oVerificar = Servicio.Llamar("VerificarArchivosDeEntrada", ("sSucursal", "909"));
                Assert.Equal("false", oVerificar.Texto("VerificarArchivosDeEntradaResult"));
                Assert.Equal("27927", oVerificar.Texto("sError"));
            }
            finally
            {
                LimpiarSucursal();
            }
        }

        [Fact]
        public void PendientesCentralesSegunCampoControl()
        {
            LimpiarSucursal();
            // The pending file is placed in the root of the input folder.
            string sPendiente = Path.Combine(sEntrada, "RENMEZO_XM_SUC_909_PEND.xml");
            // This is the branch's output folder for today's first batch.
            string sSalida = Path.Combine("/var/lib/retailone/ConsolaCentral/Salida/909", DateTime.Today.ToString("yyyyMMdd") + "_00001");
            try
            {
                // campo de control de la lista, o de otra sucursal: no detiene
                File.WriteAllText(sPendiente, "<Datos><Sucursal>909</Sucursal><CampoControl>FAPS</CampoControl></Datos>");
                Assert.Equal("true", Servicio.Llamar("ValidarArchivosSalidaEntradaCentral", ("sSucursal", "909")).Texto("ValidarArchivosSalidaEntradaCentralResult"));
                // The Identificador 9100001 does not stop the check, while 9090001 below does.
                File.WriteAllText(sPendiente, "<Datos><Identificador>9100001</Identificador><CampoControl>XXXX</CampoControl></Datos>");
                Assert.Equal("true", Servicio.Llamar("ValidarArchivosSalidaEntradaCentral", ("sSucursal", "909")).Texto("ValidarArchivosSalidaEntradaCentralResult"));
                File.WriteAllText(sPendiente, "<Datos><Identificador>9090001</Identificador><CampoControl>XXXX</CampoControl></Datos>");
                Assert.Equal("169", Servicio.Llamar("ValidarArchivosSalidaEntradaCentral", ("sSucursal", "909")).Texto("sError"));

                // A server file in the output folder gives a different code, even though the
                // pending input file still stops the check, so the output folder is reported
                // first.
                Directory.CreateDirectory(sSalida);
                File.WriteAllText(Path.Combine(sSalida, "RENMEZO_XM_SER_909_1.xml"), "<a />");
                Assert.Equal("1610", Servicio.Llamar("ValidarArchivosSalidaEntradaCentral", ("sSucursal", "909")).Texto("sError"));
            }
            finally
            {
                // Only the files are removed; the created output folder is left in place.
                File.Delete(sPendiente);
                File.Delete(Path.Combine(sSalida, "RENMEZO_XM_SER_909_1.xml"));
            }
        }
    }
}
