using System;

namespace AltaTix
{
	public static partial class RENMEZO_Cl_ConsultasBD
	{
		#region Consultas DescuentosEspeciales
		/// <summary>
		///     Consulta que obtiene si se debe utilizar el saldo convertido a positivo para los descuentos
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta72()
		{
			try
			{
				// The caller reads this flag with char.Parse, so the value must be exactly one
				// character; an empty value makes ValidarCondicionCredito return -1. With 'Y' the
				// caller uses RegresarConsulta73 and subtracts the extra open amounts; otherwise
				// it uses RegresarConsulta74 and adds them.
				return @"SELECT A.""DispPosDeb"" ""VisualizarSaldoPositivo"" FROM ""OADM"" A";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que obtiene la condición de crédito del cliente que se le mandó como parámetro (SELECT)
		/// </summary>
		/// <returns>Cadena de consulta en formato String</returns>
		public static string RegresarConsulta73()
		{
			try
			{
				// {0} is the customer code, quote-escaped by the caller. {1} is a chain of extra
				// terms (open orders, deliveries, down payments) inserted after the balance in
				// every branch. A zero balance is approved whatever the rest adds up to. Example:
				// CreditLine 10000, Balance 7000 and {1} = " - OrdersBal" with 2000 give 1000, so
				// 'A'; with 3500 they give -500, so 'R'. A NULL result fails both comparisons and
				// falls to the third branch, which also gives 'R'. GROUP BY is needed because {1}
				// may hold a SUM over the left-joined ODPI rows. The left join keeps customers
				// without down payments, and for them the wrapped SUM is 0.
				return @"SELECT (CASE 
					WHEN A.""Balance"" = 0 OR (A.""CreditLine"" - A.""Balance"" {1}) > 0 THEN 'A' 
					WHEN (A.""CreditLine"" - A.""Balance"" {1}) <= 0 THEN 'R' 
					WHEN (A.""CreditLine"" - A.""Balance"" {1}) IS NULL THEN 'R' 
					END) ""CondicionCredito"" FROM ""OCRD"" A LEFT JOIN ODPI B ON (A.""CardCode"" = B.""CardCode"")WHERE A.""CardCode"" = '{0}' GROUP BY A.""Balance"", A.""CreditLine"", A.""OrdersBal"", A.""DNotesBal"" ";
			}
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que obtiene la condición de crédito del cliente que se le mandó como parámetro (SELECT), pero con el límite de crédito en operación de suma. 
		/// </summary>
		/// <returns>Cadena de consulta en formato String</returns>
		public static string RegresarConsulta74()
		{
			try
			{
				// Same rule and placeholders as RegresarConsulta73, except that the balance and
				// {1} are added to the credit line instead of subtracted. Example: CreditLine
				// 10000 with Balance -7000 gives 3000, so 'A'.
				return @"SELECT (CASE 
						WHEN A.""Balance"" = 0 OR (A.""CreditLine"" + A.""Balance"" {1}) > 0 THEN 'A' 
						WHEN (A.""CreditLine"" + A.""Balance"" {1}) <= 0 THEN 'R' 
						WHEN (A.""CreditLine"" + A.""Balance"" {1}) IS NULL THEN 'R' 
						END) ""CondicionCredito"" FROM ""OCRD"" A LEFT JOIN ODPI B ON (A.""CardCode"" = B.""CardCode"")WHERE A.""CardCode"" = '{0}' GROUP BY A.""Balance"", A.""CreditLine"", A.""OrdersBal"", A.""DNotesBal"" ";
			}
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que obtiene la cantidad de facturas sin cobrar vencidas del cliente que se mandó como parámetro (SELECT).
		///     Toma en cuenta los días de crédito definidos en los campos del socio de negocios y el de mapeo que el cliente asigne
		/// </summary>
		/// <param name="sCampoDiasCreditoAdicionales">Código del campo en el que se agrega los días de crédito adicionales para el socio de negocios</param>
		/// <returns>Cadena de consulta en formato String</returns>
		public static string RegresarConsulta75(string sCampoDiasCreditoAdicionales)
		{
			string sRegresarConsulta = "";
			try
			{
				if (TipoBD == eTipoBD.SQLServer)
				{
					// SQL Server form. {0} is the quote-escaped customer code, and only open
					// invoices (DocStatus 'O') are counted. When a column name for extra credit
					// days is configured, its value is added to the due date. Double quotes in
					// that name are doubled so it stays one quoted identifier, and an empty or
					// NULL value counts as 0 days. Example: an invoice due on day 10 with 5 extra
					// days counts as overdue from day 16. Today is compared as a yyyyMMdd string
					// that the server converts.
					sRegresarConsulta = @"SELECT 
						COUNT(A.""DocEntry"") Numero 
						FROM 
						""OINV"" A 
						JOIN OCRD B ON (B.""CardCode"" = A.""CardCode"")
						WHERE 
						A.""CardCode"" = '{0}' 
						AND A.""DocStatus"" = 'O' 
						AND " + (!string.IsNullOrEmpty(sCampoDiasCreditoAdicionales) ? "DATEADD(DAY, ISNULL(NULLIF(B.\"" + sCampoDiasCreditoAdicionales.Replace("\"", "\"\"") + "\", ''), 0), A.\"DocDueDate\")": "A.\"DocDueDate\"")
 + @" < (SELECT CONVERT(NVARCHAR(8),GETDATE(),112))";
				}
				else
				{
					// HANA form of the same count. ADD_DAYS, IFNULL and DUMMY replace DATEADD,
					// ISNULL and the table-less SELECT. The alias is quoted so the caller can read
					// "Numero" with this exact case.
					sRegresarConsulta= @"SELECT 
						COUNT(A.""DocEntry"") ""Numero"" 
						FROM 
						""OINV"" A 
						JOIN OCRD B ON (B.""CardCode"" = A.""CardCode"")
						WHERE 
						A.""CardCode"" = '{0}' 
						AND A.""DocStatus"" = 'O' 
						AND " + (!string.IsNullOrEmpty(sCampoDiasCreditoAdicionales) ? "ADD_DAYS(A.\"DocDueDate\", IFNULL(NULLIF(B.\"" + sCampoDiasCreditoAdicionales.Replace("\"", "\"\"") + "\", ''), 0))": "A.\"DocDueDate\"")
 + @" < (SELECT TO_NVARCHAR(NOW(), 'YYYYMMDD') FROM DUMMY)";
				}
				return sRegresarConsulta;
			}
			catch (Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString());
				return "";
			}
		}

		public static string RegresarConsulta2700002()
		{
			// Reads only the configuration record with Code '1'. The caller takes Rows[0], so a
			// missing record ends in -1. The returned text is used by RegresarConsulta75 as an
			// OCRD column name.
			return @" SELECT
			 A.U_RENMEZO_MAPEODIAADICRE MapeoDiasCreditoAdicionales FROM
		 ""@RENMEZO_01CONFIGURACION"" A WHERE
			 A.""Code"" = '1'";
		}
		#endregion

		#region Consultas para transacciones

		/// <summary>
		///     Consulta que obtiene la fecha del servidor
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta76()
		{
			string sRegresarConsulta = "";
			try
			{
				if (TipoBD == eTipoBD.SQLServer)
				{
					// Feeds RegresarFechaServidor, which keeps only the first 10 characters of the
					// value's text form.
					sRegresarConsulta = @"SELECT GETDATE() Fecha";
				}
				else
				{
					sRegresarConsulta = @"SELECT NOW() ""Fecha"" FROM DUMMY";
				}
				return sRegresarConsulta;
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que verifica si existe una factura de clientes, sin importar su estatus
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta77() 
		{
			try
			{
				// {0} is the quote-escaped folio stored in NumAtCard, and documents of any status
				// count. Used together with RegresarConsulta78 to tell a missing invoice from one
				// that exists but is not open.
				return @"SELECT COUNT(""DocEntry"") ""Registros"" FROM ""OINV"" WHERE ""NumAtCard"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que verifica si existe una factura de clientes y su estatus es abierto
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta78()
		{
			try
			{
				// Counts only open invoices. A zero here after a non-zero RegresarConsulta77 means
				// the invoice exists but is not open.
				return @"SELECT COUNT(""DocEntry"") ""Registros"" FROM ""OINV"" WHERE ""NumAtCard"" = '{0}' AND ""DocStatus"" = 'O'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que verifica si existe la entrega de una venta de entrega (ED), sin importar su estatus
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta4200020()
		{
			try
			{
				// Delivery counterpart of RegresarConsulta77, chosen when characters 7 and 8 of
				// the folio are "ED".
				return @"SELECT COUNT(""DocEntry"") ""REGISTROS"" FROM ""ODLN"" WHERE ""NumAtCard"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que verifica si existe la entrega de una venta de entrega (ED) y su estatus es abierto
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta4200021()
		{
			try
			{
				// Delivery counterpart of RegresarConsulta78.
				return @"SELECT COUNT(""DocEntry"") ""REGISTROS"" FROM ""ODLN"" WHERE ""NumAtCard"" = '{0}' AND ""DocStatus"" = 'O'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que indica si la estación de trabajo es autónoma
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta4200022()
		{
			try
			{
				// FuncionEsNulo supplies the null function for the current database. A station
				// without the flag reads as 'N'.
				return @"SELECT " + FuncionEsNulo + @"(E.""U_RENMEZO_AUTONOMA"", 'N') ""AUTONOMA"" FROM ""@RENMEZO_01ESTTRABAJO"" E WHERE E.""Code"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		#endregion

		#region Consultas para clase RENMEZO_Cl_ConsultasSBO
		
		#region Consultas de empleado y menu

		/// <summary>
		/// Consulta que regresa las sucursales de la empresa
		/// </summary>
		/// <param name="iVersion">Versión de SAP Business One</param>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta79(int iVersion)
		{
			string sFuncionIsNull = "ISNULL";
			try
			{
				// HANA uses IFNULL where SQL Server uses ISNULL.
				if (TipoBD != eTipoBD.SQLServer)
				{
					sFuncionIsNull = "IFNULL";
				}
				// Below version 910000 the Filial column is not read and 0 is returned in its
				// place. The statement ends with an open WHERE and a trailing space. This lets
				// RegresarConsulta80 and then RegresarConsulta81 be appended in that order, with
				// ORDER BY always last.
				return @"SELECT 
						S.""Code"" ""Codigo"", 
						S.""Name"" ""Sucursal"", 
						S.""U_RENMEZO_DIRECORREONOFI"" ""Correo"",
						S.U_RENMEZO_TIPOSUCURSAL ""TipoSucursal"",
						S.""U_RENMEZO_REGION"" ""Region"",
						" + (iVersion < 910000 ? "0" : sFuncionIsNull + "(U_RENMEZO_FILIAL, 0)") + @" ""Filial"",
						S.""U_RENMEZO_CLIENTEMOS"" ClienteMostrador,
						S.""U_RENMEZO_COLOR"" ""Color"",
						" + sFuncionIsNull + @"(S.""U_RENMEZO_ALMACRESGUARDO"", '') ""AlmacenResguardo""
						FROM 
						""@RENMEZO_01SUCURSAL"" S
						WHERE 
						S.""U_RENMEZO_CANCELADA"" = 'N' ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		/// Consulta que regresa las sucursales no iguales a la que se manda como parámetro
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta80() 
		{	
			try
			{		
				// Has no leading space and relies on the trailing space left by
				// RegresarConsulta79. {0} is the quote-escaped branch to exclude.
				return @"AND S.""Code"" <> '{0}' ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que ordena por código las sucursales
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta81() 
		{	
			try
			{		
				// Must be the last fragment appended to RegresarConsulta79.
				return @"ORDER BY S.""Code""";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que regresa la razon social de la empresa
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta82() 
		{	
			try
			{		
				return @"SELECT A.""CompnyName"" ""RazonSocial"" FROM ""OADM"" A";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		#endregion
		#region Consultas Configuración Retail One
		/// <summary>
		///     Consulta el código y nombre de las sucursales
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta83() 
		{
			try
			{
				return @"SELECT 
						S.""Code"" ""Codigo"",
						S.""Name"" ""Nombre""
						FROM 
						""@RENMEZO_01SUCURSAL"" S
						WHERE 
						S.U_RENMEZO_CANCELADA = 'N'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta el código y el nombre de las estaciones de trabajo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta84() 
		{
			try
			{
				// "WHERE 0 = 0" lets RegresarConsulta85 and RegresarConsulta86 be appended as AND
				// clauses in any combination.
				return @"SELECT E.""Code"" ""Codigo"", E.""Name"" ""Nombre"", E.""U_RENMEZO_SUCURSAL"" ""Sucursal"" FROM ""@RENMEZO_01ESTTRABAJO"" E WHERE 0 = 0 ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Sentencia que filtra las estaciones de trabajo por sucursal.
		/// </summary>
		/// <returns>Cadena en formato String</returns>
		public static string RegresarConsulta85() 
		{
			try
			{
				return @" AND E.""U_RENMEZO_SUCURSAL"" = '{0}' ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Sentencia que excluye las estaciones de trabajo cuyos códigos se indican.
		/// </summary>
		/// <returns>Cadena en formato String</returns>
		public static string RegresarConsulta86() 
		{
			try
			{
				// {0} must be a non-empty, comma-separated list of codes that are already quoted,
				// because NOT IN () does not parse.
				return @" AND E.""Code"" NOT IN ({0}) ";

			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		#endregion
		#region Consultas atributos objetos
		/// <summary>
		///     Consulta que obtiene el código del registro de configuración
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta87()
		{
			try
			{
				return @"SELECT TOP 1 A.""Code"" ""Codigo"" FROM ""@RENMEZO_01CONFIGURACION"" A ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que obtiene el registro de la estación de trabajo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta88() 
		{
			try
			{
				return @"SELECT E.* FROM ""@RENMEZO_01ESTTRABAJO"" E WHERE E.""Code"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que obtiene el registro de la columna de la estación de trabajo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta89() 
		{
			try
			{
				return @"SELECT C.* FROM ""@RENMEZO_01COLUMNAVENTA"" C WHERE C.""Code"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que obtiene el registro de la impresora de la estación de trabajo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta90()
		{
			try
			{
				return @"SELECT I.* FROM ""@RENMEZO_01ESTTRABAJOIMP"" I WHERE I.""Code"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que obtiene el registro de la impresora de ticket de la estación de trabajo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta91()
		{
			try
			{
				return @"SELECT I.* FROM ""@RENMEZO_01ESTTRABAJO2IM"" I WHERE I.""Code"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que cuenta las partidas cerradas del documento base (pedido) indicado por folio y partida
		/// </summary>
		/// <returns>Cadena de consulta en formato Sring</returns>
		public static string RegresarConsulta4100001()
		{
			try
			{
				// {0} and {2} are column names placed inside double quotes; {1} and {3} are the
				// values compared with them. A line counts as closed when either the order header
				// or the line itself has status 'C'.
				return @"SELECT COUNT(B.""LineNum"") ""Contar"" FROM ""ORDR"" A JOIN ""RDR1"" B ON (A.""DocEntry"" = B.""DocEntry"") WHERE A.""{0}"" = '{1}' AND B.""{2}"" = '{3}' AND (A.""DocStatus"" = 'C' OR B.""LineStatus"" = 'C')";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}
		/// <summary>
		///     Consulta que obtiene los datos de matricial
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta4100002()
		{
			try
			{
				return @"SELECT E.* FROM ""@RENMEZO_01ESTMATCOLUMN"" E WHERE E.""U_RENMEZO_ESTACION"" = '{0}'";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que obtiene El Saldo
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta92() 
		{
			string sRegresarConsulta = "";
			try
			{
				if (TipoBD == eTipoBD.SQLServer)
				{
					// When the invoice currency differs from the company main currency, the
					// balance comes from the foreign-currency totals. Example: DocTotalFC 500 and
					// PaidFC 200 give 300. If no main currency is found it is compared as '', so
					// any currency takes the foreign branch. RegresarConsulta93 may be appended
					// after the trailing space.
					sRegresarConsulta = @"SELECT CASE WHEN F.""DocCur"" <> ISNULL((SELECT TOP 1 ""MainCurncy"" FROM ""OADM""),'') THEN (F.""DocTotalFC"" - F.""PaidFC"") ELSE (F.""DocTotal"" - F.""PaidToDate"") END Saldo FROM ""OINV"" F WHERE F.""NumAtCard"" = '{0}' ";
				}
				else
				{
					sRegresarConsulta = @"SELECT CASE WHEN F.""DocCur"" <> IFNULL((SELECT TOP 1 ""MainCurncy"" FROM ""OADM""),'') THEN (F.""DocTotalFC"" - F.""PaidFC"") ELSE (F.""DocTotal"" - F.""PaidToDate"") END ""Saldo"" FROM ""OINV"" F WHERE F.""NumAtCard"" = '{0}' ";
				}
				return sRegresarConsulta;
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		/// Consulta que regresa la sentencia para filtrar por el folio facturación Retail One.
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta93() 
		{
			string sRegresarConsulta = "";
			try
			{
				if (TipoBD == eTipoBD.SQLServer)
				{
					// Appended after RegresarConsulta92. An invoice with no folio matches only
					// when {0} is empty.
					sRegresarConsulta = @" AND ISNULL(F.""U_RENMEZO_01FOLIORETAIL1"",'') = '{0}'";

				}
				else
				{
					sRegresarConsulta = @" AND IFNULL(F.""U_RENMEZO_01FOLIORETAIL1"",'') = '{0}'";
				}
				return sRegresarConsulta;
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///  Consulta que obtiene el monedo principal sistema
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta94() 
		{
			try
			{
				return @"SELECT A.""MainCurncy"" ""MonedaPrincipal"" FROM ""OADM"" A";
					
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}


		/// <summary>
		///     Consulta que obtiene orden de compra
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta95(bool bIncluirOtrasSucursales, string sTraduccionFacturaProveedor, string sTraduccionEntradaProveedor) 
		{
			string sRegresarConsulta = "";
			try
			{
				if (TipoBD == eTipoBD.SQLServer)
				{
					// Placeholders: {0} is the main currency and picks the local or foreign total;
					// {1} is the supplier code; {2} is the branch whose active warehouses an open
					// line must use; {3} is the branch excluded from the second part; {4} is an
					// extra filter repeated in both parts. Orders already registered in
					// @RENMEZO_01CONTROLFOLIO with type 'OC' are left out. STR renders DocNum as a
					// right-aligned 10-character string. The optional UNION adds authorized orders
					// recorded by other branches, matched through NumAtCard, together with the
					// translated destination name. Quotes in the translations are doubled, and a
					// null translation becomes an empty literal. UNION drops duplicate rows, and
					// ORDER BY applies to the combined result.
					sRegresarConsulta = @"SELECT DISTINCT A.""DocEntry"" Documento, STR(A.""DocNum"") Folio, A.""DocDate"" Fecha, '' DocumentoDestino,ISNULL(A.""U_RENMEZO_01REFERENCIAR1"",'') Referencia, 'N' OtraSucursal,A.""Comments"" Comentarios, C.""CurrName"" Moneda, CASE A.""DocCur"" WHEN '{0}' THEN A.""DocTotal"" ELSE A.""DocTotalFC"" END Total FROM ""OPOR"" A JOIN ""POR1"" B ON (A.""DocEntry"" = B.""DocEntry"") JOIN ""OCRN"" C ON (A.""DocCur"" = C.""CurrCode"") WHERE A.""CardCode"" = '{1}' AND A.""DocStatus"" = 'O' AND A.""Confirmed"" = 'Y' AND A.""U_RENMEZO_01RETAILONE"" = 'N' AND B.""OpenQty"" > 0 AND B.""WhsCode"" IN (SELECT Z.""U_RENMEZO_CODIGOALMACEN"" FROM ""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""Code"" = '{2}' AND Z.""U_RENMEZO_ACTIVO"" = 'Y') AND ISNULL(CAST(A.""DocEntry"" AS NVARCHAR),'') NOT IN (SELECT DISTINCT U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" WHERE U_RENMEZO_TIPO = 'OC') " + " {4} " +
						((bIncluirOtrasSucursales) ? 
						@" UNION " +
						@" SELECT DISTINCT A.""DocEntry"" Documento, D.""Name"" Folio, D.""U_RENMEZO_FECHA"" Fecha, CASE D.""U_RENMEZO_DOCDESTINO"" WHEN 'FP' THEN '" + sTraduccionFacturaProveedor?.Replace("'", "''") + @"' WHEN 'EP' THEN '" + sTraduccionEntradaProveedor?.Replace("'", "''") + @"' END DocumentoDestino, ISNULL(A.""U_RENMEZO_01REFERENCIAR1"",'') Referencia, 'Y' OtraSucursal,A.""Comments"" Comentarios, C.""CurrName"" Moneda, CASE A.""DocCur"" WHEN '{0}' THEN A.""DocTotal"" ELSE A.""DocTotalFC"" END Total " +
						@" FROM ""OPOR"" A JOIN ""POR1"" B ON (A.""DocEntry"" = B.""DocEntry"") JOIN ""OCRN"" C ON (A.""DocCur"" = C.""CurrCode"") JOIN ""@RENMEZO_01COMPRA"" D ON (A.""NumAtCard"" = D.""Name"") " +
						@" WHERE A.""CardCode"" = '{1}' AND A.""DocStatus"" = 'O' AND A.""Confirmed"" = 'Y' AND A.""U_RENMEZO_01RETAILONE"" = 'Y' AND D.""U_RENMEZO_SUCURSAL"" <> '{3}' AND D.""U_RENMEZO_TIPO"" = 'OC' AND D.""U_RENMEZO_AUTORIZADO"" = 'Y' AND B.""OpenQty"" > 0 AND ISNULL(CAST(A.""DocEntry"" AS NVARCHAR),'') NOT IN (SELECT DISTINCT U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" WHERE U_RENMEZO_TIPO = 'OC') " + " {4} " : "") +
						@" ORDER BY " +
						@" Folio";
				}
				else
				{
					// HANA form of the same statement, using TO_VARCHAR and IFNULL. {4} must be
					// empty or start with AND in both parts.
					sRegresarConsulta = @"SELECT DISTINCT A.""DocEntry"" ""Documento"", TO_VARCHAR(A.""DocNum"") ""Folio"", A.""DocDate"" ""Fecha"", '' ""DocumentoDestino"",IFNULL(A.""U_RENMEZO_01REFERENCIAR1"",'') ""Referencia"", 'N' ""OtraSucursal"",A.""Comments"" ""Comentarios"", C.""CurrName"" ""Moneda"", CASE A.""DocCur"" WHEN '{0}' THEN A.""DocTotal"" ELSE A.""DocTotalFC"" END ""Total"" FROM ""OPOR"" A JOIN ""POR1"" B ON (A.""DocEntry"" = B.""DocEntry"") JOIN ""OCRN"" C ON (A.""DocCur"" = C.""CurrCode"") WHERE A.""CardCode"" = '{1}' AND A.""DocStatus"" = 'O' AND A.""Confirmed"" = 'Y' AND A.""U_RENMEZO_01RETAILONE"" = 'N' AND B.""OpenQty"" > 0 AND B.""WhsCode"" IN (SELECT Z.""U_RENMEZO_CODIGOALMACEN"" FROM ""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""Code"" = '{2}' AND Z.""U_RENMEZO_ACTIVO"" = 'Y') AND IFNULL(CAST(A.""DocEntry"" AS NVARCHAR),'') NOT IN (SELECT DISTINCT U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" WHERE U_RENMEZO_TIPO = 'OC') " + " {4} " +
						((bIncluirOtrasSucursales) ? 
						@" UNION " +
						@" SELECT DISTINCT A.""DocEntry"" ""Documento"", D.""Name"" ""Folio"", D.""U_RENMEZO_FECHA"" ""Fecha"", CASE D.""U_RENMEZO_DOCDESTINO"" WHEN 'FP' THEN '" + sTraduccionFacturaProveedor?.Replace("'", "''") + @"' WHEN 'EP' THEN '" + sTraduccionEntradaProveedor?.Replace("'", "''") + @"' END ""DocumentoDestino"", IFNULL(A.""U_RENMEZO_01REFERENCIAR1"",'') ""Referencia"", 'Y' ""OtraSucursal"",A.""Comments"" ""Comentarios"", C.""CurrName"" ""Moneda"", CASE A.""DocCur"" WHEN '{0}' THEN A.""DocTotal"" ELSE A.""DocTotalFC"" END ""Total"" " +  
						@" FROM ""OPOR"" A JOIN ""POR1"" B ON (A.""DocEntry"" = B.""DocEntry"") JOIN ""OCRN"" C ON (A.""DocCur"" = C.""CurrCode"") JOIN ""@RENMEZO_01COMPRA"" D ON (A.""NumAtCard"" = D.""Name"") " +
						@" WHERE A.""CardCode"" = '{1}' AND A.""DocStatus"" = 'O' AND A.""Confirmed"" = 'Y' AND A.""U_RENMEZO_01RETAILONE"" = 'Y' AND D.""U_RENMEZO_SUCURSAL"" <> '{3}' AND D.""U_RENMEZO_TIPO"" = 'OC' AND D.""U_RENMEZO_AUTORIZADO"" = 'Y' AND IFNULL(CAST(A.""DocEntry"" AS NVARCHAR),'') NOT IN (SELECT DISTINCT U_RENMEZO_FOLIO AS ""Folio"" FROM ""@RENMEZO_01CONTROLFOLIO"" WHERE U_RENMEZO_TIPO = 'OC') " + " {4} " + 
						" AND B.\"OpenQty\" > 0" : "") +
						@" ORDER BY " +
						@" ""Folio""";
				}
				return sRegresarConsulta;
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///     Consulta que obtiene las facturas anticipadas
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta0700001() 
		{
			try
			{
				// Returns the same columns as RegresarConsulta95. It selects purchase invoices
				// with isIns 'Y' and open inventory status that have open quantity in the branch's
				// active warehouses. Placeholders: {0} main currency, {1} supplier, {2} branch,
				// {3} extra filter.
				return @"SELECT DISTINCT A.""DocEntry"" ""Documento"", " + ((TipoBD == eTipoBD.SQLServer) ? "STR" : "TO_VARCHAR") + @"(A.""DocNum"") ""Folio"", A.""DocDate"" ""Fecha"", '' ""DocumentoDestino""," + ((TipoBD == eTipoBD.SQLServer) ? "ISNULL" : "IFNULL") + @"(A.""U_RENMEZO_01REFERENCIAR1"",'') ""Referencia"", 'N' ""OtraSucursal"",A.""Comments"" ""Comentarios"", C.""CurrName"" ""Moneda"", CASE A.""DocCur"" WHEN '{0}' THEN A.""DocTotal"" ELSE A.""DocTotalFC"" END ""Total"" FROM ""OPCH"" A JOIN ""PCH1"" B ON (A.""DocEntry"" = B.""DocEntry"") JOIN ""OCRN"" C ON (A.""DocCur"" = C.""CurrCode"") WHERE A.""CardCode"" = '{1}' AND A.""isIns"" = 'Y' AND A.""InvntSttus"" = 'O' AND A.""U_RENMEZO_01RETAILONE"" = 'N' AND B.""OpenQty"" > 0 AND B.""WhsCode"" IN (SELECT Z.""U_RENMEZO_CODIGOALMACEN"" FROM ""@RENMEZO_01SUCURSALALMA"" Z WHERE Z.""Code"" = '{2}' AND Z.""U_RENMEZO_ACTIVO"" = 'Y') " + " {3} ";
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		/// <summary>
		///  Consulta que obtiene el monedo principal sistema
		/// </summary>
		/// <returns>Consulta en formato String</returns>
		public static string RegresarConsulta96() 
		{
			try
			{
				return @"SELECT A.""MainCurncy"" ""MonedaPrincipal"" FROM ""OADM"" A";
					
			} 
			catch(Exception ex)
			{
				RENMEZO_SW_RetailOne.GuardarError(ex.ToString()); 
				return "";
			}
		}

		#endregion

		#endregion	
		
	}
}
