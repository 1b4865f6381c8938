namespace helpdesk.admin
{
    public partial class Wx_Dept
    {
        protected global::System.Web.UI.WebControls.Button btn_tongbu;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
