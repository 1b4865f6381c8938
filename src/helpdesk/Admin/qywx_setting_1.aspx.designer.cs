namespace helpdesk.Admin
{
    public partial class Qywx_Setting_1
    {
        protected global::System.Web.UI.WebControls.TextBox txt_corpid;
        protected global::System.Web.UI.WebControls.TextBox txt_appSecret;
        protected global::System.Web.UI.WebControls.TextBox txt_secret;
        protected global::System.Web.UI.WebControls.TextBox txt_agentId;
        protected global::System.Web.UI.WebControls.TextBox txt_return_url;
        protected global::System.Web.UI.WebControls.Label lbl_return_url;
        protected global::System.Web.UI.WebControls.TextBox lbl_url2;
        protected global::System.Web.UI.WebControls.TextBox lbl_host;
        protected global::System.Web.UI.WebControls.TextBox lbl_host2;
        protected global::System.Web.UI.WebControls.Button btn_save;
    }
}
