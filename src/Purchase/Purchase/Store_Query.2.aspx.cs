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
    public class Store_Query : System.Web.UI.Page
    {
        protected TextBox txt_key;
        protected TextBox txt_from;
        protected TextBox txt_to;
        protected Button btn_search;
        protected CheckBox cb_showlittle;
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

        public string GetStatus(object moq, object current)
        {
            float fm = float.Parse(moq.ToString());
            float fc = float.Parse(current.ToString());
            if (fm <= fc)
            {
                return "";
            }
            else
                return "<font color=red>库存不足</font>";
        }

    }
}
