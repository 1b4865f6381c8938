/*
 * Fills two repeaters on the first request only, one with department names from users_dept and one
 * with user rows from users_users, ordered by department and then display name. BindCat runs both
 * queries and binds both lists, and a radio list change calls it again.
 */
using System;
using System.Data;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.HtmlControls;

namespace purchase.purchase
{
    public class Pop_Users : Page
    {
        protected HtmlForm form1;
        protected Repeater rpt_cat;
        protected Repeater rpt_lists;

        private DataView dv = new DataView();
        private String sql = "";
        private String usersSql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps postbacks from re-running both queries.
            if (!Page.IsPostBack)
            {
                this.BindCat();
            }
        }
        public void BindCat()
        {
            sql = " select catname as name from users_dept order by catname asc  ";
            // The department column is selected twice, so each row carries the same value under
            // both keys and dept.
            usersSql = " select staffcode, uid, department as keys ,displayname ,username, email,tel,department as dept  from users_users order by department asc ,displayname asc ";
            
                rpt_cat.DataSource = DBHelper.Instance.ExeDataSet(sql);
                rpt_cat.DataBind();

            

            rpt_lists.DataSource = DBHelper.Instance.ExeDataSet(usersSql);
            rpt_lists.DataBind();
          
        }
      

        
        protected void btnFilter(Object sender, EventArgs e)
        {
            Object o = ((LinkButton)sender).CommandArgument;
         
        }
  
       

        protected void rbl_types_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-runs both queries, which do not use the selected item, so the lists come back
            // unchanged apart from database changes.
            this.BindCat();
        }

    }
}
