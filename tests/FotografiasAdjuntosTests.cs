/*
 * Tests that item attachments and photos are served. Attachment rows are seeded in the `OITM` and
 * `ATC1` tables, the service is asked for the item's attachment list and the file bytes, and the
 * base64 result is decoded back and compared. A large attachment should come back as a ZIP without
 * leaving a temporary ZIP on disk. A photo waiting in the console's output folder should be served
 * and then deleted. The tests also check the error codes for a missing file and the refusal of
 * paths outside the output folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Fotografías y archivos adjuntos de artículos
    /// </summary>
    public class FotografiasAdjuntosTests
    {
        /// <summary>
        /// Attachment folder outside the console's output folder, shared by all three tests.
        /// </summary>
        private const string sCarpeta = "/var/lib/retailone/J10";

        [Fact]
        public void AdjuntosDelArticuloHastaSusBytes()
        {
            Directory.CreateDirectory(sCarpeta);
            File.WriteAllText(Path.Combine(sCarpeta, "ficha.pdf"), "ficha J10");
            // Deletes before inserting so a rerun does not hit existing rows; the item's
            // `AtcEntry` 910 points to the `ATC1` row with `AbsEntry` 910.
            BaseDatos.Ejecutar("DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J10A'", "DELETE FROM \"ATC1\" WHERE \"AbsEntry\" = 910",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\", \"AtcEntry\", \"UserText\") VALUES ('J10A', 'Articulo J10', 910, 'Nota J10')",
                "INSERT INTO \"ATC1\" (\"AbsEntry\", \"Line\", \"trgtPath\", \"FileName\", \"FileExt\") VALUES (910, 1, '" + sCarpeta + "', 'ficha', 'pdf')");

            var oAdjuntos = Servicio.Llamar("ObtenerArchivosAdjuntosArticulos", ("sSucursal", "910"), ("sCodigoArticulo", "J10A"), ("oDatos", ""), ("sError", ""));
            Assert.Equal("true", oAdjuntos.Texto("ObtenerArchivosAdjuntosArticulosResult"));
            var oFila = oAdjuntos.FilasDeTabla("ArchivosAdjuntos").Single();
            // Each attachment column is expected to come from a source column: `FileName`,
            // `trgtPath`, `FileExt`, and the item's `UserText` for comments.
            Assert.Equal(new[] { "ficha", sCarpeta, "pdf", "Nota J10" }, new[] { "NombreArchivo", "RutaArchivo", "TipoArchivo", "Comentarios" }.Select(s => oFila.Element(s).Value));

            var oDescarga = Servicio.Llamar("DescargarArchivoAdjuntosArticulos", ("sSucursal", "910"), ("sRutaArchivo", Path.Combine(sCarpeta, "ficha.pdf")),
                ("sNombreArchivoSinExtencion", "ficha"), ("bSeComprimio", false));
            // A small file comes back as plain base64 of its bytes, and the name returned has its
            // extension added.
            Assert.Equal("ficha J10", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(oDescarga.Texto("DescargarArchivoAdjuntosArticulosResult"))));
            Assert.Equal("false", oDescarga.Texto("bSeComprimio"));
            Assert.Equal("ficha.pdf", oDescarga.Texto("sNombreArchivo"));
            // la caja puede mandar la bandera de una descarga anterior: un archivo chico regresa sin comprimir
            oDescarga = Servicio.Llamar("DescargarArchivoAdjuntosArticulos", ("sSucursal", "910"), ("sRutaArchivo", Path.Combine(sCarpeta, "ficha.pdf")),
                ("sNombreArchivoSinExtencion", "ficha"), ("bSeComprimio", true));
            // The incoming `bSeComprimio` value does not force compression; the server decides
            // from the file itself.
            Assert.Equal(("false", "ficha J10"), (oDescarga.Texto("bSeComprimio"), System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(oDescarga.Texto("DescargarArchivoAdjuntosArticulosResult")))));
        }

        [Fact]
        public void AdjuntoGrandeSeComprime()
        {
            Directory.CreateDirectory(sCarpeta);
            string sRuta = Path.Combine(sCarpeta, "grande.pdf");
            // 6,100,000 bytes, a size this test expects to trigger compression; the fixed seed 910
            // makes the content the same on every run.
            var arrDatos = new byte[6100000];
            new Random(910).NextBytes(arrDatos);
            File.WriteAllBytes(sRuta, arrDatos);

            var oDescarga = Servicio.Llamar("DescargarArchivoAdjuntosArticulos", ("sSucursal", "910"), ("sRutaArchivo", sRuta),
                ("sNombreArchivoSinExtencion", "grande"), ("bSeComprimio", false));
            Assert.Equal("true", oDescarga.Texto("bSeComprimio"));
            using (var oZip = new ZipArchive(new MemoryStream(Convert.FromBase64String(oDescarga.Texto("DescargarArchivoAdjuntosArticulosResult")))))
            using (var oContenido = new MemoryStream())
            {
                // The ZIP entry keeps the original name with its extension, and its bytes must
                // match the source exactly.
                oZip.Entries.Single(e => e.Name == "grande.pdf").Open().CopyTo(oContenido);
                Assert.Equal(arrDatos, oContenido.ToArray());
            }
            // el zip temporal no se queda junto al archivo
            Assert.False(File.Exists(Path.Combine(sCarpeta, "grande.zip")));
            // Deletes the large file so later runs start clean.
            File.Delete(sRuta);
        }

        [Fact]
        public void FotografiaSeEntregaYSeElimina()
        {
            // la fotografía espera a la sucursal en la carpeta de salida de la consola
            string sRuta = Path.Combine("/var/lib/retailone/ConsolaCentral/Salida/910", DateTime.Today.ToString("yyyyMMdd") + "_00001", "RENMEZO_IM_SER_910_J10A.jpg");
            // Builds the dated `_00001` folder for branch 910 by hand, the same layout the service
            // creates on receipt.
            Directory.CreateDirectory(Path.GetDirectoryName(sRuta));
            File.WriteAllBytes(sRuta, new byte[] { 0xFF, 0xD8, 0x10 });

            var oFoto = Servicio.Llamar("ObtenerArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sRuta));
            // The photo bytes come back unchanged as base64.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0x10 }, Convert.FromBase64String(oFoto.Texto("ObtenerArchivoFotografiaResult")));
            Assert.Equal("RENMEZO_IM_SER_910_J10A.jpg", oFoto.Texto("sNombreArchivo"));

            Assert.Equal("", Servicio.Llamar("EliminarArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sRuta)).Texto("sError"));
            Assert.False(File.Exists(sRuta));

            // un nombre que no está
            Assert.Equal("27927", Servicio.Llamar("EliminarArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sRuta)).Texto("sError"));
            var oSinFoto = Servicio.Llamar("ObtenerArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sRuta));
            // When the file is missing, the result is null and the error is the code, a fixed
            // character and a space.
            Assert.Null(oSinFoto.Texto("ObtenerArchivoFotografiaResult"));
            Assert.Equal("27929\uF053 ", oSinFoto.Texto("sError"));
            // The attachment download reports a missing file the same way as the photo fetch.
            Assert.Equal("27929\uF053 ", Servicio.Llamar("DescargarArchivoAdjuntosArticulos", ("sSucursal", "910"), ("sRutaArchivo", sRuta),
                ("sNombreArchivoSinExtencion", "J10A"), ("bSeComprimio", false)).Texto("sError"));

            // un archivo fuera de la carpeta de salida no se entrega ni se borra
            Directory.CreateDirectory(sCarpeta);
            string sFuera = Path.Combine(sCarpeta, "J10A.jpg");
            File.WriteAllBytes(sFuera, new byte[] { 0xFF, 0xD8, 0x10 });
            Assert.Equal("Ruta de archivo no válida", Servicio.Llamar("ObtenerArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sFuera)).Texto("sError"));
            Assert.Equal("Ruta de archivo no válida", Servicio.Llamar("EliminarArchivoFotografia", ("sSucursal", "910"), ("sRutaArchivo", sFuera)).Texto("sError"));
            // The refused delete left the outside file in place.
            Assert.True(File.Exists(sFuera));
            File.Delete(sFuera);
        }
    }
}
