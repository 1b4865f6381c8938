/*
 * Totals goods received per supplier over a date range. The first load fills in the last seven
 * days and binds. Search, export and the department change each reuse GetSql, so the displayed and
 * exported figures match. Bind copies the range into lbl_dt before filling the repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class table_rk_huizong_supply : System.Web.UI.Page
    {
        public Boolean isshowme = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                // The yyyy-MM-dd format is what DateTime.Parse in GetSql later reads back.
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
            // Adding a day and using "<" keeps the whole end day inside the range; an end of day D
            // is compared as "< D+1".
            string dt2 = DateTime.Parse(txt_dt2.Text).AddDays(1).ToString("yyyy-MM-dd");
            string sql = @"
  select 
  
supplyname as 供应商名称,
sum(purchase_po_in_details.number) as 总数量,


sum(purchase_po_in_details.number*purchase_po_in_details.price) as 总金额 

from purchase_po_in_details  inner join 
 purchase_po_in_lists  on purchase_po_in_lists.id=purchase_po_in_details.po_in_id

  where  purchase_po_in_lists.createdate>='"+dt1+"' and purchase_po_in_lists.createdate<'"+dt2+"'  ";

            // One row per supplyname, with the summed quantity and the summed number×price amount.
            sql += "   group by supplyname   ";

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

            // The GUID name gives each export its own file under ../temp.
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
