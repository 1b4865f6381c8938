/*
 * Answers a product search: the URL-decoded key filters v_proTable by product name, and the
 * matching rows, sorted by name, are bound to the rpt_list repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.m.ajax
{
public class Pro : System.Web.UI.Page
{
    public string key = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        key = Server.UrlDecode(Request["key"] ?? "");
        // Keys longer than 10 characters are cut to their first 9, while a key of exactly 10 stays
        // whole.
        if (key.Length > 10) { key = key.Substring(0, 9); }
        string strSql = "";
        if (key == "") {
            strSql = "select   cat1id,cat2id,proid,proname,spec,piece,attach1,price from  v_proTable order by proname asc  ";
        }
        else{
            strSql = "select   cat1id,cat2id,proid,proname,spec,piece,attach1 from  v_proTable where proname like '%" + key.Replace("'", "''") + "%' order by proname asc  ";
        }
        rpt_list.DataSource = DBHelper.Instance.ExeDataSet(strSql);
        rpt_list.DataBind();
    }
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Repeater rpt_list;
}
}
