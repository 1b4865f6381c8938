namespace purchase.purchase
{
    public partial class pd_detail
    {
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::System.Web.UI.WebControls.Label pdtypes;
        protected global::System.Web.UI.WebControls.Label pdusername;
        protected global::System.Web.UI.WebControls.Label dt_pddate;
        protected global::System.Web.UI.WebControls.Label opuser;
        protected global::System.Web.UI.WebControls.Label note;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
    }
}
