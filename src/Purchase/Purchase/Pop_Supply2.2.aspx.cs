using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace purchase.purchase
{
    public partial class Pop_Supply2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                DataSet ds = DBHelper.Instance.ExeDataSet("  select groupname as catname from purchase_supply_group order by groupname asc  ");
                rpt_cat2.DataSource = ds;
                rpt_cat2.DataBind();
            }
        }

        System.Data.DataView dv = new System.Data.DataView();
    }
}
