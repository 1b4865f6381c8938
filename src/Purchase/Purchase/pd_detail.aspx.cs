/*
 * Shows one stock-check record and its lines for the id query value. The header row fills the
 * labels in pnl1 by matching each label's ClientID to a column name. A dt_ prefix marks a date
 * shown as yyyy-MM-dd. The lines bind to rpt_list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace purchase.purchase
{
    public partial class pd_detail : System.Web.UI.Page
    {
        public int id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                 // int.Parse throws on a value that is not an integer; without an id, id stays 0
                 // and nothing is bound.
                 id =int.Parse( Request.QueryString["id"]);
            }
            if (!Page.IsPostBack)
            {
                if (id > 0)
                {
                    // Two selects in one batch: Tables[0] is the header and Tables[1] holds its
                    // lines. The code below reads Rows[0], so the record is expected to exist.
                    string sql = @"
select * from purchase_pd_lists where id="+id+" select * from purchase_pd_details where pdid="+id;
                    System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                    string name = "";
                    DataRow row =ds.Tables[0].Rows[0];
                    foreach (Control c in pnl1.Controls)
                    {
                        name = c.ClientID;
                        if (c is Label)
                        {
                            Label lb = (Label)c;
                            if (name.StartsWith("dt_"))
                            {
                                name = name.Substring(3);
                                try
                                {
                                    lb.Text = DateTime.Parse(row[name].ToString()).ToString("yyyy-MM-dd");
                                }
                                catch { }
                            }
                            else
                            {
                                // A <br> in the stored text becomes a line break.
                                lb.Text = row[name].ToString().Replace("<br>", "\r\n");
                            }
                        }
                    }

                    rpt_list.DataSource = ds.Tables[1] ;
                    rpt_list.DataBind();
 

                }
            }
        }
    }
}
