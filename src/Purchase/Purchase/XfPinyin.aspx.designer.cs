namespace purchase.purchase
{
    public partial class XfPinyin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btn_pinyin;
        protected global::System.Web.UI.WebControls.Button btn_part;
    }
}
