/*
 * Builds SELECT statements as text for invoice installments, stock transfers, purchase orders,
 * customer credit, warehouses, quotes, sales orders and extra-field or configuration settings; no
 * method here runs a query. Several methods pick a dialect from the shared TipoBD setting: the SQL
 * Server branch joins strings with + and uses ISNULL, and the other branch uses || and IFNULL and
 * double-quotes every alias. The returned text keeps composite-format placeholders such as {0} to
 * be filled later, so each method's placeholder numbering is its contract with the caller. On any
 * exception the method logs through RENMEZO_SW_RetailOne.GuardarError and returns an empty string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.OleDb;
using GardaLor;

namespace AltaTix
{
	public static partial class RENMEZO_Cl_ConsultasBD
	{
		/// <summary>
		/// Lists one row per installment of each open invoice whose RetailOne flag is 'Y' and whose
		/// sale record has partial collection set to 'Y'. The sale is matched by its Name against
		/// the invoice's NumAtCard and by the same customer code. INV6 rows join only when their
		/// ObjType is 13.
		/// </summary>
		public static string RegresarConsulta14()
		{
			string sConsulta = "";

			try
			{

				// {0} is compared with the invoice currency. When they match, Total and Saldo use
				// the local-currency columns, and otherwise the foreign ones. For example,
				// InsTotalFC 100 with PaidFC 40 gives Saldo 60. A null or zero DocRate becomes 1.
				// {1} is spliced in front of the empty literal aliased FormaPago, and {2} supplies
				// the MetodoPago expression, so both must form valid SQL in those spots.
				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT V.\"Name\" FolioRetailOne, " +
						" F.\"DocEntry\" DocEntry, F.\"DocNum\" DocNum, " +
						 " (F.\"FolioPref\" + ' - ' + CAST(F.\"FolioNum\" AS NCHAR(15))) FolioFactura, F.\"DocDate\" Fecha, " +
						"F.\"DocTime\" Hora, C.\"DueDate\" FechaVencimiento, CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END Total, " +
						" CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END Saldo, F.\"DocCur\" Moneda, " +
						"CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END TipoCambio, C.\"InstlmntID\" Plazo, " +
						"F.\"Installmnt\" PlazosTotales, F.\"Comments\" Comentarios, F.\"CardCode\" CodigoCliente, F.\"GroupNum\" CondicionPago, " +
						"F.\"TaxDate\" FechaDocumento, F.\"CreateDate\" FechaCreacion, 'FA' TipoDocumento, " +
						" {1}  '' \"FormaPago\",  {2} \"MetodoPago\", F.\"LicTradNum\" RFC " +
						"FROM \"@RENMEZO_01VENTA\" V " +
						"JOIN \"OINV\" F ON (V.\"Name\" = F.\"NumAtCard\" AND V.\"U_RENMEZO_CLIENTE\" = F.\"CardCode\") " +
						"JOIN \"INV6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 13) " +
						"WHERE F.\"DocStatus\" = 'O' " +
						" AND F.\"U_RENMEZO_01RETAILONE\" = 'Y' AND V.\"U_RENMEZO_COBROPARCIAL\" = 'Y'";
				else
					sConsulta = "SELECT V.\"Name\" \"FolioRetailOne\", " +
						" F.\"DocEntry\" \"DocEntry\", F.\"DocNum\" \"DocNum\", " +
						 " (F.\"FolioPref\" || ' - ' || CAST(F.\"FolioNum\" AS NCHAR(15))) \"FolioFactura\", F.\"DocDate\" \"Fecha\", " +
						 "F.\"DocTime\" \"Hora\", C.\"DueDate\" \"FechaVencimiento\", CASE WHEN F.\"DocCur\" = '{0}' THEN C.\"InsTotal\" ELSE C.\"InsTotalFC\" END \"Total\", " +
						" CASE WHEN F.\"DocCur\" = '{0}' THEN (C.\"InsTotal\" - C.\"PaidToDate\") ELSE (C.\"InsTotalFC\" - C.\"PaidFC\") END \"Saldo\", F.\"DocCur\" \"Moneda\", " +
						 "CASE WHEN F.\"DocRate\" IS NULL THEN 1 WHEN F.\"DocRate\" = 0 THEN 1 ELSE F.\"DocRate\" END \"TipoCambio\", C.\"InstlmntID\" \"Plazo\", " +
						 "F.\"Installmnt\" \"PlazosTotales\", F.\"Comments\" \"Comentarios\", F.\"CardCode\" \"CodigoCliente\", F.\"GroupNum\" \"CondicionPago\", " +
						 "F.\"TaxDate\" \"FechaDocumento\", F.\"CreateDate\" \"FechaCreacion\", 'FA' \"TipoDocumento\", " +
						" {1}  '' \"FormaPago\",  {2} \"MetodoPago\", F.\"LicTradNum\" RFC " +
						"FROM \"@RENMEZO_01VENTA\" V " +
						"JOIN \"OINV\" F ON (V.\"Name\" = F.\"NumAtCard\" AND V.\"U_RENMEZO_CLIENTE\" = F.\"CardCode\") " +
						"JOIN \"INV6\" C ON (F.\"DocEntry\" = C.\"DocEntry\" AND C.\"ObjType\" = 13) " +
						"WHERE F.\"DocStatus\" = 'O' " +
						" AND F.\"U_RENMEZO_01RETAILONE\" = 'Y' AND V.\"U_RENMEZO_COBROPARCIAL\" = 'Y'";

				return sConsulta;
			}
			catch (Exception exc)
			{
				// Logs the whole exception text, and the empty return signals that no query was
				// built; every method in this class ends the same way.
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Returns the transfer with folio {0} and TIPO 'S', repeating the header fields on each
		/// detail line ordered by line number. Only instance 1 rows are read, while the Instancia
		/// column holds the highest instance stored for that folio. Both uses of {0} receive the
		/// same value.
		/// </summary>
		public static string RegresarConsulta15()
		{
			string sConsulta = "";

			try
			{

				// The branch join is inner, so a transfer whose branch code has no
				// @RENMEZO_01SUCURSAL row returns nothing. The detail, employee and folio-control
				// joins are left joins, so a header without lines still yields one row with null
				// detail columns. Procesado and Estacion fall back to ''.
				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT T.\"U_RENMEZO_DESTINO\" Destino, (S.\"Code\" + ' - ' + S.\"Name\") Sucursal, T.\"U_RENMEZO_FECHA\" Fecha, " +
						"T.\"U_RENMEZO_COMENTARIO\" Comentarios, T.\"U_RENMEZO_STATUS\" Estado, (E1.\"firstName\" + ' ' + E1.\"lastName\") ResponsableEmbarque, " +
						"(E2.\"firstName\" + ' ' + E2.\"lastName\") Chofer, " +
						"(E3.\"firstName\" + ' ' + E3.\"lastName\") ResponsableDestino, T.\"U_RENMEZO_FECHASALIDA\" FechaSalida, " +
						"T.\"U_RENMEZO_HORASALIDACADE\" HoraSalida, " +
						"(SELECT MAX(A.\"U_RENMEZO_INSTANCIA\") FROM \"@RENMEZO_01TRASPASO\" A WHERE A.\"U_RENMEZO_FOLIO\" = '{0}') Instancia, D.\"U_RENMEZO_NUMEROARTICULO\" Articulo, " +
						"D.\"U_RENMEZO_CODIGOBARRAS\" CodigoBarras, D.\"U_RENMEZO_DESCRIPCION\" Descripcion, D.\"U_RENMEZO_CANTIDADAB\" CantidadAbierta, " +
						"D.\"U_RENMEZO_CANTIDADSINONI\" CantidadSinonimo, D.\"U_RENMEZO_PRECIO\" Precio, D.\"U_RENMEZO_MONEDA\" Moneda, " +
						"D.\"U_RENMEZO_TIPOCAMBIO\" TipoCambio, D.\"U_RENMEZO_NUMPARTIDA\" NumeroPartida, D.\"U_RENMEZO_SINONIMO\" Sinonimo, " +
						"ISNULL(C.\"U_RENMEZO_PROCESADO\", '') Procesado, ISNULL(C.\"U_RENMEZO_ESTACION\", '') Estacion " +
						"FROM \"@RENMEZO_01TRASPASO\" T LEFT JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\" " +
						"AND T.\"U_RENMEZO_INSTANCIA\" = D.\"U_RENMEZO_INSTANCIA\") " +
						"INNER JOIN \"@RENMEZO_01SUCURSAL\" S ON (T.\"U_RENMEZO_SUCURSAL\" = S.\"Code\") " +
						"LEFT JOIN \"OHEM\" E1 ON (T.\"U_RENMEZO_RESPEMBARQUE\" = E1.\"empID\") " +
						"LEFT JOIN \"OHEM\" E2 ON (T.\"U_RENMEZO_CHOFER\" = E2.\"empID\") " +
						"LEFT JOIN \"OHEM\" E3 ON (T.\"U_RENMEZO_RESPDESTINO\" = E3.\"empID\") " +
						"LEFT JOIN \"@RENMEZO_01CONTROLFOLIO\" C ON (T.\"U_RENMEZO_FOLIO\" = C.\"U_RENMEZO_FOLIO\" AND C.\"U_RENMEZO_TIPO\" = 'F') " +
						"WHERE T.\"U_RENMEZO_FOLIO\" = '{0}' AND T.\"U_RENMEZO_TIPO\" = 'S' " +
						"AND T.\"U_RENMEZO_INSTANCIA\" = 1 " +
						"ORDER BY D.\"U_RENMEZO_NUMPARTIDA\"";
				else
					sConsulta = "SELECT T.\"U_RENMEZO_DESTINO\" \"Destino\", (S.\"Code\" || ' - ' || S.\"Name\") \"Sucursal\", " +
						"T.\"U_RENMEZO_FECHA\" \"Fecha\", T.\"U_RENMEZO_COMENTARIO\" \"Comentarios\", T.\"U_RENMEZO_STATUS\" \"Estado\", " +
						"(E1.\"firstName\" || ' ' ||  E1.\"lastName\") \"ResponsableEmbarque\", " +
						"(E2.\"firstName\" || ' ' ||  E2.\"lastName\") \"Chofer\", " +
						"(E3.\"firstName\" || ' ' ||  E3.\"lastName\") \"ResponsableDestino\", T.\"U_RENMEZO_FECHASALIDA\" \"FechaSalida\", " +
						"T.\"U_RENMEZO_HORASALIDACADE\" \"HoraSalida\", " +
						"(SELECT MAX(A.\"U_RENMEZO_INSTANCIA\") FROM \"@RENMEZO_01TRASPASO\" A WHERE A.\"U_RENMEZO_FOLIO\" = '{0}') \"Instancia\", D.\"U_RENMEZO_NUMEROARTICULO\" \"Articulo\", " +
						"D.\"U_RENMEZO_CODIGOBARRAS\" \"CodigoBarras\", D.\"U_RENMEZO_DESCRIPCION\" \"Descripcion\", D.\"U_RENMEZO_CANTIDADAB\" \"CantidadAbierta\", " +
						"D.\"U_RENMEZO_CANTIDADSINONI\" \"CantidadSinonimo\", D.\"U_RENMEZO_PRECIO\" \"Precio\", D.\"U_RENMEZO_MONEDA\" \"Moneda\", " +
						"D.\"U_RENMEZO_TIPOCAMBIO\" \"TipoCambio\", D.\"U_RENMEZO_NUMPARTIDA\" \"NumeroPartida\", D.\"U_RENMEZO_SINONIMO\" \"Sinonimo\", " +
						"IFNULL(C.\"U_RENMEZO_PROCESADO\", '') \"Procesado\", IFNULL(C.\"U_RENMEZO_ESTACION\", '') \"Estacion\" " +
						"FROM \"@RENMEZO_01TRASPASO\" T LEFT JOIN \"@RENMEZO_01TRASPASODET\" D ON (T.\"U_RENMEZO_FOLIO\" = D.\"U_RENMEZO_FOLIO\" " +
						"AND T.\"U_RENMEZO_INSTANCIA\" = D.\"U_RENMEZO_INSTANCIA\") " +
						"INNER JOIN \"@RENMEZO_01SUCURSAL\" S ON (T.\"U_RENMEZO_SUCURSAL\" = S.\"Code\") " +
						"LEFT JOIN \"OHEM\" E1 ON (T.\"U_RENMEZO_RESPEMBARQUE\" = E1.\"empID\") " +
						"LEFT JOIN \"OHEM\" E2 ON (T.\"U_RENMEZO_CHOFER\" = E2.\"empID\") " +
						"LEFT JOIN \"OHEM\" E3 ON (T.\"U_RENMEZO_RESPDESTINO\" = E3.\"empID\") " +
						"LEFT JOIN \"@RENMEZO_01CONTROLFOLIO\" C ON (T.\"U_RENMEZO_FOLIO\" = C.\"U_RENMEZO_FOLIO\" AND C.\"U_RENMEZO_TIPO\" = 'F') " +
						"WHERE T.\"U_RENMEZO_FOLIO\" = '{0}' AND T.\"U_RENMEZO_TIPO\" = 'S' " +
						"AND T.\"U_RENMEZO_INSTANCIA\" = 1 " +
						"ORDER BY D.\"U_RENMEZO_NUMPARTIDA\"";
				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Returns the open lines of the open purchase order whose DocNum replaces {0}; the value
		/// is inserted without quotes, so it must be numeric text.
		/// </summary>
		public static string RegresarConsulta16()
		{
			string sConsulta = "";

			try
			{

				// The rate expression maps 0 to 1 through the CASE and a null rate to 1 through
				// ISNULL or IFNULL, so 0, null and 1 all give TipoCambio 1 while 17.5 stays 17.5.
				// Inner joins to OSLP and OITM drop lines whose buyer or item is not found. Rows
				// come ordered by DocEntry, then LineNum.
				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT A.\"LineNum\" NumeroPartida, A.\"ItemCode\" NumeroArticulo, A.\"OpenQty\" CantidadAbierta, A.\"Price\" Costo, " +
						"B.\"DocDate\" Fecha, A.\"WhsCode\" Almacen, A.\"Currency\" Moneda, B.\"DocEntry\" Documento, " +
						"ISNULL(CASE A.\"Rate\" WHEN 0 THEN 1 ELSE A.\"Rate\" END,1) TipoCambio, C.\"SlpCode\" EmpleadoCompras, " +
						"B.\"DocDueDate\" FechaEntrega, B.\"Comments\" Comentarios, D.\"TreeType\" TipoArbol " +
						"FROM \"POR1\" A JOIN \"OPOR\" B ON (A.\"DocEntry\" = B.\"DocEntry\") JOIN \"OSLP\" C ON (B.\"SlpCode\" = C.\"SlpCode\") " +
						"JOIN \"OITM\" D ON (A.\"ItemCode\" = D.\"ItemCode\") " +
						"WHERE A.\"LineStatus\" = 'O' AND B.\"DocStatus\" = 'O' AND B.\"DocNum\" = {0} ORDER BY B.\"DocEntry\", A.\"LineNum\"";
				else
					sConsulta = "SELECT A.\"LineNum\" \"NumeroPartida\", A.\"ItemCode\" \"NumeroArticulo\", A.\"OpenQty\" \"CantidadAbierta\", A.\"Price\" \"Costo\", " +
						"B.\"DocDate\" \"Fecha\", A.\"WhsCode\" \"Almacen\", A.\"Currency\" \"Moneda\", B.\"DocEntry\" \"Documento\", " +
						"IFNULL(CASE A.\"Rate\" WHEN 0 THEN 1 ELSE A.\"Rate\" END,1) \"TipoCambio\", C.\"SlpCode\" \"EmpleadoCompras\", " +
						"B.\"DocDueDate\" \"FechaEntrega\", B.\"Comments\" \"Comentarios\", D.\"TreeType\" \"TipoArbol\" " +
						"FROM \"POR1\" A JOIN \"OPOR\" B ON (A.\"DocEntry\" = B.\"DocEntry\") JOIN \"OSLP\" C ON (B.\"SlpCode\" = C.\"SlpCode\") " +
						"JOIN \"OITM\" D ON (A.\"ItemCode\" = D.\"ItemCode\") " +
						"WHERE A.\"LineStatus\" = 'O' AND B.\"DocStatus\" = 'O' AND B.\"DocNum\" = {0} ORDER BY B.\"DocEntry\", A.\"LineNum\"";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Reads one customer's balance and credit line with no dialect branch. FuncionEsNulo is
		/// written as the name of the null-replacing function, so its value must match the active
		/// database. {2} is the card code inside quotes. {0} and {1} sit right after the Saldo and
		/// CreditoDisponible expressions, before their aliases.
		/// </summary>
		public static string RegresarConsulta17()
		{
			string sConsulta = "";

			try
			{

				// The left join to ODPI adds one row per matching down payment, and the GROUP BY
				// over the customer's columns folds them back to one row; no ODPI column is
				// selected. CreditoDisponible subtracts only Balance, unlike RegresarConsulta278,
				// and works on the raw columns.
				sConsulta = "SELECT " + FuncionEsNulo + "(A.\"Balance\", 0) {0}  \"Saldo\", " +
					FuncionEsNulo + "(A.\"CreditLine\", 0) \"LimiteCredito\", (A.\"CreditLine\" - A.\"Balance\") {1} \"CreditoDisponible\" " +
					"FROM OCRD A LEFT JOIN ODPI B ON (A.\"CardCode\" = B.\"CardCode\" AND B.\"DocStatus\" = 'C' AND B.\"DpmStatus\" = 'O') " +
					"WHERE A.\"CardCode\" = '{2}' " +
					"GROUP BY A.\"Balance\", A.\"OrdersBal\", A.\"DNotesBal\", A.\"CreditLine\"";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Returns balance, credit line and available credit for the card code in {0}. Available
		/// credit also subtracts Dnotesbal: a credit line of 10000, balance 3000 and Dnotesbal 500
		/// give 6500.
		/// </summary>
		public static string RegresarConsulta278()
		{
			string sConsulta = "";

			try
			{

				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT A.\"Balance\" Saldo, ISNULL(A.\"CreditLine\",0) LimiteCredito, " +
						"(A.\"CreditLine\" - A.\"Balance\" - A.\"Dnotesbal\") CreditoDisponible " +
						"FROM \"OCRD\" A WHERE A.\"CardCode\" = '{0}'";
				else
					sConsulta = "SELECT A.\"Balance\" \"Saldo\", IFNULL(A.\"CreditLine\",0) \"LimiteCredito\", " +
						"(A.\"CreditLine\" - A.\"Balance\" - A.\"Dnotesbal\") \"CreditoDisponible\" " +
						"FROM \"OCRD\" A WHERE A.\"CardCode\" = '{0}'";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Lists the warehouses for branch {0} that are not drop-ship and are listed for that
		/// branch with ACTIVO 'N' and SALIDAEXT 'Y'. It also excludes any warehouse active for any
		/// branch, the configured transfer warehouse and any branch's receiving warehouse.
		/// </summary>
		public static string RegresarConsulta18()
		{
			string sConsulta = "";

			try
			{

				// Nulls in the NOT IN subqueries are turned into '' because a single NULL in a NOT
				// IN list makes the test unknown for every row, which would empty the result.
				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT A.\"WhsCode\" \"Codigo\", A.\"WhsName\" \"Nombre\" FROM \"OWHS\" A " +
						"WHERE A.\"DropShip\" = 'N' " +
						"AND A.\"WhsCode\" NOT IN (SELECT ISNULL(B.\"U_RENMEZO_CODIGOALMACEN\",'') FROM \"@RENMEZO_01SUCURSALALMA\" B WHERE B.\"U_RENMEZO_ACTIVO\" = 'Y') " +
						"AND A.\"WhsCode\" NOT IN (SELECT ISNULL(B.\"U_RENMEZO_ALMACENTRASPAS\",'') FROM \"@RENMEZO_01CONFIGURACION\" B) " +
						"AND A.\"WhsCode\" NOT IN (SELECT ISNULL(B.\"U_RENMEZO_ALMARECETRASBO\",'') FROM \"@RENMEZO_01SUCURSAL\" B) " +
						"AND A.\"WhsCode\" IN (SELECT ISNULL(B.\"U_RENMEZO_CODIGOALMACEN\",'') FROM \"@RENMEZO_01SUCURSALALMA\" B " +
						"WHERE B.\"U_RENMEZO_ACTIVO\" = 'N' AND B.\"U_RENMEZO_SALIDAEXT\" = 'Y' " +
						"AND B.\"Code\" = '{0}') ";
				else
					sConsulta = "SELECT A.\"WhsCode\" \"Codigo\", A.\"WhsName\" \"Nombre\" FROM \"OWHS\" A " +
						"WHERE A.\"DropShip\" = 'N' " +
						"AND A.\"WhsCode\" NOT IN (SELECT IFNULL(B.\"U_RENMEZO_CODIGOALMACEN\",'') FROM \"@RENMEZO_01SUCURSALALMA\" B WHERE B.\"U_RENMEZO_ACTIVO\" = 'Y') " +
						"AND A.\"WhsCode\" NOT IN (SELECT IFNULL(B.\"U_RENMEZO_ALMACENTRASPAS\",'') FROM \"@RENMEZO_01CONFIGURACION\" B) " +
						"AND A.\"WhsCode\" NOT IN (SELECT IFNULL(B.\"U_RENMEZO_ALMARECETRASBO\",'') FROM \"@RENMEZO_01SUCURSAL\" B) " +
						"AND A.\"WhsCode\" IN (SELECT IFNULL(B.\"U_RENMEZO_CODIGOALMACEN\",'') FROM \"@RENMEZO_01SUCURSALALMA\" B " +
						"WHERE B.\"U_RENMEZO_ACTIVO\" = 'N' AND B.\"U_RENMEZO_SALIDAEXT\" = 'Y' " +
						"AND B.\"Code\" = '{0}') ";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Builds the list of open quotes whose RetailOne flag is 'N', with the translated
		/// document-type label embedded as a literal. A null label becomes empty, and each single
		/// quote is doubled so the label stays one SQL string; for example, O'Brien becomes
		/// 'O''Brien'. Only standard syntax and quoted aliases appear, so one text serves both
		/// databases.
		/// </summary>
		public static string RegresarConsulta19(string sTraduccionCotizacion)
		{
			try
			{
				// A quote passes only if none of its lines has OpenQty different from Quantity and
				// none is closed. The QUT1 join repeats the quote once per open line, and DISTINCT
				// folds those rows back together. Inside both subqueries the alias D names QUT1,
				// not the outer OCPR contact. {0} and {1} are appended before ORDER BY for further
				// conditions.
				return "SELECT DISTINCT '" + (sTraduccionCotizacion ?? "").Replace("'", "''") + "' \"TipoDocumento\", A.\"NumAtCard\" \"Folio\", A.\"DocNum\" \"NumeroSBO\", " +
					"A.\"DocDate\" \"Fecha\", A.\"DocTime\" \"Hora\", A.\"Comments\" \"Comentarios\", B.\"CardName\" \"Cliente\", A.\"DocCur\" \"Moneda\", " +
					"A.\"DocTotal\" \"Total\", A.\"DocStatus\" \"Estatus\", 'CO' \"Tipo\", D.\"Name\" \"Contacto\" FROM \"OQUT\" A JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") " +
					"JOIN \"QUT1\" C ON (C.\"DocEntry\" = A.\"DocEntry\") LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
					"WHERE A.\"U_RENMEZO_01RETAILONE\" = 'N' AND A.\"DocStatus\" = 'O' " +
					"AND C.\"LineStatus\" = 'O' " +
					"AND (SELECT COUNT(D.\"DocEntry\") FROM \"QUT1\" D WHERE D.\"DocEntry\" = A.\"DocEntry\" AND D.\"OpenQty\" <> D.\"Quantity\") = 0 " +
					"AND A.\"DocEntry\" NOT IN (SELECT DISTINCT D.\"DocEntry\" FROM \"QUT1\" D WHERE D.\"LineStatus\" = 'C') " +
					"{0} {1} ORDER BY A.\"DocDate\", A.\"DocTime\"";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Reads the activation flag, mapped field and code of the extra-field rows whose Code is
		/// 1, 9, 10, 11, 12 or 13.
		/// </summary>
		public static string RegresarConsulta20()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" ,A.\"Code\" \"Codigo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Code\" IN(1,9,10,11,12,13)";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Reads the activation flag and mapped field of the extra-field rows named
		/// VENTAENCABEZADO003. RegresarConsulta22 through RegresarConsulta28 repeat this query for
		/// the names VENTAENCABEZADO004 to VENTAENCABEZADO010, one name per method.
		/// </summary>
		public static string RegresarConsulta21()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO003'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta22()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO004'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta23()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO005'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta24()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO006'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta25()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO007'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta26()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO008'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		public static string RegresarConsulta27()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO009'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// This is the last fixed-name lookup; RegresarConsulta4700003 reads the same two columns
		/// for a name supplied through {0}.
		/// </summary>
		public static string RegresarConsulta28()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" " +
					"FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = 'VENTAENCABEZADO010'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Loads one quote by DocNum {29} as a sale header, filling sales-only columns with
		/// constants such as 'N' for Factura and Pedido and NULL for Repartidor and Zona. {0} is a
		/// column name placed inside double quotes for Identificador, and {1} is the currency used
		/// when DocCur is null. The text has 30 placeholders, {0} to {29}, so the caller's argument
		/// list must match that count and order.
		/// </summary>
		public static string RegresarConsulta29()
		{
			string sConsulta = "";

			try
			{

				// Placeholder numbers are offset from the alias numbers: {2} feeds Parametro1,
				// there is no Parametro2, and from Parametro3 to Parametro23 each ParametroN takes
				// {N}. {24} to {28} feed RepresentanteVentas1 to RepresentanteVentas5. DocRate 0
				// becomes 1 and a null group becomes -1. Status 'O' maps to 'A', and any other
				// status maps to 'C'. Salesperson and contact are left joins, so a quote without
				// them still returns a row.
				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT B.\"CardName\" Nombre, A.\"{0}\" Identificador, ISNULL(B.\"GroupCode\", -1) Grupo, A.\"CardCode\" Cliente, " +
						"A.\"DocNum\" DocumentoSBO, A.\"DocEntry\" DocEntry, A.\"SlpCode\" CodigoVendedor, " +
						"ISNULL(C.\"SlpName\", '') NombreVendedor, ISNULL(A.\"DiscPrcnt\", 0) DescuentoPorcentaje, ISNULL(A.\"DocCur\", '{1}') Moneda, " +
						"CASE A.\"DocRate\" WHEN 0 THEN 1 ELSE A.\"DocRate\" END TipoCambio, CASE A.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END Estatus, " +
						"'N' Factura, NULL Repartidor, NULL Zona, 'N' Pedido, NULL FechaEntrega, A.\"DocDueDate\" FechaVencimiento, 0 ListaPrecios, A.\"Comments\" Comentario, " +
						"'' AlianzaComercial, '' AlianzaComercialFolio, {2} Parametro1, {3} Parametro3, {4} Parametro4, {5} Parametro5, {6} Parametro6, {7} Parametro7, " +
						"{8} Parametro8, {9} Parametro9, {10} Parametro10, {11} Parametro11, {12} Parametro12, {13} Parametro13, {14} Parametro14, {15} Parametro15, " +
						"{16} Parametro16, {17} Parametro17, {18} Parametro18, {19} Parametro19, {20} Parametro20, {21} Parametro21, {22} Parametro22, {23} Parametro23, " +
						"{24} RepresentanteVentas1, {25} RepresentanteVentas2, {26} RepresentanteVentas3, {27} RepresentanteVentas4, {28} RepresentanteVentas5, " +
						"'N' FacturaReserva, 0 CantidadCombo, 0 PrecioCombo, A.\"Instance\" Instancia, D.\"CntctCode\" Contacto " +
						"FROM \"OQUT\" A JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") LEFT JOIN \"OSLP\" C ON (A.\"SlpCode\" = C.\"SlpCode\") " +
						"LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
						"WHERE A.\"DocNum\" = {29}";
				else
					sConsulta = "SELECT B.\"CardName\" \"Nombre\", A.\"{0}\" \"Identificador\", IFNULL(B.\"GroupCode\", -1) \"Grupo\", A.\"CardCode\" \"Cliente\", " +
						"A.\"DocNum\" \"DocumentoSBO\", A.\"DocEntry\" \"DocEntry\", A.\"SlpCode\" \"CodigoVendedor\", " +
						"IFNULL(C.\"SlpName\", '') \"NombreVendedor\", IFNULL(A.\"DiscPrcnt\", 0) \"DescuentoPorcentaje\", IFNULL(A.\"DocCur\", '{1}') \"Moneda\", " +
						"CASE A.\"DocRate\" WHEN 0 THEN 1 ELSE A.\"DocRate\" END \"TipoCambio\", CASE A.\"DocStatus\" WHEN 'O' THEN 'A' ELSE 'C' END \"Estatus\", " +
						"'N' \"Factura\", NULL \"Repartidor\", NULL \"Zona\", 'N' \"Pedido\", NULL \"FechaEntrega\", A.\"DocDueDate\" \"FechaVencimiento\", 0 \"ListaPrecios\", A.\"Comments\" \"Comentario\", " +
						"'' \"AlianzaComercial\", '' \"AlianzaComercialFolio\", {2} \"Parametro1\", {3} \"Parametro3\", {4} \"Parametro4\", {5} \"Parametro5\", {6} \"Parametro6\", {7} \"Parametro7\", " +
						"{8} \"Parametro8\", {9} \"Parametro9\", {10} \"Parametro10\", {11} \"Parametro11\", {12} \"Parametro12\", {13} \"Parametro13\", {14} \"Parametro14\", {15} \"Parametro15\", " +
						"{16} \"Parametro16\", {17} \"Parametro17\", {18} \"Parametro18\", {19} \"Parametro19\", {20} \"Parametro20\", {21} \"Parametro21\", {22} \"Parametro22\", {23} \"Parametro23\", " +
						"{24} \"RepresentanteVentas1\", {25} \"RepresentanteVentas2\", {26} \"RepresentanteVentas3\", {27} \"RepresentanteVentas4\", {28} \"RepresentanteVentas5\", " +
						"'N' \"FacturaReserva\", 0 \"CantidadCombo\", 0 \"PrecioCombo\", A.\"Instance\" \"Instancia\", D.\"CntctCode\" \"Contacto\" " +
						"FROM \"OQUT\" A JOIN \"OCRD\" B ON (A.\"CardCode\" = B.\"CardCode\") LEFT JOIN \"OSLP\" C ON (A.\"SlpCode\" = C.\"SlpCode\") " +
						"LEFT JOIN \"OCPR\" D ON (A.\"CntctCode\" = D.\"CntctCode\") " +
						"WHERE A.\"DocNum\" = {29}";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Regresa la consulta 4700001: UUID (folio fiscal) de la operacion del folio indicado.
		/// </summary>
		/// <returns>Consulta</returns>
		public static string RegresarConsulta4700001()
		{
			// The three branches share one row shape, and UNION ALL keeps every match, so one
			// folio can return an invoice, a down payment and a credit note, or several documents
			// of one type. Documents whose field is null or empty are skipped. No dialect branch
			// is needed because only standard syntax and quoted aliases appear.
			try
			{
				return "SELECT 'FA' \"TipoDocumento\", A.\"DocEntry\" \"DocEntry\", A.\"NumAtCard\" \"Folio\", A.\"U_RENMEZO_02FOLIOOPER\" \"FolioUUID\" " +
					"FROM \"OINV\" A WHERE A.\"NumAtCard\" = '{0}' AND A.\"U_RENMEZO_02FOLIOOPER\" IS NOT NULL AND A.\"U_RENMEZO_02FOLIOOPER\" <> '' " +
					"UNION ALL " +
					"SELECT 'AN' \"TipoDocumento\", A.\"DocEntry\" \"DocEntry\", A.\"NumAtCard\" \"Folio\", A.\"U_RENMEZO_02FOLIOOPER\" \"FolioUUID\" " +
					"FROM \"ODPI\" A WHERE A.\"NumAtCard\" = '{0}' AND A.\"U_RENMEZO_02FOLIOOPER\" IS NOT NULL AND A.\"U_RENMEZO_02FOLIOOPER\" <> '' " +
					"UNION ALL " +
					"SELECT 'NC' \"TipoDocumento\", A.\"DocEntry\" \"DocEntry\", A.\"NumAtCard\" \"Folio\", A.\"U_RENMEZO_02FOLIOOPER\" \"FolioUUID\" " +
					"FROM \"ORIN\" A WHERE A.\"NumAtCard\" = '{0}' AND A.\"U_RENMEZO_02FOLIOOPER\" IS NOT NULL AND A.\"U_RENMEZO_02FOLIOOPER\" <> '' ";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Reads the activation flag and mapped field of extra-field rows with DocEntry 77 to 83
		/// and 96 to 100. BETWEEN includes both ends, so at most 12 rows come back, ordered by
		/// DocEntry so the sequence is stable.
		/// </summary>
		public static string RegresarConsulta4700002()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE (A.\"DocEntry\" BETWEEN 77 AND 83) OR (A.\"DocEntry\" BETWEEN 96 AND 100) ORDER BY A.\"DocEntry\" ";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Returns the same two columns as RegresarConsulta21 for the row name given in {0}, which
		/// the text already wraps in single quotes.
		/// </summary>
		public static string RegresarConsulta4700003()
		{
			try
			{
				return "SELECT A.\"U_RENMEZO_ACTIVO\" \"Activo\", A.\"U_RENMEZO_CAMPOSBO\" \"Campo\" FROM \"@RENMEZO_01CAMPOEXTRA\" A WHERE A.\"Name\" = '{0}'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Lists the distinct line currencies of the document with DocNum {1}, replacing a null
		/// line currency with {0}. sTipoDoc "CO" selects the quote tables OQUT and QUT1, and any
		/// other value, null included, selects the sales order tables ORDR and RDR1. Two lines in
		/// one currency and one in another yield two rows, so more than one row means the document
		/// mixes currencies.
		/// </summary>
		public static string RegresarConsulta30(string sTipoDoc)
		{
			string sConsulta = "";

			try
			{

				if (TipoBD == eTipoBD.SQLServer)
					sConsulta = "SELECT DISTINCT ISNULL(B.\"Currency\", '{0}') Moneda " +
						"FROM " + (sTipoDoc == "CO" ? "OQUT" : "ORDR") + " A JOIN " +
						(sTipoDoc == "CO" ? "QUT1" : "RDR1") +
						" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
						"WHERE  A.\"DocNum\" = {1} ";
				else
					sConsulta = "SELECT DISTINCT IFNULL(B.\"Currency\", '{0}') \"Moneda\" " +
						"FROM " + (sTipoDoc == "CO" ? "OQUT" : "ORDR") + " A JOIN " +
						(sTipoDoc == "CO" ? "QUT1" : "RDR1") +
						" B ON (A.\"DocEntry\" = B.\"DocEntry\") " +
						"WHERE  A.\"DocNum\" = {1} ";

				return sConsulta;
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}

		/// <summary>
		/// Reads the settings row with Code '1': the alternate fields, the second parameter field,
		/// the weight field mappings, the price-by-weight switch, and the electronic-invoice
		/// switch, scheme and version. No dialect branch is needed.
		/// </summary>
		public static string RegresarConsulta31()
		{
			try
			{
				return "SELECT C.\"U_RENMEZO_CAMPOSALTERNOS\" \"CamposAlternos\",  C.\"U_RENMEZO_CAMPOPAR2\" \"Parametro2\",  " +
					"C.\"U_RENMEZO_MAPPESODOC\" \"CampoPesoDocumento\",  C.\"U_RENMEZO_MAPPESOUNIDAD\" \"CampoPeso\",  " +
					"C.\"U_RENMEZO_ACTPRECIOPESO\" \"ActivarPrecioPeso\",  C.\"U_RENMEZO_FACTURAELECT\" \"FacturaElectronica\", " +
					" C.\"U_RENMEZO_ESQUEMA\" \"EsquemaFAE\",  C.\"U_RENMEZO_VERSIONFAE\" \"VersionFAE\" " +
					"FROM \"@RENMEZO_01CONFIGURACION\" C WHERE C.\"Code\" = '1'";
			}
			catch (Exception exc)
			{
				RENMEZO_SW_RetailOne.GuardarError(exc.ToString());

				return "";
			}
		}
	}
}
