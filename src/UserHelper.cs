/*
 * Identifies the current user from the Forms authentication identity, whose name is the numeric
 * uid. Display name, department and roles are queried from the database on every access, with
 * nothing cached. Role names are trimmed and lowercased, so role checks ignore case.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

/// <summary>
/// 当前登录用户：Forms 票据的名称为用户 uid
/// </summary>
public class UserHelper
{
    /// <summary>
    /// 当前用户 uid，未登录为 0
    /// </summary>
    public static int GetUserId
    {
        get
        {
            int uid = 0;
            if (HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated)
            {
                // An anonymous user or a non-numeric name leaves uid at 0.
                int.TryParse(HttpContext.Current.User.Identity.Name, out uid);
            }
            return uid;
        }
    }

    /// <summary>
    /// 当前用户的显示名
    /// </summary>
    public static string GetUserName
    {
        get { return GetUserValue("displayname"); }
    }

    /// <summary>
    /// 当前用户的部门名称
    /// </summary>
    public static string GetDeptname
    {
        get { return GetUserValue("department"); }
    }

    /// <summary>
    /// 当前用户的角色，多个用 ; 分隔，没有角色为 ""
    /// </summary>
    public static string Role
    {
        get { return string.Join(";", GetRoles()); }
    }

    /// <summary>
    /// 是否属于其中任一角色，roles 如 "administrators;admin manager;"
    /// </summary>
    public static bool IsInAnyRoles(string roles)
    {
        List<string> myroles = GetRoles();
        // For example, "Admin; manager;" splits into "admin", " manager" and "". Blank parts are
        // skipped, and the rest are trimmed before being compared with the user's lowercased
        // roles.
        return roles.ToLower().Split(';').Any(r => r.Trim() != "" && myroles.Contains(r.Trim()));
    }

    private static string GetUserValue(string column)
    {
        string sql = " select " + column + " from users_users where uid=@uid ";
        // Appending "" turns both a null and a DBNull result into "".
        return DBHelper.Instance.ExeScalar(sql, new SqlParameter[] { new SqlParameter("@uid", GetUserId) }) + "";
    }

    private static List<string> GetRoles()
    {
        string sql = " select rolename from users_usersinroles where uid=@uid ";
        DataSet ds = DBHelper.Instance.ExeDataSet(sql, new SqlParameter[] { new SqlParameter("@uid", GetUserId) });
        return ds.Tables[0].Rows.Cast<DataRow>().Select(dr => dr["rolename"].ToString().Trim().ToLower()).ToList();
    }
}
