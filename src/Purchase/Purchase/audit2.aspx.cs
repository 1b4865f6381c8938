/*
 * Lists the requests for which the current user is the second-level approver. It includes only
 * requests that passed the first level (audit1status 1) and leaves out any whose process is 2 or
 * 4. When cb_showall is unchecked, only rows with audit2status 0 are shown.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using Purchase.BLL;
namespace purchase.purchase
{
    public class Audit2 : System.Web.UI.Page
    {
        protected CheckBox cb_showall;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        public int uid =0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Binding in PreRender, after control events have run, lets the list reflect a
            // cb_showall change in the same postback.
            Bind();
        }
        public void Bind()
        {
           
            string sql = " select id, reason,audit2status, appusername,useritname, useritdept, createdate, product from purchase_session_lists where     audit1status=1   and process<>2 and process<>4  and audit2uid="+ uid;
            if (cb_showall.Checked)
            { 
            }
            else
            {
                sql += " and audit2status=0 ";
            }
            sql += " order by id desc ";
            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
  
            }
        }
    }
}
