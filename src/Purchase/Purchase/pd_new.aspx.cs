/*
 * On first load, fills the date box with today's date as yyyy-MM-dd and the user box with the
 * current user name.
 */
using NPOI.HPSF;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public partial class pd_new : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if(!Page.IsPostBack)
            {
                pddate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                pdusername.Text = UserHelper.GetUserName;

            }

        }
    }
}
