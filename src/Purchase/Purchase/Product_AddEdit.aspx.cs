/*
 * Adds, edits or deletes one product row of purchase_categories. ORMHelper maps the controls in
 * pnl_rotate to columns. An id in the query string switches the page to edit mode. The referring
 * URL is stored in view state on the first load, and edit and delete send the parent frame back
 * there. When an edit changes the price, the previous price is written to purchase_historyprice,
 * using the value captured in hf_oldprice by Restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class Product_AddEdit : System.Web.UI.Page
    {
        /// <summary>
        /// 0 means add mode. Any other value is the row being edited.
        /// </summary>
        public int id = 0;
        private string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                // Parsed on every request, so a non-numeric id throws a FormatException.
                id = int.Parse(Request.QueryString["id"]);
            }


            if (!Page.IsPostBack)
            {
                // Captured only on the first load so it survives postbacks. With no referrer it
                // stays null and the return script is skipped.
                this.ViewState["url"] = Request.UrlReferrer;
                // Only DataTextField is set, so each item's value equals its text.
                this.ddl_piece.DataSource = PurchaseHelper.GetParam("unit");
                this.ddl_piece.DataTextField = "paramname";
                this.ddl_piece.DataBind();
                this.ddl_currency.DataSource = PurchaseHelper.GetParam("currency");
                this.ddl_currency.DataTextField = "paramname";
                this.ddl_currency.DataBind();
                this.ddl_shipmethod.DataSource = PurchaseHelper.GetParam("shipmethod");
                this.ddl_shipmethod.DataTextField = "paramname";
                this.ddl_shipmethod.DataBind();
                this.ddl_envprotect.DataSource = PurchaseHelper.GetParam("envprotect");
                this.ddl_envprotect.DataTextField = "paramname";
                this.ddl_envprotect.DataBind();


                DdlHelper.BindDdl(this.ddl_parentid);
            
                string clientid;
                // Only TextBoxes that are direct children of pnl_rotate get the attribute. Nested
                // controls are not visited.
                foreach (Control c in pnl_rotate.Controls)
                {
                    clientid = c.ClientID;

                    if (c is TextBox)
                    {
                        ((TextBox)c).Attributes.Add(" AutoComplete", "Off");
                    }
                }



                // Edit mode loads the row and shows edit and delete. Add mode shows only add and
                // defaults the radio list to its first option.
                if (this.id != 0)
                {
                    Restore(id);

                    this.edit.Visible = true;
                    this.delete.Visible = true;
                    this.btn_add.Visible = false;



                }
                else
                {
                    this.rbl_IsInprice.SelectedIndex = 0;
                    this.edit.Visible = false;
                    this.delete.Visible = false;
                    this.btn_add.Visible = true;
                }



            }
            else
            {
                // Runs on every postback before any click handler, so the cached
                // "purchase_products" data is rebuilt after whatever write follows.
                Cache.Remove("purchase_products");
            }
          
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // An empty price is stored as 0, which also keeps later float parsing from failing.
            if (price.Text == "")
            {
                price.Text = "0";
            }
            object pid = ORMHelper.Add(this.pnl_rotate, "purchase_categories", "id");

            // Sends the parent frame to the product list once the row is added.
            string script = "<script language=javascript> parent.location='Cat_ProductLists.aspx';</script>";

            this.Page.RegisterClientScriptBlock("close", script);
        }
        protected void edit_Click(object sender, EventArgs e)
        {
            if (price.Text == "")
            {
                price.Text = "0";
            }

          
            // If no option is picked, the first option is used before the row is written.
            if (this.rbl_IsInprice.SelectedIndex == -1)
            {
                rbl_IsInprice.SelectedIndex = 0;
            }


            ORMHelper.Edit(this.pnl_rotate, id, "purchase_categories", "");




            // hf_oldprice holds the price read by Restore. An empty value counts as 0, and an old
            // price of 0 records no history.
            if(hf_oldprice.Value =="")
            hf_oldprice.Value = "0";

            if (float.Parse(hf_oldprice.Value) == 0)
            {

            }
            else
            {
                // Prices are compared after "#.##" formatting, so 12.3 and 12.30 match and add
                // nothing, while 12.3 changed to 12.4 adds a row holding 12.3.
                if (float.Parse(hf_oldprice.Value).ToString("#.##") != float.Parse(price.Text).ToString("#.##"))
                {
                    sql = " insert into purchase_historyprice (pid,price,adddate,code) values (@pid,@price,getdate(),@code) ";

                    // The stored price is the old one, with the product id and code, and the
                    // insert time comes from the database's getdate().
                    System.Data.SqlClient.SqlParameter[] paras ={
                                                new System.Data.SqlClient.SqlParameter("@pid", id),
                                                new System.Data.SqlClient.SqlParameter("@price", decimal.Parse(hf_oldprice.Value, System.Globalization.NumberStyles.Float)),
                                                new System.Data.SqlClient.SqlParameter("@code", code.Text)
                                              };
  
                  DBHelper.Instance.ExeNonquery(this.sql, paras);
                }
            }

            

            if (this.ViewState["url"] != null)
            {
                // The stored URL is JavaScript-string-encoded so it fits inside the quoted script
                // literal.
                string script = "<script language=javascript> parent.location='" + HttpUtility.JavaScriptStringEncode(this.ViewState["url"].ToString()) + "';</script>";

                this.Page.RegisterClientScriptBlock("close", script);
            }

        }

        protected void delete_Click(object sender, EventArgs e)
        {

            // id is an int, so the statement text is always numeric. The delete button is hidden
            // in add mode, where id is 0.
            string sql = " delete from purchase_categories  where id=" + id.ToString();
          
            DBHelper.Instance.ExeNonquery(sql);
            if (this.ViewState["url"] != null)
            {
                string script = "<script language=javascript> parent.location='" + HttpUtility.JavaScriptStringEncode(this.ViewState["url"].ToString()) + "';</script>";

                this.Page.RegisterClientScriptBlock("close", script);
            }

        }








        /// <summary>
        /// Fills pnl_rotate from the row with this id and copies the loaded price into hf_oldprice,
        /// which survives postback for edit_Click's comparison.
        /// </summary>
        public void Restore(int id)
        {
            ORMHelper.Restore(this.pnl_rotate, id, "purchase_categories", "id");
            hf_oldprice.Value = price.Text;
           
        }
    }
}
