/*
 * Lists purchase sessions from purchase_session_lists, newest id first, optionally narrowed to the
 * one id typed in the search box, and lets a session be deleted. Bind builds the query and rebinds
 * the ListView, and every path calls it: the search button, paging, a delete and the first render.
 * This way the list always reflects the current search text. Deleting a session adds each of its
 * detail quantities back to currentInStore of its category, removes the detail rows, then rebinds.
 */
namespace purchase.purchase
{
    using System;
    using System.Data;
    using System.Web.UI.WebControls;

    public class ck_lists : System.Web.UI.Page
    {
        protected Button btn_search;
        protected DataPager DataPager1;
        protected ListView lv_lists;
        public string sql = "";
        public string status = "";

        public int uid = 0;
        protected TextBox txt_key;

        protected void btn_search_Click(object sender, EventArgs e)
        {
            this.Bind();
        }

        public void Bind()
        {
            this.sql = "select  process, id,appusername,appdept,reason,auditstatus,createdate , product, useritname, useritdept  from purchase_session_lists where  1=1 ";
            int id;
            // The key is accepted with or without a "ck-" prefix in any case: "CK-15" lowercases
            // to "ck-15" and becomes 15. Text that does not parse leaves the list unfiltered.
            if (this.txt_key.Text != "" && int.TryParse(this.txt_key.Text.ToLower().Replace("ck-", ""), out id))
            {
                this.sql = this.sql + " and id=" + id + " ";
            }
            this.sql = this.sql + " order by id desc ";
            this.lv_lists.DataSource = DBHelper.Instance.ExeDataSet(this.sql);
            this.lv_lists.DataBind();
        }

        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                // Parsing to int and back makes a non-numeric argument throw here, before any SQL
                // runs.
                string sessionId = int.Parse(e.CommandArgument.ToString()).ToString();
                DBHelper.Instance.ExeNonquery(" delete  from  purchase_session_lists  where id=" + sessionId);
                DataSet ds = DBHelper.Instance.ExeDataSet(" select category3id, number from purchase_sessiondetails where sid=" + sessionId);
                string restockSql = "";
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Builds one update per detail row and joins them with semicolons, so all
                    // restocking goes out in one call; two detail rows give two updates.
                    restockSql = restockSql + " update purchase_categories set currentInStore=currentInStore+" + row["number"].ToString() + " where id=" + row["category3id"].ToString() + "; ";
                }
                // A session with no detail rows gets no restock and no detail delete, but its
                // session row has already been deleted above.
                if (restockSql != "")
                {
                    DBHelper.Instance.ExeNonquery(restockSql);
                    DBHelper.Instance.ExeNonquery(" delete from purchase_sessiondetails where sid=" + sessionId);
                }
                this.Bind();
            }
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager's new window is set before Bind so the rebound data shows from the
            // requested row; false stops the pager binding on its own.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            this.Bind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // The first request binds here. Postbacks rebind only inside their event handlers, so
            // the list is not queried twice.
            if (!this.Page.IsPostBack)
            {
                this.Bind();
            }
        }

        protected void TemplatePagerField_OnPagerCommand(object sender, DataPagerCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Previous":
                    // Math.Max keeps the first page at 0: start 10 with page size 20 gives 0, not
                    // -10.
                    e.NewStartRowIndex = Math.Max(0, e.Item.Pager.StartRowIndex - e.Item.Pager.PageSize);
                    e.NewMaximumRows = e.Item.Pager.MaximumRows;
                    break;

                case "Next":
                    {
                        int nextStartRowIndex = e.Item.Pager.StartRowIndex + e.Item.Pager.PageSize;
                        // On the last page the new indexes stay unset, so the pager stays put:
                        // start 40 with size 20 gives 60, which is not below 55 rows.
                        if (nextStartRowIndex < e.TotalRowCount)
                        {
                            e.NewStartRowIndex = nextStartRowIndex;
                            e.NewMaximumRows = e.Item.Pager.MaximumRows;
                        }
                        break;
                    }
            }
        }
    }
}
