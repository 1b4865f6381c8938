namespace purchase.purchase
{
    public partial class Ck_New
    {
        protected global::System.Web.UI.WebControls.TextBox appusername;
        protected global::System.Web.UI.WebControls.DropDownList appdept;
        protected global::System.Web.UI.WebControls.TextBox appemail;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo;
        protected global::System.Web.UI.WebControls.TextBox useritname;
        protected global::System.Web.UI.WebControls.DropDownList useritdept;
        protected global::System.Web.UI.WebControls.TextBox reason;
    }
}
