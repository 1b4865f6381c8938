/// <summary>
/// ADGroupInfo 的摘要说明
/// </summary>
public class ADGroupInfo
{
	#region 组成员
	/// <summary>
	/// Backing fields for the properties below. Each property is a direct get and set with no
	/// checks, trimming or conversion.
	/// </summary>
	private string adpath;
    private string groupname;
    private string email;
    private string description;
    private string groupType;

	/// <summary>
	/// The constructor does nothing, so all five fields start null until a caller assigns them.
	/// </summary>
	public ADGroupInfo()
	{
	}

    /// <summary>
    /// Ad路径
    /// </summary>
    public string ADPath
    {
        get { return adpath; }
        set { adpath = value; }
    }

    /// <summary>
    /// 组名
    /// </summary>
    public string GroupName
    {
        get { return groupname; }
        set { groupname = value; }
    }


    /// <summary>
    /// email
    /// </summary>
    public string EMail
    {
        get { return email; }
        set { email = value; }
    }

    /// <summary>
    /// 描述
    /// </summary>
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    /// <summary>
    /// Held as text rather than a number, so it can store either a raw code or a readable label
    /// like those FormatGroupType returns.
    /// </summary>
    public string GroupType
    {
        get { return groupType; }
        set { groupType = value; }
    }

	#endregion
}
