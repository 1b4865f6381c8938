using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

/// <summary>
/// AdmMaster 的摘要说明
/// </summary>
public class AdmMaster : System.Web.UI.MasterPage
{
	public void Page_Init()
	{
        CopyRight.Check(this.Page);

        if (!RoleHelper.IsAdmin)
        {
            // The relative path resolves against the requested page's URL, so deny.aspx must sit
            // one folder above each page using this master.
            this.Response.Redirect("../deny.aspx");
        }
	}
}
