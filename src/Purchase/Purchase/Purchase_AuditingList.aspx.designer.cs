namespace purchase.purchase
{
    public partial class Purchase_AuditingList
    {
        protected global::System.Web.UI.WebControls.ListView lv_list;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
