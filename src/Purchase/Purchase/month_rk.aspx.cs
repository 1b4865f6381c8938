/*
 * Shows the stock-in lines for one chosen month, joined to their stock-in headers. On first load
 * it fills the year and month lists, selects the current year and month, and binds. Each list
 * change or the button binds again, and the period label is refreshed on every request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace purchase.purchase
{
    public partial class reporting_month_rk : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BindDDL();
                BindMonth();
                int intYear = DateTime.Now.Year;
                int intmonth = DateTime.Now.Month;
                this.ddl_year.SelectedIndex = -1;
                this.ddl_year.Items.FindByText(intYear.ToString()).Selected = true;
                this.ddl_month.SelectedIndex = -1;
                this.ddl_month.Items.FindByText(intmonth.ToString()).Selected = true;
                Bind();
            }
            lbl_dt.Text = ddl_year.Text + "年" + ddl_month.Text + "月";
        }
        public void BindDDL()
        {
            int intNowYear = System.DateTime.Now.Year;
            // Covers six years, from three before to two after the current one, so the current
            // year is always found when it is selected on load.
            for (int i = intNowYear - 3; i <= intNowYear + 2; i++)
            {
                ddl_year.Items.Add(i.ToString());
            }
        }
        public void BindMonth()
        {
            int intNowYear = System.DateTime.Now.Year;
            for (int i = 1; i <= 12; i++)
            {
                ddl_month.Items.Add(i.ToString());
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Bind();
        }
        public void Bind()
        {
            // Day 22 exists in every month, so the string is always a valid date. The DATEDIFF
            // condition keeps rows whose pi_date falls in the same calendar month. For example,
            // month 2 matches any day of February; the 22 does not narrow it.
            string monthDate = int.Parse(ddl_year.SelectedItem.Value) + "-" + int.Parse(ddl_month.SelectedItem.Value) + "-" + "22";
            // The left join keeps detail rows that have no matching header, with the header
            // columns null.
            string sql = " select product_name,pi_date,piece, number,price,subtotal,pi_buyuser,supplyname,purchase_po_in_details.note from purchase_po_in_details" +
" left join purchase_po_in_lists on purchase_po_in_details.po_in_id=purchase_po_in_lists.id " +
" where " +
" DATEDIFF(month,pi_date,'" + monthDate + "')=0 and 1=1 ";
          
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            rpt_list.DataSource = ds;
            rpt_list.DataBind(); 
        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void ddl_dept_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void ddl_cat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
