/*
 * Exposes the DingTalk login settings from web.config appSettings. Every read reopens the
 * configuration through Helper.GetWebconfig and yields "" for a missing key.
 */
namespace Dd
{
    /// <summary>
    /// 钉钉登录参数（web.config appSettings）
    /// </summary>
    public class DdParam
    {
        /// <summary>
        /// 钉钉授权后返回的地址
        /// </summary>
        public static string Auto_Login_URL
        {
            get { return Helper.GetWebconfig("dd_Auto_Login_URL"); }
        }

        /// <summary>
        /// 钉钉扫码登录应用的appid
        /// </summary>
        public static string Login_DingTalk_appID
        {
            get { return Helper.GetWebconfig("dd_Login_DingTalk_appID"); }
        }

        /// <summary>
        /// 钉钉授权地址，含{appid}和{redirect_uri}
        /// </summary>
        public static string Login_DingTalk_URL
        {
            get { return Helper.GetWebconfig("dd_Login_DingTalk_URL"); }
        }
    }
}
