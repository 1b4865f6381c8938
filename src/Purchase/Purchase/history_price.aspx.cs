/*
 * Lists the price history of the product id in the query string, latest entry first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public partial class hisprice : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws on a missing or non-numeric id, so no query runs then.
            string sql = " select adddate  ,price   from purchase_historyprice where pid=" +int.Parse(Request.QueryString["id"]).ToString()+ " order by id desc ";
            gv_price.DataSource = DBHelper.Instance.ExeDataSet(sql);
            gv_price.DataBind();
        }
    }
}
