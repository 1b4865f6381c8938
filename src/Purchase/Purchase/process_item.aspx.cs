/*
 * Page whose Page_Load is empty; it binds no data and handles no events.
 */
using System;


using System.Data.SqlClient;
using System.Web;


namespace purchase.purchase
{
    public class process_item : System.Web.UI.Page
    {
       
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }       
    }
}
