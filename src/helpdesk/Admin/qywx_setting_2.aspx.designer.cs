namespace helpdesk.Admin
{
    public partial class Qywx_Setting_2
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb_wx_notice;
        protected global::System.Web.UI.WebControls.TextBox txt_toUser;
        protected global::System.Web.UI.WebControls.Button btn_test;
        protected global::System.Web.UI.WebControls.Button btn_save;
    }
}
