using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;

namespace purchase.purchase
{
    public partial class Purchase_NextStep : System.Web.UI.Page
    {
        private string sid = "0";
        public string username = "";
        public int uid = 0;


        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            sid = Request.QueryString["sid"];

            if (!Page.IsPostBack)
            {

                string sql = "";
                sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='supervisor'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='admin manager'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='general manager'  ) group by displayname ,department  ,users_users.uid           
            ";
                sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='admin operator'  ) group by displayname ,department  ,users_users.uid           
            ";
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);

                ddl_audit1.DataSource = ds.Tables[0];
                ddl_audit1.DataTextField = "displayname";
                ddl_audit1.DataValueField = "uid";
                ddl_audit1.DataBind();

                ddl_audit2.DataSource = ds.Tables[1];
                ddl_audit2.DataTextField = "displayname";
                ddl_audit2.DataValueField = "uid";
                ddl_audit2.DataBind();

                ddl_cgmgr.DataSource = ds.Tables[2];
                ddl_cgmgr.DataTextField = "displayname";
                ddl_cgmgr.DataValueField = "uid";
                ddl_cgmgr.DataBind();

                ddl_mgr.DataSource = ds.Tables[3];
                ddl_mgr.DataTextField = "displayname";
                ddl_mgr.DataValueField = "uid";
                ddl_mgr.DataBind();

                ddl_adminop.DataSource = ds.Tables[4];
                ddl_adminop.DataTextField = "displayname";
                ddl_adminop.DataValueField = "uid";
                ddl_adminop.DataBind();

                if (Request.QueryString["init"] == "1")
                {
                                        sql = "";
                    string dept="";
                    dept = DBHelper.Instance.ExeScalar(" select department from users_users where uid=" + uid)+"";
                    dept = dept.Replace("'", "''");
                    sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid 
where (rolename='supervisor'  )  and department='" + dept + @"' group by displayname ,department  ,users_users.uid      ";
                    sql += @"
select department+'-'+displayname as displayname ,users_users.uid from users_users inner join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager'  )   and department='" + dept + @"' group by displayname ,department  ,users_users.uid      ";
                
                    ds = DBHelper.Instance.ExeDataSet(sql);
                    string s1="0";
                    string s2="0";
                    
                        try
                        {
                            s1 = ds.Tables[0].Rows[0]["uid"].ToString();
                        }
                        catch
                        { }
                        try
                        {
                            s2 = ds.Tables[1].Rows[0]["uid"].ToString();
                        }
                        catch
                        { }
                        try
                        {
                            ddl_audit1.Items.FindByValue(s1).Selected = true;
                        }
                        catch
                        {
                        }
                        try
                        {
                            ddl_audit2.Items.FindByValue(s2).Selected = true;
                        }
                        catch
                        {
                        }
                }
            }
        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {
            Session["c"] = null;
            string uid = "0";
            string uname = "";
            string id = GetNextUserInfo();//当前下一步需要审批的人 uid$username
            int sessionId;
            int.TryParse(sid, out sessionId);

            //获取下一步审批人员的信息
            if (id.Contains('$'))
            {
                uid = id.Split('$')[0];
                uname = id.Split('$')[1];
            }
            else
            {
                Helper.Result(this, "系统找不到下一步需要审批的人员");
                return;
            }


            //构造采购子表的信息
            string sql = " update purchase_session_lists set ";
        
            //一级审核人
            if (ddl_audit1.SelectedItem != null)

            {
                    if (ddl_audit1.SelectedItem.Value == "0")
                    {
                        sql += " audit1status=1, ";
                    }
                    else
                    {
                        sql += " audit1uid=" + int.Parse(ddl_audit1.SelectedItem.Value) + ", audit1name='" + ddl_audit1.SelectedItem.Text.Split('-')[1].Replace("'", "''") + "', ";
                    }
            }
            else
            {
                sql += " audit1status=1, ";
            }
            //二级审核人
            if (ddl_audit2.SelectedItem != null)
            {
                if (ddl_audit2.SelectedItem.Value == "0")
                {
                    sql += " audit2status=1, ";
                }
                else
                {
                    sql += " audit2uid=" + int.Parse(ddl_audit2.SelectedItem.Value) + ", audit2name='" + ddl_audit2.SelectedItem.Text.Split('-')[1].Replace("'", "''") + "', ";
                }
            }
            else
            {
                sql += " audit2status=1, ";
            }
            //采购审核人
            if (ddl_cgmgr.SelectedItem != null)
            {
                    if (ddl_cgmgr.SelectedItem.Value == "0")
                    {
                        sql += " cgmgrstatus=1, ";
                    }
                    else
                    {
                        sql += " cgmgruid=" + int.Parse(ddl_cgmgr.SelectedItem.Value) + ", cgmgrname='" + ddl_cgmgr.SelectedItem.Text.Split('-')[1].Replace("'", "''") + "', ";
                    }
            }
            else
            {
                sql += " cgmgrstatus=1, ";
            }
            //总经理审核人
            if (ddl_mgr.SelectedItem != null)
            {
                    if (ddl_mgr.SelectedItem.Value == "0")
                    {
                        sql += " mgrstatus=1, ";
                    }
                    else
                    {
                        sql += " mgruid=" + int.Parse(ddl_mgr.SelectedItem.Value) + ", mgrname='" + ddl_mgr.SelectedItem.Text.Split('-')[1].Replace("'", "''") + "', ";
                    }
            }
            else
            {
                sql += " mgrstatus=1, ";
            }
            //行政归档人
            if (ddl_adminop.SelectedItem != null)
            {
                sql += " audit3uid=" + int.Parse(ddl_adminop.SelectedItem.Value) + ", audit3name='" + ddl_adminop.SelectedItem.Text.Split('-')[1].Replace("'", "''") + "', ";
            }
            else
            {
                Helper.Result(this, "行政归档人员不能为空");

                return;
            }


            sql += " waituid=" + int.Parse(uid) + ", waitname='" + uname.Replace("'", "''") + "' where id=" + sessionId;
            DBHelper.Instance.ExeNonquery(sql);
            DBHelper.Instance.ExeNonquery(" update purchase_session_lists set issubmit=1 where id=" + sessionId);

            if (Helper.IsSendmail)
            {
                //给下一级审批人发送邮件
                sql = @"declare @waituid int
                select @waituid= waituid from purchase_session_lists where id=" + sessionId + @" ;  
                select email from users_users where uid=@waituid";
                string email = DBHelper.Instance.ExeScalar(sql) + "";
                if (email.Contains("@"))
                {
                    string subject = "采购Purchase审批通知:您有一个ID为" + sid + "的采购单等待审批";
                    string body = MailHelper.GetPurchaseContent(sessionId);
                    Helper.Sendmail(email, subject, body);
                }
            }
            Response.Redirect("ck_mylist.aspx");
        }

        /// <summary>
        /// 获取下一步审核的人
        /// </summary>
        /// <returns></returns>
        public string GetNextUserInfo()
        {
            string nextuser = GetDdl(ddl_audit1);
            if (nextuser == "")
            {
                nextuser = GetDdl(ddl_audit2);
            }
            if (nextuser == "")
            {
                nextuser = GetDdl(ddl_cgmgr);
            }
            if (nextuser == "")
            {
                nextuser = GetDdl(ddl_mgr);
            }
            if (nextuser == "")
            {
                nextuser = GetDdl(ddl_adminop);
            }

            return nextuser;
        }

        public string GetDdl(DropDownList ddl)
        {
            if (ddl.SelectedItem != null)
            {
                if (ddl.SelectedItem.Value != "0")
                {
                    return ddl.SelectedItem.Value + "$" + ddl.SelectedItem.Text.Split('-')[1];
                }
            }
            return "";
        }

    }
}
