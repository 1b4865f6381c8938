/*
 * Adds, edits or deletes one purchase_categories row through a form whose fields sit inside
 * pnl_rotate. Column names are not listed in the code. The insert, the update and Restore walk
 * pnl_rotate's controls and take each column name from the control's ClientID, stripping the dt_,
 * ddl_ and rbl_ prefixes. Adding a column therefore means adding a control whose ID matches it.
 * Page_Load picks add or edit mode from the id query value, locks fields by role, fills the
 * dropdowns and, in edit mode, calls Restore. After each save, the picture named by avtor_url
 * moves from ~/temp into a monthly uploads folder, and the attachment hidden fields are written in
 * separate updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using System.Collections;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI.WebControls.WebParts;


namespace purchase.purchase
{
    public class Cat_AddEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Only Restore uses this field; the click handlers declare their own local sql.
        /// </summary>
        string sql = "";
        /// <summary>
        /// "0" means add mode. Any other value is the row id parsed from the query string.
        /// </summary>
        public string id = "0";
        /// <summary>
        /// Restore fills this with the stored image path and empties it when the file no longer
        /// exists on disk.
        /// </summary>
        public string avtor = "";
        public string apppath = HttpContext.Current.Request.ApplicationPath;

        protected Panel pnl_rotate;
        protected TextBox catname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Label lbl_avtor;
        protected Label Label1;
        protected TextBox code;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox spec;
        protected DropDownList ddl_piece;
        protected TextBox price;
        protected DropDownList ddl_currency;
        protected TextBox leadtime;
        protected DropDownList ddl_parentid;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected DropDownList ddl_shipmethod;
        protected TextBox supplyprocode;
        protected TextBox moq;
        protected TextBox supplycode;
        protected TextBox supplyname;
        protected TextBox defaultuser;
        protected Literal lt_attach;
        protected Literal lt_upload;
        protected Literal lt_editattach;
        protected TextBox currentinstore;
        protected TextBox note;
        protected Button btn_add;
        protected Button edit;
        protected Button delete;
        protected PlaceHolder ph_relation;
        protected TextBox pinyin;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Parsing with int.Parse and converting back turns id into a plain decimal integer
            // string, and throws for text that is not a number.
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))//修改
            {
                id = int.Parse(Request.QueryString["id"]).ToString();
                // Both roles are passed as one semicolon-separated string. A user in neither role
                // sees add, edit and delete disabled.
                if (!UserHelper.IsInAnyRoles("admin operator;admin manager"))
                {
                    btn_add.Enabled = false;
                    edit.Enabled = false;
                    delete.Enabled = false;
                }

                // Only admin manager may change price and currency on an existing item.
                if (!UserHelper.IsInAnyRoles("admin manager"))
                {
                    price.Enabled = false;
                    ddl_currency.Enabled = false;
                }

            }
            else
            {
                // In add mode, a user who is not admin manager gets price forced to 0 and cannot
                // change it or the currency.
                if (!UserHelper.IsInAnyRoles("admin manager"))
                {
                    price.Text = "0";
                    price.Enabled = false;
                    ddl_currency.Enabled = false;
                }
            }


            // The dropdowns are filled only on the first request, because ViewState keeps their
            // items across postbacks.
            if (!Page.IsPostBack)
            {

                DataView dv = Purchase.BLL.PurchaseHelper.GetParam("currency");
                dv.RowFilter = "types='currency'";
                ddl_currency.DataSource = dv;
                ddl_currency.DataTextField = "paramname";
                // paramname serves as both text and value, so the currency name itself is what
                // gets saved.
                ddl_currency.DataValueField = "paramname";
                ddl_currency.DataBind();

                dv = Purchase.BLL.PurchaseHelper.GetParam("unit");
                dv.RowFilter = "types='unit'";
                // No DataValueField is set for the unit and ship-method lists, so each item's
                // value equals its paramname text.
                ddl_piece.DataSource = Purchase.BLL.PurchaseHelper.GetParam("unit");
                ddl_piece.DataTextField = "paramname";
                ddl_piece.DataBind();
                dv = Purchase.BLL.PurchaseHelper.GetParam("shipmethod");
                ddl_shipmethod.DataSource = Purchase.BLL.PurchaseHelper.GetParam("shipmethod");
                ddl_shipmethod.DataTextField = "paramname";
                ddl_shipmethod.DataBind();

                ddl_parentid.Items.Clear();
                // The prompt item has value 0, the same parentid that marks root categories.
                ddl_parentid.Items.Add(new ListItem("==请选择类别==", "0"));
                DataTable dt = null;
                // After the first load in a session, the category table comes from Session instead
                // of a new query.
                dt = Session["cattables"] as DataTable;
                if (dt == null)
                {
                    dt = DBHelper.Instance.ExeDataSet(" Select  id, catname,parentid from  [purchase_categories] where iscat=1   order by  catname asc  ").Tables[0];
                    Session["cattables"] = dt;
                }

                // A copy is passed because the tree builder deletes rows as it visits them, which
                // would otherwise empty the cached table.
                CreateLevelDropDown(ddl_parentid, dt.Copy());

                if (id != "0")
                {

                    ph_relation.Visible = true;
                    Restore(id);
                    edit.Visible = true;
                    delete.Visible = true;
                    btn_add.Visible = false;


                    // The first select only assigns @vnr and returns no rows, so the value read is
                    // the supplier's purchaseuser. A null result leaves defaultuser unchanged.
                    object o = DBHelper.Instance.ExeScalar("declare @vnr nvarchar(100)\r\nselect @vnr=supplycode from purchase_categories  where id="+id+"; select purchaseuser from purchase_supply where supplycode=@vnr");
                    if (o != null)
                    {
                        defaultuser.Text = o.ToString();
                    }

                }
                else
                {
                    edit.Visible = false;
                    delete.Visible = false;
                    btn_add.Visible = true;
                }
            }
        }
     
        /// <summary>
        /// Builds an indented category tree. Each root (parentid=0) and its descendants are added
        /// depth first, and box-drawing prefixes mark depth and the last child. The items are then
        /// appended after the prompt item already in the list.
        /// </summary>
        public void CreateLevelDropDown(DropDownList ddlst, DataTable dt)
        {
            ArrayList tempItems = new ArrayList();//建立一个临时存储ListItem数组列表
            //得到第一级列表
           DataRow[] rowsp= dt.Select("parentid=0");
            foreach (DataRow row in rowsp)
            { 
                //一级菜单

                   
                    CreateLevelDropDownAssistant(dt,ref tempItems, row, string.Empty);
             
             }

            ListItem[] items = new ListItem[tempItems.Count];
            tempItems.CopyTo(items);
            ddlst.Items.AddRange(items);
        }

        /// <summary>
        /// 这样比循环调用sql语句,也只是稍快了一点但至少减轻了数据库的压力
        /// </summary>
        /// <param name="items">保存列表项的数组</param>
        /// <param name="parentRow">当前行</param>
        /// <param name="curHeader">当前显示的层次标记</param>
        public void CreateLevelDropDownAssistant(DataTable dt,ref ArrayList items, DataRow parentRow, string curHeader)
        {
            // Prefix trace: a root gets "" and its children get "├", or "└" for the last one. A
            // child of "├" gets "│├" or "│└", while a child of "└" gets "├├" or "├└".
            ListItem item = new ListItem(curHeader + parentRow["catname"].ToString(), parentRow["id"].ToString());
            items.Add(item);
            // Deleting the visited row drops it from later Select results, so no row is listed
            // twice.
            parentRow.Delete();
            DataRow[] rows = dt.Select("parentid='" + item.Value + "'");
            // Every child except the last gets a "├" marker. The last child, handled below, gets
            // "└".
            for (int i = 0; i < rows.Length - 1; i++)
                 CreateLevelDropDownAssistant(dt,ref items, rows[i], curHeader.Replace("├","│").Replace("└", "├") + "├");

            if(rows.Length>0)
            CreateLevelDropDownAssistant(dt,ref items, rows[rows.Length - 1], curHeader.Replace("├", "│").Replace("└", "├") + "└");
        }






        //add
        protected void btn_add_Click(object sender, EventArgs e)
        {



            // An empty pinyin field is filled from the category name's first letters before the
            // controls are read, so the generated value is saved with the row.
            if (pinyin.Text == "")
            {
                pinyin.Text = Pinyin.GetFirst(catname.Text);
            }
            // An empty price becomes "0", so the price column never gets empty text.
            if (price.Text == "")
            {
                price.Text = "0";
            }
            // opuser is listed first to match the user name, which comes first in the values list.
            string sql = " insert into purchase_categories (opuser,";
            string curId = "";


            // This loop and the values loop below must walk pnl_rotate's controls in the same
            // order with the same type tests, so that the nth column lines up with the nth value.
            foreach (Control c in pnl_rotate.Controls)
            {

                curId = c.ClientID;

                if (c is TextBox)
                {
                    // A TextBox whose ClientID is "id" is left out of both lists.
                    if (curId != "id")
                    {
                        if (curId.StartsWith("dt_"))
                        {

                            // A dt_ prefix is stripped, so dt_x maps to column x. Other TextBox
                            // IDs are used as they are.
                            sql += curId.Substring(3)+", ";
                        }
                        else
                        {
                            sql += curId + ", ";
                        }
                    }


                    
                }

                if (c is DropDownList)
                {
                    if(curId.StartsWith("ddl_"))
                    {
                        // The ddl_ prefix is stripped, so ddl_currency maps to column currency and
                        // ddl_parentid to parentid.
                        sql += curId.Substring(4)+", ";
                    }
                    else
                    {
                        sql += curId+", ";
                    }
                }

                if (c is RadioButtonList)
                {
                    if (curId.StartsWith("rbl_"))
                    {
                        sql += curId.Substring(4)+", ";
                    }
                    else
                    {
                        sql += curId+", ";
                    }
                }
            }

            // Every column name ends with ", ". Trimming and then dropping the last comma closes
            // the list, so "opuser, catname, code," becomes "opuser, catname, code".
            sql = sql.Trim();

            if (sql.EndsWith(","))
                sql = sql.Substring(0, sql.Length - 1);
            sql = sql + " )  values( '" + UserHelper.GetUserName +"', ";

            foreach (Control c in pnl_rotate.Controls)
            {
                curId = c.ClientID;
                if (c is TextBox)
                {
                    TextBox txt = (TextBox)c;
                    if (curId != "id")
                    {
                        if (curId.StartsWith("dt_"))
                        {
                            if (txt.Text == "")
                            {
                                // An empty date field is written as 1900-1-1, so the column always
                                // gets a date value.
                                sql += "'1900-1-1', "; 
                            }
                            else
                            {
                                sql += "'" + txt.Text.Replace("'", "''") + "' ,";
                            }
                        }
                        else
                        {
                            // Line breaks are stored as <br>, and single quotes are doubled.
                            // Restore turns <br> back into line breaks.
                            sql += "'" + txt.Text.Replace("\r\n","<br>").Replace("'", "''") + "' ,";
                        }
                    }
                }

                if (c is DropDownList)
                {
                    // SelectedItem.Value is the saved value. A list with no items would make
                    // SelectedItem null here.
                    sql += "'" + ((DropDownList)c).SelectedItem.Value.Replace("'", "''") + "' ,";
                }

                if (c is RadioButtonList)
                {
                    sql += "'" + ((RadioButtonList)c).SelectedItem.Value.Replace("'", "''") + "' ,";
                } 
            }

            sql = sql.Trim();

            if (sql.EndsWith(","))
                sql = sql.Substring(0, sql.Length - 1);

            // scope_identity returns the new row's id, which the image and attachment updates
            // below need.
            sql += " ) ;   select scope_identity();";

            object olastid = DBHelper.Instance.ExeScalar(sql);




            // The picture was uploaded earlier into ~/temp. Path.GetFileName keeps only its file
            // name, so the move always reads from ~/temp.
            string avtorUrl = Request["avtor_url"];//single url

            if (avtorUrl != "")
            {
                string fileold = Server.MapPath("~/temp/" + Path.GetFileName(avtorUrl));
                string getmonthstr = DateTime.Now.ToString("yyyy-MM");
                // The target is ../uploads/yyyy-MM/ plus a new Guid file name. Each month gets its
                // own folder, created on first use.
                string filepath = "../uploads/" + getmonthstr + "/" + System.Guid.NewGuid().ToString()+".jpg ";
                string newpath = Server.MapPath(filepath);

                if (!Directory.Exists(Server.MapPath("../uploads/" + getmonthstr)))
                {
                    Directory.CreateDirectory(Server.MapPath("../uploads/" + getmonthstr));
                }
                // If the temp file is gone, nothing is moved, but avtor is still set to the new
                // path. Restore later shows no image for it.
                if (File.Exists(fileold))
                {
                    if (File.Exists(newpath))
                    {
                        FileInfo fi = new FileInfo(newpath);
                        fi.Delete();
                    }
                    FileInfo fii = new FileInfo(fileold);
                    fii.MoveTo(newpath);


                }
                DBHelper.Instance.ExeNonquery("update purchase_categories set avtor='" + filepath + "' where id="+olastid);
            }

            // The two hidden fields carry the attachment list and the removable list. Trim throws
            // when either field is missing from the request.
            string attach = Request["hfatta_t123"].Trim();
            string att_remove = Request["hfatta_t123_with_remove"].Trim();
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@attach", attach),
                 new SqlParameter("@attachedit", att_remove)
            };

            DBHelper.Instance.ExeNonquery(" update purchase_categories set  attach=@attach,  attachedit=@attachedit   where id=" + olastid, parms);





            Helper.ResultAjax(this, "操作成功，可以继续添加", "cat_addedit.aspx");





        }

        //edit
        protected void edit_Click(object sender, EventArgs e)
        {


            if (pinyin.Text == "")
            {
                pinyin.Text = Pinyin.GetFirst(catname.Text);
            }
            if (price.Text == "")
            {
                price.Text = "0";
            }


            // The update starts with the update date and user, then adds one column = 'value' pair
            // per control in pnl_rotate.
            string sql = " update  purchase_categories  set updatedate=getdate(),   updateuser='" + UserHelper.GetUserName + "', ";

            string curId = "";




            foreach (Control c in pnl_rotate.Controls)
            {

                curId = c.ClientID;
                if (c is TextBox)
                {
                    TextBox txt = (TextBox)c;

                    if (curId != "id")
                    {


                        // Empty date fields are written as 1900-1-1 here as well.
                        if (curId.StartsWith("dt_"))
                        {
                            if (string.IsNullOrEmpty(txt.Text))
                            {
                                sql = sql + "   " + curId + "= '1900-1-1', ";
                            }
                            else
                            {
                                sql = sql + "   " + curId + "= '" + txt.Text.Replace("'", "''") + "', ";
                            }
                        }
                        else
                        {
                            sql = sql + "   " + curId + "= '" + txt.Text.Replace("\r\n", "<br>").Replace("'","''") + "' ,";
                        }
                        
                    }
                }

                if (c is DropDownList)
                {
                    if (curId.StartsWith("ddl_"))
                    {
                        curId = curId.Substring(4);
                    }


                    // DropDownList.Text returns the selected item's value, so this matches what
                    // the insert writes.
                    sql = sql + "   " + curId + "= '" + ((DropDownList)c).Text.Replace("'", "''") + "' ,";
                }

                if (c is RadioButtonList)
                {
                    if (curId.StartsWith("rbl_"))
                    {
                        curId = curId.Substring(4);
                    }
                    sql = sql + "   " + curId + "= '" + ((RadioButtonList)c).Text.Replace("'", "''") + "' ,";
                }
            }

            sql = sql.Trim();

            if (sql.EndsWith(","))
                sql = sql.Substring(0, sql.Length - 1);

            // id is the normalised integer from Page_Load.
            sql = sql + " where id=" + id;

            DBHelper.Instance.ExeNonquery(sql);

            string avtorUrl = Request["avtor_url"];//single url

            // When no new picture was posted, the stored avtor path stays as it is.
            if (avtorUrl != null && avtorUrl != "")
            {

                string fileold = Server.MapPath("~/temp/" + Path.GetFileName(avtorUrl));
                string getmonthstr = DateTime.Now.ToString("yyyy-MM");
                string filepath = "../uploads/" + getmonthstr + "/" + System.Guid.NewGuid().ToString() + ".jpg ";
                string newpath = Server.MapPath(filepath);

                if (!Directory.Exists(Server.MapPath("../uploads/" + getmonthstr)))
                {
                    Directory.CreateDirectory(Server.MapPath("../uploads/" + getmonthstr));
                }
                if (File.Exists(fileold))
                {
                    if (File.Exists(newpath))
                    {
                        FileInfo fi2 = new FileInfo(newpath);
                        fi2.Delete();
                    }
                    FileInfo fii = new FileInfo(fileold);
                    fii.MoveTo(newpath);
                }



                DBHelper.Instance.ExeNonquery("update purchase_categories set avtor='" + filepath + "' where id="+id);

            }



            // The attachment fields are saved as in the insert, keyed by the edited row's id.
            string attach = Request["hfatta_t123"].Trim();
            string att_remove = Request["hfatta_t123_with_remove"].Trim();
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@attach", attach),
                 new SqlParameter("@attachedit", att_remove)
            };

            DBHelper.Instance.ExeNonquery(" update purchase_categories set  attach=@attach,  attachedit=@attachedit   where id="+id, parms);

            Helper.ResultAjax(this, "操作成功", "Cat_ProductLists.aspx?id=" + id);
        }

        //删除
        protected void delete_Click(object sender, EventArgs e)
        {
            // The row is deleted first, and then a log row records it using the name still shown
            // in the form. The two statements run separately, so a failed log insert leaves the
            // row deleted.
            string sql = " delete from purchase_categories  where id=" + id;

            DBHelper.Instance.ExeNonquery(sql);

            sql = " insert into  purchase_cat_logs(catid,catname,optype,contents, opdate, opuser) values ("+id+",'"+catname.Text.Replace("'", "''")+"','delete','物料已经删除', getdate(), '"+UserHelper.GetUserName+"') ";


            DBHelper.Instance.ExeNonquery(sql);
            Helper.ResultAjax(this, "操作成功", "Cat_ProductLists.aspx");
        }


        //修改载入
        public void Restore(string id)
        {

            string curId = "";
            // Works like the save loops in reverse. Each control in pnl_rotate is filled from the
            // column its ClientID names, with prefixes stripped. If no row matches the id, the
            // form keeps its defaults.
            sql = " select * from purchase_categories where id=" + id;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                foreach (Control c in pnl_rotate.Controls)
                {

                    curId = c.ClientID;

                    if (c is TextBox)
                    {
                        

                        // dt_ controls show the date as yyyy-MM-dd, and values that fail to parse
                        // are ignored. Other TextBoxes read the column with the same name, and a
                        // control with no matching column makes dr[curId] throw.
                        if (curId.StartsWith("dt_"))
                        {
                            curId = curId.Substring(3);
                            try
                            {
                                ((TextBox)c).Text = DateTime.Parse(dr[curId].ToString()).ToString("yyyy-MM-dd");
                            }catch{}
                        }
                        else
                        {
                            ((TextBox)c).Text = dr[curId].ToString().Replace("<br>", "\r\n");
                        }
                    }

                    if (c is DropDownList)
                    {
                        if (curId.StartsWith("ddl_"))
                        {
                            curId = curId.Substring(4);
                        }

                        // FindByValue returns null when no item matches. The resulting exception
                        // is caught, and the default selection stays.
                        try
                        {
                            ((DropDownList)c).Items.FindByValue(dr[curId].ToString()).Selected = true;
                        }
                        catch
                        {
                        }
                        
                    }

                    if (c is RadioButtonList)
                    {
                        if (curId.StartsWith("rbl_"))
                        {
                            curId = curId.Substring(4);
                        }
                        try
                        {
                            ((RadioButtonList)c).Items.FindByValue(dr[curId].ToString()).Selected = true;
                        }
                        catch
                        {
                        }
                    }
                }

              


                // string.Concat turns a null scalar into an empty string, so an unknown supplier
                // code shows a blank supplier name.
                supplyname.Text = string.Concat(DBHelper.Instance.ExeScalar("select supplyname from purchase_supply where supplycode='" + dr["supplycode"].ToString().Replace("'", "''") + "'"));

              

                avtor = dr["avtor"].ToString();
                // The stored path is relative to the page, and Server.MapPath resolves it. When
                // the file is missing, avtor is emptied.
                if (!File.Exists(Server.MapPath(avtor)))
                {
                    avtor = "";
                }


                // The attachment lists are HTML-encoded before they go into the literals.
                lt_attach.Text = HttpUtility.HtmlEncode(dr["attach"].ToString());
                lt_editattach.Text = HttpUtility.HtmlEncode(dr["attachedit"].ToString());

                // Runs the page's Rrfresh script with "t123", the same suffix as the hfatta_t123
                // fields read on save.
                Page.RegisterStartupScript("init", "<script>Rrfresh('t123');</script>");

                
            }
        }

    }//end class




}// end namespace
