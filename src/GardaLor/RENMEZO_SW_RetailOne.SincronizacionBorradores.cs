/*
 * Two web-service operations run against a branch database chosen by sSucursal: one checks a folio
 * through a chain of count queries, and the other replays a caller-supplied list of statement
 * templates for a folio inside a single transaction. SincronizarBorrador first runs a count query
 * for the folio and returns true without changes when that count is positive. Otherwise it picks
 * the SqlClient or the ODBC method, which opens one connection and one transaction and passes the
 * same command object by ref to the sales ("BOVE") or transfer ("BOTR") routine. Those routines
 * send each list entry, by its table key, to EjecutarConsultaAfectacionBorrador*, which fills the
 * template's {0} with the branch plus a per-table control code and then advances that code. After
 * the loop, each used table's final code is written back and a closing statement for the folio
 * runs, and only then does the caller commit; any false result or exception leaves HuboErrorTrans
 * set, so finally rolls back.
 */
using AltaTix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Web.Services;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Runs up to five count queries for the folio in a fixed order: the first can approve at
        /// once, and each later one can only reject. Returns true when the folio passes, or false
        /// with sError set. bLenguaje is true when sError holds one of the numeric codes below and
        /// false when it holds exception text.
        /// </summary>
        [WebMethod]
        public bool ValidarSolicitudTraspasoAlmacenExterno(string sSucursal, string sFolio, ref string sError, ref bool bLenguaje)
        {
            // Reused for each of the five queries; each one is built from its own template and
            // only the escaped folio.
            string sQuery = string.Empty;

            try
            {
                // Cleared first, because sError is a ref parameter and may arrive holding the
                // caller's previous value.
                sError = string.Empty;
                // Starts true, so any code written to sError in the try block is flagged as a code
                // rather than exception text.
                bLenguaje = true;

                // Single quotes in the folio are doubled so the value stays inside a SQL string
                // literal; for example O'1 becomes O''1. Every query in this file uses the same
                // escaping for folio and branch.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900152(), sFolio.Replace("'", "''"));
                // RegresarResultado runs the query on the branch named by sSucursal and reports
                // its own error through sError. Each failing branch below overwrites that error
                // with a fixed code.
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    // On this first query, a null result and an empty result get different codes;
                    // the later checks treat these two cases differently from each other.
                    if (dtConsulta == null)
                    {
                        sError = "40113";
                        return false;
                    }

                    // No rows at all is a failure here, unlike checks two and five, which pass on
                    // an empty result.
                    if (dtConsulta.Rows.Count == 0)
                    {
                        sError = "39660";
                        return false;
                    }

                    // A first-row Contar of zero approves the folio immediately and skips checks
                    // two to five. Any non-zero count falls through to the stricter checks.
                    if (Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) == 0)
                        return true;
                }

                // Second check: a null result fails, but an empty result passes. Only a first-row
                // Contar above zero rejects the folio.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900149(), sFolio.Replace("'", "''"));
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (dtConsulta == null) { sError = "271154";  return false;}

                    // Rows.Count is tested first, so an empty table never reaches the Rows[0]
                    // index.
                    if (dtConsulta.Rows.Count > 0 && Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) > 0)
                    { 
                        sError = "39661"; 
                        return false;
                    }
                }


                // Third check: a null or empty result fails with one code, and a positive count
                // fails with a different code.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900153(), sFolio.Replace("'", "''"));
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    // Unlike checks two and five, an empty result counts as a failure here.
                    if (dtConsulta == null || dtConsulta.Rows.Count == 0) 
                    { 
                        sError = "39659";
                        return false;
                    }

                    if (Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) > 0)
                    {
                        sError = "39663";
                        return false;
                    }
                }

                // Fourth check: a null result, an empty result and a positive count all give the
                // same code.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900150(), sFolio.Replace("'", "''"));
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (dtConsulta == null || dtConsulta.Rows.Count == 0) { sError = "39659";  return false; }

                    if (Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) > 0)
                    {
                        sError = "39659";
                        return false;
                    }
                }

                // Fifth check: this behaves like the second, so an empty result passes and only a
                // null result or a positive first-row count fails.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900151(), sFolio.Replace("'", "''"));
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (dtConsulta == null) { sError = "39659";  return false; }

                    if (dtConsulta.Rows.Count > 0 && Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) > 0)
                    {
                        sError = "39659";
                        return false;
                    }
                }

                // Reached only when the first count was non-zero and none of checks two to five
                // found a positive count. Example: counts 3, 0, 0, 0, 0 give true; counts 3, 0, 2
                // stop at the third check and return false with its code.
                return true;

            }
            catch (Exception ex)
            {
                // In the exception path, bLenguaje is false to mark sError as raw exception text;
                // the same text is also logged through GuardarError.
                bLenguaje = false;
                sError = ex.ToString();
                GuardarError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Each oListaAfectaciones entry is an array where [0] is a table key and [1] is a
        /// statement template. sTipoBorrador selects sales ("BOVE") or transfer ("BOTR") handling.
        /// Returns false with a code or exception text in sError.
        /// </summary>
        [WebMethod]
        public bool SincronizarBorrador(string sFolio, List<string[]> oListaAfectaciones, string sSucursal, string sTipoBorrador, out string sError)
        {
            string sQuery = string.Empty;

            try
            {
                sError = string.Empty;

                // Picks the existence query for the type; both templates take only the escaped
                // folio as {0}.
                switch (sTipoBorrador)
                {
                    case "BOVE":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900140(), sFolio.Replace("'", "''"));
                        break;
                    case "BOTR":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900141(), sFolio.Replace("'", "''"));
                        break;
                }

                // This query runs through RegresarResultado, outside the transaction opened later,
                // so its result reflects data already committed on the branch.
                using (DataTable dtConsulta = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (dtConsulta == null || dtConsulta.Rows.Count == 0)
                    {
                        // When the result is unusable and RegresarResultado reported an error,
                        // that error is rethrown so the catch logs it and returns it as exception
                        // text. Only a failure without a message maps to the fixed code.
                        if (!string.IsNullOrEmpty(sError))
                            throw new Exception(sError);

                        sError = "39506";
                        return false;
                    }

                    // A positive count returns true before any connection or transaction is
                    // opened. A repeated call for such a folio therefore runs no statements.
                    if (Convert.ToInt32(dtConsulta.Rows[0]["Contar"]) > 0)
                        return true;
                }

                // ObtenerTipoBD decides the backend. Only the exact text "SQL" selects the
                // SqlClient method; every other value, including an empty string, goes to the ODBC
                // method.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    if (!SincronizarBorradorSQL(sFolio, oListaAfectaciones, sSucursal, sTipoBorrador, out sError))
                        return false;
                }
                else
                {
                    if (!SincronizarBorradorHANA(sFolio, oListaAfectaciones, sSucursal, sTipoBorrador, out sError))
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorrador");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Runs the type-specific routine on one SqlConnection with one transaction. Commit happens
        /// only after the routine returns true. A false return inside the using block exits before
        /// Commit, and the finally block then rolls back because HuboErrorTrans is still true.
        /// </summary>
        public bool SincronizarBorradorSQL(string sFolio, List<string[]> oListaAfectaciones, string sSucursal, string sTipoBorrador, out string sError)
        {
            // Becomes false only after Commit and the end of the using block. Every other exit,
            // whether an early return or an exception, therefore takes the rollback path in
            // finally.
            bool HuboErrorTrans = true;
            SqlCommand oComandoSQL;
            SqlTransaction oTransSQL = null;
            SqlConnection objConexionSQL = null;

            try
            {
                sError = string.Empty;

                // The connection string comes from RegresarCadenadeConexion for this branch, so
                // all statements for the folio go to that one database.
                using (objConexionSQL = new SqlConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoSQL = new SqlCommand();
                    oComandoSQL.Connection = objConexionSQL;

                    //Iniciar Conexión
                    objConexionSQL.Open();

                    //Se crea la transacción que será ocupada por el comando SQL
                    oTransSQL = objConexionSQL.BeginTransaction();

                    //Retornar a nuestro comando SQL, la transacción utilizada.
                    oComandoSQL.Transaction = oTransSQL;

                    // The command, already bound to the open transaction, goes by ref to the
                    // routine, so every statement the routine and its helpers issue joins this
                    // transaction. An sTipoBorrador that matches no case runs no statement and
                    // goes straight to Commit.
                    switch (sTipoBorrador)
                    {
                        case "BOVE":
                            if (!SincronizarBorradorVentaSQL(ref oComandoSQL, sFolio, oListaAfectaciones, sSucursal, out sError))
                                return false;
                            break;
                        case "BOTR":
                            if (!SincronizarBorradorTraspasoSQL(ref oComandoSQL, sFolio, oListaAfectaciones, sSucursal, out sError))
                                return false;
                            break;
                    }

                    // Aplicar o ejecutar la transacción.
                    oTransSQL.Commit();

                    //Cerrar automáticamente la conexión
                    objConexionSQL.Close();
                }

                // This is set only on the success path, after Commit has run and the using block
                // has closed the connection.
                HuboErrorTrans = false;

                return true;

            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorSQL");
                sError = ex.ToString();

                return false;
            }
            finally
            {
                // The null checks cover failures before the transaction exists, such as Open
                // throwing; in that case oTransSQL is still null and there is nothing to roll
                // back.
                if (HuboErrorTrans)
                {
                    if (oTransSQL != null && oTransSQL.Connection != null)
                        oTransSQL.Rollback();
                    if (objConexionSQL != null)
                        objConexionSQL.Close();
                }

                oComandoSQL = null;
                oTransSQL = null;
            }
        }

        /// <summary>
        /// ODBC counterpart of SincronizarBorradorSQL, with the same shape: one OdbcConnection and
        /// one OdbcTransaction shared with the routine through the ref command. It commits only
        /// when the whole routine succeeds and rolls back in finally otherwise.
        /// </summary>
        public bool SincronizarBorradorHANA(string sFolio, List<string[]> oListaAfectaciones, string sSucursal, string sTipoBorrador, out string sError)
        {
            OdbcCommand oComandoHANA;
            OdbcTransaction oTransHANA = null;
            OdbcConnection objConexionHANA = null;
            // Cleared only after the commit and the end of the using block; any earlier exit
            // leaves it true so finally rolls back.
            bool HuboErrorTrans = true;

            try
            {
                sError = string.Empty;

                using (objConexionHANA = new OdbcConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoHANA = new OdbcCommand();
                    oComandoHANA.Connection = objConexionHANA;

                    //Iniciar Conexión
                    objConexionHANA.Open();

                    //Se crea la transacción que será ocupada por el comando SQL
                    oTransHANA = objConexionHANA.BeginTransaction();

                    //Retornar a nuestro comando SQL, la transacción utilizada.
                    oComandoHANA.Transaction = oTransHANA;

                    // Both routines receive the transaction-bound ODBC command by ref. An
                    // unrecognised type skips both cases and the empty transaction is committed.
                    switch (sTipoBorrador)
                    {
                        case "BOVE":
                            if (!SincronizarBorradorVentaHANA(ref oComandoHANA, sFolio, oListaAfectaciones, sSucursal, out sError))
                                return false;
                            break;
                        case "BOTR":
                            if (!SincronizarBorradorTraspasoHANA(ref oComandoHANA, sFolio, oListaAfectaciones, sSucursal, out sError))
                                return false;
                            break;
                    }

                    //Aplicar o ejecutar la transacción.
                    oTransHANA.Commit();

                    //Cerrar automáticamente la conexión
                    objConexionHANA.Close();
                }

                // From this point on, finally leaves the committed transaction alone.
                HuboErrorTrans = false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorHANA");
                sError = ex.ToString();
                return false;
            }
            finally
            {
                // Rollback is skipped when the transaction was never created, for example when
                // Open failed.
                if (HuboErrorTrans)
                {
                    if (oTransHANA != null && oTransHANA.Connection != null)
                        oTransHANA.Rollback();
                    if (objConexionHANA != null)
                        objConexionHANA.Close();
                }

                oComandoHANA = null;
                oTransHANA = null;
            }
        }

        /// <summary>
        /// Sales routine. It walks the entry list once, sending each entry that has a template to
        /// EjecutarConsultaAfectacionBorradorSQL with the control-code variable for its table. It
        /// then writes back each used table's final code and runs a closing statement for the
        /// folio. Every statement goes through oComandoSQL and so joins the caller's transaction.
        /// </summary>
        public bool SincronizarBorradorVentaSQL(ref SqlCommand oComandoSQL, string sFolio, List<string[]> oListaAfectaciones, string sSucursal, out string sError)
        {
            // There is one control-code variable per table key, each starting empty and passed by
            // ref. Consecutive entries for the same table therefore continue from the code left by
            // the previous entry for that table.
            string sFolioAuxiliar = string.Empty,
                   sCodigoControlVenta = string.Empty,
                   sCodigoControlDetAlmacen = string.Empty,
                   sCodigoControlParcesAlmacen = string.Empty,
                   sCodigoControlPermiRemiSoliTra = string.Empty,
                   sCodigoControlLogAutorizaciones = string.Empty,
                   sCodigoControlVenGastosDetalle = string.Empty,
                   sCodigoControlVenDetSinProcesar = string.Empty,
                   sCodigoControlCobranza = string.Empty,
                   sCodigoControlRetencImpuesto = string.Empty,
                   sCodigoControlFactura = string.Empty;
            // A one-element array, because EjecutarComandoTransaccion takes its statements as an
            // array.
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Drops the first eight characters of the folio; for "ABCD1234000567" this gives
                // "000567". A folio shorter than eight characters throws here, and the method
                // returns false through the catch.
                sFolioAuxiliar = sFolio.Substring(8);

                // Entries are processed in list order. A null list, or an entry with fewer than
                // two elements, throws and ends in the catch.
                foreach (string[] sAfectacion in oListaAfectaciones)
                {
                    // An entry with a null or empty template is skipped and leaves its table's
                    // control code untouched.
                    if (!string.IsNullOrEmpty(sAfectacion[1]))
                    {
                        // Keys that match no case are ignored without error, so transfer keys in a
                        // sales list do nothing.
                        switch (sAfectacion[0])
                        {
                            case "@RENMEZO_01VENTA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlVenta, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTADETALLE":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlDetAlmacen, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PERMIREMSOLI":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlPermiRemiSoliTra, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PARCORTEFERRE":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlParcesAlmacen, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01LOGAUTORIZA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlLogAutorizaciones, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTAGASTOSAD":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlVenGastosDetalle, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENDETSINPRO":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlVenDetSinProcesar, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01COBRANZADET":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlCobranza, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTARETENIMP":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlRetencImpuesto, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01FACTURA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlFactura, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;
                        }
                    }
                }

                // Write-back runs after the whole loop, in this fixed table order regardless of
                // list order, and only for tables whose variable is no longer empty. The first
                // failure skips the remaining updates and returns false, which makes the caller
                // roll back everything.
                if (!string.IsNullOrEmpty(sCodigoControlVenta))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlVenta, "@RENMEZO_01VENTA", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlDetAlmacen))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlDetAlmacen, "@RENMEZO_01VENTADETALLE", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlPermiRemiSoliTra))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlPermiRemiSoliTra, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlRetencImpuesto))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlRetencImpuesto, "@RENMEZO_01VENTARETENIMP", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlParcesAlmacen))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlParcesAlmacen, "@RENMEZO_01PARCORTEFERRE", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlLogAutorizaciones))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlLogAutorizaciones, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlVenGastosDetalle))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlVenGastosDetalle, "@RENMEZO_01VENTAGASTOSAD", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlCobranza))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlCobranza, "@RENMEZO_01COBRANZADET", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlVenDetSinProcesar))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlVenDetSinProcesar, "@RENMEZO_01VENDETSINPRO", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlFactura))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlFactura, "@RENMEZO_01FACTURA", sSucursal, out sError))
                        return false;
                }

                // The closing statement takes the escaped branch as {0} and the shortened folio as
                // {1}.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900142(), sSucursal.Replace("'", "''"), sFolioAuxiliar.Replace("'", "''"));

                // Runs last, after all entries and code updates, inside the same transaction.
                if (!EjecutarComandoTransaccion(sAlmacenTemp, ref oComandoSQL, "SincronizarBorradorVentaSQL", sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorVentaSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// ODBC twin of the sales routine, with the same table keys, loop, write-back order and
        /// closing query, but using the ODBC helpers on oComandoHANA.
        /// </summary>
        public bool SincronizarBorradorVentaHANA(ref OdbcCommand oComandoHANA, string sFolio, List<string[]> oListaAfectaciones, string sSucursal, out string sError)
        {
            string sFolioAuxiliar = string.Empty,
                   sCodigoControlVenta = string.Empty,
                   sCodigoControlDetAlmacen = string.Empty,
                   sCodigoControlParcesAlmacen = string.Empty,
                   sCodigoControlPermiRemiSoliTra = string.Empty,
                   sCodigoControlLogAutorizaciones = string.Empty,
                   sCodigoControlVenGastosDetalle = string.Empty,
                   sCodigoControlVenDetSinProcesar = string.Empty,
                   sCodigoControlCobranza = string.Empty,
                   sCodigoControlRetencImpuesto = string.Empty,
                   sCodigoControlFactura = string.Empty;
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Same eight-character cut as the SqlClient routine; a shorter folio throws and
                // returns false through the catch.
                sFolioAuxiliar = sFolio.Substring(8);

                // As in the SqlClient routine, entries run in list order and keys that match no
                // case are skipped.
                foreach (string[] sAfectacion in oListaAfectaciones)
                {
                    if (!string.IsNullOrEmpty(sAfectacion[1]))
                    {
                        switch (sAfectacion[0])
                        {
                            case "@RENMEZO_01VENTA":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlVenta, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTADETALLE":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlDetAlmacen, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PERMIREMSOLI":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlPermiRemiSoliTra, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PARCORTEFERRE":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlParcesAlmacen, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01LOGAUTORIZA":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlLogAutorizaciones, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTAGASTOSAD":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlVenGastosDetalle, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENDETSINPRO":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlVenDetSinProcesar, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01COBRANZADET":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlCobranza, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01VENTARETENIMP":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlRetencImpuesto, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01FACTURA":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlFactura, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;
                        }
                    }
                }

                // Only tables that received at least one entry are written back, in the same fixed
                // order as the SqlClient routine.
                if (!string.IsNullOrEmpty(sCodigoControlVenta))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlVenta, "@RENMEZO_01VENTA", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlDetAlmacen))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlDetAlmacen, "@RENMEZO_01VENTADETALLE", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlPermiRemiSoliTra))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlPermiRemiSoliTra, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlRetencImpuesto))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlRetencImpuesto, "@RENMEZO_01VENTARETENIMP", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlParcesAlmacen))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlParcesAlmacen, "@RENMEZO_01PARCORTEFERRE", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlLogAutorizaciones))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlLogAutorizaciones, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlVenGastosDetalle))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlVenGastosDetalle, "@RENMEZO_01VENTAGASTOSAD", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlCobranza))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlCobranza, "@RENMEZO_01COBRANZADET", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlVenDetSinProcesar))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlVenDetSinProcesar, "@RENMEZO_01VENDETSINPRO", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlFactura))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlFactura, "@RENMEZO_01FACTURA", sSucursal, out sError))
                        return false;
                }

                // Same closing query and arguments as the SqlClient sales routine, run last in the
                // shared transaction.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900142(), sSucursal.Replace("'", "''"), sFolioAuxiliar.Replace("'", "''"));

                if (!EjecutarComandoTransaccionHANA(sAlmacenTemp, ref oComandoHANA, "SincronizarBorradorVentaHANA", sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorVentaHANA");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Transfer routine. It follows the sales pattern with four table keys, its own write-back
        /// order (transfer, detail, PERMIREMSOLI, LOGAUTORIZA) and closing query 3900143.
        /// </summary>
        public bool SincronizarBorradorTraspasoSQL(ref SqlCommand oComandoSQL, string sFolio, List<string[]> oListaAfectaciones, string sSucursal, out string sError)
        {
            string sFolioAuxiliar = string.Empty,
                   sCodigoControlTraspaso = string.Empty,
                   sCodigoControlTraspasosDetalle = string.Empty,
                   sCodigoControlPermiRemiSoli = string.Empty,
                   sCodigoControlLogAutorizaciones = string.Empty;
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Same eight-character cut as the sales routines; a shorter folio throws and
                // returns false.
                sFolioAuxiliar = sFolio.Substring(8);

                // Only the four transfer keys are handled; sales keys in the list are ignored
                // here.
                foreach (string[] sAfectacion in oListaAfectaciones)
                {
                    if (!string.IsNullOrEmpty(sAfectacion[1]))
                    {
                        switch (sAfectacion[0])
                        {
                            case "@RENMEZO_01TRASPASO":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlTraspaso, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01TRASPASODET":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlTraspasosDetalle, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PERMIREMSOLI":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlPermiRemiSoli, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01LOGAUTORIZA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCodigoControlLogAutorizaciones, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;
                        }
                    }
                }

                // Write-back follows this fixed order and skips tables whose variable stayed
                // empty; the first failure returns false so the caller rolls back.
                if (!string.IsNullOrEmpty(sCodigoControlTraspaso))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlTraspaso, "@RENMEZO_01TRASPASO", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlTraspasosDetalle))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlTraspasosDetalle, "@RENMEZO_01TRASPASODET", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlPermiRemiSoli))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlPermiRemiSoli, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlLogAutorizaciones))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCodigoControlLogAutorizaciones, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError))
                        return false;
                }

                // Closing statement for transfers: {0} is the escaped branch and {1} is the
                // shortened folio.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900143(), sSucursal.Replace("'", "''"), sFolioAuxiliar.Replace("'", "''"));

                if (!EjecutarComandoTransaccion(sAlmacenTemp, ref oComandoSQL, "SincronizarBorradorTraspasoSQL", sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorTraspasoSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// ODBC twin of the transfer routine, with identical keys, write-back order and closing
        /// query.
        /// </summary>
        public bool SincronizarBorradorTraspasoHANA(ref OdbcCommand oComandoHANA, string sFolio, List<string[]> oListaAfectaciones, string sSucursal, out string sError)
        {
            string sFolioAuxiliar = string.Empty,
                   sCodigoControlTraspaso = string.Empty,
                   sCodigoControlTraspasosDetalle = string.Empty,
                   sCodigoControlPermiRemiSoli = string.Empty,
                   sCodigoControlLogAutorizaciones = string.Empty;
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Same eight-character cut; a shorter folio throws and returns false through the
                // catch.
                sFolioAuxiliar = sFolio.Substring(8);

                foreach (string[] sAfectacion in oListaAfectaciones)
                {
                    if (!string.IsNullOrEmpty(sAfectacion[1]))
                    {
                        switch (sAfectacion[0])
                        {
                            case "@RENMEZO_01TRASPASO":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlTraspaso, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01TRASPASODET":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlTraspasosDetalle, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01PERMIREMSOLI":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlPermiRemiSoli, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;

                            case "@RENMEZO_01LOGAUTORIZA":
                                if (!EjecutarConsultaAfectacionBorradorHANA(ref oComandoHANA, ref sCodigoControlLogAutorizaciones, sAfectacion[1], sAfectacion[0], sSucursal, out sError))
                                    return false;
                                break;
                        }
                    }
                }

                // Same write-back order as the SqlClient transfer routine, on the shared ODBC
                // transaction.
                if (!string.IsNullOrEmpty(sCodigoControlTraspaso))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlTraspaso, "@RENMEZO_01TRASPASO", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlTraspasosDetalle))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlTraspasosDetalle, "@RENMEZO_01TRASPASODET", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlPermiRemiSoli))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlPermiRemiSoli, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError))
                        return false;
                }

                if (!string.IsNullOrEmpty(sCodigoControlLogAutorizaciones))
                {
                    if (!ActualizarCodigoControlSucursalHANA(ref oComandoHANA, sCodigoControlLogAutorizaciones, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError))
                        return false;
                }

                // Runs after all entries and code updates, as the last statement of the
                // transaction.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900143(), sSucursal.Replace("'", "''"), sFolioAuxiliar.Replace("'", "''"));
                if (!EjecutarComandoTransaccionHANA(sAlmacenTemp, ref oComandoHANA, "SincronizarBorradorTraspasoSQL", sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorVentaSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Handles one entry on the shared command: it fetches the table's current code, runs the
        /// template with branch plus code substituted, advances the code, then validates the new
        /// code. The advanced code reaches the caller through sCodigoControl, ready for the next
        /// entry of the same table or for the final write-back.
        /// </summary>
        public bool EjecutarConsultaAfectacionBorradorSQL(ref SqlCommand oComandoSQL, ref string sCodigoControl, string sCadenaAfectacion, string sTabla, string sSucursal, out string sError)
        {
            String[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Receives the caller's current value by ref and may replace it; on the first
                // entry for a table that value is still empty.
                if (!ObtenerCodigoControlSucursalSQL(ref oComandoSQL, ref sCodigoControl, sTabla, sSucursal, out sError))
                    return false;

                // {0} receives the escaped branch followed directly by the code; for branch "S01"
                // and code "0005" it becomes "S010005". Literal braces in the template must be
                // doubled, because any other placeholder index or a single brace makes
                // string.Format throw and the method return false.
                sAlmacenTemp[0] = string.Format(sCadenaAfectacion, sSucursal.Replace("'", "''") + sCodigoControl);

                // The statement runs before the code advances, so it uses the code obtained above,
                // not the next one.
                if (!EjecutarComandoTransaccion(sAlmacenTemp, ref oComandoSQL, "EjecutarConsultaAfectacionBorradorSQL", sSucursal, out sError))
                    return false;

                // ObtenerCodigoControlSiguienteSucursal is given only the code itself, without the
                // command or branch, so the next value is derived from the current one.
                if (!ObtenerCodigoControlSiguienteSucursal(ref sCodigoControl, out sError))
                    return false;

                // Validation runs on the same command and transaction, so any query it issues sees
                // the rows just written even though they are not yet committed.
                if (!ValidarCodigoControlPorSucursalValidoSQL(ref oComandoSQL, ref sCodigoControl, sTabla, sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + "Clase: RENMEZO_SW_RetailOne Método: EjecutarConsultaAfectacionBorradorSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// ODBC twin of EjecutarConsultaAfectacionBorradorSQL, with the same four steps in the same
        /// order on the shared ODBC command.
        /// </summary>
        public bool EjecutarConsultaAfectacionBorradorHANA(ref OdbcCommand oComandoHANA, ref string sCodigoControl, string sCadenaAfectacion, string sTabla, string sSucursal, out string sError)
        {
            String[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                if (!ObtenerCodigoControlSucursalHANA(ref oComandoHANA, ref sCodigoControl, sTabla, sSucursal, out sError))
                    return false;

                sAlmacenTemp[0] = string.Format(sCadenaAfectacion, sSucursal.Replace("'", "''") + sCodigoControl);

                // Unlike the SqlClient twin, an empty method name is passed here along with the
                // statement.
                if (!EjecutarComandoTransaccionHANA(sAlmacenTemp, ref oComandoHANA, "", sSucursal, out sError))
                    return false;

                if (!ObtenerCodigoControlSiguienteSucursal(ref sCodigoControl, out sError))
                    return false;

                if (!ValidarCodigoControlPorSucursalValidoHANA(ref oComandoHANA, ref sCodigoControl, sTabla, sSucursal, out sError))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                // Nothing is logged here, unlike the SqlClient twin; the exception text reaches
                // the caller only through sError, since false is returned rather than thrown.
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Writes the final control code for one table and branch using query 3900139 on the shared
        /// command, so the update commits or rolls back together with the rest of the folio.
        /// </summary>
        public bool ActualizarCodigoControlSucursalSQL(ref SqlCommand oComandoSQL, string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Placeholders: {0} is the code, {1} is the table key and {2} is the branch with
                // quotes doubled; the code and table key are inserted as given.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900139(), sCodigoControl, sTabla, sSucursal.Replace("'", "''"));

                return EjecutarComandoTransaccion(sAlmacenTemp, ref oComandoSQL, "ActualizarCodigoControlSucursalSQL", sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ActualizarCodigoControlSucursalSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// ODBC twin of ActualizarCodigoControlSucursalSQL, using the same query on the shared ODBC
        /// transaction.
        /// </summary>
        public bool ActualizarCodigoControlSucursalHANA(ref OdbcCommand oComandoHANA, string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            string[] sAlmacenTemp = new String[1];

            try
            {
                sError = string.Empty;

                // Same placeholder layout as the SqlClient version: code, table key, then escaped
                // branch.
                sAlmacenTemp[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900139(), sCodigoControl, sTabla, sSucursal.Replace("'", "''"));

                return EjecutarComandoTransaccionHANA(sAlmacenTemp, ref oComandoHANA, "ActualizarCodigoControlSucursalHANA", sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ActualizarCodigoControlSucursalHANA");
                sError = ex.ToString();
                return false;
            }
        }
    }
}
