/*
 * Serves inventory, sales-order and transfer data through web methods on a partial web service
 * class. Most methods build SQL by filling a numbered template from RENMEZO_Cl_ConsultasBD with
 * string.Format, doubling single quotes in many text arguments. They run the query through
 * RegresarResultado, which returns a DataSet or DataTable and reports problems through an out
 * error string. Exceptions are caught and turned into the out sError text, and some methods also
 * log them per branch with GuardarError. Two methods read and write files in the branch's
 * "ArchivosFTP" directory from ObtenerDirectorio, and two private helpers run non-query commands
 * over SqlClient or ODBC.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Xml.Linq;
using AltaTix;
using System.IO.Compression;
using System.Data.SqlClient;
using System.Data.Odbc;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the trimmed "Caracter" value from the first row of query 158 for the branch. The
        /// result is an empty string when the query yields no DataSet, no rows, or throws.
        /// </summary>
        [WebMethod]
        public string ObtenerCaracteresDelimitadoresParaReplicacion(string sSucursal, out string sError)
        {
            string sConsulta = "";
            string sResultado = "";
            try
            {
                // sError is an out parameter, so it is set before anything can return. The catch
                // block overwrites it with the full exception text.
                sError = "";
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta158();

                DataSet ds = RegresarResultado(sConsulta, "Caracteres", sSucursal, out sError);
                if(ds != null && ds.Tables["Caracteres"].Rows.Count > 0)
                {
                    sResultado = ds.Tables["Caracteres"].Rows[0]["Caracter"].ToString().Trim();
                }
                return sResultado;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return sResultado;
            }
        }

        /// <summary>
        /// Obtiene las existencias de un artículo para cada una de las tallas válidas de su grupo de tallas.
        /// Las tallas se retornan en el parámetro de salida de tipo arreglo de cadenas, de tal forma que el cliente tendrá el mismo orden. 
        /// </summary>
        /// <param name="sModelo">Modelo del artículo</param>
        /// <param name="sOpcionPielColor">Opción específica de color/tipo de piel</param>
        /// <returns>Dataset con las existencias por talla</returns>
        [WebMethod]
        public DataSet ObtenerExitenciasArticulosTallaColorSucursales(string[] sCampos, string sGrupoTallas, string sModelo, string sOpcionPielColor, string sSucursal, out string[] sBindings, out string[] sTallas, out string sError)
        {

            // Maps each size code (the column alias used in the pivot) to its display size.
            // sBindings and sTallas are later taken from Keys and Values, whose enumeration orders
            // correspond, so sBindings[i] always pairs with sTallas[i].
            Dictionary<string, string> diccionarioTallas = new Dictionary<string, string>();
            DataSet ds;
            string cadConsulta = "";
            string cadCamposExistenciasTalla = "";
            string cadCamposSumExistenciaTalla = "";
            sError = "";
            sBindings = null;
            sTallas = null;
            try
            {
                // Writes the incoming group, model and colour/leather option to the error log on
                // every call, quoted so that blank or padded values show up.
                GuardarError("grupo: '" + sGrupoTallas + "'", sSucursal);
                GuardarError("modelo: '" + sModelo + "'", sSucursal);
                GuardarError("piel: '" + sOpcionPielColor + "'", sSucursal);

                // The first query lists the valid sizes of the group and reads sCampos[5] and
                // sCampos[0]. A shorter array throws, and the catch block then returns null.
                cadConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta159(), sCampos[5].Replace("'", "''"), sCampos[0].Replace("'", "''"), sGrupoTallas.Replace("'", "''"));

                using (ds = RegresarResultado(cadConsulta, "Tallas", sSucursal, out sError))
                {
                    if (ds == null || ds.Tables["Tallas"].Rows.Count == 0)
                    {
                        sError += cadConsulta;
                        return null;
                    }
                    foreach (DataRow dr in ds.Tables["Tallas"].Rows)
                    {
                        diccionarioTallas[dr["Codigo"].ToString()] = dr["Talla"].ToString();
                        // Builds one pivot column per size. For code "25" this adds CASE A.Talla
                        // WHEN '25' THEN A."Existencia" ELSE 0 END '25', so each row's stock lands
                        // only in its own size column.
                        cadCamposExistenciasTalla += " CASE A.Talla WHEN '" + dr["Codigo"].ToString().Replace("'", "''") + "' THEN A.\"Existencia\" ELSE 0 END '" + dr["Codigo"].ToString().Replace("'", "''") + "',";
                        // The outer aggregate sums each size column and turns a zero total into
                        // NULL, so sizes without stock come back as empty cells rather than 0.
                        cadCamposSumExistenciaTalla += " CASE WHEN SUM(X.\"" + dr["Codigo"].ToString().Replace("'", "''") + "\") = 0 THEN NULL ELSE CAST(SUM(X.\"" + dr["Codigo"].ToString().Replace("'", "''") + "\") AS INT) END '" + dr["Codigo"].ToString().Replace("'", "''") + "',";
                    }
                }

                // Reached only if the size table had rows but produced no entries. This keeps the
                // Substring calls below from running on empty strings.
                if (diccionarioTallas.Count == 0)
                {
                    return null;
                }

                sBindings = diccionarioTallas.Keys.ToArray();
                sTallas = diccionarioTallas.Values.ToArray();
                // Drops the trailing comma left by the loop. At least one column was appended, so
                // the length is at least one.
                cadCamposExistenciasTalla = cadCamposExistenciasTalla.Substring(0, cadCamposExistenciasTalla.Length - 1);
                cadCamposSumExistenciaTalla = cadCamposSumExistenciaTalla.Substring(0, cadCamposSumExistenciaTalla.Length - 1);

                // Query 161 receives the summed columns as {0} and the per-row CASE columns as
                // {1}. It also receives sCampos[1] and sCampos[2] as {2} and {3}, and the
                // quote-escaped model as {4}.
                cadConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta161(), new object[] { cadCamposSumExistenciaTalla, cadCamposExistenciasTalla, sCampos[1],sCampos[2], sModelo.Replace("'", "''")});

                using (ds = RegresarResultado(cadConsulta, "ExistenciasTallas", sSucursal, out sError))
                {
                    // When the stock query returns no rows, the query text is appended to sError
                    // to help diagnose the problem.
                    if (ds == null || ds.Tables["ExistenciasTallas"].Rows.Count == 0)
                    {
                        sError += cadConsulta;
                        return ds;
                    }
                }

                return ds;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString() + cadConsulta;
                return null;
            }
            finally
            {
                ds = null;
                diccionarioTallas = null;
            }
        }

        [WebMethod]
        public byte[] DescargarArchivoFTP(string sNombreArchivo, string sSucursal, out string sError)
        {
            string sPath;

            try
            {
                // An empty path means the branch has no file directory configured. The caller then
                // gets error code "27961" and a null result.
                sPath = ObtenerDirectorio(sSucursal,"ArchivosFTP",true, out sError);
                if (sPath == "")
                {
                    sError = "27961";
                    GuardarError("No se encontró la ruta de archivos FTP", sSucursal);
                    return null;
                }
                // Path.GetFileName keeps only the last segment of the requested name, so the file
                // is always looked up directly inside the configured directory.
                sPath = Path.Combine(sPath, Path.GetFileName(sNombreArchivo));

                using (var stream = new FileStream(sPath, FileMode.Open, FileAccess.Read))
                {
                    // Reads the whole file into one buffer sized from the stream length and
                    // returns it as the response body.
                    byte[] buff = new byte[stream.Length];
                    stream.Read(buff, 0, (int)stream.Length);
                    stream.Close();
                    return buff;
                }
            }
            catch (Exception e)
            {
                GuardarError(e.ToString(), sSucursal);
                sError = e.ToString();
                return null;
            }
        }

        /// <summary>
        /// Stores the uploaded bytes under the given file name in the branch's file directory.
        /// FileMode.Create overwrites any existing file with that name. It returns false, with the
        /// exception text in sError, on any failure.
        /// </summary>
        [WebMethod]
        public bool SubirArchivoSW(string sNombreArchivo, string sSucursal, Byte[] bArchivo, out string sError)
        {
            try
            {
                string sPath = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);
                if (sPath == "")
                {
                    sError = "27961";
                    GuardarError("No se encontró la ruta de archivos FTP", sSucursal);
                    return false;
                }
                sPath = Path.Combine(sPath, Path.GetFileName(sNombreArchivo));
                using (var fs = new FileStream(sPath, FileMode.Create))
                {
                    fs.Write(bArchivo, 0, bArchivo.Length);
                }
                return true;
            }
            catch (Exception e)
            {
                GuardarError(e.ToString(), sSucursal);
                sError = e.ToString();
                return false;
            }
        }

        [WebMethod]
        public DataSet ObtenerOrdenesDeVentaSalidaTraspaso(int iTipoBusqueda, string[] sParametros, string sNombreTabla, string sSucursal, string sAlmacenes, out string sError)
        {
            string cadConsulta = "";
            try
            {
                cadConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta168();
                // Search type 0 filters by folio (sParametros[0]). Type 1 filters by date
                // (sParametros[1]) and type 2 by customer (sParametros[2]); both optionally add
                // the non-blank filters in sParametros[3] and [4], so the array needs five
                // elements. Any other value adds no filter.
                switch (iTipoBusqueda)
                {
                    case 0: //Folio
                        cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta169(), sParametros[0].Replace("'", "''"));
                        break;
                    case 1: //Fecha
                        cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta170(), sParametros[1].Replace("'", "''"));
                        if (!string.IsNullOrEmpty(sParametros[3].Trim()))
                        {
                            cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta171(), sParametros[3].Trim().Replace("'", "''"));
                        }
                        if (!string.IsNullOrEmpty(sParametros[4].Trim()))
                        {
                            cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta172(), sParametros[4].Trim().Replace("'", "''"));
                        }
                        break;
                    case 2: //Cliente
                        // Quotes are doubled and spaces become %, so "JUAN PEREZ" is sent as
                        // "JUAN%PEREZ" and can match text between the words.
                        cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta173(), sParametros[2].Replace(@"'", "''").Replace(@" ", "%"));
                        if (!string.IsNullOrEmpty(sParametros[3].Trim()))
                        {
                            cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta174(), sParametros[3].Trim().Replace("'", "''"));
                        }
                        if (!string.IsNullOrEmpty(sParametros[4].Trim()))
                        {
                            cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta175(), sParametros[4].Trim().Replace("'", "''"));
                        }
                        break;
                }
                // The warehouse restriction from query 176 is appended for every search type,
                // after any type-specific filters.
                cadConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta176(), sAlmacenes);
                return RegresarResultado(cadConsulta, sNombreTabla, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + cadConsulta, sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerTraspasosSBO(string sAlmacen, string sFechaInicio, string sFechaFinal, bool bDetalle, string sFolio, out string sError)
        {
            sError = "";
            string sConsulta = "";
            try
            {
                // Without detail, transfers are listed by warehouse and date range with query 177.
                // With detail, a single folio is read with query 178. Both pass an empty branch to
                // RegresarResultado, and errors only return ex.Message without logging.
                if (!bDetalle)
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta177(), sAlmacen.Replace("'", "''"), sFechaInicio.Replace("'", "''"), sFechaFinal.Replace("'", "''"));
                }
                else
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta178(), sFolio.Replace("'", "''"), sAlmacen.Replace("'", "''"));
                }

                return RegresarResultado(sConsulta, "TraspasosSBO", "", out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerLotesTraspasosSBO(string sAlmacen, int iFolioSBO, out string sError)
        {
            sError = "";
            string sConsulta = "";
            try
            {
                // The folio is an int, so it is formatted as a number. Only the warehouse text
                // needs quote escaping.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta179(), iFolioSBO.ToString(), sAlmacen.Replace("'", "''"));

                return RegresarResultado(sConsulta, "Lotes", "", out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerSeriesTraspasosSBO(string sAlmacen,int iFolioSBO ,out string sError)
        {
            sError = "";
            string sConsulta = "";
            try
            {
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta180(), iFolioSBO.ToString(), sAlmacen);
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta181(), iFolioSBO.ToString(), sAlmacen);
                // The rows come back in a table named "Series". On failure the result is null and
                // only the exception message is returned in sError.
                return RegresarResultado(sConsulta, "Series", "", out sError);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }

        [WebMethod]
        public DataSet ObtenerTraspasoSBOEspecifico(string sAlmacen, int iFolioSBO, out string sError)
        {
            sError = "";
            DataSet ds = new DataSet();
            string sConsulta = "";
            try
            {
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();
                int version;
                // Query 277 returns a version number in the first cell of its first row, which
                // then selects the variant of query 182. Missing rows or a non-numeric value
                // throw, so the method returns null with the message.
                using (ds = RegresarResultado(sConsulta, "Version", sAlmacen, out sError))
                {
                    version =  int.Parse(ds.Tables["Version"].Rows[0][0].ToString());
                }
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta182(version), iFolioSBO, sAlmacen.Replace("'", "''"));
                // The transfer itself is queried with an empty branch, unlike the version lookup,
                // which passed sAlmacen.
                ds = RegresarResultado(sConsulta, "Traspaso", "", out sError);
                return ds;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
        }

        [WebMethod]
        public bool ValidarPartidaTraspasoSBO(int iPartida, int iDocumentoSBO, string sAlmacen, out string sError)
        {
            //Se obtiene la linea para posteriormente saber si puede o no ser traspasada.
            //Consultas y creacion de la query
            DataTable dt;
            string sConsulta = "";
            double dCantidadSBO = 0;
            double dCantidad = 0;
            try
            {
                sError = "";
                // First reads the quantity on the document line (CantidadSBO) for this warehouse,
                // document and line number.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta183(), sAlmacen.Replace("'", "''"), iDocumentoSBO, iPartida);
                dt = RegresarResultado(sConsulta, "", out sError);

                // A missing document line ends with code "271007". A missing line from the second
                // query ends with "0660".
                if (dt.Rows.Count > 0)
                {
                    dCantidadSBO = double.Parse(dt.Rows[0]["CantidadSBO"].ToString());
                }
                else
                {
                    sError = "271007";
                    return false;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta184(), iDocumentoSBO, iPartida.ToString());
                if ((dt = RegresarResultado(sConsulta, "", out sError)).Rows.Count > 0)
                {
                    dCantidad = double.Parse(dt.Rows[0]["Cantidad"].ToString());
                }
                else
                {
                    sError = "0660";
                    return false;
                }

                // The line can still be transferred only while the transferred quantity is below
                // the document quantity. For example, 6 of 10 returns true, while 10 of 10 returns
                // false without an error code.
                if (dCantidad >= dCantidadSBO)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        [WebMethod]
        public DataSet ObtenerPartidasOrdenDeVentaParaSalidaTraspaso(string sFolioSBO, string sAlmacenes, string sNombreTabla, string sSucursal, out string sError)
        {
            string sTmp = "";
            try
            {
                sTmp = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();
                int version;
                // Same version lookup as ObtenerTraspasoSBOEspecifico, here through the DataTable
                // overload and read from the "Version" column. The version then picks the variant
                // of query 185.
                using (DataTable dt =  RegresarResultado(sTmp, sSucursal, out sError))
                {
                    version = int.Parse(dt.Rows[0]["Version"].ToString());
                }
                sTmp = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta185(version),sFolioSBO.Replace("'", "''"),sAlmacenes);
                return RegresarResultado(sTmp, sNombreTabla, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                // Logs the query text with the exception message, so the failing SQL appears in
                // the branch log.
                GuardarError(sTmp + Environment.NewLine + ex.Message, sSucursal);
                sError = ex.Message;
                return null;
            }
        }

        [WebMethod]
        public DataSet RegresarDatosConsulta(string sConsulta, string sNombreConsulta, string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                // Runs the caller's query text unchanged and names the result table
                // sNombreConsulta. On an exception, sError carries both the exception and the
                // query text.
                return RegresarResultado(sConsulta, sNombreConsulta, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString() + sConsulta;
                return null;
            }
        }

        [WebMethod]
        private bool EjecutarComando(ref SqlCommand oComandoSQL, string Origen, string sSucursal, out string sError)
        {
            //Guarda el error ocurrido, lo regresa en Error y devuelve falso si no se pudo ejecutar.
            try
            {
                sError = "";
                // Runs a command prepared by the caller and returns true only if ExecuteNonQuery
                // does not throw. Connection and parameters are the caller's responsibility.
                oComandoSQL.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                // The error text joins the exception, the command text and the Origen label. The
                // same text is logged for the branch and returned in sError.
                sError = "Error: " + e.ToString() + Environment.NewLine + "Consulta: " + oComandoSQL.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return false;
            }
        }

        //Función genérica para ejecutar consulta sobre HANA
        [WebMethod]
        private bool EjecutarComandoHANA(ref OdbcCommand oComandoHANA, string Origen, string sSucursal, out string sError)
        {
            //Guarda el error ocurrido, lo regresa en Error y devuelve falso si no se pudo ejecutar.
            try
            {
                sError = "";
                // Same contract as EjecutarComando but for an OdbcCommand. It returns false and
                // logs the exception, command text and Origen when ExecuteNonQuery throws.
                oComandoHANA.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                sError = "Error: " + e.ToString() + Environment.NewLine + "Consulta: " + oComandoHANA.CommandText + Environment.NewLine + "Origen: " + Origen;
                GuardarError(sError, sSucursal);
                return false;
            }
        }
    }
}
