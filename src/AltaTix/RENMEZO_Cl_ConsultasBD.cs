/*
 * Builds SQL text for a retail service, both queries and updates, over business documents and
 * custom "@RENMEZO_" tables, and returns each statement as a string. The {n} placeholders in each
 * string must be filled in before the text is valid SQL. The text adapts to the database engine.
 * TipoBD asks the shared RENMEZO_SW_RetailOne object for the engine once and caches the answer in
 * oTipoBaseDatos, and FuncionEsNulo turns that answer into IFNULL for HANA or ISNULL otherwise,
 * which most builders splice into their text. Builders wrapped in try/catch log failures through
 * GuardarError and return an empty string, so an empty result means no statement was built.
 */
using System;

namespace AltaTix
{
    /// <summary>
    /// Clase para almacenar las consultas del Servicio Web
    /// la coleccion de 7 cifras pertenece al codigo de la consulta
    /// </summary>
    public static partial class RENMEZO_Cl_ConsultasBD
    {
        /// <summary>
        /// Reads one document by DocNum {29}. It uses OQUT for Cotizaciones, ORDR for Pedidos and
        /// ORDN for any other eTipoBusquedaCentralizada value. For quotes and orders it left-joins
        /// the service's sale table, and otherwise the return table, through NumAtCard = Name to
        /// get the branch. {0} names the OCRD column shown as Identificador, and {1} is the
        /// currency used when DocCur is null. {2} to {28} are spliced in as raw column expressions,
        /// so each needs its own quotes or must be NULL.
        /// </summary>
        public static string RegresarConsulta4700013(GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada oTipo)
        {
            try
            {
                // DocRate 0 is reported as TipoCambio 1. DocStatus 'O' maps to Estatus 'A', and
                // every other status maps to 'C'. The OCRD join is inner, so a document whose
                // CardCode has no business partner row yields no row. A missing salesperson gives
                // '', a missing contact gives null, and a missing sale or return row gives 'N/A'
                // for SucursalR1.
                return "SELECT B.\"CardName\" \"Nombre\", B.\"{0}\" \"Identificador\", " +
                       FuncionEsNulo + "(B.\"GroupCode\", -1) \"Grupo\", A.\"CardCode\" \"Cliente\", A.\"DocNum\" \"DocumentoSBO\", A.\"DocEntry\" \"DocEntry\", A.\"SlpCode\" \"CodigoVendedor\", " +
                       FuncionEsNulo + "(C.\"SlpName\", '') \"NombreVendedor\", A.\"DiscPrcnt\" \"DescuentoPorcentaje\", " +
                       FuncionEsNulo + "(A.\"DocCur\", '{1}') \"Moneda\", CASE A.\"DocRate\" WHEN 0 THEN 1 ELSE A.\"DocRate\" END \"TipoCambio\", CASE A.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
                       "'N' \"Factura\", NULL \"Repartidor\", NULL \"Zona\", 'N' \"Pedido\", NULL \"FechaEntrega\", A.\"DocDueDate\" \"FechaVencimiento\", 0 \"ListaPrecios\", A.\"Comments\" \"Comentario\", " +
                       "'' \"AlianzaComercial\", '' \"AlianzaComercialFolio\", {2} \"Parametro1\", {3} \"Parametro3\", {4} \"Parametro4\", {5} \"Parametro5\", {6} \"Parametro6\", {7} \"Parametro7\", {8} \"Parametro8\", " +
                       "{9} \"Parametro9\", {10} \"Parametro10\", {11} \"Parametro11\", {12} \"Parametro12\", {13} \"Parametro13\", {14} \"Parametro14\", {15} \"Parametro15\", {16} \"Parametro16\", {17} \"Parametro17\", " +
                       "{18} \"Parametro18\", {19} \"Parametro19\", {20} \"Parametro20\", {21} \"Parametro21\", {22} \"Parametro22\", {23} \"Parametro23\", {24} \"RepresentanteVentas1\", {25} \"RepresentanteVentas2\", " +
                       "{26} \"RepresentanteVentas3\", {27} \"RepresentanteVentas4\", {28} \"RepresentanteVentas5\", 'N' \"FacturaReserva\", 0 \"CantidadCombo\", 0 \"PrecioCombo\", A.\"Instance\" \"Instancia\", D.\"CntctCode\" \"Contacto\", A.\"U_RENMEZO_01RETAILONE\" \"CreadoPorR1\", " +
                       FuncionEsNulo + "(V.U_RENMEZO_SUCURSAL, 'N/A') \"SucursalR1\" FROM " +
                       (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones ? "\"OQUT\"" :
                        (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos ? "\"ORDR\"" : "\"ORDN\"")) + " A LEFT JOIN \"" +
                       (oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Pedidos || oTipo == GardaLor.RENMEZO_SW_RetailOne.eTipoBusquedaCentralizada.Cotizaciones ?
                       "@RENMEZO_01VENTA" : "@RENMEZO_01DEVOLUCION") + "\" V ON (A.\"NumAtCard\" = V.\"Name\") JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") LEFT JOIN \"OSLP\" C ON (A.\"SlpCode\" = C.\"SlpCode\") LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") WHERE A.\"DocNum\" = {29}";
            }
            catch (Exception ex)
            {
                // Reached when building the text throws, for example from the engine lookup behind
                // FuncionEsNulo. The error is logged and "" is returned, so callers must treat an
                // empty string as no query.
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Reads the payment form and method fields of ODPI rows where the column named by {0}
        /// equals the quoted text {1}. {0} is placed inside double quotes as an identifier, so it
        /// must be a bare column name.
        /// </summary>
        public static string RegresarConsulta4700014()
        {
            try
            {
                return "SELECT A.\"DocEntry\" \"DocEntry\", A.U_RENMEZO_02FORMAPAGO \"FormaPago\", A.U_RENMEZO_02METODOPAGO \"MetodoPago\" FROM ODPI A WHERE A.\"{0}\" = '{1}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Counts control-table rows holding folio {0}. COUNT gives 0, not null or an empty result,
        /// when the folio is absent, so the value can be read directly as a number.
        /// </summary>
        public static string RegresarConsulta3900149()
        {
            return "SELECT  COUNT(A.U_RENMEZO_FOLIO) \"Contar\" " +
                     "FROM    \"@RENMEZO_01CONTROLFOLIO\" A " +
                     "WHERE   A.U_RENMEZO_FOLIO = '{0}' ";
        }

        /// <summary>
        /// Counts OWTQ documents with retail folio {0} whose DocStatus is anything but 'O'. For
        /// example, two closed requests with that folio give 2.
        /// </summary>
        public static string RegresarConsulta3900150()
        {
            return "SELECT  COUNT(A.\"DocNum\") \"Contar\" " +
                     "FROM    OWTQ A " +
                     "WHERE   A.U_RENMEZO_01FOLIORETAIL1 = '{0}' " +
                     "        AND A.\"DocStatus\" <> 'O' ";
        }

        /// <summary>
        /// Same count as RegresarConsulta3900152 but skips rows with TIPO 'O'. In SQL a null TIPO
        /// also fails the &lt;&gt; test, so those rows are not counted either.
        /// </summary>
        public static string RegresarConsulta3900151()
        {
            return "SELECT  COUNT(A.U_RENMEZO_FOLIO) \"Contar\" " +
                     "FROM    \"@RENMEZO_01TRASPASO\" A " +
                     "WHERE   A.U_RENMEZO_FOLIO = '{0}' " +
                     "        AND A.U_RENMEZO_TIPO <> 'O' ";
        }

        /// <summary>
        /// Counts every transfer-table row with folio {0}, whatever its TIPO.
        /// </summary>
        public static string RegresarConsulta3900152()
        {
            return "SELECT  COUNT(A.U_RENMEZO_FOLIO) \"Contar\" " +
                     "FROM    \"@RENMEZO_01TRASPASO\" A " +
                     "WHERE   A.U_RENMEZO_FOLIO = '{0}' ";
        }

        /// <summary>
        /// Counts WTR1 lines of transfers whose base document is an OWTQ carrying folio {0}. The
        /// count is per line, so one transfer of three lines based on that request gives 3. Several
        /// transfer-table rows with the same folio multiply the count through the join.
        /// </summary>
        public static string RegresarConsulta3900153()
        {
            return "SELECT  COUNT(B.\"BaseEntry\") \"Contar\" " +
                    "FROM    OWTR A " +
                    "JOIN    WTR1 B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                    "JOIN    OWTQ C ON (B.\"BaseEntry\" = C.\"DocEntry\") " +
                    "JOIN    \"@RENMEZO_01TRASPASO\" D ON (C.U_RENMEZO_01FOLIORETAIL1 = D.U_RENMEZO_FOLIO) " +
                    "WHERE   D.\"U_RENMEZO_FOLIO\" = '{0}' ";
        }

        /// <summary>
        /// Counts ODLN documents whose NumAtCard equals {0}, open or closed.
        /// RegresarConsulta3900155 narrows this to DocStatus 'O'.
        /// </summary>
        public static string RegresarConsulta3900154()
        {
            return "SELECT COUNT(A.\"DocEntry\") \"Contar\" " +
                    "FROM   ODLN A " +
                    "WHERE  A.\"NumAtCard\" = '{0}' ";
        }

        public static string RegresarConsulta3900155()
        {
            return "SELECT COUNT(A.\"DocEntry\") \"Contar\" " +
                    "FROM   ODLN A " +
                    "WHERE  A.\"NumAtCard\" = '{0}'" +
                    "        AND A.\"DocStatus\" = 'O' ";
        }

        /// <summary>
        /// Returns the tip folio of sale {0}, or '' when the column is null. If no row has that
        /// Name, the result set is empty rather than ''.
        /// </summary>
        public static string RegresarConsulta3900156()
        {
            return "SELECT  " + FuncionEsNulo + "(A.U_RENMEZO_FOLIOPROPINA,'') \"FolioPropina\" " +
                     "FROM    \"@RENMEZO_01VENTAPROPINA\" A " +
                     "WHERE   A.\"Name\" = '{0}' ";
        }

        /// <summary>
        /// Counts sale rows named {0}, so 0 means no sale row has that Name.
        /// </summary>
        public static string RegresarConsulta3900157()
        {
            return "SELECT  COUNT(A.\"Name\") \"Contar\" " +
                     "FROM    \"@RENMEZO_01VENTA\" A " +
                     "WHERE   A.\"Name\" = '{0}' ";
        }

        /// <summary>
        /// Reads the tip amount, percentage, folio and payment-form code of sale {0}. Each column
        /// replaces null with 0 or '', so none comes back null when the row exists.
        /// </summary>
        public static string RegresarConsulta3900158()
        {
            return "SELECT " + FuncionEsNulo + "(A.U_RENMEZO_MONTOPROPINA,0) \"Monto\", " +
                     "       " + FuncionEsNulo + "(A.U_RENMEZO_PORCENPROPINA,0) \"Porcentaje\", " +
                     "       " + FuncionEsNulo + "(A.U_RENMEZO_FOLIOPROPINA,'') \"FolioPropina\", " +
                     "       " + FuncionEsNulo + "(A.U_RENMEZO_CODIGOFP,'') \"FormaPago\" " +
                     "FROM   \"@RENMEZO_01VENTAPROPINA\" A " +
                     "WHERE  A.\"Name\" = '{0}' ";
        }

        /// <summary>
        /// Counts delivery lines of documents with NumAtCard {0} whose Quantity differs from
        /// OpenQty, meaning lines already partly or fully processed. A line of 5 with 5 open is
        /// skipped; a line of 5 with 3 open is counted.
        /// </summary>
        public static string RegresarConsulta3900159()
        {
            return "SELECT  COUNT(A.\"LineNum\") \"Contar\" " +
                     "FROM    DLN1 A " +
                     "JOIN    ODLN B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
                     "WHERE   B.\"NumAtCard\" = '{0}' " +
                     "        AND A.\"Quantity\" <> A.\"OpenQty\" ";
        }

        /// <summary>
        /// Sets U_RENMEZO_TOKEN to {0} on the row with Code {1}. No row changes if that Code is
        /// absent.
        /// </summary>
        public static string RegresarConsulta4100005()
        {
            return "UPDATE \"@RENMEZO_01ESTTOKENRPM\" SET U_RENMEZO_TOKEN = '{0}' WHERE \"Code\" = '{1}' ";
        }

        /// <summary>
        /// Cantidad de folios de destino (notas) cuya última transferencia ya fue completada por una sucursal distinta a {1}; {0} es la lista de folios ya entrecomillados
        /// </summary>
        public static string RegresarConsulta4000005()
        {
            try
            {
                // A null destination is turned into '' before the comparison, so rows without a
                // destination are counted whenever {1} is not empty. Without that replacement,
                // those rows would drop out of the <> test.
                return "SELECT  COUNT(A.\"Name\") \"TotalFoliosDestino\" " +
                         "FROM    \"@RENMEZO_01TRANSFDOCUDOM\" A " +
                         "WHERE   A.U_RENMEZO_FOLIODOC IN ({0}) " +
                         "        AND A.U_RENMEZO_ULTIMATRANSFER = 'Y' " +
                         "        AND A.U_RENMEZO_TRANSFCOMPL = 'Y' " +
                         "        AND " + FuncionEsNulo + "(A.U_RENMEZO_SUCDESTINO, '') <> '{1}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Actualiza la sucursal anterior y la sucursal destino de la nota de domicilio transferida
        /// </summary>
        public static string RegresarSentenciaUpdate4000006()
        {
            try
            {
                // {0} is the sale Name in the WHERE clause, while {1} and {2} are the values being
                // set, so the placeholder order differs from the column order.
                return "UPDATE  \"@RENMEZO_01VENTA\" " +
                         "SET     U_RENMEZO_SUCURSALANTER = '{1}', " +
                         "        U_RENMEZO_SUCURSALDESTIN = '{2}' " +
                         "WHERE   \"Name\" = '{0}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Siguiente folio (Code) disponible de las notificaciones de documentos a domicilio
        /// </summary>
        public static string RegresarConsulta4000007()
        {
            try
            {
                // The Code text is cast to an integer before MAX, so codes '7' and '12' give 13
                // rather than the text maximum '7' plus one. On an empty table MAX is null, the
                // null function turns it into 0, and the result is 1. Every Code must be integer
                // text for the cast to succeed.
                return "SELECT  " + FuncionEsNulo + "(MAX(CAST(A.\"Code\" AS INT)), 0) + 1 \"Folio\" " +
                         "FROM    \"@RENMEZO_01NOTIFIDOMICIL\" A ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Inserta la notificación de la nota de domicilio transferida para la sucursal del campo {2} con la acción {3}
        /// </summary>
        public static string RegresarConsulta4000008()
        {
            try
            {
                // Copies from sale {1}. {0} becomes both Code and Name, {2} is spliced unquoted as
                // the sale column that supplies the notified branch, and {3} is the quoted action.
                // If sale {1} does not exist, the SELECT is empty and nothing is inserted.
                return "INSERT INTO \"@RENMEZO_01NOTIFIDOMICIL\" (\"Code\", \"Name\", U_RENMEZO_FOLIO, U_RENMEZO_SUCURSALNOTIFI, U_RENMEZO_SUCURSALDEST, U_RENMEZO_ACCION) " +
                         "SELECT  '{0}', '{0}', A.\"Name\", A.{2}, A.U_RENMEZO_SUCURSALDESTIN, '{3}' " +
                         "FROM    \"@RENMEZO_01VENTA\" A " +
                         "WHERE   A.\"Name\" = '{1}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Sucursal que tiene actualmente la nota de domicilio (destino de la última transferencia o sucursal de creación)
        /// </summary>
        public static string RegresarConsulta4000009()
        {
            try
            {
                // An empty or null destination falls back to the creation branch. For example,
                // SUCURSAL 'S1' with a null destination gives 'S1', and with destination 'S2'
                // gives 'S2'.
                return "SELECT  CASE WHEN " + FuncionEsNulo + "(A.U_RENMEZO_SUCURSALDESTIN, '') = '' THEN A.U_RENMEZO_SUCURSAL ELSE A.U_RENMEZO_SUCURSALDESTIN END \"Sucursal\" " +
                         "FROM    \"@RENMEZO_01VENTA\" A " +
                         "WHERE   A.\"Name\" = '{0}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Saldo de un certificado de regalo
        /// </summary>
        public static string RegresarConsulta4000016()
        {
            try
            {
                // A certificate with a null balance reports 0. An unknown certificate returns no
                // row, which callers must tell apart from a zero balance.
                return "SELECT  A.U_RENMEZO_CERTIFICADO \"Certificado\", " +
                         "        " + FuncionEsNulo + "(A.U_RENMEZO_SALDO, 0) \"Saldo\" " +
                         "FROM    \"@RENMEZO_01CERTIREGALO\" A " +
                         "WHERE   A.U_RENMEZO_CERTIFICADO = '{0}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Inserta el registro de la transferencia de la nota de domicilio
        /// </summary>
        public static string RegresarConsulta40000010()
        {
            try
            {
                // All twelve values are wrapped in single quotes, so dates, times and the 'Y'/'N'
                // flags are passed as text. {10} and {11} fill the completed and latest-transfer
                // flags that RegresarConsulta4000005 filters on.
                return "INSERT INTO \"@RENMEZO_01TRANSFDOCUDOM\" (\"Code\", \"Name\", U_RENMEZO_FOLIODOC, U_RENMEZO_FECHA, U_RENMEZO_HORA, U_RENMEZO_HORACADENA, " +
                         "U_RENMEZO_SUCDESTINO, U_RENMEZO_SUCORIGEN, U_RENMEZO_USUARIO, U_RENMEZO_ESTACION, U_RENMEZO_TRANSFCOMPL, U_RENMEZO_ULTIMATRANSFER) " +
                         "VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}') ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Verifica si ya existe la transferencia con el folio dado
        /// </summary>
        public static string RegresarConsulta40000011()
        {
            try
            {
                // COUNT gives 0 when no transfer has Name {0}; the count is returned under the
                // alias Folio.
                return "SELECT  COUNT(A.\"Name\") \"Folio\" " +
                         "FROM    \"@RENMEZO_01TRANSFDOCUDOM\" A " +
                         "WHERE   A.\"Name\" = '{0}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Marca como no vigentes las transferencias anteriores de la nota de domicilio {0} (distintas a la transferencia {1})
        /// </summary>
        public static string RegresarSentenciaUpdate40000012()
        {
            try
            {
                // Leaves the flag of transfer {1} untouched and sets 'N' on every other transfer
                // of document {0}. So if {1} was inserted with 'Y', it becomes the only latest
                // transfer that RegresarConsulta4000005 can count for that document.
                return "UPDATE  \"@RENMEZO_01TRANSFDOCUDOM\" " +
                         "SET     U_RENMEZO_ULTIMATRANSFER = 'N' " +
                         "WHERE   U_RENMEZO_FOLIODOC = '{0}' " +
                         "        AND \"Name\" <> '{1}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Actualiza el folio siguiente de transferencias de documentos a domicilio de la sucursal {1}
        /// </summary>
        public static string RegresarSentenciaUpdate40000014()
        {
            try
            {
                // Only ever raises the stored next folio to {0} + 1. With 10 stored and {0} = 12
                // it becomes 13, with 20 stored it stays 20, and a stored null is read as 0. {0}
                // is unquoted, so it must be a number.
                return "UPDATE  \"@RENMEZO_01SUCURSAL\" " +
                         "SET     U_RENMEZO_FOLIOTRANSFDOM = CASE WHEN " + FuncionEsNulo + "(U_RENMEZO_FOLIOTRANSFDOM, 0) < ({0} + 1) THEN ({0} + 1) ELSE U_RENMEZO_FOLIOTRANSFDOM END " +
                         "WHERE   \"Code\" = '{1}' ";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Stores cashier key {0} on the workstation row with Code {1}.
        /// </summary>
        public static string RegresarSentenciaUpdate40000016()
        {
            return "UPDATE      \"@RENMEZO_01ESTTRABAJO\" " +
                     "SET        \"U_RENMEZO_CLAVECAJERORPM\" = '{0}' " +
                     "WHERE      \"Code\" = '{1}'";
        }

        /// <summary>
        /// Reads the buyer document type kept in PARAMETRO1 of sale {0}.
        /// </summary>
        public static string RegresarConsulta3900160()
        {
            return "SELECT A.U_RENMEZO_PARAMETRO1 \"TipoDocumentoAdquiriente\" " +
                     "FROM   \"@RENMEZO_01VENTA\" A " +
                     "WHERE  A.\"Name\" = '{0}' ";
        }

        /// <summary>
        /// Builds the invoice summary for sale {1}: tax summed over its detail lines, net total,
        /// date as yyyy-mm-dd, invoice series and folio, and buyer data. {0} names the
        /// invoice-table column joined to the sale Name. Any engine other than HANA, including an
        /// undetected one, gets the SQL Server text.
        /// </summary>
        public static string RegresarConsulta3900161()
        {
            if (TipoBD == eTipoBD.Hana)
            {
                // Grouping by every non-summed column gives one row per distinct invoice data
                // combination. The inner joins return nothing when the sale has no detail lines or
                // no invoice row.
                return "SELECT SUM(B.U_RENMEZO_IMPUESTO) \"TotalIGV\", " +
                        "       A.U_RENMEZO_TOTALNETO \"Total\", " +
                        "       TO_NVARCHAR(A.U_RENMEZO_FECHA, 'YYYY-MM-DD') \"Fecha\", " +
                        "       C.U_RENMEZO_PREFIJOFACTURA \"Serie\", " +
                        "       C.U_RENMEZO_FOLIOFACTURA \"Folio\", " +
                        "       IFNULL(C.U_RENMEZO_FOLIOOPER,'') \"FolioOperacion\", " +
                        "       A.U_RENMEZO_PARAMETRO1 \"TipoDocumentoAdquiriente\", " +
                        "       C.U_RENMEZO_RFC \"NumeroDocumentoAdquiriente\" " +
                        "FROM   \"@RENMEZO_01VENTA\" A " +
                        "JOIN   \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01FACTURA\" C ON (C.{0} = A.\"Name\") " +
                        "WHERE  A.\"Name\" = '{1}' " +
                        "GROUP BY A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_FECHA, C.U_RENMEZO_PREFIJOFACTURA,C.U_RENMEZO_FOLIOFACTURA,C.U_RENMEZO_FOLIOOPER,A.U_RENMEZO_PARAMETRO1,C.U_RENMEZO_RFC";
            }
            else
            {
                // CONVERT style 23 yields yyyy-mm-dd, the same shape as the HANA TO_NVARCHAR
                // format, so both variants return identical date text.
                return "SELECT SUM(B.U_RENMEZO_IMPUESTO) \"TotalIGV\", " +
                        "       A.U_RENMEZO_TOTALNETO \"Total\", " +
                        "       CONVERT(CHAR(10), A.U_RENMEZO_FECHA, 23) \"Fecha\", " +
                        "       C.U_RENMEZO_PREFIJOFACTURA \"Serie\", " +
                        "       C.U_RENMEZO_FOLIOFACTURA \"Folio\", " +
                        "       ISNULL(C.U_RENMEZO_FOLIOOPER,'') \"FolioOperacion\", " +
                        "       A.U_RENMEZO_PARAMETRO1 \"TipoDocumentoAdquiriente\", " +
                        "       C.U_RENMEZO_RFC \"NumeroDocumentoAdquiriente\" " +
                        "FROM   \"@RENMEZO_01VENTA\" A " +
                        "JOIN   \"@RENMEZO_01VENTADETALLE\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01FACTURA\" C ON (C.{0} = A.\"Name\") " +
                        "WHERE  A.\"Name\" = '{1}' " +
                        "GROUP BY A.U_RENMEZO_TOTALNETO, A.U_RENMEZO_FECHA, C.U_RENMEZO_PREFIJOFACTURA,C.U_RENMEZO_FOLIOFACTURA,C.U_RENMEZO_FOLIOOPER,A.U_RENMEZO_PARAMETRO1,C.U_RENMEZO_RFC";
            }
        }

        /// <summary>
        /// Credit-note counterpart of RegresarConsulta3900161 for return {0}. Tax is summed over
        /// the return lines and the total is the currency net total. The buyer document type comes
        /// from the original sale found through FOLIOCAJA, so a return whose sale row is missing
        /// gives no row.
        /// </summary>
        public static string RegresarConsulta3900162()
        {
            if (TipoBD == eTipoBD.Hana)
            {
                return "SELECT SUM(B.U_RENMEZO_IMPUESTO) \"TotalIGV\", " +
                        "       A.U_RENMEZO_TOTALNETOMONED \"Total\", " +
                        "       TO_NVARCHAR(A.U_RENMEZO_FECHA, 'YYYY-MM-DD') \"Fecha\", " +
                        "       C.U_RENMEZO_PREFINOTACREDI \"Serie\", " +
                        "       C.U_RENMEZO_FOLIONOTACREDI \"Folio\", " +
                        "       IFNULL(C.U_RENMEZO_FOLIOOPER,'') \"FolioOperacion\", " +
                        "       D.U_RENMEZO_PARAMETRO1 \"TipoDocumentoAdquiriente\", " +
                        "       C.U_RENMEZO_RFC \"NumeroDocumentoAdquiriente\" " +
                        "FROM   \"@RENMEZO_01DEVOLUCION\" A " +
                        "JOIN   \"@RENMEZO_01DEVOLUCIONDET\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01NOTACREDITO\" C ON (C.U_RENMEZO_FOLIODEVOL = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01VENTA\" D ON (D.\"Name\" = A.U_RENMEZO_FOLIOCAJA) " +
                        "WHERE  A.\"Name\" = '{0}' " +
                        "GROUP BY A.U_RENMEZO_TOTALNETOMONED, A.U_RENMEZO_FECHA, C.U_RENMEZO_PREFINOTACREDI,C.U_RENMEZO_FOLIONOTACREDI,C.U_RENMEZO_FOLIOOPER,D.U_RENMEZO_PARAMETRO1,C.U_RENMEZO_RFC";
            }
            else
            {
                return "SELECT SUM(B.U_RENMEZO_IMPUESTO) \"TotalIGV\", " +
                        "       A.U_RENMEZO_TOTALNETOMONED \"Total\", " +
                        "       CONVERT(CHAR(10), A.U_RENMEZO_FECHA, 23) \"Fecha\", " +
                        "       C.U_RENMEZO_PREFINOTACREDI \"Serie\", " +
                        "       C.U_RENMEZO_FOLIONOTACREDI \"Folio\", " +
                        "       ISNULL(C.U_RENMEZO_FOLIOOPER,'') \"FolioOperacion\", " +
                        "       D.U_RENMEZO_PARAMETRO1 \"TipoDocumentoAdquiriente\", " +
                        "       C.U_RENMEZO_RFC \"NumeroDocumentoAdquiriente\" " +
                        "FROM   \"@RENMEZO_01DEVOLUCION\" A " +
                        "JOIN   \"@RENMEZO_01DEVOLUCIONDET\" B ON (B.U_RENMEZO_FOLIO = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01NOTACREDITO\" C ON (C.U_RENMEZO_FOLIODEVOL = A.\"Name\") " +
                        "JOIN   \"@RENMEZO_01VENTA\" D ON (D.\"Name\" = A.U_RENMEZO_FOLIOCAJA) " +
                        "WHERE  A.\"Name\" = '{0}' " +
                        "GROUP BY A.U_RENMEZO_TOTALNETOMONED, A.U_RENMEZO_FECHA, C.U_RENMEZO_PREFINOTACREDI,C.U_RENMEZO_FOLIONOTACREDI,C.U_RENMEZO_FOLIOOPER,D.U_RENMEZO_PARAMETRO1,C.U_RENMEZO_RFC";
            }
        }

        /// <summary>
        /// Reads the company tax ID from OADM as RUC; it takes no placeholders.
        /// </summary>
        public static string RegresarConsulta3900163()
        {
            return "SELECT \"TaxIdNum\" \"RUC\" FROM \"OADM\" ";
        }

        /// <summary>
        /// Lists the attachment lines linked to item {0} through AtcEntry. Because the join is
        /// inner, an item with no attachment entry returns no rows. The tab inside the text is only
        /// whitespace to the database.
        /// </summary>
        public static string RegresarConsulta4100006()
        {
            return "SELECT B.\"FileName\" NombreArchivo,B.\"trgtPath\" RutaArchivo,\tB.\"FileExt\" TipoArchivo, A.\"UserText\" Comentarios FROM \"OITM\" A JOIN \"ATC1\" B ON(A.\"AtcEntry\" = B.\"AbsEntry\") WHERE A.\"ItemCode\" = '{0}' ";
        }

        /// <summary>
        /// Lists every branch with TIPOSUCURSAL 'N' together with its workstation, found through
        /// ESTACIONIMPDOS, and that workstation's warehouse address, found through ALMADIREC. A
        /// branch missing either link is left out by the inner joins.
        /// </summary>
        public static string RegresarConsulta347()
        {
            return "SELECT     S.\"Code\" Codigo, " +
                    "S.\"Name\" Nombre, " +
                    "S.\"U_RENMEZO_REGION\" Region, " +
                    "S.\"U_RENMEZO_TIPOSUCURSAL\" TipoSucursal, " +
                    "S.\"U_RENMEZO_FILIAL\" Filial ," +
                    "S.\"U_RENMEZO_CLIENTEMOS\" ClienteMostrador, " +
                    "S.\"U_RENMEZO_COLOR\" Color, " +
                    "S.\"U_RENMEZO_ALMACRESGUARDO\" AlmacenResguardo, " +
                    "           D.\"Code\" CodigoEstacion, " +
                    "D.\"U_RENMEZO_ALMADIREC\" Almacen, " +
                    "O.\"Street\" Calle, " +
                    "O.\"StreetNo\" NoCalle, " +
                    "O.\"Block\" Colonia, " +
                    "O.\"State\" Estado," +
                    "O.\"City\" Ciudad, " +
                    "O.\"County\" Condado, " +
                    "O.\"Building\" NoInterior, " +
                    "           O.\"ZipCode\" CodigoPostal " +
                    "FROM       \"@RENMEZO_01SUCURSAL\" S " +
                    "JOIN       \"@RENMEZO_01ESTTRABAJO\" D ON (S.\"U_RENMEZO_ESTACIONIMPDOS\" = D.\"Code\") " +
                    "JOIN\t    OWHS O ON (O.\"WhsCode\" = D.\"U_RENMEZO_ALMADIREC\") " +
                    "WHERE      S.\"U_RENMEZO_TIPOSUCURSAL\" = 'N'";
        }

        /// <summary>
        /// Reads SUCURFILPROVE of branch {0} under the alias SUCURSALFILIALPROVEACTIVA. The CR/LF
        /// and leading spaces in the text are only whitespace to the database.
        /// </summary>
        public static string RegresarConsulta4100007()
        {
            try
            {
                return "  SELECT A.U_RENMEZO_SUCURFILPROVE SUCURSALFILIALPROVEACTIVA\r\n" +
                       "                        FROM \"@RENMEZO_01SUCURSAL\" A\r\n" +
                       "                        WHERE A.\"Code\" = '{0}'";
            }
            catch (Exception ex)
            {
                RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Detects the database engine lazily. The first read asks ObtenerTipoBD, and only the
        /// exact, case-sensitive answers "HANA" or "SQL" are cached. Any other answer leaves
        /// NoDefinido, so the lookup is repeated on the next read.
        /// </summary>
        public static eTipoBD TipoBD
        {
            get
            {

                if (oTipoBaseDatos == eTipoBD.NoDefinido)
                {
                    string f = "";
                    // This local string shadows the property name inside the getter, and the out
                    // value is not used.
                    string TipoBD = RENMEZO_SW_RetailOne.ObtenerTipoBD("", false, out f);

                    if (TipoBD == "HANA")
                    {
                        oTipoBaseDatos = eTipoBD.Hana;
                    }
                    else if (TipoBD == "SQL")
                    {
                        oTipoBaseDatos = eTipoBD.SQLServer;
                    }
                    else
                    {
                        oTipoBaseDatos = eTipoBD.NoDefinido;
                    }
                }

                return oTipoBaseDatos;
            }
        }
        /// <summary>
        /// Name of the null-replacement function for the detected engine: HANA gets IFNULL, and SQL
        /// Server or an undetected engine gets ISNULL. Reading it can trigger the TipoBD lookup.
        /// </summary>
        public static string FuncionEsNulo
        {
            get
            {
                if (TipoBD == eTipoBD.Hana)
                {
                    return "IFNULL";
                }
                else
                {
                    return "ISNULL";
                }
            }
        }

        /// <summary>
        /// Cache behind TipoBD. It starts as NoDefinido because the enum has no member with value
        /// 0, the value an unset field would hold.
        /// </summary>
        private static eTipoBD oTipoBaseDatos = eTipoBD.NoDefinido;

        /// <summary>
        /// Shared service instance created with the type. Its name matches the class, so the
        /// GuardarError and ObtenerTipoBD calls here go through this instance.
        /// </summary>
        private static GardaLor.RENMEZO_SW_RetailOne RENMEZO_SW_RetailOne = new GardaLor.RENMEZO_SW_RetailOne();

        /// <summary>
        /// Engine kinds. NoDefinido marks that detection has not yet succeeded.
        /// </summary>
        public enum eTipoBD { SQLServer = 1, Hana = 2, NoDefinido = 3 };
    }

}
