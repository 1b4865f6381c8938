/*
 * Shows one purchase session read-only. The sid query value selects a purchase_session_lists row,
 * whose columns fill the labels in pnl1 and the five approval notes. A second batch fills the
 * detail repeater and the quantity and amount totals. Loading happens only on the first request,
 * and a request without sid leaves the page unfilled.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace purchase.m
{
    public partial class ck_detail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without sid the handler returns and every label stays empty. A non-numeric sid makes
            // int.Parse throw.
            if (string.IsNullOrEmpty(Request.QueryString["sid"]))
            {
                return;
            }
            else
            {
                sid = int.Parse(Request.QueryString["sid"]);
            }

            if (!this.Page.IsPostBack)
            {
                //主表数据
                string sql = " select * from purchase_session_lists where id=" + sid + "; ";

                DataSet ds = DBHelper.Instance.ExeDataSet(sql);


                
                // This assumes the session exists; an unknown sid leaves Rows empty, and indexing
                // it throws.
                DataRow row = ds.Tables[0].Rows[0];

                //底部框
                foreach (System.Web.UI.Control ctrl in pnl1.Controls)
                {
                    // Each label's ClientID is used as the column name, so label appusername reads
                    // column appusername and dt_createdate reads createdate.
                    cid = ctrl.ClientID;
                    if (ctrl is Label)
                    {
                        Label lb = (Label)ctrl;
                        if (cid.StartsWith("dt_"))
                        {
                            cid = cid.Substring(3);
                            // A bad date or a missing column is swallowed here and leaves the
                            // label blank. The else branch has no such guard.
                            try
                            {
                                lb.Text = DtHelper.GetDayTime(row[cid].ToString());
                            }
                            catch 
                            {                                 
                            }

                        }
                        else
                        {
                            // Stored <br> tags become line breaks before encoding, so they are not
                            // shown as literal markup.
                            lb.Text = HttpUtility.HtmlEncode(row[cid].ToString().Replace("<br>","\r\n"));
                        }
                    }
                }

                //附加审核信息
                lbl_noteapp.Text = HttpUtility.HtmlEncode(row["appusername"].ToString()) + "<br>" + DtHelper.GetDayTime(row["createdate"]);

                //审核
                if (row["audit1uid"].ToString() == "0")
                {
                    // A uid of "0" shows a dash in place of the note. The same check repeats for
                    // all five approval stages.
                    lbl_note1.Text = "--";
                }
                else {
                    // The note is encoded first, and then only the encoded <br> is turned back
                    // into a real tag, so line breaks are the only markup that survives.
                    lbl_note1.Text = HttpUtility.HtmlEncode(row["audit1note"].ToString()).Replace("&lt;br&gt;", "<br>"); 
                }
                if (row["audit2uid"].ToString() == "0")
                {
                    lbl_note2.Text = "--";
                }
                else
                {
                    lbl_note2.Text = HttpUtility.HtmlEncode(row["audit2note"].ToString()).Replace("&lt;br&gt;", "<br>");
                }
                if (row["cgmgruid"].ToString() == "0")
                {
                    lbl_notecgmgr.Text = "--";
                }
                else
                {
                    lbl_notecgmgr.Text = HttpUtility.HtmlEncode(row["cgmgrnote"].ToString()).Replace("&lt;br&gt;", "<br>");
                }
                if (row["mgruid"].ToString() == "0")
                {
                    lbl_notemgr.Text = "--";
                }
                else
                {
                    lbl_notemgr.Text = HttpUtility.HtmlEncode(row["mgrnote"].ToString()).Replace("&lt;br&gt;", "<br>");
                }
                if (row["audit3uid"].ToString() == "0")
                {
                    lbl_note3.Text = "--";
                }
                else
                {
                    lbl_note3.Text = HttpUtility.HtmlEncode(row["audit3note"].ToString()).Replace("&lt;br&gt;", "<br>");
                }

                //明细表
                sql = "  select * from purchase_sessiondetails where sid=" + sid;
                // The three SELECTs run as one batch and return three tables: 0 for the detail
                // rows, 1 for the summed quantity and 2 for the summed amount.
                sql += " select SUM(number) as count from purchase_sessiondetails where sid=" + sid;
                sql += "   select SUM(number*price) as price from purchase_sessiondetails where sid=" + sid;

                DataSet dsDetail = DBHelper.Instance.ExeDataSet(sql);

                // With no DataMember set, the repeater binds to the first table, which holds the
                // detail rows.
                rpt_list.DataSource = dsDetail;
                rpt_list.DataBind();

                // SUM over no rows gives NULL, so "" + DBNull yields an empty label instead of 0.
                totalnum.Text = "" + dsDetail.Tables[1].Rows[0][0];
                totalmoney.Text = "" + dsDetail.Tables[2].Rows[0][0];
            }
        }

        private int sid = 0;
        private string cid = "";
    }
}
