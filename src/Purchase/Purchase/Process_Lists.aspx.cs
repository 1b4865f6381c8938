/*
 * Lists purchase detail lines of approved requests (auditstatus 1) whose process is neither 2 nor
 * 4, in a paged ListView. Three tab buttons choose whether to show lines with no generated order,
 * with one, or all of them. thetypes carries that choice only within the current request and is
 * read by Bind. Each row gets a client-side button that either opens order generation or views the
 * existing order. The "del" command cancels a request unless it is already finished, and logs the
 * cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;
using System.Data;
namespace purchase.purchase
{
    public partial class Process_Lists : System.Web.UI.Page
    {
        public int uid = 0;
        /// <summary>
        /// "0" means no order generated, "1" means generated and "" means no filter. The field is
        /// re-initialised to "0" on every request, so rebinds from paging or cancelling use the "0"
        /// filter.
        /// </summary>
        string thetypes = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
           

               
                // The first load highlights the not-generated tab, matching thetypes' default.
                btn_ungen.CssClass = "btn btn-success btn-flat";
                btnall.CssClass = "btn btn-default btn-flat";
                btn_gen.CssClass = "btn btn-default btn-flat";
            }

            
        }

        /// <summary>
        /// Binds on the first request only. Postbacks bind from their own event handlers instead.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Bind();
            }
        }

        public void Bind()
        {
            string sql = @" select  filename,
 purchase_sessiondetails.id, 
purchase_sessiondetails.createdate,
purchase_sessiondetails.isgenorder, 
category1name,category2name, category3name as product ,spec,piece, number, price,

  sid, intro, appusername, appdept   from purchase_sessiondetails inner join purchase_session_lists on 
purchase_sessiondetails.sid=purchase_session_lists.id
where process<>2 and process<>4  and auditstatus=1  ";
            // Starting with " 1=1 " lets each later condition begin with "and" whether or not
            // earlier ones were added.
            string where = " 1=1 ";
            if (thetypes == "")
            {

            }
            else
            {
                // "0" adds isgenorder=0, and any other number adds isgenorder <>'0'. For example,
                // "1" yields " 1=1  and isgenorder <>'0'". An empty thetypes skips this block.
                if (int.Parse(thetypes) == 0)
                {
                    where += " and isgenorder=" + thetypes;
                }
                else
                {
                    where += " and isgenorder <>'0'";
                }
            }


             // The id box is parsed as an integer before it is appended, so non-numeric input
             // throws a FormatException.
             if (txt_id.Text !="")
            {
                where += " and purchase_sessiondetails.id=" + int.Parse(txt_id.Text).ToString();
            }

            

            // The built conditions join the fixed approval and process filters, and the newest
            // detail ids come first.
            sql += " and " + where;
            sql += "     order by purchase_sessiondetails.id desc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            this.lv_lists.DataSource =  ds;
            this.lv_lists.DataBind();
        }
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {


          

            // Only data rows are handled. Lines with isgenorder "0" show the generate button,
            // which opens OrderDetail.aspx with the line id. Other lines show the view button,
            // which opens the report page with sid and ids. Both scripts return false, so no
            // postback occurs.
            switch (e.Item.ItemType)
            {

               
                case ListViewItemType.DataItem:
                    ListViewDataItem item = (ListViewDataItem)e.Item;
                    DataRowView drv = (DataRowView)item.DataItem;
                   
                  
                    Button btnView = item.FindControl("btn_view") as Button;
                    Button btnGen = item.FindControl("btn_gen") as Button;
                    String isgenorder = drv.Row["isgenorder"].ToString();
                  
                    if (isgenorder=="0")
                    {
                        btnGen.Visible=true;
                        btnView.Visible = false;
                        btnGen.OnClientClick = "window.open('OrderDetail.aspx?ids=" + drv.Row["id"].ToString()+"');return false;";
                        
                    }
                    else
                    {
                        btnGen.Visible = false;
                        btnView.Visible=true;
                        btnView.OnClientClick = "window.open('../../ellera/ellera/r.aspx?t=orderdetail&sid=" + drv.Row["sid"].ToString() + "&ids=" + drv.Row["id"].ToString() + "');return false;";
                    }



                  
                   

                    break;
               
            }
        }
        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                // The argument is parsed as an integer and used as a purchase_session_lists id.
                // Requests with auditstatus 1 or -1 are refused with a message.
                string id = int.Parse(e.CommandArgument.ToString()).ToString();
                string auditstatus = DBHelper.Instance.ExeScalar(" select auditstatus from purchase_session_lists where id=" + id).ToString();
                if (auditstatus == "1" || auditstatus == "-1")
                {
                    Helper.Result(this.Page, "该记录已经完成，无法在进行取消操作");
                    return;
                }
                // Process 2 is excluded by Bind's query, so the cancelled request's lines vanish
                // from the list after the rebind below.
                DBHelper.Instance.ExeNonquery(" update purchase_session_lists set process=2 , auditstatus=-2  where id=" + id);
                PurchaseHelper.InsertLog(id.ToString(), UserHelper.GetUserName, UserHelper.GetUserName + "取消了ID为" + id.ToString() + "的采购申请", "已取消", UserHelper.GetUserId.ToString(), "0");
                Bind();
            }
        }
        /// <summary>
        /// Paging data isn't bound automatically here because the ListView's source is set in code,
        /// so the page window is set without binding and then Bind rebinds.
        /// </summary>
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            //rebind List View  
            Bind();
        }
        /// <summary>
        /// Clearing thetypes makes the id search cover lines with and without generated orders.
        /// </summary>
        protected void Search_Click(object sender, EventArgs e)
        {
            thetypes = "";
            Bind();
        }
        /// <summary>
        /// The generate-order button is visible only on the not-generated tab. The other two
        /// handlers hide it.
        /// </summary>
        protected void btn_ungen_Click(object sender, EventArgs e)
        {
                this.btn_genorder.Visible = true;
                thetypes = "0";
                btn_ungen.CssClass = "btn btn-success btn-flat";
                btnall.CssClass = "btn btn-default btn-flat";
                btn_gen.CssClass = "btn btn-default btn-flat";
                Bind();
        }

        protected void btn_gen_Click(object sender, EventArgs e)
        {
            this.btn_genorder.Visible = false;
            thetypes = "1";
            btn_ungen.CssClass = "btn btn-default btn-flat";
            btnall.CssClass = "btn btn-default btn-flat";
            btn_gen.CssClass = "btn btn-success btn-flat";
            Bind();
        }

        protected void btnall_Click(object sender, EventArgs e)
        {
            this.btn_genorder.Visible = false;
            thetypes = "";
        
            btn_ungen.CssClass = "btn btn-default btn-flat";
            btnall.CssClass = "btn btn-success btn-flat";
            btn_gen.CssClass = "btn btn-default btn-flat";
            Bind();
        }
    }
}
