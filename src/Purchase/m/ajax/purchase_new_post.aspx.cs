using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.m.ajax
{
public class purchase_new_post : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
}
