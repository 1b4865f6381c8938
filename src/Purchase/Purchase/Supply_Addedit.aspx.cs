/*
 * Loads, creates, updates and deletes one supplier row in purchase_supply through the form
 * controls inside pnl_rotate. Page_Load reads the id query parameter on every request; on the
 * first request it also fills the group, purchaser and parameter lists, then either loads the
 * record (id > 0) or shows only the add button. The button handlers all rely on that id, and
 * ASP.NET runs Page_Load before postback events, so the value is always set by the time a click
 * handler runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace purchase.purchase
{
    public class Supply_Addedit : System.Web.UI.Page
    {
        protected Panel pnl_rotate;
        protected TextBox supplyname;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox supplycode;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox contactname;
        protected TextBox mobile;
        protected TextBox email;
        protected TextBox tel;
        protected TextBox fax;
        protected DropDownList ddl_purchaseuser;
        protected TextBox website;
        protected DropDownList ddl_incoterm;
        protected DropDownList ddl_groupname;
        protected DropDownList ddl_paycircle;
        protected TextBox bankusername;
        protected TextBox banknum;
        protected DropDownList ddl_payment;
        protected DropDownList ddl_invoicetype;
        protected TextBox taxrate;
        protected TextBox address;
        protected TextBox note;
        protected Button add;
        protected Button edit;
        protected Button delete;

        /// <summary>
        /// Zero means a new supplier; any positive value names the row to load, update or delete.
        /// The field is reassigned from the query string on every request.
        /// </summary>
        public int id = 0;

       

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                // int.Parse throws on a non-numeric id, so the page only handles numeric query
                // values.
                id = int.Parse(Request.QueryString["id"]);
            }

            if (!Page.IsPostBack)
            {
                // Two SELECTs in one batch give two tables: Tables[0] holds the group names in
                // sorted order, and Tables[1] holds the users in the 'admin operator' role.
                DataSet ds = DBHelper.Instance.ExeDataSet(" select  groupname   FROM  [purchase_supply_group] order by groupname;"
                    +" select  username,displayname  from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='admin operator' ");
                
                // AppendDataBoundItems makes DataBind keep the item added on the next line, so
                // that fixed entry stays first, ahead of the bound group names.
                ddl_groupname.AppendDataBoundItems = true;
                ddl_groupname.Items.Add( new ListItem("默认分组"));
                ddl_groupname.DataSource = ds.Tables[0];
                ddl_groupname.DataTextField = "groupname";
                ddl_groupname.DataValueField = "groupname";
                ddl_groupname.DataBind();

                // The username column is both the displayed text and the stored value of the
                // purchaser list.
                ddl_purchaseuser.DataSource = ds.Tables[1];
                ddl_purchaseuser.DataTextField = "username";
                ddl_purchaseuser.DataValueField = "username";
                ddl_purchaseuser.DataBind();

                // The four parameter lists share one pattern: GetParam takes a category key, and
                // paramname serves as both text and value, so the saved field holds the name
                // itself.
                ddl_paycircle.DataSource = PurchaseHelper.GetParam("paycircle");
                ddl_paycircle.DataTextField = "paramname";
                ddl_paycircle.DataValueField = "paramname";
                ddl_paycircle.DataBind();

                ddl_payment.DataSource = PurchaseHelper.GetParam("payment");
                ddl_payment.DataTextField = "paramname";
                ddl_payment.DataValueField = "paramname";
                ddl_payment.DataBind();

                ddl_invoicetype.DataSource = PurchaseHelper.GetParam("invoicetype");
                ddl_invoicetype.DataTextField = "paramname";
                ddl_invoicetype.DataValueField = "paramname";
                ddl_invoicetype.DataBind();


                ddl_incoterm.DataSource = PurchaseHelper.GetParam("incoterm");
                ddl_incoterm.DataTextField = "paramname";
                ddl_incoterm.DataValueField = "paramname";
                ddl_incoterm.DataBind();


                // Restore runs before the button toggles, so the form already shows the stored
                // values when the edit and delete buttons appear.
                if (id > 0)
                {
                    Restore();
                    edit.Visible = true;
                    delete.Visible = true;
                    add.Visible = false;
                }
                else
                {
                    edit.Visible = false;
                    delete.Visible = false;
                    add.Visible = true;
                }
            }
        }

        protected void add_Click(object sender, EventArgs e)
        {
            // The panel, table name and key column go to ORMHelper.Add. The result redirects back
            // to this page with no id, so the next form starts as a new record.
            ORMHelper.Add(pnl_rotate, "purchase_supply", "id");
            Helper.Result(this, "操作成功,您可以继续添加", "Supply_Addedit.aspx");
        }

        protected void edit_Click(object sender, EventArgs e)
        {
            // After the update, the script shows an alert and closes every layer dialog in the
            // parent window, so this page expects to run inside a parent-hosted popup.
            ORMHelper.Edit(pnl_rotate, id, "purchase_supply", "id");
            Page.RegisterClientScriptBlock("del", @"<script>alert('更新成功');parent.layer.closeAll();</script>");
        }

        protected void delete_Click(object sender, EventArgs e)
        {

            // id is an int, so only digits are concatenated into this statement.
            string sql = " delete from purchase_supply  where id=" + id;
            DBHelper.Instance.ExeNonquery(sql);

            Page.RegisterClientScriptBlock("del", @"<script>parent.layer.closeAll();</script>");
        }


        /// <summary>
        /// Called from Page_Load only when id is positive, to fill the panel's controls from the
        /// matching purchase_supply row.
        /// </summary>
        public void Restore()
        {
            ORMHelper.Restore(pnl_rotate, id, "purchase_supply", "id");
        }

      





    }
}
