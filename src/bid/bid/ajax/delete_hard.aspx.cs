/*
 * Deletes the car_docs row whose guid matches the guid request value, and only for a signed-in
 * user.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace bid.bid.ajax
{
    public partial class delete_hard : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Anonymous requests get an empty page and the table is not touched.
            if (UserHelper.GetUserId <= 0) { return; }
            string guid = Request["guid"];
            // A value over 70 characters is cut to its first 69, and a missing guid makes Length
            // throw.
            if (guid.Length > 70) guid = guid.Substring(0, 69);
            System.Data.SqlClient.SqlParameter[] ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@guid", guid) };
            DBHelper.Instance.ExeNonquery(" delete from car_docs  where guid=@guid", ps);
           
        }
    }
}
