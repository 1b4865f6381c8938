namespace purchase.purchase
{
    public partial class reporting_month_rk
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.DropDownList ddl_month;
        protected global::System.Web.UI.WebControls.Literal lbl_dt;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
    }
}
