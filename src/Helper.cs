/*
 * Shared page utilities: alert-and-redirect scripts, web.config and app_data XML settings,
 * application-cache helpers, pager binding and SMTP mail. Settings are read from disk on every
 * call rather than kept in fields. The cache helpers work as a pair: GetCache fills an entry on
 * first use, and Refresh drops entries by key prefix so that the next call reloads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// 通用帮助类：提示、配置、缓存、邮件
/// </summary>
public class Helper
{
    #region 提示
    public static void Result(Page page, string msg)
    {
        Result(page, msg, null);
    }

    /// <summary>
    /// 弹出提示，url 不为空时随后跳转
    /// </summary>
    public static void Result(Page page, string msg, string url)
    {
        // Type and key are fixed, so only the first message registered on a page in a request is
        // emitted; later registrations with the same key are ignored.
        page.ClientScript.RegisterStartupScript(typeof(Helper), "result", AlertScript(msg, url), true);
    }

    /// <summary>
    /// 同 Result，异步回发(UpdatePanel)中也有效
    /// </summary>
    public static void ResultAjax(Page page, string msg, string url)
    {
        ScriptManager sm = ScriptManager.GetCurrent(page);
        // During an UpdatePanel postback, scripts registered on Page.ClientScript do not reach the
        // browser, so the ScriptManager overload is used instead.
        if (sm != null && sm.IsInAsyncPostBack)
        {
            ScriptManager.RegisterStartupScript(page, typeof(Helper), "result", AlertScript(msg, url), true);
        }
        else
        {
            Result(page, msg, url);
        }
    }

    private static string AlertScript(string msg, string url)
    {
        // JavaScriptStringEncode escapes quotes and line breaks, so msg and url stay inside their
        // single-quoted literals. The navigation comes after the alert because alert blocks until
        // it is dismissed.
        string js = "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');";
        if (!string.IsNullOrEmpty(url))
        {
            js += "location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';";
        }
        return js;
    }
    #endregion

    #region web.config
    public static string GetWebconfig(string key)
    {
        // Opens the site-root configuration on every call; a missing key yields "".
        KeyValueConfigurationElement setting = WebConfigurationManager.OpenWebConfiguration("~").AppSettings.Settings[key];
        return setting == null ? "" : setting.Value;
    }

    /// <summary>
    /// 写入 web.config 的 appSettings(经 Configuration.Save，Mono 下不会中断当前请求)
    /// </summary>
    public static void UpdateWebconfig(string key, string value)
    {
        Configuration config = WebConfigurationManager.OpenWebConfiguration("~");
        // Removing the key before adding it replaces any existing value, because Add on an
        // existing key appends to that value instead.
        config.AppSettings.Settings.Remove(key);
        config.AppSettings.Settings.Add(key, value);
        config.Save();
    }

    public static string GetCon()
    {
        return GetCon("connectionString");
    }

    public static string GetCon(string name)
    {
        // An unknown name makes ConnectionStrings[name] null, and this line then throws.
        return ConfigurationManager.ConnectionStrings[name].ConnectionString;
    }
    #endregion

    #region app_data 下的配置文件：<config><setting><键>值</键>…</setting></config>
    public static DataTable ReadConfigXml(string path)
    {
        DataSet ds = new DataSet();
        // ReadXml infers the schema: the setting element becomes Tables[0] and each child element
        // becomes a column, so every value is read as a string.
        ds.ReadXml(HttpContext.Current.Server.MapPath(path));
        return ds.Tables[0];
    }

    public static string ReadConfigValue(DataTable dt, string key)
    {
        // Only the first row is read. A key with no matching column returns null instead of
        // throwing.
        return dt.Columns.Contains(key) ? dt.Rows[0][key].ToString() : null;
    }

    public static void UpdateConfigValue(string path, DataTable dt, string[] keys, string[] values)
    {
        // keys and values are parallel arrays, and the table needs at least one row. Missing
        // columns are added so that new settings can be stored, and the whole DataSet is then
        // written back to the file.
        for (int i = 0; i < keys.Length; i++)
        {
            if (!dt.Columns.Contains(keys[i]))
            {
                dt.Columns.Add(keys[i]);
            }
            dt.Rows[0][keys[i]] = values[i];
        }
        dt.DataSet.WriteXml(HttpContext.Current.Server.MapPath(path));
    }
    #endregion

    #region 缓存
    /// <summary>
    /// 取缓存的 DataSet，没有时执行 sql 并缓存
    /// </summary>
    public static object GetCache(string key, string sql)
    {
        // Entries are inserted with no expiry, so they remain until Refresh removes them or the
        // cache evicts them.
        object o = HttpRuntime.Cache[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            HttpRuntime.Cache.Insert(key, o);
        }
        return o;
    }

    /// <summary>
    /// 清除以 prefix 开头的缓存
    /// </summary>
    public static void Refresh(string prefix)
    {
        // Keys are collected before any removal, so the cache is not changed while it is being
        // enumerated. An empty prefix matches every key and clears the whole cache.
        List<string> keys = new List<string>();
        foreach (DictionaryEntry de in HttpRuntime.Cache)
        {
            if (de.Key.ToString().StartsWith(prefix))
            {
                keys.Add(de.Key.ToString());
            }
        }
        keys.ForEach(k => HttpRuntime.Cache.Remove(k));
    }
    #endregion

    public static string GetFullUrl(string url)
    {
        return ProductHelper2.GetFullUrl(url);
    }

    /// <summary>
    /// "1,2,,3;" => "1,2,3"
    /// </summary>
    public static string FormatIds(string ids)
    {
        // Example: " 4 ; ,5" splits into " 4 ", " " and "5"; trimming leaves "4", "" and "5", and
        // the empty piece is dropped, giving "4,5".
        return string.Join(",", ids.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x != ""));
    }

    public static void PagedList(SiteUtils.CollectionPager pager, Repeater rpt, DataSet ds)
    {
        // The pager reads DataSource and BindToControl inside DataBind, so both must be set first.
        pager.DataSource = ds.Tables[0].DefaultView;
        pager.BindToControl = rpt;
        pager.DataBind();
    }

    public static bool IsUseAd
    {
        // Only the value "1" turns AD login on; a missing key reads as "" and so as off.
        get { return GetWebconfig("isusead") == "1"; }
    }

    #region 邮件 ~/app_data/email.xml
    public static bool IsSendmail
    {
        // Reads email.xml on every access; a missing issendmail column gives null and therefore
        // false.
        get { return ReadConfigValue(ReadConfigXml(VarHelper.Emailpath), "issendmail") == "1"; }
    }

    /// <summary>
    /// 发送 html 邮件，to 可为逗号分隔的多个地址
    /// </summary>
    public static void Sendmail(string to, string subject, string body)
    {
        DataTable dt = ReadConfigXml(VarHelper.Emailpath);
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress(ReadConfigValue(dt, "from"));
        // Addresses may be separated by commas or semicolons, and empty pieces are skipped. If no
        // address is left, the method returns before contacting the server.
        foreach (string address in to.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            mail.To.Add(address.Trim());
        }
        if (mail.To.Count == 0)
        {
            return;
        }
        mail.Subject = subject;
        mail.Body = body;
        mail.IsBodyHtml = true;
        mail.SubjectEncoding = mail.BodyEncoding = Encoding.UTF8;
        // int.Parse throws if the port setting is missing or not numeric.
        using (SmtpClient smtp = new SmtpClient(ReadConfigValue(dt, "host"), int.Parse(ReadConfigValue(dt, "port"))))
        {
            smtp.EnableSsl = ReadConfigValue(dt, "enablessl") == "1";
            // Appending "" turns a missing user column into "", so credentials are attached only
            // when a user name is configured.
            if (ReadConfigValue(dt, "user") + "" != "")
            {
                smtp.Credentials = new NetworkCredential(ReadConfigValue(dt, "user"), ReadConfigValue(dt, "password"));
            }
            smtp.Send(mail);
        }
    }
    #endregion
}
