/*
 * Shows the signed-in user's own purchase requests in a ListView, filtered by an audit-status
 * radio list, a "show only" checkbox, a date range and a keyword. Bind rebuilds the whole query
 * from the current control values on every call, so filter state lives only in the controls.
 * Page_Load binds on the first request, and each filter event, pager change and cancel command
 * binds again. ItemDataBound then hides each row's delete button and print area based on the row's
 * process and isgive values.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public partial class ck_mylist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks are rebound by whichever event handler fired, after the posted control
            // values have been restored.
            if (!this.Page.IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            // This is 0 when nobody is signed in, so the appuid filter below then matches only
            // rows whose appuid is 0.
            int uid = UserHelper.GetUserId;
            string sql = " select issubmit,  process, id,appusername,appdept,specs, auditstatus, createdate , product, useritname, useritdept,isgive   from purchase_session_lists where 1=1";
            int status;
            // An empty value means all statuses. Only the parsed int is appended to the query.
            if (rbl_status.SelectedItem.Value != "" && int.TryParse(rbl_status.SelectedItem.Value, out status))
            {
                sql += " and auditstatus=" + status + " ";
            }
            if (cb_showonly.Checked)
            {
                // This forces auditstatus=1, so together with a radio status of 2, for example, no
                // row can match.
                sql += " and isgive=0 and process=1 and auditstatus=1  ";
            }
            DateTime start, end;
            if (txt_start.Text != "" && DateTime.TryParse(txt_start.Text, out start))
            {
                sql += " and createdate>='" + start + "'";
            }
            if (txt_end.Text != "" && DateTime.TryParse(txt_end.Text, out end))
            {
                // The bound is one day after the end date and is exclusive, so rows from any time
                // on the end day are included.
                sql += " and createdate<'" + end.AddDays(1) + "'"; ;
            }
            if (txt_key.Text != "")
            {
                if (txt_key.Text.Length > 20)
                {
                    // The cut value is written back into the textbox, so the user sees the 20
                    // characters that were actually searched.
                    txt_key.Text = txt_key.Text.Substring(0, 20);
                }
                // Product and specs are joined with a space, so one keyword can match across the
                // end of one and the start of the other. Single quotes are doubled to keep the
                // text inside the literal.
                sql += " and product+' '+specs like '%" + txt_key.Text.Replace("'", "''") + "%' ";
            }
            // The leading "where 1=1" lets every filter start with "and". The user filter comes
            // last and is ANDed with all of them.
            sql += " and (appuid=" + uid + ") ";
            sql += "  order by id desc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();

        }



        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                string sid = e.CommandArgument.ToString();
                int sessionid;
                // A non-numeric argument skips the cancel but still rebinds.
                if (int.TryParse(sid, out sessionid))
                {
                    Purchase.BLL.PurchaseHelper.CancelApply(sessionid.ToString());
                }
                Bind();
            }
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView dr = e.Item.DataItem as DataRowView;
                Button btn_del = e.Item.FindControl("btn_del") as Button;
                PlaceHolder ph_print = e.Item.FindControl("ph_print") as PlaceHolder;
                bool isdel = false;
                bool isprint = false;

                // Process 2 or 4 hides both the print area and the delete button.
                if (dr["process"].ToString() == "2" || dr["process"].ToString() == "4")
                {
                    isdel = true;
                }
                else
                {
                    isdel = false;
                }

                // Isgive 1 or 2 hides only the delete button.
                if (dr["isgive"].ToString() == "1" || dr["isgive"].ToString() == "2")
                { isprint = true; }
                else
                { isprint = false; }


                if (isdel == true) { ph_print.Visible = false; }
                //印证-----------部门已经发货
                if (isdel == true || isprint == true)
                { btn_del.Visible = false; }

            }
        }



        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void btnsearch_Click(object sender, EventArgs e)
        {
            Bind();
        }
        protected void rbl_status_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager position must be set before Bind so the rebind shows the requested page.
            // Passing false leaves the data binding to Bind.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }

    }
}
