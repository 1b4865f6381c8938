namespace ellera.ellera
{
    public partial class query_supply_by_material
    {
        protected global::System.Web.UI.WebControls.PlaceHolder ph1;
        protected global::System.Web.UI.WebControls.GridView gv1;
        protected global::System.Web.UI.WebControls.PlaceHolder ph2;
        protected global::System.Web.UI.WebControls.GridView gv2;
    }
}
