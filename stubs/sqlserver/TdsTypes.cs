// SQL Server stand-in (TDS on SQLite), not SQL Server: TDS data types. Reads TYPE_INFO and values
// the client sends (RPC parameters, bulk-load rows) and writes COLMETADATA and ROW tokens of results.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    sealed class TdsType
    {
        public byte Type; public int MaxLen; public byte Precision, Scale;
        public bool Plp => MaxLen == 0xFFFF && Type is 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF;
    }

    static class TdsTypes
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1_General, CI_AS, code page 1252
        static readonly Encoding Ansi;
        static TdsTypes()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Ansi = Encoding.GetEncoding(1252);
        }

        /// <summary>TYPE_INFO; colMeta: inside a COLMETADATA token (long types then carry a table name).</summary>
        public static TdsType ReadType(TdsReader r, bool colMeta)
        {
            var t = new TdsType { Type = r.U8() };
            switch (t.Type)
            {
                case 0x1F: case 0x30: case 0x32: case 0x34: case 0x38: case 0x3A: case 0x3B:
                case 0x3C: case 0x3D: case 0x3E: case 0x7A: case 0x7F:
                    break;                                                               // fixed length
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                    t.MaxLen = r.U8(); break;
                case 0x6A: case 0x6C:
                    t.MaxLen = r.U8(); t.Precision = r.U8(); t.Scale = r.U8(); break;
                case 0x28: break;                                                        // date
                case 0x29: case 0x2A: case 0x2B: t.Scale = r.U8(); break;                // time, datetime2, datetimeoffset
                case 0xA5: case 0xAD: t.MaxLen = r.U16(); break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.MaxLen = r.U16(); r.Pos += 5; break;
                case 0x22: case 0x23: case 0x63:
                    t.MaxLen = r.I32();
                    if (t.Type != 0x22) r.Pos += 5;
                    if (colMeta) r.Chars(r.U16());
                    break;
                default: throw new NotSupportedException($"TDS data type 0x{t.Type:X2} is not supported by the stand-in");
            }
            return t;
        }

        public static ColType ColTypeOf(TdsType t) => t.Type switch
        {
            0x30 or 0x34 or 0x38 => ColType.Int,
            0x26 => t.MaxLen == 8 ? ColType.BigInt : ColType.Int,
            0x7F => ColType.BigInt,
            0x32 or 0x68 => ColType.Bit,
            0x6A or 0x6C or 0x3C or 0x7A or 0x6E => ColType.Decimal,
            0x3B or 0x3E or 0x6D => ColType.Float,
            0x3A or 0x3D or 0x6F or 0x28 or 0x2A => ColType.DateTime,
            0xA5 or 0xAD or 0x22 => ColType.VarBinary,
            _ => ColType.NVarChar,
        };

        /// <summary>A value of type t: null, int, long, bool, decimal, double, DateTime, string or byte[].</summary>
        public static object? ReadValue(TdsReader r, TdsType t)
        {
            switch (t.Type)
            {
                case 0x1F: return null;
                case 0x30: return (int)r.U8();
                case 0x32: return r.U8() != 0;
                case 0x34: return (int)r.I16();
                case 0x38: return r.I32();
                case 0x7F: return r.I64();
                case 0x3B: return (double)r.F32();
                case 0x3E: return r.F64();
                case 0x3C: return Fixed(r, 8, 0);
                case 0x7A: return Fixed(r, 4, 0);
                case 0x3D: return Fixed(r, 8, 1);
                case 0x3A: return Fixed(r, 4, 1);
            }
            if (t.Plp) { var p = ReadPlp(r); return p == null ? null : Bytes(t, p); }
            if (t.MaxLen > 0xFFFF || t.Type is 0x22 or 0x23 or 0x63)
            {
                int n = r.I32(); return n < 0 ? null : Bytes(t, r.Bytes(n));
            }
            if (t.Type is 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF)
            {
                int n = r.U16(); return n == 0xFFFF ? null : Bytes(t, r.Bytes(n));
            }
            int len = r.U8();
            if (len == 0) return null;
            switch (t.Type)
            {
                case 0x26: return len switch { 1 => (int)r.U8(), 2 => (int)r.I16(), 4 => r.I32(), _ => r.I64() };
                case 0x68: return r.U8() != 0;
                case 0x6D: return len == 4 ? r.F32() : r.F64();
                case 0x6E: return Fixed(r, len, 0);
                case 0x6F: return Fixed(r, len, 1);
                case 0x24: return new Guid(r.Bytes(16)).ToString();
                case 0x6A: case 0x6C:
                    {
                        bool pos = r.U8() == 1;
                        var m = new BigInteger(r.Bytes(len - 1), isUnsigned: true);
                        int sc = t.Scale;
                        // Digits beyond 28 are cut off by integer division rather than rounded, so
                        // a decimal(38) value loses its low digits here, whereas SQL Server keeps
                        // the full value.
                        while (sc > 28 || m >= (BigInteger.One << 96)) { m /= 10; sc--; }
                        var d = new decimal((int)(uint)(m & uint.MaxValue), (int)(uint)((m >> 32) & uint.MaxValue), (int)(uint)(m >> 64), !pos, (byte)Math.Max(sc, 0));
                        return sc < 0 ? d * (decimal)Math.Pow(10, -sc) : d;
                    }
                case 0x28: return Date(r);
                case 0x2A:
                    {
                        var time = TimeBytes(r, len - 3, t.Scale);
                        return Date(r).AddTicks(time);
                    }
                case 0x29: return new TimeSpan(TimeBytes(r, len, t.Scale)).ToString();
                case 0x2B:
                    {
                        // The two offset bytes are skipped, so a datetimeoffset comes back as its
                        // UTC date and time with the offset dropped, whereas SQL Server keeps the
                        // offset.
                        var time = TimeBytes(r, len - 5, t.Scale); var d = Date(r).AddTicks(time); r.Pos += 2;
                        return d;
                    }
            }
            throw new NotSupportedException($"TDS data type 0x{t.Type:X2}");
        }

        // money (kind 0) or datetime (kind 1) in 4 or 8 bytes
        static object Fixed(TdsReader r, int len, int kind)
        {
            if (kind == 0) return len == 4 ? r.I32() / 10000m : (((long)r.I32() << 32) | r.U32()) / 10000m;
            if (len == 4) { int days = r.U16(), mins = r.U16(); return Base1900.AddDays(days).AddMinutes(mins); }
            int d = r.I32(); uint t = r.U32();
            return Base1900.AddDays(d).AddTicks((long)Math.Round(t / 0.3) * 10000);      // to whole ms, as SqlClient does
        }

        static DateTime Date(TdsReader r) { int d = r.U8() | (r.U8() << 8) | (r.U8() << 16); return DateTime.MinValue.AddDays(d); }

        static long TimeBytes(TdsReader r, int n, int scale)
        {
            long v = 0; for (int i = 0; i < n; i++) v |= (long)r.U8() << (8 * i);
            for (int i = scale; i < 7; i++) v *= 10;
            return v;
        }

        static object Bytes(TdsType t, byte[] b) => t.Type switch
        {
            0xE7 or 0xEF or 0x63 => Encoding.Unicode.GetString(b),
            0xA7 or 0xAF or 0x23 => Ansi.GetString(b),
            _ => b,
        };

        static byte[]? ReadPlp(TdsReader r)
        {
            ulong total = r.U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint n; (n = r.U32()) != 0;) ms.Write(r.Bytes((int)n));
            return ms.ToArray();
        }

        // ---- results ----

        public static void WriteColMetadata(TdsWriter w, IList<Column> cols)
        {
            w.U8(0x81); w.U16(cols.Count);
            foreach (var c in cols)
            {
                w.I32(0); w.U16(0x0009);                                     // user type; flags: nullable, updatable unknown
                // Every result column goes out as one of eight wire types: intn, bitn, decimal of
                // length 17, float, datetime, nvarchar(max) or varbinary(max). SQL Server sends
                // each column's declared type instead, such as varchar, smallint or date.
                switch (c.Type)
                {
                    case ColType.Int: w.U8(0x26); w.U8(4); break;
                    case ColType.BigInt: w.U8(0x26); w.U8(8); break;
                    case ColType.Bit: w.U8(0x68); w.U8(1); break;
                    case ColType.Decimal: w.U8(0x6A); w.U8(17); w.U8(c.Precision); w.U8(c.Scale); break;
                    case ColType.Float: w.U8(0x6D); w.U8(8); break;
                    case ColType.DateTime: w.U8(0x6F); w.U8(8); break;
                    case ColType.NVarChar: w.U8(0xE7); w.U16(0xFFFF); w.Bytes(Collation); break;
                    case ColType.VarBinary: w.U8(0xA5); w.U16(0xFFFF); break;
                }
                w.BVarChar(c.Name);
            }
        }

        public static void WriteRow(TdsWriter w, IList<Column> cols, object?[] row)
        {
            w.U8(0xD1);
            for (int i = 0; i < cols.Count; i++)
            {
                var c = cols[i]; object? v = i < row.Length ? row[i] : null;
                if (v is DBNull) v = null;
                if (c.Type is ColType.NVarChar or ColType.VarBinary)
                {
                    if (v == null) { w.I64(-1); continue; }
                    byte[] b = c.Type == ColType.VarBinary ? v as byte[] ?? Encoding.Unicode.GetBytes(Text(v))
                        : Encoding.Unicode.GetBytes(v is byte[] raw ? "0x" + Convert.ToHexString(raw) : Text(v));
                    w.I64(b.Length);
                    if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
                    w.I32(0);
                    continue;
                }
                if (v == null) { w.U8(0); continue; }
                switch (c.Type)
                {
                    case ColType.Int: w.U8(4); w.I32(Convert.ToInt32(Num(v), Inv)); break;
                    case ColType.BigInt: w.U8(8); w.I64(Convert.ToInt64(Num(v), Inv)); break;
                    case ColType.Bit: w.U8(1); w.U8(v is string bs ? (bs == "1" || bs.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToBoolean(v, Inv) ? 1 : 0); break;
                    case ColType.Float: w.U8(8); w.F64(Convert.ToDouble(v, Inv)); break;
                    case ColType.Decimal: WriteDecimal(w, Convert.ToDecimal(Num(v), Inv), c.Scale); break;
                    case ColType.DateTime:
                        {
                            var d = v is DateTime dt ? dt : DateTime.Parse(Text(v), Inv);
                            int days = (d.Date - Base1900).Days; long t = (long)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0);
                            if (t >= 300L * 86400) { days++; t = 0; }
                            w.U8(8); w.I32(days); w.I32((int)(uint)t); break;
                        }
                }
            }
        }

        static string Text(object v) => v switch
        {
            string s => s,
            bool b => b ? "1" : "0",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
            IFormattable f => f.ToString(null, Inv),
            _ => v.ToString() ?? "",
        };

        // bool as 1/0, numeric strings through decimal so "12.50" converts to ints too
        static object Num(object v) => v switch
        {
            bool b => b ? 1 : 0,
            string s => decimal.Parse(s.Trim(), NumberStyles.Float, Inv),
            double d => (decimal)d,
            _ => v,
        };

        /// <summary>DECIMALN value (length 17) of d at the given scale.</summary>
        static void WriteDecimal(TdsWriter w, decimal d, int scale)
        {
            d = Math.Round(d, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(d); int s = (bits[3] >> 16) & 0xFF; bool neg = bits[3] < 0;
            var m = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
            m *= BigInteger.Pow(10, scale - s);
            var mag = new byte[16]; m.ToByteArray(isUnsigned: true).CopyTo(mag, 0);
            w.U8(17); w.U8(neg && !m.IsZero ? 0 : 1); w.Bytes(mag);
        }
    }
}
