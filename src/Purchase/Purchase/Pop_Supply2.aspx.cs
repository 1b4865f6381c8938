/*
 * On first load, lists every supplier group name from purchase_supply_group in alphabetical order,
 * renamed to catname, in the rpt_cat2 repeater; postbacks rebind nothing here.
 */
using System.Web.UI;

namespace purchase.purchase
{
    public partial class Pop_Supply2 : System.Web.UI.Page
    {
        #region 变量

        private System.Data.DataView dv = new System.Data.DataView();
        #endregion
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                System.Data.DataSet ds = DBHelper.Instance.ExeDataSet("  select groupname as catname from purchase_supply_group order by groupname asc  ");
                this.rpt_cat2.DataSource = ds;
                this.rpt_cat2.DataBind();              



            }
        }

    }
}
