/*
 * Lets the applicant pick one approver for each of five approval stages, then submits the purchase
 * request to the first chosen approver. On first load it fills five drop-down lists from one batch
 * of role queries. With init=1 it also preselects the supervisor and manager from the user's own
 * department. On submit it checks that the request belongs to the current user and finds the
 * waiting approver through GetNextUserInfo and GetDdl. It then writes every stage's approver or
 * skip flag in one update, sets the submitted flag, logs the step, optionally emails the approver
 * and redirects. The sid field is read from the query string on every request, so both handlers
 * see it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;

namespace purchase.purchase
{
    public partial class Purchase_NextStep : Page
    {  
        /// <summary>
        /// Raw "sid" query-string value, assigned on every request in Page_Load; it is null when
        /// the parameter is absent.
        /// </summary>
        private String sid = "0";
        public string username = "";
        public int uid = 0;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The current user's id is read on every request, because the submit handler uses it
            // for the ownership check and the first load uses it for the department lookup.
            uid = UserHelper.GetUserId;   
            sid = Request.QueryString["sid"];
            try
            {
                // The parse only validates; the result is discarded. A missing or non-numeric sid
                // (null makes int.Parse throw as well) disables the submit button and returns
                // before any list is bound.
                int.Parse(sid);
            }
            catch
            {
                btn_submit.Enabled = false;
                return;
            }

            // The lists are bound only on the first request. On postback, view state restores
            // their items and the user's selections, and rebinding would reset what was chosen.
            if (!Page.IsPostBack)
            {

                string sql = "";
                // Five SELECT statements go out as one batch, so the DataSet holds Tables[0] to
                // [4] in this order: supervisor, manager, admin manager, general manager, admin
                // operator. Each row's text is "department-displayname" and its value is the uid;
                // the group by leaves one row per user.
                sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "supervisor" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "admin manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "general manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "admin operator" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                DataSet approvers = DBHelper.Instance.ExeDataSet(sql);

                // Table order fixes the mapping: audit1 gets supervisors, audit2 managers, cgmgr
                // admin managers, mgr general managers and adminop admin operators.
                ddl_audit1.DataSource = approvers.Tables[0];
                ddl_audit1.DataTextField = "displayname";
                ddl_audit1.DataValueField = "uid";
                ddl_audit1.DataBind();

                ddl_audit2.DataSource = approvers.Tables[1];
                ddl_audit2.DataTextField = "displayname";
                ddl_audit2.DataValueField = "uid";
                ddl_audit2.DataBind();

                ddl_cgmgr.DataSource = approvers.Tables[2];
                ddl_cgmgr.DataTextField = "displayname";
                ddl_cgmgr.DataValueField = "uid";
                ddl_cgmgr.DataBind();

                ddl_mgr.DataSource = approvers.Tables[3];
                ddl_mgr.DataTextField = "displayname";
                ddl_mgr.DataValueField = "uid";
                ddl_mgr.DataBind();


                ddl_adminop.DataSource = approvers.Tables[4];
                ddl_adminop.DataTextField = "displayname";
                ddl_adminop.DataValueField = "uid";
                ddl_adminop.DataBind();


                // With init=1, the default supervisor and manager come from the applicant's own
                // department.
                if (Request.QueryString["init"] == "1")
                { 
                    sql = "";
                       // A user with no row or a NULL department gets an empty string, so the
                       // queries below then match only users whose department is empty.
                       object dept =DBHelper.Instance.ExeScalar(" select department FROM users_users where uid=" + uid.ToString());
                        if (dept == null || dept == DBNull.Value)
                        { dept = ""; }

                        // These repeat the supervisor and manager queries, restricted to the
                        // applicant's department; the two results land in ds.Tables[0] and
                        // ds.Tables[1].
                        sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid 
where (rolename='" + "supervisor" + @"'  )  and department='" + dept.ToString().Replace("'", "''") + @"' group by displayname ,department  ,users_users.uid      ";
                        sql += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "manager" + @"'  )   and department='" + dept.ToString().Replace("'", "''") + @"' group by displayname ,department  ,users_users.uid      ";
     
                     DataSet  ds = DBHelper.Instance.ExeDataSet(sql);

                    // "0" stays when no candidate is found: Rows[0] on an empty table throws, and
                    // the empty catch keeps the default. When several users match, the first row
                    // wins.
                    string supervisorUid = "0";
                    string managerUid = "0";

                    try
                    {
                        supervisorUid = ds.Tables[0].Rows[0]["uid"].ToString();
                    }
                    catch { }

                    try
                    {
                        managerUid = ds.Tables[1].Rows[0]["uid"].ToString();
                    }
                    catch { }

                   
                    // FindByValue returns null when the uid is not in the list, and setting
                    // Selected on null throws. The catch then leaves the list's default selection
                    // unchanged.
                    try
                    {
                        ddl_audit1.Items.FindByValue(supervisorUid).Selected = true;
                    }
                    catch { }

                    try
                    {
                        ddl_audit2.Items.FindByValue(managerUid).Selected = true;
                    }
                    catch { }

                }

            }

        }
        protected void btn_submit_Click(object sender, EventArgs e)
        {
            // Session entry "c" is cleared first, so it is cleared even when a check below returns
            // early.
            Session["c"] = null;

            int sidNumber;
            // The guard repeats the Page_Load check, because this handler builds SQL from sid.
            if (!int.TryParse(sid, out sidNumber))
            { return; }
            // The stored applicant id is compared as text with the current uid. A missing request
            // row gives an empty string, which never matches, so the handler shows a message and
            // stops.
            if (Convert.ToString(DBHelper.Instance.ExeScalar(" select appuid from purchase_session_lists where id=@id", new SqlParameter[] { new SqlParameter("@id", sidNumber) })) != uid.ToString())
            { Helper.Result(this, "只能提交自己的申请"); return; }

            string id = "0";
            string name = "";
            // GetNextUserInfo returns "uid$displayname" for the first stage with a real selection,
            // or an empty string when every stage is skipped.
            string nextUser = GetNextUserInfo();
            // No '$' means no stage has a selected approver, so a message is shown and nothing is
            // written.
            if (nextUser.Contains('$'))
            {
                id = nextUser.Split('$')[0];
                name = nextUser.Split('$')[1];
            }
            else
            { Helper.Result(this, "系统找不到下一步需要审批的人员"); return; }
            // Each stage below appends a "column=value, " fragment. The waituid clause is always
            // appended last and has no trailing comma, which keeps the SET list valid.
            string sql = @" update purchase_session_lists set ";
            

            /// <summary>
            /// audit1
            /// </summary>
            if (ddl_audit1.SelectedItem != null)
            {
                // Value "0" means the stage is skipped. Its status is set to 1, and its uid and
                // name columns are left untouched.
                if (ddl_audit1.SelectedItem.Value == "0")
                {
                    sql += " audit1status=1, ";
                }
                else
                {
                    // The stored name comes from DisplayName, a fresh lookup by uid, not from the
                    // list text, which carries the department prefix.
                    sql += " audit1uid=" + ddl_audit1.SelectedItem.Value + ", audit1name='" + DisplayName(ddl_audit1.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                // With no selected item the stage is treated like an explicit "0" and marked with
                // status 1.
                sql += " audit1status=1, ";
            }


            /// <summary>
            /// audit2
            /// </summary>
            if (ddl_audit2.SelectedItem != null)
            {
                if (ddl_audit2.SelectedItem.Value == "0")
                {
                    sql += " audit2status=1, ";
                }
                else
                {
                    sql += " audit2uid=" + ddl_audit2.SelectedItem.Value + ", audit2name='" + DisplayName(ddl_audit2.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " audit2status=1, ";
            }
            /// <summary>
            /// cgmgr
            /// </summary>
            if (ddl_cgmgr.SelectedItem != null)
            {
                if (ddl_cgmgr.SelectedItem.Value == "0")
                {
                    sql += " cgmgrstatus=1, ";
                }
                else
                {
                    sql += " cgmgruid=" + ddl_cgmgr.SelectedItem.Value + ", cgmgrname='" + DisplayName(ddl_cgmgr.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " cgmgrstatus=1, ";
            }



            /// <summary>
            /// mgr
            /// </summary>
            if (ddl_mgr.SelectedItem != null)
            {
                if (ddl_mgr.SelectedItem.Value == "0")
                {
                    sql += " mgrstatus=1, ";
                }
                else
                {
                    sql += " mgruid=" + ddl_mgr.SelectedItem.Value + ", mgrname='" + DisplayName(ddl_mgr.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " mgrstatus=1, ";
            }

            
            /// <summary>
            /// adminop
            /// </summary>
            if (ddl_adminop.SelectedItem != null)
            {
                
                    // The admin operator stage has no "0" skip branch. Any selected value is
                    // written to the audit3 columns, and having no selection stops the submit
                    // before any update runs.
                    sql += " audit3uid=" + ddl_adminop.SelectedItem.Value + ", audit3name='" + DisplayName(ddl_adminop.SelectedItem).Replace("'", "''") + @"', ";
}
            else
            {
                Helper.Result(this, "行政归档人员不能为空"); return;
            }

            // The waiting approver is the first non-skipped stage. Example: audit1 is "0" and
            // audit2 is uid 12, so the update sets audit1status=1, audit2uid=12 and waituid=12.
            sql += " waituid=" + id + ", waitname='" + name.Replace("'", "''") + @"' where id=" + sid + @"  ";       

            // The approver columns are written first; the issubmit flag is set by the next
            // statement.
            DBHelper.Instance.ExeNonquery(sql);
            //提交
            DBHelper.Instance.ExeNonquery(@" update purchase_session_lists set issubmit=1 where id=" + sid + @" ");         
            // The log entry records the request id, the acting user, a message naming the next
            // approver with the user's comment, an action label, and both user ids.
            global::Purchase.BLL.PurchaseHelper.InsertLog(sid, UserHelper.GetUserName, UserHelper.GetUserName + "提交了申请，等待" + name + "审批，留言：" + txt_msg.Text, "提交审批", uid.ToString(), id);

            // Mail is sent only when enabled. The recipient's address is looked up from the
            // waituid just stored, and mail goes out only if the value contains "@".
            if (Helper.IsSendmail)
            {
                sql = @"declare @waituid int
                select @waituid= waituid from purchase_session_lists where id=" + sid + @" ;  
                select email from users_users where uid=@waituid";
                // A null scalar result becomes an empty string, so a missing user skips the mail.
                string email = DBHelper.Instance.ExeScalar(sql) ?. ToString() ?? "";
                if (email.Contains("@"))
                {
                    string subject = "采购Purchase审批通知:您有一个ID为" + sid + @"的采购单等待审批";
                    // int.Parse cannot fail here, because sid was checked by TryParse above.
                    string content =MailHelper.GetPurchaseContent(int.Parse(sid));
                    Helper.Sendmail(email, subject, content);
                }
            }


            // After a successful submit, the user is sent to their list page.
            Response.Redirect("ck_mylist.aspx");
        }

        /// <summary>
        /// Checks the stages in approval order (audit1, audit2, cgmgr, mgr, adminop) and returns
        /// the first non-empty GetDdl result, or an empty string if all are skipped or unselected.
        /// </summary>
        public string GetNextUserInfo()
        {
            string next = GetDdl(ddl_audit1);
            if (next == "")
                next = GetDdl(ddl_audit2);
            if (next == "")
                next = GetDdl(ddl_cgmgr);
            if (next == "")
                next = GetDdl(ddl_mgr);
            if (next == "")
                next = GetDdl(ddl_adminop);
            return next;       
        }

        /// <summary>
        /// Returns "uid$displayname" for a selected item whose value is not "0", and an empty
        /// string otherwise. Callers split the result on '$'.
        /// </summary>
        public string GetDdl(DropDownList ddl)
        {
            if (ddl.SelectedItem != null)
            {
                if (ddl.SelectedItem.Value != "0")
                {
                    return ddl.SelectedItem.Value + "$" + DisplayName(ddl.SelectedItem);

                }
            }
            return "";
        }

        /// <summary>
        /// Looks up displayname by uid with a parameter. int.Parse throws on a non-numeric item
        /// value, and a missing row or NULL gives an empty string through Convert.ToString.
        /// </summary>
        private string DisplayName(ListItem item)
        {
            return Convert.ToString(DBHelper.Instance.ExeScalar(" select displayname from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", int.Parse(item.Value)) }));
        }
    }
}
