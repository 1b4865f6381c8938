namespace purchase.purchase
{
    public partial class audit_ck_process
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_showonly;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.TextBox txt_useritname;
        protected global::System.Web.UI.WebControls.TextBox txt_useritdept;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.Button btn_export;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
