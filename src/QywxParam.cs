/*
 * Reads the enterprise messaging settings from an XML file under app_data, and gets the
 * application's access token from the gettoken endpoint. The token is kept in the process-wide
 * HttpRuntime cache until shortly before it expires.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Script.Serialization;

/// <summary>
/// 企业微信参数（~/app_data/qywx_config.xml）和应用的access_token
/// </summary>
public class QywxParam
{
    /// <summary>
    /// GetAppAccessToken and DeleteToken share this cache key.
    /// </summary>
    private static string cacheName = "qywx_app_access_token";

    /// <summary>
    /// 接口地址，以/结尾
    /// </summary>
    public static string ApiUrl
    {
        get
        {
            string url = GetValue("ApiUrl");
            // Callers append endpoint paths directly, so an unset value falls back to the built-in
            // base address, which ends in "/".
            return url == "" ? "https://qyapi.weixin.qq.com/cgi-bin/" : url;
        }
    }

    public static string CorpID
    {
        get { return GetValue("CorpID"); }
    }

    public static string AgentId
    {
        get { return GetValue("AgentId"); }
    }

    public static string AppSecret
    {
        get { return GetValue("AppSecret"); }
    }

    private static string GetValue(string key)
    {
        // The file is read on every property access. Appending "" turns a null result into ""
        // before Trim, so a missing key gives "".
        return (Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/qywx_config.xml"), key) + "").Trim();
    }

    /// <summary>
    /// 获取应用的access_token（CorpID+AppSecret），缓存到过期前5分钟；失败返回""
    /// </summary>
    /// <returns></returns>
    public static string GetAppAccessToken()
    {
        string token = HttpRuntime.Cache[cacheName] as string;
        if (token == null)
        {
            WebClient wc = new WebClient();
            wc.Encoding = Encoding.UTF8;
            string json = wc.DownloadString(ApiUrl + "gettoken?corpid=" + HttpUtility.UrlEncode(CorpID) + "&corpsecret=" + HttpUtility.UrlEncode(AppSecret));
            Dictionary<string, object> res = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            if (!res.ContainsKey("access_token"))
            {
                // Error replies are not cached, so the next call asks again.
                return "";
            }
            token = res["access_token"].ToString();
            // This is an absolute expiry of expires_in minus 300 seconds. For example, 7200 gives
            // 6900 seconds.
            HttpRuntime.Cache.Insert(cacheName, token, null, DateTime.Now.AddSeconds(Convert.ToInt32(res["expires_in"]) - 300), Cache.NoSlidingExpiration);
        }
        return token;
    }

    /// <summary>
    /// 删除缓存的access_token（修改配置后调用）
    /// </summary>
    public static void DeleteToken()
    {
        // After a settings change, the next GetAppAccessToken call fetches a new token with the
        // new values.
        HttpRuntime.Cache.Remove(cacheName);
    }
}
