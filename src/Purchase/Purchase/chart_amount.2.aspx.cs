using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DNHelper;
using System.Data.SqlClient;

namespace purchase.purchase
{
    public class chart_amount : System.Web.UI.Page
    {
        protected RadioButtonList rbl_year;

        public int selYear = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if(!Page.IsPostBack)
	        {
                int year = DateTime.Today.Year;
                selYear = year;
                for (int i=-7;i<2;i++)
                {
                    rbl_year.Items.Add(new ListItem((year + i).ToString()));
                }
                try
                {
                    rbl_year.Items.FindByText(year.ToString()).Selected = true;
                }
                catch { }
	        }

        }

        protected void rbl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            selYear = int.Parse(rbl_year.SelectedItem.Value);
        }
    }
}
