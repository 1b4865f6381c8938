namespace helpdesk.m
{
    public partial class m
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder FootContent;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_unlogin;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_login;
        protected global::System.Web.UI.WebControls.Image img_avtor;
        protected global::System.Web.UI.WebControls.Label lbl_username;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_unlogin2;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_login2;
    }
}
