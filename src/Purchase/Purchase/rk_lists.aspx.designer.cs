namespace purchase.purchase
{
    public partial class rk_lists
    {
        protected global::purchase.UserControl.RkTab SupplyTab1;
        protected global::System.Web.UI.WebControls.TextBox txt_buyuser;
        protected global::System.Web.UI.WebControls.TextBox txt_supplyname;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.Button btn_export;
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
