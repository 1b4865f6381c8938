/*
 * Handles account operations. A local login checks the username and password. A domain login
 * creates a local row if needed. Both end in SignIn, which writes the persistent Forms cookie
 * whose name is the uid that UserHelper.GetUserId reads back, and an avtor cookie. The class also
 * updates profiles, emails account details and fills department dropdowns.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

/// <summary>
/// 用户账户：登录、资料、部门
/// </summary>
public class UsersHelper
{
    /// <summary>
    /// 本地账户登录，成功返回 uid，否则返回 0
    /// </summary>
    public static int Login(string username, string password)
    {
        string sql = " select uid from users_users where username=@username and password=@password ";
        DataTable dt = DBHelper.Instance.ExeDataSet(sql, new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", password) }).Tables[0];
        // Only the first matching row signs in. No match returns 0 and sets no cookie.
        return dt.Rows.Count > 0 ? SignIn(dt.Rows[0]) : 0;
    }

    /// <summary>
    /// 域账户已验证通过：取(没有则新建)本地账户并登录，返回 uid
    /// </summary>
    public static int LoginAd(string username)
    {
        username = username.Substring(username.LastIndexOf('\\') + 1);
        // One batch inserts the row if it is missing and then selects it, so Rows[0] exists. A new
        // account's display name is its username.
        string sql = " if not exists (select uid from users_users where username=@username) begin insert into users_users (username,displayname) values (@username,@username) end ; select uid from users_users where username=@username ";
        return SignIn(DBHelper.Instance.ExeDataSet(sql, new SqlParameter[] { new SqlParameter("@username", username) }).Tables[0].Rows[0]);
    }

    private static int SignIn(DataRow dr)
    {
        int uid = System.Convert.ToInt32(dr["uid"]);
        // The uid goes in as the ticket name, and true makes the cookie persistent.
        FormsAuthentication.SetAuthCookie(uid.ToString(), true);
        // The user row is read again to get avtor, which is URL-encoded into the userinfo cookie
        // on the current response.
        HttpContext.Current.Response.Cookies["userinfo"]["avtor"] = HttpUtility.UrlEncode(GetUserInfoById(uid).Rows[0]["avtor"].ToString());
        return uid;
    }

    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet(" select * from users_users where uid=@uid ", new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
    }

    /// <summary>
    /// 更新用户资料，password 为空时不修改密码
    /// </summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel, string fax, string office, string title, string staffcode, string avtor, string sex, string intro, string mobile, string extra)
    {
        string sql = " update users_users set username=@username, email=@email, department=@department, displayname=@displayname, tel=@tel, fax=@fax, office=@office, title=@title, staffcode=@staffcode, avtor=@avtor, sex=@sex, intro=@intro, mobile=@mobile where uid=@uid; ";
        // An empty password leaves the stored one unchanged. The @password parameter is still
        // passed but unused.
        if (password != "")
        {
            sql += " update users_users set password=@password where uid=@uid; ";
        }
        SqlParameter[] ps = {
            new SqlParameter("@uid", uid), new SqlParameter("@username", username), new SqlParameter("@password", password),
            new SqlParameter("@email", email), new SqlParameter("@department", department), new SqlParameter("@displayname", displayname),
            new SqlParameter("@tel", tel), new SqlParameter("@fax", fax), new SqlParameter("@office", office),
            new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@avtor", avtor),
            new SqlParameter("@sex", sex), new SqlParameter("@intro", intro), new SqlParameter("@mobile", mobile)
        };
        DBHelper.Instance.ExeNonquery(sql, ps);
    }

    /// <summary>
    /// 把账户和密码发到该邮箱，没有账户或发送失败返回 false
    /// </summary>
    public static bool SendCode(string email)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet(" select username,password from users_users where email=@email ", new SqlParameter[] { new SqlParameter("@email", email) }).Tables[0];
        // The address is tested only after the query. An empty email returns false even if
        // blank-email rows exist.
        if (email == "" || dt.Rows.Count == 0)
        {
            return false;
        }
        try
        {
            // The body is HTML with a <br>, so the values are HTML-encoded. Only the first
            // matching account is sent, and any mail error becomes false.
            Helper.Sendmail(email, "您的账户信息", "用户名：" + HttpUtility.HtmlEncode(dt.Rows[0]["username"]) + "<br>密码：" + HttpUtility.HtmlEncode(dt.Rows[0]["password"]));
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static void BindDept(DropDownList ddl)
    {
        BindDept(ddl, false);
    }

    /// <summary>
    /// 绑定部门(文本=值=部门名称)，all 为 true 时首项为 全部(值为"")
    /// </summary>
    public static void BindDept(DropDownList ddl, bool all)
    {
        // Items are appended to those already present, so binding the same list twice repeats
        // every department.
        foreach (DataRow dr in DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc ").Tables[0].Rows)
        {
            ddl.Items.Add(dr["catname"].ToString());
        }
        if (all)
        {
            // This is inserted after the loop so that "全部" sits at index 0, above all departments.
            ddl.Items.Insert(0, new ListItem("全部", ""));
        }
    }
}
