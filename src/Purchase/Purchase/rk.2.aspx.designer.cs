namespace purchase.purchase
{
    public partial class rk
    {
        protected global::purchase.UserControl.RkTab SupplyTab1;
        protected global::System.Web.UI.WebControls.TextBox supplyname;
        protected global::System.Web.UI.WebControls.TextBox supplycontactname;
        protected global::System.Web.UI.WebControls.TextBox supplytel;
        protected global::System.Web.UI.WebControls.TextBox supplymobile;
        protected global::System.Web.UI.WebControls.TextBox tax_head;
        protected global::System.Web.UI.WebControls.TextBox tax_code;
        protected global::System.Web.UI.WebControls.DropDownList tax_type;
        protected global::System.Web.UI.WebControls.TextBox tax_rate;
        protected global::System.Web.UI.WebControls.TextBox tax_amount;
        protected global::System.Web.UI.WebControls.TextBox pi_date;
        protected global::System.Web.UI.WebControls.TextBox pi_buyuser;
        protected global::System.Web.UI.WebControls.DropDownList pi_company;
        protected global::System.Web.UI.WebControls.TextBox note;
    }
}
