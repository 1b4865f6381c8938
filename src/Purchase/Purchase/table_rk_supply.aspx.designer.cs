namespace purchase.purchase
{
    public partial class table_rk_supply
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph_month;
        protected global::System.Web.UI.WebControls.LinkButton lb_y1;
        protected global::System.Web.UI.WebControls.LinkButton lb_y2;
        protected global::System.Web.UI.WebControls.LinkButton lb_y3;
        protected global::System.Web.UI.WebControls.LinkButton lb_y4;
        protected global::System.Web.UI.WebControls.LinkButton lb_y5;
        protected global::System.Web.UI.WebControls.LinkButton lb_y6;
        protected global::System.Web.UI.WebControls.LinkButton lb_y7;
        protected global::System.Web.UI.WebControls.LinkButton lb_y8;
        protected global::System.Web.UI.WebControls.Literal items;
    }
}
