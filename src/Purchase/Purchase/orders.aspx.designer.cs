namespace purchase.purchase
{
    public partial class orders
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_css;
        protected global::System.Web.UI.WebControls.Button btn_unprocessed;
        protected global::System.Web.UI.WebControls.Button btn_processed;
        protected global::System.Web.UI.WebControls.Button btn_genorder;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button search;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
