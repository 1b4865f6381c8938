/*
 * A dialog page for one request, identified by the id in the query string. On first load it shows
 * each requested product's stock beside the requested quantity. Submit marks the request shipped
 * and deducts stock. Deny marks it rejected and may email the applicant. Both actions then hide
 * that request's two buttons on the parent page and close the layer dialog.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public partial class audit_ck_process_audit : System.Web.UI.Page
    {
        /// <summary>
        /// uid, username and id are reset from the user helper and the query string on every
        /// request, postbacks included.
        /// </summary>
        public int uid = 0;
        public string username = "";
        public int id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws if the id parameter is missing or not numeric.
            id = int.Parse(Request.QueryString["id"]);
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                // result is current stock minus the requested quantity. For example, 5 in store
                // and 8 requested gives -3, a shortfall.
                var sql= $@" select  catname, currentInStore,appnum, (currentInStore-appnum) as result  from purchase_categories inner join  ( select product_id, number as appnum from  purchase_sessiondetails where sid={id} ) A  on A.product_id=purchase_categories.id";

                gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
                gv_list.DataBind();

            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            SqlParameter[] parameters =
                                         {
                                             new SqlParameter ("@contents",  "已经发货，备注：" + txt_note.Text),
                                             new SqlParameter ("@name",  username ?? ""),

                                         };

            // The isgive=0 guard lets only a pending request change. A repeated submit updates
            // zero rows, so count stays 0 and stock is not deducted twice.
            var sql = $@" update purchase_session_lists set isgive=1 , audit3uid={uid}, audit3name=@name, audit3date=getdate(), audit3note=@contents, audit3status=1 where id={id} and isgive=0; ";

            int count = DBHelper.Instance.ExeNonquery(sql, parameters);
            
            var shipSql = "";
            

            


            if (count > 0)
            {
                // Only detail lines with isfh 0 are deducted. Afterwards every line of the request
                // is set to isfh 1, and all statements run as one batch.
                var ds = DBHelper.Instance.ExeDataSet($"select product_id, number from  purchase_sessiondetails where sid={id} and isfh=0");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    shipSql +=$" update purchase_categories set currentInStore=currentInStore-({dr["number"]})  where id={dr["product_id"]} ; ";
                }
                shipSql += $" update purchase_sessiondetails set isfh=1 where sid={id} ; ";

                DBHelper.Instance.ExeNonquery(shipSql);

            }
            

            Session["c"] = null;
            // This runs whether or not the update matched a row. It hides the parent elements
            // _b_{id} and _a_{id} and closes the layer dialog that hosts this frame.
            var script = "<script>  parent.document.getElementById('_b_" + id + "').style.display = 'none'; parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            this.RegisterClientScriptBlock("exess", script);

        }

        protected void btnDeny_Click(object sender, EventArgs e)
        {

            /* update状态 */
            SqlParameter[] parameters =
                                         {
                                             new SqlParameter ("@contents",  "审批拒绝，备注：" + txt_note.Text),
                                             new SqlParameter ("@name",  username ?? ""),

                                         };

            // The same isgive=0 guard applies. Both isgive and audit3status become -1, which is
            // the value of GiveStatus.审批拒绝.
            var sql = $@" update purchase_session_lists set isgive=-1 , audit3uid={uid}, audit3name=@name, audit3date=getdate(), audit3note=@contents, audit3status=-1 where id={id} and isgive=0; ";

            int count = DBHelper.Instance.ExeNonquery(sql, parameters);


            // Mail goes out only if a row actually changed and sending is enabled. A missing user
            // or email converts to an empty string, which fails the "@" check, so nothing is sent.
            if (count > 0 && Helper.IsSendmail)
            {
                string toemail = Convert.ToString(DBHelper.Instance.ExeScalar(" declare @appuid int  select @appuid=appuid from purchase_session_lists where id=@id  select email from users_users where uid=@appuid ", new SqlParameter[] { new SqlParameter("@id", id) }));
                if (toemail.Contains("@"))
                {
                    Helper.Sendmail(toemail, "您申请的ID为" + id + "的用品，发放已被拒绝。", "拒绝原因" + txt_note.Text + "  详细请到采购系统上查看。 " + Helper.GetFullUrl(""));
                }
            }



            Session["c"] = null;
            var script = "<script>  parent.document.getElementById('_b_" + id + "').style.display = 'none'; parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            this.RegisterClientScriptBlock("exess", script);

        }
    }
}
