namespace purchase.purchase
{
    public partial class audit_ck_process_audit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.WebControls.Button btnDeny;
    }
}
