/*
 * Popup that lists the code, name and spec of every purchase_categories row with iscat=0 in a
 * repeater, loaded once on the first request.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;


namespace ellera.ellera
{
    public partial class pop_simple_material : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
              
                rpt_pro2.DataSource = DBHelper.Instance.ExeDataSet(" select code, catname,spec from purchase_categories where iscat=0  ");
                rpt_pro2.DataBind();
            }
        }

    }
}
