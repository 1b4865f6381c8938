/*
 * Fills a request form with the signed-in user's details. One department query feeds both the
 * applicant and item-user dropdowns, and the user's name, department and email are prefilled from
 * the user record on the first load only.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace purchase.purchase
{
    /// <summary>
    /// Holder for a sid, status and email. email starts as an empty string rather than null.
    /// </summary>
    public class _item
    {
        public string sid;
        public string status;
        public string email = "";
    }

    public partial class Ck_New : System.Web.UI.Page
    {
        public int  appuid = 0;
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both ids are set to the signed-in user on every request, postbacks included.
            this.appuid = uid = UserHelper.GetUserId;
           

            if (!this.Page.IsPostBack)
            {
                // One result set is reused for both dropdowns. Text and value are both catname, so
                // departments are selected by name.
                DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by catname asc");
                this.appdept.DataSource = ds;
                this.appdept.DataTextField = "catname";
                this.appdept.DataValueField = "catname";
                this.appdept.DataBind();


                this.useritdept.DataSource = ds;
                this.useritdept.DataTextField = "catname";
                this.useritdept.DataValueField = "catname";
                this.useritdept.DataBind();


                // With no matching user row the fields stay blank. Setting a DropDownList's Text
                // selects the item with that value and throws if no item has it.
                DataTable dt = UsersHelper.GetUserInfoById(this.appuid);
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    this.useritname.Text = this.appusername.Text = row["displayname"].ToString();
                    this.useritdept.Text = this.appdept.Text = row["department"].ToString();
                    this.appemail.Text = row["email"].ToString();
                }
            }
        }

    }
}
