namespace purchase.purchase
{
    public partial class rk_new
    {
        protected global::System.Web.UI.WebControls.TextBox pi_date;
        protected global::System.Web.UI.WebControls.DropDownList pi_company;
        protected global::System.Web.UI.WebControls.DropDownList tax_type;
        protected global::System.Web.UI.WebControls.TextBox supplyname;
        protected global::System.Web.UI.WebControls.TextBox note;
        protected global::System.Web.UI.WebControls.HiddenField hf_lines;
    }
}
