using NPOI.HPSF;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class rk_new : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            { 
                pi_date.Text = DateTime.Now.ToString("yyyy-MM-dd");

                pi_company.DataSource = PurchaseHelper.GetParam("in_store_company");
                pi_company.DataTextField = "paramname";
                pi_company.DataValueField = "paramname";
                pi_company.DataBind();
                tax_type.DataSource = PurchaseHelper.GetParam("invoicetype");
                tax_type.DataTextField = "paramname";
                tax_type.DataValueField = "paramname";
                tax_type.DataBind();

            }
        }
    }
}
