namespace helpdesk.m
{
    public partial class _default
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_unlogin;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_login;
        protected global::System.Web.UI.WebControls.Image img_avtor;
        protected global::System.Web.UI.WebControls.Label lbl_username;
        protected global::System.Web.UI.WebControls.PlaceHolder ph1;
        protected global::System.Web.UI.WebControls.Literal lt_assign;
        protected global::System.Web.UI.WebControls.PlaceHolder ph2;
        protected global::System.Web.UI.WebControls.Literal lt_fh;
        protected global::System.Web.UI.WebControls.PlaceHolder ph3;
    }
}
