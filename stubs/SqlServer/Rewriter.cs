// SQL Server stand-in for tests: splits T-SQL batches into statements and rewrites each statement to PostgreSQL.
// Names are folded to lower case (SQL Server names are case-insensitive here); the spelling a query used is kept
// so result columns can be named as the query wrote them. Helpers named tsql.* live in Helpers.sql.
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

enum K { Word, QName, Str, Num, Bin, Var, SysVar, Temp, Op, Raw }

class Tok
{
    public K K;
    public string T;
    public Tok(K k, string t) { K = k; T = t; }
    public string U => K == K.Word ? T.ToUpperInvariant() : null;
    public bool Is(string word) => K == K.Word && string.Equals(T, word, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => K == K.Op && T == op;
    public bool IsName => K == K.Word || K == K.QName;
    public override string ToString() => K + ":" + T;
}

/// <summary>A statement, a BEGIN...END block or an IF.</summary>
class Node
{
    public List<Tok> Toks;          // a statement (or an IF condition)
    public List<Node> Block;        // BEGIN ... END
    public Node Then, Else;         // IF
    public bool IsIf;
}

/// <summary>What the rewriter learnt about a statement.</summary>
class RewriteContext
{
    public string Database;
    public Dictionary<string, string> Spelling = new(StringComparer.OrdinalIgnoreCase);
    public HashSet<string> AliasSpelled = new(StringComparer.OrdinalIgnoreCase);
    public List<string> After = new();   // statements to run after it (spellings as comments)
}

static class TSql
{
    public static TdsError Unsupported(string what) =>
        new(40517, $"Keyword or statement option '{what}' is not supported in this version of SQL Server.");

    // ---------------------------------------------------------------- lexer

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                while (i < n)
                {
                    if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                    else i++;
                }
                continue;
            }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'') { r.Add(new Tok(K.Str, Quoted(s, ref i, '\''))); continue; }
            if (c == '[') { r.Add(new Tok(K.QName, Quoted(s, ref i, ']'))); continue; }
            if (c == '"') { r.Add(new Tok(K.QName, Quoted(s, ref i, '"'))); continue; }
            if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                int st = i; i += 2;
                while (i < n && Uri.IsHexDigit(s[i])) i++;
                r.Add(new Tok(K.Bin, s[(st + 2)..i])); continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i;
                while (i < n && char.IsDigit(s[i])) i++;
                if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
                if (i + 1 < n && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                r.Add(new Tok(K.Num, s[st..i])); continue;
            }
            if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
            {
                int st = i; i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                var w = s[st..i];
                r.Add(new Tok(w.StartsWith("@@") ? K.SysVar : c == '@' ? K.Var : c == '#' ? K.Temp : K.Word, w)); continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "!=" or ">=" or "<=" or "!<" or "!>" or "+=" or "-=" or "*=" or "/=" or "||" or "::")
            { r.Add(new Tok(K.Op, two)); i += 2; continue; }
            r.Add(new Tok(K.Op, c.ToString())); i++;
        }
        return r;
    }

    static string Quoted(string s, ref int i, char close)
    {
        var sb = new StringBuilder();
        i++;
        while (i < s.Length)
        {
            if (s[i] == close)
            {
                if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                i++; break;
            }
            sb.Append(s[i++]);
        }
        return sb.ToString();
    }

    // ---------------------------------------------------------------- statements

    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "IF", "BEGIN", "END", "ELSE", "CREATE", "ALTER", "DROP",
        "EXEC", "EXECUTE", "PRINT", "RETURN", "USE", "TRUNCATE", "COMMIT", "ROLLBACK", "SAVE", "BACKUP", "RESTORE",
        "MERGE", "GRANT", "DENY", "REVOKE", "WHILE", "RAISERROR", "THROW", "WITH", "GO", "DBCC", "CHECKPOINT"
    };

    public static List<Node> Parse(List<Tok> t)
    {
        int i = 0;
        var r = new List<Node>();
        while (i < t.Count)
        {
            if (t[i].IsOp(";")) { i++; continue; }
            if (t[i].Is("END") || t[i].Is("ELSE")) throw new TdsError(156, $"Incorrect syntax near the keyword '{t[i].T.ToUpperInvariant()}'.");
            r.Add(ParseOne(t, ref i));
        }
        return r;
    }

    static Node ParseOne(List<Tok> t, ref int i)
    {
        while (i < t.Count && t[i].IsOp(";")) i++;
        if (i >= t.Count) throw new TdsError(102, "Incorrect syntax near the end of the batch.");
        var tok = t[i];
        if (tok.Is("BEGIN") && !(i + 1 < t.Count && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION") || t[i + 1].Is("DISTRIBUTED") || t[i + 1].Is("TRY") || t[i + 1].Is("CATCH"))))
        {
            i++;
            var block = new List<Node>();
            while (true)
            {
                while (i < t.Count && t[i].IsOp(";")) i++;
                if (i >= t.Count) throw new TdsError(102, "Incorrect syntax near the end of the batch; END expected.");
                if (t[i].Is("END")) { i++; break; }
                block.Add(ParseOne(t, ref i));
            }
            return new Node { Block = block };
        }
        // BEGIN TRY and BEGIN CATCH are refused here, unlike SQL Server, which runs TRY...CATCH
        // blocks.
        if (tok.Is("BEGIN") && i + 1 < t.Count && (t[i + 1].Is("TRY") || t[i + 1].Is("CATCH"))) throw Unsupported("BEGIN TRY");
        if (tok.Is("IF"))
        {
            i++;
            var cond = Simple(t, ref i, true);
            var node = new Node { IsIf = true, Toks = cond, Then = ParseOne(t, ref i) };
            int j = i;
            while (j < t.Count && t[j].IsOp(";")) j++;
            if (j < t.Count && t[j].Is("ELSE")) { i = j + 1; node.Else = ParseOne(t, ref i); }
            return node;
        }
        return new Node { Toks = Simple(t, ref i, false) };
    }

    /// <summary>Collects one plain statement (or an IF condition) up to the next statement start at depth 0.</summary>
    static List<Tok> Simple(List<Tok> t, ref int i, bool condition)
    {
        int start = i, depth = 0, cases = 0;
        string first = condition ? "IF" : t[i].U ?? "";
        bool seenValues = false, seenSet = false, seenMain = false, seenAlterAction = false, rest = false;
        if (first == "CREATE" || first == "ALTER")
        {
            for (int k = i + 1; k < Math.Min(t.Count, i + 4); k++)
                if (t[k].Is("VIEW") || t[k].Is("PROCEDURE") || t[k].Is("PROC") || t[k].Is("FUNCTION") || t[k].Is("TRIGGER")) rest = true;
        }
        var r = new List<Tok>();
        for (; i < t.Count; i++)
        {
            var x = t[i];
            if (rest) { r.Add(x); continue; }
            if (x.IsOp("(")) depth++;
            else if (x.IsOp(")")) depth--;
            else if (x.Is("CASE")) cases++;
            else if (depth == 0 && x.IsOp(";")) break;
            if (depth == 0 && i > start && x.K == K.Word && Starts.Contains(x.T))
            {
                var prev = t[i - 1];
                string u = x.U;
                bool boundary = true;
                if (u == "END" && cases > 0) { cases--; boundary = false; }
                else if (u == "ELSE" && cases > 0) boundary = false;
                else if (u == "SELECT" && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || prev.IsOp("("))) boundary = false;
                else if (u == "SELECT" && first == "INSERT" && !seenValues) { seenValues = true; boundary = false; }
                else if ((u == "SELECT" || u == "INSERT" || u == "UPDATE" || u == "DELETE") && first == "WITH" && !seenMain) { seenMain = true; boundary = false; }
                else if (u == "SET" && first == "UPDATE" && !seenSet) { seenSet = true; boundary = false; }
                else if ((u == "DELETE" || u == "UPDATE") && prev.Is("ON")) boundary = false;
                else if (u == "WITH" && !(i + 2 < t.Count && t[i + 1].IsName && (t[i + 2].Is("AS") || t[i + 2].IsOp("(")))) boundary = false;
                else if (u == "ALTER" && i + 1 < t.Count && t[i + 1].Is("COLUMN") && first == "ALTER") boundary = false;
                else if ((u == "DROP" || u == "ALTER") && first == "ALTER" && !seenAlterAction) { seenAlterAction = true; boundary = false; }
                else if (u == "SET" && (first == "ALTER" || first == "BACKUP")) boundary = false;
                else if (u == "DEFAULT" || (u == "SELECT" && first == "DECLARE" && prev.IsOp("="))) boundary = false;
                if (boundary) break;
            }
            if (depth == 0 && (x.Is("VALUES") || (x.Is("DEFAULT") && first == "INSERT"))) seenValues = true;
            if (depth == 0 && x.Is("ADD") && first == "ALTER") seenAlterAction = true;
            r.Add(x);
        }
        return r;
    }

    // ---------------------------------------------------------------- helpers

    public static int Close(List<Tok> t, int open)
    {
        int d = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")") && --d == 0) return i;
        }
        throw new TdsError(102, "Incorrect syntax: missing ')'.");
    }

    public static List<List<Tok>> Split(List<Tok> t, int from, int to, string sep = ",")
    {
        var r = new List<List<Tok>> { new() };
        int d = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")")) d--;
            if (d == 0 && t[i].IsOp(sep)) { r.Add(new()); continue; }
            r[^1].Add(t[i]);
        }
        return r;
    }

    /// <summary>T-SQL text of tokens (a kept procedure body is lexed again when it runs).</summary>
    public static string Text(IEnumerable<Tok> t) =>
        string.Join(" ", t.Select(x => x.K switch { K.Str => "N" + Lit(x.T), K.QName => "[" + x.T.Replace("]", "]]") + "]", K.Bin => "0x" + x.T, _ => x.T }));

    public static string Ident(string name) => "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
    public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    static readonly HashSet<string> PgReserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "analyse", "analyze", "array", "asymmetric", "both", "do", "leading", "trailing", "limit", "placing", "returning",
        "symmetric", "variadic", "verbose", "window", "localtime", "localtimestamp", "freeze", "ilike", "notnull",
        "overlaps", "similar", "tablesample", "concurrently", "lateral", "year", "month", "day", "hour", "minute", "second"
    };

    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase)
    { "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "TABLOCK", "TABLOCKX", "PAGLOCK", "READPAST", "XLOCK", "NOWAIT", "READCOMMITTED", "SERIALIZABLE", "REPEATABLEREAD", "INDEX", "FORCESEEK" };

    static string Unit(Tok t)
    {
        string u = (t.K == K.Str ? t.T : t.T).ToLowerInvariant();
        return u switch
        {
            "yy" or "yyyy" or "year" => "year", "qq" or "q" or "quarter" => "quarter", "mm" or "m" or "month" => "month",
            "dy" or "y" or "dayofyear" => "dayofyear", "dd" or "d" or "day" => "day", "wk" or "ww" or "week" => "week",
            "dw" or "w" or "weekday" => "weekday", "hh" or "hour" => "hour", "mi" or "n" or "minute" => "minute",
            "ss" or "s" or "second" => "second", "ms" or "millisecond" => "millisecond", "mcs" or "microsecond" => "microsecond",
            "ns" or "nanosecond" => "nanosecond", "iso_week" or "isowk" or "isoww" => "iso_week", "tzoffset" or "tz" => "tzoffset",
            _ => throw new TdsError(155, $"'{t.T}' is not a recognized datepart option.")
        };
    }

    /// <summary>Maps a T-SQL data type at t[i] to PostgreSQL. ddl: a column definition (strings become citext).</summary>
    public static string PgType(List<Tok> t, ref int i, bool ddl)
    {
        if (i >= t.Count || !t[i].IsName) throw new TdsError(102, "Incorrect syntax: data type expected.");
        string name = t[i].T.ToLowerInvariant();
        i++;
        if (name == "dbo" || name == "sys") { i++; name = t[i].T.ToLowerInvariant(); i++; }
        if (name == "double" && i < t.Count && t[i].Is("precision")) i++;
        if ((name == "national" || name == "char" || name == "character") && i < t.Count && t[i].Is("varying")) { i++; name = "varchar"; }
        var args = new List<string>();
        if (i < t.Count && t[i].IsOp("("))
        {
            int c = Close(t, i);
            foreach (var a in Split(t, i + 1, c)) args.Add(string.Concat(a.Select(x => x.T)).ToLowerInvariant());
            i = c + 1;
        }
        string a0 = args.Count > 0 ? args[0] : null;
        switch (name)
        {
            case "int": case "integer": return "int4";
            case "bigint": return "int8";
            case "smallint": case "tinyint": return "int2";
            case "bit": return "boolean";
            case "decimal": case "numeric": case "dec":
                return $"numeric({a0 ?? "18"},{(args.Count > 1 ? args[1] : "0")})";
            case "money": return "numeric(19,4)";
            case "smallmoney": return "numeric(10,4)";
            case "float": return a0 != null && int.Parse(a0) <= 24 ? "float4" : "float8";
            case "double": return "float8";
            case "real": return "float4";
            case "nvarchar": case "varchar": case "nchar": case "char": case "character": case "ntext": case "text": case "sysname":
                // Fixed-length char and nchar columns become citext and are not padded with spaces
                // here, unlike SQL Server, which pads them to their declared length.
                if (ddl) return "citext";
                if (a0 == null || a0 == "max" || name is "ntext" or "text") return a0 == null && name is not ("ntext" or "text") ? "varchar(30)" : "text";
                return (name is "nchar" or "char" or "character" ? "char(" : "varchar(") + a0 + ")";
            case "datetime": return "timestamp(3)";
            case "smalldatetime": return "timestamp(0)";
            // Fractional seconds are cut to six digits here, while SQL Server's datetime2 keeps up
            // to seven.
            case "datetime2": return $"timestamp({Math.Min(6, int.Parse(a0 ?? "7"))})";
            case "date": return "date";
            // Cut to six fractional digits here, while SQL Server's time keeps up to seven.
            case "time": return $"time({Math.Min(6, int.Parse(a0 ?? "7"))})";
            // The offset a value was given with is not kept here, unlike SQL Server's
            // datetimeoffset, which stores it with the value.
            case "datetimeoffset": return "timestamptz";
            case "uniqueidentifier": return "uuid";
            // rowversion becomes a plain bytea column that nothing fills here, unlike SQL Server,
            // which sets a new value on every insert and update.
            case "varbinary": case "binary": case "image": case "rowversion": case "timestamp": return "bytea";
            case "xml": return "xml";
            case "sql_variant": return "text";
        }
        throw new TdsError(2715, $"Column, parameter, or variable: Cannot find data type {name}.");
    }

    static readonly Dictionary<int, string> Styles = new()
    {
        [1] = "MM/DD/YY", [101] = "MM/DD/YYYY", [2] = "YY.MM.DD", [102] = "YYYY.MM.DD", [3] = "DD/MM/YY", [103] = "DD/MM/YYYY",
        [4] = "DD.MM.YY", [104] = "DD.MM.YYYY", [5] = "DD-MM-YY", [105] = "DD-MM-YYYY", [106] = "DD Mon YYYY", [107] = "Mon DD, YYYY",
        [8] = "HH24:MI:SS", [108] = "HH24:MI:SS", [10] = "MM-DD-YY", [110] = "MM-DD-YYYY", [11] = "YY/MM/DD", [111] = "YYYY/MM/DD",
        [12] = "YYMMDD", [112] = "YYYYMMDD", [20] = "YYYY-MM-DD HH24:MI:SS", [120] = "YYYY-MM-DD HH24:MI:SS",
        [21] = "YYYY-MM-DD HH24:MI:SS.MS", [121] = "YYYY-MM-DD HH24:MI:SS.MS", [126] = "YYYY-MM-DD\"T\"HH24:MI:SS.MS",
        [23] = "YYYY-MM-DD", [114] = "HH24:MI:SS:MS"
    };

    // ---------------------------------------------------------------- rewriting

    /// <summary>Rewrites one plain statement (variables already replaced) to PostgreSQL.</summary>
    public static string ToPg(List<Tok> t, RewriteContext ctx)
    {
        Learn(t, ctx);
        if (t.Count == 0) return "";
        Pivot(t);
        XmlPath(t);
        EmptyStrings(t);
        string u = t[0].U;
        if (u == "CREATE")
        {
            int k = 1;
            bool unique = false;
            while (k < t.Count && (t[k].Is("UNIQUE") || t[k].Is("CLUSTERED") || t[k].Is("NONCLUSTERED"))) { unique |= t[k].Is("UNIQUE"); k++; }
            if (t[k].Is("TABLE")) return CreateTable(t, ctx);
            if (t[k].Is("INDEX")) return CreateIndex(t, k + 1, unique, ctx);
            if (t[k].Is("VIEW"))
            {
                int asAt = t.FindIndex(k, x => x.Is("AS"));
                ctx.After.Add($"COMMENT ON VIEW {Tx(t.GetRange(k + 1, asAt - k - 1), ctx)} IS {Lit(t[asAt - 1].T)}");
                return "CREATE VIEW " + Tx(t.GetRange(k + 1, t.Count - k - 1), ctx, true);
            }
            if (t[k].Is("SCHEMA")) return "CREATE SCHEMA IF NOT EXISTS " + Tx(t.GetRange(k + 1, 1), ctx);
            throw Unsupported("CREATE " + t[k].T.ToUpperInvariant());
        }
        if (u == "ALTER")
        {
            if (t.Count > 1 && t[1].Is("TABLE")) return AlterTable(t, ctx);
            if (t.Count > 1 && t[1].Is("VIEW"))
            {
                int k = 2;
                var name = new List<Tok>();
                while (k < t.Count && !t[k].Is("AS")) name.Add(t[k++]);
                return "DROP VIEW IF EXISTS " + Tx(name, ctx) + "; CREATE VIEW " + Tx(t.GetRange(2, t.Count - 2), ctx, true);
            }
            throw Unsupported("ALTER " + (t.Count > 1 ? t[1].T.ToUpperInvariant() : ""));
        }
        if (u == "DROP" && t.Count > 2 && t[1].Is("INDEX")) return DropIndex(t, ctx);
        if (u == "INSERT" && t.Count > 1 && !t[1].Is("INTO")) t.Insert(1, new Tok(K.Raw, "INTO"));
        if (u == "DELETE" && t.Count > 1 && !t[1].Is("FROM")) t.Insert(1, new Tok(K.Raw, "FROM"));
        // A DELETE with a second FROM (a join) is refused here, though SQL Server accepts it.
        if (u == "DELETE" && t.Skip(2).Any(x => x.Is("FROM"))) throw Unsupported("DELETE ... FROM");
        if (u == "TRUNCATE") return Tx(t, ctx) + " RESTART IDENTITY";
        if (u == "UPDATE") StripSetQualifiers(t);
        if (u == "DROP" && t.Count > 2 && (t[1].Is("PROCEDURE") || t[1].Is("PROC") || t[1].Is("FUNCTION") || t[1].Is("TRIGGER"))) throw Unsupported("DROP " + t[1].T.ToUpperInvariant());
        return Tx(t, ctx);
    }

    /// <summary>
    /// Static PIVOT over a derived table: "(query) a PIVOT (agg(v) FOR p IN ([x], [y])) AS pv" becomes
    /// "(SELECT others, agg(v) FILTER (WHERE p = 'x') AS [x], ... FROM (query) a GROUP BY others) pv",
    /// where others are the query's other output columns.
    /// </summary>
    static void Pivot(List<Tok> t)
    {
        int k;
        while ((k = t.FindIndex(x => x.Is("PIVOT"))) > 0)
        {
            int aliasAt = k - 1, close = t[aliasAt - 1].Is("AS") ? aliasAt - 2 : aliasAt - 1;
            int open = close, d = 0;
            for (; open >= 0; open--) { if (t[open].IsOp(")")) d++; else if (t[open].IsOp("(") && --d == 0) break; }
            // Only a PIVOT over a parenthesised SELECT is rewritten; SQL Server also pivots a
            // table or view named directly.
            if (!t[close].IsOp(")") || open < 0 || !t[open + 1].Is("SELECT")) throw Unsupported("PIVOT");
            int spec = k + 1, specEnd = Close(t, spec), forAt = t.FindIndex(spec, x => x.Is("FOR"));
            var agg = t.GetRange(spec + 1, forAt - spec - 1);
            string value = agg[^2].T, pcol = t[forAt + 1].T;
            int inOpen = forAt + 3;
            var cols = Split(t, inOpen + 1, Close(t, inOpen)).Select(c => c[0].T).ToList();
            int end = specEnd + 1;
            if (end < t.Count && t[end].Is("AS")) end++;
            var pvAlias = t[end];
            var others = new List<Tok>();
            foreach (var name in OutputNames(t, open + 1, close))
                if (!name.Equals(value, StringComparison.OrdinalIgnoreCase) && !name.Equals(pcol, StringComparison.OrdinalIgnoreCase))
                { if (others.Count > 0) others.Add(new Tok(K.Op, ",")); others.Add(new Tok(K.QName, name)); }
            var r = new List<Tok> { new(K.Op, "("), new(K.Word, "SELECT") };
            r.AddRange(others);
            foreach (var c in cols)
            {
                if (r.Count > 2) r.Add(new Tok(K.Op, ","));
                r.AddRange(agg);
                r.AddRange(new[] { new Tok(K.Word, "FILTER"), new Tok(K.Op, "("), new Tok(K.Word, "WHERE"), new Tok(K.QName, pcol), new Tok(K.Op, "="), new Tok(K.Str, c), new Tok(K.Op, ")"), new Tok(K.Word, "AS"), new Tok(K.QName, c) });
            }
            r.Add(new Tok(K.Word, "FROM"));
            r.AddRange(t.GetRange(open, aliasAt - open + 1));
            if (others.Count > 0) { r.Add(new Tok(K.Raw, "GROUP BY")); r.AddRange(others); }
            r.Add(new Tok(K.Op, ")"));
            r.Add(pvAlias);
            t.RemoveRange(open, end - open + 1);
            t.InsertRange(open, r);
        }
    }

    /// <summary>"(SELECT x FROM ... FOR XML PATH(''))" joins the rows' x: "(SELECT string_agg(v, '') FROM (SELECT x FROM ...) AS xml_path(v))".</summary>
    static void XmlPath(List<Tok> t)
    {
        for (int k = 1; k + 5 < t.Count; k++)
        {
            if (!(t[k].Is("FOR") && t[k + 1].Is("XML") && t[k + 2].Is("PATH") && t[k + 4].K == K.Str && t[k + 4].T == "")) continue;
            int open = k - 1, d = 0;
            for (; open >= 0; open--) { if (t[open].IsOp(")")) d++; else if (t[open].IsOp("(") && d-- == 0) break; }
            if (open < 0) throw Unsupported("FOR XML");
            // SQL Server's DISTINCT comes out sorted; PostgreSQL's does not
            string order = t[open + 2].Is("DISTINCT") ? " ORDER BY xml_path.v::text" : "";
            t.RemoveRange(k, 6);
            t.InsertRange(k, new[] { new Tok(K.Op, ")"), new Tok(K.Raw, "AS xml_path(v)") });
            t.InsertRange(open + 1, new[] { new Tok(K.Raw, "SELECT string_agg(xml_path.v::text, ''" + order + ") FROM"), new Tok(K.Op, "(") });
        }
    }

    /// <summary>"col = ''" and "col <> ''": SQL Server reads '' as 1900-01-01 against a date and 0 against a number.</summary>
    static void EmptyStrings(List<Tok> t)
    {
        for (int i = 2; i < t.Count; i++)
        {
            if (t[i].K != K.Str || t[i].T != "" || !(t[i - 1].IsOp("=") || t[i - 1].IsOp("<>") || t[i - 1].IsOp("!=")) || !t[i - 2].IsName) continue;
            int s = i - 2;
            if (s >= 2 && t[s - 1].IsOp(".") && t[s - 2].IsName) s -= 2;
            if (s > 0 && t[s - 1].IsOp(".")) continue;
            var r = new List<Tok>();
            if (!t[i - 1].IsOp("=")) r.Add(new Tok(K.Word, "NOT"));
            r.Add(new Tok(K.Raw, "tsql.is_empty"));
            r.Add(new Tok(K.Op, "("));
            r.AddRange(t.GetRange(s, i - 1 - s));
            r.Add(new Tok(K.Op, ")"));
            t.RemoveRange(s, i - s + 1);
            t.InsertRange(s, r);
            i = s + r.Count - 1;
        }
    }

    /// <summary>The output column names of the SELECT list of the query at t[from..to).</summary>
    static List<string> OutputNames(List<Tok> t, int from, int to)
    {
        int start = from + 1, d = 0, end = to;
        if (t[start].Is("DISTINCT") || t[start].Is("ALL")) start++;
        for (int i = start; i < to; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].Is("FROM")) { end = i; break; }
        }
        var names = new List<string>();
        foreach (var item in Split(t, start, end))
        {
            var last = item[^1];
            if (!last.IsName) throw Unsupported("PIVOT over " + string.Concat(item.Select(x => x.T)));
            names.Add(last.T);
        }
        return names;
    }

    /// <summary>Records the spelling of every name the statement uses (aliases after AS win).</summary>
    static void Learn(List<Tok> t, RewriteContext ctx)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].IsName || t[i].K == K.Word && Starts.Contains(t[i].T)) continue;
            bool alias = i > 0 && t[i - 1].Is("AS");
            if (alias) { ctx.Spelling[t[i].T] = t[i].T; ctx.AliasSpelled.Add(t[i].T); }
            else if (!ctx.AliasSpelled.Contains(t[i].T) && (t[i].K == K.QName || !ctx.Spelling.ContainsKey(t[i].T))) ctx.Spelling[t[i].T] = t[i].T;
        }
    }

    static void StripSetQualifiers(List<Tok> t)
    {
        int set = t.FindIndex(x => x.Is("SET"));
        if (set < 0) return;
        int d = 0;
        for (int i = set + 1; i + 3 < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].Is("FROM") || d == 0 && t[i].Is("WHERE")) return;
            if (d == 0 && (t[i - 1].IsOp(",") || i == set + 1) && t[i].IsName && t[i + 1].IsOp(".") && t[i + 2].IsName && t[i + 3].IsOp("="))
                t.RemoveRange(i, 2);
        }
    }

    /// <summary>The general rewrite of an expression or query.</summary>
    public static string Tx(List<Tok> t, RewriteContext ctx, bool top = false)
    {
        var o = new StringBuilder();
        var insertBefore = new Dictionary<int, string>();
        var orderDepths = new Stack<int>();
        int depth = 0;

        void Emit(string s) { if (o.Length > 0 && s != ")" && s != "," && s != "." && o[^1] != '(' && o[^1] != '.') o.Append(' '); o.Append(s); }
        void EndOrderItem() { if (orderDepths.Count > 0 && orderDepths.Peek() == depth) Emit(NullsFor(o)); }

        for (int i = 0; i < t.Count; i++)
        {
            if (insertBefore.TryGetValue(i, out var ins)) { EndOrderItemAt(i); Emit(ins); }
            var x = t[i];
            bool call = i + 1 < t.Count && t[i + 1].IsOp("(");

            // ORDER BY bookkeeping: add NULLS FIRST/LAST as SQL Server orders NULLs lowest
            if (orderDepths.Count > 0 && orderDepths.Peek() == depth &&
                (x.IsOp(",") || x.Is("OFFSET") || x.Is("FETCH") || x.Is("FOR") || x.Is("OPTION") || x.Is("UNION") || x.Is("EXCEPT") || x.Is("INTERSECT") || x.Is("ROWS") || x.Is("RANGE")))
            {
                EndOrderItem();
                if (!x.IsOp(",")) orderDepths.Pop();
            }
            if (x.IsOp(")") && orderDepths.Count > 0 && orderDepths.Peek() == depth) { EndOrderItem(); orderDepths.Pop(); }

            switch (x.K)
            {
                case K.Str: Emit(Lit(x.T)); continue;
                case K.Num: Emit(x.T); continue;
                case K.Raw: Emit(x.T); continue;
                case K.Bin: Emit("'\\x" + x.T + "'::bytea"); continue;
                // Temporary tables are refused here, unlike SQL Server, which creates them in
                // tempdb.
                case K.Temp: throw Unsupported("#temporary tables");
                case K.Var: throw new TdsError(137, $"Must declare the scalar variable \"{x.T}\".", 15);
                case K.SysVar: throw Unsupported(x.T);
                case K.QName:
                    if (i + 4 < t.Count && t[i + 1].IsOp(".") && t[i + 2].IsName && t[i + 3].IsOp(".") && t[i + 4].IsName && !(i + 5 < t.Count && t[i + 5].IsOp(".")))
                    {
                        if (string.Equals(x.T, ctx.Database, StringComparison.OrdinalIgnoreCase)) { i++; continue; }
                        if (!x.T.Equals("dbo", StringComparison.OrdinalIgnoreCase)) throw new TdsError(40515, $"Reference to database and/or server name in '{x.T}.{t[i + 2].T}.{t[i + 4].T}' is not supported in this version of SQL Server.", 15);
                    }
                    Emit(Ident(x.T)); continue;
                case K.Op:
                    if (x.T == "(") depth++;
                    if (x.T == ")") depth--;
                    if (x.T == "(" && i + 2 < t.Count && t[i + 1].K == K.Word && Hints.Contains(t[i + 1].T) && (t[i + 2].IsOp(")") || t[i + 2].IsOp(",")))
                    { i = Close(t, i); depth--; continue; }
                    // The compound operators += and -= are refused here, though SQL Server accepts
                    // them.
                    Emit(x.T == "!<" ? ">=" : x.T == "!>" ? "<=" : x.T == "+=" || x.T == "-=" ? throw Unsupported(x.T) : x.T);
                    continue;
            }

            // words
            string u = x.U;
            if (i + 4 < t.Count && t[i + 1].IsOp(".") && t[i + 2].IsName && t[i + 3].IsOp(".") && t[i + 4].IsName && !(i + 5 < t.Count && t[i + 5].IsOp(".")) && !call)
            {
                if (string.Equals(x.T, ctx.Database, StringComparison.OrdinalIgnoreCase)) { i++; continue; }
                if (u != "DBO") throw new TdsError(40515, $"Reference to database and/or server name in '{x.T}.{t[i + 2].T}.{t[i + 4].T}' is not supported in this version of SQL Server.", 15);
            }
            if (u == "INFORMATION_SCHEMA" && i + 1 < t.Count && t[i + 1].IsOp(".")) { Emit("tsql_information_schema"); continue; }
            if (u == "WITH" && i + 2 < t.Count && t[i + 1].IsOp("(") && t[i + 2].K == K.Word && Hints.Contains(t[i + 2].T)) { i = Close(t, i + 1); continue; }
            // These are refused here, though SQL Server supports all of them.
            if (u == "PIVOT" || u == "UNPIVOT" || u == "MERGE" || u == "OUTPUT" || (u == "FOR" && i + 1 < t.Count && (t[i + 1].Is("XML") || t[i + 1].Is("JSON") || t[i + 1].Is("BROWSE"))))
                throw Unsupported(u == "FOR" ? "FOR " + t[i + 1].T.ToUpperInvariant() : u);
            if (u == "OPTION" && call) { i = Close(t, i + 1); continue; }
            if (u == "CURRENT_TIMESTAMP" && !call) { Emit("tsql.getdate()"); continue; }
            if (u == "ORDER" && i + 1 < t.Count && t[i + 1].Is("BY")) { Emit("ORDER BY"); i++; orderDepths.Push(depth); continue; }
            if (u == "APPLY")
            {
                bool outer = o.ToString().TrimEnd().EndsWith("OUTER", StringComparison.OrdinalIgnoreCase);
                o.Length = o.ToString().TrimEnd().Length - 5;
                Emit(outer ? "LEFT JOIN LATERAL" : "CROSS JOIN LATERAL");
                if (outer && i + 1 < t.Count && t[i + 1].IsOp("("))
                {
                    int c = Close(t, i + 1) + 1;
                    if (c < t.Count && t[c].Is("AS")) c++;
                    if (c < t.Count && t[c].IsName) c++;
                    insertBefore[c] = "ON TRUE";
                }
                continue;
            }
            if (u == "SELECT")
            {
                Emit("SELECT");
                int j = i + 1;
                if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) { Emit(t[j].T); j++; }
                if (j < t.Count && t[j].Is("TOP"))
                {
                    string n;
                    int k;
                    if (t[j + 1].IsOp("(")) { int c = Close(t, j + 1); n = Tx(t.GetRange(j + 2, c - j - 2), ctx); k = c + 1; }
                    else { n = t[j + 1].T; k = j + 2; }
                    // TOP ... PERCENT and TOP ... WITH TIES are refused here, though SQL Server
                    // supports both.
                    if (k < t.Count && (t[k].Is("PERCENT") || t[k].Is("WITH"))) throw Unsupported("TOP " + t[k].T.ToUpperInvariant());
                    int end = SelectEnd(t, k);
                    // Without ORDER BY, SQL Server's TOP reads in key order; PostgreSQL's heap order moves on update.
                    insertBefore[end] = (HasOrderBy(t, k, end) ? "" : "ORDER BY 1 ") + "LIMIT " + n;
                    j = k;
                }
                i = j - 1;
                continue;
            }
            // UPDATE TOP and DELETE TOP are refused here, though SQL Server accepts them.
            if ((u == "UPDATE" || u == "DELETE") && i + 1 < t.Count && t[i + 1].Is("TOP")) throw Unsupported(u + " TOP");
            if (call)
            {
                int c = Close(t, i + 1);
                var args = Split(t, i + 2, c);
                string Arg(int n) => Tx(args[n], ctx);
                string AllArgs(int from) => string.Join(", ", args.Skip(from).Select(a => Tx(a, ctx)));
                string fn = null;
                switch (u)
                {
                    case "ISNULL": case "COALESCE":
                        // a bit with 0 or 1 in place of NULL
                        if (args.Count == 2 && args[1].Count == 1 && args[1][0].T is "0" or "1") fn = "tsql.isnull(" + AllArgs(0) + ")";
                        else if (u == "ISNULL") fn = "coalesce(" + AllArgs(0) + ")";
                        break;
                    case "COUNT": case "COUNT_BIG":
                        {
                            string inner = "count(" + Tx(t.GetRange(i + 2, c - i - 2), ctx) + ")";
                            if (c + 1 < t.Count && t[c + 1].Is("OVER")) { int oc = Close(t, c + 2); inner += " OVER (" + Tx(t.GetRange(c + 3, oc - c - 3), ctx) + ")"; c = oc; }
                            fn = u == "COUNT" ? "CAST(" + inner + " AS int4)" : inner;
                            break;
                        }
                    case "CAST": case "TRY_CAST":
                        {
                            int asAt = -1, d = 0;
                            for (int k = i + 2; k < c; k++) { if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")")) d--; else if (d == 0 && t[k].Is("AS")) asAt = k; }
                            int p = asAt + 1;
                            string type = PgType(t, ref p, false);
                            fn = "CAST(" + Tx(t.GetRange(i + 2, asAt - i - 2), ctx) + " AS " + type + ")";
                            break;
                        }
                    case "CONVERT": case "TRY_CONVERT":
                        {
                            int p = 0;
                            string type = PgType(args[0], ref p, false);
                            string e = Arg(1);
                            int style = args.Count > 2 ? int.Parse(string.Concat(args[2].Select(z => z.T)), CultureInfo.InvariantCulture) : 0;
                            bool toText = type.StartsWith("varchar") || type.StartsWith("char") || type == "text";
                            // A style missing from the table, such as 100, gives error 281 here,
                            // though SQL Server accepts it.
                            if (style != 0 && !Styles.ContainsKey(style)) throw new TdsError(281, $"{style} is not a valid style number when converting.");
                            if (style != 0 && toText) fn = $"CAST(tsql.style_text({e}, '{Styles[style]}') AS {type})";
                            else if (style != 0 && (type.StartsWith("timestamp") || type == "date")) fn = $"CAST(to_timestamp(CAST({e} AS text), '{Styles[style]}') AS {type})";
                            else fn = $"CAST({e} AS {type})";
                            break;
                        }
                    case "IIF": fn = $"CASE WHEN {Arg(0)} THEN {Arg(1)} ELSE {Arg(2)} END"; break;
                    case "DATEADD": case "DATEDIFF": case "DATEDIFF_BIG": case "DATEPART": case "DATENAME":
                        fn = $"tsql.{(u == "DATEDIFF_BIG" ? "datediff" : u.ToLowerInvariant())}('{Unit(args[0][0])}'";
                        for (int a = 1; a < args.Count; a++)
                            fn += ", " + (a == 1 && u == "DATEADD" ? Arg(a) : DateArg(args[a], ctx));
                        fn += ")";
                        break;
                    case "YEAR": case "MONTH": case "DAY": fn = $"tsql.datepart('{u.ToLowerInvariant()}', {Arg(0)})"; break;
                    case "GETDATE": case "SYSDATETIME": fn = "tsql.getdate()"; break;
                    case "GETUTCDATE": case "SYSUTCDATETIME": fn = "tsql.getutcdate()"; break;
                    case "NEWID": fn = "gen_random_uuid()"; break;
                    case "REPLICATE": fn = "repeat(" + AllArgs(0) + ")"; break;
                    case "LEN": case "DATALENGTH": case "CHARINDEX": case "SPACE": case "STUFF": case "QUOTENAME": case "SQUARE":
                    case "DB_ID": case "DB_NAME": case "OBJECT_ID": case "HAS_DBACCESS": case "SERVERPROPERTY": case "SCOPE_IDENTITY": case "IDENT_CURRENT":
                    case "COL_NAME": case "SCHEMA_NAME": case "SUSER_SNAME": case "SUSER_NAME": case "USER_NAME": case "EOMONTH": case "DATEFROMPARTS":
                    case "ISNUMERIC": case "OBJECT_NAME": case "IS_SRVROLEMEMBER": case "IS_MEMBER":
                    case "DATABASEPROPERTYEX": case "HOST_NAME": case "APP_NAME": case "CHAR": case "NCHAR": case "UNICODE": case "OBJECTPROPERTY":
                        fn = $"tsql.{u.ToLowerInvariant()}(" + (args.Count == 1 && args[0].Count == 0 ? "" : AllArgs(0)) + ")";
                        break;
                    // These functions are refused here, though SQL Server provides them.
                    case "FORMAT": case "OPENJSON": case "OPENQUERY": case "OPENROWSET": case "OPENXML": case "CONTAINS": case "FREETEXT": case "STRING_SPLIT": case "CHECKSUM": case "BINARY_CHECKSUM":
                        throw Unsupported(u);
                }
                if (fn != null) { Emit(fn); i = c; continue; }
                Emit(PgReserved.Contains(x.T) ? Ident(x.T) : x.T);
                continue;
            }
            Emit(PgReserved.Contains(x.T) ? Ident(x.T) : x.T);
        }
        if (insertBefore.TryGetValue(t.Count, out var tail)) { EndOrderItemAt(t.Count); Emit(tail); }
        while (orderDepths.Count > 0) { if (orderDepths.Peek() == depth) Emit(NullsFor(o)); orderDepths.Pop(); }
        return o.ToString();

        void EndOrderItemAt(int at)
        {
            if (orderDepths.Count > 0 && orderDepths.Peek() == depth) { Emit(NullsFor(o)); orderDepths.Pop(); }
        }
    }

    /// <summary>A date argument; a number n means 1900-01-01 plus n days, as in SQL Server.</summary>
    static string DateArg(List<Tok> a, RewriteContext ctx)
    {
        if (a.Count == 1 && a[0].K == K.Num) return $"(TIMESTAMP '1900-01-01' + {a[0].T} * interval '1 day')";
        if (a.Count == 2 && a[0].IsOp("-") && a[1].K == K.Num) return $"(TIMESTAMP '1900-01-01' - {a[1].T} * interval '1 day')";
        return Tx(a, ctx);
    }

    /// <summary>NULLS FIRST for an ascending ORDER BY item, NULLS LAST for a descending one.</summary>
    static string NullsFor(StringBuilder o)
    {
        var s = o.ToString().TrimEnd();
        if (s.EndsWith(" FIRST", StringComparison.OrdinalIgnoreCase) || s.EndsWith(" LAST", StringComparison.OrdinalIgnoreCase)) return "";
        return s.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase) ? "NULLS LAST" : "NULLS FIRST";
    }

    static bool HasOrderBy(List<Tok> t, int k, int end)
    {
        int d = 0;
        for (int i = k; i < end; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].Is("ORDER")) return true;
        }
        return false;
    }

    /// <summary>Where a SELECT starting before index k ends (its TOP becomes a LIMIT there).</summary>
    static int SelectEnd(List<Tok> t, int k)
    {
        int d = 0;
        for (int i = k; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")")) { if (d == 0) return i; d--; }
            else if (d == 0 && (t[i].Is("UNION") || t[i].Is("EXCEPT") || t[i].Is("INTERSECT") || t[i].Is("OPTION"))) throw Unsupported("TOP inside UNION");
        }
        return t.Count;
    }

    // ---------------------------------------------------------------- DDL

    static string CreateTable(List<Tok> t, RewriteContext ctx)
    {
        int open = t.FindIndex(x => x.IsOp("("));
        var name = t.GetRange(2, open - 2);
        if (name.Any(x => x.K == K.Temp)) throw Unsupported("#temporary tables");
        string table = Tx(name, ctx);
        int close = Close(t, open);
        var items = new List<string>();
        var comments = new List<string> { $"COMMENT ON TABLE {table} IS {Lit(name[^1].T)}" };
        foreach (var item in Split(t, open + 1, close))
        {
            if (item.Count == 0) continue;
            if (item[0].K == K.Word && (item[0].Is("CONSTRAINT") || item[0].Is("PRIMARY") || item[0].Is("UNIQUE") || item[0].Is("FOREIGN") || item[0].Is("CHECK")))
            { items.Add(Constraint(item, ctx)); continue; }
            // An inline INDEX in CREATE TABLE builds no index here, unlike SQL Server, which
            // creates it with the table.
            if (item[0].Is("INDEX")) continue;
            items.Add(ColumnDef(item, ctx));
            comments.Add($"COMMENT ON COLUMN {table}.{Ident(item[0].T)} IS {Lit(item[0].T)}");
        }
        ctx.After.AddRange(comments);
        return $"CREATE TABLE {table} ({string.Join(", ", items)})";
    }

    static string ColumnDef(List<Tok> item, RewriteContext ctx)
    {
        int p = 1;
        if (p < item.Count && item[p].Is("AS")) throw Unsupported("computed columns");
        string length = TextLength(item, p);
        string type = PgType(item, ref p, true);
        var o = new StringBuilder(Ident(item[0].T) + " " + type);
        if (length != null) o.Append($" CONSTRAINT {Ident(item[0].T + "$len")} CHECK (char_length({Ident(item[0].T)}) <= {length})");
        for (; p < item.Count; p++)
        {
            var x = item[p];
            if (x.Is("IDENTITY"))
            {
                o.Append(" GENERATED BY DEFAULT AS IDENTITY");
                if (p + 1 < item.Count && item[p + 1].IsOp("("))
                {
                    int c = Close(item, p + 1);
                    var a = Split(item, p + 2, c);
                    o.Append($" (START WITH {a[0][^1].T} INCREMENT BY {a[1][^1].T})");
                    p = c;
                }
                continue;
            }
            if (x.Is("CLUSTERED") || x.Is("NONCLUSTERED") || x.Is("ROWGUIDCOL") || x.Is("SPARSE")) continue;
            // The collation is dropped, so a case-sensitive collation has no effect here, unlike
            // SQL Server.
            if (x.Is("COLLATE")) { p++; continue; }
            if (x.Is("DEFAULT"))
            {
                int e = p + 1;
                while (e < item.Count && !(item[e].IsName && (item[e].Is("NOT") || item[e].Is("NULL") || item[e].Is("CONSTRAINT") || item[e].Is("PRIMARY") || item[e].Is("UNIQUE") || item[e].Is("IDENTITY") || item[e].Is("REFERENCES") || item[e].Is("CHECK")))) e++;
                var expr = item.GetRange(p + 1, e - p - 1);
                o.Append(" DEFAULT " + DefaultExpr(expr, type, ctx));
                p = e - 1;
                continue;
            }
            if (x.Is("PRIMARY") || x.Is("UNIQUE") || x.Is("REFERENCES") || x.Is("CHECK") || x.Is("CONSTRAINT"))
            {
                o.Append(" " + Constraint(item.GetRange(p, item.Count - p), ctx));
                break;
            }
            o.Append(" " + Tx(new List<Tok> { x }, ctx));
        }
        return o.ToString();
    }

    /// <summary>The declared length of a (n)(var)char column type at t[p], which citext does not keep.</summary>
    static string TextLength(List<Tok> t, int p)
    {
        if (p + 3 < t.Count && t[p].IsName && t[p].T.ToLowerInvariant() is "nvarchar" or "varchar" or "nchar" or "char" && t[p + 1].IsOp("(") && t[p + 2].K == K.Num && t[p + 3].IsOp(")"))
            return t[p + 2].T;
        return null;
    }

    static string DefaultExpr(List<Tok> expr, string type, RewriteContext ctx)
    {
        var s = Tx(expr, ctx);
        if (type == "boolean")
        {
            var bare = s.Replace("(", "").Replace(")", "").Trim();
            if (bare == "0") return "false";
            if (bare == "1") return "true";
        }
        return "(" + s + ")";
    }

    /// <summary>A table or column constraint without SQL Server's storage options.</summary>
    static string Constraint(List<Tok> item, RewriteContext ctx)
    {
        var r = new List<Tok>();
        bool keyList = false;
        for (int i = 0; i < item.Count; i++)
        {
            var x = item[i];
            if (x.Is("CLUSTERED") || x.Is("NONCLUSTERED")) continue;
            if (x.Is("PRIMARY") || x.Is("UNIQUE")) keyList = true;
            if (x.Is("REFERENCES") || x.Is("FOREIGN")) keyList = false;
            if (keyList && (x.Is("ASC") || x.Is("DESC"))) continue;
            if (x.Is("WITH") && i + 1 < item.Count && (x.Is("WITH") && item[i + 1].IsOp("(")) ) { i = Close(item, i + 1); continue; }
            if (x.Is("WITH") && i + 1 < item.Count && (item[i + 1].Is("CHECK") || item[i + 1].Is("NOCHECK"))) { i++; continue; }
            if (x.Is("ON") && i + 1 < item.Count && (item[i + 1].Is("PRIMARY") || item[i + 1].Is("DEFAULT"))) { i++; continue; }
            if (x.Is("NOT") && i + 2 < item.Count && item[i + 1].Is("FOR") && item[i + 2].Is("REPLICATION")) { i += 2; continue; }
            r.Add(x);
        }
        return Tx(r, ctx);
    }

    static string CreateIndex(List<Tok> t, int k, bool unique, RewriteContext ctx)
    {
        string ix = t[k].T;
        int on = k + 1;
        var open = t.FindIndex(on, x => x.IsOp("("));
        var tableToks = t.GetRange(on + 1, open - on - 1);
        string table = Tx(tableToks, ctx);
        int close = Close(t, open);
        var cols = Tx(t.GetRange(open + 1, close - open - 1), ctx);
        var o = new StringBuilder($"CREATE {(unique ? "UNIQUE " : "")}INDEX {Ident(tableToks[^1].T + "." + ix)} ON {table} ({cols})");
        for (int i = close + 1; i < t.Count; i++)
        {
            if (t[i].Is("INCLUDE")) { int c = Close(t, i + 1); o.Append(" INCLUDE (" + Tx(t.GetRange(i + 2, c - i - 2), ctx) + ")"); i = c; }
            else if (t[i].Is("WHERE"))
            {
                int e = i + 1;
                while (e < t.Count && !t[e].Is("WITH") && !(t[e].Is("ON") && e + 1 < t.Count)) e++;
                o.Append(" WHERE " + Tx(t.GetRange(i + 1, e - i - 1), ctx)); i = e - 1;
            }
            else if (t[i].Is("WITH") && i + 1 < t.Count && t[i + 1].IsOp("(")) i = Close(t, i + 1);
            else if (t[i].Is("ON")) i++;
        }
        return o.ToString();
    }

    static string DropIndex(List<Tok> t, RewriteContext ctx)
    {
        int onAt = t.FindIndex(x => x.Is("ON"));
        bool ifExists = t.Count > 3 && t[2].Is("IF") && t[3].Is("EXISTS");
        int k = ifExists ? 4 : 2;
        List<Tok> table; string ix;
        if (onAt > 0) { ix = t[k].T; table = t.GetRange(onAt + 1, t.Count - onAt - 1); }
        else { ix = t[^1].T; table = t.GetRange(k, t.Count - k - 2); }
        string schema = table.Count >= 3 ? Ident(table[^3].T) : "dbo";
        return $"DROP INDEX {(ifExists ? "IF EXISTS " : "")}{schema}.{Ident(table[^1].T + "." + ix)}";
    }

    static string AlterTable(List<Tok> t, RewriteContext ctx)
    {
        int k = 2;
        var name = new List<Tok>();
        while (k < t.Count && (t[k].IsName && !IsAlterAction(t[k]) || t[k].IsOp("."))) name.Add(t[k++]);
        string table = Tx(name, ctx);
        if (k < t.Count && t[k].Is("WITH") && k + 1 < t.Count && (t[k + 1].Is("CHECK") || t[k + 1].Is("NOCHECK"))) k += 2;
        if (k >= t.Count) throw new TdsError(102, "Incorrect syntax near the end of the statement.");
        var action = t[k];
        var rest = t.GetRange(k + 1, t.Count - k - 1);
        // CHECK and NOCHECK CONSTRAINT do nothing here, while SQL Server turns checking of the
        // constraint on or off.
        if (action.Is("CHECK") || action.Is("NOCHECK")) return "SELECT 1 WHERE false";
        if (action.Is("ADD"))
        {
            if (rest[0].Is("CONSTRAINT") && rest.Count > 2 && rest[2].Is("DEFAULT") || rest[0].Is("DEFAULT"))
            {
                int forAt = rest.FindIndex(x => x.Is("FOR"));
                int d = rest.FindIndex(x => x.Is("DEFAULT"));
                return $"ALTER TABLE {table} ALTER COLUMN {Ident(rest[forAt + 1].T)} SET DEFAULT ({Tx(rest.GetRange(d + 1, forAt - d - 1), ctx)})";
            }
            if (rest[0].Is("CONSTRAINT") || rest[0].Is("PRIMARY") || rest[0].Is("FOREIGN") || rest[0].Is("UNIQUE") || rest[0].Is("CHECK"))
                return $"ALTER TABLE {table} ADD " + string.Join(", ADD ", Split(rest, 0, rest.Count).Select(c => Constraint(c, ctx)));
            var defs = Split(rest, 0, rest.Count);
            foreach (var c in defs) ctx.After.Add($"COMMENT ON COLUMN {table}.{Ident(c[0].T)} IS {Lit(c[0].T)}");
            return $"ALTER TABLE {table} " + string.Join(", ", defs.Select(c => "ADD COLUMN " + ColumnDef(c, ctx)));
        }
        if (action.Is("DROP"))
        {
            var parts = new List<string>();
            string what = "COLUMN";
            foreach (var c in Split(rest, 0, rest.Count))
            {
                int p = 0;
                if (c[p].Is("CONSTRAINT") || c[p].Is("COLUMN")) what = c[p++].T.ToUpperInvariant();
                bool ifx = p + 1 < c.Count && c[p].Is("IF") && c[p + 1].Is("EXISTS");
                if (ifx) p += 2;
                parts.Add($"DROP {what} {(ifx ? "IF EXISTS " : "")}{Ident(c[p].T)}");
            }
            return $"ALTER TABLE {table} " + string.Join(", ", parts);
        }
        if (action.Is("ALTER") && rest.Count > 1 && rest[0].Is("COLUMN"))
        {
            string col = Ident(rest[1].T);
            int p = 2;
            string length = TextLength(rest, p);
            string type = PgType(rest, ref p, true);
            string check = Ident(rest[1].T + "$len");
            var o = $"ALTER TABLE {table} DROP CONSTRAINT IF EXISTS {check}, ALTER COLUMN {col} TYPE {type} USING {col}::{type}";
            if (length != null) o += $", ADD CONSTRAINT {check} CHECK (char_length({col}) <= {length})";
            for (; p < rest.Count; p++)
            {
                if (rest[p].Is("NOT") && p + 1 < rest.Count && rest[p + 1].Is("NULL")) { o += $", ALTER COLUMN {col} SET NOT NULL"; p++; }
                else if (rest[p].Is("NULL")) o += $", ALTER COLUMN {col} DROP NOT NULL";
            }
            return o;
        }
        throw Unsupported("ALTER TABLE " + action.T.ToUpperInvariant());
    }

    static bool IsAlterAction(Tok x) => x.Is("ADD") || x.Is("DROP") || x.Is("ALTER") || x.Is("WITH") || x.Is("CHECK") || x.Is("NOCHECK");
}
