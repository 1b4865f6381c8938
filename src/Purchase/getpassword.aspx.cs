/*
 * Takes an email from the form, strips spaces and percent signs, asks UsersHelper.SendCode to send
 * the account to it, and reports the outcome through Helper.Result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace purchase
{
    public partial class getpassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        protected void btn_getpassword_Click(object sender, EventArgs e)
        {
            string email = myemail.Text;
            email = email.Replace(" ", "").Replace("%", "");
            // Only SendCode's boolean result picks which message is shown.
            if (UsersHelper.SendCode(email))
            {
                Helper.Result(this, "系统已经把账户发送到您的邮件里，由于网络延时，可能需要几分钟");
            }
            else
            {
                Helper.Result(this, "该邮件对应的账户不存在或者系统发生错误");
            }
        }
    }
}
