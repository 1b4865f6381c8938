// helpdesk pages: Excel import, directory import, WeChat Work / DingTalk syncs and settings,
// DingTalk sign-in redirect, mobile uploads; plus Worklog Temp and bid delete_hard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Integration tests that drive the helpdesk, Worklog and bid pages through a signed-in Site
    /// session and check the results in the database, on disk or in the HTTP response. Tests that
    /// seed rows delete the rows they care about first, so a run that failed earlier does not spoil
    /// the next one. Tests that change shared config files keep the original bytes and write them
    /// back in a finally block.
    /// </summary>
    public class HelpdeskTests
    {
        /// <summary>
        /// Base64 payload reused by the mobile-upload tests. They send it with a data URI header or
        /// bare, and compare the stored bytes with its decoded form.
        /// </summary>
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        /// <summary>
        /// Builds an in-memory .xlsx with one sheet named Sheet1. Row 0 holds the headings and each
        /// string array becomes the next row. With six headings and no rows, as in the price test,
        /// the sheet has only a header row.
        /// </summary>
        static byte[] Xlsx(string[] heads, params string[][] rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            // Putting heads in front lets one loop write the header and data rows alike, so index
            // r is also the sheet row number.
            var all = new[] { heads }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                var row = sheet.CreateRow(r);
                // Every cell is written as text, so values such as "2.5", "na" or "13%" reach the
                // import as strings and the page's own parsing decides what they become.
                for (int c = 0; c < all[r].Length; c++) row.CreateCell(c).SetCellValue(all[r][c]);
            }
            // ToArray returns the whole buffer whatever the stream position, so the stream needs
            // no rewind after Write.
            var ms = new MemoryStream();
            book.Write(ms);
            return ms.ToArray();
        }

        /// <summary>Opens Import_Data for the given mode and posts the file as FileUpload1 (multipart).</summary>
        static Site Import(string types, byte[] file, string fileName, bool deleteFirst, List<string> kept = null)
        {
            // Each import gets a fresh signed-in session, so no view state carries over from an
            // earlier call.
            var s = new Site().Login();
            var path = "/helpdesk/helpdesk/Import_Data.aspx?types=" + types;
            s.Get(path);
            // The template link shows that the GET rendered the import page for this mode before
            // anything is posted.
            Assert.Contains("_template.xlsx", s.Html);
            var form = new MultipartFormDataContent();
            // Hidden fields from the GET are copied into the multipart form so the post is a
            // postback of the page just rendered.
            foreach (var h in s.Hidden()) form.Add(new StringContent(h.Value), h.Key);
            form.Add(new StringContent("导入"), "Button1");
            // The checkbox is added only when ticked; a browser leaves unchecked boxes out of the
            // form, and the page sees them the same way.
            if (deleteFirst) form.Add(new StringContent("on"), "cb_del");
            // An empty array stands for no file chosen, so FileUpload1 is left out altogether; the
            // no-file case below relies on this.
            if (file.Length > 0) form.Add(new ByteArrayContent(file), "FileUpload1", fileName);
            // The start time sits two seconds back, so an upload written just before DateTime.Now
            // is read still counts as this test's file in the cleanup loop.
            var start = DateTime.Now.AddSeconds(-2);
            // The post goes straight through Http because the form is multipart; Last and Html are
            // set by hand so callers read this response.
            s.Last = s.Http.PostAsync(path, form).GetAwaiter().GetResult();
            s.Html = s.Last.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // the page keeps each upload under helpdesk/temp; drop the ones this test made
            foreach (var f in Directory.GetFiles(Path.Combine(Site.Root, "src", "helpdesk", "temp")))
                if (!f.EndsWith(".keep") && File.GetLastWriteTime(f) >= start) { kept?.Add(Path.GetFileName(f)); File.Delete(f); }
            // The status is checked only after the cleanup, so a failing page still has its temp
            // files removed.
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            return s;
        }

        [Fact]
        public void DeleteFirstBoxOnlyWhereThereIsATableToEmpty()
        {
            var s = new Site().Login();
            // Each tuple pairs an import mode with whether the delete-first checkbox must appear;
            // the price mode must not offer it.
            foreach (var (types, shown) in new[] { ("supplylist", true), ("productlist", true), ("price", false) })
            {
                s.Get("/helpdesk/helpdesk/Import_Data.aspx?types=" + types);
                Assert.Equal(shown, s.Html.Contains("name=\"cb_del\""));
            }
        }

        [Fact]
        public void ImportSuppliersDeletesFirst()
        {
            // This supplier must be gone afterwards, because deleteFirst is true and the table is
            // emptied before the rows are read.
            Site.Query("insert into purchase_supply(supplyname,supplycode) values('旧供应商','OLD-1')");
            // Twenty headings; each data row below has twenty cells, so values line up with their
            // columns by index.
            var heads = new[] { "ID", "供应商名称", "商户编号VNR", "供应商联系人", "联系手机", "联系邮件", "固定电话", "商户传真", "公司采购人", "商户网站", "商务术语incoterm", "所属分组", "账期", "银行名称", "银行账号", "付款方式", "发票类型", "税率", "商户地址", "商户备注" };
            var s = Import("supplylist", Xlsx(heads,
                new[] { "", "华东五金", "IMP-S1", "赵六", "13900000001", "zl@example.local", "", "", "张三", "", "FOB", "", "30天", "", "", "电汇", "增值税专票", "13%", "上海", "" },
                new[] { "", "北方电子", "IMP-S2", "钱七", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "北京", "备注二" }), "s.xlsx", true);
            Assert.Contains("操作成功", s.Html);
            var rows = Site.Query("select supplyname,supplycode,contactname,taxrate,note from purchase_supply order by supplycode");
            // Getting exactly these two codes proves OLD-1 was removed and both sheet rows were
            // added. Ordering by supplycode puts IMP-S1 at rows[0].
            Assert.Equal(new[] { "IMP-S1", "IMP-S2" }, rows.Select(r => r["supplycode"]?.ToString()));
            Assert.Equal("华东五金", rows[0]["supplyname"]);
            Assert.Equal("13%", rows[0]["taxrate"]);
            Assert.Equal("备注二", rows[1]["note"]);
        }

        [Fact]
        public void ImportMissingAColumnKeepsSuppliers()
        {
            Site.Query("delete from purchase_supply where supplycode='HD-KEEP'");
            Site.Query("insert into purchase_supply(supplyname,supplycode) values('留存供应商','HD-KEEP')");
            // The sheet has only two of the expected columns. Even with delete-first ticked, the
            // column check must reject the file before the table is emptied, so HD-KEEP must still
            // be there.
            var s = Import("supplylist", Xlsx(new[] { "供应商名称", "商户编号VNR" }, new[] { "缺列供应商", "HD-NEW" }), "s.xlsx", true);
            Assert.Contains("文件缺少列", s.Html);
            Assert.Single(Site.Query("select id from purchase_supply where supplycode='HD-KEEP'"));
            // With no file chosen the page must report it and again leave the existing supplier in
            // place.
            s = Import("supplylist", new byte[0], null, true);                    // no file chosen
            Assert.Contains("请选择要导入的文件", s.Html);
            Assert.Single(Site.Query("select id from purchase_supply where supplycode='HD-KEEP'"));
            Site.Query("delete from purchase_supply where supplycode in ('HD-KEEP','HD-NEW')");
        }

        [Fact]
        public void UploadedSheetKeptAsSpreadsheet()
        {
            // Collects the names of the temp files Import deleted, so the test can see how the
            // page named its stored copy.
            var kept = new List<string>();
            // The client name ends in .aspx on purpose. The assertions below need the stored copy
            // to end in .xlsx anyway, so the saved name must not take the client's extension.
            var s = Import("price", Xlsx(new[] { "供应商编号Vnr", "物品编号", "价格", "货币", "价格说明", "默认供应商" }), "prices.aspx", false, kept);
            Assert.Contains("导入成功", s.Html);
            Assert.NotEmpty(kept);
            Assert.All(kept, f => Assert.EndsWith(".xlsx", f));
        }

        [Fact]
        public void ImportMaterialsIntoKnownCategories()
        {
            Site.Query("delete from purchase_categories where code like 'IMP-M%' or catname in ('导入一级','导入二级')");
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code) values('导入一级',0,1,'')");
            // Taken as the id of the category just inserted; the level-2 category is then created
            // under it.
            var c1 = Site.Scalar("select max(id) from purchase_categories");
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code) values('导入二级',$p,1,'')", ("$p", c1));
            // Held as long so it can be compared with the parentid read back later.
            var c2 = Convert.ToInt64(Site.Scalar("select max(id) from purchase_categories"));
            // IMP-M1 already exists with an old name and price 1, so the import must update that
            // row rather than add a second one.
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code,price,moq,currentInStore) values('旧名称',$p,0,'IMP-M1',1,0,0)", ("$p", c2));
            var heads = new[] { "一级分类", "二级分类", "物品名称", "物品编号", "单位", "规格型号", "参考价格", "货币", "交货期LeadTime(天)", "最小库存MOQ", "运输方式", "供应商V.Nr", "供应商名", "供应商料号", "价格备注", "制造商", "制造商编号", "是否环保", "备注", "当前库存" };
            // Builds one 20-cell row matching heads; only the level-2 category, name, code and
            // price vary. MOQ 5 and the 否 flag are the values checked later.
            string[] Row(string cat2, string name, string code, string price) =>
                new[] { "导入一级", cat2, name, code, "个", "M6", price, "CNY", "7", "5", "快递", "IMP-S1", "华东五金", "P-01", "", "某厂", "MPN-1", "否", "", "3" };
            // Four rows: an update of IMP-M1 to price 2.5, a new IMP-M2 with the non-numeric price
            // "na", IMP-M3 under a category that does not exist, and IMP-M4 whose code contains a
            // single quote.
            var s = Import("productlist", Xlsx(heads, Row("导入二级", "螺丝", "IMP-M1", "2.5"), Row("导入二级", "螺母", "IMP-M2", "na"), Row("没有的分类", "垫片", "IMP-M3", "1"), Row("导入二级", "弯头", "IMP-M4 1/2'", "1")), "m.xlsx", false);
            Assert.Contains("操作成功", s.Html);
            var rows = Site.Query("select catname,code,parentid,price,moq,currentInStore,envprotect,supplyname from purchase_categories where code like 'IMP-M%' order by code");
            // IMP-M4 is stored with its quote unchanged, and IMP-M3 is absent.
            Assert.Equal(new[] { "IMP-M1", "IMP-M2", "IMP-M4 1/2'" }, rows.Select(r => r["code"]?.ToString())); // unknown category skipped
            Assert.Equal("螺丝", rows[0]["catname"]);                 // existing row updated
            Assert.Equal(2.5, Convert.ToDouble(rows[0]["price"]));
            Assert.Equal(c2, Convert.ToInt64(rows[1]["parentid"]));   // new row under the level-2 category
            Assert.Equal(0.0, Convert.ToDouble(rows[1]["price"]));    // "na" → 0
            Assert.Equal(5L, Convert.ToInt64(rows[1]["moq"]));
            Assert.Equal("否", rows[1]["envprotect"]);
        }

        [Fact]
        public void ImportPricesSetsDefaultOrAddsLink()
        {
            Site.Query("delete from purchase_supply where supplycode='IMP-PS'");
            Site.Query("delete from purchase_categories where code like 'IMP-P%'");
            Site.Query("delete from purchase_supply_product where mcode like 'IMP-P%'");
            Site.Query("insert into purchase_supply(supplyname,supplycode) values('价格供应商','IMP-PS')");
            // Only IMP-P1 exists as a material; the other codes in the sheet have no material row.
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code,price,moq,currentInStore) values('价格物品',0,0,'IMP-P1',1,0,0)");
            var heads = new[] { "供应商编号Vnr", "物品编号", "价格", "货币", "价格说明", "默认供应商" };
            // The rows cover a default-supplier row (是) that updates the material, a non-default
            // row (否) that adds a supplier-product link, an unknown supplier code, and a supplier
            // code with a trailing quote that matches no supplier either.
            var s = Import("price", Xlsx(heads,
                new[] { "IMP-PS", "IMP-P1", "9.9", "CNY", "含税", "是" },
                new[] { "IMP-PS", "IMP-P2", "3", "USD", "整箱", "否" },
                new[] { "NO-SUCH", "IMP-P3", "1", "CNY", "", "否" },
                new[] { "IMP-PS'", "IMP-P4", "1", "CNY", "", "否" }), "p.xlsx", false);
            Assert.Contains("导入成功", s.Html);
            var m = Site.Query("select price,supplycode,supplyname,pricenote from purchase_categories where code='IMP-P1'").Single();
            Assert.Equal(9.9, Convert.ToDouble(m["price"]));
            Assert.Equal("价格供应商", m["supplyname"]);
            var links = Site.Query("select mcode,sname,price,currency,note,opname from purchase_supply_product where mcode like 'IMP-P%'");
            // Only IMP-P2 gives a link: IMP-P1 was the default-supplier row, and IMP-P3 and IMP-P4
            // name no known supplier.
            var l = Assert.Single(links); // the unknown suppliers' rows are skipped
            Assert.Equal("IMP-P2", l["mcode"]);
            Assert.Equal("价格供应商", l["sname"]);
            // The link records the display name of the signed-in account as its operator.
            Assert.Equal("管理员", l["opname"]);
        }

        [Fact]
        public void DirectoryImportAddsAndUpdatesUsers()
        {
            Site.Query("delete from users_users where username in ('zhangsan','lisi','wangwu')");
            // One of the three directory users already exists with an old department and mobile,
            // so the import must update that row.
            Site.Query("insert into users_users(username,department,mobile) values('lisi','旧部门','111')");
            var s = new Site().Login();
            s.Get("/helpdesk/Admin/UserImportsFromAD.aspx");
            s.Submit("/helpdesk/Admin/UserImportsFromAD.aspx", new Dictionary<string, string> { ["btn_import"] = "导入" });
            Assert.Contains("操作成功", s.Html);
            var u = Site.Query("select username,displayname,department,title,city,office,mobile,email,company from users_users where username in ('zhangsan','lisi','wangwu') order by username")
                .ToDictionary(r => r["username"].ToString());
            // Three rows means the two missing users were added and the existing one was not
            // duplicated.
            Assert.Equal(3, u.Count);
            Assert.Equal("张三", u["zhangsan"]["displayname"]);
            Assert.Equal("13800000001", u["zhangsan"]["mobile"]);
            Assert.Equal("zhangsan@example.local", u["zhangsan"]["email"]);
            Assert.Equal("上海", u["zhangsan"]["city"]);
            Assert.Equal("财务部", u["lisi"]["department"]); // existing user updated …
            Assert.Equal("111", u["lisi"]["mobile"]);         // … but the update leaves mobile as it was
        }

        /// <summary>Runs a sync page's button and puts users_dept back afterwards.</summary>
        static List<string> SyncDepts(string page, string seedTable)
        {
            // users_dept is saved before the sync replaces it, so finally can rebuild it with the
            // same ids and order values.
            var keep = Site.Query("select id,catname,orderid from users_dept");
            Site.Query("delete from " + seedTable);
            // The seed table gets exactly two departments, which makes the synced result
            // predictable.
            Site.Query("insert into " + seedTable + "(deptid,deptname) values(1,'同步部门甲'),(2,'同步部门乙')");
            try
            {
                var s = new Site().Login();
                s.Get(page);
                // The GET must already list the seeded departments, which shows the page reads the
                // seed table.
                Assert.Contains("同步部门乙", s.Html);
                s.Submit(page, new Dictionary<string, string> { ["btn_tongbu"] = "同步到部门" });
                Assert.Contains("操作成功", s.Html);
                // Names are returned in id order. The callers expect exactly the two seeded names,
                // so the sync must replace the old departments rather than append to them.
                return Site.Query("select catname from users_dept order by id").Select(r => r["catname"].ToString()).ToList();
            }
            finally
            {
                // This runs even when an assertion fails: users_dept is rebuilt from the saved
                // rows and the seed table is emptied again.
                Site.Query("delete from users_dept");
                foreach (var r in keep) Site.Query("insert into users_dept(id,catname,orderid) values($i,$c,$o)", ("$i", r["id"]), ("$c", r["catname"]), ("$o", r["orderid"]));
                Site.Query("delete from " + seedTable);
            }
        }

        /// <summary>
        /// Both sync tests share SyncDepts and differ only in the page and the seed table.
        /// </summary>
        [Fact]
        public void WeChatDeptsReplaceDepartments() =>
            Assert.Equal(new[] { "同步部门甲", "同步部门乙" }, SyncDepts("/helpdesk/Admin/Wx_Dept.aspx", "qywx_dept"));

        [Fact]
        public void DingTalkDeptsReplaceDepartments() =>
            Assert.Equal(new[] { "同步部门甲", "同步部门乙" }, SyncDepts("/helpdesk/Admin/DingTalk_Dept.aspx", "dd_dept"));

        [Fact]
        public void WeChatUsersFilterAndSync()
        {
            Site.Query("delete from users_users where username in ('wx_new','wx_old')");
            Site.Query("delete from qywx_users where username in ('wx_new','wx_old')");
            Site.Query("delete from qywx_dept where deptid=901");
            Site.Query("insert into qywx_dept(deptid,deptname) values(901,'微信部')");
            Site.Query("insert into qywx_users(username,displayname,title,mobile,email,tel,deptid) values('wx_new','新同事','经理','13700000001','n@example.local','021-1',901),('wx_old','老同事','助理','13700000002','o@example.local','021-2',901)");
            // wx_old already exists locally with an old name and department; wx_new exists only in
            // qywx_users.
            Site.Query("insert into users_users(username,displayname,department) values('wx_old','旧名','旧部门')");
            var s = new Site().Login();
            const string page = "/helpdesk/Admin/Wx_Users.aspx";
            s.Get(page);
            // The partial name matches only the new user's display name, so the filtered list must
            // hide the other one.
            s.Submit(page, new Dictionary<string, string> { ["txt_name"] = "新同", ["btn_query"] = "查询" });
            Assert.Contains("新同事", s.Html);
            Assert.DoesNotContain("老同事", s.Html);
            // The sync is raised through __EVENTTARGET, as a control postback rather than a named
            // submit button. Both users are then checked as synced.
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = "btn_tongbu", ["__EVENTARGUMENT"] = "" });
            Assert.Contains("操作成功", s.Html);
            var u = Site.Query("select username,displayname,title,department,tel,email,avtor from users_users where username in ('wx_new','wx_old')").ToDictionary(r => r["username"].ToString());
            Assert.Equal("新同事", u["wx_new"]["displayname"]);
            Assert.Equal("微信部", u["wx_new"]["department"]);
            Assert.Equal("13700000001", u["wx_new"]["tel"]); // the WeChat mobile goes into tel
            // A new user is given the default avatar path.
            Assert.Equal("images/avtor.jpg", u["wx_new"]["avtor"]);
            // The existing user's name and department are overwritten with the WeChat values.
            Assert.Equal("老同事", u["wx_old"]["displayname"]);
            Assert.Equal("微信部", u["wx_old"]["department"]);
        }

        [Fact]
        public void WeChatCredentialsSavedAndReadBack()
        {
            var file = Path.Combine(Site.Root, "src", "app_data", "qywx_config.xml");
            // The exact original bytes are kept so finally can restore the file unchanged.
            var original = File.ReadAllBytes(file);
            const string page = "/helpdesk/Admin/qywx_setting_1.aspx";
            try
            {
                var s = new Site().Login();
                s.Get(page);
                // Before saving, the page shows the values currently in the config file.
                Assert.Contains("value=\"ww4a1c9e0d7b3f2e51\"", s.Html);
                Assert.Contains("http://127.0.0.1:8080/wx/AutoLogin_Qywx.aspx", s.Html);
                Assert.Contains("value=\"127.0.0.1:8080\"", s.Html);
                s.Submit(page, new Dictionary<string, string>
                {
                    ["txt_corpid"] = "ww_changed", ["txt_secret"] = "contacts-secret-7f3e9a2c41d8b6e0", ["txt_agentId"] = "1000009",
                    ["txt_appSecret"] = "app-secret-2b8d5f1a9c6e3d70", ["txt_return_url"] = "http://127.0.0.1:8080/wx/AutoLogin_Qywx.aspx", ["btn_save"] = "保存"
                });
                Assert.Contains("操作成功", s.Html);
                // The file itself is read to prove the save wrote the new value into the XML.
                var xml = File.ReadAllText(file);
                Assert.Contains("<CorpID>ww_changed</CorpID>", xml);
                Assert.Contains("<ApiUrl>http://127.0.0.1:8091/cgi-bin/</ApiUrl>", xml); // other keys kept
                // Reloading the page shows the saved values read back from the file.
                s.Get(page);
                Assert.Contains("value=\"ww_changed\"", s.Html);
                Assert.Contains("value=\"1000009\"", s.Html);
            }
            finally { File.WriteAllBytes(file, original); }
        }

        /// <summary>Signs in and opens the page until the restarted application shows the switch as expected.</summary>
        static Site WhenSwitch(string page, bool on, string file) =>
            Site.AfterConfigWrite(file, s => s.Login().Get(page).StatusCode == HttpStatusCode.OK && s.Html.Contains("checked=\"checked\"") == on);

        [Fact]
        public void NoticeSwitchSavedInWebConfig()
        {
            var file = Path.Combine(Site.Root, "src", "web.config");
            // Original bytes are kept; finally writes them back and waits until the page shows the
            // switch off again.
            var original = File.ReadAllBytes(file);
            const string page = "/helpdesk/Admin/qywx_setting_2.aspx";
            try
            {
                // Precondition: the switch must start off, so checking it is a real change.
                var s = WhenSwitch(page, false, file);
                s.Submit(page, new Dictionary<string, string> { ["cb_wx_notice"] = "on", ["btn_save"] = "保存" });
                Assert.Contains("操作成功", s.Html);
                Assert.Contains("<add key=\"is_qywx_notice\" value=\"1\" />", File.ReadAllText(file));
                // Waits until the page renders the box checked after the config write.
                WhenSwitch(page, true, file);
            }
            finally
            {
                File.WriteAllBytes(file, original);
                // The test ends only once the page again shows the switch off, so later tests see
                // the original setting.
                WhenSwitch(page, false, file);
            }
        }

        [Fact]
        public void TestMessageReachesWeChat()
        {
            var dir = Path.Combine(Site.Root, ".run", "qywx");
            // Files already there are remembered so the one written by this test can be found by
            // difference; the directory may not exist yet.
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir).ToHashSet() : new HashSet<string>();
            const string page = "/helpdesk/Admin/qywx_setting_2.aspx";
            var s = new Site().Login();
            s.Get(page);
            s.Submit(page, new Dictionary<string, string> { ["txt_toUser"] = "zhangsan|lisi", ["btn_test"] = "发送测试消息" });
            Assert.Contains("请查看企业微信里通知", s.Html);
            // Exactly one new file is allowed. GetFiles throws if the directory still does not
            // exist after the send.
            var sent = Directory.GetFiles(dir).Where(f => !before.Contains(f)).ToList();
            var msg = JsonDocument.Parse(File.ReadAllText(Assert.Single(sent))).RootElement;
            Assert.Equal("zhangsan|lisi", msg.GetProperty("touser").GetString());
            Assert.Equal(1000002, msg.GetProperty("agentid").GetInt32());
            Assert.Contains("企业微信配置正确", msg.GetProperty("text").GetProperty("content").GetString());
        }

        [Fact]
        public void DingTalkRedirectForMobileAndPc()
        {
            var s = new Site(); // a signed-out user starts the DingTalk sign-in here
            // The expected callback is URL-encoded. Both comparisons ignore case, so the hex case
            // of the encoding does not matter.
            const string back = "redirect_uri=http%3a%2f%2f127.0.0.1%3a8080%2fhelpdesk%2fdd%2fAutoLogin_dd.aspx";
            // follow: false keeps the 302 response, so its Location header can be read.
            s.Get("/helpdesk/dd/GetCode_dd.aspx", follow: false);
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            Assert.Equal("https://oapi.dingtalk.com/connect/oauth2/sns_authorize?appid=dingoa_example_appid&response_type=code&scope=snsapi_auth&state=STATE&" + back,
                s.Last.Headers.Location.OriginalString, ignoreCase: true);
            // ispc=1 switches to the QR-code endpoint with scope snsapi_login, keeping the same
            // appid and callback.
            s.Get("/helpdesk/dd/GetCode_dd.aspx?ispc=1", follow: false);
            Assert.Equal("https://oapi.dingtalk.com/connect/qrconnect?appid=dingoa_example_appid&response_type=code&scope=snsapi_login&state=STATE&" + back,
                s.Last.Headers.Location.OriginalString, ignoreCase: true);
        }

        [Fact]
        public void MobileImageStoredAsAttachment()
        {
            var s = new Site().Login();
            // The guid ties the request to exactly one car_docs row.
            var guid = Guid.NewGuid().ToString();
            s.Post("/helpdesk/m/ajax/save.aspx", new Dictionary<string, string>
            { ["base64"] = "data:image/png;base64," + Png, ["sessionguid"] = "sess-" + guid, ["guid"] = guid, ["backid"] = "7" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            var row = Site.Query("select id,docs,filename,ext,contentType,uid,username,backid,sessionguid from car_docs where guid=$g", ("$g", guid)).Single();
            Assert.Equal(row["id"].ToString(), s.Html.Trim()); // the new id is the answer
            // The stored bytes equal the decoded payload, which shows the data URI header was
            // removed before decoding.
            Assert.Equal(Convert.FromBase64String(Png), (byte[])row["docs"]);
            // The stored name ends in .png, matching the image/png type in the header.
            Assert.Equal("附件.png", row["filename"]);
            Assert.Equal("image/png", row["contentType"]);
            Assert.Equal("管理员", row["username"]);
            // The posted text "7" is stored as a number.
            Assert.Equal(7L, Convert.ToInt64(row["backid"]));
        }

        [Fact]
        public void MobileCoverStoredAsFile()
        {
            var s = new Site().Login();
            // The cover is posted with a jpeg header, and the response body is the URL of the
            // saved file.
            s.Post("/helpdesk/m/ajax/save_fm.aspx", new Dictionary<string, string> { ["base64"] = "data:image/jpeg;base64," + Png });
            var url = s.Html.Trim();
            // Expected form: /uploads/, a folder of four digits, a dash and two digits, a
            // 36-character guid name, and .jpg taken from the declared type.
            Assert.Matches("^/uploads/\\d{4}-\\d{2}/[0-9a-f-]{36}\\.jpg$", url);
            // The leading slash is trimmed because Path.Combine drops the earlier parts when a
            // later part is rooted.
            var file = Path.Combine(Site.Root, "src", url.TrimStart('/'));
            Assert.Equal(Convert.FromBase64String(Png), File.ReadAllBytes(file));
            File.Delete(file);
        }

        [Fact]
        public void BareBase64WithoutDataPrefixIsIgnored()
        {
            var s = new Site().Login();
            // Row count before the posts; it must be the same afterwards.
            var n = Convert.ToInt64(Site.Scalar("select count(*) from car_docs"));
            s.Post("/helpdesk/m/ajax/save_fm.aspx", new Dictionary<string, string> { ["base64"] = Png });
            // Without the data: prefix the cover endpoint answers with an empty body.
            Assert.Equal("", s.Html);
            s.Post("/helpdesk/m/ajax/save.aspx", new Dictionary<string, string> { ["base64"] = Png, ["sessionguid"] = "x", ["guid"] = "x" });
            Assert.Equal("", s.Html);
            // The attachment endpoint also ignored the bare payload and added no row.
            Assert.Equal(n, Convert.ToInt64(Site.Scalar("select count(*) from car_docs")));
        }

        [Fact]
        public void TempKeepsPostedHtml()
        {
            var s = new Site().Login();
            // The posted value is HTML markup.
            s.Post("/Worklog/worklog/Temp.aspx", new Dictionary<string, string> { ["html"] = "<table><tr><td>日志</td></tr></table>" });
            // A 200 here means the page accepted the markup; the response body is not checked.
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode); // markup accepted (no request validation error)
        }

        [Fact]
        public void DeleteHardRemovesAttachmentByGuid()
        {
            string g1 = Guid.NewGuid().ToString(), g2 = Guid.NewGuid().ToString();
            // Two rows are inserted so the test can show that only the row with the matching guid
            // is deleted.
            Site.Query("insert into car_docs(username,filename,guid,uid) values('t','a.png',$a,1),('t','b.png',$b,1)", ("$a", g1), ("$b", g2));
            var s = new Site().Login();
            s.Get("/bid/bid/ajax/delete_hard.aspx?guid=" + g1);
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Empty(Site.Query("select id from car_docs where guid=$g", ("$g", g1)));
            Assert.Single(Site.Query("select id from car_docs where guid=$g", ("$g", g2)));
            // Removes the row the delete left in place.
            Site.Query("delete from car_docs where guid=$g", ("$g", g2));
        }
    }
}
