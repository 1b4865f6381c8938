/*
 * Lists purchase requests that passed both audit stages, filtered by the search boxes and paged by
 * DataPager1. It can also export the matching item lines to an Excel file. Bind rebuilds the SQL
 * from the current control values on every call, so the search button, the checkbox and each page
 * change just call it again. GetGiveStatus turns isgive and isback into colored status HTML.
 * lv_lists_ItemDataBound shows the per-row action placeholders only while a request is still
 * waiting to be issued.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace purchase.purchase
{
    public partial class cb_fh : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            // Only requests with audit1status and audit2status both equal to 1 are listed; every
            // filter below is appended with "and".
            string sql = " select  process, id,appusername,appdept, auditstatus,createdate , product, useritname, useritdept,isgive,isback   from purchase_session_lists where audit1status=1 and audit2status=1 ";
            //(审核状态为1，且总表状态是1已同意)
            if (cb_showonly.Checked)
            {
                // With the checkbox ticked, only requests not yet issued (isgive=0) remain.
                sql += " and isgive=0 ";
            }
            if (txt_start.Text != "")
            {
                sql += " and purchase_session_lists.createdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            DateTime end;
            // The end day is made inclusive by comparing against the start of the next day in
            // yyyy-MM-dd form. End text that does not parse as a date adds no condition.
            if (txt_end.Text != "" && DateTime.TryParse(txt_end.Text, out end))
            {
                sql += " and purchase_session_lists.createdate<'" + end.AddDays(1).ToString("yyyy-MM-dd") + "'";
            }
            if (txt_key.Text != "")
            {
                // The trimmed keyword is matched anywhere in the product text.
                sql += " and  purchase_session_lists.product like '%" + txt_key.Text.Trim().Replace("'", "''") + "%' ";
            }
            sql += "  order by purchase_session_lists.id desc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }
        ///发货状态
        public string GetGiveStatus(object isgive ,object isback) 
        {
            // An isback value of 1 wins over any isgive value. isgive 0, 1 and 2 map to waiting,
            // issued and receipt confirmed, and any other value returns an empty string.
            if (isback.ToString() == "1") { return "<font color=orange>重新发货</font>"; }
            
            if (isgive.ToString() == "0")
            {
                return "<font color=red>等待发货</font>";
            }
            else if(isgive.ToString() == "1")
            {
                return "<font color=green>已发货</font>";
            }
            else if (isgive.ToString() == "2")                
                {
                return "<font color=black>已确认收货</font>";
            }
            else
            { return ""; }
        }

        protected void btn_export_Click(object sender, EventArgs e)
        {
            // Joins each header to its details, giving one row per item line. "where 1=1" lets
            // every filter start with "and". Unlike Bind, this query has no audit or isgive
            // condition and adds name and department filters. CONVERT style 23 gives the date as
            // yyyy-mm-dd.
            string sql = @"

select 
useritname as 领用人,
useritdept as 领用部门,
product_name 物品名称,
number 数量,
piece 单位,
spec 规格,
code 编码,
appusername as 录入人, 
CONVERT(VARCHAR(24),purchase_session_lists.createdate,23) 领用日期
 from purchase_session_lists inner join purchase_sessiondetails
 on purchase_session_lists.id=purchase_sessiondetails.sid 
where 1=1
";
            if (txt_useritname.Text != "")
            {
                sql += " and purchase_session_lists.useritname like '%" + txt_useritname.Text.Replace("'", "''") + "%'";
            }
            if (txt_useritdept.Text != "")
            {
                sql += " and purchase_session_lists.useritdept like '%" + txt_useritdept.Text.Replace("'", "''") + "%'";
            }
            if (txt_start.Text != "")
            {
                sql += " and purchase_session_lists.createdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            DateTime end;
            if (txt_end.Text != "" && DateTime.TryParse(txt_end.Text, out end))
            {
                sql += " and purchase_session_lists.createdate<'" + end.AddDays(1).ToString("yyyy-MM-dd") + "'";
            }
            if (txt_key.Text != "")
            {
                sql += " and  purchase_session_lists.product like '%" + txt_key.Text.Trim().Replace("'", "''") + "%' ";
            }
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // A new GUID per export gives each file a unique name under ../temp, and the browser
            // is then redirected to that file.
            string url = "../temp/"+System.Guid.NewGuid().ToString()+".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], url);
            Response.Redirect(url);
        }


        #region "查询"
        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView curData = (DataRowView)e.Item.DataItem;
                PlaceHolder pl_fh = (PlaceHolder)e.Item.FindControl("pl_fh");
                PlaceHolder pl_edit = (PlaceHolder)e.Item.FindControl("pl_edit");

                // Only isgive 0 shows the edit and issue placeholders; every other value,
                // including unknown ones, hides both.
                if (curData["isgive"].ToString() == "0")//已经通过审核,未发放状态
                {
                    pl_fh.Visible = true;
                    pl_edit.Visible = true;
                }
                else if(curData["isgive"].ToString() == "1")//已发放
                {
                    pl_edit.Visible = false;
                    pl_fh.Visible = false;
                }
                else if(curData["isgive"].ToString() == "2")//已确认收货
                {
                    pl_edit.Visible = false;
                    pl_fh.Visible = false;
                }
                else
                {
                    pl_edit.Visible = false;
                    pl_fh.Visible = false;
                }



            }
        }
        #endregion
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager position is updated without rebinding (false), and Bind then queries again
            // so the list shows the new page.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }
        protected void btnsearch_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
