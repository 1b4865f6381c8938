namespace Purchase.Purchase
{
    public partial class popuser
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
