namespace ellera.ellera
{
    public partial class mat_sup_relation_add
    {
        protected global::System.Web.UI.WebControls.Panel pnl_rotate;
        protected global::System.Web.UI.WebControls.TextBox sname;
        protected global::System.Web.UI.WebControls.TextBox mcode;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox scode;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox price;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.DropDownList ddl_currency;
        protected global::System.Web.UI.WebControls.TextBox note;
        protected global::System.Web.UI.WebControls.Button btn_add;
    }
}
