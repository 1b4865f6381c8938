/*
 * Prepares the stock-in entry form on first load. It sets the date to today as yyyy-MM-dd and
 * fills the company and invoice-type lists from the "in_store_company" and "invoicetype" parameter
 * groups. Each list uses paramname as both text and value, so the posted value is the name itself.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class rk : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.pi_date.Text = DateTime.Now.ToString("yyyy-MM-dd");

                this.pi_company.DataSource =PurchaseHelper.GetParam("in_store_company");
                this.pi_company.DataTextField = "paramname";
                this.pi_company.DataValueField = "paramname";
                this.pi_company.DataBind();

                
                this.tax_type.DataSource = PurchaseHelper.GetParam("invoicetype");
                this.tax_type.DataTextField = "paramname";
                this.tax_type.DataValueField = "paramname";
                this.tax_type.DataBind();
                
            }
        }
    }
}
