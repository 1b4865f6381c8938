/*
 * Saves a stock count posted as two JSON form fields. obj1 becomes a purchase_pd_list row inserted
 * through the LINQ data context. Its new id replaces every "$$$" marker in obj2, and only then is
 * obj2 turned into detail rows that are inserted too. Each detail overwrites currentinstore,
 * lastpddate and lastpduser on its purchase_categories row. Last, the list row gets opuser and
 * opdate. The response is "1" on success or the exception message on any failure.
 */
using System;
using System.Collections.Generic;
 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using purchase.Code.LinqDb;
using System.Web.Script.Serialization;
using Purchase.BLL;
namespace purchase.purchase.ajax
{
    public class pd_handler : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string username = UserHelper.GetUserName;

                // Removes the WebForms content-placeholder prefix from the posted keys so they
                // match the purchase_pd_list property names during deserialization.
                string listJson = (Request.Form["obj1"]??"").Replace("ctl00$ContentPlaceHolder1$","");
                string detailsJson =   (Request.Form["obj2"] );

                string sql = "";

                JavaScriptSerializer ser = new JavaScriptSerializer();
             purchase_pd_list pdList = ser.Deserialize(listJson, typeof(purchase_pd_list )) as purchase_pd_list ;

                ConnectionString db = new ConnectionString();
                db.purchase_pd_lists.InsertOnSubmit(pdList);
                db.SubmitChanges();
                // The generated id exists only after SubmitChanges has inserted the list row, so
                // the "$$$" replacement must come after it.
                int id = pdList.id;
                string pdusername = (pdList.pdusername ?? "").Replace("'", "''");
                detailsJson = detailsJson.Replace("$$$", id.ToString());
                ser = new JavaScriptSerializer();
                List<purchase_pd_detail> details = ser.Deserialize(detailsJson, typeof(List<purchase_pd_detail>)) as List<purchase_pd_detail>;

                sql = "";
                foreach (purchase_pd_detail detail in details)
                {
                    // The counted realnum replaces the stored count; it is not added to or
                    // subtracted from it. The user name has its quotes doubled to fit the literal.
                    sql += " update purchase_categories set   lastpddate=getdate(), lastpduser='" + pdusername + "' , currentinstore=" + detail.realnum + " where id=" + detail.product_id + ";";
                    db.purchase_pd_details.InsertOnSubmit(detail);
                }
                // The detail inserts are committed before the stock batch runs. A failure in the
                // batch leaves the list and detail rows saved, and the catch block reports the
                // message.
                db.SubmitChanges();
                DBHelper.Instance.ExeNonquery(sql);

     
                sql = " update purchase_pd_lists set opuser='" + (UserHelper.GetUserName ?? "").Replace("'", "''") + "', opdate=getdate() where id=" + id;
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                }
              
                Response.Write(1);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }


        }
    }
}
