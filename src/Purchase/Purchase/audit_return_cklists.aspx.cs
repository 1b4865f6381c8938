/*
 * Lists CKType.借用 requests from purchase_session_lists, filtered by dispatch status, return
 * status, creation date range and keyword, and lets users cancel a request or start its return.
 * Bind builds one SQL string from the current filter controls and rebinds the ListView. The first
 * load, every filter change, the search button and each row command all call it. GetGiveStatus,
 * GetReturnStatus and FormatData turn row codes into coloured labels and dates, and
 * lv_lists_ItemDataBound reads the same codes to decide which row actions show. The codes are:
 * process 2 is cancelled; audit3status -1, 0 and 1 are rejected, waiting and approved; isgive 0, 1
 * and 2 are waiting, dispatched and none; isreturn 0, 1, -1 and 9 are not returned, returned,
 * failed and in progress.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public class audit_return : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddl_auditstatus;
        protected System.Web.UI.WebControls.DropDownList ddl_returnstatus;
        protected System.Web.UI.WebControls.TextBox txt_start;
        protected System.Web.UI.WebControls.TextBox txt_end;
        protected System.Web.UI.WebControls.TextBox txt_key;
        protected System.Web.UI.WebControls.Button btnsearch;
        protected System.Web.UI.WebControls.ListView lv_lists;
        protected System.Web.UI.WebControls.DataPager DataPager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds here. Postbacks rebind through the event handlers, each
            // of which calls Bind.
            if (!Page.IsPostBack)
            {
              Bind();
            }
        }

        //绑定数据
        public void Bind()
        {
            // Every query is limited to CKType.借用 rows. The filters below are added as extra
            // and-clauses on this base.
            string sql = " select return_date,  isreturn, process, id,appusername,appdept, audit3status,createdate , product, useritname, useritdept,isgive ,reason,specs  from purchase_session_lists where ck_type='"+ CKType.借用+"' ";

            //发货状态
            string action = ddl_auditstatus.SelectedItem.Value;
            // These values combine audit3status and isgive. "1-0" means approved but not yet
            // dispatched, and "1-1" means approved and dispatched. An empty value adds no clause,
            // and so does any value not listed.
            switch (action)
            {
                case "":
                    break;
                case "0":
                    sql += " and  audit3status=0 and   process=1  ";
                    break;
                 
                case "-1":
                    sql += " and  audit3status=-1 and   process=1  ";
                    break;
              
                case "1-0":
                    sql += " and  audit3status=1 and   process=1 and isgive=0  ";
                    break;
               
                case "1-1":
                    sql += " and  audit3status=1 and   process=1 and isgive=1  ";
                    break;
              
            }
            //归还状态
            action = ddl_returnstatus.SelectedItem.Value;
            // Every return filter requires isgive=1, because only dispatched items can be
            // returned. "-9" selects isreturn=9, the in-progress state that the return command
            // sets.
            switch (action)
            {
                case "":
                    break;
                
                case "1-0":
                    sql += " and isgive=1 and isreturn=0  ";
                    break;
                case "1-1":
                    sql += " and isgive=1 and isreturn=1  ";
                    break;
                case "1--1":
                    sql += " and isgive=1 and isreturn=-1  ";
                    break;
                case "-9":
                    sql += " and isgive=1 and isreturn=9  ";
                    break;
            }


            DateTime start, end;
            // The start bound is used only when the text parses as a date. The raw text is
            // inserted with single quotes doubled.
            if (txt_start.Text != "" && DateTime.TryParse(txt_start.Text, out start))
            {
                sql += " and createdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            if (txt_end.Text != "" && DateTime.TryParse(txt_end.Text, out end))
            {
                // The end bound moves forward one day and is compared with <. For an end day D the
                // bound is midnight of D+1, so rows created late on D still match.
                sql += " and createdate<'" + end.AddDays(1) + "'";
            }
            if (txt_key.Text != "")
            {
                // The keyword matches anywhere in product and specs joined by a space, so one
                // search covers both columns.
                sql += " and product+' '+specs like '%" + txt_key.Text.Replace("'", "''") + "%' ";
            }

            // Rows are listed newest id first.
            sql += "  order by id desc  ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }


      
        /// <summary>
        /// The checks run in a fixed order. Cancelled wins over any audit state, then rejected,
        /// then waiting, and only approved rows look at isgive. An approved row with an unexpected
        /// isgive, or an audit3status outside -1, 0 and 1, gives an empty string.
        /// </summary>
        public string GetGiveStatus(object process,object audit3status, object isgive)
        {


            if (process.ToString() == "2")
            {
                return "<font color=gray>已取消</font>";
            }
                
            
            else if (audit3status.ToString() == "-1")
            {
                return "<font color=red>审批拒绝</font>";
            }
            else if (audit3status.ToString() == "0")
            {
                return "<font color=orange>等待审批</font>";
            }
            else
            {
                if (audit3status.ToString() == "1")
                {
                    if (isgive.ToString() == "0")
                    {
                        return "<font color=green>等待发货</font>";
                    }
                    else if (isgive.ToString() == "1")
                    {
                        return "<font color=red>已发货</font>";
                    }
                    else if (isgive.ToString() == "2")
                    {
                        return "<font color=black>--</font>";
                    }
                }
                return "";
            }
        
        }

        /// <summary>
        /// Cancelled wins first. Otherwise only dispatched rows (isgive 1) show a return state, and
        /// every other combination shows "--".
        /// </summary>
        public string GetReturnStatus(object process, object isgive, object isreturn)
        {
            if (process.ToString() == "2")
            {
                return "<font color=gray>已取消</font>";
            }
          
            else
            {
                if (isgive.ToString() == "1")
                {
                    if (isreturn.ToString() == "0")
                    {
                        return "<font color=orange>未归还</font>";
                    }
                    else if (isreturn.ToString() == "1")
                    {
                        return "<font color=green>已归还</font>";
                    }else if (isreturn.ToString() == "-1")
                    {
                        return "<font color=red>归还失败</font>";
                    }
                    else if (isreturn.ToString() == "9")
                    {
                        return "<font color=blue>归还中</font>";
                    }
                }
                return "--";
            }

        }



        /// <summary>
        /// Empty input and any date in year 1900 both give an empty string. Other values must parse
        /// as dates, or DateTime.Parse throws.
        /// </summary>
        public string FormatData(object _d)
        {
            if (_d.ToString() == "")
            {
                return "";
            }

            DateTime d = DateTime.Parse(_d.ToString());
            if (d.Year == 1900)
            {
                return "";
            }
            return d.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Row buttons send their row id as CommandArgument, and the command name is compared in
        /// lower case.
        /// </summary>
        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                string id = e.CommandArgument.ToString(); //读取序列ID

                // The dispatch flag comes from a label rendered in the row, so it reflects the
                // state at the last bind, not a fresh read.
                string isgive = (e.Item.FindControl("lbl_isgive") as Label).Text;
                // Users outside PurchaseConst.OpAdmin cannot cancel once isgive is 1 or 2. Admins
                // skip this check and can cancel in any state.
                if (!UserHelper.IsInAnyRoles(PurchaseConst.OpAdmin))
                {
                    if (isgive == "1" || isgive == "2")
                    {
                        Helper.Result(this, "仓库管理员已经发货或者订单删除，无法取消，如需取消请联系管理员");
                        return;
                    }
                    
                    
                }

                SqlParameter[] delParms = new SqlParameter[] {
                    new SqlParameter("@id", id)
                };
                // Cancelling sets process=2 and isgive=2 together. Both status helpers then show
                // the row as cancelled, and its actions hide on rebind.
                DBHelper.Instance.ExeNonquery(" update  purchase_session_lists set process=2, isgive=2 where id=@id", delParms);
                Bind();
            }
            if (e.CommandName.ToLower() == "return")
            {
                string id = e.CommandArgument.ToString(); //读取序列ID

                // Starting a return sets isreturn=9. AuditHelper counts rows in this state, and
                // the return audit page later settles them to 1 or -1.
                string sql = " update purchase_session_lists set isreturn=9, return_submit_date=getdate() where id=@id";
                SqlParameter[] returnParms = new SqlParameter[] {
                    new SqlParameter("@id", id)
                };

                DBHelper.Instance.ExeNonquery(sql, returnParms);
                Bind();
            }
        }
        /// <summary>
        /// Bind re-reads every filter control, so each change handler only needs to rebind.
        /// </summary>
        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void btnsearch_Click(object sender, EventArgs e)
        {
            Bind();
        }
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            // Only data rows carry a DataRowView and the two action controls, so other item types
            // are skipped.
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView drv = e.Item.DataItem as DataRowView;

                Button btn_del = e.Item.FindControl("btn_del") as Button;


                PlaceHolder ph_return = e.Item.FindControl("ph_return") as PlaceHolder;
                string isgive = drv["isgive"].ToString();
                string isreturn = drv["isreturn"].ToString();
                string process = drv["process"].ToString();
                string audit3status = drv["audit3status"].ToString();
                // Cancelled rows show neither the cancel button nor the return action.
                if (process == "2")//已取消
                {
                    btn_del.Visible = false;
                    ph_return.Visible = false;
                }
                else
                {
                    // Only approved rows can have actions. Cancel is shown while isgive is 0, and
                    // the return action appears only once the item is dispatched.
                    if(audit3status=="1")
                    {
                        switch (isgive)
                        {
                            case "0":
                                btn_del.Visible = true;
                              
                                break;
                            case "1":
                                btn_del.Visible = false;
                               
                                // The return action shows only for isreturn 0, and 1, -1 and 9
                                // hide it. Any other value leaves the placeholder as the markup
                                // set it.
                                if (isreturn == "0")
                                {
                                    ph_return.Visible = true;
                                }
                                if (isreturn == "1")
                                {
                                    ph_return.Visible = false;
                                }
                                if (isreturn == "-1")
                                {
                                    ph_return.Visible = false;
                                }
                                if (isreturn == "9")
                                {
                                    ph_return.Visible = false;
                                }
                                break;
                            case "2":
                                btn_del.Visible = false;
                                break;
                            default:
                                btn_del.Visible = false;
                                break;

                        }
                        
                    }
                    else
                    {
                      
                        // Rows that are waiting or rejected get no actions at all.
                        btn_del.Visible = false;
                         
                        ph_return.Visible = false;
                    }
                    
                }
            }
        }

        protected void ddl_auditstatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        /// <summary>
        /// Like the dispatch filter, a change of return filter rebinds with every current filter
        /// applied.
        /// </summary>
        protected void ddl_returnstatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
