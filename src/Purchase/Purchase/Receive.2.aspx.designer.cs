namespace purchase.purchase
{
    public partial class Receive
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_css;
        protected global::System.Web.UI.WebControls.Button btn_unreceive;
        protected global::System.Web.UI.WebControls.Button btn_receive;
        protected global::System.Web.UI.WebControls.Button btn_processorder;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_noborder;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button search;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
