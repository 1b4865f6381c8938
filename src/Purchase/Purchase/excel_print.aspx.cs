/*
 * Shows, for one day, each category3name's summed number and smallest piece across all purchase
 * sessions created that day, paged through pg2 into rpt_list. The day comes from the "t" query
 * string, or today when it is absent. The button reloads the page with the typed date in the query
 * string, so Page_Load binds afresh.
 */
namespace purchase.purchase
{
    using SiteUtils;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class excel_print : System.Web.UI.Page
    {
        public string printdate = "";
        public string prucasedate = "";
        protected Button Button1;
        protected HtmlForm form1;
        protected HtmlHead Head1;
        protected Label lbl_order;
        protected Label lbl_print1;
        protected SiteUtils.CollectionPager pg2;
        protected Repeater rpt_list;
        protected TextBox txt_from;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Both dates default to today; Bind then replaces prucasedate with the chosen day.
                this.printdate = this.prucasedate = DateTime.Now.ToString("yyyy-MM-dd");
                this.txt_from.Text = DateTime.Now.ToString("yyyy-MM-dd");
                if (base.Request.QueryString["t"] != null)
                {
                    this.txt_from.Text = base.Request.QueryString["t"];
                }
                this.Bind();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            base.Response.Redirect("excel_print.aspx?t=" + this.txt_from.Text);
        }

        public void Bind()
        {
            this.prucasedate = this.txt_from.Text;
            this.printdate = DateTime.Now.ToString("yyyy-MM-dd");
            // DATEDIFF in days equal to zero matches any createdate on the same calendar day as
            // the entered text, whatever its time. Single quotes are doubled before the text goes
            // into the query.
            string cmdText = "   SELECT    category3name as 品名, sum(number) as number,MIN(piece) as 单位   from purchase_sessiondetails  inner join purchase_session_lists on purchase_sessiondetails.sid=purchase_session_lists.id  where DATEDIFF(dd,purchase_session_lists.createdate,'" + this.txt_from.Text.Replace("'", "''") + "')=0    group by category3name      ";
            DataSet dataSet = DBHelper.Instance.ExeDataSet(cmdText);
            Helper.PagedList(this.pg2, this.rpt_list, dataSet);
        }
    }
}
