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
        DirectoryEntry de = new DirectoryEntry("LDAP://" + info.AdPath, info.Domain+"\\"+info.Username, info.Password, AuthenticationTypes.Secure);
        return de;
    }


    public static AdInfo GetAdConfig(string domain)
    {

        string tjDomain = "";

        if (domain.Contains("\\"))
        {
            tjDomain = domain.Split('\\')[0];
        }
        else
        {
            tjDomain = domain;
        }

        tjDomain = tjDomain.ToLower().Trim();

        string[] strs = File.ReadAllLines(HttpContext.Current.Server.MapPath("~/app_data/ad.xml"));

        AdInfo info = new AdInfo();
        for (int i = 0; i < strs.Length; i++)
        {
            string str = strs[i];
            if (str != "")
            {
                string[] strList = str.Split(';');
                if (strList[1].Trim().ToLower() == tjDomain)
                {
                    info.AdPath = strList[0].Trim();
                    info.Domain = strList[1].Trim();
                    info.Username = strList[2].Trim();
                    info.Password = strList[3].Trim();
                    return info;
                }
            }
        }

        return info;
    }

}
