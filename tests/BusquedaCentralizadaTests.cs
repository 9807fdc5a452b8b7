/*
 * Tests the central search over open quotations, orders and returns, and the loading of their
 * header, lines and exchange rate. Every test first calls PrepararDocumentos, which resets the
 * company settings rows and seeds one document of each kind for client J27C in branch 910. The
 * search methods receive sCliente as an extra SQL condition. The header and line methods instead
 * receive the DocNum. Responses are checked by looking for substrings in the returned XML.
 */
using System.Xml.Linq;
using Xunit;

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Búsqueda centralizada de pedidos, cotizaciones y devoluciones de SAP y carga de su encabezado y partidas
    /// </summary>
    public class BusquedaCentralizadaTests
    {
        /// <summary>
        /// The fragment is appended to the service's own WHERE clause and refers to the alias A, so
        /// the document header must be aliased A in the service query.
        /// </summary>
        private const string sCliente = " AND A.\"CardCode\" = 'J27C'";

        /// <summary>
        /// Pedido 5272, cotización 5271 y devolución 5273 del cliente J27C, abiertos, con una partida del artículo J27A en el almacén J27W de la sucursal 910
        /// </summary>
        private static void PrepararDocumentos()
        {
            // CINF and OADM are emptied completely and refilled with one row, because the service
            // reads them as single-row settings. The other rows are deleted by key before insert
            // so reruns do not hit duplicate keys. The folio-control rows for 5272 and J27PE1 are
            // cleared so no document starts out taken. The extra-field rows are set inactive.
            BaseDatos.Ejecutar(
                "DELETE FROM \"CINF\"", "INSERT INTO \"CINF\" (\"Version\") VALUES (900000)",
                "DELETE FROM \"OADM\"", "INSERT INTO \"OADM\" (\"MltpBrnchs\", \"MainCurncy\", \"DispPosDeb\", \"SumDec\") VALUES ('N', 'MXN', 'N', 2)",
                "DELETE FROM \"@RENMEZO_01CONFIGURACION\" WHERE \"Code\" = '1'",
                "INSERT INTO \"@RENMEZO_01CONFIGURACION\" (\"Code\", \"Name\", \"U_RENMEZO_ACTPRECIOPESO\", \"U_RENMEZO_FACTURAELECT\") VALUES ('1', '1', 'N', 'N')",
                "DELETE FROM \"@RENMEZO_01SUCURSAL\" WHERE \"Code\" = '910'", "INSERT INTO \"@RENMEZO_01SUCURSAL\" (\"Code\", \"Name\", \"U_RENMEZO_SUCURFILPROVE\") VALUES ('910', 'Oriente', 'N')",
                "DELETE FROM \"@RENMEZO_01SUCURSALALMA\" WHERE \"Code\" = '910'", "INSERT INTO \"@RENMEZO_01SUCURSALALMA\" (\"Code\", \"U_RENMEZO_CODIGOALMACEN\") VALUES ('910', 'J27W')",
                "DELETE FROM \"OCRD\" WHERE \"CardCode\" = 'J27C'", "INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\", \"LicTradNum\", \"GroupCode\") VALUES ('J27C', 'Cliente J27', 'J27RFC', 100)",
                "DELETE FROM \"OCPR\" WHERE \"CntctCode\" = 927", "INSERT INTO \"OCPR\" (\"CntctCode\", \"Name\") VALUES (927, 'Contacto J27')",
                "DELETE FROM \"OSLP\" WHERE \"SlpCode\" = 927", "INSERT INTO \"OSLP\" (\"SlpCode\", \"SlpName\") VALUES (927, 'Vendedor J27')",
                "DELETE FROM \"OITM\" WHERE \"ItemCode\" = 'J27A'", "INSERT INTO \"OITM\" (\"ItemCode\", \"VATLiable\", \"TreeType\") VALUES ('J27A', 'Y', 'N')",
                "DELETE FROM \"@RENMEZO_01CONTROLFOLIO\" WHERE \"U_RENMEZO_FOLIO\" IN ('5272', 'J27PE1')",
                "DELETE FROM \"@RENMEZO_01CAMPOEXTRA\" WHERE \"Name\" IN ('VentaPartida001', 'VentaPartida003')",
                "INSERT INTO \"@RENMEZO_01CAMPOEXTRA\" (\"Code\", \"Name\", \"U_RENMEZO_ACTIVO\", \"U_RENMEZO_CAMPOSBO\") VALUES ('J27P1', 'VentaPartida001', 'N', ''), ('J27P3', 'VentaPartida003', 'N', '')");
            // The DocNum is DocEntry minus 4000, so 9271, 9272 and 9273 become 5271, 5272 and
            // 5273. The searches return the NumAtCard folio, while the header and line methods
            // take the DocNum. Each document gets one open line holding only DocEntry and
            // LineStatus.
            foreach (var (sTabla, sPartidas, iDocEntry, sFolio) in new[] { ("ORDR", "RDR1", 9272, "J27PE1"), ("OQUT", "QUT1", 9271, "J27CO1"), ("ORDN", "RDN1", 9273, "J27DE1") })
                BaseDatos.Ejecutar(
                    "DELETE FROM \"" + sTabla + "\" WHERE \"DocEntry\" = " + iDocEntry,
                    "INSERT INTO \"" + sTabla + "\" (\"DocEntry\", \"DocNum\", \"NumAtCard\", \"CardCode\", \"DocStatus\", \"U_RENMEZO_01RETAILONE\", \"DocCur\", \"DocRate\", \"DocTotal\", " +
                        "\"DocDate\", \"DocDueDate\", \"DocTime\", \"SlpCode\", \"CntctCode\", \"Comments\", \"DiscPrcnt\") " +
                        "VALUES (" + iDocEntry + ", " + (iDocEntry - 4000) + ", '" + sFolio + "', 'J27C', 'O', 'N', 'MXN', 1, 116, CURDATE(), CURDATE(), 1000, 927, 927, 'Documento J27', 0)",
                    "DELETE FROM \"" + sPartidas + "\" WHERE \"DocEntry\" = " + iDocEntry,
                    "INSERT INTO \"" + sPartidas + "\" (\"DocEntry\", \"LineStatus\") VALUES (" + iDocEntry + ", 'O')");
            // The quotation line gets a quantity of 2, fully open, in the branch's warehouse J27W.
            // Only the order line gets an item, price and tax, so the line-level methods below are
            // exercised against order 5272 only. The return line stays bare.
            BaseDatos.Ejecutar("UPDATE \"QUT1\" SET \"LineNum\" = 0, \"OpenQty\" = 2, \"Quantity\" = 2, \"WhsCode\" = 'J27W' WHERE \"DocEntry\" = 9271",
                "UPDATE \"RDR1\" SET \"LineNum\" = 0, \"OpenQty\" = 2, \"ItemCode\" = 'J27A', \"Dscription\" = 'Articulo J27', \"WhsCode\" = 'J27W', \"PriceBefDi\" = 50, \"Price\" = 50, \"DiscPrcnt\" = 0, " +
                    "\"Currency\" = 'MXN', \"Rate\" = 1, \"VatPrcnt\" = 16, \"TaxCode\" = 'IVA16', \"TreeType\" = 'N' WHERE \"DocEntry\" = 9272");
        }

        [Fact]
        public void BuscaYCargaPedidosCotizacionesYDevoluciones()
        {
            PrepararDocumentos();
            // The quotation search takes its label under the parameter sTraduccionCotizacion.
            Assert.Contains("<Folio>J27CO1</Folio>", Servicio.Llamar("RegresarBusquedaCentralizada", ("sSucursal", "910"), ("sTabla", "Cotizaciones"), ("sCondiciones", sCliente),
                ("sTraduccionCotizacion", "Cotización")).ToString());
            Assert.Contains("<Folio>J27PE1</Folio>", Servicio.Llamar("RegresarBusquedaCentralizadaPedidos", ("sSucursal", "910"), ("sTabla", "Pedidos"), ("sCondiciones", sCliente),
                ("sTraduccionPedido", "Pedido")).ToString());
            // One method serves all three types through oTipoBusqueda. The flags include documents
            // from the ERP tables and exclude documents from other branches.
            foreach (var (sTipo, sFolio) in new[] { ("Pedidos", "J27PE1"), ("Cotizaciones", "J27CO1"), ("Devoluciones", "J27DE1") })
                Assert.Contains("<Folio>" + sFolio + "</Folio>", Servicio.Llamar("RegresarDocumentosBusquedaCentralizada", ("sSucursal", "910"), ("oTipoBusqueda", sTipo),
                    ("sCondiciones", sCliente), ("bPedidosSBO", true), ("bPedidosOtraSucursal", false), ("bCotizacionSBO", true), ("bCotizacionesOtraSucursal", false),
                    ("sTraduccion", "Documento")).ToString());

            foreach (var (sMetodo, sFolio) in new[] { ("RegresarEncabezadoCotizacion", "5271"), ("RegresarEncabezadoPedido", "5272"), ("RegresarEncabezadoDevolucion", "5273") })
            {
                // Each header method receives the DocNum as sFolio, and an empty sError means
                // success.
                var oEncabezado = Servicio.Llamar(sMetodo, ("sSucursal", "910"), ("sTabla", "Encabezado"), ("sFolio", sFolio), ("sCampoIdentificadorCliente", "CardCode"), ("sMonedaPrincipal", "MXN"));
                Assert.Equal("", oEncabezado.Texto("sError"));
                Assert.Contains("<Identificador>J27C</Identificador>", oEncabezado.ToString());
                // The seller name is resolved from SlpCode 927, the seller seeded earlier.
                Assert.Contains("<NombreVendedor>Vendedor J27</NombreVendedor>", oEncabezado.ToString());
            }
            // The generic central header also needs oTipo to choose the document kind.
            Assert.Contains("<Identificador>J27C</Identificador>", Servicio.Llamar("RegresarEncabezadoDocumentoCentral", ("sSucursal", "910"), ("sTabla", "Encabezado"), ("sFolio", "5272"),
                ("sCampoIdentificadorCliente", "CardCode"), ("sMonedaPrincipal", "MXN"), ("oTipo", "Pedidos")).ToString());

            // The line lookup of order 5272 with type PE falls back to the default warehouse J27W.
            var oPartidas = Servicio.Llamar("ObtenerPartidasDocumentoSBO", ("sSucursal", "910"), ("sTabla", "Partidas"), ("sFolio", "5272"), ("sMonedaPrincipal", "MXN"),
                ("sAlmacenDefecto", "J27W"), ("sTipoDoc", "PE"), ("sTraduccionNada", "Nada"));
            Assert.Equal("", oPartidas.Texto("sError"));
            Assert.Contains("<NumeroArticulo>J27A</NumeroArticulo>", oPartidas.ToString());
            // con campos alternos el segundo parámetro de la partida sale del campo configurado del sinónimo, o la traducción de "nada"
            BaseDatos.Ejecutar("UPDATE \"@RENMEZO_01CONFIGURACION\" SET \"U_RENMEZO_CAMPOSALTERNOS\" = 'Y', \"U_RENMEZO_CAMPOPAR2\" = 'RENMEZO_ARTICULO' WHERE \"Code\" = '1'");
            // The call is repeated after enabling alternate fields in the configuration row.
            oPartidas = Servicio.Llamar("ObtenerPartidasDocumentoSBO", ("sSucursal", "910"), ("sTabla", "Partidas"), ("sFolio", "5272"), ("sMonedaPrincipal", "MXN"),
                ("sAlmacenDefecto", "J27W"), ("sTipoDoc", "PE"), ("sTraduccionNada", "Nada"));
            Assert.Equal("", oPartidas.Texto("sError"));
            Assert.Contains("<Parametro2>Nada</Parametro2>", oPartidas.ToString());
            // The line currency of order 5272 matches the main currency MXN.
            Assert.Contains("<Moneda>MXN</Moneda>", Servicio.Llamar("RegresarTipoCambioPartida", ("sSucursal", "910"), ("sTabla", "Moneda"), ("sFolio", "5272"), ("sMonedaPrincipal", "MXN"),
                ("sTipoDoc", "PE")).ToString());
        }

        /// <summary>
        /// sTraduccion is the name of the label parameter itself, because the quotation search and
        /// the order search name it differently.
        /// </summary>
        private static string Buscar(string sMetodo, string sSucursal, string sTraduccion) => Servicio.Llamar(sMetodo, ("sSucursal", sSucursal), ("sTabla", "Documentos"),
            ("sCondiciones", sCliente), (sTraduccion, "Documento")).ToString();

        /// <summary>
        /// Uses the same flags as the first test, so only a change in the data can alter the
        /// result.
        /// </summary>
        private static string BuscarPedidosCentral() => Servicio.Llamar("RegresarDocumentosBusquedaCentralizada", ("sSucursal", "910"), ("oTipoBusqueda", "Pedidos"),
            ("sCondiciones", sCliente), ("bPedidosSBO", true), ("bPedidosOtraSucursal", false), ("bCotizacionSBO", true), ("bCotizacionesOtraSucursal", false), ("sTraduccion", "Documento")).ToString();

        [Fact]
        public void BusquedaSoloDocumentosAbiertosDeLaSucursalYLibres()
        {
            // Every case below starts from the documents seeded fresh by PrepararDocumentos.
            PrepararDocumentos();
            // los pedidos se buscan por los almacenes de la sucursal
            Assert.DoesNotContain("J27PE1", Buscar("RegresarBusquedaCentralizadaPedidos", "911", "sTraduccionPedido"));
            // una cotización con una partida ya surtida en parte no se ofrece
            BaseDatos.Ejecutar("UPDATE \"QUT1\" SET \"OpenQty\" = 1 WHERE \"DocEntry\" = 9271");
            // OpenQty 1 is now below Quantity 2, so the line is partly delivered and the quotation
            // is excluded.
            Assert.DoesNotContain("J27CO1", Buscar("RegresarBusquedaCentralizada", "910", "sTraduccionCotizacion"));
            // un pedido que otra caja tiene tomado en el control de folios no se ofrece
            Assert.Contains("J27PE1", BuscarPedidosCentral());
            // The control row uses the DocNum 5272 and type PE, not the NumAtCard folio J27PE1.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01CONTROLFOLIO\" (\"Code\", \"U_RENMEZO_FOLIO\", \"U_RENMEZO_TIPO\") VALUES ('J27F1', '5272', 'PE')");
            Assert.DoesNotContain("J27PE1", BuscarPedidosCentral());
        }

        [Fact]
        public void CorteFerreteriaPorPrefijoDelArticulo()
        {
            PrepararDocumentos();
            BaseDatos.Ejecutar("DELETE FROM \"@RENMEZO_01ARTIFERRETERI\" WHERE \"Name\" LIKE 'J27%'");
            // The check runs on order 5272, the only document whose line carries an item.
            System.Func<string> Corte = () => Servicio.Llamar("ValidarExistenPartidasCorteFerreteria", ("sFolio", "5272"), ("sTipoDoc", "PE"), ("sSucursal", "910"))
                .Texto("ValidarExistenPartidasCorteFerreteriaResult");
            // With no prefixes stored, the order has no matching line.
            Assert.Equal("false", Corte());
            // The prefix J27 matches the item code J27A on the order line.
            BaseDatos.Ejecutar("INSERT INTO \"@RENMEZO_01ARTIFERRETERI\" (\"Name\") VALUES ('J27')");
            Assert.Equal("true", Corte());
        }
    }
}
