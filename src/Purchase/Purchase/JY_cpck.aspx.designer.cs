namespace purchase.purchase
{
    public partial class jy_ck
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
