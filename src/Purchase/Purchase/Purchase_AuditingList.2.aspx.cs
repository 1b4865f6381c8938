using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;
using DNHelper;
namespace purchase.purchase
{
    public partial class Purchase_AuditingList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }

       
    }
}
