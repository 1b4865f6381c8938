/*
 * Lists request lines from v_orders in a paged ListView, either unprocessed (isgenorder 0) or
 * processed (1), narrowed by an optional keyword. The current state is kept in
 * ViewState["orders"]: Page_Load seeds it from the orders cookie, btn_audit_Click changes it, and
 * Bind reads it to build the query. Bind runs in Page_PreRender on first load and again after
 * every search, page change or tab click.
 */
using System;

using System.Web.UI.WebControls;
using System.Data;
using System.Web;

namespace purchase.purchase
{
    public partial class orders : System.Web.UI.Page
    {
        #region 参数





        public int uid = 0;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;

            if (!this.Page.IsPostBack)
            {


                int cookieState;
                // A missing or non-integer cookie falls back to 0. Integers other than 0 and 1 are
                // kept but change no button styles.
                if (Request.Cookies["orders"] != null && int.TryParse(Request.Cookies["orders"].Value, out cookieState))
                {
                    this.ViewState["orders"] = Request.Cookies["orders"].Value;
                }
                else
                {
                    this.ViewState["orders"] = "0";
                }

                if (this.ViewState["orders"].ToString() == "0")
                {
                    this.btn_unprocessed.CssClass = "btn btn-success btn-flat";
                    this.btn_processed.CssClass = "btn btn-default btn-flat";
                    this.ph_css.Visible = false;
                    this.btn_genorder.Visible = true;

                }
                if (this.ViewState["orders"].ToString() == "1")
                {
                    this.btn_unprocessed.CssClass = "btn btn-default btn-flat";
                    this.btn_processed.CssClass = "btn btn-success btn-flat";
                    this.ph_css.Visible = true;
                    this.btn_genorder.Visible = false;

                }

            }


        }
        /// <summary>
        /// On first load, binding here happens after Page_Load has set ViewState["orders"].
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
            string sql = "";
            sql = "  select  category1name, sid,id, price, category3name,appuname, number,spec,code , supplyname, supplycode,intro,isgenorder  from v_orders   ";

            string condition = " where  1=1 ";

            //新订单是0，已处理订单是1
            if (this.ViewState["orders"].ToString() != "9")
            {
                // The value 9 skips this filter and lists every line; any other value is compared
                // with isgenorder.
                condition = condition + " and  isgenorder=" + this.ViewState["orders"];
            }



            if (this.txt_key.Text != "")
            {
                // The keyword is matched against the four fields joined with spaces, so it can
                // span two of them. Under SQL Server's default setting, a NULL in any field makes
                // the whole text NULL and the row never matches.
                condition = condition + "  and category1name+' '+category3name+' '+code+ ' '+spec  like '%" + this.txt_key.Text.Replace("'", "''") + "%' ";
            }



            sql = sql + condition;

            sql = sql + "     order by id  desc ";


            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }
        #region 自定义分页
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {

            // The pager records the new start row without rebinding; Bind then reloads all rows
            // and the pager shows the requested slice.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();

        }
        #endregion
        protected void Search_Click(object sender, EventArgs e)
        {

            Bind();

        }
        protected void btn_audit_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // CommandArgument carries the state, 0 for unprocessed and 1 for processed. It is kept
            // in view state for later searches and page changes but is not written back to the
            // cookie.
            this.ViewState["orders"] = b.CommandArgument;
            if (b.CommandArgument == "0")
            {
                this.btn_unprocessed.CssClass = "btn btn-success btn-flat";
                this.btn_processed.CssClass = "btn btn-default btn-flat";
                this.ph_css.Visible = false;
                this.btn_genorder.Visible = true;


            }
            if (b.CommandArgument == "1")
            {
                this.btn_unprocessed.CssClass = "btn btn-default btn-flat";
                this.btn_processed.CssClass = "btn btn-success btn-flat";
                this.ph_css.Visible = true;
                this.btn_genorder.Visible = false;

            }
            Bind();

        }
    }
}
