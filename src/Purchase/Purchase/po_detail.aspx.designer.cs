namespace purchase.purchase
{
    public partial class po_detail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm fm;
        protected global::System.Web.UI.WebControls.HiddenField hf_proids;
        protected global::System.Web.UI.WebControls.HiddenField hf_sids;
        protected global::System.Web.UI.WebControls.HiddenField hf_purchaseemail;
        protected global::System.Web.UI.WebControls.Label txt_orderno;
        protected global::System.Web.UI.WebControls.Label txt_date;
        protected global::System.Web.UI.WebControls.Panel pnl_1;
        protected global::System.Web.UI.WebControls.Label supplyname;
        protected global::System.Web.UI.WebControls.Label companyname;
        protected global::System.Web.UI.WebControls.Label supplycode;
        protected global::System.Web.UI.WebControls.Label supplycontact;
        protected global::System.Web.UI.WebControls.Label companycontact;
        protected global::System.Web.UI.WebControls.Label supplytel;
        protected global::System.Web.UI.WebControls.Label companytel;
        protected global::System.Web.UI.WebControls.Label supplyfax;
        protected global::System.Web.UI.WebControls.Label companyfax;
        protected global::System.Web.UI.WebControls.Label supplyemail;
        protected global::System.Web.UI.WebControls.Label companyemail;
        protected global::System.Web.UI.WebControls.Panel pnl_normal;
        protected global::System.Web.UI.WebControls.Repeater rpt_details;
        protected global::System.Web.UI.WebControls.Panel pnl_4;
        protected global::System.Web.UI.WebControls.Label userdept;
        protected global::System.Web.UI.WebControls.Label incoterm;
        protected global::System.Web.UI.WebControls.Label address;
        protected global::System.Web.UI.WebControls.Label paycircle;
        protected global::System.Web.UI.WebControls.Label invoicetype;
        protected global::System.Web.UI.WebControls.Label taxrate;
        protected global::System.Web.UI.WebControls.Label incompany;
        protected global::System.Web.UI.WebControls.Label payment;
        protected global::System.Web.UI.WebControls.Label note;
    }
}
