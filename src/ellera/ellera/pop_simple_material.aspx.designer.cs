namespace ellera.ellera
{
    public partial class pop_simple_material
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_pro2;
    }
}
