/*
 * Two button handlers rewrite the pinyin column of purchase_categories. Each one reads category
 * rows and computes Pinyin.GetFirst of every row's catname. It then sends all resulting updates to
 * the database as one semicolon-separated batch. btn_pinyin_Click covers every row, while
 * btn_part_Click covers only rows whose pinyin is an empty string.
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

namespace purchase.purchase
{
    public partial class XfPinyin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected void btn_pinyin_Click(object sender, EventArgs e)
        {
            string cmdtext = " select id, catname, pinyin from purchase_categories   ";
            DataSet ds = DBHelper.Instance.ExeDataSet(cmdtext);
            // The same variable now collects the update batch, so with no rows an empty string is
            // passed to ExeNonquery.
            cmdtext = "";
            foreach (DataRow dr in ds.Tables[0].Rows) {
                // Single quotes in the computed value are doubled so it stays inside its SQL
                // string literal, while id is appended unquoted as read from the row.
                cmdtext += " update purchase_categories set pinyin='" + Pinyin.GetFirst(dr["catname"].ToString()).Replace("'", "''") + "' where id=" + dr["id"] + " ; ";
            }
            DBHelper.Instance.ExeNonquery(cmdtext);
        }

        protected void btn_part_Click(object sender, EventArgs e)
        {
            // Rows whose pinyin is NULL don't match pinyin='' and are left unchanged.
            string cmdtext = " select id, catname, pinyin from purchase_categories where " +
                " pinyin='' ";
            DataSet ds = DBHelper.Instance.ExeDataSet(cmdtext);
            cmdtext = "";
            foreach (DataRow dr in ds.Tables[0].Rows) {
                cmdtext += " update purchase_categories set pinyin='" + Pinyin.GetFirst(dr["catname"].ToString()).Replace("'", "''") + "' where id=" + dr["id"] + " ; ";
            }
            DBHelper.Instance.ExeNonquery(cmdtext);
        }

     

        


    }
}
