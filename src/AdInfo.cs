/*
 * Loads per-domain directory connection settings from a semicolon-separated text file and hands
 * them to the helpers that open DirectoryEntry objects. GetAdConfig rereads the file on every
 * call, so edits take effect at once, and GetDe builds a root entry with Domain\Username
 * credentials from the result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.DirectoryServices;


/// <summary>
/// AdInfo 的摘要说明
/// </summary>
public class AdInfo
{
    /// <summary>
    /// AD地址
    /// </summary>
    public string AdPath = "";
    /// <summary>
    /// 域名
    /// </summary>
    public string Domain = "";

    /// <summary>
    /// AD用户名
    /// </summary>
    public string Username = "";

    /// <summary>
    /// AD密码
    /// </summary>
    public string Password = "";

    /// <summary>
    /// 获取AD根目录
    /// </summary>
    /// <param name="domain">二级域名</param>
    /// <returns></returns>
    public static DirectoryEntry GetDe(string domain)
    {
        AdInfo info = GetAdConfig(domain);
        return new DirectoryEntry("LDAP://" + info.AdPath, info.Domain+"\\"+info.Username, info.Password, AuthenticationTypes.Secure);
    }


    public static AdInfo GetAdConfig(string domain)
    {

        string domainName = "";

        if (domain.Contains("\\"))
        {
            domainName = domain.Split('\\')[0];
        }
        else
        {
            domainName = domain;
        }

        domainName = domainName.ToLower().Trim();

        string[] lines = File.ReadAllLines(HttpContext.Current.Server.MapPath("~/app_data/ad.xml"));

        AdInfo info = new AdInfo();
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line != "")
            {
                // Each non-empty line is path;domain;username;password. The first line whose
                // second field matches, ignoring case and spaces, wins.
                string[] fields = line.Split(';');
                if (fields[1].Trim().ToLower() == domainName)
                {
                    info.AdPath = fields[0].Trim();
                    info.Domain = fields[1].Trim();
                    info.Username = fields[2].Trim();
                    info.Password = fields[3].Trim();
                    return info;
                }
            }
        }

        // When no line matches, the result is an AdInfo whose fields keep their empty defaults,
        // not null.
        return info;
    }

}
