/*
 * Shows one product's movement history. It unions outgoing request lines with incoming stock-in
 * lines and sorts them newest first. Outgoing lines exclude process 2 and keep only isgive 0 or 1.
 * Incoming lines use the supplier columns in the department and user positions, are typed 入库, and
 * carry -9 as isreturn. UNION also removes identical rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public partial class history : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int id;
            // A missing or non-numeric id leaves id at 0, so the query filters on product_id 0.
            int.TryParse(Request.QueryString["id"], out id);

            var sql = $@"
select * from
(
select appdept,appusername,ck_type,product_name,number,price,spec,zccode,purchase_session_lists.createdate,isreturn,purchase_session_lists.reason as note from purchase_session_lists inner  join  purchase_sessiondetails
on purchase_session_lists.id=purchase_sessiondetails.sid where process<>2 and (isgive=0 or isgive=1)
and product_id={id}
union 
select  supplyname,supplycontactname,'入库',product_name,number,price,spec,zccode,pi_date,-9 as isreturn,purchase_po_in_lists.note from purchase_po_in_lists inner join purchase_po_in_details
on purchase_po_in_lists.id=purchase_po_in_details.po_in_id where product_id={id}
) A order by createdate  desc 
";
            var ds= DBHelper.Instance.ExeDataSet(sql);
            gv_list.DataSource = ds; gv_list.DataBind();
        }
    }
}
