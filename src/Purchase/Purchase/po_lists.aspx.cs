/*
 * Lists purchase orders and exports them. A "del" command from the ListView removes an order and
 * its detail rows, then rebinds. Export joins order headers with their details, narrows the result
 * by whichever filter boxes are filled, writes it to an Excel file under ../temp with a fresh GUID
 * name, and redirects the browser to that file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class po_lists : System.Web.UI.Page
    {
        protected void ListView1_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            // Lower-casing the command name makes "Del" and "DEL" match as well.
            if (e.CommandName.ToLower() == "del")
            {
                string id = e.CommandArgument.ToString();
                SqlParameter[] prams = { new SqlParameter("@id", id) };
                // One batch removes the order header and every detail row whose oid points at it,
                // so no orphaned details remain.
                DBHelper.Instance.ExeNonquery(" delete  from  purchase_order_lists  where id=@id; delete from purchase_order_details where oid=@id", prams);
                // Rebinding re-runs the data source so the deleted order disappears from the
                // current page.
                ListView1.DataBind();
            }
        }





        protected void btn_export_Click(object sender, EventArgs e)
        {


            // "where 1=1" lets each filter below be appended with " and ..." whether or not an
            // earlier one was added. The column aliases become the spreadsheet headings.
            string sql = @"

  select 
  supplyname 供应商名称, 
  supplycontact 供应商联系人, 
  [cat3name] 物品名称
     ,[code] 编码
      ,[spec] 规格
      ,[piece] 单位
      ,[price] 单价
      ,[number] 数量,
  supplytel 供应商电话, 
  companycontact 采购联系人,
  userdept 使用部门 ,
  paycircle 账期, 
  purchase_order_details.intro 物品备注 ,
  address 交易地点 
  
 from purchase_order_lists inner join purchase_order_details
 on purchase_order_lists.id=purchase_order_details.oid
where 1=1
";


            if (txt_id.Text != "")
            {
                // int.Parse throws FormatException on non-numeric input such as "12a", which ends
                // the export.
                sql += " and purchase_order_lists.id=" + int.Parse(txt_id.Text);
            }

            if (txt_userdept.Text != "")
            {
                // This is a substring match, so "IT" also matches "IT Support".
                sql += " and purchase_order_lists.userdept like '%" + txt_userdept.Text.Replace("'", "''") + "%'";
            }
            if (txt_supplyname.Text != "")
            {
                sql += " and purchase_order_lists.supplyname like '%" + txt_supplyname.Text.Replace("'", "''") + "%'";
            }



            if (txt_start.Text != "")
            {
                // Both date bounds are inclusive and reach SQL Server as literal strings for it to
                // convert.
                sql += " and purchase_order_lists.orderdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            if (txt_end.Text != "")
            {
                sql += " and purchase_order_lists.orderdate<='" + txt_end.Text.Replace("'", "''") + "'";
            }


            var ds = DBHelper.Instance.ExeDataSet(sql);

            // A new GUID for each export keeps two users' exports from writing the same file.
            var fileurl = "../temp/" + System.Guid.NewGuid().ToString() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], fileurl);
            // The redirect ends this response and sends the browser to the generated file.
            Response.Redirect(fileurl);
        }
    }
}
