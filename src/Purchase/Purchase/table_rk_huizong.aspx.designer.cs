namespace purchase.purchase
{
    public partial class table_rk_huizong
    {
        protected global::System.Web.UI.WebControls.TextBox txt_dt1;
        protected global::System.Web.UI.WebControls.TextBox txt_dt2;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.Button btn_export;
        protected global::System.Web.UI.WebControls.Literal lbl_dt;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
    }
}
