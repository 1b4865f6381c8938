/*
 * Adds storage locations. The add button inserts one purchase_store row built from five text
 * boxes, passing every value as a parameter, then rebinds the grid so the new row appears.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;
namespace purchase.purchase
{
    public partial class Store_List : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string sql = @" 
INSERT INTO  purchase_store(housename,housetype,goodscat,useitdept,keypeople )
     VALUES(@housename,@housetype,@goodscat,@useitdept,@keypeople)";
            // Each parameter takes the box text exactly as typed; an empty box stores an empty
            // string, not NULL.
            SqlParameter[] prams = { 
                                       new SqlParameter("@housename",txt_housename.Text),
                                       new SqlParameter("@housetype",txt_type.Text),
                                       new SqlParameter("@goodscat",txt_goodscat.Text),
                                       new SqlParameter("@useitdept",txt_dept.Text),
                                       new SqlParameter("@keypeople",txt_keypeople.Text)
                                   };
            DBHelper.Instance.ExeNonquery(sql, prams);
            // Rebinding makes the grid run its query again and pick up the inserted row.
            GridView1.DataBind();
        }
    }
}
