// SQL Server stand-in (T-SQL on SQLite), not SQL Server: translation of T-SQL statements and expressions into SQLite SQL,
// with the static typing that decides '+' (concatenation or sum), date literals and result column types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A SQL Server type as far as this stand-in needs it.</summary>
    sealed class TI
    {
        public ColType T; public byte P = 18, S; public int Len = -1; public bool Date;
        public bool IsStr => T == ColType.NVarChar && !Date;
        public bool IsNum => T == ColType.Int || T == ColType.BigInt || T == ColType.Bit || T == ColType.Decimal || T == ColType.Float;
        public bool IsInt => T == ColType.Int || T == ColType.BigInt || T == ColType.Bit;
        public static TI Of(ColType t, byte p = 18, byte s = 0) => new TI { T = t, P = p, S = s, Date = t == ColType.DateTime };
        public static readonly TI Int = Of(ColType.Int), Str = Of(ColType.NVarChar), Dt = Of(ColType.DateTime), Flt = Of(ColType.Float);

        /// <summary>Parses a declared type ("nvarchar(50)", "decimal(18,2)", "INTEGER", "datetime"); null when unknown.</summary>
        public static TI? Parse(string? decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return null;
            string d = decl.Trim().ToLowerInvariant(); int[] a = Array.Empty<int>();
            int p = d.IndexOf('(');
            if (p >= 0)
            {
                a = d.Substring(p + 1).TrimEnd(')', ' ').Split(',').Select(x => int.TryParse(x.Trim(), out int v) ? v : -1).ToArray();
                d = d.Substring(0, p).Trim();
            }
            d = d.Trim('"', '[', ']');
            switch (d)
            {
                // smallint and tinyint become the same type as int here, so their narrower ranges
                // are never enforced. SQL Server keeps them as distinct types with their own
                // limits.
                case "int": case "integer": case "smallint": case "tinyint": return Of(ColType.Int);
                case "bigint": return Of(ColType.BigInt);
                case "bit": return Of(ColType.Bit);
                case "decimal": case "numeric": case "dec":
                    return Of(ColType.Decimal, (byte)(a.Length > 0 && a[0] > 0 ? Math.Min(a[0], 38) : 18), (byte)(a.Length > 1 && a[1] >= 0 ? a[1] : 0));
                case "money": return Of(ColType.Decimal, 19, 4);
                case "smallmoney": return Of(ColType.Decimal, 10, 4);
                case "float": case "real": case "double": case "double precision": return Of(ColType.Float);
                // date, datetime2 and datetimeoffset all become the one datetime type here. That
                // drops the difference SQL Server keeps: date has no time part, and datetimeoffset
                // carries an offset.
                case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": return Of(ColType.DateTime);
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": case "blob": return Of(ColType.VarBinary);
            }
            // xml, uniqueidentifier, time and sql_variant are all treated as plain character
            // strings here, not as the distinct SQL Server types they are.
            if (d == "text" || d == "ntext" || d.Contains("char") || d == "xml" || d == "sysname" || d == "uniqueidentifier" || d == "time" || d == "sql_variant")
                return new TI { T = ColType.NVarChar, Len = a.Length > 0 ? a[0] : -1 };
            return null;
        }
    }

    /// <summary>A translated expression: SQLite text, static type, and what it was made of.</summary>
    sealed class R
    {
        public string Sql = ""; public TI? Ty; public bool Compound, Col, Lit, Var, Star; public string? Raw, ColName;
        public string P => Compound ? "(" + Sql + ")" : Sql;
    }

    /// <summary>A select-list item of the outermost SELECT (for result column names and types).</summary>
    sealed class Item { public bool Star, Col, Assign; public string? Alias; public TI? Ty; }

    static class Dates
    {
        public const string Fmt = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly string[] Formats = {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyy/M/d H:m:s.FFFFFFF", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d",
            "yyyy-M-dTH:m:s.FFFFFFF", "yyyy-M-dTH:m:s", "yyyy-M-dTH:m:s.FFFFFFFK", "yyyyMMdd", "yyyyMMdd H:m:s", "yyyy.M.d", "yyyy.M.d H:m:s",
            "M/d/yyyy h:m:s tt", "M/d/yyyy H:m:s", "M/d/yyyy h:m tt", "M/d/yyyy H:m", "M/d/yyyy", "MMM d yyyy h:mmtt", "MMM d yyyy h:mm tt", "MMM d yyyy",
            "yyyy年M月d日", "yyyy年M月d日 H:m:s", "H:m:s", "H:m" };

        public static bool TryParse(string? s, out DateTime d)
        {
            d = default;
            if (s == null) return false;
            s = s.Trim();
            if (s.Length == 0) { d = new DateTime(1900, 1, 1); return true; }
            if (DateTime.TryParseExact(s, Formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
            {
                if (d.Year == 1 && s.IndexOf(':') > 0 && s.IndexOf('-') < 0 && s.IndexOf('/') < 0) d = new DateTime(1900, 1, 1) + d.TimeOfDay;
                return true;
            }
            // The fallback accepts whatever .NET parses in the invariant culture. Nothing here
            // depends on SET DATEFORMAT or SET LANGUAGE, which SQL Server uses to read ambiguous
            // date strings.
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d);
        }
        public static bool TryParseStyle(string s, int style, out DateTime d)
        {
            string? f = style switch { 103 => "d/M/yyyy", 3 => "d/M/yy", 104 => "d.M.yyyy", 105 => "d-M-yyyy", 101 => "M/d/yyyy", 110 => "M-d-yyyy", _ => null };
            if (f != null && DateTime.TryParseExact(s.Trim().Split(' ')[0], f, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return true;
            return TryParse(s, out d);
        }
        public static string? Norm(string? s) => TryParse(s, out var d) ? d.ToString(Fmt, CultureInfo.InvariantCulture) : null;
        /// <summary>
        /// Values keep exact milliseconds, for example 12:00:00.002. SQL Server's datetime instead
        /// rounds to steps of .000, .003 and .007 seconds.
        /// </summary>
        public static string Text(DateTime d) => d.ToString(Fmt, CultureInfo.InvariantCulture);

        /// <summary>strftime format of a CONVERT style (null = style 0/100, done in C#).</summary>
        public static string? StyleFmt(int style) => style switch
        {
            120 or 20 => "%Y-%m-%d %H:%M:%S", 121 or 21 or 25 => "%Y-%m-%d %H:%M:%f", 23 => "%Y-%m-%d", 111 => "%Y/%m/%d", 11 => "%y/%m/%d",
            102 => "%Y.%m.%d", 2 => "%y.%m.%d", 112 => "%Y%m%d", 12 => "%y%m%d", 101 => "%m/%d/%Y", 1 => "%m/%d/%y", 103 => "%d/%m/%Y", 3 => "%d/%m/%y",
            104 => "%d.%m.%Y", 105 => "%d-%m-%Y", 110 => "%m-%d-%Y", 108 or 8 or 24 => "%H:%M:%S", 114 or 14 => "%H:%M:%f", 126 or 127 => "%Y-%m-%dT%H:%M:%f",
            _ => null
        };
        public const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
    }

    /// <summary>Translates the tokens of one statement. Variables become ?N parameters (ParamNames) or, in
    /// assignment mode, calls of mssql_var(name).</summary>
    sealed class Tr
    {
        readonly Session ses; readonly List<Tok> t;
        public bool VarFunc, NoVars;
        public readonly List<string> ParamNames = new List<string>();
        public List<Item>? Items; bool recorded;
        readonly List<string> tables = new List<string>();
        readonly Dictionary<string, string> alias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static readonly HashSet<string> Clause = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","DISTINCT","ALL","TOP","FROM","WHERE","GROUP","BY","ORDER","HAVING","UNION","EXCEPT","INTERSECT","INTO","AS","JOIN","INNER",
            "LEFT","RIGHT","FULL","OUTER","CROSS","ON","ASC","DESC","WITH","OPTION","VALUES","SET","UPDATE","DELETE","INSERT","OUTPUT","PERCENT","TIES" };
        static readonly HashSet<string> Quote = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "abort","action","add","after","all","alter","always","analyze","and","as","asc","attach","autoincrement","before","begin","between","by","cascade",
            "case","cast","check","collate","column","commit","conflict","constraint","create","cross","current","current_date","current_time","current_timestamp",
            "database","default","deferrable","deferred","delete","desc","detach","distinct","do","drop","each","else","end","escape","except","exclude","exclusive",
            "exists","explain","fail","filter","first","following","for","foreign","from","full","generated","glob","group","groups","having","if","ignore","immediate",
            "in","index","indexed","initially","inner","insert","instead","intersect","into","is","isnull","join","key","last","left","like","limit","match",
            "materialized","natural","no","not","nothing","notnull","null","nulls","of","offset","on","or","order","others","outer","over","partition","plan",
            "pragma","preceding","primary","query","raise","range","recursive","references","regexp","reindex","release","rename","replace","restrict","returning",
            "right","rollback","row","rows","savepoint","select","set","table","temp","temporary","then","ties","to","transaction","trigger","unbounded","union",
            "unique","update","using","vacuum","values","view","virtual","when","where","window","with","without" };
        static readonly HashSet<string> Hints = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "nolock","readuncommitted","readcommitted","rowlock","updlock","holdlock","tablock","tablockx","paglock","readpast","serializable","xlock","nowait","index","forceseek" };

        public Tr(Session s, List<Tok> toks, int start = 0, int end = -1)
        {
            ses = s; t = toks; if (end < 0) end = toks.Count;
            for (int i = start; i < end; i++)
            {
                if (!t[i].IsName || i + 1 < end && t[i + 1].IsOp(".")) continue;
                var ti = ses.Table(t[i].S);
                if (ti == null) continue;
                if (!tables.Contains(ti.Name)) tables.Add(ti.Name);
                int j = i + 1; if (j < end && t[j].Is("AS")) j++;
                if (j < end && t[j].IsName && !IsKw(t[j])) alias[t[j].S] = ti.Name;
            }
        }

        static readonly HashSet<string> ExprKw = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "WHERE","END","WHEN","THEN","ELSE","AND","OR","NOT","IS","IN","LIKE","BETWEEN","NOLOCK","CASE","NULL","EXISTS" };
        public static bool IsKw(Tok k) => k.K == TK.Id && (Clause.Contains(k.S) || ExprKw.Contains(k.S));

        public static string NameAt(List<Tok> t, ref int i)
        {
            while (i < t.Count && t[i].IsOp(".")) i++;
            if (i >= t.Count || !t[i].IsName) throw Syntax(i < t.Count ? t[i] : null);
            string name = t[i++].S;
            while (i + 1 < t.Count && t[i].IsOp(".") && (t[i + 1].IsName || t[i + 1].IsOp(".")))
            { if (t[i + 1].IsOp(".")) { i++; continue; } name = t[i + 1].S; i += 2; }
            return name;
        }

        TableInfo Target(ref int i)
        {
            string name = NameAt(t, ref i);
            var ti = ses.Table(name) ?? throw new SqlErr(208, "Invalid object name '" + name + "'.");
            // Table hints after the target are skipped entirely, so locking hints such as UPDLOCK
            // or HOLDLOCK change nothing here.
            if (i + 1 < t.Count && t[i].Is("WITH") && t[i + 1].IsOp("(")) i = Close(i + 1, t.Count) + 1;
            return ti;
        }

        // ---------------- DML statements ----------------
        public string Insert(out TableInfo ti)
        {
            int i = 1, e = t.Count;
            if (i < e && t[i].Is("INTO")) i++;
            ti = Target(ref i);
            List<string> cols; var tab = ti;
            if (i + 1 < e && t[i].IsOp("(") && !t[i + 1].Is("SELECT"))
            {
                int c = Close(i, e); cols = new List<string>();
                for (int j = i + 1; j < c; j++) if (t[j].IsName) cols.Add(t[j].S);
                i = c + 1;
            }
            else cols = ti.Cols.Where(c => c.Name != tab.Identity).Select(c => c.Name).ToList();
            foreach (var c in cols) if (ti.Col(c) == null) throw new SqlErr(207, "Invalid column name '" + c + "'.");
            var sb = new StringBuilder("INSERT INTO " + Q(ti.Name) + " (" + string.Join(", ", cols.Select(Q)) + ") ");
            if (i < e && t[i].Is("VALUES"))
            {
                i++; sb.Append("VALUES ");
                while (i < e && t[i].IsOp("("))
                {
                    int c = Close(i, e); var a = Args(i, c);
                    if (a.Count != cols.Count) throw new SqlErr(109, "The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                    var vals = new List<string>();
                    for (int k = 0; k < a.Count; k++) vals.Add(Coerce(tab.Col(cols[k])!.Ty, Arg(a[k].s, a[k].e)).Sql);
                    sb.Append('(').Append(string.Join(", ", vals)).Append(')');
                    i = c + 1;
                    if (i < e && t[i].IsOp(",")) { sb.Append(", "); i++; }
                }
                if (i < e) throw Syntax(t[i]);
            }
            else if (i < e && (t[i].Is("SELECT") || t[i].IsOp("("))) sb.Append(Walk(i, e));
            else if (i + 1 < e && t[i].Is("DEFAULT") && t[i + 1].Is("VALUES")) return "INSERT INTO " + Q(ti.Name) + " DEFAULT VALUES";
            else throw Syntax(i < e ? t[i] : null);
            return sb.ToString();
        }

        public string Update() { int i = 1; var ti = Target(ref i); return "UPDATE " + Q(ti.Name) + " " + Walk(i, t.Count); }

        public string Delete()
        {
            int i = 1; if (i < t.Count && t[i].Is("FROM")) i++;
            var ti = Target(ref i); return "DELETE FROM " + Q(ti.Name) + " " + Walk(i, t.Count);
        }

        public static string Q(string name) =>
            name.Length > 0 && (char.IsLetter(name[0]) && name[0] < 128 || name[0] == '_') && name.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_')) && !Quote.Contains(name)
                ? name : "\"" + name.Replace("\"", "\"\"") + "\"";
        public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";
        public static SqlErr Syntax(Tok? k) => new SqlErr(102, "Incorrect syntax near '" + (k?.S ?? "end of statement") + "'.");

        /// <summary>Column type by (optional) qualifier and name, looked up in the tables the statement names.</summary>
        public TI? ColType(string? q, string name)
        {
            if (q != null && (alias.TryGetValue(q, out var tn) || ses.Table(q) != null))
            {
                var ti = ses.Table(tn ?? q); var c = ti?.Col(name);
                if (c != null) return c.Ty;
            }
            foreach (var tb in tables) { var c = ses.Table(tb)?.Col(name); if (c != null) return c.Ty; }
            return null;
        }

        int Close(int i, int e) => Close(t, i, e);
        List<(int s, int e)> Args(int open, int close) => Args(t, open, close);
        public static int Close(List<Tok> t, int i, int e)
        {
            int d = 0;
            for (int j = i; j < e; j++) { if (t[j].IsOp("(")) d++; else if (t[j].IsOp(")") && --d == 0) return j; }
            throw Syntax(t[i]);
        }
        public static List<(int s, int e)> Args(List<Tok> t, int open, int close)
        {
            var r = new List<(int, int)>(); int d = 0, s = open + 1;
            for (int j = open + 1; j < close; j++)
            {
                if (t[j].IsOp("(")) d++; else if (t[j].IsOp(")")) d--;
                else if (d == 0 && t[j].IsOp(",")) { r.Add((s, j)); s = j + 1; }
            }
            if (close > open + 1) r.Add((s, close));
            return r;
        }

        // ---------------- clause level ----------------
        /// <summary>Translates a SELECT (or any clause list) in tokens [s,e). TOP becomes LIMIT at the end of the range.</summary>
        public string Walk(int s, int e, bool record = false)
        {
            var sb = new StringBuilder(); string? limit = null; bool inList = false, itemStart = false, union = false;
            List<Item>? items = record && !recorded ? new List<Item>() : null;
            if (items != null) { recorded = true; Items = items; }
            Item? cur = null;
            int i = s;
            void Emit(string x) { if (sb.Length > 0 && sb[sb.Length - 1] != '(' && x != "," && x != ")") sb.Append(' '); sb.Append(x); }
            while (i < e)
            {
                var k = t[i];
                if (k.IsOp(";")) { i++; continue; }
                bool fn = i + 1 < e && t[i + 1].IsOp("(");
                if (k.K == TK.Id && Clause.Contains(k.S) && !(fn && (k.Is("LEFT") || k.Is("RIGHT"))))
                {
                    string u = k.S.ToUpperInvariant();
                    if (u == "SELECT")
                    {
                        Emit("SELECT"); i++;
                        while (i < e && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) Emit(t[i++].S.ToUpperInvariant());
                        if (i < e && t[i].Is("TOP"))
                        {
                            i++;
                            if (t[i].IsOp("(")) { int c = Close(i, e); int j = i + 1; limit = Expr(ref j, c, 0).Sql; i = c + 1; }
                            else limit = t[i++].S;
                            // TOP n PERCENT drops the limit altogether, so every row comes back.
                            // SQL Server returns only that percentage of the rows.
                            if (i < e && t[i].Is("PERCENT")) { i++; limit = null; }
                            // WITH TIES is skipped, so rows that tie with the last one are not
                            // added as they are in SQL Server.
                            if (i + 1 < e && t[i].Is("WITH") && t[i + 1].Is("TIES")) i += 2;
                        }
                        inList = true; itemStart = true;
                        if (union) items = null;
                        continue;
                    }
                    if (u == "WITH" && fn) { i = Close(i + 1, e) + 1; continue; }
                    if (u == "AS")
                    {
                        Emit("AS"); i++;
                        if (i < e && (t[i].IsName || t[i].K == TK.Str))
                        {
                            Emit(Q(t[i].S)); if (inList && cur != null) cur.Alias = t[i].S; i++;
                        }
                        continue;
                    }
                    if (u == "FROM" || u == "WHERE" || u == "GROUP" || u == "ORDER" || u == "HAVING" || u == "INTO" || u == "OPTION") inList = false;
                    if (u == "UNION" || u == "EXCEPT" || u == "INTERSECT") { inList = false; union = true; items = null; }
                    if (u == "OPTION" && fn) { i = Close(i + 1, e) + 1; continue; }
                    Emit(u); i++; continue;
                }
                if (k.IsOp(",")) { Emit(","); i++; if (inList) itemStart = true; continue; }
                if (k.IsOp("*") && (inList && itemStart || !inList))
                {
                    Emit("*"); i++;
                    if (inList && itemStart) { items?.Add(new Item { Star = true }); itemStart = false; cur = null; }
                    continue;
                }
                if (k.IsOp("(") && i + 2 < e && t[i + 1].K == TK.Id && Hints.Contains(t[i + 1].S)) { i = Close(i, e) + 1; continue; }
                if (inList && itemStart && k.K == TK.Var && i + 1 < e && t[i + 1].IsOp("=") && !k.S.StartsWith("@@"))
                {
                    i += 2; var x = Expr(ref i, e, 0);
                    Emit(VarFunc ? "mssql_setvar(" + Lit(k.S) + ", " + x.Sql + ")" : x.Sql);
                    cur = new Item { Assign = true, Alias = k.S, Ty = x.Ty }; items?.Add(cur); itemStart = false;
                    continue;
                }
                if (inList && itemStart && (k.IsName || k.K == TK.Str) && i + 1 < e && t[i + 1].IsOp("=") && !IsKw(k))
                {
                    i += 2; var x = Expr(ref i, e, 0);
                    Emit(x.Sql + " AS " + Q(k.S));
                    cur = new Item { Alias = k.S, Ty = x.Ty }; items?.Add(cur); itemStart = false;
                    continue;
                }
                if (inList && !itemStart && (k.IsName || k.K == TK.Str))
                {
                    Emit(Q(k.S)); if (cur != null) cur.Alias = k.S; i++; continue;
                }
                var r = Expr(ref i, e, 0);
                Emit(r.Sql);
                if (inList && itemStart) { cur = new Item { Col = r.Col, Ty = r.Ty, Star = r.Star }; items?.Add(cur); itemStart = false; }
            }
            if (limit != null) Emit("LIMIT " + limit);
            return sb.ToString();
        }

        // ---------------- expressions ----------------
        static int Prec(Tok k, Tok? next)
        {
            if (k.K == TK.Op)
                switch (k.S)
                {
                    case "*": case "/": case "%": return 6;
                    case "+": case "-": case "&": case "|": case "^": return 5;
                    case "=": case "<>": case "!=": case "<": case ">": case "<=": case ">=": case "!<": case "!>": return 4;
                    default: return -1;
                }
            if (k.K != TK.Id) return -1;
            if (k.Is("LIKE") || k.Is("IN") || k.Is("BETWEEN") || k.Is("IS")) return 4;
            if (k.Is("NOT") && next != null && (next.Is("LIKE") || next.Is("IN") || next.Is("BETWEEN"))) return 4;
            if (k.Is("AND")) return 2;
            if (k.Is("OR")) return 1;
            if (k.Is("COLLATE")) return 8;
            return -1;
        }

        public R Expr(ref int i, int e, int min)
        {
            R left;
            if (i < e && t[i].Is("NOT") && min <= 3) { i++; var x = Expr(ref i, e, 3); left = new R { Sql = "NOT " + x.P, Ty = TI.Int, Compound = true }; }
            else left = Unary(ref i, e);
            while (i < e)
            {
                var op = t[i]; int p = Prec(op, i + 1 < e ? t[i + 1] : null);
                if (p < 0 || p < min) break;
                i++;
                // Every COLLATE clause becomes NOCASE, whatever collation it names. A
                // case-sensitive or accent-sensitive collation is therefore not honoured as SQL
                // Server would honour it.
                if (p == 8) { i++; left = new R { Sql = left.P + " COLLATE NOCASE", Ty = left.Ty }; continue; }
                if (op.K == TK.Op)
                {
                    var right = Expr(ref i, e, p + 1);
                    left = p == 4 ? Cmp(op.S, left, right) : Arith(op.S, left, right);
                    continue;
                }
                bool not = false; var kw = op;
                if (op.Is("NOT")) { not = true; kw = t[i++]; }
                string nt = not ? "NOT " : "";
                if (kw.Is("IS"))
                {
                    if (i < e && t[i].Is("NOT")) { i++; nt = "NOT "; }
                    if (i >= e || !t[i].Is("NULL")) throw Syntax(i < e ? t[i] : null);
                    i++; left = new R { Sql = left.P + " IS " + nt + "NULL", Ty = TI.Int, Compound = true };
                }
                else if (kw.Is("LIKE"))
                {
                    var pat = Expr(ref i, e, 5); string esc = "";
                    if (i < e && t[i].Is("ESCAPE")) { i++; esc = " ESCAPE " + Expr(ref i, e, 5).P; }
                    left = new R { Sql = left.P + " " + nt + "LIKE " + pat.P + esc, Ty = TI.Int, Compound = true };
                }
                else if (kw.Is("BETWEEN"))
                {
                    var a = Expr(ref i, e, 5); if (i >= e || !t[i].Is("AND")) throw Syntax(i < e ? t[i] : null); i++;
                    var b = Expr(ref i, e, 5);
                    a = Coerce(left.Ty, a); b = Coerce(left.Ty, b);
                    left = new R { Sql = left.P + " " + nt + "BETWEEN " + a.P + " AND " + b.P, Ty = TI.Int, Compound = true };
                }
                else if (kw.Is("IN"))
                {
                    if (i >= e || !t[i].IsOp("(")) throw Syntax(i < e ? t[i] : null);
                    int c = Close(i, e); string inner;
                    if (t[i + 1].Is("SELECT")) inner = Walk(i + 1, c);
                    else inner = string.Join(", ", Args(i, c).Select(a => { int j = a.s; return Coerce(left.Ty, Expr(ref j, a.e, 0)).Sql; }));
                    i = c + 1;
                    left = new R { Sql = left.P + " " + nt + "IN (" + inner + ")", Ty = TI.Int, Compound = true };
                }
                else
                {
                    var right = Expr(ref i, e, p + 1);
                    left = new R { Sql = left.P + " " + kw.S.ToUpperInvariant() + " " + right.P, Ty = TI.Int, Compound = true };
                }
            }
            return left;
        }

        /// <summary>A literal or variable compared with (or stored into) a column of type ty takes that type, as SQL Server converts it.</summary>
        public R Coerce(TI? ty, R x)
        {
            if (ty == null) return x;
            if (ty.Date)
            {
                if (x.Lit && x.Raw != null) { var d = Dates.Norm(x.Raw); return d == null ? x : new R { Sql = Lit(d), Ty = TI.Dt, Lit = true, Raw = d }; }
                if (x.Var && x.Ty?.Date != true) return new R { Sql = "mssql_date(" + x.Sql + ")", Ty = TI.Dt };
            }
            else if (ty.IsInt || ty.T == SqlServerStandIn.ColType.Decimal || ty.T == SqlServerStandIn.ColType.Float)
            {
                if (x.Lit && x.Raw != null)
                {
                    string v = x.Raw.Trim();
                    if (v.Length == 0 && ty.IsInt) return new R { Sql = "0", Ty = ty };
                    if (ty.T == SqlServerStandIn.ColType.Bit && (v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("false", StringComparison.OrdinalIgnoreCase)))
                        return new R { Sql = v.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0", Ty = ty };
                    if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) return new R { Sql = v, Ty = ty };
                }
                if (x.Var && ty.IsInt && x.Ty?.IsNum != true) return new R { Sql = "mssql_cv('i', " + x.Sql + ")", Ty = ty };
            }
            return x;
        }

        R Cmp(string op, R l, R r)
        {
            if (l.Col || l.Ty != null && !r.Col) r = Coerce(l.Ty, r);
            if (r.Col || r.Ty != null && !l.Col) l = Coerce(r.Ty, l);
            if (op == "!<") op = ">="; else if (op == "!>") op = "<=";
            return new R { Sql = l.P + " " + op + " " + r.P, Ty = TI.Int, Compound = true };
        }

        static TI? NumType(string op, TI? a, TI? b)
        {
            if (a == null || b == null) return a ?? b;
            if (a.T == SqlServerStandIn.ColType.Float || b.T == SqlServerStandIn.ColType.Float) return TI.Flt;
            if (a.T == SqlServerStandIn.ColType.Decimal || b.T == SqlServerStandIn.ColType.Decimal)
            {
                int s = op == "*" ? a.S + b.S : op == "/" ? Math.Max(6, (int)Math.Max(a.S, b.S)) : Math.Max(a.S, b.S);
                return TI.Of(SqlServerStandIn.ColType.Decimal, 38, (byte)Math.Min(s, 38));
            }
            if (a.T == SqlServerStandIn.ColType.BigInt || b.T == SqlServerStandIn.ColType.BigInt) return TI.Of(SqlServerStandIn.ColType.BigInt);
            if (a.IsNum && b.IsNum) return TI.Int;
            return null;
        }

        R Arith(string op, R l, R r)
        {
            if (op == "+")
            {
                if (l.Ty?.IsStr == true || r.Ty?.IsStr == true) return new R { Sql = l.P + " || " + r.P, Ty = TI.Str, Compound = true };
                if (l.Ty?.Date == true && r.Ty?.IsNum == true) return new R { Sql = "strftime('%Y-%m-%d %H:%M:%f', julianday(" + l.Sql + ") + " + r.P + ")", Ty = TI.Dt };
                if (l.Ty == null && r.Ty == null) return new R { Sql = "mssql_add(" + l.Sql + ", " + r.Sql + ")" };
            }
            if (op == "-" && l.Ty?.Date == true && r.Ty?.IsNum == true)
                return new R { Sql = "strftime('%Y-%m-%d %H:%M:%f', julianday(" + l.Sql + ") - " + r.P + ")", Ty = TI.Dt };
            if (op == "^") return new R { Sql = "((" + l.Sql + ") | (" + r.Sql + ")) - ((" + l.Sql + ") & (" + r.Sql + "))", Ty = TI.Int, Compound = true };
            return new R { Sql = l.P + " " + op + " " + r.P, Ty = NumType(op, l.Ty, r.Ty), Compound = true };
        }

        R Unary(ref int i, int e)
        {
            if (i >= e) throw Syntax(null);
            var k = t[i];
            if (k.IsOp("-") || k.IsOp("+") || k.IsOp("~"))
            {
                i++; var x = Unary(ref i, e);
                return new R { Sql = (k.S == "+" ? "" : k.S) + x.P, Ty = x.Ty, Lit = x.Lit && k.S == "-" && x.Ty?.IsStr != true, Raw = x.Raw == null ? null : k.S + x.Raw };
            }
            return Primary(ref i, e);
        }

        R Primary(ref int i, int e)
        {
            var k = t[i];
            switch (k.K)
            {
                case TK.Num:
                    i++;
                    TI nt = k.S.Contains('e') || k.S.Contains('E') ? TI.Flt
                        : k.S.Contains('.') ? TI.Of(SqlServerStandIn.ColType.Decimal, (byte)Math.Min(38, k.S.Length - 1), (byte)(k.S.Length - k.S.IndexOf('.') - 1))
                        : long.TryParse(k.S, out long lv) && lv <= int.MaxValue ? TI.Int : TI.Of(SqlServerStandIn.ColType.BigInt);
                    return new R { Sql = k.S, Ty = nt, Lit = true, Raw = k.S };
                case TK.Str: i++; return new R { Sql = Lit(k.S), Ty = TI.Str, Lit = true, Raw = k.S };
                case TK.Bin: i++; return new R { Sql = "X'" + (k.S.Length % 2 == 1 ? "0" : "") + k.S + "'", Ty = TI.Of(SqlServerStandIn.ColType.VarBinary) };
                case TK.Var: i++; return VarRef(k.S);
                case TK.Op:
                    if (k.IsOp("("))
                    {
                        int c = Close(i, e);
                        if (t[i + 1].Is("SELECT"))
                        {
                            var sub = new Tr(ses, t, i + 1, c) { VarFunc = VarFunc, NoVars = NoVars };
                            sub.ParamNames.AddRange(ParamNames);
                            string w = sub.Walk(i + 1, c, true);
                            foreach (var pn in sub.ParamNames.Skip(ParamNames.Count)) ParamNames.Add(pn);
                            i = c + 1;
                            return new R { Sql = "(" + w + ")", Ty = sub.Items != null && sub.Items.Count == 1 ? sub.Items[0].Ty : null };
                        }
                        int j = i + 1; var x = Expr(ref j, c, 0);
                        if (j != c) throw Syntax(t[j]);
                        i = c + 1;
                        return new R { Sql = "(" + x.Sql + ")", Ty = x.Ty, Lit = x.Lit, Raw = x.Raw, Var = x.Var };
                    }
                    throw Syntax(k);
            }
            if (k.K == TK.Id)
            {
                if (k.Is("NULL")) { i++; return new R { Sql = "NULL" }; }
                if (k.Is("CASE")) return Case(ref i, e);
                if (k.Is("EXISTS") && i + 1 < e && t[i + 1].IsOp("("))
                {
                    int c = Close(i + 1, e); string w = Walk(i + 2, c); i = c + 1;
                    return new R { Sql = "EXISTS (" + w + ")", Ty = TI.Int };
                }
                if (k.Is("CURRENT_TIMESTAMP")) { i++; return new R { Sql = Dates.Now, Ty = TI.Dt }; }
                // DEFAULT in a value list becomes NULL, so the column's default is not applied,
                // unlike SQL Server.
                if (k.Is("DEFAULT") && !(i + 1 < e && t[i + 1].IsOp("("))) { i++; return new R { Sql = "NULL" }; }
            }
            if (!k.IsName) throw Syntax(k);
            // qualified name: [db.][schema.]name[.col] or t.*
            var parts = new List<string> { k.S }; i++;
            while (i + 1 < e && t[i].IsOp(".") && (t[i + 1].IsName || t[i + 1].IsOp("*") || t[i + 1].IsOp(".")))
            {
                if (t[i + 1].IsOp(".")) { parts.Add(""); i++; continue; }
                parts.Add(t[i + 1].S); i += 2;
            }
            if (i < e && t[i].IsOp("("))
            {
                string fname = parts[parts.Count - 1];
                return Func(fname, ref i, e);
            }
            string? sys = SysName(parts);
            if (sys != null) return new R { Sql = sys };
            if (parts.Count >= 3 && (parts[parts.Count - 2].Length == 0 || parts[parts.Count - 2].Equals("dbo", StringComparison.OrdinalIgnoreCase))) parts = parts.GetRange(parts.Count - 1, 1);
            else if (parts.Count == 2 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
            if (parts.Count > 3) parts = parts.GetRange(parts.Count - 3, 3);
            string last = parts[parts.Count - 1];
            string sql = string.Join(".", parts.Select(p => p == "*" ? "*" : Q(p)));
            if (last == "*") return new R { Sql = sql, Star = true };
            var ty = ColType(parts.Count > 1 ? parts[parts.Count - 2] : null, last);
            return new R { Sql = sql, Ty = ty, Col = true, ColName = last };
        }

        static string? SysName(List<string> p)
        {
            if (p.Count < 1) return null;
            string last = p[p.Count - 1].ToLowerInvariant(), prev = p.Count > 1 ? p[p.Count - 2].ToLowerInvariant() : "";
            if (prev == "sys" && (last == "objects" || last == "all_objects" || last == "tables" || last == "views" || last == "procedures" || last == "databases" || last == "columns" || last == "schemas" || last == "indexes"))
                return "mssql_sys_" + last.Replace("all_", "");
            if (prev == "information_schema" && (last == "tables" || last == "columns" || last == "routines" || last == "views")) return "mssql_is_" + last;
            if (last == "sysobjects" || last == "sysdatabases") return "mssql_" + last;
            return null;
        }

        R VarRef(string name)
        {
            string u = name.ToLowerInvariant();
            if (u.StartsWith("@@"))
                switch (u)
                {
                    case "@@identity": return new R { Sql = "mssql_scope_identity()", Ty = TI.Of(SqlServerStandIn.ColType.Decimal, 38, 0) };
                    case "@@rowcount": return new R { Sql = ses.LastRowCount.ToString(CultureInfo.InvariantCulture), Ty = TI.Int };
                    case "@@trancount": return new R { Sql = ses.TranCount.ToString(CultureInfo.InvariantCulture), Ty = TI.Int };
                    // @@ERROR and @@FETCH_STATUS are always 0 here. In SQL Server they report the
                    // last error number and the cursor status, for example -1 past the last row.
                    case "@@error": case "@@fetch_status": return new R { Sql = "0", Ty = TI.Int };
                    // @@SPID, @@DATEFIRST, @@SERVERNAME and @@LANGUAGE return fixed values here.
                    // In SQL Server they follow the actual session, server and SET options.
                    case "@@spid": return new R { Sql = "51", Ty = TI.Int };
                    case "@@datefirst": return new R { Sql = "7", Ty = TI.Int };
                    case "@@version": return new R { Sql = Lit("Microsoft SQL Server 2019 stand-in (T-SQL on SQLite)"), Ty = TI.Str };
                    case "@@servername": return new R { Sql = "'localhost'", Ty = TI.Str };
                    case "@@language": return new R { Sql = "'us_english'", Ty = TI.Str };
                    default: return new R { Sql = "NULL" };
                }
            if (NoVars) throw new SqlErr(137, "Must declare the scalar variable \"" + name + "\".");
            var v = ses.FindVar(name);
            if (v == null) throw new SqlErr(137, "Must declare the scalar variable \"" + name + "\".");
            if (VarFunc) return new R { Sql = "mssql_var(" + Lit(name) + ")", Ty = v.Ty, Var = true };
            int idx = ParamNames.FindIndex(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            if (idx < 0) { ParamNames.Add(name); idx = ParamNames.Count - 1; }
            return new R { Sql = "?" + (idx + 1), Ty = v.Ty, Var = true };
        }

        R Case(ref int i, int e)
        {
            i++; var sb = new StringBuilder("CASE"); TI? ty = null; R? subject = null;
            if (!t[i].Is("WHEN")) { subject = Expr(ref i, e, 0); sb.Append(' ').Append(subject.P); }
            while (i < e && t[i].Is("WHEN"))
            {
                i++; var w = Expr(ref i, e, 0);
                if (subject != null) w = Coerce(subject.Ty, w);
                if (i >= e || !t[i].Is("THEN")) throw Syntax(i < e ? t[i] : null);
                i++; var th = Expr(ref i, e, 0); ty ??= th.Ty;
                sb.Append(" WHEN ").Append(w.P).Append(" THEN ").Append(th.P);
            }
            if (i < e && t[i].Is("ELSE")) { i++; var el = Expr(ref i, e, 0); ty ??= el.Ty; sb.Append(" ELSE ").Append(el.P); }
            if (i >= e || !t[i].Is("END")) throw Syntax(i < e ? t[i] : null);
            i++; sb.Append(" END");
            return new R { Sql = sb.ToString(), Ty = ty };
        }

        /// <summary>Parses a type written as tokens: name [(n|max[, m])].</summary>
        TI TypeAt(ref int i, int e, out string text) => TypeAt(t, ref i, e, out text);
        public static TI TypeAt(List<Tok> t, ref int i, int e, out string text)
        {
            if (i >= e || !t[i].IsName) throw Syntax(i < e ? t[i] : null);
            string name = t[i++].S; string args = "";
            if (i < e && t[i].IsOp("("))
            {
                int c = Close(t, i, e);
                args = "(" + string.Join(",", t.GetRange(i + 1, c - i - 1).Where(x => !x.IsOp(",")).Select(x => x.S)) + ")";
                i = c + 1;
            }
            text = name + args;
            var ti = TI.Parse(name + args.Replace("max", "-1").Replace("MAX", "-1")) ?? TI.Str;
            if (ti.T == SqlServerStandIn.ColType.NVarChar && args.Length == 0) ti.Len = 30;
            return ti;
        }

        R Arg(int s, int e) { int j = s; var r = Expr(ref j, e, 0); if (j != e) throw Syntax(t[j]); return r; }

        R Conv(TI to, R x, int? style)
        {
            switch (to.T)
            {
                case SqlServerStandIn.ColType.NVarChar:
                    {
                        string sql;
                        if (x.Ty?.Date == true || style != null && x.Ty == null)
                        {
                            string? f = Dates.StyleFmt(style ?? 0);
                            sql = f == null ? "mssql_fmtdate(" + x.Sql + ", " + (style ?? 0) + ")"
                                : x.Ty?.Date == true ? "strftime('" + f + "', " + x.Sql + ")" : "coalesce(strftime('" + f + "', " + x.Sql + "), " + x.Sql + ")";
                        }
                        else if (x.Ty?.T == SqlServerStandIn.ColType.Decimal) sql = "printf('%." + x.Ty.S + "f', " + x.Sql + ")";
                        else sql = "CAST(" + x.Sql + " AS TEXT)";
                        if (to.Len > 0) sql = "substr(" + sql + ", 1, " + to.Len + ")";
                        return new R { Sql = sql, Ty = TI.Str };
                    }
                case SqlServerStandIn.ColType.Int: case SqlServerStandIn.ColType.BigInt:
                    // SQLite's CAST turns a non-numeric string into 0 instead of raising the
                    // conversion error SQL Server gives.
                    return new R { Sql = "CAST(" + x.Sql + " AS INTEGER)", Ty = to };
                case SqlServerStandIn.ColType.Bit: return new R { Sql = "mssql_cv('b', " + x.Sql + ")", Ty = to };
                // Decimal targets go through a floating-point REAL and ignore the precision P.
                // Digits beyond double precision are lost, and an overflow raises no error, unlike
                // SQL Server's exact decimal.
                case SqlServerStandIn.ColType.Decimal: return new R { Sql = "round(CAST(" + x.Sql + " AS REAL), " + to.S + ")", Ty = to };
                case SqlServerStandIn.ColType.Float: return new R { Sql = "CAST(" + x.Sql + " AS REAL)", Ty = to };
                case SqlServerStandIn.ColType.DateTime:
                    if (x.Lit && x.Raw != null && Dates.TryParseStyle(x.Raw, style ?? 0, out var d)) return new R { Sql = Lit(Dates.Text(d)), Ty = TI.Dt, Lit = true, Raw = Dates.Text(d) };
                    if (x.Ty?.Date == true) return new R { Sql = x.Sql, Ty = TI.Dt };
                    return new R { Sql = "mssql_date(" + x.Sql + (style != null ? ", " + style : "") + ")", Ty = TI.Dt };
                case SqlServerStandIn.ColType.VarBinary: return new R { Sql = "CAST(" + x.Sql + " AS BLOB)", Ty = to };
            }
            return x;
        }

        R DateArg(R x) => x.Ty?.Date == true ? x : x.Lit ? Coerce(TI.Dt, x) : new R { Sql = "mssql_date(" + x.Sql + ")", Ty = TI.Dt };

        R Func(string name, ref int i, int e)
        {
            int open = i, close = Close(i, e); i = close + 1;
            var args = Args(open, close); string f = name.ToLowerInvariant();
            R A(int n) => Arg(args[n].s, args[n].e);
            string Unit(int n) => t[args[n].s].S.ToLowerInvariant();
            switch (f)
            {
                case "count": case "count_big":
                    {
                        string inner = args.Count == 1 && t[args[0].s].IsOp("*") ? "*" : Distinct(args[0]);
                        return new R { Sql = "count(" + inner + ")", Ty = f == "count" ? TI.Int : TI.Of(SqlServerStandIn.ColType.BigInt) };
                    }
                case "sum": case "avg": case "min": case "max":
                    {
                        int s = args[0].s; bool dist = t[s].Is("DISTINCT"); if (dist || t[s].Is("ALL")) s++;
                        var x = Arg(s, args[0].e); TI? ty = x.Ty;
                        if (ty != null && (f == "sum" || f == "avg"))
                            ty = ty.T == SqlServerStandIn.ColType.Decimal ? TI.Of(SqlServerStandIn.ColType.Decimal, 38, f == "avg" ? Math.Max(ty.S, (byte)6) : ty.S)
                               : ty.T == SqlServerStandIn.ColType.Bit ? TI.Int : ty.IsNum ? ty : null;
                        return new R { Sql = f + "(" + (dist ? "DISTINCT " : "") + x.Sql + ")", Ty = ty };
                    }
                // TRY_CONVERT and TRY_CAST use exactly the CONVERT and CAST translation, with
                // nothing added for the NULL-on-failure rule SQL Server gives them.
                case "convert": case "try_convert":
                    {
                        int j = args[0].s; var to = TypeAt(ref j, args[0].e, out _);
                        int? style = args.Count > 2 && int.TryParse(t[args[2].s].S, out int st) ? st : null;
                        return Conv(to, A(1), style);
                    }
                case "cast": case "try_cast":
                    {
                        int j = open + 1; var x = Expr(ref j, close, 0);
                        if (!t[j].Is("AS")) throw Syntax(t[j]);
                        j++; var to = TypeAt(ref j, close, out _);
                        return Conv(to, x, null);
                    }
                case "isnull": { var a = A(0); var b = Coerce(a.Ty, A(1)); return new R { Sql = "ifnull(" + a.Sql + ", " + b.Sql + ")", Ty = a.Ty ?? b.Ty }; }
                case "getdate": case "sysdatetime": case "current_timestamp": return new R { Sql = Dates.Now, Ty = TI.Dt };
                case "getutcdate": case "sysutcdatetime": return new R { Sql = "strftime('%Y-%m-%d %H:%M:%f','now')", Ty = TI.Dt };
                case "year": case "month": case "day":
                    return new R { Sql = "CAST(strftime('" + (f == "year" ? "%Y" : f == "month" ? "%m" : "%d") + "', " + DateArg(A(0)).Sql + ") AS INTEGER)", Ty = TI.Int };
                case "datediff": case "datediff_big":
                    return new R { Sql = "mssql_datediff(" + Lit(Unit(0)) + ", " + DateArg(A(1)).Sql + ", " + DateArg(A(2)).Sql + ")", Ty = TI.Int };
                case "dateadd": return new R { Sql = "mssql_dateadd(" + Lit(Unit(0)) + ", " + A(1).Sql + ", " + DateArg(A(2)).Sql + ")", Ty = TI.Dt };
                case "datepart": return new R { Sql = "mssql_datepart(" + Lit(Unit(0)) + ", " + DateArg(A(1)).Sql + ")", Ty = TI.Int };
                case "datename": return new R { Sql = "CAST(mssql_datepart(" + Lit("name:" + Unit(0)) + ", " + DateArg(A(1)).Sql + ") AS TEXT)", Ty = TI.Str };
                case "len": return new R { Sql = "length(rtrim(" + A(0).Sql + "))", Ty = TI.Int };
                // The result counts the bytes of SQLite's text encoding. For nvarchar values this
                // differs from SQL Server, which counts two bytes per character.
                case "datalength": return new R { Sql = "length(CAST(" + A(0).Sql + " AS BLOB))", Ty = TI.Int };
                case "substring": return new R { Sql = "substr(" + A(0).Sql + ", " + A(1).Sql + ", " + A(2).Sql + ")", Ty = TI.Str };
                case "left": return new R { Sql = "substr(" + A(0).Sql + ", 1, " + A(1).Sql + ")", Ty = TI.Str };
                case "right": return new R { Sql = "mssql_right(" + A(0).Sql + ", " + A(1).Sql + ")", Ty = TI.Str };
                case "charindex":
                    return args.Count > 2 ? new R { Sql = "mssql_charindex(" + A(0).Sql + ", " + A(1).Sql + ", " + A(2).Sql + ")", Ty = TI.Int }
                                          : new R { Sql = "instr(" + A(1).Sql + ", " + A(0).Sql + ")", Ty = TI.Int };
                case "concat": return new R { Sql = "(" + string.Join(" || ", args.Select(a => "ifnull(" + Arg(a.s, a.e).Sql + ", '')")) + ")", Ty = TI.Str };
                case "replicate": return new R { Sql = "replace(hex(zeroblob(" + A(1).Sql + ")), '00', " + A(0).Sql + ")", Ty = TI.Str };
                case "space": return new R { Sql = "replace(hex(zeroblob(" + A(0).Sql + ")), '00', ' ')", Ty = TI.Str };
                case "stuff":
                    {
                        string s = A(0).Sql, st = A(1).Sql, ln = A(2).Sql;
                        return new R { Sql = "(substr(" + s + ", 1, " + st + " - 1) || " + A(3).Sql + " || substr(" + s + ", " + st + " + " + ln + "))", Ty = TI.Str };
                    }
                case "newid": return new R { Sql = "mssql_newid()", Ty = TI.Str };
                case "scope_identity": return new R { Sql = "mssql_scope_identity()", Ty = TI.Of(SqlServerStandIn.ColType.Decimal, 38, 0) };
                case "ident_current": return new R { Sql = "(SELECT seq FROM sqlite_sequence WHERE name = " + A(0).Sql + " COLLATE NOCASE)", Ty = TI.Of(SqlServerStandIn.ColType.Decimal, 38, 0) };
                case "ceiling": return new R { Sql = "ceil(" + A(0).Sql + ")", Ty = A(0).Ty };
                // DB_NAME with an argument always gives NULL here. SQL Server returns the name of
                // the database with that id.
                case "db_name": return new R { Sql = args.Count == 0 ? Lit(ses.Database) : "NULL", Ty = TI.Str };
                case "schema_name": return new R { Sql = "'dbo'", Ty = TI.Str };
                // Every user and login function returns 'dbo' here, not the caller's actual login
                // as in SQL Server.
                case "user_name": case "suser_sname": case "suser_name": case "current_user": case "system_user": return new R { Sql = "'dbo'", Ty = TI.Str };
                case "host_name": return new R { Sql = "'localhost'", Ty = TI.Str };
                case "app_name": return new R { Sql = "''", Ty = TI.Str };
                case "upper": case "lower": case "ltrim": case "rtrim": case "replace": case "reverse": case "trim":
                    return new R { Sql = (f == "reverse" ? "mssql_reverse" : f) + "(" + string.Join(", ", args.Select(a => Arg(a.s, a.e).Sql)) + ")", Ty = TI.Str };
                case "unicode": case "ascii": return new R { Sql = "unicode(" + A(0).Sql + ")", Ty = TI.Int };
                case "nchar": return new R { Sql = "char(" + A(0).Sql + ")", Ty = TI.Str };
            }
            var al = args.Select(a => Arg(a.s, a.e)).ToList();
            string fsql = Q(name) + "(" + string.Join(", ", al.Select(a => a.Sql)) + ")";
            switch (f)
            {
                case "coalesce": case "nullif": case "abs": case "round": case "floor": case "sign": case "iif":
                    { TI? ty = f == "iif" ? (al.Count > 1 ? al[1].Ty : null) : al.Count > 0 ? al[0].Ty : null; return new R { Sql = fsql, Ty = ty }; }
                case "object_id": case "db_id": case "objectproperty": case "isnumeric": case "isdate": return new R { Sql = "mssql_" + f + "(" + string.Join(", ", al.Select(a => a.Sql)) + ")", Ty = TI.Int };
                case "char": return new R { Sql = fsql, Ty = TI.Str };
            }
            var fn = ses.FuncType(name);
            return new R { Sql = fsql, Ty = fn };
        }

        string Distinct((int s, int e) a)
        {
            int s = a.s; bool d = t[s].Is("DISTINCT"); if (d || t[s].Is("ALL")) s++;
            return (d ? "DISTINCT " : "") + Arg(s, a.e).Sql;
        }
    }
}
