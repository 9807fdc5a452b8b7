/*
 * Checks whether a sale folio can be returned at a branch other than the one that sold it, and
 * gathers the header data the return screen needs. The return branch's Filial must first match the
 * one recorded for the folio. The rest of the checks run as a chain of queries against the selling
 * branch, taken from the folio's first three characters: series/lots, invoice and re-invoice
 * lookup, customer-group settings, the sale header, the date-filtered sale row and, for credit
 * sales, invoice state and negative lines. A rejection returns null with a code or message in
 * sError. Success returns the DataSet named sTabla, with sError "C" when the sale is marked
 * expired.
 */
using System;
using System.Data;
using System.Globalization;
using AltaTix;

namespace GardaLor
{
    public partial class RENMEZO_SW_RetailOne : System.Web.Services.WebService
    {
        #region RegresarDevolucionOtraSucursal

        [System.Web.Services.WebMethod]
        public DataSet RegresarDevolucionOtraSucursal(String sFolio, string sTabla, string sVigenciaDevolucion, out Boolean bFacturaAceptada
            , out Boolean bFacturaReserva, out Boolean bEstaEntregada
            , out String sCodigoVendedor, out String sNombreVendedor
            , out String sCodigoCliente, out String sNombreCliente
            , out String sDescuentoPorcentaje, out String sMoneda, out String sTipoCambio
            , out String sCodigoSocioNegocios, out String sDateFecha, out String sEstacionOrigen
            , out Boolean bFacturaPagada, out String sTipoVenta
            , out String sError
            , out Boolean bFactura, out DataTable oTablaFactura 
                , out Double dPorcentaje1Percepcion, out Double dPorcentaje2Percepcion
            , out string[] sEncabezadoVentas, out Double dDescuentoPorcentaje, out string sAlianzaComercial
            , out string sAlianzaComercialFolio, ref Boolean bHayPartidasNegativas, out string sTipoSubdocumento
            , out Double dTotalADevolver , String sSucursalDevolucion)
        {
            String sQuery;
            DataRow oRow;
            // Declared outside the try so the catch can log against it; it is still empty if the
            // failure happens before the folio prefix is taken.
            string sSucursalVenta = "";
            string sError1;
            string sRefactura = "";
            Int32 iVigencia = 1;

            // Set before the try, and the catch does not reset it, so after an exception it keeps
            // whatever the header parse already stored, or 0.
            dDescuentoPorcentaje = 0;
            try
            {
                sError = "";
                Boolean bFiltroGrupo = false;
                Int32 iGrupo = 0;
                bFacturaPagada = false;
                bFacturaAceptada = false;
                bFacturaReserva = false;
                sCodigoVendedor = "";
                sNombreVendedor = "";
                sCodigoCliente = "";
                sNombreCliente = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                sDateFecha = "";
                sEstacionOrigen = "";
                sTipoVenta = "";
                sAlianzaComercial = "";
                sAlianzaComercialFolio = "";
                oTablaFactura = null;
                bFactura = false;
                dPorcentaje1Percepcion = 0;
                dPorcentaje2Percepcion = 0;
                // Exactly five slots, matching the RepresentanteVentas1 to RepresentanteVentas5
                // loop further down.
                sEncabezadoVentas = new string[] { "", "", "", "", "" };
                sTipoSubdocumento = "";

                dTotalADevolver = 0;
                bEstaEntregada = false;
                // An expired sale is not rejected; this flag only turns the final sError into "C"
                // while the data is still returned.
                bool bEstaCaducada = false;
                // The selling branch is the folio prefix, so a folio starting with 014 is queried
                // in branch 014; a folio shorter than three characters throws and ends in the
                // catch.
                sSucursalVenta = sFolio.Substring(0, 3);
                // Int32.Parse throws on an empty or non-numeric value; 0 is a valid special case
                // that switches the date filter to the start of the current month.
                iVigencia = Int32.Parse(sVigenciaDevolucion);

                // The resolved branch value is used only for the Filial comparison against the
                // folio's recorded branch.
                String sSucursal = RegresarBranchSucursal( sSucursalDevolucion, out sError);

                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta339(), EscaparValorConsulta(sFolio));
                // This is the only lookup run on the return branch; every later query goes to the
                // selling branch.
                using (DataSet oDatos2 = RegresarResultado(sQuery, "Branch", sSucursalDevolucion, out sError))
                {
                    if (oDatos2 == null)
                    {
                        sError = "39160";
                        return null;
                    }
                    else
                    {
                        // With no Branch row the comparison is skipped and processing continues.
                        if (oDatos2.Tables["Branch"].Rows.Count > 0)
                            if (oDatos2.Tables["Branch"].Rows[0]["Filial"].ToString() != sSucursal)
                            {
                                sError = "27946";//La sucursal de origen y destino no son iguales
                                return null;
                            }
                    }
                }

                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta48(), EscaparValorConsulta(sFolio));
                using (DataSet oDatos = RegresarResultado(sQuery, "SreiesLotes", sSucursalVenta, out sError))
                {
                    if (oDatos.Tables["SreiesLotes"].Rows.Count > 0)
                    {
                        oRow = oDatos.Tables["SreiesLotes"].Rows[0];
                        // Any serial- or lot-tracked line in the document blocks the return.
                        if (int.Parse(oRow["Contar"].ToString()) > 0)
                        {
                            sError = "27947";//El documente contiene partidas con series/lotes
                            string sEror = "Las partidas del documento tienen números de serie o lotes";

                            GuardarError(sEror, sSucursalVenta);
                            return null;
                        }
                    }

                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta50(), EscaparValorConsulta(sFolio));
                    using (DataSet oDatosE = RegresarResultado(sQuery, "SeFactura", sSucursalVenta, out sError))
                    {
                        if (oDatosE.Tables["SeFactura"].Rows.Count > 0)
                        {
                            oRow = oDatosE.Tables["SeFactura"].Rows[0];
                            // Factura "Y" marks the sale invoiced and fetches a re-invoice folio
                            // if one exists; otherwise the sale counts as invoiced only when a
                            // re-invoice record is found.
                            if (oRow["Factura"].ToString() == "Y")
                            {
                                bFactura = true;
                                using (DataSet odRefactura = RegresarResultado(string.Format
                                    (RENMEZO_Cl_ConsultasBD.RegresarConsulta336(), EscaparValorConsulta(sFolio)), "Refactura", sSucursalVenta, out sError))
                                {
                                    if (odRefactura.Tables["Refactura"].Rows.Count > 0)
                                        sRefactura = odRefactura.Tables["Refactura"].Rows[0]["FolioRefacturacion"].ToString();
                                };

                            }
                            else
                            {
                                using (DataSet odRefactura = RegresarResultado(string.Format
                                    (RENMEZO_Cl_ConsultasBD.RegresarConsulta336(), EscaparValorConsulta(sFolio)), "Refactura", sSucursalVenta, out sError))
                                {
                                    if (odRefactura.Tables["Refactura"].Rows.Count > 0)
                                    {
                                        bFactura = true;
                                        sRefactura = odRefactura.Tables["Refactura"].Rows[0]["FolioRefacturacion"].ToString();
                                    }
                                    else
                                    {
                                        bFactura = false;
                                    }
                                }
                            }
                        }
                    }
                    if (bFactura)
                    {
                        // The re-invoice folio is preferred over the original one; if no invoice
                        // rows come back, oTablaFactura stays null.
                        sQuery = sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta51(), sRefactura != "" ? sRefactura : EscaparValorConsulta(sFolio));
                        using (DataSet oDatosC = RegresarResultado(sQuery, "DatosFactura", sSucursalVenta, out sError))
                        {
                            if (oDatosC.Tables["DatosFactura"].Rows.Count > 0)
                            {
                                oTablaFactura = oDatosC.Tables["DatosFactura"];
                            }
                        }
                    }
                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta52(), EscaparValorConsulta(sSucursalVenta));
                    using (DataSet oDatosD = RegresarResultado(sQuery, "Sucursal", sSucursalVenta, out sError))
                    {
                        if (oDatosD.Tables["Sucursal"].Rows.Count > 0)
                        {
                            oRow = oDatosD.Tables["Sucursal"].Rows[0];
                            // Customer-group filtering is optional per branch, but once enabled a
                            // group must be configured, or the request is rejected with 2948.
                            if (oRow["FiltrarGrupoClientes"].ToString() == "Y")
                            {
                                bFiltroGrupo = true;
                                if (oRow["GrupoClientes"] is System.DBNull)
                                {
                                    sError = "2948";//Grupo de clientes para la filial no identificado
                                    GuardarError("Error al recuperar grupo de clientes", sSucursalVenta);
                                    return null;
                                }
                                else
                                    iGrupo = Convert.ToInt32(oRow["GrupoClientes"]);
                            }
                            else
                            {
                                bFiltroGrupo = false;
                            }
                        }
                    }
                    string sFechaFiltro;
                    if (iVigencia != 0)
                    {
                        // Window start is today minus (vigencia − 1) days: 1 gives today, 7 gives
                        // six days back.
                        sFechaFiltro = DateTime.Now.AddDays(-(iVigencia - 1)).Date.ToString("yyyyMMdd");
                    }
                    else 
                    {
                        DateTime fecha = DateTime.Now;
                        int iFecha1 = fecha.Day;
                        // With vigencia 0 the window starts on the 1st: on the 17th, Day is 17 and
                        // 16 days are subtracted.
                        sFechaFiltro = DateTime.Now.AddDays(-(iFecha1 - 1)).Date.ToString("yyyyMMdd");
                    }
                    //-----------Encabezado------------------------
                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta53(), EscaparValorConsulta(sFolio));
                    using (DataSet oDatosA = RegresarResultado(sQuery, "Venta", sSucursalVenta, out sError))
                    {
                        if (oDatosA.Tables["Venta"].Rows.Count > 0)
                        {
                            oRow = oDatosA.Tables["Venta"].Rows[0];
                            // Double.Parse uses the current culture; a null column becomes an
                            // empty string and throws, ending in the catch.
                            dDescuentoPorcentaje = Double.Parse(oRow["DescuentoPorcentaje"].ToString());
                            // The header flag overrides the bFactura value worked out above, which
                            // by now has only chosen oTablaFactura; any value other than "N"
                            // counts as invoiced and accepted.
                            if (oRow["Factura"].ToString() == "N")
                            {
                                bFactura = false;
                                bFacturaAceptada = false;
                            }
                            else
                            {
                                bFactura = true;
                                bFacturaAceptada = true;
                            }
                            if (oRow["Tipo"].ToString() == "DO")
                            {
                                if (oRow["FolioDestino"].ToString() != "")
                                {
                                    sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta54(), oRow["FolioDestino"].ToString());
                                    using (DataSet oDatosE1 = RegresarResultado(sQuery, "VentaDomicilio", sSucursalVenta, out sError))
                                    {
                                        if (oDatosE1.Tables["VentaDomicilio"].Rows.Count > 0)
                                        {
                                            // For a delivery sale, sFolio is replaced by its
                                            // destination folio, so every query from here on uses
                                            // that folio while sSucursalVenta stays the original
                                            // prefix.
                                            sFolio = oRow["FolioDestino"].ToString();
                                        }
                                        else
                                        {
                                            sError = "27945"; //Error al recuperar folio de caja para venta a domicilio
                                            GuardarError("Error al recuperar folio de caja para venta a domicilio", sSucursalVenta);
                                            return null;
                                        }
                                    }
                                }
                                else
                                {
                                    // A delivery sale without a destination folio is rejected only
                                    // when its status is "C".
                                    if (oRow["Estatus"].ToString() == "C")
                                    {
                                        sError = "27949";
                                        GuardarError("El documento esta cerrado", sSucursalVenta);
                                        return null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            sError = "017";
                            GuardarError("No existen registros coincidentes", sSucursalVenta);
                            return null;
                        }
                        // oRow still holds the header row here, because the no-rows branch has
                        // already returned.
                        if (oRow["FacturaReserva"].ToString() == "Y")
                        {
                            bFacturaReserva = true;
                        }
                        else
                        {
                            bFacturaReserva = false;
                        }

                        // The date filter and the possibly replaced folio both feed this lookup;
                        // no row ends with "NE".
                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta56(), sFechaFiltro, EscaparValorConsulta(sFolio));
                        using (DataSet oDatosF = RegresarResultado(sQuery, "Venta", sSucursalVenta, out sError))
                        {
                            if (oDatosF.Tables["Venta"].Rows.Count > 0)
                            {
                                oRow = oDatosF.Tables["Venta"].Rows[0];
                                if (oRow["VentaCaduca"].Equals("Y"))
                                {
                                    bEstaCaducada = true;
                                }
                                //------Validaciones de grupo de clientes y caducidad 
                                if (bFiltroGrupo && iGrupo != Convert.ToInt32(oRow["Grupo"]))
                                {
                                    sError = "03144";
                                    GuardarError("Grupo de clientes no válido", sSucursalVenta);
                                    return null;
                                }
                                sAlianzaComercial = oRow["AlianzaComercial"].ToString();
                                sAlianzaComercialFolio = oRow["AlianzaComercialFolio"].ToString();
                                sCodigoVendedor = oRow["Vendedor"].ToString();
                                sNombreVendedor = oRow["NombreVendedor"].ToString();
                                sCodigoCliente = oRow["Cliente"].ToString();
                                sNombreCliente = oRow["NombreCliente"].ToString();
                                // N4 gives four decimals in the server's current culture.
                                sDescuentoPorcentaje = String.Format(CultureInfo.CurrentCulture, "{0:N4}", oRow["DescuentoPorcentaje"]);
                                sMoneda = oRow["Moneda"].ToString();
                                sTipoCambio = oRow["TipoCambio"].ToString();
                                // Replaces the raw value read just above: an empty value becomes
                                // "0", otherwise it is read with the invariant culture and printed
                                // back with the current one.
                                sTipoCambio = (string.IsNullOrEmpty(oRow["TipoCambio"].ToString()) ? "0" : Convert.ToDouble(oRow["TipoCambio"], CultureInfo.InvariantCulture).ToString());
                                sCodigoSocioNegocios = oRow["CodigoCliente"].ToString();
                                // A failed parse leaves DateTime.MinValue, which prints as
                                // "01/01/0001".
                                DateTime.TryParse(oRow["Fecha"].ToString(), out DateTime dFecha);
                                sDateFecha = dFecha.ToString("dd/MM/yyyy");
                                sEstacionOrigen = oRow["EstacionOrigen"].ToString();
                                // A null or empty total becomes 0 rather than throwing.
                                dTotalADevolver = oRow["TotalADevolver"] is DBNull || string.IsNullOrEmpty(oRow["TotalADevolver"].ToString()) ? 0 : Convert.ToDouble(oRow["TotalADevolver"], CultureInfo.InvariantCulture);
                                for (Int32 i = 0; i < 5; i++)
                                    sEncabezadoVentas[i] = oRow["RepresentanteVentas" + (i + 1)].ToString();
                                sTipoSubdocumento = oRow["TipoSubdocumento"].ToString();
                                // The percentages are copied only when at least one of the two
                                // amounts is positive; otherwise both are forced to 0.
                                if (Convert.ToDouble(oRow["Importe1Percepcion"]) > 0 || Convert.ToDouble(oRow["Importe2Percepcion"]) > 0)
                                {
                                    dPorcentaje1Percepcion = Convert.ToDouble(oRow["Porcentaje1Percepcion"]);
                                    dPorcentaje2Percepcion = Convert.ToDouble(oRow["Porcentaje2Percepcion"]);
                                }
                                else
                                {
                                    dPorcentaje1Percepcion = 0;
                                    dPorcentaje2Percepcion = 0;
                                }
                                switch (oRow["Tipo"].ToString())
                                {
                                    case ("CR"):
                                        // ValidarEstadoFactura can change bFacturaPagada and
                                        // bFacturaAceptada through ref, which later affects the
                                        // delivered check; on success its message is kept, but the
                                        // next query call overwrites sError.
                                        if (bFacturaReserva || bFacturaAceptada)
                                        {
                                            //Buscar la factura
                                            if (!ValidarEstadoFactura(sFolio, sSucursalVenta, ref bFacturaPagada, ref bFacturaAceptada, out sError1))
                                            {
                                                sError = sError1;
                                                return null;
                                            }
                                            else
                                            {
                                                sError = sError1;
                                            }
                                        }
                                        else
                                        {
                                            // Credit sales without a reserved or accepted invoice
                                            // must pass the open-local-credit check, and they are
                                            // reported as unpaid.
                                            if (!ValidarFacturaCreditoAbiertaLocal(sFolio, sSucursalVenta, out sError1))
                                            {
                                                sError = sError1;
                                                return null;
                                            }
                                            bFacturaPagada = false;
                                        }
                                        sTipoVenta = "Credito";
                                        //-----------Detalle------------------
                                        sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta57(), EscaparValorConsulta(sFolio));
                                        using (DataSet odDetalle = RegresarResultado(sQuery, "Detalle", sSucursalVenta, out sError))
                                        {
                                            // Stops at the first line flagged "Y"; the flag is
                                            // never set back to false, so the caller's incoming
                                            // value survives when no such line exists.
                                            foreach (DataRow oRow1 in odDetalle.Tables["Detalle"].Rows)
                                            {
                                                if (oRow1["PartidaNegativa"].ToString() == "Y")
                                                {
                                                    bHayPartidasNegativas = true;
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case ("CA"):
                                        sTipoVenta = "Contado";
                                        break;
                                    case ("DO"):
                                        sTipoVenta = "Domicilio";
                                        break;
                                    case ("FA"):
                                        sTipoVenta = "Anticipo";
                                        break;
                                    // Tipo values not listed here leave sTipoVenta empty without
                                    // rejecting the sale.
                                    case ("ED"):
                                        sTipoVenta = "Entrega";
                                        break;
                                }
                                //validar el entregado 
                                sQuery = string.Format(RENMEZO_Cl_ConsultasBD.RegresarConsulta58(), EscaparValorConsulta(sFolio));
                                using (DataSet oDatosB = RegresarResultado(sQuery, "Cantidades", sSucursalVenta, out sError))
                                {
                                    if (oDatosB.Tables["Cantidades"].Rows.Count > 0)
                                    {
                                        oRow = oDatosB.Tables["Cantidades"].Rows[0];
                                        // All three conditions must hold, evaluated with
                                        // non-short-circuit &: a quantity of 0 with bFactura true
                                        // but bFacturaAceptada false still reports the sale as not
                                        // delivered.
                                        if (Double.Parse(oRow["Cantidad"].ToString()) == 0 & bFactura & bFacturaAceptada)
                                        {
                                            bEstaEntregada = true;
                                        }
                                        else
                                        {
                                            bEstaEntregada = false;
                                        }
                                    }
                                }
                                sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta59();
                                DataSet oDat = RegresarResultado(sQuery, "Certificado", sSucursalVenta, out sError);
                                // The first row must exist; an empty result throws and ends in the
                                // catch.
                                string sArticuloCR = oDat.Tables["Certificado"].Rows[0]["ArticuloCR"].ToString();
                                //-----------Retorno------------------
                                sQuery = RENMEZO_Cl_ConsultasBD.RegresarConsulta4700005(sFolio, sArticuloCR);
                                // The caller names the result table, and the row-count check below
                                // looks it up under the same sTabla name.
                                using (DataSet oCompleto = this.RegresarResultado(sQuery, sTabla, sSucursalVenta, out sError))
                                {
                                    if (oCompleto == null)
                                    {
                                        sError = "EP";//Error en procedimiento de consulta
                                        return null;
                                    }
                                    else
                                    {
                                        if (oCompleto.Tables[sTabla].Rows.Count == 0)
                                        {
                                            sError = "NP";//No se encontraron regístros
                                            return null;
                                        }
                                        else
                                        {
                                            // Expired sales still return their rows; callers tell
                                            // them apart only by the "C" code.
                                            if (bEstaCaducada)
                                            {
                                                sError = "C";
                                            }
                                            else
                                                sError = "";
                                            return oCompleto;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                sError = "NE";//No existe en este local
                                return null;
                            }
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                // Logs against the selling branch, which is empty if the failure came before the
                // folio prefix was read; sError carries the full exception text instead of a short
                // code.
                GuardarError(oEx.ToString(), sSucursalVenta);
                sError = oEx.ToString();
                bFacturaAceptada = false;
                bFacturaReserva = false;
                sCodigoVendedor = "";
                sNombreVendedor = "";
                sCodigoCliente = "";
                sNombreCliente = "";
                sDescuentoPorcentaje = "";
                sMoneda = "";
                sTipoCambio = "";
                sCodigoSocioNegocios = "";
                sDateFecha = "";
                sEstacionOrigen = "";
                bFacturaPagada = false;
                sTipoVenta = "";
                bFactura = false;
                oTablaFactura = null;
                dPorcentaje1Percepcion = 0;
                dPorcentaje2Percepcion = 0;
                sEncabezadoVentas = new string[] { "", "", "", "", "" };
                sAlianzaComercial = "";
                sAlianzaComercialFolio = "";
                sTipoSubdocumento = "";
                dTotalADevolver = 0;
                bEstaEntregada = false;
            }
            // Reached only after the catch, because every path through the try returns on its own.
            return null;
        }
        #endregion
    }
}
