namespace helpdesk.admin
{
    public partial class Wx_Users
    {
        protected global::System.Web.UI.WebControls.LinkButton btn_tongbu;
        protected global::System.Web.UI.WebControls.TextBox txt_name;
        protected global::System.Web.UI.WebControls.Button btn_query;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
