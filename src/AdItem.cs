/// <summary>
/// AdItem 的摘要说明
/// </summary>
public class AdItem
{
    /// <summary>
    /// Both fields default to empty strings. GetOu fills them from each OU's name and path.
    /// </summary>
    public string Name = "";
    public string AdPath = "";

    public AdItem()
    {
    }
}
