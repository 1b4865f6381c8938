// SQL Server stand-in (T-SQL on SQLite), not SQL Server: DDL (tables, views, indexes, procedures, functions, databases),
// procedure and function calls, and the sys.* catalog views the scripts look objects up in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed partial class Session
    {
        /// <summary>
        /// Every object reports this same fixed create and modify time in the catalog views below,
        /// whereas SQL Server records when each object was actually created or last altered.
        /// </summary>
        const string Stamp = "'2020-01-01 00:00:00.000'";
        /// <summary>
        /// Every object is placed in the dbo schema with schema_id 1, and sys.schemas lists only
        /// dbo, unlike SQL Server, which also lists schemas such as sys, guest and
        /// INFORMATION_SCHEMA.
        /// </summary>
        const string SysViews = @"
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_objects AS
 SELECT name COLLATE NOCASE AS name, rowid AS object_id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type,
  CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc, 1 AS schema_id, 0 AS parent_object_id, 0 AS is_ms_shipped, " + Stamp + @" AS create_date, " + Stamp + @" AS modify_date
 FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(name, 1, 7) <> '__mssql'
 UNION ALL SELECT name, 1000000 + rowid, type, CASE type WHEN 'P' THEN 'SQL_STORED_PROCEDURE' WHEN 'FN' THEN 'SQL_SCALAR_FUNCTION' WHEN 'TR' THEN 'SQL_TRIGGER' ELSE 'SQL_TABLE_VALUED_FUNCTION' END,
  1, 0, 0, " + Stamp + ", " + Stamp + @" FROM main.__mssql_modules;
CREATE TEMP VIEW IF NOT EXISTS mssql_sysobjects AS SELECT name, object_id AS id, type AS xtype, type, 1 AS uid, 0 AS parent_obj, create_date AS crdate, 0 AS status FROM mssql_sys_objects;
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_tables AS SELECT * FROM mssql_sys_objects WHERE type = 'U';
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_views AS SELECT * FROM mssql_sys_objects WHERE type = 'V';
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_procedures AS SELECT * FROM mssql_sys_objects WHERE type = 'P';
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_schemas AS SELECT 'dbo' AS name, 1 AS schema_id, 1 AS principal_id;
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_indexes AS SELECT name COLLATE NOCASE AS name, (SELECT object_id FROM mssql_sys_objects o WHERE o.name = m.tbl_name) AS object_id, rowid AS index_id FROM main.sqlite_master m WHERE type = 'index';
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_columns AS SELECT o.object_id, p.name COLLATE NOCASE AS name, p.cid + 1 AS column_id, p.type AS type_name, 1 - p.""notnull"" AS is_nullable
 FROM mssql_sys_objects o JOIN pragma_table_info(o.name) p WHERE o.type IN ('U','V');
CREATE TEMP VIEW IF NOT EXISTS mssql_is_tables AS SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM mssql_sys_objects WHERE type IN ('U','V');
CREATE TEMP VIEW IF NOT EXISTS mssql_is_views AS SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME FROM mssql_sys_objects WHERE type = 'V';
CREATE TEMP VIEW IF NOT EXISTS mssql_is_routines AS SELECT 'dbo' AS ROUTINE_SCHEMA, name AS ROUTINE_NAME, CASE type WHEN 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END AS ROUTINE_TYPE FROM mssql_sys_objects WHERE type IN ('P','FN','IF','TF');
CREATE TEMP VIEW IF NOT EXISTS mssql_is_columns AS SELECT 'dbo' AS TABLE_SCHEMA, o.name AS TABLE_NAME, c.name AS COLUMN_NAME, c.column_id AS ORDINAL_POSITION, c.type_name AS DATA_TYPE,
 CASE c.is_nullable WHEN 1 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE FROM mssql_sys_objects o JOIN mssql_sys_columns c ON c.object_id = o.object_id;
CREATE TEMP TABLE IF NOT EXISTS mssql_dbs (name TEXT COLLATE NOCASE, database_id INTEGER, create_date TEXT, state_desc TEXT);
CREATE TEMP VIEW IF NOT EXISTS mssql_sys_databases AS SELECT name, database_id, create_date, state_desc, 0 AS state FROM mssql_dbs;
CREATE TEMP VIEW IF NOT EXISTS mssql_sysdatabases AS SELECT name, database_id AS dbid, create_date AS crdate FROM mssql_dbs;";

        static readonly string[] SystemDbs = { "master", "tempdb", "model", "msdb" };

        List<string> DatabaseNames()
        {
            var names = new List<string>(SystemDbs);
            // Database ids come from list position: the system databases first, then the database
            // files in name order. Creating or dropping a database can therefore renumber later
            // ones, while SQL Server keeps a database's id for its lifetime.
            foreach (var f in Directory.GetFiles(dir, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x, StringComparer.Ordinal))
                if (f != null && !names.Contains(f, StringComparer.OrdinalIgnoreCase)) names.Add(f);
            return names;
        }

        void RefreshDatabases()
        {
            var names = DatabaseNames();
            Exec("DELETE FROM mssql_dbs");
            for (int k = 0; k < names.Count; k++)
                Rows("INSERT INTO mssql_dbs VALUES (?1, ?2, " + Stamp + ", 'ONLINE')", null, names[k], (long)(k + 1));
        }

        // ---------------- DDL ----------------
        void Ddl(Stmt s)
        {
            var t = s.T; string k0 = s.Kind; int i = 1;
            if (k0 == "TRUNCATE")
            {
                if (i < t.Count && t[i].Is("TABLE")) i++;
                var ti = Table(Tr.NameAt(t, ref i)) ?? throw new SqlErr(4701, "Cannot find the object because it does not exist or you do not have permissions.");
                // Deleting the sqlite_sequence row restarts the next identity value at 1 even when
                // the table was created with another seed, whereas SQL Server's TRUNCATE resets
                // identity to the declared seed.
                Exec("DELETE FROM " + Tr.Q(ti.Name) + "; DELETE FROM sqlite_sequence WHERE name = '" + ti.Name.Replace("'", "''") + "'");
                return;
            }
            if (i + 1 < t.Count && t[i].Is("OR") && t[i + 1].Is("ALTER")) { k0 = "ALTER"; i += 2; }
            string what = i < t.Count ? t[i].S.ToUpperInvariant() : "";
            if (what == "PROC") what = "PROCEDURE";
            if (k0 != "DROP" && (what == "PROCEDURE" || what == "FUNCTION" || what == "TRIGGER")) { CreateModule(t, i, what, k0 == "ALTER"); return; }
            if (k0 == "DROP") { Drop(t, i, what); return; }
            if (what == "VIEW") { CreateView(t, i + 1, k0 == "ALTER"); return; }
            if (what == "DATABASE")
            {
                int j = i + 1; string name = Tr.NameAt(t, ref j);
                // ALTER DATABASE is parsed only as far as the name and then ignored, so options
                // such as collation or recovery model are never applied, unlike SQL Server.
                if (k0 == "ALTER") return;
                if (File.Exists(Engine.DbPath(dir, name)) || SystemDbs.Contains(name, StringComparer.OrdinalIgnoreCase))
                    throw new SqlErr(1801, "Database '" + name + "' already exists. Choose a different database name.");
                using (var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Engine.DbPath(dir, name), Pooling = false }.ToString()))
                { c.Open(); using var cmd = c.CreateCommand(); cmd.CommandText = "PRAGMA journal_mode=WAL"; cmd.ExecuteNonQuery(); }
                return;
            }
            if (k0 == "ALTER" && what == "TABLE") { AlterTable(t, i + 1); return; }
            if (k0 == "CREATE" && what == "TABLE") { CreateTable(t, i + 1); return; }
            if (k0 == "CREATE" && (what == "INDEX" || what == "UNIQUE" || what == "CLUSTERED" || what == "NONCLUSTERED")) { CreateIndex(t, i); return; }
            // CREATE/ALTER SCHEMA, USER, LOGIN, ROLE, STATISTICS, AUTHORIZATION ...: nothing to keep here.
        }

        void Drop(List<Tok> t, int i, string what)
        {
            i++;
            bool ifExists = i + 1 < t.Count && t[i].Is("IF") && t[i + 1].Is("EXISTS");
            if (ifExists) i += 2;
            while (i < t.Count)
            {
                if (what == "INDEX")
                {
                    var parts = new List<string> { t[i++].S };
                    while (i + 1 < t.Count && t[i].IsOp(".")) { parts.Add(t[i + 1].S); i += 2; }
                    string ix = parts[parts.Count - 1], tab = parts.Count > 1 ? parts[parts.Count - 2] : "";
                    if (i + 1 < t.Count && t[i].Is("ON")) { i++; tab = Tr.NameAt(t, ref i); }
                    // A missing index is never an error here even without IF EXISTS, unlike SQL
                    // Server, which raises error 3701 for DROP INDEX on an index that does not
                    // exist.
                    Exec("DROP INDEX IF EXISTS " + Tr.Q(tab + "__" + ix) + "; DROP INDEX IF EXISTS " + Tr.Q(ix));
                    Changed();
                    if (i < t.Count && t[i].IsOp(",")) { i++; continue; } else break;
                }
                string name = Tr.NameAt(t, ref i);
                if (what == "TABLE" || what == "VIEW")
                {
                    var ti = Table(name);
                    if (ti == null || ti.View != (what == "VIEW"))
                    {
                        if (!ifExists) throw new SqlErr(3701, "Cannot drop the " + what.ToLowerInvariant() + " '" + name + "', because it does not exist or you do not have permission.");
                    }
                    else { Exec("DROP " + what + " " + Tr.Q(ti.Name)); Changed(); }
                }
                else if (what == "PROCEDURE" || what == "FUNCTION" || what == "TRIGGER")
                {
                    // The delete matches by name alone, so DROP PROCEDURE also removes a function
                    // or trigger of that name, whereas SQL Server refuses to drop an object that
                    // is not of the named kind.
                    if (Write("DELETE FROM __mssql_modules WHERE name = ?1", name) == 0 && !ifExists)
                        throw new SqlErr(3701, "Cannot drop the " + what.ToLowerInvariant() + " '" + name + "', because it does not exist or you do not have permission.");
                    Changed();
                }
                else if (what == "DATABASE") DropDatabase(name, ifExists);
                if (i < t.Count && t[i].IsOp(",")) i++; else break;
            }
        }

        long Write(string sql, params object?[] args)
        {
            using var st = Prep(sql);
            for (int k = 0; k < args.Length; k++) Bind(st, k + 1, args[k]);
            while (Step(st)) { }
            return SQLitePCL.raw.sqlite3_changes(h);
        }

        void DropDatabase(string name, bool ifExists)
        {
            string path = Engine.DbPath(dir, name);
            if (!File.Exists(path) || SystemDbs.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                if (ifExists) return;
                throw new SqlErr(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
            }
            if (string.Equals(Engine.DbPath(dir, db), path, StringComparison.Ordinal))
                throw new SqlErr(3702, "Cannot drop database \"" + name + "\" because it is currently in use.");
            // Other sessions using the database are marked dead and the file is deleted, whereas
            // SQL Server refuses DROP DATABASE while any other connection is using it.
            lock (Engine.Gate)
                foreach (var s in Engine.Sessions.Where(s => s != this && Engine.DbPath(s.dir, s.db) == path)) s.Kill();
            SqliteConnection.ClearAllPools();
            foreach (var f in new[] { path, path + "-wal", path + "-shm" }) if (File.Exists(f)) File.Delete(f);
            lock (Engine.Gate) Engine.Db(path).Version++;
        }

        /// <summary>Marks the session's database as dropped: its next batch reopens the file if it exists again (the owner's thread closes the old connection).</summary>
        void Kill() => Dead = true;

        string Dflt(List<Tok> t, ref int j, int e, TI? ty)
        {
            int s = j;
            if (t[j].IsOp("(")) j = Tr.Close(t, j, e) + 1;
            else if (t[j].IsName && j + 1 < e && t[j + 1].IsOp("(")) j = Tr.Close(t, j + 1, e) + 1;
            else { if (t[j].IsOp("-") || t[j].IsOp("+")) j++; j++; }
            var tr = new Tr(this, t, s, j) { NoVars = true }; int k = s;
            return "(" + tr.Coerce(ty, tr.Expr(ref k, j, 0)).Sql + ")";
        }

        /// <summary>CREATE TABLE: the declared T-SQL type stays the SQLite column type; IDENTITY becomes INTEGER PRIMARY KEY AUTOINCREMENT.</summary>
        void CreateTable(List<Tok> t, int i)
        {
            string name = Tr.NameAt(t, ref i);
            if (name.StartsWith("#")) throw new SqlErr(102, "Temporary tables are not supported by this stand-in.");
            if (i >= t.Count || !t[i].IsOp("(")) throw Tr.Syntax(i < t.Count ? t[i] : null);
            var items = Tr.Args(t, i, Tr.Close(t, i, t.Count));
            string? ident = null; long seed = 1;
            foreach (var (s, e) in items)
                for (int j = s; j < e; j++) if (t[j].Is("IDENTITY")) { ident = t[s].S; if (j + 2 < e && t[j + 1].IsOp("(")) long.TryParse(t[j + 2].S, out seed); }
            var defs = new List<string>();
            foreach (var (s, e) in items)
            {
                int j = s;
                if (t[j].Is("CONSTRAINT")) j += 2;
                if (t[j].Is("PRIMARY") || t[j].Is("UNIQUE"))
                {
                    bool pk = t[j].Is("PRIMARY");
                    while (j < e && !t[j].IsOp("(")) j++;
                    if (j >= e) continue;
                    var cols = ColList(t, j, Tr.Close(t, j, e));
                    if (pk && ident != null && cols.Count == 1 && cols[0].Equals(ident, StringComparison.OrdinalIgnoreCase)) continue;
                    defs.Add((pk && ident == null ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", cols.Select(Tr.Q)) + ")");
                    continue;
                }
                // FOREIGN KEY and CHECK table constraints are dropped without a trace, so they are
                // never enforced, unlike SQL Server.
                if (t[j].Is("FOREIGN") || t[j].Is("CHECK") || t[j].Is("INDEX") || t[j].Is("PERIOD")) continue;
                defs.Add(ColumnDef(t, j, e, ident));
            }
            Exec("CREATE TABLE " + Tr.Q(name) + " (\n  " + string.Join(",\n  ", defs) + "\n)");
            if (ident != null && seed != 1) Exec("INSERT INTO sqlite_sequence (name, seq) VALUES ('" + name.Replace("'", "''") + "', " + (seed - 1) + ")");
            Changed();
        }

        static List<string> ColList(List<Tok> t, int open, int close)
        {
            var r = new List<string>();
            foreach (var (s, e) in Tr.Args(t, open, close)) if (t[s].IsName) r.Add(t[s].S);
            return r;
        }

        string ColumnDef(List<Tok> t, int s, int e, string? ident)
        {
            string name = t[s].S; int j = s + 1;
            if (j < e && t[j].Is("AS")) throw new SqlErr(102, "Computed columns are not supported by this stand-in.");
            var ty = Tr.TypeAt(t, ref j, e, out string text);
            text = text.ToLowerInvariant().Replace("(max)", "(2147483647)").Replace("(-1)", "(2147483647)");
            bool isId = string.Equals(name, ident, StringComparison.OrdinalIgnoreCase), notNull = false, pk = false, uq = false; string? dflt = null;
            while (j < e)
            {
                var k = t[j];
                if (k.Is("NOT") && j + 1 < e && t[j + 1].Is("NULL")) { notNull = true; j += 2; }
                else if (k.Is("NOT") && j + 2 < e && t[j + 1].Is("FOR")) j += 3;
                else if (k.Is("IDENTITY")) { j++; if (j < e && t[j].IsOp("(")) j = Tr.Close(t, j, e) + 1; }
                else if (k.Is("CONSTRAINT")) j += 2;
                else if (k.Is("DEFAULT")) { j++; dflt = Dflt(t, ref j, e, ty); }
                else if (k.Is("PRIMARY")) { pk = true; j += 2; }
                else if (k.Is("UNIQUE")) { uq = true; j++; }
                else if (k.Is("COLLATE")) j += 2;
                else if (k.Is("CHECK") || k.Is("REFERENCES") || k.Is("FOREIGN")) j = e;
                else if (k.IsOp("(") ) j = Tr.Close(t, j, e) + 1;
                else j++;
            }
            var sb = new StringBuilder(Tr.Q(name)).Append(' ');
            sb.Append(isId ? "INTEGER PRIMARY KEY AUTOINCREMENT" : text);
            if (notNull) sb.Append(" NOT NULL");
            if (pk && !isId) sb.Append(" PRIMARY KEY");
            if (uq) sb.Append(" UNIQUE");
            if (dflt != null) sb.Append(" DEFAULT ").Append(dflt);
            if (ty.IsStr && !isId) sb.Append(" COLLATE NOCASE");
            return sb.ToString();
        }

        void CreateIndex(List<Tok> t, int i)
        {
            bool unique = false;
            while (i < t.Count && !t[i].Is("INDEX")) { if (t[i].Is("UNIQUE")) unique = true; i++; }
            i++; string name = Tr.NameAt(t, ref i);
            if (i >= t.Count || !t[i].Is("ON")) throw Tr.Syntax(i < t.Count ? t[i] : null);
            i++; string tab = Tr.NameAt(t, ref i);
            int c = Tr.Close(t, i, t.Count);
            var cols = Tr.Args(t, i, c).Select(a => Tr.Q(t[a.s].S) + (a.e - a.s > 1 && t[a.e - 1].Is("DESC") ? " DESC" : ""));
            Exec("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Tr.Q(tab + "__" + name) + " ON " + Tr.Q(Table(tab)?.Name ?? tab) + " (" + string.Join(", ", cols) + ")");
            Changed();
        }

        void CreateView(List<Tok> t, int i, bool alter)
        {
            string name = Tr.NameAt(t, ref i); string cols = "";
            if (i < t.Count && t[i].IsOp("(")) { int c = Tr.Close(t, i, t.Count); cols = " (" + string.Join(", ", ColList(t, i, c).Select(Tr.Q)) + ")"; i = c + 1; }
            while (i < t.Count && !t[i].Is("AS")) i++;
            i++;
            var tr = new Tr(this, t, i) { NoVars = true };
            string body = tr.Walk(i, t.Count);
            if (alter) Exec("DROP VIEW IF EXISTS " + Tr.Q(name));
            Exec("CREATE VIEW " + Tr.Q(name) + cols + " AS " + body);
            Changed();
        }

        void AlterTable(List<Tok> t, int i)
        {
            string name = Tr.NameAt(t, ref i);
            var ti = Table(name) ?? throw new SqlErr(4902, "Cannot find the object \"" + name + "\" because it does not exist or you do not have permissions.");
            if (i < t.Count && t[i].Is("WITH")) i += 2;
            if (i >= t.Count) return;
            if (t[i].Is("ADD"))
            {
                i++;
                int j = i; if (t[j].Is("CONSTRAINT")) j += 2;
                if (t[j].Is("DEFAULT"))
                {
                    j++; int s = j; Dflt(t, ref j, t.Count, null); int e = j;
                    if (j >= t.Count || !t[j].Is("FOR")) throw Tr.Syntax(j < t.Count ? t[j] : null);
                    j++; string col = Tr.NameAt(t, ref j);
                    var ci = ti.Col(col) ?? throw new SqlErr(1752, "Column '" + col + "' in table '" + name + "' is invalid for creating a default constraint.");
                    string d = Dflt(t, ref s, e, ci.Ty);
                    Rebuild(ti, items => items.Select(x => x.name != null && x.name.Equals(col, StringComparison.OrdinalIgnoreCase) ? SetDefault(x.text, d) : x.text).ToList());
                    return;
                }
                if (t[j].Is("PRIMARY") || t[j].Is("UNIQUE"))
                {
                    while (j < t.Count && !t[j].IsOp("(")) j++;
                    var cols = ColList(t, j, Tr.Close(t, j, t.Count));
                    if (!(cols.Count == 1 && string.Equals(cols[0], ti.Identity, StringComparison.OrdinalIgnoreCase)))
                        Exec("CREATE UNIQUE INDEX IF NOT EXISTS " + Tr.Q(ti.Name + "__" + (t[i].Is("CONSTRAINT") ? t[i + 1].S : "pk")) + " ON " + Tr.Q(ti.Name) + " (" + string.Join(", ", cols.Select(Tr.Q)) + ")");
                    Changed(); return;
                }
                // ALTER TABLE ADD FOREIGN KEY or CHECK returns without doing anything, and such
                // constraints are never enforced, unlike SQL Server.
                if (t[j].Is("FOREIGN") || t[j].Is("CHECK")) return;
                var added = SplitTop(t, i, t.Count).Select(d => ColumnDef(t, d.Item1, d.Item2, null)).ToList();
                Rebuild(ti, items => { var l = items.Where(x => x.name != null).Select(x => x.text).ToList(); l.AddRange(added); l.AddRange(items.Where(x => x.name == null).Select(x => x.text)); return l; });
                return;
            }
            if (t[i].Is("DROP") && i + 1 < t.Count && t[i + 1].Is("COLUMN"))
            {
                i += 2; string col = Tr.NameAt(t, ref i);
                Exec("ALTER TABLE " + Tr.Q(ti.Name) + " DROP COLUMN " + Tr.Q(col)); Changed(); return;
            }
            if (t[i].Is("ALTER") && i + 1 < t.Count && t[i + 1].Is("COLUMN"))
            {
                i += 2; string col = t[i].S;
                string def = ColumnDef(t, i, t.Count, null);
                Rebuild(ti, items => items.Select(x => x.name != null && x.name.Equals(col, StringComparison.OrdinalIgnoreCase)
                    ? (DefaultOf(x.text) is string d0 && !def.Contains(" DEFAULT ") ? SetDefault(def, d0) : def) : x.text).ToList());
                return;
            }
            // CHECK/NOCHECK CONSTRAINT, DROP CONSTRAINT, SET (...): nothing to do on SQLite.
        }

        static List<(int, int)> SplitTop(List<Tok> t, int s, int e)
        {
            var r = new List<(int, int)>(); int d = 0, st = s;
            for (int j = s; j < e; j++) { if (t[j].IsOp("(")) d++; else if (t[j].IsOp(")")) d--; else if (d == 0 && t[j].IsOp(",")) { r.Add((st, j)); st = j + 1; } }
            if (e > st) r.Add((st, e));
            return r;
        }

        static string? DefaultOf(string colText)
        {
            var t = Lexer.Lex(colText);
            int k = t.FindIndex(x => x.Is("DEFAULT"));
            if (k < 0 || k + 1 >= t.Count || !t[k + 1].IsOp("(")) return null;
            int c = Tr.Close(t, k + 1, t.Count);
            return colText.Substring(t[k + 1].Pos, t[c].End - t[k + 1].Pos);
        }

        static string SetDefault(string colText, string dflt)
        {
            var t = Lexer.Lex(colText);
            int k = t.FindIndex(x => x.Is("DEFAULT"));
            if (k >= 0 && k + 1 < t.Count && t[k + 1].IsOp("("))
            {
                int c = Tr.Close(t, k + 1, t.Count);
                colText = colText.Substring(0, t[k].Pos) + colText.Substring(t[c].End);
            }
            return colText.TrimEnd() + " DEFAULT " + dflt;
        }

        /// <summary>Recreates a table with changed column definitions (SQLite cannot alter them), keeping rows and indexes.</summary>
        void Rebuild(TableInfo ti, Func<List<(string? name, string text)>, List<string>> change)
        {
            string sql = (string)Scalar("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = '" + ti.Name.Replace("'", "''") + "'", null)!;
            var t = Lexer.Lex(sql); int open = t.FindIndex(x => x.IsOp("("));
            var items = Tr.Args(t, open, Tr.Close(t, open, t.Count)).Select(a =>
            {
                string text = sql.Substring(t[a.s].Pos, t[a.e - 1].End - t[a.s].Pos);
                bool con = t[a.s].K == TK.Id && (t[a.s].Is("PRIMARY") || t[a.s].Is("UNIQUE") || t[a.s].Is("CONSTRAINT") || t[a.s].Is("FOREIGN") || t[a.s].Is("CHECK"));
                return (con ? null : t[a.s].S, text);
            }).ToList();
            var defs = change(items);
            var idx = Rows("SELECT sql FROM sqlite_master WHERE type = 'index' AND tbl_name = ?1 AND sql IS NOT NULL", null, ti.Name).Select(r => (string)r[0]!).ToList();
            var newNames = defs.Select(d => Lexer.Lex(d)[0].S).ToList();
            string common = string.Join(", ", ti.Cols.Where(c => newNames.Contains(c.Name, StringComparer.OrdinalIgnoreCase)).Select(c => Tr.Q(c.Name)));
            bool own = TranCount == 0;
            Exec("PRAGMA legacy_alter_table=ON; " + (own ? "BEGIN IMMEDIATE" : "SAVEPOINT mssql_rebuild"));
            try
            {
                Exec("CREATE TABLE mssql_rebuild (\n  " + string.Join(",\n  ", defs) + "\n); INSERT INTO mssql_rebuild (" + common + ") SELECT " + common + " FROM " + Tr.Q(ti.Name) +
                     "; DROP TABLE " + Tr.Q(ti.Name) + "; ALTER TABLE mssql_rebuild RENAME TO " + Tr.Q(ti.Name) + ";");
                foreach (var x in idx) Exec(x);
                Exec((own ? "COMMIT" : "RELEASE mssql_rebuild") + "; PRAGMA legacy_alter_table=OFF;");
            }
            catch { Exec((own ? "ROLLBACK" : "ROLLBACK TO mssql_rebuild; RELEASE mssql_rebuild") + "; PRAGMA legacy_alter_table=OFF;"); throw; }
            Changed();
        }

        // ---------------- procedures and functions ----------------
        void CreateModule(List<Tok> t, int i, string what, bool alter)
        {
            int j = i + 1; string name = Tr.NameAt(t, ref j);
            string type = what == "PROCEDURE" ? "P" : what == "TRIGGER" ? "TR" : "FN";
            if (type == "FN")
                for (int k = j; k < t.Count - 1; k++) if (t[k].Is("RETURNS")) { if (t[k + 1].Is("TABLE") || t[k + 1].K == TK.Var) type = "TF"; break; }
            string def = src.Substring(t[0].Pos);
            if (!alter && modules.ContainsKey(name)) throw new SqlErr(2714, "There is already an object named '" + name + "' in the database.");
            Write("INSERT OR REPLACE INTO __mssql_modules (name, type, definition) VALUES (?1, ?2, ?3)", name, type, def);
            Changed();
        }

        /// <summary>Reads a module's header (parameters, return type) and parses its body once.</summary>
        void Prepare(Module m)
        {
            if (m.Body != null) return;
            var t = Lexer.Lex(m.Def); int i = 1;
            if (t[i].Is("OR")) i += 2;
            i++; Tr.NameAt(t, ref i);
            var ps = new List<(string, TI, List<Tok>?)>();
            bool paren = i < t.Count && t[i].IsOp("("); if (paren) i++;
            while (i < t.Count && t[i].K == TK.Var)
            {
                string pn = t[i++].S; if (t[i].Is("AS")) i++;
                var ty = Tr.TypeAt(t, ref i, t.Count, out _);
                List<Tok>? dflt = null;
                while (i < t.Count && !t[i].IsOp(",") && !t[i].IsOp(")") && !t[i].Is("AS") && !t[i].Is("WITH") && !t[i].Is("RETURNS") && t[i].K != TK.Var)
                {
                    if (t[i].IsOp("=")) { dflt = new List<Tok>(); i++; while (i < t.Count && !t[i].IsOp(",") && !t[i].IsOp(")") && !t[i].Is("OUTPUT") && !t[i].Is("OUT") && !t[i].Is("READONLY") && !t[i].Is("AS")) dflt.Add(t[i++]); }
                    else i++;
                }
                ps.Add((pn, ty, dflt));
                if (i < t.Count && t[i].IsOp(",")) i++;
            }
            if (paren && i < t.Count && t[i].IsOp(")")) i++;
            if (i < t.Count && t[i].Is("RETURNS")) { i++; if (m.Type == "FN") m.Ret = Tr.TypeAt(t, ref i, t.Count, out _); }
            while (i < t.Count && !t[i].Is("AS")) i++;
            m.Params = ps; m.Body = Parser.Parse(t, i + 1);
        }

        Dictionary<string, Var> Bind(Module m, List<(string? n, object? v, TI? ty)> args)
        {
            var scope = NewScope(); int pos = 0;
            var positional = args.Where(a => a.n == null).ToList();
            foreach (var p in m.Params!)
            {
                object? v;
                var named = args.FindIndex(a => a.n != null && a.n.Equals(p.Name, StringComparison.OrdinalIgnoreCase));
                if (named >= 0) v = args[named].v;
                else if (pos < positional.Count) v = positional[pos++].v;
                else if (p.Dflt != null) { scopes.Push(NewScope()); try { v = Eval(p.Dflt, 0, p.Dflt.Count); } finally { scopes.Pop(); } }
                else throw new SqlErr(201, "Procedure or function '" + m.Name + "' expects parameter '" + p.Name + "', which was not supplied.");
                scope[p.Name] = new Var { Ty = p.Ty, V = Val.ConvertTo(p.Ty, v) };
            }
            return scope;
        }

        object? RunModule(Module m, Dictionary<string, Var> scope, List<BatchResult> res)
        {
            string save = src; bool nc = nocount; src = m.Def; scopes.Push(scope); retVal = null;
            try { return Run(m.Body!, res) == Flow.Return ? retVal : null; }
            finally { scopes.Pop(); src = save; nocount = nc; }
        }

        object? CallFunc(string name, object?[] a)
        {
            if (!modules.TryGetValue(name, out var m)) throw new SqlErr(4121, "Cannot find either column \"dbo\" or the user-defined function \"" + name + "\".");
            Prepare(m);
            var args = a.Select(x => ((string?)null, x is DBNull ? null : x, (TI?)null)).ToList();
            return Val.ConvertTo(m.Ret, RunModule(m, Bind(m, args), new List<BatchResult>()));
        }

        int Call(string name, List<(string? n, object? v, TI? ty)> args, List<BatchResult> res)
        {
            var toks = Lexer.Lex(name); int i = 0; string full = name;
            if (toks.Count > 0 && toks[0].IsName) name = Tr.NameAt(toks, ref i);
            if (modules.TryGetValue(name, out var m) && m.Type == "P")
            {
                Prepare(m);
                var r = RunModule(m, Bind(m, args), res);
                return r == null ? 0 : Convert.ToInt32(r, CultureInfo.InvariantCulture);
            }
            switch (name.ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        var scope = NewScope();
                        if (args.Count > 1 && args[1].v is string decl && decl.Trim().Length > 0)
                        {
                            var dt = Lexer.Lex(decl); int j = 0;
                            while (j < dt.Count && dt[j].K == TK.Var)
                            {
                                string pn = dt[j++].S; var ty = Tr.TypeAt(dt, ref j, dt.Count, out _);
                                while (j < dt.Count && !dt[j].IsOp(",")) j++;
                                j++;
                                var a = args.Skip(2).FirstOrDefault(x => string.Equals(x.n, pn, StringComparison.OrdinalIgnoreCase));
                                scope[pn] = new Var { Ty = ty, V = Val.ConvertTo(ty, a.v) };
                            }
                        }
                        RunText(args.Count > 0 ? Convert.ToString(args[0].v, CultureInfo.InvariantCulture) ?? "" : "", scope, res);
                        return 0;
                    }
                case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations":
                    {
                        var ti = TableByText(Convert.ToString(args.Count > 0 ? args[0].v : "", CultureInfo.InvariantCulture) ?? "");
                        var rs = new ResultSet();
                        rs.Columns.Add(Col("colid", TI.Int)); rs.Columns.Add(Col("name", TI.Str));
                        rs.Columns.Add(Col("tds_collation_100", TI.Of(ColType.VarBinary))); rs.Columns.Add(Col("collation_name", TI.Str));
                        // The collation columns are always null, whereas SQL Server reports each
                        // character column's collation here.
                        for (int k = 0; k < ti.Cols.Count; k++) rs.Rows.Add(new object?[] { k + 1, ti.Cols[k].Name, null, null });
                        res.Add(rs); return 0;
                    }
                case "sp_rename":
                    // Only table renames are carried out, and any third argument is ignored.
                    // Renaming columns, indexes or other objects does nothing and raises no error,
                    // unlike SQL Server's sp_rename.
                    if (args.Count > 1 && Table(Convert.ToString(args[0].v) ?? "") is TableInfo rt)
                    { Exec("ALTER TABLE " + Tr.Q(rt.Name) + " RENAME TO " + Tr.Q(Convert.ToString(args[1].v) ?? "")); Changed(); }
                    return 0;
                // These system procedures are accepted and return 0 without any effect, whereas
                // SQL Server actually changes configuration, users, roles or extended properties.
                case "sp_delete_database_backuphistory": case "sp_addextendedproperty": case "sp_dropextendedproperty": case "sp_updateextendedproperty":
                case "sp_reset_connection": case "sp_dboption": case "sp_configure": case "sp_addrolemember": case "sp_droprolemember": case "sp_addlogin":
                case "sp_adduser": case "sp_grantdbaccess": case "sp_changedbowner": case "sp_fulltext_database": case "sp_defaultdb": case "sp_dbcmptlevel":
                    return 0;
            }
            throw new SqlErr(2812, "Could not find stored procedure '" + full + "'.");
        }

        // ---------------- SQLite functions used by the translation ----------------
        void F(string name, Func<object?[], object?> f) =>
            conn!.CreateFunction<object?>(name, a => Val.Out(f(a.Select(x => x is DBNull ? null : x).ToArray())), false);

        void RegisterBuiltins()
        {
            F("mssql_date", a => a[0] == null ? null : a[0] is string s ? (a.Length > 1 && a[1] != null && Dates.TryParseStyle(s, Convert.ToInt32(a[1]), out var d) ? Dates.Text(d) : Dates.Norm(s) ?? s) : a[0]);
            F("mssql_cv", a => Val.Cv((string)a[0]!, a[1]));
            F("mssql_add", a => Val.Add(a[0], a[1]));
            F("mssql_datediff", a => Val.DateDiff((string)a[0]!, a[1], a[2]));
            F("mssql_dateadd", a => Val.DateAdd((string)a[0]!, a[1], a[2]));
            F("mssql_datepart", a => Val.DatePart((string)a[0]!, a[1]));
            F("mssql_fmtdate", a => a[0] is string s && Dates.TryParse(s, out var d) ? d.ToString("MMM", CultureInfo.InvariantCulture) + " " + d.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2) + " " + d.ToString("yyyy h:mmtt", CultureInfo.InvariantCulture) : a[0]);
            F("mssql_right", a => a[0] == null || a[1] == null ? null : Val.Str(a[0]) is string s ? s.Substring(Math.Max(0, s.Length - (int)Math.Min(s.Length, Math.Max(0, Convert.ToInt64(a[1]))))) : null);
            F("mssql_charindex", a => a[0] == null || a[1] == null ? null : (object)(long)(Val.Str(a[1])!.IndexOf(Val.Str(a[0])!, (int)Math.Max(0, Math.Min(Val.Str(a[1])!.Length, Convert.ToInt64(a[2] ?? 1L) - 1)), StringComparison.OrdinalIgnoreCase) + 1));
            F("mssql_reverse", a => a[0] == null ? null : new string(Val.Str(a[0])!.Reverse().ToArray()));
            F("mssql_newid", a => Guid.NewGuid().ToString().ToUpperInvariant());
            F("mssql_scope_identity", a => lastId);
            F("mssql_var", a => Val.BindForm(FindVar((string)a[0]!)?.V));
            F("mssql_setvar", a => { SetVar((string)a[0]!, a[1]); return a[1]; });
            F("mssql_isnumeric", a => a[0] is long || a[0] is double || a[0] is string s && double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out _) ? 1L : 0L);
            F("mssql_isdate", a => a[0] is string s && s.Trim().Length > 0 && Dates.TryParse(s, out _) ? 1L : 0L);
            F("mssql_db_id", a => { var n = a.Length == 0 || a[0] == null ? db : Val.Str(a[0])!; int k = DatabaseNames().FindIndex(x => x.Equals(n.Trim('[', ']'), StringComparison.OrdinalIgnoreCase)); return k < 0 ? null : k + 1L; });
            F("mssql_object_id", a =>
            {
                if (a.Length == 0 || a[0] == null) return null;
                var toks = Lexer.Lex(Val.Str(a[0])!); int i = 0; string n = Tr.NameAt(toks, ref i);
                var r = Rows("SELECT object_id, type FROM mssql_sys_objects WHERE name = ?1", null, n);
                if (r.Count == 0) return null;
                if (a.Length > 1 && a[1] != null && !string.Equals(((string)r[0][1]!).Trim(), Val.Str(a[1])!.Trim(), StringComparison.OrdinalIgnoreCase)) return null;
                return r[0][0];
            });
            F("mssql_objectproperty", a =>
            {
                var r = Rows("SELECT type FROM mssql_sys_objects WHERE object_id = ?1", null, a[0]);
                if (r.Count == 0) return null;
                string ty = (string)r[0][0]!, p = (Val.Str(a[1]) ?? "").ToLowerInvariant();
                string? want = p switch { "isprocedure" => "P", "isusertable" or "istable" => "U", "isview" => "V", "isscalarfunction" => "FN", "istablefunction" => "TF", "isinlinefunction" => "IF", "istrigger" => "TR", _ => null };
                return want == null ? null : ty == want ? 1L : 0L;
            });
        }
    }
}
