/*
 * Builds the login authorization URL from the Dd.DdParam template and redirects the browser to it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace helpdesk.dd
{
    public partial class GetCode_dd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string ReturnUrl = Dd.DdParam.Auto_Login_URL;

            // Encoding first keeps the return URL's own ? and & from being read as parameters of
            // the outer URL.
            ReturnUrl = Server.UrlEncode(ReturnUrl);

            string appid = Dd.DdParam.Login_DingTalk_appID;
            string aurl = Dd.DdParam.Login_DingTalk_URL;

            aurl = aurl.Replace("{appid}", appid);
            aurl = aurl.Replace("{redirect_uri}", ReturnUrl);

            // With ispc=1, the path segment and the scope value are swapped for their qrconnect
            // and snsapi_login forms.
            if (Request["ispc"] == "1")
            {
                aurl = aurl.Replace("oauth2/sns_authorize", "qrconnect");
                aurl = aurl.Replace("=snsapi_auth", "=snsapi_login");
            }
            Response.Redirect(aurl);
        }
    }
}
