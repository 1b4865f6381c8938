/*
 * Renders a supplier-by-month table of purchase-in amounts for one year as raw HTML rows. On first
 * load, Page_Load turns each LinkButton in ph_month from a year offset into an absolute year, then
 * highlights and binds the current year. Clicking a year button runs lby_click, which stores that
 * year in ViewState, moves the highlight and rebinds. Bind sums number*price per supplier and
 * month, then fills one copy of template per distinct supplier, putting each month's amount or
 * "--" into its placeholder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace purchase.purchase
{
    public partial class table_rk_supply : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack) {
                var currentyear = DateTime.Now.Year;
                this.ViewState["year"] = currentyear;
                foreach (Control item in ph_month.Controls) {
                    if (item is LinkButton) {
                        LinkButton lb = (LinkButton)item;
                        // CommandArgument starts out as an offset from the current year, so an
                        // offset of -1 labels the button with last year.
                        lb.Text = (currentyear + int.Parse(lb.CommandArgument)) + "年";
                  
                        // This is overwritten only after the label is built, because the label
                        // reads the offset. From here on it holds the absolute year that lby_click
                        // and setCurrentMonth use.
                        lb.CommandArgument = (currentyear + int.Parse(lb.CommandArgument))+"";
                    }
                }
                setCurrentMonth(currentyear);
                this.Bind(int.Parse(this.ViewState["year"].ToString()));
            }
        }
        public void Bind(int year)
        {
            StringBuilder sb = new StringBuilder();
            // Rows are taken from January 1 of year up to, but not including, January 1 of year+1.
            // Sums are cast to decimal(10,0), so they carry no decimal places.
            string sql = " select \r\n" +
"supplyname as dept,\r\n\r\n" +

"cast(SUM(number*price) as  decimal(10,0)) amount,\r\n" +
"month(purchase_po_in_lists.createdate) as month\r\n" +
" from purchase_po_in_details inner join purchase_po_in_lists on \r\n" +
"purchase_po_in_details.po_in_id=purchase_po_in_lists.id\r\n" +
" where purchase_po_in_lists.createdate>='"+year+"-1-1' and " +
" purchase_po_in_lists.createdate<'" + (year+1) + "-1-1' "+
"  group by supplyname, " +
" month(purchase_po_in_lists.createdate) ";
            DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];
            List<string> supplies = new List<string>();
            foreach (DataRow dr in dt.Rows) {
                supplies.Add(dr["dept"].ToString());
            }
            // A supplier appears once for each month with purchases, so duplicates are removed to
            // give one table row per supplier.
            supplies = supplies.Distinct().ToList();
            string line = template;
            string value = "";
            foreach (string supply in supplies) {
                // This is reset for each supplier because the previous line already has its
                // placeholders filled.
                line = template;
                line = line.Replace("$dept$", HttpUtility.HtmlEncode(supply));
                for (int m = 1; m <= 12; m++) {
                    value = "";
                    DataView dv = dt.DefaultView;
                    // Quotes in the name are doubled for the RowFilter expression. Since the query
                    // grouped by supplier and month, at most one row matches.
                    dv.RowFilter = "dept='" + supply.Replace("'", "''") + "' and " +
                        "month=" + m + "";
                    if (dv.Count > 0) {
                        value = dv[0]["amount"].ToString();
                    }
                    else {
                        value = "--";
                    }
                    // Placeholders have $ on both sides, so replacing $1$ leaves $10$, $11$ and
                    // $12$ intact.
                    line = line.Replace("$" + m + "$", value);
                }
                sb.Append(line);
            }
            // The Literal receives raw markup, which is why the supplier name is HTML-encoded when
            // the line is built.
            this.items.Text = sb.ToString();
        }
        public void lby_click(object sender, System.EventArgs e) {
            LinkButton btn = (LinkButton)sender;
            string year = btn.CommandArgument;
            this.ViewState["year"] = year;
            setCurrentMonth(int.Parse(year));
            this.Bind(int.Parse(year));
        }
        /// <summary>
        /// Gives the bg-green class to each ph_month button whose CommandArgument equals year and
        /// resets the class of every other button.
        /// </summary>
        public void setCurrentMonth(int year) {
            foreach (Control item in ph_month.Controls) {
                if (item is LinkButton) {
                    LinkButton lb = (LinkButton)item;
                    
                   
                    if (lb.CommandArgument == year .ToString()) {
                        lb.CssClass = "btn btn-flat btn-sm bg-green";
                    }
                    else {
                        lb.CssClass = "btn btn-flat btn-sm";
                    }
                }
            }
        }
        /// <summary>
        /// Row markup for one supplier: $dept$ takes the encoded name and $1$ through $12$ take the
        /// monthly amounts.
        /// </summary>
        string template="  <tr><td>$dept$</td><td>$1$</td><td>$2$</td><td>$3$</td><td>$4$</td><td>$5$</td><td>$6$</td><td>$7$</td><td>$8$</td><td>$9$</td><td>$10$</td><td>$11$</td><td>$12$</td></tr>";
    }
}
