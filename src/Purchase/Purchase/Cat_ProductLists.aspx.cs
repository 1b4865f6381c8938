/*
 * Lists product catalogue rows for the chosen category and lets the user delete or edit them in
 * bulk. Page_Load reloads the unit list on every request and, on first load only, fills both
 * category dropdowns and starts in view mode. The "isedit" ViewState flag carries the mode across
 * postbacks: the edit, update and cancel handlers set it and rebind ListView1. ItemDataBound then
 * reads it to show either labels or input controls in each row. Deletes and updates build SQL
 * batches from the posted values and run them through DBHelper.Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class Cat_ProductLists : System.Web.UI.Page
    {
        /// <summary>
        /// Shows the row count that SqlDataSource1_Selected writes after each select.
        /// </summary>
        protected Label lbl_total;

        public bool isadmin = false;
        public string username = "";

        /// <summary>
        /// Unit parameter rows. They are reloaded in every Page_Load because ItemDataBound binds
        /// each row's unit dropdown from them while in edit mode.
        /// </summary>
        DataView dvunit = new DataView();

        protected void Page_Load(object sender, EventArgs e)
        {
            username = UserHelper.GetUserName;
            dvunit = PurchaseHelper.GetParam("unit");
            if (RoleHelper.IsAdmin)
            {
                isadmin = true;
            }
            // Only the first request fills the category lists and resets the mode, so postbacks
            // keep the user's choices and the current mode.
            if (!Page.IsPostBack)
            {
                CategoryHelper.BindCat1(ddl_cat1);
                CategoryHelper.BindCat2(ddl_cat1, ddl_cat2);
                // ItemDataBound calls ToString on this entry, so it must be set before the list
                // binds; "1" means edit mode and "0" means view mode.
                ViewState["isedit"] = "0";
                lb_update.Visible = false;
                lb_cancel.Visible = false;
            }
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // The most specific chosen category becomes @pid. For example, no first-level choice
            // gives 0, first level 5 with no second level gives 5, and second level 12 gives 12.
            if (ddl_cat1.SelectedItem.Value == "")
            {
                e.Command.Parameters["@pid"].Value = 0;
            }
            else
            {
                if (ddl_cat2.SelectedItem.Value == "")
                {
                    e.Command.Parameters["@pid"].Value = ddl_cat1.SelectedItem.Value;
                }
                else
                {
                    e.Command.Parameters["@pid"].Value = ddl_cat2.SelectedItem.Value;
                }
            }
        }
        protected void ddl_cat1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the second-level list for the new parent before rebinding, so the Selecting
            // handler reads a second-level choice that belongs to that parent.
            CategoryHelper.BindCat2(ddl_cat1, ddl_cat2);
            ListView1.DataBind();
        }
        protected void ddl_cat2_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView1.DataBind();
        }
        protected void btn_search_Click(object sender, EventArgs e)
        {
            ListView1.DataBind();
        }
        protected void btn_del_Click(object sender, EventArgs e)
        {
            // The comma-separated row ids come straight from the posted form field rather than
            // from a server control.
            string ids = Request["hf_ids"];
            // Keeps only the tokens that parse as integers, so " 3, x,7" becomes "3,7". A missing
            // field becomes an empty string.
            ids = String.Join(",", (ids ?? "").Split(',').Select(x => x.Trim()).Where(x => { int n; return int.TryParse(x, out n); }));
            string sql = " delete from purchase_categories where Id in (" + ids + ") ";
            // When no integer ids remain, the delete is skipped, because "in ()" would not be
            // valid SQL. The list is still rebound.
            if (ids != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }
            ListView1.DataBind();
        }
        protected void btn_edit_Click(object sender, EventArgs e)
        {
            // Switching the flag and rebinding makes ItemDataBound show input controls in every
            // row at once.
            ViewState["isedit"] = "1";
            lb_edit.Visible = false;
            lb_update.Visible = true;
            lb_cancel.Visible = true;
            ListView1.DataBind();
        }
        protected void ListView1_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            // Only data rows have these controls; header, empty and separator items are skipped.
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                Label lbl_code = e.Item.FindControl("lbl_code") as Label;
                TextBox txt_code = e.Item.FindControl("txt_code") as TextBox;

                PlaceHolder pl_catname = e.Item.FindControl("pl_catname") as PlaceHolder;
                TextBox txt_catname = e.Item.FindControl("txt_catname") as TextBox;

                Label lbl_spec = e.Item.FindControl("lbl_spec") as Label;
                TextBox txt_spec = e.Item.FindControl("txt_spec") as TextBox;

                Label lbl_supplyprocode = e.Item.FindControl("lbl_supplyprocode") as Label;
                TextBox txt_supplyprocode = e.Item.FindControl("txt_supplyprocode") as TextBox;

                Label lbl_supplycode = e.Item.FindControl("lbl_supplycode") as Label;
                TextBox txt_supplycode = e.Item.FindControl("txt_supplycode") as TextBox;

                Label lbl_piece = e.Item.FindControl("lbl_piece") as Label;
                DropDownList ddl_piece = e.Item.FindControl("ddl_piece") as DropDownList;

                Label lbl_price = e.Item.FindControl("lbl_price") as Label;
                TextBox txt_price = e.Item.FindControl("txt_price") as TextBox;

                Label lbl_moq = e.Item.FindControl("lbl_moq") as Label;
                TextBox txt_moq = e.Item.FindControl("txt_moq") as TextBox;

                Label lbl_leadtime = e.Item.FindControl("lbl_leadtime") as Label;
                TextBox txt_leadtime = e.Item.FindControl("txt_leadtime") as TextBox;

                Label lbl_defaultuser = e.Item.FindControl("lbl_defaultuser") as Label;
                TextBox txt_defaultuser = e.Item.FindControl("txt_defaultuser") as TextBox;

                // Edit mode hides each label and shows its matching input. View mode does the
                // reverse. Each pair must stay in step so that btn_update_Click reads inputs that
                // held the row's values.
                if (ViewState["isedit"].ToString() == "1")
                {
                    // The unit dropdown is bound only in edit mode, because in view mode it stays
                    // hidden.
                    ddl_piece.DataSource = dvunit;
                    ddl_piece.DataTextField = "paramname";
                    ddl_piece.DataValueField = "paramname";
                    ddl_piece.DataBind();
                    pl_catname.Visible = false;
                    txt_catname.Visible = true;
                    lbl_code.Visible = false;
                    txt_code.Visible = true;
                    lbl_piece.Visible = false;
                    ddl_piece.Visible = true;
                    
                    // Selects the row's current unit using the label's text, which data binding
                    // has already filled for this item.
                    ddl_piece.Text = lbl_piece.Text;

                    lbl_spec.Visible = false;
                    txt_spec.Visible = true;

                    lbl_price.Visible = false;
                    txt_price.Visible = true;

                    txt_leadtime.Visible = true;
                    lbl_leadtime.Visible = false;

                    lbl_moq.Visible = false;
                    txt_moq.Visible = true;

                    lbl_defaultuser.Visible = false;
                    txt_defaultuser.Visible = true;

                    lbl_supplyprocode.Visible = false;
                    txt_supplyprocode.Visible = true;

                    lbl_supplycode.Visible = false;
                    txt_supplycode.Visible = true;
                   
                }
                else
                {
                    pl_catname.Visible = true;
                    txt_catname.Visible = false;
                    lbl_code.Visible = true;
                    txt_code.Visible = false;
                    lbl_piece.Visible = true;
                    ddl_piece.Visible = false;
                     
                    lbl_spec.Visible = true;
                    txt_spec.Visible = false;

                    lbl_price.Visible = true;
                    txt_price.Visible = false;

                    txt_leadtime.Visible = false;
                    lbl_leadtime.Visible = true;

                    lbl_moq.Visible = true;
                    txt_moq.Visible = false;


                    lbl_defaultuser.Visible = true;
                    txt_defaultuser.Visible = false;

                    lbl_supplyprocode.Visible = true;
                    txt_supplyprocode.Visible = false;

                    lbl_supplycode.Visible = true;
                    txt_supplycode.Visible = false;

                }
            }
        }
        protected void btn_update_Click(object sender, EventArgs e)
        {
            // These first steps run even when the list has no rows. In that case the later block
            // is skipped and the list is not rebound.
            ViewState["isedit"] = "0";
            lb_edit.Visible = true;
            lb_update.Visible = false;

            string sql = "";
            // Only the default-user value goes in as a parameter; every other column is spliced
            // into the SQL text.
            List<SqlParameter> parms = new List<SqlParameter>();

            // Builds one update statement per data row and appends it to a single batch, so all
            // rows are written in one call.
            foreach (ListViewItem lvti in ListView1.Items)
            {
                if (lvti.ItemType == ListViewItemType.DataItem)
                {
                    HiddenField hf_id = lvti.FindControl("hf_id") as HiddenField;

                    TextBox txt_catname = lvti.FindControl("txt_catname") as TextBox;
                    TextBox txt_code = lvti.FindControl("txt_code") as TextBox;
                     DropDownList ddl_piece = lvti.FindControl("ddl_piece") as DropDownList;
                    
                  

                    TextBox txt_spec = lvti.FindControl("txt_spec") as TextBox;
                    TextBox txt_price = lvti.FindControl("txt_price") as TextBox;
                    DropDownList ddl_currency=lvti.FindControl("ddl_currency") as DropDownList;
                    TextBox txt_leadtime = lvti.FindControl("txt_leadtime") as TextBox;
                    TextBox txt_moq = lvti.FindControl("txt_moq") as TextBox;
                    TextBox txt_defaultuser = lvti.FindControl("txt_defaultuser") as TextBox;

                    TextBox txt_supplyprocode = lvti.FindControl("txt_supplyprocode") as TextBox;
                    TextBox txt_supplycode = lvti.FindControl("txt_supplycode") as TextBox;

                    int rowid;
                    // An id that does not parse becomes "0", so that row's statement targets id 0.
                    string safeid = int.TryParse(hf_id.Value, out rowid) ? rowid.ToString() : "0";

                    // Single quotes in each value are doubled so that the text fits inside a SQL
                    // string literal.
                    sql += " update purchase_categories set  supplycode='" + txt_supplycode.Text.Replace("'", "''") + "', catname='" + txt_catname.Text.Replace("'", "''") + "', spec='" + txt_spec.Text.Replace("'", "''") + "', "
                        + "code='" + txt_code.Text.Replace("'", "''") + "', piece='" + ddl_piece.Text.Replace("'", "''") + "', price='" + txt_price.Text.Replace("'", "''") + "',  "
                        + " leadtime='" + txt_leadtime.Text.Replace("'", "''") + "',moq='" + txt_moq.Text.Replace("'", "''") + "',supplyprocode='"+txt_supplyprocode.Text.Replace("'", "''")+"', defaultuser=@defaultuser" + parms.Count + "  where id=" + safeid + " ;  ";
                    // The parameter's name uses the count before the Add, matching the name
                    // written into the statement just above. The first row uses @defaultuser0, the
                    // second @defaultuser1, and so on.
                    parms.Add(new SqlParameter("@defaultuser" + parms.Count, txt_defaultuser.Text));

                }
            }


            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql, parms.ToArray());

                ViewState["isedit"] = "0";
                lb_edit.Visible = true;
                lb_update.Visible = false;
                lb_cancel.Visible = false;

                // Rebinding after the flag is reset brings the rows back in view mode, showing the
                // saved values.
                ListView1.DataBind();
            }

        }
        protected void btn_calcel_Click(object sender, EventArgs e)
        {
            // Nothing is saved; the rebind discards the typed values and shows the stored ones
            // again.
            ViewState["isedit"] = "0";
            lb_edit.Visible = true;
            lb_update.Visible = false;
            lb_cancel.Visible = false;

            ListView1.DataBind();
        }

        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            // After a select, AffectedRows holds the number of rows returned, which is shown as
            // the total.
            lbl_total.Text = e.AffectedRows.ToString();
        }
    }
}
