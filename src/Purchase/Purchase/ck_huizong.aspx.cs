/*
 * Summarizes issued items (isgive=2) by product name over a date range, with total quantity and
 * total amount, optionally limited to one department. GetSql builds the query from the page's
 * controls. Both Bind and the export use it, so the on-screen table and the Excel file always
 * apply the same filters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace purchase.purchase
{
    public partial class table_ck_huizong : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in ViewState so the own-records restriction survives postbacks; a missing value
        /// reads as false.
        /// </summary>
        public bool isshowme { get { return ViewState["isshowme"] as bool? == true; } set { ViewState["isshowme"] = value; } }//只显示自己的
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                txt_dt1.Text = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                txt_dt2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                //绑定部门 
                UsersHelper.BindDept(ddl_dept, true);
                //选择自己的部门
                if (!UserHelper.IsInAnyRoles(PurchaseConst.AutidRole))
                {
                    string deptname = UserHelper.GetDeptname;
                    ddl_dept.Enabled = false;
                    try
                    {
                        ddl_dept.Items.FindByText(deptname).Selected = true;
                    }
                    catch
                    {
                        isshowme = true;
                    }
                }
                else
                {
                    ddl_dept.Enabled = true;
                }
                Bind();
            }
        }
        public void Bind()
        {
            lbl_dt.Text = txt_dt1.Text + "~" + txt_dt2.Text;
            string sql = GetSql();
            rpt_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            rpt_list.DataBind();
        }
        public string  GetSql()
        {
            int uid = UserHelper.GetUserId;
            string startDate = txt_dt1.Text.Replace("'", "''");
            // The end day is included by comparing against the following day. Text in txt_dt2 that
            // is not a date throws here.
            string dayAfterEnd = DateTime.Parse(txt_dt2.Text).AddDays(1).ToString("yyyy-MM-dd");

            string sql = @"
  select 
  
purchase_sessiondetails.product_name as 物品名称,
sum(purchase_sessiondetails.number) as 总数量,


sum(purchase_sessiondetails.number*purchase_sessiondetails.price) as 总金额 

from purchase_sessiondetails  inner join 
 purchase_session_lists  on purchase_session_lists.id=purchase_sessiondetails.sid

  where  purchase_session_lists.createdate>='"+startDate+"' and purchase_session_lists.createdate<'"+dayAfterEnd+"' and isgive=2 ";

            if (ddl_dept.SelectedItem.Value != "")//部门
            {
                sql += " and purchase_session_lists.useritdept='" + ddl_dept.SelectedItem.Value.Replace("'", "''") + "' ";
            }
            if (isshowme)//其他人
            {
                // Own records are those where either appuid or uid equals the current user.
                sql += " and  ( purchase_session_lists.appuid=" + uid + " or purchase_session_lists.uid=" + uid + ") ";

            }
            sql += "   group by purchase_sessiondetails.product_name   ";
            return sql;
        }
        
        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }

        #region "导出表格"
        protected void btn_export_Click(object sender, EventArgs e)
        {
            string sql = GetSql();
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            string url = @"../temp/"+System.Guid.NewGuid()+".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], url);
            Response.Redirect(url); 
        }
        #endregion

        protected void ddl_dept_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
}
}
