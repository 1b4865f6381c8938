/*
 * Each time SqlDataSource1 runs its select, the current user's id is placed in the query's @uid
 * parameter.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace purchase.purchase
{
    public partial class Purchase_AuditingListed : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }



        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // The command must already declare @uid, or this lookup by name fails.
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }
    }
}
