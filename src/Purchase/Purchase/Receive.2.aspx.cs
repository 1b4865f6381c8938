using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.purchase
{
    public partial class Receive : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewState["isreceive"] = "0";
                if (Request.Cookies["isreceive"] != null)
                {
                    ViewState["isreceive"] = Request.Cookies["isreceive"].Value;
                }

                else
                {
                    ViewState["isreceive"] = "0";
                }
                if (ViewState["isreceive"].ToString() == "0")
                {
                    btn_unreceive.CssClass = "btn btn-success btn-flat";
                    btn_receive.CssClass = "btn btn-default btn-flat";
                    btn_processorder.Visible = true;
                    pl_noborder.Visible = false;

                    ph_css.Visible = false;



                }
                else
                {
                    btn_unreceive.CssClass = "btn btn-default btn-flat";
                    btn_receive.CssClass = "btn btn-success  btn-flat";
                    btn_processorder.Visible = false;
                    pl_noborder.Visible = true;
                    ph_css.Visible = true;


                }
                Bind();
            }
        }

        public int uid = 0;


        public void Bind()
        {
            string sql = "";

            sql = "  SELECT  id  , incompany, codes,supplycode,  ordernum,userdept, paycircle, proname,adddate, supplyname, companycontact, orderdate,payment ,note  FROM  [purchase_order_lists] where 1=1";
            int isreceive;
            int.TryParse(ViewState["isreceive"].ToString(), out isreceive);
            sql += " and isreceive=" + isreceive;

            if (txt_key.Text != "")
            {

                sql += "   and ordernum+' '+proname+' '+codes+' '+supplyname like '%" + txt_key.Text.Replace("'", "''") + "%' ";

            }
            sql += "     order by  id desc ";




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



        protected void btn_receive_click(object sender, EventArgs e)
        {
            Button btn_apply = (Button)sender;
            ViewState["isreceive"] = btn_apply.CommandArgument;
            if (btn_apply.CommandArgument.ToString() == "0")
            {
                btn_unreceive.CssClass = "btn btn-success btn-flat";
                btn_receive.CssClass = "btn btn-default btn-flat";
                btn_processorder.Visible = true;
                pl_noborder.Visible = false;

                ph_css.Visible = false;

            }
            if (btn_apply.CommandArgument.ToString() == "1")
            {
                btn_unreceive.CssClass = "btn btn-default btn-flat";
                btn_receive.CssClass = "btn btn-success  btn-flat";
                btn_processorder.Visible = false;
                pl_noborder.Visible = true;
                ph_css.Visible = true;


            }

            Bind();
        }

        protected void btn_processorder_Click(object sender, EventArgs e)
        {
            string ids = Request["hf_ids"];
            List<string> idList = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    idList.Add(id.ToString());
                }
            }
            if (idList.Count > 0)
            {
                DBHelper.Instance.ExeNonquery("update purchase_order_lists set isreceive=1 , receivedate=getdate() where id in (" + string.Join(",", idList) + ");");
            }
            Bind();
            Session["c"] = null;
        }
    }
}
