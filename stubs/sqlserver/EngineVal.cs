// SQL Server stand-in (T-SQL on SQLite), not SQL Server: value conversions between the client's types, SQLite's
// storage classes and SQL Server's types, and the date arithmetic of DATEDIFF/DATEADD/DATEPART.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Converts values between client types, SQLite storage classes and SQL Server column types,
    /// and does the date arithmetic of DATEDIFF, DATEADD and DATEPART/DATENAME. Unlike SQL Server,
    /// a decimal value passes through double on the way in, so digits beyond double precision are
    /// lost. A time value keeps only whole hours, minutes and seconds, where SQL Server keeps the
    /// fractional seconds.
    /// </summary>
    static class Val
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>A client value as SQLite stores it: long, double, string (dates as 'yyyy-MM-dd HH:mm:ss.fff'), byte[] or null.</summary>
        public static object? ToDb(object? v) => v switch
        {
            null or DBNull => null,
            bool b => b ? 1L : 0L,
            byte or sbyte or short or ushort or int or uint or long => Convert.ToInt64(v, Inv),
            ulong u => (long)u,
            decimal m => (double)m,
            float f => (double)f,
            double d => d,
            DateTime dt => Dates.Text(dt),
            DateTimeOffset dto => Dates.Text(dto.DateTime),
            TimeSpan ts => ts.ToString(@"hh\:mm\:ss", Inv),
            byte[] bs => bs,
            char[] cs => new string(cs),
            Guid g => g.ToString().ToUpperInvariant(),
            _ => Convert.ToString(v, Inv)
        };

        public static TI TypeOf(SqlParam p)
        {
            if (p.Type == ColType.Decimal)
            {
                byte s = p.Value is decimal m ? (byte)((decimal.GetBits(m)[3] >> 16) & 0xFF) : (byte)4;
                return TI.Of(ColType.Decimal, 38, s);
            }
            return TI.Of(p.Type);
        }

        /// <summary>The form a value is bound in: a string that is exactly an integer binds as that integer, so that
        /// it compares equal to integer results (YEAR(x) = @year with @year a string), as SQL Server converts it.</summary>
        public static object? BindForm(object? v) =>
            v is string s && s.Length > 0 && s.Length < 19 && long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out long l) && l.ToString(Inv) == s ? l : v;

        public static string? Str(object? v) => v switch
        {
            null => null,
            string s => s,
            double d => d.ToString("R", Inv),
            byte[] b => Encoding.UTF8.GetString(b),
            _ => Convert.ToString(v, Inv)
        };

        static bool Num(object? v, out double d)
        {
            d = 0;
            switch (v)
            {
                case long l: d = l; return true;
                case double x: d = x; return true;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float, Inv, out d);
            }
            return false;
        }

        /// <summary>Converts a SQLite value to the declared type of a variable or parameter (SQL Server's implicit conversion).</summary>
        public static object? ConvertTo(TI? ty, object? v)
        {
            if (v == null || ty == null) return v;
            switch (ty.T)
            {
                case ColType.Int: case ColType.BigInt:
                    if (v is long) return v;
                    if (v is string s0 && s0.Trim().Length == 0) return 0L;
                    // A numeric string such as '1.5' truncates to 1 here, while SQL Server raises
                    // error 245 for it. No int range is checked either, where SQL Server reports
                    // an arithmetic overflow.
                    if (Num(v, out double d)) return (long)Math.Truncate(d);
                    throw new SqlErr(245, "Conversion failed when converting the nvarchar value '" + Str(v) + "' to data type int.");
                case ColType.Bit: return Cv("b", v);
                case ColType.Decimal:
                    // No precision check is made: a value too large for the declared precision is
                    // kept here, where SQL Server raises an arithmetic overflow error.
                    if (Num(v, out double m)) return Math.Round(m, ty.S);
                    throw new SqlErr(8114, "Error converting data type nvarchar to numeric.");
                case ColType.Float:
                    if (Num(v, out double f)) return f;
                    throw new SqlErr(8114, "Error converting data type nvarchar to float.");
                case ColType.DateTime:
                    if (v is string ds) return Dates.Norm(ds) ?? throw new SqlErr(241, "Conversion failed when converting date and/or time from character string.");
                    return v;
                case ColType.VarBinary: return v is string bs ? Encoding.Unicode.GetBytes(bs) : v;
                default:
                    {
                        string s = Str(v)!;
                        return ty.Len > 0 && s.Length > ty.Len ? s.Substring(0, ty.Len) : s;
                    }
            }
        }

        /// <summary>mssql_cv: a string bound for an int ('i') or bit ('b') column takes that type.</summary>
        public static object? Cv(string kind, object? v)
        {
            if (v is string s)
            {
                string x = s.Trim();
                if (x.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                if (x.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                if (x.Length == 0) return 0L;
                if (long.TryParse(x, NumberStyles.Integer, Inv, out long l)) return kind == "b" ? (l != 0 ? 1L : 0L) : l;
                if (double.TryParse(x, NumberStyles.Float, Inv, out double d)) return kind == "b" ? (d != 0 ? 1L : 0L) : (long)Math.Truncate(d);
                return v;
            }
            if (kind == "b" && Num(v, out double n)) return n != 0 ? 1L : 0L;
            return v;
        }

        /// <summary>mssql_add: '+' whose operand types were not known when translating.</summary>
        public static object? Add(object? a, object? b)
        {
            if (a == null || b == null) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (Num(a, out double x) && Num(b, out double y))
                return IsInt(a) && IsInt(b) ? (object)((long)x + (long)y) : x + y;
            // A non-numeric string joined to a number is concatenated here, so 'abc' + 1 gives
            // 'abc1'. SQL Server instead converts the string to int and raises error 245.
            return Str(a) + Str(b);
        }

        static bool IsInt(object v) => v is long || v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out _);

        /// <summary>The type of a computed column from its values.</summary>
        public static TI Infer(List<object?[]> rows, int c)
        {
            bool i = false, r = false, s = false, b = false;
            foreach (var row in rows)
                switch (row[c]) { case long: i = true; break; case double: r = true; break; case string: s = true; break; case byte[]: b = true; break; }
            return s ? TI.Str : b ? TI.Of(ColType.VarBinary) : r ? TI.Flt : i ? TI.Int : TI.Str;
        }

        /// <summary>A SQLite value as the client gets it for a column of type ty.</summary>
        public static object? ToClient(TI ty, object? v)
        {
            if (v == null) return null;
            switch (ty.T)
            {
                case ColType.Int:
                    return v is long l ? (int)l : Num(v, out double d) ? (int)Math.Truncate(d) : 0;
                case ColType.BigInt:
                    return v is long l2 ? l2 : Num(v, out double d2) ? (long)Math.Truncate(d2) : 0L;
                case ColType.Bit:
                    return Cv("b", v) is long bl ? bl != 0 : (object?)null;
                case ColType.Decimal:
                    if (v is long l3) return (decimal)l3;
                    if (v is double d3) { try { return Math.Round((decimal)d3, ty.S); } catch (OverflowException) { return null; } }
                    return decimal.TryParse(Str(v)!.Trim(), NumberStyles.Float, Inv, out decimal m) ? Math.Round(m, ty.S) : (object?)null;
                case ColType.Float:
                    return Num(v, out double f) ? f : (object?)null;
                case ColType.DateTime:
                    return v is string ds && Dates.TryParse(ds, out var dt) ? dt : (object?)null;
                case ColType.VarBinary:
                    return v is byte[] ? v : Encoding.UTF8.GetBytes(Str(v)!);
                default:
                    return Str(v);
            }
        }

        public static object Out(object? v) => v switch { null => DBNull.Value, int i => (long)i, bool b => b ? 1L : 0L, decimal m => (double)m, _ => v };

        static bool D(object? v, out DateTime d)
        {
            d = default;
            return v is string s ? Dates.TryParse(s, out d) : false;
        }

        static string U(string unit) => unit.ToLowerInvariant() switch
        {
            "yy" or "yyyy" or "year" => "year", "qq" or "q" or "quarter" => "quarter", "mm" or "m" or "month" => "month",
            "dy" or "y" or "dayofyear" => "dayofyear", "dd" or "d" or "day" => "day", "wk" or "ww" or "week" => "week",
            "dw" or "w" or "weekday" => "weekday", "hh" or "hour" => "hour", "mi" or "n" or "minute" => "minute",
            "ss" or "s" or "second" => "second", "ms" or "millisecond" => "millisecond", var x => x
        };

        public static object? DateDiff(string unit, object? a, object? b)
        {
            // A string that does not parse as a date gives null here, while SQL Server raises
            // conversion error 241.
            if (!D(a, out var x) || !D(b, out var y)) return null;
            switch (U(unit))
            {
                case "year": return (long)(y.Year - x.Year);
                case "quarter": return (long)(y.Year * 4 + (y.Month - 1) / 3 - x.Year * 4 - (x.Month - 1) / 3);
                case "month": return (long)(y.Year * 12 + y.Month - x.Year * 12 - x.Month);
                case "day": case "dayofyear": case "weekday": return (long)(y.Date - x.Date).TotalDays;
                case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7);
                case "hour": return (long)(Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": return (long)(y - x).TotalMilliseconds;
            }
            throw new SqlErr(155, "'" + unit + "' is not a recognized datediff option.");
        }
        static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;

        public static object? DateAdd(string unit, object? n, object? v)
        {
            if (!D(v, out var d) || !Num(n, out double k)) return null;
            int i = (int)Math.Truncate(k);
            DateTime r = U(unit) switch
            {
                "year" => d.AddYears(i), "quarter" => d.AddMonths(3 * i), "month" => d.AddMonths(i),
                "day" or "dayofyear" or "weekday" => d.AddDays(i), "week" => d.AddDays(7 * i), "hour" => d.AddHours(i),
                "minute" => d.AddMinutes(i), "second" => d.AddSeconds(i), "millisecond" => d.AddMilliseconds(i),
                _ => throw new SqlErr(155, "'" + unit + "' is not a recognized dateadd option.")
            };
            return Dates.Text(r);
        }

        public static object? DatePart(string unit, object? v)
        {
            if (!D(v, out var d)) return null;
            bool name = unit.StartsWith("name:");
            string u = U(name ? unit.Substring(5) : unit);
            if (name && u == "month") return d.ToString("MMMM", Inv);
            if (name && u == "weekday") return d.DayOfWeek.ToString();
            long r = u switch
            {
                "year" => d.Year, "quarter" => (d.Month - 1) / 3 + 1, "month" => d.Month, "dayofyear" => d.DayOfYear, "day" => d.Day,
                "week" => (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1, "weekday" => (int)d.DayOfWeek + 1,
                "hour" => d.Hour, "minute" => d.Minute, "second" => d.Second, "millisecond" => d.Millisecond,
                _ => throw new SqlErr(155, "'" + unit + "' is not a recognized datepart option.")
            };
            return name ? (object)r.ToString(Inv) : r;
        }
    }
}
