/*
 * Shows a read-only purchase order for the id query value. On first load it reads the order header
 * and copies its columns into the labels of pnl_1 and pnl_4, matching each label's ClientID to a
 * column name. It then fills the order number and date, and BindProduct binds the order's lines to
 * rpt_details.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net.Mail;
using System.Net.Configuration;


namespace purchase.purchase
{
    public partial class po_detail : System.Web.UI.Page
    {  
        public string oid = "0";//订单id
        public string sql = "";
        public string _cid = "";//循环变量
        protected void Page_Load(object sender, EventArgs e)
        {       
            int parsedId;
            // A missing or non-integer id gives "0".
            oid = int.TryParse(Request.QueryString["id"], out parsedId) ? parsedId.ToString() : "0";
            if (!Page.IsPostBack)
            {
                 hf_purchaseemail.Value="";
                // 取出订单信息
                 sql = " select * from purchase_order_lists where  id=" + oid +" ; ";
                 DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                
                 // Each label in the panel must be named after a column of purchase_order_lists.
                 // _cid holds the id of the control being handled.
                 foreach (Control c in pnl_1.Controls)
                 {
                     _cid = c.ClientID;
                     if (c is Label)
                     {
                         ((Label)c).Text =ds.Tables[0].Rows[0][c.ClientID].ToString();
                     }
                 }
                 foreach (Control c in pnl_4.Controls)
                 {
                     _cid = c.ClientID;
                     if (c is Label)
                     {
                         ((Label)c).Text = ds.Tables[0].Rows[0][c.ClientID].ToString();
                     }
                 }
                 DataRow drow = ds.Tables[0].Rows[0];
                 txt_orderno.Text = drow["ordernum"].ToString();
                 // orderdate is parsed and shown as yyyy-MM-dd.
                 txt_date.Text = DateTime.Parse( drow["orderdate"].ToString()).ToString("yyyy-MM-dd");
                 txt_orderno.Enabled = false;
                 txt_date.Enabled = false;

                 //获取并绑定产品
          BindProduct();
            }
        }
        public void BindProduct()
        {
            // Reuses the shared sql field, replacing the header query text.
            sql = "  select *  from purchase_order_details  where oid=" + oid ;
            DataSet ds= DBHelper.Instance.ExeDataSet(sql);
            rpt_details.DataSource = ds;
            rpt_details.DataBind();
        }
    }
}
