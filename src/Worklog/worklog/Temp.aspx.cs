/*
 * Stores the request's "html" value in session state under the same key on every load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Worklog.worklog
{
    public partial class Temp : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
            Session["html"] = Request["html"];
        }
    }
}
