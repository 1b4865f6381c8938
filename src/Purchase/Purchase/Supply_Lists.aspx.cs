/*
 * Lists suppliers, with a keyword box and a group drop-down, and deletes selected rows in bulk.
 * Page_Load fills the group list once. Searching only rebinds ListView1, whose rows come from
 * SqlDataSource1. btn_del reads a comma-separated id list posted in the hf_ids field, keeps only
 * the integer entries, deletes those rows and rebinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace purchase.purchase
{
    public class Supply_Lists : System.Web.UI.Page
    {
        protected global::purchase.UserControl.SupplyTab SupplyTab1;
        protected UpdatePanel UpdatePanel2;
        protected TextBox txt_key;
        protected DropDownList ddl_group;
        protected Button btn_search;
        protected LinkButton btn_del;
        protected ListView ListView1;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Binding to a DataSet uses its first table. No ORDER BY is given here, so the
                // group order is whatever the database returns.
                ddl_group.DataSource = DBHelper.Instance.ExeDataSet("select groupname from purchase_supply_group");
                ddl_group.DataTextField = "groupname";
                ddl_group.DataValueField = "groupname";
                ddl_group.DataBind();
            }
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {

        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            ListView1.DataBind();
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            // Request[...] searches the query string, form, cookies and server variables, so
            // hf_ids is read whichever way it was sent.
            string ids = Request["hf_ids"];

            List<string> idList = new List<string>();
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (string part in ids.Split(','))
                {
                    int value;
                    // Only entries that parse as integers survive. For example, "3, x,12" becomes
                    // ["3","12"] and yields "Id in (3,12)", so only digits and commas reach the
                    // SQL.
                    if (int.TryParse(part.Trim(), out value))
                    {
                        idList.Add(value.ToString());
                    }
                }
            }

            // An empty list skips the delete, which avoids sending an empty "in ()" clause.
            if (idList.Count > 0)
            {
                string sql = " delete from purchase_supply where Id in (" + string.Join(",", idList) + ") ";
                DBHelper.Instance.ExeNonquery(sql);
            }

            ListView1.DataBind();
          
        }
    }
}
