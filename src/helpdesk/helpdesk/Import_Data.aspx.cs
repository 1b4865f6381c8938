/*
 * Imports an uploaded Excel file into one of several purchase tables, chosen by the types query
 * value. Page_Load runs on every request, so before Button1_Click runs it has already set the
 * title, the target table and, for supplylist only, the column mappings. The click saves the
 * upload under temp, optionally checks its headers against the template and clears old data, then
 * hands off the work. productlist goes to ImportProduct, price goes to ImportPrice, and anything
 * else is bulk-copied by BuckCopy.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;

namespace helpdesk.helpdesk
{
    public partial class Import_Data : System.Web.UI.Page
    {
       /// <summary>
       /// title, types and tablename are set again on each request by Page_Load, so nothing here
       /// carries over between postbacks.
       /// </summary>
       private string title="";
       private string types = "";
       private string tablename = "";
       /// <summary>
       /// Relative path of the Excel template for the current types value, used for the header
       /// check before deleting.
       /// </summary>
       public string templte = "";

       /// <summary>
       /// Pairs of database column name and Excel header text; BuckCopy turns each pair into a
       /// column mapping.
       /// </summary>
       private List<string[]> list = new List<string[]>();

        protected void Page_Load(object sender, EventArgs e)
        {
            // types may be absent. It is then null and no case matches, leaving the title, table
            // and mapping list empty.
            types = Request.QueryString["types"];
            // For example, types=supplylist gives ../template/supplylist_template.xlsx.
            templte = "../template/" + types + "_template.xlsx";
           
            switch (types)
            {
                // These header texts must match the first row of the uploaded sheet exactly,
                // because they are the source column names for the bulk copy.
                case "supplylist":
                    title = "导入供应商数据";
                    tablename = "purchase_supply";
                    list.Add(new string[] { "id", "ID" });
                    list.Add(new string[] { "supplyname", "供应商名称" });
                    list.Add(new string[] { "supplycode", "商户编号VNR" });
                    list.Add(new string[] { "contactname", "供应商联系人" });
                  
                    list.Add(new string[] { "mobile", "联系手机" });
                    list.Add(new string[] { "email", "联系邮件" });
                    list.Add(new string[] { "tel", "固定电话" });
                    list.Add(new string[] { "fax", "商户传真" });
                    list.Add(new string[] { "purchaseuser", "公司采购人" });
                    list.Add(new string[] { "website", "商户网站" });
                    list.Add(new string[] { "incoterm", "商务术语incoterm" });
                    list.Add(new string[] { "groupname", "所属分组" });
                    list.Add(new string[] { "paycircle", "账期" });
                    list.Add(new string[] { "bankusername", "银行名称" });
                    list.Add(new string[] { "banknum", "银行账号" });
                    list.Add(new string[] { "payment", "付款方式" });
                    list.Add(new string[] { "invoicetype", "发票类型" });
                    list.Add(new string[] { "taxrate", "税率" });

                    list.Add(new string[] { "address", "商户地址" });
                    list.Add(new string[] { "note", "商户备注" });
                    break;

                // productlist, cat and price only set a title; they leave tablename empty and add
                // no mappings.
                case "productlist":
                    title = "导入物料";
                    break;
                case "cat":
                    title = "导入物料分类";
                    break;
                case "price":
                    title = "导入物品价格和供应商关系";
                    break;
            }
            // The table name goes into a hidden field, and Button1_Click reads it from there for
            // the truncate and the bulk copy.
            hf_tablename.Value = tablename;
            lbl_title.Text = title;
            // Only supplylist and productlist offer the delete option. For other types the hidden
            // box stays unchecked, so the delete step is not reached.
            cb_del.Visible = types == "supplylist" || types == "productlist";
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string fileurl = "";
           
            // Without a file, the method shows a message and returns before any table is touched.
            if (FileUpload1.HasFile == true)
            {
                // The file name is the current time to the second in yyyyMMddHHmmss form, under
                // ../temp relative to this page.
                fileurl = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                FileUpload1.SaveAs(Server.MapPath(fileurl));
         
                if (cb_del.Checked)
                {
                    // 先读文件并核对模板的列，再删除原有数据
                    DataTable heads = ExcelHelper.ExcelToTable(fileurl);
                    // Every template column must appear in the upload, though extra columns are
                    // allowed. The first missing one stops the import with its name shown, before
                    // anything is deleted.
                    foreach (DataColumn col in ExcelHelper.ExcelToTable(templte).Columns)
                    {
                        if (!heads.Columns.Contains(col.ColumnName))
                        {
                            Helper.Result(this, "文件缺少列：" + col.ColumnName);
                            return;
                        }
                    }

                    // For products only rows with iscat=0 are deleted, so category rows stay;
                    // every other type empties the whole table named in the hidden field.
                    if (types == "productlist")
                    { DBHelper.Instance.ExeNonquery(" delete from purchase_categories where iscat=0;  "); }

                    else
                    { DBHelper.Instance.ExeNonquery(" truncate table  " + hf_tablename.Value); }
                }
            }
            else
            {
                Helper.Result(this, "请选择要导入的文件");
                return;
            }

            DataTable dt;

            // dt is assigned only in the final branch, because the two import methods read the
            // file themselves.
            if (types == "productlist")
            {
                ImportProduct();
            }
            else if (types == "price")
            {
                ImportPrice();
            }
            else
            {
                dt = ExcelHelper.ExcelToTable(fileurl);
                // Rows are copied as read, with no lookup or merge, and only columns named in list
                // are sent.
                BuckCopy(hf_tablename.Value, dt);
                Helper.Result(this, "操作成功");
            }

        }


        /// <summary>
        /// Bulk-loads dtData into strTableName in one pass. Each list pair maps the Excel header
        /// (source) to the database column (destination). Sheet columns without a pair are not
        /// sent, and a mapped header missing from dtData makes WriteToServer fail.
        /// </summary>
        public void BuckCopy(String strTableName, DataTable dtData)
        {
            string connectionString = Helper.GetCon("connectionString");

            using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(connectionString, SqlBulkCopyOptions.Default))
            {
                sqlBulkCopy.DestinationTableName = strTableName;
                // For supplylist the ID header maps to id, so ids come from the sheet.
                for (var i = 0; i < list.Count; i++)
                {
                    sqlBulkCopy.ColumnMappings.Add(list[i][1], list[i][0]);
                }
                sqlBulkCopy.WriteToServer(dtData);
                sqlBulkCopy.Close();
            }
        }


        /// <summary>
        /// Upserts item rows from the sheet into purchase_categories. Existing items are found in
        /// v_proTable by first-level category name, second-level category name and item code, and a
        /// match is updated by its proid. An unmatched row is inserted under the second-level
        /// category found in v_cat by the two names. A row whose category pair is not in v_cat is
        /// skipped without notice.
        /// </summary>
        public void ImportProduct()
        {
            string fileurl = "";
           
            if (FileUpload1.HasFile == true)
            {
                // This copy, not the one saved by Button1_Click, is the file read below.
                fileurl = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                FileUpload1.SaveAs(Server.MapPath(fileurl));

            }
         

            DataTable dt = ExcelHelper.ExcelToTable(fileurl);

            // Category pairs with their cat1id and cat2id, used to place new items.
            DataTable cat = DBHelper.Instance.ExeDataSet("select * from v_cat").Tables[0];

            string sql = "";

            // These locals are overwritten for every row; the values here are only starting
            // values.
            string catid1 = "0";
            string cat1name = "";
          
            string  catid2="0";
            string cat2name="";

            string proid = "0";


            string catname="";
            string code="";

            string piece="";
            string spec="";
            string price="0";
            string currency="";
            string leadtime="0";
            string shipmethod="";
            string supplycode="";
            string moq="0";
            string supplyprocode="0";

            string supplyname = "";
            string manufacturer="";
            string mpn="";
            string envprotect="";
            string note="";
            string pricenote="";
                        
            string  pinyin="";
            string errmsg = "";


            // This snapshot of existing items is taken before any insert. An item inserted during
            // this import is not in it, so a second row with the same key later in the file is
            // inserted again.
            DataTable prolist = DBHelper.Instance.ExeDataSet("select * from v_proTable;").Tables[0];

           
            

            string currentinstore = "0";

            SqlCommand cmd = new SqlCommand();
            SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            cmd.Connection = conn;
            // One connection and one command serve every row, and Parameters.Clear before each
            // statement keeps the previous row's parameters out.
            conn.Open();


            foreach (DataRow dr in dt.Rows)
            {
                // The sheet must have each of these Chinese headers. A missing one makes the
                // DataRow indexer throw and stops the import part-way, with earlier rows already
                // written.
                cat1name = dr["一级分类"].ToString();
                cat2name = dr["二级分类"].ToString();
                catname = dr["物品名称"].ToString();
                code = dr["物品编号"].ToString();
                piece = dr["单位"].ToString();


                spec = dr["规格型号"].ToString();
                price = dr["参考价格"].ToString();
                // An empty price or the text na is stored as 0; any other text is passed on
                // unchanged as a string.
                if (price == "" || price=="na") { price = "0"; }
                currency = dr["货币"].ToString();
                leadtime = dr["交货期LeadTime(天)"].ToString();
                moq = dr["最小库存MOQ"].ToString();

                shipmethod = dr["运输方式"].ToString();
                supplycode = dr["供应商V.Nr"].ToString();
                supplyname = dr["供应商名"].ToString();
                supplyprocode = dr["供应商料号"].ToString();
                pricenote = dr["价格备注"].ToString();

                manufacturer = dr["制造商"].ToString();
                mpn = dr["制造商编号"].ToString();
                envprotect = dr["是否环保"].ToString().Trim();


                // Blank or 是 becomes 是, and any other text becomes 否.
                if (envprotect == "" || envprotect=="是")
                {
                    envprotect = "是";
                }
                else
                {
                    envprotect = "否";
                }
   
                note = dr["备注"].ToString();
                currentinstore = dr["当前库存"].ToString();
              
                 

                // Single quotes are doubled for the DataTable filter syntax, so a code such as A'1
                // is searched as 'A''1'.
                DataRow[] drs1 = prolist.Select(" cat1name='" + cat1name.Replace("'", "''") + "' and cat2name='" + cat2name.Replace("'", "''") + "' and code='" + code.Replace("'", "''") + "'"); //确定记录是否已经存在
                if (drs1.Length != 0)
                {
                    // Only the first match is used if v_proTable has several rows for the key.
                    catid1 = drs1[0]["cat1id"].ToString();
                    catid2 = drs1[0]["cat2id"].ToString();
                    proid = drs1[0]["proid"].ToString();
                    // The update rewrites every field from the sheet except code and the category,
                    // which formed the lookup key, and it leaves pinyin untouched.
                    sql = " update purchase_categories set currentinstore=@currentinstore, catname=@catname,piece=@piece,spec=@spec,price=@price,currency=@currency,leadtime=@leadtime,shipmethod=@shipmethod,supplycode=@supplycode,moq=@moq,supplyprocode=@supplyprocode,  supplyname=@supplyname, pricenote=@pricenote,envprotect=@envprotect ,  note=@note ,manufacturer=@manufacturer,mpn=@mpn where id=@proid ; ";
                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@currentinstore", currentinstore);
                    cmd.Parameters.AddWithValue("@catname", catname);
                    cmd.Parameters.AddWithValue("@piece", piece);
                    cmd.Parameters.AddWithValue("@spec", spec);
                    cmd.Parameters.AddWithValue("@price", price);
                    cmd.Parameters.AddWithValue("@currency", currency);
                    cmd.Parameters.AddWithValue("@leadtime", leadtime);
                    cmd.Parameters.AddWithValue("@shipmethod", shipmethod);
                    cmd.Parameters.AddWithValue("@supplycode", supplycode);
                    cmd.Parameters.AddWithValue("@moq", moq);
                    cmd.Parameters.AddWithValue("@supplyprocode", supplyprocode);
                    cmd.Parameters.AddWithValue("@supplyname", supplyname);
                    cmd.Parameters.AddWithValue("@pricenote", pricenote);
                    cmd.Parameters.AddWithValue("@envprotect", envprotect);
                    cmd.Parameters.AddWithValue("@note", note);
                    cmd.Parameters.AddWithValue("@manufacturer", manufacturer);
                    cmd.Parameters.AddWithValue("@mpn", mpn);
                    cmd.Parameters.AddWithValue("@proid", proid);
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // The same quote doubling applies here, but only the two category names are
                    // matched.
                    drs1 = cat.Select(" cat1name='" + cat1name.Replace("'", "''") + "' and cat2name='" + cat2name.Replace("'", "''") + "' "); //确定记录是否已经存在
                    if (drs1.Length != 0)
                    {
                        catid1 = drs1[0]["cat1id"].ToString();
                        catid2 = drs1[0]["cat2id"].ToString();

                        pinyin= "";

                        // New items get iscat 0, orderid 0, an empty pinyin, and parentid set to
                        // the second-level category id.
                        sql = " insert into purchase_categories (currentinstore,pinyin,iscat,catname,parentid,orderid,code,piece,spec,price,currency,leadtime,shipmethod,supplycode,moq,supplyprocode,note, pricenote,manufacturer,mpn,envprotect,supplyname)";
                        sql = sql + "values (@currentinstore,@pinyin,0,@catname,@parentid,0,@code,@piece,@spec,@price,@currency,@leadtime,@shipmethod,@supplycode,@moq,@supplyprocode,@note,@pricenote,@manufacturer,@mpn,@envprotect,@supplyname);";

                        cmd.CommandText = sql;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@currentinstore", currentinstore);
                        cmd.Parameters.AddWithValue("@pinyin", pinyin);
                        cmd.Parameters.AddWithValue("@catname", catname);
                        cmd.Parameters.AddWithValue("@parentid", catid2);
                        cmd.Parameters.AddWithValue("@code", code);
                        cmd.Parameters.AddWithValue("@piece", piece);
                        cmd.Parameters.AddWithValue("@spec", spec);
                        cmd.Parameters.AddWithValue("@price", price);
                        cmd.Parameters.AddWithValue("@currency", currency);
                        cmd.Parameters.AddWithValue("@leadtime", leadtime);
                        cmd.Parameters.AddWithValue("@shipmethod", shipmethod);
                        cmd.Parameters.AddWithValue("@supplycode", supplycode);
                        cmd.Parameters.AddWithValue("@moq", moq);
                        cmd.Parameters.AddWithValue("@supplyprocode", supplyprocode);
                        cmd.Parameters.AddWithValue("@note", note);
                        cmd.Parameters.AddWithValue("@pricenote", pricenote);
                        cmd.Parameters.AddWithValue("@manufacturer", manufacturer);
                        cmd.Parameters.AddWithValue("@mpn", mpn);
                        cmd.Parameters.AddWithValue("@envprotect", envprotect);
                        cmd.Parameters.AddWithValue("@supplyname", supplyname);
                        cmd.ExecuteNonQuery();
                    }
                }

            }

            conn.Close();

          
            if (errmsg == "")
            {
                Helper.Result(this, "操作成功");
            }

            
        }

        /// <summary>
        /// Applies supplier prices from the sheet. Each row's supplier code must exist in
        /// purchase_supply, or the row is skipped, and the supplier name is taken from that table
        /// rather than the sheet. A row marked as default supplier overwrites price, currency, note
        /// and supplier on every purchase_categories row with that item code. Any other row is
        /// inserted as a new purchase_supply_product record stamped with the current user.
        /// </summary>
        public void ImportPrice()
        {
            string fileurl = "";
          
            if (FileUpload1.HasFile == true)
            {
                fileurl = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                FileUpload1.SaveAs(Server.MapPath(fileurl));

            }
            string supplycode = "";
            string supplyname = "";
            string itemcode = "";

            string price = "0";
            string currency = "";
            string pricenote = "";

            bool isdefault = false;

            // The operator name and id are read once and put on every inserted record.
            string opname = UserHelper.GetUserName;
            int opuid = UserHelper.GetUserId;

            DataTable dt = ExcelHelper.ExcelToTable(fileurl);
           
            // The supplier list is loaded once before the loop and searched in memory for each
            // row.
            DataTable listSupply = DBHelper.Instance.ExeDataSet(" select  supplyname,supplycode from purchase_supply ").Tables[0];

            string sql = "";

            SqlCommand cmd = new SqlCommand();
            SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            cmd.Connection = conn;
            conn.Open();

            foreach (DataRow dr in dt.Rows)
            {
                supplycode = dr["供应商编号Vnr"].ToString();
                itemcode = dr["物品编号"].ToString();
                // Price is trimmed, and an empty value or na becomes 0.
                price = dr["价格"].ToString().Trim();
                if(price==""||price=="na") { price = "0"; }
                currency = dr["货币"].ToString();
                pricenote = dr["价格说明"].ToString();
                // Only the exact text 是 marks the default supplier; blank or any other value does
                // not.
                isdefault = (dr["默认供应商"].ToString() == "是" ? true : false);


                DataRow[] drs1 = listSupply.Select(" supplycode='"+ supplycode.Replace("'", "''") +"'"); //确定记录是否已经存在
                if (drs1.Length != 0)
                {
                    supplyname = drs1[0]["supplyname"].ToString();
                    if (isdefault == true)
                    {
                        sql = " update purchase_categories set  price=@price, currency=@currency, pricenote=@pricenote, supplycode=@supplycode, supplyname=@supplyname where code=@itemcode; ";

                        cmd.CommandText = sql;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@price", price);
                        cmd.Parameters.AddWithValue("@currency", currency);
                        cmd.Parameters.AddWithValue("@pricenote", pricenote);
                        cmd.Parameters.AddWithValue("@supplycode", supplycode);
                        cmd.Parameters.AddWithValue("@supplyname", supplyname);
                        cmd.Parameters.AddWithValue("@itemcode", itemcode);
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // Non-default rows are inserted with no existence check, so importing the
                        // same sheet twice yields two records per row.
                        sql = " insert into purchase_supply_product (mcode,scode,sname,price,currency,note,opname,opuid,opdate,createdate)";

                        // opdate and createdate both come from the database clock.
                        sql = sql + "values (@itemcode,@supplycode,@supplyname,@price,@currency,@pricenote,@opname,@opuid,getdate(), getdate() );";

                        cmd.CommandText = sql;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@itemcode", itemcode);
                        cmd.Parameters.AddWithValue("@supplycode", supplycode);
                        cmd.Parameters.AddWithValue("@supplyname", supplyname);
                        cmd.Parameters.AddWithValue("@price", price);
                        cmd.Parameters.AddWithValue("@currency", currency);
                        cmd.Parameters.AddWithValue("@pricenote", pricenote);
                        cmd.Parameters.AddWithValue("@opname", opname);
                        cmd.Parameters.AddWithValue("@opuid", opuid);
                        cmd.ExecuteNonQuery();
                    }
                }
            }

           

            conn.Close();
            Helper.Result(this, "导入成功");


        }

    }
}
