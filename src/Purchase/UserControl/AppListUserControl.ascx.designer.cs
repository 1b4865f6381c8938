namespace Purchase.UserControl
{
    public partial class AppListUserControl
    {
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
