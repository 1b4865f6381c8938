using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Eldavan.Helpers;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

public class ORMHelper
{
    private static string AddParam(List<SqlParameter> sps, string value)
    {
        string name = "@p" + sps.Count.ToString();
        sps.Add(new SqlParameter(name, value ?? ""));
        return name;
    }

    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="pnl">容器ID</param>
    /// <param name="dbName">数据库名称</param>
    /// <param name="excludeID">不包含主键名称</param>
    /// <returns></returns>
    public static Object Add(Panel pnl, string dbName,string excludeID)
    {
        int uid = UserHelper.GetUserId;
        string uname = UserHelper.GetUserName;
        // The list is turned into ";a;b;" so that Contains(";" + id + ";") only matches whole IDs.
        // For example, "name" will not match inside ";username;". excludeID must not be null.
        excludeID= excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";")){
            excludeID = ";" + excludeID; 
        }

        if (!excludeID.EndsWith(";")){
            excludeID = excludeID +";" ;
        }

        List<SqlParameter> sps = new List<SqlParameter>();
        string insSql = " insert into  " + dbName + " (createdate,opdate, ";

        //拼接插入字段
        string ctrlID = "";
        // Only direct children of the panel are read. Each control's ClientID, minus its type
        // prefix, is used as the column name. For example, "dt_buydate" gives "buydate" and
        // "ddl_dept" gives "dept", so IDs must match real column names.
        foreach (Control cn in pnl.Controls)
        {
            ctrlID = cn.ClientID;
            if ((cn as System.Web.UI.WebControls.TextBox) != null)
            {
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    if (ctrlID.StartsWith("dt_"))
                    {
                        insSql = insSql + ctrlID.Substring(3) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
            if ((cn as System.Web.UI.WebControls.DropDownList) != null)
            {
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    if (ctrlID.StartsWith("ddl_"))
                    {
                        insSql = insSql + ctrlID.Substring(4) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
            if ((cn as System.Web.UI.WebControls.RadioButtonList) != null)
            {
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    if (ctrlID.StartsWith("rbl_"))
                    {
                        insSql = insSql + ctrlID.Substring(4) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
        }
        // The fixed "opname,opuid" tail comes after the last control column, so every column
        // appended above ends with a comma.
        insSql = insSql + " opname,opuid)  values( getdate(), getdate(), ";

        //拼接插入值
        foreach (Control cn in pnl.Controls)
        {
            ctrlID = cn.ClientID;
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    if (ctrlID.StartsWith("dt_"))
                    {
                        if (tb.Text == "")
                        {
                            // An empty date is stored as 1900-1-1, which Restore turns back into
                            // an empty box.
                            insSql = insSql + "'1900-1-1', ";
                        }
                        else
                        {
                            insSql = insSql + AddParam(sps, tb.Text) + " ,";
                        }

                    }
                    else
                    {
                        // Line breaks are stored as "<br>"; Restore reverses this when filling the
                        // box.
                        insSql = insSql + AddParam(sps, tb.Text.Replace("\r\n", "<br>")) + " ,";
                    }
                }
            }
            if ((cn as DropDownList) != null)
            {
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    // SelectedItem is dereferenced, so every included list must have an item to
                    // select.
                    insSql = insSql + AddParam(sps, (cn as DropDownList).SelectedItem.Value) + " ,";
                }
            }
            if ((cn as RadioButtonList) != null)
            {
                if (!(excludeID.Contains(";" + ctrlID + ";")))
                {
                    insSql = insSql + AddParam(sps, (cn as RadioButtonList).SelectedItem.Value) + " ,";
                }
            }
        }
        // scope_identity returns a numeric value, so the object returned is a decimal and not an
        // int. The user name is passed as a parameter, while the user id is an int written into
        // the text.
        insSql = insSql + " " + AddParam(sps, uname) + "," + uid.ToString() + " ) ;   select scope_identity();";

        Object rs = DBHelper.Instance.ExeScalar(insSql, sps.ToArray());

        // Only text boxes are cleared after saving; list selections keep their values.
        foreach (Control cn in pnl.Controls)
        {
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                tb.Text = "";
            }
        }

        return rs;
    }


    /// <summary>
    /// 从数据库还原页面数据
    /// </summary>
    /// <param name="pnl"></param>
    /// <param name="id"></param>
    /// <param name="dbname"></param>
    /// <param name="excludeID"></param>
    public static void Restore(Panel pnl, int id, string dbname, string excludeID)
    {
        excludeID = excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";"))
        {
            excludeID = ";" + excludeID;
        }

        if (!excludeID.EndsWith(";"))
        {
            excludeID = excludeID + ";";
        }


        string db_field = "";
        string db_select = " select * from " + dbname + " where id=" + id.ToString();

        // If no row has this id, the controls are left unchanged.
        DataSet ds = DBHelper.Instance.ExeDataSet(db_select);
        if (ds.Tables[0].Rows.Count > 0)
        {
            string ctrlID = "";
            DataRow dr = ds.Tables[0].Rows[0];
            foreach (Control cn in pnl.Controls)
            {
                // db_field is reset from the ClientID for every control, so a prefix stripped for
                // one control does not carry over to the next.
                ctrlID = db_field = cn.ClientID;
                if ((cn as TextBox) != null)
                {
                    if (!(excludeID.Contains(";" + ctrlID + ";")))
                    {
                        TextBox tb = cn as TextBox;
                        if (db_field.StartsWith("dt_"))
                        {
                            db_field = db_field.Substring(3);
                            // A null or unparsable date throws here and is ignored, so the box
                            // keeps whatever text it already had.
                            try
                            {
                                //如果为空，会出现异常
                                tb.Text = DateTime.Parse(dr[db_field].ToString()).ToString("yyyy-MM-dd");                                
                            }
                            catch
                            {
                                
                            }

                            // The 1900-1-1 stored for an empty date comes back formatted as
                            // 1900-01-01 and is shown as an empty box.
                            if (tb.Text == "1900-01-01")
                            {
                                tb.Text = "";
                            }
                            
                        }
                        else
                        {
                            // Outside the date branch nothing is caught, so a column missing from
                            // the row throws here.
                            tb.Text = dr[db_field].ToString().Replace("<br>", "\r\n");
                        }
                        
                    }

                }
                if ((cn as DropDownList) != null)
                {
                    if (!(excludeID.Contains(";" + ctrlID + ";")))
                    {
                        if (db_field.StartsWith("ddl_"))
                        {
                            db_field = db_field.Substring(4);
                        }
                        DropDownList tb = cn as DropDownList;
                        try
                        {
                            // FindByValue returns null when no item has the stored value. The
                            // resulting exception is swallowed and the current selection stays.
                            tb.Items.FindByValue(dr[db_field].ToString()).Selected = true;
                        }
                        catch
                        {
                            
                        }
                    }
                }
                if ((cn as RadioButtonList) != null)
                {
                    if (!(excludeID.Contains(";" + ctrlID + ";")))
                    {
                        if (db_field.StartsWith("rbl_"))
                        {
                            db_field = db_field.Substring(4);
                        }
                        RadioButtonList tb = cn as RadioButtonList;
                        try
                        {
                            tb.Items.FindByValue(dr[db_field].ToString()).Selected = true;
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }
    }

    public static int Edit(Panel pnl, int id, string dbName,string excludeID)
    {
        int uid = UserHelper.GetUserId;
        string uname = UserHelper.GetUserName;
        excludeID = excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";"))
        {
            excludeID = ";" + excludeID;
        }

        if (!excludeID.EndsWith(";"))
        {
            excludeID = excludeID + ";";
        }

        //拼接更新语句
        List<SqlParameter> sps = new List<SqlParameter>();
        // opname always takes @p0 here, because it is the first parameter added.
        string ups = " update  " + dbName + "  set opuid=" + uid.ToString() + ", opname=" + AddParam(sps, uname) + ", ";

        //合并字段和值，生成更新语句
        string db_field = "";
        foreach (Control cn in pnl.Controls)
        {
            db_field = cn.ClientID;
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                if (!excludeID.Contains(";" + db_field + ";"))
                {

                    if (db_field.StartsWith("dt_"))
                    {
                        //可空的日期字段，去掉 dt_ 前缀

                        db_field = db_field.Substring(3);

                        if (string.IsNullOrEmpty(tb.Text))
                        {
                            ups = ups + "   " + db_field + "= '1900-1-1', ";
                        }
                        else
                        {
                            ups = ups + "   " + db_field + "= " + AddParam(sps, tb.Text) + ", ";
                        }

                    }
                    else
                    {
                        // Line breaks become "<br>" and single quotes are removed from the saved
                        // text.
                        ups = ups + "   " + db_field + "= " + AddParam(sps, tb.Text.Replace("\r\n", "<br>").Replace("'","")) + " ,";
                    }

                }

            }
            if ((cn as DropDownList) != null)
            {
                if (!excludeID.Contains(";" + db_field + ";"))
                {
                    if (db_field.StartsWith("ddl_"))
                    {
                        db_field = db_field.Substring(4);
                    }
                    ups = ups + "   " + db_field + "= " + AddParam(sps, (cn as DropDownList).SelectedItem.Value) + " ,";
                }
            }
            if ((cn as RadioButtonList) != null)
            {
                if (!excludeID.Contains(";" + db_field + ";"))
                {
                    if (db_field.StartsWith("rbl_"))
                    {
                        db_field = db_field.Substring(4);
                    }
                    ups = ups + "   " + db_field + "= " + AddParam(sps, (cn as RadioButtonList).SelectedItem.Value) + " ,";
                }
            }
        }

        // opdate=getdate() closes the set list after the trailing comma of the last field. The id
        // passed in is returned, not the number of rows changed.
        ups = ups + "  opdate=getdate() where id=" + id.ToString();

        DBHelper.Instance.ExeNonquery(ups, sps.ToArray());

        return id;
    }
}

public class ProductHelper2
{
    //根据图片名称得到图片完整地址
    //名称可以为  /images/car/teambuilding/5.jpg
    public static string GetFullUrl(string url)
    {
        // The scheme is always http, and the port is written only when it is not 80. With port
        // 8080, application path "/app" and the name "/images/5.jpg", the result is http, the
        // host, ":8080", then "/app/images/5.jpg". A current HTTP request is required.
        if (HttpContext.Current.Request.Url.Port == 80)
        {
            return "http://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {
            return "http://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port.ToString() + AppHelper.GetAppPath() + url;
        }
    }

    #region 关于名称的新添加和编辑清单
    /// <summary>
    /// 根据会话ID得到一个
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static DataSet GetSessionListById(int id)
    {
        string sql = " select * from purchase_session_lists where id=" + id.ToString() + "; ";
        // This returns two tables: table 0 holds the request header, and table 1 holds its lines.
        // In table 1, admauditstatus is renamed isaudit and gets isaudit2 from the order details
        // with the same category3id. A line matching several order details appears once per match,
        // and a line with no match gets a null isaudit2.
        sql = sql + "   select A.*,B.isaudit2  from \r\n (\r\n select *, admauditstatus as isaudit from purchase_sessiondetails where sid=" + id.ToString() + "\r\n ) A left join \r\n (\r\n  select isaudit2,cat3id from purchase_order_details where sid=" + id.ToString() + "\r\n  ) B on A.category3id=B.cat3id\r\n  ";
        return DBHelper.Instance.ExeDataSet(sql);
    }


    #region 关于产品名称的添加、编辑和显示
    public static void AddProducts(int catid, string productname, string code, string piece, string price, int orderid, string spec,
          int storein, string note)
    {
        SqlParameter[] sps = {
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


        string strSql = " insert into purchase_products(catid,productname, code,piece,price,orderid,spec,storein,note)values(@catid,@productname,@code, @piece,@price,@orderid,@spec,@storein,@note) ";
        DBHelper.Instance.ExeNonquery(strSql, sps);
        // Runs after every product insert or update with the "products_" prefix.
        Helper.Refresh("products_");
    }

    /// <summary>
    /// Unlike AddProducts, note comes before storein in this parameter list, and callers must pass
    /// them in this order.
    /// </summary>
    public static void UpdateProducts(int catid, string productname, string code,
        string piece, string price, int orderid, string spec, string note,
        int storein, int id)
    {

        SqlParameter[] sps = {
                                 new SqlParameter("@catid",catid),
                                 new SqlParameter("@productname",productname),
                                 new SqlParameter("@code",code),
                                 new SqlParameter("@piece",piece),
                                 new SqlParameter("@price",price),
                                 new SqlParameter("@orderid",orderid),
                                 new SqlParameter("@spec",spec),
                                 new SqlParameter("@storein",storein),
                                 new SqlParameter("@note",note),
                                 new SqlParameter("@id",id)
                              };



        string strSql = " update purchase_products set catid=@catid,productname=@productname, code=@code,\r\npiece=@piece,price=@price, orderid=@orderid ,spec=@spec,storein=@storein, note=@note where id=@id  ";
        DBHelper.Instance.ExeNonquery(strSql, sps);
        Helper.Refresh("products_");
    }

    /// <summary>
    /// 得到一个产品
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static DataTable GetProductById(int id)
    {
        // The inner join drops a product whose catid has no category, giving an empty table. The
        // category orderid is renamed catorderid so it does not clash with the product's own
        // orderid.
        string strSql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories on purchase_products.catid=purchase_categories.id where purchase_products.id=" + id.ToString();
        DataSet ds = DBHelper.Instance.ExeDataSet(strSql);
        return ds.Tables[0];
    }

    /// <summary>
    /// 得到所有商品
    /// </summary>
    /// <returns></returns>
    public static DataTable GetProducts()
    {
        string strSql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories on purchase_products.catid=purchase_categories.id  order by id desc ";
        DataSet ds = DBHelper.Instance.ExeDataSet(strSql);
        return ds.Tables[0];
    }

    public static DataTable GetProductsByCatid(int catid)
    {
        string strSql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join  purchase_categories on purchase_products.catid=purchase_categories.id  where purchase_categories.id=" + catid.ToString() + " order by id desc ";
        DataSet ds = DBHelper.Instance.ExeDataSet(strSql);
        return ds.Tables[0];
    }


    #endregion

    /// <summary>
    /// 添加会话清单,并且返回会话Id
    /// </summary>
    public static int AddSessionList(int appuid, string appusername, string appdept, string apptel, string appemail, string useritname, string useritemail, string useritdept, int isthesame, string reason, int uid, string types, int totalnum, double price)
    {
        string strSql = @"
insert into purchase_session_lists (appusername,appdept,apptel,appemail,useritname,useritemail,useritdept,reason,uid,types,isthesame,appuid,totalnum,totalprice,ponum)
values(@appusername,@appdept,@apptel,@appemail,@useritname,@useritemail,@useritdept,@reason,@uid,@types,@isthesame,@appuid,@totalnum,@price,@ponum)
select  scope_identity();

";
        // A new request is always saved with an empty ponum.
        string ponum = "";
        SqlParameter[] sps = { 
                                        new SqlParameter("@appusername", appusername),
                                        new SqlParameter("@appdept", appdept),
                                        new SqlParameter("@apptel", apptel),
                                        new SqlParameter("@appemail", appemail), 
                                        new SqlParameter("@useritname", useritname), 
                                        new SqlParameter("@useritemail", useritemail), 
                                        new SqlParameter("@useritdept", useritdept), 
                                        new SqlParameter("@reason", reason),                            
                                        new SqlParameter("@uid", uid),                            
                                        new SqlParameter("@types",types),
                                        new SqlParameter("@isthesame",isthesame),
                                        new SqlParameter("@appuid",appuid),
                                         new SqlParameter("@totalnum",totalnum),
                                         new SqlParameter("@price",price),
                                         new SqlParameter("@ponum",ponum)
                             };



        object obj = DBHelper.Instance.ExeScalar(strSql, sps);
        // Returns the new request id, or -1 when nothing is returned.
        if (obj == null)
            return -1;
        else
            return int.Parse(obj.ToString());
    }

    /// <summary>
    /// 编辑会话清单
    /// </summary>
    /// <param name="appusername"></param>
    /// <param name="appdept"></param>
    /// <param name="apptel"></param>
    /// <param name="appemail"></param>
    /// <param name="useritname"></param>
    /// <param name="useritemail"></param>
    /// <param name="useritdept"></param>
    /// <param name="appstatus"></param>
    /// <param name="types"></param>
    /// <param name="sid"></param>
    public static void UpdateSessionList(string appusername, string appdept, string apptel, string appemail, string useritname, string useritemail, string useritdept, int isthesame, string reason, ApplyingStatus appstatus, string types, AuditStatus auditstatus, int sid)
    {
        string strSql = @"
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

        SqlParameter[] sps = { 
                                           new SqlParameter("@appusername",appusername),                                                                                     
                                           new SqlParameter("@appdept",appdept),
                                           new SqlParameter("@apptel",apptel),
                                           new SqlParameter("@appemail",appemail),                                        
                                           new SqlParameter("@useritname",useritname),      
                                           new SqlParameter("@useritemail",useritemail),                                                                               
                                           new SqlParameter("@useritdept",useritdept),                                               
                                            new SqlParameter("@isthesame",isthesame),     
                                           new SqlParameter("@reason",reason),                                              
                                           new SqlParameter("@process",(object)1),
                                           new SqlParameter("@types",types),
                                           new SqlParameter("@auditstatus",SqlDbType.BigInt ),
                                           new SqlParameter("@sid",sid)
                             };

        DBHelper.Instance.ExeNonquery(strSql, sps);
    }

    /// <summary>
    /// 删除一个会话内的产品列表
    /// 
    /// </summary>
    /// <param name="sid"></param>
    public static void DeleteSessionDetail(int sid)
    {
        // Removes every line of the request in one statement.
        DBHelper.Instance.ExeNonquery(" delete from purchase_sessiondetails where sid=" + sid.ToString());
    }

    /// <summary>
    /// 添加清单详细
    /// </summary>
    public static void AddSessionDetail(
        int cat1id,
        string cat1name,
        int cat2id,
        string cat2name,
        int cat3id,
        string cat3name,
        int number,
        string spec,
        string piece,
        string code,
        float price,
        string intro,        
        int sid,
        int appuid,
        string appuname,
        int uid,
        string currency,
        string requiredate,
        string supplyprocode,
        string useitdept
        )
    {
        string strSql = @"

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

        SqlParameter[] sps = { 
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
                             new SqlParameter("@uid",uid),
                             new SqlParameter("@currency",currency),
                              new SqlParameter("@requiredate",requiredate),
                              new SqlParameter("@supplyprocode",supplyprocode),
                              new SqlParameter("@useitdept",useitdept)
                             };
        DBHelper.Instance.ExeNonquery(strSql, sps);
    }

    //插入明细
    /// <summary>
    /// 添加会签详细
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="sid"></param>
    public static void AddSessionDetail(DataTable dt, int sid)
    {
        // A null table adds nothing.
        if (dt != null)
        {
            // Rows are inserted one at a time with no transaction. If a column is empty or not a
            // number, int.Parse or float.Parse throws, and the rows before it stay saved.
            // float.Parse uses the current culture.
            foreach (DataRow dr in dt.Rows)
            {
                ProductHelper2.AddSessionDetail(
                    int.Parse(dr["category1id"].ToString()),
                    dr["category1name"].ToString(),
                    int.Parse(dr["category2id"].ToString()),
                    dr["category2name"].ToString(),
                    int.Parse(dr["category3id"].ToString()),
                    dr["category3name"].ToString(),
                                       int.Parse(dr["number"].ToString()),
                                       dr["spec"].ToString(),
                                       dr["piece"].ToString(),
                                       dr["code"].ToString(),
                                       float.Parse(dr["price"].ToString()),
                                        dr["intro"].ToString(),                                       
                    sid,
                    int.Parse(dr["appuid"].ToString()),
                    dr["appuname"].ToString(),
                    int.Parse(dr["uid"].ToString()),
                    dr["currency"].ToString(),
                    dr["requiredate"].ToString(),
                    dr["supplyprocode"].ToString(),
                    dr["useitdept"].ToString()
                    );
            }
        }
    }

    #endregion


    /// <summary>
    /// 0 个人清单  1 库存清单
    /// </summary>
    /// <returns></returns>
    public static DataSet GetProcessList(int types)
    {
        string strSql = "";
        // 9 lists every request; any other value filters on isgenorder.
        if (types == 9) //判断 isgenorder值，0为预算外，1为预算内，2为紧急采购
        {

            strSql = " select process,id,isgenorder, appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists order by id desc";

        }
        else
        {
            strSql = "  select  process, id, isgenorder, appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product  from purchase_session_lists where isgenorder=" + types.ToString() + " order by id desc";
        }
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// 得到所有清单状态  还有用户显示会签单
    /// </summary>
    /// <returns></returns>
    public static DataSet GetSessionList(int uid)
    {


        string strSql = "";
        // 0 lists the requests of all users; any other value lists only that user's requests.
        if (uid == 0)
        {
            strSql = " select process,id,appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists order by id desc";
        }
        else
        {
            strSql = "  select  process, id,appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product  from purchase_session_lists where uid=" + uid.ToString() + " order by id desc";
        }
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    public static void CancelSession(int sid, ApplyingStatus _as)
    {
        // Cancelling sets process to 2.
        string strSql = " update purchase_session_lists set process=2 where id=" + sid.ToString();
        DBHelper.Instance.ExeNonquery(strSql);

    }

    public static DataSet GetAuditSessionList    (int uid,AuditStatus auditstatus)
    {
        string strSql = "";

        // Only requests with auditstatus 0 are returned; a uid of 0 means all users.
        if (uid == 0)
        {
            strSql = " select * from purchase_session_lists where  auditstatus=0  order by id desc ";
        }
        else
        {
            strSql =" select * from purchase_session_lists where  auditstatus=0 and uid="+uid.ToString()+"  order by id desc ";
        }

        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// 工作流
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="audituid"></param>
    /// <param name="auditusername"></param>
    public static void UpdateAuditStatus(int sid, int audituid, string auditusername, AuditStatus auditstatus)
    {
        // The status is written as its enum number. The audit date comes from the database server
        // clock, and a null user name is saved as an empty string.
        string strSql = " update purchase_session_lists set auditstatus=" + EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus) + ", audituid=" + audituid + ", auditusername=@auditusername , auditdate=getdate()  where id=" + sid.ToString();
        SqlParameter[] sps = { new SqlParameter("@auditusername", auditusername ?? "") };
        DBHelper.Instance.ExeNonquery(strSql, sps);
    }

    #region 出库模块获取数据


    /// <summary>
    /// 得到所有出库数据
    /// </summary>
    /// <returns></returns>
    public static DataSet GetAllStoreOut()
    {
        // The left join keeps lines whose request header is missing; their header columns come
        // back null.
        string strSql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types,useritname,appusername,isthesame,useritdept
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id

";

        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// 得到范围内数据，应用处理完成和审核通过
    /// </summary>
    /// <param name="auditstatus"></param>
    /// <param name="applystatus"></param>
    /// <returns></returns>
    public static DataSet ProductAllGetOut(AuditStatus auditstatus, ApplyingStatus applystatus)
    {
        // Returns every detail line with its request status, the same as GetAllStoreOut but with
        // fewer header columns.
        string strSql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id 

";

        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// 添加入库详细
    /// </summary>
    public static void AddStoreinDetail(
        int catid,
        string catname,
        int productid,
        string productname,
        int number,
        string spec,
        string piece,        
        string intro,
        int sid,
        int appuid,
        string appuname,
        float totalprice)
    {
        // The stock-in date is taken from the database server clock when the row is inserted.
        string strSql = @"

insert into purchase_storeindetails(catid,catname,productid,productname,number,spec,piece,intro,sid,appuid,appuname,totalprice,createdate)
values(@catid,@catname,@productid,@productname,@number,@spec,@piece,@intro,@sid,@appuid,@appuname,@totalprice,getdate())
";
        SqlParameter[] sps = { 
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
        DBHelper.Instance.ExeNonquery(strSql, sps);
    }

    //插入明细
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
        float price = 0f;
        float totalprice = 00f;
        int appuid = -1;
        string appuname = "";

        if (dt != null)
        {
            // Every field is reassigned for each row, so no value carries over from the previous
            // line.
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
                // Only the line total is stored, not the unit price; 3 items at 12.5 give a
                // totalprice of 37.5. A float product can show rounding in the last digits.
                totalprice = number * price;
                appuid = int.Parse(dr["appuid"].ToString());
                appuname = dr["appuname"].ToString();

                ProductHelper2.AddStoreinDetail(catid,
                    catname,
                    productid,
                    productname,
                    number,
                    spec,
                    piece,                   
                    intro,
                    sid,
                    appuid,
                    appuname,
                    totalprice
                    );

            }
        }
    }

    /// <summary>
    /// 根据清单ID获取详细
    /// </summary>
    public static DataSet GetStoreinDetailBysid(int sid)
    {
        string strSql = " select * from purchase_storeindetails where sid=" + sid.ToString();
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// 根据分类清单获取详细
    /// </summary>
    /// <returns></returns>
    public static DataSet GetStoreinDetailBycatid(int categoryid)
    {
        string strSql = " select * from purchase_storeindetails where catid=" + categoryid.ToString();
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    public static DataSet GetStoreinDetailBycatid(int categoryid, string start, string end)
    {
        // Quotes in the bounds are doubled before being put into the text. Both bounds are
        // inclusive, but createdate includes the time of day. An end value with no time means
        // midnight, so records later that day are left out.
        string strSql = " select * from purchase_storeindetails where catid=" + categoryid.ToString() + " and (createdate>='" + (start ?? "").Replace("'", "''") + "' and createdate<='" + (end ?? "").Replace("'", "''") + "')";
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    /// <summary>
    /// /跟据清单ID获取出库详细
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    public static DataSet GetStoreOutDetailBysid(int sid)
    {
        // Stock-out lines are the request's own detail rows.
        string strSql = " select * from purchase_sessiondetails where sid=" + sid.ToString();
        return DBHelper.Instance.ExeDataSet(strSql);
    }

    #endregion
}
