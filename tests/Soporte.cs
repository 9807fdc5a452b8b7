using System;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Llama a los métodos del servicio web por SOAP, como lo hacen las cajas de las sucursales
    /// </summary>
    public static class Servicio
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace tempuri = "http://tempuri.org/";
        /// <summary>
        /// One shared client for all calls. The long timeout leaves room for slow replication
        /// queries.
        /// </summary>
        private static readonly HttpClient oCliente = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };
        /// <summary>
        /// RETAILONE_URL overrides the local endpoint.
        /// </summary>
        public static readonly string sUrl = Environment.GetEnvironmentVariable("RETAILONE_URL") ?? "http://127.0.0.1:8080/RENMEZO_SW_RetailOne.asmx";

        /// <summary>
        /// Regresa el elemento de respuesta (&lt;MetodoResponse&gt;) del método
        /// </summary>
        public static XElement Llamar(string sMetodo, params (string sNombre, object oValor)[] parametros)
        {
            // The method and each parameter must be in the tempuri namespace and named exactly
            // like the service's parameters.
            var oSobre = new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(tempuri + sMetodo, parametros.Select(p => new XElement(tempuri + p.sNombre, Valor(p.oValor))))));
            var oSolicitud = new HttpRequestMessage(HttpMethod.Post, sUrl) { Content = new StringContent(oSobre.ToString(), Encoding.UTF8, "text/xml") };
            oSolicitud.Headers.Add("SOAPAction", "\"http://tempuri.org/" + Uri.EscapeDataString(sMetodo) + "\""); // cabecera sólo ASCII (RecuperarSaldoMembresía)
            // Blocking on Result is used here. Tests run one at a time because of the assembly
            // attribute above.
            var oRespuesta = oCliente.SendAsync(oSolicitud).Result;
            string sTexto = oRespuesta.Content.ReadAsStringAsync().Result;
            // The body goes into the failure message, so a SOAP fault shows its text.
            Assert.True(oRespuesta.IsSuccessStatusCode, sTexto);
            // Exactly one response element is expected, or Single throws.
            return XDocument.Parse(sTexto).Descendants(tempuri + sMetodo + "Response").Single();
        }

        /// <summary>
        /// Bools go out lowercase and dates without zone or fraction. A string[] becomes one
        /// tempuri "string" element per item. XElement arrays and lists are nested as child
        /// elements, and other values become text.
        /// </summary>
        private static object Valor(object oValor)
        {
            switch (oValor)
            {
                case bool b: return b ? "true" : "false";
                case DateTime d: return d.ToString("yyyy-MM-ddTHH:mm:ss");
                case string[] arr: return arr.Select(s => new XElement(tempuri + "string", s));
                default: return oValor;
            }
        }

        /// <summary>
        /// Null when the element is absent, which is how a null result comes back.
        /// </summary>
        public static string Texto(this XElement oRespuesta, string sElemento) => oRespuesta.Element(tempuri + sElemento)?.Value;
    }

    /// <summary>
    /// Acceso directo a la base de datos sustituta de HANA (MariaDB) para preparar los datos de cada prueba
    /// </summary>
    public static class BaseDatos
    {
        public static string CadenaConexion(string sBaseDatos = "NDB") =>
            "DRIVER={HDBODBC};SERVER=127.0.0.1;PORT=3307;UID=RETAILONE;PWD=ClaveSQL123;DATABASE=" + sBaseDatos + ";";

        public static void Ejecutar(params string[] sentencias) => EjecutarEn("NDB", sentencias);

        public static void EjecutarEn(string sBaseDatos, params string[] sentencias)
        {
            // All statements share one connection and run in order, with no transaction. A failing
            // statement throws and leaves the earlier ones applied.
            using (var oConexion = new OdbcConnection(CadenaConexion(sBaseDatos)))
            {
                oConexion.Open();
                foreach (string sSentencia in sentencias)
                    using (var oComando = new OdbcCommand(sSentencia, oConexion))
                        oComando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Ejecuta la acción con la tabla fuera de su nombre (para los caminos de error sin tabla) y la regresa después
        /// </summary>
        public static void SinTabla(string sTabla, Action accion)
        {
            // Renames to name + "_X". The finally block restores it even when the action or its
            // asserts fail.
            Ejecutar("RENAME TABLE \"" + sTabla + "\" TO \"" + sTabla + "_X\"");
            try { accion(); }
            finally { Ejecutar("RENAME TABLE \"" + sTabla + "_X\" TO \"" + sTabla + "\""); }
        }

        public static DataTable Consultar(string sConsulta, string sBaseDatos = "NDB")
        {
            var dt = new DataTable();
            // The adapter opens and closes its own connection.
            using (var oAdaptador = new OdbcDataAdapter(sConsulta, CadenaConexion(sBaseDatos)))
                oAdaptador.Fill(dt);
            return dt;
        }
    }

    /// <summary>
    /// Parámetros y respuestas compuestos por SOAP: DataSet, List&lt;string[]&gt; y filas de un DataTable/DataSet regresado
    /// </summary>
    public static class Soap
    {
        private static readonly XNamespace tempuri = "http://tempuri.org/";

        /// <summary>
        /// Contenido de un parámetro DataSet (esquema y diffgram), como lo envía un cliente .NET
        /// </summary>
        public static object Conjunto(DataSet dsDatos)
        {
            var oDocumento = new XDocument();
            using (var oEscritor = oDocumento.CreateWriter())
                new System.Xml.Serialization.XmlSerializer(typeof(DataSet)).Serialize(oEscritor, dsDatos);
            // The children of the root (schema and diffgram) are returned so they become the
            // parameter's content without a second DataSet wrapper.
            return oDocumento.Root.Elements().ToList();
        }

        /// <summary>
        /// Contenido de un parámetro List&lt;string[]&gt; (ArrayOfString por elemento)
        /// </summary>
        public static object Listas(params string[][] listas) =>
            listas.Select(l => new XElement(tempuri + "ArrayOfString", l.Select(s => new XElement(tempuri + "string", s)))).ToList();

        /// <summary>
        /// Filas del diffgram del elemento de la respuesta (todas las tablas)
        /// </summary>
        public static XElement[] Filas(this XElement oRespuesta, string sElemento) =>
            oRespuesta.Element(tempuri + sElemento).Descendants().Where(e => e.Name.LocalName == "diffgram")
                .Elements().Elements().ToArray();

        /// <summary>
        /// Matches on local name only, ignoring namespaces. Null when the column is absent from the
        /// row.
        /// </summary>
        public static string Campo(this XElement oFila, string sCampo) => oFila.Elements().FirstOrDefault(e => e.Name.LocalName == sCampo)?.Value;
    }
}

namespace RENMEZO_SW_RetailOne.Tests
{
    /// <summary>
    /// Lectura de los DataSet / DataTable que regresa el servicio (diffgram de la respuesta SOAP)
    /// </summary>
    public static class Filas
    {
        /// <summary>
        /// Valores de una columna en todas las filas de la respuesta, en su orden
        /// </summary>
        public static string[] Valores(XElement oRespuesta, string sColumna) => oRespuesta.Descendants(sColumna).Select(e => e.Value).ToArray();
    }
}
