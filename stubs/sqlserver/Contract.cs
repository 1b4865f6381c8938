// SQL Server stand-in (not SQL Server): the contract between the TDS wire layer (Tds*.cs)
// and the T-SQL engine that runs each batch on SQLite (Engine*.cs).
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    public enum ColType { Int, BigInt, Bit, Decimal, Float, DateTime, NVarChar, VarBinary }

    public sealed class Column
    {
        public string Name = "";
        public ColType Type;
        public byte Precision = 18, Scale = 0;   // Decimal only
    }

    /// <summary>A parameter as the client sent it (RPC sp_executesql or a procedure call).</summary>
    public sealed class SqlParam
    {
        public string Name = "";                 // with the leading @
        public object? Value;                    // null = NULL; int, long, bool, decimal, double, DateTime, string, byte[]
        public ColType Type;
        public bool IsOutput;
    }

    public abstract class BatchResult { }
    /// <summary>One result set (COLMETADATA, ROWs, DONE with count).</summary>
    public sealed class ResultSet : BatchResult
    {
        public List<Column> Columns = new List<Column>();
        public List<object?[]> Rows = new List<object?[]>();   // values as in SqlParam.Value; null = NULL
    }
    /// <summary>A statement that changed rows: DONE with DONE_COUNT.</summary>
    public sealed class RowCount : BatchResult { public long Count; }
    /// <summary>An error: ERROR token; the rest of the batch is not run.</summary>
    public sealed class SqlError : BatchResult { public int Number = 50000; public string Message = ""; public byte Severity = 16; }
    /// <summary>RETURNSTATUS of a procedure call.</summary>
    public sealed class ReturnStatus : BatchResult { public int Value; }

    /// <summary>One client connection's state.</summary>
    public interface ISession : IDisposable
    {
        string Database { get; }                 // current database name (LOGIN7 or USE)
        /// <summary>Runs a SQL batch (ps empty) or the statement of sp_executesql (ps = its parameters).</summary>
        List<BatchResult> Execute(string sql, IList<SqlParam> ps);
        /// <summary>Runs a stored procedure called by name over RPC.</summary>
        List<BatchResult> ExecProc(string name, IList<SqlParam> ps);
        /// <summary>Column names and types of a table, for INSERT BULK.</summary>
        List<Column> TableColumns(string table);
        /// <summary>Rows of an INSERT BULK into the named columns.</summary>
        long BulkInsert(string table, IList<string> columns, IList<object?[]> rows);
        void Begin(); void Commit(); void Rollback();
        bool InTransaction { get; }
    }

    public static partial class Engine
    {
        // Implemented in Engine*.cs: opens a session on dataDir/<database>.db (database names case-insensitive).
        // public static ISession Open(string dataDir, string database);
    }
}
