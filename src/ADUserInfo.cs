/// <summary>
/// AD 用户信息（ADHelper.SearchAdUsers 返回，AdUserInfo2 的基类）
/// </summary>
public class ADUserInfo
{
    /// <summary>
    /// LDAP path of the search result this entry was built from.
    /// </summary>
    public string ADPath { get; set; }
    public string Username { get; set; }
    /// <summary>
    /// SearchAdUsers assigns every property except Password, which stays null in its results; the
    /// other properties are "" when the attribute is missing.
    /// </summary>
    public string Password { get; set; }
    public string DisplayName { get; set; }
    public string Tel { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
    public string Office { get; set; }
    public string Department { get; set; }
    public string Company { get; set; }
    public string Title { get; set; }
    public string City { get; set; }
    public string Fax { get; set; }

    public ADUserInfo()
    {
    }
}
