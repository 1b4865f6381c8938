namespace ellera.ellera
{
    public partial class pop_supply
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_pro2;
    }
}
