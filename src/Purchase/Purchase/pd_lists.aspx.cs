/*
 * Handles deletion for the stock-check list. The "del" command, matched case-insensitively,
 * removes the header and its detail lines in one batch and then binds ListView1 again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public partial class pd_lists : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void ListView1_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                // int.Parse lets only an integer into the SQL and throws on anything else.
                string id = int.Parse(e.CommandArgument.ToString()).ToString();
                DBHelper.Instance.ExeNonquery(" delete  from  purchase_pd_lists  where id=" + id + "; delete from purchase_pd_details where pdid=" + id);
                ListView1.DataBind();
            }        
        }

        




}
}
