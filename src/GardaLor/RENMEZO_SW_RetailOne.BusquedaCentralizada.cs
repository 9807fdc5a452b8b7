/*
 * Exposes web methods that let a branch client pull output files from the server, check and list
 * pending input files, and run database queries whose text comes from the query catalog in
 * AltaTix.RENMEZO_Cl_ConsultasBD, filled in with string.Format. Every query goes through
 * RegresarResultado together with a table name, and the result is read back from the DataSet under
 * that same name. File methods find their folders through ObtenerDirectorio with the keys
 * ArchivosSalidaSW and ArchivosEntradaSW, and treat an empty path as a missing branch or folder.
 * Most methods report failure through the out parameter sError, either as a numeric message code
 * or as the full exception text, after logging it with GuardarError. RegresarEncabezadoCotizacion
 * and ObtenerPartidasDocumentoSBO first read configuration tables to decide which optional columns
 * go into the final query, so those lookups must run before the final query is formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web.Services;
using System.Data;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {

        //Metodos
        [WebMethod]
        public byte[] ObtenerArchivoFotografia(string sSucursal, string sRutaArchivo, out string sNombreArchivo, out string sError)
        {
            // Both out parameters must be assigned on every exit. sError starts empty, and
            // sNombreArchivo is set separately in each branch below, including the catch.
            sError = "";
            FileInfo fiArchivo = null;

            // Checks run in a fixed order: the file must exist, then it must lie inside the branch
            // folder, and only then is it read. Each failure clears the file name and returns
            // null.
            try
            {
                //Verifica si existe el archivo
                if (!File.Exists(sRutaArchivo))
                {
                    // A missing file ends the call before the folder check and without logging, so
                    // the caller only gets the code in sError.
                    sNombreArchivo = "";
                    // sNombreArchivo was cleared on the previous line, so nothing follows the code
                    // text in the returned error.
                    sError = "27929\uF053 " + sNombreArchivo;
                    return null;
                }
                // The requested path is checked with EstaDentroDeCarpeta against the branch's
                // output folder. ObtenerDirectorio also writes sError through its out argument, so
                // on the success path sError holds whatever value that call left there.
                if (!EstaDentroDeCarpeta(sRutaArchivo, ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError)))
                {
                    sNombreArchivo = "";
                    sError = "Ruta de archivo no válida";
                    // Only this rejection and exceptions are logged. A missing file is not logged.
                    GuardarError(sError, sSucursal);
                    return null;
                }

                //Obtiene el nombre del archivo
                fiArchivo = new FileInfo(sRutaArchivo);
                // FileInfo.Name is the file name with its extension and no directory, and it is
                // what the caller receives in sNombreArchivo.
                sNombreArchivo = fiArchivo.Name;
                // The whole file is read into memory and returned as the byte array that the web
                // method sends back.
                return File.ReadAllBytes(sRutaArchivo);
            }
            catch (Exception ex)
            {
                // Any exception, such as denied access or a malformed path, is logged with its
                // full text. The same text is returned in sError and the result is null.
                GuardarError(ex.ToString(), sSucursal);
                sNombreArchivo = "";
                sError = ex.ToString();
                return null;
            }
            finally
            {
                // Clearing the local here does not affect the value already returned.
                fiArchivo = null;
            }
        }

        [WebMethod]
        public Boolean VerificarArchivosDeEntrada(string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                // Looks in the input folder for XML files named after the branch. For branch 01
                // the pattern is RENMEZO_XM_SUC_01_*.xml. Only whether any file exists matters
                // here, so the 30-name cap of RegresarArchivosEntrada has no effect.
                string[] sEntradas = RegresarArchivosEntrada(sSucursal, "RENMEZO_XM_SUC_" + sSucursal + "_*.xml", out sError);
                // RegresarArchivosEntrada returns null when the folder path is empty, when no file
                // matches, or when it catches an exception. Every such case counts as nothing
                // pending and returns true, and sError still holds the code set there, such as
                // 27931.
                if (sEntradas == null) return true;
                else if (sEntradas.Length != 0) //Si existen archivos en la carpeta
                {
                    // A single matching file is enough to block the caller.
                    sError = "27927"; //Es Necesario liberar los archivos para continuar.
                    return false;
                }
                else return true;
            }
            catch (Exception ex)
            {
                // An exception gives false, so an error is never read as an empty input folder.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }

        [WebMethod]
        public DataSet RegresarAlmacenesExternos(out string sError, string sSucursal)
        {
            string sConsulta = "";
            sError = "";
            try
            {
                // The branch fills placeholder {0} of query 18 with single quotes doubled, so A'B
                // becomes A''B inside an SQL literal. A null sSucursal makes Replace throw, and
                // the catch returns null.
                sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta18(), sSucursal.Replace("'", "''"));
                // An empty string is passed as the branch argument to RegresarResultado, whereas
                // the other query methods here pass sSucursal.
                return RegresarResultado(sConsulta, "Almacenes", "", out sError);
            }
            catch (Exception ex)
            {
                // This catch returns the exception text without calling GuardarError.
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public string[] RegresarArchivosBajada(string sSucursal, string sPatronBusqueda, out string sError)
        {
            // iContador is the next free slot in the result and iNumeroArchivos caps the result at
            // 500 paths. iDefaultNumeroDirectorios is a running counter, starting from 2, used in
            // the deletion rule below.
            int iContador = 0, iNumeroArchivos = 500, iDefaultNumeroDirectorios = 2;
            // Starting from an empty array means a folder tree with no matching files yields an
            // empty array, not null. Null is returned only for the error paths.
            string[] sArchivosRegresados = new string[0];
            DateTime dtFecha; int Seconds;
            TimeSpan timespan;
            string sRutaOracle;

            try
            {
                sError = "";
                // Files to send live under the output folder, in a subfolder named after the
                // branch.
                sRutaOracle = ObtenerDirectorio(sSucursal, "ArchivosSalidaSW", true, out sError);
                if (sRutaOracle == "")
                {
                    sError = "27930"; //La Sucursal y/o el directorio que contiene los archivos a enviar no existen
                    return null;
                }
                // An empty configured path and a missing branch subfolder both give the same code,
                // 27930.
                if (!Directory.Exists(sRutaOracle + "\\" + sSucursal))
                {
                    sError = "27930"; //La Sucursal y/o el directorio que contiene los archivos a enviar no existen
                    return null;
                }

                // Every subfolder at any depth is listed and ordered by its own name. When names
                // share a prefix before the date pattern, earlier dates sort first, so older
                // batches are returned first.
                IOrderedEnumerable<DirectoryInfo> diDirectories =
                    from oDirectorio in ObtenerDirectorios(sRutaOracle + "\\" + sSucursal, "*", SearchOption.AllDirectories)
                    orderby oDirectorio.Name
                    select oDirectorio;

                foreach (DirectoryInfo diDirectorio in diDirectories)
                {
                    // The counter rises for every folder visited, whether it matches the pattern
                    // or not. With five folders it takes the values 3, 4, 5, 6 and 7 in turn.
                    iDefaultNumeroDirectorios += 1;
                    // Only folders whose full path ends in eight characters forming a valid
                    // yyyyMMdd date, then an underscore, then five characters that parse as an
                    // integer, are processed. Any other folder is skipped, though it has already
                    // advanced the counter.
                    string sFullName = diDirectorio.FullName;
                    //Determinar si el directorio cumple con el patron de nombre para su eliminacion
                    if (DateTime.TryParseExact(sFullName.Substring((diDirectorio.FullName.Length - 14), 8), "yyyyMMdd",
                        System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtFecha) &&
                        sFullName.Substring(sFullName.Length - 6, 1).Equals("_") && int.TryParse(sFullName.Substring(sFullName.Length - 5), out Seconds))
                    {
                        // A folder with no files directly inside it is a candidate for deletion
                        // rather than a source of files. Its own subfolders are not inspected
                        // here.
                        if (diDirectorio.GetFiles("*", SearchOption.TopDirectoryOnly).ToList().Count == 0)
                        {
                            // Age in whole days between today and the date in the folder name. A
                            // folder dated today gives 0, and a future date gives a negative
                            // number.
                            timespan = (DateTime.Today - DateTime.ParseExact(diDirectorio.FullName.Substring((diDirectorio.FullName.Length - 14), 8),
                                "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));

                            // An empty folder is deleted if its date is at least a day old, or if
                            // the running counter is still below the total folder count. With five
                            // folders the counter is 3 and 4 for the first two visited, so those
                            // two are deleted even when dated today, while the last three are kept
                            // unless they are older. Count() re-runs the ordered query on each
                            // check.
                            if (timespan.Days > 0 || iDefaultNumeroDirectorios < diDirectories.Count())
                            {
                                // Each deletion is recorded through GuardarError as an
                                // informational line before EliminarDirectorio is called.
                                GuardarError("Eliminando directorio:" + diDirectorio.FullName, sSucursal);
                                EliminarDirectorio(diDirectorio.FullName);
                            }
                        }
                        else
                        {
                            // A non-empty folder contributes only the files directly inside it
                            // that match the caller's pattern. If none match, the folder
                            // contributes nothing and is not deleted.
                            List<FileInfo> fiFiles = diDirectorio.GetFiles(sPatronBusqueda, SearchOption.TopDirectoryOnly).ToList();
                            if (fiFiles.Count != 0) //Si existen archivos en la carpeta
                            {
                                // Within a folder, files come oldest first by creation time.
                                IOrderedEnumerable<FileInfo> fiArchivosOrdenados =
                                    from oArchivo in fiFiles
                                    orderby oArchivo.CreationTime
                                    select oArchivo;
                                if (fiArchivosOrdenados.Count() != 0)
                                {
                                    // The array grows to fit the new files but never beyond 500.
                                    // With 480 paths already collected and 30 new files, it is
                                    // resized to 500, the first 20 new files fill it, and the
                                    // method returns at once.
                                    if ((sArchivosRegresados.Count() + fiArchivosOrdenados.Count()) >= iNumeroArchivos)
                                    {
                                        Array.Resize<string>(ref sArchivosRegresados, iNumeroArchivos);
                                    }
                                    else
                                    {
                                        // Below the cap the array grows by exactly the new file
                                        // count, so every slot gets filled and the length equals
                                        // iContador after this folder.
                                        int iNumeroPostAgregar = sArchivosRegresados.Count() + fiArchivosOrdenados.Count();
                                        Array.Resize<string>(ref sArchivosRegresados, iNumeroPostAgregar);
                                    }
                                    foreach (FileInfo oArchivo in fiArchivosOrdenados)
                                    {
                                        sArchivosRegresados[iContador] = oArchivo.FullName;
                                        iContador += 1;
                                        // Reaching the cap returns immediately. Later folders are
                                        // left unvisited, and their empty folders are not deleted.
                                        if (iContador == iNumeroArchivos) return sArchivosRegresados;
                                    }
                                }
                            }
                        }
                    }
                }
                return sArchivosRegresados;
            }
            catch (Exception ex)
            {
                // Any exception raised during the scan drops the partial list and returns null
                // with the exception text.
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                // Clearing the local does not affect the array already returned.
                sArchivosRegresados = null;
            }
        }

        [WebMethod]
        public string[] RegresarArchivosEntrada(string sSucursal, string sPatronBusqueda, out string sError)
        {
            sError = "";
            int iContador;
            string[] sArchivosRegresados;
            string sRutaOracle;
            List<FileInfo> fiFiles;
            try
            {
                // Input files are read from the configured input folder itself, not from a branch
                // subfolder and not recursively.
                sRutaOracle = ObtenerDirectorio(sSucursal, "ArchivosEntradaSW", true, out sError);
                if (sRutaOracle == "")
                {
                    sError = "27930"; //La Sucursal y/o el directorio que contiene los archivos a enviar no existen
                    return null;
                }

                DirectoryInfo diEntrada = new DirectoryInfo(sRutaOracle);
                // Only files directly in that folder that match the caller's pattern are
                // considered. If the folder does not exist on disk, GetFiles throws and the catch
                // turns that into null.
                fiFiles = diEntrada.GetFiles(sPatronBusqueda, SearchOption.TopDirectoryOnly).ToList();
                // No match is reported as null with 27931. VerificarArchivosDeEntrada reads that
                // same result as nothing pending.
                if (fiFiles.Count == 0)
                {
                    sError = "27931"; //No existen archivos a procesar
                    return null;
                }

                // The oldest files by creation time come first, so processing follows arrival
                // order.
                IOrderedEnumerable<FileInfo> fiArchivosOrdenados =
                    from oArchivo in fiFiles
                    orderby oArchivo.CreationTime
                    select oArchivo;

                if (fiArchivosOrdenados.Count() == 0)
                {
                    sError = "27931"; //No existen archivos a procesar
                    return null;
                }

                //Declarar el tipo de array que se va a regresar
                if (fiArchivosOrdenados.Count() > 30)
                {
                    // At most 30 paths are returned per call. With 45 matches, the 30 oldest are
                    // returned and the other 15 wait for a later call.
                    sArchivosRegresados = new string[30];
                }
                else sArchivosRegresados = new string[fiArchivosOrdenados.Count()];

                iContador = 0;
                foreach (FileInfo oArchivo in fiArchivosOrdenados)
                {
                    sArchivosRegresados[iContador] = oArchivo.FullName;
                    iContador += 1;
                    // The break keeps the index inside the 30-slot array when more files exist.
                    if (iContador == 30) break;
                }

                return sArchivosRegresados;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                // Clearing the locals does not change the array already handed back.
                sArchivosRegresados = null;
                fiFiles = null;
            }
        }

        [WebMethod]
        //Se usa al recibir pagos de Campo de Control
        public string[] RegresarArchivosEntradaCampoControl(string sSucursal, string sPatronBusqueda, out string sError)
        {
            sError = "";
            int iContador;
            string[] sArchivosRegresados;
            string sRutaOracle;
            List<FileInfo> fiFiles;
            try
            {
                // Uses the same folder lookup and error codes as RegresarArchivosEntrada.
                sRutaOracle = ObtenerDirectorio(sSucursal, "ArchivosEntradaSW", true, out sError);
                if (sRutaOracle == "")
                {
                    sError = "27930"; //La Sucursal y/o el directorio que contiene los archivos a enviar no existen
                    return null;
                }

                DirectoryInfo diEntrada = new DirectoryInfo(sRutaOracle);
                fiFiles = diEntrada.GetFiles(sPatronBusqueda, SearchOption.TopDirectoryOnly).ToList();
                if (fiFiles.Count == 0)
                {
                    sError = "27931"; //No existen archivos a procesar
                    return null;
                }

                IOrderedEnumerable<FileInfo> fiArchivosOrdenados =
                    from oArchivo in fiFiles
                    orderby oArchivo.CreationTime
                    select oArchivo;

                if (fiArchivosOrdenados.Count() == 0)
                {
                    sError = "27931"; //No existen archivos a procesar
                    return null;
                }

                //Declarar el tipo de array que se va a regresar
                if (fiArchivosOrdenados.Count() > 0)
                    sArchivosRegresados = new string[fiArchivosOrdenados.Count()];
                else
                    sArchivosRegresados = new string[0];
                // Unlike RegresarArchivosEntrada there is no cap of 30. Every matching file is
                // returned, oldest first, so the array length equals the number of matches.
                iContador = 0;
                foreach (FileInfo oArchivo in fiArchivosOrdenados)
                {
                    sArchivosRegresados[iContador] = oArchivo.FullName;
                    iContador += 1;
                }

                return sArchivosRegresados;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                sArchivosRegresados = null;
                fiFiles = null;
            }

        }

        /// <summary>
        /// Not marked [WebMethod], so it is not exposed as a web operation. It runs the given query
        /// text unchanged and names the result table sTabla.
        /// </summary>
        public DataSet RegresarBusqueda(string sSucursal, string sTabla, string sConsulta, out string sError)
        {
            sError = "";

            try
            {
                return RegresarResultado(sConsulta, sTabla, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public DataSet RegresarBusquedaCentralizada(string sSucursal, string sTabla, string sCondiciones, out string sError, string sTraduccionCotizacion)
        {
            sError = "";
            string sConsulta, sBranch;
            DataSet dsDatos;
            try
            {
                // The branch's BPLId value, if any, narrows the search. RegresarBranchSucursal
                // also writes sError, and the query call below overwrites it.
                sBranch = RegresarBranchSucursal(sSucursal, out sError);

                // sCondiciones is inserted into placeholder {0} exactly as received, with no quote
                // doubling, so it must already be valid SQL text. For placeholder {1}, a null or
                // empty branch gives a single space, while branch 3 gives AND A."BPLId" = 3.
                sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta19(sTraduccionCotizacion),
                    sCondiciones, string.IsNullOrEmpty(sBranch) ? " " : "AND A.\"BPLId\" = " + sBranch);

                using (dsDatos = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsDatos;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dsDatos = null;
            }
        }



        [WebMethod]
        public DataSet RegresarEncabezadoCotizacion(string sSucursal, string sTabla, string sFolio, string sCampoIdentificadorCliente, string sMonedaPrincipal, out string sError)
        {
            //Variable
            string sConsulta;

            //Campo de tabla DOCUMENTOS
            string sCampo13Activo = "", sCampoCuentaNDCActivo = "", sCampoCuentaNCAActivo = "", sCampoCuentaWDActivo = "", sCampoCuentaANTActivo = "", sCampoCuentaWCHActivo = "",
                sCampoBLikeHeadActivoo = "", sCampoCuentaWTQActivo = "", sCampoCuentaWTRActivo = "", sCampoCantBackOrderActico = "";
            //UDF_RESTVTAENC
            string[] sCamposUdfActivos = new string[12] { "", "", "", "", "", "", "", "", "", "", "", "" };
            //FERRETERO
            string[] sCampoFerreteroActivo = new string[5] { "", "", "", "", "" };
            // Each optional column name stays empty while its feature is off. An empty name later
            // becomes the literal '' in the final query instead of a column reference.
            sError = "";

            DataSet dsCampoExtra, dsCampos;
            DataRow drCampo;
            try
            {
                //Verifica que campos estan habilitados
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta20();
                // The CampoExtra table lists extra header fields with the columns Activo, Codigo
                // and Campo. Rows whose Activo is not Y are ignored.
                using (dsCampoExtra = RegresarResultado(sConsulta, "CampoExtra", sSucursal, out sError))
                {
                    foreach (DataRow dr in dsCampoExtra.Tables["CampoExtra"].Rows)
                    {
                        if (dr["Activo"].ToString() == "Y")
                        {
                            // Code 1 goes to its own variable. Any other active code is stored at
                            // index Codigo - 9, so codes 9 to 13 fill slots 0 to 4, and code 11
                            // lands in slot 2. An active row with another code, such as 5, gives
                            // an index outside the array, and the exception sends the method to
                            // the catch, which returns null.
                            if (dr["Codigo"].ToString() == "1")
                            {
                                sCampo13Activo = dr["Campo"].ToString();
                            }
                            else sCampoFerreteroActivo[Convert.ToInt32(dr["Codigo"].ToString()) - 9] = dr["Campo"].ToString();
                        }
                    }
                }

                //Sale 3
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta21();
                // Each of the following single-setting queries reads only the first row of its
                // table. When that row is active its Campo becomes the column name, otherwise the
                // column stays empty. If RegresarResultado returns null, the table access throws
                // and the catch returns null.
                using (dsCampos = RegresarResultado(sConsulta, "Parametro3", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro3"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro3"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaNDCActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 4
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta22();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro4", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro4"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro4"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaNCAActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 5 --> Descuento
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta23();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro5", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro5"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro5"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaWDActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 6
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta24();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro6", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro6"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro6"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaANTActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 7 --> WCH
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta25();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro7", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro7"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro7"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaWCHActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 8 --> BLikeHead
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta26();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro8", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro8"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro8"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoBLikeHeadActivoo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 9 --> WTQ
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta27();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro9", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro9"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro9"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaWTQActivo = drCampo["Campo"].ToString();
                        }
                    }
                }

                //Sale 10 --> WTR
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta28();
                using (dsCampos = RegresarResultado(sConsulta, "Parametro10", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro10"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro10"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCuentaWTRActivo = drCampo["Campo"].ToString();
                        }
                    }
                }


                //Sale 11--.CantBackOrder
                sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta4700003(), "VENTAENCABEZADO011");
                // This setting is found by the key VENTAENCABEZADO011 through a formatted query,
                // not a dedicated one.
                using (dsCampos = RegresarResultado(sConsulta, "Parametro11", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametro11"].Rows.Count > 0)
                    {
                        drCampo = dsCampos.Tables["Parametro11"].Rows[0];
                        if (drCampo["Activo"].ToString() == "Y")
                        {
                            sCampoCantBackOrderActico = drCampo["Campo"].ToString();
                        }
                    }
                }

                //UDF_RESTVTAENC
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta4700002();
                // Up to 12 user-defined header fields come back as rows and are mapped to slots by
                // row order.
                using (dsCampos = RegresarResultado(sConsulta, "Parametros", sSucursal, out sError))
                {
                    if (dsCampos.Tables["Parametros"].Rows.Count > 0)
                    {
                        int iPosArray = 0;
                        foreach (DataRow dr in dsCampos.Tables["Parametros"].Rows)
                        {
                            if (dr["Activo"].ToString() == "Y")
                            {
                                sCamposUdfActivos[iPosArray] = dr["Campo"].ToString();
                            }
                            // The slot index advances for inactive rows too, so each row keeps a
                            // fixed position. If the third row is inactive, slot 2 stays empty and
                            // the fourth row still fills slot 3. A thirteenth row would overrun
                            // the 12-slot array and end in the catch.
                            iPosArray = iPosArray + 1;
                        }
                    }
                }


                //Regresar los datos fijos comunes
                sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta29(),
                                          //0                         1
                                          sCampoIdentificadorCliente.Replace("'", "''"), sMonedaPrincipal.Replace("'", "''"),
                                          //Campos de tabla DOCUMENTOS   2 - 11
                                          sCampo13Activo == "" ? "'' " : "A.\"" + sCampo13Activo + "\"", sCampoCuentaNDCActivo == "" ? "'' " : "A.\"" + sCampoCuentaNDCActivo + "\"", sCampoCuentaNCAActivo == "" ? "'' " : "A.\"" + sCampoCuentaNCAActivo + "\"",
                                          sCampoCuentaWDActivo == "" ? "'' " : "A.\"" + sCampoCuentaWDActivo + "\"", sCampoCuentaANTActivo == "" ? "'' " : "A.\"" + sCampoCuentaANTActivo + "\"", sCampoCuentaWCHActivo == "" ? "'' " : "A.\"" + sCampoCuentaWCHActivo + "\"",
                                          sCampoBLikeHeadActivoo == "" ? "'' " : "A.\"" + sCampoBLikeHeadActivoo + "\"", sCampoCuentaWTQActivo == "" ? "'' " : "A.\"" + sCampoCuentaWTQActivo + "\"", sCampoCuentaWTRActivo == "" ? "'' " : "A.\"" + sCampoCuentaWTRActivo + "\"",
                                          sCampoCantBackOrderActico == "" ? "'' " : "A.\"" + sCampoCantBackOrderActico + "\"",
                                          //UDF_RESTVTAENC   12 - 23
                                          sCamposUdfActivos[0] == "" ? "'' " : "A.\"" + sCamposUdfActivos[0] + "\"", sCamposUdfActivos[1] == "" ? "'' " : "A.\"" + sCamposUdfActivos[1] + "\"", sCamposUdfActivos[2] == "" ? "'' " : "A.\"" + sCamposUdfActivos[2] + "\"", sCamposUdfActivos[3] == "" ? "'' " : "A.\"" + sCamposUdfActivos[3] + "\"",
                                          sCamposUdfActivos[4] == "" ? "'' " : "A.\"" + sCamposUdfActivos[4] + "\"", sCamposUdfActivos[5] == "" ? "'' " : "A.\"" + sCamposUdfActivos[5] + "\"", sCamposUdfActivos[6] == "" ? "'' " : "A.\"" + sCamposUdfActivos[6] + "\"", sCamposUdfActivos[7] == "" ? "'' " : "A.\"" + sCamposUdfActivos[7] + "\"",
                                          sCamposUdfActivos[8] == "" ? "'' " : "A.\"" + sCamposUdfActivos[8] + "\"", sCamposUdfActivos[9] == "" ? "'' " : "A.\"" + sCamposUdfActivos[9] + "\"", sCamposUdfActivos[10] == "" ? "'' " : "A.\"" + sCamposUdfActivos[10] + "\"", sCamposUdfActivos[11] == "" ? "'' " : "A.\"" + sCamposUdfActivos[11] + "\"",
                                          //FERRETERO   24 - 28
                                          sCampoFerreteroActivo[0] == "" ? "'' " : "A.\"" + sCampoFerreteroActivo[0] + "\"", sCampoFerreteroActivo[1] == "" ? "'' " : "A.\"" + sCampoFerreteroActivo[1] + "\"", sCampoFerreteroActivo[2] == "" ? "'' " : "A.\"" + sCampoFerreteroActivo[2] + "\"",
                                          sCampoFerreteroActivo[3] == "" ? "'' " : "A.\"" + sCampoFerreteroActivo[3] + "\"", sCampoFerreteroActivo[4] == "" ? "'' " : "A.\"" + sCampoFerreteroActivo[4] + "\"",
                                          //Folio doc   29
                                          sFolio.Replace("'", "''"));
                // Every optional argument formatted above is either '' or the Campo name quoted
                // and qualified with alias A, so a Campo of U_X becomes A."U_X". The client
                // identifier, currency and folio have their quotes doubled before they are
                // inserted.
                using (dsCampos = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsCampos;
                }

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dsCampoExtra = null;
                drCampo = null;
                dsCampos = null;
            }
        }

        [WebMethod]
        public DataSet RegresarTipoCambioPartida(string sSucursal, string sTabla, string sFolio, string sMonedaPrincipal, string sTipoDoc, out string sError)
        {
            sError = "";
            try
            {
                // RegresarConsulta30 picks its template from the document type. The main currency
                // and the folio, with quotes doubled, fill placeholders {0} and {1}.
                string sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta30(sTipoDoc), sMonedaPrincipal.Replace("'", "''"), sFolio.Replace("'", "''"));
                using (DataSet dsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsConsulta;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        [WebMethod]
        public Boolean ValidarExistenPartidasCorteFerreteria(string sFolio, string sTipoDoc, string sSucursal, out string sError)
        {
            sError = "";
            try
            {
                // Builds a count query for the folio from a template chosen by sTipoDoc. The first
                // row's Cuenta column carries the count.
                string sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta4300001(sTipoDoc), sFolio.Replace("'", "''"));
                using (DataSet dsTemp = RegresarResultado(sConsulta, "ArticulosFerreteros", sSucursal, out sError))
                {
                    // A null result or an empty table is treated as a failed check and returns
                    // false.
                    if (dsTemp == null || dsTemp.Tables["ArticulosFerreteros"].Rows.Count == 0) //27932 No fue posible verificar la existencia de partidas a cortar para el documento.
                    {
                        sError = "27932";
                        return false;
                    }
                    // A count of zero also returns false but does not set 27932, so callers tell
                    // the two cases apart by that code. A non-numeric Cuenta makes Convert.ToInt32
                    // throw, and the catch returns false.
                    if (Convert.ToInt32(dsTemp.Tables["ArticulosFerreteros"].Rows[0]["Cuenta"].ToString()) == 0)
                    {
                        return false;
                    }
                }
                // Any non-zero count, such as 4, returns true.
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }

        [WebMethod]
        public DataSet ObtenerPartidasDocumentoSBO(string sSucursal, string sTabla, string sFolio, string sMonedaPrincipal, string sAlmacenDefecto, string sTipoDoc, out string sError, string sTraduccionNada)
        {

            //Documento Relacionado
            string sConsulta, sConexion = "", sMonedaDefecto, sConsultaTipoCambio;

            //Campo extra
            bool bCampoExtraActivo = false;

            // These flags and column names start off. They stay off for document type DE or when
            // configuration leaves them inactive, and the matching placeholders then get ''.
            bool bParametro1PVActivo = false;
            string sParametro1PVSBO = "";

            //Las cntidades
            string sCampoPesoDocumento = "";

            //Campo Extra V9 (Encabezado)
            string sCampoExtraSBO = "";
            bool bTieneExtra = false;

            //Campo Extra V11
            bool bParametro3PVActivo = false;
            string sParametro3PVSBO = "";
 
            //Campo Extra para predictivo colores
            bool bParametroExisteFAE = false;


            // One DataSet variable is reused for each lookup, and each using block disposes it
            // before the next query.
            DataSet dsCampo;
            sError = "";

            try
            {

                //Campo Extra V9 (Encabezado)
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                // The first cell of the Version table is parsed as an integer and passed to the
                // query builder. A null result, an empty table or a non-numeric value throws, and
                // the method returns null through the catch.
                int iVersionArreglo = 0;
                using (dsCampo = RegresarResultado(sConsulta, "Version", sSucursal, out sError))
                {
                    iVersionArreglo = int.Parse(dsCampo.Tables["Version"].Rows[0][0].ToString());
                }

                // Row 0 of the configuration drives three optional parts of the final query: the
                // weight-price columns, the alternate header field and the color attribute join. A
                // null result stops with 27933, and an empty table leaves all three off.
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta31();
                using (dsCampo = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    if (dsCampo == null)
                    {
                        sError = "27933";//No fue posible obtener los parámetros de configuración del sistema. 
                        return null;
                    }
                    else
                    {
                        if (dsCampo.Tables["Configuracion"].Rows.Count > 0)
                        {
                            // When weight pricing is on, CampoPesoDocumento and CampoPeso become
                            // placeholders {0} and {1}. Otherwise both stay empty.
                            if (dsCampo.Tables["Configuracion"].Rows[0]["ActivarPrecioPeso"].ToString() == "Y")
                            {
                                bCampoExtraActivo = true;
                                sCampoPesoDocumento = dsCampo.Tables["Configuracion"].Rows[0]["CampoPesoDocumento"].ToString();
                                sConexion = dsCampo.Tables["Configuracion"].Rows[0]["CampoPeso"].ToString();
                            }
                            else
                            {
                                bCampoExtraActivo = false;
                            }

                            //Para la activacion del campo de encabezado
                            if (dsCampo.Tables["Configuracion"].Rows[0]["CamposAlternos"].ToString() == "Y")
                            {
                                bTieneExtra = true;
                                // The alternate header field name is built by prefixing U_ to
                                // Parametro2, so a Parametro2 of Color gives U_Color.
                                sCampoExtraSBO = "U_" + dsCampo.Tables["Configuracion"].Rows[0]["Parametro2"].ToString();
                            }
                            else
                            {
                                bTieneExtra = false;
                            }

                            //Comprueba si la factura es predictiva de color para hacer un left Join para poder obtener sus atributos de color
                            if (dsCampo.Tables["Configuracion"].Rows[0]["FacturaElectronica"].ToString() == "Y"
                                && dsCampo.Tables["Configuracion"].Rows[0]["EsquemaFAE"].ToString() == "CFDI"
                                && Convert.ToInt32(dsCampo.Tables["Configuracion"].Rows[0]["VersionFAE"]) > 2)
                            {
                                // The color join is enabled only when electronic invoicing is Y,
                                // the scheme is CFDI and VersionFAE is above 2. Version 3
                                // qualifies and version 2 does not.
                                bParametroExisteFAE = true;
                            }

                        }
                        else
                        {
                            bTieneExtra = false;
                        }
                    }
                }

                //SBO 
                if (sTipoDoc != "DE")
                {
                    // Document type DE skips both point-of-sale field lookups, so placeholders {2}
                    // and {3} become ''.
                    sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta32();
                    using (dsCampo = RegresarResultado(sConsulta, "Parametro1PV", sSucursal, out sError))
                    {
                        if (dsCampo == null)
                        {
                            sError = "27934"; //No se pudo obtener el campo que generará el insumo del archivo enviado a SOLOVENTAS
                            return null;
                        }
                        else
                        {
                            // Only row 0 is read. An empty table makes that access throw and ends
                            // in the catch, rather than returning 27934.
                            if (dsCampo.Tables["Parametro1PV"].Rows[0]["Activo"].ToString() == "Y")
                            {
                                bParametro1PVActivo = true;
                                sParametro1PVSBO = dsCampo.Tables["Parametro1PV"].Rows[0]["CampoSBO"].ToString();
                            }
                            else
                            {
                                bParametro1PVActivo = false;
                            }
                        }
                    }
                    //Campo Extra V11
                    sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta33();
                    // The second field follows the same pattern, with code 27935 on a null result.
                    using (dsCampo = RegresarResultado(sConsulta, "Parametro3PV", sSucursal, out sError))
                    {
                        if (dsCampo == null)
                        {
                            sError = "27935"; //No se pudo obtener el campo extra que generará el insumo del erchivo enviado a SOLOVENTAS.
                            return null;
                        }
                        else
                        {
                            if (dsCampo.Tables["Parametro3PV"].Rows[0]["Activo"].ToString() == "Y")
                            {
                                bParametro3PVActivo = true;
                                sParametro3PVSBO = dsCampo.Tables["Parametro3PV"].Rows[0]["CampoSBO"].ToString();
                            }
                            else
                            {
                                bParametro3PVActivo = false;
                            }
                        }
                    }
                }

                //Tipo de cambio
                sConsultaTipoCambio = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta34(), sTipoDoc.Replace("'", "''"));

                //Moneda local
                sConsulta = AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta346();
                // The local currency is required. A null result gives 07615 and an empty table
                // gives 27936, while a found MONEDA_LOCAL fills placeholder {7}.
                using (dsCampo = RegresarResultado(sConsulta, "Compañia", sSucursal, out sError))
                {
                    if (dsCampo == null)
                    {
                        sError = "07615";
                        return null;
                    }
                    if (dsCampo.Tables["Compañia"].Rows.Count == 0)
                    {
                        sError = "27936"; //No se pudo obtener la moneda local para la factura
                        return null;
                    }
                    else
                    {
                        sMonedaDefecto = dsCampo.Tables["Compañia"].Rows[0]["MONEDA_LOCAL"].ToString();
                    }
                }

                // The exchange-rate query text built above from sTipoDoc is embedded as
                // placeholder {5} and is not run on its own. Placeholders {2} and {3} become the
                // CampoSBO name quoted and qualified with alias B only when the field is active
                // and its name is non-empty; otherwise they get the literal ''.
                sConsulta = string.Format(AltaTix.RENMEZO_Cl_ConsultasBD.RegresarConsulta35(bCampoExtraActivo, sTipoDoc, bTieneExtra, sCampoExtraSBO, iVersionArreglo, sTraduccionNada, bParametroExisteFAE),
                                                                  //0                  1
                                                                  sCampoPesoDocumento, sConexion, bParametro1PVActivo && sParametro1PVSBO != "" ? "B.\"" + sParametro1PVSBO + "\" " : " '' ", bParametro3PVActivo && sParametro3PVSBO != "" ? "B.\"" + sParametro3PVSBO + "\"" : " '' ",

                     sMonedaPrincipal.Replace("'", "''"), sConsultaTipoCambio, sFolio.Replace("'", "''"),//4, 5, 6

                                                                               sMonedaDefecto);//7
                using (dsCampo = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsCampo;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
            finally
            {
                dsCampo = null;
            }
        }


        [WebMethod]
        public DataSet RegresarSalidaTransferenciaAbierta(string sSucursal, string sTabla, string sConsulta, out string sError)
        {
            sError = "";
            try
            {
                // Runs the caller-supplied query text without changes and returns the result under
                // the table name sTabla.
                using (DataSet dsResultado = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    return dsResultado;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }
    }
}
