/*
 * Master page with an empty load handler; content pages fill its single placeholder inside form1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase
{
    public partial class simple : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
