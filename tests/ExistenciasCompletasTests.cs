/*
 * Tests for the full stock and catalog replica of branch 904. The tests check the reply values
 * (the file name and the last transaction number) and wait for the exported zip files with
 * Exportador.EsperarArchivos. They also plant pending XML files in the console folders to show
 * that replica generation stops, and seed consolidation data to check the pending-consolidation
 * check.
 */
using System;
using System.IO;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Generación de la réplica completa de existencias / catálogos de una sucursal (lanza el exportador)
    /// </summary>
    public class ExistenciasCompletasTests
    {
        /// <summary>
        /// Output folder for branch 904. A pending file in a dated subfolder under it stops
        /// generation.
        /// </summary>
        private const string sSalidaSucursal = "/var/lib/retailone/ConsolaCentral/Salida/904";
        /// <summary>
        /// Shared input folder. A pending branch file placed here is checked by its Sucursal and
        /// CampoControl.
        /// </summary>
        private const string sEntrada = "/var/lib/retailone/ConsolaCentral/Entrada";

        /// <summary>
        /// Checks the file names and transaction numbers returned by each generator, then waits for
        /// all three zip files.
        /// </summary>
        [Fact]
        public void ExistenciasYCatalogosHastaElArchivo()
        {
            // The seeded numbers may not be the largest in the tables, so the expected values are
            // read afterwards with MAX instead of being assumed.
            BaseDatos.Ejecutar("DELETE FROM \"OINM\" WHERE \"ItemCode\" = 'J04A'", "DELETE FROM \"OIVL\" WHERE \"ItemCode\" = 'J04A'",
                "INSERT INTO \"OINM\" (\"TransNum\", \"ItemCode\") VALUES (904001, 'J04A'), (904002, 'J04A')",
                "INSERT INTO \"OIVL\" (\"TransSeq\", \"ItemCode\") VALUES (904077, 'J04A')");
            // Read as text to compare with the iTransNum value in the reply.
            string sTransNum = BaseDatos.Consultar("SELECT MAX(\"TransNum\") FROM \"OINM\"").Rows[0][0].ToString();
            string sTransSeq = BaseDatos.Consultar("SELECT MAX(\"TransSeq\") FROM \"OIVL\"").Rows[0][0].ToString();

            // sArchivo and iTransNum are sent empty and zero. The reply returns them filled in.
            var oExistencias = Servicio.Llamar("GenerarExistencias", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0));
            Assert.Equal("true", oExistencias.Texto("GenerarExistenciasResult"));
            // The name carries today's date as yyyyMMdd followed by "_", then a suffix the test
            // does not check.
            Assert.StartsWith("RENMEZO_ZP_Existencias_904_" + DateTime.Today.ToString("yyyyMMdd") + "_", oExistencias.Texto("sArchivo"));
            Assert.Equal(sTransNum, oExistencias.Texto("iTransNum"));

            // SAP 8.8 toma la secuencia de OIVL, las demás versiones el número de OINM
            var oExistencias88 = Servicio.Llamar("GenerarExistencias88", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0), ("bEsSAP88", true), ("sVersion", "9.3"));
            Assert.Equal(sTransSeq, oExistencias88.Texto("iTransNum"));
            // With bEsSAP88 false, the same call returns the OINM maximum.
            Assert.Equal(sTransNum, Servicio.Llamar("GenerarExistencias88", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0), ("bEsSAP88", false), ("sVersion", "9.3")).Texto("iTransNum"));
            // Returns the same OINM maximum that GenerarExistencias reported.
            Assert.Equal(sTransNum, Servicio.Llamar("ObtenerUltimoNumeroTransacciones", ("sSucursal", "904")).Texto("ObtenerUltimoNumeroTransaccionesResult"));

            var oMovil = Servicio.Llamar("GenerarExistenciasSucursalMovil", ("sSucursal", "904"), ("sArchivo", ""));
            var oCatalogos = Servicio.Llamar("GenerarReplicaCatalogosSucursalMovil", ("sSucursal", "904"), ("sArchivo", ""));
            Assert.Equal("true", oMovil.Texto("GenerarExistenciasSucursalMovilResult"));
            Assert.StartsWith("RENMEZO_ZP_ReplicaCatalogos_904_", oCatalogos.Texto("sArchivo"));

            // Each reply's sArchivo plus ".zip" is awaited; the test expects "1" for each of the
            // three files.
            Assert.Equal(new[] { "1", "1", "1" }, Exportador.EsperarArchivos("904", oExistencias.Texto("sArchivo") + ".zip",
                oMovil.Texto("sArchivo") + ".zip", oCatalogos.Texto("sArchivo") + ".zip"));
        }

        [Fact]
        public void ArchivosPendientesDetienenLaReplica()
        {
            // A subfolder named with today's yyyyMMdd plus "_00001" under the branch output
            // folder.
            string sCarpetaSalida = Path.Combine(sSalidaSucursal, DateTime.Today.ToString("yyyyMMdd") + "_00001");
            string sPendienteSalida = Path.Combine(sCarpetaSalida, "RENMEZO_XM_SER_904_J04.xml");
            string sPendienteEntrada = Path.Combine(sEntrada, "RENMEZO_XM_SUC_904_J04.xml");
            Directory.CreateDirectory(sCarpetaSalida);
            // The finally block removes both planted files even when an assertion fails.
            // File.Delete does not throw for a file that is already gone.
            try
            {
                File.WriteAllText(sPendienteSalida, "<Datos />");
                var oRespuesta = Servicio.Llamar("GenerarExistencias", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0));
                // A pending output file makes the call fail. The error code comes back in
                // sArchivo, not in sError.
                Assert.Equal("false", oRespuesta.Texto("GenerarExistenciasResult"));
                Assert.Equal("1610", oRespuesta.Texto("sArchivo"));
                // Removed here so that the next check sees only the input-folder file.
                File.Delete(sPendienteSalida);

                // A pending input file for branch 904 with control field FAPS gives code 169.
                File.WriteAllText(sPendienteEntrada, "<Datos><Sucursal>904</Sucursal><CampoControl>FAPS</CampoControl></Datos>");
                Assert.Equal("169", Servicio.Llamar("GenerarExistencias", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0)).Texto("sArchivo"));
                // GenerarExistencias88 deja pasar los campos de control de la lista, no los demás
                Assert.Equal("true", Servicio.Llamar("GenerarExistencias88", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0), ("bEsSAP88", false), ("sVersion", "9.3"))
                    .Texto("GenerarExistencias88Result"));
                // XXXX is not among the accepted control fields, so GenerarExistencias88 also
                // stops with 169.
                File.WriteAllText(sPendienteEntrada, "<Datos><Sucursal>904</Sucursal><CampoControl>XXXX</CampoControl></Datos>");
                Assert.Equal("169", Servicio.Llamar("GenerarExistencias88", ("sSucursal", "904"), ("sArchivo", ""), ("iTransNum", 0), ("bEsSAP88", false), ("sVersion", "9.3"))
                    .Texto("sArchivo"));
            }
            finally
            {
                File.Delete(sPendienteSalida);
                File.Delete(sPendienteEntrada);
            }
        }

        /// <summary>
        /// Checks the pending-consolidation check against the configuration flags and the optional
        /// item list.
        /// </summary>
        [Fact]
        public void ConsolidacionesPendientes()
        {
            // Configuration 1 enables remission consolidation only. Branch 904 uses client C904,
            // and it has one CA sale with status 'C', not invoiced, with a line for J04A.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '904'",
                "DELETE FROM \"@RENMEZO_01VENTA\" WHERE \"U_RENMEZO_SUCURSAL\" = '904'",
                "DELETE FROM \"@RENMEZO_01VENTADETALLE\" WHERE \"U_RENMEZO_FOLIO\" LIKE '904%'",
                "DELETE FROM \"@RENMEZO_01DEVOLUCION\" WHERE \"U_RENMEZO_SUCURSAL\" = '904'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_CONSOLIDARREMI\", \"U_RENMEZO_CONSOLIDARFACM\") VALUES ('1', '1', 'Y', 'N')",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_CANCELADA\", \"U_RENMEZO_CLIENTEMOS\") VALUES ('904', 'Sucursal J04', 'N', 'C904')",
                "INSERT INTO \"@RENMEZO_01VENTA\" (\"Code\", \"Name\", \"U_RENMEZO_CLIENTE\", \"U_RENMEZO_SUCURSAL\", \"U_RENMEZO_TIPO\", \"U_RENMEZO_FACTURA\", \"U_RENMEZO_STATUS\") " +
                "VALUES ('904001CA000001', '904001CA000001', 'C904', '904', 'CA', 'N', 'C')",
                "INSERT INTO \"@RENMEZO_01VENTADETALLE\" (\"Code\", \"Name\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_NUMEROARTICULO\") VALUES ('J04D1', 'J04D1', '904001CA000001', 'J04A')");

            // An empty item list checks the whole branch. The pending sale gives false and error
            // 11541.
            var oRespuesta = Servicio.Llamar("ValidarConsolidacionesPendientes", ("sSucursal", "904"), ("lstArticulos", new string[0]));
            Assert.Equal("false", oRespuesta.Texto("ValidarConsolidacionesPendientesResult"));
            Assert.Equal("11541", oRespuesta.Texto("sError"));
            // por partidas solo cuentan las ventas de los artículos indicados
            Assert.Equal("11541", Servicio.Llamar("ValidarConsolidacionesPendientes", ("sSucursal", "904"), ("lstArticulos", new[] { "J04A" })).Texto("sError"));
            // No pending sale has a line for J04B, so the check passes.
            Assert.Equal("true", Servicio.Llamar("ValidarConsolidacionesPendientes", ("sSucursal", "904"), ("lstArticulos", new[] { "J04B" })).Texto("ValidarConsolidacionesPendientesResult"));
            // la venta pendiente es de remisión: con solo facturas por consolidar no detiene
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01CONFIGURACION\" SET \"U_RENMEZO_CONSOLIDARREMI\" = 'N', \"U_RENMEZO_CONSOLIDARFACM\" = 'Y' WHERE \"Code\" = '1'");
            // Only invoice consolidation is enabled now, and the pending sale has FACTURA 'N', so
            // it no longer blocks.
            Assert.Equal("true", Servicio.Llamar("ValidarConsolidacionesPendientes", ("sSucursal", "904"), ("lstArticulos", new string[0])).Texto("ValidarConsolidacionesPendientesResult"));
        }
    }
}
