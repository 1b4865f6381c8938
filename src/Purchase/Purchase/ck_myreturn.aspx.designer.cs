namespace purchase.purchase
{
    public partial class ck_myreturn
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_auditstatus;
        protected global::System.Web.UI.WebControls.DropDownList ddl_returnstatus;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
    }
}
