/*
 * Checks the business-partner lookups. PrepararSocios reseeds company settings, two branches (one
 * with a subsidiary, one without), payment terms, country, state, partners, addresses, a branch
 * assignment, a contact and the numbered extra-field configuration. Each test then calls the SOAP
 * methods against that data. The subsidiary of the requesting branch decides which customers a
 * search returns, and the extra-field rows decide which partner columns are read. Any test that
 * changes either of them reseeds first.
 */
using System.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Consulta de socios de negocio
    /// </summary>
    public class SociosNegociosTests
    {
        // Cliente J39C1 (filial 39, campo extra 5 = Free_Text) con dirección fiscal y de entrega y un contacto; cliente J39C2 sin filial; proveedor J39P1
        private static void PrepararSocios(int iCamposExtra = 17)
        {
            // MltpBrnchs 'Y' turns on multiple branches. The CRD8 row assigns J39C1 to branch 39,
            // which matches the subsidiary of J39. J3F has a null subsidiary and so applies no
            // branch filter. J39C1 gets a fiscal and a delivery address named by BillToDef and
            // ShipToDef.
            BaseDatos.Ejecutar(
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\") VALUES ('Y')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" LIKE 'J39%'",
                "DELETE FROM \"CRD1\" WHERE \"CardCode\" LIKE 'J39%'",
                "DELETE FROM \"CRD8\" WHERE \"CardCode\" LIKE 'J39%'",
                "DELETE FROM \"OCPR\" WHERE \"CardCode\" LIKE 'J39%'",
                "DELETE FROM \"OCTG\" WHERE \"GroupNum\" = 939",
                "DELETE FROM \"OCRY\" WHERE \"Code\" = 'J9'",
                "DELETE FROM \"OCST\" WHERE \"Country\" = 'J9'",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" IN ('J39', 'J3F')",
                "DELETE FROM \"@RENMEZO_01CAMPOEXTRA\" WHERE \"Name\" LIKE 'SOCIONEGOCIO%'",
                "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_FILIAL\") VALUES ('J39', 'Filial J39', 39), ('J3F', 'Sin filial J39', NULL)",
                "INSERT INTO \"OCTG\" (\"GroupNum\", \"PymntGroup\") VALUES (939, 'Contado J39')",
                "INSERT INTO \"OCRY\" (\"Code\", \"Name\") VALUES ('J9', 'Pais J39')",
                "INSERT INTO \"OCST\" (\"Code\", \"Country\", \"Name\") VALUES ('E39', 'J9', 'Estado J39')",
                "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"CardType\", \"GroupNum\", \"CreditLine\", \"BillToDef\", \"ShipToDef\", \"CntctPrsn\", \"Free_Text\") VALUES " +
                    "('J39C1', 'Abarrotes Uno J39', 'C', 939, 1000, 'FISCAL', 'ENTREGA', 'Pedro', 'VIP'), ('J39C2', 'Botica Dos J39', 'C', 939, 0, NULL, NULL, NULL, NULL), " +
                    "('J39P1', 'Proveedor J39', 'S', 939, 0, NULL, NULL, NULL, NULL)",
                "INSERT INTO \"CRD1\" (\"CardCode\", \"Address\", \"AdresType\", \"LineNum\", \"Street\", \"StreetNo\", \"Building\", \"State\", \"Country\") VALUES " +
                    "('J39C1', 'FISCAL', 'B', 0, 'Reforma', '12', 'B', 'E39', 'J9'), ('J39C1', 'ENTREGA', 'S', 1, 'Juarez', '3', NULL, 'E39', 'J9')",
                "INSERT INTO \"CRD8\" (\"CardCode\", \"BPLId\") VALUES ('J39C1', 39)",
                "INSERT INTO \"OCPR\" (\"CntctCode\", \"CardCode\", \"Name\", \"Active\") VALUES (9391, 'J39C1', 'Pedro', 'Y')");
            // Adds SOCIONEGOCIO001 up to the requested count, padded to three digits. With i = 5
            // the row is 'SOCIONEGOCIO005', active 'Y' and mapped to Free_Text; every other row is
            // inactive with an empty column. Passing 16 leaves the set one row short of the
            // default.
            for (int i = 1; i <= iCamposExtra; i++)
                BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01CAMPOEXTRA\" (\"Name\", \"U_RENMEZO_ACTIVO\", \"U_RENMEZO_CAMPOSBO\") VALUES " +
                    $"('SOCIONEGOCIO{i:000}', '{(i == 5 ? "Y" : "N")}', '{(i == 5 ? "Free_Text" : "")}')");
        }

        [Fact]
        public void SocioDeNegocioCompletoBusquedaYDireccionFiscal()
        {
            PrepararSocios();

            var oSocio = Servicio.Llamar("RegresarEntidadSociosNegociosR1", ("sSucursal", "J39"), ("sCodigoCliente", "J39C1"));
            // The payment-term name comes from OCTG through the partner's GroupNum 939.
            Assert.Equal("Contado J39", (string)oSocio.Descendants("DatosCliente").Single().Element("NombreCondicionPago"));
            // Both addresses are flagged as default because BillToDef and ShipToDef name them.
            Assert.Equal(new[] { "FISCAL:Y", "ENTREGA:Y" }, oSocio.Descendants("Direcciones").Select(d => (string)d.Element("Direccion") + ":" + (string)d.Element("PorDefecto")));
            Assert.Equal("Pedro", (string)oSocio.Descendants("Contactos").Single().Element("Nombre"));
            var oCampo = oSocio.Descendants("CamposExtra").Single();
            // The number 5 comes from the only active row, SOCIONEGOCIO005, and the value is
            // J39C1's Free_Text 'VIP'.
            Assert.Equal("5:VIP", (string)oCampo.Element("NumeroCampoExtra") + ":" + (string)oCampo.Element("ValorCampoExtra"));

            // Searches CardName for part of the name, from the branch without a subsidiary so no
            // branch filter hides the customer.
            var oCliente = Servicio.Llamar("RegresarSociosNegociosPorTipo", ("sSucursal", "J3F"), ("sCampoBusqueda", "CardName"), ("sOrdenar", ""), ("sIdentificador", "Uno J39"),
                ("sTipo", "C"), ("sTraduccionNo", "No")).Descendants("BusquedaCliente").Single();
            Assert.Equal("J39C1", (string)oCliente.Element("Codigo"));
            // The state comes back as its OCST name, not the stored code E39.
            Assert.Equal("Estado J39", (string)oCliente.Element("Estado"));

            // An invoice row found by its credit folio, storing street, state code, country code
            // and tax ID.
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01FACTURA\" WHERE \"Code\" = 'J39F'",
                "INSERT INTO \"@RENMEZO_01FACTURA\" (\"Code\", \"U_RENMEZO_FOLIOCREDITO\", \"U_RENMEZO_CALLE\", \"U_RENMEZO_ESTADO\", \"U_RENMEZO_PAIS\", \"U_RENMEZO_RFC\") VALUES " +
                    "('J39F', 'J39002CR000001', 'Reforma', 'E39', 'J9', 'XAXX010101000')");
            var oDireccion = Servicio.Llamar("RegresarDireccionFiscal", ("sFolio", "J39002CR000001"), ("sSucursal", "J39")).Descendants("Resultado").Single();
            // The state and country codes are resolved to their OCST and OCRY names.
            Assert.Equal("Reforma|Estado J39|Pais J39", (string)oDireccion.Element("CalleFiscal") + "|" + (string)oDireccion.Element("EstadoFiscal") + "|" + (string)oDireccion.Element("PaisFiscal"));
        }

        [Fact]
        public void BusquedaPorTipoFiltraPorFilialYCamposDeNumero()
        {
            PrepararSocios();
            // Local helper that searches CardName for 'J39' and returns the partner codes in
            // response order.
            string[] Buscar(string sSucursal, string sTipo) =>
                Servicio.Llamar("RegresarSociosNegociosPorTipo", ("sSucursal", sSucursal), ("sCampoBusqueda", "CardName"), ("sOrdenar", ""), ("sIdentificador", "J39"),
                    ("sTipo", sTipo), ("sTraduccionNo", "No")).Descendants("BusquedaCliente").Select(c => (string)c.Element("Codigo")).ToArray();

            // sin filial: todos los clientes ordenados por nombre; con filial: solo los asignados a su Branch
            Assert.Equal(new[] { "J39C1", "J39C2" }, Buscar("J3F", "C"));
            // Branch J39 has subsidiary 39, so only the customer assigned to branch 39 in CRD8
            // comes back; J39C2 has no assignment.
            Assert.Equal(new[] { "J39C1" }, Buscar("J39", "C"));
            // Type S limits the search to suppliers, so neither customer appears.
            Assert.Equal(new[] { "J39P1" }, Buscar("J3F", "S"));

            // el campo del número exterior se toma de la configuración de campos extra
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01CAMPOEXTRA\" SET \"U_RENMEZO_ACTIVO\" = 'Y', \"U_RENMEZO_CAMPOSBO\" = 'Building' WHERE \"Name\" = 'SOCIONEGOCIO001'");
            // With an empty search field and identifier the call lists every customer visible to
            // J39, so the J39C1 row is picked out by its code.
            var oCliente = Servicio.Llamar("RegresarSociosNegociosPorTipo", ("sSucursal", "J39"), ("sCampoBusqueda", ""), ("sOrdenar", ""), ("sIdentificador", ""),
                ("sTipo", "C"), ("sTraduccionNo", "No")).Descendants("BusquedaCliente").Single(c => (string)c.Element("Codigo") == "J39C1");
            // 'B' is the Building value of J39C1's fiscal address, the only one of its addresses
            // with a Building.
            Assert.Equal("B", (string)oCliente.Element("NumeroExterior"));
        }

        [Fact]
        public void ClienteInexistenteYCamposExtraIncompletos()
        {
            // Sixteen extra-field rows instead of the default seventeen.
            PrepararSocios(16);

            var oRespuesta = Servicio.Llamar("RegresarEntidadSociosNegociosR1", ("sSucursal", "J39"), ("sCodigoCliente", "J39X9"));
            Assert.Null(oRespuesta.Texto("RegresarEntidadSociosNegociosR1Result"));
            // J39X9 is never inserted, so the result element is absent and sError carries 1981.
            Assert.Equal("1981", oRespuesta.Texto("sError"));

            oRespuesta = Servicio.Llamar("RegresarEntidadSociosNegociosR1", ("sSucursal", "J39"), ("sCodigoCliente", "J39C1"));
            Assert.Null(oRespuesta.Texto("RegresarEntidadSociosNegociosR1Result"));
            // The same call that succeeds with seventeen extra-field rows fails here with 4165,
            // even though the customer exists.
            Assert.Equal("4165", oRespuesta.Texto("sError"));
        }
    }
}
