// Stand-in for SAP HANA's SQL dialect: a relay between the HANA ODBC connection (the MariaDB driver
// registered as HDBODBC) and the MariaDB server that stands in for HANA here.
// It listens on 127.0.0.1:<puerto>, passes the MySQL protocol through to MariaDB on 127.0.0.1:<puertoDestino>,
// and rewrites the text of COM_QUERY (0x03) and COM_STMT_PREPARE (0x16) packets from HANA syntax that MariaDB
// can't parse: SELECT TOP n, CAST(.. AS NVARCHAR(n) / NUMERIC / TIMESTAMP), "schema"."seq".NEXTVAL, CURRENT_SCHEMA,
// STRING_AGG, FULL JOIN (as LEFT JOIN), an aggregate's name parted from its "(" by a space, and the two-argument
// TO_VARCHAR(x, format) (MariaDB has no overloads: it goes to TO_VARCHAR_FORMATO); and two things HANA accepts that MariaDB
// refuses: a derived table in a scalar subquery naming the outer query's columns, a UNION's ORDER BY naming a table's column.
// HANA functions that MariaDB lacks are stored functions in stubs/hana_schema.sql, not here.
// Usage: mono RelaySQL.exe <puerto> <puertoDestino>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class RelaySQL
{
    public static void Main(string[] args)
    {
        int iPuerto = int.Parse(args[0]), iPuertoDestino = int.Parse(args[1]);
        TcpListener oEscucha = new TcpListener(IPAddress.Loopback, iPuerto);
        oEscucha.Start();
        while (true)
        {
            TcpClient oCliente = oEscucha.AcceptTcpClient();
            TcpClient oServidor = new TcpClient("127.0.0.1", iPuertoDestino);
            new Thread(() => Copiar(oServidor.GetStream(), oCliente.GetStream(), oCliente, oServidor)) { IsBackground = true }.Start();
            new Thread(() => CopiarPaquetes(oCliente.GetStream(), oServidor.GetStream(), oCliente, oServidor)) { IsBackground = true }.Start();
        }
    }

    private static void Copiar(Stream oOrigen, Stream oDestino, TcpClient a, TcpClient b)
    {
        byte[] buffer = new byte[65536];
        int n;
        try { while ((n = oOrigen.Read(buffer, 0, buffer.Length)) > 0) oDestino.Write(buffer, 0, n); }
        catch (Exception) { }
        a.Close(); b.Close();
    }

    // Client to server: whole packets, so that command packets can be rewritten
    private static void CopiarPaquetes(Stream oOrigen, Stream oDestino, TcpClient a, TcpClient b)
    {
        try
        {
            byte[] encabezado = new byte[4];
            while (Leer(oOrigen, encabezado, 4))
            {
                int iLongitud = encabezado[0] | (encabezado[1] << 8) | (encabezado[2] << 16);
                byte[] cuerpo = new byte[iLongitud];
                if (!Leer(oOrigen, cuerpo, iLongitud)) break;
                if (encabezado[3] == 0 && iLongitud > 1 && iLongitud < 0xFFFFFF && (cuerpo[0] == 0x03 || cuerpo[0] == 0x16))
                {
                    byte[] texto = Encoding.UTF8.GetBytes(Reescribir(Encoding.UTF8.GetString(cuerpo, 1, iLongitud - 1)));
                    byte bComando = cuerpo[0];
                    cuerpo = new byte[texto.Length + 1];
                    cuerpo[0] = bComando;
                    Buffer.BlockCopy(texto, 0, cuerpo, 1, texto.Length);
                }
                oDestino.Write(new byte[] { (byte)cuerpo.Length, (byte)(cuerpo.Length >> 8), (byte)(cuerpo.Length >> 16), encabezado[3] }, 0, 4);
                oDestino.Write(cuerpo, 0, cuerpo.Length);
            }
        }
        catch (Exception) { }
        a.Close(); b.Close();
    }

    // HANA text to MariaDB text; quoted literals are set aside first so that nothing inside them changes
    public static string Reescribir(string sConsulta)
    {
        var literales = new System.Collections.Generic.List<string>();
        string s = Regex.Replace(sConsulta, "'(?:[^']|'')*'", m => { literales.Add(m.Value); return "\u0001" + (literales.Count - 1) + "\u0001"; });
        s = Regex.Replace(s, @"\bAS\s+N?(VAR)?CHAR\b", "AS CHAR", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"\bAS\s+NUMERIC\b", "AS DECIMAL", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"\bAS\s+(TIMESTAMP|SECONDDATE)\b", "AS DATETIME", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"((?:""[^""]+""\.)?""[^""]+"")\.(NEXTVAL|CURRVAL)\b", "$2($1)", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"\bCURRENT_SCHEMA\b", "UPPER(DATABASE())", RegexOptions.IgnoreCase); // lower_case_table_names keeps it lower case
        // MariaDB has no FULL JOIN; the queries that use it (3400001) filter on the left side, where it gives what LEFT JOIN gives
        s = Regex.Replace(s, @"\bFULL\s+(OUTER\s+)?JOIN\b", "LEFT JOIN", RegexOptions.IgnoreCase);
        s = Regex.Replace(s, @"\b(SUM|COUNT|MIN|MAX|AVG|SUBSTRING)\s+\(", "$1(", RegexOptions.IgnoreCase); // "SUM (x)": MariaDB takes it for a stored function
        Match m2;
        int iBusqueda = 0;
        // MariaDB has no overloads: TO_VARCHAR(x, formato) goes to the stored function TO_VARCHAR_FORMATO
        while ((m2 = new Regex(@"\bTO_N?VARCHAR\s*\(", RegexOptions.IgnoreCase).Match(s, iBusqueda)).Success)
        {
            iBusqueda = m2.Index + m2.Length;
            if (Coma(s, iBusqueda) < Cierre(s, iBusqueda))
                s = s.Substring(0, m2.Index) + "TO_VARCHAR_FORMATO(" + s.Substring(iBusqueda);
        }
        while ((m2 = Regex.Match(s, @"\bSTRING_AGG\s*\(", RegexOptions.IgnoreCase)).Success)
        {
            int iInicio = m2.Index + m2.Length, iFin = Cierre(s, iInicio), iComa = Coma(s, iInicio);
            string sExpresion = s.Substring(iInicio, iComa - iInicio), sResto = iComa < iFin ? s.Substring(iComa + 1, iFin - iComa - 1) : "','";
            Match oOrden = Regex.Match(sResto, @"\bORDER\s+BY\b", RegexOptions.IgnoreCase);
            string sSeparador = oOrden.Success ? sResto.Substring(0, oOrden.Index) : sResto, sOrden = oOrden.Success ? " " + sResto.Substring(oOrden.Index) : "";
            s = s.Substring(0, m2.Index) + "GROUP_CONCAT(" + sExpresion + sOrden + " SEPARATOR " + sSeparador.Trim() + ")" + s.Substring(Math.Min(iFin + 1, s.Length));
        }
        while ((m2 = Regex.Match(s, @"\bSELECT(\s+DISTINCT)?\s+TOP\s+(\d+)\b", RegexOptions.IgnoreCase)).Success)
        {
            int iFin = Cierre(s, m2.Index + m2.Length);
            if (iFin == s.Length) iFin = s.TrimEnd().TrimEnd(';').Length;
            s = s.Substring(0, iFin) + " LIMIT " + m2.Groups[2].Value + " " + s.Substring(iFin);
            s = s.Substring(0, m2.Index) + "SELECT" + m2.Groups[1].Value + s.Substring(m2.Index + m2.Length);
        }
        // HANA lets a derived table inside a scalar subquery name the outer query's columns, MariaDB doesn't ("Unknown column"):
        // (SELECT SUM(X.c) FROM (<part> UNION ALL <part> ...) X), each part a one-row aggregate (SELECT SUM(..) .. FROM .. WHERE ..,
        // no GROUP BY), goes to the same value with the parts as scalar subqueries: NULL when all are NULL, else the sum of
        // those that aren't
        iBusqueda = 0;
        while ((m2 = new Regex(@"\(\s*SELECT\s+SUM\(\s*(\w+)\.""?\w+""?\s*\)\s*(""[^""]*""|(?!FROM\b)\w+)?\s*FROM\s*\(", RegexOptions.IgnoreCase).Match(s, iBusqueda)).Success)
        {
            iBusqueda = m2.Index + 1;
            int iInicio = m2.Index + m2.Length, iFin = Cierre(s, iInicio);
            Match oFin = new Regex(@"\G\)\s*(AS\s+)?" + m2.Groups[1].Value + @"\s*\)", RegexOptions.IgnoreCase).Match(s, iFin);
            string sTabla = s.Substring(iInicio, iFin - iInicio);
            var uniones = AlNivel(sTabla, @"\bUNION(\s+ALL)?\b");
            var partes = new List<string>();
            for (int i = 0, iDesde = 0; i <= uniones.Count; i++)
            {
                int iHasta = i < uniones.Count ? uniones[i].Index : sTabla.Length;
                partes.Add("(" + sTabla.Substring(iDesde, iHasta - iDesde).Trim() + ")");
                if (i < uniones.Count) iDesde = iHasta + uniones[i].Length;
            }
            if (!oFin.Success || uniones.Count == 0 || uniones.Any(u => !u.Groups[1].Success) || partes.Any(p => !Regex.IsMatch(p, @"^\(SELECT\s+(SUM|COUNT|MIN|MAX|AVG)\(", RegexOptions.IgnoreCase)
                || AlNivel(p.Substring(1, p.Length - 2), @",|\bGROUP\s+BY\b").Count > 0))
                continue;
            string sSuma = string.Join(" + ", partes.Select(p => "IFNULL(" + p + ", 0)"));
            s = s.Substring(0, m2.Index) + "(CASE WHEN COALESCE(" + string.Join(", ", partes) + ") IS NULL THEN NULL ELSE " + sSuma + " END)" + s.Substring(oFin.Index + oFin.Length);
        }
        // The ORDER BY of a UNION may name a column of the first SELECT by its table (E."Code"); MariaDB only by the name it has there
        Match oOrdenUnion = AlNivel(s, @"\bORDER\s+BY\b").LastOrDefault();
        if (oOrdenUnion != null && AlNivel(s.Substring(0, oOrdenUnion.Index), @"\bUNION\b").Count > 0)
            s = s.Substring(0, oOrdenUnion.Index) + Regex.Replace(s.Substring(oOrdenUnion.Index), @"\b\w+\.(""[^""]+""|\w+)", m =>
            {
                Match oNombre = Regex.Match(s, Regex.Escape(m.Value) + @"\s+(AS\s+)?(""[^""]+"")", RegexOptions.IgnoreCase);
                return oNombre.Success ? oNombre.Groups[2].Value : m.Value;
            });
        return Regex.Replace(s, "\u0001(\\d+)\u0001", m => literales[int.Parse(m.Groups[1].Value)]);
    }

    // Position of the parenthesis that closes the level open at iInicio, or the end of the text
    private static int Cierre(string s, int iInicio)
    {
        int iNivel = 0;
        for (int i = iInicio; i < s.Length; i++)
        {
            if (s[i] == '(') iNivel++;
            else if (s[i] == ')' && iNivel-- == 0) return i;
        }
        return s.Length;
    }

    // The matches of sPatron in s outside parentheses
    private static List<Match> AlNivel(string s, string sPatron)
    {
        return Regex.Matches(s, sPatron, RegexOptions.IgnoreCase).Cast<Match>()
            .Where(m => s.Take(m.Index).Count(c => c == '(') == s.Take(m.Index).Count(c => c == ')')).ToList();
    }

    // Position of the first comma at the level open at iInicio, or of the parenthesis that closes it
    private static int Coma(string s, int iInicio)
    {
        int iNivel = 0, iFin = Cierre(s, iInicio);
        for (int i = iInicio; i < iFin; i++)
        {
            if (s[i] == '(') iNivel++;
            else if (s[i] == ')') iNivel--;
            else if (s[i] == ',' && iNivel == 0) return i;
        }
        return iFin;
    }

    private static bool Leer(Stream oOrigen, byte[] buffer, int n)
    {
        int i = 0, r;
        while (i < n)
        {
            if ((r = oOrigen.Read(buffer, i, n - i)) <= 0) return false;
            i += r;
        }
        return true;
    }
}
