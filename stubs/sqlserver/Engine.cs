// SQL Server stand-in (T-SQL on SQLite), not SQL Server: the T-SQL engine's sessions. Each session runs batches
// on its own SQLite connection to <dataDir>/<database>.db, statement by statement, and returns results in order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    public static partial class Engine
    {
        internal static readonly object Gate = new object();
        internal static readonly List<Session> Sessions = new List<Session>();
        static readonly Dictionary<string, DbInfo> dbs = new Dictionary<string, DbInfo>();

        public static ISession Open(string dataDir, string database)
        {
            Directory.CreateDirectory(dataDir);
            var s = new Session(Path.GetFullPath(dataDir), string.IsNullOrEmpty(database) ? "master" : database);
            lock (Gate) Sessions.Add(s);
            return s;
        }
        internal static DbInfo Db(string path) { lock (Gate) { if (!dbs.TryGetValue(path, out var d)) dbs[path] = d = new DbInfo(); return d; } }
        internal static string DbPath(string dir, string name) => Path.Combine(dir, name.ToLowerInvariant() + ".db");
    }

    /// <summary>Shared by the sessions on one database file: bumped on every DDL so that sessions reload their schema.</summary>
    sealed class DbInfo { public int Version; }
    sealed class Var { public object? V; public TI? Ty; }
    sealed class ColInfo { public string Name = "", Decl = ""; public TI? Ty; }
    sealed class TableInfo
    {
        public string Name = ""; public bool View; public string? Identity; public List<ColInfo> Cols = new List<ColInfo>();
        public ColInfo? Col(string n) => Cols.Find(c => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
    }
    sealed class Module
    {
        public string Name = "", Type = "", Def = "";
        public List<(string Name, TI Ty, List<Tok>? Dflt)>? Params; public TI? Ret; public List<Stmt>? Body;
    }
    enum Flow { Next, Return, Break, Continue }

    sealed partial class Session : ISession
    {
        readonly string dir; string db = ""; SqliteConnection? conn; sqlite3 h = null!;
        DbInfo info = null!; int cacheVer = -1;
        readonly Dictionary<string, TableInfo> tables = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Module> modules = new Dictionary<string, Module>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> registered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Stack<Dictionary<string, Var>> scopes = new Stack<Dictionary<string, Var>>();
        bool nocount, fmtOnly; internal volatile bool Dead;
        public long LastRowCount; public int TranCount; object? lastId, retVal;
        string src = "";

        public Session(string dir, string database) { this.dir = dir; Connect(database); }
        public string Database => db;
        public bool InTransaction => TranCount > 0;

        void Connect(string name)
        {
            conn?.Dispose(); registered.Clear();
            string path = Engine.DbPath(dir, name);
            conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            conn.Open(); h = conn.Handle!; db = name; info = Engine.Db(path); cacheVer = -1; TranCount = 0; Dead = false;
            Exec("PRAGMA busy_timeout=10000; PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL;" +
                 "CREATE TABLE IF NOT EXISTS __mssql_modules (name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT, definition TEXT);" + SysViews);
            RegisterBuiltins();
        }

        public void Dispose()
        {
            lock (Engine.Gate) Engine.Sessions.Remove(this);
            try { conn?.Dispose(); } catch { }
            conn = null;
        }

        void Ensure()
        {
            if (Dead)
            {
                if (!File.Exists(Engine.DbPath(dir, db))) throw new SqlErr(4060, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                Connect(db);
            }
            if (cacheVer != info.Version) LoadSchema();
        }

        // ---------------- ISession ----------------
        public List<BatchResult> Execute(string sql, IList<SqlParam> ps)
        {
            var res = new List<BatchResult>();
            var scope = NewScope();
            foreach (var p in ps) scope[PName(p.Name)] = new Var { V = Val.ToDb(p.Value), Ty = Val.TypeOf(p) };
            return Guard(res, () => RunText(sql, scope, res));
        }

        public List<BatchResult> ExecProc(string name, IList<SqlParam> ps)
        {
            var res = new List<BatchResult>();
            return Guard(res, () =>
            {
                var args = ps.Select(p => ((string?)(p.Name.Length > 0 ? PName(p.Name) : null), Val.ToDb(p.Value), (TI?)Val.TypeOf(p))).ToList();
                int st = Call(name, args, res);
                res.Add(new ReturnStatus { Value = st });
            });
        }

        List<BatchResult> Guard(List<BatchResult> res, Action a)
        {
            int depth = scopes.Count;
            try { Ensure(); a(); }
            catch (SqlErr e) { res.Add(new SqlError { Number = e.Number, Message = e.Message }); }
            catch (Exception e) { res.Add(new SqlError { Number = 50000, Message = e.Message }); }
            finally { while (scopes.Count > depth) scopes.Pop(); }
            return res;
        }

        public List<Column> TableColumns(string table)
        {
            Ensure();
            var ti = TableByText(table);
            return ti.Cols.Select(c => Col(c.Name, c.Ty ?? TI.Str)).ToList();
        }

        public long BulkInsert(string table, IList<string> columns, IList<object?[]> rows)
        {
            Ensure();
            var ti = TableByText(table);
            var idx = Enumerable.Range(0, columns.Count).Where(k => !string.Equals(columns[k], ti.Identity, StringComparison.OrdinalIgnoreCase)).ToList();
            var cols = idx.Select(k => ti.Col(columns[k]) ?? throw new SqlErr(207, "Invalid column name '" + columns[k] + "'.")).ToList();
            string sql = "INSERT INTO " + Tr.Q(ti.Name) + " (" + string.Join(", ", cols.Select(c => Tr.Q(c.Name))) + ") VALUES (" + string.Join(", ", cols.Select((c, k) => "?" + (k + 1))) + ")";
            bool own = TranCount == 0; long n = 0;
            Exec(own ? "BEGIN IMMEDIATE" : "SAVEPOINT mssql_bulk");
            try
            {
                using var st = Prep(sql);
                foreach (var row in rows)
                {
                    raw.sqlite3_reset(st);
                    for (int k = 0; k < cols.Count; k++) Bind(st, k + 1, Val.ConvertTo(cols[k].Ty, Val.ToDb(row[idx[k]])));
                    Step(st); n++;
                }
                Exec(own ? "COMMIT" : "RELEASE mssql_bulk");
            }
            catch { Exec(own ? "ROLLBACK" : "ROLLBACK TO mssql_bulk; RELEASE mssql_bulk"); throw; }
            return n;
        }

        public void Begin() { Ensure(); if (TranCount == 0) Exec("BEGIN IMMEDIATE"); TranCount++; }
        public void Commit()
        {
            if (TranCount == 0) throw new SqlErr(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--TranCount == 0) Exec("COMMIT");
        }
        public void Rollback()
        {
            if (TranCount == 0) throw new SqlErr(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            TranCount = 0; if (!raw.sqlite3_get_autocommit(h).Equals(1)) Exec("ROLLBACK");
        }

        // ---------------- statements ----------------
        static string PName(string n) => n.StartsWith("@") ? n : "@" + n;
        static Dictionary<string, Var> NewScope() => new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public Var? FindVar(string name) => scopes.Count > 0 && scopes.Peek().TryGetValue(name, out var v) ? v : null;
        void SetVar(string name, object? v)
        {
            var x = FindVar(name) ?? throw new SqlErr(137, "Must declare the scalar variable \"" + name + "\".");
            x.V = Val.ConvertTo(x.Ty, v);
        }

        void RunText(string sql, Dictionary<string, Var> scope, List<BatchResult> res)
        {
            var stmts = Parser.Parse(Lexer.Lex(sql));
            string save = src; src = sql; scopes.Push(scope);
            try { Run(stmts, res); } finally { scopes.Pop(); src = save; }
        }

        Flow Run(List<Stmt> list, List<BatchResult> res)
        {
            foreach (var s in list) { var f = One(s, res); if (f != Flow.Next) return f; }
            return Flow.Next;
        }

        Flow One(Stmt s, List<BatchResult> res)
        {
            switch (s.Kind)
            {
                case "BLOCK": return Run(s.Body!, res);
                case "IF": return Cond(s.Cond!) ? One(s.Then!, res) : s.Else != null ? One(s.Else, res) : Flow.Next;
                case "WHILE":
                    while (Cond(s.Cond!)) { var f = One(s.Then!, res); if (f == Flow.Break) break; if (f == Flow.Return) return f; }
                    return Flow.Next;
                case "BREAK": return Flow.Break;
                case "CONTINUE": return Flow.Continue;
                case "RETURN": retVal = s.T.Count > 1 ? Eval(s.T, 1, s.T.Count) : null; return Flow.Return;
                case "SELECT": Select(s.T, res); break;
                case "INSERT": case "UPDATE": case "DELETE": Dml(s, res); break;
                case "DECLARE": Declare(s.T); break;
                case "SET": SetStmt(s.T); break;
                case "EXEC": ExecStmt(s.T, res); break;
                case "CREATE": case "ALTER": case "DROP": case "TRUNCATE": Ddl(s); break;
                case "USE": Use(s.T); break;
                case "BEGIN": Begin(); break;
                case "COMMIT": Commit(); break;
                case "ROLLBACK": Rollback(); break;
                // In this stub, SAVE TRANSACTION sets no savepoint and ROLLBACK always undoes the
                // whole transaction. In SQL Server, SAVE TRANSACTION marks a savepoint that
                // ROLLBACK TRANSACTION with that name returns to.
                case "SAVE": break;
                case "RAISERROR": case "THROW":
                    {
                        var t = s.T; int e = t.Count > 1 && t[1].IsOp("(") ? Tr.Close(t, 1, t.Count) : t.Count;
                        var a = Tr.Args(t, t.Count > 1 && t[1].IsOp("(") ? 1 : 0, e);
                        if (s.Kind == "RAISERROR" && a.Count == 0) throw Tr.Syntax(t[0]);
                        // In SQL Server, THROW with no arguments inside a CATCH block rethrows the
                        // caught error. In this stub it always fails.
                        if (s.Kind == "THROW" && a.Count < 3) throw new SqlErr(50000, "THROW without arguments is not supported.");
                        var m = Eval(t, a[s.Kind == "THROW" ? 1 : 0].s, a[s.Kind == "THROW" ? 1 : 0].e);
                        long sev = s.Kind == "RAISERROR" && a.Count > 1 ? Convert.ToInt64(Eval(t, a[1].s, a[1].e), CultureInfo.InvariantCulture) : 16;
                        // A RAISERROR with severity below 11 produces nothing here. SQL Server
                        // returns it to the client as an informational message.
                        if (sev >= 11) throw new SqlErr(s.Kind == "THROW" ? Convert.ToInt32(Eval(t, a[0].s, a[0].e), CultureInfo.InvariantCulture) : 50000, Convert.ToString(m, CultureInfo.InvariantCulture) ?? "");
                        break;
                    }
                // In this stub, PRINT returns no message, WAITFOR returns at once, and GRANT,
                // REVOKE and DENY change no permissions. SQL Server sends the message, waits, and
                // applies the permission change.
                case "PRINT": case "GRANT": case "REVOKE": case "DENY": case "DBCC": case "CHECKPOINT": case "WAITFOR": break;
                default: throw new SqlErr(102, "Incorrect syntax near '" + (s.T.Count > 0 ? s.T[0].S : s.Kind) + "'.");
            }
            return Flow.Next;
        }

        bool Cond(List<Tok> c)
        {
            var tr = new Tr(this, c); int j = 0; var x = tr.Expr(ref j, c.Count, 0);
            if (j != c.Count) throw Tr.Syntax(c[j]);
            return Equals(Scalar("SELECT CASE WHEN " + x.Sql + " THEN 1 ELSE 0 END", tr.ParamNames), 1L);
        }

        object? Eval(List<Tok> t, int s, int e)
        {
            var tr = new Tr(this, t, s, e); int j = s; var x = tr.Expr(ref j, e, 0);
            if (j != e) throw Tr.Syntax(t[j]);
            return Scalar("SELECT " + x.Sql, tr.ParamNames);
        }

        static List<string> Assigns(List<Tok> t)
        {
            var r = new List<string>(); int i = 1;
            while (i < t.Count && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) i++;
            if (i < t.Count && t[i].Is("TOP")) { i++; i = i < t.Count && t[i].IsOp("(") ? Tr.Close(t, i, t.Count) + 1 : i + 1; }
            int d = 0; bool start = true;
            for (; i < t.Count; i++)
            {
                var k = t[i];
                if (k.IsOp("(")) d++; else if (k.IsOp(")")) d--;
                if (d == 0 && (k.Is("FROM") || k.Is("WHERE") || k.Is("ORDER") || k.Is("GROUP") || k.Is("UNION"))) break;
                if (start && k.K == TK.Var && i + 1 < t.Count && t[i + 1].IsOp("=")) r.Add(k.S);
                start = d == 0 && k.IsOp(",");
            }
            return r;
        }

        void Select(List<Tok> t, List<BatchResult> res)
        {
            var tr = new Tr(this, t);
            var assigned = Assigns(t);
            if (assigned.Count > 0)
            {
                bool side = t.Count(k => k.K == TK.Var && assigned.Contains(k.S, StringComparer.OrdinalIgnoreCase)) > assigned.Count;
                tr.VarFunc = side;
                string q = tr.Walk(0, t.Count, true);
                var rows = Rows(q, tr.ParamNames);
                if (!side)
                    foreach (var row in rows)
                        for (int k = 0; k < tr.Items!.Count && k < row.Length; k++) if (tr.Items[k].Assign) SetVar(tr.Items[k].Alias!, row[k]);
                LastRowCount = rows.Count;
                return;
            }
            var rs = Query(tr.Walk(0, t.Count, true), tr.ParamNames, tr.Items);
            LastRowCount = rs.Rows.Count;
            res.Add(rs);
        }

        void Dml(Stmt s, List<BatchResult> res)
        {
            var tr = new Tr(this, s.T); TableInfo? ti = null;
            string sql = s.Kind == "INSERT" ? tr.Insert(out ti) : s.Kind == "UPDATE" ? tr.Update() : tr.Delete();
            if (fmtOnly) return;
            long n = NonQuery(sql, tr.ParamNames);
            if (ti?.Identity != null && n > 0) lastId = raw.sqlite3_last_insert_rowid(h);
            LastRowCount = n;
            if (!nocount) res.Add(new RowCount { Count = n });
        }

        void Declare(List<Tok> t)
        {
            int i = 1, n = t.Count;
            while (i < n)
            {
                var k = t[i++];
                if (k.K != TK.Var) throw Tr.Syntax(k);
                if (i < n && t[i].Is("AS")) i++;
                if (i < n && (t[i].Is("TABLE") || t[i].Is("CURSOR"))) throw new SqlErr(102, "Table variables and cursors are not supported by this stand-in.");
                var ty = Tr.TypeAt(t, ref i, n, out _);
                object? v = null;
                if (i < n && t[i].IsOp("="))
                {
                    i++; int e = i, d = 0;
                    for (; e < n; e++) { if (t[e].IsOp("(")) d++; else if (t[e].IsOp(")")) d--; else if (d == 0 && t[e].IsOp(",")) break; }
                    v = Eval(t, i, e); i = e;
                }
                scopes.Peek()[k.S] = new Var { Ty = ty, V = Val.ConvertTo(ty, v) };
                if (i < n && t[i].IsOp(",")) i++; else if (i < n) throw Tr.Syntax(t[i]);
            }
        }

        void SetStmt(List<Tok> t)
        {
            if (t.Count > 2 && t[1].K == TK.Var)
            {
                string op = t[2].S;
                if (op == "=") { SetVar(t[1].S, Eval(t, 3, t.Count)); return; }
                if (op.Length == 2 && op[1] == '=' && "+-*/".Contains(op[0]))
                {
                    var x = new List<Tok> { t[1], new Tok { K = TK.Op, S = op.Substring(0, 1) }, new Tok { K = TK.Op, S = "(" } };
                    x.AddRange(t.Skip(3)); x.Add(new Tok { K = TK.Op, S = ")" });
                    SetVar(t[1].S, Eval(x, 0, x.Count)); return;
                }
                throw Tr.Syntax(t[2]);
            }
            if (t.Count < 2) throw Tr.Syntax(t[0]);
            bool on = t[t.Count - 1].Is("ON");
            // Only NOCOUNT and FMTONLY have any effect here. Other SET options, such as
            // XACT_ABORT, are accepted and ignored, whereas SQL Server applies them.
            if (t[1].Is("NOCOUNT")) nocount = on;
            else if (t[1].Is("FMTONLY")) fmtOnly = on;
        }

        void Use(List<Tok> t)
        {
            int i = 1; string name = Tr.NameAt(t, ref i);
            if (!name.Equals("master", StringComparison.OrdinalIgnoreCase) && !File.Exists(Engine.DbPath(dir, name)))
                throw new SqlErr(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            // Here USE rolls back an open transaction. In SQL Server, USE inside a transaction
            // leaves the transaction open.
            if (TranCount > 0) Exec("ROLLBACK");
            Connect(name); LoadSchema();
        }

        void ExecStmt(List<Tok> t, List<BatchResult> res)
        {
            int i = 1, n = t.Count; string? rc = null;
            if (i + 1 < n && t[i].K == TK.Var && t[i + 1].IsOp("=")) { rc = t[i].S; i += 2; }
            if (i < n && t[i].IsOp("("))
            {
                int c = Tr.Close(t, i, n);
                RunText(Convert.ToString(Eval(t, i + 1, c), CultureInfo.InvariantCulture) ?? "", NewScope(), res);
                return;
            }
            if (i < n && (t[i].K == TK.Var || t[i].K == TK.Str) && (i + 1 == n))
            {
                RunText(Convert.ToString(Eval(t, i, n), CultureInfo.InvariantCulture) ?? "", NewScope(), res);
                return;
            }
            string name = Tr.NameAt(t, ref i);
            var args = new List<(string?, object?, TI?)>();
            while (i < n)
            {
                string? pn = null;
                if (i + 1 < n && t[i].K == TK.Var && t[i + 1].IsOp("=")) { pn = t[i].S; i += 2; }
                int e = i, d = 0;
                for (; e < n; e++) { if (t[e].IsOp("(")) d++; else if (t[e].IsOp(")")) d--; else if (d == 0 && t[e].IsOp(",")) break; }
                int ve = e; if (ve > i && (t[ve - 1].Is("OUTPUT") || t[ve - 1].Is("OUT"))) ve--;
                if (ve == i + 1 && t[i].Is("DEFAULT")) { }
                else if (ve == i + 1 && t[i].IsName) args.Add((pn, t[i].S, TI.Str));
                else args.Add((pn, Eval(t, i, ve), null));
                i = e < n ? e + 1 : e;
            }
            int st = Call(name, args, res);
            if (rc != null) SetVar(rc, (long)st);
        }

        // ---------------- SQLite ----------------
        internal sqlite3_stmt Prep(string sql)
        {
            if (sql.Contains("mssql_sys_databases") || sql.Contains("mssql_sysdatabases")) RefreshDatabases();
            int rc = raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt st);
            if (rc != raw.SQLITE_OK) { st?.Dispose(); throw Err(); }
            return st;
        }

        internal SqlErr Err()
        {
            string m = raw.sqlite3_errmsg(h).utf8_to_string() ?? "error";
            static string After(string m, string p) => m.Substring(m.IndexOf(p, StringComparison.Ordinal) + p.Length).Trim();
            if (m.Contains("no such table: ")) return new SqlErr(208, "Invalid object name '" + After(m, "no such table: ").Replace("main.", "") + "'.");
            if (m.Contains("no such column: ")) return new SqlErr(207, "Invalid column name '" + After(m, "no such column: ") + "'.");
            if (m.Contains("ambiguous column name: ")) return new SqlErr(209, "Ambiguous column name '" + After(m, "ambiguous column name: ") + "'.");
            if (m.StartsWith("UNIQUE constraint failed")) return new SqlErr(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + After(m, "failed:") + ").");
            if (m.StartsWith("NOT NULL constraint failed: ")) return new SqlErr(515, "Cannot insert the value NULL into column '" + After(m, "failed: ") + "'; column does not allow nulls. INSERT fails.");
            if (m.Contains("already exists")) return new SqlErr(2714, "There is already an object named '" + m.Split(' ').Skip(1).FirstOrDefault() + "' in the database.");
            if (m.Contains("no such function: ")) return new SqlErr(195, "'" + After(m, "no such function: ") + "' is not a recognized built-in function name.");
            if (m.Contains("syntax error") || m.StartsWith("near ") || m.Contains("incomplete input")) return new SqlErr(102, "Incorrect syntax: " + m);
            if (m.Contains("FOREIGN KEY")) return new SqlErr(547, "The statement conflicted with a FOREIGN KEY constraint.");
            // SQLite errors without a mapping above come back as number 50000 with SQLite's
            // message text, not with SQL Server's own error number and wording.
            return new SqlErr(50000, m);
        }

        bool Step(sqlite3_stmt st)
        {
            int rc = raw.sqlite3_step(st);
            if (rc == raw.SQLITE_ROW) return true;
            if (rc == raw.SQLITE_DONE) return false;
            throw Err();
        }

        void Bind(sqlite3_stmt st, int k, object? v)
        {
            switch (Val.BindForm(v))
            {
                case null: raw.sqlite3_bind_null(st, k); break;
                case long l: raw.sqlite3_bind_int64(st, k, l); break;
                case double d: raw.sqlite3_bind_double(st, k, d); break;
                case byte[] b: raw.sqlite3_bind_blob(st, k, b); break;
                case var o: raw.sqlite3_bind_text(st, k, Convert.ToString(o, CultureInfo.InvariantCulture)); break;
            }
        }

        void BindAll(sqlite3_stmt st, List<string>? names)
        {
            if (names == null) return;
            int n = raw.sqlite3_bind_parameter_count(st);
            for (int k = 1; k <= n && k <= names.Count; k++) Bind(st, k, FindVar(names[k - 1])?.V);
        }

        static object? Get(sqlite3_stmt st, int c) => raw.sqlite3_column_type(st, c) switch
        {
            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, c),
            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, c),
            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, c).utf8_to_string(),
            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, c).ToArray(),
            _ => null
        };

        /// <summary>Runs SQL without results (several statements allowed).</summary>
        internal void Exec(string sql)
        {
            while (!string.IsNullOrWhiteSpace(sql))
            {
                int rc = raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt st, out string tail);
                if (rc != raw.SQLITE_OK) { st?.Dispose(); throw Err(); }
                using (st) { if (st != null && !st.IsInvalid) while (Step(st)) { } }
                sql = tail;
            }
        }

        internal List<object?[]> Rows(string sql, List<string>? names, params object?[] args)
        {
            using var st = Prep(sql);
            BindAll(st, names);
            for (int k = 0; k < args.Length; k++) Bind(st, k + 1, args[k]);
            var r = new List<object?[]>(); int nc = raw.sqlite3_column_count(st);
            while (Step(st)) { var row = new object?[nc]; for (int c = 0; c < nc; c++) row[c] = Get(st, c); r.Add(row); }
            return r;
        }

        object? Scalar(string sql, List<string>? names) { var r = Rows(sql, names); return r.Count > 0 && r[0].Length > 0 ? r[0][0] : null; }

        long NonQuery(string sql, List<string>? names)
        {
            using var st = Prep(sql);
            BindAll(st, names);
            while (Step(st)) { }
            return raw.sqlite3_changes(h);
        }

        static Column Col(string name, TI ty) => new Column
        {
            Name = name, Type = ty.T,
            Precision = (byte)Math.Max(1, Math.Min(38, Math.Max((int)ty.P, ty.S + 1))), Scale = (byte)Math.Min((int)ty.S, 37)
        };

        /// <summary>Runs a SELECT and types its columns: declared column type, else the select item's static type, else the values.</summary>
        ResultSet Query(string sql, List<string> names, List<Item>? items)
        {
            using var st = Prep(sql);
            BindAll(st, names);
            int nc = raw.sqlite3_column_count(st);
            var rs = new ResultSet(); var decl = new TI?[nc]; var hint = new Item?[nc]; var nm = new string[nc];
            for (int c = 0; c < nc; c++)
            {
                nm[c] = raw.sqlite3_column_name(st, c).utf8_to_string() ?? "";
                decl[c] = TI.Parse(raw.sqlite3_column_decltype(st, c).utf8_to_string());
            }
            if (items != null)
            {
                int star = items.FindIndex(x => x.Star), last = items.FindLastIndex(x => x.Star);
                if (star < 0 && items.Count == nc) for (int c = 0; c < nc; c++) hint[c] = items[c];
                else if (star >= 0)
                {
                    for (int c = 0; c < star && c < nc; c++) hint[c] = items[c];
                    for (int k = items.Count - 1, c = nc - 1; k > last && c >= 0; k--, c--) hint[c] = items[k];
                }
            }
            if (!fmtOnly) while (Step(st)) { var row = new object?[nc]; for (int c = 0; c < nc; c++) row[c] = Get(st, c); rs.Rows.Add(row); }
            for (int c = 0; c < nc; c++)
            {
                var it = hint[c];
                string name = it != null && !it.Col && it.Alias == null ? "" : it?.Alias ?? nm[c];
                var ty = decl[c] ?? it?.Ty ?? Val.Infer(rs.Rows, c);
                if (ty.IsInt && ty.T != ColType.Bit && rs.Rows.Any(r => r[c] is long l && (l > int.MaxValue || l < int.MinValue) || r[c] is double d && Math.Abs(d) > int.MaxValue))
                    ty = TI.Of(ColType.BigInt);
                rs.Columns.Add(Col(name, ty));
                foreach (var r in rs.Rows) r[c] = Val.ToClient(ty, r[c]);
            }
            return rs;
        }

        // ---------------- schema ----------------
        public TableInfo? Table(string name) => tables.TryGetValue(name, out var t) ? t : null;

        TableInfo TableByText(string text)
        {
            var toks = Lexer.Lex(text); int i = 0; string name = Tr.NameAt(toks, ref i);
            return Table(name) ?? throw new SqlErr(208, "Invalid object name '" + name + "'.");
        }

        void LoadSchema()
        {
            int ver = info.Version;
            tables.Clear();
            foreach (var r in Rows("SELECT type, name, sql FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!'", null))
            {
                var ti = new TableInfo { Name = (string)r[1]!, View = (string?)r[0] == "view" };
                try
                {
                    foreach (var c in Rows("PRAGMA table_info(" + Tr.Q(ti.Name) + ")", null))
                    {
                        var ci = new ColInfo { Name = (string)c[1]!, Decl = c[2] as string ?? "" };
                        ci.Ty = TI.Parse(ci.Decl);
                        if (Equals(c[5], 1L) && ci.Decl.Equals("INTEGER", StringComparison.OrdinalIgnoreCase) && (r[2] as string ?? "").Contains("AUTOINCREMENT")) ti.Identity = ci.Name;
                        ti.Cols.Add(ci);
                    }
                }
                catch (SqlErr) { }
                tables[ti.Name] = ti;
            }
            modules.Clear();
            foreach (var r in Rows("SELECT name, type, definition FROM __mssql_modules", null))
                modules[(string)r[0]!] = new Module { Name = (string)r[0]!, Type = (string)r[1]!, Def = (string)r[2]! };
            foreach (var m in modules.Values.Where(m => m.Type == "FN" && !registered.Contains(m.Name)))
            {
                string fname = m.Name;
                conn!.CreateFunction<object?>(fname, a => Val.Out(CallFunc(fname, a)), false);
                registered.Add(fname);
            }
            foreach (var n in registered.Where(n => !modules.ContainsKey(n)).ToList()) { conn!.CreateFunction<object?>(n, (Func<object?[], object?>?)null); registered.Remove(n); }
            cacheVer = ver;
        }

        internal void Changed() { lock (Engine.Gate) info.Version++; LoadSchema(); }

        public TI? FuncType(string name)
        {
            if (!modules.TryGetValue(name, out var m) || m.Type != "FN") return null;
            Prepare(m); return m.Ret;
        }
    }
}
