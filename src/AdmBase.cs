/*
 * A page base class that, during page init, redirects any user for whom RoleHelper.IsAdmin is
 * false to the deny page.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

/// <summary>
/// AdmBase 的摘要说明
/// </summary>
public class AdmBase : System.Web.UI.Page
{
	public void Page_Init()
	{
        if (!RoleHelper.IsAdmin)
        {
            Response.Redirect("../deny.aspx");
        }
	}
}
