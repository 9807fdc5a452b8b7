/*
 * Part of the RENMEZO_SW_RetailOne web service: ASMX operations that look up sales data for Peru
 * QR strings, article attachments, gift certificate balances and branch lists. Other operations
 * update a cashier key, insert folio control rows, and serve attachment files, zipping large ones.
 * Most operations fill a SQL template from RENMEZO_Cl_ConsultasBD with quote-escaped arguments and
 * hand it, together with the branch in sSucursal, to RegresarResultado or AfectarBaseDatos. Errors
 * come back through sError, either as a numeric code string or as exception text, and many paths
 * also pass text to GuardarError. Two public helpers without [WebMethod] read connection
 * parameters from an XML file and read a branch flag.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Linq;
using System.IO;
using System.Data;
using System.Collections.Generic;
using AltaTix;
using GardaLor.Clases;
using System.Globalization;
using System.Net.NetworkInformation;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region Métodos públicos generales

        int iTiempoSQL = 300;
        int iNumeroArchivosSegmentacionEntrada = 500;
        #endregion

        #region Métodos Privados y generales

        public enum eTipoEstacion
        {
            Productiva = 1,
            Pruebas = 2
        }
        /// <summary>
        /// Each member carries an explicit value from 1 to 60 with no gaps, so reordering members
        /// changes no number; a new member needs its own unused value.
        /// </summary>
        private enum eTablaCodigoControl
        {
            Venta = 1,
            VentaDetalle = 2,
            VentaCobro = 3,
            Factura = 4,
            Devolucion = 5,
            DevolucionDetalle = 6,
            DevolucionPago = 7,
            Dinero = 8,
            Traspaso = 9,
            TraspasoDetalle = 10,
            CobranzaDetalle = 11,
            VentaPerdida = 12,
            Compra = 13,
            CompraDetalle = 14,
            CompraPago = 15,
            DevolucionCompra = 16,
            DevolucionCompraDetalle = 17,
            CorteCaja = 18,
            CorteCiego = 19,
            CorteDenominaciones = 20,
            EntradaMercancia = 21,
            EntradaMercanciaDetalle = 22,
            SalidaMercancia = 23,
            SalidaMercanciaDetalle = 24,
            DepositosBancarios = 25,
            DepositosBancariosDetalle = 26,
            ConteoInventario = 27,
            ConteoInventarioCriterios = 28,
            DineroFormasPago = 29,
            DineroDenominaciones = 30,
            NotaCredito = 31,
            NumerosSerie = 32,
            NumerosLote = 33,
            OportunidadVenta = 34,
            Etapa = 35,
            Actividad = 36,
            VentaRetencion = 37,
            DevolucionRetencion = 38,
            VentaGastos = 39,
            DevolucionGastos = 40,
            CorteCajaPendiente = 41,
            Departamentos = 42,
            Mueble = 43,
            MuebleArticulo = 44,
            ConteoMueble = 45,
            FolioUnico = 46,
            ActualizacionPrecio = 47,
            ActualizacionPrecioDetalle = 48,
            Sugerencia = 49,
            SugerenciaDetalle = 50,
            LogAcceso = 51,
            ValeDescuento = 52,
            TiempoAire = 53,
            ConsolidacionParcial = 54,
            Membresia = 55,
            BitacoraPuntos = 56,
            CertificadoRegalo = 57,
            BloqueoMembresia = 58,
            ControlFolio = 59,
            TransferenciaDocumento = 60,
        }
        /// <summary>
        /// Starts at 0, unlike the other enums here, which start at 1.
        /// </summary>
        private enum eTipoArchivoEntrada
        {
            Adjuntos = 0,
            Operaciones = 1,
            Logs = 2,
            Comprobaciones = 3
        }

        public enum eTipoBusquedaCentralizada
        {
            Pedidos = 1,
            Cotizaciones = 2,
            Devoluciones = 3
        }

        /// <summary>
        /// Chooses which XML elements RegresarCadenaConexion copies, and so how many array slots it
        /// fills: Normal five, ConServidorLicencias six and SinTipoBD exactly four.
        /// </summary>
        public enum eTipoCadenaConexion
        {
            Normal = 1,
            ConServidorLicencias = 2,
            SinTipoBD = 3
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal; for example,
        /// it's becomes it''s. Null passes through as null instead of throwing.
        /// </summary>
        private static string EscaparComillasSQL(string sValor)
        {
            return sValor == null ? null : sValor.Replace("'", "''");
        }

        // Función para modificar la clave del cajero
        [WebMethod]
        public bool ActualizarClaveCajeroRPM(string sClaveCajero, string sEstacion, string sSucursal, out string sError)
        {
            try
            {
                // Only the key and the station go into the statement; sSucursal is just passed on
                // to AfectarBaseDatos.
                string sConsultaSQL = String.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate40000016(), EscaparComillasSQL(sClaveCajero), EscaparComillasSQL(sEstacion));
                if (!AfectarBaseDatos(new string[] { sConsultaSQL }, sSucursal, out sError))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // ToString carries the exception type and stack trace, not only the message.
                sError = ex.ToString();
                return false;
            }
        }

        #endregion
        #region M&EACUTE;TODOS Peru & Ecuador

        #region MétodosPeru

        /// <summary>
        /// Looks up a sale or return by folio and returns the first row's TipoDocumentoAdquiriente
        /// through sTipoDocumento; it returns false when the query fails or finds no rows.
        /// </summary>
        [WebMethod]
        public bool ObtenerDatosVentaDevolucionParaQRPeru(string sSucursal, string sFolioVenta, ref string sError, ref Boolean bLenguaje, ref string sTipoDocumento)
        {
            string sConsulta = string.Empty;
            try
            {
                // bLenguaje starts true and is set false whenever sError ends up holding text from
                // RegresarResultado or from an exception instead of the code 40113.
                bLenguaje = true;
                sError = string.Empty;

                // A null folio makes Replace throw, which ends in the catch block with bLenguaje
                // false.
                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900160(), sFolioVenta.Replace("'", "''"));
                using (DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if
                        (oDatos == null || oDatos.Rows.Count == 0)
                    {
                        // Sino devuelve error por defecto
                        if (!String.IsNullOrEmpty(sError))
                        {
                            bLenguaje = false;
                        }
                        // Si devuelve 0 registros devolvera el siguiente codigo correspondiente el servicio web que consume
                        else
                        {
                            // With no error text and no rows, sError becomes the code 40113 and
                            // bLenguaje stays true.
                            sError = "40113";
                        }
                        // Both kinds of failure are logged together with the query text.
                        GuardarError(sError + " Método: ObtenerDatosVentaDevolucionParaQRPeru Consulta: " + sConsulta);
                        return false;
                    }

                    // Asigno el tipo de documento
                    sTipoDocumento = oDatos.Rows[0]["TipoDocumentoAdquiriente"].ToString();
                }
                return true;
            }
            catch (Exception ex)
            {
                bLenguaje = false;
                sError = ex.ToString();
                GuardarError(ex + " Método: ObtenerDatosVentaDevolucionParaQRPeru");
                return false;
            }
        }

        /// <summary>
        /// Builds the pipe-separated QR text for a Peru document in two queries: first the company
        /// RUC, then the document row, chosen by bDevolucion and the folio.
        /// </summary>
        [WebMethod]
        public bool RegresarCadenaQRFacturaciónPeru(string sSucursal, string sFolioDocumento, bool bDevolucion, ref string sError, ref Boolean bLenguaje, ref string sCadenaQR)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;
                bLenguaje = true;

                // Only the first row's RUC is used, and it starts the QR string.
                sConsulta = (RENMEZO_Cl_ConsultasBD.RegresarConsulta3900163()); // Consulta del RUC de la empresa
                using (DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if
                        (oDatos == null || oDatos.Rows.Count == 0)
                    {
                        // Sino devuelve error por defecto
                        if (!String.IsNullOrEmpty(sError))
                        {
                            bLenguaje = false;
                        }
                        // Si devuelve 0 registros devolvera el siguiente codigo correspondiente el servicio web que consume
                        else
                        {
                            sError = "40113";
                        }
                        GuardarError(sError + " Método: RegresarCadenaQRFacturaciónPeru Consulta: " + sConsulta);
                        return false;
                    }

                    // Asigno la parte inicial de la cadena
                    sCadenaQR = oDatos.Rows[0]["RUC"].ToString();
                }


                if (bDevolucion) // Devolución tambien considera Notas de Credito
                {
                    sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900162(), sFolioDocumento.Replace("'", "''"));
                }
                else // Nota de Venta con Pago o Factura
                {
                    // The characters at index 6 and 7 decide the column searched; ABC001CR000123
                    // gives CR and uses U_RENMEZO_FOLIOCREDITO. A folio shorter than 8 characters
                    // makes Substring throw, which ends in the catch block.
                    if (sFolioDocumento.Substring(6, 2) == "CR") // Puede ser un credito, en tal caso debe buscar el folio correcto
                    {
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900161(), "U_RENMEZO_FOLIOCREDITO", sFolioDocumento.Replace("'", "''"));
                    }
                    else
                    {
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900161(), "U_RENMEZO_FOLIOVENTA", sFolioDocumento.Replace("'", "''"));
                    }
                }

                // This second lookup overwrites the sError left by the first, and if it fails,
                // sCadenaQR still holds the RUC assigned above.
                using (DataTable oDatos = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if
                        (oDatos == null || oDatos.Rows.Count == 0)
                    {
                        // Sino devuelve error por defecto
                        if (!String.IsNullOrEmpty(sError))
                        {
                            bLenguaje = false;
                        }
                        // Si devuelve 0 registros devolvera el siguiente codigo correspondiente el servicio web que consume
                        else
                        {
                            sError = "40113";
                        }
                        GuardarError(sError + " Método: RegresarCadenaQRFacturaciónPeru Consulta: " + sConsulta);
                        return false;
                    }

                    // Asignación del Codigo del Tipo de Documento de Venta
                    if (bDevolucion)
                    {
                        sCadenaQR = sCadenaQR + "|07";
                    }
                    else // Nota de Venta con Pago o Factura
                    {
                        // Any value other than exactly "1", including an empty one, gives 01.
                        if (oDatos.Rows[0]["TipoDocumentoAdquiriente"].ToString() == "1")// Tipo de documento 1 devolverá NOTA DE VENTA
                        {
                            sCadenaQR = sCadenaQR + "|03";
                        }
                        else // De lo contrario FACTURA
                        {
                            sCadenaQR = sCadenaQR + "|01";
                        }
                    }

                    // Sin folio de operación no se genera la cadena QR
                    if (String.IsNullOrEmpty(oDatos.Rows[0]["FolioOperacion"].ToString()))
                    {
                        // The method still returns true in this case, with an empty sCadenaQR.
                        sCadenaQR = string.Empty;
                    }
                    else
                    {
                        // Complementación de todos los parametros para la cadena QR
                        sCadenaQR = sCadenaQR + "|" + oDatos.Rows[0]["Serie"].ToString() +
                                                "|" + oDatos.Rows[0]["Folio"].ToString() +
                                                "|" + Convert.ToDouble(oDatos.Rows[0]["TotalIGV"]).ToString(CultureInfo.InvariantCulture) +
                                                "|" + Convert.ToDouble(oDatos.Rows[0]["Total"]).ToString(CultureInfo.InvariantCulture) +
                                                "|" + oDatos.Rows[0]["Fecha"].ToString() +
                                                "|" + oDatos.Rows[0]["TipoDocumentoAdquiriente"].ToString() +
                                                "|" + oDatos.Rows[0]["NumeroDocumentoAdquiriente"].ToString() +
                                                "|" + oDatos.Rows[0]["FolioOperacion"].ToString();
                    }
                }
                // On success the string has ten fields:
                // RUC|type|Serie|Folio|TotalIGV|Total|Fecha|TipoDocumentoAdquiriente|NumeroDocumentoAdquiriente|FolioOperacion.
                // Amounts use the invariant culture, so 18.5 is written as 18.5 and not 18,5 on a
                // server with comma decimals.
                return true;
            }
            catch (Exception ex)
            {
                bLenguaje = false;
                sError = ex.ToString();
                GuardarError(ex + " Método: RegresarCadenaQRFacturaciónPeru");
                return false;
            }
        }

        #endregion M&EACUTE;TODOS Peru
        #endregion
        #region Métodos Chile

        [WebMethod]
        public bool ObtenerArchivosAdjuntosArticulos(string sSucursal, string sCodigoArticulo, ref System.Data.DataSet oDatos, ref string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;

                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100006(), sCodigoArticulo.Replace("'", "''"));
                // Fills the caller's DataSet under the table name ArchivosAdjuntos, and the result
                // mirrors the boolean returned by RegresarResultado.
                if (!RegresarResultado(sConsulta, "ArchivosAdjuntos", sSucursal, ref oDatos, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex + " Método: ObtenerArchivosAdjuntos");
                return false;
            }

        }



        /// <summary>
        /// Returns the bytes of a file at a caller-given path and zips it first when it exceeds the
        /// megabyte limit computed below. bSeComprimio tells the caller which form arrived, and
        /// sNombreArchivo carries the source file's own name even when zipped bytes are sent.
        /// </summary>
        [WebMethod]
        public byte[] DescargarArchivoAdjuntosArticulos(string sSucursal, string sRutaArchivo, string sNombreArchivoSinExtencion, ref bool bSeComprimio, out string sNombreArchivo, out string sError)
        {
            sError = "";
            FileInfo myFile;
            string sruta = string.Empty;
            try
            {
                // Reset first so the finally block never deletes a zip because of the value the
                // caller passed in.
                bSeComprimio = false;
                // GetFileName drops any directory part of the caller's name, so the zip is created
                // in the source file's own folder.
                sNombreArchivoSinExtencion = Path.GetFileName(sNombreArchivoSinExtencion);
                if (!File.Exists(sRutaArchivo))
                {
                    sNombreArchivo = "";
                    // sNombreArchivo is already empty at this point, so sError carries only the
                    // code 27929 and its suffix character.
                    sError = "27929\uF053 " + sNombreArchivo;
                    return null;
                }

                myFile = new FileInfo(sRutaArchivo);

                // Integer division by 1,000,000: 5,999,999 bytes gives 5 and the file is sent as
                // is, while 6,000,000 gives 6 and the file is zipped. A file longer than
                // int.MaxValue bytes makes Convert.ToInt32 throw, and the method returns null.
                int iConvertirBytesAMegas = Convert.ToInt32(myFile.Length) / 1000000;
                sNombreArchivo = myFile.Name;

                if (iConvertirBytesAMegas > 5)  // Si su tamaño supera los 5 MB
                {
                    sruta = myFile.DirectoryName;
                    GuardarError(sruta);
                    if (!RENMEZO_CL_Compresion.ComprimirArchivoZip(sruta, sNombreArchivo, sNombreArchivoSinExtencion, ref sError))
                    {
                        GuardarError(sError);
                        return null;
                    }
                    bSeComprimio = true;
                    // The zip is read fully into memory before the finally block deletes it.
                    return File.ReadAllBytes(sruta + @"\" + sNombreArchivoSinExtencion + ".zip");
                }
                return File.ReadAllBytes(sRutaArchivo);
            }
            catch (Exception ex)
            {
                // The error is logged with the branch, and the caller gets null, an empty name and
                // the full exception text.
                GuardarError(ex.ToString(), sSucursal);
                sNombreArchivo = "";
                sError = ex.ToString();
                return null;
            }
            finally
            {
                // Runs on success and also on a failure after compression, so the temporary zip
                // does not stay on disk; the source file is never deleted.
                if (bSeComprimio)
                {
                    File.Delete(sruta + @"\" + sNombreArchivoSinExtencion + ".zip");
                }
                myFile = null;
            }
        }

        #region Métodos Bloqueo de Folio
        /// <summary>
        /// Inserts one control row for a folio, station and type, marked as not processed.
        /// </summary>
        [WebMethod]
        public bool BloquearOperacionControlFolio(string sSucursal, string sFolio, string sTipo, string sEstacion, out string sError)
        {
            try
            {
                // The next Code is the highest Code cast to an integer plus one, using ISNULL on
                // SQL Server and IFNULL otherwise, and Name gets the same number. An empty table
                // gives a NULL MAX that becomes 0, so the first row gets 1; codes 1, 2 and 7 give
                // 8.
                string sConsultaSQL = "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_ESTACION, U_RENMEZO_TIPO, U_RENMEZO_PROCESADO) " +
                       "SELECT " + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer ? "ISNULL" : "IFNULL") +
                       "(MAX(CAST(" + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer ? "ISNULL" : "IFNULL") +
                       "(A.\"Code\",0) AS INT)),0) + 1, " +
                       (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer ? "ISNULL" : "IFNULL") +
                       "(MAX(CAST(" + (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer ? "ISNULL" : "IFNULL") +
                       "(A.\"Code\",0) AS INT)),0) + 1, '" + EscaparComillasSQL(sFolio) + "', '" + EscaparComillasSQL(sEstacion) + "', '" + EscaparComillasSQL(sTipo) + "', 'N'" +
                       "FROM \"@RENMEZO_01CONTROLFOLIO\" A ";

                if (!AfectarBaseDatos(new string[] { sConsultaSQL }, sSucursal, out sError))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.Message;
                return false;
            }
        }

        #endregion
        #region Métodos Certificados de regalo
        /// <summary>
        /// Returns the single result table for the certificate as RegresarResultado produces it, or
        /// null when an exception occurs.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerSaldoCertificadoRegalo(string sSucursal, string sEstacion, string sCertificado, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {
                sError = string.Empty;

                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4000016(), EscaparComillasSQL(sCertificado));

                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }
        #endregion


        #region MÉTODOS USADOS EN LA CONSOLA CENTRALIZADA
        // Este metodo devuelve una tabla con los datos de las sucursales
        [WebMethod]
        public DataTable ObtenerDatosSucursales(string sSucursal, out string sError)
        {
            string sConsulta = string.Empty;

            try
            {
                sError = string.Empty;

                // A fixed query with no arguments; sSucursal is only passed on to
                // RegresarResultado.
                sConsulta = (RENMEZO_Cl_ConsultasBD.RegresarConsulta347());


                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Not marked [WebMethod], so server code can call it, but it is not a service operation.
        /// It fills the caller's array with values read from the XML configuration.
        /// </summary>
        public Boolean RegresarCadenaConexion(string sError, eTipoCadenaConexion oTipoCadenaConexion, ref string[] sParametrosConexion)
        {
            try
            {
                // Server.MapPath(null) gives the physical folder of the current request, and the
                // file name is fixed.
                string ruta_fichero = Server.MapPath(null) + @"\" + "RENMEZO_XM_ConsolaCentralConfiguracion.xml";
                Boolean HanaActivo = false;
                Boolean ServidorAutonomoActivo = false;

                if (!File.Exists(ruta_fichero))
                {
                    sError = "27937";
                    return false;
                }

                XElement xml = XElement.Load(ruta_fichero);

                // If LogExtendido appears more than once, the last one in document order wins.
                foreach (XElement oElementoLog in xml.Descendants().Where(oElementoLog => oElementoLog.Name == "LogExtendido"))
                {
                    sLogExtendido = oElementoLog.Value.Trim();
                }

                foreach (XElement oElementoLog in xml.Descendants().Where(oElementoLog => oElementoLog.Name == "TipoBD"))
                {
                    // Only the exact text HANA, after trimming, counts, since the comparison is
                    // case-sensitive.
                    HanaActivo = oElementoLog.Value.Trim() == "HANA" ? true : false;
                }

                // ServidorAutonomoActivo is read only for HANA; in every other case ServidorBD is
                // used.
                if (HanaActivo)
                {
                    foreach (XElement oElementoLog in xml.Descendants().Where(oElementoLog => oElementoLog.Name == "ServidorAutonomoActivo"))
                    {
                        ServidorAutonomoActivo = oElementoLog.Value.Trim() == "Y" ? true : false;
                    }
                }

                int i = 0;
                switch (oTipoCadenaConexion)
                {
                    case eTipoCadenaConexion.Normal:
                        // Values go into the array in XML document order, not in the order the
                        // names are listed here, so the element order in the file decides each
                        // slot. Descendants matches at any depth, including repeats; more matches
                        // than array slots throws IndexOutOfRangeException and returns false,
                        // while elements that are absent leave their slots untouched.
                        foreach (XElement oElementos in xml.Descendants().Where(oElementos => oElementos.Name == (ServidorAutonomoActivo ? "ServidorAutonomo" : "ServidorBD")
                                                                                             || oElementos.Name == "TipoBD"
                                                                                             || oElementos.Name == "BaseDatos"
                                                                                             || oElementos.Name == "UsuarioBD"
                                                                                             || oElementos.Name == "ContraseñaBD"
                                                                                       ))
                        {
                            sParametrosConexion[i] = oElementos.Value.Trim();
                            i++;
                        }
                        break;
                    case eTipoCadenaConexion.ConServidorLicencias:
                        // Same as Normal plus ServidorLicencias, which is six slots when each
                        // element appears once.
                        foreach (XElement oElementos in xml.Descendants().Where(oElementos => oElementos.Name == (ServidorAutonomoActivo ? "ServidorAutonomo" : "ServidorBD")
                                                                                             || oElementos.Name == "TipoBD"
                                                                                             || oElementos.Name == "BaseDatos"
                                                                                             || oElementos.Name == "UsuarioBD"
                                                                                             || oElementos.Name == "ContraseñaBD"
                                                                                             || oElementos.Name == "ServidorLicencias"
                                                                                       ))
                        {
                            sParametrosConexion[i] = oElementos.Value.Trim();
                            i++;
                        }
                        break;
                    case eTipoCadenaConexion.SinTipoBD:
                        {
                            IEnumerable<XElement> oXmlParametros = xml.Descendants().Where(oElementos => oElementos.Name == (ServidorAutonomoActivo ? "ServidorAutonomo" : "ServidorBD")
                                                                                             || oElementos.Name == "BaseDatos"
                                                                                             || oElementos.Name == "UsuarioBD"
                                                                                             || oElementos.Name == "ContraseñaBD"
                                                                                       );
                            // Only this case checks the count: exactly four matches are needed, or
                            // the result is code 27965. Count and the foreach each run the query
                            // over the XML again.
                            if (oXmlParametros.Count() != 4)
                            {
                                sError = "27965";
                                return false;
                            }
                            else
                            {
                                foreach (XElement oElementos in oXmlParametros)
                                {
                                    sParametrosConexion[i] = oElementos.Value.Trim();
                                    i++;
                                }
                            }

                            break;
                        }

                }


                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }


        }


        /// <summary>
        /// Reports whether the branch has the SUCURSALFILIALPROVEACTIVA flag set to Y, and any
        /// failure reads as false.
        /// </summary>
        public Boolean RegresarConfiguracionSucursalFilialProveedora(string sSucursal, out string sError)
        {
            string sConsulta = string.Empty;
            try
            {

                sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100007(), EscaparComillasSQL(sSucursal));

                // No rows, a null result or a missing Sucursal table all throw here, and the
                // method ends as false with the exception text in sError.
                return (RegresarResultado(sConsulta, "Sucursal", sSucursal, out sError).Tables["Sucursal"].Rows[0]["SUCURSALFILIALPROVEACTIVA"].ToString() == "Y");
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString());
                sError = ex.ToString();
                return false;
            }
        }
        #endregion
        #endregion
    }
}
