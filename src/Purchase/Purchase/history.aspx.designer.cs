namespace purchase.purchase
{
    public partial class history
    {
        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
