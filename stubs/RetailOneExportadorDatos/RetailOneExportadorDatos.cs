// Stand-in for RetailOneExportadorDatos.exe, the product's separate data exporter (not in this repository, can't be had).
// The web service starts it from its own folder (Server.MapPath(null)) with 15 quoted arguments:
//   0 server, 1 database, 2 user, 3 password, 4 output file, 5 branch, 6 station/tables, 7 exe folder, 8 log folder,
//   9 FTP folder, 10 log file, 11 event, 12 version, 13 recovery date, 14 SQL/HANA.
// It exports no data: after a short pause it writes the output file the service named into the FTP folder it was given
// (a zip for the data events, an .sql script for S/ST) and a line in its log file.
// Under Mono a managed .exe runs as "mono-sgen", which ValidarProcesoActivo (Process.GetProcessesByName) would not count:
// so it first runs itself again under the copy of the Mono runtime named "RetailOneExportadorDatos" that run.sh puts beside it.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;

public static class RetailOneExportadorDatos
{
    public static int Main(string[] arrArgumentos)
    {
        if (arrArgumentos.Length < 15)
        {
            Console.Error.WriteLine("RetailOneExportadorDatos: 15 arguments expected, got " + arrArgumentos.Length);
            return 1;
        }

        string sEnsamblado = typeof(RetailOneExportadorDatos).Assembly.Location;
        string sRuntime = Path.Combine(Path.GetDirectoryName(sEnsamblado), "RetailOneExportadorDatos");
        if (Environment.GetEnvironmentVariable("RETAILONE_EXPORTADOR") == null && File.Exists(sRuntime))
        {
            var oInicio = new ProcessStartInfo(sRuntime, string.Join(" ", new[] { sEnsamblado }.Concat(arrArgumentos).Select(s => "\"" + s.Replace("\"", "\\\"") + "\"")));
            oInicio.UseShellExecute = false;
            oInicio.EnvironmentVariables["RETAILONE_EXPORTADOR"] = "1";
            Process.Start(oInicio).Dispose();
            return 0;
        }

        Thread.Sleep(2000);

        string sDatos = "Evento=" + arrArgumentos[11] + "\nSucursal=" + arrArgumentos[5] + "\nTablas=" + arrArgumentos[6] +
            "\nVersion=" + arrArgumentos[12] + "\nFecha=" + arrArgumentos[13] + "\nTipoBD=" + arrArgumentos[14] + "\n";
        string sSalida = Path.Combine(arrArgumentos[9], arrArgumentos[4]);
        string sTemporal = sSalida + ".tmp";

        if (arrArgumentos[11] == "S" || arrArgumentos[11] == "ST")
        {
            File.WriteAllText(sTemporal, "-- " + sDatos.TrimEnd('\n').Replace("\n", "\n-- ") + "\n");
        }
        else
        {
            using (var oZip = ZipFile.Open(sTemporal, ZipArchiveMode.Create))
            using (var oEscritor = new StreamWriter(oZip.CreateEntry("Exportacion.txt").Open(), Encoding.UTF8))
            {
                oEscritor.Write(sDatos);
            }
        }

        File.Move(sTemporal, sSalida);
        File.AppendAllText(Path.Combine(arrArgumentos[8], arrArgumentos[10]), DateTime.Now.ToString("HH:mm:ss") + "\t" + arrArgumentos[4] + "\n");
        return 0;
    }
}
