/*
 * Checks Active Directory credentials and lists directory users for the web application. Both
 * public methods first bind with the service account that AdInfo.GetAdConfig returns for a domain.
 * LoginByAccount then finds the user's entry by sAMAccountName and binds again as that entry with
 * the supplied password. SearchAdUsers pages through every person object and copies selected
 * attributes into ADUserInfo objects. GetValue turns missing attributes into empty strings, and
 * EscapeFilterValue is applied to user input before it enters a search filter.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Text;
using System.Web;

/// <summary>
/// AD 登录验证和用户搜索，连接参数见 ~/app_data/ad.xml（AdInfo.GetAdConfig）
/// </summary>
public class ADHelper
{
    /// <summary>
    /// 用AD帐号登录：先以ad.xml中的帐号搜索该用户，再以该用户的DN和密码绑定
    /// </summary>
    /// <param name="username">用户名，可写成 域名\用户名，否则用ad.xml中的第一个域</param>
    /// <param name="password">密码</param>
    /// <returns></returns>
    public static bool LoginByAccount(string username, string password)
    {
        //空密码的简单绑定是匿名绑定，一定会成功，所以先排除
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
        {
            return false;
        }

        string domain = "";
        string loginName = username;
        if (username.Contains("\\"))
        {
            domain = username.Split('\\')[0];
            loginName = username.Substring(username.IndexOf('\\') + 1);
        }
        else
        {
            // The file at VarHelper.Adpath is read as plain text, and the second ';'-separated
            // field of its first non-blank line is the default domain. A line without ';' throws
            // here, outside the try, so the caller gets the exception instead of false.
            foreach (string line in File.ReadAllLines(HttpContext.Current.Server.MapPath(VarHelper.Adpath)))
            {
                if (line.Trim() != "")
                {
                    domain = line.Split(';')[1].Trim();
                    break;
                }
            }
        }

        // Any failure in the service-account bind, the search or the user bind is caught and
        // returned as false, so a configuration problem looks the same as wrong credentials.
        try
        {
            DirectorySearcher searcher = new DirectorySearcher(GetRootDe(domain));
            // objectCategory=person together with objectClass=user limits matches to user
            // accounts. The name is escaped so that characters such as * match literally and
            // cannot widen the search.
            searcher.Filter = "(&(objectClass=user)(objectCategory=person)(sAMAccountName=" + EscapeFilterValue(loginName) + "))";
            searcher.SearchScope = SearchScope.Subtree;
            SearchResult r = searcher.FindOne();
            if (r == null)
            {
                return false;
            }

            // Binds as the found account: r.Path addresses its entry, its distinguishedName is the
            // bind name, and AuthenticationTypes.None makes this a simple LDAP bind with the given
            // password.
            DirectoryEntry user = new DirectoryEntry(r.Path, GetValue(r, "distinguishedName"), password, AuthenticationTypes.None);
            string schema = user.SchemaClassName; //读取时才绑定，密码错误则抛出异常
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 搜索域中所有用户，排除displayname为空的
    /// </summary>
    /// <param name="adPath">搜索的LDAP路径，为空则搜索域的根</param>
    /// <param name="domain">域名</param>
    /// <returns></returns>
    public static List<ADUserInfo> SearchAdUsers(string adPath, string domain)
    {
        AdInfo info = AdInfo.GetAdConfig(domain);
        DirectoryEntry de = new DirectoryEntry(adPath == "" ? "LDAP://" + info.AdPath : adPath, info.Username, info.Password, AuthenticationTypes.Secure);

        DirectorySearcher searcher = new DirectorySearcher(de);
        // A nonzero PageSize turns on paged results, so the search can return more entries than
        // the server's per-query limit, fetched 500 at a time.
        searcher.PageSize = 500;
        searcher.Filter = "(&(objectClass=user)(objectCategory=person))";
        searcher.SearchScope = SearchScope.Subtree;

        List<ADUserInfo> list = new List<ADUserInfo>();
        foreach (SearchResult r in searcher.FindAll())
        {
            ADUserInfo user = new ADUserInfo();
            user.ADPath = r.Path;
            user.Username = GetValue(r, "sAMAccountName");
            user.DisplayName = GetValue(r, "displayName");
            user.Tel = GetValue(r, "telephoneNumber");
            user.Mobile = GetValue(r, "mobile");
            user.Email = GetValue(r, "mail");
            user.Office = GetValue(r, "physicalDeliveryOfficeName");
            user.Department = GetValue(r, "department");
            user.Company = GetValue(r, "company");
            user.Title = GetValue(r, "title");
            user.City = GetValue(r, "l");
            user.Fax = GetValue(r, "facsimileTelephoneNumber");

            // DisplayName is never null here, because GetValue returns "" for a missing attribute.
            // Accounts with no display name, or one of only whitespace, are therefore dropped.
            if (user.DisplayName.Trim() != "")
            {
                list.Add(user);
            }
        }
        // All needed values were copied into ADUserInfo objects above, so the root entry can be
        // closed before returning.
        de.Close();
        return list;
    }

    /// <summary>
    /// 获取对应域的根节点（以ad.xml中的帐号绑定）
    /// </summary>
    private static DirectoryEntry GetRootDe(string domain)
    {
        AdInfo info = AdInfo.GetAdConfig(domain);
        return new DirectoryEntry("LDAP://" + info.AdPath, info.Username, info.Password, AuthenticationTypes.Secure);
    }

    private static string GetValue(SearchResult r, string name)
    {
        // Only the first value of an attribute is returned, so multi-valued attributes lose the
        // rest; a missing attribute yields "" instead of null.
        return r.Properties.Contains(name) ? r.Properties[name][0].ToString() : "";
    }

    /// <summary>
    /// 转义LDAP过滤器中的特殊字符
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
        // Replaces each filter metacharacter with a backslash and its two-digit hex code, so
        // "a*(b)" becomes "a\2a\28b\29" and matches literally. All other characters pass through
        // unchanged.
        StringBuilder sb = new StringBuilder();
        foreach (char c in value)
        {
            switch (c)
            {
                case '\\':
                    sb.Append("\\5c");
                    break;
                case '*':
                    sb.Append("\\2a");
                    break;
                case '(':
                    sb.Append("\\28");
                    break;
                case ')':
                    sb.Append("\\29");
                    break;
                case '\0':
                    sb.Append("\\00");
                    break;
                default:
                    sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }
}
