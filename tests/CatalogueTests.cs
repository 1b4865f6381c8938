// Catalogue pages (issue 8): categories, materials, pinyin initials, price history, uploads.
// Purchase content pages sit behind pur.Master's expiry check: their first GET runs the page's own
// Page_Load and is then sent to the vendor site; their actions are driven as postbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Suite.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Every page path in these tests starts with this prefix.
        /// </summary>
        const string P = "/Purchase/Purchase/";
        /// <summary>
        /// Used as __EVENTTARGET for row commands, so that a posted Edit$n or Delete$n argument
        /// reaches the category grid.
        /// </summary>
        const string Grid = "ctl00$ContentPlaceHolder1$gv_list";

        /// <summary>
        /// Convert.ToInt64 turns a null scalar into 0 rather than throwing, so a query that finds
        /// no row gives 0 here.
        /// </summary>
        static long Id(string sql, params (string, object)[] ps) => Convert.ToInt64(Site.Scalar(sql, ps));

        /// <summary>A material (iscat=0) as the catalogue import would leave it; no page can add one behind the expiry check.</summary>
        static long Material(string name, string code, string pinyin = "x")
        {
            // Any earlier row with this code is removed first, so that after the insert only the
            // new row has it and max(id) below is its id.
            Site.Query("delete from purchase_categories where code=$c", ("$c", code));
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code,pinyin,piece,price) values($n,0,0,$c,$p,'个',5)", ("$n", name), ("$c", code), ("$p", pinyin));
            return Id("select max(id) from purchase_categories where code=$c", ("$c", code));
        }

        /// <summary>Signs in a user in the roles cat_addedit asks for when editing ("admin operator;admin manager").</summary>
        static Site Operator()
        {
            // The user and its two role rows are created only on the first call. Later calls just
            // sign in with the same name and password.
            if (Site.Scalar("select uid from users_users where username='catop'") == null)
            {
                Site.Query("insert into users_users(username,password,displayname) values('catop','catop','采购员')");
                var uid = Id("select uid from users_users where username='catop'");
                Site.Query("insert into users_usersinroles(uid,rolename) values($u,'admin operator'),($u,'admin manager')", ("$u", uid));
            }
            return new Site().Login("catop", "catop");
        }

        static string Upload(Site s, string path, string field, string fileName, byte[] body, IDictionary<string, string> fields = null)
        {
            // Extra form fields are added ahead of the file part. With fields null, the file part
            // is the only one sent.
            var form = new MultipartFormDataContent();
            foreach (var f in fields ?? new Dictionary<string, string>()) form.Add(new StringContent(f.Value), f.Key);
            form.Add(new ByteArrayContent(body), field, fileName);
            // The post goes straight through s.Http. Last and Html are set by hand, so that the
            // asserts and Site calls that follow see this response.
            s.Last = s.Http.PostAsync(path, form).GetAwaiter().GetResult();
            s.Html = s.Last.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // A status of 200 is demanded even for uploads the page refuses; a refusal is judged
            // by the body instead.
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            return s.Html;
        }

        /// <summary>The grid's __doPostBack argument (Edit$n / Delete$n) of the row showing name.</summary>
        static string RowCommand(string html, string cmd, string name)
        {
            // The pattern matches a grid link whose postback argument ends in cmd$n and an
            // HTML-encoded quote, then an optional second link after &nbsp;, then a cell holding
            // exactly name. For a row whose Edit link carries Edit$3 before a cell with that name,
            // the result is "Edit$3". Only name is escaped, so cmd must not contain regex
            // metacharacters.
            var m = Regex.Match(html, cmd + @"\$(\d+)&#39;\)"">[^<]*</a>(?:&nbsp;<a[^>]*>[^<]*</a>)?</td><td>" + Regex.Escape(name) + "</td>");
            Assert.True(m.Success, "row " + name);
            return cmd + "$" + m.Groups[1].Value;
        }

        [Fact]
        public void ContentPagesRunFirstLoadThenLandOnVendorSite()
        {
            // A real material id is needed so that cat_addedit and Product_AddEdit get a valid id
            // on their query string.
            var id = Material("目录测试首载", "CT-FIRST");
            var s = new Site().Login();
            foreach (var page in new[] { "Cat_1.aspx", "Cat_2.aspx", "Cat_ProductLists.aspx", "product_lists.aspx", "cat_addedit.aspx?id=" + id,
                "Product_AddEdit.aspx?id=" + id, "cat_import_export.aspx?types=import" })
            {
                // With follow false, the 302 itself is checked rather than the page it points to.
                s.Get(P + page, follow: false);
                Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
                Assert.Equal("http://www.vendor-site.example/", s.Last.Headers.Location.ToString());
            }
            // Cleanup runs only when every page redirected; a failed assert leaves the row, and
            // the next Material call with the same code removes it.
            Site.Query("delete from purchase_categories where id=$i", ("$i", id));
        }

        [Fact]
        public void AddTopCategoryFillsPinyinInitials()
        {
            // Rows left over from a failed run are cleared, since ToDictionary below throws on a
            // duplicate catname.
            Site.Query("delete from purchase_categories where catname in ('办公用品目录测试','目录测试乙')");
            var s = new Site().Login();
            // The first add is posted with an empty pinyin so the page must build the initials
            // itself. The second is submitted on the page this one returns.
            s.PostBack(P + "Cat_1.aspx", new Dictionary<string, string> { ["txt_catname"] = "办公用品目录测试", ["txt_pinyin"] = "", ["add"] = "添加" });
            s.Submit(P + "Cat_1.aspx", new Dictionary<string, string> { ["txt_catname"] = "目录测试乙", ["txt_pinyin"] = "MY", ["add"] = "添加" });
            var rows = Site.Query("select catname,pinyin,parentid,iscat from purchase_categories where catname in ('办公用品目录测试','目录测试乙') order by catname")
                .ToDictionary(r => r["catname"].ToString());
            Assert.Equal("BGYPMLCS", rows["办公用品目录测试"]["pinyin"]); // initials of the Chinese name
            Assert.Equal("MY", rows["目录测试乙"]["pinyin"]);             // a typed pinyin is kept
            // The query returns integers as long, and Assert.Equal on objects would not find an
            // int 0 equal to them.
            Assert.Equal(0L, rows["目录测试乙"]["parentid"]);
            Assert.Equal(1L, rows["目录测试乙"]["iscat"]);
            Assert.Contains("办公用品目录测试", s.Html);                   // the grid is bound again
            Assert.Matches("<li class=\"active\"><a href=\"Cat_1.aspx\">", s.Html);
            Site.Query("delete from purchase_categories where catname in ('办公用品目录测试','目录测试乙')");
        }

        [Fact]
        public void RenameAndDeleteTopCategoryInGrid()
        {
            Site.Query("delete from purchase_categories where catname in ('目录测试丙','目录测试丁')");
            var s = new Site().Login();
            var page = P + "Cat_1.aspx";
            s.PostBack(page, new Dictionary<string, string> { ["txt_catname"] = "目录测试丙", ["add"] = "添加" });
            // The Edit row command switches the row with this name into edit mode.
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = Grid, ["__EVENTARGUMENT"] = RowCommand(s.Html, "Edit", "目录测试丙") });
            // The edit box's generated name depends on the row's position, so it is found by its
            // title attribute instead.
            var name = Regex.Match(s.Html, "name=\"([^\"]*gv_list\\$ctl\\d+\\$ctl\\d+)\" title=\"分类名称\"").Groups[1].Value;
            // The postback target of the row's Save link, which the update below fires.
            var update = Regex.Match(s.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存").Groups[1].Value;
            // Posting the new name with an emptied txt_editpinyin checks that the update rebuilds
            // the initials, here "MLCSD", and renames the row rather than adding one.
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = update, ["__EVENTARGUMENT"] = "", [name] = "目录测试丁", ["txt_editpinyin"] = "" });
            Assert.Equal("MLCSD", Site.Scalar("select pinyin from purchase_categories where catname='目录测试丁'")); // emptied pinyin rebuilt
            Assert.Null(Site.Scalar("select id from purchase_categories where catname='目录测试丙'"));
            // RowCommand reads the page returned by the update, so it also proves the grid now
            // shows the new name.
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = Grid, ["__EVENTARGUMENT"] = RowCommand(s.Html, "Delete", "目录测试丁") });
            Assert.Null(Site.Scalar("select id from purchase_categories where catname='目录测试丁'"));
        }

        [Fact]
        public void MoveCategoryUnderAnother()
        {
            Site.Query("delete from purchase_categories where catname in ('目录测试父','目录测试子')");
            var s = new Site().Login();
            s.PostBack(P + "Cat_1.aspx", new Dictionary<string, string> { ["txt_catname"] = "目录测试父", ["add"] = "添加" });
            s.Submit(P + "Cat_1.aspx", new Dictionary<string, string> { ["txt_catname"] = "目录测试子", ["add"] = "添加" });
            var parent = Id("select id from purchase_categories where catname='目录测试父'");
            var child = Id("select id from purchase_categories where catname='目录测试子'");
            // an ids list that is not a list of numbers is turned away
            s.Get(P + "move.aspx?ids=" + child + "a");
            s.Submit(P + "move.aspx?ids=" + child + "a", new Dictionary<string, string> { ["ddl_parentid"] = parent.ToString(), ["btn_move"] = "移动" });
            Assert.DoesNotContain("操作成功", s.Html);
            // Both categories were added at the top, so parentid is still 0 after the refused
            // move.
            Assert.Equal(0L, Site.Scalar("select parentid from purchase_categories where id=$i", ("$i", child)));
            s.Get(P + "move.aspx?ids=" + child);
            Assert.Contains("目录测试父</option>", s.Html);
            s.Submit(P + "move.aspx?ids=" + child, new Dictionary<string, string> { ["ddl_parentid"] = parent.ToString(), ["btn_move"] = "移动" });
            Assert.Contains("操作成功", s.Html);
            // Id gives a long, and the scalar is compared as a long, so the two are equal only
            // when the child now points at the parent.
            Assert.Equal(parent, Site.Scalar("select parentid from purchase_categories where id=$i", ("$i", child)));
            Site.Query("delete from purchase_categories where id in ($a,$b)", ("$a", parent), ("$b", child));
        }

        [Fact]
        public void XfPinyinFillsOnlyEmptyPinyin()
        {
            // One material starts with an empty pinyin and one with its own value, so the batch
            // must touch only the first.
            var empty = Material("扳手目录测试", "CT-XF1", "");
            var kept = Material("钳子目录测试", "CT-XF2", "QZ-OWN");
            var s = new Site().Login();
            // The page is loaded before its button is submitted.
            s.Get(P + "XfPinyin.aspx");
            s.Submit(P + "XfPinyin.aspx", new Dictionary<string, string> { ["btn_part"] = "补全空拼音" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Equal("BSMLCS", Site.Scalar("select pinyin from purchase_categories where id=$i", ("$i", empty)));
            Assert.Equal("QZ-OWN", Site.Scalar("select pinyin from purchase_categories where id=$i", ("$i", kept)));
            // A second run must still answer 200 when the first run has already filled every empty
            // pinyin it was given.
            s.Get(P + "XfPinyin.aspx");                                           // nothing left to fill: an empty batch
            s.Submit(P + "XfPinyin.aspx", new Dictionary<string, string> { ["btn_part"] = "补全空拼音" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Site.Query("delete from purchase_categories where id in ($a,$b)", ("$a", empty), ("$b", kept));
        }

        [Fact]
        public void ProductPickerListsTheChosenCategoryOnly()
        {
            // The tag makes the name unique to this run, so the Contains check cannot match a
            // product left by another test.
            var name = "分类选择" + PurchaseFixture.Tag();
            var pid = PurchaseFixture.Product(name, 1);
            // This second product is used only to prove the list holds more before a category is
            // chosen.
            var other = PurchaseFixture.Product(name + "另类", 1);                                                                       // in a category of its own
            var s = new Site().Login();
            s.PostBack(P + "Cat_1.aspx", new Dictionary<string, string> { ["txt_catname"] = name, ["txt_pinyin"] = "", ["add"] = "添加" });   // drops the cached categories
            s.Post(P + "product_lists.aspx", new[] { new KeyValuePair<string, string>("__VIEWSTATE", "") });                              // and the cached products
            s.Get(P + "Pop_Products.aspx");
            Assert.Contains(name, s.Html);
            Assert.Contains("data-id='" + other + "'", s.Html);
            // The chosen value is the top category of pid as v_proTable gives it. Naming ddl_cat1
            // as the event target fires the dropdown's change.
            s.Submit(P + "Pop_Products.aspx", new Dictionary<string, string> { ["ddl_cat1"] = Site.Scalar("select cat1id from v_proTable where proid=$p", ("$p", pid)).ToString(), ["__EVENTTARGET"] = "ddl_cat1" });
            // Single throws unless exactly one data-id is left, so the filtered list must hold pid
            // and nothing else.
            Assert.Equal("data-id='" + pid + "'", Regex.Matches(s.Html, "data-id='[^']*'").Single().Value);
            // Only the category row added through Cat_1 is removed here; the two products stay.
            Site.Query("delete from purchase_categories where catname=$n and iscat=1", ("$n", name));
        }

        [Fact]
        public void ProductListRebuildsPinyinAndDeletesTicked()
        {
            var a = Material("螺丝刀目录测试", "CT-PL1", "old");
            var b = Material("卷尺目录测试", "CT-PL2", "old");
            var s = new Site().Login();
            var page = P + "product_lists.aspx";
            // Searching for the code prefix shared by both materials puts both rows in the list.
            s.PostBack(page, new Dictionary<string, string> { ["txt_key"] = "CT-PL", ["btn_search"] = "搜索" });
            Assert.Contains("螺丝刀目录测试", s.Html);
            Assert.Contains("卷尺目录测试", s.Html);
            // hf_ids carries the ticked ids, comma separated. Both rows start with pinyin "old",
            // so this action must rebuild the initials even where a pinyin is already set.
            s.Submit(page, new Dictionary<string, string> { ["hf_ids"] = a + "," + b, ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$btn_pinyin", ["__EVENTARGUMENT"] = "" });
            Assert.Equal("LSDMLCS", Site.Scalar("select pinyin from purchase_categories where id=$i", ("$i", a)));
            Assert.Equal("JCMLCS", Site.Scalar("select pinyin from purchase_categories where id=$i", ("$i", b)));
            // Only a is ticked, so b must survive the delete and a must vanish from the list that
            // is bound again.
            s.Submit(page, new Dictionary<string, string> { ["hf_ids"] = a.ToString(), ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$btn_del", ["__EVENTARGUMENT"] = "" });
            Assert.Null(Site.Scalar("select id from purchase_categories where id=$i", ("$i", a)));
            Assert.NotNull(Site.Scalar("select id from purchase_categories where id=$i", ("$i", b)));
            Assert.DoesNotContain("螺丝刀目录测试", s.Html);
            Site.Query("delete from purchase_categories where id=$i", ("$i", b));
        }

        [Fact]
        public void MaterialEditSavesNamePinyinAndPicture()
        {
            var id = Material("锤子目录测试", "CT-CA1");
            // A user holding both roles is needed for the edit to be saved.
            var s = Operator();
            // The upload answers with JSON whose id is the name of the file it put in the temp
            // folder.
            var temp = System.Text.Json.JsonDocument.Parse(Upload(s, P + "_uploadfile.ashx", "file", "p.png", new byte[] { 1, 2, 3 })).RootElement.GetProperty("id").GetString();
            Assert.True(File.Exists(Path.Combine(Site.Root, "src", "temp", temp)));
            var page = P + "cat_addedit.aspx?id=" + id;
            // avtor_url hands that temp name to the page, which must move the file. The spec field
            // holds an apostrophe to check that it is stored unchanged.
            s.PostBack(page, new Dictionary<string, string> { ["catname"] = "大锤子目录测试", ["code"] = "CT-CA1", ["spec"] = "1/2' 管", ["pinyin"] = "", ["avtor_url"] = temp,
                ["hfatta_t123"] = "/uploads/a.pdf|", ["hfatta_t123_with_remove"] = "", ["edit"] = "保存" });
            // A successful save answers with a script that sends the browser to this material's
            // list.
            Assert.Contains("location.href='Cat_ProductLists.aspx?id=" + id + "'", s.Html);
            var row = Site.Query("select catname,spec,pinyin,updateuser,avtor,attach from purchase_categories where id=$i", ("$i", id)).Single();
            Assert.Equal("大锤子目录测试", row["catname"]);
            Assert.Equal("1/2' 管", row["spec"]);                                             // an apostrophe is kept
            Assert.Equal("DCZMLCS", row["pinyin"]);
            Assert.Equal("采购员", row["updateuser"]);
            Assert.Equal("/uploads/a.pdf|", row["attach"]);
            var avtor = row["avtor"].ToString().Trim(); // stored with a trailing space
            // The picture path is relative, under a folder named for the current year and month.
            Assert.StartsWith("../uploads/" + DateTime.Now.ToString("yyyy-MM") + "/", avtor);
            Assert.False(File.Exists(Path.Combine(Site.Root, "src", "temp", temp)));          // moved out of temp
            // Substring(3) drops the leading "../" to get the file's place under src/Purchase.
            var moved = Path.Combine(Site.Root, "src", "Purchase", avtor.Substring(3));
            Assert.True(File.Exists(moved));
            File.Delete(moved);
            Site.Query("delete from purchase_categories where id=$i", ("$i", id));
        }

        [Fact]
        public void PictureUploadsInOneSecondKeepTheirOwnFiles()
        {
            var s = new Site().Login();
            // Each upload sends a different single byte, so each saved file's content shows which
            // upload wrote it.
            var ids = Enumerable.Range(1, 3).Select(i => System.Text.Json.JsonDocument.Parse(Upload(s, P + "_uploadfile.ashx", "file", "p.png", new byte[] { (byte)i }))
                .RootElement.GetProperty("id").GetString()).ToList();                          // three quick uploads: at least two fall in one second
            // Three different ids mean no two uploads were given the same name.
            Assert.Equal(3, ids.Distinct().Count());
            for (int i = 0; i < 3; i++)
            {
                var f = Path.Combine(Site.Root, "src", "temp", ids[i]);
                // Matching every file's byte to its own upload shows that none overwrote another.
                Assert.Equal(new byte[] { (byte)(i + 1) }, File.ReadAllBytes(f));
                File.Delete(f);
            }
        }

        [Fact]
        public void MaterialDeleteIsLogged()
        {
            var id = Material("锯子目录测试", "CT-CA2");
            // Old log rows for this id are cleared so that Single below finds only the one written
            // by this delete.
            Site.Query("delete from purchase_cat_logs where catid=$i", ("$i", id));
            var s = Operator();
            // The delete button is posted with the current name, which the log row must record.
            s.PostBack(P + "cat_addedit.aspx?id=" + id, new Dictionary<string, string> { ["catname"] = "锯子目录测试", ["delete"] = "删除" });
            Assert.Contains("location.href='Cat_ProductLists.aspx'", s.Html);
            Assert.Null(Site.Scalar("select id from purchase_categories where id=$i", ("$i", id)));
            var log = Site.Query("select catname,optype,contents,opuser from purchase_cat_logs where catid=$i", ("$i", id)).Single();
            Assert.Equal("锯子目录测试", log["catname"]);
            Assert.Equal("delete", log["optype"]);
            Assert.Equal("物料已经删除", log["contents"]);
            Assert.Equal("采购员", log["opuser"]);
            Site.Query("delete from purchase_cat_logs where catid=$i", ("$i", id));
        }

        [Fact]
        public void ProductFormDeletesWithoutLog()
        {
            var id = Material("刨子目录测试", "CT-PA1");
            var s = new Site().Login();
            // A plain sign-in is used, and the delete button posted to this page must remove the
            // row.
            s.PostBack(P + "Product_AddEdit.aspx?id=" + id, new Dictionary<string, string> { ["delete"] = "删除" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Null(Site.Scalar("select id from purchase_categories where id=$i", ("$i", id)));
            // A count of 0 shows that this page writes no log row, unlike cat_addedit.
            Assert.Equal(0L, Site.Scalar("select count(*) from purchase_cat_logs where catid=$i", ("$i", id)));
        }

        [Fact]
        public void HistoryPriceListsOldPricesNewestFirst()
        {
            var id = Material("尺子目录测试", "CT-HP1");
            // the old prices as Product_AddEdit writes them when a price changes
            Site.Query("insert into purchase_historyprice(pid,price,adddate,code) values($i,3.5,'2024-01-02 10:00','CT-HP1'),($i,4.25,'2024-03-04 11:00','CT-HP1')", ("$i", id));
            var s = new Site().Login();
            s.Get(P + "history_price.aspx?id=" + id);
            // IndexOf gives -1 when a price is missing. a > 0 demands the newer price, and b > a
            // puts the older one after it.
            var a = s.Html.IndexOf("4.25"); var b = s.Html.IndexOf("3.5");
            Assert.True(a > 0 && b > a, "newest first");
            Assert.Contains("2024-03-04 11:00", s.Html);
            Site.Query("delete from purchase_historyprice where pid=$i", ("$i", id));
            Site.Query("delete from purchase_categories where id=$i", ("$i", id));
        }

        [Fact]
        public void PictureUploadRefusesDisallowedExtension()
        {
            var s = new Site().Login();
            var dir = Path.Combine(Site.Root, "src", "Purchase", "uploads", DateTime.Now.ToString("yyyy-MM"));
            // The month folder may not exist yet, in which case the count starts at 0.
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir).Length : 0;
            // A refused type gets an empty body, and the file count must not change.
            Assert.Equal("", Upload(s, P + "_uploadpic.ashx", "file", "run.exe", new byte[] { 77, 90 }));
            Assert.Equal(before, Directory.Exists(dir) ? Directory.GetFiles(dir).Length : 0);
            // An upper-case extension must be accepted, and the returned result echoes the
            // original file name.
            var json = System.Text.Json.JsonDocument.Parse(Upload(s, P + "_uploadpic.ashx", "file", "pic.PNG", new byte[] { 1 })).RootElement;
            Assert.Equal("pic.PNG", json.GetProperty("result").GetString());
            var saved = json.GetProperty("id").GetString();
            // The stored name is a GUID followed by the original extension in its original case.
            Assert.Matches(@"^\.\./uploads/\d{4}-\d{2}/[0-9a-f-]{36}\.PNG$", saved);
            File.Delete(Path.Combine(Site.Root, "src", "Purchase", saved.Substring(3)));
        }

        [Fact]
        public void AttachmentUploadRefusesDisallowedExtension()
        {
            var s = new Site().Login();
            const string page = "/SimlpeUploadFile.aspx?cid=t123";
            // The page is loaded again before each upload so that the hidden fields taken from
            // s.Hidden() belong to a fresh form.
            s.Get(page);
            Upload(s, page, "f", "x.exe", new byte[] { 77, 90 }, new Dictionary<string, string>(s.Hidden()) { ["Button1"] = "上传" });
            Assert.Contains("禁止上传.exe类型的文件", s.Html);
            // A refused file must not lead to the AddAttach call that passes a path to the parent
            // page.
            Assert.DoesNotContain("AddAttach", s.Html);
            s.Get(page);
            Upload(s, page, "f", "README", new byte[] { 35 }, new Dictionary<string, string>(s.Hidden()) { ["Button1"] = "上传" });
            Assert.DoesNotContain("AddAttach", s.Html); // no extension is no allowed type
            s.Get(page);
            Upload(s, page, "f", "contract.pdf", new byte[] { 37, 80 }, new Dictionary<string, string>(s.Hidden()) { ["Button1"] = "上传" });
            // The accepted file is announced to the parent page through AddAttach with the field
            // id t123 and a path under a month folder.
            var m = Regex.Match(s.Html, @"parent\.AddAttach\('t123','(/uploads/\d{4}-\d{2}/[0-9a-f-]{36}\.pdf)'\)");
            Assert.True(m.Success);
            // The leading slash is trimmed so that Path.Combine does not treat the path as rooted
            // and drop Site.Root.
            var file = Path.Combine(Site.Root, "src", m.Groups[1].Value.TrimStart('/'));
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Fact]
        public void ImportPageOffersTheWorkingImportsOnly()
        {
            var s = new Site().Login();
            // A postback is used because a plain GET of this page ends in the redirect checked in
            // the first test.
            s.Post(P + "cat_import_export.aspx?types=import", new[] { new KeyValuePair<string, string>("__VIEWSTATE", "") });
            Assert.Contains("../../helpdesk/helpdesk/Import_Data.aspx?types=productlist", s.Html);
            Assert.DoesNotContain("Import_Data.aspx?types=cat", s.Html);
            Assert.DoesNotContain("types=export", s.Html);
        }
    }
}
