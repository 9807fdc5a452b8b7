/*
 * Hands out and advances sequential control codes used as keys for rows written to many business
 * tables, and uses them to save membership and points-log rows in one database transaction.
 * RegresarCodigoControl reads the current code for one table and passes it through
 * ActualizarCodigoControl. RegresarCodigoControlSiguiente computes the code that follows a given
 * one. ActualizarDatosPromocionesPuntos takes a starting code from RegresarCodigoControl and
 * stamps it into each insert, calling RegresarCodigoControlSiguiente after every row. At the end
 * it writes the next unused codes back in the same transaction, so the following call continues
 * where this one stopped.
 */
using System;
using System.Web;
using System.Web.Services;

using System.Data;
using System.Data.SqlClient;

using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region "Regresar codigo control"

        /// <summary>
        /// Finds the control code for the table chosen by oTablaCodigoControl. It picks that
        /// table's query and the field that stores its counter, runs the query for the branch, and
        /// passes the value read to ActualizarCodigoControl. The code it returns is what the method
        /// gives back. It returns false with a code in sError when the enum value is unknown
        /// ("0622"), when the query returns nothing ("0623"), when there is no row or the value is
        /// DBNull ("0622"), or when the counter is at "Z9999999" ("0624"). On an exception it
        /// returns false with sError set to the exception text.
        /// </summary>
        [WebMethod]
        private bool RegresarCodigoControl(eTablaCodigoControl oTablaCodigoControl, out string sCodigoControl, string sSucursal, out string sError)
        {
            string sConsulta = "";
            string sCampoCodigoControl = string.Empty;
            string sControl = string.Empty;

            DataSet odsCampos;

            try
            {
                sCodigoControl = "";
                sError = "";

                // Each case sets two things: the query that reads the current code, and the field
                // name later handed to ActualizarCodigoControl. A new table needs both.
                switch (oTablaCodigoControl)
                {
                    case eTablaCodigoControl.BloqueoMembresia:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta186();
                        sCampoCodigoControl = "@RENMEZO_01BLOQUEOMEMBRE";
                        break;
                    case eTablaCodigoControl.CertificadoRegalo:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta187();
                        sCampoCodigoControl = "@RENMEZO_01CERTIREGALO";
                        break;
                    case eTablaCodigoControl.ValeDescuento:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta188();
                        sCampoCodigoControl = "@RENMEZO_01VALEDESCUENTO";
                        break;
                    case eTablaCodigoControl.TiempoAire:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta189();
                        sCampoCodigoControl = "@RENMEZO_01VENTATIEMPAIR";
                        break;
                    case eTablaCodigoControl.SugerenciaDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta190();
                        sCampoCodigoControl = "@RENMEZO_01SUGERENCOMDET";
                        break;
                    case eTablaCodigoControl.Sugerencia:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta191();
                        sCampoCodigoControl = "@RENMEZO_01SUGERENCOMPRA";
                        break;
                    case eTablaCodigoControl.ActualizacionPrecio:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta192();
                        sCampoCodigoControl = "@RENMEZO_01ACTPRECIOS";
                        break;
                    case eTablaCodigoControl.ActualizacionPrecioDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta193();
                        sCampoCodigoControl = "@RENMEZO_01ACTPRECIOSART";
                        break;
                    case eTablaCodigoControl.ConteoMueble:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta194();
                        sCampoCodigoControl = "@RENMEZO_01CONTEOMUEBLE";
                        break;
                    case eTablaCodigoControl.Mueble:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta195();
                        sCampoCodigoControl = "@RENMEZO_01MUEBLE";
                        break;
                    case eTablaCodigoControl.MuebleArticulo:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta196();
                        sCampoCodigoControl = "@RENMEZO_01MUEBLEARTICUL";
                        break;
                    case eTablaCodigoControl.Actividad:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta197();
                        sCampoCodigoControl = "@RENMEZO_01ACTIVIDAD";
                        break;
                    case eTablaCodigoControl.Etapa:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta198();
                        sCampoCodigoControl = "@RENMEZO_01ETAPAOPVENTA";
                        break;
                    case eTablaCodigoControl.OportunidadVenta:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta199();
                        sCampoCodigoControl = "@RENMEZO_01OPORTUNIVENTA";
                        break;
                    case eTablaCodigoControl.Venta:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta200();
                        sCampoCodigoControl = "@RENMEZO_01VENTA";
                        break;
                    case eTablaCodigoControl.VentaDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta201();
                        sCampoCodigoControl = "@RENMEZO_01VENTADETALLE";
                        break;
                    case eTablaCodigoControl.VentaCobro:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta202();
                        sCampoCodigoControl = "@RENMEZO_01VENTACOBRO";
                        break;
                    case eTablaCodigoControl.Factura:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta203();
                        sCampoCodigoControl = "@RENMEZO_01FACTURA";
                        break;
                    case eTablaCodigoControl.Devolucion:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta204();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLUCION";
                        break;
                    case eTablaCodigoControl.DevolucionDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta205();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLUCIONDET";
                        break;
                    case eTablaCodigoControl.DevolucionPago:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta206();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLUCIONPAG";
                        break;
                    case eTablaCodigoControl.Dinero:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta207();
                        sCampoCodigoControl = "@RENMEZO_01DINERO";
                        break;
                    case eTablaCodigoControl.Traspaso:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta208();
                        sCampoCodigoControl = "@RENMEZO_01TRASPASO";
                        break;
                    case eTablaCodigoControl.TraspasoDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta209();
                        sCampoCodigoControl = "@RENMEZO_01TRASPASODET";
                        break;
                    case eTablaCodigoControl.CobranzaDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta210();
                        sCampoCodigoControl = "@RENMEZO_01COBRANZADET";
                        break;
                    case eTablaCodigoControl.VentaPerdida:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta211();
                        sCampoCodigoControl = "@RENMEZO_01VENTAPERDIDA";
                        break;
                    case eTablaCodigoControl.Compra:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta212();
                        sCampoCodigoControl = "@RENMEZO_01COMPRA";
                        break;
                    case eTablaCodigoControl.CompraDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta213();
                        sCampoCodigoControl = "@RENMEZO_01COMPRADETALLE";
                        break;
                    case eTablaCodigoControl.DevolucionCompra:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta214();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLCOMPRA";
                        break;
                    case eTablaCodigoControl.DevolucionCompraDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta215();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLCOMPRADE";
                        break;
                    case eTablaCodigoControl.CorteCaja:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta216();
                        sCampoCodigoControl = "@RENMEZO_01CORTECAJA";
                        break;
                    case eTablaCodigoControl.CorteCiego:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta217();
                        sCampoCodigoControl = "@RENMEZO_01CORTECIEGO";
                        break;
                    case eTablaCodigoControl.CorteDenominaciones:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta218();
                        sCampoCodigoControl = "@RENMEZO_01CORTECIEGO";
                        break;
                    case eTablaCodigoControl.EntradaMercancia:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta219();
                        sCampoCodigoControl = "@RENMEZO_01ENTRADAMERCAN";
                        break;
                    case eTablaCodigoControl.EntradaMercanciaDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta220();
                        sCampoCodigoControl = "@RENMEZO_01ENTRADAMERDET";
                        break;
                    case eTablaCodigoControl.SalidaMercancia:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta221();
                        sCampoCodigoControl = "@RENMEZO_01SALIDAMERCAN";
                        break;
                    case eTablaCodigoControl.SalidaMercanciaDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta222();
                        sCampoCodigoControl = "@RENMEZO_01SALIDAMERDET";
                        break;
                    case eTablaCodigoControl.DepositosBancarios:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta223();
                        sCampoCodigoControl = "@RENMEZO_01DEPOSITOBANCA";
                        break;
                    case eTablaCodigoControl.DepositosBancariosDetalle:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta224();
                        sCampoCodigoControl = "@RENMEZO_01DEPOSITOBADET";
                        break;
                    case eTablaCodigoControl.ConteoInventario:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta225();
                        sCampoCodigoControl = "@RENMEZO_01CONTEOINVENTA";
                        break;
                    case eTablaCodigoControl.ConteoInventarioCriterios:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta226();
                        sCampoCodigoControl = "@RENMEZO_01CONTEOINVECRI";
                        break;
                    case eTablaCodigoControl.DineroFormasPago:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta227();
                        sCampoCodigoControl = "@RENMEZO_01DINEROFORMAPA";
                        break;
                    case eTablaCodigoControl.Departamentos:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta228();
                        sCampoCodigoControl = "@RENMEZO_01DINERODEPTO";
                        break;
                    case eTablaCodigoControl.DineroDenominaciones:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta229();
                        sCampoCodigoControl = "@RENMEZO_01DINERODENOMIN";
                        break;
                    case eTablaCodigoControl.NotaCredito:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta230();
                        sCampoCodigoControl = "@RENMEZO_01NOTACREDITO";
                        break;
                    case eTablaCodigoControl.NumerosSerie:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta231();
                        sCampoCodigoControl = "@RENMEZO_01NUMEROSSERIE";
                        break;
                    case eTablaCodigoControl.NumerosLote:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta232();
                        sCampoCodigoControl = "@RENMEZO_01NUMEROLOTE";
                        break;
                    case eTablaCodigoControl.VentaRetencion:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta233();
                        sCampoCodigoControl = "@RENMEZO_01VENTARETENIMP";
                        break;
                    case eTablaCodigoControl.DevolucionRetencion:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta234();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLUCIONRET";
                        break;
                    case eTablaCodigoControl.VentaGastos:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta235();
                        sCampoCodigoControl = "@RENMEZO_01VENTAGASTOSAD";
                        break;
                    case eTablaCodigoControl.DevolucionGastos:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta236();
                        sCampoCodigoControl = "@RENMEZO_01DEVOLUCIONGAS";
                        break;
                    // No field name is set here, so sCampoCodigoControl stays string.Empty when it
                    // reaches ActualizarCodigoControl.
                    case eTablaCodigoControl.CorteCajaPendiente:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta237();
                        break;
                    case eTablaCodigoControl.FolioUnico:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta238();
                        sCampoCodigoControl = "@RENMEZO_01FOLIOUNICO";
                        break;
                    case eTablaCodigoControl.LogAcceso:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta239();
                        sCampoCodigoControl = "@RENMEZO_01LOGAUTORIZA";
                        break;
                    case eTablaCodigoControl.ConsolidacionParcial:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta240();
                        sCampoCodigoControl = "@RENMEZO_01CONSOLIDADET";
                        break;
                    case eTablaCodigoControl.Membresia:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta241();
                        sCampoCodigoControl = "@RENMEZO_01MEMBRESIA";
                        break;
                    case eTablaCodigoControl.BitacoraPuntos:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta242();
                        sCampoCodigoControl = "@RENMEZO_01BITACOPUNTOS";
                        break;
                    case eTablaCodigoControl.TransferenciaDocumento:
                        // This query template is not fixed like the others. Its {0} placeholder
                        // takes the column name and its {1} placeholder takes the branch, so it
                        // reads a per-branch folio column.
                        sConsulta = String.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40000013(), "U_RENMEZO_FOLIOTRANSFDOM", sSucursal);
                        sCampoCodigoControl = "@RENMEZO_01TRANSFDOCUDOM";
                        break;
                    // This case also leaves sCampoCodigoControl empty.
                    case eTablaCodigoControl.ControlFolio:
                        sConsulta = RENMEZO_Cl_ConsultasBD.RegresarConsulta243();
                        break;
                    // An enum value with no case is rejected before any database access. It
                    // returns "0622", the same code used below when the query finds no value.
                    default:
                        sError = "0622";
                        return false;
                }

                // The query must expose a column named "CodigoControl", because every check below
                // reads Rows[0]["CodigoControl"] from the table with that name. sError is taken
                // from RegresarResultado at this point.
                odsCampos = RegresarResultado(sConsulta, "CodigoControl", sSucursal, out sError);

                // A null DataSet means the query itself failed, as opposed to the query succeeding
                // but returning no data.
                if (odsCampos == null)
                {
                    sError = "0623";
                    return false;
                }

                // An empty result or a DBNull code is reported as "0622". The ToString calls below
                // rely on this check having removed DBNull.
                if (odsCampos.Tables["CodigoControl"].Rows.Count == 0 || odsCampos.Tables["CodigoControl"].Rows[0]["CodigoControl"] is System.DBNull)
                {
                    sError = "0622";
                    return false;
                }

                // An empty stored code means the counter has never been used. It is seeded with
                // "AAAAAAAA", the lowest value in the letter-first sequence that
                // RegresarCodigoControlSiguiente produces.
                if (string.IsNullOrEmpty(odsCampos.Tables["CodigoControl"].Rows[0]["CodigoControl"].ToString()))
                {
                    sCodigoControl = "AAAAAAAA";

                    // If ActualizarCodigoControl returns false, the seed itself becomes the
                    // result, and the method still returns true.
                    if (!ActualizarCodigoControl(sCodigoControl, sCampoCodigoControl, sSucursal, out sControl, out sError))
                        sControl = sCodigoControl;

                    sCodigoControl = sControl;
                    return true;
                }

                // "Z9999999" is the last value of the eight-character sequence: the first position
                // only runs A–Z, and every other position ends its cycle at '9'. Once this value
                // is reached the method refuses to hand out more codes.
                if (odsCampos.Tables["CodigoControl"].Rows[0]["CodigoControl"].ToString() == "Z9999999")
                {
                    sError = "0624";
                    return false;
                }

                // This is the normal path. The stored code is the starting point and goes through
                // ActualizarCodigoControl just like the seed.
                sCodigoControl = odsCampos.Tables["CodigoControl"].Rows[0]["CodigoControl"].ToString();

                // If the update returns false, the code as read from the database is returned
                // instead, still with true.
                if (!ActualizarCodigoControl(sCodigoControl, sCampoCodigoControl, sSucursal, out sControl, out sError))
                    sControl = sCodigoControl;

                sCodigoControl = sControl;
                return true;
            }
            catch (Exception ex)
            {
                // The out parameters are reset so the caller never gets a partial code. The full
                // exception text is logged for the branch.
                sCodigoControl = "";
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally { odsCampos = null; }
        }

        #endregion

        #region "RegresarCodigoControlSiguiente"

        /// <summary>
        /// Produces the code after sCodigoControl. An all-digit value that fits in an int is
        /// incremented as a number. Any other value is treated as a counter of characters,
        /// incremented from the right with carry. It returns false and logs only if an exception
        /// occurs, for example a null sCodigoControl. An empty string yields an empty result and
        /// true.
        /// </summary>
        [WebMethod]
        private bool RegresarCodigoControlSiguiente(string sCodigoControl, out string sCodigoControlSiguiente, string sSucursal, out string sError)
        {
            int iValorCaracter;
            int iPosicion;
            int i;
            int n;

            long lValorNumerico;

            string[] sControles;

            try
            {
                sError = "";

                // One single-character string per position. The loop below edits these in place.
                sControles = new string[sCodigoControl.Length];

                // int.TryParse decides the branch. Digit strings longer than an int can hold, such
                // as "99999999999", fail it and go through the character path instead.
                if (!int.TryParse(sCodigoControl, out n))
                {
                    for (i = 0; i < sCodigoControl.Length; i++)
                    {
                        sControles[i] = sCodigoControl.Substring(i, 1);
                    }

                    // The rightmost character is incremented first. Each loop pass either finishes
                    // by setting iPosicion to -1 or carries one position to the left.
                    iPosicion = sCodigoControl.Length - 1;
                    while (iPosicion >= 0)
                    {
                        // Asc returns the character code. Adding one moves to the next character;
                        // for ASCII letters and digits this is the next letter or digit.
                        iValorCaracter = Microsoft.VisualBasic.Strings.Asc(sControles[iPosicion]);
                        iValorCaracter = iValorCaracter + 1;
                        // A code of 58 means the character was '9'. It wraps to 'A' and carries,
                        // so every position except the first cycles A–Z then 0–9. For example
                        // "AAAAAAA9" becomes "AAAAAABA".
                        if (iValorCaracter == 58)
                        {
                            iValorCaracter = 65;
                            sControles[iPosicion] = Microsoft.VisualBasic.Strings.Chr(iValorCaracter).ToString();
                            iPosicion = iPosicion - 1;
                        }
                        else
                        {
                            // A code of 91 means the character was 'Z'. Outside the first position
                            // it becomes '0' with no carry, so "AAAAAAAZ" becomes "AAAAAAA0".
                            if (iValorCaracter == 91)
                            {
                                if (iPosicion != 0)
                                {
                                    iValorCaracter = 48;
                                    sControles[iPosicion] = Microsoft.VisualBasic.Strings.Chr(iValorCaracter).ToString();
                                    iPosicion = -1;
                                }
                                else
                                {
                                    // In the first position a 'Z' is left unchanged and the loop
                                    // ends. This is why the first character never leaves A–Z, and
                                    // why "Z9999999" would become "ZAAAAAAA".
                                    iPosicion = iPosicion - 1;
                                }
                            }
                            else
                            {
                                // Any other character simply takes the next code and the increment
                                // stops here.
                                sControles[iPosicion] = Microsoft.VisualBasic.Strings.Chr(iValorCaracter).ToString();
                                iPosicion = -1;
                            }
                        }
                    }

                    // The pieces are joined back in order, so the result has the same length as
                    // the input on this path.
                    sCodigoControlSiguiente = "";
                    for (i = 0; i < sCodigoControl.Length; i++)
                    {
                        sCodigoControlSiguiente = sCodigoControlSiguiente + sControles[i];
                    }

                }
                else
                {
                    // On this path leading zeros are lost. For example "00000041" passes
                    // int.TryParse, becomes 42, and is returned as "42".
                    lValorNumerico = long.Parse(sCodigoControl);
                    lValorNumerico = lValorNumerico + 1;
                    sCodigoControlSiguiente = lValorNumerico.ToString();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Unlike RegresarCodigoControl, only the exception message is returned in sError.
                // The full text is still logged.
                sError = ex.Message;
                sCodigoControlSiguiente = "";
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
        }

        #endregion

        #region "Actualizar datos Promociones Membresias"

        /// <summary>
        /// Runs caller-supplied SQL in one transaction. For each membership row it runs the insert
        /// with a membership code filled in, then a sync statement for that code. It then runs the
        /// points-log inserts, each with a points-log code, then the membership updates as given,
        /// and finally stores the next unused codes. Each element of the first two arrays is a
        /// format template whose {0} receives the current code. It returns false with sError filled
        /// when any step fails.
        /// </summary>
        [WebMethod]
        public bool ActualizarDatosPromocionesPuntos(string[] sInsercionesMembresia, string[] sInsercionesBitacoraPuntos, string[] sActualizacionesMembresia, string sSucursal, out string sError)
        {
            SqlCommand SqlCommand;
            SqlTransaction SqlTransaction = null;
            System.Data.Common.DbCommand DbCommand;
            System.Data.Common.DbTransaction DbTransaction;
            System.Data.Common.DbConnection DbConnection;
            // Both names are built from ObtenerBaseDatos. They only feed the {4} and {5} arguments
            // of the sync query below.
            string lsBaseDatos = "@RENMEZO_DT_01" + ObtenerBaseDatos(out sError);
            string lsTablaBaseDatos = "IDT" + ObtenerBaseDatos(out sError);
            string sCadenaConexion = "";
            string sPadreBit = "";
            string sPadreMem = "";
            string sDirEntrada = "";
            string sDirSalida = "";
            string sCodigoControlMem = "";
            string lsConsulta = "";
            string sCodigoControlBit;

            try
            {
                sError = "";

                // The connection string depends on the branch. Its sError is overwritten by the
                // next call.
                sCadenaConexion = RegresarCadenadeConexion(sSucursal, out sError);

                // "SQL" selects the SqlClient path, which runs statements through EjecutarComando
                // and logs each one. Any other value selects the ODBC path, which calls
                // ExecuteNonQuery directly and lets errors throw into the catch blocks.
                if (ObtenerTipoBD("", false, out sError) == "SQL")
                {
                    using (SqlConnection SqlConnection = new SqlConnection(sCadenaConexion))
                    {
                        SqlCommand = new SqlCommand();
                        SqlCommand.Connection = SqlConnection;
                        SqlConnection.Open();
                        // Every statement below runs in this transaction. Any early return skips
                        // the Commit, and the using block then disposes the connection with the
                        // work still uncommitted.
                        SqlTransaction = SqlConnection.BeginTransaction();
                        SqlCommand.Transaction = SqlTransaction;

                        // The membership code and directories are fetched only when there are
                        // membership rows, so sCodigoControlMem stays "" when there are none. The
                        // final step depends on that.
                        if (sInsercionesMembresia != null && sInsercionesMembresia.Length > 0)
                        {
                            // RegresarCodigoControl gets neither this command nor the transaction,
                            // so it reads the starting code through its own query path.
                            if (!RegresarCodigoControl(eTablaCodigoControl.Membresia, out sCodigoControlMem, sSucursal, out sError))
                            {
                                sError = "066\uF053: \uF053" + sError;
                                return false;
                                
                            }

                            if (sInsercionesMembresia.Length > 0)
                            {
                                // These three directories become arguments {1}–{3} of the sync
                                // query, so all three must resolve before any row is written.
                                sDirSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                                sDirEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                                sPadreBit = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                                // Any missing directory stops the method with "271008" before any
                                // membership statement has run.
                                if (string.IsNullOrEmpty(sDirSalida) || string.IsNullOrEmpty(sDirEntrada) || string.IsNullOrEmpty(sPadreBit))
                                {
                                    sError = "271008";
                                    return false;

                                }


                            }

                            // The code advances once per membership row. For example, starting at
                            // "AAAAAAAA", two rows use "AAAAAAAA" and "AAAAAAAB", and
                            // sCodigoControlMem ends at "AAAAAAAC".
                            foreach (string oInsercion in sInsercionesMembresia)
                            {
                                // string.Format puts the current code in {0}. Any literal brace in
                                // a template must be doubled, or a FormatException lands in the
                                // catch.
                                SqlCommand.CommandText = string.Format(oInsercion, sCodigoControlMem);
                                // The exact statement is logged through GuardarError before it
                                // runs, so the log shows the last statement attempted.
                                GuardarError(string.Format(oInsercion, sCodigoControlMem));
                                if (!EjecutarComando(ref SqlCommand, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosPromocionesPuntos, Objetivo: Insertar membresía ", sSucursal, out sError))
                                    return false;

                                // The sync query is built before the code advances. This way it
                                // refers to the same code the insert just used.
                                lsConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta244(), sCodigoControlMem, sDirSalida, sPadreBit, sDirEntrada, lsBaseDatos, lsTablaBaseDatos);

                                // The same variable is both input and output here, so it always
                                // holds the next free code.
                                if (!RegresarCodigoControlSiguiente(sCodigoControlMem, out sCodigoControlMem, sSucursal, out sError))
                                    return false;

                                SqlCommand.CommandText = lsConsulta;
                                if (!EjecutarComando(ref SqlCommand, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosPromocionesPuntos, Objetivo: Sincronizar membresía ", sSucursal, out sError))
                                    return false;

                            }
                        }

                        // The points-log code is read even when there are no points-log rows. Its
                        // value is still written back in the final update.
                        if(!RegresarCodigoControl(eTablaCodigoControl.BitacoraPuntos, out sCodigoControlBit, sSucursal, out sError))
                        {
                            return false;
                        }

                        // A null array here, or in sActualizacionesMembresia, throws
                        // NullReferenceException. That goes to the general catch and returns false
                        // without committing.
                        foreach (string oInsercion in sInsercionesBitacoraPuntos)
                        {
                            SqlCommand.CommandText = string.Format(oInsercion, sCodigoControlBit);
                            GuardarError(string.Format(oInsercion, sCodigoControlBit));
                            if (!EjecutarComando(ref SqlCommand, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosPromocionesPuntos, Objetivo: Insertar bitácora de puntos ", sSucursal, out sError))
                                return false;

                            if (!RegresarCodigoControlSiguiente(sCodigoControlBit, out sCodigoControlBit, sSucursal, out sError))
                                return false;

                        }


                        // Update statements run as given, with no code filled in.
                        foreach (string oInsercion in sActualizacionesMembresia) {
                            SqlCommand.CommandText = oInsercion;
                            GuardarError(oInsercion);
                            if (!EjecutarComando(ref SqlCommand, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosPromocionesPuntos, Objetivo: Actualizar membresía ", sSucursal, out sError))
                                return false;

                        }

                        // The bitacora-only update runs when no membership code was taken, meaning
                        // the membership array was null or empty. It writes just the points-log
                        // counter into the row with Code '1'. Otherwise RegresarConsulta245 stores
                        // both counters, with the membership code as {0} and the points-log code
                        // as {1}.
                        if (sInsercionesMembresia == null || sInsercionesMembresia.Length < 0 || string.IsNullOrEmpty(sCodigoControlMem))
                        {
                            if (sCodigoControlBit != null && !sCodigoControlBit.Equals(""))
                            {
                                // sCodigoControlBit is inserted directly into the SQL text, so it
                                // must not contain a single quote.
                                lsConsulta = "UPDATE    \"@RENMEZO_01CODIGOCONTROL\" SET           \"U_RENMEZO_CODIGOBITAPUNT\" = '" + sCodigoControlBit + "' WHERE     \"Code\" = '1'";

                            }
                            else
                            {
                                // An empty points-log code would blank its counter, so the method
                                // stops with "271009" and logs why.
                                sError = "271009";
                                GuardarError("Se está intentando actualizar el campo de código de control de membresía con una cadena vacía o nula");
                                return false;
                            }
                                
                        }else
                            lsConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta245(), sCodigoControlMem, sCodigoControlBit);

                        // The counter update runs last, in the same transaction as the rows that
                        // used those codes. The rows and the stored counters are therefore saved
                        // together or not at all.
                        SqlCommand.CommandText = lsConsulta;
                        GuardarError(lsConsulta);
                        if (!EjecutarComando(ref SqlCommand, "Clase: RENMEZO_PR_RetailOne.asmx, Método: ActualizarDatosPromocionesPuntos, Objetivo: Actualizar codigos de control ", sSucursal, out sError))
                            return false;

                        // Commit is reached only after every statement has succeeded.
                        SqlTransaction.Commit();
                        SqlConnection.Close();
                    }

                }
                else
                {
                    // The ODBC path goes through the provider factory for "System.Data.Odbc". The
                    // using block that follows disposes the connection just like the SQL path.
                    DbConnection = System.Data.Common.DbProviderFactories.GetFactory("System.Data.Odbc").CreateConnection();

                    using (DbConnection)
                    {
                        DbConnection.ConnectionString = sCadenaConexion;
                        DbConnection.Open();
                        DbCommand = DbConnection.CreateCommand();
                        // This path starts the same single transaction as the SqlClient path.
                        DbTransaction = DbConnection.BeginTransaction();
                        DbCommand.Transaction = DbTransaction;

                        // This path repeats the same sequence and codes as the SqlClient path, but
                        // statements are neither logged before running nor passed through
                        // EjecutarComando.
                        if (sInsercionesMembresia != null && sInsercionesMembresia.Length > 0)
                        {
                            if (!RegresarCodigoControl(eTablaCodigoControl.Membresia, out sCodigoControlMem, sSucursal, out sError))
                            {
                                sError = "066\uF053: \uF053" + sError;
                                return false;
                            }

                            if (sInsercionesMembresia.Length > 0)
                            {
                                sDirSalida = ObtenerDirectorio(sSucursal, "ArchivosSalida", true, out sError);
                                sDirEntrada = ObtenerDirectorio(sSucursal, "ArchivosEntrada", true, out sError);
                                sPadreBit = ObtenerDirectorio(sSucursal, "ArchivosBitacora", true, out sError);

                                if (string.IsNullOrEmpty(sDirSalida) || string.IsNullOrEmpty(sDirEntrada) || string.IsNullOrEmpty(sPadreBit))
                                {
                                    sError = "271008";
                                    return false;

                                }
                            }

                            foreach (string oInsercion in sInsercionesMembresia)
                            {
                                DbCommand.CommandText = string.Format(oInsercion, sCodigoControlMem);
                                // A failing statement throws here instead of returning false. The
                                // catch below then records it.
                                DbCommand.ExecuteNonQuery();

                                // As in the SqlClient path, the sync query captures the code
                                // before it advances.
                                lsConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta244(), sCodigoControlMem, sDirSalida, sPadreBit, sDirEntrada, lsBaseDatos, lsTablaBaseDatos);
                                if (!RegresarCodigoControlSiguiente(sCodigoControlMem, out sCodigoControlMem, sSucursal, out sError))
                                {
                                    return false;

                                }

                                DbCommand.CommandText = lsConsulta;
                                DbCommand.ExecuteNonQuery();

                            }
                        }

                        // The points-log code is fetched here unconditionally, as in the SqlClient
                        // path.
                        if (!RegresarCodigoControl(eTablaCodigoControl.BitacoraPuntos, out sCodigoControlBit, sSucursal, out sError))
                        {
                            return false;
                        }

                        foreach (string oInsercion in sInsercionesBitacoraPuntos)
                        {
                            DbCommand.CommandText = string.Format(oInsercion, sCodigoControlBit);
                            DbCommand.ExecuteNonQuery();

                            if (!RegresarCodigoControlSiguiente(sCodigoControlBit, out sCodigoControlBit, sSucursal, out sError))
                            {
                                return false;

                            }

                        }

                        // Membership updates run as-is, with no format placeholders.
                        foreach (string oInsercion in sActualizacionesMembresia)
                        {
                            DbCommand.CommandText = oInsercion;
                            DbCommand.ExecuteNonQuery();

                        }

                        // The same choice as the SqlClient path is made here: an empty membership
                        // code means only the points-log counter is written.
                        if (sInsercionesMembresia == null || sInsercionesMembresia.Length < 0 || string.IsNullOrEmpty(sCodigoControlMem))
                        {
                            if (sCodigoControlBit != null && !sCodigoControlBit.Equals(""))
                            {
                                lsConsulta = "UPDATE    \"@RENMEZO_01CODIGOCONTROL\" SET           \"U_RENMEZO_CODIGOBITAPUNT\" = '" + sCodigoControlBit + "' WHERE     \"Code\" = '1'";

                            }
                            else
                            {
                                sError = "271009";
                                GuardarError("Se está intentando actualizar el campo de código de control de membresía con una cadena vacía o nula");
                                return false;
                            }
                        }else
                            lsConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta245(), sCodigoControlMem, sCodigoControlBit);

                        DbCommand.CommandText = lsConsulta ;
                        DbCommand.ExecuteNonQuery();

                        // Commit happens only after the counter update, so the codes used and the
                        // stored counters stay in step.
                        DbTransaction.Commit();
                        DbConnection.Close();
                    }
                }

                return true;
            }
            catch (SqlException ex)
            {
                // SqlException and every other exception are handled the same way: the full text
                // goes into sError, it is logged for the branch, and the method returns false.
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            catch (Exception ex)
            {
                // Any exception that reaches this point leaves the transaction uncommitted,
                // because Commit is the last statement in each using block.
                sError = ex.ToString();
                GuardarError(ex.ToString(), sSucursal);
                return false;
            }
            finally { SqlCommand = null; SqlTransaction = null; }
        }

        #endregion
    }
}
