namespace purchase.purchase
{
    public partial class Product_AddEdit
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_oldprice;
        protected global::System.Web.UI.WebControls.Panel pnl_rotate;
        protected global::System.Web.UI.WebControls.TextBox catname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox code;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.DropDownList ddl_piece;
        protected global::System.Web.UI.WebControls.TextBox spec;
        protected global::System.Web.UI.WebControls.TextBox price;
        protected global::System.Web.UI.WebControls.DropDownList ddl_currency;
        protected global::System.Web.UI.WebControls.TextBox leadtime;
        protected global::System.Web.UI.WebControls.DropDownList ddl_parentid;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox moq;
        protected global::System.Web.UI.WebControls.DropDownList ddl_shipmethod;
        protected global::System.Web.UI.WebControls.TextBox supplycode;
        protected global::System.Web.UI.WebControls.TextBox supplyname;
        protected global::System.Web.UI.WebControls.TextBox supplyprocode;
        protected global::System.Web.UI.WebControls.TextBox pricenote;
        protected global::System.Web.UI.WebControls.TextBox manufacturer;
        protected global::System.Web.UI.WebControls.TextBox mpn;
        protected global::System.Web.UI.WebControls.DropDownList ddl_envprotect;
        protected global::System.Web.UI.WebControls.TextBox attach1;
        protected global::System.Web.UI.WebControls.TextBox attach2;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_IsInprice;
        protected global::System.Web.UI.WebControls.TextBox note;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Button edit;
        protected global::System.Web.UI.WebControls.Button delete;
        protected global::System.Web.UI.WebControls.TextBox pinyin;
    }
}
