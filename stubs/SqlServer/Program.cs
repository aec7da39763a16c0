// SQL Server stand-in for tests: listens on 127.0.0.1:1433, speaks the TDS that System.Data.SqlClient and EF6 use,
// and runs each statement on PostgreSQL (one PostgreSQL database per SQL Server database name, in lower case).
// Settings: SQLSERVER_STANDIN_PG (Npgsql connection string, default below), SQLSERVER_STANDIN_PORT (1433),
// SQLSERVER_STANDIN_LOG=1 prints every statement and its rewrite.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    public static bool Log = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_LOG") == "1";

    static void Main()
    {
        Pg.Base = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PG") ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=standin";
        int port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "1433");
        if (!Pg.Exists("master")) Pg.Create("master");
        Pg.Open("master").Dispose();
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        // SQL Server Browser: a data source naming an instance without a port (host\NAME) asks UDP 1434 for its port.
        try
        {
            var browser = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1434));
            new Thread(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                while (true)
                {
                    // Every instance name is answered with this one port and reported as present;
                    // SQL Server Browser answers only for instances that are installed.
                    string instance = Encoding.ASCII.GetString(browser.Receive(ref from)[1..]).TrimEnd('\0');
                    byte[] answer = Encoding.ASCII.GetBytes($"\u0005..ServerName;STANDIN;InstanceName;{instance};IsClustered;No;Version;11.0.2100.60;tcp;{port};;");
                    BitConverter.TryWriteBytes(answer.AsSpan(1), (ushort)(answer.Length - 3));
                    browser.Send(answer, answer.Length, from);
                }
            }) { IsBackground = true }.Start();
        }
        catch (SocketException) { }
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>PostgreSQL connections and the helper objects each database needs.</summary>
static class Pg
{
    public static string Base;
    static readonly HashSet<string> ready = new();
    static readonly string script = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Helpers.sql")).ReadToEnd();
    static readonly string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(script)))[..16];

    static string ConnString(string db) =>
        new NpgsqlConnectionStringBuilder(Base) { Database = db, SearchPath = "dbo,tsql,public,pg_catalog", Timezone = "UTC", Enlist = false, IncludeErrorDetail = true, ConnectionIdleLifetime = 10 }.ConnectionString;

    public static NpgsqlConnection Open(string db)
    {
        var c = new NpgsqlConnection(ConnString(db.ToLowerInvariant()));
        c.Open();
        lock (ready)
        {
            if (!ready.Contains(c.Database))
            {
                using (var check = new NpgsqlCommand("SELECT obj_description(oid, 'pg_namespace') FROM pg_namespace WHERE nspname = 'tsql'", c))
                    if (check.ExecuteScalar() as string != hash)
                    {
                        using var cmd = new NpgsqlCommand(script + $"\nCOMMENT ON SCHEMA tsql IS '{hash}';\nALTER DATABASE \"{c.Database}\" SET search_path = dbo, tsql, public, pg_catalog;", c);
                        cmd.ExecuteNonQuery();
                        c.ReloadTypes();
                    }
                ready.Add(c.Database);
            }
        }
        return c;
    }

    static T Maintenance<T>(Func<NpgsqlConnection, T> f)
    {
        using var c = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Base) { Database = "postgres", Pooling = false }.ConnectionString);
        c.Open();
        return f(c);
    }

    public static bool Exists(string db) => Maintenance(c =>
    {
        using var cmd = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = $1", c);
        cmd.Parameters.AddWithValue(db.ToLowerInvariant());
        return cmd.ExecuteScalar() != null;
    });

    public static void Create(string db) => Maintenance(c =>
    {
        using var cmd = new NpgsqlCommand($"CREATE DATABASE {TSql.Ident(db)} TEMPLATE template0 ENCODING 'UTF8'", c);
        return cmd.ExecuteNonQuery();
    });

    /// <summary>BACKUP DATABASE ... TO DISK and EXEC SP_SelsanexBackup '<folder>': PostgreSQL's pg_dump writes the database into the named file.</summary>
    public static void Dump(string db, string file)
    {
        if (!Exists(db)) throw new TdsError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        var b = new NpgsqlConnectionStringBuilder(Base);
        var p = new System.Diagnostics.ProcessStartInfo("pg_dump", new[] { "-h", b.Host, "-p", b.Port.ToString(CultureInfo.InvariantCulture), "-U", b.Username, "-f", file, db.ToLowerInvariant() }) { RedirectStandardError = true };
        p.Environment["PGPASSWORD"] = b.Password;
        using var run = System.Diagnostics.Process.Start(p);
        string err = run.StandardError.ReadToEnd();
        run.WaitForExit();
        if (run.ExitCode != 0) throw new TdsError(3201, $"Cannot open backup device '{file}'. {err.Trim()}");
    }

    public static void Drop(string db)
    {
        using (var c = new NpgsqlConnection(ConnString(db.ToLowerInvariant()))) NpgsqlConnection.ClearPool(c);
        lock (ready) ready.Remove(db.ToLowerInvariant());
        Maintenance(c =>
        {
            using var cmd = new NpgsqlCommand($"DROP DATABASE {TSql.Ident(db)} WITH (FORCE)", c);
            return cmd.ExecuteNonQuery();
        });
    }
}

/// <summary>One client connection: login, then requests until the client goes away.</summary>
class Session
{
    readonly TcpClient client;
    readonly TdsStream io;
    NpgsqlConnection pg;
    string db, loginDb;
    int tranCount, spid;
    long tranId;
    bool nocount, fmtOnly, inProc;
    long rowCount;
    TdsWriter w;
    static int nextSpid = 51;

    // variables of the running batch: name -> (PostgreSQL type, literal)
    Dictionary<string, (string Type, string Literal)> vars = new(StringComparer.OrdinalIgnoreCase);

    public Session(TcpClient client)
    {
        this.client = client;
        client.NoDelay = true;
        io = new TdsStream(client.GetStream());
        spid = Interlocked.Increment(ref nextSpid);
    }

    public void Run()
    {
        try
        {
            while (io.Read(out byte type, out byte status, out byte[] data))
            {
                w = new TdsWriter();
                if ((status & 0x08) != 0 || (status & 0x10) != 0) Reset((status & 0x10) != 0);
                switch (type)
                {
                    case 0x12: PreLogin(); continue;
                    case 0x10: if (!Login(data)) return; continue;
                    case 0x01: Batch(data); break;
                    case 0x03: Rpc(data); break;
                    case 0x0E: TransactionRequest(data); break;
                    // An attention is only acknowledged: each request has run to its end before
                    // the next message is read, so nothing is cancelled as SQL Server would.
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    default: Error(new TdsError(40517, $"TDS message type {type} is not supported in this version of SQL Server.")); w.Done(0xFD, 0x02, 0, 0); break;
                }
                w.FinishDone();
                io.Write(4, w.M.ToArray());
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine("session error: " + e); }
        finally
        {
            try { pg?.Dispose(); } catch { }
            client.Dispose();
        }
    }

    // ---------------------------------------------------------------- login

    void PreLogin()
    {
        var opts = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }), // version 11.0.2100
            (1, new byte[] { 2 }),                       // encryption not supported
            (2, new byte[] { 0 }),                       // instance
            (3, Array.Empty<byte>()),                    // thread id
            (4, new byte[] { 0 }),                       // MARS off
        };
        var ms = new MemoryStream();
        int offset = opts.Length * 5 + 1;
        foreach (var (token, d) in opts)
        {
            ms.WriteByte(token); ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte((byte)(d.Length >> 8)); ms.WriteByte((byte)d.Length);
            offset += d.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var (_, d) in opts) ms.Write(d);
        io.Write(4, ms.ToArray());
    }

    bool Login(byte[] data)
    {
        var r = new TdsReader(data);
        int packetSize = BitConverter.ToInt32(data, 8);
        string Field(int at) { int off = BitConverter.ToUInt16(data, at), len = BitConverter.ToUInt16(data, at + 2); return Encoding.Unicode.GetString(data, off, len * 2); }
        string user = Field(40);
        string database = Field(68);
        if (database.Length == 0) database = "master";
        // A data source naming an instance (host\NAME,port) stands for another server: its database D is NAME_D when that exists.
        string instance = Field(52).Split('\\').ElementAtOrDefault(1)?.Split(',')[0];
        if (instance != null && Pg.Exists(instance + "_" + database)) database = instance + "_" + database;
        // The user name and password are never checked; only a missing database fails the login,
        // where SQL Server would also refuse unknown credentials.
        if (!Pg.Exists(database))
        {
            w.Message(true, 4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            w.Message(true, 18456, 14, $"Login failed for user '{user}'.");
            w.Done(0xFD, 0x02, 0, 0);
            io.Write(4, w.M.ToArray());
            return false;
        }
        pg = Pg.Open(database);
        db = loginDb = database;
        w.EnvChange(1, database, "master");
        w.Message(false, 5701, 0, $"Changed database context to '{database}'.");
        w.EnvChangeBytes(7, TdsWriter.Collation, Array.Empty<byte>());
        w.EnvChange(2, "us_english", "");
        w.Message(false, 5703, 0, "Changed language setting to us_english.");
        w.LoginAck();
        packetSize = Math.Clamp(packetSize == 0 ? 4096 : packetSize, 512, 32767);
        w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.Done(0xFD, 0, 0, 0);
        io.Write(4, w.M.ToArray());
        io.PacketSize = packetSize;
        return true;
    }

    void Reset(bool keepTransaction)
    {
        if (!keepTransaction && tranCount > 0) { Pgx("ROLLBACK"); tranCount = 0; }
        nocount = false; fmtOnly = false;
        Pgx("RESET tsql.datefirst");
        if (!string.Equals(db, loginDb, StringComparison.OrdinalIgnoreCase)) Use(loginDb, false);
    }

    void Pgx(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, pg);
        cmd.ExecuteNonQuery();
    }

    // ---------------------------------------------------------------- requests

    void Batch(byte[] data)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(data, r.Pos, data.Length - r.Pos);
        inProc = false;
        RunBatch(sql, new(StringComparer.OrdinalIgnoreCase));
    }

    void Rpc(byte[] data)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        while (!r.End)
        {
            int nameLen = r.U16();
            string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "#proc") : r.Chars(nameLen);
            r.U16();
            var ps = new List<(string Name, ParamType Type, object Value)>();
            bool failed = false;
            try
            {
                while (!r.End && r.B[r.Pos] != 0xFF && r.B[r.Pos] != 0x80 && r.B[r.Pos] != 0xFE)
                {
                    string name = r.BVarChar();
                    r.U8();
                    var t = ParamType.Read(r);
                    ps.Add((name, t, t.ReadValue(r)));
                }
            }
            catch (TdsError e) { Error(e); failed = true; r.Pos = r.B.Length; }
            if (!failed)
            {
                string p = proc.ToLowerInvariant();
                if (p.StartsWith("sys.")) p = p[4..];
                // Only sp_executesql runs over RPC; any other name, even a procedure made by
                // CREATE PROCEDURE, gives error 2812, where SQL Server would run it.
                if (p == "sp_executesql" && ps.Count > 0)
                {
                    var args = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
                    foreach (var x in ps.Skip(2)) args[x.Name] = (x.Type.PgType, Literal(x.Type, x.Value));
                    inProc = true;
                    RunBatch(ps[0].Value as string ?? "", args);
                }
                else Error(new TdsError(2812, $"Could not find stored procedure '{proc}'."));
            }
            w.ReturnStatus(0);
            if (!r.End) r.U8();
            w.Done(0xFE, r.End ? 0 : 1, 0, 0);
        }
    }

    void TransactionRequest(byte[] data)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        int type = r.U16();
        try
        {
            switch (type)
            {
                // The isolation level byte is read and dropped, so the transaction runs at
                // PostgreSQL's default level, not the one the client asked for.
                case 5: r.U8(); BeginTran(); break;
                case 7: CommitTran(true); break;
                case 8:
                    {
                        string name = r.End ? "" : r.BVarChar();
                        if (name.Length > 0 && tranCount > 0) Pgx("ROLLBACK TO SAVEPOINT " + TSql.Ident(name));
                        else RollbackTran();
                        break;
                    }
                case 9: { string name = r.BVarChar(); Pgx("SAVEPOINT " + TSql.Ident(name)); break; }
                default: throw new TdsError(40517, "Distributed transactions are not supported in this version of SQL Server.");
            }
            w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) { Error(e); w.Done(0xFD, 0x02, 0, 0); }
    }

    void BeginTran()
    {
        if (tranCount++ > 0) return;
        Pgx("BEGIN");
        tranId++;
        w.EnvChangeBytes(8, BitConverter.GetBytes(tranId), Array.Empty<byte>());
    }

    void CommitTran(bool all)
    {
        if (tranCount == 0) throw new TdsError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        if (--tranCount > 0 && !all) return;
        tranCount = 0;
        Pgx("COMMIT");
        w.EnvChangeBytes(9, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
    }

    void RollbackTran()
    {
        if (tranCount == 0) throw new TdsError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        tranCount = 0;
        Pgx("ROLLBACK");
        w.EnvChangeBytes(10, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
    }

    // ---------------------------------------------------------------- batches

    class ReturnSignal : Exception { }

    void RunBatch(string sql, Dictionary<string, (string, string)> args)
    {
        var saved = vars;
        vars = args;
        if (Program.Log) Console.WriteLine($"[{spid}:{db}] T-SQL: {sql}");
        try
        {
            foreach (var node in TSql.Parse(TSql.Lex(sql))) Run(node);
        }
        catch (ReturnSignal) { }
        catch (Exception e)
        {
            Error(e);
            w.Done(inProc ? (byte)0xFF : (byte)0xFD, 0x03, 0, 0);
        }
        finally { vars = saved; }
    }

    void Run(Node n)
    {
        if (n.Block != null) { foreach (var x in n.Block) Run(x); return; }
        if (n.IsIf)
        {
            var ctx = Context();
            bool yes = Scalar("SELECT CASE WHEN " + TSql.Tx(Subst(n.Toks), ctx) + " THEN 1 ELSE 0 END") is int i && i == 1;
            if (yes) Run(n.Then); else if (n.Else != null) Run(n.Else);
            return;
        }
        Statement(n.Toks);
    }

    RewriteContext lastCtx;
    Dictionary<string, string> dbSpelling;

    RewriteContext Context() => lastCtx = new() { Database = db };

    /// <summary>The spelling a name had in the query, or in the DDL that created it (kept as comments).</summary>
    string Spell(string name)
    {
        if (lastCtx != null && lastCtx.Spelling.TryGetValue(name, out var s)) return s;
        LoadSpelling();
        // A name with no stored spelling comes back as PostgreSQL reports it, which can differ in
        // case from what SQL Server would return.
        return dbSpelling.TryGetValue(name, out s) ? s : name;
    }

    void LoadSpelling()
    {
        if (dbSpelling == null)
        {
            dbSpelling = new(StringComparer.OrdinalIgnoreCase);
            using var cmd = new NpgsqlCommand("SELECT d.description FROM pg_description d JOIN pg_class c ON c.oid = d.objoid AND d.classoid = 'pg_class'::regclass WHERE c.relnamespace = 'dbo'::regnamespace", pg);
            using var rd = cmd.ExecuteReader();
            while (rd.Read()) dbSpelling[rd.GetString(0)] = rd.GetString(0);
        }
    }

    /// <summary>Replaces @variables and @@functions by literals.</summary>
    List<Tok> Subst(List<Tok> t)
    {
        var r = new List<Tok>(t.Count);
        foreach (var x in t)
        {
            if (x.K == K.Var)
            {
                if (!vars.TryGetValue(x.T, out var v)) throw new TdsError(137, $"Must declare the scalar variable \"{x.T}\".", 15);
                r.Add(new Tok(K.Raw, v.Literal));
            }
            else if (x.K == K.SysVar)
            {
                // @@ERROR, @@FETCH_STATUS and @@NESTLEVEL are fixed at 0 and @@VERSION and
                // @@SERVERNAME are fixed text; SQL Server reports the last error, fetch and
                // nesting depth.
                string s = x.T.ToUpperInvariant() switch
                {
                    "@@ROWCOUNT" => rowCount.ToString(CultureInfo.InvariantCulture),
                    "@@IDENTITY" => "tsql.scope_identity()",
                    "@@TRANCOUNT" => tranCount.ToString(CultureInfo.InvariantCulture),
                    "@@SPID" => spid.ToString(CultureInfo.InvariantCulture),
                    "@@ERROR" or "@@FETCH_STATUS" or "@@NESTLEVEL" => "0",
                    "@@VERSION" => "'Microsoft SQL Server 2012 - 11.0.2100.60 (X64) (SQL Server stand-in for tests on PostgreSQL)'",
                    "@@SERVERNAME" or "@@SERVICENAME" => "'STANDIN'",
                    "@@LANGUAGE" => "'us_english'",
                    "@@DATEFIRST" => "tsql.datefirst()",
                    "@@MAX_PRECISION" => "38",
                    _ => throw TSql.Unsupported(x.T)
                };
                r.Add(new Tok(K.Raw, s));
            }
            else r.Add(x);
        }
        return r;
    }

    void Statement(List<Tok> t)
    {
        if (t.Count == 0) return;
        string u = t[0].U;
        string second = t.Count > 1 ? t[1].U : null;
        switch (u)
        {
            case "USE": Use(t[1].T, true); Done(0, 0, false); return;
            case "SET": Set(t); Done(0, 0, false); return;
            case "DECLARE": Declare(t); return;
            case "PRINT": w.Message(false, 0, 0, Scalar("SELECT CAST(" + TSql.Tx(Subst(t.Skip(1).ToList()), Context()) + " AS text)") as string ?? ""); return;
            case "RETURN": throw new ReturnSignal();
            case "BEGIN": BeginTran(); Done(0, 0, false); return;
            case "SAVE": Pgx("SAVEPOINT " + TSql.Ident(t[^1].T)); Done(0, 0, false); return;
            case "COMMIT": CommitTran(false); Done(0, 0, false); return;
            case "ROLLBACK":
                if (t.Count > 2 && tranCount > 0) Pgx("ROLLBACK TO SAVEPOINT " + TSql.Ident(t[^1].T)); else RollbackTran();
                Done(0, 0, false); return;
            case "EXEC": case "EXECUTE": Exec(t); return;
            // Permissions and CHECKPOINT are accepted and do nothing; SQL Server would apply or
            // check them.
            case "GRANT": case "DENY": case "REVOKE": case "CHECKPOINT": Done(0, 0, false); return;
            // The file is pg_dump output, not a SQL Server backup, and any WITH options are
            // ignored; RESTORE is refused below, so it cannot be read back here.
            case "BACKUP" when second == "DATABASE": Pg.Dump(t[2].T, t[t.FindIndex(x => x.Is("DISK")) + 2].T); Done(0, 0, false); return;
            // These statements are refused with an error even though SQL Server runs them.
            case "BACKUP": case "RESTORE": case "MERGE": case "WHILE": case "RAISERROR": case "THROW": case "DBCC": case "GO":
                throw TSql.Unsupported(u);
        }
        if (u == "CREATE" && second == "DATABASE")
        {
            // Only the name is read; file, size and collation options of CREATE DATABASE are
            // ignored.
            string name = t[2].T;
            if (Pg.Exists(name)) throw new TdsError(1801, $"Database '{name}' already exists. Choose a different database name.");
            Pg.Create(name);
            Done(0, 0, false);
            return;
        }
        if (u == "DROP" && second == "DATABASE")
        {
            bool ifExists = t.Count > 3 && t[2].Is("IF") && t[3].Is("EXISTS");
            foreach (var part in TSql.Split(t, ifExists ? 4 : 2, t.Count))
            {
                string name = part[0].T;
                if (!Pg.Exists(name)) { if (ifExists) continue; throw new TdsError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission."); }
                // Only this session's current database is refused; other connections to it are cut
                // off by DROP ... WITH (FORCE), where SQL Server refuses a database that any
                // connection is using.
                if (string.Equals(name, db, StringComparison.OrdinalIgnoreCase)) throw new TdsError(3702, $"Cannot drop database \"{name}\" because it is currently in use.");
                Pg.Drop(name);
            }
            Done(0, 0, false);
            return;
        }
        // ALTER DATABASE is accepted and changes nothing.
        if (u == "ALTER" && second == "DATABASE") { Done(0, 0, false); return; }
        if (u == "CREATE" && second is "PROCEDURE" or "PROC") { CreateProcedure(t); return; }
        if (u == "SELECT" && t.Count > 2 && t[1].K == K.Var && t[2].IsOp("=")) { SelectAssign(t); return; }
        if (u == "SELECT" && t.FindLastIndex(x => x.Is("JSON")) is int json && json > 1 && t[json - 1].Is("FOR")) { ForJson(t, json - 1); return; }

        var ctx = Context();
        string sql = TSql.ToPg(Subst(t), ctx);
        Execute(sql, u, ctx);
    }

    /// <summary>
    /// SELECT ... FOR JSON PATH [, INCLUDE_NULL_VALUES] as SQL Server returns it: one nvarchar(max) column holding the
    /// rows as a JSON array of objects named as the select list spells them; null members left out unless
    /// INCLUDE_NULL_VALUES; no rows, no row.
    /// </summary>
    void ForJson(List<Tok> t, int at)
    {
        var opts = t.Skip(at + 2).Where(x => !x.IsOp(",")).ToList();
        bool nulls = opts.Count == 2 && opts[1].Is("INCLUDE_NULL_VALUES");
        if (!opts[0].Is("PATH") || opts.Count > (nulls ? 2 : 1)) throw TSql.Unsupported("FOR JSON " + string.Join(", ", opts.Select(x => x.T)));
        var spelled = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        int from = at, depth = 0;
        for (int i = 1; i < at && from == at; i++)
            if (t[i].IsOp("(")) depth++; else if (t[i].IsOp(")")) depth--; else if (depth == 0 && t[i].Is("FROM")) from = i;
        foreach (var item in TSql.Split(t, 1, from))
            if (item.Count > 0 && item[^1].IsName) spelled[item[^1].T] = item[^1].T;
        string sql = TSql.ToPg(Subst(t.GetRange(0, at)), Context());
        if (Program.Log) Console.WriteLine($"[{spid}:{db}]   pg: {sql}");
        LoadSpelling();
        var json = new StringBuilder();
        using (var cmd = new NpgsqlCommand(sql, pg))
        using (var rd = cmd.ExecuteReader())
            while (rd.Read())
            {
                json.Append(json.Length == 0 ? "[{" : ",{");
                int members = 0;
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    string name = rd.GetName(i);
                    if (name == "?column?") throw new TdsError(13605, "Column expressions and data sources without names or aliases cannot be formatted as JSON text using FOR JSON clause. Add alias to the unnamed column or table.");
                    if (rd.IsDBNull(i) && !nulls) continue;
                    if (members++ > 0) json.Append(',');
                    json.Append(Json(spelled.TryGetValue(name, out var s) ? s : Spell(name))).Append(':');
                    json.Append(rd.IsDBNull(i) ? "null" : Json(ValueAt(rd, i), rd.GetDataTypeName(i)));
                }
                json.Append('}');
            }
        var cols = new List<Column> { new() { Name = "JSON_F52E2B61-18A1-11d1-B105-00805F49916B", Kind = ColKind.NVarChar, Len = -1 } };
        w.ColMetadata(cols);
        if (json.Length > 0) w.Row(cols, new object[] { json.Append(']').ToString() });
        rowCount = json.Length > 0 ? 1 : 0;
        Done(0xC1, rowCount, true);
    }

    static string Json(object v, string pgType = "text") => v switch
    {
        bool b => b ? "true" : "false",
        DateTime d when pgType == "date" => Json(d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
        DateTime d => Json(d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd'T'HH:mm:ss" : "yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)),
        TimeSpan ts => Json(ts.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture)),
        Guid g => Json(g.ToString().ToUpperInvariant()),
        byte[] b => Json(Convert.ToBase64String(b)),
        string s => "\"" + string.Concat(s.Select(c => c switch
        {
            '"' => "\\\"", '\\' => "\\\\", '/' => "\\/", '\b' => "\\b", '\f' => "\\f", '\n' => "\\n", '\r' => "\\r", '\t' => "\\t",
            < ' ' => $"\\u{(int)c:x4}", _ => c.ToString()
        })) + "\"",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => Json(v.ToString())
    };

    void Use(string name, bool explicitUse)
    {
        dbSpelling = null;
        if (!Pg.Exists(name)) throw new TdsError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var next = Pg.Open(name);
        pg.Dispose();
        pg = next;
        w.EnvChange(1, name, db);
        if (explicitUse) w.Message(false, 5701, 0, $"Changed database context to '{name}'.");
        db = name;
    }

    void Set(List<Tok> t)
    {
        if (t[1].K == K.Var)
        {
            var (type, _) = Variable(t[1].T);
            int eq = t.FindIndex(x => x.IsOp("="));
            vars[t[1].T] = (type, Evaluate(t.GetRange(eq + 1, t.Count - eq - 1), type));
            return;
        }
        string opt = t[1].U;
        string val = t.Count > 2 ? t[^1].U : "";
        switch (opt)
        {
            case "NOCOUNT": nocount = val == "ON"; break;
            case "FMTONLY": fmtOnly = val == "ON"; break;
            case "DATEFIRST":
                {
                    string n = t[2].K == K.Var ? vars[t[2].T].Literal : t[2].T;
                    if (!int.TryParse(n, out int d) || d < 1 || d > 7) throw new TdsError(1005, "The DATEFIRST SET option may only be 1 through 7.", 15);
                    Pgx("SET tsql.datefirst = " + d);
                    break;
                }
            // These options are accepted and have no effect here, ROWCOUNT, XACT_ABORT,
            // IMPLICIT_TRANSACTIONS and the isolation level included; SQL Server applies each of
            // them.
            case "LANGUAGE": case "DATEFORMAT": case "ANSI_NULLS": case "ANSI_PADDING": case "ANSI_WARNINGS": case "ANSI_NULL_DFLT_ON":
            case "QUOTED_IDENTIFIER": case "ARITHABORT": case "CONCAT_NULL_YIELDS_NULL": case "NUMERIC_ROUNDABORT": case "XACT_ABORT":
            case "TEXTSIZE": case "LOCK_TIMEOUT": case "IMPLICIT_TRANSACTIONS": case "IDENTITY_INSERT": case "STATISTICS": case "DEADLOCK_PRIORITY":
            case "TRANSACTION": case "NO_BROWSETABLE": case "CURSOR_CLOSE_ON_COMMIT": case "ANSI_DEFAULTS": case "SHOWPLAN_ALL": case "ROWCOUNT":
            case "CONTEXT_INFO": case "DATEFIRST_": break;
            default: throw TSql.Unsupported("SET " + opt);
        }
    }

    (string Type, string Literal) Variable(string name) =>
        vars.TryGetValue(name, out var v) ? v : throw new TdsError(137, $"Must declare the scalar variable \"{name}\".", 15);

    void Declare(List<Tok> t)
    {
        foreach (var item in TSql.Split(t, 1, t.Count))
        {
            if (item.Count > 1 && item[1].Is("TABLE")) throw TSql.Unsupported("DECLARE @table TABLE");
            int p = 1;
            if (item[p].Is("AS")) p++;
            string type = TSql.PgType(item, ref p, false);
            string lit = p < item.Count && item[p].IsOp("=") ? Evaluate(item.GetRange(p + 1, item.Count - p - 1), type) : $"CAST(NULL AS {type})";
            vars[item[0].T] = (type, lit);
        }
    }

    /// <summary>Evaluates a T-SQL expression to a PostgreSQL literal of the given type.</summary>
    string Evaluate(List<Tok> expr, string type)
    {
        var s = Scalar($"SELECT quote_nullable(CAST(({TSql.Tx(Subst(expr), Context())}) AS {type})::text)") as string;
        return $"CAST({s} AS {type})";
    }

    void SelectAssign(List<Tok> t)
    {
        int d = 0, end = t.Count;
        for (int i = 1; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && (t[i].Is("FROM") || t[i].Is("WHERE") || t[i].Is("GROUP") || t[i].Is("ORDER") || t[i].Is("UNION"))) { end = i; break; }
        }
        var targets = new List<(string Name, string Type)>();
        var list = new List<Tok> { t[0] };
        foreach (var item in TSql.Split(t, 1, end))
        {
            var (type, _) = Variable(item[0].T);
            targets.Add((item[0].T, type));
            if (list.Count > 1) list.Add(new Tok(K.Op, ","));
            list.Add(new Tok(K.Raw, "quote_nullable(CAST(("));
            list.AddRange(item.Skip(2));
            list.Add(new Tok(K.Raw, $") AS {type})::text)"));
        }
        list.AddRange(t.Skip(end));
        string sql = TSql.ToPg(Subst(list), Context());
        using var cmd = new NpgsqlCommand(sql, pg);
        using var rd = cmd.ExecuteReader();
        long n = 0;
        while (rd.Read())
        {
            n++;
            for (int i = 0; i < targets.Count; i++) vars[targets[i].Name] = (targets[i].Type, $"CAST({(rd.IsDBNull(i) ? "NULL" : rd.GetString(i))} AS {targets[i].Type})");
        }
        rowCount = n;
    }

    void Exec(List<Tok> t)
    {
        if (t.Count > 1 && t[1].IsOp("("))
        {
            string sql = Scalar("SELECT CAST(" + TSql.Tx(Subst(t.GetRange(2, TSql.Close(t, 1) - 2)), Context()) + " AS text)") as string;
            RunBatch(sql ?? "", new(StringComparer.OrdinalIgnoreCase));
            return;
        }
        var name = string.Concat(t.Skip(1).TakeWhile(x => x.IsName || x.IsOp(".")).Select(x => x.T)).ToLowerInvariant();
        int at = 1 + t.Skip(1).TakeWhile(x => x.IsName || x.IsOp(".")).Count();
        if (name == "sp_executesql" || name == "sys.sp_executesql")
        {
            var parts = TSql.Split(t, at, t.Count);
            string sql = Scalar("SELECT CAST(" + TSql.Tx(Subst(parts[0]), Context()) + " AS text)") as string;
            string decl = parts.Count > 1 ? Scalar("SELECT CAST(" + TSql.Tx(Subst(parts[1]), Context()) + " AS text)") as string ?? "" : "";
            RunProc(sql ?? "", Bind(decl, parts.Skip(2)));
            return;
        }
        if (name == "sp_selsanexbackup") { Pg.Dump(db, t[at].T + db + ".bak"); Done(0, 0, false); return; }
        // a procedure made by CREATE PROCEDURE; database.dbo.name runs it in that database
        string shown = string.Concat(t.Skip(1).Take(at - 1).Select(x => x.T));
        var path = name.Split('.');
        string other = path.Length == 3 && !string.Equals(path[0], db, StringComparison.OrdinalIgnoreCase) ? path[0] : null;
        if (other != null && !Pg.Exists(other)) throw new TdsError(2812, $"Could not find stored procedure '{shown}'.");
        var (home, homeDb) = (pg, db);
        if (other != null) { pg = Pg.Open(other); db = other; dbSpelling = null; }
        try
        {
            using var cmd = new NpgsqlCommand("SELECT params, body FROM tsql.procedures WHERE name = $1", pg);
            cmd.Parameters.AddWithValue(path[^1]);
            string[] proc = null;
            using (var rd = cmd.ExecuteReader()) if (rd.Read()) proc = new[] { rd.GetString(0), rd.GetString(1) };
            if (proc == null) throw new TdsError(2812, $"Could not find stored procedure '{shown}'.");
            RunProc(proc[1], Bind(proc[0], TSql.Split(t, at, t.Count)));
        }
        finally
        {
            if (other != null) { pg.Dispose(); (pg, db, dbSpelling) = (home, homeDb, null); }
        }
    }

    void RunProc(string sql, Dictionary<string, (string, string)> args)
    {
        bool saved = inProc;
        inProc = true;
        RunBatch(sql, args);
        inProc = saved;
    }

    /// <summary>Binds EXEC arguments, by position or as @name = value, to the parameters declared as "@a int, @b date".</summary>
    Dictionary<string, (string, string)> Bind(string decl, IEnumerable<List<Tok>> values)
    {
        var declToks = TSql.Lex(decl);
        var declared = new List<(string Name, string Type)>();
        foreach (var item in TSql.Split(declToks, 0, declToks.Count))
        {
            if (item.Count == 0) continue;
            int p = 1;
            declared.Add((item[0].T, TSql.PgType(item, ref p, false)));
        }
        var args = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
        int i = 0;
        foreach (var a in values.Where(a => a.Count > 0))
        {
            bool named = a.Count > 2 && a[0].K == K.Var && a[1].IsOp("=");
            var (pname, ptype) = named ? declared.First(x => string.Equals(x.Name, a[0].T, StringComparison.OrdinalIgnoreCase)) : declared[i];
            args[pname] = (ptype, Evaluate(named ? a.Skip(2).ToList() : a, ptype));
            i++;
        }
        return args;
    }

    /// <summary>CREATE PROCEDURE name [(]@a type, ...[)] AS body: the T-SQL is kept in tsql.procedures for EXEC.</summary>
    void CreateProcedure(List<Tok> t)
    {
        // The body is stored unparsed, so its syntax errors surface only at EXEC; SQL Server
        // reports them on CREATE PROCEDURE.
        int asAt = t.FindIndex(x => x.Is("AS"));
        int n = 3;
        while (n + 1 < asAt && t[n].IsOp(".")) n += 2;
        var ps = t.GetRange(n, asAt - n);
        if (ps.Count > 1 && ps[0].IsOp("(") && TSql.Close(ps, 0) == ps.Count - 1) ps = ps.GetRange(1, ps.Count - 2);
        string name = t[n - 1].T;
        using var cmd = new NpgsqlCommand("INSERT INTO tsql.procedures SELECT $1, $2, $3 WHERE NOT EXISTS (SELECT 1 FROM tsql.procedures WHERE name = $1)", pg);
        cmd.Parameters.AddWithValue(name.ToLowerInvariant());
        cmd.Parameters.AddWithValue(TSql.Text(ps));
        cmd.Parameters.AddWithValue(TSql.Text(t.Skip(asAt + 1)));
        if (cmd.ExecuteNonQuery() == 0) throw new TdsError(2714, $"There is already an object named '{name}' in the database.");
        Done(0, 0, false);
    }

    object Scalar(string sql)
    {
        if (Program.Log) Console.WriteLine($"[{spid}:{db}]   pg: {sql}");
        using var cmd = new NpgsqlCommand(sql, pg);
        return cmd.ExecuteScalar();
    }

    void Done(int curCmd, long count, bool counted)
    {
        int status = 1 | (counted && !nocount ? 0x10 : 0);
        w.Done(inProc ? (byte)0xFF : (byte)0xFD, status, curCmd, count);
    }

    /// <summary>Runs rewritten SQL; sends result sets and DONE tokens with SQL Server's row counts.</summary>
    void Execute(string sql, string kind, RewriteContext ctx)
    {
        if (Program.Log) Console.WriteLine($"[{spid}:{db}]   pg: {sql}");
        LoadSpelling();
        bool savepoint = tranCount > 0;
        if (savepoint) Pgx("SAVEPOINT standin_stmt");
        try
        {
            using (var cmd = new NpgsqlCommand(sql, pg))
            using (var rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount > 0) { rowCount = SendResult(rd, ctx); Done(0xC1, rowCount, true); }
                    else if (kind is "INSERT" or "UPDATE" or "DELETE")
                    {
                        rowCount = Math.Max(0, rd.RecordsAffected);
                        Done(kind == "INSERT" ? 0xC3 : kind == "UPDATE" ? 0xC5 : 0xC4, rowCount, true);
                    }
                    else { rowCount = 0; if (!rd.NextResult()) { Done(0, 0, false); break; } continue; }
                } while (rd.NextResult());
            }
            if (savepoint) Pgx("RELEASE SAVEPOINT standin_stmt");
        }
        catch (PostgresException e)
        {
            if (savepoint) Pgx("ROLLBACK TO SAVEPOINT standin_stmt");
            string cast = UnionCast(sql, e);
            if (cast == null) throw;
            Execute(cast, kind, ctx);
            return;
        }
        if (kind is "CREATE" or "ALTER" or "DROP") dbSpelling = null;
        foreach (var after in ctx.After)
        {
            try { Pgx(after); } catch (PostgresException) { }
        }
    }

    /// <summary>
    /// SQL Server converts a varchar column of a later UNION branch to the number type of the first;
    /// PostgreSQL refuses, so the column it points at is cast and the statement run again.
    /// </summary>
    static string UnionCast(string sql, PostgresException e)
    {
        var m = Regex.Match(e.MessageText, "^UNION types (integer|bigint|smallint|numeric) and (text|character varying|citext) cannot be matched$");
        if (e.SqlState != "42804" || !m.Success || e.Position <= 0) return null;
        int start = e.Position - 1, i = start, depth = 0;
        for (; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'' || c == '"') i = sql.IndexOf(c, i + 1);
            else if (c == '(') depth++;
            else if (c == ')' && depth-- == 0) break;
            else if (depth == 0 && (c == ',' || char.IsWhiteSpace(c))) break;
        }
        return sql[..start] + "CAST(" + sql[start..i] + " AS " + m.Groups[1].Value + ")" + sql[i..];
    }

    long SendResult(NpgsqlDataReader rd, RewriteContext ctx)
    {
        int n = rd.FieldCount;
        var rows = new List<object[]>();
        while (rd.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (!rd.IsDBNull(i)) row[i] = ValueAt(rd, i);
            }
            rows.Add(row);
        }
        var cols = new List<Column>();
        for (int i = 0; i < n; i++)
        {
            string name = rd.GetName(i);
            name = name == "?column?" ? "" : Spell(name);
            cols.Add(Describe(name, rd.GetDataTypeName(i), rows, i));
        }
        w.ColMetadata(cols);
        // With FMTONLY ON the statement still runs and only its rows are withheld; SQL Server
        // returns the metadata without running it.
        if (!fmtOnly)
            foreach (var row in rows)
            {
                for (int i = 0; i < n; i++) row[i] = Coerce(cols[i], row[i]);
                w.Row(cols, row);
            }
        return fmtOnly ? 0 : rows.Count;
    }

    static object ValueAt(NpgsqlDataReader rd, int i)
    {
        try { return rd.GetValue(i); }
        catch (Exception) { return rd.GetFieldValue<string>(i); }
    }

    /// <summary>
    /// Unlike SQL Server, whose metadata follows the declared types, some types here depend on the
    /// rows. Unbounded text becomes nvarchar(4000) or nvarchar(max), and bytea becomes
    /// varbinary(8000) or max. An unqualified numeric takes the largest scale seen, and a timestamp
    /// before 1753 turns datetime into datetime2. So one query can be described differently from
    /// run to run.
    /// </summary>
    static Column Describe(string name, string pgType, List<object[]> rows, int i)
    {
        var c = new Column { Name = name };
        string baseType = pgType.Contains('(') ? pgType[..pgType.IndexOf('(')] : pgType;
        int[] mods = pgType.Contains('(')
            ? pgType[(pgType.IndexOf('(') + 1)..pgType.IndexOf(')')].Split(',').Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray()
            : Array.Empty<int>();
        var values = rows.Select(r => r[i]).Where(v => v != null);
        switch (baseType)
        {
            case "smallint": c.Kind = ColKind.Int2; break;
            case "integer": c.Kind = ColKind.Int4; break;
            case "bigint": c.Kind = ColKind.Int8; break;
            case "boolean": c.Kind = ColKind.Bit; break;
            case "real": c.Kind = ColKind.Float4; break;
            case "double precision": c.Kind = ColKind.Float8; break;
            case "numeric":
                c.Kind = ColKind.Decimal;
                if (mods.Length == 2) { c.Prec = (byte)Math.Min(38, mods[0]); c.Scale = (byte)mods[1]; }
                else
                {
                    int scale = values.Select(v => v is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                    c.Prec = 38; c.Scale = (byte)Math.Min(scale, 28);
                }
                break;
            case "timestamp without time zone":
            case "timestamp":
                bool inRange = values.All(v => v is DateTime d && d.Year >= 1753);
                c.Kind = (mods.Length == 0 || mods[0] == 3 || mods[0] == 0) && inRange ? ColKind.DateTime : ColKind.DateTime2;
                break;
            case "date": c.Kind = ColKind.Date; break;
            case "time without time zone": case "time": c.Kind = ColKind.Time; break;
            case "uuid": c.Kind = ColKind.Guid; break;
            case "bytea":
                c.Kind = ColKind.VarBinary;
                c.Len = values.All(v => v is byte[] b && b.Length <= 8000) ? 8000 : -1;
                break;
            default:
                c.Kind = ColKind.NVarChar;
                if ((baseType == "character varying" || baseType == "character") && mods.Length == 1 && mods[0] <= 4000) c.Len = mods[0];
                else c.Len = values.All(v => Text(v).Length <= 4000) ? 4000 : -1;
                break;
        }
        return c;
    }

    static string Text(object v) => v switch
    {
        string s => s,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString()
    };

    static object Coerce(Column c, object v)
    {
        if (v == null) return null;
        if (c.Kind == ColKind.NVarChar) return Text(v);
        if (c.Kind == ColKind.Decimal && v is not decimal) return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
        return v;
    }

    // ---------------------------------------------------------------- literals and errors

    static string Literal(ParamType t, object v)
    {
        string type = t.PgType;
        if (v == null) return type == null ? "NULL" : $"CAST(NULL AS {type})";
        string Neg(string s) => s.StartsWith('-') ? "(" + s + ")" : s;
        return v switch
        {
            long l => type == "int8" ? $"CAST({l} AS int8)" : Neg(l.ToString(CultureInfo.InvariantCulture)),
            bool b => b ? "true" : "false",
            Dec d => Neg(d.ToString()),
            double f => $"CAST('{f.ToString("R", CultureInfo.InvariantCulture)}' AS {type ?? "float8"})",
            float f => $"CAST('{f.ToString("R", CultureInfo.InvariantCulture)}' AS float4)",
            string s => TSql.Lit(s.Replace("\0", "")),
            DateTime d => $"CAST('{d.ToString(type == "date" ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture)}' AS {type})",
            TimeSpan ts => $"CAST('{ts.ToString(@"hh\:mm\:ss\.ffffff", CultureInfo.InvariantCulture)}' AS time)",
            DateTimeOffset o => $"CAST('{o.ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", CultureInfo.InvariantCulture)}' AS timestamptz)",
            Guid g => $"CAST('{g}' AS uuid)",
            byte[] b => $"'\\x{Convert.ToHexString(b)}'::bytea",
            _ => TSql.Lit(Convert.ToString(v, CultureInfo.InvariantCulture))
        };
    }

    void Error(Exception e)
    {
        if (e is TdsError te) { w.Message(true, te.Number, te.Class, te.Message); return; }
        if (e is PostgresException pe) { var (num, msg, cls) = MapPg(pe); w.Message(true, num, (byte)cls, msg); if (Program.Log) Console.WriteLine($"[{spid}:{db}]   error: {pe.SqlState} {pe.MessageText}"); return; }
        if (e is ReturnSignal) return;
        Console.Error.WriteLine("stand-in error: " + e);
        w.Message(true, 50000, 16, e.Message);
    }

    (int, string, int) MapPg(PostgresException e)
    {
        string Quoted(string s) { int a = s.IndexOf('"'); int b = a >= 0 ? s.IndexOf('"', a + 1) : -1; return b > a ? s[(a + 1)..b] : s; }
        string table = Spell(e.TableName ?? "");
        string key = e.Detail != null && e.Detail.Contains("=(") ? e.Detail[(e.Detail.IndexOf("=(") + 2)..e.Detail.LastIndexOf(')')] : "";
        switch (e.SqlState)
        {
            case "42P01": return (208, $"Invalid object name '{Spell(Quoted(e.MessageText))}'.", 16);
            case "42703": return (207, $"Invalid column name '{Spell(Quoted(e.MessageText).Split('.')[^1])}'.", 16);
            case "23505":
                return e.ConstraintName != null && e.ConstraintName.StartsWith(table.ToLowerInvariant() + ".")
                    ? (2601, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{Spell(e.ConstraintName[(table.Length + 1)..])}'. The duplicate key value is ({key}).", 14)
                    : (2627, $"Violation of {(e.ConstraintName.StartsWith("pk", StringComparison.OrdinalIgnoreCase) ? "PRIMARY KEY" : "UNIQUE KEY")} constraint '{Spell(e.ConstraintName)}'. Cannot insert duplicate key in object 'dbo.{table}'. The duplicate key value is ({key}).", 14);
            case "23503":
                return e.MessageText.Contains("violates foreign key constraint") && e.Detail != null && e.Detail.Contains("is still referenced")
                    ? (547, $"The DELETE statement conflicted with the REFERENCE constraint \"{Spell(e.ConstraintName)}\". The conflict occurred in database \"{db}\", table \"dbo.{Spell(Quoted(e.Detail[e.Detail.IndexOf("table")..]))}\".", 16)
                    : (547, $"The INSERT statement conflicted with the FOREIGN KEY constraint \"{Spell(e.ConstraintName)}\". The conflict occurred in database \"{db}\", table \"dbo.{table}\".", 16);
            case "23514" when e.ConstraintName != null && e.ConstraintName.EndsWith("$len"): return (8152, "String or binary data would be truncated.", 16);
            case "23514": return (547, $"The statement conflicted with the CHECK constraint \"{e.ConstraintName}\". The conflict occurred in database \"{db}\", table \"dbo.{table}\".", 16);
            case "23502": return (515, $"Cannot insert the value NULL into column '{Spell(e.ColumnName)}', table '{db}.dbo.{table}'; column does not allow nulls. INSERT fails.", 16);
            case "42P07": case "42710": return (2714, $"There is already an object named '{Quoted(e.MessageText)}' in the database.", 16);
            case "42P04": return (1801, $"Database '{Quoted(e.MessageText)}' already exists. Choose a different database name.", 16);
            case "3D000": return (911, $"Database '{Quoted(e.MessageText)}' does not exist. Make sure that the name is entered correctly.", 16);
            case "22012": return (8134, "Divide by zero error encountered.", 16);
            case "22007": case "22008": return (241, "Conversion failed when converting date and/or time from character string.", 16);
            case "22P02":
                {
                    string value = e.MessageText.Contains(": ") ? e.MessageText[(e.MessageText.LastIndexOf(": ") + 2)..].Trim('"') : "";
                    if (e.MessageText.Contains("type numeric")) return (8114, "Error converting data type varchar to numeric.", 16);
                    if (e.MessageText.Contains("type uuid")) return (8169, "Conversion failed when converting from a character string to uniqueidentifier.", 16);
                    if (e.MessageText.Contains("type integer") || e.MessageText.Contains("type bigint") || e.MessageText.Contains("type smallint"))
                        return (245, $"Conversion failed when converting the varchar value '{value}' to data type int.", 16);
                    return (245, $"Conversion failed: {e.MessageText}.", 16);
                }
            case "22001": return (8152, "String or binary data would be truncated.", 16);
            case "22003": return (8115, "Arithmetic overflow error converting expression to data type.", 16);
            case "42601": return (102, $"Incorrect syntax near '{Quoted(e.MessageText)}'.", 15);
            case "42883":
                return e.MessageText.StartsWith("operator")
                    ? (402, $"The data types are incompatible: {e.MessageText}.", 16)
                    : (195, $"'{e.MessageText.Replace("function ", "").Split('(')[0]}' is not a recognized built-in function name.", 15);
            case "42804": return (206, $"Operand type clash: {e.MessageText}.", 16);
            case "42702": return (209, $"Ambiguous column name '{Quoted(e.MessageText)}'.", 16);
            case "40P01": return (1205, "Transaction was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.", 13);
            case "2BP01": return (3729, $"Cannot drop or alter an object because it is referenced by another object: {e.MessageText}.", 16);
        }
        // Any other PostgreSQL error becomes number 50000 with PostgreSQL's text, not the number
        // SQL Server would raise.
        return (50000, e.MessageText, 16);
    }
}
