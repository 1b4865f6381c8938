/*
 * Shows one stock-in record read-only. It fetches the header row and its detail rows in one batch.
 * It then copies header columns into the labels inside pnl1 by matching each label's ClientID to a
 * column name, and binds the header to the FormView and the detail lines to the repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace purchase.purchase
{
    public partial class rk_detail : Page
    {
        public int id=0;
        public string ordername = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                // A missing id leaves 0 and nothing is shown; a non-numeric id makes int.Parse
                // throw.
                id = int.Parse(Request.QueryString["id"]);
            }
            if (!Page.IsPostBack)
            {
                if (id > 0)
                {
                    string sql = @"
select * from purchase_po_in_lists where id=" + id + @" select * from purchase_po_in_details where po_in_id=" + id + @"";
                    DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                    string name = "";
                    // The batch returns the header in Tables[0] and the details in Tables[1]; an
                    // id with no header row makes Rows[0] throw.
                    DataRow row = ds.Tables[0].Rows[0];

                    // The order-number placeholder appears only when the record has a non-empty
                    // ordername, which is HTML-encoded for output.
                    if (row["ordername"].ToString() != "")
                    {
                        this.ph_po.Visible = true;
                        ordername = HttpUtility.HtmlEncode(row["ordername"].ToString());                  
                    }
                   
                    // Each Label's ClientID must equal a column name of the header row. A "dt_"
                    // prefix marks a date column formatted as yyyy-MM-dd; for example, dt_pi_date
                    // reads pi_date. A value that does not parse as a date leaves its label
                    // unchanged.
                    foreach (Control c in pnl1.Controls)
                    {
                        name = c.ClientID;
                        if (c is Label)
                        {
                            Label lbl = (Label)c;
                            if (name.StartsWith("dt_"))
                            {
                                name = name.Substring(3);
                                try
                                {
                                    lbl.Text = DateTime.Parse(row[name].ToString()).ToString("yyyy-MM-dd");
                                }
                                catch { }

                            }
                            else
                            {
                                // Stored "<br>" tags are turned back into line breaks before the
                                // text is HTML-encoded.
                                lbl.Text = HttpUtility.HtmlEncode(row[name].ToString().Replace("<br>", "\r\n"));
                            }
                        }
                    }

                    fm_summary.DataSource = ds.Tables[0];
                    fm_summary.DataBind();

                    rpt_list.DataSource = ds.Tables[1];
                    rpt_list.DataBind();
                }
            }
        }
    }
}
