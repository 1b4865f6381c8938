/*
 * Totals goods received per product name over a date range. On first load the range defaults to
 * the last seven days and is bound at once. Search, export and the department change all go
 * through the same GetSql, so the screen and the spreadsheet show the same totals. Bind echoes the
 * range into lbl_dt and fills the repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class table_rk_huizong : System.Web.UI.Page
    {
        public Boolean isshowme = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                // Dates are written as yyyy-MM-dd so that DateTime.Parse in GetSql can read them
                // back.
                txt_dt1.Text = System.DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                txt_dt2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

                Bind();
            }
        }
        public void Bind()
        {

            lbl_dt.Text = txt_dt1.Text + "~" + txt_dt2.Text;


            string sql = GetSql();

            rpt_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            rpt_list.DataBind();
        }

        public string GetSql()
        {
            string dt1 = txt_dt1.Text.Replace("'", "''");
            // The end date is moved forward one day and compared with "<", so receipts from
            // anywhere in the end day count: an end of day D becomes "< D+1".
            string dt2 = DateTime.Parse(txt_dt2.Text).AddDays(1).ToString("yyyy-MM-dd");
            string sql = @"
  select 
  
purchase_po_in_details.product_name as 物品名称,
sum(purchase_po_in_details.number) as 总数量,


sum(purchase_po_in_details.number*purchase_po_in_details.price) as 总金额 

from purchase_po_in_details  inner join 
 purchase_po_in_lists  on purchase_po_in_lists.id=purchase_po_in_details.po_in_id

  where  purchase_po_in_lists.createdate>='"+dt1+"' and purchase_po_in_lists.createdate<'"+dt2+"'  ";

            // Grouping by product_name gives one row per name, with the summed quantity and the
            // summed number×price amount.
            sql += "   group by product_name   ";

            return sql;
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }


        protected void btn_export_Click(object sender, EventArgs e)
        {

            string sql = GetSql();

          
             var ds= DBHelper.Instance.ExeDataSet(sql);

            // A new GUID file name for each export keeps concurrent exports apart.
            var fileurl = "../temp/" + System.Guid.NewGuid() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], fileurl);
            Response.Redirect(fileurl);

        }

        protected void ddl_dept_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
