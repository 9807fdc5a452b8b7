using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Transferencia de notas a domicilio entre sucursales desde el call center
    /// </summary>
    public class TransferenciaCallCenterTests
    {
        private const string sNota = "934002DA000077";

        private static void PrepararNota()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('934','935','936')",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"Code\" LIKE 'J34%' OR \"Name\" = '" + sNota + "' OR U_RENMEZO_FOLIODESTINO = '" + sNota + "'",
                "DELETE FROM \"@RENMEZO_01VENTANTICIPO\" WHERE \"Code\" LIKE 'J34%' OR U_RENMEZO_FOLIOVENTA = '" + sNota + "'",
                "DELETE FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE U_RENMEZO_FOLIODOC LIKE '934%'",
                "DELETE FROM \"@RENMEZO_01NOTIFIDOMICIL\"",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", U_RENMEZO_FILIAL, U_RENMEZO_FOLIOTRANSFDOM) VALUES " +
                "('934', 'Centro', 'F1', 3), ('935', 'Norte', 'F1', NULL), ('936', 'Sur', 'F2', NULL)",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", U_RENMEZO_TIPO, U_RENMEZO_SUCURSAL, U_RENMEZO_FOLIODESTINO) VALUES " +
                "('J34DA', '" + sNota + "', 'DA', '934', NULL), ('J34FA', '934002FA000010', 'FA', '934', '" + sNota + "')",
                "INSERT INTO \"@RENMEZO_01VENTANTICIPO\" (\"Code\", \"Name\", U_RENMEZO_FOLIOVENTA, U_RENMEZO_MONTOANTIC) VALUES ('J34AN', '934002AN000011', '" + sNota + "', 50)");
        }

        /// <summary>
        /// Datos de la transferencia como los manda el call center (DataTable serializado por SOAP)
        /// </summary>
        private static XElement[] DatosTransferencia(string sFolio, string sOrigen, string sDestino)
        {
            var dt = new DataTable("Transferencia");
            foreach (string sColumna in new[] { "Folio", "FolioDocumento", "Hora", "HoraCadena", "SucursalDestino", "SucursalOrigen", "Usuario", "Estacion", "TransferenciaCompleta", "UltimaTransferencia" })
                dt.Columns.Add(sColumna);
            dt.Columns.Add("Fecha", typeof(DateTime));
            var dr = dt.NewRow();
            dr.ItemArray = new object[] { sFolio, sNota, "1430", "14:30", sDestino, sOrigen, "U1", "002", "N", "Y", new DateTime(2026, 12, 10) };
            dt.Rows.Add(dr);
            var oEsquema = new StringWriter();
            var oDatos = new StringWriter();
            dt.WriteXmlSchema(oEsquema);
            dt.WriteXml(oDatos, XmlWriteMode.DiffGram);
            return new[] { XElement.Parse(oEsquema.ToString()), XElement.Parse(oDatos.ToString()) };
        }

        private static XElement Transferir(string sFolio, string sOrigen, string sDestino) =>
            Servicio.Llamar("TransferenciaNotaDomicilioCallCenter", ("sSucursal", "934"), ("sFolio", sNota), ("sSucursalDestino", sDestino),
                ("oDatosTransferencia", DatosTransferencia(sFolio, sOrigen, sDestino)));

        [Fact]
        public void TransferirNotaYCompletarla()
        {
            PrepararNota();

            var oRespuesta = Transferir("934002TD000004", "934", "935");
            Assert.Equal("true", oRespuesta.Texto("TransferenciaNotaDomicilioCallCenterResult"));

            var dtVenta = BaseDatos.Consultar("SELECT U_RENMEZO_SUCURSALANTER, U_RENMEZO_SUCURSALDESTIN FROM \"@RENMEZO_01VENTA\" WHERE \"Name\" = '" + sNota + "'");
            Assert.Equal("934", dtVenta.Rows[0][0]);
            Assert.Equal("935", dtVenta.Rows[0][1]);
            // la sucursal anterior recibe la acción R y la de destino la acción T
            var dtAvisos = BaseDatos.Consultar("SELECT U_RENMEZO_SUCURSALNOTIFI, U_RENMEZO_ACCION FROM \"@RENMEZO_01NOTIFIDOMICIL\" WHERE U_RENMEZO_FOLIO = '" + sNota + "' ORDER BY U_RENMEZO_ACCION");
            Assert.Equal(new[] { "934R", "935T" }, dtAvisos.Rows.Cast<DataRow>().Select(r => r[0] + "" + r[1]));
            // el folio siguiente de transferencias de la sucursal avanza al de la transferencia + 1
            Assert.Equal(5, Convert.ToInt32(BaseDatos.Consultar("SELECT U_RENMEZO_FOLIOTRANSFDOM FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '934'").Rows[0][0]));

            Assert.Equal("true", Servicio.Llamar("ActualizarTransferenciaDocumento", ("sFolio", "934002TD000004"), ("sSucursal", "934")).Texto("ActualizarTransferenciaDocumentoResult"));
            Assert.Equal("Y", BaseDatos.Consultar("SELECT U_RENMEZO_TRANSFCOMPL FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE \"Name\" = '934002TD000004'").Rows[0][0]);
        }

        [Fact]
        public void SegundaTransferenciaDejaSoloLaUltimaVigente()
        {
            PrepararNota();
            Assert.Equal("true", Transferir("934002TD000004", "934", "935").Texto("TransferenciaNotaDomicilioCallCenterResult"));
            Assert.Equal("true", Transferir("934002TD000005", "935", "936").Texto("TransferenciaNotaDomicilioCallCenterResult"));
            // la nota sale de la sucursal que la tenía (935), no de la de creación
            var oSucursales = Servicio.Llamar("ObtenerSucursaleOrigenDestino", ("sFolio", sNota), ("sSucursal", "934"));
            Assert.Equal("935", oSucursales.Descendants("SucursalOrigen").Single().Value);
            Assert.Equal("Sur", oSucursales.Descendants("NombreSucursalDestino").Single().Value);
            // repetir la misma transferencia no la vuelve a registrar
            Assert.Equal("true", Transferir("934002TD000005", "935", "936").Texto("TransferenciaNotaDomicilioCallCenterResult"));

            var dt = BaseDatos.Consultar("SELECT \"Name\", U_RENMEZO_ULTIMATRANSFER FROM \"@RENMEZO_01TRANSFDOCUDOM\" WHERE U_RENMEZO_FOLIODOC = '" + sNota + "' ORDER BY \"Name\"");
            Assert.Equal(new[] { "934002TD000004N", "934002TD000005Y" }, dt.Rows.Cast<DataRow>().Select(r => r[0] + "" + r[1]));
            Assert.Equal(2, BaseDatos.Consultar("SELECT * FROM \"@RENMEZO_01NOTIFIDOMICIL\" WHERE U_RENMEZO_SUCURSALNOTIFI = '935'").Rows.Count);
        }

        [Fact]
        public void DatosDeLaVentaConSusCamposExtra()
        {
            PrepararNota();
            // campo extra activo para las notas a domicilio (DA = 1), con su columna en la tabla de campos extra de la venta
            BaseDatos.Ejecutar(
                "ALTER TABLE \"@RENMEZO_01VENTACAMEXT\" ADD COLUMN IF NOT EXISTS U_J34REFERENCIA NVARCHAR(100)",
                "DELETE FROM \"@RENMEZO_01CAMPOEXTRADEF\" WHERE \"Code\" = '934'",
                "DELETE FROM \"@RENMEZO_01CAMEXTACTIVA\" WHERE \"Code\" = '934'",
                "DELETE FROM \"@RENMEZO_01VENTACAMEXT\" WHERE \"Name\" = '" + sNota + "'",
                "INSERT INTO \"@RENMEZO_01CAMPOEXTRADEF\" (\"Code\", \"Name\", U_RENMEZO_ACTIVO, U_RENMEZO_NOMBRE) VALUES ('934', '934', 'Y', 'J34REFERENCIA')",
                "INSERT INTO \"@RENMEZO_01CAMEXTACTIVA\" (\"Code\", \"Name\", U_RENMEZO_ACTIVO, U_RENMEZO_CODIGOCAMPO, U_RENMEZO_PADRECRIACT) VALUES ('934', '934', 'Y', 934, 1)",
                "INSERT INTO \"@RENMEZO_01VENTACAMEXT\" (\"Code\", \"Name\", U_J34REFERENCIA) VALUES ('J34CE', '" + sNota + "', 'Portón azul')");

            var oDatos = Servicio.Llamar("ObtenerDatosVenta", ("sSucursal", "934"), ("sFolio", sNota));
            Assert.Equal(sNota, oDatos.Descendants("Encabezado").Single().Element("Folio")?.Value);
            Assert.Equal("Portón azul", oDatos.Descendants("CamposExtras").Single().Element("U_J34REFERENCIA")?.Value);
        }

        [Fact]
        public void AnticiposDeLaNotaYFoliosDeDestino()
        {
            PrepararNota();
            Assert.Equal("2", Servicio.Llamar("ObtenerAnticiposNotaDomicilio", ("sSucursal", "934"), ("sFolio", sNota)).Texto("ObtenerAnticiposNotaDomicilioResult"));

            // la factura de anticipo es de la filial F1: se puede llevar a 935 (F1) y no a 936 (F2)
            Assert.Equal("true", Servicio.Llamar("ObtenerAnticipoFacturado", ("sSucursal", "934"), ("sSucursalDestino", "935"), ("sFolio", sNota)).Texto("ObtenerAnticipoFacturadoResult"));
            var oRespuesta = Servicio.Llamar("ObtenerAnticipoFacturado", ("sSucursal", "934"), ("sSucursalDestino", "936"), ("sFolio", sNota));
            Assert.Equal("false", oRespuesta.Texto("ObtenerAnticipoFacturadoResult"));
            Assert.Equal("271036", oRespuesta.Texto("sError"));

            // -2: un anticipo de la nota ya está facturado; 1: ya la completó otra sucursal; 0: libre
            Assert.Equal("-2", Servicio.Llamar("ValidarFoliosDestino", ("sSucursal", "934"), ("sFolios", "'" + sNota + "'")).Texto("ValidarFoliosDestinoResult"));
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01TRANSFDOCUDOM\" (\"Code\", \"Name\", U_RENMEZO_FOLIODOC, U_RENMEZO_SUCDESTINO, U_RENMEZO_TRANSFCOMPL, U_RENMEZO_ULTIMATRANSFER) " +
                "VALUES ('934002TD000009', '934002TD000009', '934002DA000078', '935', 'Y', 'Y')");
            Assert.Equal("1", Servicio.Llamar("ValidarFoliosDestino", ("sSucursal", "934"), ("sFolios", "'934002DA000078'")).Texto("ValidarFoliosDestinoResult"));
            Assert.Equal("0", Servicio.Llamar("ValidarFoliosDestino", ("sSucursal", "935"), ("sFolios", "'934002DA000078'")).Texto("ValidarFoliosDestinoResult"));

            Assert.Equal("false", Servicio.Llamar("ActualizarTransferenciaDocumento", ("sFolio", "934002TD999999"), ("sSucursal", "934")).Texto("ActualizarTransferenciaDocumentoResult"));
        }
    }
}
