/*
 * Same year picker as the amount chart, but the list runs one year further ahead. selYear is reset
 * to 0 on each postback unless the change handler sets it.
 */
using System;
using Purchase.BLL;

namespace purchase.purchase
{
    public class chart_num : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.RadioButtonList rbl_year;

        public int selYear = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                int curryear = DateTime.Today.Year;
                selYear = curryear;
                // Adds ten years, from seven before the current year through two after it.
                for (int i = -7; i < 3; i++)
                {
                    rbl_year.Items.Add(new System.Web.UI.WebControls.ListItem((curryear + i).ToString()));
                }
                try
                {
                    // The empty catch ignores the null returned when no item matches; the current
                    // year is always in the list.
                    rbl_year.Items.FindByText(curryear.ToString()).Selected = true;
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
