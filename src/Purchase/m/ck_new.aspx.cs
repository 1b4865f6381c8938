/*
 * Prepares the mobile request form that posts to purchase_new_post. Both department lists are
 * filled from users_dept, and the applicant fields are prefilled from the signed-in user's record.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace purchase.m
{
public class ck_new : System.Web.UI.Page
{
    public int appuid = 0;
    public int uid = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        appuid = uid = UserHelper.GetUserId;
        // Filling only on the first load keeps a postback from resetting what the user changed.
        if (!Page.IsPostBack)
        {
            // One query serves both lists, so the applicant and the user choose from the same
            // departments.
            DataSet ds_dept = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by catname asc");
            appdept.DataSource = ds_dept;
            appdept.DataTextField = "catname";
            appdept.DataValueField = "catname";
            appdept.DataBind();
            useritdept.DataSource = ds_dept;
            useritdept.DataTextField = "catname";
            useritdept.DataValueField = "catname";
            useritdept.DataBind();
            //申请人信息
            DataTable dt = UsersHelper.GetUserInfoById(appuid);
            // With no user row, the name, department and email fields stay empty.
            if (dt.Rows.Count > 0)
            {
                DataRow user = dt.Rows[0];
                useritname.Text = appusername.Text = user["displayname"].ToString();
                useritdept.Text = appdept.Text = user["department"].ToString();
                appemail.Text = user["email"].ToString();
            }
        }
    }
    protected System.Web.UI.WebControls.TextBox appemail;
    protected System.Web.UI.WebControls.TextBox useritname;
    protected System.Web.UI.WebControls.TextBox appusername;
    protected System.Web.UI.WebControls.DropDownList useritdept;
    protected System.Web.UI.WebControls.DropDownList appdept;
    protected System.Web.UI.WebControls.TextBox reason;
}
}
