using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;

namespace purchase.purchase
{
    public partial class Purchase_NextStep : Page
    {  
        private String sid = "0";
        public string username = "";
        public int uid = 0;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;   
            sid = Request.QueryString["sid"];
            try
            {
                int tmpp = int.Parse(sid);
            }
            catch
            {
                btn_submit.Enabled = false;
                return;
            }

            if (!Page.IsPostBack)
            {

                string f = "";
                f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "supervisor" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "admin manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "general manager" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "admin operator" + @"'  ) group by displayname ,department  ,users_users.uid           
            ";
                DataSet ds2 = DBHelper.Instance.ExeDataSet(f);

                ddl_audit1.DataSource = ds2.Tables[0];
                ddl_audit1.DataTextField = "displayname";
                ddl_audit1.DataValueField = "uid";
                ddl_audit1.DataBind();

                ddl_audit2.DataSource = ds2.Tables[1];
                ddl_audit2.DataTextField = "displayname";
                ddl_audit2.DataValueField = "uid";
                ddl_audit2.DataBind();

                ddl_cgmgr.DataSource = ds2.Tables[2];
                ddl_cgmgr.DataTextField = "displayname";
                ddl_cgmgr.DataValueField = "uid";
                ddl_cgmgr.DataBind();

                ddl_mgr.DataSource = ds2.Tables[3];
                ddl_mgr.DataTextField = "displayname";
                ddl_mgr.DataValueField = "uid";
                ddl_mgr.DataBind();


                ddl_adminop.DataSource = ds2.Tables[4];
                ddl_adminop.DataTextField = "displayname";
                ddl_adminop.DataValueField = "uid";
                ddl_adminop.DataBind();


                if (Request.QueryString["init"] == "1")
                { 
                    f = "";
                       object dept = "";
                        dept=DBHelper.Instance.ExeScalar(" select department FROM users_users where uid=" + uid.ToString());
                        if (dept == null || dept == DBNull.Value)
                        { dept = ""; }

                        f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid 
where (rolename='" + "supervisor" + @"'  )  and department='" + dept.ToString().Replace("'", "''") + @"' group by displayname ,department  ,users_users.uid      ";
                        f += @"           
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='" + "manager" + @"'  )   and department='" + dept.ToString().Replace("'", "''") + @"' group by displayname ,department  ,users_users.uid      ";
     
                     DataSet  ds = DBHelper.Instance.ExeDataSet(f);

                    string id1 = "0";
                    string id2 = "0";

                    try
                    {
                        id1 = ds.Tables[0].Rows[0]["uid"].ToString();
                    }
                    catch { }

                    try
                    {
                        id2 = ds.Tables[1].Rows[0]["uid"].ToString();
                    }
                    catch { }

                   
                    try
                    {
                        ddl_audit1.Items.FindByValue(id1).Selected = true;
                    }
                    catch { }

                    try
                    {
                        ddl_audit2.Items.FindByValue(id2).Selected = true;
                    }
                    catch { }

                }

            }

        }
        protected void btn_submit_Click(object sender, EventArgs e)
        {
            Session["c"] = null;

            int sidNumber;
            if (!int.TryParse(sid, out sidNumber))
            { return; }
            if (Convert.ToString(DBHelper.Instance.ExeScalar(" select appuid from purchase_session_lists where id=@id", new SqlParameter[] { new SqlParameter("@id", sidNumber) })) != uid.ToString())
            { Helper.Result(this, "只能提交自己的申请"); return; }

            string id = "0";
            string name = "";
            string n = GetNextUserInfo();
            if (n.Contains('$'))
            {
                id = n.Split('$')[0];
                name = n.Split('$')[1];
            }
            else
            { Helper.Result(this, "系统找不到下一步需要审批的人员"); return; }
            string sql = @" update purchase_session_lists set ";
            

            /// <summary>
            /// audit1
            /// </summary>
            if (ddl_audit1.SelectedItem != null)
            {
                if (ddl_audit1.SelectedItem.Value == "0")
                {
                    sql += " audit1status=1, ";
                }
                else
                {
                    sql += " audit1uid=" + ddl_audit1.SelectedItem.Value + ", audit1name='" + DisplayName(ddl_audit1.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " audit1status=1, ";
            }


            /// <summary>
            /// audit2
            /// </summary>
            if (ddl_audit2.SelectedItem != null)
            {
                if (ddl_audit2.SelectedItem.Value == "0")
                {
                    sql += " audit2status=1, ";
                }
                else
                {
                    sql += " audit2uid=" + ddl_audit2.SelectedItem.Value + ", audit2name='" + DisplayName(ddl_audit2.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " audit2status=1, ";
            }
            /// <summary>
            /// cgmgr
            /// </summary>
            if (ddl_cgmgr.SelectedItem != null)
            {
                if (ddl_cgmgr.SelectedItem.Value == "0")
                {
                    sql += " cgmgrstatus=1, ";
                }
                else
                {
                    sql += " cgmgruid=" + ddl_cgmgr.SelectedItem.Value + ", cgmgrname='" + DisplayName(ddl_cgmgr.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " cgmgrstatus=1, ";
            }



            /// <summary>
            /// mgr
            /// </summary>
            if (ddl_mgr.SelectedItem != null)
            {
                if (ddl_mgr.SelectedItem.Value == "0")
                {
                    sql += " mgrstatus=1, ";
                }
                else
                {
                    sql += " mgruid=" + ddl_mgr.SelectedItem.Value + ", mgrname='" + DisplayName(ddl_mgr.SelectedItem).Replace("'", "''") + @"', ";
                }
            }
            else
            {
                sql += " mgrstatus=1, ";
            }

            
            /// <summary>
            /// adminop
            /// </summary>
            if (ddl_adminop.SelectedItem != null)
            {
                
                    sql += " audit3uid=" + ddl_adminop.SelectedItem.Value + ", audit3name='" + DisplayName(ddl_adminop.SelectedItem).Replace("'", "''") + @"', ";
}
            else
            {
                Helper.Result(this, "行政归档人员不能为空"); return;
            }

            sql += " waituid=" + id + ", waitname='" + name.Replace("'", "''") + @"' where id=" + sid + @"  ";       

            DBHelper.Instance.ExeNonquery(sql);
            //提交
            DBHelper.Instance.ExeNonquery(@" update purchase_session_lists set issubmit=1 where id=" + sid + @" ");         
            global::Purchase.BLL.PurchaseHelper.InsertLog(sid, UserHelper.GetUserName, UserHelper.GetUserName + "提交了申请，等待" + name + "审批，留言：" + txt_msg.Text, "提交审批", uid.ToString(), id);

            if (Helper.IsSendmail)
            {
                sql = @"declare @waituid int
                select @waituid= waituid from purchase_session_lists where id=" + sid + @" ;  
                select email from users_users where uid=@waituid";
                string m = DBHelper.Instance.ExeScalar(sql) ?. ToString() ?? "";
                if (m.Contains("@"))
                {
                    string subject = "采购Purchase审批通知:您有一个ID为" + sid + @"的采购单等待审批";
                    string content =MailHelper.GetPurchaseContent(int.Parse(sid));
                    Helper.Sendmail(m, subject, content);
                }
            }


            Response.Redirect("ck_mylist.aspx");
        }

        public string GetNextUserInfo()
        {
            string str = GetDdl(ddl_audit1);
            if (str == "")
                str = GetDdl(ddl_audit2);
            if (str == "")
                str = GetDdl(ddl_cgmgr);
            if (str == "")
                str = GetDdl(ddl_mgr);
            if (str == "")
                str = GetDdl(ddl_adminop);
            return str;       
        }

        public string GetDdl(DropDownList ddl)
        {
            if (ddl.SelectedItem != null)
            {
                if (ddl.SelectedItem.Value != "0")
                {
                    return ddl.SelectedItem.Value + "$" + DisplayName(ddl.SelectedItem);

                }
            }
            return "";
        }

        private string DisplayName(ListItem item)
        {
            return Convert.ToString(DBHelper.Instance.ExeScalar(" select displayname from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", int.Parse(item.Value)) }));
        }
    }
}
