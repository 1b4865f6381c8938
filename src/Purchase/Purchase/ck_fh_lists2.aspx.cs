/*
 * Lists requests whose process and audit steps are both 1, filtered by their isgive value.
 * Supports a keyword search and paging. The current isgive filter is kept in ViewState: it starts
 * from the "isfh" cookie, and the radio list and search button change it. Bind rebuilds the query
 * from that state and the search box on every change. The row data-bound handler shows the per-row
 * placeholders only for rows that are not yet given.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Purchase;
using System.Data;

namespace purchase.purchase
{
    public class ck_fh_lists2 : System.Web.UI.Page
    {
        protected RadioButtonList rbl_types;
        protected TextBox txt_key;
        protected Button search;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // ViewState carries the filter across postbacks. Its first value comes from the
                // cookie, or "0" when there is no cookie.
                this.ViewState["isfh"] = "0";
                if (Request.Cookies["isfh"] != null)
                {
                    this.ViewState["isfh"] = Request.Cookies["isfh"].Value;
                }
                else
                {
                    this.ViewState["isfh"] = "0";
                }

                if (rbl_types.Visible)
                {
                    // The cookie value must match one of the radio items. FindByValue returns null
                    // otherwise, and the Selected assignment would then throw.
                    rbl_types.Items.FindByValue(this.ViewState["isfh"].ToString()).Selected = true;
                }
                else
                {
                    rbl_types.Items.FindByValue("0").Selected = true;
                }

                Bind();
            }

        }
        /// <summary>
        /// Called from the first load, paging, search and radio changes. Each call queries and
        /// binds the list again.
        /// </summary>
        public void Bind()
        {

            string sql = @" select  id,appusername, reason, useritname,useritdept, product, createdate, isgive,specs   from purchase_session_lists where process=1  and  auditstatus=1  ";  //订单已经审批完成

            int isfh;
            // If parsing fails, isfh stays 0, so the list falls back to rows with isgive=0.
            int.TryParse(this.ViewState["isfh"].ToString(), out isfh);
            sql = sql + " and isgive=" + isfh;
            

            if (txt_key.Text != "")
            {
                // Keys longer than 40 characters are cut to their first 38, so a 45-character key
                // keeps 38.
                if (txt_key.Text.Length > 40)
                {
                    txt_key.Text = txt_key.Text.Substring(0, 38);
                }

                // The product, user name and specs are joined with spaces into one string, so a
                // single key can match any of them. Quotes are doubled before the key goes into
                // the LIKE pattern.
                sql = sql + " and  product +' '+useritname+' '+specs like '%" + txt_key.Text.Trim().Replace("'", "''") + "%' ";

            }

            sql += "  order by id desc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            lv_lists.DataSource = ds;
            lv_lists.DataBind();


            
        }
                

        /// <summary>
        /// Returns a blue label for "1", a red label for "0", and an empty string for any other
        /// value, including "2".
        /// </summary>
        public string GetGiveStatus(object isgive)
        {
            if (isgive.ToString() == "1")
            {
                return "<font color=blue>已经发货</font>";
            }
            else if (isgive.ToString() == "0")
            {

                return "<font color=red>等待发货</font>";
            }
            return "";
        }

      
      
      
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView drv = e.Item.DataItem as DataRowView;

                PlaceHolder pl_fh = e.Item.FindControl("pl_fh") as PlaceHolder;
                PlaceHolder pl_edit = e.Item.FindControl("pl_edit") as PlaceHolder;
                string isgive = drv["isgive"].ToString();

                // Only isgive "0" shows the pl_fh and pl_edit placeholders. Every other value
                // hides both.
                switch (isgive)
                {

                    case "0":
                        pl_fh.Visible = true;
                        pl_edit.Visible = true;

                        break;
                    case "1":
                        pl_edit.Visible = false;
                        pl_fh.Visible = false;
                        break;

                    case "2":
                        pl_edit.Visible = false;
                        pl_fh.Visible = false;
                        break;
                    default:
                        pl_edit.Visible = false;
                        pl_fh.Visible = false;
                        break;
                }
            }
        }
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager moves to the new page before Bind, so the data that is bound again appears
            // at that page.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }
        protected void Search_Click(object sender, EventArgs e)
        {
            // The selected radio value becomes the filter. The keyword in txt_key is applied again
            // inside Bind.
            this.ViewState["isfh"] =rbl_types.SelectedItem.Value;
            Bind();
        }

        protected void rbl_types_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ViewState["isfh"] = rbl_types.SelectedItem.Value;
            Bind();
        }
    }
}
