/*
 * Lets the person who made a request refuse or confirm its receipt. The submit handler first
 * checks that the request's appuid matches the signed-in user. For choice -1 it clears isgive,
 * sets isback and logs a refusal. For choice 1 it sets isgive to 2, clears isback and logs a
 * confirmation. Each branch runs its update and log insert as one batch. The handler then hides
 * the request's row in the parent page and closes the dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class isok : System.Web.UI.Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // int.Parse throws if id is missing or not a number.
            int id = int.Parse(Request.QueryString["id"]);
            // A request that does not exist gives null, which Convert.ToString turns into an empty
            // string, so it never matches and is rejected too.
            if (Convert.ToString(DBHelper.Instance.ExeScalar(" select appuid from purchase_session_lists where id=@id", new SqlParameter[] { new SqlParameter("@id", id) })) != uid.ToString())
            { Helper.Result(this, "只能确认自己的申请"); return; }
            string note = txt_note.Text;

            // Any choice other than -1 or 1 changes nothing, but the closing script below still
            // runs.
            if (ddl_totalpoint.SelectedItem.Value == "-1")
            {

                SqlParameter[] ps = 
                { 
                        new SqlParameter("@id",id), 
                        new SqlParameter("@date",DateTime.Now),
                        new SqlParameter("@status",ddl_totalpoint.SelectedItem.Value),
                        new SqlParameter("@contents","用户拒绝收货，备注：" + note),
                        new SqlParameter("@types","<font color=red>拒绝收货</font>"),
                        new SqlParameter("@opusername",UserHelper.GetUserName)
                };

                // The log insert reuses @id and stamps its own time with getdate().
                string sql = " update  purchase_session_lists set isgive=0, isback=1 where id=@id; ";
                sql += " insert into     purchase_log(appid,createdate,contents,opusername,types) values (@id,getdate(),@contents,@opusername,@types) ; ";

                DBHelper.Instance.ExeNonquery(sql, ps);
            }

            if (ddl_totalpoint.SelectedItem.Value == "1")
            {
                SqlParameter[] ps = 
                { 
                        new SqlParameter("@id",id), 
                        new SqlParameter("@date",DateTime.Now),
                        new SqlParameter("@status",ddl_totalpoint.SelectedItem.Value),
                        new SqlParameter("@contents","用户已经确认收货，备注：" + note),
                        new SqlParameter("@types","确认收货"),
                        new SqlParameter("@opusername",UserHelper.GetUserName)
                };

                string sql = " update  purchase_session_lists set isgive=2, isback=0 where id=@id; ";//2是领取
                sql += " insert into     purchase_log(appid,createdate,contents,opusername,types) values (@id,getdate(),@contents,@opusername,@types) ; ";

                DBHelper.Instance.ExeNonquery(sql, ps);

            }
            // The parent element id is built as _c_ followed by the request id.
            string js = "<script>  parent.document.getElementById('_c_" + id.ToString() + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            Page.RegisterClientScriptBlock("exess", js);

        }
    }
}
