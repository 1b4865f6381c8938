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

                string obj1 = (Request.Form["obj1"]??"").Replace("ctl00$ContentPlaceHolder1$","");
                string obj2 =   (Request.Form["obj2"] );

                string sql = "";

                JavaScriptSerializer ser = new JavaScriptSerializer();
             purchase_pd_list lists = ser.Deserialize(obj1, typeof(purchase_pd_list )) as purchase_pd_list ;

                ConnectionString condb = new ConnectionString();
                condb.purchase_pd_lists.InsertOnSubmit(lists);
                condb.SubmitChanges();
                int id = lists.id;
                string pdusername = (lists.pdusername ?? "").Replace("'", "''");
                obj2 = obj2.Replace("$$$", id.ToString());
                ser = new JavaScriptSerializer();
                List<purchase_pd_detail> details = new List<purchase_pd_detail>();
                details = ser.Deserialize(obj2, typeof(List<purchase_pd_detail>)) as List<purchase_pd_detail>;

                sql = "";
                foreach (purchase_pd_detail dd in details)
                {
                    sql += " update purchase_categories set   lastpddate=getdate(), lastpduser='" + pdusername + "' , currentinstore=" + dd.realnum + " where id=" + dd.product_id + ";";
                    condb.purchase_pd_details.InsertOnSubmit(dd);
                }
                condb.SubmitChanges();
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
