#region 命名空间

using System.Data.SqlClient;
using System.DirectoryServices;
using System.Security.Principal;
using System.Web;
using System.Web.Security;

#endregion

/// <summary>
/// 角色判断
/// </summary>
public class RoleHelper
{

    /// <summary>
    /// 角色判断
    /// </summary>
    public static string Admin = "administrators";
    /// <summary>
    /// 角色判断
    /// </summary>
    public static string AutidRole = "administrators;admin manager;general manager;audit;admin operator;supervisor;manager;";


    /// <summary>
    /// 角色判断
    /// </summary>
    public static string OpAdmin = "administrators;admin manager;admin operator;";
    /// <summary>
    /// 角色判断
    /// </summary>
    public static string PowerView = "administrators;power view;admin manager;admin operator;";


    /// <summary>
    /// 是否系统管理员
    /// </summary>
    public static bool IsAdmin
    {
        get //传入角色串
        {
            string sessKey = "IsAdmin";
            string sessRole = RoleHelper.Admin;
            bool? isInRole = HttpContext.Current.Session[sessKey] as bool?;
            if (!isInRole.HasValue)
            {
                isInRole = UserHelper.IsInAnyRoles(sessRole);
                HttpContext.Current.Session[sessKey] = isInRole;
            }

            return isInRole.Value;
        }
    }

    /// <summary>
    /// 是否为业务管理员
    /// </summary>
    public static bool IsOpAdmin
    {
        get //传入角色串
        {
            string sessKey = "IsOpAdmin";
            string sessRole = RoleHelper.OpAdmin;
            bool? isInRole = HttpContext.Current.Session[sessKey] as bool?;
            if (!isInRole.HasValue)
            {
                isInRole = UserHelper.IsInAnyRoles(sessRole);
                HttpContext.Current.Session[sessKey] = isInRole;
            }

            return isInRole.Value;
        }
    }

    /// <summary>
    /// 是否有查看权限
    /// </summary>
    public static bool IsPowerView
    {
        get //传入角色串
        {
            string sessKey = "PowerView";
            string sessRole = RoleHelper.PowerView;
            bool? isInRole = HttpContext.Current.Session[sessKey] as bool?;
            if (!isInRole.HasValue)
            {
                isInRole = UserHelper.IsInAnyRoles(sessRole);
                HttpContext.Current.Session[sessKey] = isInRole;
            }

            return isInRole.Value;
        }
    }

    /// <summary>
    /// 是否系统审核员
    /// </summary>
    public static bool IsAudit
    {
        get //传入角色串
        {
            string sessKey = "IsAudit";
            string sessRole = RoleHelper.AutidRole;
            bool? isInRole = HttpContext.Current.Session[sessKey] as bool?;
            if (!isInRole.HasValue)
            {
                isInRole = UserHelper.IsInAnyRoles(sessRole);
                HttpContext.Current.Session[sessKey] = isInRole;
            }

            return isInRole.Value;
        }
    }


}
