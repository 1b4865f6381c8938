#region 使用命名空间

using System;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Security.Principal;
using System.Web;
using System.Web.Security;

#endregion

public class SqlFilter
{
    /// <summary>
    /// ID数组中是否有非数字存在.
    /// </summary>
    /// <param name="intIDs">需要检查的ID.</param>
    /// <returns>ID数组中是否有非数字存在</returns>
    public static Boolean isIDsValid(String intIDs)
    {
        intIDs = intIDs.Replace(",", "").Replace(";", "");
        return System.Text.RegularExpressions.Regex.IsMatch(intIDs, "^[+-]?\\d*[.]?\\d*$");
    }
}
