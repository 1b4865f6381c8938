/*
 * Serves an AJAX product search as JSON. Page_Load turns the optional key parameter into a LIKE
 * filter on v_proTable and reads at most 50 rows. JsonHelper.ToJson then maps each row to a
 * dictionary keyed by column name and serializes the list with JavaScriptSerializer.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Data.OleDb;
using System.Web.UI.HtmlControls;


using System.Collections.Generic;

using System.Web.Script.Serialization;
using System.Web.Configuration;

namespace purchase.purchase.ajax
{
    public partial class searchPro : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string key = Server.UrlDecode(Request["key"]) ?? "";
            // A missing key becomes empty and matches every row. A key longer than 20 characters
            // is cut to its first 20.
            if (key.Length > 20)
            {
                key = key.Substring(0, 20);
            }

            string sql = "   select top 50 Cat1Id, Cat1Name, Cat2ID,Cat2Name, ProId,ProName, Code as procode,Piece,Spec ,moq from v_proTable  where 1=1";
            if (key != "")
            {
                // Single quotes are doubled so the key stays inside the literal. It is matched
                // against name, code and spec joined into one string.
                sql += " and ProName+Code+spec like '%" + key.Replace("'", "''") + "%'";
            }
            // Lowercasing the whole statement also lowercases the key and the column aliases, so
            // the JSON keys come out as cat1id, procode and so on.
            sql = sql.ToLower();
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            Response.Write(JsonHelper.ToJson(ds.Tables[0]));
        }
    }

    public static class JsonHelper
    {
        public static string ToJson(DataTable dt)
        {
            var rows = new List<Dictionary<string, object>>();

            foreach (DataRow dr in dt.Rows)
            {
                var row = new Dictionary<string, object>();
                foreach (DataColumn col in dt.Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            return rows.SerializeToJson();
        }

        /// <summary>
        /// Works as an extension on any object.
        /// </summary>
        public static string SerializeToJson(this object obj, int recursionLimit = 100)
        {
            var serializer = new JavaScriptSerializer();
            serializer.RecursionLimit = recursionLimit;
            return serializer.Serialize(obj);
        }
    }
}
