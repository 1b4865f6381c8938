/*
 * Master page for the mobile pages. It sends anyone without a positive user id to
 * /Book/login.aspx. For logged-in users it shows the logged-in panels, the user name and the
 * avatar from the userinfo cookie. It runs on every request, postbacks included.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace helpdesk.m
{
    public partial class m : System.Web.UI.MasterPage
    {
        public string username = "";
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (uid <= 0)
            {
                // Response.Redirect with one argument ends the response, so the code below runs
                // only for logged-in users.
                Response.Redirect("/Book/login.aspx");
            }

            if (uid > 0)
            {
                ph_login.Visible = true;
                ph_unlogin.Visible = false;
                lbl_username.Text = username;

                ph_unlogin2.Visible = false;
                ph_login2.Visible = true;

            }
            else
            {
                ph_login.Visible = false;
                ph_unlogin.Visible = true;

                ph_unlogin2.Visible = true;
                ph_login2.Visible = false;

            }


            if (uid > 0)
            {
                if (HttpContext.Current.Request.Cookies["userinfo"] != null)
                {
                    try
                    {
                        string avtor = HttpContext.Current.Request.Cookies["userinfo"]["avtor"];
                        // Any failure reading or decoding the cookie is ignored, and the image
                        // keeps its markup value.
                        img_avtor.ImageUrl = this.Server.UrlDecode(avtor);
                    }
                    catch { }
                }
            }
        }

        public void GetCount(bool isAssign, bool isaudit)
        {
        }

        public void GetMyStatus()
        {
        }
    }
}
