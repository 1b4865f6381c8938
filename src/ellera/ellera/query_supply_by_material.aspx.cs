using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ellera.ellera
{
    public partial class query_supply_by_material : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string mcode = Request.QueryString["scode"];
            string scode = Request.QueryString["mcode"];
            if (scode != null)
            {

                ph1.Visible = true;
                ph2.Visible = false;


                string str = "  select *  from v_price where code='" + scode.Replace("'", "''") + "' order by price asc ";

                gv1.DataSource = DBHelper.Instance.ExeDataSet(str);

                gv1.DataBind();
            
            
            
            }
            if (mcode != null)
            {

                ph1.Visible = false;
                ph2.Visible = true;

                string str = "  select *  from v_price where supplycode='" + mcode.Replace("'", "''") + "' order by price asc ";

                gv2.DataSource = DBHelper.Instance.ExeDataSet(str);

                gv2.DataBind();

            }
        }
    }
}
