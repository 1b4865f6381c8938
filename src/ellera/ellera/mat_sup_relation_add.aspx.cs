/*
 * Adds a material-supplier price link after checking that both the material code and the supplier
 * code exist. The currency list is filled from the currency parameters.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;

namespace ellera.ellera
{
    public partial class mat_sup_relation_add : System.Web.UI.Page
    {
        public bool isen = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is loaded only on the first request, so the chosen currency survives the
            // postback.
            if (!Page.IsPostBack)
            {
                ddl_currency.DataSource = Purchase.BLL.PurchaseHelper.GetParam("currency");
                ddl_currency.DataTextField = "paramname";
                ddl_currency.DataBind();
            }
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            if (price.Text == "") { price.Text = "0"; }

            // One batch returns two tables: the count of materials with this code and the supplier
            // name for this supplier code. Quotes are doubled inside both literals.
            string sql = " select COUNT(*) from purchase_categories where  code='" + mcode.Text.Replace("'", "''") + "'; select supplyname from purchase_supply where supplycode='" + scode.Text.Replace("'", "''") + "'";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            object count = ds.Tables[0].Rows[0][0];
            string supplyname = "";
            if (count.ToString() == "0")
            {
                Helper.Result(this, "原料不存在");
                return;
            }
            if (ds.Tables[1].Rows.Count == 0)
            {
                Helper.Result(this, "供应商不存在");
                return;
            }
            // The supplier name is copied into sname before the panel is passed to ORMHelper.Add,
            // so the saved row carries the name of the supplier that was looked up.
            supplyname = ds.Tables[1].Rows[0][0].ToString();
            sname.Text = supplyname;
            ORMHelper.Add(pnl_rotate, "purchase_supply_product", "id");
            Helper.ResultAjax(this, "操作成功", "mat_sup_relation_add.aspx");
        }
    }
}
