public class PurchaseConst
{
    /// <summary>
    /// 验证权限
    /// </summary>
    public static string AutidRole = "administrators;admin manager;general manager;audit;admin operator;manager;supervisor";
    /// <summary>
    /// 审核员权限
    /// </summary>
    public static string PowerUsers = "administrators;";
    public static string Administrator = "administrators;";
    public static string OpAdmin = "administrators;admin operator;admin manager;";

}
