/*
 * Turns a purchase order into a stock-in record, given its order number. It first checks that the
 * order exists, then sets isrk=1 with a conditional update that also detects an order already
 * stocked in. Next it copies supplier and tax fields into a new purchase_po_in_lists row and
 * copies the order's lines into purchase_po_in_details. Finally it raises each product's
 * currentInStore and stores the semicolon-joined item names and specs on the new row. The steps
 * run as separate statements in this fixed order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace purchase.purchase
{
    public partial class rk_po : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            string username = UserHelper.GetUserName; 
            string po = txt_po.Text;
            // Strips '=' and '<' and doubles single quotes before the number is placed in SQL
            // literals below.
            po = po.Replace("=", "").Replace("<", "").Replace("'", "''"); 
            string sql = "select  COUNT(*)  from purchase_order_lists where ordernum='" + po +@"'";
            // COUNT(*) always returns a row, so the scalar parses; zero means no order has this
            // number.
            int count = int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());
            if (count <= 0)
            {
                Helper.Result(this, "订单号不存在");
                return;
            }

            // isnull(isrk,0)<>1 changes only orders not yet stocked in. A result of 0 is taken to
            // mean every matching order already has isrk=1.
            sql = "update purchase_order_lists set isrk=1 where ordernum='" + po + @"' and isnull(isrk,0)<>1 ";
            count = DBHelper.Instance.ExeNonquery(sql);
            if (count == 0)
            {
                Helper.Result(this, "该订单号已经入库");
                return;
            }

            


            string filter = "ordernum='" + po + @"' ";
            // top 1 means that when several orders share the number, only one order's header and
            // lines are copied.
            DataSet ds = DBHelper.Instance.ExeDataSet(@"select top 1 * from purchase_order_lists where " + filter + @" ");

            DataRow order = ds.Tables[0].Rows[0];
            string oid = order["id"].ToString();

            string supplyname = order["supplyname"].ToString();
            string supplycontactname = order["supplycontact"].ToString();
            string supplytel = order["supplytel"].ToString();
            string supplymobile = order["supplymobile"].ToString();

            string pi_company = order["companyname"].ToString();
            string tax_type = order["invoicetype"].ToString();
            string tax_rate = order["taxrate"].ToString();
            string incompany = order["incompany"].ToString();
            string payment = order["payment"].ToString();
            string supplycode = order["supplycode"].ToString();
            string supplygroup = order["supplygroup"].ToString();
            string codes = order["codes"].ToString();
            string orderdate = order["orderdate"].ToString();

            // The pi_company column receives the order's incompany, pi_date the order date, and
            // ordername the cleaned order number. SCOPE_IDENTITY in the same batch returns the new
            // row's id.
            sql = @"insert into purchase_po_in_lists (ordername,pi_date,pi_company,supplyname,supplycontactname,supplytel,supplymobile, tax_type, tax_rate, createdate,opuser) 
                      values ('"+po+@"', '"+Esc(orderdate)+@"','"+Esc(incompany)+@"','"+Esc(supplyname)+@"','"+Esc(supplycontactname)+@"','"+Esc(supplytel)+@"','"+Esc(supplymobile)+@"', '"+Esc(tax_type)+@"', '"+Esc(tax_rate)+@"',getdate(),'"+Esc(username)+@"'); select SCOPE_IDENTITY()";

            string inid = DBHelper.Instance.ExeScalar(sql).ToString();

            // Columns pair by position: cat3id/cat3name fill product_id/product_name, intro fills
            // note, totalprice fills subtotal and appdate fills createdate. The final two values
            // are the operator's name and the new header id.
            sql = @"
insert into purchase_po_in_details
(
       [cat1id]
      ,[cat1name]
      ,[cat2id]
      ,[cat2name]     
      ,[product_id]
      ,[product_name]
      
      ,[code]
      ,[spec] 
      ,[piece]
      
      ,[number]
      ,[price]
      ,[note]
      
      ,[subtotal]
      ,[createdate]
      ,[opuser]
      ,[po_in_id]
)

SELECT 
       [cat1id]
      ,[cat1name]
      ,[cat2id]
      ,[cat2name]
      ,[cat3id]
      ,[cat3name]
      
      
      ,[code]
      ,[spec]
      ,[piece]
      
     ,[number]
      ,[price]
      ,[intro] 
      ,[totalprice] 
      ,[appdate]
      ,'" + Esc(username) + @"' ," + inid + @"  FROM  [purchase_order_details] where oid=" + oid + @"";

            DBHelper.Instance.ExeNonquery(sql);


            // The order's lines are read again to build the name and spec summaries and the stock
            // increments.
            ds = DBHelper.Instance.ExeDataSet(@"select cat3id,cat3name,spec,number from purchase_order_details where oid="+oid+@"");

            string details = "";
            string specs = "";
            string updatesql = "";
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                details += item["cat3name"] + ";";
                specs +=   item["spec"] +";";
                // Each line adds its number to its product's stock, the reverse of the subtraction
                // in rk_lists. Example: lines A (spec 1) and B (spec 2) give details "A;B;" and
                // specs "1;2;".
                updatesql += @" update purchase_categories set currentInStore=currentInStore+" + item["number"] + @"  where id=" + item["cat3id"] + @" ; ";
            }
            updatesql += " update purchase_po_in_lists set details='" + Esc(details) + "'," +
                "specs='"+Esc(specs)+"' where id=" + inid + " ; ";
            // The stock updates and the summary update go to the database as one batch.
            DBHelper.Instance.ExeNonquery(updatesql);

            Helper.Result(this, "操作成功", "rk_po.aspx");
        }

        /// <summary>
        /// Turns null into an empty string and doubles single quotes so the value fits inside a
        /// quoted SQL literal.
        /// </summary>
        private static string Esc(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
