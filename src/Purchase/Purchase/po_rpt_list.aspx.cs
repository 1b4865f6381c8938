/*
 * Reports purchase order lines joined to their order headers, filtered by an order date range and
 * a keyword, with total quantity and total amount. Bind builds and runs the query and keeps its
 * text in ViewState["sql"]; btn_export_Click reruns that stored text to write an Excel file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public class po_rpt_list : Page
    {
        protected System.Web.UI.WebControls.TextBox txt_from;
        protected System.Web.UI.WebControls.TextBox txt_to;
        protected System.Web.UI.WebControls.TextBox txt_key;
        protected System.Web.UI.WebControls.Button btn_search;
        protected System.Web.UI.WebControls.Button btn_export;
        protected System.Web.UI.WebControls.Label lbl_num;
        protected System.Web.UI.WebControls.Label lbl_amount;
        protected System.Web.UI.WebControls.GridView gv_list;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.txt_to.Text = DateTime.Now.ToString("yyyy-MM-dd");
                // The first load shows the last 90 days, ending today.
                this.txt_from.Text = DateTime.Now.AddDays(-90).ToString("yyyy-MM-dd");
                Bind();
            }
        }
        public void Bind()
        {
            string sql = @" 


select  ordernum,
cat3name, code,spec,price, number, number*price as rowprice,  supplyname,
oid, useitdept,orderdate

 from 
purchase_order_lists inner join purchase_order_details
on  purchase_order_lists.id=purchase_order_details.oid
where 1=1 
 ";

            if (this.txt_from.Text != "")
            {
                sql = sql + " and purchase_order_lists.orderdate>='" + this.txt_from.Text.Replace("'", "''") + "' ";
            }
            DateTime to;
            if (this.txt_to.Text != "" && DateTime.TryParse(this.txt_to.Text, out to))
            {
                // The end date is inclusive: orderdate must fall before midnight of the following
                // day, so orders at any time on the chosen day match. An end date that does not
                // parse removes the upper bound.
                sql = sql + " and purchase_order_lists.orderdate<'" + to.AddDays(1).ToString() + "' ";
            }
            if (this.txt_key.Text != "")
            {
                // The three fields are joined without a separator, so a keyword can span the end
                // of one field and the start of the next.
                sql = sql + "   and cat3name+supplyname+useitdept like '%" + this.txt_key.Text.Replace("'", "''") + "%' ";
            }
            sql += " order by purchase_order_lists.id desc ";

            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            System.Data.DataTable dt = ds.Tables[0];
            // Saving the query text lets the export repeat the last search even if the boxes have
            // been changed since.
            this.ViewState["sql"] = sql;

            // Over an empty result, Compute returns DBNull, whose text is empty, so the labels
            // show nothing.
            object count = dt.Compute(" sum(number)", "");
            lbl_num.Text = count == null ? "" : count.ToString();

            object amount = dt.Compute(" sum(rowprice)", "");
            lbl_amount.Text = amount == null ? "" : amount.ToString();


            this.gv_list.DataSource = ds;
            this.gv_list.DataBind();


        }
        protected void btn_search_Click(object sender, EventArgs e)
        {

            Bind();
        }
        protected void btn_export_Click(object sender, EventArgs e)
        {

            string filename = "PO-" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "search.xlsx";
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(Convert.ToString(this.ViewState["sql"]));
            // The file name carries a timestamp to the second and is written under ../temp, then
            // the browser is redirected to download it.
            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + filename);
            Response.Redirect("../temp/" + filename);

        }
    }
}
