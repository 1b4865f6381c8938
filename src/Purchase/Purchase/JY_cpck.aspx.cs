/*
 * Lists every request line for the product given by the pid query value, keeping only lines in
 * process 1, 3 or 5 with isgive=1, and binds them newest request first. Each line is joined to its
 * request for the request date and the using department and person.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class jy_ck : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int pid;
            // TryParse sets pid to 0 when the value is missing or not a number, so the query then
            // filters on product_id=0.
            int.TryParse(Request.QueryString["pid"], out pid);
            string sql = @" select product_name 物品名称,piece 单位,number 数量,price 单价, 
 convert(nvarchar(10),purchase_session_lists.createdate,120)  申请日期,useritdept 使用部门,useritname 使用人 from   purchase_sessiondetails
inner  join purchase_session_lists on purchase_sessiondetails.sid=purchase_session_lists.id 
 where process in (1,3,5) and isgive=1 and product_id=" + pid + " order  by purchase_session_lists.createdate desc  ";

            gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            gv_list.DataBind();
        }
    }
}
