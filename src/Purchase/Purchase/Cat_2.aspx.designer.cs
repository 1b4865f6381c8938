namespace purchase.purchase
{
    public partial class Cat_2
    {
        protected global::purchase.UserControl.CatTab CatTab;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_category1;
        protected global::System.Web.UI.WebControls.TextBox txt_catname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txt_pinyin;
        protected global::System.Web.UI.WebControls.Button @add;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
