// SQL Server stand-in for tests: the TDS side (packets, tokens, parameter values, row values) of the part of
// the protocol that System.Data.SqlClient and EF6 use. Written from the MS-TDS specification.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>Reads and writes TDS messages (one or more packets of up to PacketSize bytes).</summary>
class TdsStream
{
    readonly Stream s;
    public int PacketSize = 4096;

    public TdsStream(Stream s) { this.s = s; }

    /// <summary>Reads one whole message; returns its type and the status byte of its first packet.</summary>
    public bool Read(out byte type, out byte status, out byte[] data)
    {
        var body = new MemoryStream();
        type = 0; status = 0; data = null;
        bool first = true;
        while (true)
        {
            var head = new byte[8];
            if (!Fill(head)) return false;
            int len = (head[2] << 8) | head[3];
            var part = new byte[len - 8];
            if (!Fill(part)) return false;
            body.Write(part);
            if (first) { type = head[0]; status = head[1]; first = false; }
            if ((head[1] & 1) != 0) break;
        }
        data = body.ToArray();
        return true;
    }

    bool Fill(byte[] b)
    {
        int got = 0;
        while (got < b.Length)
        {
            int n = s.Read(b, got, b.Length - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }

    public void Write(byte type, byte[] payload)
    {
        int max = PacketSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, payload.Length - off);
            bool last = off + n >= payload.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            // Header bytes 4-5 (SPID) stay zero in every packet here, while SQL Server puts the
            // session's process id there.
            p[6] = id++;
            Array.Copy(payload, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < payload.Length);
        s.Flush();
    }
}

/// <summary>Little-endian reader over a message body.</summary>
class TdsReader
{
    public readonly byte[] B;
    public int Pos;
    public TdsReader(byte[] b, int pos = 0) { B = b; Pos = pos; }
    public bool End => Pos >= B.Length;
    public byte U8() => B[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(B, Pos); Pos += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(B, Pos); Pos += 4; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(B, Pos); Pos += 4; return v; }
    public ulong U64() { var v = BitConverter.ToUInt64(B, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = B.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Chars(int n) { var v = Encoding.Unicode.GetString(B, Pos, n * 2); Pos += n * 2; return v; }
    public string BVarChar() => Chars(U8());
    public string UsVarChar() => Chars(U16());

    /// <summary>Skips ALL_HEADERS (TDS 7.2+) at the start of SQLBatch, RPC and transaction manager requests.</summary>
    public void SkipAllHeaders()
    {
        int total = BitConverter.ToInt32(B, Pos);
        if (total >= 4 && total <= B.Length - Pos) Pos += total;
    }

    public byte[] Plp()
    {
        ulong total = U64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int n = I32();
            if (n == 0) break;
            ms.Write(B, Pos, n); Pos += n;
        }
        return ms.ToArray();
    }
}

/// <summary>TYPE_INFO of a parameter as the client sent it.</summary>
class ParamType
{
    public byte Type;
    public int Len;
    public byte Prec, Scale;
    public bool Plp => Len == 0xFFFF && (Type == 0xE7 || Type == 0xA7 || Type == 0xA5 || Type == 0xEF || Type == 0xAF || Type == 0xAD);

    public static ParamType Read(TdsReader r)
    {
        var t = new ParamType { Type = r.U8() };
        switch (t.Type)
        {
            case 0x30: t.Len = 1; break; case 0x34: t.Len = 2; break; case 0x38: t.Len = 4; break;
            case 0x7F: t.Len = 8; break; case 0x32: t.Len = 1; break; case 0x3B: t.Len = 4; break;
            case 0x3E: t.Len = 8; break; case 0x3C: t.Len = 8; break; case 0x7A: t.Len = 4; break;
            case 0x3D: t.Len = 8; break; case 0x3A: t.Len = 4; break;
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: t.Len = r.U8(); break;
            case 0x6A: case 0x6C: t.Len = r.U8(); t.Prec = r.U8(); t.Scale = r.U8(); break;
            case 0x28: break;
            case 0x29: case 0x2A: case 0x2B: t.Scale = r.U8(); break;
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: t.Len = r.U16(); r.Bytes(5); break;
            case 0xA5: case 0xAD: t.Len = r.U16(); break;
            case 0x63: case 0x23: t.Len = r.I32(); r.Bytes(5); break;
            case 0x22: t.Len = r.I32(); break;
            default: throw new TdsError(40517, $"Parameter type 0x{t.Type:X2} is not supported in this version of SQL Server.");
        }
        return t;
    }

    /// <summary>Reads a value: null, long, bool, BigInteger-based decimal text, double, string, DateTime, TimeSpan, Guid, byte[].</summary>
    public object ReadValue(TdsReader r)
    {
        switch (Type)
        {
            case 0x30: return (long)r.U8();
            case 0x34: return (long)(short)r.U16();
            case 0x38: return (long)r.I32();
            case 0x7F: return (long)r.U64();
            case 0x32: return r.U8() != 0;
            case 0x3B: return (double)BitConverter.ToSingle(r.Bytes(4));
            case 0x3E: return BitConverter.ToDouble(r.Bytes(8));
            case 0x3C: case 0x7A: case 0x3D: case 0x3A: return Fixed(r, Len);
        }
        if (Plp)
        {
            var b = r.Plp();
            if (b == null) return null;
            return Type == 0xA5 || Type == 0xAD ? b : Decode(b);
        }
        if (Type == 0xE7 || Type == 0xA7 || Type == 0xEF || Type == 0xAF || Type == 0xA5 || Type == 0xAD)
        {
            int n = r.U16();
            if (n == 0xFFFF) return null;
            var b = r.Bytes(n);
            return Type == 0xA5 || Type == 0xAD ? b : Decode(b);
        }
        if (Type == 0x63 || Type == 0x23 || Type == 0x22)
        {
            int n = r.I32();
            if (n == -1) return null;
            var b = r.Bytes(n);
            return Type == 0x22 ? b : Decode(b);
        }
        int len = r.U8();
        if (len == 0) return null;
        switch (Type)
        {
            case 0x26: return len switch { 1 => (long)r.U8(), 2 => (long)(short)r.U16(), 4 => (long)r.I32(), _ => (long)r.U64() };
            case 0x68: return r.U8() != 0;
            case 0x6D: return len == 4 ? BitConverter.ToSingle(r.Bytes(4)) : BitConverter.ToDouble(r.Bytes(8));
            case 0x6E: return Fixed(r, len == 4 ? 0x7A : 0x3C);
            case 0x6F: return Fixed(r, len == 4 ? 0x3A : 0x3D);
            case 0x24: return new Guid(r.Bytes(16));
            case 0x6A: case 0x6C:
                {
                    bool pos = r.U8() == 1;
                    var mag = new BigInteger(r.Bytes(len - 1), isUnsigned: true);
                    return new Dec(pos ? mag : -mag, Scale);
                }
            case 0x28: return DateTime.MinValue.AddDays(Date3(r));
            case 0x29: return TimeSpan.FromTicks(Time(r, len) );
            case 0x2A: { long t = Time(r, len - 3); return DateTime.MinValue.AddDays(Date3(r)).AddTicks(t); }
            case 0x2B:
                {
                    long t = Time(r, len - 5); int d = Date3(r); short off = (short)r.U16();
                    return new DateTimeOffset(DateTime.MinValue.AddDays(d).AddTicks(t).AddMinutes(off), TimeSpan.FromMinutes(off));
                }
        }
        throw new TdsError(40517, $"Parameter type 0x{Type:X2} is not supported in this version of SQL Server.");
    }

    string Decode(byte[] b) => Type == 0xA7 || Type == 0xAF || Type == 0x23 ? Encoding.Latin1.GetString(b) : Encoding.Unicode.GetString(b);

    static object Fixed(TdsReader r, int type)
    {
        switch (type)
        {
            case 0x3C: { long hi = r.I32(); long lo = r.U32(); return new Dec((hi << 32) | lo, 4); }
            case 0x7A: return new Dec(r.I32(), 4);
            case 0x3D: { int days = r.I32(); uint ticks = r.U32(); return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0)); }
            default: { int days = r.U16(); int mins = r.U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
        }
    }

    static int Date3(TdsReader r) { var b = r.Bytes(3); return b[0] | b[1] << 8 | b[2] << 16; }

    long Time(TdsReader r, int n)
    {
        long v = 0;
        var b = r.Bytes(n);
        for (int i = n - 1; i >= 0; i--) v = (v << 8) | b[i];
        for (int i = Scale; i < 7; i++) v *= 10;
        return v;
    }

    /// <summary>The PostgreSQL type a parameter's literal is cast to (null: leave the literal untyped).</summary>
    public string PgType => Type switch
    {
        0x30 or 0x34 => "int2", 0x38 => "int4", 0x7F => "int8",
        0x26 => Len switch { 1 or 2 => "int2", 4 => "int4", _ => "int8" },
        0x32 or 0x68 => "boolean",
        0x3B => "float4", 0x3E => "float8", 0x6D => Len == 4 ? "float4" : "float8",
        0x6A or 0x6C => $"numeric({Prec},{Scale})", 0x3C or 0x6E => "numeric(19,4)", 0x7A => "numeric(10,4)",
        0x3D or 0x6F or 0x3A => "timestamp(3)", 0x2A => "timestamp", 0x28 => "date", 0x29 => "time", 0x2B => "timestamptz",
        0x24 => "uuid", 0xA5 or 0xAD or 0x22 => "bytea",
        _ => null
    };
}

/// <summary>A decimal value as an unscaled integer and a scale.</summary>
record Dec(BigInteger Unscaled, int Scale)
{
    public override string ToString()
    {
        var s = BigInteger.Abs(Unscaled).ToString().PadLeft(Scale + 1, '0');
        if (Scale > 0) s = s.Insert(s.Length - Scale, ".");
        return Unscaled.Sign < 0 ? "-" + s : s;
    }
}

/// <summary>A SQL Server error raised by the stand-in itself.</summary>
class TdsError : Exception
{
    public readonly int Number;
    public readonly byte Class;
    public TdsError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
}

/// <summary>Kinds of result columns, as SQL Server types.</summary>
enum ColKind { Int2, Int4, Int8, Bit, Decimal, Float4, Float8, NVarChar, DateTime, DateTime2, Date, Time, Guid, VarBinary }

class Column
{
    public string Name;
    public ColKind Kind;
    public int Len;          // nvarchar: characters (-1 max); varbinary: bytes (-1 max)
    public byte Prec, Scale; // decimal
}

/// <summary>Builds the token stream of one response message.</summary>
class TdsWriter
{
    public readonly MemoryStream M = new();
    readonly BinaryWriter w;
    int lastDone = -1;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public TdsWriter() { w = new BinaryWriter(M, Encoding.Unicode); }

    public void U8(int v) => w.Write((byte)v);
    public void U16(int v) => w.Write((ushort)v);
    public void I32(int v) => w.Write(v);
    public void I64(long v) => w.Write(v);
    public void Raw(byte[] b) => w.Write(b);
    public void BVarChar(string s) { U8(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes a token with a 2-byte length prefix filled in afterwards.</summary>
    void Sized(byte token, Action body)
    {
        U8(token);
        long at = M.Position;
        U16(0);
        body();
        long end = M.Position;
        M.Position = at; U16((int)(end - at - 2)); M.Position = end;
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Sized(0xE3, () => { U8(type); BVarChar(newValue); BVarChar(oldValue); });

    public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue) =>
        Sized(0xE3, () => { U8(type); U8(newValue.Length); Raw(newValue); U8(oldValue.Length); Raw(oldValue); });

    public void Message(bool error, int number, byte cls, string text, byte state = 1) =>
        Sized(error ? (byte)0xAA : (byte)0xAB, () =>
        {
            I32(number); U8(state); U8(cls); UsVarChar(text.Length > 4000 ? text[..4000] : text);
            // Server name is always STANDIN, procedure name always empty and line number always 1,
            // whatever the batch; SQL Server reports its own instance name and the failing line.
            BVarChar("STANDIN"); BVarChar(""); I32(1);
        });

    public void LoginAck() => Sized(0xAD, () =>
    {
        // The TDS version and server version sent here are fixed and the same on every login,
        // while SQL Server reports its own build.
        U8(1); Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar("Microsoft SQL Server");
        Raw(new byte[] { 11, 0, 0x08, 0x34 }); // 11.0.2100
    });

    public void Done(byte token, int status, int curCmd, long count)
    {
        lastDone = (int)M.Position;
        U8(token); U16(status); U16(curCmd); I64(count);
    }

    /// <summary>Ends the message with a final DONE: clears DONE_MORE on the last DONE token, or adds one.</summary>
    public void FinishDone()
    {
        if (lastDone < 0 || lastDone + 13 != M.Length) Done(0xFD, 0, 0, 0);
        else
        {
            var b = M.GetBuffer();
            b[lastDone + 1] &= 0xFE;
        }
    }

    public void ReturnStatus(int v) { U8(0x79); I32(v); }

    public void ColMetadata(IList<Column> cols)
    {
        U8(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // User type is always 0 and the flags always have the nullable bit set, even for
            // columns that hold no nulls; SQL Server reports each column's real nullability.
            I32(0); U16(0x0009);
            switch (c.Kind)
            {
                case ColKind.Int2: U8(0x26); U8(2); break;
                case ColKind.Int4: U8(0x26); U8(4); break;
                case ColKind.Int8: U8(0x26); U8(8); break;
                case ColKind.Bit: U8(0x68); U8(1); break;
                case ColKind.Decimal: U8(0x6A); U8(DecBytes(c.Prec) + 1); U8(c.Prec); U8(c.Scale); break;
                case ColKind.Float4: U8(0x6D); U8(4); break;
                case ColKind.Float8: U8(0x6D); U8(8); break;
                // Every nvarchar column carries this one fixed collation, while SQL Server sends
                // the column's own collation.
                case ColKind.NVarChar: U8(0xE7); U16(c.Len < 0 ? 0xFFFF : c.Len * 2); Raw(Collation); break;
                case ColKind.DateTime: U8(0x6F); U8(8); break;
                case ColKind.DateTime2: U8(0x2A); U8(7); break;
                case ColKind.Date: U8(0x28); break;
                case ColKind.Time: U8(0x29); U8(7); break;
                case ColKind.Guid: U8(0x24); U8(16); break;
                case ColKind.VarBinary: U8(0xA5); U16(c.Len < 0 ? 0xFFFF : c.Len); break;
            }
            BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
    }

    static int DecBytes(int prec) => prec <= 9 ? 4 : prec <= 19 ? 8 : prec <= 28 ? 12 : 16;

    public void Row(IList<Column> cols, object[] values)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++) Value(cols[i], values[i]);
    }

    void Value(Column c, object v)
    {
        bool isNull = v == null || v is DBNull;
        bool plp = (c.Kind == ColKind.NVarChar || c.Kind == ColKind.VarBinary) && c.Len < 0;
        if (isNull)
        {
            if (plp) I64(-1);
            else if (c.Kind == ColKind.NVarChar || c.Kind == ColKind.VarBinary) U16(0xFFFF);
            else U8(0);
            return;
        }
        switch (c.Kind)
        {
            case ColKind.Int2: U8(2); w.Write(Convert.ToInt16(v)); break;
            case ColKind.Int4: U8(4); w.Write(Convert.ToInt32(v)); break;
            case ColKind.Int8: U8(8); w.Write(Convert.ToInt64(v)); break;
            case ColKind.Bit: U8(1); U8(Convert.ToBoolean(v) ? 1 : 0); break;
            case ColKind.Float4: U8(4); w.Write(Convert.ToSingle(v)); break;
            case ColKind.Float8: U8(8); w.Write(Convert.ToDouble(v)); break;
            case ColKind.Decimal:
                {
                    int[] bits = decimal.GetBits((decimal)v);
                    var bi = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    int sc = (bits[3] >> 16) & 0xFF;
                    if (sc < c.Scale) bi *= BigInteger.Pow(10, c.Scale - sc);
                    else if (sc > c.Scale) { var p = BigInteger.Pow(10, sc - c.Scale); bi = (bi + p / 2) / p; }
                    if (bits[3] < 0) bi = -bi;
                    int n = DecBytes(c.Prec);
                    U8(n + 1); U8(bi.Sign < 0 ? 0 : 1);
                    var mag = BigInteger.Abs(bi).ToByteArray(isUnsigned: true);
                    var buf = new byte[n];
                    Array.Copy(mag, buf, Math.Min(n, mag.Length));
                    Raw(buf);
                    break;
                }
            case ColKind.NVarChar:
                {
                    var b = Encoding.Unicode.GetBytes(v as string ?? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    if (plp) PlpBytes(b); else { U16(b.Length); Raw(b); }
                    break;
                }
            case ColKind.VarBinary:
                {
                    var b = (byte[])v;
                    if (plp) PlpBytes(b); else { U16(b.Length); Raw(b); }
                    break;
                }
            case ColKind.DateTime:
                {
                    var t = (DateTime)v;
                    var start = new DateTime(1900, 1, 1);
                    int days = (int)(t.Date - start).TotalDays;
                    long ticks = (long)Math.Round((t - t.Date).Ticks / (TimeSpan.TicksPerMillisecond * 10 / 3.0));
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    U8(8); I32(days); I32((int)ticks);
                    break;
                }
            case ColKind.DateTime2:
                {
                    var t = (DateTime)v;
                    U8(8); Time5((t - t.Date).Ticks); Date3((t.Date - DateTime.MinValue).Days);
                    break;
                }
            case ColKind.Date:
                {
                    var t = v is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
                    U8(3); Date3((t.Date - DateTime.MinValue).Days);
                    break;
                }
            case ColKind.Time:
                {
                    var t = v is TimeOnly o ? o.ToTimeSpan() : (TimeSpan)v;
                    U8(5); Time5(t.Ticks);
                    break;
                }
            case ColKind.Guid: U8(16); Raw(((Guid)v).ToByteArray()); break;
        }
    }

    void Time5(long ticks) { for (int i = 0; i < 5; i++) { U8((int)(ticks & 0xFF)); ticks >>= 8; } }
    void Date3(int days) { U8(days & 0xFF); U8((days >> 8) & 0xFF); U8((days >> 16) & 0xFF); }

    void PlpBytes(byte[] b)
    {
        I64(b.Length);
        if (b.Length > 0) { I32(b.Length); Raw(b); }
        I32(0);
    }
}
