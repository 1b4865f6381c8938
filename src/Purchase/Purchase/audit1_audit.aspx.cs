/*
 * Records the current user's first-level decision on the request named by the query-string id. The
 * page first checks that the user is the request's audit1uid, then stores the date, the chosen
 * status and the note. If Helper.IsSendmail is set, it emails the next party, and then it emits a
 * script that hides the row "_a_" + id in the parent page and closes the layer dialog holding this
 * page.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Data;
using Purchase.BLL;
namespace purchase.purchase
{
    public class audit1_audit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected RadioButtonList ddl_totalpoint;
        protected TextBox txt_note;
        protected Button btnSubmit;

        public int uid =0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // A missing or non-numeric id makes int.Parse throw before anything is written.
            int id =   int.Parse(Request.QueryString["id"] );
            // The stored audit1uid and the current uid are compared as text. A request with no
            // row, or one assigned to another approver, stops the handler with a message.
            if (Convert.ToString(DBHelper.Instance.ExeScalar(" select audit1uid from purchase_session_lists where id=@id", new SqlParameter[] { new SqlParameter("@id", id) })) != uid.ToString())
            { Helper.Result(this, "您不是该申请的审批人"); return; }
            string note = txt_note.Text;
                SqlParameter[] parms = {
                                  new SqlParameter("@id",id),
                                   new SqlParameter("@audit1date",DateTime.Now),
                                   new SqlParameter("@audit1status",ddl_totalpoint.SelectedItem.Value),
                                   new SqlParameter("@audit1note",note)
                                 
                              };
            string sql = " update purchase_session_lists set  audit1date=@audit1date, audit1status=@audit1status,audit1note=@audit1note where id=@id";
                    DBHelper.Instance.ExeNonquery(sql, parms);
                    if (Helper.IsSendmail)
                    {
                        // The radio value "1" is an approval, and any other value is treated as a
                        // rejection that notifies the applicant.
                        if (ddl_totalpoint.SelectedItem.Value == "1")
                        {
                            // Rows[0] exists here because the approver check above already found
                            // this id. If the second level is still pending (audit2status "0"),
                            // its approver is emailed; otherwise the mail goes to the address from
                            // PurchaseHelper.GetAdminEmail.
                            DataRow audit2 = DBHelper.Instance.ExeDataSet(" select  audit2status, audit2uid, email from purchase_session_lists left join users_users on purchase_session_lists.audit2uid=users_users.uid where purchase_session_lists.id="+id ).Tables[0].Rows[0];
                            if (audit2["audit2status"].ToString() == "0")
                            {
                                //发邮件
                                string email = audit2["email"].ToString();
                                Helper.Sendmail(email, "行政用品采购审批", "具体请到行政用品系统上查看");
                            }
                            else  {
                          
                                    string email =    PurchaseHelper.GetAdminEmail();
                                   
                                    Helper.Sendmail(email, "行政用品采购审批", "具体请到行政用品系统上查看");
                             
                               
                            }
                        }
                        else
                        {
                            DataRow appuser = DBHelper.Instance.ExeDataSet(" select    email from purchase_session_lists left join users_users on purchase_session_lists.appuid=users_users.uid where purchase_session_lists.id="+id).Tables[0].Rows[0];
                        
                                //发邮件
                                string email = appuser["email"].ToString();
                                Helper.Sendmail(email, "审批拒绝通知", "您的申请用车已经被拒绝，详见用车系统");
                            
                        }
                    }
                    // The script runs in the parent window. It hides that page's row for this
                    // request and closes the dialog holding this page.
                    string script = "<script>  parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
                    this.Page.RegisterClientScriptBlock("exess", script);
                }
        }
}
