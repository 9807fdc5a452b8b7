/*
 * Tests that the service lists branches and stations for installation, builds an install package
 * and a table script, and hands both to the exporter process, which must leave the files in the
 * FTP folder. Exportador.EsperarArchivos polls the service until it has seen the exporter running
 * and then stopped, and only then asks whether each file exists. FilasDeTabla picks rows out of a
 * response by element name. The first test deletes its fixed codes before inserting them, so it
 * can be rerun. The second test renames the exporter executable and restores it in a finally
 * block, because the other tests need that file in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Sigue al exportador que lanza el servicio hasta su fin, como lo hace la consola central
    /// </summary>
    internal static class Exportador
    {
        /// <summary>
        /// The first test reads the exported script directly from this path, so it must be the
        /// folder the exporter writes to on the test machine.
        /// </summary>
        public const string sRutaFTP = "/var/lib/retailone/FTP";

        /// <summary>
        /// Espera a que ValidarProcesoActivo vea el exportador en ejecución y luego terminado,
        /// y regresa lo que VerificarExistenciaArchivoFTP responde para cada archivo
        /// </summary>
        public static string[] EsperarArchivos(string sSucursal, params string[] arrArchivos)
        {
            // Marks that at least one poll saw the exporter running. A "0" before that means the
            // exporter has not started yet, not that it has finished.
            bool bVisto = false;
            // At most 300 polls, 100 ms apart, which is about 30 seconds. If the exporter is still
            // running after the last poll, the loop just ends and the file checks run anyway.
            for (int i = 0; i < 300; i++)
            {
                string sActivos = Servicio.Llamar("ValidarProcesoActivo", ("sProceso", "RetailOneExportadorDatos")).Texto("ValidarProcesoActivoResult");
                // The loop breaks only on the first "0" that follows a non-"0" result. For
                // example, the sequence "0", "1", "1", "0" breaks on the fourth poll.
                if (sActivos != "0") bVisto = true;
                else if (bVisto) break;
                Thread.Sleep(100);
            }
            // If the exporter finished before the first poll, bVisto stays false and the test
            // fails here, even when the files exist.
            Assert.True(bVisto, "ValidarProcesoActivo no vio el exportador en ejecución");
            // One existence check per file, in the order given, so each result lines up with its
            // entry in arrArchivos.
            return arrArchivos.Select(s => Servicio.Llamar("VerificarExistenciaArchivoFTP", ("sArchivo", s), ("sSucursal", sSucursal))
                .Texto("VerificarExistenciaArchivoFTPResult")).ToArray();
        }

        /// <summary>
        /// Extension method. It matches on the local name only, so the response namespace does not
        /// matter, and it returns every element with that name at any depth.
        /// </summary>
        public static XElement[] FilasDeTabla(this XElement oRespuesta, string sTabla) =>
            oRespuesta.Descendants().Where(e => e.Name.LocalName == sTabla).ToArray();
    }

    /// <summary>
    /// Paquete de instalación y script de base de datos para una sucursal o estación
    /// </summary>
    public class PaqueteInstalacionTests
    {
        [Fact]
        public void InstalacionDeEstacionHastaElArchivo()
        {
            // Branch 96X is flagged as cancelled. Station 906001 gets one row in each station
            // table, while 906002 and 906003 get none.
            BaseDatos.Ejecutar(
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('906', '96X')",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" LIKE '906%'",
                "DELETE FROM \"@RENMEZO_01COLUMNAVENTA\" WHERE \"Code\" = '906001'",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJOIMP\" WHERE \"Code\" = '906001'",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO2IM\" WHERE \"Code\" = '906001'",
                "DELETE FROM \"@RENMEZO_01ESTMATCOLUMN\" WHERE \"U_RENMEZO_ESTACION\" = '906001'",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_CANCELADA\") VALUES ('906', 'Sucursal J06', 'N'), ('96X', 'Cancelada J06', 'Y')",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURSAL\") VALUES ('906001', 'Caja 1', '906'), ('906002', 'Caja 2', '906'), ('906003', 'Caja 3', '906')",
                "INSERT INTO \"@RENMEZO_01COLUMNAVENTA\" (\"Code\", \"Name\") VALUES ('906001', 'Columnas')",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJOIMP\" (\"Code\", \"Name\") VALUES ('906001', 'Impresora')",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJO2IM\" (\"Code\", \"Name\") VALUES ('906001', 'Ticket')",
                "INSERT INTO \"@RENMEZO_01ESTMATCOLUMN\" (\"Code\", \"Name\", \"U_RENMEZO_ESTACION\") VALUES ('J06M', 'Matriz', '906001')");

            var oSucursales = Servicio.Llamar("RegresarSucursalesInstalacion", ("sTabla", "Sucursales"));
            var lstSucursales = oSucursales.FilasDeTabla("Sucursales").Select(e => e.Element("Codigo").Value).ToList();
            Assert.Contains("906", lstSucursales);
            Assert.DoesNotContain("96X", lstSucursales);

            // The filter is passed already quoted as an SQL literal. The expected result shows
            // that the station it names, 906002, is left out.
            var oEstaciones = Servicio.Llamar("RegresarEstacionesInstalacion", ("sSucursal", "906"), ("sFiltro", "'906002'"), ("sTabla", "Estaciones"));
            Assert.Equal(new[] { "906001", "906003" }, oEstaciones.FilasDeTabla("Estaciones").Select(e => e.Element("Codigo").Value).OrderBy(s => s));

            var oEstacion = Servicio.Llamar("ObtenerEstacionTrabajoInstalacion", ("sSucursal", "906"), ("sEstacion", "906001"));
            // '@' in the table names comes back XML-encoded as _x0040_. Each seeded table must
            // give exactly one row for 906001.
            foreach (string sTabla in new[] { "_x0040_RENMEZO_01ESTTRABAJO", "_x0040_RENMEZO_01COLUMNAVENTA", "_x0040_RENMEZO_01ESTTRABAJOIMP", "_x0040_RENMEZO_01ESTTRABAJO2IM", "_x0040_RENMEZO_01ESTMATCOLUMN" })
                Assert.Single(oEstacion.FilasDeTabla(sTabla));

            // sArchivo is sent empty and read back from the response as the generated name. The
            // recovery date is given as yyyyMMdd.
            var oPaquete = Servicio.Llamar("GenerarPaqueteInstalacion", ("sSucursal", "906"), ("sEstacion", "906001"), ("sArchivo", ""), ("sFechaRecuOper", "20240115"));
            var oScript = Servicio.Llamar("GenerarScriptInstalacionTablas", ("sSucursal", "906"), ("sTablas", "OITM,OITW"), ("sArchivo", ""));
            Assert.Equal("true", oPaquete.Texto("GenerarPaqueteInstalacionResult"));
            Assert.Equal("true", oScript.Texto("GenerarScriptInstalacionTablasResult"));
            // The names come back without an extension; ".zip" and ".sql" are added when the files
            // are checked and read.
            string sPaquete = oPaquete.Texto("sArchivo"), sScript = oScript.Texto("sArchivo");
            Assert.StartsWith("RENMEZO_ZP_Instalacion_906_", sPaquete);
            Assert.StartsWith("RENMEZO_SQ_EstructuraBD_906_", sScript);

            // "1" for each file means the file was present after the exporter finished.
            Assert.Equal(new[] { "1", "1" }, Exportador.EsperarArchivos("906", sPaquete + ".zip", sScript + ".sql"));
            // el exportador recibió el evento y las tablas que el servicio le indicó
            Assert.Contains("Evento=ST", File.ReadAllText(Path.Combine(Exportador.sRutaFTP, sScript + ".sql")));
            Assert.Contains("Tablas=OITM,OITW", File.ReadAllText(Path.Combine(Exportador.sRutaFTP, sScript + ".sql")));
        }

        [Fact]
        public void SinExportadorNoSeGenera()
        {
            // The executable is looked up in the service's own run path, so the rename hides the
            // copy the service would launch.
            string sRutaServicio = Servicio.Llamar("ObtenerRutaEjecucion", ("sSucursal", "906")).Texto("ObtenerRutaEjecucionResult");
            string sExportador = Path.Combine(sRutaServicio, "RetailOneExportadorDatos.exe");
            // If an earlier run left the ".J06" copy behind, the executable is already gone and
            // this Move throws.
            File.Move(sExportador, sExportador + ".J06");
            try
            {
                // Both generators must refuse with 27970. The package call reports that code in
                // sError, while the script call reports it in sArchivo.
                var oPaquete = Servicio.Llamar("GenerarPaqueteInstalacionTablas", ("sSucursal", "906"), ("sTablas", "OITM"), ("sArchivo", ""));
                Assert.Equal("false", oPaquete.Texto("GenerarPaqueteInstalacionTablasResult"));
                Assert.Equal("27970", oPaquete.Texto("sError"));
                var oScript = Servicio.Llamar("GenerarScriptInstalacion", ("sSucursal", "906"), ("sEstacion", "906001"), ("sArchivo", ""));
                Assert.Equal("false", oScript.Texto("GenerarScriptInstalacionResult"));
                Assert.Equal("27970", oScript.Texto("sArchivo"));
            }
            finally
            {
                File.Move(sExportador + ".J06", sExportador);
            }
            // After the restore, an unknown process name gives "0", the same value EsperarArchivos
            // reads as not running.
            Assert.Equal("0", Servicio.Llamar("ValidarProcesoActivo", ("sProceso", "ProcesoJ06Inexistente")).Texto("ValidarProcesoActivoResult"));
        }
    }
}
