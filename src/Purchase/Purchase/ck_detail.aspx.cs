/*
 * Shows one purchase application, chosen by the sid query value, with its approval chain, each
 * approver's note, its item lines and the total. Approvers and administrators can edit or delete
 * lines or cancel the application. Page_Load reads the purchase_session_lists row on the first
 * request only, fills the labels, binds the item grid through BindDetail and decides which panels
 * appear. The grid handlers change purchase_sessiondetails and call BindDetail again, RowDataBound
 * adds line totals into sum for the footer, and btn_del_Click relies on the isgive value that
 * Page_Load stored in lbl_isgive.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Purchase.Purchase
{
    public partial class ck_detail : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 when the query has no sid; Page_Load then returns before the user and role
        /// fields are set.
        /// </summary>
        public int sid = 0;
        public bool isadmin = false;
        public bool isopadmin = false;
        public int uid = 0;
        public string username = "";
        public string isgive = "0";
        /// <summary>
        /// Running total of number × price over the rows bound in this request. It starts at 0 each
        /// time because every request gets a new page instance.
        /// </summary>
        private double sum = 0.00;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["sid"]))
            {
                // int.Parse throws on a non-numeric sid.
                sid = int.Parse(Request.QueryString["sid"]);
            }
            else
            { return; }
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
        
            isadmin = RoleHelper.IsAdmin;
            isopadmin = RoleHelper.IsOpAdmin;
            if (!this.Page.IsPostBack)
            {
                //审批步骤
                pl_fh.Visible = false;

                string sql = " select * from purchase_session_lists where id=" + sid + "; ";
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                var columnName = "";
                // Rows[0] assumes the application exists; an unknown sid throws here.
                var dr = ds.Tables[0].Rows[0];

                var process = dr["process"].ToString();
                var auditstatus = dr["auditstatus"].ToString();
                isgive = dr["isgive"].ToString();

                // The label keeps isgive across postbacks in view state, and btn_del_Click reads
                // it from there.
                lbl_isgive.Text = isgive;

                lbl_attach.Text = dr["attachment"].ToString();

                ///状态
                lbl_flow.Text = "(1)";
                // Each approval step shows its approver's name HTML-encoded, or -- when the name
                // is empty. For example, an empty audit1name and an audit2name of X give "(1)-- ->
                // (2)X -> ...".
                lbl_flow.Text += dr["audit1name"].ToString() == "" ? "--" : HttpUtility.HtmlEncode(dr["audit1name"].ToString());
                lbl_flow.Text += " -> ";
                lbl_flow.Text += "(2)";
                lbl_flow.Text += dr["audit2name"].ToString() == "" ? "--" : HttpUtility.HtmlEncode(dr["audit2name"].ToString());
                lbl_flow.Text += " -> ";
                lbl_flow.Text += "(3)";
                lbl_flow.Text += dr["cgmgrname"].ToString() == "" ? "--" : HttpUtility.HtmlEncode(dr["cgmgrname"].ToString());
                lbl_flow.Text += " -> ";
                lbl_flow.Text += "(4)";
                lbl_flow.Text += dr["mgrname"].ToString() == "" ? "--" : HttpUtility.HtmlEncode(dr["mgrname"].ToString());
                lbl_flow.Text += " -> ";
                lbl_flow.Text += "(5)";
                lbl_flow.Text += dr["audit3name"].ToString() == "" ? "--" : HttpUtility.HtmlEncode(dr["audit3name"].ToString());
                lbl_flow.Text += " ->(6)等待仓库发货";

                //当前登陆人是审核人
                if (dr["waituid"].ToString() == uid.ToString()) //是
                {
                    // Only the user the application is waiting on sees the audit area; both ids
                    // are compared as strings.
                    ph_audit.Visible = true;
                }
                else
                {
                    ph_audit.Visible = false;
                }


                // Fills each Label in pnl1 from the column named by its ClientID, so label ids
                // must equal column names or dr[columnName] throws. Controls that are not labels
                // are ignored.
                foreach (Control c in pnl1.Controls)
                {
                    columnName = c.ClientID;

                    if (c is System.Web.UI.WebControls.Label)
                    {
                        Label l = (Label)c;
                        // A dt_ prefix marks a date column: a label named dt_createdate reads the
                        // createdate column and shows it through DtHelper.GetDayTime.
                        if (columnName.StartsWith("dt_"))
                        {
                            columnName = columnName.Substring(3);
                            l.Text = DtHelper.GetDayTime(dr[columnName].ToString());
                        }
                        else
                        {
                            // Stored <br> tags are turned into line breaks before encoding, so the
                            // label shows plain text with no markup.
                            l.Text = HttpUtility.HtmlEncode(dr[columnName].ToString().Replace("<br>", "\r\n"));
                        }
                    }

                }


              

                this.lbl_noteapp.Text = HttpUtility.HtmlEncode(dr["appusername"].ToString()) + "<br>" + DtHelper.GetDayTime(dr["createdate"]);


                // A step uid of "0" means that step has no approver and is shown as --. Otherwise
                // the note is HTML-encoded, and the encoded <br> tags are then restored so stored
                // line breaks still render. For example, "a&b<br>c" becomes "a&amp;b<br>c".
                if (dr["audit1uid"].ToString() == "0")
                { this.lbl_note1.Text = "--"; }
                else
                { this.lbl_note1.Text = HttpUtility.HtmlEncode(dr["audit1note"].ToString()).Replace("&lt;br&gt;", "<br>"); }


                if (dr["audit2uid"].ToString() == "0")
                { this.lbl_note2.Text = "--"; }
                else
                { this.lbl_note2.Text = HttpUtility.HtmlEncode(dr["audit2note"].ToString()).Replace("&lt;br&gt;", "<br>"); }


                if (dr["cgmgruid"].ToString() == "0")
                { this.lbl_notecgmgr.Text = "--"; }
                else
                { this.lbl_notecgmgr.Text = HttpUtility.HtmlEncode(dr["cgmgrnote"].ToString()).Replace("&lt;br&gt;", "<br>"); }


                if (dr["mgruid"].ToString() == "0")
                { this.lbl_notemgr.Text = "--"; }
                else
                { this.lbl_notemgr.Text = HttpUtility.HtmlEncode(dr["mgrnote"].ToString()).Replace("&lt;br&gt;", "<br>"); }


                if (dr["audit3uid"].ToString() == "0")
                { this.lbl_note3.Text = "--"; }
                else
                { this.lbl_note3.Text = HttpUtility.HtmlEncode(dr["audit3note"].ToString()).Replace("&lt;br&gt;", "<br>"); }

               

                BindDetail();
        
                //申请状态
                if (process == "2" || process == "4")
                {
                    // A process value of 2 or 4 means the application was cancelled; this hides
                    // the cancel area and takes priority over the audit status.
                    ph_cancel.Visible = false;
                    lbl_process.Text = "申请已经取消";
                }
                else
                {
                    if (dr["issubmit"].ToString() == "1")
                    {
                        // For a submitted application, auditstatus 1 means approved (shown as
                        // shipped when isgive is 1), -1 means rejected and 0 means pending. Any
                        // other value leaves the label with its markup text.
                        if (auditstatus == "1")
                        {
                            lbl_process.Text = "审批通过";
                            if (isgive == "1")
                            {
                                lbl_process.Text = "已经发货";
                            }
                        }
                        if (auditstatus == "-1")
                        {
                            lbl_process.Text = "审批拒绝";
                        }
                        if (auditstatus == "0")
                        {
                            lbl_process.Text = "审批中";
                        }
                    }
                    else
                    {
                        // An application that has not been submitted gets a link that opens
                        // purchase_nextstep.aspx with init=1 for this sid.
                        lbl_process.Text = "<a target=_blank href=purchase_nextstep.aspx?init=1&sid=" + sid + ">还未提交审批,点击提交</a>";
                    }
                }

                //操作空间
                if (dr["appuid"].ToString() == uid.ToString())
                {
                    // This branch and the else branch below give the same result: pl_fh shows only
                    // when isgive is not "1" and RoleHelper reports IsAdmin or IsOpAdmin.
                    if (isgive == "1")
                    {
                        pl_fh.Visible = false;
                    }
                    else
                    {
                        if (isadmin == true || isopadmin == true)
                        {
                            pl_fh.Visible = true;
                        }
                        else
                        {
                            pl_fh.Visible = false;
                        }
                    }
                }
                else
                {
                    if (isadmin == true || isopadmin == true)
                    {
                        if (isgive == "1")
                        {
                            pl_fh.Visible = false;
                        }
                        else
                        {
                            pl_fh.Visible = true;
                        }
                    }
                    else
                    {
                        pl_fh.Visible = false;
                    }
                }
            }
        }

        //读取详情
        public void BindDetail()
        {
            // Loads every line of this application, adding an empty qf column for the grid.
            string sql = " select *,'' as qf from purchase_sessiondetails where sid=" + sid;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            gv_applist.DataSource = ds;
            gv_applist.DataBind();
        }

        //删除条目
        protected void gv_applist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string did = "";
            if (e.CommandName == "del")
            {
                Button btnsender = (Button)e.CommandSource;//获取当前的按钮
                // The row is taken from the clicked button's naming container; its first cell's
                // text is used only in the log message.
                GridViewRow gvrow = btnsender.NamingContainer as GridViewRow;//获取当前的行
                string speccode = gvrow.Cells[0].Text;
                did = e.CommandArgument.ToString();
                int detailid;
                // If the CommandArgument is not an integer, the handler ends without changing
                // anything.
                if (!int.TryParse(did, out detailid))
                {
                    return;
                }

                string esql = "";
                string content = username + "删除了" + speccode + " ";

                // The delete and the log insert are sent as one batch in a single ExeNonquery
                // call. The log row records sid as appid, the current uid as fromid and 0 as toid,
                // and quotes in the text are doubled so it stays inside the SQL literals.
                esql = " delete from purchase_sessiondetails where id=" + detailid;
                esql += " insert into  purchase_log(appid,opusername,contents,types,fromid, toid) values(" + sid + ",'" + username.Replace("'", "''") + "','" + content.Replace("'", "''") + "','<font color=red>管理删除</font>'," + uid + ",0) ; ";
                DBHelper.Instance.ExeNonquery(esql);


                BindDetail();
            }

        }

        //编辑条目
        protected void gv_applist_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The grid is bound by hand, so a change to EditIndex only shows after BindDetail
            // rebinds it.
            gv_applist.EditIndex = e.NewEditIndex;
            BindDetail();
        }

        //取消编辑
        protected void gv_applist_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gv_applist.EditIndex = -1;
            BindDetail();
        }
        //更新updating
        protected void gv_applist_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow gridRow = gv_applist.Rows[e.RowIndex];

            string speccode = gridRow.Cells[0].Text;
            string product = gridRow.Cells[1].Text;
            string unit = gridRow.Cells[2].Text;

            // In edit mode the editable columns render a TextBox as the first control of cells 4,
            // 5 and 7; cells 0 to 2 are read as plain text.
            string num = ((TextBox)gridRow.Cells[4].Controls[0]).Text;
            string price = ((TextBox)gridRow.Cells[5].Controls[0]).Text;
            string intro = ((TextBox)gridRow.Cells[7].Controls[0]).Text;

            string oldnum = ((Label)gridRow.FindControl("lbl_oldnum")).Text;
            string oldprice = ((Label)gridRow.FindControl("lbl_oldprice")).Text;

            //for updating statement
            string id = gv_applist.DataKeys[e.RowIndex]["id"].ToString();
            string sql = "";
            int rowid;
            // DataKeys needs id among the grid's DataKeyNames; a key that is not an integer stops
            // the update.
            if (!int.TryParse(id, out rowid))
            {
                return;
            }

            // number and price are written as quoted strings that SQL Server converts to the
            // column types, so non-numeric input makes the command fail with a SqlException.
            sql = " update purchase_sessiondetails set number='" + num.Replace("'", "''") + "', price='" + price.Replace("'", "''") + "', intro='" + intro.Replace("'", "''") + "' where id=" + rowid + " ; ";

            DBHelper.Instance.ExeNonquery(sql);
            // Resetting EditIndex before rebinding shows the row read-only again.
            gv_applist.EditIndex = -1;
            BindDetail();
        }

        protected void gv_applist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //不是编辑模式
            if ((e.Row.RowState & DataControlRowState.Edit) != 0)
            {

            }
            else
            {
                // Rows in edit mode hold text boxes instead of cell text, so they are skipped and
                // not added to sum. For a data row, the line total is number × price with two
                // decimals, so 3 and 12.5 give 37.50; cells 4 and 5 must hold numeric text.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    sum += System.Convert.ToDouble(e.Row.Cells[4].Text) * (System.Convert.ToDouble(e.Row.Cells[5].Text));

                    e.Row.Cells[6].Text = (System.Convert.ToDouble(e.Row.Cells[4].Text) * (System.Convert.ToDouble(e.Row.Cells[5].Text))).ToString("0.00");
                }
                else if (e.Row.RowType == DataControlRowType.Footer)
                {
                    // The footer is bound after all data rows, so sum is complete at this point.
                    e.Row.Cells[5].Text = "总金额:";
                    e.Row.Cells[6].Text = sum.ToString("0.00");
                }
            }
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            // isgive comes from the label filled on first load; the values 1 and 2 block
            // cancelling.
            string issend = lbl_isgive.Text;
            if (issend == "1" || issend == "2")
            {
                Helper.Result(this, "仓库管理员已经发货，无法取消");
            }
            else
            {
                // CancelApply takes sid as a string, and Response.Redirect then ends the current
                // request.
                BLL.PurchaseHelper.CancelApply(sid.ToString());
                Response.Redirect("ck_mylist.aspx");
            }
        }
    }
}
