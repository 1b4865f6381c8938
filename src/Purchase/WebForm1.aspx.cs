/*
 * Queries test_data and writes the number of tables in the returned DataSet to the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace purchase
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // 1>2 is never true, but MIN over no rows still returns one row holding NULL, so a
            // result table comes back.
            string sql = "   select MIN(id)  from test_data where 1>2 ";
        DataSet   ds = DBHelper.Instance.ExeDataSet(sql);
        Response.Write(ds.Tables.Count);

        }
    }
}
