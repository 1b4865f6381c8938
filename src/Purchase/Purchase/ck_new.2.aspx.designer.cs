namespace purchase.purchase
{
    public partial class ck_new
    {
        protected global::System.Web.UI.WebControls.TextBox appusername;
        protected global::System.Web.UI.WebControls.DropDownList appdept;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo;
        protected global::System.Web.UI.WebControls.TextBox useritname;
        protected global::System.Web.UI.WebControls.DropDownList useritdept;
        protected global::System.Web.UI.WebControls.TextBox reason;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rq1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rv2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit3;
    }
}
