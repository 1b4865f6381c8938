/*
 * Rebuilds users_dept from the deptname column of qywx_dept when the sync button is pressed,
 * truncating first so the copy replaces the old list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace helpdesk.admin
{
    public partial class Wx_Dept : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
      
        }

        protected void btn_tongbu_Click(object sender, EventArgs e)
        {
            // Both statements run in one batch, so an empty qywx_dept leaves users_dept empty.
            string sql = @" truncate table users_dept
insert into users_dept (catname) select deptname from qywx_dept";


            DBHelper.Instance.ExeDataSet(sql);
            Helper.Result(this, "操作成功");
        }
    }
}
