/*
 * Code-behind for a list fed by SqlDataSource1; Page_Load does nothing.
 */
using System;

using System.Data.SqlClient;
using System.Web;

namespace purchase.purchase
{
    public partial class Purchase_AuditingList : System.Web.UI.Page
    {
        #region 参数




        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {          
           
        }

        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value=  UserHelper.GetUserId;
        }
    }
}
