// SQL Server stand-in (TDS on SQLite), not SQL Server: one client connection. Speaks TDS 7.4 as
// System.Data.SqlClient sends it (PRELOGIN without TLS, LOGIN7, SQL batch, RPC, attention,
// transaction manager requests, bulk load) and hands the SQL to the engine's ISession.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection: each request message is read, answered in a fresh writer and
    /// sent back as one response, with any exception turned into an error message. Unlike SQL
    /// Server, the prelogin offers no encryption and the login checks no credentials, so any user
    /// name and password open the requested database.
    /// </summary>
    sealed class TdsConnection
    {
        readonly TcpClient client; readonly string dataDir; readonly bool verbose;
        readonly TdsPackets io;
        ISession? session;
        string loginDb = "master";
        string? bulkTable;                 // table of the last "insert bulk" batch
        long txDescriptor, txCounter;      // ENVCHANGE transaction descriptor of the open transaction (0 = none)
        int newPacketSize;                 // negotiated at login, used from the next response on

        public TdsConnection(TcpClient client, string dataDir, bool verbose)
        {
            this.client = client; this.dataDir = dataDir; this.verbose = verbose;
            io = new TdsPackets(client.GetStream());
        }

        public void Run()
        {
            try
            {
                while (io.Read() is { } m)
                {
                    var w = new TdsWriter();
                    try
                    {
                        if (m.Type is 1 or 3 or 14) Reset(m.Status);
                        switch (m.Type)
                        {
                            case 18: PreLogin(w); break;
                            case 16: if (!Login(w, m.Data)) { io.Write(4, w.ToArray()); return; } break;
                            case 1: Batch(w, m.Data); break;
                            case 3: Rpc(w, m.Data); break;
                            case 6: w.Done(TdsWriter.DoneTok, TdsWriter.Attn, 0, 0); break;
                            case 7: BulkLoad(w, m.Data); break;
                            case 14: Transaction(w, m.Data); break;
                            default: throw new NotSupportedException($"TDS message type {m.Type}");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (verbose) Console.Error.WriteLine(ex);
                        w = new TdsWriter();
                        // Every exception that escapes a handler reaches the client as error 50000
                        // here, whereas SQL Server reports the specific error number.
                        w.Message(50000, 16, ex.Message);
                        w.Done(TdsWriter.DoneTok, TdsWriter.Error, 0, 0);
                    }
                    io.Write(4, w.ToArray());
                    if (newPacketSize > 0) { io.PacketSize = newPacketSize; newPacketSize = 0; }
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally { session?.Dispose(); client.Close(); }
        }

        void PreLogin(TdsWriter w)
        {
            // options VERSION, ENCRYPTION (2 = not supported: no TLS), INSTOPT, THREADID, MARS, then their data
            byte[][] data = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int off = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                w.U8(i); w.U8(off >> 8); w.U8(off); w.U8(0); w.U8(data[i].Length); off += data[i].Length;
            }
            w.U8(0xFF);
            foreach (var d in data) w.Bytes(d);
        }

        bool Login(TdsWriter w, byte[] d)
        {
            var r = new TdsReader(d);
            int packetSize = BitConverter.ToInt32(d, 8);
            r.Pos = BitConverter.ToUInt16(d, 68);
            string db = r.Chars(BitConverter.ToUInt16(d, 70));
            loginDb = db == "" ? "master" : db;
            try { session = Engine.Open(dataDir, loginDb); }
            catch (Exception ex)
            {
                w.Message(4060, 11, $"Cannot open database \"{loginDb}\" requested by the login. The login failed. ({ex.Message})");
                w.Done(TdsWriter.DoneTok, TdsWriter.Error, 0, 0);
                return false;
            }
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            w.EnvChange(1, session.Database, "master");
            w.EnvChange(7, TdsTypes.Collation, Array.Empty<byte>());
            w.EnvChange(2, "us_english", "");
            const string prog = "SQL Server stand-in";
            w.U8(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4);
            w.U8(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar(prog); w.Bytes(new byte[] { 11, 0, 0x08, 0x34 });
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(TdsWriter.DoneTok, 0, 0, 0);
            newPacketSize = packetSize;
            return true;
        }

        ISession S => session ?? throw new InvalidOperationException("not logged in");

        /// <summary>The reset-connection bit of a pooled connection's next request: back to the login state.</summary>
        void Reset(byte status)
        {
            if ((status & 0x08) == 0) return;
            // Only the open transaction and the current database are reset here. SQL Server's
            // reset of a pooled connection also drops temporary tables and restores the session's
            // SET options.
            if (S.InTransaction) { S.Rollback(); txDescriptor = 0; }
            if (!S.Database.Equals(loginDb, StringComparison.OrdinalIgnoreCase)) S.Execute($"USE [{loginDb}]", Array.Empty<SqlParam>());
        }

        static readonly Regex BulkMeta = new Regex(@"^\s*select @@trancount; SET FMTONLY ON select \* from (.+?) SET FMTONLY OFF", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex InsertBulk = new Regex(@"^\s*insert bulk\s+(.+?)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        void Batch(TdsWriter w, byte[] d)
        {
            var r = new TdsReader(d); r.SkipAllHeaders();
            string sql = r.Rest();
            if (verbose) Console.WriteLine("batch: " + sql);
            Match m;
            if ((m = BulkMeta.Match(sql)).Success) { BulkMetadata(w, m.Groups[1].Value); return; }
            if ((m = InsertBulk.Match(sql)).Success)
            {
                // Only the table name is taken from the statement; its column list and WITH
                // options are ignored here. SQL Server applies them to the load.
                bulkTable = TableName(m.Groups[1].Value);
                w.Done(TdsWriter.DoneTok, 0, 0, 0);
                return;
            }
            var before = (S.InTransaction, S.Database);
            bool error = Results(w, Run(() => S.Execute(sql, Array.Empty<SqlParam>())), TdsWriter.DoneTok);
            AfterBatch(w, before, sql);
            w.Done(TdsWriter.DoneTok, error ? TdsWriter.Error : (ushort)0, 0, 0);
        }

        /// <summary>ENVCHANGE for a database or transaction change made by the SQL itself (USE, BEGIN TRAN, COMMIT).</summary>
        void AfterBatch(TdsWriter w, (bool InTx, string Db) before, string sql)
        {
            if (!S.Database.Equals(before.Db, StringComparison.Ordinal)) w.EnvChange(1, S.Database, before.Db);
            if (S.InTransaction && !before.InTx) BeginEnv(w);
            else if (!S.InTransaction && before.InTx) EndEnv(w, sql.Contains("ROLLBACK", StringComparison.OrdinalIgnoreCase) ? (byte)10 : (byte)9);
        }

        void BeginEnv(TdsWriter w) { txDescriptor = ++txCounter; w.EnvChange(8, BitConverter.GetBytes(txDescriptor), Array.Empty<byte>()); }
        void EndEnv(TdsWriter w, byte type) { w.EnvChange(type, Array.Empty<byte>(), BitConverter.GetBytes(txDescriptor)); txDescriptor = 0; }

        static List<BatchResult> Run(Func<List<BatchResult>> f)
        {
            try { return f(); }
            catch (Exception ex) when (ex is not IOException) { return new List<BatchResult> { new SqlError { Message = ex.Message } }; }
        }

        /// <summary>Writes the engine's results; returns whether an error ended them.</summary>
        static bool Results(TdsWriter w, List<BatchResult> results, byte doneToken)
        {
            foreach (var res in results)
            {
                switch (res)
                {
                    case ResultSet rs when rs.Columns.Count > 0:
                        TdsTypes.WriteColMetadata(w, rs.Columns);
                        foreach (var row in rs.Rows) TdsTypes.WriteRow(w, rs.Columns, row);
                        w.Done(doneToken, TdsWriter.More | TdsWriter.Count, 0xC1, rs.Rows.Count);
                        break;
                    case RowCount rc: w.Done(doneToken, TdsWriter.More | TdsWriter.Count, 0xC5, rc.Count); break;
                    case ReturnStatus st: w.ReturnStatus(st.Value); break;
                    case SqlError e: w.Message(e.Number, e.Severity, e.Message); return true;
                }
            }
            return false;
        }

        void Rpc(TdsWriter w, byte[] d)
        {
            var r = new TdsReader(d); r.SkipAllHeaders();
            while (r.More)
            {
                int nameLen = r.U16();
                // Procedure ids other than 10 are passed to ExecProc under a placeholder name. SQL
                // Server also runs its other numbered system procedures, such as sp_prepexec.
                string name = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "unsupported proc id") : r.Chars(nameLen);
                r.U16();                                                        // option flags
                var ps = new List<(SqlParam P, bool Default)>();
                while (r.More && r.Peek() is not (0xFF or 0xFE))
                {
                    var p = new SqlParam { Name = r.BVarChar() };
                    byte flags = r.U8();
                    var t = TdsTypes.ReadType(r, false);
                    p.Type = TdsTypes.ColTypeOf(t); p.IsOutput = (flags & 1) != 0; p.Value = TdsTypes.ReadValue(r, t);
                    ps.Add((p, (flags & 2) != 0));
                }
                if (r.More) r.U8();                                             // batch separator
                if (verbose) Console.WriteLine($"rpc {name}: " + string.Join(", ", ps.Select(p => $"{p.P.Name}={p.P.Value}")));
                var before = (S.InTransaction, S.Database);
                List<BatchResult> results;
                string sql = "";
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    sql = ps.Count > 0 ? ps[0].P.Value as string ?? "" : "";
                    string decl = ps.Count > 1 ? ps[1].P.Value as string ?? "" : "";
                    var args = ps.Skip(2).ToList();
                    var missing = args.FirstOrDefault(a => a.Default);
                    if (missing.P != null)
                    {
                        string q = $"({decl}){sql}"; if (q.Length > 200) q = q.Substring(0, 200);
                        results = new List<BatchResult> { new SqlError { Number = 8178, Message = $"The parameterized query '{q}' expects the parameter '{missing.P.Name}', which was not supplied." } };
                    }
                    else results = Run(() => S.Execute(sql, args.Select(a => a.P).ToList()));
                }
                else results = Run(() => S.ExecProc(name, ps.Where(p => !p.Default).Select(p => p.P).ToList()));
                bool error = Results(w, results, TdsWriter.DoneInProc);
                if (!error && !results.Any(x => x is ReturnStatus)) w.ReturnStatus(0);
                AfterBatch(w, before, sql);
                w.Done(TdsWriter.DoneProc, (ushort)((error ? TdsWriter.Error : 0) | (r.More ? TdsWriter.More : 0)), 0xE0, 0);
            }
        }

        void Transaction(TdsWriter w, byte[] d)
        {
            var r = new TdsReader(d); r.SkipAllHeaders();
            int type = r.U16();
            if (verbose) Console.WriteLine($"transaction request {type}");
            // Only begin (5), commit (7) and rollback (8) are acted on. Any other transaction
            // manager request, such as a save point, gets a plain DONE and has no effect here,
            // whereas SQL Server carries it out.
            switch (type)
            {
                case 5:                                                             // begin
                    S.Begin(); BeginEnv(w); break;
                case 7: case 8:                                                     // commit, rollback
                    {
                        r.BVarChar(); byte flags = r.More ? r.U8() : (byte)0;
                        if (S.InTransaction) { if (type == 7) S.Commit(); else S.Rollback(); }
                        if (txDescriptor != 0) EndEnv(w, (byte)(type == 7 ? 9 : 10));
                        if ((flags & 1) != 0) { S.Begin(); BeginEnv(w); }
                        break;
                    }
            }
            w.Done(TdsWriter.DoneTok, 0, 0, 0);
        }

        static string TableName(string s)
        {
            var parts = Regex.Matches(s.Trim(), @"\[((?:[^\]]|\]\])*)\]|""([^""]*)""|([^.\s]+)");
            var last = parts[^1];
            return last.Groups[1].Success ? last.Groups[1].Value.Replace("]]", "]") : last.Groups[2].Success ? last.Groups[2].Value : last.Groups[3].Value;
        }

        /// <summary>SqlBulkCopy's first query: @@trancount, the table's columns (no rows), their collations.</summary>
        void BulkMetadata(TdsWriter w, string table)
        {
            string name = TableName(table);
            List<Column> cols;
            try { cols = S.TableColumns(name); }
            catch (Exception ex) { cols = new List<Column>(); if (verbose) Console.Error.WriteLine(ex.Message); }
            if (cols.Count == 0)
            {
                w.Message(208, 16, $"Invalid object name '{name}'.");
                w.Done(TdsWriter.DoneTok, TdsWriter.Error, 0, 0);
                return;
            }
            var one = new List<Column> { new Column { Type = ColType.Int } };
            Results(w, new List<BatchResult> { new ResultSet { Columns = one, Rows = { new object?[] { S.InTransaction ? 1 : 0 } } } }, TdsWriter.DoneTok);
            TdsTypes.WriteColMetadata(w, cols);
            w.Done(TdsWriter.DoneTok, TdsWriter.More | TdsWriter.Count, 0xC1, 0);
            var coll = new List<Column> {
                new Column { Name = "name", Type = ColType.NVarChar }, new Column { Name = "colid", Type = ColType.Int },
                new Column { Name = "tds_collation_28", Type = ColType.VarBinary }, new Column { Name = "collation_name", Type = ColType.NVarChar } };
            TdsTypes.WriteColMetadata(w, coll);
            // The collation columns are always null in this stub, where SQL Server returns each
            // column's collation.
            for (int i = 0; i < cols.Count; i++) TdsTypes.WriteRow(w, coll, new object?[] { cols[i].Name, i + 1, null, null });
            w.Done(TdsWriter.DoneTok, TdsWriter.Count, 0xC1, cols.Count);
        }

        /// <summary>Bulk load message after "insert bulk": COLMETADATA, ROWs, DONE.</summary>
        void BulkLoad(TdsWriter w, byte[] d)
        {
            var r = new TdsReader(d);
            if (r.U8() != 0x81) throw new InvalidDataException("bulk load without COLMETADATA");
            int n = r.U16();
            var types = new TdsType[n]; var names = new List<string>();
            for (int i = 0; i < n; i++) { r.U32(); r.U16(); types[i] = TdsTypes.ReadType(r, true); names.Add(r.BVarChar()); }
            var rows = new List<object?[]>();
            while (r.More && r.U8() == 0xD1)
            {
                var row = new object?[n];
                for (int i = 0; i < n; i++) row[i] = TdsTypes.ReadValue(r, types[i]);
                rows.Add(row);
            }
            if (verbose) Console.WriteLine($"bulk load {bulkTable}: {rows.Count} rows of {string.Join(",", names)}");
            var table = bulkTable ?? throw new InvalidOperationException("bulk load without insert bulk");
            long count = 0;
            var res = Run(() => { count = S.BulkInsert(table, names, rows); return new List<BatchResult>(); });
            if (Results(w, res, TdsWriter.DoneTok)) { w.Done(TdsWriter.DoneTok, TdsWriter.Error, 0, 0); return; }
            w.Done(TdsWriter.DoneTok, TdsWriter.Count, 0xC3, count);
        }
    }
}
