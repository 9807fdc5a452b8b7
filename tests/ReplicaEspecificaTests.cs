/*
 * Exercises the branch-specific replication services against the shared database. Each test
 * reseeds items, warehouse stock and batch rows for branch 905 and calls
 * GenerarExistenciaEspecifica. It then checks the replication folio query and the delimiter
 * lookup. Seeding has to run first, because every assertion counts rows that only PrepararDatos
 * creates.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Réplica específica de artículos y existencias para una sucursal
    /// </summary>
    public class ReplicaEspecificaTests
    {
        /// <summary>
        /// Deletes before inserting so a rerun starts from the same rows. Branch 905 maps two
        /// warehouses but only J05W1 is active. J05B has no stock rows, and J05C is stocked but
        /// never requested. The delimiter is stored with spaces around it.
        /// </summary>
        private static void PrepararDatos()
        {
            BaseDatos.Ejecutar(
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" LIKE 'J05%'", "DELETE FROM \"OITW\" WHERE \"ItemCode\" LIKE 'J05%'",
                "DELETE FROM \"OBTQ\" WHERE \"ItemCode\" LIKE 'J05%'", "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" = '905'",
                "DELETE FROM \"@RENMEZO_01SINCCENTRAL\" WHERE \"Code\" = '1'",
                "INSERT INTO \"OITM\" (\"ItemCode\", \"ItemName\") VALUES ('J05A', 'Articulo A'), ('J05B', 'Articulo B'), ('J05C', 'Articulo C')",
                "INSERT INTO \"OITW\" (\"ItemCode\", \"WhsCode\", \"OnHand\") VALUES ('J05A', 'J05W1', 5), ('J05A', 'J05W2', 7), ('J05C', 'J05W1', 9)",
                "INSERT INTO \"OBTQ\" (\"ItemCode\", \"WhsCode\", \"Quantity\") VALUES ('J05A', 'J05W1', 2)",
                "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"Name\", \"U_RENMEZO_CODIGOALMACEN\", \"U_RENMEZO_ACTIVO\") VALUES ('905', '905', 'J05W1', 'Y'), ('905', '905', 'J05W2', 'N')",
                "INSERT INTO \"@RENMEZO_01SINCCENTRAL\" (\"Code\", \"Name\", \"U_RENMEZO_CARREPINV\") VALUES ('1', '1', ' | ')");
        }

        [Fact]
        public void ReplicaDeArticulosIndicados()
        {
            PrepararDatos();
            // Read before the call because the service is expected to report the highest OINM
            // TransNum, or 0 when the table is empty, so nothing it does may change that value.
            string sTransNum = BaseDatos.Consultar("SELECT IFNULL(MAX(\"TransNum\"), 0) FROM \"OINM\"").Rows[0][0].ToString();

            var oRespuesta = Servicio.Llamar("GenerarExistenciaEspecifica", ("sSucursal", "905"), ("lstTablas", new[] { "OITM", "OITW", "OBTQ" }),
                ("lstArticulos", new[] { "J05A", "J05B" }), ("bEsSAP88", false), ("sError", ""));
            Assert.Equal("true", oRespuesta.Texto("GenerarExistenciaEspecificaResult"));
            Assert.Equal(sTransNum, oRespuesta.Texto("iTransNum"));
            // J05C is left out because only J05A and J05B were requested; sorting makes the check
            // independent of the order the rows come back in.
            Assert.Equal(new[] { "J05A", "J05B" }, oRespuesta.FilasDeTabla("OITM").Select(e => e.Element("ItemCode").Value).OrderBy(s => s));
            // solo los almacenes activos de la sucursal
            Assert.Equal(new[] { "J05W1" }, oRespuesta.FilasDeTabla("OITW").Select(e => e.Element("WhsCode").Value));
            // The single batch row lies in the active warehouse J05W1, so it passes the same
            // warehouse filter as OITW.
            Assert.Single(oRespuesta.FilasDeTabla("OBTQ"));

            // Each query entry is the SQL text and the name of the result table, joined by a pipe.
            var oFolios = Servicio.Llamar("ValidarFoliosReplicaEspecifica", ("sSucursal", "905"),
                ("lstConsultas", new[] { "SELECT \"ItemCode\" FROM \"OITM\" WHERE \"ItemCode\" LIKE 'J05%'|Articulos" }), ("sError", ""));
            // Three rows, not two: this query does not use lstArticulos and returns every seeded
            // J05 item.
            Assert.Equal(3, oFolios.FilasDeTabla("Articulos").Length);

            // el carácter se regresa sin espacios
            Assert.Equal("|", Servicio.Llamar("ObtenerCaracteresDelimitadoresParaReplicacion", ("sSucursal", "905")).Texto("ObtenerCaracteresDelimitadoresParaReplicacionResult"));
        }

        [Fact]
        public void TablaFueraDeLaListaEsRechazada()
        {
            PrepararDatos();
            // OXYZ is not one of the tables the service accepts, so the whole call fails even
            // though OITM alone would be valid.
            var oRespuesta = Servicio.Llamar("GenerarExistenciaEspecifica", ("sSucursal", "905"), ("lstTablas", new[] { "OITM", "OXYZ" }),
                ("lstArticulos", new[] { "J05A" }), ("bEsSAP88", true), ("sError", ""));
            Assert.Equal("false", oRespuesta.Texto("GenerarExistenciaEspecificaResult"));
            // The error text is a code and the rejected table name separated by a pipe.
            Assert.Equal("40231|OXYZ", oRespuesta.Texto("sError"));

            var oFolios = Servicio.Llamar("ValidarFoliosReplicaEspecifica", ("sSucursal", "905"), ("lstConsultas", new[] { "SELECT * FROM \"J05_NO_EXISTE\"|X" }), ("sError", ""));
            // A query on a table that does not exist makes the folio check fail and puts that
            // table's name in sError.
            Assert.Equal("false", oFolios.Texto("ValidarFoliosReplicaEspecificaResult"));
            Assert.Contains("J05_NO_EXISTE", oFolios.Texto("sError"), System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
