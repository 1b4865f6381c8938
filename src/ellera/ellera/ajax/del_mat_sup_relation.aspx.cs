/*
 * Removes a material-supplier link chosen by the id and defaults request values.
 */
using System;


namespace ellera.ellera.ajax
{
    public partial class del_mat_sup_relation : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string id = Request["id"];
            string defaults = Request["defaults"];

            // When defaults is "1", the supplier name, supplier code and price note held on the
            // purchase_categories row with this id are blanked, and no row is deleted.
            if (defaults == "1")
            {
           
                 System.Data.SqlClient.SqlParameter[] ps= new   System.Data.SqlClient.SqlParameter[]{new System.Data.SqlClient.SqlParameter("@id",id),
                                    new System.Data.SqlClient.SqlParameter("@defaults",defaults)};
             
                DBHelper.Instance.ExeNonquery("  update purchase_categories set supplyname='', supplycode='',pricenote='' where id=@id ",ps);
            }
            else
            {
                // Any other defaults value deletes the purchase_supply_product row with this id.
                System.Data.SqlClient.SqlParameter[] ps = new System.Data.SqlClient.SqlParameter[]{new System.Data.SqlClient.SqlParameter("@id",id),
                                        new System.Data.SqlClient.SqlParameter("@defaults",defaults)};
                DBHelper.Instance.ExeNonquery(" delete from purchase_supply_product where id=@id ",ps);
            }


        }
    }
}
