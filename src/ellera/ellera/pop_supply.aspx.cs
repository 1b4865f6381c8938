/*
 * Popup that lists every supplier's code, name and address in a repeater, loaded once on the first
 * request and not again on postback.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;


namespace ellera.ellera
{
    public partial class pop_supply : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
              
                rpt_pro2.DataSource = DBHelper.Instance.ExeDataSet(" select supplycode, supplyname,address from purchase_supply    ");
                rpt_pro2.DataBind();
            }
        }

    }
}
