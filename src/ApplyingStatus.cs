/// <summary>
/// 申请单的状态
/// </summary>
public enum ApplyingStatus
{
    /// <summary>
    /// Values start at 1, so an unset zero matches no named status.
    /// </summary>
    Normal = 1,
    UserCancel = 2,
    UserUpdate = 3,
    AdminCancel = 4,
    AdminUpdate = 5,
}
