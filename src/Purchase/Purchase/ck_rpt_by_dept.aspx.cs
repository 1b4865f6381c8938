/*
 * A report page over v_report_sessiondetails for a date range. On first load the range defaults to
 * one month back through today. Button1 only updates the label showing the range. Export groups
 * the rows by department, user, category and spec, writes the result to a new xlsx file under
 * ../temp, and redirects the browser to that file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using Purchase;
namespace purchase.purchase
{
    public class ck_rpt_by_dept : System.Web.UI.Page
    {
        protected TextBox txt_from;
        protected TextBox txt_to;
        protected Button Button1;
        protected Button btn_export;
        protected Label dt;
        protected GridView gv_list;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The range defaults to one month ago through today, formatted yyyy-MM-dd.
                txt_from.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                txt_to.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

                dt.Text = txt_from.Text + " - " + txt_to.Text;
                
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            dt.Text = txt_from.Text + " - " + txt_to.Text;
            

        }


        protected void btn_export_Click(object sender, EventArgs e)
        {
            DateTime to;
            // Only the end date is parsed. The start date goes into the query as text with its
            // quotes doubled.
            if (!DateTime.TryParse(txt_to.Text, out to))
            { Helper.Result(this, "日期格式不正确"); return; }

            // The upper bound is the day after the end date and is exclusive, so the whole end day
            // is included: an end of the 10th gives createdate before the 11th. price is averaged
            // per group, while rowtotal sums number times price row by row.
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
          createdate>='" + txt_from.Text.Replace("'", "''") + "' and createdate<'" + to.AddDays(1).ToString("yyyy-MM-dd") + "'  group by useritdept, useritname, cat3name, spec";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // A new GUID name keeps each export in its own file.
            string fileurl = Guid.NewGuid() + ".xlsx";


            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + fileurl);

            // The redirect sends the browser to the file that was just written.
            Response.Redirect("../temp/" + fileurl);


        }


        
    }
}
