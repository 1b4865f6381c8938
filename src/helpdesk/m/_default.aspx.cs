/*
 * Mobile home page for the current user. On first load it toggles the logged-in and logged-out
 * panels, shows the user name and the avatar from the userinfo cookie, and shows role-based
 * sections. It also fills two count badges from purchase_session_lists, and postbacks change none
 * of this.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace helpdesk.m
{
    public partial class _default : System.Web.UI.Page
    {
        public string username = "";
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {

            // A uid above 0 means a logged-in user; both values are read on every request.
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
          


            if (!Page.IsPostBack)
            {

                if (uid > 0)
                {
                    ph_login.Visible = true;
                    ph_unlogin.Visible = false;

                    lbl_username.Text = username;
                }
                else
                {
                    ph_login.Visible = false;
                    ph_unlogin.Visible = true;
                }


                if (uid > 0)
                {
                    if (HttpContext.Current.Request.Cookies["userinfo"] != null)
                    {
                        try
                        {
                            string avtor = HttpContext.Current.Request.Cookies["userinfo"]["avtor"];
                            // The cookie value is URL-decoded before use, and any failure reading
                            // it leaves the image as the markup set it.
                            img_avtor.ImageUrl = Server.UrlDecode(avtor);
                        }
                        catch { }
                    }
                }

            }


            if (!Page.IsPostBack)
            {
                bool isAdmin = RoleHelper.IsAdmin;
                bool isopadmin = RoleHelper.IsOpAdmin;
                bool isAudit = RoleHelper.IsAudit;

                // The badges are filled before the role check and for every visitor, logged in or
                // not.
                GetAuditCount();
                GetFhCount();

                // Admins and op admins see all three sections, auditors see ph1 and ph3, and
                // anyone else keeps the markup's visibility.
                if (isAdmin || isopadmin)
                {
                    ph1.Visible = true;
                    ph2.Visible = true;
                    ph3.Visible = true;
                }

                else if (isAudit)
                {
                    ph1.Visible = true;
                    ph2.Visible = false;
                    ph3.Visible = true;
                }
            }
        }

        public void GetAuditCount()
        {
            int uid = UserHelper.GetUserId;

            string count = "0";

            // Counts rows waiting on this user: auditstatus 0, process 1 and waituid equal to the
            // user id. A result of 3 shows (3) in a mui-badge span, while 0 hides the badge.
            count = DBHelper.Instance.ExeScalar(" select  COUNT(*)  from purchase_session_lists   where  auditstatus=0 and  process=1  and  waituid=" + uid.ToString() + "    ").ToString();
            if (count != "0")
            { lt_assign.Visible = true; lt_assign.Text = "<span class=mui-badge>(" + count + ")</span>"; }
            else
            {
                lt_assign.Visible = false;
            }
        }

        public void GetFhCount()
        {
            string count = "0";
             

            // Unlike the audit count, this one is not filtered by user: every row with auditstatus
            // 1, process 1 and isgive 0 is counted.
            count = DBHelper.Instance.ExeScalar(" select COUNT(*) from purchase_session_lists   where auditstatus=1 and process=1 and  isgive=0 ; ").ToString();
            if (count != "0")
            { lt_fh.Visible = true;  lt_fh.Text = "<span class=mui-badge>(" + count + ")</span>"; }
            else
            {
                lt_fh.Visible = false;
            }
        }
    }
}
