namespace purchase.purchase
{
    public partial class Cat_ProductLists
    {
        protected global::purchase.UserControl.CatTab CatTab;
        protected global::System.Web.UI.UpdatePanel pls;
        protected global::System.Web.UI.WebControls.DropDownList ddl_cat1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_cat2;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.LinkButton btn_del;
        protected global::System.Web.UI.WebControls.LinkButton lb_edit;
        protected global::System.Web.UI.WebControls.LinkButton lb_update;
        protected global::System.Web.UI.WebControls.LinkButton lb_cancel;
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
