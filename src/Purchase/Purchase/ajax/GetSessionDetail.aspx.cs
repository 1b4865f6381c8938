/*
 * Writes as JSON the V_SessionDetail rows whose id equals the "id" request value. TryParse turns a
 * missing or non-numeric id into 0.
 */
using System;
 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
namespace purchase.purchase.ajax
{
    public class GetSessionDetail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string id = Request["id"];
            int nid;
            int.TryParse(id, out nid);
            string sql = " select * from V_SessionDetail where id ="+nid;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
          string json=  JsonHelper.ToJson(ds.Tables[0]);
          Response.Write(json);


        }
    }
}
