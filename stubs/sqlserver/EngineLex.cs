// SQL Server stand-in (T-SQL on SQLite), not SQL Server: tokenizer and statement splitter of the T-SQL engine.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    enum TK { Id, QId, Str, Num, Var, Op, Bin }

    sealed class Tok
    {
        public TK K; public string S = ""; public int Pos, End;
        public bool Is(string kw) => K == TK.Id && string.Equals(S, kw, StringComparison.OrdinalIgnoreCase);
        public bool IsOp(string op) => K == TK.Op && S == op;
        public bool IsName => K == TK.Id || K == TK.QId;
        public override string ToString() => S;
    }

    /// <summary>An error that becomes an ERROR token (SqlException on the client).</summary>
    sealed class SqlErr : Exception
    {
        public int Number;
        public SqlErr(int number, string message) : base(message) { Number = number; }
    }

    sealed class Stmt
    {
        public string Kind = "";                 // first keyword upper-cased, or IF / WHILE / BLOCK
        public List<Tok> T = new List<Tok>();    // tokens of a simple statement
        public List<Tok>? Cond; public Stmt? Then, Else; public List<Stmt>? Body;
        public int Start, End;                   // source offsets
    }

    static class Lexer
    {
        static bool IdStart(char c) => char.IsLetter(c) || c == '_' || c == '#' || c > 127 && !char.IsWhiteSpace(c) && !char.IsPunctuation(c);
        static bool IdChar(char c) => IdStart(c) || char.IsDigit(c) || c == '$' || c == '@';

        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>(); int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int d = 0;
                    while (i < n)
                    {
                        if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { d++; i += 2; }
                        else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { d--; i += 2; if (d == 0) break; }
                        else i++;
                    }
                    continue;
                }
                int st = i; var t = new Tok { Pos = st };
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlErr(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                        if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    t.K = c == '\'' ? TK.Str : TK.QId; t.S = sb.ToString();
                }
                else if (c == '@')
                {
                    i++; while (i < n && IdChar(s[i])) i++;
                    t.K = TK.Var; t.S = s.Substring(st, i - st);
                }
                else if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
                    t.K = TK.Bin; t.S = s.Substring(st + 2, i - st - 2);
                }
                else if (char.IsDigit(c) || c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))
                {
                    while (i < n && char.IsDigit(s[i])) i++;
                    if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
                    if (i + 1 < n && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(s[i + 1]) || (s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2])))
                    { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    t.K = TK.Num; t.S = s.Substring(st, i - st);
                }
                else if (IdStart(c))
                {
                    while (i < n && IdChar(s[i])) i++;
                    t.K = TK.Id; t.S = s.Substring(st, i - st);
                }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "+=" || two == "-=" || two == "*=" || two == "/=" || two == "||" || two == "::")
                    { t.S = two; i += 2; }
                    else { t.S = c.ToString(); i++; }
                    t.K = TK.Op;
                }
                t.End = i; r.Add(t);
            }
            return r;
        }
    }

    /// <summary>Splits a token list into statements: by ';' or by the keyword a T-SQL statement starts with.</summary>
    sealed class Parser
    {
        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","INSERT","UPDATE","DELETE","DECLARE","SET","IF","BEGIN","END","ELSE","CREATE","ALTER","DROP","TRUNCATE","USE",
            "EXEC","EXECUTE","PRINT","RETURN","WHILE","BREAK","CONTINUE","GRANT","REVOKE","DENY","DBCC","RAISERROR","THROW","COMMIT",
            "ROLLBACK","SAVE","CHECKPOINT","GOTO","WAITFOR","OPEN","CLOSE","FETCH","DEALLOCATE","MERGE","BACKUP","RESTORE" };
        readonly List<Tok> t; int i; readonly int n;

        Parser(List<Tok> toks, int start, int end) { t = toks; i = start; n = end; }

        public static List<Stmt> Parse(List<Tok> toks, int start = 0, int end = -1)
        {
            var p = new Parser(toks, start, end < 0 ? toks.Count : end);
            return p.List(false);
        }

        public static bool IsStart(Tok k) => k.K == TK.Id && Starts.Contains(k.S);

        List<Stmt> List(bool untilEnd)
        {
            var list = new List<Stmt>();
            while (i < n)
            {
                if (t[i].IsOp(";")) { i++; continue; }
                if (untilEnd && t[i].Is("END")) { i++; return list; }
                list.Add(One());
            }
            if (untilEnd) throw new SqlErr(102, "Incorrect syntax near the end of the batch: BEGIN without END.");
            return list;
        }

        Stmt One()
        {
            var k = t[i]; var s = new Stmt { Start = k.Pos };
            if (k.Is("ELSE") || k.Is("END")) throw new SqlErr(156, "Incorrect syntax near the keyword '" + k.S + "'.");
            if (k.Is("IF") || k.Is("WHILE"))
            {
                s.Kind = k.S.ToUpperInvariant(); i++;
                s.Cond = Collect("IF", out _);
                if (i >= n) throw new SqlErr(102, "Incorrect syntax near '" + k.S + "'.");
                s.Then = One();
                while (i < n && t[i].IsOp(";")) i++;
                if (s.Kind == "IF" && i < n && t[i].Is("ELSE")) { i++; s.Else = One(); }
                s.End = i < n ? t[i].Pos : int.MaxValue; return s;
            }
            if (k.Is("BEGIN") && !(i + 1 < n && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION") || t[i + 1].Is("DISTRIBUTED"))))
            {
                i++;
                // A TRY or CATCH block after BEGIN stops the batch with error 102 here, while SQL
                // Server runs BEGIN TRY … END TRY BEGIN CATCH … END CATCH blocks and passes errors
                // from the TRY part to the CATCH part.
                if (i < n && (t[i].Is("TRY") || t[i].Is("CATCH"))) throw new SqlErr(102, "TRY/CATCH is not supported by this stand-in.");
                s.Kind = "BLOCK"; s.Body = List(true); return s;
            }
            if ((k.Is("CREATE") || k.Is("ALTER")) && i + 1 < n)
            {
                int j = i + 1;
                if (t[j].Is("OR") && j + 1 < n && t[j + 1].Is("ALTER")) j += 2;
                // CREATE or ALTER of a procedure, function, view or trigger takes every remaining
                // token of the batch as its body, wherever it stands. SQL Server instead rejects
                // such a statement with an error unless it is the first statement in its batch.
                if (t[j].Is("PROC") || t[j].Is("PROCEDURE") || t[j].Is("FUNCTION") || t[j].Is("VIEW") || t[j].Is("TRIGGER"))
                {
                    s.Kind = k.S.ToUpperInvariant();
                    while (i < n) s.T.Add(t[i++]);
                    s.End = int.MaxValue; return s;
                }
            }
            s.Kind = k.S.ToUpperInvariant();
            if (s.Kind == "EXECUTE") s.Kind = "EXEC";
            s.T = Collect(s.Kind, out bool _);
            s.End = i < n ? t[i].Pos : int.MaxValue;
            return s;
        }

        /// <summary>Collects the tokens of one statement (or an IF/WHILE condition) starting at i.</summary>
        List<Tok> Collect(string kind, out bool semi)
        {
            var r = new List<Tok>(); int depth = 0, caseDepth = 0; bool sawSet = false, sawBody = false, first = true; semi = false;
            while (i < n)
            {
                var k = t[i];
                if (k.IsOp("(")) depth++;
                else if (k.IsOp(")")) depth--;
                else if (depth == 0 && k.IsOp(";")) { i++; semi = true; break; }
                else if (k.Is("CASE")) caseDepth++;
                else if (k.Is("END") && caseDepth > 0) { caseDepth--; r.Add(k); i++; continue; }
                else if (depth == 0 && !first && IsStart(k) && !(k.Is("ELSE") && caseDepth > 0))
                {
                    var prev = r.Count > 0 ? r[r.Count - 1] : null; string u = k.S.ToUpperInvariant();
                    bool cont = false;
                    if (kind == "IF") cont = false;
                    else if (u == "SELECT" && prev != null && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"))) cont = true;
                    else if ((u == "SELECT" || u == "EXEC" || u == "EXECUTE") && kind == "INSERT" && !sawBody) { cont = true; sawBody = true; }
                    else if (u == "SET" && kind == "UPDATE" && !sawSet) { cont = true; sawSet = true; }
                    else if ((u == "SET" || u == "ROLLBACK") && kind == "ALTER") cont = true;
                    else if (u == "IF" && kind == "DROP" && r.Count == 2) cont = true;
                    else if ((u == "DELETE" || u == "UPDATE") && prev != null && prev.Is("ON")) cont = true;
                    else if ((kind == "GRANT" || kind == "REVOKE" || kind == "DENY") && (u == "SELECT" || u == "INSERT" || u == "UPDATE" || u == "DELETE" || u == "EXEC" || u == "EXECUTE")) cont = true;
                    if (!cont) break;
                }
                if (kind == "INSERT" && k.Is("VALUES")) sawBody = true;
                first = false;
                r.Add(k); i++;
            }
            return r;
        }
    }
}
