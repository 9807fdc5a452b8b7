/*
 * Tests for the Mexican e-invoicing operations: stamping data, UUID lookup, related credit notes
 * and cancellation state. PrepararDocumentos clears and reseeds documents with DocEntry 9290–9299
 * in OINV, ORIN, ODPI, ORCT and RIN6. Tests then call the service and check response fields, or
 * read the database back with BaseDatos.Consultar. FacturasEnviadas builds the DataSet argument
 * that DocumentosTimbradosSAP takes.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Facturación electrónica México (datos de timbrado, UUID, cancelación, documentos relacionados)
    /// </summary>
    public class FacturacionMexicoTests
    {
        /// <summary>
        /// Seeds invoice 9291, which is open and has a UUID, 9294, which is canceled ('C'), and
        /// 9295, which has an empty UUID. It also seeds credit notes 9292 (relation 01) and 9296
        /// (relation 04), both pointing at UUID-FA-1, down payment 9293 with payment form 01 and
        /// method PUE, and receipt 9297. RIN6 gives 9292 a total of 116 with 16 paid.
        /// </summary>
        private static void PrepararDocumentos()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"OINV\" WHERE \"DocEntry\" BETWEEN 9290 AND 9299",
                "DELETE FROM \"ORIN\" WHERE \"DocEntry\" BETWEEN 9290 AND 9299",
                "DELETE FROM \"ODPI\" WHERE \"DocEntry\" BETWEEN 9290 AND 9299",
                "DELETE FROM \"RIN6\" WHERE \"DocEntry\" BETWEEN 9290 AND 9299",
                "DELETE FROM \"ORCT\" WHERE \"DocEntry\" BETWEEN 9290 AND 9299",
                "INSERT INTO \"ORCT\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"U_RENMEZO_01FOLIORETAIL1\", \"Canceled\", \"U_RENMEZO_02FOLIOOPER\") VALUES (9297, 7, '2024-01-18', 'J29002CC000001', 'N', 'UUID-PA-1')",
                "INSERT INTO \"OINV\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"NumAtCard\", \"CANCELED\", \"U_RENMEZO_02FOLIOOPER\") VALUES " +
                    "(9291, 1, '2024-01-15', 'J29002CA000001', 'N', 'UUID-FA-1'), (9294, 4, '2024-01-15', 'J29002CA000002', 'C', 'UUID-FA-2'), " +
                    "(9295, 5, '2024-01-15', 'J29002CA000003', 'N', '')",
                "INSERT INTO \"ORIN\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"NumAtCard\", \"CANCELED\", \"U_RENMEZO_02FOLIOOPER\", \"U_RENMEZO_02CFDIRELACION\", \"U_RENMEZO_02TIPORELACFDI\", \"DocCur\") VALUES " +
                    "(9292, 2, '2024-01-16', 'J29002DE000001', 'N', 'UUID-NC-1', 'UUID-FA-1', '01', 'MXN'), " +
                    "(9296, 6, '2024-01-16', 'J29002DE000002', 'N', 'UUID-NC-2', 'UUID-FA-1', '04', 'MXN')",
                "INSERT INTO \"ODPI\" (\"DocEntry\", \"DocNum\", \"DocDate\", \"NumAtCard\", \"CANCELED\", \"U_RENMEZO_02FOLIOOPER\", \"U_RENMEZO_02FORMAPAGO\", \"U_RENMEZO_02METODOPAGO\") VALUES " +
                    "(9293, 3, '2024-01-17', 'J29002AN000001', 'N', 'UUID-AN-1', '01', 'PUE')",
                "INSERT INTO \"RIN6\" (\"DocEntry\", \"ObjType\", \"InsTotal\", \"InsTotalFC\", \"PaidToDate\", \"PaidFC\") VALUES (9292, '14', 116, 0, 16, 0), (9296, '14', 50, 0, 0, 0)");
        }

        // Las facturas que la caja envió a timbrar, como DataSet "Factura" (Tipo, FolioDoc)
        private static object[] FacturasEnviadas(params (string sTipo, string sFolio)[] facturas)
        {
            // Returns the schema element followed by the DiffGram element, the two-part form of a
            // serialized DataSet. Each tuple becomes one row of table Factura.
            var oDatos = new DataSet();
            var dtFactura = oDatos.Tables.Add("Factura");
            dtFactura.Columns.Add("Tipo");
            dtFactura.Columns.Add("FolioDoc");
            foreach (var f in facturas)
                dtFactura.Rows.Add(f.sTipo, f.sFolio);
            var oDiffgram = new StringWriter();
            oDatos.WriteXml(oDiffgram, XmlWriteMode.DiffGram);
            return new object[] { XElement.Parse(oDatos.GetXmlSchema()), XElement.Parse(oDiffgram.ToString()) };
        }

        [Fact]
        public void DatosDeTimbradoUUIDYFormaDePago()
        {
            PrepararDocumentos();

            // The folio is found in ODPI, so TipoDocumento is AN and FolioUUID is that down
            // payment's UUID.
            var oUUID = Servicio.Llamar("RegresarUUIDOperacion", ("sFolio", "J29002AN000001"), ("sTabla", "UUID"), ("sSucursal", "001")).Descendants("UUID").Single();
            Assert.Equal("AN", (string)oUUID.Element("TipoDocumento"));
            Assert.Equal("UUID-AN-1", (string)oUUID.Element("FolioUUID"));

            // sDocEntry is empty, so only the folio identifies the down payment whose form and
            // method come back.
            var oPago = Servicio.Llamar("ObtenerFormaMetodoPagoAnticiposCFDI", ("sFolioR1", "J29002AN000001"), ("sDocEntry", ""), ("sSucursal", "001"));
            Assert.Equal("true", oPago.Texto("ObtenerFormaMetodoPagoAnticiposCFDIResult"));
            Assert.Equal("01", oPago.Texto("sFormaPago"));
            Assert.Equal("PUE", oPago.Texto("sMetodoPago"));

            // sFolios is an SQL-quoted list, and the caller names both the table and the field to
            // read.
            var oDato = Servicio.Llamar("ObtenerDatosTimbrado", ("sFolios", "'J29002CA000001'"), ("sSucursal", "001"), ("sTabla", "OINV"), ("sCampo", "U_RENMEZO_02FOLIOOPER"))
                .Descendants("OBTENERDATOSTIMBRADO").Single();
            Assert.Equal("UUID-FA-1", (string)oDato.Element("DatoTimbrado"));
        }

        [Fact]
        public void DocumentosTimbradosSoloSinCancelarYConUUID()
        {
            PrepararDocumentos();

            // Six documents are sent and four are expected back. Type CA maps to OINV, DE to ORIN,
            // CC to ORCT, and the AN folio sent as FA to ODPI.
            var filas = Servicio.Llamar("DocumentosTimbradosSAP", ("sSucursal", "001"), ("oDatosR1", FacturasEnviadas(("CA", "J29002CA000001"), ("CA", "J29002CA000002"),
                ("CA", "J29002CA000003"), ("DE", "J29002DE000001"), ("FA", "J29002AN000001"), ("CC", "J29002CC000001")))).Descendants("DOCUMENTOSTIMBRADOSSAP").ToList();

            // la factura cancelada y la que no tiene UUID quedan fuera; cada tipo se busca en su tabla de SAP
            Assert.Equal(new[] { "J29002CA000001:OINV:UUID-FA-1", "J29002DE000001:ORIN:UUID-NC-1", "J29002AN000001:ODPI:UUID-AN-1", "J29002CC000001:ORCT:UUID-PA-1" },
                filas.Select(f => (string)f.Element("FolioDoc") + ":" + (string)f.Element("TablaSAP") + ":" + (string)f.Element("FolioUUID")));
        }

        [Fact]
        public void NotasDeCreditoRelacionadasPorTipoDeRelacionYMapeoDelUUID()
        {
            PrepararDocumentos();
            // Main currency MXN matches the credit notes' DocCur, and the UUID mapping field
            // starts empty.
            BaseDatos.Ejecutar("DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MainCurncy\") VALUES ('MXN')",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_MAPFOLIOUUID\") VALUES ('1', '1', '')");

            // solo la relación 01/03 cuenta; total y saldo en negativo
            var oNota = Servicio.Llamar("ObtenerNotasCreditoRelacionadas", ("sSucursal", "001"), ("sFolios", "9292, 9296")).Descendants("CFDIRelacion").Single();
            Assert.Equal("9292", (string)oNota.Element("DocEntry"));
            // For note 9292, 116 total minus 16 paid leaves a balance of 100, reported as −100.
            // Note 9296, with relation 04, is dropped, so Single holds.
            Assert.Equal(-100m, (decimal)oNota.Element("Saldo"));
            Assert.Equal("UUID-NC-1", (string)oNota.Element("FolioUUID"));

            // For invoice 9291, only the relation-01 note J29002DE000001 is expected as the
            // related credit.
            var oRelacion = Servicio.Llamar("ObtenerFacturasNotasCreditoRelacionadas", ("sSucursal", "001"), ("sFoliosCredito", "9291"), ("sFoliosAnticipos", ""))
                .Descendants("NotasRelacionas").Single();
            Assert.Equal("J29002DE000001", (string)oRelacion.Element("FolioR1"));

            // sin UUID propio se toma el campo que la configuración mapea
            BaseDatos.Ejecutar("UPDATE \"ORIN\" SET \"U_RENMEZO_02FOLIOOPER\" = NULL WHERE \"DocEntry\" = 9292",
                "UPDATE \"@RENMEZO_01CONFIGURACION\" SET \"U_RENMEZO_MAPFOLIOUUID\" = 'NumAtCard' WHERE \"Code\" = '1'");
            // With 9292's own UUID set to NULL and the mapping set to NumAtCard, FolioUUID becomes
            // the note's NumAtCard.
            oNota = Servicio.Llamar("ObtenerNotasCreditoRelacionadas", ("sSucursal", "001"), ("sFolios", "9292")).Descendants("CFDIRelacion").Single();
            Assert.Equal("J29002DE000001", (string)oNota.Element("FolioUUID"));
        }

        [Fact]
        public void CancelacionCFDISoloDeFoliosRegistrados()
        {
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01FACTURA\" WHERE \"Code\" = 'J29F1'",
                "INSERT INTO \"@RENMEZO_01FACTURA\" (\"Code\", \"U_RENMEZO_FOLIOCREDITO\") VALUES ('J29F1', 'J29002CR000001')");

            // The state and the yyyyMMdd date text are written to the @RENMEZO_01FACTURA row whose
            // credit folio matches.
            var oRespuesta = Servicio.Llamar("ActualizarEstadoCancelacionCFDI", ("sSucursal", "001"), ("sFolio", "J29002CR000001"), ("sEstado", "C"), ("sFecha", "20240115"));
            Assert.Equal("true", oRespuesta.Texto("ActualizarEstadoCancelacionCFDIResult"));
            var dtFactura = BaseDatos.Consultar("SELECT \"U_RENMEZO_ESTADOCANCELA\", \"U_RENMEZO_FECHACANCELA\" FROM \"@RENMEZO_01FACTURA\" WHERE \"Code\" = 'J29F1'");
            Assert.Equal("C", dtFactura.Rows[0][0]);
            Assert.Equal("20240115", dtFactura.Rows[0][1]);

            // An unregistered folio updates nothing and returns false with error 27939 and
            // bLenguaje true.
            oRespuesta = Servicio.Llamar("ActualizarEstadoCancelacionCFDI", ("sSucursal", "001"), ("sFolio", "J29002CR999999"), ("sEstado", "C"), ("sFecha", "20240115"));
            Assert.Equal("false", oRespuesta.Texto("ActualizarEstadoCancelacionCFDIResult"));
            Assert.Equal("27939", oRespuesta.Texto("sError"));
            Assert.Equal("true", oRespuesta.Texto("bLenguaje"));
        }
    }
}
