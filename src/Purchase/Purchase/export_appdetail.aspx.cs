/*
 * Exports application detail lines, joined to their parent lists, as an xlsx file. The filters are
 * status, a "not yet given" checkbox, a date range, a keyword, the applicant and the department.
 * Page_Load fills the department list, defaults the applicant to the current user, and disables
 * the applicant and department fields for staff or users with no role. The export handler reads
 * whether those fields are enabled to decide how to filter by person. The query is built by
 * appending conditions to "where 1=1".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using Purchase;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public class export_appdetail : System.Web.UI.Page
    {
        protected TextBox txt_appname;
        protected DropDownList ddl_dept;
        protected TextBox txt_key;
        protected RadioButtonList rbl_status;
        protected CheckBox cb_only_fh;
        protected TextBox from1;
        protected TextBox to1;
        protected Button btn_export;

       
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {


                UsersHelper.BindDept(ddl_dept);

                // The applicant defaults to the current user. The query value f=search clears it
                // so all applicants are searched.
                txt_appname.Text = UserHelper.GetUserName;
                if (Request.QueryString["f"] == "search")
                {
                    txt_appname.Text = "";
                }

                // Disabling these fields is what limits the export to this user's own records in
                // btn_export_Click.
                if (UserHelper.Role.Trim() ==""  || UserHelper.Role.Trim() =="staff")
                {
                    txt_appname.Enabled = false;
                    ddl_dept.Enabled = false;

                }

            }
        }

       


        protected void btn_export_Click(object sender, EventArgs e)
        {
            
// The Chinese column aliases become the headers of the exported sheet. The CASE expressions turn
// auditstatus 1 or -1 and isgive 1 into text labels, and any other value becomes a blank.
string sql = @" select  
purchase_session_lists.appusername 录入人,
purchase_session_lists.useritname 领用人,  
CONVERT(nvarchar(20),purchase_session_lists.createdate,23) as 申请日期,



case auditstatus
  when '1' then '同意'
  when '-1' then '拒绝'    
  else ' ' end  as 审批,
  
  

case isgive
  when '1' then '已经发货'  
  else ' ' end  as 发货状态,

category1name 一级分类,
category2name 二级分类,
product_name 物品名称,
code 编号,
spec 规格,
piece 单位,
number 数量,
price 单价,
number*price 总价,
purchase_sessiondetails.intro 备注
 

 from purchase_session_lists


 inner join purchase_sessiondetails
 on purchase_session_lists.id=purchase_sessiondetails.sid
 
  
 
  where 1=1 ";
            
            // The checkbox narrows the export to approved, completed requests that are not yet
            // given.
            if (cb_only_fh.Checked)
            {
                sql = sql + " and isgive=0 and process=1 and auditstatus=1  ";  //订单已经审批完成
            }

            if (rbl_status.SelectedItem.Value != "")
            {
                // int.Parse makes sure only a number reaches the query. An empty selection skips
                // this filter.
                sql = sql + " and auditstatus=" + int.Parse(rbl_status.SelectedItem.Value) + " ";

            }

            if (from1.Text != "")
            {
                sql = sql + " and purchase_session_lists.createdate>='" + from1.Text.Replace("'", "''") + "'";

            }

            if (to1.Text != "")
            {
                // The bound is the day after the end date and is exclusive, so the end day is
                // included in full. DateTime.Parse throws on text that is not a date.
                sql = sql + " and purchase_session_lists.createdate<'" + DateTime.Parse(to1.Text).AddDays(1) + "'";

            }




            if (txt_key.Text != "")
            {
                sql = sql + " and purchase_sessiondetails.product_name+' '+purchase_sessiondetails.spec like '%" + txt_key.Text.Replace("'", "''") + "%' ";

            }

         

                        // Users with an enabled applicant field can filter by name and department,
                        // or leave both empty to get everyone.
                        if (txt_appname.Enabled)
            {
                if (txt_appname.Text != "")
                {
                    sql = sql + @" and (purchase_session_lists.appusername = '" + txt_appname.Text.Replace("'", "''") + "' ) ";
                }


                if (ddl_dept.SelectedItem.Value != "")
                {
                    // The department's display text is compared with appdept, not its item value.
                    sql = sql + @" and (purchase_session_lists.appdept= '" + ddl_dept.SelectedItem.Text.Replace("'", "''") + "' ) ";
                }
            }
            else
            {

                // Restricted users are always filtered by the applicant name, even when it is
                // empty.
                sql = sql + @" and (purchase_session_lists.appusername='" + txt_appname.Text.Replace("'", "''") + "') ";

            }

            // Rows come out in ascending list id order, so the lines of one request stay together.
            sql += "   order by purchase_session_lists.id asc  ";


            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            string fileurl = Guid.NewGuid() + ".xlsx";


            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + fileurl);

            Response.Redirect("../temp/" + fileurl);



        }
    }
}
