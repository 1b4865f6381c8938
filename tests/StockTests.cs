// Issuing, shipping, loans and returns, stocktake and warehouses (issue 11), on stock the fixtures book in and
// requests saved and approved through the request pages (PurchaseFixture in OrderTests.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace Suite.Tests
{
    public class StockTests
    {
        /// <summary>
        /// xUnit makes a fresh instance for every test, so each test runs with its own newly
        /// signed-in admin session.
        /// </summary>
        readonly Site s = new Site().Login();
        const string P = "/Purchase/Purchase/";
        /// <summary>
        /// Builds form fields from alternating name and value arguments. F("a","1","b","2") gives
        /// a=1 and b=2. A repeated name overwrites the earlier value, and an odd count throws on
        /// the missing value.
        /// </summary>
        static Dictionary<string, string> F(params string[] kv) { var d = new Dictionary<string, string>(); for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1]; return d; }
        /// <summary>
        /// Reads one column of a request header row by its id. The column name is spliced into the
        /// SQL text, and every call in this class passes a constant name.
        /// </summary>
        static object Col(string col, long sid) => Site.Scalar("select " + col + " from purchase_session_lists where id=@id", ("@id", sid));

        [Fact]
        public void IssuedRequestLowersStockOnceAndShowsAsShipped()
        {
            // The tagged name serves as the search key for every list this test filters.
            var name = "领用品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 10);
            // Asks for 3 of the 10 booked in. The stock checks below expect 10 - 3 = 7 once the
            // request is issued, and 7 again after every later step.
            var r = PurchaseFixture.Request(s, pid, false, 3);
            s.PostBack(P + "audit_ck_process.aspx", F("txt_key", name, "btnsearch", "查询"));
            Assert.Contains("audit_ck_process_audit.aspx?id=" + r.Sid, s.Html);

            s.Get(P + "audit_ck_process_audit.aspx?id=" + r.Sid);
            Assert.Contains(name, s.Html);
            // The approval page's HTML is kept so the same form can later be replayed with its
            // original hidden state.
            var state = s.Html;
            s.Submit(P + "audit_ck_process_audit.aspx?id=" + r.Sid, F("txt_note", "已备好", "btnSubmit", "同意发货"));
            Assert.Equal(7, PurchaseFixture.Stock(pid));
            Assert.Equal(1L, Convert.ToInt64(Col("isgive", r.Sid)));
            Assert.Equal(1L, Convert.ToInt64(Col("audit3status", r.Sid)));
            // Replaying the old form as an approval and as a refusal must change neither the stock
            // nor the flags. The stock check after the shipping step below still expects 7.
            foreach (var button in new[] { "btnSubmit", "btnDeny" })     // the same form sent again: approved or refused
            {
                s.Html = state;
                s.Submit(P + "audit_ck_process_audit.aspx?id=" + r.Sid, F("txt_note", "再次", button, button == "btnDeny" ? "拒绝" : "同意发货"));
            }
            // Shipping an already issued line again through fh2 must not take stock a second time.
            s.Get(P + "fh2.aspx?id=" + r.Lines[0]);                       // its line ticked in the pending list
            s.Submit(P + "fh2.aspx?id=" + r.Lines[0], F("btnSubmit", "确认发货"));
            Assert.Equal(7, PurchaseFixture.Stock(pid));
            Assert.Equal(1L, Convert.ToInt64(Col("isgive", r.Sid)));

            s.PostBack(P + "ck_fh.aspx", F("txt_key", name, "btnsearch", "查询"));
            Assert.Contains("已发货", s.Html);
            // Once issued, the request must no longer offer the __.aspx link in the shipping list,
            // and it must drop out of the issue queue.
            Assert.DoesNotContain("__.aspx?id=" + r.Sid + "\"", s.Html);
            s.PostBack(P + "audit_ck_process.aspx", F("txt_key", name, "btnsearch", "查询"));
            Assert.DoesNotContain("audit_ck_process_audit.aspx?id=" + r.Sid, s.Html);
            Assert.Equal(7, PurchaseFixture.Stock(pid));
            s.Get(P + "JY_cpck.aspx?pid=" + pid);
            Assert.Contains("李四", s.Html);
        }

        [Fact]
        public void IssueRefusedKeepsStock()
        {
            var name = "拒发品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 10);
            var r = PurchaseFixture.Request(s, pid, false, 3);
            s.Get(P + "audit_ck_process_audit.aspx?id=" + r.Sid);
            var mails = Site.Mails();
            // A refusal with a note must send mail carrying the reason and set isgive and
            // audit3status to -1. The stock stays at the 10 booked in.
            s.Submit(P + "audit_ck_process_audit.aspx?id=" + r.Sid, F("txt_note", "无货", "btnDeny", "拒绝"));
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains(Site.Mails().Except(mails), m => m.Contains("To: admin@example.com") && m.Contains("拒绝原因无货"));
            Assert.Equal(-1L, Convert.ToInt64(Col("isgive", r.Sid)));
            Assert.Equal(-1L, Convert.ToInt64(Col("audit3status", r.Sid)));
            Assert.Equal(10, PurchaseFixture.Stock(pid));
        }

        [Fact]
        public void ShippedRequestIsNotShippedTwice()
        {
            var name = "发货品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 10);
            // Asks for 2 of 10 here, so shipping through __.aspx must leave 8.
            var r = PurchaseFixture.Request(s, pid, true, 2);
            // Before shipping, the request must appear both in the filtered shipping list and in
            // ck_fh_lists2 with rbl_types 0.
            s.PostBack(P + "ck_fh.aspx", F("cb_showonly", "on", "txt_key", name, "btnsearch", "查询"));
            Assert.Contains("__.aspx?id=" + r.Sid + "\"", s.Html);
            s.PostBack(P + "ck_fh_lists2.aspx", F("rbl_types", "0", "txt_key", name, "search", "查询"));
            Assert.Contains("__.aspx?id=" + r.Sid + "\"", s.Html);
            s.Get(P + "__.aspx?id=" + r.Sid);
            Assert.Contains(name, s.Html);
            var state = s.Html;
            // fhnote is cleared first, so the Contains below shows that this post wrote the note.
            Site.Query("update purchase_session_lists set fhnote=null where id=@id", ("@id", r.Sid));   // a request without a note yet
            s.Submit(P + "__.aspx?id=" + r.Sid, F("txt_note", "快递", "btnSubmit", "确认发货"));
            Assert.Equal(8, PurchaseFixture.Stock(pid));
            Assert.Equal(1L, Convert.ToInt64(Col("isgive", r.Sid)));
            Assert.Contains("快递", (string)Col("fhnote", r.Sid));
            // The line row is marked with isfh as well. Afterwards the request moves to the
            // rbl_types 1 list, which links to its detail page instead.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select isfh from purchase_sessiondetails where id=@id", ("@id", r.Lines[0]))));
            s.PostBack(P + "ck_fh_lists2.aspx", F("rbl_types", "1", "txt_key", name, "search", "查询"));
            Assert.Contains("ck_detail.aspx?sid=" + r.Sid + "\"", s.Html);
            // Replaying the kept form must leave the stock at 8.
            s.Html = state;                                  // the same form submitted again
            s.Submit(P + "__.aspx?id=" + r.Sid, F("txt_note", "快递", "btnSubmit", "确认发货"));
            Assert.Equal(8, PurchaseFixture.Stock(pid));
        }

        [Fact]
        public void ChosenLinesShipOneByOne()
        {
            var name = "分批品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 10);
            // Builds a request with two lines, for 1 and 2 of the 10.
            var r = PurchaseFixture.Request(s, pid, true, 1, 2);
            s.Get(P + "fh2.aspx?id=" + r.Lines[0]);
            var state = s.Html;
            Site.Query("update purchase_session_lists set fhnote=null where id=@id", ("@id", r.Sid));   // no note kept yet
            // Only the first line ships, so stock goes from 10 to 9. The header's isgive stays 0
            // while a line is still unshipped.
            s.Submit(P + "fh2.aspx?id=" + r.Lines[0], F("txt_note", "第一批", "btnSubmit", "确认发货"));
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            Assert.Equal(0L, Convert.ToInt64(Col("isgive", r.Sid)));
            Assert.Contains("第一批", (string)Col("fhnote", r.Sid));
            s.Html = state;                                  // the same form submitted again
            s.Submit(P + "fh2.aspx?id=" + r.Lines[0], F("txt_note", "第一批", "btnSubmit", "确认发货"));
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            // The already shipped line is sent again together with the second one. Only the second
            // line's 2 may leave, giving 9 - 2 = 7 rather than 6, and the header then shows isgive
            // 1.
            var both = r.Lines[0] + "," + r.Lines[1];         // the shipped line ticked again with the next one
            s.Get(P + "fh2.aspx?id=" + both);
            Site.Query("update purchase_session_lists set fhnote=null where id=@id", ("@id", r.Sid));
            s.Submit(P + "fh2.aspx?id=" + both, F("txt_note", "第二批", "btnSubmit", "确认发货"));
            Assert.Equal(7, PurchaseFixture.Stock(pid));
            Assert.Equal(1L, Convert.ToInt64(Col("isgive", r.Sid)));
            Assert.Contains("第二批", (string)Col("fhnote", r.Sid));
            // An id list the page cannot use must render without the ship button.
            s.Get(P + "fh2.aspx?id=1;x");                    // ids the page cannot use: no ship button
            Assert.DoesNotContain("btnSubmit", s.Html);
        }

        [Fact]
        public void LoanGoesOutAndComesBack()
        {
            var name = "借用品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 4);
            s.Get("/Purchase/m/ck_new.aspx");
            Assert.Contains("<option>领用</option><option>借用</option>", s.Html);   // the mobile form offers the type, 领用 first
            // A loan of 1 out of 4 is approved, which leaves 3 in stock.
            var r = PurchaseFixture.Request(s, pid, false, "借用", 1);
            Assert.Equal("借用", Col("ck_type", r.Sid));
            s.Get(P + "audit_ck_process_audit.aspx?id=" + r.Sid);
            s.Submit(P + "audit_ck_process_audit.aspx?id=" + r.Sid, F("btnSubmit", "同意发货"));
            Assert.Equal(3, PurchaseFixture.Stock(pid));

            s.PostBack(P + "ck_myreturn.aspx", F("txt_key", name, "btnsearch", "查询"));
            Assert.Contains("btn_return", s.Html);
            // The user's own return sets isreturn to 9 and stamps actual_return_date. The admin
            // side then confirms it, which turns isreturn into 1 and records the auditor's name.
            s.Submit(P + "ck_myreturn.aspx", F("btn_return", "归还"));
            Assert.Equal(9L, Convert.ToInt64(Col("isreturn", r.Sid)));
            Assert.NotNull(Col("actual_return_date", r.Sid));

            s.PostBack(P + "audit_return_cklists.aspx", F("txt_key", name, "btnsearch", "查询"));
            // The post names the dropdown in __EVENTTARGET, as its own auto-postback would, using
            // the control name that s.Name returns. Filter value -9 must then list this request.
            s.Submit(P + "audit_return_cklists.aspx", F("ddl_returnstatus", "-9", "__EVENTTARGET", s.Name("ddl_returnstatus")));
            Assert.Contains("audit_return_audit.aspx?id=" + r.Sid, s.Html);   // the "returning" filter finds it
            s.Get(P + "audit_return_audit.aspx?id=" + r.Sid);
            s.Submit(P + "audit_return_audit.aspx?id=" + r.Sid, F("txt_note", "完好", "btnSubmit", "确认归还"));
            Assert.Equal(1L, Convert.ToInt64(Col("isreturn", r.Sid)));
            Assert.Equal("管理员", Col("audit_returnname", r.Sid));
        }

        [Fact]
        public void ShippedLoanCannotBeCancelledByItsUser()
        {
            var user = "jy" + PurchaseFixture.Tag();
            // A separate account is made so that the cancel below is tried by the loan's own user
            // and not by the admin.
            Site.Query("insert into users_users(username,password,displayname,department) values(@u,'pw1','借用人','研发部')", ("@u", user));
            var name = "已发借用" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 4);
            var u = new Site().Login(user, "pw1");
            var r = PurchaseFixture.Request(u, pid, false, "借用", 1);
            // The admin ships through __.aspx while the issue decision is still open.
            s.Get(P + "__.aspx?id=" + r.Sid);                 // shipped from the shipping list, before the issue decision
            s.Submit(P + "__.aspx?id=" + r.Sid, F("btnSubmit", "确认发货"));

            u.PostBack(P + "ck_myreturn.aspx", F("btnsearch", "查询"));
            Assert.Contains(name, u.Html);
            // Once the loan is shipped, its user's cancel is refused and process stays at 1.
            u.Submit(P + "ck_myreturn.aspx", F("btn_del", "取消"));
            Assert.Contains("仓库管理员已经发货或者订单删除，无法取消", u.Html);
            Assert.Equal(1L, Convert.ToInt64(Col("process", r.Sid)));
        }

        [Fact]
        public void HardDeletedRequestReturnsItsStock()
        {
            var name = "删除品" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 5);
            var r = PurchaseFixture.Request(s, pid, true, 2);
            // The all-requests list is searched by the CK- prefix followed by the request id.
            s.PostBack(P + "ck_lists.aspx", F("txt_key", "CK-" + r.Sid, "btn_search", "查询"));
            Assert.Contains(name, s.Html);
            s.Submit(P + "ck_lists.aspx", F("btn_del", "删除"));
            Assert.Equal(7, PurchaseFixture.Stock(pid));
            // Deletion removes both the header row and every line row of the request.
            Assert.Empty(Site.Query("select id from purchase_session_lists where id=@id", ("@id", r.Sid)));
            Assert.Empty(Site.Query("select id from purchase_sessiondetails where sid=@id", ("@id", r.Sid)));
        }

        [Fact]
        public void AllRequestsListTakesAKeyThatIsNotANumber()
        {
            // A key that is not a number must still render the list instead of failing.
            s.PostBack(P + "ck_lists.aspx", F("txt_key", "abc", "btn_search", "查询"));
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("所有申请", s.Html);
        }

        [Fact]
        public void ListsIgnoreDatesTheyCannotRead()
        {
            var name = "日期品" + PurchaseFixture.Tag();
            var r = PurchaseFixture.Request(s, PurchaseFixture.Product(name, 4), false, "借用", 1);
            // Each list is given a start and an end it cannot read. It must answer OK and still
            // show the request, so unreadable bounds do not filter out the row.
            foreach (var page in new[] { "ck_mylist.aspx", "ck_myreturn.aspx", "audit_return_cklists.aspx" })
            {
                s.PostBack(P + page, F("txt_start", "abc", "txt_end", "2026-13-45", "txt_key", name, "btnsearch", "查询"));
                Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
                Assert.Contains(name, s.Html);
            }
            s.PostBack(P + "ck_fh.aspx", F("txt_end", "2026-13-45", "txt_key", name, "btnsearch", "查询"));
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
        }

        [Fact]
        public void StocktakeSetsTheCounts()
        {
            var name = "盘" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 5);
            PurchaseFixture.Vendor(s, P + "pd_new.aspx");
            // The header fields in obj1 are keyed by the content controls' full names, which begin
            // with this prefix.
            const string pre = "ctl00$ContentPlaceHolder1$";
            // The line counts 9 against a recorded 5. The handler answers with the body 1, sets
            // stock to the counted 9, records the counting user, and saves a header with the note
            // plus a detail row holding realnum.
            s.Post(P + "ajax/pandian_handler.aspx", F(
                "obj1", "{\"" + pre + "pdtypes\":\"全盘\",\"" + pre + "pdusername\":\"管理员\",\"" + pre + "pddate\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\",\"" + pre + "note\":\"" + name + "\"}",
                "obj2", "[{\"pdid\":\"$$$\",\"product_id\":\"" + pid + "\",\"product_name\":\"" + name + "\",\"currentinstore\":\"5\",\"realnum\":\"9\",\"pd_result\":\"盘盈\"}]"));
            Assert.Equal("1", s.Html);
            Assert.Equal(9, PurchaseFixture.Stock(pid));
            Assert.Equal("管理员", Site.Scalar("select lastpduser from purchase_categories where id=@id", ("@id", pid)));
            var pd = Site.Query("select * from purchase_pd_lists where note=@n", ("@n", name)).Single();
            Assert.Equal("管理员", pd["opuser"]);
            Assert.Equal(9m, Convert.ToDecimal(Site.Scalar("select realnum from purchase_pd_details where pdid=@id", ("@id", pd["id"]))));
            PurchaseFixture.Vendor(s, P + "pd_detail.aspx?id=" + pd["id"]);

            s.PostBack(P + "pd_lists.aspx", F("txt_id", pd["id"].ToString(), "btnsearch", "查询"));
            Assert.Contains(name, s.Html);
            // Finds the postback target ending in btn_del, whether the page writes its quote as
            // &#39; or plain.
            var target = System.Text.RegularExpressions.Regex.Match(s.Html, "__doPostBack\\((?:&#39;|')([^&']*btn_del)");
            // Deleting the stocktake removes its detail rows but leaves the counted stock of 9 in
            // place.
            s.Submit(P + "pd_lists.aspx", F("__EVENTTARGET", target.Groups[1].Value));
            Assert.Empty(Site.Query("select id from purchase_pd_details where pdid=@id", ("@id", pd["id"])));
            Assert.Equal(9, PurchaseFixture.Stock(pid));
        }

        [Fact]
        public void WarehouseIsAddedAndListed()
        {
            var name = "仓库" + PurchaseFixture.Tag();
            // The add form posts every warehouse field at once. The new row must appear in the
            // list and store the key person given.
            s.PostBack(P + "store_list.aspx", F("txt_housename", name, "txt_type", "常温", "txt_goodscat", "文具", "txt_dept", "行政部", "txt_keypeople", "王五", "btnAdd", "添加"));
            Assert.Contains(name, s.Html);
            Assert.Equal("王五", Site.Scalar("select keypeople from purchase_store where housename=@n", ("@n", name)));
            s.PostBack(P + "store.aspx", F("txt_key", name, "btn_search", "查询"));
            Assert.Contains(name, s.Html);
        }

        [Fact]
        public void StockQueryShowsShortItemsAndDayPickList()
        {
            var name = "缺货品" + PurchaseFixture.Tag();
            // With 1 in stock and 3 asked for, the short-items filter must show the item with its
            // shortage label.
            var pid = PurchaseFixture.Product(name, 1, 5);
            PurchaseFixture.Request(s, pid, true, 3);
            s.PostBack(P + "Store_Query.aspx", F("txt_key", name, "cb_showlittle", "on", "btn_search", "查询"));
            Assert.Contains(name, s.Html);
            Assert.Contains("库存不足", s.Html);
            var day = P + "excel_print.aspx?t=" + DateTime.Now.ToString("yyyy-MM-dd") + "&page=";   // the day's pick list, 20 a page
            // The day's pick list is searched page by page from 1 to 30, because the page the row
            // lands on depends on how many rows the day already holds. The row must show the item
            // with quantity 3.
            Assert.Contains(Enumerable.Range(1, 30), n => { s.Get(day + n); return s.Html.Contains(name + "</td><td>3</td>"); });
        }

        [Fact]
        public void IssueListExportReadsBack()
        {
            var name = "出库导出" + PurchaseFixture.Tag();
            PurchaseFixture.Request(s, PurchaseFixture.Product(name, 5), false, 2);
            s.PostBack(P + "audit_ck_process.aspx", F("txt_key", name, "btn_export", "导出"));
            // Excel reads the exported file back into rows. The first row carries the headers and
            // exactly one row names this item.
            var rows = PurchaseFixture.Excel(s);
            Assert.Contains("物品名称", rows[0]);
            Assert.Contains(name, rows.Single(x => x.Contains(name)));
        }
    }
}
