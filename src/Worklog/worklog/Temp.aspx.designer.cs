namespace Worklog.worklog
{
    public partial class Temp
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Literal lt_cnt;
    }
}
