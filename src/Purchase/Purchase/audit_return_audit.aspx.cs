/*
 * Records the outcome of a return check on one purchase_session_lists row, chosen by the id query
 * value, from inside a pop-up frame. Page_Load reads the row id and the current user on every
 * request, so both click handlers can use them. Submit sets isreturn to 1 and Deny sets it to -1,
 * and each stamps the date, user name, user id and note. Each handler then clears Session["c"] and
 * emits a script that hides the row's two elements in the parent page and closes the frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public class audit_return_audit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txt_note;
        protected System.Web.UI.WebControls.Button btnDeny;
        protected System.Web.UI.WebControls.Button btnSubmit;

        public int uid = 0;
        public string username = "";
        public int id = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when id is missing or is not a whole number, so the page never runs
            // without a numeric id.
            id = int.Parse(Request.QueryString["id"]);


            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // User name and note go in as parameters, while uid and id are ints and are joined in
            // as digits. isreturn=1 is what the list page shows in green as returned.
            string sql = " update purchase_session_lists set isreturn=1, audit_returndate=getdate(), audit_returnname=@username, audit_returnuid=" + uid + ", audit_return_note=@note where id=" + id;
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@username", username),
                new SqlParameter("@note", txt_note.Text)
            };

            DBHelper.Instance.ExeNonquery(sql, parms);

            // Clearing the cached count DataSet makes the next AuditHelper.GetAuditCount call
            // query again, so the in-progress return count drops at once.
            Session["c"] = null;

            // For id 42 this hides _b_42 and _a_42 in the parent page, then closes this frame
            // through the parent's layer object.
            string script = "<script>  parent.document.getElementById('_b_" + id + "').style.display = 'none'; parent.document.getElementById('_a_"+id+"').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            Page.RegisterClientScriptBlock("exess", script);
            


        }
        protected void btnDeny_Click(object sender, EventArgs e)
        {
            // This is the same as submit except for isreturn=-1, which the list page shows in red
            // as a failed return.
            string sql = " update purchase_session_lists set isreturn=-1, audit_returndate=getdate(), audit_returnname=@username, audit_returnuid=" + uid + ", audit_return_note=@note where id=" + id;
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@username", username),
                new SqlParameter("@note", txt_note.Text)
            };

            DBHelper.Instance.ExeNonquery(sql, parms);

            Session["c"] = null;


            string script = "<script>  parent.document.getElementById('_b_" + id + "').style.display = 'none'; parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            Page.RegisterClientScriptBlock("exess", script);
        }
    }
        
}
