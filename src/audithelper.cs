/*
 * Returns pending counts for the current user as a DataSet of four one-cell tables. In order, they
 * count first-review items assigned to the user, second-review items assigned to the user, all
 * items awaiting final approval, and CKType.借用 items with a return in progress. The result is
 * cached in Session["c"], so the queries run once until that key is cleared, as the return audit
 * page does after each decision.
 */
using System.Linq;
using System.Web;
using System.Data;

/// <summary>
/// 审批辅助类
/// </summary>
public class AuditHelper
{

    /// <summary>
    /// 取审批数量提示
    /// </summary>
    /// <returns></returns>
    public static DataSet GetAuditCount()
    {
        DataSet ds = HttpContext.Current.Session["c"] as DataSet;
        if (ds == null)
        {
            int userid = UserHelper.GetUserId;
            ds = new DataSet();

            //初审需要处理的
            string sql = "";
            sql = sql + " select COUNT(*) from purchase_session_lists where process=1 and audit1status=0 and audit1uid=" + userid + "; ";

            //复审
            sql = sql + " select COUNT(*) from purchase_session_lists where process=1 and audit1status=1 and audit2status=0 and audit2uid=" + userid + "; ";

            //审批
            sql = sql + " select COUNT(*) from purchase_session_lists where process=1  and audit1status=1 and audit2status=1  and audit3status=0   ";

            //归还
            sql = sql + "   select COUNT(*) from purchase_session_lists where process=1 and  ck_type='" + CKType.借用 + "' and  isgive=1 and isreturn=9  ";

            ds = DBHelper.Instance.ExeDataSet(sql);
            HttpContext.Current.Session["c"] = ds;
        }

        return ds;
    }
}
