using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;

namespace purchase.purchase
{
    public class Ck_Detail : System.Web.UI.Page
    {
        protected Label lbl_isgive;
        protected Label lbl_process;
        protected PlaceHolder ph_audit;
        protected PlaceHolder ph_cancel;
        protected PlaceHolder pl_fh;
        protected Button btn_del;
        protected Panel pnl1;
        protected Label id;
        protected Label appusername;
        protected Label appdept;
        protected Label appemail;
        protected Label useritname;
        protected Label useritdept;
        protected Label dt_createdate;
        protected Label reason;
        protected UpdatePanel UpdatePanel1;
        protected GridView gv_applist;
        protected Label lbl_attach;
        protected Label lbl_noteapp;
        protected Label lbl_note1;
        protected Label lbl_note2;
        protected Label lbl_notecgmgr;
        protected Label lbl_notemgr;
        protected Label lbl_note3;
        protected Label lbl_flow;

        public int sid=0;

        public bool isadmin = false;
        public bool isopadmin = false;
        public int uid = 0;
        public string username = "";
        public string isgive = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Request.QueryString["sid"]))
            {
                sid = int.Parse(Request.QueryString["sid"]);
            }
            else
            {
                return;
            }
            uid = MOSS.UserHelper.GetUserId;
            isadmin = MOSS.RoleHelper.IsAdmin;
            isopadmin = MOSS.RoleHelper.IsOpAdmin;

            if (!Page.IsPostBack)
            {
                pl_fh.Visible = false;
                string sql = " select * from purchase_session_lists where id=" + sid.ToString() + "; ";
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                string cid = "";
                DataRow dr = ds.Tables[0].Rows[0];

                string process = dr["process"].ToString();
                string auditstatus = dr["auditstatus"].ToString();
                isgive = dr["isgive"].ToString();
                lbl_isgive.Text = isgive;

               
                lbl_attach.Text = dr["attachment"].ToString();

               //画出流程
                lbl_flow.Text = "(1)";
                lbl_flow.Text += (dr["audit1name"].ToString() == "" ? "--" : dr["audit1name"]);
                lbl_flow.Text += " -> ";

                lbl_flow.Text += "(2)";
                lbl_flow.Text += (dr["audit2name"].ToString() == "" ? "--" : dr["audit2name"]);
                lbl_flow.Text += " -> ";

                lbl_flow.Text += "(3)";
                lbl_flow.Text += (dr["cgmgrname"].ToString() == "" ? "--" : dr["cgmgrname"]);
                lbl_flow.Text += " -> ";

                lbl_flow.Text += "(4)";
                lbl_flow.Text += (dr["mgrname"].ToString() == "" ? "--" : dr["mgrname"]);
                lbl_flow.Text += " -> ";

                lbl_flow.Text += "(5)";
                lbl_flow.Text += (dr["audit3name"].ToString() == "" ? "--" : dr["audit3name"]);
                lbl_flow.Text += " ->(6)等待仓库发货";


                //我可以操作么
                if (dr["waituid"].ToString() == uid.ToString())
                {
                    ph_audit.Visible = true;
                }
                else
                {
                    ph_audit.Visible = false;
                }
                //工具类自动绑定
                foreach (Control ctl in pnl1.Controls)
                {
                    cid = ctl.ClientID;

                    if (ctl is Label)
                    {
                        Label lbl = (Label)ctl;
                        if (cid.StartsWith("dt_"))
                        {
                            cid = cid.Substring(3);
                            lbl.Text = MOSS.DtHelper.GetDayTime(dr[cid].ToString());
                        }
                        else
                        {
                            lbl.Text = dr[cid].ToString().Replace("<br>", "\r\n");
                        }
                    } 
                }

                lbl_noteapp.Text = dr["appusername"]?.ToString() + "<br>" + MOSS.DtHelper.GetDayTime(dr["createdate"]);
                if (dr["audit1uid"].ToString() == "0")
                {
                    lbl_note1.Text = "--";
                }
                else
                {
                    lbl_note1.Text = dr["audit1note"].ToString();
                }
                if (dr["audit2uid"].ToString() == "0")
                {
                    lbl_note2.Text = "--";
                }
                else
                {
                    lbl_note2.Text = dr["audit2note"].ToString();
                }
                if (dr["cgmgruid"].ToString() == "0")
                {
                    lbl_notecgmgr.Text = "--";
                }
                else
                {
                    lbl_notecgmgr.Text = dr["cgmgrnote"].ToString();
                }
                if (dr["mgruid"].ToString() == "0")
                {
                    lbl_notemgr.Text = "--";
                }
                else
                {
                    lbl_notemgr.Text =dr["mgrnote"].ToString();
                }
                if (dr["audit3uid"].ToString() == "0")
                {
                    lbl_note3.Text = "--";
                }
                else
                {
                    lbl_note3.Text =dr["audit3note"].ToString();
                }
                
                BindDetail();
                if (process == "2"||process=="4")
                {
                    ph_cancel.Visible = false;
                    lbl_process.Text = "申请已经取消";
                }
                else
                {
                    if (dr["issubmit"].ToString() == "1")
                    {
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
                        lbl_process.Text = "<a target=_blank href=purchase_nextstep.aspx?init=1&sid=" + sid.ToString() + ">还未提交审批,点击提交</a>";
                    }
                }

                //出库
                if (dr["appuid"].ToString() == uid.ToString())
                {
                    if (isgive == "1")
                    {
                        pl_fh.Visible = false;
                    }
                    else
                    {
                        if (isadmin || isopadmin)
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
                    if (isadmin || isopadmin)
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
        public void BindDetail()
        {
            string sql = " select *,'' as qf from purchase_sessiondetails where sid=" + sid.ToString();
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            gv_applist.DataSource = ds;
            gv_applist.DataBind();
        }
        protected void gv_applist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            string sql = "";

            if (e.CommandName == "del")
            {
                Button sj = (Button)e.CommandSource;
                GridViewRow gridr = sj.NamingContainer as GridViewRow;
                string cname = gridr.Cells[0].Text;
                sql = e.CommandArgument.ToString();
                 
                string value = "";
                 string contents = username + "删除了" + cname+" ";

                 sql = " delete from purchase_sessiondetails where id=" + int.Parse(sql).ToString();
                sql = sql + " insert into  purchase_log(appid,opusername,contents,types,fromid, toid) values(" + sid.ToString() + ",'" + username.Replace("'", "''") + "','" + contents.Replace("'", "''") + "','<font color=red>管理删除</font>'," + uid.ToString() + ",0) ; ";

                DBHelper.Instance.ExeNonquery(sql);
                BindDetail();
            }
        }

        protected void gv_applist_RowEditing(object sender, GridViewEditEventArgs e)
        {

            gv_applist.EditIndex = e.NewEditIndex;
            BindDetail();

        }
        protected void gv_applist_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gv_applist.EditIndex = -1;
            BindDetail();
        }
        protected void gv_applist_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow gvr = gv_applist.Rows[e.RowIndex];
            string id = gvr.Cells[0].Text.ToString();
            string cname = gvr.Cells[1].Text;
            string spec = gvr.Cells[2].Text;
            string num = ((TextBox)gvr.Cells[4].Controls[0]).Text;
            string price = ((TextBox)gvr.Cells[5].Controls[0]).Text;
            string intro = ((TextBox)gvr.Cells[7].Controls[0]).Text;
            string oldnum = ((Label)gvr.FindControl("lbl_oldnum")).Text;
            string oldprice = ((Label)gvr.FindControl("lbl_oldprice")).Text;
            string kid = e.Keys["id"].ToString();

            string sql = "";
            sql = " update purchase_sessiondetails set number='" + num.Replace("'", "''") + "', price='" + price.Replace("'", "''") + "', intro='" + intro.Replace("'", "''") + "' where id=" + int.Parse(kid).ToString() + " ; ";
            DBHelper.Instance.ExeNonquery(sql);

            gv_applist.EditIndex = -1;
            BindDetail();
        }

        protected void gv_applist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e.Row.RowState & DataControlRowState.Edit) != 0)
            {
                return;
            }
            else
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    sum += Convert.ToDouble(e.Row.Cells[4].Text) * Convert.ToDouble(e.Row.Cells[5].Text);
                    e.Row.Cells[6].Text = (Convert.ToDouble(e.Row.Cells[4].Text) * Convert.ToDouble(e.Row.Cells[5].Text)).ToString("0.00");
                }
                else if (e.Row.RowType == DataControlRowType.Footer)
                {
                    e.Row.Cells[5].Text = "总金额:";
                    e.Row.Cells[6].Text = sum.ToString("0.00");
                }
            }
        }
        private double sum = 0.00;
        protected void btn_del_Click(object sender, EventArgs e)
        {
            string is_give=lbl_isgive.Text;
            if (is_give == "1" || is_give == "2")
            {
                Helper.Result(this, "仓库管理员已经发货，无法取消");
            }
            else
            {
                PurchaseHelper.CancelApply(sid.ToString());
                Response.Redirect("ck_mylist.aspx");
            }
        }
    }
}
