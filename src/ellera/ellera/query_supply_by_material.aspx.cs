/*
 * Shows v_price rows, cheapest first, for one material given as mcode or for one supplier given as
 * scode, each in its own placeholder and grid.
 */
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

            string scode = Request.QueryString["scode"];
            string mcode = Request.QueryString["mcode"];
            if (mcode != null)
            {

                ph1.Visible = true;
                ph2.Visible = false;


                string sql = "  select *  from v_price where code='" + mcode.Replace("'", "''") + "' order by price asc ";

                gv1.DataSource = DBHelper.Instance.ExeDataSet(sql);

                gv1.DataBind();
            
            
            
            }
            // When both values are given, this branch runs last, so only the supplier grid stays
            // visible even though both grids are bound.
            if (scode != null)
            {

                ph1.Visible = false;
                ph2.Visible = true;

                string sql = "  select *  from v_price where supplycode='" + scode.Replace("'", "''") + "' order by price asc ";

                gv2.DataSource = DBHelper.Instance.ExeDataSet(sql);

                gv2.DataBind();

            }
        }
    }
}
