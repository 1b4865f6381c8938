/*
 * Data access for the purchasing module: each static method builds one SQL text, either with named
 * SqlParameter values or by joining integer ids into the text, and runs it through
 * DBHelper.Instance with ExeDataSet, ExeNonquery or ExeScalar. A purchase request is a header row
 * in purchase_session_lists. The id that AddSessionList returns must be passed as sid to the
 * detail methods, which write purchase_sessiondetails and purchase_storeindetails.
 * AddSessionDetail(DataTable) also lowers currentInStore on purchase_categories. The read methods
 * filter or join these tables by sid, catid, uid or status.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using purchase.Code.LinqDb;

namespace Purchase.BLL
{
    public class ProductHelper
    {
        /// <summary>
        /// Returns a DataSet with two tables from one batch. Tables[0] holds the header row with
        /// this id and Tables[1] its detail rows matched on sid, so callers depend on the order of
        /// the two statements.
        /// </summary>
        public static DataSet GetSessionListById(int id)
        {
            string sql = " select * from purchase_session_lists where id=" + id + "; ";
            sql += " select * from purchase_sessiondetails where sid=" + id;
            return DBHelper.Instance.ExeDataSet(sql);

        }
        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="catid"></param>
        /// <param name="productname"></param>
        /// <param name="code"></param>
        /// <param name="piece"></param>
        /// <param name="price"></param>
        /// <param name="orderid"></param>
        public static void AddProducts(int catid, string productname, string code, string piece, string price,int orderid,string spec,int storein,string note)
        {
            // SqlClient binds these by name, so their order here does not have to follow the
            // column list. piece and price are sent as strings, and the database converts them to
            // the column types.
            SqlParameter[] parms = {
                                  new SqlParameter("@catid",catid ),
                                  new SqlParameter("@productname",productname ),
                                  new SqlParameter("@code",code ),
                                  new SqlParameter("@piece",piece ),
                                    new SqlParameter("@price",price ),
                                    new SqlParameter("@orderid",orderid ),
                                    new SqlParameter("@spec",spec ),
                                 new SqlParameter("@storein",storein ),
                                  new SqlParameter("@note",note )
                                 
                              };
            string sql = " insert into purchase_products(catid,productname, code,piece,price,orderid,spec,storein,note)"
                       + "values(@catid,@productname,@code, @piece,@price,@orderid,@spec,@storein,@note) ";
            // Helper.Refresh runs only after ExeNonquery returns; if the insert throws, the
            // refresh for the "products_" prefix is skipped.
            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Refresh("products_");
        }

        /// <summary>
        /// The parameter order differs from AddProducts: note comes before storein, and id is last.
        /// A caller that copies the AddProducts argument order puts values in the wrong columns.
        /// </summary>
        public static void UpdateProducts(int catid, string productname, string code, string piece, string price,int orderid,string spec,string note,int storein,int id)
        {
            SqlParameter[] parms = {
                                  new SqlParameter("@catid",catid ),
                                  new SqlParameter("@productname",productname ),
                                  new SqlParameter("@code",code ),
                                  new SqlParameter("@piece",piece ),
                                   new SqlParameter("@price",price ),
                                     new SqlParameter("@orderid",orderid ),
                                           new SqlParameter("@spec",spec ),
                                             new SqlParameter("@storein",storein ),
                                               new SqlParameter("@note",note ),
                                   new SqlParameter("@id",id ),
                                 
                                 
                              };
            // Overwrites every editable column of the row with this id. An id that matches no row
            // updates nothing in SQL Server and raises no error there.
            string sql = " update purchase_products set catid=@catid,productname=@productname, code=@code,\r\n"
                       + "piece=@piece,price=@price, orderid=@orderid ,spec=@spec,storein=@storein, note=@note where id=@id  ";
            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Refresh("products_");
        }

        public static DataTable GetProductById(int id)
        {

            // The inner join drops a product whose catid has no category row, so the table then
            // has zero rows. The category's orderid is renamed catorderid so it does not clash
            // with the product's own orderid from purchase_products.*.
            string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products "
                       + "inner join  purchase_categories on purchase_products.catid=purchase_categories.id "
                       + "where purchase_products.id=" + id;
            return DBHelper.Instance.ExeDataSet(sql).Tables[0];
        }
        public static DataTable GetProducts()
        {

            // Same columns and join as GetProductById, for all products, with the highest id
            // first.
            string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products "
                       + "inner join  purchase_categories on purchase_products.catid=purchase_categories.id "
                      + " order by id desc ";

            return DBHelper.Instance.ExeDataSet(sql).Tables[0];
        }


        /// <summary>
        /// 通过分类获得
        /// </summary>
        /// <param name="catid"></param>
        /// <returns></returns>
        public static DataTable GetProductsByCatid(int catid)
        {

            // Filtering on purchase_categories.id gives the same rows as filtering on the
            // product's catid, because the join makes the two equal.
            string sql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products "
                       + "inner join  purchase_categories on purchase_products.catid=purchase_categories.id "
                       + " where purchase_categories.id=" + catid + " order by id desc ";
            return DBHelper.Instance.ExeDataSet(sql).Tables[0];
        }



        /// <summary>
        /// Inserts a request header and returns its new id. The batch ends with select
        /// scope_identity(), so ExeScalar receives the identity created by this insert in this
        /// scope.
        /// </summary>
        public static int AddSessionList(int appuid, string appusername, string appdept, string apptel, string appemail, string useritname, string useritemail, string useritdept, int isthesame, string reason, int uid, string types,float totalnum,double price)
        {
            string sql = @"
insert into purchase_session_lists (appusername,appdept,apptel,appemail,useritname,useritemail,useritdept,reason,uid,types,isthesame,appuid,totalnum,totalprice,ponum)
values(@appusername,@appdept,@apptel,@appemail,@useritname,@useritemail,@useritdept,@reason,@uid,@types,@isthesame,@appuid,@totalnum,@price,@ponum)
select  scope_identity();

";
// The PO number is "PO-", then the web server's local date as yyyyMMdd, a hyphen and the time as
// HHmmss. It has one-second resolution, so two requests saved in the same second get the same
// text.
string potext = "PO-"+DateTime.Now.ToString("yyyyMMdd-HHmmss");
            SqlParameter[] parms = {
                                  new SqlParameter("@appusername", appusername),
                                  new SqlParameter("@appdept",appdept ),
                                  new SqlParameter("@apptel",apptel ),
                                  new SqlParameter("@appemail",appemail ),
                                  new SqlParameter("@useritname",useritname ),
                                new SqlParameter("@useritemail",useritemail ),
                                new SqlParameter("@useritdept",useritdept ),
                                new SqlParameter("@reason",reason ),
                                new SqlParameter("@uid",uid ),
                                  new SqlParameter("@types",types ),
                                 new SqlParameter("@isthesame",isthesame ),
                                 new SqlParameter("@appuid",appuid ),
                                 new SqlParameter("@totalnum",totalnum),
                                 new SqlParameter("@price",price),
                                 new SqlParameter("@ponum",potext)
                              };
            // scope_identity() returns a numeric value; its text, for example "42", parses to 42.
            // A null from ExeScalar becomes -1, so callers must check for -1 before using the
            // result as sid.
            object sid = DBHelper.Instance.ExeScalar(sql, parms);
            if (sid == null) return -1;
            else return int.Parse(sid.ToString());
        }

        /// <summary>
        /// 采购申请使用1
        /// </summary>
        /// <param name="appusername"></param>
        /// <param name="appdept"></param>
        /// <param name="apptel"></param>
        /// <param name="appemail"></param>
        /// <param name="itusername"></param>
        /// <param name="itemail"></param>
        /// <param name="itdept"></param>
        /// <param name="isthesame"></param>
        /// <param name="reason"></param>
        /// <param name="appstatus"></param>
        /// <param name="types"></param>
        /// <param name="auditstatus"></param>
        /// <param name="sid"></param>
        public static void UpdateSessionList1(string appusername, string appdept, string apptel, string appemail, string useritname, string useritemail, string useritdept, int isthesame, string reason, ApplyingStatus appstatus, string types, AuditStatus auditstatus, int sid)
        {
        }
        /// <summary>
        /// 删除申请明细
        /// </summary>
        /// <param name="sid"></param>
        public static void DeleteSessionDetail(int sid)
        {
            // Removes every detail row of the request. Category stock counts are not touched here.
            DBHelper.Instance.ExeNonquery(" delete from purchase_sessiondetails where sid=" + sid);
        }
        /// <summary>
        /// 添加申请明细
        /// </summary>
        /// <param name="catid"></param>
        /// <param name="catname"></param>
        /// <param name="productid"></param>
        /// <param name="productname"></param>
        /// <param name="number"></param>
        /// <param name="spec"></param>
        /// <param name="piece"></param>
        /// <param name="sid"></param>
        public static void AddSessionDetail(int cat1id, string cat1name, int cat2id, string cat2name, int cat3id, string cat3name, float number, string spec, string piece,string code,float price, string intro, int sid, int appuid, string appuname, int uid)
        {
            // Inserts one detail row and copies the names of all three category levels next to
            // their ids. This overload does not change stock; only the DataTable overload does.
            string sql = @"

insert into purchase_sessiondetails( 
category1id, category1name, category2id, category2name, category3id, category3name,
number,spec,piece,code,price,intro,
sid,appuid,appuname,uid
)
values(
 
@category1id, @category1name, @category2id, @category2name, @category3id, @category3name,
@number,@spec,@piece,@code,@price, @intro,
@sid,@appuid,@appuname,@uid

)
";
            SqlParameter[] parms = {
                                  new SqlParameter("@category1id",cat1id),
                                    new SqlParameter("@category1name",cat1name),
                                   new SqlParameter("@category2id",cat2id),
                                    new SqlParameter("@category2name",cat2name),
                                   new SqlParameter("@category3id",cat3id),
                                    new SqlParameter("@category3name",cat3name),
                                  new SqlParameter("@number",number),
                                  new SqlParameter("@spec",spec),
                                 new SqlParameter("@piece",piece),
                                 new SqlParameter("@code",code),
                                 new SqlParameter("@price",price),
                                 new SqlParameter("@intro",intro),
                                 new SqlParameter("@sid",sid),
                                 new SqlParameter("@appuid",appuid),
                                 new SqlParameter("@appuname",appuname),
                                  new SqlParameter("@uid",uid)
                              };
            DBHelper.Instance.ExeNonquery(sql,parms);
            
        }
        /// <summary>
        /// Datatable 添加申请明细
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sid"></param>
        public static void AddSessionDetail(DataTable dt, int sid)
        {
            // A null table does nothing. An empty table runs no inserts, and because stockSql
            // stays empty it runs no update either.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each column is read by name and parsed from its text. A missing column
                    // throws ArgumentException and a non-numeric id, number or price throws
                    // FormatException. Rows are inserted one call at a time, so rows inserted
                    // before a failure stay in the database.
                    AddSessionDetail(int.Parse(dr["category1id"].ToString()),dr["category1name"].ToString(),int.Parse(dr["category2id"].ToString()),dr["category2name"].ToString(),int.Parse(dr["category3id"].ToString()),dr["category3name"].ToString(),float.Parse(dr["number"].ToString()),dr["spec"].ToString(),dr["piece"].ToString(),dr["code"].ToString(),float.Parse(dr["price"].ToString()), dr["intro"].ToString(), sid,int.Parse(dr["appuid"].ToString()),dr["appuname"].ToString(),int.Parse(dr["uid"].ToString()));
                      
                }
                // The stock update is built only after every insert has succeeded, so a failing
                // row leaves all stock counts unchanged.
                string stockSql = "";
               foreach (DataRow dr in dt.Rows)
                    {
                        // Each row adds one statement that subtracts its number from
                        // currentInStore of its category3id. For example, two rows for category 7
                        // with numbers 2 and 3 give two statements, which lower that count by 5 in
                        // total. The values are taken as the row's text form.
                        stockSql += " update purchase_categories set currentInStore=currentInStore-" + dr["number"] + " where id=" + dr["category3id"] + "; ";
                    }
                    // All the decrements go in one ExeNonquery batch, and the batch is sent only
                    // when at least one row was present.
                    if (stockSql != "")
                    {
                        DBHelper.Instance.ExeNonquery(stockSql);
                    }
            }
        }

        /// <summary>
        /// 获得流程列表
        /// </summary>
        /// <param name="types">类型</param>
        /// <returns></returns>
        public static DataSet GetProcessList(int types)
        {
            // A types value of 9 returns every request whatever its isgenorder value. Any other
            // value returns only the requests whose isgenorder equals it. In both cases the
            // product column comes from the database function dbo.GetSessionDetail, and the
            // highest id is listed first.
            string sql = "";
            if (types == 9)
            {
                sql = " select process,id,isgenorder, appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists order by id desc";
            }
            else
            {
                sql = "  select  process, id, isgenorder, appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product  from purchase_session_lists where isgenorder=" + types+" order by id desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }
        public static DataSet GetSessionList(int uid)
        {
            string sql = "";
            // A uid of 0 returns all requests; any other uid returns only the requests stored with
            // that uid. Unlike GetProcessList, the isgenorder column is not selected.
            if (uid == 0)
            {
                sql = " select process,id,appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists order by id desc";
            }
            else
            {
                sql = "  select  process, id,appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product  from purchase_session_lists where uid=" + uid + " order by id desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }
        public static DataSet GetAllStoreOut( )
        {

            // The left join keeps detail rows whose sid has no header row; the header columns of
            // those rows come back null. There is no filter, so every detail row is returned.
            string sql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types,useritname,appusername,isthesame,useritdept
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id

";
            return DBHelper.Instance.ExeDataSet(sql);
        }
        /// <summary>
        /// 获得产品出库一览
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static DataSet ProductAllGetOut(AuditStatus auditstatus, ApplyingStatus applystatus)
        {


            // The WHERE clause tests header columns. A detail row without a header has nulls there
            // and never matches, so in practice this left join returns only matched rows.
            string sql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id 
where auditstatus=@auditstatus and process=@process
";
            // The enums are turned into the stored numbers by EnumHelper.GetNumberByEnum before
            // binding, so the comparison is number against number.
            SqlParameter[] parms = {
                                  new SqlParameter("@auditstatus", EnumHelper.GetNumberByEnum(auditstatus)),
                                  new SqlParameter("@process", EnumHelper.GetNumberByEnum(applystatus))
                              };
            return DBHelper.Instance.ExeDataSet(sql, parms);
        }

        /// <summary>
        /// 插入采购入库单
        /// </summary>
        /// <param name="catid"></param>
        /// <param name="catname"></param>
        /// <param name="productid"></param>
        /// <param name="productname"></param>
        /// <param name="number"></param>
        /// <param name="spec"></param>
        /// <param name="piece"></param>
        /// <param name="intro"></param>
        /// <param name="sid"></param>
        /// <param name="appuid"></param>
        /// <param name="appuname"></param>
        public static void AddStoreinDetail(int catid, string catname, int productid, string productname, int number, string spec, string piece, string intro, int sid, int appuid, string appuname,float totalprice)
        {
            // createdate is taken from the database server clock by getdate(), not from the web
            // server. The date-range overload of GetStoreinDetailBycatid filters on this column.
            string sql = @"

insert into purchase_storeindetails(catid,catname,productid,productname,number,spec,piece,intro,sid,appuid,appuname,totalprice,createdate)
values(@catid,@catname,@productid,@productname,@number,@spec,@piece,@intro,@sid,@appuid,@appuname,@totalprice,getdate())
";
           SqlParameter[] parms = {
                                  new SqlParameter("@catid",catid),
                                    new SqlParameter("@catname",catname),
                                   new SqlParameter("@productid",productid),
                                    new SqlParameter("@productname",productname),
                                 
                                  new SqlParameter("@number",number),
                                  new SqlParameter("@spec",spec),
                                 new SqlParameter("@piece",piece),
                                 new SqlParameter("@intro",intro),
                                 new SqlParameter("@sid",sid),
                                 new SqlParameter("@appuid",appuid),
                                 new SqlParameter("@appuname",appuname),
                                   new SqlParameter("@totalprice",totalprice)
                              };
           DBHelper.Instance.ExeNonquery(sql, parms);

        }
        /// <summary>
        /// 插入采购入库明细
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sid"></param>
        public static void AddStoreinDetail(DataTable dt, int sid)
        {
            // These locals are overwritten for every row; the starting values are never written
            // unless the table is empty, and then nothing is inserted.
            int catid = 0;
            string catname = "";
            int productid =0;
            string productname = "";
            string piece = "";
            string spec = "";
            int  number = 0;
            string intro="";
            float price = 0.0f;
            float  totalprice =0.0f;
              int appuid =-1;
              string appuname = "";
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    catid = int.Parse(dr["catid"].ToString());
                    catname = dr["catname"].ToString();
                    productid   = int.Parse(dr["productid"].ToString());
                    productname = dr["productname"].ToString();
                    piece = dr["piece"].ToString();
                    spec = dr["spec"].ToString();
                    // number is parsed as an int here, while AddSessionDetail parses it as a
                    // float. A text such as "2.5" therefore throws FormatException in this method.
                    number = int.Parse(dr["number"].ToString());
                    intro = dr["intro"].ToString();
                    price = float.Parse(dr["price"].ToString());
                    // The line total is computed here, not read from the table. For example,
                    // number 3 and price 12.5 give 37.5.
                    totalprice = number * price;
                    appuid = int.Parse(dr["appuid"].ToString());
                    appuname = dr["appuname"].ToString();
                    AddStoreinDetail(catid,catname,productid,productname,number,spec,piece,intro,sid,appuid,appuname,totalprice);
                }

            }
        }
        /// <summary>
        /// 获得某个申请的入库条目
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static DataSet GetStoreinDetailBysid(int sid)
        {
            // Returns every store-in row written by AddStoreinDetail for one request.
            string sql = " select * from purchase_storeindetails where sid=" + sid;
            return DBHelper.Instance.ExeDataSet(sql);
        }

        public static DataSet GetStoreinDetailBycatid(int categoryid)
        {
            // Returns store-in rows by category with no date limit.
            string sql = " select * from purchase_storeindetails where catid=" + categoryid;
            return DBHelper.Instance.ExeDataSet(sql);
        }
        public static DataSet GetStoreinDetailBycatid(int categoryid,string start,string end)
        {
            // Both bounds are inclusive. Single quotes are doubled so each value stays inside its
            // quoted literal. An end value given as a bare date converts to midnight in SQL
            // Server, so rows later on that day fall outside the range.
            string sql =   " select * from purchase_storeindetails where catid=" + categoryid + " and (createdate>='"+(start ?? "").Replace("'", "''") +"' and createdate<='"+(end ?? "").Replace("'", "''")+"')";
            return DBHelper.Instance.ExeDataSet(sql);
        }
        /// <summary>
        /// 获得某个申请的出库条目
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static DataSet GetStoreOutDetailBysid(int sid)
        {
            // Store-out entries are the request's purchase_sessiondetails rows, the same table
            // that AddSessionDetail writes.
            string sql = " select * from purchase_sessiondetails where sid=" + sid; return DBHelper.Instance.ExeDataSet(sql);
        }

      
    }


}
