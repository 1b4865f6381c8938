using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ellera.ellera
{
    public partial class pop_simple_material : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                rpt_pro2.DataSource = DBHelper.Instance.ExeDataSet(@" select code, catname,spec from purchase_categories where iscat=0  ");
                rpt_pro2.DataBind();

            } 
        }
    }
}
