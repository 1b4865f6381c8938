/// <summary>
/// Integer codes for request type, give, process and return states, which the pages compare against
/// stored status columns.
/// </summary>
public enum CKType : int
{
    领用 = 0,
    借用 = 1,
}

public enum GiveStatus : int
{
    未归还 = 0,
    等待发货 = 1,
    审批拒绝 = -1,
    已取消 = 2,
}

public enum ProcessStatus : int
{
    正常 = 1,
    已取消 = 2,
    更新 = 3,
}

public enum ReturnStatus : int
{
    未归还 = 0,
    归还中 = 9,
    确认归还 = 1,
    确认未归还 = -1,
}
