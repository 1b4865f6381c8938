// Purchase orders and goods receipt (issue 10): approved request lines -> order (OrderDetail, po_handler),
// receiving, stock-in by PO number (rk_po), receipts list/delete, reports and exports, the order PDF.
// Requests are saved through the request forms' handler and approved through the approval pages (PurchaseFixture.Request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Suite.Tests
{
    /// <summary>Approved requests, products and suppliers inserted as fixtures, and a browser-like form post.</summary>
    public static class PurchaseFixture
    {
        /// <summary>
        /// Appends a returning clause to an insert, so Scalar yields the new row's id. Only insert
        /// statements can be passed here.
        /// </summary>
        public static long Id(string sql, params (string, object)[] ps) => Convert.ToInt64(Site.Scalar(sql + " returning id", ps));
        /// <summary>
        /// The first 6 hex digits of a new GUID ("N" format has no hyphens). Tests use it as a
        /// suffix so their names, codes and PO numbers do not collide with rows left by other tests
        /// or runs.
        /// </summary>
        public static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>A product (under two category levels) with its supplier; returns the product id.</summary>
        public static long Product(string name, int stock, int moq = 0)
        {
            // The supplier code is the only link between the product row and its supplier
            // (supplycode), so each product gets its own supplier.
            var scode = "S" + Tag();
            Site.Query("insert into purchase_supply(supplyname,supplycode,contactname,tel,mobile,email,purchaseuser,incoterm,paycircle,invoicetype,payment,taxrate,groupname) " +
                "values(@n,@c,'张三','010-1','139','s@x.example','admin','FOB','月结30天','增值税普通发票','银行转账','13%','默认分组')", ("@n", name + "供应商"), ("@c", scode));
            // Category levels and products share one table. The two levels have iscat=1, and the
            // product row (iscat=0) hangs under the second level with a fixed price of 2.5.
            var c1 = Id("insert into purchase_categories(catname,parentid,iscat) values('办公',0,1)");
            var c2 = Id("insert into purchase_categories(catname,parentid,iscat) values('文具',@p,1)", ("@p", c1));
            return Id("insert into purchase_categories(catname,parentid,iscat,code,spec,piece,price,moq,currentInStore,supplycode,supplyname) " +
                "values(@n,@p,0,@code,'A4','个',2.5,@moq,@s,@sc,@sn)", ("@n", name), ("@p", c2), ("@code", "C" + Tag()), ("@moq", moq), ("@s", stock), ("@sc", scode), ("@sn", name + "供应商"));
        }

        /// <summary>A request saved through the request forms' handler as the user signed in on s, its approvers set as
        /// purchase_nextstep writes them (that page binds its lists on the first GET only, which the expiry check sends
        /// away) and approved by the administrator: chain=true through auditing.aspx (every level and the overall
        /// status), false through the level-1 and level-2 popups (the warehouse's issue decision still open).</summary>
        public static (long Sid, long[] Lines) Request(Site s, long product, bool chain, params int[] numbers) => Request(s, product, chain, "领用", numbers);

        /// <summary>A request of the given type (领用 or 借用, as the request forms offer it).</summary>
        public static (long Sid, long[] Lines) Request(Site s, long product, bool chain, string type, params int[] numbers)
        {
            var f = new List<KeyValuePair<string, string>> { new("appusername", "管理员"), new("appdept", "管理部"), new("appemail", "admin@example.com"),
                new("useritname", "李四"), new("useritdept", "研发部"), new("reason", "日常"), new("ck_type", type) };
            // Each number adds one proid/number pair, and the handler makes one line per pair.
            // With no numbers a single line of 4 is posted; (…, 1, 2) gives two lines of the same
            // product with 1 and 2.
            foreach (var n in numbers.Length == 0 ? new[] { 4 } : numbers) { f.Add(new("proid", product.ToString())); f.Add(new("number", n.ToString())); }
            s.Post("/Purchase/m/ajax/purchase_new_post.aspx", f);
            // The handler's reply must carry the new sid with status "1". Otherwise the match is
            // empty, long.Parse throws, and the failed save stops the test here.
            var sid = long.Parse(Regex.Match(s.Html, "\"sid\":\"(\\d+)\",\"status\":\"1\"").Groups[1].Value);
            // The administrator's uid fills every approver slot below, so the single admin session
            // can approve each level.
            var a = Convert.ToInt64(Site.Scalar("select uid from users_users where username='admin'"));
            if (Site.Scalar("select uid from users_users where username='po_op'") == null)   // audit2_audit mails the admin operators
            {
                // Created once per database and reused on later calls, because the existence check
                // above runs first.
                Site.Query("insert into users_users(username,password,displayname,email,department) values('po_op','po_op','仓管','po_op@example.com','管理部')");
                Site.Query("insert into users_usersinroles(uid,rolename) select uid,'admin operator' from users_users where username='po_op'");
            }
            // A chain request gets the admin as third approver. Otherwise audit3uid is 0 with an
            // empty name, which leaves the warehouse step open.
            Site.Query("update purchase_session_lists set audit1uid=@a,audit1name='管理员',audit2uid=@a,audit2name='管理员',cgmgrstatus=1,mgrstatus=1,audit3uid=@c,audit3name=@n,waituid=@a,waitname='管理员',issubmit=1 where id=@id",
                ("@a", a), ("@c", chain ? a : 0), ("@n", chain ? "管理员" : ""), ("@id", sid));
            var adm = new Site().Login();
            // The popups run in level order, level 1 before level 2, each posted with the same
            // approving form values and expected to answer 200.
            foreach (var page in chain ? new[] { "auditing.aspx" } : new[] { "audit1_audit.aspx", "audit2_audit.aspx" })
            {
                var path = "/Purchase/Purchase/" + page + "?id=" + sid;
                adm.Get(path);
                adm.Submit(path, new Dictionary<string, string> { ["ddl_auditstatus"] = "1", ["ddl_totalpoint"] = "1", ["txt_note"] = "同意", ["btnSubmit"] = "提交" });
                Assert.Equal(HttpStatusCode.OK, adm.Last.StatusCode);
            }
            // Lines come back in id order, which the tests take as posting order.
            // RemovedLinesStayWaitingForAnOrder relies on Lines[0] being the first number.
            var lines = Site.Query("select id from purchase_sessiondetails where sid=@s order by id", ("@s", sid)).Select(r => Convert.ToInt64(r["id"])).ToArray();
            return (sid, lines);
        }

        /// <summary>
        /// Reads currentInStore, the stock figure the receipt pages raise and lower.
        /// </summary>
        public static int Stock(long product) => Convert.ToInt32(Site.Scalar("select currentInStore from purchase_categories where id=@id", ("@id", product)));

        /// <summary>Posts the last page's form as a browser does (every field with its current value), changed by control ID.</summary>
        public static void PostForm(Site s, string path, IDictionary<string, string> set)
        {
            var f = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(s.Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                // Reads a double-quoted attribute that follows whitespace, HTML-decoded. It
                // returns null when the attribute is absent, and a missing type then counts as
                // text.
                string A(string a) { var x = Regex.Match(m.Value, "\\s" + a + "=\"([^\"]*)\"", RegexOptions.IgnoreCase); return x.Success ? WebUtility.HtmlDecode(x.Groups[1].Value) : null; }
                var type = (A("type") ?? "text").ToLower();
                // Unnamed inputs and all buttons are left out, so the only button posted is the
                // one named in set. A checkbox or radio counts as checked when its tag text
                // contains "checked".
                if (A("name") == null || type == "submit" || type == "button" || type == "image" || ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked"))) continue;
                f.Add(new(A("name"), A("value") ?? ""));
            }
            foreach (Match m in Regex.Matches(s.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // Takes the option marked selected (matched in this exact attribute order), else
                // the first option with a value. A select with neither is not posted.
                var o = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                if (o.Success) f.Add(new(WebUtility.HtmlDecode(m.Groups[1].Value), WebUtility.HtmlDecode(o.Groups[1].Value)));
            }
            foreach (Match m in Regex.Matches(s.Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                f.Add(new(WebUtility.HtmlDecode(m.Groups[1].Value), WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n')));
            // Keys of set are control IDs that s.Name maps to posted names. Earlier entries with
            // that name are dropped, so each override is posted once; adding a button's name with
            // its text is how a click is made.
            foreach (var kv in set) { var n = s.Name(kv.Key); f.RemoveAll(k => k.Key == n); f.Add(new(n, kv.Value)); }
            s.Post(path, f);
        }

        /// <summary>Builds an order from request lines through OrderDetail; returns the order id.</summary>
        public static long MakeOrder(Site s, string po, params long[] lines)
        {
            // Request line ids joined with commas, the form OrderDetail reads in ids.
            var path = "/Purchase/Purchase/OrderDetail.aspx?ids=" + string.Join(",", lines);
            s.Get(path);
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            PostForm(s, path, new Dictionary<string, string> { ["txt_orderno"] = po, ["btn_agree"] = "确认生成采购单" });
            Assert.Contains("生成成功", s.Html);
            // Finds the new order by its number, which Tag keeps unique across tests.
            return Convert.ToInt64(Site.Scalar("select id from purchase_order_lists where ordernum=@po", ("@po", po)));
        }

        /// <summary>A receipt without an order saved from rk_new, its lines as the form's script posts them.</summary>
        public static void StockIn(Site s, string supply, params (long Pid, int Number, int Price)[] lines)
        {
            // Hand-built JSON with every value as a string. For example, (a,3,2),(b,5,1) gives
            // [{"proid":"a","number":"3","price":"2"},{"proid":"b","number":"5","price":"1"}] with
            // the ids filled in.
            var json = "[" + string.Join(",", lines.Select(l => "{\"proid\":\"" + l.Pid + "\",\"number\":\"" + l.Number + "\",\"price\":\"" + l.Price + "\"}")) + "]";
            s.PostBack("/Purchase/Purchase/rk_new.aspx", new Dictionary<string, string> { ["pi_date"] = DateTime.Now.ToString("yyyy-MM-dd"), ["supplyname"] = supply, ["note"] = "无单入库", ["hf_lines"] = json, ["btn_save"] = "保存" });
            Assert.Contains("操作成功", s.Html);
        }

        /// <summary>Follows an export's redirect to the .xlsx and returns its cells, row by row.</summary>
        public static List<string[]> Excel(Site s)
        {
            // The export answers with a redirect to the generated file. Its Location is resolved
            // against the request URI, so a relative path works too.
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            var url = new Uri(s.Last.RequestMessage.RequestUri, s.Last.Headers.Location);
            var bytes = s.Http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            // The generated workbook is deleted from the site's temp folder after download, so
            // repeated exports do not accumulate files there.
            File.Delete(Path.Combine(Site.Root, "src", "Purchase", "temp", Path.GetFileName(url.LocalPath)));
            var sheet = new XSSFWorkbook(new MemoryStream(bytes)).GetSheetAt(0);
            var rows = new List<string[]>();
            // Rows that NPOI does not store become empty arrays, keeping the list aligned with
            // sheet rows. Each array holds only the cells present in the row, so callers search
            // with Contains rather than by column.
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                rows.Add(sheet.GetRow(r)?.Cells.Select(c => c.ToString()).ToArray() ?? new string[0]);
            return rows;
        }

        /// <summary>
        /// A Page_Load failure would answer 500 and fail the status check. So this serves as an
        /// opens-without-error check for pages whose content is never rendered here.
        /// </summary>
        public static void Vendor(Site s, string path)
        {   // a content page's first GET: its Page_Load ran, then the master's expiry check sends it away
            s.Get(path, false);
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            Assert.StartsWith("http://www.vendor-site.example", s.Last.Headers.Location.ToString());
        }
    }

    /// <summary>
    /// Every test builds its own product, request and PO with Tag suffixes, so tests share no rows
    /// and can run in any order.
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own signed-in session.
        /// </summary>
        readonly Site s = new Site().Login();
        const string P = "/Purchase/Purchase/";

        [Fact]
        public void ApprovedLinesBecomeAnOrder()
        {
            var name = "订单笔" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 0);
            var r = PurchaseFixture.Request(s, pid, true);
            // The new-orders tab must list the freshly approved line before any order exists.
            s.PostBack(P + "orders.aspx", new Dictionary<string, string> { ["btn_unprocessed"] = "新订单" });
            Assert.Contains(name, s.Html);

            var po = "PO-" + PurchaseFixture.Tag();
            // A price with nine significant digits: 4 × 1234567.89 = 4938271.56, the total checked
            // below.
            Site.Query("update purchase_sessiondetails set price=1234567.89 where id=@id", ("@id", r.Lines[0]));
            var oid = PurchaseFixture.MakeOrder(s, po, r.Lines);
            var o = Site.Query("select * from purchase_order_lists where id=@id", ("@id", oid)).Single();
            Assert.Equal(name + "供应商", o["supplyname"]);
            Assert.Equal("FOB", o["incoterm"]);
            var d = Site.Query("select * from purchase_order_details where oid=@id", ("@id", oid)).Single();
            // The order line's cat3id holds the product id from the request line.
            Assert.Equal(pid, Convert.ToInt64(d["cat3id"]));
            Assert.Equal(4m, Convert.ToDecimal(d["number"]));
            Assert.Equal(4938271.56m, Convert.ToDecimal(d["totalprice"]));   // more digits than a float holds
            // The request line is flagged as ordered, which moves it out of the unordered lists.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select isgenorder from purchase_sessiondetails where id=@id", ("@id", r.Lines[0]))));

            s.Get(P + "OrderDetail.aspx?t=view&oid=" + oid);
            Assert.Contains(po, s.Html);
            // The view page must link to the PDF action for this order.
            Assert.Contains("Pdf_Action.aspx?oid=" + oid, s.Html);
            s.Get(P + "po_detail.aspx?id=" + oid);       // the PO view reads what OrderDetail wrote (ordernum, oid lines)
            Assert.Contains(po, s.Html);
            Assert.Contains(name, s.Html);
            // After ordering, the line appears under the processed tab.
            s.PostBack(P + "orders.aspx", new Dictionary<string, string> { ["btn_processed"] = "已处理订单" });
            Assert.Contains(name, s.Html);
        }

        [Fact]
        public void OrderFormRefusesVisitorsAndASecondSubmit()
        {
            var line = PurchaseFixture.Request(s, PurchaseFixture.Product("访客品" + PurchaseFixture.Tag(), 0), true).Lines[0];
            var path = P + "OrderDetail.aspx?ids=" + line;
            s.Get(path);
            // The rendered form is kept so it can be posted again later, both by a visitor and as
            // a stale second submit.
            var form = s.Html;
            // A session that never signed in, given the form HTML so PostForm can build the post
            // from it.
            var visitor = new Site { Html = form };   // not signed in, posting the order form back
            PurchaseFixture.PostForm(visitor, path, new Dictionary<string, string> { ["txt_orderno"] = "PO-" + PurchaseFixture.Tag(), ["btn_agree"] = "确认生成采购单" });
            // The visitor's post must create no order line.
            Assert.Empty(Site.Query("select id from purchase_order_details where siddetailid=@id", ("@id", line)));
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["txt_orderno"] = "PO-" + PurchaseFixture.Tag(), ["btn_agree"] = "确认生成采购单" });
            s.Html = form;                            // the same form sent again, as a double click does
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["txt_orderno"] = "PO-" + PurchaseFixture.Tag(), ["btn_agree"] = "确认生成采购单" });
            // Exactly one order line after a real submit and a replay of the same form, so the
            // second submit was refused.
            Assert.Single(Site.Query("select id from purchase_order_details where siddetailid=@id", ("@id", line)));
        }

        [Fact]
        public void ProcessListTabsAndCancelRefusedForApprovedLines()
        {
            var name = "待处理" + PurchaseFixture.Tag();
            var r = PurchaseFixture.Request(s, PurchaseFixture.Product(name, 0), true);
            // An approved but unordered request must be missing from the generated tab and present
            // in the ungenerated tab.
            s.PostBack(P + "Process_Lists.aspx", new Dictionary<string, string> { ["btn_gen"] = "已生成订单" });
            Assert.DoesNotContain(name, s.Html);
            s.PostBack(P + "Process_Lists.aspx", new Dictionary<string, string> { ["btn_ungen"] = "未生成订单" });
            Assert.Contains(name, s.Html);
            s.Submit(P + "Process_Lists.aspx", new Dictionary<string, string> { ["btn_del"] = "取消" });
            Assert.Contains("该记录已经完成，无法在进行取消操作", s.Html);
            // The refused cancel leaves the request's process value at 1.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select process from purchase_session_lists where id=@id", ("@id", r.Sid))));
        }

        [Fact]
        public void ProcessListLinesOpenTheirOrderFormAndTheirOrder()
        {
            var name = "行单" + PurchaseFixture.Tag();
            var r = PurchaseFixture.Request(s, PurchaseFixture.Product(name, 0), true);
            var line = r.Lines[0];
            s.PostBack(P + "Process_Lists.aspx", new Dictionary<string, string> { ["btn_ungen"] = "未生成订单" });
            // The encoded apostrophe that closes the script string anchors the end of the id, so a
            // longer id with the same digits cannot match.
            Assert.Contains("OrderDetail.aspx?ids=" + line + "&#39;", s.Html);
            var oid = PurchaseFixture.MakeOrder(s, "PO-" + PurchaseFixture.Tag(), line);
            s.PostBack(P + "Process_Lists.aspx", new Dictionary<string, string> { ["txt_id"] = line.ToString(), ["search"] = "查询" });
            Assert.Contains(name, s.Html);
            // The search by line id must return exactly one row, shown by a single checkbox.
            Assert.Single(Regex.Matches(s.Html, "name=\"chk\""));
            Assert.Contains("r.aspx?t=orderdetail&amp;sid=" + r.Sid + "&amp;ids=" + line + "&#39;", s.Html);
            // Not followed, so the Location can be read. Once ordered, the line's link redirects
            // to its order's view page.
            s.Get("/ellera/ellera/r.aspx?t=orderdetail&sid=" + r.Sid + "&ids=" + line, follow: false);
            Assert.Equal("/Purchase/Purchase/OrderDetail.aspx?oid=" + oid + "&t=view", s.Last.Headers.Location.OriginalString);
        }

        [Fact]
        public void RemovedLinesStayWaitingForAnOrder()
        {
            // Numbers 1 and 2 give two request lines of the same product.
            var r = PurchaseFixture.Request(s, PurchaseFixture.Product("移除品" + PurchaseFixture.Tag(), 0), true, 1, 2);
            var path = P + "OrderDetail.aspx?ids=" + string.Join(",", r.Lines);
            s.Get(path);
            // The edit button is posted first; the remove button is only used in edit mode.
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["btn_edit"] = "编辑" });
            // The redirect keeps only Lines[1], showing the ticked chk_id was the first line.
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["chk_id"] = "on", ["btn_remove"] = "移除" });
            Assert.Equal("/Purchase/Purchase/OrderDetail.aspx?ids=" + r.Lines[1], s.Last.Headers.Location.OriginalString);
            PurchaseFixture.MakeOrder(s, "PO-" + PurchaseFixture.Tag(), r.Lines[1]);
            // The removed line keeps isgenorder 0, so it still waits for an order.
            Assert.Equal(0L, Site.Scalar("select isgenorder from purchase_sessiondetails where id=@id", ("@id", r.Lines[0])));
            Assert.Equal(1L, Site.Scalar("select isgenorder from purchase_sessiondetails where id=@id", ("@id", r.Lines[1])));
        }

        [Fact]
        public void LineRemarkReachesTheOrderExportAndTheReceipt()
        {
            var name = "备注品" + PurchaseFixture.Tag();
            var po = "PO-" + PurchaseFixture.Tag();
            var path = P + "OrderDetail.aspx?ids=" + PurchaseFixture.Request(s, PurchaseFixture.Product(name, 0), true).Lines[0];
            s.Get(path);
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["btn_edit"] = "编辑" });
            // The remark is saved in edit mode before the order is generated, so the generated
            // order carries it.
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["txt_intro"] = "加急", ["btn_update"] = "保存" });
            PurchaseFixture.PostForm(s, path, new Dictionary<string, string> { ["txt_orderno"] = po, ["btn_agree"] = "确认生成采购单" });
            Assert.Contains("生成成功", s.Html);
            s.PostBack(P + "po_lists.aspx", new Dictionary<string, string> { ["txt_supplyname"] = name, ["btn_export"] = "导出" });
            // The export row of this product must contain the remark.
            Assert.Contains("加急", PurchaseFixture.Excel(s).Single(row => row.Contains(name)));
            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" });
            // Stock-in by PO copies the order line's remark into the receipt line's note.
            Assert.Equal("加急", Site.Scalar("select d.note from purchase_po_in_details d join purchase_po_in_lists l on l.id=d.po_in_id where l.ordername=@po", ("@po", po)));
        }

        [Fact]
        public void StockInWithoutOrderRaisesStockAndItsDeleteTakesItBack()
        {
            var name = "无单" + PurchaseFixture.Tag();
            // Starting stock of 1 and 0.
            long a = PurchaseFixture.Product(name + "甲", 1), b = PurchaseFixture.Product(name + "乙", 0);
            // The receipt adds 3 of a at 2 and 5 of b at 1. Stock becomes 1+3 = 4 and 0+5 = 5, and
            // a's subtotal is 3 × 2 = 6.
            PurchaseFixture.StockIn(s, name + "供应商", (a, 3, 2), (b, 5, 1));
            Assert.Equal(4, PurchaseFixture.Stock(a));
            Assert.Equal(5, PurchaseFixture.Stock(b));
            var inid = Convert.ToInt64(Site.Scalar("select po_in_id from purchase_po_in_details where product_id=@p", ("@p", a)));
            Assert.Equal(6.0, Convert.ToDouble(Site.Scalar("select subtotal from purchase_po_in_details where product_id=@p", ("@p", a))));

            s.PostBack(P + "rk_lists.aspx", new Dictionary<string, string> { ["txt_key"] = name, ["btnsearch"] = "查询" });
            Assert.Contains("<a href=\"rk_new.aspx\">入库登记</a>", s.Html);
            // The list shows the receipt's product names, each followed by a semicolon.
            Assert.Contains(name + "甲;" + name + "乙;", s.Html);
            Assert.Contains(name + "供应商", s.Html);
            // Takes the first __doPostBack target after this receipt's detail link, quoted either
            // as &#39; or as a plain apostrophe; that target is the receipt's delete link. The
            // capture stops at & or the apostrophe.
            var target = Regex.Match(s.Html, "rk_detail.aspx\\?id=" + inid + "\".*?__doPostBack\\((?:&#39;|')([^&']+)", RegexOptions.Singleline);
            // Posting the captured target as __EVENTTARGET deletes the receipt. Stock returns to
            // its starting values, 1 and 0.
            s.Submit(P + "rk_lists.aspx", new Dictionary<string, string> { ["__EVENTTARGET"] = target.Groups[1].Value });
            Assert.Equal(1, PurchaseFixture.Stock(a));
            Assert.Equal(0, PurchaseFixture.Stock(b));
        }

        [Fact]
        public void BadLineIdsAreRefused()
        {
            // A non-numeric id in the list is refused with the page's error text.
            s.Get(P + "OrderDetail.aspx?ids=1;abc", false);
            Assert.Contains("参数错误", s.Html);
        }

        [Fact]
        public void ReceivedOrderIsBookedIntoStockOnce()
        {
            var name = "入库品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 5);
            var po = "PO-" + PurchaseFixture.Tag();
            var oid = PurchaseFixture.MakeOrder(s, po, PurchaseFixture.Request(s, pid, true).Lines);

            s.PostBack(P + "receive.aspx", new Dictionary<string, string> { ["btn_unreceive"] = "未收货" });
            Assert.Contains(po, s.Html);
            // hf_ids carries the order id. Confirming receipt sets isreceive but must not change
            // stock yet.
            s.Submit(P + "receive.aspx", new Dictionary<string, string> { ["hf_ids"] = oid.ToString(), ["btn_processorder"] = "确认收货" });
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select isreceive from purchase_order_lists where id=@id", ("@id", oid))));

            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" });
            Assert.Contains("操作成功", s.Html);
            // 5 in stock plus the 4 ordered gives 9.
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            var inid = Convert.ToInt64(Site.Scalar("select id from purchase_po_in_lists where ordername=@po", ("@po", po)));
            var line = Site.Query("select * from purchase_po_in_details where po_in_id=@id", ("@id", inid)).Single();
            Assert.Equal(name, line["product_name"]);
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select isrk from purchase_order_lists where id=@id", ("@id", oid))));

            // A second stock-in of the same PO is refused and stock stays at 9.
            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" });
            Assert.Contains("该订单号已经入库", s.Html);
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            // A PO number that does not exist gets its own refusal text.
            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = "PO-none", ["btn_add"] = "入库" });
            Assert.Contains("订单号不存在", s.Html);

            PurchaseFixture.Vendor(s, P + "rk_detail.aspx?id=" + inid);
            // The product's stock history page shows the receipt's supplier.
            s.Get(P + "JY_rkMx.aspx?pid=" + pid);
            Assert.Contains(name + "供应商", s.Html);
        }

        [Fact]
        public void StockInSentTwiceAtOnceIsBookedOnce()
        {
            var pid = PurchaseFixture.Product("双入库" + PurchaseFixture.Tag(), 5);
            var po = "PO-" + PurchaseFixture.Tag();
            PurchaseFixture.MakeOrder(s, po, PurchaseFixture.Request(s, pid, true).Lines);
            // Eight separate signed-in sessions, so the submits below race as different users'
            // requests.
            var many = Enumerable.Range(0, 8).Select(i => new Site().Login()).ToArray();
            // Each session loads rk_po once first, so every session has the page's form before the
            // race starts.
            foreach (var t in many) t.Post(P + "rk_po.aspx", new[] { new KeyValuePair<string, string>("__VIEWSTATE", "") });
            System.Threading.Tasks.Parallel.ForEach(many, t => t.Submit(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" }));
            // 5 plus a single booking of 4 gives 9. Any second booking would show as 13 or more.
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            Assert.Single(Site.Query("select id from purchase_po_in_lists where ordername=@po", ("@po", po)));
        }

        [Fact]
        public void DeletedReceiptTakesItsStockBack()
        {
            var name = "退库品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 2);
            var po = "PO-" + PurchaseFixture.Tag();
            // A request of 3 against stock of 2, so the receipt raises stock to 5.
            PurchaseFixture.MakeOrder(s, po, PurchaseFixture.Request(s, pid, true, 3).Lines);
            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" });
            Assert.Equal(5, PurchaseFixture.Stock(pid));
            var inid = Convert.ToInt64(Site.Scalar("select id from purchase_po_in_lists where ordername=@po", ("@po", po)));

            s.PostBack(P + "rk_lists.aspx", new Dictionary<string, string> { ["txt_key"] = name, ["btnsearch"] = "查询" });
            var target = Regex.Match(s.Html, "rk_detail.aspx\\?id=" + inid + "\".*?__doPostBack\\((?:&#39;|')([^&']+)", RegexOptions.Singleline);
            Assert.True(target.Success, "delete link of the receipt");
            s.Submit(P + "rk_lists.aspx", new Dictionary<string, string> { ["__EVENTTARGET"] = target.Groups[1].Value });
            // Deleting the receipt takes its 3 back, leaving 2, and removes both the receipt and
            // its lines.
            Assert.Equal(2, PurchaseFixture.Stock(pid));
            Assert.Empty(Site.Query("select id from purchase_po_in_details where po_in_id=@id", ("@id", inid)));
            Assert.Empty(Site.Query("select id from purchase_po_in_lists where id=@id", ("@id", inid)));
        }

        [Fact]
        public void OrderExportReadsBack()
        {
            var name = "导出品" + PurchaseFixture.Tag();
            var po = "PO-" + PurchaseFixture.Tag();
            PurchaseFixture.MakeOrder(s, po, PurchaseFixture.Request(s, PurchaseFixture.Product(name, 0), true).Lines);
            // Filtered by supplier name and today's date, so only this test's order is expected
            // among the rows.
            s.PostBack(P + "po_lists.aspx", new Dictionary<string, string> { ["txt_supplyname"] = name, ["txt_start"] = DateTime.Now.ToString("yyyy-MM-dd"), ["btn_export"] = "导出" });
            var rows = PurchaseFixture.Excel(s);
            // The first row is the header row.
            Assert.Contains("物品名称", rows[0]);
            var row = rows.Single(r => r.Contains(name));
            Assert.Contains(name + "供应商", row);

            s.PostBack(P + "po_rpt_list.aspx", new Dictionary<string, string> { ["txt_key"] = "研发部", ["txt_from"] = DateTime.Now.ToString("yyyy-MM-dd"), ["txt_to"] = "今天", ["btn_search"] = "查询" });
            Assert.Contains(po, s.Html);                                     // an end it cannot read is left out of the filter
        }

        [Fact]
        public void OrderPostedToHandlerIsBookedIntoStock()
        {
            var name = "表单单" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 1);
            var po = "PO-" + PurchaseFixture.Tag();
            // Milliseconds since the Unix epoch in UTC, sent in the /Date(ms)/ form that .NET JSON
            // date serializers read.
            var ms = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // obj1 is the order header, whose PO field is keyed by the control's full name inside
            // the content placeholder. obj2 holds the lines: 6 at 2 for a total of 12.
            s.Post(P + "ajax/po_handler.aspx", new Dictionary<string, string>
            {
                ["obj1"] = "{\"ctl00$ContentPlaceHolder1$orderpo\":\"" + po + "\",\"orderdate\":\"\\/Date(" + ms + ")\\/\",\"supplyname\":\"" + name + "供应商\",\"userdept\":\"研发部\"}",
                ["obj2"] = "[{\"odid\":\"$$$\",\"product_id\":" + pid + ",\"product_name\":\"" + name + "\",\"purchasenum\":6,\"price\":2,\"totalprice\":12}]"
            });
            // The handler answers the bare text "1" on success.
            Assert.Equal("1", s.Html);
            var oid = Convert.ToInt64(Site.Scalar("select id from purchase_order_lists where ordernum=@po", ("@po", po)));
            // The order's opuser is the signed-in user's display name.
            Assert.Equal("管理员", Site.Scalar("select opuser from purchase_order_lists where id=@id", ("@id", oid)));
            s.Get(P + "po_detail.aspx?id=" + oid);
            Assert.Contains(name, s.Html);
            s.PostBack(P + "rk_po.aspx", new Dictionary<string, string> { ["txt_po"] = po, ["btn_add"] = "入库" });
            // 1 in stock plus the 6 ordered gives 7.
            Assert.Equal(7, PurchaseFixture.Stock(pid));
        }

        [Fact]
        public void OrderPdfIsMadeByTheConverter()
        {
            var name = "PDF品" + PurchaseFixture.Tag();
            var oid = PurchaseFixture.MakeOrder(s, "PO-" + PurchaseFixture.Tag(), PurchaseFixture.Request(s, PurchaseFixture.Product(name, 0), true).Lines);
            // Fetched with the raw client so the body's bytes and headers can be checked directly.
            var r = s.Http.GetAsync("/profile/profile/Pdf_Action.aspx?oid=" + oid).GetAwaiter().GetResult();
            var bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            Assert.Equal(HttpStatusCode.OK, r.StatusCode);
            // Every PDF file starts with the %PDF marker.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            // Latin1 maps each byte to one character, so the font name can be searched in the raw
            // bytes.
            Assert.Contains("WenQuanYi", System.Text.Encoding.Latin1.GetString(bytes));   // the Chinese text is drawn with the CJK font
            File.Delete(Path.Combine(Site.Root, "src", "profile", "temp", r.Content.Headers.ContentDisposition.FileName));   // the page keeps its file
        }

        [Fact]
        public void ReceiptFormsOpen()
        {
            // Both receipt entry forms must open without a server error.
            PurchaseFixture.Vendor(s, P + "rk.aspx");
            PurchaseFixture.Vendor(s, P + "rk_new.aspx");
            // A report from an early start date must render its totals row.
            s.PostBack(P + "rk_rpt_list.aspx", new Dictionary<string, string> { ["txt_from"] = "2000-01-01", ["btn_search"] = "查询" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("总数量", s.Html);
        }
    }
}
