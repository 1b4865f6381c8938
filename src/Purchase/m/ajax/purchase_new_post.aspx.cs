/*
 * Turns a posted request into a stored session. Every proid/number pair is first checked against
 * v_proTable. Then one header row and one detail row per line are written through the product
 * helpers, and a follow-up update fills in what they leave blank. Any bad line stops the whole
 * request before anything is written, and the JSON answer then keeps sid and status at "0".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

namespace purchase.m.ajax
{
public class purchase_new_post : System.Web.UI.Page
{
    // Saves the request posted by the request forms (Purchase/Ck_New.aspx, m/ck_new.aspx): the header
    // fields, the type (ck_type) and the lines as repeated proid/number; answers _item {sid, status, email} as JSON.
    protected void Page_Load(object sender, EventArgs e)
    {
        global::purchase.purchase._item item = new global::purchase.purchase._item { sid = "0", status = "0" };
        // A missing field gives an empty array, which the check below turns into a rejection.
        string[] proids = Request.Form.GetValues("proid") ?? new string[0];
        string[] numbers = Request.Form.GetValues("number") ?? new string[0];
        DataRow[] pros = new DataRow[proids.Length];
        int[] nums = new int[proids.Length];
        // Lines are paired by position, so the two lists must have the same, non-zero length.
        bool ok = proids.Length > 0 && numbers.Length == proids.Length;
        for (int i = 0; ok && i < proids.Length; i++)
        {
            int proid;
            DataTable dt = int.TryParse(proids[i], out proid) ? DBHelper.Instance.ExeDataSet(" select * from v_proTable where proid=@proid ", new SqlParameter[] { new SqlParameter("@proid", proid) }).Tables[0] : null;
            // A proid that is not an integer makes dt null. The loop stops at the first line that
            // has no product row or whose number is not a positive integer.
            ok = dt != null && dt.Rows.Count > 0 && int.TryParse(numbers[i], out nums[i]) && nums[i] > 0;
            if (ok) pros[i] = dt.Rows[0];
        }
        if (ok)
        {
            int uid = UserHelper.GetUserId;
            string appusername = Request.Form["appusername"] ?? "", useritname = Request.Form["useritname"] ?? "", useritdept = Request.Form["useritdept"] ?? "", appemail = Request.Form["appemail"] ?? "";
            float totalnum = 0;
            double totalprice = 0;
            string product = "", specs = "";
            // Example: lines A×2 at price 5.5 and B×3 with no price give totalnum 5, totalprice 11
            // and product "A×2,B×3".
            for (int i = 0; i < pros.Length; i++)
            {
                totalnum += nums[i];
                totalprice += nums[i] * Price(pros[i]);
                product += (i > 0 ? "," : "") + pros[i]["proname"] + "×" + nums[i];
                specs += (i > 0 ? "," : "") + pros[i]["spec"];
            }
            // The flag is 1 only when the applicant name and the user name match exactly.
            int sid = global::Purchase.BLL.ProductHelper.AddSessionList(uid, appusername, Request.Form["appdept"] ?? "", "", appemail, useritname, "", useritdept,
                appusername == useritname ? 1 : 0, Request.Form["reason"] ?? "", uid, "", totalnum, totalprice);
            for (int i = 0; i < pros.Length; i++)
            {
                DataRow p = pros[i];
                ProductHelper2.AddSessionDetail(Convert.ToInt32(p["cat1id"]), p["cat1name"].ToString(), Convert.ToInt32(p["cat2id"]), p["cat2name"].ToString(),
                    Convert.ToInt32(p["proid"]), p["proname"].ToString(), nums[i], p["spec"].ToString(), p["piece"].ToString(), p["code"].ToString(), (float)Price(p), "",
                    sid, uid, UserHelper.GetUserName, uid, "", "", "", useritdept);
            }
            // The lists search the header's product/specs and the issue pages read the lines' product_id/product_name;
            // the helpers write neither.
            DBHelper.Instance.ExeNonquery(" update purchase_session_lists set product=@product, specs=@specs, ck_type=@ck_type where id=@sid; update purchase_sessiondetails set product_id=category3id, product_name=category3name where sid=@sid ",
                new SqlParameter[] { new SqlParameter("@product", product.Length > 500 ? product.Substring(0, 500) : product), new SqlParameter("@specs", specs.Length > 500 ? specs.Substring(0, 500) : specs), new SqlParameter("@sid", sid), new SqlParameter("@ck_type", Request.Form["ck_type"] ?? CKType.领用.ToString()) });
            // Reached only after all writes, so status 1 means the session was saved.
            item.sid = sid.ToString();
            item.status = "1";
            item.email = appemail;
        }
        Response.ContentType = "application/json";
        Response.Write(new JavaScriptSerializer().Serialize(item));
    }

    /// <summary>
    /// A product with no price counts as 0, both in the total and in each detail line.
    /// </summary>
    private static double Price(DataRow p)
    {
        return p["price"] == DBNull.Value ? 0 : Convert.ToDouble(p["price"]);
    }
}
}
