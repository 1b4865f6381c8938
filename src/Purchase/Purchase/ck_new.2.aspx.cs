/*
 * Prepares a new-request form for the signed-in user on first load. One department query feeds two
 * drop-down lists, the two audit lists are filled through PurchaseHelper, and the user's display
 * name and department are copied into both the applicant fields and the user fields. Postbacks
 * skip all of this, so the values the user picked are kept.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Common;
using Purchase.BLL;
using System.Web.Script.Serialization;

namespace purchase.purchase
{
    public partial class ck_new : System.Web.UI.Page
    {
        /// <summary>
        /// appuid and uid both hold the signed-in user id, which is read again on every load,
        /// postbacks included.
        /// </summary>
        public int appuid = 0;
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            appuid = uid = UserHelper.GetUserId;

            if (!this.Page.IsPostBack)
            {
               
                    // The same DataSet is bound to both lists, so they offer identical department
                    // names in ascending order, with the name used as both text and value.
                    DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by catname asc");
                    appdept.DataSource = ds;
                    appdept.DataTextField = "catname";
                    appdept.DataValueField = "catname";
                    appdept.DataBind();
                    useritdept.DataSource = ds;
                    useritdept.DataTextField = "catname";
                    useritdept.DataValueField = "catname";
                    useritdept.DataBind();
              
                
               
                    PurchaseHelper.BindAuditUser1(ddl_audit1);
               
                    PurchaseHelper.BindAuditUser2(ddl_audit2);
                 


                    // If no row matches the id, the name boxes stay empty and both lists keep
                    // their first entry selected.
                    DataTable dt = UsersHelper.GetUserInfoById(appuid);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        appusername.Text = useritname.Text =dr["displayname"].ToString();
                        // Setting Text on a DropDownList selects the item whose value equals the
                        // user's department.
                        appdept.Text = useritdept.Text =dr["department"].ToString();
                    }
                
               


                
            }
        }
}
}
