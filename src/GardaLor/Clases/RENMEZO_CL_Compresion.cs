/*
 * Packs strings into a compact Base64 form and back, and zips a single file on disk.
 * ComprimirCadena gzips the UTF-8 bytes and puts the original byte count in front.
 * DescomprimirCadena reads that count to size its buffer, so the two string methods only work as a
 * pair. Both string methods swallow every exception and return an empty string, while the zip
 * method reports failure through its return value and sError.
 */
using System;
using System.Web;
using System.IO;
using System.IO.Compression;

namespace GardaLor.Clases
{
    public class RENMEZO_CL_Compresion
    {
        public static string ComprimirCadena(string sTexto)
        {
            try
            {
                // Transformar el strin a Bytes            
                byte[] data = System.Text.Encoding.UTF8.GetBytes(sTexto);

                MemoryStream ms = new MemoryStream();

                // The leaveOpen argument true keeps ms usable after the gzip stream is disposed;
                // disposing is what writes the final gzip block, so ms is read only after this
                // using block ends.
                using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    gzip.Write(data, 0, data.Length);
                }

                ms.Position = 0;

                byte[] compressed = new byte[ms.Length];
                ms.Read(compressed, 0, compressed.Length);

                // Output layout is the 4-byte length of the uncompressed UTF-8 data in
                // BitConverter byte order, then the gzip bytes; for "hola" the prefix encodes 4.
                var gzBuffer = new byte[compressed.Length + 4];
                System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
                System.Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, gzBuffer, 0, 4);

                return Convert.ToBase64String(gzBuffer);
            }
            catch
            {
                // Any failure, including null input, yields "" rather than an exception.
                return "";
            }
        }

        public static string DescomprimirCadena(string sTexto)
        {
            try
            {
                byte[] gzBuffer = Convert.FromBase64String(sTexto);

                using (MemoryStream ms = new MemoryStream())
                {
                   // A decoded buffer shorter than four bytes makes ToInt32 throw, and a negative
                   // length makes the array allocation throw; both end in "".
                   int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                    ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                    byte[] buffer = new byte[msgLength];

                    ms.Position = 0;
                    using (GZipStream decompressionStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        int iLeidosTotal = 0;
                        int iLeidos;
                        // Read may return fewer bytes than requested, so the loop continues until
                        // the buffer is full or the stream ends; if the stream ends early, the
                        // unfilled tail stays zero and decodes as NUL characters.
                        while (iLeidosTotal < buffer.Length && (iLeidos = decompressionStream.Read(buffer, iLeidosTotal, buffer.Length - iLeidosTotal)) > 0)
                        {
                            iLeidosTotal += iLeidos;
                        }
                    }

                    return System.Text.Encoding.UTF8.GetString(buffer);
                }
            }
            catch
            {
                return "";
            }
        }

        // Esta función comprime un archivo
        public static bool ComprimirArchivoZip(string sRuta, string sNombreArchivo, string sNombreArchivoSinExtencion, ref string sError)
        {

            try
            {
                // The empty directory argument of AddFile places the file at the root of the
                // archive, and the zip is written into the same folder as the source file, with
                // paths joined by a backslash.
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    // Agrega el archivo de la ruta previamente indicada
                    zip.AddFile(sRuta + @"\" + sNombreArchivo, "");

                    // Guarda el archivo zip en la ruta indicada
                    zip.Save(sRuta + @"\" + sNombreArchivoSinExtencion + ".zip");
                }
                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }

        } // Fin de función ComprimirArchivoZip
    }
}
