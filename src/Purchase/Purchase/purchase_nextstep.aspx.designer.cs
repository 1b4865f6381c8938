namespace purchase.purchase
{
    public partial class Purchase_NextStep
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_cgmgr;
        protected global::System.Web.UI.WebControls.DropDownList ddl_mgr;
        protected global::System.Web.UI.WebControls.DropDownList ddl_adminop;
        protected global::System.Web.UI.WebControls.TextBox txt_msg;
        protected global::System.Web.UI.WebControls.Button btn_submit;
        protected global::System.Web.UI.WebControls.HiddenField hf_uid;
    }
}
