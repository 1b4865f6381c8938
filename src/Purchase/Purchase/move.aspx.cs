/*
 * Moves a batch of categories, given as a comma-separated id list in ids, under the parent chosen
 * in the dropdown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public partial class Cat_Move : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Binding only on the first load keeps the user's selection across the button
                // postback.
                DdlHelper.BindDdl(ddl_parentid);
            }
        }

        protected void btn_move_Click(object sender, EventArgs e)
        {
            string ids = Server.UrlDecode(Request["ids"]);
            // ids is spliced into the SQL text while parentid is a parameter, so the list is
            // checked first.
            if (!SqlFilter.isIDsValid(ids)) return;
            string parentid = ddl_parentid.SelectedItem.Value;
            SqlParameter[] ps =
            {
                    new SqlParameter("@parentid", parentid)
            };
            string sql = " update purchase_categories set parentid=@parentid where id in (" + ids + ")";
            DBHelper.Instance.ExeNonquery(sql, ps);
            Helper.Result(this, "操作成功");
        }


    }
}
