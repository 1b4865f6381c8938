// Reports, charts, exports and the user picker (issue 12). Requests, orders and receipts are fixtures
// (Site.Query INSERTs on the stand-in's SQLite file): the pages that make them belong to other areas.
// Dates lie in 2003/2021 and names carry a tag, so other areas' rows do not mix into the figures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Tests the purchase reports, charts, exports and user picker against rows inserted straight
    /// into the database. Each instance logs in once and draws a six-character tag that goes into
    /// department, item and supplier names, so the assertions pick out only this test's rows.
    /// </summary>
    public class ReportTests
    {
        const string P = "/Purchase/Purchase/";
        readonly Site site = new Site().Login();
        /// <summary>
        /// The tag is the first six hex digits of a new GUID, so names differ between tests and
        /// runs even though earlier rows stay in the database.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Appends a returning clause to an insert and converts the scalar it yields, so every
        /// caller gets the new row's id; callers that ignore the id use it just to run the insert.
        /// </summary>
        static long Id(string sql, params (string, object)[] ps) => Convert.ToInt64(Site.Scalar(sql + " returning id", ps));

        /// <summary>A request of one line.</summary>
        static long Line(string dept, string item, int number, double price, string date, int process = 1, int audit = 1, string app = "管理员", string user = "李四", string cat2 = "文具")
        {
            // The header carries the date, department, applicant, user, process and audit status.
            // The defaults (process 1, audit 1) make a row the reports count, while process 2 or
            // audit 0 make the excluded cases used below.
            var sid = Id("insert into purchase_session_lists(createdate,appuid,appusername,appdept,uid,useritname,useritdept,isgive,process,auditstatus,ck_type) " +
                "values(@d,1,@a,@dept,1,@u,@dept,1,@p,@s,'领用')", ("@d", date), ("@a", app), ("@dept", dept), ("@u", user), ("@p", process), ("@s", audit));
            // The single detail line repeats the header's date and stores the item both as
            // category3name and product_name, so a report keyed on either column sees the same
            // item.
            Id("insert into purchase_sessiondetails(sid,createdate,category1name,category2name,category3name,product_name,number,price,spec,piece,code) " +
                "values(@sid,@d,'办公',@c2,@i,@i,@n,@pr,'A4','个','C1')", ("@sid", sid), ("@d", date), ("@c2", cat2), ("@i", item), ("@n", number), ("@pr", price));
            return sid;
        }

        /// <summary>A goods receipt of one line.</summary>
        static void Receipt(string supply, string item, int number, double price, string date)
        {
            // pi_date and createdate get the same value, so a date range on either column treats
            // the receipt alike.
            var id = Id("insert into purchase_po_in_lists(createdate,pi_date,supplyname,pi_buyuser) values(@d,@d,@s,'管理员')", ("@d", date), ("@s", supply));
            // subtotal is computed here as number times price, e.g. 2 × 30 = 60.
            Id("insert into purchase_po_in_details(po_in_id,product_name,number,price,subtotal,piece) values(@id,@i,@n,@p,@t,'个')",
                ("@id", id), ("@i", item), ("@n", number), ("@p", price), ("@t", number * price));
        }

        /// <summary>Cells of the table rows that contain the text.</summary>
        List<string[]> Rows(string text) => Regex.Matches(site.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Select(m => m.Groups[1].Value)
            .Where(r => r.Contains(text)).Select(r => Regex.Matches(r, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]+>", "")).Trim()).ToArray()).ToList();

        /// <summary>
        /// Parses with the invariant culture so cell text such as 12.5 reads the same whatever the
        /// machine's culture.
        /// </summary>
        static decimal D(string s) => decimal.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Follows an export's redirect to ../temp/*.xlsx and reads the sheet back (header row first).</summary>
        List<string[]> Excel()
        {
            // An export answers with a redirect rather than the file, so the status must be 302
            // before the Location header is followed.
            Assert.Equal(HttpStatusCode.Found, site.Last.StatusCode);
            // Location may be relative, so it is resolved against the URI of the request that got
            // the redirect.
            var url = new Uri(site.Last.RequestMessage.RequestUri, site.Last.Headers.Location);
            // The file must sit in the temp folder under a 36-character GUID-form name ending in
            // .xlsx.
            Assert.Matches(@"/Purchase/temp/[0-9a-f-]{36}\.xlsx$", url.AbsolutePath);
            var bytes = site.Http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            var sheet = new XSSFWorkbook(new MemoryStream(bytes)).GetSheetAt(0);
            // LastRowNum is the zero-based index of the last row, hence the +1. LastCellNum is one
            // past the last cell, so the range covers every cell, and a missing cell becomes an
            // empty string so column positions stay aligned.
            return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r)).Select(r => Enumerable.Range(0, r.LastCellNum).Select(c => r.GetCell(c)?.ToString() ?? "").ToArray()).ToList();
        }

        [Fact]
        public void MonthBarsShowThisMonthsStockInAndIssues()
        {
            // The month label comes from the clock, so the test reads the bars for the current
            // month, not for any fixed date.
            var month = DateTime.Now.ToString("yyyy-MM");
            // Sums every entry of this month and group. The test checks only the change from the
            // totals read before its own stock-in and issue, so other rows in the same month do
            // not matter.
            decimal Bar(string group) => Chart("GetMomthBars").Where(e => e.GetProperty("name").GetString() == month && e.GetProperty("group").GetString() == group).Sum(e => e.GetProperty("value").GetDecimal());
            decimal stockIn = Bar("入库"), issued = Bar("出库");
            var pid = PurchaseFixture.Product("图表品" + tag, 10);
            // The expected stock-in rise of 12 is 4 × 3 from this tuple.
            PurchaseFixture.StockIn(site, "图表供应商" + tag, (pid, 4, 3));
            var r = PurchaseFixture.Request(site, pid, false, 2);
            // The approval page is fetched before its form is submitted with the ship button.
            site.Get(P + "audit_ck_process_audit.aspx?id=" + r.Sid);
            site.Submit(P + "audit_ck_process_audit.aspx?id=" + r.Sid, new Dictionary<string, string> { ["btnSubmit"] = "同意发货" });
            Assert.Equal(stockIn + 12, Bar("入库"));
            Assert.Equal(issued + 5, Bar("出库"));   // 2 at 2.5
        }

        /// <summary>
        /// Calls the report handler and returns the top-level JSON array. dt1 is added only when a
        /// year is given, which lets a test check the handler's answer without one.
        /// </summary>
        JsonElement[] Chart(string cmd, string year = null)
        {
            site.Get("/Purchase/javascript/Reports.ashx?cmd=" + cmd + (year == null ? "" : "&dt1=" + year));
            Assert.Equal(HttpStatusCode.OK, site.Last.StatusCode);
            return JsonDocument.Parse(site.Html).RootElement.EnumerateArray().ToArray();
        }

        [Fact]
        public void ReportPagesRunTheirFirstLoadThenLandOnTheVendorSite()
        {
            // Each listed page answers its first GET with a redirect to the same fixed external
            // location instead of rendering.
            foreach (var page in new[] { "chart_amount", "chart_num", "ck_rpt_by_dept", "rpt_month_purchase", "reporting_month_ck", "month_rk", "table_ck_dept",
                "table_ck_detail", "table_rk_huizong", "table_rk_huizong_supply", "table_rk_supply", "ck_huizong", "export_appdetail" })
            {
                site.Get(P + page + ".aspx");
                Assert.Equal(HttpStatusCode.Found, site.Last.StatusCode);
                Assert.Equal("http://www.vendor-site.example/", site.Last.Headers.Location.ToString());
            }
            site.Get("/Purchase/WebForm1.aspx");  // the test page writes how many tables its query gave
            Assert.StartsWith("1", site.Html);
        }

        [Fact]
        public void DeptReportSumsApprovedLinesOfTheRange()
        {
            var dept = "报表部" + tag;
            Line(dept, "笔" + tag, 3, 2.5, "2021-03-10 09:00:00.000");
            Line(dept, "笔" + tag, 2, 2.5, "2021-03-31 18:00:00.000");
            Line(dept, "纸" + tag, 1, 10, "2021-03-15 00:00:00.000");
            Line(dept, "笔" + tag, 7, 2.5, "2021-04-01 00:00:00.000");           // after the range
            Line(dept, "笔" + tag, 100, 2.5, "2021-03-12 00:00:00.000", process: 2); // cancelled
            // The range ends on 2021-03-31, yet the 18:00 line on that day is still counted, so
            // the end date takes in the whole day.
            site.PostBack(P + "ck_rpt_by_dept.aspx", new Dictionary<string, string> { ["txt_from"] = "2021-03-01", ["txt_to"] = "2021-03-31", ["Button1"] = "查询" });
            Assert.Equal(HttpStatusCode.OK, site.Last.StatusCode);
            // Both in-range pen lines merge into one row: 3 + 2 = 5 at 2.5 give 12.5. The April
            // line and the 100-pen line with process 2 would change both figures if they were
            // counted.
            var pen = Rows("笔" + tag).Single();
            Assert.Equal(new[] { dept, "李四", "笔" + tag, "A4" }, pen.Take(4));
            // Column 4 holds the quantity and column 6 the total.
            Assert.Equal((5m, 12.5m), (D(pen[4]), D(pen[6])));
            // Paper: 1 × 10 = 10.
            Assert.Equal(10m, D(Rows("纸" + tag).Single()[6]));
            Assert.Contains("2021-03-01 - 2021-03-31", site.Html); // the range label follows the search (mended)
        }

        [Fact]
        public void MonthPurchaseExportsTheSameTotals()
        {
            var dept = "月报部" + tag;
            Line(dept, "夹" + tag, 4, 1.5, "2021-05-20 10:00:00.000");
            Line(dept, "夹" + tag, 6, 1.5, "2021-05-21 10:00:00.000");
            // The same postback with the export button turns the range into a workbook instead of
            // a grid.
            site.PostBack(P + "rpt_month_purchase.aspx", new Dictionary<string, string> { ["txt_from"] = "2021-05-20", ["txt_to"] = "2021-05-21", ["btn_export"] = "导出" });
            var x = Excel();
            // The header row carries the query's own column names.
            Assert.Equal(new[] { "useritdept", "useritname", "cat3name", "spec", "number", "price", "rowtotal" }, x[0]);
            var row = x.Single(r => r[0] == dept);
            // Clips: 4 + 6 = 10 at 1.5 give 15, and the exported numbers carry no decimals.
            Assert.Equal(new[] { "夹" + tag, "10", "15" }, new[] { row[2], row[4], row[6] });
        }

        [Fact]
        public void ReceiptTotalsPerItemAndPerSupplierWithExport()
        {
            var sup = "供应商" + tag;
            Receipt(sup, "墨" + tag, 2, 30, "2021-06-01 08:00:00.000");
            Receipt(sup, "墨" + tag, 1, 30, "2021-06-07 23:00:00.000");
            Receipt(sup, "胶" + tag, 5, 2, "2021-06-03 08:00:00.000");
            Receipt(sup, "墨" + tag, 9, 30, "2021-06-08 00:00:00.000"); // after the range
            var range = new Dictionary<string, string> { ["txt_dt1"] = "2021-06-01", ["txt_dt2"] = "2021-06-07", ["btn_search"] = "查询" };
            site.PostBack(P + "table_rk_huizong.aspx", range);
            var ink = Rows("墨" + tag).Single();
            // Ink: 2 + 1 = 3 units at 30 make 90. The 06-07 23:00 receipt counts; the one at 06-08
            // midnight does not.
            Assert.Equal((3m, 90m), (D(ink[1]), D(ink[2])));
            Assert.Contains("2021-06-01~2021-06-07", site.Html);
            site.Submit(P + "table_rk_huizong.aspx", new Dictionary<string, string> { ["txt_dt1"] = "2021-06-01", ["txt_dt2"] = "2021-06-07", ["btn_export"] = "导出" });
            var x = Excel();
            Assert.Equal(new[] { "物品名称", "总数量", "总金额" }, x[0]);
            // Glue: 5 × 2 = 10.
            Assert.Equal(new[] { "胶" + tag, "5", "10" }, x.Single(r => r[0] == "胶" + tag));
            site.PostBack(P + "table_rk_huizong_supply.aspx", range);
            var s = Rows(sup).Single();
            // The supplier total spans both items: 2 + 1 + 5 = 8 units and 60 + 30 + 10 = 100.
            Assert.Equal((8m, 100m), (D(s[1]), D(s[2])));
        }

        [Fact]
        public void SupplierYearTableShowsNamesAsText()
        {
            // on a postback the year buttons keep their offsets: the fourth (0) asks for "0-1-1" to "1-1-1", which the stand-in reads as before 2001
            Receipt("A<B & C" + tag, "笔" + tag, 2, 3, "1999-03-05 00:00:00.000");
            // Raising the postback event of the fourth year link needs only __EVENTTARGET and an
            // empty __EVENTARGUMENT.
            site.PostBack(P + "table_rk_supply.aspx", new Dictionary<string, string> { ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$lb_y4", ["__EVENTARGUMENT"] = "" });
            // The supplier name comes back HTML-encoded. The 1999 receipt of 2 × 3 shows as 6 in
            // the fourth cell, with dashes in the two cells before it.
            Assert.Contains("<td>A&lt;B &amp; C" + tag + "</td><td>--</td><td>--</td><td>6</td>", site.Html);
        }

        [Fact]
        public void RequestExportFiltersByApplicantStatusKeyAndDates()
        {
            var app = "导出人" + tag;
            Line("研发部", "订书机" + tag, 2, 12, "2021-07-01 10:00:00.000", app: app);
            Line("研发部", "订书钉" + tag, 3, 1, "2021-07-02 10:00:00.000", app: app);
            Line("研发部", "订书机" + tag, 4, 12, "2021-07-02 11:00:00.000", app: app, audit: 0);  // not approved
            Line("研发部", "订书机" + tag, 5, 12, "2021-07-05 10:00:00.000", app: app);            // after the range
            // Only the first line passes every filter: the second has another item, the third is
            // not approved and the fourth is dated after 2021-07-04.
            site.PostBack(P + "export_appdetail.aspx", new Dictionary<string, string> { ["txt_appname"] = app, ["txt_key"] = "订书机" + tag, ["rbl_status"] = "1",
                ["from1"] = "2021-07-01", ["to1"] = "2021-07-04", ["btn_export"] = "导出" });
            var x = Excel();
            // Only the first eight headers are compared.
            Assert.Equal(new[] { "录入人", "领用人", "申请日期", "审批", "发货状态", "一级分类", "二级分类", "物品名称" }, x[0].Take(8));
            var row = x.Skip(1).Single();
            // The picked cells give applicant, date, approval, both category levels, item,
            // quantity 2 and total 2 × 12 = 24.
            Assert.Equal(new[] { app, "2021-07-01", "同意", "办公", "文具", "订书机" + tag, "2", "24" }, new[] { row[0], row[2], row[3], row[5], row[6], row[7], row[11], row[13] });
        }

        [Fact]
        public void ChartDataOfOrdersRequestsAndCategories()
        {
            Site.Query("delete from purchase_order_lists where orderdate like '2003-%'");       // an earlier run's fixtures
            Site.Query("delete from purchase_session_lists where createdate like '2003-%'");
            Site.Query("delete from purchase_sessiondetails where createdate like '2003-%'");
            foreach (var (date, amount) in new[] { ("2003-02-03", 100.0), ("2003-02-20", 50.0), ("2003-05-09", 30.0) })
            {
                // Two February orders of 100 and 50 and one May order of 30 give monthly counts of
                // 2 and 1 and amounts of 150 and 30.
                var oid = Id("insert into purchase_order_lists(ordernum,orderdate) values(@n,@d)", ("@n", "PO" + tag), ("@d", date + " 00:00:00.000"));
                Id("insert into purchase_order_details(oid,cat3name,number,price,totalprice) values(@o,'笔',1,@a,@a)", ("@o", oid), ("@a", amount));
            }
            foreach (var dept in new[] { "小部", "大部", "大部", "大部", "中部", "中部" })
                Line(dept, "笔", 2, 1, "2003-08-01 00:00:00.000", cat2: dept == "小部" ? "纸张" : "文具");
            // Renders each entry as name=value with /group appended when present, so order, values
            // and groups are compared in one string.
            string J(JsonElement[] a) => string.Join(";", a.Select(e => e.GetProperty("name").GetString() + "=" + e.GetProperty("value").GetRawText() + (e.TryGetProperty("group", out var g) ? "/" + g.GetString() : "")));
            Assert.Equal("2=2/订单数;5=1/订单数", J(Chart("GetPoNumBar", "2003")));
            // Amounts come back with two decimals, which the Replace strips before comparing.
            Assert.Equal("2=150/订单金额;5=30/订单金额", J(Chart("GetPoAmountBar", "2003")).Replace(".00", ""));
            Assert.Equal("大部=3;中部=2;小部=1", J(Chart("GetDeptPie", "2003")));   // largest first (mended)
            Assert.Equal("文具=10;纸张=2", J(Chart("GetCategoryPie", "2003")));
            Assert.Empty(Chart("GetDeptPie"));                                        // no year asked: nothing matches
            // A postback with no fields is enough to render the chart page's script references.
            site.PostBack(P + "chart_num.aspx", new Dictionary<string, string>());
            Assert.Contains("../../lib/echarts.simple.min.js", site.Html);
            Assert.Contains("drawChart(\"chart_dept\", \"GetDeptPie\", \"pie\")", site.Html);
            site.Get("/lib/echarts.simple.min.js");
            // Checks only the first 2000 characters of the script, ignoring case.
            Assert.Contains("echarts", site.Html.Substring(0, 2000).ToLower());
        }

        [Fact]
        public void EmptyFromDateShowsNoRowsInsteadOfAnError()
        {
            // The from date is empty while the to date is set.
            site.PostBack(P + "ck_rpt_by_dept.aspx", new Dictionary<string, string> { ["txt_from"] = "", ["txt_to"] = "2021-03-31", ["Button1"] = "查询" });
            Assert.Equal(HttpStatusCode.OK, site.Last.StatusCode);
            Assert.DoesNotContain("ContentPlaceHolder1_gv_list", site.Html); // the data source skips the query: no grid, no error
        }

        [Fact]
        public void UserPickerListsUsersByDepartment()
        {
            var dept = "选人部" + tag;
            Site.Query("insert into users_dept(catname,orderid) values(@d,9)", ("@d", dept));
            // The user's email and staff code show up as cells of the picker row.
            Site.Query("insert into users_users(username,displayname,department,email,staffcode) values(@u,'王五',@d,'w@x.example','S01')", ("@u", "w" + tag), ("@d", dept));
            site.Get(P + "pop_user_list.aspx");
            Assert.Equal(HttpStatusCode.OK, site.Last.StatusCode);
            // The department filter call is rendered with HTML-encoded quotes around the name.
            Assert.Contains("filterDept(&quot;" + dept + "&quot;)", site.Html);
            // The row's cells, in order, are staff code, display name, login name, department,
            // email and an empty last cell.
            Assert.Equal(new[] { "S01", "王五", "w" + tag, dept, "w@x.example", "" }, Rows("w" + tag).Single());
            // Choosing the other list type still shows exactly one row for this user.
            site.Submit(P + "pop_user_list.aspx", new Dictionary<string, string> { ["rbl_types"] = "1" });
            Assert.Single(Rows("w" + tag));
            site.Get(P + "popuser.aspx");
            // The popup page only frames the list page.
            Assert.Contains("<iframe src=\"pop_user_list.aspx\"", site.Html);
        }
    }
}
