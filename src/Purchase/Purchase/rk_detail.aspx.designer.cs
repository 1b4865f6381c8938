namespace purchase.purchase
{
    public partial class rk_detail
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_po;
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::System.Web.UI.WebControls.Label dt_pi_date;
        protected global::System.Web.UI.WebControls.Label pi_company;
        protected global::System.Web.UI.WebControls.Label pi_buyuser;
        protected global::System.Web.UI.WebControls.Label createdate;
        protected global::System.Web.UI.WebControls.Label opuser;
        protected global::System.Web.UI.WebControls.Label supplyname;
        protected global::System.Web.UI.WebControls.Label supplycontactname;
        protected global::System.Web.UI.WebControls.Label supplytel;
        protected global::System.Web.UI.WebControls.Label supplymobile;
        protected global::System.Web.UI.WebControls.Label tax_type;
        protected global::System.Web.UI.WebControls.Label tax_amount;
        protected global::System.Web.UI.WebControls.Label tax_rate;
        protected global::System.Web.UI.WebControls.Label tax_head;
        protected global::System.Web.UI.WebControls.Label tax_code;
        protected global::System.Web.UI.WebControls.Label note;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
        protected global::System.Web.UI.WebControls.FormView fm_summary;
    }
}
