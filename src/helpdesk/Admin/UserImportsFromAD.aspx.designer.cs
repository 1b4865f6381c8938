namespace helpdesk.Admin
{
    public partial class UserImportsFromAD
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btn_import;
    }
}
