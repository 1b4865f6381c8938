namespace purchase.purchase
{
    public partial class rk_po
    {
        protected global::purchase.UserControl.RkTab SupplyTab1;
        protected global::System.Web.UI.WebControls.TextBox txt_po;
        protected global::System.Web.UI.WebControls.Button btn_add;
    }
}
