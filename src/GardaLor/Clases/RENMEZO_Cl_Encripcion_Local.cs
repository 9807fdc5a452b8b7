/*
 * Encrypts and decrypts strings with Triple DES using a key and IV fixed at construction, and
 * exchanges the ciphertext as Base64 text. Both public methods convert between UTF-8 and bytes,
 * build an encryptor or decryptor from the shared fields, and pass it to Transformar, which
 * streams the bytes through it. Success is reported through bExito, and on any failure the
 * returned string is empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace GardaLor.Clases
{
    public class RENMEZO_CL_Encripcion_Local
    {
        /// <summary>
        /// Holds 16 bytes, which is a two-key Triple DES key, and is shared by every call made on
        /// the instance.
        /// </summary>
        private Byte[] byLlave3DES;
        private Byte[] byVectorInicializacion;


        #region Construtores y destructores
        public RENMEZO_CL_Encripcion_Local()
        {
            // If decoding throws here, the exception is swallowed and the fields stay null.
            try
            {
                byLlave3DES = Convert.FromBase64String("TExBVkVfM0RFU19BUVVJ");
                // Array.Resize truncates or zero-pads the decoded bytes to exactly 16, the key
                // length handed to CreateEncryptor and CreateDecryptor.
                Array.Resize(ref byLlave3DES, 16);

                byVectorInicializacion = Convert.FromBase64String("+/+/+/+/");
                // The IV must be 8 bytes, the DES block size, and Resize forces that length.
                Array.Resize(ref byVectorInicializacion, 8);
            }
            catch { }
        }
        #endregion
        #region Métodos Públicos

        public string Encriptar3DES(String sTextoEncriptar, out bool bExito)
        {
            Byte[] byTextoPlano;
            Byte[] byTextoEncriptado;
            String sResultadoEncriptar = "";
            System.Security.Cryptography.TripleDESCryptoServiceProvider oTripleDES;

            try
            {
                bExito = false;
                byTextoPlano = new System.Text.UTF8Encoding().GetBytes(sTextoEncriptar);
                oTripleDES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                // TripleDESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the
                // ciphertext is a whole number of 8-byte blocks; decryption uses the same defaults
                // and the same key and IV, so text encrypted by one instance decrypts with
                // another.
                byTextoEncriptado = Transformar(byTextoPlano, 
                                                           oTripleDES.CreateEncryptor(byLlave3DES, byVectorInicializacion),
                                                           out bExito);
                if (bExito) 
                {
                    sResultadoEncriptar = Convert.ToBase64String(byTextoEncriptado);
                    bExito = true;
                }
            }
            catch 
            {
                bExito = false;
            }
            oTripleDES = null;
            return sResultadoEncriptar;
        }


        public String Desencriptar3DES(String sTextoDesencriptar, out bool bExito)
        {
            Byte[] byTextoEncriptado;
            Byte[] byTextoDesencriptado;
            String sResultadoDesencriptar = "";
            System.Security.Cryptography.TripleDESCryptoServiceProvider oTripleDES;

            try
            {
                bExito = false;
                // Text that is not valid Base64 throws FormatException here and is caught below,
                // leaving the result "".
                byTextoEncriptado = Convert.FromBase64String(sTextoDesencriptar);
                oTripleDES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                // Corrupted ciphertext whose padding does not check out makes Transformar return
                // null with bExito false, so this method returns "" as well.
                byTextoDesencriptado = Transformar(byTextoEncriptado,
                                                              oTripleDES.CreateDecryptor(byLlave3DES, byVectorInicializacion),
                                                              out bExito);
                if (bExito) 
                {
                    sResultadoDesencriptar = new System.Text.UTF8Encoding().GetString(byTextoDesencriptado);
                    bExito = true;
                }
            }
            catch 
            {
                bExito = false;
            }
            oTripleDES = null;
            return sResultadoDesencriptar;
        }
        #endregion



        #region Métodos Privados
        /// <summary>
        /// Pushes the whole input through the given transform in write mode and returns what the
        /// transform produced, or null with bExito false if any step throws.
        /// </summary>
        private Byte[] Transformar(Byte[] byEntrada, System.Security.Cryptography.ICryptoTransform oTransformacionCriptografica, out bool bExito)
        {
            Byte[] byTransformada = null;
            System.Security.Cryptography.CryptoStream oFlujo;

            try
            {
                bExito = false;
                System.IO.MemoryStream MSFlujo = new System.IO.MemoryStream();
                oFlujo = new System.Security.Cryptography.CryptoStream(MSFlujo, oTransformacionCriptografica, System.Security.Cryptography.CryptoStreamMode.Write);
                oFlujo.Write(byEntrada, 0, byEntrada.Length);
                // FlushFinalBlock processes and pads the last partial block; without it the output
                // would lack that block. With PKCS7, 5 input bytes encrypt to 8 and 8 input bytes
                // encrypt to 16, because padding is always added.
                oFlujo.FlushFinalBlock();
                MSFlujo.Position = 0;
                // ToArray copies the full stream contents no matter where Position stands.
                byTransformada = MSFlujo.ToArray();
                MSFlujo.Close();
                MSFlujo.Dispose();
                oFlujo.Close();
                oFlujo.Dispose();
                bExito = true;
            }
            catch
            {
                bExito = false;
            }
            oFlujo = null;
            return byTransformada;
        }

        #endregion
    }
}
