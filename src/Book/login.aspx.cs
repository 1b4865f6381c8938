/*
 * Signs a user in. The button click first clears the session, then checks the credentials either
 * against the directory through ADHelper or against local users through UsersHelper, as
 * Helper.IsUseAd decides. On success the user id is passed as the user name to
 * FormsAuthentication.GetRedirectUrl and the browser goes to the returned URL; on failure
 * Helper.Result shows a message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Book;

namespace Book
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        { 
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Session.Abandon only takes effect when the request ends, so the value is nulled
            // explicitly to keep it from being read for the rest of this request.
            Session["canview"] = null;
            Session.Abandon();


            Session.Abandon();

            if (Helper.IsUseAd)
            {
                LoginAd();
            }
            else
            {
                LoginForm();
            }

        }

        public void LoginAd()
        {

            bool result = ADHelper.LoginByAccount(txt_username.Text, txt_pwd.Text);
            if (result == false)
            {
                Helper.Result(this, "登录失败");
                return;
            }

            // The local id is looked up by user name only after the directory has accepted the
            // password.
            int user_id = UsersHelper.LoginAd(txt_username.Text);
            Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(user_id.ToString(), true));  
        }

        public void LoginForm()
        {
            int user_id = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
            // Login yields a positive id on success; zero or less counts as a failed login.
            if (user_id > 0)
            {
                Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(user_id.ToString(), true));
            }
            else
            {
                Helper.Result(this, "用户名或者密码错误");
            }
             
        }
    }
}
