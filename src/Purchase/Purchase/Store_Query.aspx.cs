/*
 * Searches stored items and flags those whose current quantity is below a minimum. btn_search only
 * rebinds ListView1, so the query runs again with whatever the data source reads from the filter
 * controls. SqlDataSource1_Selected shows the row count, and GetStatus turns a minimum and a
 * current quantity into warning markup.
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
    public class Store_Query : System.Web.UI.Page
    {
        protected UpdatePanel pnl;
        protected TextBox txt_key;
        protected TextBox txt_from;
        protected TextBox txt_to;
        protected Button btn_search;
        protected CheckBox cb_showlittle;
        protected Label lbl_total;
        protected ListView ListView1;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                
            }
            
        }
        protected void btn_search_Click(object sender, EventArgs e)
        {
            ListView1.DataBind();
        }

        public string GetStatus(object moq,object current)
        {
            // Both values are parsed from their text as floats, so a null or non-numeric value
            // throws here.
            float m = float.Parse(moq.ToString());
            float c = float.Parse(current.ToString());
            // For example, a minimum of 10 with a current quantity of 4 returns the red
            // "insufficient stock" markup, while equal values return an empty string.
            if (m <= c)
            {
                return "";
            }
            else
                return "<font color=red>库存不足</font>";
        }

        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            lbl_total.Text = e.AffectedRows.ToString();
        }
    }
}
