namespace purchase.purchase
{
    public partial class jy_rk
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
