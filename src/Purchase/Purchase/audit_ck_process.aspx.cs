/*
 * Lists requests still waiting for the third audit and lets the operator filter, page and export
 * them. Bind builds the list query from fixed status rules plus the filter boxes. It runs on first
 * load, on search, when the checkbox changes and when the page changes. The export button runs a
 * separate detail-level query and redirects the browser to a generated Excel file. GetGiveStatus
 * and the item-bound handler turn isgive and isback into a label and into which action
 * placeholders appear.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Data;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class audit_ck_process : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                Bind();
        }

        /// <summary>
        /// Starts from the fixed criteria, appends each filter whose box is non-empty, orders
        /// newest id first, then rebinds lv_lists.
        /// </summary>
        public void Bind()
        {
            // The cast renders ProcessStatus.正常 as 1. Only rows whose first two audits passed and
            // whose third is still 0 are included.
            string sql = $@" select ck_type, process, id,appusername,appdept, audit3status,createdate , specs, product, useritname, useritdept,isgive,isback,reason    from purchase_session_lists where  process={(int)ProcessStatus.正常}  and audit1status=1 and audit2status=1  and audit3status=0   ";

            
            // When checked, only rows with isgive 0 remain.
            if (cb_showonly.Checked)
            {
                sql += " and isgive=0 ";
            }



            if (txt_start.Text != "")
            {
                sql =sql+ " and purchase_session_lists.createdate>='" +txt_start.Text.Replace("'", "''")+  "'";
            }
            if (txt_end.Text != "")
            {
                // The end date is moved forward one day and compared with strict less-than, so the
                // whole end day is included: an end of day 5 becomes createdate before day 6 at
                // midnight. Text that is not a date makes DateTime.Parse throw.
                sql +=  " and purchase_session_lists.createdate<'" + DateTime.Parse(txt_end.Text).AddDays(1) +  "'";
            }

            if (txt_key.Text != "")
            {
                // The keyword is matched against product and specs joined by a space, so a term
                // that spans the end of one field and the start of the other still matches.
                sql = sql + $" and  product+' '+specs  like '%{txt_key.Text.Trim().Replace("'", "''")}%' ";

            }

            sql += "  order by purchase_session_lists.id desc  ";
         
            var ds= DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource= ds;
            lv_lists.DataBind();
        }
        /// <summary>
        /// 获取发货状态
        /// </summary>
        /// <param name="isgive"></param>
        /// <param name="isback"></param>
        /// <returns></returns>
        public string GetGiveStatus(object isgive, object isback)
        {
            if (isback.ToString() == "1")
            {
                return "<font color=orange>重新发货</font>";
            }
            else
            {
                // GiveStatus.未归还 is 0, so this is the string comparison isgive == "0".
                if (isgive.ToString() == GiveStatus.未归还.ToInt()+"")
                {
                    return "<font color=red>等待发货</font>";
                }
                else if (isgive.ToString() == "1")
                {
                    return "<font color=green>已发货</font>";
                }
                else if (isgive.ToString() == "2")
                {
                    return "<font color=black>已确认收货</font>";
                }
            }
            return "";
        }

        /// <summary>
        /// Exports one row per detail line and ignores the audit-state criteria Bind uses. The name
        /// box is matched against useritname and the department box against appdept. The keyword
        /// here matches product only, not specs.
        /// </summary>
        protected void btn_export_Click(object sender, EventArgs e)
        {
            var sql = $@"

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
                sql += " and purchase_session_lists.useritname like '%" + txt_useritname.Text.Replace("'", "''")+"%'";
            }
            if (txt_useritdept.Text != "")
            {
                sql += " and purchase_session_lists.appdept like '%" + txt_useritdept.Text.Replace("'", "''") + "%'";
            }
            if (txt_start.Text != "")
            {
                sql = sql + " and purchase_session_lists.createdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            if (txt_end.Text != "")
            {
                sql += " and purchase_session_lists.createdate<'" + DateTime.Parse(txt_end.Text).AddDays(1) + "'";
            }

            if (txt_key.Text != "")
            {
                sql += $" and  purchase_session_lists.product like '%{txt_key.Text.Trim().Replace("'", "''")}%' ";
            }
            var ds = DBHelper.Instance.ExeDataSet(sql);

            string url = "../temp/" + Guid.NewGuid().ToString() + ".xlsx";
            // The same relative ../temp/ URL with a fresh GUID name is both passed to
            // ExcelHelper.TableToExcel and used for the redirect.
            ExcelHelper.TableToExcel(ds.Tables[0], url);
            Response.Redirect(url);
        }

        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }

        /// <summary>
        /// For data rows, the ship and edit placeholders appear only when isgive is "0". Every
        /// other value, including unexpected ones, hides both.
        /// </summary>
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                var drv = e.Item.DataItem as DataRowView;

                var pl_fh = e.Item.FindControl("pl_fh") as PlaceHolder;
                var pl_edit = e.Item.FindControl("pl_edit") as PlaceHolder;

                var isgive = drv["isgive"].ToString();

                switch (isgive)
                {
                    case "0":
                        pl_fh.Visible= true;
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

        /// <summary>
        /// The pager window is updated before rebinding. If Bind ran first, it would render the old
        /// page.
        /// </summary>
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }

        protected void btnsearch_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
