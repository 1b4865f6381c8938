/*
 * Binds a paged ListView to BLL.ProductHelper.GetSessionList for a user id. In PreRender, uid
 * becomes the current user's id, or 0 when the user holds any role in PurchaseConst.AutidRole.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Purchase.UserControl
{
    public partial class AppListUserControl : System.Web.UI.UserControl
    {
        public int uid=0;
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Binding happens only on the first request. The field is initialized to 0 on every
            // request, so a later Bind call on a postback would pass 0.
            if (!Page.IsPostBack) {
                 uid = UserHelper.GetUserId;
                 if (UserHelper.IsInAnyRoles(PurchaseConst.AutidRole)) {
                     uid = 0;
                 }
                 
                 Bind();
            }
        }
        public void Bind() {
            this.lv_lists.DataSource = BLL.ProductHelper.GetSessionList(uid);
            this.lv_lists.DataBind();
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {

        }

        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {

        }
    }
}
