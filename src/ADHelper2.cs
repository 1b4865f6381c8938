/*
 * Wraps System.DirectoryServices calls on a configured domain for a web admin front end. Every
 * operation first resolves the domain's connection settings through AdInfo.GetAdConfig and binds
 * to the domain root with getRootDe. It then finds users, groups or OUs with a DirectorySearcher
 * whose filter values pass through EscapeFilterValue. Read paths turn search results into string
 * DataTables or lists, and some are held in the ASP.NET cache for five minutes. Write paths load a
 * user with GetUserEntryByName, change attributes and call CommitChanges, several of them inside
 * an IdentityImpersonation scope built from the same configured account. AdUserInfo2 carries the
 * extra fields CreateNewUser writes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
using System.Web;

/// <summary>
/// ADHelper 的摘要说明
/// </summary>
public class ADHelper2
{
    //默认情况下 Administrators;Administrator;Admin;Domain Admins;Domain Admins;Users;屏弊删除
    public  static string protectedAccount = "Administrators;Administrator;Admin;Domain Admins;Domain Admins;Users;";

  
    
    /// <summary>
    /// 是否允许在AD中删除
    /// </summary>
    public static bool canDeleteAdUser
    {
        get { return R.canDeleteAdUser; }
    }


    /// <summary>
    /// 是否允许在AD中编辑，如果为否，则编辑代码也不会运行
    /// </summary>
    public static bool canEditAdUser
    {
        get { return R.canEditAdUser; }
    }

    /// <summary>
    /// 获取对应域的根节点
    /// </summary>
    /// <param name="domain">域名</param>
    /// <returns></returns>
    public static DirectoryEntry getRootDe(string domain)
    {
        // The settings are looked up again on every call; nothing is cached between calls.
        AdInfo c = AdInfo.GetAdConfig(domain);

        // Binds with the configured username as given, without the Domain prefix that getGeByPath
        // and AdInfo.GetDe add. The constructor does not contact the server, so bad settings only
        // surface at the first search or property read.
        DirectoryEntry entry = new DirectoryEntry("LDAP://" + c.AdPath, c.Username, c.Password, AuthenticationTypes.Secure);
        return entry;
    }

    public static DirectoryEntry getGeByPath(string ldadPath,string domain)
    {
        AdInfo info = AdInfo.GetAdConfig(domain);

        // Takes a full ADsPath, such as a tree node's Value, and binds it with Domain\Username
        // credentials from the same configuration.
        DirectoryEntry de = new DirectoryEntry(ldadPath, info.Domain + "\\" + info.Username, info.Password, AuthenticationTypes.Secure);

        return de;
    }
    /// <summary>
    /// 加载Ad树到Treeview控件
    /// </summary>
    /// <param name="TreeView1">要添加的树控件</param>
    /// <param name="domain">要加载的域名</param>
    public static void InitAdTree(TreeView TreeView1, string domain)
    {
        // The configuration is read here for the root node's text, and getRootDe reads it again,
        // keyed by the stored Domain name.
        AdInfo info = AdInfo.GetAdConfig(domain);
        DirectoryEntry de = getRootDe(info.Domain);

        TreeNode rootNode = new TreeNode(info.AdPath);
        rootNode.Value = "LDAP://" + rootNode.Text;//被展开事件用
        // Value keeps the raw LDAP path for the expand handler, while the link passes the same
        // string URL-encoded as root= to ad_user_list.aspx in the _right frame.
        rootNode.NavigateUrl = "ad_user_list.aspx?root=" + HttpContext.Current.Server.UrlEncode(rootNode.Value);
        rootNode.Target = "_right";
        TreeView1.Nodes.Add(rootNode);

        // The whole container tree is walked eagerly and recursively before the page renders, so
        // load time grows with the number of containers.
        AddNodes(de, rootNode);
    }

    /// <summary>
    /// 添加子树
    /// </summary>
    /// <param name="entry">父目录</param>
    /// <param name="node">父节点</param>
    public static void AddNodes(DirectoryEntry entry, TreeNode node)
    {
        // Only entries of these schema classes become nodes. Users, groups and computers are
        // skipped, while their containers are still walked.
        string[] types = new string[]{"domainDNS", "builtinDomain", "organizationalUnit", "container"};

        List<string> typeList = new List<string>();
        typeList.AddRange(types);



        foreach (DirectoryEntry ade in entry.Children)
        {
            string aa = ade.SchemaClassName;
            if (typeList.Contains(ade.SchemaClassName))
            {
                // Drops the first three characters of the relative name. For example, "OU=Finance"
                // becomes "Finance" and "CN=Users" becomes "Users".
                string groupName = ade.Name.Remove(0, 3);

                // Containers named System or Program Data, compared in lower case, are left out
                // together with everything beneath them, because recursion only happens inside
                // this branch.
                if (groupName.ToLower()!="system" && groupName.ToLower()!="program data")
                {
                    TreeNode gnode = new TreeNode(groupName);
                    gnode.NavigateUrl = "ad_user_list.aspx?adpath=" +HttpContext.Current.Server.UrlEncode( ade.Path);
                    gnode.Target = "_right";
                    // Child nodes store the entry's full ADsPath both as Value and, URL-encoded,
                    // as adpath= in the link. GetAllAdUser later receives that path back.
                    gnode.Value = ade.Path;
                    node.ChildNodes.Add(gnode);


                    // Depth-first: a container's whole subtree is added before its next sibling.
                    AddNodes(ade, gnode);
                }

            }
        }
    }


    /// <summary>
    /// 搜索ad组
    /// </summary>
    /// <param name="domain">域名</param>
    /// <returns></returns>
    public static DataTable GetGroup(string domain)
    {
        // The cache key uses the domain argument exactly as given, so "CORP" and "corp" get
        // separate entries even though GetAdConfig treats them alike.
        string cacheName = "Ad_Group_" + domain;
        DataTable dt = HttpContext.Current.Cache[cacheName] as DataTable;
        if (dt == null)
        {
            DirectoryEntry de = getRootDe(domain);

            DirectorySearcher ds = new DirectorySearcher(de);
            ds.Filter = "(&(objectClass=group))";
            ds.SearchScope = SearchScope.Subtree;

            SearchResultCollection results = ds.FindAll();
            dt = FillGroupTableWithAd(results);
            // The expiry is absolute, so groups created or changed through this class only show up
            // once the cached table expires.
            HttpContext.Current.Cache.Insert(cacheName, dt, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration); //缓存5分钟
        }
        return dt;
    }

    public static DirectoryEntry GetGroupEntryByName(string groupName, string domain)
    {
        DirectoryEntry de = getRootDe(domain);
        DirectorySearcher deSearch = new DirectorySearcher(de);
        // Matches on samAccountName only. FindOne returns null when nothing matches, so r.Path
        // then throws, and the catch turns that, or any bind or search failure, into a null
        // return.
        deSearch.Filter = "(&(objectClass=group)(samAccountName=" + EscapeFilterValue(groupName) + "))";
        deSearch.SearchScope = SearchScope.Subtree;
        try
        {
            // The returned entry is opened from the result path alone, without the configured
            // credentials.
            SearchResult r = deSearch.FindOne();
            de = new DirectoryEntry(r.Path);
            return de;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 获取AD组成员
    /// </summary>
    /// <param name="groupName"></param>
    /// <returns></returns>
    public static ArrayList GetGroupMember(string groupName, string domain)
    {
        DirectoryEntry de = GetGroupEntryByName(groupName, domain);
        // The member values are distinguished names. The loop below keeps only the value of each
        // one's first component.
        ArrayList ar = GetProperties(de, "member");
        ArrayList robj = new ArrayList();
        for (int i = 0; i < ar.Count; i++)
        {
            string x = ar[i].ToString();

            // For example, with "CN=Sales,OU=Groups,DC=corp", IndexOf(",") is 8, so Substring(3,
            // 5) gives "Sales". This relies on a two-letter prefix and at least one comma.
            robj.Add(x.Substring(3, x.IndexOf(",") - 3));
        }


        return robj;
    }
    public static ArrayList GetUserGroup(string samAccountName, string domain)
    {
        DirectoryEntry de = GetUserEntryByName(samAccountName, domain);
        // memberOf lists direct groups only. The primary group and nested memberships are not
        // included, and names are trimmed to their first component as in GetGroupMember.
        ArrayList ar = GetProperties(de, "memberof");
        ArrayList robj = new ArrayList();
        for (int i = 0; i < ar.Count; i++)
        {
            string x = ar[i].ToString();

            robj.Add(x.Substring(3, x.IndexOf(",") - 3));
        }

        return robj;
    }

    public static void AddUserToGroup(string loginName, string groupName, string domain)
    {
        DirectoryEntry group = GetGroupEntryByName(groupName, domain);
        DirectoryEntry user = GetUserEntryByName(loginName, domain);

        // The user's distinguishedName is appended to the group's member values and saved with a
        // single CommitChanges on the group. Both lookups run first.
        group.Properties["member"].Add(user.Properties["distinguishedName"].Value);
        
        group.CommitChanges();
        group.Close();
        user.Close();
    }

    public static void RemoveUserFromGroup(string loginName, string groupName, string domain)
    {
        DirectoryEntry group = GetGroupEntryByName(groupName, domain);
        DirectoryEntry user = GetUserEntryByName(loginName, domain);

        // Removes that same DN value from member. The change is written by the group's
        // CommitChanges on the next line.
        group.Properties["member"].Remove(user.Properties["distinguishedName"].Value);
        group.CommitChanges();
        group.Close();
        user.Close();
    }

    /// <summary>
    /// 获取域uo
    /// </summary>
    /// <param name="domain">域名</param>
    /// <returns></returns>
    public static ArrayList GetOu(string domain)
    {
        // Cached per domain argument for five minutes, like GetGroup. de.Close only runs on the
        // uncached path that opened it.
        string cacheName = "Ad_Ou_" + domain;
        ArrayList alReturn = HttpContext.Current.Cache[cacheName] as ArrayList;
        if (alReturn == null)
        {
            alReturn = new ArrayList();

            DirectoryEntry de = getRootDe(domain);
            DirectorySearcher ds = new DirectorySearcher(de);
            ds.Filter = "(&(objectClass=organizationalUnit))";
            ds.SearchScope = SearchScope.Subtree;

            SearchResultCollection results = ds.FindAll();
            foreach (SearchResult result in results)
            {
                AdItem item = new AdItem();
                // Each item keeps the first name value and the ADsPath of an OU found anywhere
                // under the root.
                item.Name = result.Properties["name"][0].ToString();
                item.AdPath = result.Path;
                alReturn.Add(item);
            }
            de.Close();
            HttpContext.Current.Cache.Insert(cacheName, alReturn, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration); //缓存5分钟
        }
        return alReturn;
    }


    public static DirectoryEntry GetOuEntryByName(string ouName, string domain)
    {
        DirectoryEntry de = getRootDe(domain);
        DirectorySearcher deSearch = new DirectorySearcher(de);
        // The name attribute need not be unique across OUs, so when several match, FindOne returns
        // just one of them.
        deSearch.Filter = "(&(objectClass=organizationalUnit)(name=" + EscapeFilterValue(ouName) + "))";
        deSearch.SearchScope = SearchScope.Subtree;
        try
        {
            SearchResult r = deSearch.FindOne();
            de = new DirectoryEntry(r.Path);
            return de;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 把searchResult转为DataTable
    /// </summary>
    /// <param name="results"></param>
    /// <returns></returns>
    public static DataTable FillUserTableWithAd(SearchResultCollection results)
    {
        // Each attribute's index is the index of the column it fills in CreateUsersDataTable,
        // which appends ID last. For example, index 20, userAccountControl, lands in column 20,
        // Status. A new column needs its attribute at the same position here.
        string[] properties = new string[] { "Path" ,"IsLock","Name", "sn","givenName","DisplayName", "SamAccountName", "Initials",
                                                 "description","physicalDeliveryOfficeName","telephoneNumber","mail",
                                                 "wWWHomePage","homePhone","mobile","facsimileTelephoneNumber","ipPhone","company","department","Title","userAccountControl",
                                                 "LogonCount","whenChanged","distinguishedName","PwdLastSet","l"
    };

        DataTable dt = CreateUsersDataTable();

        string islock = "false";
        foreach (SearchResult result in results)
        {
            // IsAccountLocked is read through a DirectoryEntry opened for each result, which costs
            // an extra directory call per row. Its text, "True" or "False", feeds both the IsLock
            // column and GetStatus.
            islock = result.GetDirectoryEntry().InvokeGet("IsAccountLocked").ToString();
            DataRow dr = dt.NewRow();
            dr[0] = result.Path;
            dr[1] = islock.ToString();
            for (int i = 2; i < properties.Length; i++)
            {
                // A missing attribute makes the [0] indexer throw. A failed parse or GetStatus
                // conversion also throws, and all of these are caught below.
                try
                {
                    if (properties[i] == "userAccountControl")
                    {
                        // The raw flags value is replaced by GetStatus's label, so the Status
                        // column never holds the number itself.
                        dr[i] = GetStatus(islock, int.Parse(result.Properties[properties[i]][0].ToString()));
                    }
                    else
                    {
                        dr[i] = result.Properties[properties[i]][0];
                    }
                }
                catch
                {
                    // A failed cell is set to an empty string rather than left DBNull, so user
                    // rows never contain nulls in these columns.
                    dr[i] = "";
                }
            }

            //排除掉displayname为空的
            if (dr["displayname"].ToString().Trim() != "")
            {
                // The check reads "displayname" in lower case, which still finds the DisplayName
                // column because DataTable column lookup falls back to a case-insensitive match.
                dt.Rows.Add(dr);
            }


        }
        return dt;
    }
    public static DataTable CreateUsersDataTable()
    {
        // Order matters: FillUserTableWithAd writes by position, and ID is filtered out of this
        // loop so every string column keeps its index from 0 to 25.
        string[] strColumns ={"ADPath","IsLock", "ID", "CommonName","FirstName", "LastName","DisplayName", "LoginName", "Initials",
                                  "Description", "Office", "Tel", "Mail","Homepage","HomePhone", "Mobile", "Fax","ipPhone", "Company", "Dept",
                                  "Title", "Status","LogonCount", "LastChangedDate", "DN","PwdLastSet","City"};

        DataTable dt = new DataTable("adusers");
        DataColumn dc;

        for (int i = 0; i < strColumns.Length; i++)
        {
            //模拟添加一个自动增加
            if (strColumns[i] != "ID")
            {
                dc = new DataColumn();
                dc.DataType = System.Type.GetType("System.String");
                dc.ColumnName = strColumns[i];
                dc.AutoIncrement = false;
                dc.Caption = strColumns[i];
                dc.ReadOnly = false;
                dc.Unique = false;

                dt.Columns.Add(dc);
            }
        }

        dc = new DataColumn();
        dc.DataType = System.Type.GetType("System.Int32");
        dc.ColumnName = "ID";
        // ID becomes column 26, an Int32 key that AutoIncrement numbers from 0 in steps of 1, the
        // DataColumn defaults, as rows are added.
        dc.AutoIncrement = true;
        dc.Caption = "ID";
        dc.ReadOnly = true;
        dc.Unique = true;

        // Add the Column to the DataColumnCollection.
        dt.Columns.Add(dc);

        // Make the ID column the primary key column.
        DataColumn[] PrimaryKeyColumns = new DataColumn[1];
        PrimaryKeyColumns[0] = dt.Columns["ID"];
        dt.PrimaryKey = PrimaryKeyColumns;

        return dt;
    }

    public static DataTable FillGroupTableWithAd(SearchResultCollection results)
    {
        // Same positional scheme as the user table: properties[i] fills column i of
        // CreateGroupsDataTable. For example, index 3, GroupType, goes to the GroupType column.
        string[] properties = new string[]{"Path", "Name", "SamAccountName", "GroupType","Mail"
                                                 ,"Description"
        };

        DataTable dt = CreateGroupsDataTable();

        foreach (SearchResult result in results)
        {
            DataRow dr = dt.NewRow();
            dr[0] = result.Path;
            // Unlike the user table, the catch below is empty, so a missing attribute leaves its
            // cell DBNull instead of an empty string.
            for (int i = 1; i < properties.Length; i++)
            {
                try
                {
                    if (properties[i] == "GroupType")
                    {
                        dr[i] = FormatGroupType(result.Properties[properties[i]][0].ToString());
                    }
                    else
                    {
                        dr[i] = result.Properties[properties[i]][0];
                    }
                }
                catch { }
            }

            dt.Rows.Add(dr);
        }
        return dt;
    }

    public static DataTable CreateGroupsDataTable()
    {
        // Six string columns with no key, in the order FillGroupTableWithAd writes them by index.
        string[] strColumns ={ "ADPath", "Name", "SamAccountName","GroupType"
                                  ,"Mail","Description"};

        DataTable dt = new DataTable("adgroups");
        DataColumn dc;

        for (int i = 0; i < strColumns.Length; i++)
        {
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = strColumns[i];
            dc.AutoIncrement = false;
            dc.Caption = strColumns[i];
            dc.ReadOnly = false;
            dc.Unique = false;

            dt.Columns.Add(dc);
        }
        return dt;
    }

    public static string FormatGroupType(string groupID)
    {
        string strReturn = "";
        // The groupType value is compared as its decimal text, so only these six exact strings get
        // a scope and kind label. Any other value, including an empty string, falls to "Builtin".
        switch (groupID)
        { 
            case "2":
                strReturn = "Global, Distribution";
                break;
            case "4":
                strReturn = "Domain, Distribution";
                break;
            case "8":
                strReturn = "Universal, Distribution";
                break;
            case "-2147483640":
                strReturn = "Universal, Security";
                break;
            case "-2147483646":
                strReturn = "Global, Security";
                break;
            case "-2147483644":
                strReturn = "Domain, Security";
                break;
            default:
                strReturn = "Builtin";
                break;
        }
        return strReturn;
    }

    /// <summary>
    /// 登陆是指定是否属于 管理员组
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="password"></param>
    /// <returns>0允许 否则返回理由</returns>
    public static string Login(string loginName, string password,string domain)
    {
        // Returns "0" only when the credentials bind and the user is in Administrators or Domain
        // Admins. Every other outcome returns a message, so callers must compare the result with
        // "0".
        if (string.IsNullOrEmpty(loginName) || string.IsNullOrEmpty(password))
        {
            return "用户名或则密码不正确";
        }

        AdInfo info = AdInfo.GetAdConfig(domain);
        // Binds as Domain\loginName with the supplied password. No server contact happens until a
        // property is read.
        DirectoryEntry entry = new DirectoryEntry("LDAP://" + info.AdPath, info.Domain + "\\" + loginName, password, AuthenticationTypes.Secure);

        if (entry != null)
        {
            try
            {
                // Reading SchemaClassName forces the bind, so wrong credentials throw here and are
                // mapped to the failure message.
                string schema = entry.SchemaClassName;


            }
            catch
            {
                return "用户名或则密码不正确";
            }

            // Membership is then read through GetUserGroup with the configured account, not the
            // user's own bind. Only direct groups count, and names are compared trimmed and in
            // lower case.
            ArrayList al = GetUserGroup(loginName,domain);
                foreach (string s in al)
                {
                    if (s.ToLower().Trim() == "administrators" || s.ToLower().Trim() == "domain admins")
                    {
                        return "0";
                    }
                }
                return "您不再管理组,无法删除用户";
            
        }
        return "帐户部存在或则密码不正确";
    }


    public static DirectoryEntry GetUserEntryByName(string samAccountName, string domain)
    {
        DirectoryEntry de= getRootDe(domain);
        
        DirectorySearcher deSearch = new DirectorySearcher(de);
        // objectCategory=person together with objectClass=user keeps out computer accounts, which
        // also carry the user class.
        deSearch.Filter = "(&(objectCategory=person)(objectClass=user) (samAccountName=" + EscapeFilterValue(samAccountName) + "))";
        deSearch.SearchScope = SearchScope.Subtree;

        try
        {
            SearchResult r = deSearch.FindOne();
            // As with the group lookup, a missing user or any failure returns null, and the entry
            // is opened from its path without the configured credentials.
            de = new DirectoryEntry(r.Path);
            return de;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 根据samAccount搜索
    /// </summary>
    /// <param name="samAccountName"></param>
    /// <param name="domain"></param>
    /// <returns></returns>
    public static DataTable GetUser(string samAccountName, string domain)
    {
        DataTable dt = CreateUsersDataTable();

        DirectoryEntry de = getRootDe(domain);

        DirectorySearcher ds = new DirectorySearcher(de);
        // No SearchScope is set, so the searcher's default, Subtree, applies. The result is not
        // cached, unlike GetAllAdUser.
        ds.Filter = "(&(objectCategory=person)(objectClass=user) (samAccountName=" + EscapeFilterValue(samAccountName) + "))"; ;

        SearchResultCollection results = ds.FindAll();
        // The empty table made above is replaced by the one FillUserTableWithAd builds.
        dt = FillUserTableWithAd(results);

        return dt; 
    }

    /// <summary>
    /// 根据用户名返回用户实体，如果找到返回用户实体，没有返回null
    /// </summary>
    /// <param name="Name"></param>
    /// <returns></returns>
    public static DirectoryEntry GetUserEntryByCommonName(string Name, string domain)
    {
        DirectoryEntry de = getRootDe(domain);
        DirectorySearcher deSearch = new DirectorySearcher(de);
        // Matches CN rather than the login name. CreateNewUser calls this because new users are
        // named CN=loginName, so a clash on either attribute blocks creation.
        deSearch.Filter = "(&(objectCategory=person)(objectClass=user) (CN=" + EscapeFilterValue(Name) + "))";
        deSearch.SearchScope = SearchScope.Subtree;

        try
        {
            SearchResult r = deSearch.FindOne();
            de = new DirectoryEntry(r.Path);
            return de;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 获取指定路径的用户，如果为空则获取所有
    /// </summary>
    /// <param name="adpath"></param>
    /// <returns></returns>
    public static DataTable GetAllAdUser(string adpath, string domain)
    {
        adpath = adpath==null?"":adpath;// 如果adpath为null赋值""
        // The key joins domain and path. For example, "GetAllAdUser_corp_" is used for the whole
        // domain, so each tree node's user list is cached separately for five minutes.
        string cacheName = "GetAllAdUser_" + domain + "_" + adpath;
        DataTable dt = HttpContext.Current.Cache[cacheName] as DataTable;
        if (dt == null)
        {
            var de = new DirectoryEntry();
            if (adpath == "")
            {
                de = getRootDe(domain);
            }
            else
            {
                de = getGeByPath(adpath, domain);
            }


            DirectorySearcher ds = new DirectorySearcher();
            ds.SearchRoot = de;
            // A nonzero PageSize makes the search paged, fetching 500 results per round trip, so
            // the result is not capped at a single server page.
            ds.PageSize = 500;
            ds.Filter = "(&(objectClass=user)(objectCategory=person))";

            SearchResultCollection results = ds.FindAll();

            dt=FillUserTableWithAd(results);
            HttpContext.Current.Cache.Insert(cacheName, dt, null, DateTime.Now.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration); //缓存5分钟
        }

        return dt;
    }

    public long maxPwdAge(string loginname, string domain)
    {
        long maxPwdAge = 0;
        DirectoryEntry de = getRootDe(domain);
        DirectorySearcher ds = new DirectorySearcher(de);
        // Takes the first object under the root that has any maxPwdAge value. Unlike the other
        // members, this is an instance method.
        ds.Filter = "maxPwdAge=*";

        SearchResultCollection results = ds.FindAll();
        if (results.Count < 1)
        {
            //返回0
        }
        else
        {
            //extract the password expiration time, convert from Int64 to datetime, use current time as minuend  
            long lngValue = (long)results[0].Properties["maxPwdAge"][0];
            // The stored value is negative, so dividing by a negative constant gives a positive
            // result. For example, -36288000000000 / -864000000000 = 42.
            maxPwdAge = lngValue / -864000000000;
        }

        return maxPwdAge;
    }


    public static void DeleteUser(string loginName, string domain)
    {
        // The user is located before impersonation begins. The removal and commit then run between
        // BeginImpersonate and StopImpersonate, with StopImpersonate in finally so it runs even
        // when the removal throws.
        DirectoryEntry rootDe = getRootDe(domain);
        DirectoryEntry userEntry = GetUserEntryByName(loginName,domain);


        AdInfo info = AdInfo.GetAdConfig(domain);
        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // Setting Path retargets the root entry to the user's parent container, so the Remove
            // and CommitChanges act on that container.
            rootDe.Path = userEntry.Parent.Path;
            rootDe.Children.Remove(userEntry);

            rootDe.CommitChanges();
            rootDe.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }
    }
    /// <summary>
    /// 删除账户
    /// </summary>
    /// <param name="loginName"></param>
    public static void DeleteUser2(string loginName, string domain)
    {
        // The same removal as DeleteUser, but run under the current identity with no
        // impersonation.
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);
        DirectoryEntry rootDe = getRootDe(domain);

        rootDe.Path = userEntry.Parent.Path;
        rootDe.Children.Remove(userEntry);

        rootDe.CommitChanges();
        rootDe.Close();
    }

    /// <summary>
    /// 禁止账户
    /// </summary>
    /// <param name="loginName"></param>
    public static void DisableUser(string loginName, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName,domain);

        AdInfo info = AdInfo.GetAdConfig(domain);
        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // ORing in ADS_UF_ACCOUNTDISABLE sets only that bit and keeps the other flags.
            // Disabling an account that is already disabled writes back the same value.
            int ctlValue = int.Parse(userEntry.Properties["userAccountControl"].Value.ToString());
            userEntry.Properties["userAccountControl"].Value = ctlValue |
               Convert.ToInt32(ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE);

            userEntry.CommitChanges();
            userEntry.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }
    }

    /// <summary>
    /// 禁止账户
    /// </summary>
    /// <param name="loginName"></param>
    public static void DisableUser2(string loginName, string domain)
    {
        // Same bit change as DisableUser, but without impersonation.
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);

        int ctlValue = int.Parse(userEntry.Properties["userAccountControl"].Value.ToString());
        userEntry.Properties["userAccountControl"].Value = ctlValue |
           Convert.ToInt32(ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE);

        userEntry.CommitChanges();
        userEntry.Close();
    }

    /// <summary>
    /// 启用账户
    /// </summary>
    /// <param name="loginName"></param>
    public static void EnableUser(string loginName, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName,domain);

        AdInfo info = AdInfo.GetAdConfig(domain);
        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // ANDing with the complement clears only the disable bit. Every other flag is kept,
            // and an account that is already enabled is left unchanged.
            int ctlValue = int.Parse(userEntry.Properties["userAccountControl"].Value.ToString());
            userEntry.Properties["userAccountControl"].Value =
              ctlValue & ~Convert.ToInt32(ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE);


            userEntry.CommitChanges();
            userEntry.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }
    }
    /// <summary>
    /// 启用账户
    /// </summary>
    /// <param name="loginName"></param>
    public static void EnableUser2(string loginName, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);

        // Same as EnableUser, but without impersonation.
        int ctlValue = int.Parse(userEntry.Properties["userAccountControl"].Value.ToString());
        userEntry.Properties["userAccountControl"].Value =
          ctlValue & ~Convert.ToInt32(ADS_USER_FLAG_ENUM.ADS_UF_ACCOUNTDISABLE);

        userEntry.CommitChanges();
        userEntry.Close();
    }


    /// <summary>
    /// 改变密码
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="newPassword"></param>
    public static void ChangePwd(string loginName, string newPassword, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);
        AdInfo info = AdInfo.GetAdConfig(domain);

        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // SetPassword is an ADSI method called through Invoke. It resets the password without
            // needing the old one.
            userEntry.Invoke("SetPassword", new object[] { newPassword });
            userEntry.CommitChanges();
            userEntry.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }
    }
    public static void ChangePwd2(string loginName, string newPassword,string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);
        // The same reset as ChangePwd, but under the current identity and closed without
        // CommitChanges.
        userEntry.Invoke("SetPassword", new object[] { newPassword });
        userEntry.Close();
    }

    /// <summary>
    /// 改变部门
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="dept"></param>
    public static void changeDept(string loginName, string dept,string domain)
    {
        // One-property wrapper over ChangeProperty. An empty dept clears the department attribute
        // through SetProperty.
        string[] propName = { "department" };
        string[] propValue = { dept };
        ChangeProperty(loginName, propName, propValue, domain);
    }


    /// <summary>
    /// 改变办公室
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="office"></param>
    public static void changeOffice(string loginName, string office,string domain)
    {
        // Same pattern for the office attribute. An empty value removes it.
        string[] propName = { "physicalDeliveryOfficeName" };
        string[] propValue = { office };
        ChangeProperty(loginName, propName, propValue, domain);
    }

    /// <summary>
    /// 更新AD用户信息
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void UpdateUserInfo(string loginName,string[] key, string[] value, string domain)
    {
        // key and value are paired by index, so value needs at least as many entries as key.
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);
        int length=key.Length;
        
        for (int i = 0; i < length; i++)
        {
            // Keys are trimmed and lower-cased before mapping. For example, " Tel " becomes "tel",
            // which maps to telephoneNumber. Keys with no mapping are used as the lower-cased
            // text.
            string pName = key[i].ToLower().Trim();
            switch (pName)
            {
                case "loginname":
                    pName="SamAccountName";
                    break;
                case "tel":
                    pName="telephoneNumber";
                    break;
                case "email":
                    pName="mail";
                    break;
                case"homepage":
                    pName="wWWHomePage";
                    break;
                case "office":
                    pName="physicalDeliveryOfficeName";
                    break;
                case "dept":
                    pName = "department";
                    break;
                case "city":
                    pName = "l";
                    break;
                case "fax":
                    pName = "facsimileTelephoneNumber";
                    break;
            }


            // A loginname key, or a raw samaccountname key, is never written, so this method
            // cannot rename the login.
            if (pName.ToLower() != "samaccountname")
            {
                SetProperty(userEntry, pName, value[i]);
            }
        }

        // All changes go out in a single commit, without the impersonation that ChangeProperty
        // uses.
        userEntry.CommitChanges();
        userEntry.Close();
    }

    /// <summary>
    /// 创建AD用户
    /// </summary>
    /// <returns>如果创建成功.返回0,否则返回相关信息</returns>
    public  static string  CreateNewUser(AdUserInfo2 userInfo, string domain)
    {
        string adPath = userInfo.ADPath;
        string loginName = userInfo.Username;
        string loginPwd = userInfo.Password;



        // Refuses to create the user when the login name already exists as a samAccountName,
        // returning a message instead of throwing.
        DirectoryEntry ou = GetUserEntryByName(loginName, domain);
        if (ou != null)
        {
            return "登陆名已经存在";
        }

        // Also refuses when a CN equal to the login name exists, since the new entry will be named
        // CN=loginName.
        DirectoryEntry cn = GetUserEntryByCommonName(loginName, domain);
        if (cn != null)
        {
            return "登陆名已经存在";
        }

        AdInfo info = AdInfo.GetAdConfig(domain);
        // The container path comes straight from userInfo.ADPath and is bound with the username
        // but no Domain prefix, as in getRootDe.
        DirectoryEntry directoryEntry = new DirectoryEntry(adPath, info.Username, info.Password, AuthenticationTypes.Secure);
        // Nothing is written to the directory until CommitChanges further down.
        DirectoryEntry userEntry = directoryEntry.Children.Add("CN=" + loginName, "user");
        userEntry.Properties["sAMAccountName"].Value = loginName;

        // An empty DisplayName falls back to the login name, which keeps the new user visible in
        // FillUserTableWithAd, since that method drops rows with a blank display name.
        userEntry.Properties["DisplayName"].Value = (userInfo.DisplayName == "" ? loginName : userInfo.DisplayName);
        SetProperty(userEntry, "telephoneNumber", userInfo.Tel);
        SetProperty(userEntry, "Mobile", userInfo.Mobile);
        SetProperty(userEntry, "Mail", userInfo.Email);
        SetProperty(userEntry, "wWWHomePage", userInfo.Homepage);
        SetProperty(userEntry, "physicalDeliveryOfficeName", userInfo.Office);
        SetProperty(userEntry, "Department", userInfo.Department);
        SetProperty(userEntry, "company", userInfo.Company);
        SetProperty(userEntry, "Title", userInfo.Title);
        SetProperty(userEntry, "userPrincipalName", userInfo.Username + "@" + domain);
        SetProperty(userEntry, "l", userInfo.City);
        SetProperty(userEntry, "ipPhone", userInfo.ipPhone);
        SetProperty(userEntry, "facsimileTelephoneNumber", userInfo.Fax);//传真

        // The entry must be committed first, because ChangePwd and EnableUser each find the user
        // again through a fresh search by login name.
        userEntry.CommitChanges();
        userEntry.Close();

        ChangePwd(loginName, userInfo.Password,domain);
        EnableUser(loginName, domain);

        // Returns "0" on success. Directory failures in the steps above throw, since none of them
        // are caught here.
        return "0";
    }


    /// <summary>
    /// 移到新Ou
    /// </summary>
    /// <param name="loginName"></param>
    /// <param name="newPath"></param>
    public static void moveOu(string loginName, string newPath, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);

        // The destination is opened from newPath without credentials, while the move itself runs
        // under impersonation.
        DirectoryEntry newEntry = new DirectoryEntry(newPath);

        AdInfo info = AdInfo.GetAdConfig(domain);
        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // MoveTo relocates the user under newEntry, and the commit is then made on the
            // destination entry.
            userEntry.MoveTo(newEntry);

            newEntry.CommitChanges();
            newEntry.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }

    }


    public static ArrayList GetProperties(DirectoryEntry de, string propertyName)
    {
        // Copies every value of a multi-valued attribute as text. An absent attribute yields an
        // empty list, so callers can loop without checks.
        if (de.Properties.Contains(propertyName))
        {
            ArrayList ar = new ArrayList();
            for (int i = 0; i < de.Properties[propertyName].Count; i++)
            {
                ar.Add(de.Properties[propertyName][i].ToString());
            }

            return ar;
        }

        return new ArrayList();
    }

    public static string GetProperty(DirectoryEntry de, string propertyName)
    {
        // Returns only the first value, and string.Empty when the attribute is absent.
        if (de.Properties.Contains(propertyName))
        {
            return de.Properties[propertyName][0].ToString();
        }

        return string.Empty;
    }
    public static void SetProperty(DirectoryEntry de, string propertyName, string propertyValue)
    {
        if (de.Properties.Contains(propertyName))
        {
            // There are four cases: present and empty removes the first value; present and
            // non-empty overwrites it; absent and non-empty adds it; absent and empty does
            // nothing. All changes stay pending until the caller commits.
            if (propertyValue == string.Empty || propertyValue == "")

                de.Properties[propertyName].RemoveAt(0);
            else de.Properties[propertyName][0] = propertyValue;
        }
        else
        {
            if (propertyValue != string.Empty && propertyValue != "")

                de.Properties[propertyName].Add(propertyValue);
        }
    }

    public static void ChangeProperty(string loginName, string[] propName, string[] propValue, string domain)
    {
        DirectoryEntry userEntry = GetUserEntryByName(loginName, domain);

        AdInfo info = AdInfo.GetAdConfig(domain);
        IdentityImpersonation Imp = new IdentityImpersonation(info.Username, info.Password, info.Domain);

        Imp.BeginImpersonate();
        try
        {
            // propName and propValue are paired by index, and every change is sent in the single
            // CommitChanges that follows.
            for (int i = 0; i < propName.Length; i++)
            {
                SetProperty(userEntry, propName[i], propValue[i]);
            }

            userEntry.CommitChanges();
            userEntry.Close();
        }
        finally
        {
            Imp.StopImpersonate();
        }
    }
    /// <summary>
    /// 格式化状态
    /// </summary>
    /// <param name="islock"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    public static string GetStatus(string islock, int status)
    {
        string strResult = "";
        // islock must parse as a boolean such as "True" or "False", otherwise this throws. In
        // FillUserTableWithAd that throw leaves the Status cell empty.
        bool locked = Convert.ToBoolean(islock);

        // Disabled takes precedence over Locked. For example, 514 & 2 = 2 gives "Disabled"
        // whatever islock says, while 512 & 2 = 0 with islock "True" gives "Locked".
        if ((status & 2) > 0)
        {
            strResult = "Disabled";
        }
        else if(locked)
        {
            strResult = "Locked";
        }
        else
        {
            strResult = "Enabled";
        }

        return strResult;
    }

    /// <summary>
    /// 转义LDAP过滤器中的特殊字符
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string EscapeFilterValue(string value)
    {
        if (value == null)
        {
            return value;
        }

        // Replaces the five characters that are special in an LDAP filter value with a backslash
        // and their two-digit hex code. For example, "a*(b)" becomes "a\2a\28b\29". null is
        // returned unchanged.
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

/// <summary>
/// ADUserInfo 的摘要说明
/// </summary>
public class AdUserInfo2 : ADUserInfo
{
    /// <summary>
    /// Adds ipPhone and Homepage to the inherited fields. CreateNewUser writes them to the ipPhone
    /// and wWWHomePage attributes.
    /// </summary>
    string _ipPhone;

    public string ipPhone
    {
        get { return _ipPhone; }
        set { _ipPhone = value; }
    }

    

    string _homepage;

    public string Homepage
    {
        get { return _homepage; }
        set { _homepage = value; }
    }

    public AdUserInfo2()
	{
	}
}
