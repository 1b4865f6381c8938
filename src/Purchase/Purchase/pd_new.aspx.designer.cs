namespace purchase.purchase
{
    public partial class pd_new
    {
        protected global::System.Web.UI.WebControls.TextBox pddate;
        protected global::System.Web.UI.WebControls.TextBox pdusername;
    }
}
