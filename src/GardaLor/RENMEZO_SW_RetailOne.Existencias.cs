/*
 * Answers stock and credit-invoice queries for a web service by building SQL text and running it
 * through RegresarResultado. RegresarExistencias finds the branch's company name, adjusts its
 * validation flags from that name or hands off to RegresarExistenciasEspecial, and then joins a
 * local query with one fragment per intercompany database listed in the console XML file. The two
 * collective-inventory methods pick one of two queries by a validation letter and read the
 * quantity from the first row. The private validators turn integer status codes into flags and
 * error codes, logging through GuardarError. Failures are reported through the out sError string,
 * and each catch logs the error and returns null, 0 or false.
 */
using AltaTix;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace GardaLor
{
    /// <summary>
    /// Descripción breve de RENMEZO_SW_RetailOne
    /// </summary>
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns a DataSet of stock for one article as seen from one branch. An empty
        /// sCampoCantidadMaxima selects the full stock query plus a detail table. Any other value
        /// is read as a field whose value on the article caps the result. The company name found
        /// for the branch can override the caller's flags or send the call down the special path.
        /// </summary>
        [WebMethod]
        public DataSet RegresarExistencias(
            String sArticulo
            , String sSucursal
            , String sTabla
            , String sCampoCantidadMaxima
            , Boolean bDisminuirCantidadComprometidaExistencias
            , Boolean bOmitirValidacionAlmacenBloqueoVenta
            , Boolean bOmitirValidacionExistencia
            , out String sError)
        {
            String sConsulta, sConsulta2, sConsultaComprometido, sConsultaComprometidoOtrasSucursales, sBaseDatos, sServidor, sRazonSocial;
            sRazonSocial = "";
            // Starts true and only the Sigma case in the switch below turns it off, so every other
            // company, including the special path, gets the committed quantity included.
            Boolean bIncluirComprometido = true;
            // Sentinel value that is overwritten only in the maximum branch, where the value read
            // from the database decides between the capped and uncapped queries.
            Double bCampoMaximo = -1;
            DataSet dsDatos, dsConsulta, dsRespaldo;
            sError = "";
            try
            {
                // MapPath(null) resolves to the physical folder of the current request, so the
                // configuration XML has to sit beside the service.
                String sPath = HttpContext.Current.Server.MapPath(null);
                // The XML check runs before any query, so a missing file fails fast with an error
                // code and null, and no database work is done.
                if (!File.Exists(sPath + @"\SO1_XM_ConsolaCentralConfiguracion.xml"))
                {
                    sError = "27937";
                    return null;
                }

                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3400001A(), EscaparComillasConsulta(sSucursal));
                // Each RegresarResultado call overwrites sError, so only the last call's message
                // survives to the caller.
                dsConsulta = RegresarResultado(sConsulta, "RazonSocial", sSucursal, out sError);
                if (dsConsulta.Tables["RazonSocial"] == null)
                {
                    sError = "Error al obtener razon social";
                    return null;
                }
                else
                {
                    // The branch query is tried first and a non-empty RazonSocial wins. An empty
                    // table or a blank value falls through to the general query, which reads a
                    // different column.
                    if (dsConsulta.Tables["RazonSocial"].Rows.Count > 0 && dsConsulta.Tables["RazonSocial"].Rows[0]["RazonSocial"].ToString() != "")
                    {
                        sRazonSocial = dsConsulta.Tables["RazonSocial"].Rows[0]["RazonSocial"].ToString();
                    }
                    else
                    {
                        // Fallback query with no branch parameter. Its value is taken from the
                        // column named Compañia rather than RazonSocial.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta143());
                        dsConsulta = RegresarResultado(sConsulta, "RazonSocial", sSucursal, out sError);
                        if (dsConsulta.Tables["RazonSocial"] == null)
                        {
                            sError = "Error al obtener razon social";
                            return null;
                        }
                        else
                        {
                            // If this value is blank as well, sRazonSocial stays empty and the
                            // switch below takes its default case.
                            if (dsConsulta.Tables["RazonSocial"].Rows.Count > 0 && dsConsulta.Tables["RazonSocial"].Rows[0]["Compañia"].ToString() != "")
                            {
                                sRazonSocial = dsConsulta.Tables["RazonSocial"].Rows[0]["Compañia"].ToString();
                            }
                        }
                    }
                }

                // The company name decides the flags. Five names force the existence check off,
                // two return the special result, and two set the committed flag. Every other name,
                // including an empty one, forces bOmitirValidacionAlmacenBloqueoVenta to false, so
                // a caller's true survives only for the listed names.
                switch (sRazonSocial)
                {
                    case "Cliente Ejemplo Alfa":
                    case "Cliente Ejemplo Beta":
                    case "Cliente Ejemplo Delta":
                    case "Cliente Ejemplo Epsilon":
                    case "Cliente Ejemplo Zeta":
                        bOmitirValidacionExistencia = true;
                        break;
                    case "Cliente Ejemplo Theta":
                    case "Cliente Ejemplo Kappa":
                        // The special path gets sTabla and the two omit flags but not
                        // sCampoCantidadMaxima or bDisminuirCantidadComprometidaExistencias, so no
                        // maximum or committed reduction applies for these companies.
                        return RegresarExistenciasEspecial(sArticulo, sSucursal, sTabla, bOmitirValidacionAlmacenBloqueoVenta, bOmitirValidacionExistencia, bIncluirComprometido, out sError);
                    case "Cliente Ejemplo Lambda":
                        bIncluirComprometido = true;
                        break;
                    case "Cliente Ejemplo Sigma":
                        bIncluirComprometido = false;
                        break;
                    default:
                        bOmitirValidacionAlmacenBloqueoVenta = false;
                        break;
                }
                //Validacion de Existencias
                var bases = XElement.Load(sPath + @"\SO1_XM_ConsolaCentralConfiguracion.xml").Elements("Intercompañias").Descendants().Where(oElementos => oElementos.Name == "Sociedad");

                // Both committed subqueries are built once and then embedded in the local query
                // and in each per-database fragment below.
                sConsultaComprometido = ObtenerConsultaComprometido(sSucursal, sArticulo, out sError);
                sConsultaComprometidoOtrasSucursales = ObtenerConsultaComprometidoOtrasSucursales(sSucursal, sArticulo, out sError);

                // Only an exact empty string reaches this branch. A null field name goes to the
                // else branch, where Replace throws and the catch returns null.
                if (sCampoCantidadMaxima == "")//Sin campo para regresar el maximo
                {
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900005(), sSucursal.Replace("'", "''"));
                    // Region comes from the first row of the branch query. If no row comes back,
                    // indexing Rows[0] throws and the catch logs it.
                    String sRegion = RegresarResultado(sConsulta, "Sucursal", sSucursal.Replace("'", "''"), out sError).Tables["Sucursal"].Rows[0]["Region"].ToString();

                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta3900007());
                    DataSet dsConsolidaciones = RegresarResultado(sConsulta, "Consolidaciones", sSucursal.Replace("'", "''"), out sError);
                    // Only the exact text "Y" counts as true, so "y", "N" or an empty value all
                    // read as false.
                    Boolean bConsolidarRemision = dsConsolidaciones.Tables["Consolidaciones"].Rows[0]["ConsolidarRemision"].ToString() == "Y" ? true : false;
                    Boolean bConsolidarFacturaCM = dsConsolidaciones.Tables["Consolidaciones"].Rows[0]["ConsolidarFacturaCM"].ToString() == "Y" ? true : false;
                    // RegresarConsulta36 returns a format string shaped by the region,
                    // consolidation settings and flags. Its placeholders then receive the branch
                    // and the article with single quotes doubled.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta36(sRegion.Replace("'", "''")
                        , bConsolidarRemision
                        , bConsolidarFacturaCM
                        , sConsultaComprometido
                        , bDisminuirCantidadComprometidaExistencias
                        , bOmitirValidacionAlmacenBloqueoVenta
                        , bOmitirValidacionExistencia
                        , bIncluirComprometido)
                        , sSucursal.Replace("'", "''")
                        , sArticulo.Replace("'", "''")
                        );
                    // Each Sociedad element under Intercompañias may add a fragment for another
                    // database to the same SQL text.
                    if (bases.Count() > 0)
                    {
                        foreach (XElement ba in bases)
                        {
                            // BaseDatos, Nombre and VisualizarExistencias must all be present. A
                            // missing attribute makes Attribute return null, and the Value access
                            // throws into the catch.
                            sBaseDatos = ba.Attribute(XName.Get("BaseDatos")).Value.ToString();
                            sServidor = ba.Attribute(XName.Get("Nombre")).Value.ToString();
                            // The comparison is case-sensitive, so only "Y" adds this database.
                            // Any other value contributes nothing.
                            if (ba.Attribute(XName.Get("VisualizarExistencias")).Value.ToString().Equals("Y"))
                            {
                                if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                                {
                                    // Builds the object prefix for the database engine in use. A
                                    // base named VENTAS becomes [VENTAS].[dbo]. on SQL Server and
                                    // "VENTAS". on the other engine.
                                    sBaseDatos = "[" + sBaseDatos + "].[dbo].";
                                }
                                else
                                {
                                    sBaseDatos = '\u0022' + sBaseDatos + "\u0022.";
                                }
                                // Each flagged database appends a fragment that takes the prefix
                                // as its first placeholder. The final text is the local query,
                                // then one fragment per flagged database in XML order, then the
                                // closing piece.
                                sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta37(sConsultaComprometido
                                                                                            , sConsultaComprometidoOtrasSucursales
                                                                                            , bDisminuirCantidadComprometidaExistencias
                                                                                            , bOmitirValidacionAlmacenBloqueoVenta
                                                                                            , bOmitirValidacionExistencia
                                                                                            , bIncluirComprometido)
                                                                                            , sBaseDatos
                                                                                            , sSucursal.Replace("'", "''")
                                                                                            , sArticulo.Replace("'", "''"));
                            }
                            else
                            {
                                sBaseDatos = "";
                            }
                        }
                    }
                    // The closing fragment is appended once after the loop, so it must finish
                    // whatever the local query and the fragments leave open.
                    sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta38();
                    Double dblVersion = 0.0;
                    // The main result table is named after sTabla, which is how the caller finds
                    // it in the returned DataSet.
                    using (dsDatos = dsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                    {
                        // If the version query returns no rows, no detail table is added and the
                        // DataSet holds only the main table.
                        DataSet dsVersion = RegresarResultado(RENMEZO_Cl_ConsultasBD.RegresarConsulta277(), "SapVersion", sSucursal, out sError);
                        if (dsVersion.Tables["SapVersion"].Rows.Count > 0)
                        {
                            // RegresarConsulta279 receives dblVersion itself, so the shape of the
                            // detail query follows the version value read here.
                            dblVersion = Convert.ToDouble(dsVersion.Tables["SapVersion"].Rows[0]["Version"]);
                            //Version del SBO en el que aparecen las existenecias
                            if (dblVersion < 900000.00)
                            {
                                sConsulta2 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta279(dblVersion, bDisminuirCantidadComprometidaExistencias, bOmitirValidacionAlmacenBloqueoVenta, bOmitirValidacionExistencia), EscaparComillasConsulta(sArticulo));
                            }
                            else
                            {
                                sConsulta2 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta279(dblVersion, bDisminuirCantidadComprometidaExistencias, bOmitirValidacionAlmacenBloqueoVenta, bOmitirValidacionExistencia), EscaparComillasConsulta(sArticulo));
                            }
                            dsRespaldo = RegresarResultado(sConsulta2, "ExistenciaDetalles", sSucursal, out sError);
                            // A DataTable can belong to only one DataSet. The table from
                            // dsRespaldo is copied because adding the original would throw.
                            dsDatos.Tables.Add(dsRespaldo.Tables["ExistenciaDetalles"].Copy());
                        }

                        return dsDatos;
                    }
                }
                else//Se consulta el maximo
                {
                    // Doubles any double quote in the field name and any single quote in the
                    // article before they go into the query text.
                    sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta39(), sCampoCantidadMaxima.Replace("\"", "\"\""), sArticulo.Replace("'", "''"));
                    using (dsDatos = RegresarResultado(sConsulta, "CampoMaximo", sSucursal, out sError))
                    {
                        // CantidadMax from the first row is parsed with the current culture. No
                        // row or a non-numeric value throws into the catch.
                        bCampoMaximo = Double.Parse(dsDatos.Tables["CampoMaximo"].Rows[0]["CantidadMax"].ToString());
                    }

                    // A positive maximum, for example 12, goes through queries 40, 41 and 42 with
                    // the cap passed both as a number and as text. Zero or negative uses queries
                    // 43, 44 and 45, which take no cap.
                    if (bCampoMaximo > 0)
                    {
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta40(bDisminuirCantidadComprometidaExistencias, bOmitirValidacionExistencia)
                            , EscaparComillasConsulta(sArticulo), bCampoMaximo, bCampoMaximo.ToString(), EscaparComillasConsulta(sSucursal));

                        // Same per-database loop as the full branch. Each flagged Sociedad adds a
                        // capped fragment with its prefix in the first placeholder.
                        if (bases.Count() > 0)
                        {
                            foreach (XElement ba in bases)
                            {
                                sBaseDatos = ba.Attribute(XName.Get("BaseDatos")).Value.ToString();
                                sServidor = ba.Attribute(XName.Get("Nombre")).Value.ToString();
                                if (ba.Attribute(XName.Get("VisualizarExistencias")).Value.ToString().Equals("Y"))
                                {
                                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                                    {
                                        sBaseDatos = "[" + sBaseDatos + "].[dbo].";
                                    }
                                    else
                                    {
                                        sBaseDatos = '\u0022' + sBaseDatos + "\u0022.";
                                    }
                                    sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta41(bDisminuirCantidadComprometidaExistencias, bOmitirValidacionExistencia)
                                        , sBaseDatos, EscaparComillasConsulta(sArticulo), bCampoMaximo, bCampoMaximo.ToString(), EscaparComillasConsulta(sSucursal));
                                }
                            }
                        }
                        // Closing fragment for the capped query, appended once after all database
                        // fragments.
                        sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta42();
                        using (dsDatos = dsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                        {
                            return dsConsulta;
                        }
                    }
                    else
                    {
                        // Uncapped variant. The branch and article are its placeholders, and each
                        // flagged database adds a fragment from RegresarConsulta44.
                        sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta43(bDisminuirCantidadComprometidaExistencias, bOmitirValidacionExistencia)
                            , EscaparComillasConsulta(sSucursal), sArticulo.Replace("'", "''"));
                        if (bases.Count() > 0)
                        {
                            foreach (XElement ba in bases)
                            {
                                sBaseDatos = ba.Attribute(XName.Get("BaseDatos")).Value.ToString();
                                sServidor = ba.Attribute(XName.Get("Nombre")).Value.ToString();
                                if (ba.Attribute(XName.Get("VisualizarExistencias")).Value.ToString().Equals("Y"))
                                {
                                    if (RENMEZO_Cl_ConsultasBD.TipoBD == RENMEZO_Cl_ConsultasBD.eTipoBD.SQLServer)
                                    {
                                        sBaseDatos = "[" + sBaseDatos + "].[dbo].";
                                    }
                                    else
                                    {
                                        sBaseDatos = '\u0022' + sBaseDatos + "\u0022.";
                                    }
                                    sConsulta += string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta44(bDisminuirCantidadComprometidaExistencias, bOmitirValidacionExistencia), sBaseDatos, EscaparComillasConsulta(sSucursal), sArticulo.Replace("'", "''"));
                                }
                            }
                        }
                        // Closing fragment for the uncapped query. The result table is again named
                        // after sTabla.
                        sConsulta += RENMEZO_Cl_ConsultasBD.RegresarConsulta45();
                        using (dsDatos = dsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                        {
                            return dsConsulta;
                        }
                    }
                }
            }
            catch (Exception oExcepcion)
            {
                // The full exception text is both logged against the branch and returned through
                // sError, and the method returns null.
                GuardarError(oExcepcion.ToString(), sSucursal);
                sError = oExcepcion.ToString();
                return null;
            }
            finally
            {
                // Runs after the return value has been taken, so clearing the local does not
                // change what the caller receives.
                dsDatos = null;
            }
        }

        /// <summary>
        /// Special stock path for two company names. It uses the three-flag overload of
        /// RegresarConsulta36, with no region, consolidation or committed subquery, and adds no
        /// intercompany fragments. Like the main path, it appends a detail table named
        /// ExistenciaDetalles.
        /// </summary>
        public DataSet RegresarExistenciasEspecial(
            String sArticulo
            , String sSucursal
            , String sTabla
            , Boolean bOmitirValidacionAlmacenBloqueoVenta
            , Boolean bOmitirValidacionExistencia
            , Boolean bIncluirComprometido
            , out String sError)
        {
            String sConsulta, sConsulta2;
            DataSet dsDatos, dsConsulta, dsRespaldo;
            try
            {
                // The branch and the article fill the placeholders with single quotes doubled. The
                // table name comes from sTabla, the same as in the main path.
                sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta36(
                    bOmitirValidacionAlmacenBloqueoVenta
                    , bOmitirValidacionExistencia
                    , bIncluirComprometido)
                    , sSucursal.Replace("'", "''")
                    , sArticulo.Replace("'", "''"));

                using (dsDatos = dsConsulta = RegresarResultado(sConsulta, sTabla, sSucursal, out sError))
                {
                    // A fixed version value is parsed here instead of querying it, and the
                    // committed reduction is always false for this detail query.
                    sConsulta2 = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta279(double.Parse( "930210"), false, bOmitirValidacionAlmacenBloqueoVenta, bOmitirValidacionExistencia), EscaparComillasConsulta(sArticulo));
                    dsRespaldo = RegresarResultado(sConsulta2, "ExistenciaDetalles", sSucursal, out sError);
                    // Copy keeps the table out of dsRespaldo so it can be added to dsDatos without
                    // an ownership error.
                    dsDatos.Tables.Add(dsRespaldo.Tables["ExistenciaDetalles"].Copy());

                    return dsDatos;
                }
            }
            catch (Exception oExcepcion)
            {
                // Logs the exception and returns its text through sError, with null as the result.
                GuardarError(oExcepcion.ToString(), sSucursal);
                sError = oExcepcion.ToString();
                return null;
            }
            finally
            {
                dsDatos = null;
                dsConsulta = null;
            }
        }

        /// <summary>
        /// Returns a collective-warehouse quantity for one article and branch. 'D' runs
        /// RegresarConsulta47 and 'E' runs RegresarConsulta46, and any other letter, including
        /// lowercase, fails at once. Only a positive quantity counts as success. Zero, negative or
        /// no row returns 0 with the error code set.
        /// </summary>
        [WebMethod]
        public double RegresarInventarioColectivo(String sArticulo, String sSucursal, String sAlmacenColectivo, char cValidacion, out String sError)
        {
            String sConsulta;
            DataSet dsResultados;
            double dCantidad = 0;
            sError = "";
            try
            {
                switch (cValidacion)
                {
                    case 'D':
                        {
                            // Branch, article and collective warehouse are all escaped before they
                            // are formatted into the query.
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta47(), EscaparComillasConsulta(sSucursal), EscaparComillasConsulta(sArticulo), EscaparComillasConsulta(sAlmacenColectivo));
                            using (dsResultados = RegresarResultado(sConsulta, "InventarioColectivo", sSucursal, out sError))
                            {
                                // A null DataSet from RegresarResultado is treated the same as
                                // finding no stock.
                                if (dsResultados == null)
                                {
                                    sError = "27938";
                                    return 0;
                                }

                                if (dsResultados.Tables["InventarioColectivo"].Rows.Count > 0)
                                {
                                    // Parses Cantidad from the first row only, using the current
                                    // culture. A non-numeric value throws into the catch.
                                    dCantidad = Double.Parse(dsResultados.Tables["InventarioColectivo"].Rows[0]["Cantidad"].ToString());
                                    // A zero or negative quantity falls through to the error
                                    // below, so the caller cannot tell it apart from an empty
                                    // result.
                                    if (dCantidad > 0)
                                        return dCantidad;
                                }

                                sError = "27938";
                                return 0;
                            }
                        }
                    case 'E':
                        {
                            // Same flow as 'D' but with RegresarConsulta46, with the same
                            // placeholder order and the same positive-only rule.
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta46(), EscaparComillasConsulta(sSucursal), EscaparComillasConsulta(sArticulo), EscaparComillasConsulta(sAlmacenColectivo));
                            using (dsResultados = RegresarResultado(sConsulta, "InventarioColectivo", sSucursal, out sError))
                            {
                                if (dsResultados == null)
                                {
                                    sError = "27938";
                                    return 0;
                                }

                                if (dsResultados.Tables["InventarioColectivo"].Rows.Count > 0)
                                {
                                    dCantidad = Double.Parse(dsResultados.Tables["InventarioColectivo"].Rows[0]["Cantidad"].ToString());
                                    if (dCantidad > 0)
                                        return dCantidad;
                                }

                                sError = "27938";
                                return 0;
                            }
                        }
                    // Any letter other than 'D' or 'E' returns 0 with the error code and runs no
                    // query.
                    default:
                        {
                            sError = "27938";
                            return 0;
                        }
                }
            }
            catch (Exception oExcepcion)
            {
                // Exceptions, including parse failures, return 0, so a caller that checks only the
                // number sees the same result as no stock.
                GuardarError(oExcepcion.ToString(), sSucursal);
                sError = oExcepcion.ToString();
                return 0;
            }
            finally
            {
                dsResultados = null;
            }
        }

        /// <summary>
        /// Mobile-branch variant that uses the same two queries, selected by the same letters. It
        /// returns the first row's Cantidad whatever its sign, so a stored 0 or a negative value
        /// comes back without an error. Only a missing row or a null DataSet sets the error code.
        /// </summary>
        [WebMethod]
        public double RegresarInventarioColectivoSucursalMovil(String sArticulo, String sSucursal, String sAlmacenColectivo, char cValidacion, out String sError)
        {
            sError = "";
            String sConsulta;
            DataSet dsResultados;
            try
            {
                switch (cValidacion)
                {
                    case 'D':
                        {
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta47(), EscaparComillasConsulta(sSucursal), EscaparComillasConsulta(sArticulo), EscaparComillasConsulta(sAlmacenColectivo));
                            using (dsResultados = RegresarResultado(sConsulta, "InventarioColectivo", sSucursal, out sError))
                            {
                                if (dsResultados == null)
                                {
                                    sError = "27938";
                                    return 0;
                                }
                                if (dsResultados.Tables["InventarioColectivo"].Rows.Count > 0)
                                {
                                    // Returns the parsed value directly with no positive check,
                                    // unlike RegresarInventarioColectivo.
                                    return Double.Parse(dsResultados.Tables["InventarioColectivo"].Rows[0]["Cantidad"].ToString());
                                }

                                sError = "27938";
                                return 0;
                            }
                        }
                    case 'E':
                        {
                            sConsulta = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta46(), EscaparComillasConsulta(sSucursal), EscaparComillasConsulta(sArticulo), EscaparComillasConsulta(sAlmacenColectivo));
                            using (dsResultados = RegresarResultado(sConsulta, "InventarioColectivo", sSucursal, out sError))
                            {
                                if (dsResultados == null)
                                {
                                    sError = "27938";
                                    return 0;
                                }
                                if (dsResultados.Tables["InventarioColectivo"].Rows.Count > 0)
                                {
                                    return Double.Parse(dsResultados.Tables["InventarioColectivo"].Rows[0]["Cantidad"].ToString());
                                }

                                sError = "27938";
                                return 0;
                            }
                        }
                    // Unknown validation letter, so no query runs and the error code is returned
                    // with 0.
                    default:
                        {
                            sError = "27938";
                            return 0;
                        }
                }
            }
            catch (Exception oExcepcion)
            {
                GuardarError(oExcepcion.ToString(), sSucursal);
                sError = oExcepcion.ToString();
                return 0;
            }
            finally
            {
                dsResultados = null;
            }
        }

        /// <summary>
        /// Turns the status code from ValidarFacturaReservaCredito into the two ref flags and a
        /// boolean. Codes 1 and 2 return true, marking the invoice as accepted and either paid or
        /// not paid. Codes 3 and 4 clear only bFacturaAceptada. Code 0 and unknown codes leave both
        /// flags as the caller passed them.
        /// </summary>
        private bool ValidarEstadoFactura(String sFolioCredito, String sSucursal, ref bool bFacturaPagada, ref bool bFacturaAceptada, out String sError)
        {
            sError = "";
            try
            {
                // On codes 1 and 2, sError keeps whatever ValidarFacturaReservaCredito wrote.
                // Every failure case replaces it with its own code.
                switch (ValidarFacturaReservaCredito(sFolioCredito, sSucursal, out sError))
                {
                    case 0:
                        {
                            // Each failure case logs a fixed message against the branch before
                            // setting its error code, then breaks to the shared false return.
                            GuardarError("No se ha sincronizado la venta", sSucursal);
                            sError = "27939";
                            break;
                        }
                    case 1:
                        {
                            bFacturaPagada = true;
                            bFacturaAceptada = true;
                            return true;
                        }
                    case 2:
                        {
                            bFacturaPagada = false;
                            bFacturaAceptada = true;
                            return true;
                        }
                    case 3:
                        {
                            GuardarError("Factura cancelada desde SBO", sSucursal);
                            sError = "27940";
                            // Cancelled invoice. bFacturaPagada is left unchanged, so callers
                            // should read it only when the method returns true.
                            bFacturaAceptada = false;
                            break;
                        }
                    case 4:
                        {
                            GuardarError("Factura pagada parcialmente", sSucursal);
                            sError = "27941";
                            bFacturaAceptada = false;
                            break;
                        }
                    default:
                        {
                            GuardarError("Error en el estado de la factura a crédito", sSucursal);
                            sError = "27942";
                            break;
                        }
                }
                
                // Reached only by the failure cases, since the two success cases return from
                // inside the switch.
                return false;
            }
            catch (Exception oExcepcion)
            {
                GuardarError(oExcepcion.ToString(), sSucursal);
                sError = oExcepcion.ToString();
                return false;
            }
        }

        //Metodo para hacer la pre - validacion de la factura abierta en la sucursal
        private Boolean ValidarFacturaCreditoAbiertaLocal(String sFolioCredito, String sSucursal, out String sError)
        {
            // Pre-check that a credit invoice is still open at the branch. Only code 2 from
            // ValidarFacturaCreditoAbierta returns true. Code 1 means closed, 0 means the sale is
            // not synced, and any other code is a retrieval error, each logged with its own error
            // code.
            sError = "";
            try
            {
                // Every failure case overwrites the sError set by ValidarFacturaCreditoAbierta. A
                // success keeps whatever that call wrote.
                switch (ValidarFacturaCreditoAbierta(sFolioCredito, sSucursal, out sError))
                {
                    case 0:
                        {
                            GuardarError("No se ha sincronizado la venta", sSucursal);
                            sError = "27939";
                            break;
                        }
                    case 1:
                        {
                            GuardarError("La factura esta cerrada", sSucursal);
                            sError = "27943";
                            break;
                        }
                    case 2:
                        {
                            return true;
                        }
                    default:
                        {
                            GuardarError("Error al recuperar factura", sSucursal);
                            sError = "27944";
                            break;
                        }
                }
                // Shared exit for the failure cases, which break out of the switch instead of
                // returning.
                return false;
            }
            catch (Exception oExcepcion)
            {
                // An exception is logged and returned as text, and it counts as a failed
                // validation.
                GuardarError(oExcepcion.ToString(),sSucursal);
                sError = oExcepcion.ToString();
                return false;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted SQL literal, for example AB'C
        /// becomes AB''C. Null passes through as null, unlike the direct Replace calls above, which
        /// throw on a null argument.
        /// </summary>
        private static String EscaparComillasConsulta(String sValor)
        {
            return sValor == null ? null : sValor.Replace("'", "''");
        }
    }
}
