/*
 * Edits the settings stored in app_data/qywx_config.xml. The first load fills the text boxes from
 * that file and shows the auto-login URL and host for copying. Saving writes the five trimmed
 * values back by key and then calls QywxParam.DeleteToken.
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

namespace helpdesk.Admin
{
    public partial class Qywx_Setting_1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");
                // Appending an empty string turns a missing value into an empty box instead of
                // null.
                txt_corpid.Text = Helper.ReadConfigValue(dt, "CorpID") + "";
                txt_secret.Text = Helper.ReadConfigValue(dt, "Secret") + "";
                txt_agentId.Text = Helper.ReadConfigValue(dt, "AgentId") + "";
                txt_appSecret.Text = Helper.ReadConfigValue(dt, "AppSecret") + "";
                txt_return_url.Text = Helper.ReadConfigValue(dt, "Auto_Login_URL") + "";
                
                // The same absolute URL of wx/AutoLogin_Qywx.aspx goes into both display controls.
                lbl_return_url.Text = lbl_url2.Text = Helper.GetFullUrl("wx/AutoLogin_Qywx.aspx");

                string hostip = System.Web.HttpContext.Current.Request.Url.Host;
                string hostip2 = System.Web.HttpContext.Current.Request.Url.Host + ":" + System.Web.HttpContext.Current.Request.Url.Port.ToString();
                
                // Port 80 shows the bare host; any other port is appended, so 8080 gives host:8080
                // and even 443 gives host:443.
                lbl_host.Text = System.Web.HttpContext.Current.Request.Url.Port==80? hostip : hostip2;
                lbl_host2.Text = lbl_host.Text;

            }
        }

      



        protected void btn_save_Click(object sender, EventArgs e)
        {

            DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");

            // keys and valus are matched by position, so an entry added to one array needs a value
            // at the same index in the other.
            string[] keys = { "CorpID", "Secret", "AgentId", "AppSecret", "Auto_Login_URL" };

            string[] valus = { txt_corpid.Text.Trim(), txt_secret.Text.Trim(),
                txt_agentId.Text.Trim(), txt_appSecret.Text.Trim(), txt_return_url.Text.Trim() };

            Helper.UpdateConfigValue("~/app_data/qywx_config.xml", dt, keys, valus);
            QywxParam.DeleteToken(); 
            Helper.Result(this, "操作成功");
        }
    }
}
