namespace purchase.purchase
{
    public partial class rk_rpt_list
    {
        protected global::System.Web.UI.WebControls.TextBox txt_from;
        protected global::System.Web.UI.WebControls.TextBox txt_to;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.Button btn_export;
        protected global::System.Web.UI.WebControls.Label lbl_num;
        protected global::System.Web.UI.WebControls.Label lbl_amount;
        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
