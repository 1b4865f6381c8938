using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace purchase.purchase
{
    public partial class orders : System.Web.UI.Page
    {
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!Page.IsPostBack)
            {

                if (Request.Cookies["orders"] != null)
                {
                    ViewState["orders"] = Request.Cookies["orders"].Value;
                }

                else
                {
                    ViewState["orders"] = "0";
                }
                if (ViewState["orders"].ToString() == "0")
                {
                    btn_unprocessed.CssClass = "btn btn-success btn-flat"; btn_processed.CssClass = "btn btn-default btn-flat";
                    ph_css.Visible = false; btn_genorder.Visible = true;
                }

                if (ViewState["orders"].ToString() == "1")
                {
                    btn_unprocessed.CssClass = "btn btn-default btn-flat"; btn_processed.CssClass = "btn btn-success btn-flat";
                    ph_css.Visible = true; btn_genorder.Visible = false;                   
                }
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {


            if (!Page.IsPostBack)
            {


                Bind();

            }
        }
        public void Bind()
        {
            string sql = "";

            sql = "  select  category1name, sid,id, price, category3name,appuname, number,spec,code , supplyname, supplycode,intro,isgenorder  from v_orders   ";

            string where = " where  1=1 ";
            if (ViewState["orders"].ToString()!="9")
            {
                int state;
                int.TryParse(ViewState["orders"].ToString(), out state);
                where += " and  isgenorder=" + state;
            }

            if (txt_key.Text != "")
            {
                where += "  and category1name+' '+category3name+' '+code+ ' '+spec  like '%" + txt_key.Text.Replace("'", "''") + "%' ";
            }

            sql += where;
            sql += "     order by id  desc ";




            DataSet ds = DBHelper.Instance.ExeDataSet(sql);


            lv_lists.DataSource = ds;
            lv_lists.DataBind();

        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            //set current page startindex, max rows and rebind to false            
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            //rebing listview
            Bind();

        }

        protected void Search_Click(object sender, EventArgs e)
        {
            Bind();

        }



        protected void btn_audit_Click(object sender, EventArgs e)
        {

            Button btn = (Button)sender;
            ViewState["orders"] = btn.CommandArgument;
            if (btn.CommandArgument.ToString() == "0")
            {
                btn_unprocessed.CssClass = "btn btn-success btn-flat"; btn_processed.CssClass = "btn btn-default btn-flat";
                ph_css.Visible = false;
                btn_genorder.Visible =true;

            }

            if (btn.CommandArgument.ToString() == "1")
            {
                btn_unprocessed.CssClass = "btn btn-default btn-flat"; btn_processed.CssClass = "btn btn-success btn-flat";
                ph_css.Visible = true;
                btn_genorder.Visible = false;
            }

            Bind();
        }



    }
}
