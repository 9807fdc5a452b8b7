/*
 * Tests folio control, where a station records an SAP document in @RENMEZO_01CONTROLFOLIO to lock
 * it, using the service's insert, lock, check and release methods. Locks are keyed by folio and
 * document type, and the rows created here start with J17 so that sBorrar can clear them. The last
 * test runs inside BaseDatos.SinTabla for the control table and expects any folio to count as
 * locked.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Control de folios (bloqueo de documentos SAP tomados por una estación)
    /// </summary>
    public class ControlFolioTests
    {
        /// <summary>
        /// Clears only J17 folios, so codes already in the table stay and new codes continue from
        /// them.
        /// </summary>
        private const string sBorrar = "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE U_RENMEZO_FOLIO LIKE 'J17%'";

        /// <summary>
        /// One row per folio, each for station 017 with an empty TipoDoc. The document type is sent
        /// separately as sTipoDocumento.
        /// </summary>
        private static DataSet ControlFolio(params string[] folios)
        {
            var dt = new DataTable("ControlFolio");
            dt.Columns.Add("DocumentoSBO"); dt.Columns.Add("Estacion"); dt.Columns.Add("TipoDoc");
            foreach (string sFolio in folios) dt.Rows.Add(sFolio, "017", "");
            var ds = new DataSet("Datos");
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// Returns the service's true/false text for one folio and type at branch 917.
        /// </summary>
        private static string Bloqueado(string sFolio, string sTipo) =>
            Servicio.Llamar("BloqueoControlFolio", ("sSucursal", "917"), ("sFolio", sFolio), ("sTipoDocumento", sTipo)).Texto("BloqueoControlFolioResult");

        [Fact]
        public void BloqueoYLiberacionDeFolios()
        {
            BaseDatos.Ejecutar(sBorrar);

            Assert.Equal("true", Servicio.Llamar("InsertarControlFolio", ("sSucursal", "917"), ("sFolio", "J17PE1"), ("sEstacion", "017"), ("sTipoDocumento", "PE")).Texto("InsertarControlFolioResult"));
            Assert.Equal("true", Bloqueado("J17PE1", "PE"));
            // Same folio, different type: a lock only covers its own type.
            Assert.Equal("false", Bloqueado("J17PE1", "CO"));
            Assert.Equal("true", Servicio.Llamar("BloquearOperacionControlFolio", ("sSucursal", "917"), ("sFolio", "J17CO1"), ("sTipo", "CO"), ("sEstacion", "017")).Texto("BloquearOperacionControlFolioResult"));
            // Locks every folio in the DataSet under type AN.
            Assert.Equal("true", Servicio.Llamar("IntertarControlFolio", ("sSucursal", "917"), ("oDatos", Soap.Conjunto(ControlFolio("J17AN1", "J17AN2"))), ("sTipoDocumento", "AN")).Texto("IntertarControlFolioResult"));

            // J17XX was never locked, so four of the five folios come back. Their order is not
            // guaranteed, hence the sort before comparing.
            var oRespuesta = Servicio.Llamar("ValidarBloqueoControlFolios", ("sSucursal", "917"), ("sFolios", "'J17PE1','J17CO1','J17AN1','J17AN2','J17XX'"), ("sTipos", "'PE','CO','AN'"));
            Assert.Equal("true", oRespuesta.Texto("ValidarBloqueoControlFoliosResult"));
            Assert.Equal(new[] { "J17AN1", "J17AN2", "J17CO1", "J17PE1" }, oRespuesta.Elements().Single(e => e.Name.LocalName == "sFoliosBloqueados").Elements().Select(e => e.Value).OrderBy(s => s));

            // cada bloqueo lleva su propio código consecutivo
            Assert.Equal(4, BaseDatos.Consultar("SELECT DISTINCT \"Code\" FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE U_RENMEZO_FOLIO LIKE 'J17%'").Rows.Count);

            // eliminar libera sólo el folio indicado (antes insertaba otro bloqueo)
            Assert.Equal("true", Servicio.Llamar("EliminarControlFolio", ("sSucursal", "917"), ("oDatos", Soap.Conjunto(ControlFolio("J17AN1"))), ("sTipoDocumento", "AN")).Texto("EliminarControlFolioResult"));
            // Only J17AN1 is released, and J17AN2 stays locked.
            Assert.Equal("false", Bloqueado("J17AN1", "AN"));
            Assert.Equal("true", Bloqueado("J17AN2", "AN"));
        }

        [Fact]
        public void RecepcionDeMercanciaNumeraDesdeElUltimoCodigo()
        {
            BaseDatos.Ejecutar(sBorrar);
            // Highest numeric Code in the whole table, or 0 when the table is empty.
            int iUltimo = Convert.ToInt32(BaseDatos.Consultar("SELECT IFNULL(MAX(CAST(\"Code\" AS INT)),0) FROM \"@RENMEZO_01CONTROLFOLIO\"").Rows[0][0]);
            // The service replaces {0} with each new code, while '#' is the folio replaced below.
            string sPlantilla = "INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_ESTACION, U_RENMEZO_TIPO, U_RENMEZO_PROCESADO) VALUES ('{0}', '{0}', '#', '017', 'F', 'N')";

            var oRespuesta = Servicio.Llamar("ActualizarDatosRecepcionMercancia", ("sInsercionesControlFolio", new[] { sPlantilla.Replace("#", "J17F1"), sPlantilla.Replace("#", "J17F2") }), ("sSucursal", "917"));

            Assert.Equal("true", oRespuesta.Texto("ActualizarDatosRecepcionMercanciaResult"));
            var dt = BaseDatos.Consultar("SELECT U_RENMEZO_FOLIO, \"Code\" FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE U_RENMEZO_FOLIO LIKE 'J17F%' ORDER BY U_RENMEZO_FOLIO");
            // Codes run iUltimo+1 and iUltimo+2 in array order; for example, after a maximum of 40
            // they are 41 and 42.
            Assert.Equal((iUltimo + 1).ToString(), dt.Rows[0]["Code"]);
            Assert.Equal((iUltimo + 2).ToString(), dt.Rows[1]["Code"]);
        }

        [Fact]
        public void SinTablaDeControlElFolioSeConsideraBloqueado()
        {
            BaseDatos.SinTabla("@RENMEZO_01CONTROLFOLIO", () =>
            {
                // With the control table unavailable, the lock check answers true.
                Assert.Equal("true", Bloqueado("J17PE9", "PE"));

                // sin código de control la recepción no inserta nada y avisa con 066
                var oRespuesta = Servicio.Llamar("ActualizarDatosRecepcionMercancia", ("sInsercionesControlFolio", new[] { "SELECT {0}" }), ("sSucursal", "917"));
                Assert.Equal("false", oRespuesta.Texto("ActualizarDatosRecepcionMercanciaResult"));
                // The error text begins with code 066.
                Assert.StartsWith("066", oRespuesta.Texto("sError"));
            });
        }
    }
}
