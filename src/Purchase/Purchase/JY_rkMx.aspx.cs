/*
 * Shows the inbound purchase lines for the product given by pid, joined to their receipt headers
 * for date and supplier, newest receipt first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public partial class jy_rk : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int pid;
            // A missing or non-numeric pid becomes 0 here, because TryParse falls back to 0.
            int.TryParse(Request.QueryString["pid"], out pid);
            string sql = @" select product_name 物品名称,piece 单位,number 数量,price 单价, 
 convert(nvarchar(10),purchase_po_in_lists.pi_date,120) 采购日期,supplyname 供应商,supplycontactname 供应商联系人 from   purchase_po_in_details
inner  join purchase_po_in_lists on purchase_po_in_lists.id=purchase_po_in_details.po_in_id  where   product_id=" + pid + " order  by purchase_po_in_lists.pi_date desc  ";

            gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            gv_list.DataBind();
        }
    }
}
