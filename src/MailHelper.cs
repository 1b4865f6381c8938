/*
 * Builds the HTML body of the notification mail for one purchase application. It expects
 * ProductHelper.GetSessionListById to return the application row in Tables[0] and its detail rows
 * in Tables[1]. From these it writes an applicant block, a bordered item table and a link to
 * ck_detail.aspx for the same sid.
 */
using System.Data;
using System.Text;
using System.Web;

public class MailHelper
{
    /// <summary>
    /// 申请单 sid 的邮件正文(html)：申请信息、物品明细和查看链接
    /// </summary>
    public static string GetPurchaseContent(int sid)
    {
        DataSet ds = Purchase.BLL.ProductHelper.GetSessionListById(sid);
        StringBuilder sb = new StringBuilder();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Text columns are HTML-encoded before they enter the markup. If Tables[0] has several
            // rows, this block is repeated once for each.
            sb.Append("申请人：" + HttpUtility.HtmlEncode(dr["appusername"]) + " (" + HttpUtility.HtmlEncode(dr["appdept"]) + ")<br>");
            sb.Append("申请时间：" + DtHelper.GetDayTime(dr["createdate"]) + "<br>事由：" + HttpUtility.HtmlEncode(dr["reason"]) + "<br>");
        }
        sb.Append("<table border=1 cellspacing=0 cellpadding=4><tr><th>物品</th><th>规格</th><th>数量</th><th>单位</th><th>单价</th><th>备注</th></tr>");
        foreach (DataRow dr in ds.Tables[1].Rows)
        {
            // Writes one table row per detail record, in the same column order as the header row:
            // item, spec, quantity, unit, price, note.
            sb.Append("<tr><td>" + HttpUtility.HtmlEncode(dr["category3name"]) + "</td><td>" + HttpUtility.HtmlEncode(dr["spec"]) + "</td><td>" + dr["number"]
                + "</td><td>" + HttpUtility.HtmlEncode(dr["piece"]) + "</td><td>" + dr["price"] + "</td><td>" + HttpUtility.HtmlEncode(dr["intro"]) + "</td></tr>");
        }
        sb.Append("</table><br><a href=\"" + Helper.GetFullUrl("Purchase/Purchase/ck_detail.aspx?sid=" + sid) + "\">详细请到采购系统上查看</a>");
        return sb.ToString();
    }
}
