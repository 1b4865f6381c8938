/*
 * Searches submitted purchase applications. Bind rebuilds the SQL from every filter control on
 * each call, so each handler that changes a filter or the page simply calls Bind. The full result
 * set is bound to lv_lists and its row count is shown in lbl_count. ItemDataBound hides the cancel
 * and print controls per row, and the "del" command cancels an application unless it has already
 * been issued.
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

namespace Purchase.Purchase
{
    public class search : System.Web.UI.Page
    {
        protected TextBox txt_user;
        protected TextBox txt_product;
        protected TextBox txt_start;
        protected TextBox txt_end;
        protected RadioButtonList rbl_status;
        protected CheckBox cb_showonly;
        protected CheckBox cb_hidecancel;
        protected Button Button3;
        protected Label lbl_count;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        protected void searchs(object sender, EventArgs e)
        {
            Bind();
        }

        protected void rbl_status_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        public void Bind()
        {
            // issubmit=1 is always applied, and every filter below appends another "and" clause.
            string sql = " select  process, issubmit, id,appusername,appdept,specs, auditstatus, createdate , product, useritname, useritdept,isgive ,reason  from purchase_session_lists where  issubmit=1 ";

            if (cb_showonly.Checked)
            {
                sql += " and isgive=0 and process=1 and auditstatus=1  ";
            }

            // An empty value means any audit status. Otherwise int.Parse guarantees a number in
            // the SQL. SelectedItem must be non-null, so the list needs a selected item.
            if (rbl_status.SelectedItem.Value != "")
            {
                sql += " and auditstatus=" + int.Parse(rbl_status.SelectedItem.Value) + " ";
            }

            if (cb_hidecancel.Checked)
            {
                // Keeping process 1, 3 and 5 matches ItemDataBound, which treats 2 and 4 as
                // cancelled.
                sql += " and process in (1,3,5) ";
            }

            if (txt_start.Text != "")
            {
                // DateTime.Parse throws on unreadable input, and the parsed value is written back
                // using the server's culture format.
                sql += " and purchase_session_lists.createdate>='" + DateTime.Parse(txt_start.Text) + "'";
            }
            if (txt_end.Text != "")
            {
                // Adding a day and using a strict less-than makes the end day inclusive: an end
                // day D keeps rows created before midnight at the start of D+1.
                sql += " and purchase_session_lists.createdate<'" + DateTime.Parse(txt_end.Text).AddDays(1) + "' ";
            }

            if (txt_user.Text != "")
            {
                // Input longer than 20 characters is cut to its first 18, and the box shows the
                // shortened text after the postback.
                if (txt_user.Text.Length > 20)
                {
                    txt_user.Text = txt_user.Text.Substring(0, 18);
                }
                // The id, user name and department are joined with spaces, so one keyword searches
                // all three.
                sql += " and  convert(nvarchar(20),id)+' '+useritname+' '+useritdept like '%" + txt_user.Text.Replace("'", "''") + "%' ";
            }

            if (txt_product.Text != "")
            {
                if (txt_product.Text.Length > 20)
                {
                    txt_product.Text = txt_product.Text.Substring(0, 18);
                }
                sql += " and  product+' '+specs  like '%" + txt_product.Text.Replace("'", "''") + "%' ";
            }

            sql += "  order by id desc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // This counts every matching row. Paging happens in lv_lists over the full DataSet.
            int count = ds.Tables[0].Rows.Count;
            lbl_count.Text = count.ToString();
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }

        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            // The command name is compared case-insensitively. isgive is read from the lbl_isgive
            // label in the row's template.
            if (e.CommandName.ToLower() == "del")
            {
                string id = e.CommandArgument.ToString();

                string isgive = (e.Item.FindControl("lbl_isgive") as Label).Text;

                // Values 1 and 2 block the cancel, show a message and leave the row as it is.
                // Otherwise CancelApply runs and the list is rebound to show the change.
                if (isgive == "1" || isgive == "2")
                {
                    Helper.Result(this, "仓库管理员已经发货，无法取消");
                    return;
                }
                PurchaseHelper.CancelApply(id);
                Bind();
            }

        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView drv = e.Item.DataItem as DataRowView;

                Button btndel = e.Item.FindControl("btn_del") as Button;
                PlaceHolder phPrint = e.Item.FindControl("ph_print") as PlaceHolder;

                bool isCancelled = false;
                // Process 2 or 4 hides both the cancel button and print. An issued row (isgive 1
                // or 2) hides only the cancel button. Both controls must exist in every data item.
                if (drv["process"].ToString() == "2" || drv["process"].ToString() == "4")
                {
                    isCancelled = true;
                }

                if (isCancelled || drv["isgive"].ToString() == "1" || drv["isgive"].ToString() == "2")
                {
                    btndel.Visible = false;
                }
                if (isCancelled)
                {
                    phPrint.Visible = false;
                }
            }

        }

        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void cb_hidecancel_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The false argument skips the pager's own binding. Bind then reloads the DataSet,
            // because lv_lists has no data source control to rebind from.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();

        }





    }
}
