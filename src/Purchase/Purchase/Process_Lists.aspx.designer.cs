namespace purchase.purchase
{
    public partial class Process_Lists
    {
        protected global::System.Web.UI.WebControls.Button btn_ungen;
        protected global::System.Web.UI.WebControls.Button btn_gen;
        protected global::System.Web.UI.WebControls.Button btnall;
        protected global::System.Web.UI.WebControls.Button btn_genorder;
        protected global::System.Web.UI.WebControls.TextBox txt_id;
        protected global::System.Web.UI.WebControls.Button search;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
