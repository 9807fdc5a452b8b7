/*
 * Checks the branch and warehouse directory calls against four branches and three warehouses
 * seeded by PrepararSucursales. The branch and warehouse tables may hold other rows, so most
 * results are filtered to the codes in sCodigos before asserting. The second test then toggles the
 * multiple-branch flag in OADM and the version in CINF. It shows when J38's filial comes back as
 * its branch value and when the branch list is returned at all.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Directorio de sucursales, filiales y almacenes
    /// </summary>
    public class DirectorioSucursalesTests
    {
        /// <summary>
        /// Codes of the seeded branches, used to ignore any other branches that are returned.
        /// </summary>
        private static readonly string[] sCodigos = { "J38", "J3C", "J3D", "J3E" };

        // Sucursales J38 y J3C de la filial 38, J3D de otra filial, J3E cancelada; almacenes J38ALM (de J3C) y J38EXT (externo de J38)
        private static void PrepararSucursales()
        {
            // J38ALM belongs to J3C and is active; J38EXT belongs to J38, is inactive and has
            // external exit Y; J38INA is inactive with no external exit. J38 names station J38E1
            // in ESTACIONIMPDOS, and that station's ALMADIREC is J38ALM.
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (1000230)",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('J38', 'J3C', 'J3D', 'J3E')",
                "DELETE FROM \"@RENMEZO_01ESTTRABAJO\" WHERE \"Code\" = 'J38E1'",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" IN ('J38', 'J3C')",
                "DELETE FROM \"OWHS\" WHERE \"WhsCode\" LIKE 'J38%'",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_CANCELADA\", \"U_RENMEZO_FILIAL\", \"U_RENMEZO_TIPOSUCURSAL\", \"U_RENMEZO_ESTACIONIMPDOS\") VALUES " +
                    "('J38', 'Centro J38', 'N', 38, 'N', 'J38E1'), ('J3C', 'Norte J38', 'N', 38, 'N', NULL), ('J3D', 'Sur J38', 'N', 39, 'N', NULL), ('J3E', 'Cerrada J38', 'Y', 38, 'N', NULL)",
                "INSERT INTO \"@RENMEZO_01ESTTRABAJO\" (\"Code\", \"U_RENMEZO_ALMADIREC\") VALUES ('J38E1', 'J38ALM')",
                "INSERT INTO \"OWHS\" (\"WhsCode\", \"WhsName\", \"DropShip\", \"Street\", \"ZipCode\") VALUES " +
                    "('J38ALM', 'Almacen Norte', 'N', 'Hidalgo 5', '64000'), ('J38EXT', 'Bodega externa', 'N', NULL, NULL), ('J38INA', 'Bodega inactiva', 'N', NULL, NULL)",
                "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\", \"U_RENMEZO_SALIDAEXT\") VALUES " +
                    "('J3C', 'J38ALM', 'Y', 'N'), ('J38', 'J38EXT', 'N', 'Y'), ('J38', 'J38INA', 'N', 'N')");
        }

        [Fact]
        public void SucursalesFilialesYAlmacenes()
        {
            PrepararSucursales();

            // todas las activas menos la solicitante, con su filial
            var sucursales = Servicio.Llamar("RegresarSucursales", ("sSucursal", "J38"), ("sTabla", "Sucursales"), ("bIncluirSolicitante", false))
                .Descendants("Sucursales").Where(s => sCodigos.Contains((string)s.Element("Codigo"))).ToList();
            // J38 is the requester and J3E is cancelled, so only J3C of filial 38 and J3D of
            // filial 39 remain.
            Assert.Equal(new[] { "J3C:38", "J3D:39" }, sucursales.Select(s => (string)s.Element("Codigo") + ":" + (string)s.Element("Filial")));

            // de la filial: sin la solicitante ni las canceladas
            var oFilial = Servicio.Llamar("RegresarSucursalesPorFilial", ("sSucursal", "J38"), ("sTabla", "Sucursales"), ("bIncluirSolicitante", false), ("iFilial", 38))
                .Descendants("Sucursales").Single(s => sCodigos.Contains((string)s.Element("Codigo")));
            // Filial 38 also excludes J3D, so Single needs exactly J3C among the seeded codes.
            Assert.Equal("J3C:Norte J38", (string)oFilial.Element("Codigo") + ":" + (string)oFilial.Element("Sucursal"));

            Assert.Contains("J3D", Servicio.Llamar("ObtenerSucursalesMobile").Descendants("RENMEZO_01SUCURSAL").Select(s => (string)s.Element("Codigo")));

            var oDatos = Servicio.Llamar("ObtenerDatosSucursales", ("sSucursal", "J38")).Descendants("Resultado").Single(s => (string)s.Element("Codigo") == "J38");
            // The street is reached through a chain: J38's station J38E1, then its warehouse
            // J38ALM, then that warehouse's Street, 'Hidalgo 5'.
            Assert.Equal("J38E1", (string)oDatos.Element("CodigoEstacion"));
            Assert.Equal("Hidalgo 5", (string)oDatos.Element("Calle"));

            // almacén externo: inactivo como sucursal y marcado para salida externa
            var externos = Servicio.Llamar("RegresarAlmacenesExternos", ("sSucursal", "J38")).Descendants("Almacenes").Select(a => (string)a.Element("Codigo"));
            // J38INA is also inactive but is not marked for external exit, so only J38EXT is
            // listed.
            Assert.Equal(new[] { "J38EXT" }, externos);
            // This Single is not filtered by sCodigos, so it expects no other warehouse rows for
            // filial 38.
            var oAlmacen = Servicio.Llamar("RegresarAlmacenesExternosPorFilial", ("sSucursal", "J38"), ("iFilial", 38)).Descendants("Almacenes").Single();
            Assert.Equal("J38ALM:J3C", (string)oAlmacen.Element("Codigo") + ":" + (string)oAlmacen.Element("Sucursal"));
        }

        [Fact]
        public void BranchSoloConVersionYSucursalesMultiples()
        {
            PrepararSucursales();
            // Local helper that reads J38's branch value again after each change to OADM or CINF.
            string Branch() => Servicio.Llamar("RegresarBranchSucursal", ("sSucursal", "J38")).Texto("RegresarBranchSucursalResult");

            BaseDatos.Ejecutar("DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\") VALUES ('Y')");
            // With multiple branches on and version 1000230, the value is J38's filial, 38.
            Assert.Equal("38", Branch());

            BaseDatos.Ejecutar("UPDATE \"OADM\" SET \"MltpBrnchs\" = 'N'");
            Assert.Equal("", Branch());

            BaseDatos.Ejecutar("UPDATE \"OADM\" SET \"MltpBrnchs\" = 'Y'", "UPDATE \"CINF\" SET \"Version\" = 900000");
            // Version 900000 also empties the value, even with multiple branches on.
            Assert.Equal("", Branch());
            // antes de 9.1 no hay filial en la lista de sucursales
            Assert.Equal("0", Servicio.Llamar("RegresarSucursales", ("sSucursal", "J3D"), ("sTabla", "Sucursales"), ("bIncluirSolicitante", false))
                .Descendants("Sucursales").Single(s => (string)s.Element("Codigo") == "J38").Element("Filial").Value);

            // sin versión de SAP no hay lista
            BaseDatos.Ejecutar("DELETE FROM \"CINF\"");
            // With no CINF row, the test expects Texto to give null for the result element.
            Assert.Null(Servicio.Llamar("RegresarSucursales", ("sSucursal", "J38"), ("sTabla", "Sucursales"), ("bIncluirSolicitante", false)).Texto("RegresarSucursalesResult"));
        }
    }
}
