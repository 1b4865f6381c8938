/*
 * Redirect hub: the t query value picks a lookup that turns a code or number into a record id,
 * then forwards to the matching detail or query page. Each branch is a separate if, but
 * Response.Redirect ends the response, so at most one redirect happens. An unknown t value
 * produces an empty page. Only the supply and rk2od branches report a missing record; the others
 * forward with an empty id.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ellera.ellera
{
    public partial class r : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string _type = Request.QueryString["t"];
            string _code = Request.QueryString["code"];
            if (_type == "orderdetail")
            {
                System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@sid", Request.QueryString["sid"]), new System.Data.SqlClient.SqlParameter("@ids", Request.QueryString["ids"]) };
                // Finds the order holding the given request line through sid and the detail id,
                // then selects that order, and the scalar from the batch is used as the order id.
                string sql = " declare @oid int  select @oid=oid from purchase_order_details where sid=@sid and siddetailid=@ids ; ";
                sql += " select * from purchase_order_lists where  id=@oid ";
                object oid = DBHelper.Instance.ExeScalar(sql, _ps);

                Response.Redirect("../../Purchase/Purchase/OrderDetail.aspx?oid=" + oid + "&t=view");
            }
            if (_type == "material")
            {
                // When defaults is "1", id already names the purchase_categories row, so no lookup
                // by code is needed.
                if (Request.QueryString["defaults"] == "1")
                {
                    Response.Redirect("../../Purchase/Purchase/Product_AddEdit.aspx?id=" + Request.QueryString["id"]);  
                }
                else
                {
                    System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@code", _code) };
                    string sql = "select id from purchase_categories where code=@code";
                    object id = DBHelper.Instance.ExeScalar(sql, _ps);

                    Response.Redirect("../../Purchase/Purchase/Product_AddEdit.aspx?id=" + id);  
                
                }
            }
            if (_type == "supply")
            {

                System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@code", _code) };
                string sql = "select id from purchase_supply where supplycode=@code";
                object id = DBHelper.Instance.ExeScalar(sql, _ps);
                if (id != null)
                {

                    Response.Redirect("../../Purchase/Purchase/Supply_Addedit.aspx?id=" + id);
                }
                else
                {
                    Response.Write("此供应商号不存在");
                }
            }

            // query_supply lists the suppliers of a material, so the code travels as mcode, while
            // query_material below does the reverse with scode.
            if (_type == "query_supply")
            {
                Response.Redirect("query_supply_by_material.aspx?mcode=" + Server.UrlEncode(_code));  
            }
            if (_type == "query_material")
            {
                Response.Redirect("query_supply_by_material.aspx?scode=" + Server.UrlEncode(_code));  
            }
            if (_type == "rk2od")
            {
                // Finds an order by its order number, passed as po, and opens it in view mode.
                System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@po", Request.QueryString["po"]) };
                string sql = " select id from purchase_order_lists where ordernum=@po";
                object oid = DBHelper.Instance.ExeScalar(sql, _ps);
                if (oid != null)
                {
                    Response.Redirect("../../Purchase/Purchase/OrderDetail.aspx?oid=" + oid.ToString() + "&t=view");  
                }
                else
                {
                    Response.Write("此订单号不存在");
                }
            }
        }
    }
}
