/*
 * Lets the signed-in user view and edit their own profile. On first load, Page_Load sends anyone
 * without a positive id from UserHelper to login.aspx, then fills the form from the first row
 * UsersHelper.GetUserInfoById returns. submit_Click writes the edited fields back through
 * UsersHelper.UpdateUser. Checkbox states are read as "1"/"0" strings, and Helper.IsUseAd only
 * decides which confirmation message is shown after the update.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Book;

namespace Book
{
    public partial class MyProfile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                // A user id of zero or less means no one is signed in; Response.Redirect with one
                // argument ends the response, so the form is not filled for such requests.
                if (UserHelper.GetUserId <= 0)
                {
                    Response.Redirect("login.aspx");
                }


                // Always true here because the enclosing block has already checked IsPostBack.
                if (!this.Page.IsPostBack)
                {
                    DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
                    // An empty result leaves every control at its markup default.
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        username.Text = dr["username"].ToString();
                        email.Text = dr["email"].ToString();
                        department.Text = dr["department"].ToString();
                        txt_displayname.Text = dr["displayname"].ToString();
                        tel.Text = dr["tel"].ToString();
                        fax.Text = dr["fax"].ToString();
                        office.Text = dr["office"].ToString();
                        txt_title.Text = dr["title"].ToString();
                        txt_staffcode.Text = dr["staffcode"].ToString();
                        image_small.Text = dr["avtor"].ToString();
                        txt_intro.Text = dr["intro"].ToString();
                        mobile.Text = dr["mobile"].ToString();

                     
                        // Only the exact text "1" checks a box; "0", an empty string from a
                        // database null, or any other value leaves it unchecked.
                        cb_issec.Checked = dr["issec"].ToString() == "1";
                        cb_ismgr.Checked = dr["ismgr"].ToString() == "1";
                        cb_isstaff.Checked = dr["isstaff"].ToString() == "1";
                        try
                        {
                            // FindByValue returns null when no list item matches the stored value,
                            // and the empty catch swallows the resulting exception so the dropdown
                            // keeps its default selection.
                            ddl_sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                        }
                        catch
                        {
                        }


                    }
                }

            }
        }
        protected void submit_Click(object sender, EventArgs e)
        {


            string isstaff="1";
            string ismgr="0";
            string issec="0";

            // Each checkbox becomes "1" or "0", the same encoding Page_Load reads back.
            isstaff=cb_isstaff.Checked ? "1":"0";
            ismgr= cb_ismgr.Checked ? "1":"0";
            issec= cb_issec.Checked ? "1":"0";


            // Both branches call UpdateUser with the same arguments, including the raw password
            // textbox text and an empty last argument; only the message shown afterwards differs.
            if (Helper.IsUseAd)
            {
                UsersHelper.UpdateUser(UserHelper.GetUserId
                    , username.Text
                    , password.Text
                    , email.Text
                    , department.Text,
                     txt_displayname.Text,
                    tel.Text,
                    fax.Text,
                    office.Text,
                    txt_title.Text,
                    txt_staffcode.Text,
                    image_small.Text,
                    ddl_sex.SelectedItem.Value,
                    txt_intro.Text,
                    mobile.Text,
                    ""
                     );
                Helper.Result(this, "本地更新成功,但是在集成域AD模式下，windows server会在下次登录时，再次覆盖本次更新，请联系管理员在服务器上更新。");
            }
            else
            {

                UsersHelper.UpdateUser(UserHelper.GetUserId,
                username.Text,
                password.Text,
                email.Text,
                department.Text,
                txt_displayname.Text,
                tel.Text,
                fax.Text,
                office.Text,
                txt_title.Text,
                txt_staffcode.Text,
                image_small.Text,
                ddl_sex.SelectedItem.Value,
                txt_intro.Text,
                mobile.Text,
                "");


             Helper.Result(this, "操作成功");
            Helper.Result(this, "更新成功");
            }

            

        }
    }
}
