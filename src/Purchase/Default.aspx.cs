/*
 * On every load the page sends the browser on to the relative "Purchase" path.
 */
using System;
 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using purchase.Code.LinqDb;
namespace Purchase
{
    public class _Default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("Purchase");
        }
      
    }
}
