/*
 * Search page for material-supplier links, where the search button rebinds gv_list so that its
 * data source runs again on the postback.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ellera.ellera
{
    public partial class mat_sup_relation : System.Web.UI.Page
    {
        public bool isen = false;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            gv_list.DataBind();
        }
    }
}
