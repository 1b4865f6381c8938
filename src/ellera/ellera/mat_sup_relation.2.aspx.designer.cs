namespace ellera.ellera
{
    public partial class mat_sup_relation
    {
        protected global::System.Web.UI.WebControls.TextBox txt_code;
        protected global::System.Web.UI.WebControls.TextBox txt_name;
        protected global::System.Web.UI.WebControls.TextBox txt_supplycode;
        protected global::System.Web.UI.WebControls.TextBox txt_supplyname;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
