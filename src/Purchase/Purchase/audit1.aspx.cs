/*
 * Lists the requests for which the current user is the first-level approver, leaving out any whose
 * process is 2 or 4. uid is set in Page_Load and Bind runs in PreRender, so the posted state of
 * cb_showall is already applied when the query is built. When unchecked, only rows with
 * audit1status 0 are shown; when checked, all rows are shown.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Data;
using Purchase.BLL;
namespace purchase.purchase
{
    public class Audit1 : System.Web.UI.Page
    {
        protected CheckBox cb_showall;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        public int uid =0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Bind();
        }
        public void Bind()
        {
           
            string sql = " select id, reason,audit1status, appusername,useritname, useritdept, createdate, product from purchase_session_lists where   audit1uid="+uid+" and process<>2 and process<>4  ";
            if (cb_showall.Checked)
            { 
            }
            else
            {
                // When cb_showall is unchecked, the list is limited to requests still awaiting
                // this level, audit1status 0.
                sql += " and audit1status=0 ";
            }
            sql += " order by id desc ";
            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem dataItem = (ListViewDataItem)e.Item;
               DataRowView drv = (DataRowView)dataItem.DataItem;
                Label lbl_audit1result = e.Item.FindControl("lbl_audit1result") as Label;
                string audit1status = drv.Row["audit1status"].ToString();
                // Status 1 shows the approved text and -1 the rejected text in red. Any other
                // value, such as 0, leaves the label text unchanged.
                if (audit1status == "1")
                {
                    lbl_audit1result.Text = "审批同意";
                }
                if (audit1status == "-1")
                {
                    lbl_audit1result.Text = "<font color=red>审批拒绝</font>";
                }
            }
        }
    }
}
