/*
 * Static data-access helpers for a purchasing workflow in SQL Server: requisition headers
 * (purchase_session_lists), their line items (purchase_sessiondetails), a product catalogue joined
 * to categories, and stock-in records. Each method builds a SQL string and passes it to
 * DBHelper.Instance to get a DataSet, a scalar or a non-query result. Some values travel as
 * SqlParameter objects and some integers are concatenated straight into the text. No state is kept
 * between calls. The id that AddSessionList returns is the key the detail methods take as sid, and
 * DeleteSessionDetail removes all of a sid's rows, so details are replaced by deleting and then
 * adding again.
 */
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;

/// <summary>
///ProductHelper2 的摘要说明
/// </summary>
public class ProductHelper2
{



    #region 记录访问路径

    /// <summary>
    /// 记录访问路径
    /// </summary>
    /// <returns></returns>
    public static string GetFullUrl(string url)
    {
        // Port 80 is left out because it is the http default, and any other port follows a colon.
        // For example, port 8080 gives the host, ":8080", the application path and then url.
        if (HttpContext.Current.Request.Url.Port == 80)
        {

            // The host, the AppHelper.GetAppPath() value and url are joined as they are, with no
            // slash added between them.
            return "http://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {
            return "http://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;

        }
    }
    #endregion


    #region tnet 1.3申购单


    /// <summary>
    /// 获取申购单ID
    /// </summary>
    /// <returns></returns>
    public static DataSet GetSessionListById(int id)
    {

        // Both statements run in one batch: the header row comes back as Tables[0] and the detail
        // rows as Tables[1].
        string sql_sessionlist = " select * from purchase_session_lists where id=" + id + "; ";

        // Each detail row of the requisition is left-joined on category3id to the order-detail
        // rows with the same sid. Detail rows with no order row still appear, with isaudit2 null.
        // A detail row repeats once for each order row that shares its cat3id.
        sql_sessionlist+=("   select A.*,B.isaudit2  from \r\n" +

	" (\r\n" +

	" select *, admauditstatus as isaudit from purchase_sessiondetails where sid=" + id + "\r\n" +
	" ) A left join \r\n" +
" (\r\n" +
 "  select isaudit2,cat3id from purchase_order_details where sid=" + id + "\r\n" +
 "  ) B on A.category3id=B.cat3id\r\n" +
	 "  ");






        return DBHelper.Instance.ExeDataSet(sql_sessionlist);


    }






    /// <summary>
    /// 增加物品
    /// </summary>
    /// <param name="cat3id"></param>
    /// <param name="cat3name"></param>
    /// <param name="code"></param>
    /// <param name="piece"></param>
    /// <param name="price"></param>
    public static void AddProducts(int catid,string productname, string code,  string piece, string price,int orderid,string spec,int storein,string note)
    {
        // Each SqlParameter name matches a placeholder in the INSERT. piece and price are sent as
        // strings, so SQL Server converts them to the column types.
        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@catid",catid), 
        new SqlParameter("@productname",productname),
        new SqlParameter("@code",code),
        new SqlParameter("@piece",piece),
        new SqlParameter("@price",price),
         new SqlParameter("@orderid",orderid),
         new SqlParameter("@spec",spec),
         new SqlParameter("@storein",storein),
        new SqlParameter("@note",note)
        

        };


        string sql = " insert into purchase_products(catid,productname, code,piece,price,orderid,spec,storein,note)"+
                     "values(@catid,@productname,@code, @piece,@price,@orderid,@spec,@storein,@note) ";
        DBHelper.Instance.ExeNonquery(sql, paras);
        // This runs only after the insert returns, so an exception from ExeNonquery skips the
        // refresh.
        Helper.Refresh("products_");
    }

    /// <summary>
    /// 更新物品
    /// </summary>
    /// <param name="cat3id"></param>
    /// <param name="cat3name"></param>
    /// <param name="code"></param>
    /// <param name="piece"></param>
    /// <param name="price"></param>
    /// <param name="id"></param>
    public static void UpdateProducts(int catid,string productname, string code,  string piece, string price,int orderid,string spec,
            string note, int storein,int id)
    {


        // The id is used only in the WHERE clause and every other listed column is overwritten.
        // Callers must pass the full current values, not only the changed ones.
        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@catid",catid), 
        new SqlParameter("@productname",productname),
        new SqlParameter("@code",code), 
        new SqlParameter("@piece",piece),
        new SqlParameter("@price" ,price),
        new SqlParameter("@orderid" ,orderid),
        new SqlParameter("@spec" ,spec),
        new SqlParameter("@storein",storein),
        new SqlParameter("@note" ,note),
        new SqlParameter("@id" ,id)

        };

        string sql = " update purchase_products set catid=@catid,productname=@productname, code=@code,\r\n"+
        "piece=@piece,price=@price, orderid=@orderid ,spec=@spec,storein=@storein, note=@note where id=@id  ";

        DBHelper.Instance.ExeNonquery(sql, paras);
        Helper.Refresh("products_");
    }



    /// <summary>
    /// 
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static DataTable GetProductById(int id)
    {

        // The inner join drops any product whose catid has no matching category. The catorderid
        // alias keeps the category's orderid apart from the product's own orderid. An unknown id
        // gives an empty Tables[0], not null.
        string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories"+
         " on purchase_products.catid=purchase_categories.id where purchase_products.id="+id;
        return DBHelper.Instance.ExeDataSet(sql).Tables[0];
    }



    /// <summary>
    /// 
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static DataTable GetProducts()
    {
        
        // ORDER BY id resolves to the select-list column from purchase_products.*, so products are
        // listed by their own id, highest first.
        string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories" +
         " on purchase_products.catid=purchase_categories.id  order by id desc ";
        return DBHelper.Instance.ExeDataSet(sql).Tables[0];
    }


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public static DataTable GetProductsByCatid(int catid)
    {

        // The query has the same join and ordering as GetProducts, narrowed to one category id.
        string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories" +
         " on purchase_products.catid=purchase_categories.id  where purchase_categories.id="+catid+" order by id desc ";
        return DBHelper.Instance.ExeDataSet(sql).Tables[0];
    }


    #region 物品1.3


    /// <summary>
    /// 新增物料List
    /// </summary>
    /// <param name="appusername"></param>
    /// <param name="appdept"></param>
    /// <param name="apptel"></param>
    /// <param name="appemail"></param>
    /// <param name="useritname"></param>
    /// <param name="useritemail"></param>
    /// <param name="useritdept"></param>
    /// <param name="reason"></param>
    /// <returns></returns>
    public static int AddSessionList(int appuid,
        string appusername,
    string appdept,
    string apptel,
    string appemail,
    string useritname,
    string useritemail,
    string useritdept,
        int isthesame,
    string reason,
        int uid,
        string types,
        int totalnum
        ,double price)
    {
        // The INSERT and SELECT scope_identity() share one batch, so ExeScalar returns the
        // identity created by this insert.
        string sql = @"
insert into purchase_session_lists (appusername,appdept,apptel,appemail,useritname,useritemail,useritdept,reason,uid,types,isthesame,appuid,totalnum,totalprice,ponum)
values(@appusername,@appdept,@apptel,@appemail,@useritname,@useritemail,@useritdept,@reason,@uid,@types,@isthesame,@appuid,@totalnum,@price,@ponum)
select  scope_identity();

";
        // ponum is always inserted as an empty string.
        string ponum = "";

        // The @price parameter fills the totalprice column.
        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@appusername",appusername), new SqlParameter("@appdept",appdept),
        new SqlParameter("@apptel",apptel), new SqlParameter("@appemail",appemail), new SqlParameter("@useritname",useritname),
        new SqlParameter("@useritemail",useritemail), new SqlParameter("@useritdept",useritdept),new SqlParameter("@reason",reason),
        new SqlParameter("@uid",uid),new SqlParameter("@types",types),
        new SqlParameter("@isthesame",isthesame), new SqlParameter("@appuid",appuid),new SqlParameter("@totalnum",totalnum),
        new SqlParameter("@price",price),new SqlParameter("@ponum",ponum)

        };
        // scope_identity() yields a numeric value, so it is turned into text and parsed to get an
        // int. A null scalar is reported as -1.
        object newId = DBHelper.Instance.ExeScalar(sql, paras);
        if (newId == null)
            return -1;
        else
            return int.Parse(newId.ToString());
    }


    /// <summary>
    /// 更新申购单
    /// </summary>
    /// <param name="appusername"></param>
    /// <param name="appdept"></param>
    /// <param name="apptel"></param>
    /// <param name="appemail"></param>
    /// <param name="useritname"></param>
    /// <param name="useritemail"></param>
    /// <param name="useritdept"></param>
    /// <param name="reason"></param>
    /// <param name="appstatus"></param>
    /// <param name="auditstatus"></param>
    /// <param name="sid"></param>
    public static void UpdateSessionList(string appusername,
string appdept,
string apptel,
string appemail,
string useritname,
string useritemail,
string useritdept,
    int isthesame,
string reason,
ApplyingStatus appstatus,
string types,
AuditStatus auditstatus,
int sid)
    {
        // Only these columns change. appuid, uid, totalnum and totalprice keep their values.
        string sql = @"
update purchase_session_lists
set appusername=@appusername,
appdept=@appdept,
apptel=@apptel,
appemail=@appemail,
useritname=@useritname,
useritemail=@useritemail,
useritdept=@useritdept,
isthesame=@isthesame,
reason=@reason,
process=@process,
types=@types,
auditstatus=@auditstatus
where id=@sid



";
        // process is written as the constant 1. auditstatus is sent as a BigInt holding the enum's
        // numeric value from EnumHelper.
        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@appusername",appusername), new SqlParameter("@appdept",appdept),
        new SqlParameter("@apptel",apptel), new SqlParameter("@appemail",appemail), new SqlParameter("@useritname",useritname),
        new SqlParameter("@useritemail",useritemail), new SqlParameter("@useritdept",useritdept),new SqlParameter("@reason",reason),
        new SqlParameter("@process",1),new SqlParameter("@types",types),
        new SqlParameter("@auditstatus",SqlDbType.BigInt){ Value = EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus) },new SqlParameter("@isthesame",isthesame),        new SqlParameter("@sid",sid)

        };
        DBHelper.Instance.ExeNonquery(sql, paras);

    }


    /// <summary>
    /// 依据session列表删除Session详细
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    public static void DeleteSessionDetail(int sid)
    {
        // This deletes every detail row of the requisition. sid is an int, so the concatenation
        // can only add a number.
        DBHelper.Instance.ExeNonquery(" delete from purchase_sessiondetails where sid=" + sid);


    }

    /// <summary>
    /// 增加sessiondetail
    /// </summary>
    /// <param name="cat1id"></param>
    /// <param name="cat1name"></param>
    /// <param name="cat2id"></param>
    /// <param name="cat2name"></param>
    /// <param name="cat3id"></param>
    /// <param name="cat3name"></param>
    /// <param name="number"></param>
    /// <param name="spec"></param>
    /// <param name="piece"></param>
    /// <param name="code"></param>
    /// <param name="price"></param>
    /// <param name="intro"></param>
    /// <param name="sid"></param>
    /// <param name="appuid"></param>
    /// <param name="appuname"></param>
    /// <param name="uid"></param>
    public static void AddSessionDetail(int cat1id, string cat1name, int cat2id, string cat2name, int cat3id,
        string cat3name, int number, string spec, string piece, string code, float price, string intro,
        int sid, int appuid, string appuname, int uid,
        string currency, string requiredate, string supplyprocode, string useitdept)
    {
        string sql = @"

insert into purchase_sessiondetails( 
category1id, category1name, category2id, category2name, category3id, category3name,
number,spec,piece,code,price,intro,
sid,appuid,appuname,uid,currency,requiredate,supplyprocode,useitdept
)
values(
 
@category1id, @category1name, @category2id, @category2name, @category3id, @category3name,
@number,@spec,@piece,@code,@price, @intro,
@sid,@appuid,@appuname,@uid ,@currency,@requiredate,@supplyprocode,@useitdept

)
";
        // price is bound as a float and requiredate as a string, so SQL Server does the date
        // conversion.
        SqlParameter[] paras = new SqlParameter[]{new SqlParameter("@category1id",cat1id),
        new SqlParameter("@category1name",cat1name),new SqlParameter("@category2id",cat2id),
        new SqlParameter("@category2name",cat2name),new SqlParameter("@category3id",cat3id),
        new SqlParameter("@category3name",cat3name),new SqlParameter("@number",number),
        new SqlParameter("@spec",spec),new SqlParameter("@piece",piece),new SqlParameter("@code",code),
        new SqlParameter("@price",price),new SqlParameter("@intro",intro),new SqlParameter("@sid",sid),
        new SqlParameter("@appuid",appuid),new SqlParameter("@appuname",appuname),new SqlParameter("@uid",uid),
            new SqlParameter("@currency",currency),new SqlParameter("@requiredate",requiredate)
            ,new SqlParameter("@supplyprocode",supplyprocode),new SqlParameter("@useitdept",useitdept)
    };
        DBHelper.Instance.ExeNonquery(sql, paras);


    }


    /// <summary>
    /// 增加详细
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="sid"></param>
    public static void AddSessionDetail(DataTable dt, int sid)
    {

        // A null table inserts nothing. Each row is a separate insert, so if a row throws while
        // parsing, the rows before it are already written.
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // The sid argument replaces any sid stored in the row. A missing column makes the
                // row indexer throw, and an empty or non-numeric id, number or price cell makes
                // Parse throw.
                AddSessionDetail(int.Parse(dr["category1id"].ToString()), dr["category1name"].ToString(),
                    int.Parse(dr["category2id"].ToString()), dr["category2name"].ToString(),
                    int.Parse(dr["category3id"].ToString()), dr["category3name"].ToString(),
                    int.Parse(dr["number"].ToString()), dr["spec"].ToString(), dr["piece"].ToString(),
                    dr["code"].ToString(), float.Parse(dr["price"].ToString()), dr["intro"].ToString(),
                    sid, int.Parse(dr["appuid"].ToString()), dr["appuname"].ToString(), int.Parse(dr["uid"].ToString()),
                    dr["currency"].ToString(), dr["requiredate"].ToString(), dr["supplyprocode"].ToString(),
                    dr["useitdept"].ToString());
            }
        }
    }





    /// <summary>
    /// 审批进度
    /// </summary>
    /// <param name="types"></param>
    /// <returns></returns>
    public static DataSet GetProcessList(int types)
    {
        string sql = "";
        // A types value of 9 means no filter. Any other value is matched against isgenorder; for
        // example, types=0 lists only rows with isgenorder=0.
        if (types == 9)
        {

            // dbo.GetSessionDetail(id) runs for each header row and fills the product column.
            sql = " select process,id,isgenorder, appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product "+
   "   from purchase_session_lists order by id desc";
        }
        else
        {

            sql = "  select  process, id, isgenorder, appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product "+ 
" from purchase_session_lists where isgenorder=" + types + " order by id desc";
        
        
        }
        
        return DBHelper.Instance.ExeDataSet(sql);

    }



    #endregion region







    #region 非tnet

    /// <summary>
    /// 获取申购单
    /// </summary>
    /// <returns></returns>
    public static DataSet GetSessionList(int uid)
    {

        string sql = "";

        // A uid of 0 lists every requisition. Any other value lists only the rows whose uid
        // matches.
        if (uid == 0) 
        {

            sql = " select process,id,appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product "+
  "   from purchase_session_lists order by id desc";
        }
        else
        {
        
         sql = "  select  process, id,appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product "+ 
" from purchase_session_lists where uid=" + uid + " order by id desc";
        }

        return DBHelper.Instance.ExeDataSet(sql);


    }

    /// <summary>
    /// 取消申请
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="status"></param>
    public static void CancelSession(int sid, ApplyingStatus status)
    {
        // Only process is set to 2; the status argument is not used. GetAuditStatus and GetFhStatus
        // show process 2 as cancelled.
        string sql = " update purchase_session_lists set process=2 where id="+sid;
        DBHelper.Instance.ExeNonquery(sql);
    



    }







    /// <summary>
    /// 审批 需要Admin审批的待审批列表
    /// </summary>
    /// <returns></returns>
    public static DataSet GetAuditSessionList(int uid, AuditStatus auditstatus)
    {
       
        string sql = "";
        if (uid == 0)
        {
            // Pending is fixed as auditstatus=0 in the SQL text in both branches. A uid of 0 means
            // every user.
            sql = " select * from purchase_session_lists where  auditstatus=0  order by id desc ";
        }
        else
        {
            sql = " select * from purchase_session_lists where  auditstatus=0 and uid="+uid +"  order by id desc ";
        
        }


      



        return DBHelper.Instance.ExeDataSet(sql);
    }

    /// <summary>
    /// 更新审核状态
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="audituid"></param>
    /// <param name="auditusername"></param>
    /// <param name="auditstatus"></param>
    public static void UpdateAuditStatus(int sid, int audituid, string auditusername,AuditStatus auditstatus)
    {
        // The numeric status, audituid and sid are written into the SQL text and auditdate comes
        // from the server clock. Only the user name is a parameter, and a null name is stored as
        // an empty string.
        string sql = " update purchase_session_lists set auditstatus="
            +EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus)+", audituid="+audituid
            +", auditusername=@auditusername , auditdate=getdate()  where id="+sid
            ;

        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@auditusername",auditusername ?? "")
        };

        DBHelper.Instance.ExeNonquery(sql, paras);
        
    }
    #endregion



    #region 出入库

    /// <summary>
    /// 显示全部的入库物品
    /// </summary>
    /// <param name="auditstatus"></param>
    /// <param name="applystatus"></param>
    /// <returns></returns>
    public static DataSet GetAllStoreOut()
    {
        // This lists every detail row with no filter. The left join keeps detail rows whose header
        // is missing, with the header columns null.
        string sql = "\r\n\r\nselect purchase_sessiondetails.*, \r\nauditstatus,process,\r\nappdept,types,useritname,appusername,isthesame,useritdept"+
        "\r\nfrom purchase_sessiondetails left   join purchase_session_lists on\r\npurchase_sessiondetails.sid=purchase_session_lists.id\r\n\r\n";
        return DBHelper.Instance.ExeDataSet(sql);
    }
    /// <summary>
    /// 显示全部的入库物品
    /// </summary>
    /// <param name="auditstatus"></param>
    /// <param name="applystatus"></param>
    /// <returns></returns>
    public static DataSet ProductAllGetOut(AuditStatus auditstatus, ApplyingStatus applystatus)
    {
        // The WHERE tests header columns, so detail rows with no header fail the equality tests
        // and drop out even though the join is a left join.
        string sql = "\r\n\r\nselect purchase_sessiondetails.*, \r\nauditstatus,process,\r\nappdept,types\r\nfrom purchase_sessiondetails left   join purchase_session_lists on\r\npurchase_sessiondetails.sid=purchase_session_lists.id \r\nwhere auditstatus=@auditstatus and process=@process\r\n";
        // Both enums are sent as their numeric values from EnumHelper.
        SqlParameter[] parms = { new SqlParameter("@auditstatus", EnumHelper.GetNumberByEnum(auditstatus)), new SqlParameter("@process", EnumHelper.GetNumberByEnum(applystatus)) };
        return DBHelper.Instance.ExeDataSet(sql, parms);
    }

    #endregion


    #region 入库




    /// <summary>
    /// 增加入库详细
    /// </summary>
    /// <param name="catname"></param>
    /// <param name="productname"></param>
    /// <param name="number"></param>
    /// <param name="spec"></param>
    /// <param name="piece"></param>
    /// <param name="intro"></param>
    /// <param name="sid"></param>
    public static void AddStoreinDetail(int catid,string catname, int productid,string productname,
            int number, string spec,string piece,string intro,
        int sid, int appuid, string appuname,float totalprice)
    {

        // createdate is stamped with the server's getdate(), not supplied by the caller.
        string sql = @"

insert into purchase_storeindetails(catid,catname,productid,productname,number,spec,piece,intro,sid,appuid,appuname,totalprice,createdate)
values(@catid,@catname,@productid,@productname,@number,@spec,@piece,@intro,@sid,@appuid,@appuname,@totalprice,getdate())
";
        SqlParameter[] paras = new SqlParameter[]{

        new SqlParameter("@catid",catid),new SqlParameter("@catname",catname),
        new SqlParameter("@productid",productid),
        new SqlParameter("@productname",productname),new SqlParameter("@number",number),
        new SqlParameter("@spec",spec),new SqlParameter("@piece",piece),new SqlParameter("@intro",intro),
        new SqlParameter("@sid",sid),new SqlParameter("@appuid",appuid),new SqlParameter("@appuname",appuname),
             new SqlParameter("@totalprice",totalprice)
        
        
        };
        DBHelper.Instance.ExeNonquery(sql, paras);
    }

    /// <summary>
    /// Each row is copied into locals and passed to the single-row overload with the given sid. A
    /// null table does nothing.
    /// </summary>
    public static void AddStoreinDetail(DataTable dt, int sid)
    {
        int catid = 0;
        string catname = "";
        int productid = 0;
        string productname = "";
        string piece = "";
        string spec = "";
        int number = 0;
        string intro = "";
        float price = 0;
        float totalprice = 0;


        // This starting value is overwritten for every row before it is used.
        int appuid = -1;
        string appuname = "";

        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {

                catid = int.Parse(dr["catid"].ToString());
                catname = dr["catname"].ToString();
                productid = int.Parse(dr["productid"].ToString());
                productname = dr["productname"].ToString();
                piece = dr["piece"].ToString();
                spec = dr["spec"].ToString();
                number = int.Parse(dr["number"].ToString());
                intro = dr["intro"].ToString();
                price = float.Parse(dr["price"].ToString());
                // The stored total is quantity times unit price in float. For example, number 3
                // and price 12.5 give 37.5.
                totalprice = number * price;
                appuid = int.Parse(dr["appuid"].ToString());
                appuname = dr["appuname"].ToString();
                AddStoreinDetail(catid, catname, productid, productname, number,
                    spec, piece, intro, sid,appuid, appuname,totalprice);
            }
        }
    }


    /// <summary>
    /// 依据sid获取仓储详细
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    public static DataSet GetStoreinDetailBysid(int sid)
    {

        // Returns every stock-in row recorded against the given sid.
        string sql = " select * from purchase_storeindetails where sid=" + sid;
        return DBHelper.Instance.ExeDataSet(sql);


    }
    /// <summary>
    /// 获取物品库的入库情况--全部
    /// </summary>
    /// <returns></returns>
    public static DataSet GetStoreinDetailBycatid(int categoryid)
    {

        string sql = " select * from purchase_storeindetails where catid=" + categoryid;
        return DBHelper.Instance.ExeDataSet(sql);
    }




    /// <summary>
    /// 获取物品库的入库情况--时间段
    /// </summary>
    /// <param name="categoryid"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public static DataSet GetStoreinDetailBycatid(int categoryid,string start,string end)
    {

        // Both ends of the range are inclusive. If end is a bare date such as a day with no time,
        // rows created later that same day have a later createdate and are left out.
        string sql = " select * from purchase_storeindetails where catid=" + categoryid+" and (createdate>=@start"
            +" and createdate<=@end)";
        // null becomes an empty string, which SQL Server turns into the 1900-01-01 datetime. A
        // null end therefore matches no rows.
        SqlParameter[] paras = new SqlParameter[]{
        new SqlParameter("@start",start ?? ""),
        new SqlParameter("@end",end ?? "")
        };
        return DBHelper.Instance.ExeDataSet(sql, paras);
    }




    #endregion

    #region 出库

    /// <summary>
    /// 获取物品库的出库情况
    /// </summary>
    /// <returns></returns>
    public static DataSet GetStoreOutDetailBysid(int sid)
    {

        // Stock-out detail is read from the requisition line items, not from a separate table.
        string sql = " select * from purchase_sessiondetails where sid=" + sid;
        return DBHelper.Instance.ExeDataSet(sql);

    }


    #endregion 
    #endregion
}
