/*
 * Toggles the is_qywx_notice web.config flag between "1" and "0" and sends a test notice to a
 * chosen user.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace helpdesk.Admin
{
    public partial class Qywx_Setting_2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Any stored value other than "1" leaves the box unchecked.
                cb_wx_notice.Checked = (Helper.GetWebconfig("is_qywx_notice").ToString() == "1" ? true : false);
            }
        }
        protected void btn_save_Click(object sender, EventArgs e)
        {
            Helper.UpdateWebconfig("is_qywx_notice", cb_wx_notice.Checked ? "1" : "0");
            // The token is dropped after every save, whether or not the flag changed.
            QywxParam.DeleteToken();
            Helper.Result(this, "操作成功");
        }
        protected void btn_test_Click(object sender, EventArgs e)
        {
            // The notice goes to whatever is typed in txt_toUser, and the message shown afterwards
            // does not depend on the send result.
            string access_token = QywxParam.GetAppAccessToken();
            string res=WxHelper.SendNotice(txt_toUser.Text, "您好，如果您能收到此消息，说明企业微信配置正确，详见 <a href=http://www.vendor-site.example>vendor-site.example</a>");
            Helper.Result(this, "请查看企业微信里通知");
        }
    }
}
