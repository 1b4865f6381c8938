namespace purchase.purchase
{
    public partial class Pop_Supply2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater rpt_cat2;
        protected global::System.Web.UI.WebControls.Repeater rpt_lists;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
