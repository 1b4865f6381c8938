/*
 * Builds a yearly table of issued purchase amounts per department and month and writes it into the
 * items literal. On the first request, Page_Load turns each year button's offset CommandArgument
 * into an absolute year, highlights the current year and binds it. lby_click switches to the
 * clicked year. Bind totals the amounts in SQL and then fills one row template per department.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

namespace purchase.purchase
{
    public class table_ck_dept : System.Web.UI.Page
    {
        protected PlaceHolder ph_month;
        protected LinkButton lb_y1;
        protected LinkButton lb_y2;
        protected LinkButton lb_y3;
        protected LinkButton lb_y4;
        protected LinkButton lb_y5;
        protected LinkButton lb_y6;
        protected LinkButton lb_y7;
        protected LinkButton lb_y8;
        protected Literal items;

        /// <summary>
        /// $dept$ takes the department and $1$ to $12$ take the months. "$1$" is not a substring of
        /// "$10$", "$11$" or "$12$", so replacing the months in order never corrupts a later
        /// placeholder.
        /// </summary>
        string template = "  <tr><td>$dept$</td><td>$1$</td><td>$2$</td><td>$3$</td><td>$4$</td><td>$5$</td><td>$6$</td><td>$7$</td><td>$8$</td><td>$9$</td><td>$10$</td><td>$11$</td><td>$12$</td></tr>";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                int year = DateTime.Now.Year;
                this.ViewState["year"] = year;

                foreach (Control ctl in ph_month.Controls)
                {
                    if (ctl is LinkButton)
                    {
                        LinkButton lb = (LinkButton)ctl;
                        // Each CommandArgument starts as an offset from the current year; an
                        // offset of -1, for example, labels the button with the previous year.
                        // After this loop the argument holds the absolute year, which lby_click
                        // and setCurrentMonth compare against.
                        lb.Text = (year + int.Parse(lb.CommandArgument)) + "年";
                        lb.CommandArgument = (year + int.Parse(lb.CommandArgument)).ToString();
                    }
                }

                setCurrentMonth(year);

                Bind(int.Parse(this.ViewState["year"].ToString()));
            }
        }

        public void Bind(int year)
        {
            StringBuilder sb = new StringBuilder();
            // The query sums number*price per department and month, cast to two decimals, for
            // dates on or after January 1 of the year and before January 1 of the next. Only rows
            // with isgive=1 and process 1, 3 or 5 count.
            string sql = @" select useritdept dept,cast(SUM(number*price) as  decimal(10,2)) amount, month(purchase_session_lists.createdate) as month  from purchase_sessiondetails inner join purchase_session_lists on purchase_sessiondetails.sid=purchase_session_lists.id
 where purchase_session_lists.createdate>='" + year + @"-1-1' and  purchase_session_lists.createdate<'" + (year + 1) + @"-1-1'   and isgive=1 and process in (1,3,5)  group by useritdept,  month(purchase_session_lists.createdate) ";

            DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];


            List<string> depts = new List<string>();

            foreach (DataRow row in dt.Rows)
            {
                depts.Add(row["dept"].ToString());
            }

            // Distinct keeps first-seen order, so each department gets exactly one table row.
            depts = depts.Distinct().ToList();

            string line = template;
            string value = "";
            foreach (string item in depts)
            {
                line = template;
                line = line.Replace("$dept$", item);

                for (int i = 1; i <= 12; i++)
                {
                    value = ""; 
                    DataView dv = dt.DefaultView;
                    // Quotes are doubled for the DataView filter expression. The GROUP BY gives at
                    // most one row per department and month, so dv[0] is the only match, and
                    // months with no row show "--".
                    dv.RowFilter = "dept='" + item.Replace("'", "''") + "' and month=" + i;
                    if (dv.Count > 0)
                    {
                        value = dv[0]["amount"].ToString();
                    }
                    else
                    {
                        value = "--";
                    }

                    line = line.Replace("$" + i + "$", value);
                }
              
                sb.Append(line);



            }
            items.Text = sb.ToString();


        }

        public void lby_click(object sender, EventArgs e)
        {
            // sender must be one of the LinkButtons in ph_month, whose CommandArgument already
            // holds an absolute year.
            LinkButton lb = (LinkButton)sender;

            string year = lb.CommandArgument;
            this.ViewState["year"] = year;

            setCurrentMonth(int.Parse(year));

            Bind(int.Parse(year));
        }

        /// <summary>
        /// Highlights the year button whose CommandArgument equals the given year with bg-green and
        /// resets every other button.
        /// </summary>
        public void setCurrentMonth(int year)
        {
            foreach (Control ctl in ph_month.Controls)
            {
                if (ctl is LinkButton)
                {
                    LinkButton lb = (LinkButton)ctl;
                    if (lb.CommandArgument == year.ToString())
                    {
                        lb.CssClass = "btn btn-flat btn-sm bg-green";
                    }
                    else
                    {
                        lb.CssClass = "btn btn-flat btn-sm";
                    }
                }
            }

        }

 
    }
}
