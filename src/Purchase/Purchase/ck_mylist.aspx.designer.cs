namespace purchase.purchase
{
    public partial class ck_mylist
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_status;
        protected global::System.Web.UI.WebControls.CheckBox cb_showonly;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
