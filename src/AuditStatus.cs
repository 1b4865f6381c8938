using System.Web;

/// <summary>
/// 所有审核的状态枚举定义
/// </summary>
public enum AuditStatus
{
    /// <summary>
    /// 默认值
    /// </summary>
    Wait=1,
    /// <summary>
    /// 审核通过
    /// </summary>
    Pass=2,
    /// <summary>
    /// 审核不通过
    /// </summary>
    Deny=3,
    /// <summary>
    /// 其他，小心使用
    /// </summary>
    Other=-1
}
