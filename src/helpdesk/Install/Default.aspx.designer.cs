namespace Helpdesk.Install
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox svr;
        protected global::System.Web.UI.WebControls.TextBox db;
        protected global::System.Web.UI.WebControls.TextBox uid;
        protected global::System.Web.UI.WebControls.TextBox pwd;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
