/*
 * Builds a purchase report for a date range. The range defaults to the last month through today.
 * Button1 only refreshes the range label. Export groups rows from v_report_sessiondetails by
 * department, user, cat3name and spec, with summed quantity, average price and line total. It
 * writes the result to an xlsx file under temp and redirects the browser to it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class month_purchase_rpt : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                txt_from.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                txt_to.Text = DateTime.Now.ToString("yyyy-MM-dd");
                dt.Text = txt_from.Text + " - " + txt_to.Text;
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            dt.Text = txt_from.Text + " - " + txt_to.Text;
        }

        protected void btn_export_Click(object sender, EventArgs e)
        {
           


            // The end date plus one day, compared with <, includes the whole last day; an end of
            // the 10th gives createdate before the 11th. DateTime.Parse throws on text it cannot
            // read.
            string sql = @"
  select 
 useritdept , 
 useritname , 
  cat3name, 
 spec, 
 sum(number) as number, 
  avg(price) as price, 

 sum(number*price) as rowtotal  

  from v_report_sessiondetails  where 
          createdate>='" + txt_from.Text.Replace("'", "''") + "' and createdate<'" + DateTime.Parse( txt_to.Text).AddDays(1).ToString() + "'  group by useritdept, useritname, cat3name, spec";

            DataSet ds = DBHelper.Instance.ExeDataSet( sql);

            
            // A GUID file name keeps concurrent exports from overwriting each other.
            string filename = Guid.NewGuid().ToString() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + filename);

            Response.Redirect("../temp/" + filename);
        }

    }
}
