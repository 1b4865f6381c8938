/*
 * A stock-in entry page. On first load it sets today's date and fills the company and invoice-type
 * lists from the parameter table. Saving reads the chosen lines as JSON from a hidden field and
 * inserts a header row, taking its new id. It then inserts one detail per line while raising that
 * product's stock. Finally it writes the joined product names and specs back onto the header and
 * reports success with a link to rk_lists.aspx.
 */
using NPOI.HPSF;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class rk_new : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            { 
                pi_date.Text = DateTime.Now.ToString("yyyy-MM-dd");

                // Both lists use paramname as text and value, so the stored value is the displayed
                // name.
                pi_company.DataSource = PurchaseHelper.GetParam("in_store_company");
                pi_company.DataTextField = "paramname";
                pi_company.DataValueField = "paramname";
                pi_company.DataBind();
                tax_type.DataSource = PurchaseHelper.GetParam("invoicetype");
                tax_type.DataTextField = "paramname";
                tax_type.DataValueField = "paramname";
                tax_type.DataBind();

            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            // An empty hidden field is treated as "[]". Each line must carry proid, number and
            // price keys, and their values are parsed later.
            List<Dictionary<string, string>> lines = new JavaScriptSerializer().Deserialize<List<Dictionary<string, string>>>(hf_lines.Value == "" ? "[]" : hf_lines.Value);
            if (lines.Count == 0)
            {
                Helper.Result(this, "请选择物品");
                return;
            }
            string username = UserHelper.GetUserName ?? "";
            // SCOPE_IDENTITY returns the new header id, which is turned into a string here and
            // parsed back to int for each detail insert.
            string inid = DBHelper.Instance.ExeScalar(" insert into purchase_po_in_lists (pi_date,pi_company,supplyname,tax_type,note,createdate,opuser) values (@pi_date,@pi_company,@supplyname,@tax_type,@note,getdate(),@opuser); select SCOPE_IDENTITY() ",
                new SqlParameter[] { new SqlParameter("@pi_date", pi_date.Text), new SqlParameter("@pi_company", pi_company.SelectedValue), new SqlParameter("@supplyname", supplyname.Text),
                    new SqlParameter("@tax_type", tax_type.SelectedValue), new SqlParameter("@note", note.Text), new SqlParameter("@opuser", username) }).ToString();
            string details = "";
            string specs = "";
            foreach (Dictionary<string, string> line in lines)
            {
                // Product fields are copied from v_proTable into each detail, so the detail keeps
                // the product's name, categories, code, spec and piece as they are at save time.
                DataRow product = DBHelper.Instance.ExeDataSet(" select * from v_proTable where proid=@proid ", new SqlParameter[] { new SqlParameter("@proid", int.Parse(line["proid"])) }).Tables[0].Rows[0];
                // Number and price go through decimal.Parse, and text that does not parse throws.
                decimal number = decimal.Parse(line["number"]), price = decimal.Parse(line["price"]);
                // The detail insert and the stock increment run in one batch. subtotal is number
                // times price: 3 at 12.5 gives 37.5.
                DBHelper.Instance.ExeNonquery(@" insert into purchase_po_in_details (po_in_id,product_id,product_name,cat1id,cat1name,cat2id,cat2name,code,spec,piece,number,price,subtotal,createdate,opuser)
 values (@po_in_id,@product_id,@product_name,@cat1id,@cat1name,@cat2id,@cat2name,@code,@spec,@piece,@number,@price,@subtotal,getdate(),@opuser);
 update purchase_categories set currentInStore=currentInStore+@number where id=@product_id ",
                    new SqlParameter[] { new SqlParameter("@po_in_id", int.Parse(inid)), new SqlParameter("@product_id", product["proid"]), new SqlParameter("@product_name", product["proname"]),
                        new SqlParameter("@cat1id", product["cat1id"]), new SqlParameter("@cat1name", product["cat1name"]), new SqlParameter("@cat2id", product["cat2id"]), new SqlParameter("@cat2name", product["cat2name"]),
                        new SqlParameter("@code", product["code"]), new SqlParameter("@spec", product["spec"]), new SqlParameter("@piece", product["piece"]), new SqlParameter("@number", number),
                        new SqlParameter("@price", price), new SqlParameter("@subtotal", number * price), new SqlParameter("@opuser", username) });
                // Each name and spec is followed by ";". For example, products A and B give
                // "A;B;".
                details += product["proname"] + ";";
                specs += product["spec"] + ";";
            }
            DBHelper.Instance.ExeNonquery(" update purchase_po_in_lists set details=@details, specs=@specs where id=@id ",
                new SqlParameter[] { new SqlParameter("@details", details), new SqlParameter("@specs", specs), new SqlParameter("@id", int.Parse(inid)) });
            Helper.Result(this, "操作成功", "rk_lists.aspx");
        }
    }
}
