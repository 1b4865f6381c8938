/*
 * Maintains the top-level rows of purchase_categories. The add form inserts a row with parentid 0,
 * and gv_list with SqlDataSource1 edits and deletes the existing rows. Every write clears the
 * "categories" and "categories_py" cache entries and the "cattables" session entry, so the next
 * read rebuilds them. When the pinyin box is left empty, both insert and row update fill it from
 * the category name through Pinyin.GetFirst before writing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;

namespace purchase.purchase
{
    public partial class Cat_1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Re-runs gv_list's data binding so the row that was just inserted appears in the grid.
        /// </summary>
        public void Bind()
        {

            gv_list.DataBind();
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string pinyin = txt_pinyin.Text;
            // An empty pinyin box means the value comes from Pinyin.GetFirst applied to the
            // category name.
            if (pinyin == "")
            {
                pinyin = Pinyin.GetFirst(txt_catname.Text);
            }

            string sql = "  insert into purchase_categories (catname,parentid,iscat,pinyin) values(@catname,@parentid,@iscat,@pinyin) ";


            // A parentid of "0" is what makes the new row top-level, and iscat 1 marks it as a
            // category among the other rows kept in purchase_categories.
            System.Data.SqlClient.SqlParameter[] paras ={
			                                    new System.Data.SqlClient.SqlParameter("@catname",  txt_catname.Text),
                                                new System.Data.SqlClient.SqlParameter("@parentid", "0"),
                                                new System.Data.SqlClient.SqlParameter("@iscat", 1),
                                                   new System.Data.SqlClient.SqlParameter("@pinyin", pinyin ),
			                                    
                                                                                  
                                                                               
                                              };
            DBHelper.Instance.ExeNonquery(sql, paras);
            txt_catname.Text = "";
            txt_pinyin.Text = "";
            // These keys are dropped after the insert so cached category lists don't miss the new
            // row.
            Cache.Remove("categories");
            Cache.Remove("categories_py");
            Session["cattables"] = null;
            Bind();
        }

        /// <summary>
        /// Runs before SqlDataSource1 sends its update, so the caches are cleared even though the
        /// grid, not this code, writes the row.
        /// </summary>
        protected void SqlDataSource1_Updating(object sender, SqlDataSourceCommandEventArgs e)
        {
            Cache.Remove("categories");
            Cache.Remove("categories_py");
            Session["cattables"] = null;
        }
        /// <summary>
        /// Edited cells are read by position: cell 1 holds the name box and cell 2 the pinyin box,
        /// so reordering grid columns breaks these casts. Setting the update parameter's
        /// DefaultValue makes the data source write the derived pinyin.
        /// </summary>
        protected void gv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = this.gv_list.Rows[e.RowIndex];
            string pinyin = ((TextBox)row.Cells[2].Controls[0]).Text;
            if (pinyin == "")
            {

                string catname = ((TextBox)row.Cells[1].Controls[0]).Text;
                pinyin = Pinyin.GetFirst(catname);


            }
            this.SqlDataSource1.UpdateParameters["pinyin"].DefaultValue = pinyin;
        }
        /// <summary>
        /// Clears the same cache and session keys before the grid's delete runs.
        /// </summary>
        protected void SqlDataSource1_Deleting(object sender, SqlDataSourceCommandEventArgs e)
        {
            Cache.Remove("categories");
            Cache.Remove("categories_py");
            Session["cattables"] = null;
        }
   
    }
}
