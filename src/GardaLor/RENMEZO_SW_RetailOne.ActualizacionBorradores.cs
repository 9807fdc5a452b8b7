/*
 * Assigns control codes per table and branch inside an open transaction, and applies store-side
 * updates to sale and transfer drafts, with matching paths for SQL Server (SqlCommand) and HANA
 * (OdbcCommand). ActualizarBorrador first checks that the draft exists and still needs updating.
 * It then asks ObtenerTipoBD which engine is in use and hands off to ActualizarBorradorSQL or
 * ActualizarBorradorHANA, which open a connection, begin a transaction and call the per-type
 * worker with a command bound to it. The control-code methods take that same command by ref, so
 * their reads, seeding insert and checks all run inside the caller's transaction. Failures come
 * back as false or null, with an error code or exception text in sError; most methods also log
 * through GuardarError.
 */
namespace GardaLor {
    using System;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Xml.Serialization;
    using System.Data.SqlClient;
    using System.Data.OleDb;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Odbc;
    using System.Reflection;
    using System.Globalization;
    using Microsoft.VisualBasic;
    using Ionic.Zip;
    using AltaTix;

    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        //***************MÉTODOS GET*****************//
        public Boolean ObtenerCodigoControlSucursalSQL(ref SqlCommand oComandoSQL, ref string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            // Finds the next usable control code for table sTabla and branch sSucursal in three
            // steps on the caller's transaction. It makes sure a tracking row exists, reads the
            // stored code, then lets ValidarCodigoControlPorSucursalValidoSQL advance it past
            // codes already in use. On failure it returns false with an error code or exception
            // text in sError.
            string sQuery = string.Empty;
            string[] sInsert = new string[1];
            try
            {
                sError = string.Empty;
                // Single quotes in the branch are doubled so it stays inside its SQL string
                // literal. The query must return a row with a Contar column; a null or empty
                // result counts as failure.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900134(), sTabla, sSucursal.Replace("'", "''"));
                using (DataTable oTabla = RegresarResultadoTransaccion(sQuery, ref oComandoSQL, "ObtenerCodigoControlSucursalSQL", sSucursal, out sError))
                {
                    if (oTabla == null || oTabla.Rows.Count == 0)
                    {
                        // Error text from RegresarResultadoTransaccion takes priority. Code 39505
                        // is only filled in when the query left sError empty.
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "39505";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // A Contar of zero means no control-code row exists yet for this table and
                    // branch, so one is created before the read below.
                    if (Convert.ToInt32(oTabla.Rows[0]["Contar"]) == 0)
                    {
                        // This query takes no parameters and supplies the Registro value used for
                        // the new row in the insert that follows.
                        sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta3900135();
                        using (DataTable oTablaTemporal = RegresarResultadoTransaccion(sQuery, ref oComandoSQL, "ObtenerCodigoControlSucursalSQL", sSucursal, out sError))
                        {
                            if (oTablaTemporal == null || oTablaTemporal.Rows.Count == 0)
                            {
                                if (string.IsNullOrEmpty(sError))
                                {
                                    sError = "39505";
                                }
                                GuardarError(sError + " Consulta: " + sQuery);
                                return false;
                            }

                            // The seed row gets Registro, the table name, the escaped branch and
                            // the start code "AAAAAAAAAAAA". This way the read below finds a code
                            // even on first use.
                            sInsert[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900136(), new object[] { oTablaTemporal.Rows[0]["Registro"].ToString(), sTabla, sSucursal.Replace("'", "''"), "AAAAAAAAAAAA" });
                            // The insert runs on the caller's command and transaction, so it is
                            // rolled back with the rest of the draft update if the caller does not
                            // commit.
                            if (!EjecutarComandoTransaccion(sInsert, ref oComandoSQL, "ObtenerCodigoControlSucursalSQL", sSucursal, out sError))
                            {
                                if (string.IsNullOrEmpty(sError))
                                {
                                    sError = "27825";
                                }
                                GuardarError(sError + " Consulta: " + sInsert[0]);
                                return false;
                            }
                        }
                    }
                }

                // Reads the stored code for the table and branch; this runs whether or not the
                // seed insert above happened.
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900137(), sTabla, sSucursal.Replace("'", "''"));
                using (DataTable oTabla = RegresarResultadoTransaccion(sQuery, ref oComandoSQL, "ObtenerCodigoControlSucursalSQL", sSucursal, out sError))
                {
                    if (oTabla == null || oTabla.Rows.Count == 0)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "39505";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // The stored value "Z99999999999" stops the method with code 0624 instead of
                    // handing out a code.
                    if (oTabla.Rows[0]["CodigoControl"].ToString() == "Z99999999999")
                    {
                        sError = "0624";
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // A null or empty stored code falls back to the same "AAAAAAAAAAAA" start
                    // value used when seeding.
                    if (oTabla.Rows[0]["CodigoControl"] is DBNull || string.IsNullOrEmpty(oTabla.Rows[0]["CodigoControl"].ToString()))
                    {
                        sCodigoControl = "AAAAAAAAAAAA";
                    }
                    else
                    {
                        sCodigoControl = oTabla.Rows[0]["CodigoControl"].ToString();
                    }
                }

                // The stored code is only a starting point. Validation may advance sCodigoControl
                // several times until no existing record uses it, and the caller receives that
                // final value.
                if (!ValidarCodigoControlPorSucursalValidoSQL(ref oComandoSQL, ref sCodigoControl, sTabla, sSucursal, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions, including a Contar value that Convert.ToInt32 cannot convert, are
                // logged and returned as the full exception text in sError.
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ObtenerCodigoControlSucursalSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// HANA counterpart of ObtenerCodigoControlSucursalSQL, with the same steps, fallbacks and
        /// error codes, running through RegresarResultadoTransaccionHANA and
        /// EjecutarComandoTransaccionHANA on an OdbcCommand. Both paths format the same
        /// RENMEZO_Cl_ConsultasBD queries, so changing one of those queries affects both engines.
        /// </summary>
        public Boolean ObtenerCodigoControlSucursalHANA(ref OdbcCommand oComandoHANA, ref string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            string sQuery = string.Empty;
            string[] sInsert = new string[1];
            try
            {
                sError = string.Empty;
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900134(), sTabla, sSucursal.Replace("'", "''"));
                using (DataTable oTabla = RegresarResultadoTransaccionHANA(sQuery, ref oComandoHANA, "ObtenerCodigoControlSucursalHANA", sSucursal, out sError))
                {
                    if (oTabla == null || oTabla.Rows.Count == 0)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "39505";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // As in the SQL path, a zero Contar triggers creation of the tracking row
                    // before the code is read.
                    if (Convert.ToInt32(oTabla.Rows[0]["Contar"]) == 0)
                    {
                        sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta3900135();
                        using (DataTable oTablaTemporal = RegresarResultadoTransaccionHANA(sQuery, ref oComandoHANA, "ObtenerCodigoControlSucursal", sSucursal, out sError))
                        {
                            if (oTablaTemporal == null || oTablaTemporal.Rows.Count == 0)
                            {
                                if (string.IsNullOrEmpty(sError))
                                {
                                    sError = "39505";
                                }
                                GuardarError(sError + " Consulta: " + sQuery);
                                return false;
                            }

                            // Seeds the tracking row with "AAAAAAAAAAAA" on the caller's HANA
                            // transaction, so it commits or rolls back with the draft update.
                            sInsert[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900136(), new object[] { oTablaTemporal.Rows[0]["Registro"].ToString(), sTabla, sSucursal.Replace("'", "''"), "AAAAAAAAAAAA" });
                            if (!EjecutarComandoTransaccionHANA(sInsert, ref oComandoHANA, "ObtenerCodigoControlSucursalHANA", sSucursal, out sError))
                            {
                                if (string.IsNullOrEmpty(sError))
                                {
                                    sError = "27825";
                                }
                                GuardarError(sError + " Consulta: " + sInsert[0]);
                                return false;
                            }
                        }
                    }
                }

                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900137(), sTabla, sSucursal.Replace("'", "''"));
                using (DataTable oTabla = RegresarResultadoTransaccionHANA(sQuery, ref oComandoHANA, "ObtenerCodigoControlSucursalHANA", sSucursal, out sError))
                {
                    if (oTabla == null || oTabla.Rows.Count == 0)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "39505";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // The exhausted value "Z99999999999" yields code 0624, and a null or empty
                    // code falls back to "AAAAAAAAAAAA", exactly as in the SQL path.
                    if (oTabla.Rows[0]["CodigoControl"].ToString() == "Z99999999999")
                    {
                        sError = "0624";
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    if (oTabla.Rows[0]["CodigoControl"] is DBNull || string.IsNullOrEmpty(oTabla.Rows[0]["CodigoControl"].ToString()))
                    {
                        sCodigoControl = "AAAAAAAAAAAA";
                    }
                    else
                    {
                        sCodigoControl = oTabla.Rows[0]["CodigoControl"].ToString();
                    }
                }

                // Validation may advance sCodigoControl repeatedly before this method reports
                // success.
                if (!ValidarCodigoControlPorSucursalValidoHANA(ref oComandoHANA, ref sCodigoControl, sTabla, sSucursal, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ObtenerCodigoControlSucursalHANA");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Advances sCodigoControl until query 3900138 finds no row for it, so the code left behind
        /// is the first one, counting up from the starting value, that is not present. Each round
        /// joins the escaped branch and the code into one query argument. For branch "S1" and code
        /// "AAAAAAAAAAAB" that argument is "S1AAAAAAAAAAAB".
        /// </summary>
        public Boolean ValidarCodigoControlPorSucursalValidoSQL(ref SqlCommand oComandoSQL, ref string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            string sQuery = string.Empty;
            DataTable oTabla = new DataTable();
            try
            {
                sError = string.Empty;
                do
                {
                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900138(), sTabla, sSucursal.Replace("'", "''") + sCodigoControl);
                    oTabla = RegresarResultadoTransaccion(sQuery, ref oComandoSQL, "ValidarCodigoControlPorSucursalValidoSQL", sSucursal, out sError);

                    // Only a null table is an error here, with fallback code 0623. An empty table
                    // is the success condition that ends the loop.
                    if (oTabla == null)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "0623";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // A returned row means the code is taken, so the next code is computed and the
                    // loop queries again with it.
                    if (oTabla.Rows.Count > 0)
                    {
                        // Returns without logging here, since
                        // ObtenerCodigoControlSiguienteSucursal logs its own exceptions.
                        if (!ObtenerCodigoControlSiguienteSucursal(ref sCodigoControl, out sError))
                        {
                            return false;
                        }
                    }

                } while (oTabla.Rows.Count != 0);

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ValidarCodigoControlPorSucursalValidoSQL");
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// HANA counterpart of ValidarCodigoControlPorSucursalValidoSQL: same loop, query and
        /// fallback code 0623, run through RegresarResultadoTransaccionHANA on the caller's
        /// OdbcCommand.
        /// </summary>
        public Boolean ValidarCodigoControlPorSucursalValidoHANA(ref OdbcCommand oComandoHANA, ref string sCodigoControl, string sTabla, string sSucursal, out string sError)
        {
            string sQuery = string.Empty;
            DataTable oTabla = new DataTable();
            try
            {
                sError = string.Empty;
                do
                {
                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900138(), sTabla, sSucursal.Replace("'", "''") + sCodigoControl);
                    oTabla = RegresarResultadoTransaccionHANA(sQuery, ref oComandoHANA, "ValidarCodigoControlPorSucursalValidoHANA", sSucursal, out sError);

                    if (oTabla == null)
                    {
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "0623";
                        }
                        GuardarError(sError + " Consulta: " + sQuery);
                        return false;
                    }

                    // Each taken code is replaced by the next one and checked again on the same
                    // transaction.
                    if (oTabla.Rows.Count > 0)
                    {
                        if (!ObtenerCodigoControlSiguienteSucursal(ref sCodigoControl, out sError))
                        {
                            return false;
                        }
                    }

                } while (oTabla.Rows.Count != 0);

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ValidarCodigoControlPorSucursalValidoHANA");
                sError = ex.ToString();
                return false;
            }
            finally
            {
                oTabla = null;
            }
        }

        /// <summary>
        /// Advances a control code by one step. Codes that int.TryParse accepts are incremented as
        /// numbers. All other codes are stepped one character at a time from the right, using ASCII
        /// values via the Visual Basic Strings.Asc and Strings.Chr helpers.
        /// </summary>
        public bool ObtenerCodigoControlSiguienteSucursal(ref string sCodigoControl, out string sError)
        {
            string sCIncr = string.Empty;
            try
            {
                sError = string.Empty;
                int k = 0;
                int iAscii = 0;
                long sResultado = 0;

                // Holds one single-character string per position, so one position can be replaced
                // without rebuilding the whole code.
                string[] rLista = new string[sCodigoControl.Length];

                // k serves both as the parse target here and as a loop index below. The parsed
                // number is not used, because the numeric branch parses again as long.
                if (!int.TryParse(sCodigoControl, out k))
                {
                    for (k = 0; k < sCodigoControl.Length; k++)
                    {
                        rLista[k] = sCodigoControl.Substring(k, 1);
                    }

                    // Walks from the last character to the first. Setting k to -1 stops the loop
                    // once a position has been advanced.
                    for (k = sCodigoControl.Length - 1; k >= 0; k = k - 1)
                    {
                        iAscii = Strings.Asc(rLista[k]);

                        // Ordinary characters move to the next ASCII value, so "AAAAAAAAAAAA"
                        // becomes "AAAAAAAAAAAB" and "AAAAAAAAAAA1" becomes "AAAAAAAAAAA2".
                        iAscii = iAscii + 1;
                        switch (iAscii)
                        {
                            // 58 follows '9' in ASCII, so a '9' is replaced by 'A'. Because
                            // continue skips the exit, the loop then also advances the character
                            // to its left.
                            case 58:
                                iAscii = 65;
                                rLista[k] = Strings.Chr(iAscii).ToString();
                                continue;
                            // 91 follows 'Z' in ASCII. At any position except the first, the
                            // character becomes '0' and the loop stops, so "AAAAAAAAAAAZ" becomes
                            // "AAAAAAAAAAA0".
                            case 91:
                                if (k == 0)
                                {
                                    k--;
                                }
                                else
                                {
                                    iAscii = 48;
                                    rLista[k] = Strings.Chr(iAscii).ToString();
                                    k = -1; //Sale
                                }
                                break;
                            default:
                                rLista[k] = Strings.Chr(iAscii).ToString();
                                k = -1; //Sale
                                break;
                        }
                    }

                    // Rebuilds the code from the array in its original order, so the result keeps
                    // the input's length.
                    sCIncr = "";

                    for (k = 0; k < sCodigoControl.Length; k++)
                    {
                        sCIncr = sCIncr + rLista[k];
                    }
                }
                else
                {
                    // The value already fits in int, so adding one as a long cannot overflow; "41"
                    // yields "42".
                    sResultado = long.Parse(sCodigoControl);
                    sResultado = sResultado + 1;
                    sCIncr = sResultado.ToString();
                }

                // sCodigoControl is replaced only after the new value is fully built, so on an
                // exception the caller keeps the previous code.
                sCodigoControl = sCIncr;
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ObtenerCodigoControlSiguienteSucursal");
                sError = ex.ToString();
                return false;
            }
        }

        //*****************MÉTODOS POST***************//
        //******SINCRONIZAR BORRADOR ESTATUS CERRADO*******//
        [WebMethod]
        public bool SincronizarBorradorEstatusCerrado(string sFolio, string sFolioDestino, string sSucursal, string sTipoBorrador, out string sError)
        {
            // Runs one update for a closed draft, chosen by sTipoBorrador and formatted with the
            // quote-escaped sFolio and sFolioDestino. It goes through AfectarBaseDatos for
            // sSucursal rather than on a command supplied by the caller.
            string sQuery = string.Empty;
            try
            {
                sError = string.Empty;
                // Only "CBVE" and "CBTR" select a statement. For any other type, sQuery is still
                // empty when it is passed to AfectarBaseDatos.
                switch (sTipoBorrador)
                {
                    case "CBVE":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate40000015(), sFolio.Replace("'", "''"), sFolioDestino.Replace("'", "''"));
                        break;
                    case "CBTR":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarSentenciaUpdate4100001(), sFolio.Replace("'", "''"), sFolioDestino.Replace("'", "''"));
                        break;
                }

                // AfectarBaseDatos takes an array of statements, so the single update is wrapped
                // in a one-element array.
                if (!AfectarBaseDatos(new string[] { sQuery }, sSucursal, out sError))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: SincronizarBorradorEstatusCerrado");
                sError = ex.ToString();
                return false;
            }
        }

        //********VALIDAR ANTICIPOS BORRADOR VENTA******//
        [WebMethod]
        public Boolean ValidarAnticiposBorradorVenta(string sSucursal, DataSet oDatosAnticipos, ref Boolean bEsLenguaje, ref string sAnticiposConError, out string sError)
        {
            // Checks each advance payment row in the first table of oDatosAnticipos with query
            // 3900144. It returns true only when every row's Contar is non-zero. Each failing row
            // appends its DocNum and a comma to sAnticiposConError; for DocNum 101 and 205 that
            // gives "101,205,". Existing text in the ref string is kept because the method
            // appends.
            string sQuery = string.Empty;
            bool bAnticiposNoValidos = false;
            try
            {
                sError = string.Empty;
                // bEsLenguaje is reset first. It becomes true only when a query returns nothing
                // without error text, in which case sError holds code 2669. Any other failure
                // leaves it false with the error text in sError.
                bEsLenguaje = false;
                foreach (DataRow item in oDatosAnticipos.Tables[0].Rows)
                {
                    // The amount is written with the invariant culture so its decimal separator is
                    // a period whatever the server culture. DocEntry is quote-escaped.
                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900144(), item["DocEntry"].ToString().Replace("'", "''"), Convert.ToDouble(item["Monto"]).ToString(CultureInfo.InvariantCulture).Replace(",", "."));
                    using (DataTable oTable = RegresarResultado(sQuery, sSucursal, out sError))
                    {
                        // A failed or empty query stops the whole check at once. A zero count only
                        // marks the row and lets the loop continue.
                        if (oTable == null || oTable.Rows.Count == 0)
                        {
                            if (String.IsNullOrEmpty(sError))
                            {
                                bEsLenguaje = true;
                                sError = "2669";
                            }
                            else
                            {
                                bEsLenguaje = false;
                            }
                            return false;
                        }

                        if (Convert.ToInt32(oTable.Rows[0]["Contar"]) == 0)
                        {
                            bAnticiposNoValidos = true;
                            sAnticiposConError += item["DocNum"].ToString() + ",";
                        }
                    }
                }
                // Because zero counts do not leave the loop, the DocNum list covers every failing
                // row before false is returned.
                if (bAnticiposNoValidos)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unlike most methods here, exceptions are returned in sError without a call to
                // GuardarError.
                bEsLenguaje = false;
                sError = ex.ToString();
                return false;
            }
        }

        //******OBTENER BORRADORES CON STATUS A ACTUALIZAR*******//
        [WebMethod]
        public DataTable ObtenerBorradoresConStatusAActualizar(string sSucursal, out string sError)
        {
            // Returns the rows query 3900145 finds for the escaped branch, passing
            // RegresarResultado's table and sError straight through. Only an exception raised here
            // produces a null result with logging.
            string sQuery = string.Empty;
            try
            {
                sError = string.Empty;
                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900145(), sSucursal.Replace("'", "''"));
                return RegresarResultado(sQuery, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: ObtenerBorradoresConStatusAActualizar");
                sError = ex.ToString();
                return null;
            }
        }

        //****ELIMINAR REGISTRO DE ACTUALIZACION DE STATUS DE BORRADOR*****//
        [WebMethod]
        public bool EliminarRegistroActualizacionStatusBorrador(string sSucursal, string sTipo, string sFolio, int iOrden, out string sError)
        {
            // Deletes one status-update record, selected by folio, branch, type and iOrden,
            // through AfectarBaseDatos. A null sTipo is passed on as null, which string.Format
            // renders as an empty string.
            string[] sDeleteArray = new string[1];
            try
            {
                sError = string.Empty;
                sDeleteArray[0] = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900146(), sFolio.Replace("'", "''"), sSucursal.Replace("'", "''"), sTipo == null ? null : sTipo.Replace("'", "''"), iOrden);
                return AfectarBaseDatos(sDeleteArray, sSucursal, out sError);
            }
            catch (Exception ex)
            {
                // Exceptions are returned in sError without logging.
                sError = ex.ToString();
                return false;
            }
        }

        //******ACTUALIZAR BORRADOR*********//
        [WebMethod]
        public Boolean ActualizarBorrador(string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, string sTipoBorrador, out string sError)
        {
            // Entry point for applying a draft update. It first checks with a per-type query that
            // the draft exists and still needs updating, then passes all arguments unchanged to
            // ActualizarBorradorSQL or ActualizarBorradorHANA.
            string sQuery = string.Empty;
            try
            {
                sError = string.Empty;

                // Only "BOVE" and "BOTR" select a check query; any other type leaves sQuery empty.
                switch (sTipoBorrador)
                {
                    case "BOVE":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900140(), sFolio.Replace("'", "''"));
                        break;
                    case "BOTR":
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900141(), sFolio.Replace("'", "''"));
                        break;
                }

                // This check runs through RegresarResultado outside any transaction, before the
                // connection for the update itself is opened.
                using (DataTable oTabla = RegresarResultado(sQuery, sSucursal, out sError))
                {
                    if (oTabla == null || oTabla.Rows.Count == 0)
                    {
                        // Query error text is rethrown, so the catch below logs it with this
                        // method's name and returns the exception text in sError.
                        if (!string.IsNullOrEmpty(sError))
                        {
                            throw new Exception(sError);
                        }
                        else
                        {
                            //Mensaje que borrador no se encuentra.
                            sError = "39557";
                        }
                        return false;
                    }

                    // A row with Contar zero stops the method with 39558 before any data is
                    // changed.
                    if (Convert.ToInt32(oTabla.Rows[0]["Contar"]) == 0)
                    {
                        //Mensaje que indica que un borrador ya se encuentra actualizado desde la tienda.
                        sError = "39558";
                        return false;
                    }
                }

                // Only the exact string "SQL" selects SQL Server; every other result, including
                // one from a failed lookup, goes to the HANA path. The sError written by
                // ObtenerTipoBD is overwritten by the out argument of the call that follows.
                switch (ObtenerTipoBD(string.Empty, false, out sError))
                {
                    case "SQL":
                        if (!ActualizarBorradorSQL(sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, sTipoBorrador, out sError))
                        {
                            return false;
                        }
                        break;
                    default:
                        if (!ActualizarBorradorHANA(sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, sTipoBorrador, out sError))
                        {
                            return false;
                        }
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Runs a whole draft update for one branch in a single SqlTransaction. It opens a
        /// connection from RegresarCadenadeConexion, binds a command to a new transaction,
        /// dispatches by draft type, and commits only when the worker succeeds.
        /// </summary>
        public Boolean ActualizarBorradorSQL(string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, string sTipoBorrador, out string sError)
        {
            // bError stays true on every path except a completed commit. The finally block uses it
            // to decide whether to roll back and close, which covers both early returns and
            // exceptions.
            Boolean bError = true;
            SqlCommand oComandoSQL;
            //Definición de conexion a las bases de datos
            SqlTransaction oTran = null;
            SqlConnection oConexion = null;

            try
            {
                sError = string.Empty;
                //ABRIR CONEXION
                using (oConexion = new SqlConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoSQL = new SqlCommand();
                    oComandoSQL.Connection = oConexion;
                    oConexion.Open();

                    // Establece el objeto transacción
                    oTran = oConexion.BeginTransaction();

                    // Establece la Transaacción de SQL
                    oComandoSQL.Transaction = oTran;

                    // A worker returning false leaves before Commit, so the finally block attempts
                    // a rollback of statements already run on this command. Types other than
                    // "BOVE" and "BOTR" run nothing and commit an empty transaction.
                    switch (sTipoBorrador)
                    {
                        case "BOVE":
                            if (!ActualizarBorradorVentaSQL(ref oComandoSQL, sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                        case "BOTR":
                            if (!ActualizarBorradorTraspasoSQL(ref oComandoSQL, sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                    }

                    //TERMINAR TRANSACCION
                    oTran.Commit();
                    oConexion.Close();
                }

                // Set only after Commit, so a failure inside Commit still reaches the rollback
                // branch.
                bError = false;
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = ex.ToString();
                return false;
            }
            finally
            {
                if (bError)
                {
                    // Rollback is attempted only while the transaction still reports a connection.
                    if (oTran != null && oTran.Connection != null)
                    {
                        oTran.Rollback();
                    }
                    if (oConexion != null)
                    {
                        oConexion.Close();
                    }
                }
                oComandoSQL = null;
                oTran = null;
            }
        }

        /// <summary>
        /// HANA counterpart of ActualizarBorradorSQL: same commit and rollback handling through
        /// bError, but with an OdbcConnection and OdbcTransaction, and with the HANA workers
        /// receiving an OdbcCommand.
        /// </summary>
        public Boolean ActualizarBorradorHANA(string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, string sTipoBorrador, out string sError)
        {
            OdbcCommand oComandoHANA;
            //Definición de conexion a las bases de datos
            OdbcTransaction oTran = null;
            OdbcConnection oConexion = null;
            Boolean bError = true;

            try
            {
                sError = string.Empty;
                //ABRIR CONEXION
                using (oConexion = new OdbcConnection(RegresarCadenadeConexion(sSucursal, out sError)))
                {
                    oComandoHANA = new OdbcCommand();
                    oComandoHANA.Connection = oConexion;
                    oConexion.Open();

                    // Establece el objeto transacción
                    oTran = oConexion.BeginTransaction();

                    // Establece la Transaacción de SQL
                    oComandoHANA.Transaction = oTran;

                    // A false result from either worker skips the commit, leaving rollback to the
                    // finally block.
                    switch (sTipoBorrador)
                    {
                        case "BOVE":
                            if (!ActualizarBorradorVentaHANA(ref oComandoHANA, sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                        case "BOTR":
                            if (!ActualizarBorradorTraspasoHANA(ref oComandoHANA, sFolio, oAfectacionesCodigoControl, oAfectacionesSimples, sSucursal, out sError))
                            {
                                return false;
                            }
                            break;
                    }

                    //TERMINAR TRANSACCION
                    oTran.Commit();
                    oConexion.Close();
                }

                // Cleared only after a successful commit, so every other exit path takes the
                // rollback branch.
                bError = false;
                return true;
            }
            catch (Exception ex)
            {
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = ex.ToString();
                return false;
            }
            finally
            {
                if (bError)
                {
                    if (oTran != null && oTran.Connection != null)
                    {
                        oTran.Rollback();
                    }
                    if (oConexion != null)
                    {
                        oConexion.Close();
                    }
                }
                oComandoHANA = null;
                oTran = null;
            }
        }

        /// <summary>
        /// Applies a sale draft on the caller's transaction in three passes. It runs the plain
        /// statements in oAfectacionesSimples, feeds each table-and-value pair to
        /// EjecutarConsultaAfectacionBorradorSQL, then updates the stored control code for every
        /// table whose string was filled.
        /// </summary>
        public Boolean ActualizarBorradorVentaSQL(ref SqlCommand oComandoSQL, string sFolio, List<string[]> oAfectacionesCodigoControl, string[] oAfectacionesSimples, string sSucursal, out string sError)
        {
            // Each string belongs to one table and is passed by ref to
            // EjecutarConsultaAfectacionBorradorSQL. If it is still empty after the loop, that
            // table gets no control-code update.
            string sPermisoRemision = string.Empty;
            string sRetencionImpuestos = string.Empty;
            string sVentaDetalle = string.Empty;
            string sParteCorteFerricinas = string.Empty;
            string sLogAutorizacion = string.Empty;
            string sGastosAdicionales = string.Empty;
            string sCobranzaDetalle = string.Empty;
            string sVentaProductosSinInventario = string.Empty;
            string sFactura = string.Empty;
            
            try
            {
                sError = string.Empty;
                // The simple statements run first, so a failure here returns before any
                // control-code work starts.
                if (!EjecutarComandoTransaccion(oAfectacionesSimples, ref oComandoSQL, "SincronizarBorradorVentaSQL", sSucursal, out sError))
                {
                    return false;
                }

                // Each entry holds the table name at index 0 and a value at index 1. Entries with
                // a null or empty value, and table names not listed in the switch, are skipped
                // without error.
                foreach (string[] sCodigoControl in oAfectacionesCodigoControl)
                {
                    if (!string.IsNullOrEmpty(sCodigoControl[1]))
                    {
                        switch (sCodigoControl[0])
                        {
                            // Entries naming the same table share one ref string, so later calls
                            // see what earlier entries left in it.
                            case "@RENMEZO_01VENTADETALLE":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sVentaDetalle, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01PERMIREMSOLI":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sPermisoRemision, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01PARCORTEFERRE":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sParteCorteFerricinas, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01LOGAUTORIZA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sLogAutorizacion, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01VENTAGASTOSAD":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sGastosAdicionales, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01VENDETSINPRO":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sVentaProductosSinInventario, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01COBRANZADET":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sCobranzaDetalle, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01VENTARETENIMP":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sRetencionImpuestos, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                            case "@RENMEZO_01FACTURA":
                                if (!EjecutarConsultaAfectacionBorradorSQL(ref oComandoSQL, ref sFactura, sCodigoControl[1], sCodigoControl[0], sSucursal, out sError))
                                {
                                    return false;
                                }
                                break;
                        }
                    }
                }

                // The second pass runs in a fixed order that differs from the case order above.
                // Each call pairs a string with the table name literal it was filled for.
                if (!string.IsNullOrEmpty(sVentaDetalle))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sVentaDetalle, "@RENMEZO_01VENTADETALLE", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sPermisoRemision))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sPermisoRemision, "@RENMEZO_01PERMIREMSOLI", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sRetencionImpuestos))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sRetencionImpuestos, "@RENMEZO_01VENTARETENIMP", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sParteCorteFerricinas))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sParteCorteFerricinas, "@RENMEZO_01PARCORTEFERRE", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sLogAutorizacion))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sLogAutorizacion, "@RENMEZO_01LOGAUTORIZA", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sGastosAdicionales))
                {

                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sGastosAdicionales, "@RENMEZO_01VENTAGASTOSAD", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sCobranzaDetalle))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sCobranzaDetalle, "@RENMEZO_01COBRANZADET", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sVentaProductosSinInventario))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sVentaProductosSinInventario, "@RENMEZO_01VENDETSINPRO", sSucursal, out sError))
                    {
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(sFactura))
                {
                    if (!ActualizarCodigoControlSucursalSQL(ref oComandoSQL, sFactura, "@RENMEZO_01FACTURA", sSucursal, out sError))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logs with the method name obtained through reflection at run time and returns
                // the exception text in sError.
                GuardarError(ex.ToString() + " Clase: RENMEZO_SW_RetailOne Método: " + MethodBase.GetCurrentMethod().Name);
                sError = ex.ToString();
                return false;
            }
        }
    }
}
