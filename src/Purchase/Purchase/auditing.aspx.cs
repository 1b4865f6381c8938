/*
 * Records one approver's decision on a purchase request and moves the request to the next approver
 * in a fixed chain: audit1, audit2, cgmgr, mgr, audit3. The submit handler loads the request row
 * once and checks that the current user holds one of the five approver slots. It then writes that
 * slot's status, name, date and note, and SetWaiting points waituid/waitname at the next filled
 * slot. Every decision is logged to sh_logs, and a refusal closes the request. When mail is
 * enabled, the applicant or the next approver is emailed. Page_Load must run first because it
 * fills uid and username, which the handler uses throughout.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace Purchase.Purchase
{
    public partial class auditing : System.Web.UI.Page
    {
        /// <summary>
        /// Current user's id, set on every load and compared as text against the approver columns
        /// of the request row.
        /// </summary>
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
        int s = 1;
        // The request id comes from the query string, so a missing or non-numeric value makes
        // int.Parse throw before anything is read or written.
        int id = int.Parse(Request.QueryString["id"]);

        string sql = " select * from purchase_session_lists where id=" + id;
        System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);

        // Only the first row is used, and every later chain decision reads this snapshot, which is
        // taken before any update in this handler.
        System.Data.DataRow drx = ds.Tables[0].Rows[0];

        string audit1uid = drx["audit1uid"].ToString();
        string audit2uid = drx["audit2uid"].ToString();

        string cgmgruid = drx["cgmgruid"].ToString();
        string mgruid = drx["mgruid"].ToString();
        string audit3uid = drx["audit3uid"].ToString();
        // The user must hold at least one of the five slots; otherwise a message is shown and
        // nothing is changed.
        if (!new[] { audit1uid, audit2uid, cgmgruid, mgruid, audit3uid }.Contains(uid.ToString()))
        { Helper.Result(this, "您不是该申请的审批人"); return; }

        string note = txt_note.Text;

        // The radio list supplies "1" for approval, and any other value is written into the note
        // as a refusal, while the closing step further down keys only on "-1".
        string status = ddl_auditstatus.SelectedItem.Value;
        if (status == "1")
        {
            // Single quotes are stripped from the typed note before the approver's name and the
            // current date and time are appended; the <br> inside the format string puts the date
            // and the time on separate lines.
            note = "【同意】 " + note.Replace("'", "") + "<br>" + username + "<br>" + System.DateTime.Now.ToString("yyyy-MM-dd<br>HH:mm");
        }
        else
        {
            note = "【拒绝】 " + note.Replace("'", "") + "<br>" + username + "<br>" + System.DateTime.Now.ToString("yyyy-MM-dd<br>HH:mm");
        }

        // The slot checks are separate ifs, not else-ifs, so a user holding several slots signs
        // each of them in one submit, and the last matched slot decides the final waituid.
        if (audit1uid == uid.ToString())
        {
            sql = " update purchase_session_lists  set  audit1uid=" + uid + ", audit1name=@username, audit1status=@status,  audit1date=getdate(), audit1note=@note where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));
           
               // The next waiting approver is the first later slot that isOK accepts; for example,
               // with audit2uid 0 and cgmgruid 15, cgmgr becomes the waiting approver.
               if (isOK(drx["audit2uid"]))
                {

                 SetWaiting(id, drx["audit2uid"], drx["audit2name"]);
                
        }
        else  if (isOK(drx["cgmgruid"]))
                {

                 SetWaiting(id, drx["cgmgruid"], drx["cgmgrname"]);
               
        }
        else  if (isOK(drx["mgruid"]))
                {

                 SetWaiting(id, drx["mgruid"], drx["mgrname"]);

        }
        else  if (isOK(drx["audit3uid"]))
                {

                 SetWaiting(id, drx["audit3uid"], drx["audit3name"]);

        }
        
    }
    s += 1;

        if (audit2uid == uid.ToString())
        {
            sql = " update purchase_session_lists  set  audit2uid=" + uid + ", audit2name=@username, audit2status=@status,  audit2date=getdate(), audit2note=@note where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));
          
                if (isOK(drx["cgmgruid"]))
                {

                    SetWaiting(id, drx["cgmgruid"], drx["cgmgrname"]);
                
            }
                else if (isOK(drx["mgruid"]))
            {

                SetWaiting(id, drx["mgruid"], drx["mgrname"]);

        }
                else if (isOK(drx["audit3uid"]))
            {

                SetWaiting(id, drx["audit3uid"], drx["audit3name"]);

        }

            }
            s += 1;

        if (cgmgruid == uid.ToString())
        {
            sql = " update purchase_session_lists  set  cgmgruid=" + uid + ",  cgmgrname=@username, cgmgrstatus=@status,  cgmgrdate=getdate(),  cgmgrnote=@note where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));

            if (isOK(drx["mgruid"]))
            {
                SetWaiting(id, drx["mgruid"], drx["mgrname"]);
            }
            else if (isOK(drx["audit3uid"]))
            {
                SetWaiting(id, drx["audit3uid"], drx["audit3name"]);
            }
        }
        s += 1;

        if (mgruid == uid.ToString())
        {
            sql = " update purchase_session_lists  set  mgruid=" + uid + ",  mgrname=@username, mgrstatus=@status,  mgrdate=getdate(),  mgrnote=@note where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));

            if (isOK(drx["audit3uid"]))
            {
                SetWaiting(id, drx["audit3uid"], drx["audit3name"]);
            }
        }
        s += 1;

        if (audit3uid == uid.ToString())
        {
            // Only the last slot clears waituid, since no approver follows it.
            sql = " update purchase_session_lists  set  audit3uid=" + uid + ",  audit3name=@username, audit3status=@status,  audit3date=getdate(),  audit3note=@note, waituid=0  where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));

            
            // The final approver's choice becomes the request's overall auditstatus.
            sql = " update  purchase_session_lists set auditstatus=@status where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));

        }
        // Every submission adds a log row, whichever slot was signed.
        sql = "insert into sh_logs (shid,uid,myauditstatus,myauditnote) values (" + id + "," + uid + ",@status,@note)";
        DBHelper.Instance.ExeNonquery(sql, AuditParms(status, note));

        // A refusal at any level overrides the chain: in one batch the waiting fields are cleared,
        // the overall status becomes -1 and the request's detail lines are flagged isdel=1.
        if (status == "-1") //拒绝
        {
            sql = " update purchase_session_lists set auditstatus=-1 ,  waituid=0,waitname='' where id=" + id + " ; ";

            sql += " update purchase_sessiondetails set isdel=1 where sid=" + id;

            DBHelper.Instance.ExeNonquery(sql);
        }


        if (Helper.IsSendmail)
        {

            if (status == "-1") //拒绝，发送邮件给申请人
            {
                // Looks up the applicant's email through the request's appuid in a single batch.
                sql = @"declare @appuid int
                select @appuid= appuid from purchase_session_lists where id=" + id + @"
                select email from users_users where uid=@appuid";

                string toemail = Convert.ToString(DBHelper.Instance.ExeScalar(sql));
                // Convert.ToString turns a missing result into an empty string, so the mail is
                // skipped when no address containing "@" is found.
                if (toemail.Contains("@"))
                {
                    string subject = "您申请的ID为" + id + "的用品，审批已被拒绝。";
                    // The raw typed note is used here, not the decorated note saved above.
                    string body = "拒绝原因" + txt_note.Text + "  详细请到采购系统上查看。 " + Helper.GetFullUrl("");

                    Helper.Sendmail(toemail, subject, body);
                }


            }
            else
            {
                // waituid is read after the updates above, so this reaches the approver who was
                // just made the waiting one.
                sql = @"declare @waituid int
                select @waituid= waituid from purchase_session_lists where id=" + id + @"
                select email from users_users where uid=@waituid";

                string toemail = Convert.ToString(DBHelper.Instance.ExeScalar(sql));
                if (toemail.Contains("@"))
                {

                    string subject = "请求审批通知:您有一个ID为" + id + "的采购单等待审批";


                    string body = MailHelper.GetPurchaseContent(id);

                    Helper.Sendmail(toemail, subject, body);
                }
            }


        }
        // After saving, the parent page hides the element _a_ plus the request id and closes the
        // layer dialog hosting this page.
        string jsstr = "<script>  parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
        this.RegisterClientScriptBlock("exess", jsstr); 
}

    /// <summary>
    /// Builds a fresh parameter array on every call because a SqlParameter can belong to only one
    /// command's collection at a time, so each query above gets its own set.
    /// </summary>
    private SqlParameter[] AuditParms(string status, string note)
    {
        return new SqlParameter[]
        {
            new SqlParameter("@username", username ?? ""),
            new SqlParameter("@status", status),
            new SqlParameter("@note", note)
        };
    }

    /// <summary>
    /// Points the request at its next approver. The uid is trimmed and parsed, so a non-numeric
    /// value throws FormatException even though isOK accepted it.
    /// </summary>
    private void SetWaiting(int id, object waituid, object waitname)
    {
        string sql = "  update purchase_session_lists  set waituid=@waituid,waitname=@waitname where id=" + id + "";
        DBHelper.Instance.ExeNonquery(sql, new SqlParameter[]
        {
            new SqlParameter("@waituid", int.Parse(waituid.ToString().Trim())),
            new SqlParameter("@waitname", Convert.ToString(waitname))
        });
    }

        /// <summary>
        /// Treats a slot as filled unless its trimmed text is empty or "0". DBNull renders as an
        /// empty string, so an unset column also counts as empty. Example: " 0 " trims to "0" and
        /// returns false.
        /// </summary>
        public bool isOK(object key)
        {
            string value = key.ToString().Trim();
            if (value == "0")
            {
                return false;
            }
            if (value == "")
            {
                return false;
            }
            return true;
        }
    }
}
