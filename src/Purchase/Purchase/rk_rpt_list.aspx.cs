/*
 * Reports stock-in detail lines joined to their headers, filtered by header creation date range
 * and keyword, with total quantity and total amount shown above the grid. BuildSql is shared by
 * the on-screen grid and the Excel export, so both apply the same filters.
 */
using Purchase.BLL;
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace purchase.purchase
{
    public partial class rk_rpt_list : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                this.txt_to.Text = DateTime.Now.ToString("yyyy-MM-dd") ;
                // The default range runs from 90 days ago up to today.
                this.txt_from.Text = DateTime.Now.AddDays(-90).ToString("yyyy-MM-dd"); 

           

                Bind();
            }
        
        
        }

        public void Bind()
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(BuildSql());
            DataTable dt = ds.Tables[0];

            // DataTable.Compute sums over all returned rows. On an empty result it yields DBNull,
            // whose ToString leaves the label blank.
            object num = dt.Compute(" sum(number)", "");
            lbl_num.Text = num == null ? "" : num.ToString();

            object amount = dt.Compute(" sum(rowprice)", "");
            lbl_amount.Text = amount == null ? "" : amount.ToString();

            gv_list.DataSource = ds;
            gv_list.DataBind();
        }

        private string BuildSql()
        {


            string sql = @" 


select 

product_name,spec,number,price,number, supplyname,purchase_po_in_lists.createdate,po_in_id as sid , number*price as rowprice ,ordername

 from purchase_po_in_details

inner join dbo.purchase_po_in_lists

on  purchase_po_in_details.po_in_id=purchase_po_in_lists.id where 1=1
 ";
            if (txt_from.Text != "")
            {
                sql += " and purchase_po_in_lists.createdate>='" + txt_from.Text.Replace("'", "''") + "' ";
            }
            if (txt_to.Text != "")
            {
                // The end date is inclusive: the query uses "< day after", so rows created at any
                // time on the end day are included. DateTime.Parse throws on text that is not a
                // date.
                sql += " and purchase_po_in_lists.createdate<'" + DateTime.Parse(txt_to.Text).AddDays(1).ToString() + "' ";
            }

            if (txt_key.Text != "")
            {
                // The keyword is matched against product name and supplier name run together
                // without a separator.
                sql += "   and product_name+supplyname like '%" + txt_key.Text.Replace("'", "''") + @"%' ";
            }
            sql += @" order by purchase_po_in_details.id desc ";
            return sql;
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }


        protected void btn_export_Click(object sender, EventArgs e)
        {
            // The timestamp, down to the second, gives each export its own file name under
            // ../temp.
            string filename = "入库-" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "search.xlsx";

          

            DataSet ds = DBHelper.Instance.ExeDataSet(BuildSql());

            ExcelHelper. TableToExcel(ds.Tables[0], "../temp/"+filename);
             

           
                Response.Redirect("../temp/" + filename);
            
        }
    }
}
