namespace purchase.purchase
{
    public partial class Pop_Products
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_cat1;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_add;
        protected global::System.Web.UI.WebControls.Repeater rpt_pro2;
    }
}
