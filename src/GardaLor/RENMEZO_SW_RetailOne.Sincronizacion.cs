using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Data;
using System.Web.Services;
using System.Linq;
using System.Xml;
using System.Data.SqlClient;
using System.Data.Odbc;
using AltaTix;

namespace GardaLor

{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region "SINCRONIZACIÓN BORRADOR A TABLAS FINALES"

        #region "MÉTODOS PRIVADOS"

        /// <summary>
        /// Método | Actualiza los datos para la venta en HANA
        /// </summary>
        /// <param name="oComandoHANA">Interacción con la conexión en curso</param>
        /// <param name="sFolio">Identificador o número de venta</param>
        /// <param name="oAfectacionesCodigoControl">Lista de afectaciones de tablas con código de control</param>
        /// <param name="oAfectacionesSimples">Lista de afectaciones de tablas sin código de control</param>
        /// <param name="sSucursal">Código de sucursal</param>
        /// <param name="sError">Mensaje de error desplegado</param>
        /// <returns>Operación exitosa o fallida</returns>
        public bool ActualizarBorradorVentaHANA(ref OdbcCommand oComandoHANA, string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string  sSucursal, out string sError)
        {
            // Runs in three fixed phases on the caller's command: first the plain statements, then
            // each control-coded draft statement, then one control-code update per final table.
            // Each phase stops at the first failure and returns false with the callee's sError.
            // Nothing here commits or rolls back, so whoever owns the transaction on oComandoHANA
            // must undo any partial work.
            string sCodigoControlVentaDetalle = string.Empty;
            string sCodigoControlPermisoRemision = string.Empty;
            string sCodigoControlParteCorte = string.Empty;
            string sCodigoControlAutorizacion = string.Empty;
            string sCodigoControlRetencionImpu = string.Empty;
            string sCodigoControlVentaGastos = string.Empty;
            string sCodigoControlCobranzaDetalle = string.Empty;
            string sCodigoControlSinProducto = string.Empty;
            string sCodigoControlFactura = string.Empty;

            // The plain statements run before any control-coded one, so a failure there ends the
            // call before any draft statement runs.
            try
            {
                // Establece el parametro de salida en vacio
                sError = string.Empty;

                // Ejecuta el comando sin temporales
                if (!EjecutarComandoTransaccionHANA(oAfectacionesSimples.ToArray(), ref oComandoHANA, "SincronizarBorradorVentaSQL", sSucursal, out sError))
                {
                    return false;
                }

                // Ejecuta los temporales
                foreach (string[] oAfectacion in oAfectacionesCodigoControl)
                {
                    // Solo ejecuta los temporales
                    if (string.IsNullOrEmpty(oAfectacion[1]) == false)
                    {
                        // Verifica la tabla a ejecutar
                        switch (oAfectacion[0])
                        {
                            // Each entry is read as [table name, statement]. An entry with fewer
                            // than two elements throws and ends in the catch. Entries with an
                            // empty statement, and table names not listed here, are skipped
                            // without error.
                            case "@RENMEZO_01VENTADETALLE"://Venta Detalle
                                // Each table has its own accumulator passed by ref, so several
                                // entries for the same table all feed one variable.
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlVentaDetalle, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01PERMIREMSOLI"://Venta PermiRemiSoli
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlPermisoRemision, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01PARCORTEFERRE"://Venta ParCorte
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlParteCorte, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01LOGAUTORIZA"://Venta LogAutoriza
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlAutorizacion, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01VENTAGASTOSAD"://Venta Gastos
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlVentaGastos, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01VENDETSINPRO"://Venta DetSinPro
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlSinProducto, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01COBRANZADET"://Venta CobrDet
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlCobranzaDetalle, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01VENTARETENIMP"://Venta RetenImp
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlRetencionImpu, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01FACTURA"://Venta Factura
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlFactura, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                        }
                    }
                }

                // Actualiza los códigos de control en sus tablas finales
                // Actualiza los códigos de control de la tabla VentaDetalle
                if (string.IsNullOrEmpty(sCodigoControlVentaDetalle) == false)
                {
                    // These updates run in this fixed order whatever the order of the input list.
                    // A table whose accumulator is still empty after the loop gets no update.
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlVentaDetalle, "@RENMEZO_01VENTADETALLE", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla PermisoRemision
                if (string.IsNullOrEmpty(sCodigoControlPermisoRemision) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlPermisoRemision, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla VentaRetencionImpuesto
                if (string.IsNullOrEmpty(sCodigoControlRetencionImpu) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlRetencionImpu, "@RENMEZO_01VENTARETENIMP", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla VentaParteCorte
                if (string.IsNullOrEmpty(sCodigoControlParteCorte) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlParteCorte, "@RENMEZO_01PARCORTEFERRE", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla VentaAutorizacion
                if (string.IsNullOrEmpty(sCodigoControlAutorizacion) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlAutorizacion, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla Ingreso Gasto
                if (string.IsNullOrEmpty(sCodigoControlVentaGastos) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlVentaGastos, "@RENMEZO_01VENTAGASTOSAD", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla VentaCobranzaDetalle
                if (string.IsNullOrEmpty(sCodigoControlCobranzaDetalle) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlCobranzaDetalle, "@RENMEZO_01COBRANZADET", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla VentaDetalleSinProducto
                if (string.IsNullOrEmpty(sCodigoControlSinProducto) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlSinProducto, "@RENMEZO_01VENDETSINPRO", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla Factura
                if (string.IsNullOrEmpty(sCodigoControlFactura) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlFactura, "@RENMEZO_01FACTURA", sSucursal, out sError) == false) return false;
                }

                // Todo se realizó correctamente
                return true;
            }
            catch (Exception oException)
            {
                // Guarda el error
                this.GuardarError(oException + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                // The full exception text, stack trace included, goes back to the caller as well
                // as to the error log.
                sError = oException.ToString();
                return false;
            }
        }

        /// <summary>
        /// Método | Actualiza los datos para el traspaso en SQL
        /// </summary>
        /// <param name="oComandoSQL">Interacción con la conexión en curso</param>
        /// <param name="sFolio">Identificador o número de traspaso</param>
        /// <param name="oAfectacionesCodigoControl">Lista de afectaciones de tablas con código de control</param>
        /// <param name="oAfectacionesSimples">Lista de afectaciones de tablas sin código de control</param>
        /// <param name="sSucursal">Código de sucursal</param>
        /// <param name="sError">Mensaje de error desplegado</param>
        /// <returns>Operación exitosa o fallida</returns>
        public bool ActualizarBorradorTraspasoSQL(ref SqlCommand oComandoSQL, string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, out string sError)
        {
            string sCodigoControlTraspaso = string.Empty;
            string sCodigoControlTraspasoDetalle = string.Empty;
            string sCodigoControlPermiso = string.Empty;
            string sCodigoControlLogAutoriza = string.Empty;

            // Same three phases as the sale version, over a SqlCommand and four tables. Here the
            // plain statements array is passed as received. Nothing here commits or rolls back.
            try
            {
                // Establece el parametro de salida en vacio
                sError = string.Empty;

                // Ejecuta el comando sin temporales
                if (EjecutarComandoTransaccion(oAfectacionesSimples, ref oComandoSQL, "SincronizarBorradorVentaSQL", sSucursal, out sError) == false)
                {
                    return false;
                }

                // Ejecuta los temporales
                foreach (string[] oAfectacion in oAfectacionesCodigoControl)
                {
                    // Solo ejecuta los temporales
                    if (string.IsNullOrEmpty(oAfectacion[1]) == false)
                    {
                        // Verifica la tabla a ejecutar
                        switch (oAfectacion[0])
                        {
                            case "@RENMEZO_01TRASPASO"://Traspaso
                                // Entries are read as [table name, statement]. Empty statements
                                // and unlisted table names are skipped, and an entry with fewer
                                // than two elements throws into the catch.
                                if (EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlTraspaso, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01TRASPASODET"://TraspasoDetalle
                                if (EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlTraspasoDetalle, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01PERMIREMSOLI"://Permiso
                                if (EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlPermiso, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01LOGAUTORIZA"://LogAutoriza
                                if (EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlLogAutoriza, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                        }
                    }
                }

                // Actualiza los códigos de control en sus tablas finales
                // Actualiza los códigos de control de la tabla Traspaso
                if (string.IsNullOrEmpty(sCodigoControlTraspaso) == false)
                {
                    // Updates run in this fixed order, and only for tables whose accumulator is
                    // not empty.
                    if (ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlTraspaso, "@RENMEZO_01TRASPASO", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla TrasladoDet
                if (string.IsNullOrEmpty(sCodigoControlTraspasoDetalle) == false)
                {
                    if (ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlTraspasoDetalle, "@RENMEZO_01TRASPASODET", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla Permiso
                if (string.IsNullOrEmpty(sCodigoControlPermiso) == false)
                {
                    if (ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlPermiso, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla LogAutoriza
                if (string.IsNullOrEmpty(sCodigoControlLogAutoriza) == false)
                {
                    if (ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlLogAutoriza, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError) == false) return false;
                }

                // Todo se realizó correctamente
                return true;
            }
            catch (Exception oException)
            {
                // Guarda el error
                this.GuardarError(oException + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = oException.ToString();
                return false;
            }
        }

        /// <summary>
        /// Método | Actualiza los datos para el traspaso en HANA
        /// </summary>
        /// <param name="oComandoHANA">Interacción con la conexión en curso</param>
        /// <param name="sFolio">Identificador o número de traspaso</param>
        /// <param name="oAfectacionesCodigoControl">Lista de afectaciones de tablas con código de control</param>
        /// <param name="oAfectacionesSimples">Lista de afectaciones de tablas sin código de control</param>
        /// <param name="sSucursal">Código de sucursal</param>
        /// <param name="sError">Mensaje de error desplegado</param>
        /// <returns>Operación exitosa o fallida</returns>
        public bool ActualizarBorradorTraspasoHANA(ref OdbcCommand oComandoHANA, string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, out string sError)
        {
            string sCodigoControlTraspaso = string.Empty;
            string sCodigoControlTraspasoDetalle = string.Empty;
            string sCodigoControlPermiso = string.Empty;
            string sCodigoControlLogAutoriza = string.Empty;

            // Same three phases as the SQL traspaso version, over the HANA command. The caller
            // owns any commit or rollback.
            try
            {
                // Establece el parametro de salida en vacio
                sError = string.Empty;

                // Ejecuta el comando sin temporales
                if (EjecutarComandoTransaccionHANA(oAfectacionesSimples.ToArray(), ref oComandoHANA, "SincronizarBorradorVentaSQL", sSucursal, out sError) == false)
                {
                    return false;
                }

                // Ejecuta los temporales
                foreach (string[] oAfectacion in oAfectacionesCodigoControl)
                {
                    // Solo ejecuta los temporales
                    if (string.IsNullOrEmpty(oAfectacion[1]) == false)
                    {
                        // Verifica la tabla a ejecutar
                        switch (oAfectacion[0])
                        {
                            case "@RENMEZO_01TRASPASO"://Traspaso
                                // Repeated entries for one table share the same ref accumulator,
                                // and a failure returns at once with the callee's sError.
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlTraspaso, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01TRASPASODET"://TraspasoDetalle
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlTraspasoDetalle, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01PERMIREMSOLI"://Permiso
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlPermiso, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                            case "@RENMEZO_01LOGAUTORIZA"://LogAutoriza
                                if (EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlLogAutoriza, oAfectacion[1], oAfectacion[0], sSucursal, out sError) == false) return false;
                                break;
                        }
                    }
                }

                // Actualiza los códigos de control en sus tablas finales
                // Actualiza los códigos de control de la tabla Traspaso
                if (string.IsNullOrEmpty(sCodigoControlTraspaso) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlTraspaso, "@RENMEZO_01TRASPASO", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla TrasladoDet
                if (string.IsNullOrEmpty(sCodigoControlTraspasoDetalle) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlTraspasoDetalle, "@RENMEZO_01TRASPASODET", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla Permiso
                if (string.IsNullOrEmpty(sCodigoControlPermiso) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlPermiso, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError) == false) return false;
                }

                // Actualiza los códigos de control de la tabla LogAutoriza
                if (string.IsNullOrEmpty(sCodigoControlLogAutoriza) == false)
                {
                    if (ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlLogAutoriza, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError) == false) return false;
                }

                // Todo se realizó correctamente
                return true;
            }
            catch (Exception oException)
            {
                // Guarda el error
                this.GuardarError(oException + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = oException.ToString();
                return false;
            }
        }

        #endregion

        #region "MÉTODOS PÚBLICOS"

        /// <summary>
        /// Metodo que realiza la cancelacion de un borrador de venta
        /// </summary>
        /// <param name="sSucursal">Identificador de la sucursal</param>
        /// <param name="sTipoBorrador">Identificador del tipo de borrador</param>
        /// <param name="sFolio">Identificador del borrador de venta</param>
        /// <param name="sFechaCancelacion">Fecha en la que se realiza la cancelación</param>
        /// <param name="sError">Variable que guarda los errores</param>
        /// <returns>Operación exitosa o fallida</returns>
        [WebMethod]
        public bool CancelarBorrador(string sSucursal, string sTipoBorrador, string sFolio, string sFechaCancelacion, out string sError)
        {
            // Para la afectacion
            string[] oAfectacion = new string[1];

            // Para las consultas
            string sConsulta = string.Empty;

            // Two checks run before anything is written. No rows at all means the draft no longer
            // exists (39557). A Contar of zero means it was already cancelled (39558). Only after
            // both pass is a single cancellation statement built and handed to AfectarBaseDatos,
            // whose result is returned as is.
            try
            {
                // Establece el parámetro de salida en vacio
                sError = string.Empty;

                // Verifica si ya se canceló el borrador
                switch (sTipoBorrador)
                {
                    case "BOVE"://Borrador de venta
                        // Single quotes in the folio are doubled because it is formatted straight
                        // into the SQL text, so A'1 becomes A''1.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900140(), sFolio.Replace("'", "''"));
                        break;
                    case "BOTR"://Borrador de traspaso
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900141(), sFolio.Replace("'", "''"));
                        break;
                }

                // A null or empty result with sError set is rethrown so the catch logs it. With no
                // error it is read as a missing draft.
                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // Verifica el resultado de la consulta
                    if (oTablaResultado == null || oTablaResultado.Rows.Count == 0)
                    {
                        // Verifica si hay algún error
                        if (string.IsNullOrEmpty(sError) == false)
                        {
                            // Crea una nueva excepción
                            throw new Exception(sError);
                        }

                        // La consulta no retorno ningun registro, por ende el borrador ya no existe
                        sError = "39557";
                        return false;
                    }

                    // The first row's Contar must convert to an integer. A DBNull value there
                    // throws into the catch.
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        // Borrador ya cancelado
                        sError = "39558";
                        return false;
                    }
                }

                // Establece las consultas para la afectacion de la base de datos
                switch (sTipoBorrador)
                {
                    case "BOVE"://Borrador de venta
                        // A null cancellation date is sent as an empty string instead of failing
                        // on Replace.
                        oAfectacion[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900147(), sFolio.Replace("'", "''"), (sFechaCancelacion ?? string.Empty).Replace("'", "''"));
                        break;
                    case "BOTR"://Borrador de traspaso
                        oAfectacion[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100004(), sFolio.Replace("'", "''"), (sFechaCancelacion ?? string.Empty).Replace("'", "''"));
                        break;
                }

                // Todo se realizó correctamente
                return AfectarBaseDatos(oAfectacion, sSucursal, out sError);
            }
            catch (Exception oException)
            {
                // Error
                sError = oException.ToString();

                // Guarda el error
                this.GuardarError(sError + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        #endregion

        #endregion

        #region "REPLICAR EXISTENCIAS"

        /// <summary>
        /// Ejecuta las consultas indicadas para validar los folios de la réplica específica
        /// </summary>
        /// <param name="sSucursal">Número de sucursal a 3 digitos</param>
        /// <param name="lstConsultas">Lista de consultas a validar</param>
        /// <param name="sError">Descripción del error</param>
        /// <param name="oDatos">Dataset con las tablas a retornar</param>
        /// <returns>Operación exitosa o fallida</returns>
        [WebMethod]
        public bool ValidarFoliosReplicaEspecifica(string sSucursal, string[] lstConsultas, ref string sError, out DataSet oDatos)
        {
            try
            {
                // Establece el dataset de resultado
                sError = string.Empty;
                oDatos = new DataSet();

                foreach (string sLlave in lstConsultas)
                {
                    // Each entry is "query|name". The text before the first '|' is the query and
                    // the text up to the second '|' is the name, so the query itself must not
                    // contain '|'. An entry without '|' throws, and the catch returns false with
                    // oDatos set to null.
                    if (RegresarResultado(sLlave.Split('|')[0], sLlave.Split('|')[1], sSucursal, ref oDatos, out sError) == false)
                    {
                        // oDatos is not reset on this return, so it still holds whatever the
                        // earlier entries left in it.
                        return false;
                    }
                }

                // Retorna la operación exitosa
                return true;
            }
            catch (Exception oException)
            {
                sError = oException.ToString();
                GuardarError(oException.ToString());
                oDatos = null;
                return false;
            }
        }

        /// <summary>
        /// Obtiene datos de productos, series y marcas
        /// </summary>
        /// <param name="sSucursal">Código de sucursal</param>
        /// <param name="lstTablas">Lista de tablas a consultar</param>
        /// <param name="lstArticulos">Códigos de artículos a consultar</param>
        /// <param name="bEsSAP88">El SAP es version 88</param>
        /// <param name="sError">Mensaje de error</param>
        /// <param name="oDatos">Datos a retornar</param>
        /// <param name="iTransNum">Número de transacción del DI, para generar los identificadores únicos</param>
        /// <returns></returns>
        [WebMethod]
        public bool GenerarExistenciaEspecifica(string sSucursal, string[] lstTablas, string[] lstArticulos, bool bEsSAP88, ref string sError, out DataSet oDatos, out int iTransNum)
        {
            // Inicializa las variables
            iTransNum = 0;

            // iTransNum is set to 0 before the try and assigned only after the transaction number
            // is read, so every failure path returns 0.
            try
            {
                // Variables que almacenan en consulta
                string sConsulta;

                // Variables que almacenan los datos de consulta
                string sArticulos;

                // Obtiene la transacción
                if (bEsSAP88)
                {
                    // bEsSAP88 only picks which query supplies the transaction number. The
                    // per-table queries below are the same in both cases.
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta107();
                }
                else
                {
                    sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta108();
                }

                // Arma el IN
                sArticulos = "'" + string.Join("','", lstArticulos.Select(sArticulo => (sArticulo ?? string.Empty).Replace("'", "''"))) + "'";

                // The IN list above wraps every code in quotes and doubles inner quotes, so ["A1",
                // "B'2"] gives 'A1','B''2'. A null code becomes ''. A null lstArticulos throws
                // into the catch.
                oDatos = new DataSet();
                // A null result, or a NumTransac table with no rows, returns false with sError as
                // the lookup left it. A non-null DataSet without a NumTransac table throws
                // instead.
                oDatos = RegresarResultado(sConsulta, "NumTransac", sSucursal, out sError);

                // Verifica si el resultado tiene operaciones
                if ((oDatos == null) || (oDatos.Tables["NumTransac"].Rows.Count.Equals(0)))
                {
                    return false;
                }

                // Obtiene el número de la transacción
                iTransNum = int.Parse(oDatos.Tables["NumTransac"].Rows[0]["NUMEROTRANSACCION"].ToString());

                // Inicializa los datos a retornar
                oDatos = new DataSet();

                // oDatos was replaced just above, so the caller gets only the requested tables and
                // not the NumTransac lookup.
                foreach (string sTabla in lstTablas)
                {
                    // Obtiene la consulta para el repositorio específico
                    sConsulta = ObtenerConsultaExitenciaEspecifica(sTabla, sSucursal, out sError);

                    // Valida si hubo algún error
                    if (string.IsNullOrEmpty(sConsulta))
                    {
                        // An unknown table name comes back as an empty query with sError
                        // 40231|<table>, and the whole call fails on that table.
                        return false;
                    }

                    // Ejecuta la consulta en modo transacción
                    if (RegresarResultado(string.Format(sConsulta, sArticulos), sTabla, sSucursal, ref oDatos, out sError) == false)
                    {
                        // The same quoted article list fills the {0} slot of every table's query.
                        return false;
                    }
                }

                // Operación exitosa
                return true;
            }
            catch (Exception oException)
            {
                sError = oException.ToString();
                GuardarError(oException.ToString());
                oDatos = null;
                return false;
            }
        }

        /// <summary>
        /// Obtiene la consulta para el repositorio específico
        /// </summary>
        /// <param name="sTabla">Tabla a consultar</param>
        /// <param name="sSucursal">Código de sucursal</param>
        /// <param name="sError">Mensaje de error</param>
        /// <returns></returns>
        public string ObtenerConsultaExitenciaEspecifica(string sTabla, string sSucursal, out string sError)
        {
            // Every query below has one {0} slot for the caller's quoted article list. Callers
            // pass it through string.Format, so no query here may contain any other braces.
            try
            {
                sError = string.Empty;
                // Subquery for the branch's active warehouses, with the branch code quoted the
                // same way as other values: branch 0'1 becomes '0''1'. Tables with a warehouse
                // column are narrowed to this list, so only rows for this branch's warehouses come
                // back.
                string sAlmancenSuc = "(SELECT   Z.U_RENMEZO_CODIGOALMACEN FROM      \"@RENMEZO_01SUCURSALALMA\" Z WHERE     Z.\"Code\" = '" + (sSucursal ?? string.Empty).Replace("'", "''") + "'AND       Z.U_RENMEZO_ACTIVO = 'Y')";
                string sConsulta;
                switch (sTabla)
                {
                    case "@RENMEZO_01SINONIMOARTI": //Sinonimo
                        sConsulta = "SELECT * FROM   \"@RENMEZO_01SINONIMOARTI\" A WHERE  A.U_RENMEZO_ARTICULO IN ({0})";
                        break;
                    case "@RENMEZO_01PALABRACLAVE": //PalabraClave
                        sConsulta = "SELECT * FROM   \"@RENMEZO_01PALABRACLAVE\" A WHERE  A.U_RENMEZO_ARTICULO IN ({0})";
                        break;
                    case "@RENMEZO_01ARTICURESTAU": //Restau
                        sConsulta = "SELECT * FROM   \"@RENMEZO_01ARTICURESTAU\" A WHERE  A.U_RENMEZO_ARTICULO IN ({0})";
                        break;
                    case "OITT": //ListaPrecio
                        sConsulta = "SELECT * FROM   OITT A WHERE  A.\"Code\" IN ({0})";
                        break;
                    case "ITT1": //Articulo_ListaPrecio
                        // Price list lines are matched on Father, the parent code, not on
                        // ItemCode.
                        sConsulta = "SELECT * FROM   ITT1 A WHERE  A.\"Father\" IN ({0}) AND A.\"Warehouse\" IN " + sAlmancenSuc;
                        break;
                    case "OITM": //Articulo
                        sConsulta = "SELECT * FROM   OITM A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "OITW": //ArticuloBode
                        sConsulta = "SELECT * FROM   OITW A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OSRN": //SerieArticulo
                        sConsulta = "SELECT * FROM   OSRN A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "OBTN": //Lote
                        sConsulta = "SELECT * FROM   OBTN A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "OSRQ": //SerieArticuloBode
                        sConsulta = "SELECT * FROM   OSRQ A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OBTQ": //LoteBode
                        sConsulta = "SELECT * FROM   OBTQ A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OBBQ": //ArticuloUbicacion
                        sConsulta = "SELECT * FROM   OBBQ A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OSBQ": //SerieArticuloUbicacion
                        sConsulta = "SELECT * FROM   OSBQ A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OIBQ": //LoteArticuloUbicacion
                        sConsulta = "SELECT * FROM   OIBQ A WHERE  A.\"ItemCode\" IN ({0}) AND    A.\"WhsCode\" IN " + sAlmancenSuc;
                        break;
                    case "OBCD": //Multi
                        sConsulta = "SELECT * FROM   OBCD A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "ITM9": //Precio
                        sConsulta = "SELECT * FROM   ITM9 A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "ITM12": //ImpuestoPrecio
                        sConsulta = "SELECT * FROM   ITM12 A WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "UGP1": //UnidadmedidaUnidadmedidaArticulo
                        // DISTINCT is needed because items that share a unit group join to the
                        // same UGP1 rows. Without it, each such row would repeat once per item.
                        sConsulta = "SELECT DISTINCT B.* FROM   OITM A JOIN   UGP1 B ON (A.\"UgpEntry\" = B.\"UgpEntry\")" +
                                    "WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    case "OUOM": //UnidadmedidaUnidadmedidaArticulo
                        // Same DISTINCT reason as above, one join further: several items can reach
                        // the same unit of measure.
                        sConsulta = "SELECT DISTINCT C.* FROM   OITM A JOIN   UGP1 B ON (A.\"UgpEntry\" = B.\"UgpEntry\")" +
                                    "JOIN   OUOM C ON (B.\"UomEntry\" = C.\"UomEntry\")WHERE  A.\"ItemCode\" IN ({0})";
                        break;
                    default:
                        // The code and the table name are joined with '|'. For a table XYZ the
                        // caller receives 40231|XYZ.
                        sError = "40231" + "|" + sTabla;
                        sConsulta = string.Empty;
                        break;
                }

                return sConsulta;
            }
            catch (Exception oException)
            {
                // An exception also yields an empty query, and the caller treats an empty query as
                // failure in both cases.
                sError = oException.ToString();
                GuardarError(oException.ToString());
                return "";
            }
        }

        #endregion

        #region "REPLICAR ARCHIVOS CONSOLA CENTRAL"

        /// <summary>
        /// Valida que no hayan archivos por procesar en las carpetas establecidas de las consolas satélites
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal</param>
        /// <param name="sError">Almacena le mensaje del error</param>
        /// <returns>Retorna si la operación fue correcta o fallida</returns>
        [WebMethod]
        public bool ValidarArchivosSalidaEntradaCentral(string sSucursal, out string sError)
        {
            string[] lstArchivos;
            List<FileInfo> lstArchivosSalida = null;

            try
            {
                sError = string.Empty;

                // Any outgoing file for this branch blocks outright with 1610, without reading its
                // content. For branch 012 the pattern is RENMEZO_XM_SER_012*.xml.
                lstArchivos = RegresarArchivosBajada(sSucursal, "RENMEZO_XM_SER_" + sSucursal + "*.xml", out sError);

                if ((lstArchivos != null) && (lstArchivos.Length != 0))
                {
                    sError = "1610";
                    GuardarError("Faltan archivos por procesar en la carpeta de salida de la consola central", sSucursal);
                    return false;
                }

                //Se busca en la carpeta de Entrada
                lstArchivos = RegresarArchivosEntradaCampoControl(sSucursal, "RENMEZO_XM_SUC_" + sSucursal + "*.xml", out sError);

                if ((lstArchivos != null) && (lstArchivos.Length != 0))
                {
                    // The list is built under the same condition as the loop below, so it is never
                    // null when that loop runs.
                    lstArchivosSalida = (from string sFicheroSalida in lstArchivos
                                         select new FileInfo(sFicheroSalida)).ToList();
                }

                // Verifica si hay archivos en la carpeta de entrada
                if ((lstArchivos != null) && (lstArchivos.Length != 0))
                {
                    // Crea el documento XML
                    XmlDocument oDocumentoXml = new XmlDocument();

                    // Almacena la lista de nodos 
                    XmlNodeList oResultadoXML;

                    // Recorre todos los archivos
                    foreach (FileInfo oArchivo in lstArchivosSalida)
                    {
                        // Carga el archivo XML
                        oDocumentoXml.Load(oArchivo.ToString());

                        // Obtiene los nodos de la sucursal
                        oResultadoXML = oDocumentoXml.GetElementsByTagName("Sucursal");

                        // A file is matched by its first Sucursal element, or failing that its
                        // first Identificador. A file with neither is skipped and does not block.
                        if (oResultadoXML.Count.Equals(0))
                        {
                            // Buscar por el nombre Identificador
                            oResultadoXML = oDocumentoXml.GetElementsByTagName("Identificador");

                            if (oResultadoXML.Count.Equals(0))
                            {
                                continue;
                            }
                        }

                        // Verifica el valor del nodo
                        if ((oResultadoXML[0].InnerText.Length <= 3) || (oResultadoXML[0].InnerText.Substring(0, 3).Equals(sSucursal)))
                        {
                            // Obtiene los nodos de los aplica campo control
                            oResultadoXML = oDocumentoXml.GetElementsByTagName("CampoControl");

                            // Verifica si el archivo tiene campo control
                            if (!oResultadoXML.Count.Equals(0))
                            {
                                // Verifica el contenido
                                switch (oResultadoXML[0].InnerText)
                                {
                                    // Only files whose identifier has three characters or fewer,
                                    // or starts with sSucursal, reach this check. A file with no
                                    // CampoControl never blocks, and only its first CampoControl
                                    // element is read. The values listed here are tolerated and
                                    // move on to the next file. Any other value stops the scan
                                    // with 169.
                                    case "FAPS"://Factura
                                    case "ENPS"://Entrada
                                    case "ELMB"://Productos agregados
                                    case "MAMB"://Productos Modificados
                                    case "NOMO":

                                    case "ACFP"://Filtro de Sinonimo(Busqueda Activa)
                                    case "AFNC":
                                    case "ARND":
                                    case "LOGM":
                                    case "ACPA":
                                    case "ACPR":
                                    case "APCA":
                                    case "CACO":
                                    case "ACCL":
                                    case "ALCL":
                                    case "ACCA":
                                    case "ACLA":
                                    case "COCR"://Filtro OrdenCompra
                                    case "PACU":
                                    case "COCO":
                                    case "COC2":
                                    case "ALCO":
                                    case "ACCT":
                                    case "CACI"://Filtro Articulo
                                    case "ENFE"://Filtro EN32
                                    case "FOAR":
                                    case "CICZ":
                                    case "COCX"://Filtro OrdenVenta
                                    case "DEBA":
                                    case "DECS":
                                    case "MODI":
                                    case "FADO"://filtro Notacredito
                                    case "OCAC":
                                    case "ORCO":
                                    case "ANPE":
                                    case "SUGE":
                                    case "CASU"://Filtro de sociosreceldo
                                    case "NOCO":
                                    case "OPAN":
                                    case "VEPE"://Filtro de Remision
                                    case "FOCR":
                                    case "COAC":
                                    case "NOSU":
                                    case "SIAU":
                                    case "COSU":
                                    case "COOP":
                                    case "SOAA":
                                    case "COSI":
                                    case "PAPR":
                                    case "PCPR"://Filtro Precios
                                    case "RRIN"://Filtro Reduccion Inventario
                                        // This continue moves to the next file in the loop, not
                                        // out of the switch.
                                        continue;
                                }

                                sError = "169";
                                GuardarError("Faltan archivos por procesar en la carpeta de entrada de la consola central", sSucursal);
                                return false;
                            }
                        }
                    }
                }

                // Todo se realizó correctamente
                return true;
            }
            catch (Exception oException)
            {
                // Error
                sError = oException.ToString();
                // Errors here, including a malformed XML file, are returned as exception text and
                // are not logged.
                return false;
            }
        }

        #endregion

        #region "TIP CONTROL"

        /// <summary>
        /// Valida si el documento de salida de entrega se puede imprimir como propina
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal</param>
        /// <param name="sFolioVenta">Referencia al folio de venta</param>
        /// <param name="sFolioPropina">Referencia al folio de propina</param>
        /// <param name="sError">Almacena le mensaje del error</param>
        /// <param name="bLenguaje">Almacena si es un error al leer en lenguaje legible</param>
        /// <param name="bPropina">Almacena si se imprimira el documento como propina</param>
        /// <returns>Retorna si la operación fue correcta o fallida</returns>
        [WebMethod]
        public bool ValidarDocumentoEntregaPropina(string sSucursal, string sFolioVenta, ref string sFolioPropina, ref string sError, ref bool bLenguaje, ref bool bPropina)
        {
            // Checks run in order and stop at the first failure. The sale must exist. The tip
            // folio is looked up when none was passed. The sale and then the tip document must
            // pass the same printability query. Finally ValidarEntregasAbiertasFlujoPropina checks
            // the delivery flow. bPropina is set before each document check, so a failing return
            // tells which document it refers to.
            string sConsulta = string.Empty;
            
            try
            {
                bLenguaje = true;
                sError = string.Empty;

                // Verifica si existe el documento de venta
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900157(), sFolioVenta.Replace("'", "''"));
                
                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    // A null table is reported as message 39685, replacing any text the lookup
                    // left in sError.
                    if (oTablaResultado == null)
                    {
                        sError = "39685"; // Ha ocurrido un error al consultar la venta, vuelva a intentarlo
                        return false;
                    }
                    
                    // La consulta no retorno ningun registro, no se puede imprimir el documento
                    if(oTablaResultado.Rows.Count == 0 || Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "3488"; // El documento de venta no existe
                        return false;
                    }
                }

                // Verifica si el documento tiene propina
                if(string.IsNullOrEmpty(sFolioPropina))
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900156(), sFolioVenta.Replace("'", "''"));

                    using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                    {
                        if (oTablaResultado == null)
                        {
                            sError = "39685"; // Ha ocurrido un error al consultar la venta, vuelva a intentarlo
                            return false;
                        }

                        // Without a tip folio the original document prints. True is returned here
                        // with bPropina left as the caller passed it, and no flow checks run.
                        if(oTablaResultado.Rows.Count == 0 || string.IsNullOrEmpty(oTablaResultado.Rows[0]["FolioPropina"].ToString()))
                        {
                            // No existe un documento de propina, se imprime el original
                            return true;
                        }
                        else // El documento tiene un folio de propina
                        {
                            // The found folio is written back through the ref parameter and used
                            // by the checks below.
                            sFolioPropina = oTablaResultado.Rows[0]["FolioPropina"].ToString();
                        }
                    }
                }

                // Verifica si puede imprimir el documento original
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900154(), sFolioVenta.Replace("'", "''"));
                bPropina = false;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (oTablaResultado == null || oTablaResultado.Rows.Count == 0)
                    {
                        // A null or empty result keeps the lookup's error text if there is any,
                        // and falls back to 3473 only when sError is empty. bLenguaje stays true
                        // in both cases.
                        if(string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }

                        return false;
                    }

                    // La consulta no retorno ningun registro, no se puede imprimir el documento
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "47279"; // El documento ya se encuentra en el flujo de impresión de propina
                        return false;
                    }
                }

                // Verifica si puede imprimir el documento de propina
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900154(), sFolioPropina.Replace("'", "''"));
                bPropina = true;
                sError = string.Empty;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if (oTablaResultado == null || oTablaResultado.Rows.Count == 0)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }

                        return false;
                    }

                    // La consulta no retorno ningun registro, no se puede imprimir el documento
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "47279"; // El documento ya se encuentra en el flujo de impresión de propina
                        return false;
                    }
                }

                // Es un documento de propina, verifica si hay entregas abiertas en el flujo
                if(ValidarEntregasAbiertasFlujoPropina(sSucursal, sFolioVenta, sFolioPropina, ref sError, ref bLenguaje, ref bPropina) == false)
                {
                    // On success ValidarEntregasAbiertasFlujoPropina leaves bPropina set to true,
                    // and that value is what this method hands back.
                    return false;
                }

                // Todo se ejecutó de forma exitosa
                return true;
            }
            catch (Exception oException)
            {
                // Error
                bLenguaje = false;
                // A null sFolioVenta throws on Replace and ends here with bLenguaje false.
                sError = oException.ToString();

                // Guarda el error
                this.GuardarError(sError);
                return false;
            }
        }

        /// <summary>
        /// Obtiene los datos del documento de propina de una venta
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal</param>
        /// <param name="sFolioVenta">Referencia al folio de venta</param>
        /// <param name="sError">Almacena le mensaje del error</param>
        /// <returns>Tabla con los datos del documento</returns>
        [WebMethod]
        public DataTable ObtenerDatosDocumentoPropia(string sSucursal, string sFolioVenta, ref string sError)
        {
            string sConsulta = string.Empty;

            // Returns null on an exception. Otherwise it passes through whatever RegresarResultado
            // returns, including null with sError set.
            try
            {
                sError = string.Empty;

                // Obtiene los datos del documento
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900158(), sFolioVenta.Replace("'", "''"));

                // Todo se ejecutó de forma exitosa
                return RegresarResultado(sConsulta, sSucursal, out sError);
            }
            catch (Exception oException)
            {
                // Guarda el error
                this.GuardarError(oException.ToString());
                sError = oException.ToString();
                return null;
            }
        }

        /// <summary>
        /// Valida si un documento en el piso de criocina tiene entregas abiertas
        /// </summary>
        /// <param name="sSucursal">Código de la sucursal</param>
        /// <param name="sFolioVenta">Referencia al folio de venta</param>
        /// <param name="sFolioPropina">Referencia al folio de propina</param>
        /// <param name="sError">Almacena le mensaje del error</param>
        /// <param name="bLenguaje">Almacena si es un error al leer en lenguaje legible</param>
        /// <param name="bPropina">Almacena si se imprimira el documento como propina</param>
        /// <returns>Retorna si la operación fue correcta o fallida</returns>
        [WebMethod]
        public bool ValidarEntregasAbiertasFlujoPropina(string sSucursal, string sFolioVenta, string sFolioPropina, ref string sError, ref bool bLenguaje, ref bool bPropina)
        {
            // Four checks run in order and each stops on failure. Open deliveries must exist for
            // the sale (39687) and for the tip (39698). No finished delivery may exist for the
            // sale (39697) or for the tip (39699). bPropina is set before each check to mark which
            // folio it concerns, so a full pass leaves bPropina true.
            string sConsulta = string.Empty;

            try
            {
                bLenguaje = true;

                // Verifica si existen entregas abiertas para la venta en el flujo de propinas
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900155(), sFolioVenta.Replace("'", "''"));
                bPropina = false;
                sError = string.Empty;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if ((oTablaResultado == null) || (oTablaResultado.Rows.Count == 0))
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }
                        else
                        {
                            // bLenguaje false marks sError as the lookup's own error text rather
                            // than a message code.
                            bLenguaje = false;
                        }
                        
                        return false;
                    }

                    // La consulta no retornó documentos abiertos
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "39687"; // Salida documento tp no existe
                        return false;
                    }
                }

                // Verifica si existen entregas abiertas para la propina en el flujo de propinas
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900155(), sFolioPropina.Replace("'", "''"));
                bPropina = true;
                sError = string.Empty;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if ((oTablaResultado == null) || (oTablaResultado.Rows.Count == 0))
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }
                        else
                        {
                            bLenguaje = false;
                        }

                        return false;
                    }

                    // La consulta no retornó documentos abiertos
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) == 0)
                    {
                        sError = "39698"; // Salida documento tp no existe
                        return false;
                    }
                }

                // Verifica si existen entregas finalizadas para la venta en el flujo
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900159(), sFolioVenta.Replace("'", "''"));
                bPropina = false;
                sError = string.Empty;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if ((oTablaResultado == null) || (oTablaResultado.Rows.Count == 0))
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }
                        else
                        {
                            bLenguaje = false;
                        }

                        return false;
                    }

                    // La consulta retornó documentos finalizados
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) > 0)
                    {
                        // Here any positive count fails, the reverse of the open-delivery checks
                        // above.
                        sError = "39697"; // Salida documento procesado
                        return false;
                    }
                }

                // Verifica si existen entregas finalizadas para la propina en el flujo
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900159(), sFolioPropina.Replace("'", "''"));
                bPropina = true;
                sError = string.Empty;

                using (DataTable oTablaResultado = RegresarResultado(sConsulta, sSucursal, out sError))
                {
                    if ((oTablaResultado == null) || (oTablaResultado.Rows.Count == 0))
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "3473"; // El documento de venta no existe
                        }
                        else
                        {
                            bLenguaje = false;
                        }

                        return false;
                    }

                    // La consulta retornó documentos finalizados
                    if (Convert.ToInt32(oTablaResultado.Rows[0]["Contar"]) > 0)
                    {
                        sError = "39699"; // Salida documento procesado
                        return false;
                    }
                }

                // Operación Exitosa
                return true;
            }
            catch (Exception oException)
            {
                // Error
                bLenguaje = false;
                sError = oException.ToString();

                // Guarda el error
                this.GuardarError(sError);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Método para actualizar el token al momento de hacer el sincronizar de borrador de venta 
        /// </summary>
        /// <param name="sToken">Token a actualizar</param>
        /// <param name="sEstacion">Código de la estación</param>
        /// <param name="sError">Almacena el mensaje del error</param>
        /// <param name="sSucursal">Almacena la sucursal seleccionada</param>
        /// <returns>Retorna si la operación fue correcta o fallida</returns>
        [WebMethod]
        public bool ActualizarTokenRPM(string sToken, string sEstacion, string sSucursal, out string sError)
        {
            // Assigned before the try so the out parameter has a value on every path.
            sError = string.Empty;

            try
            {
                // Establece las consultas para la actualizacion del token para retail PM
                string[] oAfectacion = new string[1]; //Almacena la ejecución para la afectación final
                // A null token or station is sent as an empty string. Single quotes are doubled
                // because both values are formatted into the SQL text.
                oAfectacion[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta4100005(), (sToken ?? string.Empty).Replace("'", "''"), (sEstacion ?? string.Empty).Replace("'", "''"));

                //Ejecuta la afectación
                if (!AfectarBaseDatos(oAfectacion, sSucursal, out sError))
                {
                    return false;
                }

                //La operación de la afectación final fue exitosa
                return true;
            }
            catch (Exception oException)
            {
                //Error
                sError = oException.ToString();
                // Errors here are not logged. Only the exception text is returned to the caller.
                return false;
            }
        }
    }
}
