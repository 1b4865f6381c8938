/*
 * Sends a purchase session, given by the sid query string, to a chosen user for the next approval
 * step. On first load both approver lists are filled. AppRuleHelper then suggests a next user from
 * the session owner's uid and the current user's id, preselected in the audit list or else the
 * admin list. Submitting looks up the chosen user and writes a log entry with the message. When
 * mail is enabled it also emails that user the purchase content, then it returns to the detail
 * page.
 */
namespace Purchase.Purchase
{
    using DNHelper.DBUtility;
    using global::Purchase.BLL;
    using System;
    using System.Data;
    using System.Web.UI.WebControls;

    public class purchase_nextstep : System.Web.UI.Page
    {
        protected Button btn_submit;
        protected DropDownList ddl_admin;
        protected DropDownList ddl_audit;

        protected HiddenField hf_uid;
        protected RadioButton rbl_admin;
        protected RadioButton rbl_audit;
        /// <summary>
        /// Set from the query string on every request, so it still holds the session id during the
        /// submit postback.
        /// </summary>
        private int sid = 0;
        protected TextBox txt_msg;

        protected void btn_submit_Click(object sender, EventArgs e)
        {
            // Session "c" is cleared first, even when no user ends up chosen.
            base.Session["c"] = null;
            string selectedValue = "";
            // Only the audit radio button is checked here; in every other case the admin list
            // supplies the user.
            if (this.rbl_audit.Checked)
            {
                selectedValue = this.ddl_audit.SelectedItem.Value;
            }
            else
            {
                selectedValue = this.ddl_admin.SelectedItem.Value;
            }
            if (selectedValue == "")
            {
                Helper.Result(this, "请选择用户");
            }
            else
            {
                DataSet set = DBHelper.Instance.ExeDataSet(" select * from users_users where uid=" + selectedValue.Replace("'", "''"));
                // When no user has that uid, nothing is logged or mailed and no result is shown.
                if (set.Tables[0].Rows.Count > 0)
                {
                    string str3;
                    string str4;
                    string str = set.Tables[0].Rows[0]["email"].ToString();
                    string str5 = set.Tables[0].Rows[0]["displayname"].ToString();
                    string[] textArray1 = new string[] { UserHelper.GetUserName, "提交了申请，等待", str5, "审批，留言：", this.txt_msg.Text };
                    string logContent = string.Concat(textArray1);
                    PurchaseHelper.InsertLog(this.sid.ToString(), UserHelper.GetUserName, logContent, "提交审批", UserHelper.GetUserId.ToString(), selectedValue);
                    if (Helper.IsSendmail)
                    {
                        object[] objArray1 = new object[] { "请求审批通知:", UserHelper.GetUserName, " 请求审批ID为", this.sid, "的采购单" };
                        str3 = string.Concat(objArray1);
                        str4 = PurchaseHelper.GetPurchaseContent(this.sid);
                        Helper.Sendmail(str, str3, str4);
                    }
                    Helper.ResultAjax(this, "操作成功", "detail.aspx?sid=" + this.sid);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a sid the submit button is disabled and sid stays 0.
            if (string.IsNullOrEmpty(base.Request.QueryString["sid"]))
            {
                this.btn_submit.Enabled = false;
            }
            else
            {
                this.sid = int.Parse(base.Request.QueryString["sid"]);
                if (!this.Page.IsPostBack)
                {
                    PurchaseHelper.BindAuditUser(this.ddl_audit);
                    PurchaseHelper.GetAdminOperateUser(this.ddl_admin);
                    string text = "0";
                    text = DBHelper.Instance.ExeScalar(" select uid from purchase_session_lists where id=" + this.sid).ToString();
                    string myNextStep = AppRuleHelper.GetMyNextStep(int.Parse(text), UserHelper.GetUserId);
                    if (myNextStep != "")
                    {
                        try
                        {
                            // The rule may return several uids separated by semicolons; only the
                            // first is preselected, so "12;15" gives "12".
                            if (myNextStep.Contains(";"))
                            {
                                myNextStep = myNextStep.Split(new char[] { ';' })[0];
                            }
                            try
                            {
                                this.rbl_audit.Checked = true;
                                // FindByValue returns null when the uid is not in the audit list,
                                // so this line throws and control falls to the admin list. If that
                                // list misses too, nothing is preselected.
                                this.ddl_audit.Items.FindByValue(myNextStep).Selected = true;
                            }
                            catch
                            {
                                try
                                {
                                    this.rbl_admin.Checked = true;
                                    this.ddl_admin.Items.FindByValue(myNextStep).Selected = true;
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
