/*
 * Issues goods for a comma-separated list of request-detail ids. The first load shows, per
 * product, current stock next to the quantity requested. Submit marks each detail as issued once
 * and confirms each parent request with the note. It then subtracts the newly issued quantities
 * from stock, clears the product cache and tells the parent window to hide the rows and close the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class fh2 : System.Web.UI.Page
    {
        public int uid = 0;
        public string id = "0";
        public string name = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            id = Server.UrlDecode(Request.QueryString["id"]);
            uid = UserHelper.GetUserId;
            name = UserHelper.GetUserName;


            if (!Page.IsPostBack)
            {
                // An invalid id list hides the submit button, so nothing can be issued from this
                // page.
                if (!SqlFilter.isIDsValid(id)) { btnSubmit.Visible = false; return; }

                // The inner query totals requested quantity per product, and result is stock minus
                // that total; for example, stock 10 and requested 3 gives 7.
                string sql =
                    @" select  catname, spec, currentInStore,appnum, (currentInStore-appnum) as result   from
     ( select product_id, sum(number) as appnum from  purchase_sessiondetails where id in (" + id + @") group by  product_id )
          A   left join purchase_categories    on A.product_id=purchase_categories.id ";

                gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
                gv_list.DataBind();

            }
        }
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // id is read from the query string again on postback, so it is checked again before
            // being spliced into SQL.
            if (!SqlFilter.isIDsValid(id)) return;

            string sql = "";

            // fhids starts as "0" so the later IN list is never empty. Only ids whose update
            // changed a row (isfh was still 0) are added, so a repeated submit deducts nothing
            // twice; with ids "5,6" and 6 already issued, fhids is "0,5".
            string fhids = "0";
            foreach (string one in id.Split(','))
            {
                sql = " update purchase_sessiondetails set isfh=1 where isfh=0 and id=" + one;
                if (DBHelper.Instance.ExeNonquery(sql) > 0) fhids += "," + one;
            }

            // Every sid in the submitted list is confirmed, including details that were already
            // issued.
            sql = " select sid from purchase_sessiondetails where id in (" + id + ") group by sid  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Purchase.BLL.PurchaseHelper.MakeSureIsGive(row["sid"].ToString(), txt_note.Text);
            }

                    sql = "";

                    // All stock updates are concatenated into one batch, one statement per
                    // product.
                    ds = DBHelper.Instance.ExeDataSet("select product_id, sum(number) as number from  purchase_sessiondetails where id in (" + fhids + ") group by product_id ");
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        sql = sql + " update purchase_categories set currentInStore=currentInStore-(" + row["number"] + ")  where id=" + row["product_id"] + " ; ";
                    }

                    DBHelper.Instance.ExeNonquery(sql);

            // currentInStore has just changed, so the cached purchase_products entry is dropped.
            Cache.Remove("purchase_products");

            string js = "<script>  parent._hide('" + id + "');   parent.layer.closeAll(); </script>";

            Page.RegisterClientScriptBlock("exess", js);
        }
    }
}
