/*
 * Serves chart data as JSON arrays to client scripts. The cmd request value selects one of five
 * queries, and dt1 carries a year for four of them. Each query method fills the shared DataSet,
 * rebuilds the list as anonymous objects with name, value and sometimes group properties,
 * serializes it with JavaScriptSerializer and writes it straight to the response. Because
 * IsReusable is false, the instance fields live for a single request only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data ;

using System.Data .SqlClient ;
namespace purchase.javascript
{
    public class Reports : System.Web.IHttpHandler
    {

        /// <summary>
        /// Every query method overwrites these fields before use, so no method depends on another's
        /// leftovers.
        /// </summary>
        DataSet ds = new DataSet();

        System.Web.Script.Serialization.JavaScriptSerializer jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
        List<object> lists = new List<object>();
        string Result = "";



        public void ProcessRequest(System.Web.HttpContext context)
        {


            // HttpRequest's indexer searches the query string, form, cookies and server variables
            // in turn and returns null for a missing key.
            string cmd = context.Request["cmd"];
            string dt1 = context.Request["dt1"];
            string dt2 = context.Request["dt2"];

            // A null or unrecognised cmd falls through to the default branch.
            switch (cmd)
            {
                case "GetCategoryPie":
                    GetCategoryPie(context, dt1);
                    break;
                case "GetDeptPie":
                    GetDeptPie(context, dt1);
                    break;
                case "GetPoNumBar":
                    GetPoNumBar(context, dt1);
                    break;
                case "GetPoAmountBar":
                    GetPoAmountBar(context, dt1);
                    break;

                default:
                    GetMomthBars(context, dt1, dt2);
                    break;
            }

           
        }


        public void GetCategoryPie(System.Web.HttpContext context, string dt1)
        {

            // Top ten second-level categories by summed quantity for one year, largest first; with
            // dt1 "2020" only rows whose createdate falls in 2020 count.
            string sql = @"   select top 10 category2name as name , SUM(number) as count   from purchase_sessiondetails where YEAR(createdate)=@year group by category2name  order by SUM(number) desc  ";

            // A null dt1 becomes DBNull, and YEAR(createdate)=NULL matches no row, so the response
            // is the empty array "[]".
            SqlParameter[] parameter = {
                                   new SqlParameter("@year", (object)dt1 ?? DBNull.Value)
                                   };

            ds = DBHelper.Instance.ExeDataSet(sql, parameter, CommandType.Text);

            lists = new List<object>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The anonymous property names become the JSON keys, so a row (pens, 12) is
                // written as {"name":"pens","value":12}.
                var point = new { name = dr["name"], value = dr["count"] };
                lists.Add(point);
            }
             

            jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
            Result = jsS.Serialize(lists);
            context.Response.Write(Result);

        }
        public void GetDeptPie(System.Web.HttpContext context, string dt1)
        {




            // Same shape as the category pie, but counts request rows per useritdept instead of
            // summing quantities.
            string sql = @"   select top 10 useritdept as name , COUNT(*) as count  from purchase_session_lists where   YEAR(createdate)=@year group by useritdept order by COUNT(*) desc  ";

            SqlParameter[] parameter = {
                                   new SqlParameter("@year", (object)dt1 ?? DBNull.Value)
                                   };

            ds = DBHelper.Instance.ExeDataSet(sql, parameter, CommandType.Text);

            lists = new List<object>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var point = new { name = dr["name"], value = dr["count"] };
                lists.Add(point);
            }

            jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
            Result = jsS.Serialize(lists);
            context.Response.Write(Result);



        }


        public void GetPoNumBar(System.Web.HttpContext context, string dt1)
        {

            // The stored procedure's first result set must have name, value and groups columns, or
            // the row indexing below throws.
            string sqlbar = "sp_po_lists_num";

            // Unlike the pie queries, dt1 is passed as given, without the DBNull substitution.
            SqlParameter[] parameter = {
                                   new SqlParameter("@year",dt1)
                                   };


            ds = DBHelper.Instance.ExeDataSet(sqlbar, parameter, CommandType.StoredProcedure);

            lists = new List<object>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The groups column is written under the key "group" so the client can split the
                // bars into series.
                var point = new { name = dr["name"], value = dr["value"], group = dr["groups"] };
                lists.Add(point);
            }

            jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
            Result = jsS.Serialize(lists);
            context.Response.Write(Result);

        }

        public void GetPoAmountBar(System.Web.HttpContext context, string dt1)
        {

            // Mirrors GetPoNumBar, but the stored procedure returns amounts rather than counts.
            string sqlbar = "sp_po_lists_amount";

            SqlParameter[] parameter = {
                                   new SqlParameter("@year",dt1)
                                   };


            ds = DBHelper.Instance.ExeDataSet(sqlbar, parameter, CommandType.StoredProcedure);

            lists = new List<object>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var point = new { name = dr["name"], value = dr["value"], group = dr["groups"] };
                lists.Add(point);
            }

            jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
            Result = jsS.Serialize(lists);
            context.Response.Write(Result);



        }

        public void GetMomthBars(System.Web.HttpContext context, string dt1, string dt2)
        {


            // Two selects from test_data, each limited to one fixed group label, are combined with
            // UNION and ordered by group and then by dates converted with style 120 (yyyy-mm-dd
            // hh:mi:ss). This keeps each group's points in date order.
            string sql = @"    
  
     select  months as name , CONVERT(datetime,dates ,120)  as namedate, value,groups as [group] from test_data  where groups='入库' group by groups, months, value, dates 
    

union

select  months as name , CONVERT(datetime,dates ,120)  as namedate, value,groups as [group] from test_data  where groups='出库' group by groups, months, value, dates 
   
    order by groups, CONVERT(datetime,dates,120) 


";

            ds = DBHelper.Instance.ExeDataSet(sql);


            lists = new List<object>();


            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Only name, value and group are copied; namedate is used only for ordering in
                // SQL.
                var point = new { name = dr["name"], value = dr["value"], group = dr["group"] };
                lists.Add(point);
            }


            jsS = new System.Web.Script.Serialization.JavaScriptSerializer();
            Result = jsS.Serialize(lists);
            context.Response.Write(Result);
        }
        /// <summary>
        /// Returning false tells ASP.NET not to reuse this instance, so the mutable fields above
        /// are never shared between requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

}
