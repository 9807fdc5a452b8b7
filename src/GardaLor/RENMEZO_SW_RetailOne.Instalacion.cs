/*
 * Exposes web methods that prepare installation output for branches and read the branch data that
 * work needs. Four launcher methods gather connection values, configured folders and the database
 * engine into a 15-slot argument list and start RetailOneExportadorDatos.exe, which writes a .zip
 * or .sql file into the branch's FTP folder; they return as soon as the process starts. Other
 * methods check, append to, delete or move files in that folder. The query methods take SQL text
 * from RENMEZO_Cl_ConsultasBD and run it through RegresarResultado. Every method catches its
 * exceptions, logs them with GuardarError and reports a code or message through an out or ref
 * string.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Web;
using System.Web.Services;
using Ionic.Zip;
using AltaTix;
using SBODI_Server;
using GardaLor;
using GardaLor.Clases;
using static GardaLor.RENMEZO_SW_RetailOne;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {

        /// <summary>
        /// Deletes one file from the branch's FTP folder. A file that is already missing is not an
        /// error. A folder that is not configured yields code 27971, and a configured folder that
        /// does not exist on disk yields 27963; neither case is logged.
        /// </summary>
        [WebMethod]
        public void BorrarArchivoReplica(string sSucursal, string sNombreArchivo, out string sError)
        {
            // Assigned first so that every return path leaves the out parameter set, as C#
            // requires.
            sError = "";

            try
            {
                //Archivos FTP
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);

                // An empty string from ObtenerDirectorio means no folder is configured for the
                // branch, and the code replaces whatever ObtenerDirectorio wrote to sError.
                if (sRutaFTP == "")
                {
                    sError = "27971";
                    return;
                }

                if (!Directory.Exists(sRutaFTP))
                {
                    sError = "27963";
                    return;
                }

                // Only the last name segment is kept, so "sub\\a.zip" becomes "a.zip" and the
                // delete cannot reach outside sRutaFTP.
                sNombreArchivo = Path.GetFileName(sNombreArchivo);

                if (File.Exists(sRutaFTP + "\\" + sNombreArchivo))
                {
                    File.Delete(sRutaFTP + "\\" + sNombreArchivo);
                }
            }
            catch (Exception ex)
            {
                //Agregar a bitacora
                GuardarError(ex.ToString(), sSucursal);
                // The caller receives the full exception text with its stack, not just the
                // message.
                sError = ex.ToString();
            }


        }

        /// <summary>
        /// Returns the installation branch list from a query with no parameters, passing an empty
        /// branch to RegresarResultado. The table in the returned DataSet is named by sTabla. On an
        /// exception it returns null with the exception text in sError.
        /// </summary>
        [WebMethod]
        public DataSet RegresarSucursalesInstalacion(string sTabla, out string sError)
        {
            try
            {
                var sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta83();

                using (DataSet dsConsulta = RegresarResultado(sConsulta, sTabla, "", out sError))
                {
                    return dsConsulta;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Returns workstations, optionally narrowed by branch and by a filter. Each non-empty
        /// argument appends a formatted clause from RENMEZO_Cl_ConsultasBD to the base query, so
        /// passing "" for both gives the unfiltered list.
        /// </summary>
        [WebMethod]
        public DataSet RegresarEstacionesInstalacion(string sSucursal, string sFiltro, string sTabla, out string sError)
        {
            sError = "";

            try
            {
                var sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta84();

                // A null sSucursal also passes this test; ?. then yields null and string.Format
                // inserts it as empty text. Single quotes are doubled so that a value such as a'b
                // stays inside the SQL literal.
                if (sSucursal != "")
                {
                    sConsulta = sConsulta + string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta85(), sSucursal?.Replace("'", "''"));
                }

                if (sFiltro != "")
                {
                    sConsulta = sConsulta + string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta86(), sFiltro);
                }

                // sTabla names the table in the result, and the branch argument to
                // RegresarResultado is empty, as in RegresarSucursalesInstalacion.
                using (DataSet dsConsulta = RegresarResultado(sConsulta, sTabla, "", out sError))
                {
                    return dsConsulta;
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "");
                sError = ex.ToString();
                return null;
            }


        }

        /// <summary>
        /// Starts the exporter to build an installation package for one workstation. A true result
        /// only means the process was launched; the .zip appears later in the FTP folder. On
        /// success sArchivo returns the base file name without extension. On failure sArchivo holds
        /// a code or the exception message, and most failure paths copy it into sError.
        /// </summary>
        [WebMethod]
        public Boolean GenerarPaqueteInstalacion(string sSucursal, string sEstacion, ref string sArchivo, string sFechaRecuOper, out string sError)
        {
            sError = "";

            try
            {
                //Se traen los datos de la cadena de conexion
                var sParametros = new string[15];

                // A false result returns at once without setting sArchivo, so the caller gets back
                // the value it passed in and sError stays empty.
                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref sParametros))
                {
                    return false;
                }

                // Server.MapPath(null) gives the physical folder behind the current request. That
                // folder is where the exporter is looked up, and it is also the fallback for the
                // log folder.
                var sRutaEjecutable = Server.MapPath(null);

                //Desencripta la contraseña de la tabla
                if (sParametros[3] != "")
                {
                    var cEncripcionLocal = new RENMEZO_CL_Encripcion_Local();
                    // The decoded value replaces the stored one in slot 3, and that is the value
                    // the exporter receives.
                    sParametros[3] = cEncripcionLocal.Desencriptar3DES(sParametros[3], out var bResultado);

                    if (!bResultado)
                    {
                        sArchivo = "067";
                        sError = sArchivo;
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                //Se obtiene el motor de la bd
                var sMotorBD = ObtenerTipoBD(sSucursal, false, out sError);

                // An empty engine ends with code 27966 in sArchivo. sError keeps the text that
                // ObtenerTipoBD wrote, and that text is appended to the log line.
                if (sMotorBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado. " + sError, sSucursal);
                    return false;
                }

                //Aqui guarda los archivos de bitacora del SW
                var sRutaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);

                // A missing log folder is not fatal. The web application folder is used instead,
                // and it is still checked for write access below.
                if (sRutaBitacora == "")
                {
                    sRutaBitacora = sRutaEjecutable;
                }

                //Archivos ftp
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);

                // The FTP folder has no fallback, because the FTP methods in this class read
                // output only from the folder that ObtenerDirectorio returns for ArchivosFTP.
                if (sRutaFTP == "")
                {
                    sArchivo = "0226";
                    sError = sArchivo;
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                // This base name is shared by the package and its log file. For branch "01" it is
                // "RENMEZO_ZP_Instalacion_01_", then the eight-digit yyyyMMdd date, an underscore,
                // and nine digits of hours, minutes, seconds and milliseconds. Slots 4 and 10 add
                // .zip and .txt to it.
                sArchivo = "RENMEZO_ZP_Instalacion_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmssfff");

                sParametros[4] = sArchivo + ".zip";
                sParametros[5] = sSucursal;
                sParametros[6] = sEstacion;
                // TrimEnd drops trailing backslashes, so "C:\\Out\\" is sent as "C:\\Out". Slots 8
                // and 9 are handled the same way.
                sParametros[7] = sRutaEjecutable.TrimEnd('\\');
                sParametros[8] = sRutaBitacora.TrimEnd('\\');
                sParametros[9] = sRutaFTP.TrimEnd('\\');
                sParametros[10] = sArchivo + ".txt";
                // Slot 11 carries a letter that differs per launcher: E here, ET in the table
                // package method, and S and ST in the two script methods.
                sParametros[11] = "E";
                sParametros[12] = "8.8";
                // sFechaRecuOper is passed through unchanged. Only this method fills slot 13; the
                // other three launchers send an empty string.
                sParametros[13] = sFechaRecuOper;
                sParametros[14] = sMotorBD;

                // The three folder checks run after the arguments are built and before the launch.
                // Each check creates the folder if it is absent and proves it writable. The first
                // failure stops the method with its own code: 27967, 27968 or 27969.
                if (!ValidarPermisosDirectorio(sRutaEjecutable, sSucursal))
                {
                    sArchivo = "27967";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sArchivo = "27969";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                // Only the presence of the exporter is checked. It is looked for in
                // sRutaEjecutable, the same folder that is sent in slot 7.
                if (!File.Exists(sRutaEjecutable + "\\RetailOneExportadorDatos.exe"))
                {
                    //No se encuentra el archivo RetailOneExportadorDatos.exe, por favor revise que el archivo exista en la carpeta del servicio web
                    sArchivo = "27970";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                // Disposing the Process object at the end of the using block releases only the
                // handle. The started exporter keeps running, and this method never waits for it
                // or reads its exit code.
                using (var cProcesoServicio = new Process())
                {
                    cProcesoServicio.StartInfo.RedirectStandardError = false;
                    cProcesoServicio.StartInfo.RedirectStandardOutput = false;
                    cProcesoServicio.StartInfo.FileName = sRutaEjecutable + "\\RetailOneExportadorDatos.exe";
                    // Output redirection is not allowed while UseShellExecute is true, so both
                    // redirect flags must stay false with this setting.
                    cProcesoServicio.StartInfo.UseShellExecute = true;
                    cProcesoServicio.StartInfo.CreateNoWindow = false;

                    var sParametrosArchivo = "";

                    // Builds one argument string. Each of the 15 slots goes through
                    // EscaparArgumento, is wrapped in double quotes and is followed by a space, so
                    // folder paths containing spaces stay single arguments. For two slots a and b
                    // the text is "a" "b" with a trailing space.
                    foreach (String cArgumento in sParametros)
                    {
                        sParametrosArchivo += "\"" + EscaparArgumento(cArgumento) + "\" ";
                    }

                    cProcesoServicio.StartInfo.Arguments = sParametrosArchivo;
                    // Start throws a Win32Exception when the file cannot be started, and the catch
                    // reports that like any other failure.
                    cProcesoServicio.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Only the message goes back in sArchivo and sError; the log receives the full
                // exception text.
                sArchivo = ex.Message;
                sError = sArchivo;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Same launch sequence as GenerarPaqueteInstalacion, with three differences: slot 6
        /// carries sTablas instead of a workstation, slot 11 is ET, and slot 13 is empty. The
        /// caller reads the base name or a failure code from sArchivo, as in that method.
        /// </summary>
        [WebMethod]
        public Boolean GenerarPaqueteInstalacionTablas(string sSucursal, string sTablas, ref string sArchivo, out string sError)
        {
            sError = "";

            try
            {
                //Se traen los datos de la cadena de conexion
                var sParametros = new string[15];

                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref sParametros))
                {
                    return false;
                }

                var sRutaEjecutable = Server.MapPath(null);

                //Desencripta la contraseña de la tabla
                if (sParametros[3] != "")
                {
                    var cEncripcionLocal = new RENMEZO_CL_Encripcion_Local();
                    sParametros[3] = cEncripcionLocal.Desencriptar3DES(sParametros[3], out var bResultado);

                    if (!bResultado)
                    {
                        sArchivo = "067";
                        sError = sArchivo;
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                //Se obtiene el motor de la bd
                var sMotorBD = ObtenerTipoBD(sSucursal, false, out sError);

                if (sMotorBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                //Aqui guarda los archivos de bitacora del SW
                var sRutaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);

                if (sRutaBitacora == "")
                {
                    sRutaBitacora = sRutaEjecutable;
                }

                //Archivos ftp
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);

                if (sRutaFTP == "")
                {
                    sArchivo = "0226";
                    sError = sArchivo;
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                sArchivo = "RENMEZO_ZP_Instalacion_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmssfff");

                sParametros[4] = sArchivo + ".zip";
                sParametros[5] = sSucursal;
                // sTablas is forwarded as one argument, whatever separators it contains.
                sParametros[6] = sTablas;
                sParametros[7] = sRutaEjecutable.TrimEnd('\\');
                sParametros[8] = sRutaBitacora.TrimEnd('\\');
                sParametros[9] = sRutaFTP.TrimEnd('\\');
                sParametros[10] = sArchivo + ".txt";
                sParametros[11] = "ET";
                sParametros[12] = "8.8";
                sParametros[13] = "";
                sParametros[14] = sMotorBD;

                if (!ValidarPermisosDirectorio(sRutaEjecutable, sSucursal))
                {
                    sArchivo = "27967";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sArchivo = "27969";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sRutaEjecutable + "\\RetailOneExportadorDatos.exe"))
                {
                    //No se encuentra el archivo RetailOneExportadorDatos.exe, por favor revise que el archivo exista en la carpeta del servicio web
                    sArchivo = "27970";
                    sError = sArchivo;
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                using (var cProcesoServicio = new Process())
                {
                    cProcesoServicio.StartInfo.RedirectStandardError = false;
                    cProcesoServicio.StartInfo.RedirectStandardOutput = false;
                    cProcesoServicio.StartInfo.FileName = sRutaEjecutable + "\\RetailOneExportadorDatos.exe";
                    cProcesoServicio.StartInfo.UseShellExecute = true;
                    cProcesoServicio.StartInfo.CreateNoWindow = false;

                    var sParametrosArchivo = "";

                    // Each slot is wrapped in double quotes and followed by a space with no
                    // further processing. A null slot adds an empty pair of quotes, because string
                    // concatenation treats null as empty text.
                    foreach (String cArgumento in sParametros)
                    {
                        sParametrosArchivo += "\"" + cArgumento + "\" ";
                    }

                    cProcesoServicio.StartInfo.Arguments = sParametrosArchivo;
                    cProcesoServicio.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                sArchivo = ex.Message;
                sError = sArchivo;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Checks that the service can create and write files in a folder. It creates the folder
        /// when absent, appends to a probe file named Prueba.txt, then deletes that file. A created
        /// folder remains even if a later step fails. Any exception, such as access denied, is
        /// logged for the branch and becomes false.
        /// </summary>
        private bool ValidarPermisosDirectorio(string sDirectorio, string sSucursal)
        {
            try
            {
                if (!Directory.Exists(sDirectorio))
                {
                    Directory.CreateDirectory(sDirectorio);
                }

                // AppendAllText creates the probe if it is missing and appends to it if an old
                // copy exists; either way, the next line removes it.
                File.AppendAllText(sDirectorio + "\\Prueba.txt", "Prueba");
                File.Delete(sDirectorio + "\\Prueba.txt");

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }

        /// <summary>
        /// Tests the FTP folder end to end. The folder must be configured and writable, then a line
        /// is appended to the named test file, which is left in place. sMensaje carries one of
        /// three things: 27971, code 27972 followed by a fixed character and the folder path, or
        /// the exception message.
        /// </summary>
        [WebMethod]
        public Boolean VerificarConexionFTP(string sSucursal, string sArchivoPrueba, out string sMensaje)
        {
            try
            {
                sMensaje = "";

                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sMensaje);

                if (sRutaFTP == "")
                {
                    //No se ha especificado una ruta en el archivo de configuración
                    sMensaje = "27971";
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sMensaje = "27972\uF053" + sRutaFTP;
                    return false;
                }

                // Appends "\nPrueba" on every call, so repeated tests grow the same file instead
                // of replacing it. GetFileName keeps the file inside the FTP folder.
                File.AppendAllText(sRutaFTP + "\\" + Path.GetFileName(sArchivoPrueba), "\nPrueba");

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sMensaje = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Checks database access for a branch by running a fixed query into a table named
        /// Configuracion. Only a non-null DataSet is required, so an empty table still counts as
        /// success. A null result gives code 27973, and an exception gives false with the full
        /// exception text.
        /// </summary>
        [WebMethod]
        public Boolean VerificarConexionBD(string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                var sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta87(); ;

                using (DataSet dsConsulta = RegresarResultado(sConsulta, "Configuracion", sSucursal, out sError))
                {
                    if (dsConsulta == null)
                    {
                        sError = "27973";
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Reports whether a file is in the branch's FTP folder with four results: 1 if present, 0
        /// if absent, 2 if no folder is configured, and -1 on an exception. When the file is
        /// absent, sError holds 27974 with the name after a fixed character. Because the launchers
        /// return as soon as the exporter starts, this check can be used afterwards to see whether
        /// the output has been written.
        /// </summary>
        [WebMethod]
        public int VerificarExistenciaArchivoFTP(string sArchivo, string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);

                if (sRutaFTP == "")
                {
                    //No se ha especificado una ruta en el archivo de configuración
                    sError = "27971";
                    return 2;
                }

                if (!File.Exists(sRutaFTP + "\\" + sArchivo))
                {
                    sError = "27974\uF053" + sArchivo;
                    return 0;
                }

                return 1;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Removes a file from the FTP folder by name only, ignoring any directory part. A file
        /// that is already gone is not an error. Unlike BorrarArchivoReplica, it does not check
        /// that the folder exists; File.Exists returns false for a missing folder, so nothing is
        /// deleted.
        /// </summary>
        [WebMethod]
        public void EliminarArchivosFTP(string sArchivo, string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);

                if (sRutaFTP == "")
                {
                    //No se ha especificado una ruta en el archivo de configuración
                    sError = "27971";
                    return;
                }

                sArchivo = Path.GetFileName(sArchivo);

                if (File.Exists(sRutaFTP + "\\" + sArchivo))
                {
                    File.Delete(sRutaFTP + "\\" + sArchivo);
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
            }
        }

        [WebMethod]
        public DataSet ObtenerEstacionTrabajoInstalacion(string sSucursal, string sEstacion, out string sError)
        {
            try
            {
                sError = "";

                //Se obtienen los datos de la estación de trabajo
                var sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta88(), sEstacion?.Replace("'", "''"));

                DataSet dsDatos;

                using (dsDatos = RegresarResultado(sConsulta, "@RENMEZO_01ESTTRABAJO", sSucursal, out sError))
                {
                    if (dsDatos == null)
                    {
                        sError = "27975";
                        return null;
                    }


                    //Se obtiene la configuracion de las columnas de la estación de trabajo

                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta89(), sEstacion?.Replace("'", "''"));

                    // On false, the step's code replaces whatever RegresarResultado wrote to
                    // sError, and the method stops without running the remaining queries.
                    if (!RegresarResultado(sConsulta, "@RENMEZO_01COLUMNAVENTA", sSucursal, ref dsDatos, out sError))
                    {
                        sError = "27976";
                        GuardarError("Error al obtener configuración de columnas de la estación de trabajo", sSucursal);
                        return null;
                    }

                    //Se obtiene la configuración de impresiones de la estación de trabajo
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta90(), sEstacion?.Replace("'", "''"));

                    if (!RegresarResultado(sConsulta, "@RENMEZO_01ESTTRABAJOIMP", sSucursal, ref dsDatos, out sError))
                    {
                        sError = "27977";
                        GuardarError("Error al obtener configuración de impresiones", sSucursal);
                        return null;
                    }

                    //Se obtiene la configuración de segundas impresiones de la estación de trabajo
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta91(), sEstacion?.Replace("'", "''"));

                    if (!RegresarResultado(sConsulta, "@RENMEZO_01ESTTRABAJO2IM", sSucursal, ref dsDatos, out sError))
                    {
                        sError = "27978";
                        GuardarError("Error al obtener configuración de segundas impresiones", sSucursal);
                        return null;
                    }

                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100002(), sEstacion?.Replace("'", "''"));

                    if (!RegresarResultado(sConsulta, "@RENMEZO_01ESTMATCOLUMN", sSucursal, ref dsDatos, out sError))
                    {
                        sError = "41337";
                        GuardarError("Error al obtener configuración de segundas impresiones", sSucursal);
                        return null;
                    }

                    return dsDatos;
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
        public Double ObtenerSaldoFactura(string sFolio, bool bFacturaCredito, string sFolioUltimaDevolucion, string sSucursal, out string sError)
        {
            try
            {
                sError = "";

                var sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta92(), sFolio?.Replace("'", "''"));

                if (bFacturaCredito)
                {
                    sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta93(), sFolioUltimaDevolucion?.Replace("'", "''"));
                }

                using (DataSet dsConsulta = RegresarResultado(sConsulta, "Factura", sSucursal, out sError))
                {
                    if (dsConsulta == null)
                    {
                        sError = "27979";
                        return -1;
                    }
                    else
                    {
                        // A DataSet with no Factura rows is reported the same way as a failed
                        // query.
                        if (dsConsulta.Tables["Factura"].Rows.Count == 0)
                        {
                            sError = "27979";
                            return -1;
                        }

                        // A first row with Saldo 150.5 returns 150.5; any further rows are
                        // ignored.
                        return Convert.ToDouble(dsConsulta.Tables["Factura"].Rows[0]["Saldo"]);
                    }
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// Counts running processes with the given name, matched without the .exe extension, and
        /// returns the count as text, such as "0" or "2". On an exception it returns the message
        /// text instead of a number, so callers must check sError before parsing. The log entry
        /// uses the branch value "000".
        /// </summary>
        [WebMethod]
        public string ValidarProcesoActivo(string sProceso, out string sError)
        {
            try
            {
                sError = "";
                var iCuentaProceso = Process.GetProcessesByName(sProceso).Length;

                return iCuentaProceso.ToString();
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), "000");
                sError = ex.ToString();
                return ex.Message;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Lists a supplier's purchase orders for a branch. It reads the company's main currency
        /// first, then the branch's BPLId, and both feed the formatted query. RegresarConsulta95
        /// chooses the query text from the include-other-branches flag and the two translation
        /// strings. sConsulta is declared outside the try so that the catch can log the failing
        /// query.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerOrdenesCompraProveedor(
            string sProveedor,
            bool bIncluirOtrasSucursales,
            string sSucursal,
            out string sError,
            string sTraduccionFacturaProveedor,
            string sTraduccionEntradaProveedor)
        {
            var sConsulta = "";
            try
            {
                sError = "";

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta94();

                string sMonedaMaestros;

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }

                    // Reads row 0 of Compania. An empty table throws here and ends in the catch
                    // instead of returning 27980.
                    sMonedaMaestros = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                var sBranchIdParaDocumentos = RegresarBranchSucursal(sSucursal, out sError);

                // Placeholders: {0} currency; {1} supplier and {2} branch with quotes doubled; {3}
                // branch as given; {4} the BPLId filter. With branch id 3, {4} becomes AND
                // A."BPLId" = 3. With an empty id it is a single space, so the text still formats.
                // A null sProveedor throws on Replace and is caught.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta95(
                    bIncluirOtrasSucursales,
                    sTraduccionFacturaProveedor,
                    sTraduccionEntradaProveedor),
                    sMonedaMaestros,
                    sProveedor.Replace("'", "''"),
                    sSucursal.Replace("'", "''"),
                    sSucursal,
                    string.IsNullOrEmpty(sBranchIdParaDocumentos) ? " " : " AND A.\"BPLId\" = " + sBranchIdParaDocumentos);
                using (DataSet dsResultado = RegresarResultado(sConsulta, "Ordenes", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        // The full query text follows the code after a fixed character, so the
                        // caller sees the exact SQL that produced no DataSet.
                        sError = "27981\uF053 " + sConsulta;
                        return null;
                    }

                    return dsResultado.Tables["Ordenes"];
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + Environment.NewLine + sConsulta, sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Same two-step flow as ObtenerOrdenesCompraProveedor: the main currency, then the BPLId.
        /// It uses query 0700001 with four placeholders (currency, supplier, branch and BPLId
        /// filter) and returns table Facturas. Failures return null with 27980, with 27982 plus the
        /// query text, or with the exception text; the catch log also includes the query.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerFacturasReservaProveedor(
            string sProveedor,
            string sSucursal,
            out string sError)
        {
            var sConsulta = "";
            try
            {
                sError = "";

                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta94();

                string sMonedaMaestros;

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }

                    sMonedaMaestros = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                var sBranchIdParaDocumentos = RegresarBranchSucursal(sSucursal, out sError);

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700001(),
                    sMonedaMaestros,
                    sProveedor.Replace("'", "''"),
                    sSucursal.Replace("'", "''"),
                    string.IsNullOrEmpty(sBranchIdParaDocumentos) ? " " : " AND A.\"BPLId\" = " + sBranchIdParaDocumentos);
                using (DataSet dsResultado = RegresarResultado(sConsulta, "Facturas", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27982\uF053 " + sConsulta;
                        return null;
                    }

                    return dsResultado.Tables["Facturas"];
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + Environment.NewLine + sConsulta, sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Loads one purchase order. It reads the main currency, then a Version number. The query
        /// text depends on that number and on bEsOtraSucursal. Returns table Orden, or null with
        /// 27980, 27983 or the exception text.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerOrdenCompra(
            string sNumeroDocumento,
            bool bEsOtraSucursal,
            string sSucursal,
            out string sError)
        {
            try
            {
                sError = "";

                var sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta96();

                string sMonedaMaestros;

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }

                    sMonedaMaestros = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                //Obtener primero la version
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                int iVersion;

                // This overload returns a DataTable directly. A null table, a table with no rows,
                // or a Version that is not an integer all throw and land in the catch.
                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    iVersion = int.Parse(dt.Rows[0]["Version"].ToString());
                }

                // Placeholders: {0} currency, {1} document number, {2} branch, with quotes
                // doubled. A null document number formats as empty text through ?., while a null
                // branch throws.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta97(bEsOtraSucursal, iVersion),
                    sMonedaMaestros, sNumeroDocumento?.Replace("'", "''"),
                    sSucursal.Replace("'", "''"));

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Orden", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27983";
                        return null;
                    }

                    return dsResultado.Tables["Orden"];
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Mirror of ObtenerOrdenCompra for query 0700002, whose text depends only on the Version.
        /// It returns table FacturaReserva, or null with 27980, 27984 or the exception text.
        /// </summary>
        [WebMethod]
        public DataTable ObtenerFacturaReservaProveedor(
            string sNumeroDocumento,
            string sSucursal,
            out string sError)
        {
            try
            {
                sError = "";

                var sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta96();

                string sMonedaMaestros;

                using (DataSet dsResultado = RegresarResultado(sConsulta, "Compania", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27980";
                        return null;
                    }

                    sMonedaMaestros = dsResultado.Tables["Compania"].Rows[0]["MonedaPrincipal"].ToString();
                }

                //Obtener primero la version
                sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta277();

                int iVersion;

                using (DataTable dt = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    iVersion = int.Parse(dt.Rows[0]["Version"].ToString());
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta0700002(iVersion),
                    sMonedaMaestros,
                    sNumeroDocumento?.Replace("'", "''"),
                    sSucursal.Replace("'", "''"));

                using (DataSet dsResultado = RegresarResultado(sConsulta, "FacturaReserva", sSucursal, out sError))
                {
                    if (dsResultado == null)
                    {
                        sError = "27984";
                        return null;
                    }

                    return dsResultado.Tables["FacturaReserva"];
                }
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString(), sSucursal);
                sError = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Starts the exporter to write a .sql file in place of a package. Flow and checks match
        /// GenerarPaqueteInstalacion, but there is no sError parameter. sArchivo carries the base
        /// name on success and either a code or the exception message on failure. Slots 5 and 6 are
        /// "-", slot 11 is S and slot 13 is empty.
        /// </summary>
        [WebMethod]
        public Boolean GenerarScriptInstalacion(string sSucursal, string sEstacion, ref string sArchivo)
        {
            try
            {
                //Se traen los datos de la cadena de conexion
                var sParametros = new string[15];

                if (!RegresarCadenaConexion(sArchivo, eTipoCadenaConexion.SinTipoBD, ref sParametros))
                {
                    return false;
                }

                var sRutaEjecutable = Server.MapPath(null);

                //Desencripta la contraseña de la tabla
                if (sParametros[3] != "")
                {
                    var cEncripcionLocal = new RENMEZO_CL_Encripcion_Local();
                    sParametros[3] = cEncripcionLocal.Desencriptar3DES(sParametros[3], out var bResultado);

                    if (!bResultado)
                    {
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                //Se obtiene el motor de la bd
                var sMotorBD = ObtenerTipoBD(sSucursal, false, out var sError);

                if (sMotorBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                //Aqui guarda los archivos de bitacora del SW
                var sRutaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);

                if (sRutaBitacora == "")
                {
                    sRutaBitacora = sRutaEjecutable;
                }

                //Archivos ftp
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);

                if (sRutaFTP == "")
                {
                    // A missing FTP folder reports 27971 in this method, where the two package
                    // methods report 0226.
                    sArchivo = "27971";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                // For branch "01" the base name is "RENMEZO_SQ_EstructuraBD_01_" plus the same
                // date and time digits as the package name. Slots 4 and 10 add .sql and .txt.
                sArchivo = "RENMEZO_SQ_EstructuraBD_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmssfff");

                sParametros[4] = sArchivo + ".sql";
                sParametros[5] = "-";
                sParametros[6] = "-";
                sParametros[7] = sRutaEjecutable.TrimEnd('\\');
                sParametros[8] = sRutaBitacora.TrimEnd('\\');
                sParametros[9] = sRutaFTP.TrimEnd('\\');
                sParametros[10] = sArchivo + ".txt";
                sParametros[11] = "S";
                sParametros[12] = "8.8";
                sParametros[13] = "";
                sParametros[14] = sMotorBD;


                if (!ValidarPermisosDirectorio(sRutaEjecutable, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sRutaEjecutable + "\\RetailOneExportadorDatos.exe"))
                {
                    //No se encuentra el archivo RetailOneExportadorDatos.exe, por favor revise que el archivo exista en la carpeta del servicio web
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                using (var cProcesoServicio = new Process())
                {
                    cProcesoServicio.StartInfo.RedirectStandardError = false;
                    cProcesoServicio.StartInfo.RedirectStandardOutput = false;
                    cProcesoServicio.StartInfo.FileName = sRutaEjecutable + "\\RetailOneExportadorDatos.exe";
                    cProcesoServicio.StartInfo.UseShellExecute = true;
                    cProcesoServicio.StartInfo.CreateNoWindow = false;

                    var sParametrosArchivo = "";

                    foreach (String sParametro in sParametros)
                    {
                        sParametrosArchivo += "\"" + sParametro + "\" ";
                    }

                    cProcesoServicio.StartInfo.Arguments = sParametrosArchivo;
                    cProcesoServicio.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Table-limited variant of GenerarScriptInstalacion: sTablas goes to slot 6 as one
        /// argument, and slot 11 is ST. Failures are again reported through sArchivo only. A false
        /// result from RegresarCadenaConexion returns without changing sArchivo.
        /// </summary>
        [WebMethod]
        public Boolean GenerarScriptInstalacionTablas(string sSucursal, string sTablas, ref string sArchivo)
        {
            var sError = "";

            try
            {
                //Se traen los datos de la cadena de conexion
                var sParametros = new string[15];

                if (!RegresarCadenaConexion(sError, eTipoCadenaConexion.SinTipoBD, ref sParametros))
                {
                    return false;
                }

                var sRutaEjecutable = Server.MapPath(null);

                //Desencripta la contraseña de la tabla
                if (sParametros[3] != "")
                {
                    var cEncripcionLocal = new RENMEZO_CL_Encripcion_Local();
                    sParametros[3] = cEncripcionLocal.Desencriptar3DES(sParametros[3], out var bResultado);

                    if (!bResultado)
                    {
                        sArchivo = "067";
                        GuardarError("Error al desencriptar contraseña de base de datos", sSucursal);
                        return false;
                    }
                }

                //Se obtiene el motor de la bd
                var sMotorBD = ObtenerTipoBD(sSucursal, false, out sError);

                if (sMotorBD == "")
                {
                    sArchivo = "27966";
                    GuardarError("Tipo de Base de Datos no encontrado", sSucursal);
                    return false;
                }

                //Aqui guarda los archivos de bitacora del SW
                var sRutaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacoraSW", false, out sError);

                if (sRutaBitacora == "")
                {
                    sRutaBitacora = sRutaEjecutable;
                }

                //Archivos ftp
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", false, out sError);

                if (sRutaFTP == "")
                {
                    sArchivo = "27971";
                    GuardarError("Ruta de archivos FTP no encontrada", sSucursal);
                    return false;
                }

                sArchivo = "RENMEZO_SQ_EstructuraBD_" + sSucursal + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("hhmmssfff");

                var arrTablas = sTablas.Split(',');

                sParametros[4] = sArchivo + ".sql";
                sParametros[5] = "-";
                sParametros[6] = sTablas;
                sParametros[7] = sRutaEjecutable.TrimEnd('\\');
                sParametros[8] = sRutaBitacora.TrimEnd('\\');
                sParametros[9] = sRutaFTP.TrimEnd('\\');
                sParametros[10] = sArchivo + ".txt";
                sParametros[11] = "ST";
                sParametros[12] = "8.8";
                sParametros[13] = "";
                sParametros[14] = sMotorBD;


                if (!ValidarPermisosDirectorio(sRutaEjecutable, sSucursal))
                {
                    sArchivo = "27967";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaBitacora, sSucursal))
                {
                    sArchivo = "27968";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!ValidarPermisosDirectorio(sRutaFTP, sSucursal))
                {
                    sArchivo = "27969";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                if (!File.Exists(sRutaEjecutable + "\\RetailOneExportadorDatos.exe"))
                {
                    //No se encuentra el archivo RetailOneExportadorDatos.exe, por favor revise que el archivo exista en la carpeta del servicio web
                    sArchivo = "27970";
                    GuardarError(sArchivo, sSucursal);
                    return false;
                }

                using (var cProcesoServicio = new Process())
                {
                    cProcesoServicio.StartInfo.RedirectStandardError = false;
                    cProcesoServicio.StartInfo.RedirectStandardOutput = false;
                    cProcesoServicio.StartInfo.FileName = sRutaEjecutable + "\\RetailOneExportadorDatos.exe";
                    cProcesoServicio.StartInfo.UseShellExecute = true;
                    cProcesoServicio.StartInfo.CreateNoWindow = false;

                    var sParametrosArchivo = "";

                    foreach (String sParametro in sParametros)
                    {
                        sParametrosArchivo += "\"" + sParametro + "\" ";
                    }

                    cProcesoServicio.StartInfo.Arguments = sParametrosArchivo;
                    cProcesoServicio.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                sArchivo = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Moves a file from the FTP folder into the Adjuntos subfolder of the branch's entry
        /// folder, replacing any file of the same name there. Each failure has its own code: 27971
        /// for no FTP folder, 27985 for a file missing from it, 27986 for no entry folder, and
        /// 27987 for a file not found after the move.
        /// </summary>
        [WebMethod]
        public Boolean MoverArchivoFTPEntrada(
            string sArchivo,
            string sSucursal,
            out string sError)
        {
            try
            {
                //Aqui deben de estar los archivos al exportar
                var sRutaFTP = ObtenerDirectorio(sSucursal, "ArchivosFTP", true, out sError);

                if (sRutaFTP == "")
                {
                    //No se ha especificado una ruta en el archivo de configuración
                    sError = "27971";
                    return false;
                }

                // Stripping the directory part keeps both the source and the target inside their
                // configured folders.
                sArchivo = Path.GetFileName(sArchivo);

                if (!File.Exists(sRutaFTP + "\\" + sArchivo))
                {
                    sError = "27985";
                    return false;
                }

                //Aqui direccionar y guardar los archivos a mover
                var sRuta = ObtenerDirectorio(sSucursal, "ArchivosEntradaSW", true, out sError);

                if (sRuta == "")
                {
                    sError = "27986";
                    return false;
                }

                // Concatenation turns the enum value into its name, so an entry folder C:\\Entrada
                // gives C:\\Entrada\\Adjuntos. The subfolder is created on first use.
                sRuta = sRuta + "\\" + eTipoArchivoEntrada.Adjuntos;

                if (!Directory.Exists(sRuta))
                {
                    Directory.CreateDirectory(sRuta);
                }


                // File.Move throws when the target already exists, so an older copy is deleted
                // first and the incoming file replaces it.
                if (File.Exists(sRuta + "\\" + sArchivo))
                {
                    File.Delete(sRuta + "\\" + sArchivo);
                }

                File.Move(sRutaFTP + "\\" + sArchivo, sRuta + "\\" + sArchivo);

                if (!File.Exists(sRuta + "\\" + sArchivo))
                {
                    sError = "27987";
                    return false;
                }

                // sError may still hold text from the second ObtenerDirectorio call, so it is
                // cleared before the success return.
                sError = "";

                return true;
            }
            catch (Exception ex)
            {
                // The exception message, not the full text, is returned here, while the log gets
                // the full text.
                sError = ex.Message;
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }
    }
}
