namespace purchase.purchase
{
    public partial class hisprice
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_price;
    }
}
