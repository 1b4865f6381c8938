/*
 * Sends a text message to members through the message/send endpoint, using the agent id, base
 * address and cached access token from QywxParam.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

/// <summary>
/// 企业微信消息
/// </summary>
public class WxHelper
{
    /// <summary>
    /// 发送应用文本消息
    /// </summary>
    /// <param name="toUser">成员帐号，多个用|分隔</param>
    /// <param name="text">消息内容</param>
    /// <returns>接口返回的json</returns>
    public static string SendNotice(string toUser, string text)
    {
        int agentid;
        // An empty or non-numeric AgentId leaves agentid at 0.
        int.TryParse(QywxParam.AgentId, out agentid);

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["touser"] = toUser;
        msg["msgtype"] = "text";
        msg["agentid"] = agentid;
        msg["text"] = new Dictionary<string, object> { { "content", text } };
        msg["safe"] = 0;

        WebClient wc = new WebClient();
        wc.Encoding = Encoding.UTF8;
        wc.Headers[HttpRequestHeader.ContentType] = "application/json";
        // If the token fetch failed, an empty token is sent. The reply is returned as raw JSON
        // without being checked.
        return wc.UploadString(QywxParam.ApiUrl + "message/send?access_token=" + HttpUtility.UrlEncode(QywxParam.GetAppAccessToken()), new JavaScriptSerializer().Serialize(msg));
    }
}
