namespace profile.profile
{
    public partial class Pdf_Action
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
