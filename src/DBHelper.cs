/*
 * Runs SQL text or stored procedures against the connectionString database, opening a new
 * connection for each call and closing it when the call ends. All overloads lead to three workers
 * that share CreateCommand. Instance holds no state, so calls are independent of each other.
 */
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问：连接串为 web.config 中的 connectionString
/// </summary>
public class DBHelper
{
    public static readonly DBHelper Instance = new DBHelper();

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null, CommandType.Text);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] ps)
    {
        return ExeDataSet(sql, ps, CommandType.Text);
    }

    /// <summary>
    /// 批处理的每个结果集依次为 Tables[0]、Tables[1]…
    /// </summary>
    public DataSet ExeDataSet(string sql, SqlParameter[] ps, CommandType type)
    {
        DataSet ds = new DataSet();
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            // Fill opens and closes the connection itself, so no explicit Open is needed here.
            new SqlDataAdapter(CreateCommand(conn, sql, ps, type)).Fill(ds);
        }
        return ds;
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] ps)
    {
        // Blank or whitespace SQL returns 0 without opening a connection.
        if (string.IsNullOrWhiteSpace(sql))
        {
            return 0;
        }
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            conn.Open();
            return CreateCommand(conn, sql, ps, CommandType.Text).ExecuteNonQuery();
        }
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] ps)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            conn.Open();
            // ExecuteScalar returns the first column of the first row, or null when there are no
            // rows.
            return CreateCommand(conn, sql, ps, CommandType.Text).ExecuteScalar();
        }
    }

    private static SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] ps, CommandType type)
    {
        SqlCommand cmd = new SqlCommand(sql, conn);
        cmd.CommandType = type;
        if (ps != null)
        {
            // A SqlParameter can belong to only one command at a time, so each call needs its own
            // parameter objects.
            cmd.Parameters.AddRange(ps);
        }
        return cmd;
    }
}
