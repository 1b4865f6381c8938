/*
 * Lists every purchase session detail, joined with its session, for one calendar month picked from
 * year and month drop-downs. First load fills both lists, selects the current year and month and
 * binds. After that the button and either list's change event rebind. The heading literal is
 * rebuilt from the selections on every request.
 */
namespace purchase.purchase
{
    using System;
    using System.Web.UI.WebControls;

    public class reporting_month_ck : System.Web.UI.Page
    {
        protected DropDownList ddl_month;
        protected DropDownList ddl_year;
        protected Literal lbl_dt;
        protected Repeater rpt_list;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.BindDDL();
                this.BindMonth();
                int year = DateTime.Now.Year;
                int month = DateTime.Now.Month;
                this.ddl_year.SelectedIndex = -1;
                // The current year and month are always present, because the year list spans three
                // years back to two ahead.
                this.ddl_year.Items.FindByText(year.ToString()).Selected = true;
                this.ddl_month.SelectedIndex = -1;
                this.ddl_month.Items.FindByText(month.ToString()).Selected = true;
                this.Bind();
            }
            this.lbl_dt.Text = this.ddl_year.Text + "年" + this.ddl_month.Text + "月";
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            this.Bind();
        }

        public void Bind()
        {
            // Day 22 only places the date inside the month. DATEDIFF by month equal to zero
            // matches every createdate in that month, so month 3 of year Y gives "Y-3-22" and all
            // of month 3 of Y.
            string date = this.ddl_year.SelectedItem.Value + "-" + this.ddl_month.SelectedItem.Value + "-22";
            string sql = " select  *  from purchase_sessiondetails  inner join purchase_session_lists  on purchase_session_lists.id=purchase_sessiondetails.sid where  DATEDIFF(month,purchase_session_lists.createdate,'" + date.Replace("'", "''") + "')=0 and 1=1 ";
            this.rpt_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            this.rpt_list.DataBind();
        }

        public void BindDDL()
        {
            int year = DateTime.Now.Year;
            // Six years: three before the current year through two after.
            for (int i = year - 3; i <= (year + 2); i++)
            {
                this.ddl_year.Items.Add(i.ToString());
            }
        }

        public void BindMonth()
        {
            for (int i = 1; i <= 12; i++)
            {
                this.ddl_month.Items.Add(i.ToString());
            }
        }

        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }
    }
}
