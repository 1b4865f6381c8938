namespace Purchase.Purchase
{
    public partial class ck_detail
    {
        protected global::System.Web.UI.WebControls.Label lbl_isgive;
        protected global::System.Web.UI.WebControls.Label lbl_process;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_audit;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_cancel;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_fh;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::System.Web.UI.WebControls.Label id;
        protected global::System.Web.UI.WebControls.Label appusername;
        protected global::System.Web.UI.WebControls.Label appdept;
        protected global::System.Web.UI.WebControls.Label appemail;
        protected global::System.Web.UI.WebControls.Label useritname;
        protected global::System.Web.UI.WebControls.Label useritdept;
        protected global::System.Web.UI.WebControls.Label dt_createdate;
        protected global::System.Web.UI.WebControls.Label reason;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.GridView gv_applist;
        protected global::System.Web.UI.WebControls.Label lbl_attach;
        protected global::System.Web.UI.WebControls.Label lbl_noteapp;
        protected global::System.Web.UI.WebControls.Label lbl_note1;
        protected global::System.Web.UI.WebControls.Label lbl_note2;
        protected global::System.Web.UI.WebControls.Label lbl_notecgmgr;
        protected global::System.Web.UI.WebControls.Label lbl_notemgr;
        protected global::System.Web.UI.WebControls.Label lbl_note3;
        protected global::System.Web.UI.WebControls.Label lbl_flow;
    }
}
