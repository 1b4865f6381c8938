/*
 * Reports purchase detail lines in a date range, optionally for one department, showing them in
 * rpt_list or exporting them to an xlsx file. GetSql builds the one query that both display and
 * export use. Users outside PurchaseConst.AutidRole get the department dropdown locked to their
 * own department. If that department isn't listed, isshowme limits them to requests where they are
 * the applicant or the recorded user.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class table_ck_detail : System.Web.UI.Page
    {
        
        /// <summary>
        /// Kept in view state so the restriction persists across postbacks. A missing value reads
        /// as false.
        /// </summary>
        public bool isshowme { get { return ViewState["isshowme"] as bool? == true; } set { ViewState["isshowme"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            
            if (!this.Page.IsPostBack)
            {
                // The default range runs from seven days ago to today.
                txt_dt1.Text = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                txt_dt2.Text = DateTime.Now.ToString("yyyy-MM-dd");

                UsersHelper.BindDept(ddl_dept, true);

                // FindByText returns null when the user's department isn't in the list. Setting
                // Selected then throws, and the catch turns on isshowme.
                if (!UserHelper.IsInAnyRoles(PurchaseConst.AutidRole))
                {
                    string dept =UserHelper.GetDeptname;
                    ddl_dept.Enabled = false;


                    try
                    {
                        ddl_dept.Items.FindByText(dept).Selected = true;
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


            // Runs on every request after posted values are loaded, so the label shows the range
            // being queried.
            lbl_dt.Text = txt_dt1.Text + "~" + txt_dt2.Text;

           
        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            Bind();

        }

        /// <summary>
        /// 绑定
        /// </summary>
        public void Bind()
        {
            string sql = GetSql();
            this.rpt_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            this.rpt_list.DataBind();

        }

        /// <summary>
        /// 创建T-SQL查询语句
        /// </summary>
        /// <returns></returns>
        public string GetSql()
        {
            // The end date is advanced one day and compared with "<", so the whole end day is
            // included. For example, an end date D becomes D+1. An unparseable end date throws a
            // FormatException.
            int uid = UserHelper.GetUserId;
            string dt1 = txt_dt1.Text.Replace("'", "''");
            string dt2 = DateTime.Parse(txt_dt2.Text).AddDays(1).ToString("yyyy-MM-dd");
            // The column aliases become the repeater fields and the export's header row. Only
            // requests with process 1, 3 or 5 are included.
            string sql = @" select 
purchase_session_lists.id as 申请批次, 
purchase_sessiondetails.product_name as 物品名称,
purchase_sessiondetails.number as 数量,
purchase_sessiondetails.price as 单价,

purchase_sessiondetails.piece as 单位,
purchase_sessiondetails.spec as 规格,

purchase_session_lists.useritdept as 使用部门,
purchase_session_lists.useritname as 使用人,
CONVERT(varchar(12) ,purchase_session_lists.createdate, 23 )  申领日期,

purchase_sessiondetails.intro as 备注,

(case isfh
  when '1' then '是'
  
  else '' end ) as 是否发货

 from purchase_sessiondetails  inner join 
 purchase_session_lists  on purchase_session_lists.id=purchase_sessiondetails.sid

where  purchase_session_lists.createdate>='"+dt1+"' and purchase_session_lists.createdate<'"+dt2+"' and  process in (1,3,5) ";


            // An empty dropdown value means all departments, and quotes in the name are doubled.
            if (ddl_dept.SelectedItem.Value != "")
            {
               sql=sql+ " and purchase_session_lists.useritdept='"+ddl_dept.SelectedItem.Value.Replace("'", "''") +"' ";

            }

            // Restricts rows to requests where the user is either appuid or uid.
            if (isshowme )
            {
                sql = sql + " and  ( purchase_session_lists.appuid=" + uid.ToString() + " or purchase_session_lists.uid=" + uid.ToString() + ") ";
            }
            sql += " order by purchase_session_lists.id desc  ";
            return sql;
        }

        /// <summary>
        /// Every filter change rebinds from the current control values through GetSql.
        /// </summary>
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }

        protected void ddl_dept_SelectedIndexChanged(object sender, EventArgs e)
        {

            Bind();
        }

        /// <summary>
        /// Builds the same query as the display, writes it to a uniquely named xlsx file under
        /// ../temp, and redirects the browser to that file.
        /// </summary>
        protected void btn_export_Click(object sender, EventArgs e)
        {
            string sql = GetSql();
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            string filename = "../temp/" + Guid.NewGuid().ToString() + ".xlsx";
            ExcelHelper.TableToExcel(ds.Tables[0], filename);
            Response.Redirect(filename);
        }

    }
}
