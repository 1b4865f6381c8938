namespace purchase.m
{
    public partial class ck_detail
    {
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::System.Web.UI.WebControls.Label appusername;
        protected global::System.Web.UI.WebControls.Label dt_createdate;
        protected global::System.Web.UI.WebControls.Label useritname;
        protected global::System.Web.UI.WebControls.Label useritdept;
        protected global::System.Web.UI.WebControls.Label reason;
        protected global::System.Web.UI.WebControls.Label totalnum;
        protected global::System.Web.UI.WebControls.Label totalmoney;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
        protected global::System.Web.UI.WebControls.Label lbl_noteapp;
        protected global::System.Web.UI.WebControls.Label lbl_note1;
        protected global::System.Web.UI.WebControls.Label lbl_note2;
        protected global::System.Web.UI.WebControls.Label lbl_notecgmgr;
        protected global::System.Web.UI.WebControls.Label lbl_notemgr;
        protected global::System.Web.UI.WebControls.Label lbl_note3;
    }
}
