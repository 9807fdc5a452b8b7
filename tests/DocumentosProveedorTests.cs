/*
 * Integration tests for supplier invoices, supplier payments, supplier delivery documents and
 * purchase statuses. Each test first deletes and re-inserts fixed rows (keys in the 940xx range)
 * with BaseDatos.Ejecutar, so it starts from the same data on every run. It then calls a service
 * operation by name through Servicio.Llamar with named parameters. Finally it reads the XML reply
 * with Valores (all values of one element) or Texto (one value).
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static RENMEZO_SW_RetailOne.Tests.Filas;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Facturas y pagos a proveedores, documentos de entrega del proveedor y estatus de compras
    /// </summary>
    public class DocumentosProveedorTests
    {
        /// <summary>
        /// Branches 940 and 941 differ only in their document filter. The assertions expect the
        /// invoice blocked in folio control (94004) to be left out under both branches, and branch
        /// 941 to also drop the Retail One invoice 94005.
        /// </summary>
        [Fact]
        public void FacturasPorPagarAlProveedor()
        {
            // sucursal 940 sin filtro (modo 4: todos los documentos), sucursal 941 con filtro 1 (sólo documentos de SAP);
            // proveedor PJ22: factura SAP 94001, factura Retail One F940FP2 (94005), factura F940FP1 (94004) bloqueada en control de folios,
            // nota de crédito 94002 y pago a cuenta 94003
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\") VALUES ('MXN')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('940', '941')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILTDOCPAGOPRO\") VALUES ('940', '940', NULL), ('941', '941', '1')",
                "DELETE FROM \"OPCH\" WHERE \"DocEntry\" IN (94001, 94004, 94005)",
                "INSERT INTO \"OPCH\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"NumAtCard\", \"DocCur\", \"DocSubType\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(94001, 94001, '2024-02-01', 'PJ22', NULL, 'MXN', '--', 'N'), (94004, 94004, '2024-02-02', 'PJ22', 'F940FP1', 'MXN', '--', 'Y'), " +
                    "(94005, 94005, '2024-02-03', 'PJ22', 'F940FP2', 'MXN', '--', 'Y')",
                "DELETE FROM \"PCH6\" WHERE \"DocEntry\" IN (94001, 94004, 94005)",
                "INSERT INTO \"PCH6\" (\"DocEntry\", \"InstlmntID\", \"ObjType\", \"Status\", \"InsTotal\", \"PaidToDate\") VALUES " +
                    "(94001, 1, '18', 'O', 100, 30), (94004, 1, '18', 'O', 50, 0), (94005, 1, '18', 'O', 60, 0)",
                "DELETE FROM \"@RENMEZO_01COMPRA\" WHERE \"Name\" IN ('F940FP1', 'F940FP2')",
                "INSERT INTO \"@RENMEZO_01COMPRA\" (\"Code\", \"Name\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_PROVEEDOR\", \"U_RENMEZO_PREFIJO\", \"U_RENMEZO_FOLIO\") VALUES " +
                    "('F940FP1', 'F940FP1', 'FP', 'PJ22', 'A', '123'), ('F940FP2', 'F940FP2', 'FP', 'PJ22', 'A', '124')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" = 'F940FP1'", "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('F940FP1', 'F940FP1', 'F940FP1', 'FP')",
                "DELETE FROM \"ORPC\" WHERE \"DocEntry\" = 94002",
                "INSERT INTO \"ORPC\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"DocCur\", \"DocSubType\", \"U_RENMEZO_01RETAILONE\") VALUES (94002, 94002, '2024-02-04', 'PJ22', 'MXN', '--', 'N')",
                "DELETE FROM \"RPC6\" WHERE \"DocEntry\" = 94002", "INSERT INTO \"RPC6\" (\"DocEntry\", \"InstlmntID\", \"ObjType\", \"Status\", \"InsTotal\", \"PaidToDate\") VALUES (94002, 1, '19', 'O', 20, 0)",
                "DELETE FROM \"OVPM\" WHERE \"DocEntry\" = 94003",
                "INSERT INTO \"OVPM\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"CardCode\", \"DocCurr\", \"OpenBal\", \"PayNoDoc\", \"Canceled\", \"U_RENMEZO_01RETAILONE\") VALUES (94003, 94003, '2024-02-05', 'PJ22', 'MXN', 15, 'Y', 'N', 'N')");

            // Every call sends the same supplier and an empty sConsulta, so only the branch
            // changes between calls. Each call queries the database again.
            XElement Facturas(string sSucursal) => Servicio.Llamar("RegresarFacturasPagoAProveedores", ("sProveedor", "PJ22"), ("sSucursal", sSucursal), ("sTabla", "Facturas"), ("sConsulta", ""));
            var oTodas = Facturas("940");
            // Sorting makes the check independent of the row order in the reply. The comparison is
            // textual, not numeric.
            Assert.Equal(new[] { "94001", "94002", "94003", "94005" }, Valores(oTodas, "DocEntry").OrderBy(s => s));
            // Trace of the balances the test expects: invoice 94001 is 100 minus 30 paid, giving
            // 70; invoice 94005 is 60 with nothing paid; the credit note 94002 is negative, -20;
            // the payment on account 94003 is negative, -15. Sorted as text, "-15.000000" comes
            // before "-20.000000".
            Assert.Equal(new[] { "-15.000000", "-20.000000", "60.000000", "70.000000" }, Valores(oTodas, "Saldo").OrderBy(s => s));
            // Under filter 1, only rows seeded with U_RENMEZO_01RETAILONE = 'N' remain, so 94005
            // ('Y') disappears.
            Assert.Equal(new[] { "94001", "94002", "94003" }, Valores(Facturas("941"), "DocEntry").OrderBy(s => s));
            // Branch 949 is not seeded here. The reply carries error code 271013 in sError instead
            // of rows.
            Assert.Equal("271013", Facturas("949").Texto("sError"));

            // folio de factura del proveedor ya capturado
            XElement FacturaCapturada(string sFolio) => Servicio.Llamar("RegresarDatosFacturasProveedor", ("sSucursal", "940"), ("sCodigoProveedor", "PJ22"), ("sPrefijo", "A"), ("sFolio", sFolio));
            // Supplier PJ22 has a purchase row with prefix A and folio 123, so that folio is
            // reported as already captured.
            Assert.Equal(new[] { "123" }, Valores(FacturaCapturada("123"), "Folio"));
            // No purchase row has folio 999, so the reply holds no Folio element.
            Assert.Empty(Valores(FacturaCapturada("999"), "Folio"));
        }

        /// <summary>
        /// The purchase order 94021 has a line whose BaseEntry is request 94020. The expected list
        /// shows the order 94021 in place of request 94020, while request 94023, which has no
        /// order, is listed by itself.
        /// </summary>
        [Fact]
        public void DocumentosDeEntregaDelProveedor()
        {
            // venta 940002PE000001 del cliente CJ22: solicitud 94020, ya pedida al proveedor con la orden 94021; venta 940002PE000002: solicitud 94023 sin orden
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\") VALUES ('MXN')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'CJ22'", "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\") VALUES ('CJ22', 'Cliente J22')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"U_RENMEZO_CLIENTE\" = 'CJ22'",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_MONEDA\") VALUES " +
                    "('940002PE000001', '940002PE000001', 'CJ22', 'MXN'), ('940002PE000002', '940002PE000002', 'CJ22', 'MXN')",
                "DELETE FROM \"OPRQ\" WHERE \"DocEntry\" IN (94020, 94023)",
                "INSERT INTO \"OPRQ\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocStatus\", \"U_RENMEZO_01FOLIORETAIL1\") VALUES " +
                    "(94020, 94020, '2024-02-01', 'O', '940002PE000001'), (94023, 94023, '2024-02-07', 'O', '940002PE000002')",
                "DELETE FROM \"PRQ1\" WHERE \"DocEntry\" = 94023", "INSERT INTO \"PRQ1\" (\"DocEntry\", \"ItemCode\", \"Dscription\", \"Quantity\") VALUES (94023, 'J22B', 'Dos', 1)",
                "DELETE FROM \"OPOR\" WHERE \"DocEntry\" = 94021",
                "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocNum\", \"DocStatus\", \"Comments\", \"U_RENMEZO_01FOLIORETAIL1\") VALUES (94021, 94021, 'O', 'Entrega J22', '940002PE000001')",
                "DELETE FROM \"POR1\" WHERE \"DocEntry\" = 94021",
                "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Dscription\", \"Quantity\", \"BaseEntry\", \"BaseRef\", \"LineStatus\") VALUES (94021, 0, 'J22A', 'Uno', 3, 94020, '94020', 'O')",
                "DELETE FROM \"ORDR\" WHERE \"DocEntry\" IN (94022, 94024)",
                "INSERT INTO \"ORDR\" (\"DocEntry\", \"NumAtCard\", \"DocCur\", \"DocTotal\", \"DocTotalFC\") VALUES (94022, '940002PE000001', 'MXN', 300, 0), (94024, '940002PE000002', 'MXN', 100, 0)",
                "DELETE FROM \"RDR12\" WHERE \"DocEntry\" IN (94022, 94024)",
                "INSERT INTO \"RDR12\" (\"DocEntry\", \"StreetS\", \"StreetNoS\", \"BlockS\", \"CountyS\", \"CityS\", \"ZipCodeS\", \"StateS\", \"CountryS\") VALUES (94022, 'Juarez', '10', 'Centro', 'Cuauhtemoc', 'CDMX', '06000', 'CMX', 'MX'), (94024, 'Hidalgo', '5', 'Norte', 'GAM', 'CDMX', '07000', 'CMX', 'MX')");

            // sCondiciones is raw SQL condition text that refers to a table through the alias A.
            // It restricts the result to the sales of client CJ22.
            var oDocumentos = Servicio.Llamar("ObtenerDocumentosEntregaProveedor", ("sSucursal", "940"), ("sCondiciones", "A.\"U_RENMEZO_CLIENTE\" = 'CJ22'"));
            // The request 94020 is absent: it is represented by the order 94021 that was created
            // from it.
            Assert.Equal(new[] { "94021", "94023" }, Valores(oDocumentos, "Documento").OrderBy(s => s));
            // Dates come back as day/month/year text, for example '2024-02-07' becomes
            // "07/02/2024". The order row is inserted without DocDate, and the other date matches
            // the one seeded on request 94020.
            Assert.Equal(new[] { "01/02/2024", "07/02/2024" }, Valores(oDocumentos, "Fecha").OrderBy(s => s));

            // The same branch is used for every document; only the document number varies.
            XElement Detalle(string sDocumento) => Servicio.Llamar("ObtenerDetalleDocumentoEntregaProveedor", ("sSucursal", "940"), ("sDocumento", sDocumento));
            // The order's folio 940002PE000001 matches NumAtCard of sales order 94022. The address
            // fields of 94022 in RDR12 are joined in order with ", ".
            Assert.Equal(new[] { "Juarez, 10, Centro, Cuauhtemoc, CDMX, 06000, CMX, MX" }, Valores(Detalle("94021"), "Direccion"));  // de la orden de compra
            // A request with no order is described by its own lines in PRQ1, hence item J22B.
            Assert.Equal(new[] { "J22B" }, Valores(Detalle("94023"), "Codigo"));                                                     // de la solicitud
            // Document 94099 is not seeded, so the reply carries error code 1721.
            Assert.Equal("1721", Detalle("94099").Texto("sError"));
        }

        /// <summary>
        /// Checks the status lookup by folio and document type, and the listing of an item's
        /// purchases split by origin.
        /// </summary>
        [Fact]
        public void EstatusDeComprasYComprasDelArticulo()
        {
            // 94010 is a closed order found by NumAtCard F940OC9. 94030 (RETAILONE 'N') and 94031
            // (RETAILONE 'Y') are open orders for J22A. 94011 is a draft with ObjType 22.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OPOR\" WHERE \"DocEntry\" IN (94010, 94030, 94031)",
                "INSERT INTO \"OPOR\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"DocStatus\", \"NumAtCard\", \"CANCELED\", \"U_RENMEZO_01RETAILONE\") VALUES " +
                    "(94010, 94010, '2024-03-01', 'C', 'F940OC9', 'N', 'N'), (94030, 94030, '2024-03-05', 'O', NULL, 'N', 'N'), (94031, 94031, '2024-03-20', 'O', NULL, 'N', 'Y')",
                "DELETE FROM \"POR1\" WHERE \"DocEntry\" IN (94030, 94031)",
                "INSERT INTO \"POR1\" (\"DocEntry\", \"LineNum\", \"ItemCode\", \"Quantity\", \"LineTotal\") VALUES (94030, 0, 'J22A', 4, 40), (94031, 0, 'J22A', 1, 10)",
                "DELETE FROM \"ODRF\" WHERE \"DocEntry\" = 94011", "INSERT INTO \"ODRF\" (\"DocEntry\", \"ObjType\", \"DocStatus\") VALUES (94011, '22', 'O')");

            // The branch is fixed at 940. sTipoDoc selects which table the folio is looked up in.
            XElement Estatus(string sFolio, string sTipo) => Servicio.Llamar("ObtenerStatusDocumentosCompra", ("sFolioDocCompra", sFolio), ("sTipoDoc", sTipo), ("sSucursal", "940"));
            // Type 'O' finds the order through its supplier folio and returns its DocStatus, 'C'.
            Assert.Equal("C", Estatus("F940OC9", "O").Texto("ObtenerStatusDocumentosCompraResult"));
            // Type 'D' takes the folio as the draft's DocEntry and returns the draft's status,
            // 'O'.
            Assert.Equal("O", Estatus("94011", "D").Texto("ObtenerStatusDocumentosCompraResult"));
            // For a folio with no row, the test expects no result value at all (null), not an
            // empty string.
            Assert.Null(Estatus("F940OC0", "O").Texto("ObtenerStatusDocumentosCompraResult"));

            // 'O': compras de SAP; 'C': compras de Retail One; otro tipo no tiene consulta
            XElement Compras(char cTipo) => Servicio.Llamar("RegresarComprasGeneradas", ("sItemCode", "J22A"), ("fechaInicio", new System.DateTime(2024, 3, 1)),
                ("fechaFinal", new System.DateTime(2024, 3, 31)), ("tipoCompra", (int)cTipo), ("sTabla", "Compras"), ("sSucursal", "940"));
            // tipoCompra is sent as the character's integer code. Both orders fall inside the
            // March range; 'O' returns only order 94030, with quantity 4.
            Assert.Equal(new[] { "4.000000" }, Valores(Compras('O'), "Cantidad"));
            // 'C' returns only the Retail One order 94031, with quantity 1.
            Assert.Equal(new[] { "1.000000" }, Valores(Compras('C'), "Cantidad"));
            // Any other type produces error code 271018 instead of rows.
            Assert.Equal("271018", Compras('X').Texto("sError"));
        }
    }
}
