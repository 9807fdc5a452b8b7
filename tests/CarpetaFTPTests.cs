/*
 * Tests the central service methods over the replication folder for branch 907: listing pending
 * replicas, upload, download, moving files to the input attachments folder and deletion. The
 * folder path comes from Exportador, so the test and the service use the same place.
 * LimpiarSucursal removes every file whose name holds _907_ before the tests and in finally.
 * Replica listings filter file names by the company name read from OADM, so the tests replace that
 * row.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Carpeta de réplica "ArchivosFTP" (listar, descargar, subir, borrar)
    /// </summary>
    public class CarpetaFTPTests
    {
        private static readonly string sFTP = Exportador.sRutaFTP;

        private static void LimpiarSucursal()
        {
            // Only the top folder is searched, so files moved to Adjuntos must be deleted
            // separately.
            foreach (string sArchivo in Directory.GetFiles(sFTP, "*_907_*"))
                File.Delete(sArchivo);
        }

        [Fact]
        public void ReplicasPendientesDeLaSucursal()
        {
            LimpiarSucursal();
            // The expected names below show the stored company name with its underscore and colon
            // dropped.
            BaseDatos.Ejecutar("DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"CompnyName\") VALUES ('Empresa_Demo: S.A.')");
            // An empty folder gives an error code rather than an empty list.
            Assert.Equal("27962", Servicio.Llamar("VerificarArchivosReplicacion", ("sSucursal", "907")).Texto("sError"));
            // The parameter name sSucurusal is spelled as the service expects it. The result is
            // true while nothing is pending and false once replicas exist.
            Assert.Equal("true", Servicio.Llamar("VerificarArchivosPendientesFTP", ("sSucurusal", "907")).Texto("VerificarArchivosPendientesFTPResult"));
            try
            {
                // la razón social pierde los caracteres no permitidos; el más antiguo va primero
                File.WriteAllText(Path.Combine(sFTP, "RENMEZO_ZP_ReplicaDatos_907_EmpresaDemo S.A._20240102_000001.zip"), "b");
                // Waiting over a second gives the two files distinct write times. The file written
                // first, whose name carries the later date, must be listed first, so the order
                // follows the write time, not the name.
                Thread.Sleep(1100);
                File.WriteAllText(Path.Combine(sFTP, "RENMEZO_ZP_ReplicaDatos_907_EmpresaDemo S.A._20240101_000001.zip"), "a");
                // A replica of a different company and a non-replica file share the branch code
                // but are left out of the replica list.
                File.WriteAllText(Path.Combine(sFTP, "RENMEZO_ZP_ReplicaDatos_907_OtraEmpresa_20240101_000001.zip"), "c");
                File.WriteAllText(Path.Combine(sFTP, "RENMEZO_ADC_SUC_907_000001.zip"), "d");

                var arrEsperados = new[] { "RENMEZO_ZP_ReplicaDatos_907_EmpresaDemo S.A._20240102_000001.zip", "RENMEZO_ZP_ReplicaDatos_907_EmpresaDemo S.A._20240101_000001.zip" };
                Assert.Equal(arrEsperados, Servicio.Llamar("VerificarArchivosReplicacion", ("sSucursal", "907")).FilasDeTabla("string").Select(e => e.Value));
                // The Sinc variant takes the company name as a parameter instead of reading it
                // from OADM.
                Assert.Equal(arrEsperados, Servicio.Llamar("VerificarArchivosReplicacionSinc", ("sSucursal", "907"), ("sRazonSocial", "EmpresaDemo S.A."))
                    .FilasDeTabla("string").Select(e => e.Value));
                Assert.Equal("false", Servicio.Llamar("VerificarArchivosPendientesFTP", ("sSucurusal", "907")).Texto("VerificarArchivosPendientesFTPResult"));
                // The extra-fields listing returns only the ADC file.
                Assert.Equal(new[] { "RENMEZO_ADC_SUC_907_000001.zip" }, Servicio.Llamar("VerificarArchivosCamposExtra", ("sSucursal", "907")).FilasDeTabla("string").Select(e => e.Value));

                // sin razón social la búsqueda sigue, con el nombre vacío
                BaseDatos.Ejecutar("DELETE FROM \"OADM\"");
                // With OADM empty the name part is blank, no file matches, and the same error code
                // returns.
                Assert.Equal("27962", Servicio.Llamar("VerificarArchivosReplicacion", ("sSucursal", "907")).Texto("sError"));
            }
            finally
            {
                LimpiarSucursal();
            }
        }

        [Fact]
        public void SubirDescargarYBorrarArchivos()
        {
            LimpiarSucursal();
            // The name holds _907_, so LimpiarSucursal catches any file left in the replication
            // folder.
            string sArchivo = "RENMEZO_ZP_J07_907_subido.zip";
            string sAdjunto = Path.Combine("/var/lib/retailone/ConsolaCentral/Entrada/Adjuntos", sArchivo);
            // The byte 250 is outside ASCII, so the round trip must preserve binary content, not
            // just text.
            byte[] arrContenido = { 1, 2, 3, 250 };

            Assert.Equal("true", Servicio.Llamar("SubirArchivoSW", ("sNombreArchivo", sArchivo), ("sSucursal", "907"), ("bArchivo", Convert.ToBase64String(arrContenido)))
                .Texto("SubirArchivoSWResult"));
            // Existence is reported as "1" or "0" rather than true or false.
            Assert.Equal("1", Servicio.Llamar("VerificarExistenciaArchivoFTP", ("sArchivo", sArchivo), ("sSucursal", "907")).Texto("VerificarExistenciaArchivoFTPResult"));
            Assert.Equal(arrContenido, Convert.FromBase64String(Servicio.Llamar("DescargarArchivoFTP", ("sNombreArchivo", sArchivo), ("sSucursal", "907"))
                .Texto("DescargarArchivoFTPResult")));

            // Moving copies the file to Adjuntos and removes it from the replication folder, as
            // the "0" below shows.
            Assert.Equal("true", Servicio.Llamar("MoverArchivoFTPEntrada", ("sArchivo", sArchivo), ("sSucursal", "907")).Texto("MoverArchivoFTPEntradaResult"));
            Assert.Equal(arrContenido, File.ReadAllBytes(sAdjunto));
            // Removed here because LimpiarSucursal does not search Adjuntos.
            File.Delete(sAdjunto);

            // un nombre que no está
            var oExiste = Servicio.Llamar("VerificarExistenciaArchivoFTP", ("sArchivo", sArchivo), ("sSucursal", "907"));
            Assert.Equal("0", oExiste.Texto("VerificarExistenciaArchivoFTPResult"));
            Assert.Equal("27974\uF053" + sArchivo, oExiste.Texto("sError"));
            Assert.Equal("27985", Servicio.Llamar("MoverArchivoFTPEntrada", ("sArchivo", sArchivo), ("sSucursal", "907")).Texto("sError"));
            var oDescarga = Servicio.Llamar("DescargarArchivoFTP", ("sNombreArchivo", sArchivo), ("sSucursal", "907"));
            // A missing file gives a null result, and the exception type appears in sError.
            Assert.Null(oDescarga.Texto("DescargarArchivoFTPResult"));
            Assert.Contains("FileNotFoundException", oDescarga.Texto("sError"));

            // la prueba de escritura deja el archivo indicado; borrar lo quita
            Assert.Equal("true", Servicio.Llamar("VerificarConexionFTP", ("sSucursal", "907"), ("sArchivoPrueba", "RENMEZO_J07_907_prueba.txt")).Texto("VerificarConexionFTPResult"));
            Assert.True(File.Exists(Path.Combine(sFTP, "RENMEZO_J07_907_prueba.txt")));
            Assert.Equal("", Servicio.Llamar("BorrarArchivoReplica", ("sSucursal", "907"), ("sNombreArchivo", "RENMEZO_J07_907_prueba.txt")).Texto("sError"));
            File.WriteAllText(Path.Combine(sFTP, "RENMEZO_J07_907_otro.txt"), "x");
            Assert.Equal("", Servicio.Llamar("EliminarArchivosFTP", ("sArchivo", "RENMEZO_J07_907_otro.txt"), ("sSucursal", "907")).Texto("sError"));
            // After both deletions no file for branch 907 remains in the top folder.
            Assert.Empty(Directory.GetFiles(sFTP, "*_907_*"));
        }
    }
}
