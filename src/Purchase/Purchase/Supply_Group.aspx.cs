/*
 * Adds supplier groups: btnAdd_Click inserts the typed name into purchase_supply_group and then
 * rebinds gv_group_list, so the new group appears at once.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public class Supply_Group : System.Web.UI.Page
    {
        protected global::purchase.UserControl.SupplyTab SupplyTab1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txtgroupname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btnAdd;
        protected GridView gv_group_list;
        protected SqlDataSource SqlDataSource1;

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // The name is passed as a SQL parameter. Nothing here checks for an existing group
            // with the same name.
            SqlParameter[] paras = new SqlParameter[]
               {
                    new SqlParameter("@groupname",txtgroupname.Text) 
               };
            string sql = @" insert into purchase_supply_group(groupname) values(@groupname) ";
            DBHelper.Instance.ExeNonquery(sql, paras);

            // Rebinding after the insert makes the grid query its data again and show the new row.
            gv_group_list.DataBind();
        }

       
    }
}
