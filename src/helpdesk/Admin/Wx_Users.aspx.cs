/*
 * Copies users from qywx_users, with their department name from qywx_dept, into users_users. The
 * sync button loads the joined rows into a DataSet, then runs one reused parameterized command per
 * row. That command inserts an unknown username or updates the existing one, and a result message
 * is shown when all rows are done.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace helpdesk.admin
{
    public partial class Wx_Users : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_tongbu_Click(object sender, EventArgs e)
        {

            // The left join keeps users whose deptid has no match. Their deptname is DBNull, which
            // ToString below turns into an empty string.
            string sql = @" select  qywx_users.id, username,displayname,title,mobile,email,tel,deptname from qywx_users
left join qywx_dept on qywx_users.deptid=qywx_dept.deptid  
 ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The mobile value is stored in the tel column in both branches, and avtor is set
                // to the default image only on insert.
                sql = " if(not exists (select  * from users_users where username=@username) ) "
                        + " begin insert into users_users (username,displayname,title,Department,tel,email,avtor) values (@username,@displayname,@title,@deptname,@mobile,@email,'images/avtor.jpg') end ";


                sql = sql + " else ";

                sql = sql + " begin update users_users set displayname=@displayname,tel=@mobile,title=@title, department=@deptname, email=@email where username=@username  end";

                cmd.CommandText = sql;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@username", dr["username"].ToString());
                cmd.Parameters.AddWithValue("@displayname", dr["displayname"].ToString());
                cmd.Parameters.AddWithValue("@title", dr["title"].ToString());
                cmd.Parameters.AddWithValue("@deptname", dr["deptname"].ToString());
                cmd.Parameters.AddWithValue("@mobile", dr["mobile"].ToString());
                cmd.Parameters.AddWithValue("@email", dr["email"].ToString());
                // A row that fails is skipped silently, and the loop continues with the next one.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {

                }
            }
            conn.Close();
            Helper.Result(this, "操作成功");
        }
    }
}
