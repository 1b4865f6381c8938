/*
 * Receives an order and its detail lines as two JSON form fields and stores them through the LINQ
 * to SQL context. The order is saved first so the database can assign its id. That id then
 * replaces the "$$$" placeholder in the detail JSON before the details are deserialized and
 * inserted. Finally opuser and adddate are set on the order. The response body is "1" on success
 * or the exception message on any failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Data.SqlClient;

using Purchase;
using purchase;
using purchase.Code.LinqDb;

namespace purchase.purchase.ajax
{
    public class po_handler : System.Web.UI.Page
    {
       
        
        protected void Page_Load(object sender, EventArgs e)
        {

            try
            {
                string user = UserHelper.GetUserName;
                string orderjson = Request.Form["obj1"] ?? "";
                // No fallback is applied here. A missing obj2 makes the Replace below throw, and
                // the catch block reports it.
                string jsonStringDetail = Request.Form["obj2"];
           
                // The ASP.NET content-placeholder prefix is removed from the JSON keys so they
                // match the property names of purchase_order_list.
                orderjson = orderjson.Replace("ctl00$ContentPlaceHolder1$", "");

                string sql = "";
                JavaScriptSerializer ser = new JavaScriptSerializer();
                purchase_order_list order = ser.Deserialize(orderjson, typeof(purchase_order_list)) as purchase_order_list;

                ConnectionString db = new ConnectionString(Helper.GetCon());
            
                db.purchase_order_lists.InsertOnSubmit(order);
               
                // This must be submitted before the details are built, because order.id only holds
                // the generated key after this call.
                db.SubmitChanges();
                int orderId = order.id;

                // Every "$$$" in the detail JSON becomes the new id, so a generated id of 57 turns
                // "$$$" into 57.
                jsonStringDetail = jsonStringDetail.Replace("$$$", orderId.ToString());
                
               ser = new JavaScriptSerializer(); 
               List<purchase_order_detail> details = ser.Deserialize(jsonStringDetail, typeof(List<purchase_order_detail>)) as List<purchase_order_detail>;

                 sql = "";
                //插入订单详情表 
                foreach (purchase_order_detail detail in details)
                {
                    db.purchase_order_details.InsertOnSubmit(detail);

                }
                // All detail rows are inserted in one SubmitChanges call.
                db.SubmitChanges();
                sql = " update purchase_order_lists set opuser=@opuser, adddate=getdate() where id=" + orderId;
                SqlParameter[] parms = new SqlParameter[] { new SqlParameter("@opuser", UserHelper.GetUserName ?? "") };
                if (sql != "")
                    DBHelper.Instance.ExeNonquery(sql, parms);

                // The caller treats a body of exactly "1" as success. Any other text is an error
                // message.
                Response.Write("1");
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }

        }
    }
}
