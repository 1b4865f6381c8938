/*
 * Shows a purchase order for one or more request lines and lets the buyer edit, trim and confirm
 * it. Page_Load reads the comma list of line ids from the query string "ids" and takes one of two
 * paths. In view mode (t=view) it reloads a saved order from purchase_order_lists; otherwise it
 * gathers supplier, buyer and company data from v_orders, users_users and purchase_company.
 * BindProduct fills the line repeaters and caches the line table in ViewState["neworder"], which
 * btn_update_Click rebuilds after edits. btn_agree_Click then marks the lines as ordered and
 * inserts the order header and detail rows, taking both from the same panel controls.
 */
using Purchase.BLL;
using System;

namespace purchase.purchase
{
    public class OrderDetail : System.Web.UI.Page
    {
        #region 参数
        protected System.Web.UI.HtmlControls.HtmlForm fm;
        protected System.Web.UI.WebControls.HiddenField hf_sid;
        protected System.Web.UI.WebControls.HiddenField hf_sids;
        protected System.Web.UI.WebControls.HiddenField hf_id;
        protected System.Web.UI.WebControls.HiddenField hf_ids;
        protected System.Web.UI.WebControls.HiddenField hf_sapid;

        protected System.Web.UI.WebControls.TextBox txt_orderno;
        protected System.Web.UI.WebControls.TextBox txt_date;
        protected System.Web.UI.WebControls.Label lbl_sid;
        /// <summary>
        /// TextBoxes and DropDownLists inside pnl_1 and pnl_4 are read and written by ClientID, so
        /// their IDs double as purchase_order_lists column names, with DropDownLists losing the
        /// ddl_ prefix.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pnl_1;
        protected System.Web.UI.WebControls.TextBox supplyname;
        protected System.Web.UI.WebControls.TextBox supplygroup;
        protected System.Web.UI.WebControls.TextBox companyname;
        protected System.Web.UI.WebControls.TextBox supplycode;
        protected System.Web.UI.WebControls.TextBox supplycontact;
        protected System.Web.UI.WebControls.TextBox companycontact;
        protected System.Web.UI.WebControls.TextBox supplytel;
        protected System.Web.UI.WebControls.TextBox companytel;
        protected System.Web.UI.WebControls.TextBox supplyfax;
        protected System.Web.UI.WebControls.TextBox companyfax;
        protected System.Web.UI.WebControls.TextBox supplyemail;
        protected System.Web.UI.WebControls.TextBox companyemail;
        protected System.Web.UI.WebControls.Panel pnl_normal;
        protected System.Web.UI.WebControls.Repeater rpt_details;
        protected System.Web.UI.WebControls.Button btn_edit;
        protected System.Web.UI.WebControls.Panel pnl_edit;
        protected System.Web.UI.WebControls.Repeater rpt_edit;
        protected System.Web.UI.WebControls.Button btn_update;
        protected System.Web.UI.WebControls.Button btn_remove;
        protected System.Web.UI.WebControls.Panel pnl_4;
        protected System.Web.UI.WebControls.TextBox userdept;
        protected System.Web.UI.WebControls.DropDownList ddl_incoterm;
        protected System.Web.UI.WebControls.TextBox address;
        protected System.Web.UI.WebControls.DropDownList ddl_paycircle;
        protected System.Web.UI.WebControls.DropDownList ddl_invoicetype;
        protected System.Web.UI.WebControls.TextBox taxrate;
        protected System.Web.UI.WebControls.TextBox incompany;
        protected System.Web.UI.WebControls.DropDownList ddl_payment;
        protected System.Web.UI.WebControls.TextBox note;

        protected System.Web.UI.WebControls.Button btn_agree;

        public string sids = "0";
        public string sid = "0";
        /// <summary>
        /// Set from the query string on every request, postbacks included, and formatted by
        /// Helper.FormatIds. btn_agree_Click and btn_calcel_Click use it as the current selection.
        /// </summary>
        public string ids = "0";
        public string id = "0";
        /// <summary>
        /// Shared scratch text that each method overwrites before use.
        /// </summary>
        public string sql = "";

        public string username = "";
        public int uid = 0;
        protected System.Web.UI.WebControls.PlaceHolder ph_pdf;
        /// <summary>
        /// True only when the query has t=view. It selects the reload-a-saved-order path in
        /// Page_Load and BindProduct.
        /// </summary>
        public bool isview = false;
        protected System.Web.UI.WebControls.PlaceHolder ph_view;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            string purchaseuser = "";
            ids = Request.QueryString["ids"];
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;


            if (!string.IsNullOrEmpty(ids))
            {
                // The raw query value is validated before it is URL-decoded and formatted. An
                // invalid list ends the request with a message and a redirect to default.aspx.
                bool islegal = SqlFilter.isIDsValid(ids);
                if (!islegal)
                {
                    Helper.Result(this, "参数错误", "default.aspx");
                    return;
                }
                ids = Helper.FormatIds(Server.UrlDecode(ids));
            }


            // This check also runs on postbacks, so view mode and sid persist through button
            // clicks as long as the URL keeps t=view.
            if (Request.QueryString["t"] == "view")
            {
                ph_pdf.Visible = true;
                this.isview = true;
                ph_view.Visible = true;
                sid = Request.QueryString["sid"];
            }

            if (!this.Page.IsPostBack)
            {
                hf_ids.Value = ids;


                if (ids != null)
                {
                    // The first id stands in for the whole selection when supplier and terms are
                    // loaded. For example, ids 5,8 gives hf_id 5, and only that line's v_orders
                    // row is read.
                    hf_id.Value = ids.Split(',')[0];
                }

                // An anonymous request is allowed only when g=p and it comes from the local
                // machine; the PDF placeholder is then hidden. Every other anonymous request is
                // sent to the login page.
                if (uid <= 0)
                {
                    if (Request.QueryString["g"] == "p" && Request.IsLocal)
                    {
                        ph_pdf.Visible = false;
                    }
                    else
                    {
                        Response.Redirect("~/Book/login.aspx");
                        return;
                    }
                }



                // Today's date is only a default; view mode overwrites it with the stored
                // orderdate.
                txt_date.Text = DateTime.Now.ToString("yyyy-MM-dd");

                // No DataValueField is set, so each item's value equals its paramname text.
                // Assigning Text later selects by that name, and btn_agree_Click stores
                // SelectedItem.Value, which is the same name.
                ddl_incoterm.DataSource = PurchaseHelper.GetParam("incoterm");
                ddl_incoterm.DataTextField = "paramname";
                ddl_incoterm.DataBind();

                ddl_paycircle.DataSource = PurchaseHelper.GetParam("paycircle");
                ddl_paycircle.DataTextField = "paramname";
                ddl_paycircle.DataBind();

                ddl_invoicetype.DataSource = PurchaseHelper.GetParam("invoicetype");
                ddl_invoicetype.DataTextField = "paramname";
                ddl_invoicetype.DataBind();

                ddl_payment.DataSource = PurchaseHelper.GetParam("payment");
                ddl_payment.DataTextField = "paramname";
                ddl_payment.DataBind();

                if (isview)
                {

                    string txt = "";

                    // An explicit oid loads that order directly; int.Parse throws on non-numeric
                    // text.
                    if (Request.QueryString["oid"] != null)
                    {
                        //查询lists
                        int oid = int.Parse(Request.QueryString["oid"]);
                        sql = " select * from purchase_order_lists where id=" + oid.ToString() + " ; ";

                    }
                    else
                    {
                        //生成订单后，产品表是PO环节的了
                        sql = " declare @oid int  select @oid=oid from purchase_order_details where sid=" + long.Parse(Request.QueryString["sid"]).ToString() + " and siddetailid=" + long.Parse(Request.QueryString["ids"]).ToString() + " ; ";
                        // Without an oid, the order is found through a detail row: sid plus ids
                        // (here a single line id parsed with long.Parse) match siddetailid, and
                        // that row's oid feeds the header query. The assigning SELECT returns no
                        // result set, so Tables[0] below is the header row.
                        sql += " select * from purchase_order_lists where  id=@oid ";
                    }




                    System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                    // Only the first row is used; an empty result throws here.
                    System.Data.DataRow dr = ds.Tables[0].Rows[0];

                    txt_orderno.Text = dr["ordernum"].ToString();
                    txt_date.Text = DateTime.Parse(dr["orderdate"].ToString()).ToString("yyyy-MM-dd");
                    // Each TextBox in pnl_1 is filled from the column named by its ClientID, e.g.
                    // supplyname reads dr["supplyname"]. Other control types are skipped.
                    foreach (System.Web.UI.Control c in pnl_1.Controls)
                    {
                        txt = c.ClientID;
                        if (c is System.Web.UI.WebControls.TextBox)
                        {
                            ((System.Web.UI.WebControls.TextBox)c).Text = dr[c.ClientID].ToString();
                        }
                    }

                    foreach (System.Web.UI.Control c in pnl_4.Controls)
                    {
                        txt = c.ClientID;
                        if (c is System.Web.UI.WebControls.TextBox)
                        {
                            ((System.Web.UI.WebControls.TextBox)c).Text = dr[c.ClientID].ToString();
                        }
                        // A DropDownList maps to the column without the ddl_ prefix, e.g.
                        // ddl_payment reads dr["payment"].
                        if (c is System.Web.UI.WebControls.DropDownList)
                        {
                            ((System.Web.UI.WebControls.DropDownList)c).Text = dr[c.ClientID.Replace("ddl_", "")].ToString();
                        }
                    }

                }
                else
                {
                    //隐藏域的sid是相同的
                    sql = " select   sid, supplycode,supplyname,groupname,contactname,email,mobile,fax,tel, taxrate, purchaseuser,invoicetype, payment, paycircle, incoterm from v_orders where id=" + hf_id.Value + " ; ";
                    // One batch returns two result sets: Tables[0] is the v_orders row of hf_id
                    // with supplier and terms, and Tables[1] holds the sid of every selected line.
                    sql = sql + " select  sid from purchase_sessiondetails where id in (" + ids + ");";

                    System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);

                    //供应商信息
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Supplier fields come only from this first row. Phone and mobile are
                        // joined with a slash, e.g. 1234 and 5678 give 1234/5678.
                        System.Data.DataRow dr = ds.Tables[0].Rows[0];
                        supplygroup.Text = dr["groupname"].ToString();
                        supplyname.Text = dr["supplyname"].ToString();
                        supplycode.Text = dr["supplycode"].ToString();
                        supplycontact.Text = dr["contactname"].ToString();
                        supplytel.Text = dr["tel"].ToString() + "/" + dr["mobile"].ToString();
                        supplyemail.Text = dr["email"].ToString();
                        supplyfax.Text = dr["fax"].ToString();

                        ddl_incoterm.Text = dr["incoterm"].ToString();
                        ddl_paycircle.Text = dr["paycircle"].ToString();
                        ddl_invoicetype.Text = dr["invoicetype"].ToString();
                        ddl_payment.Text = dr["payment"].ToString();
                        taxrate.Text = dr["taxrate"].ToString();

                        //公司信息
                        purchaseuser = dr["purchaseuser"].ToString();

                        hf_sapid.Value = "";
                    }


                    string[] columnNames = { "sid" };
                    System.Data.DataView dv = new System.Data.DataView(ds.Tables[1]);
                    // ToTable(true, ...) keeps only distinct sid values, so lines that share a sid
                    // produce a single link.
                    System.Data.DataTable dt = dv.ToTable(true, columnNames);

                    //行号
                    int i = 0;

                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // The first distinct sid becomes hf_sid. Every sid is added to lbl_sid as
                        // a ck_detail.aspx link and appended to hf_sids with a trailing comma,
                        // e.g. sids 12 and 15 append 12,15,.
                        if (i == 0)
                        {
                            hf_sid.Value = dr["sid"].ToString();
                        }

                        lbl_sid.Text += "<a target=_blank  href=ck_detail.aspx?sid=" + dr["sid"] + ">" + dr["sid"] + "</a> ; ";

                        hf_sids.Value += dr["sid"].ToString() + ",";
                        i++;
                    }

                    if (Request.QueryString["t"] == "view")
                    {
                        btn_agree.Enabled = false;
                        btn_edit.Enabled = false;
                    }



                    // The buyer named in v_orders.purchaseuser supplies the company-side contact
                    // fields; quotes in the name are doubled.
                    ds = DBHelper.Instance.ExeDataSet(" select * from users_users where username='" + purchaseuser.Replace("'", "''") + "'");

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ds.Tables[0].Rows[0];
                        companycontact.Text = dr["displayname"].ToString();
                        companytel.Text = dr["tel"].ToString();
                        companyemail.Text = dr["email"].ToString();
                        companyfax.Text = dr["fax"].ToString();
                    }
                    //公司基本信息

                    sql = "   SELECT top  1 * from  purchase_company ";


                    // Only the first purchase_company row is read, for the address and company
                    // name.
                    ds = DBHelper.Instance.ExeDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow dr = ds.Tables[0].Rows[0];
                        address.Text = dr["address"].ToString();
                        companyname.Text = dr["companyname"].ToString();
                    }

                }

                // Runs after the header fields are set. In view mode it also adds the sid links
                // that the branch above skipped.
                BindProduct(isview);

                pnl_normal.Visible = true;
                pnl_edit.Visible = false;


                // In view mode the order already exists, so confirming is disabled and editing is
                // hidden.
                if (isview)
                {
                    btn_agree.Enabled = false;
                    btn_edit.Visible = false;

                }
            }
            else if (uid <= 0)
            {
                // Postbacks always require a logged-in user, even in the local g=p case that is
                // allowed on first load.
                Response.Redirect("~/Book/login.aspx");
                return;
            }

        }
        #region 绑定商品
        /// <summary>
        /// Fills rpt_details, and rpt_edit in edit mode, and saves the line table to
        /// ViewState["neworder"] for btn_update_Click. Both queries alias their columns to the same
        /// names (id, category1id through useitdept), so one repeater template serves both saved
        /// order details and open request lines.
        /// </summary>
        public void BindProduct(bool _isview)
        {

            if (_isview)
            {
                sql = @" 
declare @oid int
#####
select 
siddetailid as id,
cat1id as category1id,
cat1name as category1name,
cat2id as category2id,
cat2name as category2name,
cat3id as category3id,
cat3name as category3name,
sid as sid,
requiredate as requiredate, number,spec,piece,intro,price,code,currency,
price*number as totalprice,  appdate,supplyprocode,useitdept
 
 from purchase_order_details where oid=@oid ";
                // The ##### marker is replaced by the statement that sets @oid: a lookup through
                // sid and siddetailid when no oid is given, otherwise the parsed oid itself.
                if (Request.QueryString["oid"] == null)
                {
                    sql = sql.Replace("#####", " select @oid=oid from purchase_order_details where sid=" + long.Parse(Request.QueryString["sid"]).ToString() + " and siddetailid=" + long.Parse(Request.QueryString["ids"]).ToString());
                }
                else
                {

                    sql = sql.Replace("#####", " set @oid=" + int.Parse(Request.QueryString["oid"]).ToString());

                }
                System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                // The DataTable is stored in ViewState, so it travels with the page and is read
                // back on postback.
                this.ViewState["neworder"] = ds.Tables[0];
                this.rpt_details.DataSource = ds;
                this.rpt_details.DataBind();

                //底部SID

                string[] columnNames = { "sid" };
                // The distinct sids of the saved order's lines become the links and the hf_sids
                // list, in the same format Page_Load builds in edit mode.
                System.Data.DataView dv = new System.Data.DataView(ds.Tables[0]);
                System.Data.DataTable dt = dv.ToTable(true, columnNames);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    lbl_sid.Text += "<a target=_blank  href=ck_detail.aspx?sid=" + dr["sid"] + ">" + dr["sid"] + "</a> ; ";

                    hf_sids.Value += dr["sid"].ToString() + ",";
                }


            }
            else
            {
                // Edit mode reads the open lines from v_orders for every id in hf_ids, renaming
                // createdate to appdate and useritdept to useitdept so the columns match view
                // mode.
                sql = @" select  id, category1id,category1name,category2id,category2name,  category3id,category3name, sid,   number,spec,piece,intro,price,code, 
                  price*number as totalprice,createdate as appdate ,useritdept useitdept
                   from v_orders where  id in (" + hf_ids.Value + ")   ";



                System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                this.ViewState["neworder"] = ds.Tables[0];
                this.rpt_details.DataSource = ds;
                this.rpt_details.DataBind();

                // Only this branch binds rpt_edit, so btn_edit_Click and btn_update_Click always
                // work on edit-mode data.
                this.rpt_edit.DataSource = ds;
                this.rpt_edit.DataBind();

            }


        }
        #endregion
        #region 编辑商品
        /// <summary>
        /// Only swaps the panels; rpt_edit already holds the rows bound by BindProduct, kept
        /// through view state.
        /// </summary>
        protected void btn_edit_Click(object sender, EventArgs e)
        {


            pnl_edit.Visible = true;
            pnl_normal.Visible = false;

        }

        #endregion

        #region 保存编辑
        protected void btn_update_Click(object sender, EventArgs e)
        {
            // The cached table keeps its schema while its rows are cleared and rebuilt from the
            // edit repeater, so the cache and both repeaters end up showing exactly what was
            // submitted.
            System.Data.DataTable orderdt = this.ViewState["neworder"] as System.Data.DataTable;

            System.Data.DataTable dt_old = orderdt.Copy();
            dt_old.PrimaryKey = new System.Data.DataColumn[] { dt_old.Columns["id"] };

            sql = "";
            orderdt.Rows.Clear();

            foreach (System.Web.UI.WebControls.RepeaterItem item in rpt_edit.Items)
            {
                if (item.ItemType == System.Web.UI.WebControls.ListItemType.Item || item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
                {
                    System.Data.DataRow dr = orderdt.NewRow();
                    // The checkbox text carries the line id, which keys both the new row and the
                    // UPDATE.
                    string id = ((System.Web.UI.WebControls.CheckBox)item.FindControl("chk_id")).Text;
                    string sid = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_sid")).Text;
                    string category1id = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category1id")).Text;
                    string category2id = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category2id")).Text;
                    string category3id = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category3id")).Text;
                    string category1name = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category1name")).Text;
                    string category2name = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category2name")).Text;
                    string category3name = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_category3name")).Text;
                    string code = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_code")).Text;
                    string spec = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_spec")).Text;
                    string piece = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_piece")).Text;
                    string number = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_number")).Text;
                    string price = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_price")).Text;
                    // decimal.Parse throws on non-numeric number or price text. Because the batch
                    // runs only after the loop, such input stops the save before any row is
                    // updated. Example: number 3 and price 12.5 give 37.5.
                    string totalprice = (decimal.Parse(number) * decimal.Parse(price)).ToString();
                    string intro = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_intro")).Text;
                    string appdate = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_appdate")).Text;
                    string useitdept = ((System.Web.UI.WebControls.TextBox)item.FindControl("txt_useitdept")).Text;
                    dr["id"] = id;
                    dr["category1id"] = category1id;
                    dr["category1name"] = category1name;
                    dr["category2id"] = category2id;
                    dr["category2name"] = category2name;
                    dr["category3id"] = category3id;
                    dr["category3name"] = category3name;
                    dr["appdate"] = appdate;
                    dr["code"] = code;
                    dr["spec"] = spec;
                    dr["piece"] = piece;
                    dr["number"] = number;
                    dr["price"] = price;
                    dr["totalprice"] = totalprice;
                    dr["intro"] = intro;
                    dr["sid"] = sid;
                    dr["useitdept"] = useitdept;
                    orderdt.Rows.Add(dr);


                    // Each line adds one UPDATE to a single batch. Apostrophes become a
                    // typographic quote, and category3name is stored as product_name. Category
                    // ids, the other category names, appdate and useitdept change only in the
                    // cached table, not in purchase_sessiondetails.
                    sql = sql + " update purchase_sessiondetails set   intro='" + intro.Replace("'", "’") + "',     product_name='" + category3name.Replace("'", "’") + "', code='" + code.Replace("'", "’") + "',spec='" + spec.Replace("'", "’") + "', piece='" + piece.Replace("'", "’") + "',number='" + number.Replace("'", "’") + "',price='" + price.Replace("'", "’") + "'  where id=" + id + "; ";
                }


            }
            // When the repeater has no items, sql stays empty and no statement is sent.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }
            // The rebuilt table replaces the cache and rebinds both repeaters, so rpt_details now
            // shows the edited values that btn_agree_Click reads.
            this.ViewState["neworder"] = orderdt;

            this.rpt_details.DataSource = orderdt;
            this.rpt_details.DataBind();

            this.rpt_edit.DataSource = orderdt;
            this.rpt_edit.DataBind();

            this.pnl_edit.Visible = false;
            this.pnl_normal.Visible = true;




        }
        #endregion

        #region  取消编辑
        /// <summary>
        /// Reloads the page with the current formatted ids, discarding unsaved changes in rpt_edit;
        /// edits saved through btn_update_Click are already stored.
        /// </summary>
        protected void btn_calcel_Click(object sender, EventArgs e)
        {
            Response.Redirect("OrderDetail.aspx?ids=" + this.ids);
        }
        #endregion

        #region 移除
        /// <summary>
        /// Removes lines from the selection only, by reloading with the ids of the unchecked rows;
        /// nothing is deleted in the database.
        /// </summary>
        protected void btn_remove_Click(object sender, EventArgs e)
        {
            string keep = "";
            foreach (System.Web.UI.WebControls.RepeaterItem item in rpt_edit.Items)
            {
                System.Web.UI.WebControls.CheckBox chk = (System.Web.UI.WebControls.CheckBox)item.FindControl("chk_id");
                if (!chk.Checked)
                {
                    // Example: with rows 4, 7 and 9 and row 7 checked, keep becomes 4,9. If every
                    // row is checked, keep stays empty and the user is sent to Process_Lists.aspx.
                    keep += (keep == "" ? "" : ",") + chk.Text;
                }
            }
            Response.Redirect(keep == "" ? "Process_Lists.aspx" : "OrderDetail.aspx?ids=" + keep);
        }
        #endregion

        #region 确认生成采购单

        /// <summary>
        /// Creates the purchase order from the current page. It marks the lines, inserts the
        /// header, inserts the detail rows and fills the header's code and name summaries, then
        /// opens the new order in view mode.
        /// </summary>
        protected void btn_agree_Click(object sender, EventArgs e)
        {
            Session["c"] = null;
            // This flag update guards against generating twice. Only lines whose isgenorder is
            // still 0 or NULL are marked, so zero affected rows means the order was already made.
            // If only some of the lines were unmarked, the count is above zero and generation
            // continues.
            if (DBHelper.Instance.ExeNonquery(" update purchase_sessiondetails set isgenorder=1 where id in (" + this.ids + ") and isnull(isgenorder,0)=0 ") == 0)
            {
                Helper.Result(this, "该记录已经生成订单");
                return;
            }
            string procodes = "";
            string pronames = "";
            // The column list and the value list come from two loops over the same panels with the
            // same type tests, so the nth column lines up with the nth value. Changing one loop
            // without the other misaligns the INSERT. Example: a TextBox supplyname followed by a
            // DropDownList ddl_payment gives columns supplyname, payment and their values in that
            // order.
            string txt = "insert into  purchase_order_lists (ordernum,";
            string c_id = "";
            foreach (System.Web.UI.Control c in pnl_1.Controls)
            {
                c_id = c.ClientID;
                if (c is System.Web.UI.WebControls.TextBox)
                {
                    txt = txt + c_id + ", ";
                }
                if (c is System.Web.UI.WebControls.DropDownList)
                {
                    if (c_id.StartsWith("ddl_"))
                    {
                        txt = txt + c_id.Substring(4) + ", ";
                    }
                    else
                    {
                        txt = txt + c_id + ", ";
                    }
                }
            }
            foreach (System.Web.UI.Control c in pnl_4.Controls)
            {
                c_id = c.ClientID;
                if (c is System.Web.UI.WebControls.TextBox)
                {
                    txt = txt + c_id + ", ";
                }
                if (c is System.Web.UI.WebControls.DropDownList)
                {
                    if (c_id.StartsWith("ddl_"))
                    {
                        txt = txt + c_id.Substring(4) + ", ";
                    }
                    else
                    {
                        txt = txt + c_id + ", ";
                    }
                }
            }
            // ordernum comes first and orderdate last, matching the fixed ends of the column list.
            txt = txt + " orderdate)  values('" + txt_orderno.Text.Replace("'", "''") + "', ";
            foreach (System.Web.UI.Control c in pnl_1.Controls)
            {
                c_id = c.ClientID;
                if (c is System.Web.UI.WebControls.TextBox)
                {
                    System.Web.UI.WebControls.TextBox txt_c = (System.Web.UI.WebControls.TextBox)c;
                    // Line breaks are stored as <br> and quotes are doubled.
                    txt = txt + "'" + txt_c.Text.Replace("\r\n", "<br>").Replace("'", "''") + "' ,";
                }
                if (c is System.Web.UI.WebControls.DropDownList)
                {
                    // A DropDownList stores its selected value, which equals the paramname text
                    // bound in Page_Load.
                    txt = txt + "'" + ((System.Web.UI.WebControls.DropDownList)c).SelectedItem.Value.Replace("'", "''") + "' ,";
                }
            }
            foreach (System.Web.UI.Control c in pnl_4.Controls)
            {
                c_id = c.ClientID;
                if (c is System.Web.UI.WebControls.TextBox)
                {
                    System.Web.UI.WebControls.TextBox txt_c = (System.Web.UI.WebControls.TextBox)c;
                    txt = txt + "'" + txt_c.Text.Replace("\r\n", "<br>").Replace("'", "''") + "' ,";
                }
                if (c is System.Web.UI.WebControls.DropDownList)
                {
                    txt = txt + "'" + ((System.Web.UI.WebControls.DropDownList)c).SelectedItem.Value.Replace("'", "''") + "' ,";
                }
            }
            // scope_identity() returns the identity generated by this INSERT, so oid becomes the
            // new header id.
            txt = txt + " '" + txt_date.Text.Replace("'", "''") + "') ;   select scope_identity(); ";


            object oid = DBHelper.Instance.ExeScalar(txt);

            txt = "";

            // Detail rows are read from the rpt_details labels, which hold the edited values after
            // btn_update_Click.
            foreach (System.Web.UI.WebControls.RepeaterItem item in this.rpt_details.Items)
            {
                if (item.ItemType == System.Web.UI.WebControls.ListItemType.Item || item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
                {
                    string sid = ((System.Web.UI.WebControls.Label)item.FindControl("_sid")).Text;
                    string id = ((System.Web.UI.WebControls.Label)item.FindControl("id")).Text;
                    string category1id = ((System.Web.UI.WebControls.Label)item.FindControl("category1id")).Text;
                    string category2id = ((System.Web.UI.WebControls.Label)item.FindControl("category2id")).Text;
                    string category3id = ((System.Web.UI.WebControls.Label)item.FindControl("category3id")).Text;

                    string category1name = ((System.Web.UI.WebControls.Label)item.FindControl("category1name")).Text;
                    string category2name = ((System.Web.UI.WebControls.Label)item.FindControl("category2name")).Text;
                    string category3name = ((System.Web.UI.WebControls.Label)item.FindControl("category3name")).Text;
                    // Names and codes are collected for every row, including rows skipped below;
                    // e.g. names A and B give A;B;.
                    pronames = pronames + category3name + ";";

                    string code = ((System.Web.UI.WebControls.Label)item.FindControl("code")).Text;
                    procodes = procodes + code + ";";

                    string spec = ((System.Web.UI.WebControls.Label)item.FindControl("spec")).Text;
                    string piece = ((System.Web.UI.WebControls.Label)item.FindControl("piece")).Text;
                    string number = ((System.Web.UI.WebControls.Label)item.FindControl("number")).Text;
                    string price = ((System.Web.UI.WebControls.Label)item.FindControl("price")).Text;
                    string totalprice = (decimal.Parse(number) * decimal.Parse(price)).ToString();
                    string intro = ((System.Web.UI.WebControls.Label)item.FindControl("intro")).Text;
                    string appdate = ((System.Web.UI.WebControls.Label)item.FindControl("appdate")).Text;
                    string useitdept = ((System.Web.UI.WebControls.Label)item.FindControl("useitdept")).Text;
                    // Only the exact text 0 skips a row, and that row still appears in the code
                    // and name lists.
                    if (number != "0")
                    {
                        txt = txt + " insert into purchase_order_details(siddetailid,cat1id,cat1name,cat2id,cat2name, cat3id,cat3name, code,spec,piece,price,totalprice,oid,number,intro,sid,sapid,appdate,useitdept) values  (";
                        // sapid is stored as an empty string. Apostrophes in intro are dropped
                        // rather than doubled, and the numeric ids and price go in unquoted.
                        txt = txt + id + "," + category1id + ",'" + category1name.Replace("'", "''") + "'," + category2id + ",'" + category2name.Replace("'", "''") + "'," + category3id + ",'" + category3name.Replace("'", "''") + "','" + code.Replace("'", "''") + "','" + spec.Replace("'", "''") + "','" + piece.Replace("'", "''") + "'," + price + ", '" + totalprice + "'," + oid + ",'" + number.Replace("'", "''") + "', '" + intro.Replace("'", "") + "','" + sid.Replace("'", "''") + "','" + "','" + appdate.Replace("'", "''") + "', '" + useitdept.Replace("'", "''") + "' ";
                        txt = txt + "); ";
                    }
                }
            }
            // The header update runs in the same batch as the detail inserts and uses the oid from
            // the first query.
            txt = txt + " ; update purchase_order_lists set codes='" + procodes.Replace("'", "’") + "', proname='" + pronames.Replace("'", "’") + "' where id=" + oid;
            DBHelper.Instance.ExeNonquery(txt);
            // The message page sends the user on to the new order in view mode.
            Helper.Result(this, "生成成功", "OrderDetail.aspx?t=view&oid=" + oid);

        }
        #endregion
    }
}
