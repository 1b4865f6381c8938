/*
 * Page with a grid fed by a SqlDataSource and a search box; its Page_Load is empty, so no code
 * here drives them.
 */
namespace purchase.purchase
{
    using System;
    using System.Web.UI.WebControls;

    public class store : System.Web.UI.Page
    {
        protected SqlDataSource SqlDataSource1;
        protected GridView GridView1;
        protected Button btn_search;
        protected TextBox txt_key;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
