/*
 * Records the current user's second-level decision on the request named by the query-string id,
 * after checking that the user is its audit2uid. It stores the date, status and note, emails if
 * Helper.IsSendmail is set, then hides the parent page's row "_a_" + id and closes the layer
 * dialog.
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
    public class audit2_audit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected RadioButtonList ddl_totalpoint;
        protected TextBox txt_note;
        protected Button btnSubmit;

        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int id = int.Parse(Request.QueryString["id"]);
            // The stored audit2uid and the current uid are compared as text. A request with no
            // row, or one assigned to another user, ends the handler before anything is written.
            if (Convert.ToString(DBHelper.Instance.ExeScalar(" select audit2uid from purchase_session_lists where id=@id", new SqlParameter[] { new SqlParameter("@id", id) })) != uid.ToString())
            { Helper.Result(this, "您不是该申请的审批人"); return; }
            string note = txt_note.Text;
            SqlParameter[] parms = {
                                  new SqlParameter("@id",id),
                                   new SqlParameter("@audit2date",DateTime.Now),
                                   new SqlParameter("@audit2status",ddl_totalpoint.SelectedItem.Value),
                                   new SqlParameter("@audit2note",note)
                                 
                              };
            string sql = " update purchase_session_lists set  audit2date=@audit2date, audit2status=@audit2status,audit2note=@audit2note where id=@id";
            DBHelper.Instance.ExeNonquery(sql, parms);
            if (Helper.IsSendmail)
            {
                string email = "";
                // An approval ("1") notifies the address from PurchaseHelper.GetAdminEmail. Any
                // other value notifies the applicant found through appuid.
                if (ddl_totalpoint.SelectedItem.Value == "1")
                {
                  email =  PurchaseHelper.GetAdminEmail(); 

                    //发邮件
                    Helper.Sendmail(email, "分配用车申请", "您有新的物品申请需要审批");
                }
                else
                {
                    // Rows[0] is present because the approver check above found this id.
                    DataRow appuser = DBHelper.Instance.ExeDataSet(" select    email from purchase_session_lists left join users_users on purchase_session_lists.appuid=users_users.uid where purchase_session_lists.id=" + id).Tables[0].Rows[0];

                    //发邮件
                     email = appuser["email"].ToString();
                    Helper.Sendmail(email, "审批拒绝通知", "您的申请用车已经被拒绝，详见用车系统");

                }
            }
            string script = "<script>  parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
                this.Page.RegisterClientScriptBlock("exess", script);
        }
    
    }
}
