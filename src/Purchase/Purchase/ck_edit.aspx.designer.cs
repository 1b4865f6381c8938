namespace purchase.purchase
{
    public partial class ck_edit
    {
        protected global::System.Web.UI.WebControls.PlaceHolder pl_fh;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.Label lbl_id;
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::System.Web.UI.WebControls.Label useritname;
        protected global::System.Web.UI.WebControls.Label useritdept;
        protected global::System.Web.UI.WebControls.Label dt_createdate;
        protected global::System.Web.UI.WebControls.Label id;
        protected global::System.Web.UI.WebControls.Label appusername;
        protected global::System.Web.UI.WebControls.Label appdept;
        protected global::System.Web.UI.WebControls.Label reason;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.GridView gv_applist;
        protected global::System.Web.UI.WebControls.Panel pl_edit;
    }
}
