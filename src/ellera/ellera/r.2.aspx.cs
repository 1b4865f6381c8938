using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace ellera.ellera
{
    public partial class r : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            string table = Request.QueryString["t"];
            string code = Request.QueryString["code"];

            if (table == "orderdetail")
            {
                string sql = " declare @oid int  select @oid=oid from purchase_order_details where sid=@sid and siddetailid=@ids ; ";
                sql += " select * from purchase_order_lists where  id=@oid ";
                SqlParameter[] ps ={
                                             new SqlParameter("@sid",Request.QueryString["sid"]),
                                             new SqlParameter("@ids",Request.QueryString["ids"])
                                         };

                var id = DBHelper.Instance.ExeScalar(sql, ps);
                Response.Redirect("orderdetail.aspx?oid=" +id+ "&t=view");

            }
            if (table == "material")
            {
                if (Request.QueryString["defaults"] == "1")
                {
                    Response.Redirect("product_addEdit.aspx?id=" + Request.QueryString["id"]);
                }
                else
                {
                    SqlParameter[] ps ={
                                             new SqlParameter("@code",code)
                                         };
                    string sql = "select id from purchase_categories where code=@code";
                    var id = DBHelper.Instance.ExeScalar(sql, ps);
                    Response.Redirect("product_addEdit.aspx?id=" + id);
                }
            }
            if (table == "supply")
            {
                SqlParameter[] ps ={
                                             new SqlParameter("@code",code)
                                         };
                string sql = "select id from purchase_supply where supplycode=@code";
                var id = DBHelper.Instance.ExeScalar(sql, ps);
                if (id != null)
                {
                    Response.Redirect("Supply_Addedit.aspx?id=" + id);
                }
                else
                {
                    Response.Write("此供应商号不存在");
                }
            }

            if (table == "query_supply")
            {
                Response.Redirect("query_supply_material.aspx?scode=" + code);
            }

            if (table == "query_material")
            {
                Response.Redirect("query_supply_material.aspx?mcode=" + code);
            }
        }
    }
}
