/*
 * Lets an operator edit the item lines of one request, chosen by the sid query value, and lets an
 * administrator delete lines or the whole request. Page_Load reads the user's id, name and two
 * role flags, and on first load calls Bind. Bind fetches the request header and its detail rows in
 * one batch, copies header columns into the labels of pnl1 and binds the details to gv_applist.
 * The delete, edit, cancel and update handlers each change the database or EditIndex and then call
 * Bind again. RowDataBound computes line amounts and adds them to sum for the footer.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace purchase.purchase
{
    public partial class ck_edit : System.Web.UI.Page
    {
        public string sid = "0";
        public int uid = 0;
        string username = "";
        public bool isadmin = false;//管理员，只有管理员有权限删除申请
        public bool isopadmin = false;//操作员，是否有权限编辑提交的单据
        /// <summary>
        /// Running total of quantity times price. gv_applist_RowDataBound fills it and the footer
        /// row reads it. It starts at 0 for every request.
        /// </summary>
        double sum = 0;
        protected void Page_Load(object sender, EventArgs e)
        { uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            isadmin = UserHelper.IsInAnyRoles(PurchaseConst.Administrator);
            isopadmin = UserHelper.IsInAnyRoles(PurchaseConst.AutidRole);
            // With no sid nothing is bound, and sid stays "0" for any later handler.
            if (string.IsNullOrEmpty(Request.QueryString["sid"])) { }
            else
            {
                int n;
                // The parsed integer is formatted again, so only digits reach the SQL text. For
                // example "42" stays "42" and "12abc" becomes "0".
                sid = int.TryParse(Request.QueryString["sid"], out n) ? n.ToString() : "0";
                // Postbacks skip this so the grid keeps its view state; each grid handler calls
                // Bind itself after it changes data.
                if (!Page.IsPostBack)
                {
                    //判断权限
                    if (!isopadmin) {
                        Helper.Result(this, "无权编辑，如果您确定有权限，请重新登录后尝试打开。", "default.aspx");
                    }
                    Bind();
                }
            }
        }
        public  void Bind() 
        {
            string sql = "";
            //显示详细
            sql = " select * from purchase_session_lists where id=" + sid;
            // Two statements in one batch return two tables: Tables[0] is the header row and
            // Tables[1] holds the item lines.
            sql += "  select *  from purchase_sessiondetails where sid="+sid+" ";
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0)
            {
                Helper.Result(this, "申请已经删除");
            }
            else 
            {
                if (ds.Tables[0].Rows.Count > 0) 
                {
                    // isgive values 1 and 2 count as already issued. Non-administrators get a
                    // message and both edit panels are hidden, while administrators keep them.
                    if (ds.Tables[0].Rows[0]["isgive"].ToString() == "1" || ds.Tables[0].Rows[0]["isgive"].ToString() == "2")//已经领取
                    {
                        if (!isadmin)
                        {
                            Helper.Result(this, "物品已经发放，无法再次编辑");
                            pl_edit.Visible = false;
                            pl_fh.Visible = false;
                        }
                    }
                }
                string columnName = "";
                DataRow drow = ds.Tables[0].Rows[0]; 
                // Each Label in pnl1 is filled from the column named after its ClientID, so a
                // label named reason shows the reason column. A dt_ prefix is stripped and the
                // value is shown as a date, so dt_createdate shows createdate as yyyy-MM-dd.
                foreach (Control c in pnl1.Controls)
                {
                    columnName = c.ClientID;
                    if (c is Label)
                    {
                        Label lb = (Label)c;
                        
                        if (columnName.StartsWith("dt_")) 
                        { columnName = columnName.Substring(3);
                        try
                        {
                            // A value that does not parse as a date leaves the label unchanged,
                            // because the exception is swallowed.
                            lb.Text = DateTime.Parse(drow[columnName].ToString()).ToString("yyyy-MM-dd");
                        }
                        catch { }
                        }
                        else
                        {
                            // Stored <br> tags are turned into line breaks before HTML encoding;
                            // otherwise they would appear as literal tag text.
                            lb.Text = HttpUtility.HtmlEncode(drow[columnName].ToString().Replace("<br>","\r\n"));
                        }
                    }
                }
                gv_applist.DataSource = ds.Tables[1];
                gv_applist.DataBind();
            }
        }

        protected void gv_applist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string sql = "";
            if (e.CommandName == "del")
            {
                if (!isadmin)
                {
                    ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "click", "alert('您只有编辑权限，如需删除，请联系系统管理员')", true);
                }
                else
                {

                    Button btn = (Button)e.CommandSource;
                    // The row is found through the button's naming container, and its first cell
                    // holds the item name used in the log text.
                    GridViewRow gvr = (GridViewRow)(btn.NamingContainer);//获取所在行

                    string itemname = gvr.Cells[0].Text;//取得名称
                    //删除物品
                    string detailId = int.Parse(e.CommandArgument.ToString()).ToString();

                    string olog = username+"删除了"+itemname+" ";
                    // The line is removed and the log entry written in one batch. The log type is
                    // stored as HTML markup, fromid is the acting user and toid is 0.
                    sql = " delete from purchase_sessiondetails where id=" + detailId;
                    sql += " insert into  purchase_log(appid,opusername,contents,types,fromid, toid) values(" + sid + ",'"+username.Replace("'", "''")+"','" + olog.Replace("'", "''") + "','<font color=red>管理员删除</font>'," + uid + ",0) ; ";

                    DBHelper.Instance.ExeNonquery(sql);
                    Bind();//回发
                }
            }
        }
        //初始化行编辑状态为修改模式
        protected void gv_applist_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex does not redraw the grid by itself; Bind must run so the row
            // renders its edit controls.
            gv_applist.EditIndex = e.NewEditIndex;
            Bind();
        }
        //初始化行编辑状态为取消模式     
        protected void gv_applist_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gv_applist.EditIndex = -1;
            Bind();
        }
        #region "保存修改的记录"
        /// <summary>
        /// 保存修改的记录
        /// </summary>
        protected void gv_applist_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Cell positions must match the grid's column order. Cells 3, 4 and 6 are read from
            // the textboxes of the edit row, and the previous quantity and price come from the
            // lbl_oldnum and lbl_oldprice labels for the log.
            GridViewRow gvr = gv_applist.Rows[e.RowIndex];
            string prodname = gvr.Cells[0].Text ;
            string bqty = gvr.Cells[1].Text;
            string unit = gvr.Cells[2].Text;
            string qty = ((TextBox)gvr.Cells[3].Controls[0]).Text;
            string mdfcont = ((TextBox)gvr.Cells[6].Controls[0]).Text;
            string price = ((TextBox)gvr.Cells[4].Controls[0]).Text;
            string oldqy = ((Label)gvr.FindControl("lbl_oldnum")).Text;
            string oldpri =((Label)gvr.FindControl("lbl_oldprice")).Text; ;
            //具体参阅：http://msdn.microsoft.com/zh-cn/library/system.web.ui.webcontrols.gridviewupdateeventargs.keys.aspx
            string id = int.Parse(gv_applist.DataKeys[e.RowIndex]["id"].ToString()).ToString() ;
            string sql = "";
            // Quantity, price and note are written exactly as typed, with single quotes doubled,
            // and the row key is taken from DataKeys as an integer.
            sql =" update purchase_sessiondetails set number='" + qty.Replace("'", "''") + "', price='" + price.Replace("'", "''") + "', intro='" + mdfcont.Replace("'", "''") + "'" +
            " where id=" + id  + " ; ";
            string olog = username + "修改了名为" + prodname + "的物品, 数量由" + oldqy + "变更为" + qty + ", 价格由"
                + oldpri + "变更为"+ price+"";
            sql += " insert into  purchase_log(appid,opusername,contents,types,fromid, toid) values(" + sid + ",'" + username.Replace("'", "''") + "','" + olog.Replace("'", "''") + "','数据变更'," + uid + ",0) ; ";
            
            DBHelper.Instance.ExeNonquery(sql);
            gv_applist.EditIndex = -1;
            Bind();
        }
        #endregion
        #region "行绑定处理"
        /// <summary>
        ///行绑定处理
        /// </summary>
        protected void gv_applist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Rows in edit mode hold textboxes instead of text in cells 3 and 4, so they are
            // skipped and add nothing to sum.
            if ((e.Row.RowState & DataControlRowState.Edit) != 0)
            {
                // 行处于编辑状态
            }
            else
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {

                    // Cells 3 and 4 hold quantity and price as text. For example, 3 and 12.5 add
                    // 37.5 to sum and cell 5 shows 37.50. Text that is not a number throws a
                    // FormatException.
                    sum += Convert.ToDouble(e.Row.Cells[3].Text) * Convert.ToDouble(e.Row.Cells[4].Text);
                    e.Row.Cells[5].Text = (Convert.ToDouble(e.Row.Cells[3].Text) * Convert.ToDouble(e.Row.Cells[4].Text)).ToString("0.00");

                }
                else if (e.Row.RowType == DataControlRowType.Footer)
                {
                    // The footer binds after every data row, so by this point sum holds the total
                    // of all displayed lines.
                    e.Row.Cells[4].Text = "总金额:";
                    e.Row.Cells[5].Text = sum.ToString("0.00");
                }
            }
        }
        #endregion

        protected void btn_del_Click(object sender, EventArgs e)
        {
            if (!isadmin)
            {
                ScriptManager.RegisterClientScriptBlock(UpdatePanel1, this.GetType(), "click", "alert('您只有编辑权限，如需删除，请联系系统管理员')", true);
            }
            else
            {
                //删除子表
                string sql = " delete from purchase_sessiondetails where sid=" + id.Text;
                // Item lines are removed first, keyed by the id label that Bind filled from the
                // header's id column. The header row is then removed by sid, in the same batch.
                sql += " delete from purchase_session_lists where id=" + sid;
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "删除成功", "ck_fh.aspx");
            }
        }
        
    }
}
