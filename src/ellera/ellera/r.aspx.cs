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
                string sql = " declare @oid int  select @oid=oid from purchase_order_details where sid=@sid and siddetailid=@ids ; ";
                sql += " select * from purchase_order_lists where  id=@oid ";
                object obj = DBHelper.Instance.ExeScalar(sql, _ps);

                Response.Redirect("../../Purchase/Purchase/OrderDetail.aspx?oid=" + obj + "&t=view");
            }
            if (_type == "material")
            {
                if (Request.QueryString["defaults"] == "1")
                {
                    Response.Redirect("../../Purchase/Purchase/Product_AddEdit.aspx?id=" + Request.QueryString["id"]);  
                }
                else
                {
                    System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@code", _code) };
                    string sql = "select id from purchase_categories where code=@code";
                    object obj = DBHelper.Instance.ExeScalar(sql, _ps);

                    Response.Redirect("../../Purchase/Purchase/Product_AddEdit.aspx?id=" + obj);  
                
                }
            }
            if (_type == "supply")
            {

                System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@code", _code) };
                string sql = "select id from purchase_supply where supplycode=@code";
                object obj = DBHelper.Instance.ExeScalar(sql, _ps);
                if (obj != null)
                {

                    Response.Redirect("../../Purchase/Purchase/Supply_Addedit.aspx?id=" + obj);
                }
                else
                {
                    Response.Write("此供应商号不存在");
                }
            }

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
                System.Data.SqlClient.SqlParameter[] _ps = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@po", Request.QueryString["po"]) };
                string str = " select id from purchase_order_lists where ordernum=@po";
                object _obj = DBHelper.Instance.ExeScalar(str, _ps);
                if (_obj != null)
                {
                    Response.Redirect("../../Purchase/Purchase/OrderDetail.aspx?oid=" + _obj.ToString() + "&t=view");  
                }
                else
                {
                    Response.Write("此订单号不存在");
                }
            }
        }
    }
}
