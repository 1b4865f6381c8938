/*
 * Business helpers for purchase requisitions: shipping confirmation, HTML status text for list
 * pages, admin email lookup, a config flag, cached product and parameter reads, the process log
 * and cancellation. GetAuditStatus and GetFhStatus turn raw column values, passed as strings, into
 * small markup fragments. MakeSureIsGive and CancelApply write to purchase_session_lists.
 * InsertLog reads the current user and client IP from HttpContext, so it needs a live request.
 */
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;
namespace Purchase.BLL
{
    public class PurchaseHelper
    {


        /// <summary>
        /// 审批发货
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="note"></param>
        public static void MakeSureIsGive(string sid, string note)
        {

            SqlParameter[] countParas = new SqlParameter[]
            {
                new SqlParameter("@sid", sid)
            };

            // This counts the requisition's line items that are not yet shipped (isfh=0).
            string sql = "select count(*) from purchase_sessiondetails where sid=@sid and isfh=0 ";
            // Adding "" turns the scalar into text, so the count is compared as a string.
            string isfh = DBHelper.Instance.ExeScalar(sql, countParas) + "";
            // With no unshipped lines, the requisition is marked isgive=1 and the note is
            // appended. For example, three lines all with isfh=1 give "0". A requisition with no
            // detail rows also counts as "0".
            if (isfh == "0")
            {
                //发货备注
                SqlParameter[] ps = new SqlParameter[]
            {
                new SqlParameter("@id", sid),
                new SqlParameter("@fhnote", note)

            };


                // isnull keeps the note when fhnote is still null (null + text gives null in SQL).
                sql = " update purchase_session_lists \r\n                          set isgive=1 , \r\n                          fhnote=isnull(fhnote,'')+' '+@fhnote  where id=@id; ";

        
        DBHelper.Instance.ExeNonquery(sql,ps);



            }
            else
            {
                // While lines remain unshipped, isgive is left alone and a non-empty note is only
                // appended.
                if (note != "")
                {
                    //发货备注
                    SqlParameter[] ps = new SqlParameter[]
            {
                new SqlParameter("@id", sid),
                new SqlParameter("@fhnote", note)
            };

                    sql = " update purchase_session_lists "+
                              "  set fhnote=isnull(fhnote,'')+' '+@fhnote  where id=@id; ";

                    DBHelper.Instance.ExeNonquery(sql,ps);
                
                }
            
            }



            
           
        }


        public static DataSet BindProcessLog(int appid)
        {

            DataSet ds = new DataSet();
            // Returns every log row whose appid matches, in no stated order.
            ds = DBHelper.Instance.ExeDataSet(" select * from purchase_log where   appid=" + appid);
            return ds;



        }
        /// <summary>
        /// 审批状态
        /// </summary>
        /// <param name="issubmit"></param>
        /// <param name="sid"></param>
        /// <param name="auditstatus"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        public static string GetAuditStatus(string issubmit, string sid, string auditstatus, string process)
        {

            //---是否提交 是 否
            if (issubmit == "0")
            {
                // The issubmit check comes first, so an unsubmitted requisition shows the submit
                // link whatever its process or audit state.
                return "<a target=_blank href=purchase_nextstep.aspx?init=1&sid=" + sid + ">还未提交审批,点击提交</a>";

            }
            //-- 是否是提交，但是已经被取消了
            else if (process == "2" || process == "4")
            {
                // Process 2 or 4 is tested before auditstatus, so a cancelled requisition shows as
                // cancelled even if it was approved.
                return "<font color=gray>已取消</font>";

            }
            else if (auditstatus == "0")
            {
                //表示是在审批中
                return "<font color=blue>审批中</font>";
            }
            else if (auditstatus == "1")
            {
                return "<font color=green>同意</font>";

            }
            else if (auditstatus == "-1")
            {
                return "<font color=red>审批拒绝</font>";
            }


            // Any combination not matched above gives an empty string.
            return "";
        
        }


        /// <summary>
        /// 根据process and auditstatus and isgive状态
        /// </summary>
        /// <param name="process"></param>
        /// <param name="auditstatus"></param>
        /// <param name="isgive"></param>
        /// <returns></returns>
        public static string GetFhStatus(string process, string auditstatus, string isgive)
        {
            //表示已取消
            if (process == "2" || process=="4")
            {
                // A cancel state (process 2 or 4) takes priority over approval.
                return "<font color=gray>--</font>";
            }

            //表示审批完成
            else if (auditstatus == "1")
            {
                // isgive values 1 and 2 both read as shipped. Any other value on an approved
                // requisition reads as awaiting shipment.
                if (isgive == "1" || isgive == "2")
                {
                    return "<font color=green>已经发货</font>";
                }
                else
                {
                    return "<font color=red>等待发货</font>";

                }
            }
            else
            {
                // Requisitions that are not approved get an empty green font element.
                return "<font color=green></font>";


            }



        }




        /// <summary>
        /// 获取admin operator管理员邮件地址
        /// </summary>
        /// <returns></returns>
        public static string GetAdminEmail()
        {

            string strReturn = "";
            //取所有管理员operator--admin operator
            string sql = @"  

select   email from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid where rolename='admin operator' 
group by  email
";
            // The WHERE on rolename drops users with no roles despite the left join. GROUP BY
            // email returns each address once.
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);



            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Addresses are joined with a comma after each one, so two admins give "x,y," with
                // a trailing comma. No admins give an empty string.
                strReturn += dr["email"] + ",";


            }



            return strReturn;

        }



        #region 首页配置读出


        public static bool isaudit
        {
            get
            {

                // Only the exact string "1" gives true.
                return Helper.GetWebconfig("isaudit")=="1"?true:false;
            
            }
        
        
        }
        #endregion

        #region TNET



        #region 物品类别



        #region 物品
        /// <summary>
        /// 获取物品
        /// </summary>
        /// <returns></returns>
        public static DataSet GetProduct()
        {
            string sql = " select cat1id, cat2name as procatname , proid as id, ProName as catname,code,piece,price,spec,currentinstore from v_proTable ";

            // The result is cast with as, so anything other than a DataSet comes back as null.
            DataSet ds = Helper.GetCache("purchase_products", sql) as DataSet;
            return ds;
        }
        #endregion




        #region 物品属性
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static DataView GetParam(string key)
        {
            string cachekey = "purchase_param_";
            string sql = " select * from purchase_param order by orderid asc ";

            DataSet ds = Helper.GetCache(cachekey, sql) as DataSet;
            // The filter is set on a new DataView, so the cached table itself is not changed
            // between calls with different keys.
            DataView dv = new DataView(ds.Tables[0]);
            // The key is placed inside single quotes in the filter expression.
            dv.RowFilter = "types='" + key + "'";

            return dv;
        }
        #endregion

        #endregion

        #region 日志
        /// <summary>
        /// 记录节点消费过程
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="contents"></param>
        /// <param name="types"></param>
        public static void InsertLog(string sid, string contents, string types)
        {
            // The short form logs with the current user name and "0" for both fromid and toid.
            InsertLog(sid, UserHelper.GetUserName, contents, types, "0", "0");
        }



        /// <summary>
        /// 记录节点消费过程
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="opusername"></param>
        /// <param name="contents"></param>
        /// <param name="tpyes"></param>
        /// <param name="fromid"></param>
        /// <param name="toid"></param>
        public static void InsertLog(string sid, string opusername, string contents, string tpyes, string fromid, string toid)
        {
            // The client IP comes from HttpContext.Current.Request, so this overload only works
            // during a web request.
            SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@appid",sid), new SqlParameter("@opusername",opusername),
        new SqlParameter("@contents",contents), new SqlParameter("@types",tpyes),
        new SqlParameter("@ip",HttpContext.Current.Request.UserHostAddress), new SqlParameter("@fromid",fromid),new SqlParameter("@toid",toid)

        };

            string sql = " insert into  purchase_log(appid,opusername,contents,types,ip,fromid, toid)"+
                  "values(@appid,@opusername,@contents,@types,@ip,@fromid, @toid) ";

            DBHelper.Instance.ExeNonquery(sql, paras);
        }
        #endregion

        #region 对流程进行操作


        /// <summary>
        /// 取消审批
        /// </summary>
        /// <param name="sid"></param>
        public static void CancelApply(string sid)
        {
            string opusername = UserHelper.GetUserName;
            string contents = opusername + "取消了此申请单";

            string sql = "";

            // Process 2 is the value that GetAuditStatus and GetFhStatus show as cancelled.
            sql = " update     purchase_session_lists  set process=2   where id=@id; ";

            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@id", sid) });

            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@id", sid) });
            }



        }

        #endregion






        #endregion




    }
}
