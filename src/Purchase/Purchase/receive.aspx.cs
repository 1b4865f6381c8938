/*
 * Lists purchase orders under two tabs, not received (isreceive=0) and received (1), with keyword
 * search and paging, and marks the checked orders received. The current tab is kept in
 * ViewState["isreceive"]. It is seeded on first load from the "isreceive" cookie and changed by
 * the two tab buttons through their CommandArgument. Every handler finishes by calling Bind, which
 * reads that value for its filter. The tab also switches the button styles, shows the process
 * button only on the not-received tab, and toggles two placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;

namespace purchase.purchase
{
    public partial class Receive : Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The cookie value wins when present; without the cookie the not-received tab is
                // shown.
                ViewState["isreceive"] = "0";
                if (Request.Cookies["isreceive"] != null)
                {
                    ViewState["isreceive"] =Request.Cookies["isreceive"].Value;
                }
                else
                {
                    ViewState["isreceive"] = "0";
                }

                // Any stored value other than "0" shows the received tab's styling.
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
        public void Bind()
        {

            string sql = @"  SELECT  isrk, id  , incompany, codes,supplycode,  ordernum,userdept, paycircle, proname,adddate, supplyname, companycontact, orderdate,payment ,note  FROM  [purchase_order_lists] where 1=1";

            int isreceive = 0;
            // TryParse turns the stored string into an int, so only a number reaches the filter;
            // an unparsable value filters on 0.
            int.TryParse(ViewState["isreceive"].ToString(), out isreceive);
            sql += " and isreceive="+ isreceive;
            if(txt_key.Text!="")
            { 
            // The keyword is matched against order number, project name, codes and supplier name
            // joined with spaces, so a term found in any of them matches.
            sql += @"   and ordernum+' '+proname+' '+codes+' '+supplyname like '%" + txt_key.Text.Replace("'", "''") + @"%' "; 
            }

            sql += @"     order by  id desc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager is moved to the requested page before rebinding, so the ListView renders
            // that page.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }

        protected void Search_Click(object sender, EventArgs e)
        {
            Bind();
        }

         
        protected void btn_receive_click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // The tab buttons carry "0" or "1". The value is stored before the style branches so
            // that Bind filters on it.
            ViewState["isreceive"] = btn.CommandArgument;
            if (btn.CommandArgument == "0")
            {
                btn_unreceive.CssClass = "btn btn-success btn-flat";
                btn_receive.CssClass = "btn btn-default btn-flat";

                btn_processorder.Visible = true;
                pl_noborder.Visible = false;
                ph_css.Visible = false;

            }
            if (btn.CommandArgument == "1")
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
          
            // The comma-separated ids come from the posted hidden field. Only integer parts are
            // kept; for example, "3, x,7" yields "3,7" for the IN list.
            string ids = Request["hf_ids"];
            List<string> idlist = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                {
                    idlist.Add(value.ToString());
                }
            }
            // The update is skipped when no valid id remains, because an empty IN list would not
            // run. Each marked order gets today's receive date.
            if (idlist.Count > 0)
            {
                DBHelper.Instance.ExeNonquery("update purchase_order_lists set isreceive=1 , receivedate=getdate() where id in (" + string.Join(",", idlist) + @");");
            }

            Bind();
            // Session entry "c" is cleared after the list is refreshed.
            Session["c"] = null;
        }
    }
}
