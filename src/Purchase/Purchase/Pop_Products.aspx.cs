/*
 * Shows products in a popup list, filtered by the level-one category chosen in ddl_cat1. The first
 * load fills the dropdown and the list, and every dropdown change rebinds the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;
using System.Data;

namespace purchase.purchase
{
    public partial class Pop_Products : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                CategoryHelper.BindCat1(ddl_cat1);
                BindProAndCat();

            }
        }

        public void BindProAndCat()
        {

            DataSet ds = PurchaseHelper.GetProduct();

       

      

            // An empty selection shows every row. Otherwise the view filter becomes "cat1id=" plus
            // the parsed value, so "12" gives "cat1id=12", and a non-numeric value throws before
            // the filter is built.
            this.rpt_pro2.DataSource = new DataView(ds.Tables[0], ddl_cat1.SelectedValue == "" ? "" : "cat1id=" + int.Parse(ddl_cat1.SelectedValue), "", DataViewRowState.CurrentRows);
            this.rpt_pro2.DataBind();
        }

      




        protected void ddl_cat1_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindProAndCat();
        }

        
    }
}
