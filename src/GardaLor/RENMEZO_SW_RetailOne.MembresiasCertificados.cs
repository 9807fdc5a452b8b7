using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Web.Services;
using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Esta función permite crear una membresía.
        /// </summary>
        /// <param name="sMembresia">Código de la membresía.</param>
        /// <param name="sFechaCreacion">Fecha de creación de la membresía.</param>
        /// <param name="iHoraCreacion">Hora de creación de la membresía.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sFechaDesde">Fecha de vigencia inicial de la membresía.</param>
        /// <param name="sFechaHasta">Fecha de vigencia final de la membresía.</param>
        /// <param name="sCliente">Código del cliente.</param>
        /// <param name="sEsAlterno">Es alterno.</param>
        /// <param name="dSaldoPuntos">Total de puntos acumulados.</param>
        /// <param name="sEstatus">Estatus de la membresía.</param>
        /// <param name="sTarjetaPuntos">Código de la membresía impresa.</param>
        /// <param name="sMembresiaPrevia">Código de la membresía previa.</param>
        /// <param name="iUsuario">Código del usuario que carga el nuevo registro.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool CrearMembresia(string sMembresia, string sFechaCreacion, int iHoraCreacion, string sSucursal, string sFechaDesde, string sFechaHasta, string sCliente, string sEsAlterno, double dSaldoPuntos, string sEstatus, string sTarjetaPuntos, string sMembresiaPrevia, int iUsuario, out string sError)
        {
            #region Variables locales
            // Creates the membership row, its sync row and a bitácora row, then stores the
            // advanced control codes; all four writes share one transaction. Text fields checked
            // with IsNullOrEmpty reach the templates either as the bare word NULL or as an already
            // quoted literal with doubled quotes. Those placeholders must not be quoted again in
            // the templates. The dates are passed unquoted.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            DbCommand oComando;
            DbTransaction oTransaccion;
            // Both names append the same value from ObtenerBaseDatos to a fixed prefix, and they
            // reach query 318 as the fifth and sixth arguments. Each call overwrites sError, which
            // is cleared again at the top of the try block.
            string sBase = "@RENMEZO_DT_01" + ObtenerBaseDatos(out sError);
            string sDI_FLAG_HOMOLOGACION = "IDT" + ObtenerBaseDatos(out sError);
            string sCadenaConexion = "";
            string sCarpetaBitacora = "";
            string sCarpetaEntrada = "";
            string sCarpetaSalida = "";
            string sCodigoControl;
            string sCodigoControlBitacora = "";
            string sConsulta;
            #endregion
            
            try
            {
                //Limpiar la variable sError
                sError = "";
                //Obtenemos la cadena de conexión
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);


                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    // Any return false inside this block skips Commit. Disposing the connection
                    // then rolls back the uncommitted transaction, so none of the writes made
                    // through oSQL remain.
                    using (SqlConnection oConexionSQ = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexionSQ;
                        oConexionSQ.Open();
                        // The transaction must be attached to the command before the first
                        // execute. SqlCommand refuses to run on a connection with a pending local
                        // transaction unless its Transaction property is set.
                        oTransaccionSQ = oConexionSQ.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;
                        
                        //Regresamos el código de control actual.
                        if (!RegresarCodigoControl(eTablaCodigoControl.Membresia, out sCodigoControl, sSucursal, out sError)) { sError = "066\uF053: \uF053" + sError; return false; }

                        //Unimos los directorios para sincronización.
                        sCarpetaSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        // If any of the three folder lookups comes back empty, the call stops
                        // before the membership insert, so nothing has been written through oSQL
                        // yet. Each lookup overwrites sError, but only the emptiness of the paths
                        // decides.
                        sCarpetaEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sCarpetaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        //Validamos si los directorios no son vacíos.
                        if (string.IsNullOrEmpty(sCarpetaSalida) || string.IsNullOrEmpty(sCarpetaEntrada) || string.IsNullOrEmpty(sCarpetaBitacora)) { sError = "271008"; return false; }

                        //Insertamos el nuevo registro.
                        oSQL.CommandText = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta317(),
                            string.IsNullOrEmpty(sCodigoControl) ? "NULL" : "'" + sCodigoControl + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            EscaparComillas(sFechaCreacion),
                            string.IsNullOrEmpty(sSucursal) ? "NULL" : "'" + EscaparComillas(sSucursal) + "'",
                            EscaparComillas(sFechaDesde),
                            EscaparComillas(sFechaHasta),
                            string.IsNullOrEmpty(sCliente) ? "NULL" : "'" + EscaparComillas(sCliente) + "'",
                            string.IsNullOrEmpty(sEsAlterno) ? "NULL" : "'" + EscaparComillas(sEsAlterno) + "'",
                            dSaldoPuntos,
                            string.IsNullOrEmpty(sEstatus) ? "NULL" : "'" + EscaparComillas(sEstatus) + "'",
                            string.IsNullOrEmpty(sTarjetaPuntos) ? "NULL" : "'" + EscaparComillas(sTarjetaPuntos) + "'",
                            string.IsNullOrEmpty(sMembresiaPrevia) ? "NULL" : "'" + EscaparComillas(sMembresiaPrevia) + "'");

                        // The statement is passed to GuardarError before it runs. The dates are
                        // formatted here without EscaparComillas, so the recorded text matches the
                        // executed command only while the dates contain no single quote.
                        GuardarError(string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta317(),
                            string.IsNullOrEmpty(sCodigoControl) ? "NULL" : "'" + sCodigoControl + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            sFechaCreacion,
                            string.IsNullOrEmpty(sSucursal) ? "NULL" : "'" + EscaparComillas(sSucursal) + "'",
                            sFechaDesde,
                            sFechaHasta,
                            string.IsNullOrEmpty(sCliente) ? "NULL" : "'" + EscaparComillas(sCliente) + "'",
                            string.IsNullOrEmpty(sEsAlterno) ? "NULL" : "'" + EscaparComillas(sEsAlterno) + "'",
                            dSaldoPuntos,
                            string.IsNullOrEmpty(sEstatus) ? "NULL" : "'" + EscaparComillas(sEstatus) + "'",
                            string.IsNullOrEmpty(sTarjetaPuntos) ? "NULL" : "'" + EscaparComillas(sTarjetaPuntos) + "'",
                            string.IsNullOrEmpty(sMembresiaPrevia) ? "NULL" : "'" + EscaparComillas(sMembresiaPrevia) + "'"));
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: CrearMembresia, Objetivo: Insertar membresía ", sSucursal, out sError)) { return false; }

                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta318(), 
                            sCodigoControl,
                            sCarpetaSalida,
                            sCarpetaBitacora,
                            sCarpetaEntrada,
                            sBase,
                            sDI_FLAG_HOMOLOGACION);

                        //Obtenemos el siguiente código de control.
                        if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError)) { return false; }

                        //Insertamos el nuevo registro en la tabla sincronizadora.
                        oSQL.CommandText = sConsulta;
                        // sConsulta was formatted while sCodigoControl still held the code used by
                        // the membership insert. RegresarCodigoControlSiguiente has since replaced
                        // that variable, so this sync row carries the inserted code. Moving the
                        // format below that call would record the next code instead.
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: CrearMembresia, Objetivo: Sincronizar membresía ", sSucursal, out sError)) { return false; }

                        if (!RegresarCodigoControl(eTablaCodigoControl.BitacoraPuntos, out sCodigoControlBitacora, sSucursal, out sError)) { return false; }
                        
                        // The bitácora row takes its own code from the BitacoraPuntos sequence.
                        // Apart from code, membership, date, hour and user, its values are fixed:
                        // the already quoted literal 'AL', a bare NULL and four zeros.
                        oSQL.CommandText = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta320(),
                            string.IsNullOrEmpty(sCodigoControlBitacora) ? "NULL" : "'" + sCodigoControlBitacora + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            EscaparComillas(sFechaCreacion),
                            iHoraCreacion,
                            "'AL'",
                            "NULL",
                            0,
                            0,
                            0,
                            0,
                            iUsuario);

                        // Same recording step for the bitácora insert, again with the date
                        // formatted without EscaparComillas.
                        GuardarError(string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta320(),
                            string.IsNullOrEmpty(sCodigoControlBitacora) ? "NULL" : "'" + sCodigoControlBitacora + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            sFechaCreacion,
                            iHoraCreacion,
                            "'AL'",
                            "NULL",
                            0,
                            0,
                            0,
                            0,
                            iUsuario));

                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: CrearMembresia, Objetivo: Insertar bitácora de puntos ", sSucursal, out sError)) { return false; }

                        if (!RegresarCodigoControlSiguiente(sCodigoControlBitacora, out sCodigoControlBitacora, sSucursal, out sError)) { return false; }
                        
                        // Both variables now hold the advanced codes, not the ones written above.
                        // Query 319 therefore receives the next membership code and the next
                        // bitácora code. It runs in the same transaction as the inserts, so an
                        // earlier failure leaves whatever it updates untouched.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta319(), sCodigoControl, sCodigoControlBitacora);
                        oSQL.CommandText = sConsulta;
                        
                        GuardarError(sConsulta);

                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: CrearMembresia, Objetivo: Actualizar codigos de control ", sSucursal, out sError)) { return false; }

                        //Confirmamos la transacción.
                        oTransaccionSQ.Commit();

                        //Cerramos la conexion.
                        oConexionSQ.Close();
                    }
                }
                else
                {
                    // This branch gets its connection from the provider factory, which needs the
                    // System.Data.Odbc invariant name registered. GetFactory throws otherwise, and
                    // the call returns false.
                    DbProviderFactory fabrica = DbProviderFactories.GetFactory("System.Data.Odbc");
                    using (DbConnection oConexion = fabrica.CreateConnection())
                    {
                        oConexion.ConnectionString = sCadenaConexion;
                        oConexion.Open();
                        oComando = oConexion.CreateCommand();

                        //Inicializamos nuestra transacción.
                        oTransaccion = oConexion.BeginTransaction();
                        oComando.Transaction = oTransaccion;

                        //Regresamos el código de control actual.
                        if (!RegresarCodigoControl(eTablaCodigoControl.Membresia, out sCodigoControl, sSucursal, out sError)) { sError = "066\uF053: \uF053" + sError; return false; }

                        //Unimos los directorios para sincronización.
                        sCarpetaSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        sCarpetaEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sCarpetaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        //Validamos si los directorios no son vacíos.
                        if (string.IsNullOrEmpty(sCarpetaSalida) || string.IsNullOrEmpty(sCarpetaEntrada) || string.IsNullOrEmpty(sCarpetaBitacora)) { sError = "271008"; return false; }

                        //Insertamos el nuevo registro.
                        oComando.CommandText = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta317(),
                            string.IsNullOrEmpty(sCodigoControl) ? "NULL" : "'" + sCodigoControl + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            EscaparComillas(sFechaCreacion),
                            string.IsNullOrEmpty(sSucursal) ? "NULL" : "'" + EscaparComillas(sSucursal) + "'",
                            EscaparComillas(sFechaDesde),
                            EscaparComillas(sFechaHasta),
                            string.IsNullOrEmpty(sCliente) ? "NULL" : "'" + EscaparComillas(sCliente) + "'",
                            string.IsNullOrEmpty(sEsAlterno) ? "NULL" : "'" + EscaparComillas(sEsAlterno) + "'",
                            dSaldoPuntos,
                            string.IsNullOrEmpty(sEstatus) ? "NULL" : "'" + EscaparComillas(sEstatus) + "'",
                            string.IsNullOrEmpty(sTarjetaPuntos) ? "NULL" : "'" + EscaparComillas(sTarjetaPuntos) + "'",
                            string.IsNullOrEmpty(sMembresiaPrevia) ? "NULL" : "'" + EscaparComillas(sMembresiaPrevia) + "'");
                        // Here a failing statement throws instead of returning false as
                        // EjecutarComando does. The catch blocks turn it into a false return, and
                        // the disposed connection rolls back the transaction.
                        oComando.ExecuteNonQuery();

                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta318(), 
                            sCodigoControl, 
                            sCarpetaSalida,
                            sCarpetaBitacora,
                            sCarpetaEntrada,
                            sBase, 
                            sDI_FLAG_HOMOLOGACION);

                        //Obtenemos el siguiente código de control.
                        if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError)) { return false; }

                        //Insertamos el nuevo registro en la tabla sincronizadora.
                        oComando.CommandText = sConsulta;
                        // As in the SQL Server branch, sConsulta was built with the code used by
                        // the insert above, before sCodigoControl was advanced.
                        oComando.ExecuteNonQuery();

                        if (!RegresarCodigoControl(eTablaCodigoControl.BitacoraPuntos, out sCodigoControlBitacora, sSucursal, out sError)) { return false; }
                        
                        oComando.CommandText = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta320(),
                            string.IsNullOrEmpty(sCodigoControlBitacora) ? "NULL" : "'" + sCodigoControlBitacora + "'",
                            string.IsNullOrEmpty(sMembresia) ? "NULL" : "'" + EscaparComillas(sMembresia) + "'",
                            EscaparComillas(sFechaCreacion),
                            iHoraCreacion,
                            "'AL'",
                            "NULL",
                            0,
                            0,
                            0,
                            0,
                            iUsuario);
                        oComando.ExecuteNonQuery();

                        if (!RegresarCodigoControlSiguiente(sCodigoControlBitacora, out sCodigoControlBitacora, sSucursal, out sError)) { return false; }
                        
                        // As in the SQL Server branch, both codes have already been advanced, so
                        // query 319 gets the next membership and bitácora codes.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta319(), sCodigoControl, sCodigoControlBitacora);
                        oComando.CommandText = sConsulta;
                        oComando.ExecuteNonQuery();

                        //Confirmamos la transacción.
                        oTransaccion.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }

                //Todo se ejecutó exitosamente.
                return true;
            }
            catch (SqlException exSQL)
            {
                // SqlException must come before the general catch, because C# rejects a specific
                // catch placed after one that already covers it. Both record the full exception
                // text, stack trace included, in sError and through GuardarError.
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                // Clearing these locals does not dispose the command or the transaction; only the
                // connection is disposed, by its using block.
                oTransaccionSQ = null;
            }
        }
        
        /// <summary>
        /// Esta función actualiza los datos estáticos de una membresía en Retail One.
        /// </summary>
        /// <param name="sCodigoControl">Código de control de la tabla.</param>
        /// <param name="sSentenciaActualizacion">Sentencia de actualización de los datos estáticos de la membresía.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool ActualizarMembresia(string sCodigoControl, string sSentenciaActualizacion, string sSucursal, out string sError)
        {
            #region Variables locales
            // Runs a caller-supplied update statement, then adds a sync row for sCodigoControl
            // through query 246, both in one transaction. Unlike CrearMembresia, the control code
            // comes from the caller and no sequence is read or advanced.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            OdbcCommand oHANA;
            OdbcTransaction oTransaccion = null;
            string sBase = "@RENMEZO_DT_01" + ObtenerBaseDatos(out sError);
            string sDI_FLAG_HOMOLOGACION = "IDT" + ObtenerBaseDatos(out sError);
            string sCadenaConexion;
            string sCarpetaBitacora;
            string sCarpetaEntrada;
            string sCarpetaSalida;
            string sConsulta;
            #endregion
            
            try
            {
                //Limpiar la variable sError.
                sError = "";
                
                //Obtenemos la cadena de conexión.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexion;
                        oConexion.Open();
                        oTransaccionSQ = oConexion.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;

                        //Unimos los directorios para sincronización.
                        sCarpetaSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        sCarpetaEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sCarpetaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        //Validamos si los directorios no son vacíos.
                        if (string.IsNullOrEmpty(sCarpetaSalida) || string.IsNullOrEmpty(sCarpetaEntrada) || string.IsNullOrEmpty(sCarpetaBitacora)) { sError = "271008"; return false; }

                        //Actualizamos los datos de la membresía
                        oSQL.CommandText = sSentenciaActualizacion;
                        // On this branch the statement runs exactly as received, so it must
                        // already be valid for SQL Server.
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarMembresia, Objetivo: Actualizar membresía ", sSucursal, out sError)) { return false; }
                        
                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta246(),
                            sCodigoControl,
                            sCarpetaSalida,
                            sCarpetaBitacora,
                            sCarpetaEntrada,
                            sBase,
                            sDI_FLAG_HOMOLOGACION);

                        //Insertamos el nuevo registro en la tabla sincronizadora.
                        oSQL.CommandText = sConsulta;
                        // Query 246 takes the same argument layout as query 318 in CrearMembresia:
                        // code, output, bitácora and input folders, then the two names built from
                        // ObtenerBaseDatos.
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarMembresia, Objetivo: Sincronizar membresía ", sSucursal, out sError)) { return false; }
                        
                        //Confirmamos la transacción.
                        oTransaccionSQ.Commit();

                        //Cerramos la conexión.
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadenaConexion))
                    {
                        oHANA = new OdbcCommand();
                        oHANA.Connection = oConexion;
                        oConexion.Open();
                        oTransaccion = oConexion.BeginTransaction();
                        oHANA.Transaction = oTransaccion;
                        
                        //Unimos los directorios para sincronización.
                        sCarpetaSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                        sCarpetaEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                        sCarpetaBitacora = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                        //Validamos si los directorios no son vacíos.
                        if (string.IsNullOrEmpty(sCarpetaSalida) || string.IsNullOrEmpty(sCarpetaEntrada) || string.IsNullOrEmpty(sCarpetaBitacora)) { sError = "271008"; return false; }

                        // Every [ and ] becomes a double quote, so SQL Server bracket identifiers
                        // run as quoted identifiers over ODBC; for example, [OCRD] becomes "OCRD".
                        // Brackets inside string literals are replaced too. A null statement
                        // throws here, which ends in a false return.
                        sSentenciaActualizacion = sSentenciaActualizacion.Replace("[", "\"").Replace("]", "\"");
                        //Actualizamos los datos de la membresía.
                        oHANA.CommandText = sSentenciaActualizacion;
                        if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarMembresia, Objetivo: Actualizar membresía ", sSucursal, out sError)) { return false; }

                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta246(),
                            sCodigoControl,
                            sCarpetaSalida,
                            sCarpetaBitacora,
                            sCarpetaEntrada,
                            sBase,
                            sDI_FLAG_HOMOLOGACION);

                        //Insertamos el nuevo registro en la tabla sincronizadora.
                        oHANA.CommandText = sConsulta;
                        if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarMembresia, Objetivo: Sincronizar membresía ", sSucursal, out sError)) { return false; }
                        
                        //Confirmamos la transacción.
                        oTransaccion.Commit();

                        //Cerramos la conexión.
                        oConexion.Close();
                    }
                }
                
                //Todo se ejecutó exitosamente.
                return true;
            }
            catch (SqlException exSQL)
            {
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                oTransaccionSQ = null;
            }
        }

        /// <summary>
        /// Actualiza los datos del servidor central.
        /// </summary>
        /// <param name="sConsultasEncriptadas">Conjunto de consultas para actualizar el servidor central.</param>
        /// <param name="sTipoAfectacion">Especifica la tabla afectada por la consulta.</param>
		/// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool ActualizarDatosServidorCentral(string[] sConsultasEncriptadas, string sTipoAfectacion, string sSucursal, out string sError)
        {
            // Runs a batch of 3DES-encrypted statements as one unit, decrypting each one just
            // before it executes.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            OdbcCommand oHANA;
            OdbcTransaction oTransaccion = null;
            string sCadenaConexion;
            GardaLor.Clases.RENMEZO_CL_Encripcion_Local desencriptar;
            bool validacion;

            try
            {
                //Limpiar la variable sError.
                sError = "";
                // One decryptor instance serves every statement in the batch.
                desencriptar = new Clases.RENMEZO_CL_Encripcion_Local();

                //Obtenemos la cadena de conexión.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexion;
                        oConexion.Open();
                        oTransaccionSQ = oConexion.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;

                        // Statements run in array order inside one transaction. A decryption
                        // failure or a failed statement returns before Commit, and disposing the
                        // connection rolls back everything already run in the batch. An empty
                        // array commits an empty transaction and returns true. A null array throws
                        // and returns false.
                        foreach (string sConsultaEncriptada in sConsultasEncriptadas)
                        {
                            oSQL.CommandText = desencriptar.Desencriptar3DES(sConsultaEncriptada, out validacion);
                            // Desencriptar3DES reports failure through validacion rather than an
                            // exception, so the command text assigned above is dropped without
                            // running.
                            if (!validacion) { sError = "3745"; return false; }
                            if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosServidorCentral, Objetivo: Actualizar registro ", sSucursal, out sError)) { return false; }
                        }
                        
                        oTransaccionSQ.Commit();
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadenaConexion))
                    {
                        oHANA = new OdbcCommand();
                        oHANA.Connection = oConexion;
                        oConexion.Open();
                        oTransaccion = oConexion.BeginTransaction();
                        oHANA.Transaction = oTransaccion;

                        // Same all-or-nothing rule as the SQL Server branch: any failure returns
                        // before Commit and the disposed connection rolls back the batch.
                        foreach (string sConsultaEncriptada in sConsultasEncriptadas)
                        {
                            oHANA.CommandText = desencriptar.Desencriptar3DES(sConsultaEncriptada, out validacion);
                            if (!validacion) { sError = "3745"; return false; }
                            if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosServidorCentral, Objetivo: Actualizar registro ", sSucursal, out sError)) { return false; }
                        }
                        
                        oTransaccion.Commit();
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException exSQL)
            {
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                oTransaccionSQ = null;
                desencriptar = null;
            }
        }

        /// <summary>
        /// Esta función permite insertar un certificado de regalo en Retail One.
        /// </summary>
        /// <param name="sConsultaCertificado">Sentencia SQL que permite insertar el certificado de regalo en Retail One.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool ActualizarDatosCertificadoRegalo(string sConsultaCertificado, string sSucursal, out string sError)
        {
            // Inserts a gift certificate from a caller-supplied statement. The two leading NULL
            // values are filled with the current CertificadoRegalo control code, and query 247
            // then stores the advanced code.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            OdbcCommand oHANA;
            OdbcTransaction oTransaccion = null;
            string sCadenaConexion;
            string sCodigoControl;
            string sConsulta;

            try
            {
                //Limpiar la variable sError.
                sError = "";

                //Obtenemos la cadena de conexión.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexion;
                        oConexion.Open();
                        oTransaccionSQ = oConexion.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;

                        //Regresamos el código de control actual.
                        if (!RegresarCodigoControl(eTablaCodigoControl.CertificadoRegalo, out sCodigoControl, sSucursal, out sError)) { return false; }
                        // Every occurrence of the exact text "(NULL, NULL, " is replaced with the
                        // current control code twice. For example, "VALUES (NULL, NULL, 'A', 5)"
                        // with code 000123 becomes "VALUES ('000123', '000123', 'A', 5)". A
                        // statement with other spacing or casing runs unchanged, and a multi-row
                        // statement gets the same code in every row. A null statement throws here,
                        // and the call returns false.
                        oSQL.CommandText = sConsultaCertificado.Replace("(NULL, NULL, ", "('" + sCodigoControl + "', '" + sCodigoControl + "', ");
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosCertificadoRegalo, Objetivo: Insertar certificado ", sSucursal, out sError)) { return false; }
                        // The code is advanced only after the insert succeeds. Query 247 then
                        // stores the advanced value in the same transaction, so a failed insert
                        // leaves the stored code where it was.
                        if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError)) { return false; }

                        //Actualizamos los códigos de control.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta247(), sCodigoControl);
                        oSQL.CommandText = sConsulta;
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosCertificadoRegalo, Objetivo: Actualizar codigos de control ", sSucursal, out sError)) { return false; }
                        
                        //Confirmamos la transacción.
                        oTransaccionSQ.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadenaConexion))
                    {
                        oHANA = new OdbcCommand();
                        oHANA.Connection = oConexion;
                        oConexion.Open();
                        oTransaccion = oConexion.BeginTransaction();
                        oHANA.Transaction = oTransaccion;

                        //Regresamos el código de control actual.
                        if (!RegresarCodigoControl(eTablaCodigoControl.CertificadoRegalo, out sCodigoControl, sSucursal, out sError)) { return false; }
                        // Same replacement of "(NULL, NULL, " as the SQL Server branch, with the
                        // same exact-text rule.
                        oHANA.CommandText = sConsultaCertificado.Replace("(NULL, NULL, ", "('" + sCodigoControl + "', '" + sCodigoControl + "', ");
                        if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosCertificadoRegalo, Objetivo: Insertar certificado ", sSucursal, out sError)) { return false; }
                        if (!RegresarCodigoControlSiguiente(sCodigoControl, out sCodigoControl, sSucursal, out sError)) { return false; }

                        //Actualizamos los códigos de control.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta247(), sCodigoControl);
                        oHANA.CommandText = sConsulta;
                        if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosCertificadoRegalo, Objetivo: Actualizar codigos de control ", sSucursal, out sError)) { return false; }
                        
                        //Confirmamos la transacción.
                        oTransaccion.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException exSQL)
            {
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                oTransaccionSQ = null;
            }
        }

        /// <summary>
        /// Esta función permite actualizar el saldo de un certificado de regalo en Retail One.
        /// </summary>
        /// <param name="oDatosCertificado">Conjunto de datos compuesto de los certificados de regalo a actualizar.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool ActualizarSaldoCertificadoRegalo(DataSet oDatosCertificado, string sSucursal, out string sError)
        {
            // Applies every redemption row through query 248 in one transaction, committing only
            // after all rows succeed.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            OdbcCommand oHANA;
            OdbcTransaction oTransaccion = null;
            string sCadenaConexion;
            string sConsulta;
            double dMontoConsumido;

            try
            {
                //Limpiar la variable sError.
                sError = "";

                //Obtenemos la cadena de conexión.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexion;
                        oConexion.Open();
                        oTransaccionSQ = oConexion.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;

                        // The DataSet must contain a table named "RedimirCertificado" with columns
                        // "Monto" and "Certificado". A missing table makes Tables return null and
                        // the foreach throws; a missing column throws on the indexer. Either case
                        // ends in a false return with nothing committed. All rows share one
                        // transaction, so one failing row undoes the rest, and zero rows commit
                        // nothing.
                        foreach (DataRow DatoActualizarSaldoCertificado in oDatosCertificado.Tables["RedimirCertificado"].Rows)
                        {
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta248();
                            dMontoConsumido = Convert.ToDouble(DatoActualizarSaldoCertificado["Monto"]);
                            // InvariantCulture keeps a dot as the decimal separator whatever the
                            // server culture, so 12.5 is written as "12.5" and never "12,5". The
                            // certificate code gets its single quotes doubled inline, as
                            // EscaparComillas would do. A DBNull code becomes an empty string
                            // rather than null.
                            sConsulta = string.Format(sConsulta, dMontoConsumido.ToString(System.Globalization.CultureInfo.InvariantCulture), DatoActualizarSaldoCertificado["Certificado"].ToString().Replace("'", "''"));
                            oSQL.CommandText = sConsulta;
                            if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarSaldoCertificadoRegalo, Objetivo: Actualizar saldo de certificado ", sSucursal, out sError)) { return false; }
                        }

                        //Confirmamos la transacción.
                        oTransaccionSQ.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadenaConexion))
                    {
                        oHANA = new OdbcCommand();
                        oHANA.Connection = oConexion;
                        oConexion.Open();
                        oTransaccion = oConexion.BeginTransaction();
                        oHANA.Transaction = oTransaccion;
                        
                        foreach (DataRow DatoActualizarSaldoCertificado in oDatosCertificado.Tables["RedimirCertificado"].Rows)
                        {
                            sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta248();

                            dMontoConsumido = Convert.ToDouble(DatoActualizarSaldoCertificado["Monto"]);
                            // Same formatting rules as the SQL Server branch: invariant decimal
                            // point for the amount and doubled quotes for the certificate code.
                            sConsulta = string.Format(sConsulta, dMontoConsumido.ToString(System.Globalization.CultureInfo.InvariantCulture), DatoActualizarSaldoCertificado["Certificado"].ToString().Replace("'", "''"));
                            oHANA.CommandText = sConsulta;
                            if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarSaldoCertificadoRegalo, Objetivo: Actualizar saldo de certificado ", sSucursal, out sError)) { return false; }
                        }
                        
                        //Confirmamos la transacción.
                        oTransaccion.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException exSQL)
            {
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                oTransaccionSQ = null;
            }
        }

        /// <summary>
        /// Esta función permite actualizar el estatus de un vale de descuento en Retail One.
        /// </summary>
        /// <param name="sFolioVale">Folio del vale de descuento.</param>
        /// <param name="sFolioAplica">Folio de aplicación del vale de descuento.</param>
        /// <param name="sFechaAplica">Fecha de aplicación del vale de descuento.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Retorna un valor booleano que indica si la función se ejecutó correctamente (True) o no (False).</returns>
        [WebMethod]
        public bool ActualizarEstatusValeDescuento(string sFolioVale, string sFolioAplica, string sFechaAplica, string sSucursal, out string sError)
        {
            // Updates one discount voucher through query 295 and commits only if that single
            // statement succeeds.
            SqlCommand oSQL = null;
            SqlTransaction oTransaccionSQ = null;
            OdbcCommand oHANA;
            OdbcTransaction oTransaccion = null;
            string sCadenaConexion;
            string sConsulta;

            try
            {
                //Limpiar la variable sError.
                sError = "";

                //Obtenemos la cadena de conexión.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                //Validamos si nuestra BD es SQL SERVER.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection oConexion = new SqlConnection(sCadenaConexion))
                    {
                        oSQL = new SqlCommand();
                        oSQL.Connection = oConexion;
                        oConexion.Open();
                        oTransaccionSQ = oConexion.BeginTransaction();
                        oSQL.Transaction = oTransaccionSQ;

                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta295(), EscaparComillas(sFolioAplica), EscaparComillas(sFechaAplica), EscaparComillas(sFolioVale));
                        // The arguments are not in parameter order. Placeholder {0} takes
                        // sFolioAplica, {1} takes sFechaAplica and {2} takes sFolioVale, which
                        // must match the order query 295 expects.
                        oSQL.CommandText = sConsulta;
                        if (!EjecutarComando(ref oSQL, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarEstatusValeDescuento, Objetivo: Actualizar estatus del vale de descuento ", sSucursal, out sError)) { return false; }

                        //Confirmamos la transacción.
                        oTransaccionSQ.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }
                else
                {
                    using (OdbcConnection oConexion = new OdbcConnection(sCadenaConexion))
                    {
                        oHANA = new OdbcCommand();
                        oHANA.Connection = oConexion;
                        oConexion.Open();
                        oTransaccion = oConexion.BeginTransaction();
                        oHANA.Transaction = oTransaccion;

                        //Armamos la consulta.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta295(), EscaparComillas(sFolioAplica), EscaparComillas(sFechaAplica), EscaparComillas(sFolioVale));
                        // Same argument order as the SQL Server branch: applied folio, applied
                        // date, then the voucher folio.
                        oHANA.CommandText = sConsulta;
                        if (!EjecutarComandoHANA(ref oHANA, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarEstatusValeDescuento, Objetivo: Actualizar estatus del vale de descuento ", sSucursal, out sError)) { return false; }

                        //Confirmamos la transacción.
                        oTransaccion.Commit();

                        //Cerramos la conexion.
                        oConexion.Close();
                    }
                }

                return true;
            }
            catch (SqlException exSQL)
            {
                sError = exSQL.ToString();
                GuardarError(exSQL.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally
            {
                //Liberamos memoria.
                oSQL = null;
                oTransaccionSQ = null;
            }
        }
        
        /// <summary>
        /// Esta función regresa el saldo de una membresía de Retail One dependiendo de sus parámetros.
        /// </summary>
        /// <param name="sCodigoMembresia">Código de la membresía.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <param name="sTraduccionActiva">Traducción activa</param>
        /// <param name="sTraduccionInactiva">Traducción inactiva</param>
        /// <param name="sTraduccionBloqueada">Traducción bloqueada</param>
        /// <param name="sTraduccionDesconocido">Traducción desconocida</param>
        /// <returns>Devuelve un conjunto de datos con el resultado de la consulta.</returns>
        [WebMethod]
        public DataSet RecuperarSaldoMembresía(string sCodigoMembresia, string sSucursal, out string sError, string sTraduccionActiva, string sTraduccionInactiva, string sTraduccionBloqueada, string sTraduccionDesconocido)
        {
            try
            {
                // The four translation strings go to the query builder, not to string.Format; only
                // the escaped membership code fills the placeholder.
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta249(sTraduccionActiva, sTraduccionInactiva, sTraduccionBloqueada, sTraduccionDesconocido), EscaparComillas(sCodigoMembresia));
                // Disposing a DataSet does not clear its tables, so the caller still receives the
                // rows after the using block ends. A null result from RegresarResultado is
                // returned as null, because using skips Dispose on null.
                using (DataSet dsDatos = RegresarResultado(sConsulta, "Saldo", sSucursal, out sError))
                {
                    return dsDatos;
                }
            }
            catch (SqlException exSQL)
            {
                GuardarError(exSQL.ToString(), sSucursal);
                sError = exSQL.ToString();
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Esta función regresa el saldo de un certificado de regalo de Retail One dependiendo de sus parámetros.
        /// </summary>
        /// <param name="sCodigoCertificado">Código del certificado.</param>
        /// <param name="sSucursal">Código de la sucursal.</param>
        /// <param name="sError">Retorna la descripción del error ocurrido al ejecutar la función.</param>
        /// <returns>Devuelve un conjunto de datos con el resultado de la consulta.</returns>
        [WebMethod]
        public DataSet RecuperarSaldoCertificadoRegalo(string sCodigoCertificado, string sSucursal, out string sError)
        {
            try
            {
                string sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta250(), EscaparComillas(sCodigoCertificado));
                // As in RecuperarSaldoMembresía, the disposed DataSet keeps its rows, and a null
                // result passes through unchanged.
                using (DataSet dsDatos = RegresarResultado(sConsulta, "Saldo", sSucursal, out sError))
                {
                    return dsDatos;
                }
            }
            catch (SqlException exSQL)
            {
                GuardarError(exSQL.ToString(), sSucursal);
                sError = exSQL.ToString();
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return null;
            }
        }

        /// <summary>
        /// Duplica las comillas simples de un valor para incluirlo de forma segura en una sentencia SQL.
        /// </summary>
        /// <param name="sValor">Valor a escapar.</param>
        /// <returns>El valor con las comillas simples duplicadas, o null si el valor es null.</returns>
        private static string EscaparComillas(string sValor)
        {
            // Null stays null and empty stays empty; each single quote is doubled, so it's becomes
            // it''s. A null result formatted into a template appears as an empty string.
            return sValor == null ? null : sValor.Replace("'", "''");
        }
    }
}
