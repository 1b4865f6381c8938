using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using DNHelper;

namespace Purchase.Purchase
{
    public partial class auditing : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            Session["c"] = null;
            int chekCount = 1;
            int kid = int.Parse(Request.QueryString["id"]);


            string sql = " select * from purchase_session_lists where id=" + kid.ToString();
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataRow dr = ds.Tables[0].Rows[0];
            string key1 = dr["audit1uid"].ToString();
            string key2 = dr["audit2uid"].ToString();
            string key3 = dr["cgmgruid"].ToString();
            string key4 = dr["mgruid"].ToString();
            string key5 = dr["audit3uid"].ToString();

            string _notetxt = txt_note.Text;
            string _auditstatus = ddl_auditstatus.SelectedItem.Value;
            if (_auditstatus == "1")
            {
                _notetxt = "【同意】 " + _notetxt.Replace("'", "") + "<br>" + username + "<br>" + System.DateTime.Now.ToString("yyyy-MM-dd<br>HH:mm");
            }
            else
            {
                _notetxt = "【拒绝】 " + _notetxt.Replace("'", "") + "<br>" + username + "<br>" + System.DateTime.Now.ToString("yyyy-MM-dd<br>HH:mm");
            }

            if (key1 == uid.ToString())
            {
                sql = " update purchase_session_lists  set  audit1uid=" + uid.ToString() + ", audit1name='" + SqlText(username) + "', audit1status=" + _auditstatus + ",  audit1date=getdate(), audit1note='" + SqlText(_notetxt) + "' where id=" + kid.ToString();

                DBHelper.Instance.ExeNonquery(sql);

                if (isOK(dr["audit2uid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["audit2uid"] + ",waitname='" + SqlText(dr["audit2name"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["cgmgruid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["cgmgruid"] + ",waitname='" + SqlText(dr["cgmgrname"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["mgruid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["mgruid"] + ",waitname='" + SqlText(dr["mgrname"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["audit3uid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["audit3uid"] + ",waitname='" + SqlText(dr["audit3name"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else
                {

                }
            }
            chekCount++;

            if (key2 == uid.ToString())
            {
                sql = " update purchase_session_lists  set  audit2uid=" + uid.ToString() + ", audit2name='" + SqlText(username) + "', audit2status=" + _auditstatus + ",  audit2date=getdate(), audit2note='" + SqlText(_notetxt) + "' where id=" + kid.ToString();

                DBHelper.Instance.ExeNonquery(sql);
                if (isOK(dr["cgmgruid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["cgmgruid"] + ", waitname='" + SqlText(dr["cgmgrname"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["mgruid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["mgruid"] + ",waitname='" + SqlText(dr["mgrname"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["audit3uid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["audit3uid"] + ",waitname='" + SqlText(dr["audit3name"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else
                {

                }
            }
            chekCount++;

            if (key3 == uid.ToString())
            {
                sql = " update purchase_session_lists  set  cgmgruid=" + uid.ToString() + ",  cgmgrname='" + SqlText(username) + "', cgmgrstatus=" + _auditstatus + ",  cgmgrdate=getdate(),  cgmgrnote='" + SqlText(_notetxt) + "' where id=" + kid.ToString();

                DBHelper.Instance.ExeNonquery(sql);
                if (isOK(dr["mgruid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["mgruid"] + ",waitname='" + SqlText(dr["mgrname"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else if (isOK(dr["audit3uid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["audit3uid"] + ",waitname='" + SqlText(dr["audit3name"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else
                {

                }
            }
            chekCount++;
            if (key4 == uid.ToString())
            {
                sql = " update purchase_session_lists  set  mgruid=" + uid.ToString() + ",  mgrname='" + SqlText(username) + "', mgrstatus=" + _auditstatus + ",  mgrdate=getdate(),  mgrnote='" + SqlText(_notetxt) + "' where id=" + kid.ToString();

                DBHelper.Instance.ExeNonquery(sql);
                if (isOK(dr["audit3uid"]))
                {
                    sql = "  update purchase_session_lists  set waituid=" + dr["audit3uid"] + ",waitname='" + SqlText(dr["audit3name"]) + "' where id=" + kid.ToString();
                    DBHelper.Instance.ExeNonquery(sql);
                }
                else
                {

                }
            }
            chekCount++;
            if (key5 == uid.ToString())
            {
                sql = " update purchase_session_lists  set  audit3uid=" + uid.ToString() + ",  audit3name='" + SqlText(username) + "', audit3status=" + _auditstatus + ",  audit3date=getdate(),  audit3note='" + SqlText(_notetxt) + "', waituid=0  where id=" + kid.ToString();

                DBHelper.Instance.ExeNonquery(sql);

                sql = " update  purchase_session_lists set auditstatus=" + _auditstatus + " where id=" + kid.ToString();
                DBHelper.Instance.ExeNonquery(sql);
            }

            sql = "insert into sh_logs (shid,uid,myauditstatus,myauditnote) values (" + kid.ToString() + "," + uid.ToString() + "," + _auditstatus + ",'" + SqlText(_notetxt) + "')";
            DBHelper.Instance.ExeNonquery(sql);

            if (_auditstatus == "-1")
            {
                sql = " update purchase_session_lists set auditstatus=-1 ,  waituid=0,waitname='' where id=" + kid.ToString() + " ; ";


                sql += " update purchase_sessiondetails set isdel=1 where sid=" + kid.ToString();
                DBHelper.Instance.ExeNonquery(sql);
            }

            if (Helper.IsSendmail)
            {
                if (_auditstatus == "-1")
                {
                    sql = @"declare @appuid int
                select @appuid= appuid from purchase_session_lists where id=" + kid.ToString() + @"
                select email from users_users where uid=@appuid";

                    string email = DBHelper.Instance.ExeScalar(sql)?.ToString()??"";
                    if (email.Contains("@")) 
                    {
                        string topic = "您申请的ID为" + kid.ToString() + "的用品，审批已被拒绝。";
                        string content = "拒绝原因"+txt_note.Text+"  详细请到采购系统上查看。 " + Helper.GetFullUrl("");
                        Helper.Sendmail(email, topic, content);
                    }
                }
                else
                {
                    sql = @"declare @waituid int
                select @waituid= waituid from purchase_session_lists where id=" + kid.ToString() + @"
                select email from users_users where uid=@waituid";

                    string email = DBHelper.Instance.ExeScalar(sql)?.ToString() ?? "";
                    if (email.Contains("@"))
                    {
                        string topic = "请求审批通知:您有一个ID为" + kid.ToString() + "的采购单等待审批";
                        string content = MailHelper.GetPurchaseContent(kid);
                        Helper.Sendmail(email, topic, content);
                    }
                
                }
            }

            string sJS = @"<script>  parent.document.getElementById('_a_"+ kid.ToString() +@"').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            this.Page.RegisterClientScriptBlock("exess", sJS);
        }
        public bool isOK(object key)
        {
            string str = key.ToString().Trim();
            if (str == "0")
            {
                return false;
            }
            if (str == "")
            {
                return false;
            }
            return true;
        }

        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
