/*
 * Lists stock-in records through the ListView's own data source. The "del" command deletes a
 * record and reverses its effect on stock levels. The export button writes header and detail rows
 * matching the filter boxes to an Excel file and redirects to it.
 */
using Purchase.BLL;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public partial class rk_lists : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void ListView1_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            // ToLower makes the command-name check case-insensitive.
            if (e.CommandName.ToLower() == "del")
            {
                int id;
                if (!int.TryParse(e.CommandArgument.ToString(), out id))
                { return; }
                // The order is: delete the header, read its detail lines, subtract each line's
                // number from its product's currentInStore, then delete the details.
                DBHelper.Instance.ExeNonquery("delete  from  purchase_po_in_lists where id=" + id);
                DataSet ds = DBHelper.Instance.ExeDataSet(" select product_id,number from purchase_po_in_details where po_in_id=" + id);


                string delsql = "";
                foreach(DataRow dr in ds.Tables[0].Rows)
                {
                    // Example: a line with number 5 for product 9 produces
                    // "currentInStore=currentInStore-(5) where id=9". The parentheses keep a
                    // negative number from forming "--", which SQL reads as a comment.
                    delsql += " update purchase_categories set currentInStore=currentInStore-(" + dr["number"] + ") where id=" + dr["product_id"] + "; ";
                }
                // The details delete runs only inside this branch; a record with no detail lines
                // has nothing to delete.
                if (delsql != "")
                {
                    DBHelper.Instance.ExeNonquery(delsql);
                    DBHelper.Instance.ExeNonquery(" delete from purchase_po_in_details where po_in_id=" + id);
                }

                // Rebinding reloads the list from its data source without the deleted record.
                ListView1.DataBind();
            }           
        }

        protected void btn_export_Click(object sender, EventArgs e)
        {
            // The column aliases become the Excel headers, and pi_date is converted with style 23
            // to yyyy-mm-dd text. "where 1=1" lets every optional filter start with "and".
            string sql = @"
select 
supplyname as 供应商, 
supplycontactname 联系人,
supplymobile 联系人手机,
product_name 物品名称,
number 数量, 
price 单价,
spec 规格,
code 编码,
store 存放仓库 , 
pi_company 入账公司, 
pi_buyuser 经办人,
CONVERT(VARCHAR(24),pi_date,23) 采购日期,
purchase_po_in_details.note 备注
  from  purchase_po_in_lists
inner join purchase_po_in_details on purchase_po_in_lists.id=purchase_po_in_details.po_in_id 
where 1=1
";
            // Each non-empty box adds one AND filter; empty boxes add nothing, so with all boxes
            // empty the export covers every record.
            if (txt_buyuser.Text != "")
            {
                sql += " and purchase_po_in_lists.pi_buyuser like '%" + txt_buyuser.Text.Replace("'", "''")+@"%'" ;
            }
            
            if (txt_supplyname.Text != "")
            {
                sql += " and purchase_po_in_lists.supplyname like '%" + txt_supplyname.Text.Replace("'", "''") + @"%'";
            }
            if (txt_start.Text != "")
            {
                sql += " and purchase_po_in_lists.pi_date>='" + txt_start.Text.Replace("'", "''") + @"'";
            }
            if (txt_end.Text != "")
            {
                sql += " and purchase_po_in_lists.pi_date<='" + txt_end.Text.Replace("'", "''") + @"'";
            }

            if (txt_key.Text != "")
            {
                // The keyword searches the header's details column, which rk_po fills with the
                // semicolon-joined item names.
                sql += @" and purchase_po_in_lists.details like '%" + txt_key.Text.Replace("'", "''") + @"%' ";
            }

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // A GUID file name under ../temp keeps concurrent exports apart; the redirect then
            // serves the file.
            string path = "../temp/" + Guid.NewGuid().ToString() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], path);
            Response.Redirect(path);
        }
    }
}
