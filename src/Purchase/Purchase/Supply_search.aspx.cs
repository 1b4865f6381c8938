/*
 * Fills rpt_list with supplier names and codes, filtered by the keyword in txt_key. Bind runs on
 * the first load and again on each search click. The match is made against supplyname and
 * supplycode joined together, so a keyword that spans the end of the name and the start of the
 * code also matches.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;

namespace purchase.purchase
{
    public class Supply_search : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txt_key;
        protected Button btn_search;
        protected Repeater rpt_list;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        public void Bind()
        {
            // Doubling single quotes keeps the keyword inside the SQL string literal. An empty
            // keyword replaces the query with the unfiltered one.
            string sql = " select supplyname, supplycode from purchase_supply where supplyname+supplycode like '%" + txt_key.Text.Replace("'", "''") + "%' ";
            if (txt_key.Text == "")
            {
                sql = " select supplyname, supplycode from purchase_supply";
            }
            rpt_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
            rpt_list.DataBind();


        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
