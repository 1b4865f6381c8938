using System;

using System.Data.SqlClient;
using System.Web;

namespace purchase.purchase
{
    public class Purchase_AuditingListed : System.Web.UI.Page
    {
        #region 参数


        protected System.Web.UI.WebControls.ListView lv_list;

        protected System.Web.UI.WebControls.DataPager DataPager1;

        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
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
