// Suppliers (Purchase/Purchase Supply_* pages) and material–supplier prices (ellera module), issue 9.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Integration tests that log a Site session into the purchase and ellera pages, seed rows
    /// straight into the database with SQL, then check both the returned HTML and the stored rows.
    /// Every seeded row uses an SP- code or a group name with the test prefix, so Clean can find
    /// and remove it.
    /// </summary>
    public class SupplierTests
    {
        /// <summary>
        /// Path prefix for the purchase supplier and material pages; E below is the prefix for the
        /// ellera price pages.
        /// </summary>
        const string P = "/Purchase/Purchase/";
        const string E = "/ellera/ellera/";

        /// <summary>
        /// Reads a single value from the database and converts it to a long id.
        /// </summary>
        static long Id(string sql, params (string, object)[] ps) => Convert.ToInt64(Site.Scalar(sql, ps));

        /// <summary>A supplier as the supplier import leaves it; Supply_Addedit cannot add one behind the expiry check.</summary>
        static long Supplier(string name, string code, string group = "")
        {
            // Deleting any row with the same code first leaves exactly one match, so the select
            // below returns the new row's id and not a leftover.
            Site.Query("delete from purchase_supply where supplycode=$c", ("$c", code));
            // The address is always the same fixed value, and the ellera supplier picker test
            // expects it in its address column.
            Site.Query("insert into purchase_supply(supplyname,supplycode,groupname,address) values($n,$c,$g,'苏州')", ("$n", name), ("$c", code), ("$g", group));
            return Id("select id from purchase_supply where supplycode=$c", ("$c", code));
        }

        /// <summary>
        /// Seeds a top-level material with spec M8, price 5 RMB and a fixed price note. It can
        /// optionally name a default supplier by code and name; both default to empty. Like
        /// Supplier, it deletes first so the code maps to one id.
        /// </summary>
        static long Material(string name, string code, string supplycode = "", string supplyname = "")
        {
            Site.Query("delete from purchase_categories where code=$c", ("$c", code));
            Site.Query("insert into purchase_categories(catname,parentid,iscat,code,spec,price,currency,supplycode,supplyname,pricenote) values($n,0,0,$c,'M8',5,'RMB',$s,$sn,'默认价')",
                ("$n", name), ("$c", code), ("$s", supplycode), ("$sn", supplyname));
            return Id("select id from purchase_categories where code=$c", ("$c", code));
        }

        /// <summary>
        /// Removes every row these tests create, matched by code prefix or group-name prefix. Tests
        /// call it first so that rows left by an earlier failed run do not break count or Single()
        /// assertions.
        /// </summary>
        static void Clean()
        {
            Site.Query("delete from purchase_supply where supplycode like 'SP-%'");
            Site.Query("delete from purchase_categories where code like 'SP-%'");
            Site.Query("delete from purchase_supply_product where mcode like 'SP-%' or scode like 'SP-%'");
            Site.Query("delete from purchase_supply_group where groupname like '供应测试%'");
            Site.Query("delete from purchase_order_lists where ordernum like 'SP-%'");
        }

        [Fact]
        public void SupplierPagesRunFirstLoadThenLandOnVendorSite()
        {
            Clean();
            var id = Supplier("供应测试首载", "SP-FIRST");
            var s = new Site().Login();
            foreach (var page in new[] { "Supply_Lists.aspx", "Supply_Group.aspx", "Supply_Addedit.aspx?id=" + id })
            {
                // follow: false keeps the redirect response itself in s.Last, so its status and
                // Location header can be checked.
                s.Get(P + page, follow: false);
                Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
                Assert.Equal("http://www.vendor-site.example/", s.Last.Headers.Location.ToString());
            }
            Clean();
        }

        [Fact]
        public void AddRenameAndDeleteSupplierGroup()
        {
            Clean();
            var s = new Site().Login();
            var page = P + "Supply_Group.aspx";
            // Adds the group through the page's add button; the count below shows it was stored
            // exactly once.
            s.PostBack(page, new Dictionary<string, string> { ["txtgroupname"] = "供应测试五金", ["btnAdd"] = "添加" });
            Assert.Equal(1L, Site.Scalar("select count(*) from purchase_supply_group where groupname='供应测试五金'"));
            // A supplier is placed in the group so the rename can be checked on purchase_supply
            // too.
            var sup = Supplier("供应测试分组厂", "SP-G1", "供应测试五金");
            Assert.Matches("<li class=\"active\"><a href=\"Supply_Group.aspx\">", s.Html);
            // Takes the row key from the grid's Edit$ postback argument in the row whose name cell
            // holds the new group. In that row the edit link is followed by the delete link and
            // then the name cell.
            var edit = Regex.Match(s.Html, @"Edit\$(\d+)&#39;\)"">编辑</a>&nbsp;<a[^>]*>删除</a></td><td>供应测试五金</td>").Groups[1].Value;
            // Posting the grid as event target with argument Edit$key stands in for clicking the
            // edit link, which puts that row into edit mode.
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$gv_group_list", ["__EVENTARGUMENT"] = "Edit$" + edit });
            // The generated input name carries ctl numbers that vary by row, so it is found
            // through its title attribute instead of being hard-coded.
            var box = Regex.Match(s.Html, "name=\"([^\"]*gv_group_list\\$ctl\\d+\\$ctl\\d+)\" title=\"分组名称\"").Groups[1].Value;
            // The postback target of the save link in the edit row is needed as the event target
            // of the update submit.
            var update = Regex.Match(s.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存").Groups[1].Value;
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = update, ["__EVENTARGUMENT"] = "", [box] = "供应测试电子" });
            Assert.Equal(1L, Site.Scalar("select count(*) from purchase_supply_group where groupname='供应测试电子'"));
            Assert.Equal("供应测试电子", Site.Scalar("select groupname from purchase_supply where id=$i", ("$i", sup)));   // its suppliers move along
            // The delete key is looked up again from the row that now carries the renamed group.
            var del = Regex.Match(s.Html, @"Delete\$(\d+)&#39;\)"">删除</a></td><td>供应测试电子</td>").Groups[1].Value;
            s.Submit(page, new Dictionary<string, string> { ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$gv_group_list", ["__EVENTARGUMENT"] = "Delete$" + del });
            // A count of zero under the prefix shows that neither the old nor the new group name
            // is left.
            Assert.Equal(0L, Site.Scalar("select count(*) from purchase_supply_group where groupname like '供应测试%'"));
            Clean();
        }

        [Fact]
        public void SupplierListSearchesAndDeletesTicked()
        {
            Clean();
            var a = Supplier("供应测试甲厂", "SP-L1");
            var b = Supplier("供应测试乙厂", "SP-L2");
            var s = new Site().Login();
            var page = P + "Supply_Lists.aspx";
            // Searching by the first supplier's exact code must show only that supplier.
            s.PostBack(page, new Dictionary<string, string> { ["txt_key"] = "SP-L1", ["btn_search"] = "搜索" });
            Assert.Contains("供应测试甲厂", s.Html);
            Assert.DoesNotContain("供应测试乙厂", s.Html);
            // hf_ids holds comma-separated ids and includes a non-numeric entry; the first
            // supplier must still be deleted. txt_key is sent along so the re-rendered list uses
            // the prefix filter, which still matches the second supplier.
            s.Submit(page, new Dictionary<string, string> { ["txt_key"] = "供应测试", ["hf_ids"] = a + ",x", ["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$btn_del", ["__EVENTARGUMENT"] = "" });
            Assert.Null(Site.Scalar("select id from purchase_supply where id=$i", ("$i", a)));
            Assert.NotNull(Site.Scalar("select id from purchase_supply where id=$i", ("$i", b)));
            Assert.DoesNotContain("供应测试甲厂", s.Html);
            Assert.Contains("供应测试乙厂", s.Html);
            Clean();
        }

        [Fact]
        public void SupplierFormDeletes()
        {
            Clean();
            var id = Supplier("供应测试丙厂", "SP-D1");
            var s = new Site().Login();
            // The form's delete button answers with a script that closes the parent layer dialog,
            // and the row is gone.
            s.PostBack(P + "Supply_Addedit.aspx?id=" + id, new Dictionary<string, string> { ["delete"] = "删除" });
            Assert.Contains("parent.layer.closeAll()", s.Html);
            Assert.Null(Site.Scalar("select id from purchase_supply where id=$i", ("$i", id)));
        }

        [Fact]
        public void SupplierSearchPickerFindsByNameAndCode()
        {
            Clean();
            Supplier("供应测试丁厂", "SP-S1");
            Supplier("供应测试戊厂", "SP-S2");
            var s = new Site().Login();
            // With no key, the picker lists the seeded suppliers.
            s.Get(P + "Supply_search.aspx");
            Assert.Contains("供应测试戊厂", s.Html);
            // Both seeded codes start with SP-S, yet the result must include SP-S1 and exclude the
            // second supplier, whose name does not match the name fragment in the key.
            s.Submit(P + "Supply_search.aspx", new Dictionary<string, string> { ["txt_key"] = "丁厂SP-S", ["btn_search"] = "搜索" });
            Assert.Contains("data-code=\"SP-S1\"", s.Html);
            Assert.DoesNotContain("供应测试戊厂", s.Html);
            Clean();
        }

        [Fact]
        public void GroupedSupplierPickerListsGroups()
        {
            Clean();
            // The group is inserted directly, and the supplier below is assigned to it.
            Site.Query("insert into purchase_supply_group(groupname) values('供应测试组')");
            Supplier("供应测试己厂", "SP-G1", "供应测试组");
            var s = new Site().Login();
            s.Get(P + "Pop_Supply2.aspx");
            Assert.Contains("return false;\">供应测试组</a>", s.Html);
            // Each supplier row carries its group in data-group, and its link calls pick(this)
            // with the supplier code.
            Assert.Contains("data-group=\"供应测试组\"><td><a href=\"#\" onclick=\"pick(this); return false;\" data-code=\"SP-G1\"", s.Html);
            Clean();
        }

        [Fact]
        public void AddMaterialSupplierPrice()
        {
            Clean();
            Supplier("供应测试价格厂", "SP-P1");
            Material("供应测试螺栓", "SP-M1");
            var s = new Site().Login();
            // The form is loaded first; here Submit always follows a fetch of the same page.
            s.Get(E + "mat_sup_relation_add.aspx");
            // Only codes are posted; the supplier name stored in sname must be filled in by the
            // page.
            s.Submit(E + "mat_sup_relation_add.aspx", new Dictionary<string, string> { ["mcode"] = "SP-M1", ["scode"] = "SP-P1", ["price"] = "3.5", ["ddl_currency"] = "USD", ["note"] = "整箱", ["btn_add"] = "添加" });
            Assert.Contains("操作成功", s.Html);
            // Single() needs exactly one link for this pair, which the Clean call at the start
            // ensures.
            var r = Site.Query("select sname,price,currency,note,opname from purchase_supply_product where mcode='SP-M1' and scode='SP-P1'").Single();
            Assert.Equal("供应测试价格厂", r["sname"]); // looked up from the supplier code
            Assert.Equal(3.5, Convert.ToDouble(r["price"]));
            Assert.Equal("USD", r["currency"]);
            Assert.Equal("整箱", r["note"]);
            Assert.Equal("管理员", r["opname"]);
            Clean();
        }

        [Fact]
        public void PriceLinkRefusesUnknownOrEmptyCodes()
        {
            Clean();
            Supplier("供应测试价格厂", "SP-P1");
            Material("供应测试螺栓", "SP-M1");
            var s = new Site().Login();
            var page = E + "mat_sup_relation_add.aspx";
            s.Get(page);
            // An unknown material code is refused with an alert, even though the supplier exists.
            s.Submit(page, new Dictionary<string, string> { ["mcode"] = "SP-NONE", ["scode"] = "SP-P1", ["price"] = "1", ["btn_add"] = "添加" });
            Assert.Contains("alert('原料不存在')", s.Html);
            // The page is fetched again so the second submit starts from a fresh form.
            s.Get(page);
            // An empty supplier code gets both the server alert and the required-field validator
            // message.
            s.Submit(page, new Dictionary<string, string> { ["mcode"] = "SP-M1", ["scode"] = "", ["price"] = "1", ["btn_add"] = "添加" });
            Assert.Contains("alert('供应商不存在')", s.Html);
            Assert.Matches("<span id=\"ctl00_ContentPlaceHolder1_RequiredFieldValidator1\"[^>]*>请输入商户编号</span>", s.Html);
            // Neither refused submit stored a link row.
            Assert.Equal(0L, Site.Scalar("select count(*) from purchase_supply_product where mcode like 'SP-%'"));
            Clean();
        }

        [Fact]
        public void SearchAndDeletePriceLinks()
        {
            Clean();
            Supplier("供应测试默认厂", "SP-P1");
            Supplier("供应测试备选厂", "SP-P2");
            // The material's own default supplier appears in the list as its own kind of row,
            // keyed by the material id with defaults=1. The inserted link below is keyed by its
            // link id with defaults=0.
            var m = Material("供应测试垫圈", "SP-M2", "SP-P1", "供应测试默认厂");
            Site.Query("insert into purchase_supply_product(mcode,scode,sname,price,currency) values('SP-M2','SP-P2','供应测试备选厂',4,'RMB')");
            // Only one link row exists for SP-M2, so this id lookup is unambiguous.
            var link = Id("select id from purchase_supply_product where mcode='SP-M2'");
            var s = new Site().Login();
            s.Get(E + "mat_sup_relation.aspx");
            s.Submit(E + "mat_sup_relation.aspx", new Dictionary<string, string> { ["txt_code"] = "SP-M2", ["btn_search"] = "搜索" });
            Assert.Contains("ajax/del_mat_sup_relation.aspx?id=" + m + "&amp;defaults=1", s.Html);    // the default supplier on the material
            Assert.Contains("ajax/del_mat_sup_relation.aspx?id=" + link + "&amp;defaults=0", s.Html); // a price link
            var list = s.Html;
            // A successful link deletion returns an empty body.
            s.Get(E + "ajax/del_mat_sup_relation.aspx?id=" + link + "&defaults=0");
            Assert.Equal("", s.Html);
            Assert.Null(Site.Scalar("select id from purchase_supply_product where id=$i", ("$i", link)));
            s.Html = list;                                                                              // the list's script searches again, same filter
            // Searching again with the same code no longer lists the deleted link.
            s.Submit(E + "mat_sup_relation.aspx", new Dictionary<string, string> { ["txt_code"] = "SP-M2", ["btn_search"] = "搜索" });
            Assert.DoesNotContain("id=" + link + "&amp;defaults=0", s.Html);
            // With defaults=1 the id is a material id, and the call clears that material's default
            // supplier fields instead of deleting a row.
            s.Get(E + "ajax/del_mat_sup_relation.aspx?id=" + m + "&defaults=1");
            var row = Site.Query("select supplycode,supplyname,pricenote from purchase_categories where id=$i", ("$i", m)).Single();
            Assert.All(row.Values, v => Assert.Equal("", v));                                          // default cleared, material kept
            Clean();
        }

        [Fact]
        public void QueryPricesByMaterialOrBySupplier()
        {
            Clean();
            Supplier("供应测试默认厂", "SP-P1");
            Material("供应测试垫圈", "SP-M3", "SP-P1", "供应测试默认厂");
            Material("供应测试螺母", "SP-M4", "SP-P1", "供应测试默认厂");
            // This link points at SP-P2, for which no supplier row is seeded. Its price of 2 is
            // below the material's default price of 5, so it must come before the default supplier
            // in the cheapest-first order.
            Site.Query("insert into purchase_supply_product(mcode,scode,sname,price,currency) values('SP-M3','SP-P2','供应测试备选厂',2,'RMB')");
            var s = new Site().Login();
            s.Get(E + "query_supply_by_material.aspx?mcode=SP-M3");                 // mcode: a material's suppliers
            Assert.Contains("物品的供应商价格", s.Html);
            Assert.Contains("SP-P2", s.Html);
            Assert.True(s.Html.IndexOf("SP-P2") < s.Html.IndexOf("供应测试默认厂"), "cheapest first");
            // A mcode query lists only links for that one material; SP-M4 shares the default
            // supplier but must not appear.
            Assert.DoesNotContain("SP-M4", s.Html);
            s.Get(E + "query_supply_by_material.aspx?scode=SP-P1");                 // scode: a supplier's materials
            Assert.Contains("供应商的物品价格", s.Html);
            Assert.Contains("SP-M3", s.Html);
            Assert.Contains("SP-M4", s.Html);
            // A scode query lists the materials whose default supplier is SP-P1 (SP-M3 and SP-M4),
            // but not the SP-P2 link on SP-M3.
            Assert.DoesNotContain("SP-P2", s.Html);
            Clean();
        }

        [Fact]
        public void RedirectorSendsToThePurchasePages()
        {
            Clean();
            var sup = Supplier("供应测试跳转厂", "SP-R1");
            var mat = Material("供应测试跳转物品", "SP-R2");
            var s = new Site().Login();
            // Fetches a redirect without following it and returns its Location, or null when the
            // response has no Location header.
            string To(string q) { s.Get(E + "r.aspx?" + q, follow: false); return s.Last.Headers.Location?.ToString(); }
            Assert.Equal("/Purchase/Purchase/Supply_Addedit.aspx?id=" + sup, To("t=supply&code=SP-R1"));
            Assert.Equal("/Purchase/Purchase/Product_AddEdit.aspx?id=" + mat, To("t=material&code=SP-R2"));
            // With defaults=1 the given id is passed through unchanged without a code lookup, even
            // though no material 7 was seeded.
            Assert.Equal("/Purchase/Purchase/Product_AddEdit.aspx?id=7", To("t=material&defaults=1&id=7"));
            Assert.Equal("/ellera/ellera/query_supply_by_material.aspx?mcode=SP-R2", To("t=query_supply&code=SP-R2"));
            Assert.Equal("/ellera/ellera/query_supply_by_material.aspx?scode=SP-R1", To("t=query_material&code=SP-R1"));
            // An encoded ampersand in the code must stay encoded as %26 in the target URL, so it
            // does not split the query string.
            Assert.Equal("/ellera/ellera/query_supply_by_material.aspx?mcode=SP-A%26B", To("t=query_supply&code=SP-A%26B"));
            // An unknown supplier code gives no redirect, and the page body shows an error message
            // instead.
            Assert.Null(To("t=supply&code=SP-NONE"));
            Assert.Contains("此供应商号不存在", s.Html);
            Site.Query("insert into purchase_order_lists(ordernum) values('SP-PO1')");
            var oid = Site.Scalar("select id from purchase_order_lists where ordernum='SP-PO1'");
            // A purchase order number is resolved to its row id and sent to the order detail page
            // in view mode.
            Assert.Equal("/Purchase/Purchase/OrderDetail.aspx?oid=" + oid + "&t=view", To("t=rk2od&po=SP-PO1"));
            Assert.Null(To("t=rk2od&po=SP-NONE"));
            Assert.Contains("此订单号不存在", s.Html);
            Clean();
        }

        [Fact]
        public void ElleraPickersListMaterialsAndSuppliers()
        {
            Clean();
            Supplier("供应测试选择厂", "SP-K1");
            Material("供应测试选择物品", "SP-K2");
            var s = new Site().Login();
            s.Get(E + "pop_simple_material.aspx");
            // Each material row shows its code link, its name and the M8 spec set by Material.
            Assert.Contains("data-code=\"SP-K2\">SP-K2</a></td><td>供应测试选择物品</td><td>M8</td>", s.Html);
            s.Get(E + "pop_supply.aspx");
            // Each supplier row shows its code link, its name and the fixed address set by
            // Supplier.
            Assert.Contains("data-code=\"SP-K1\">SP-K1</a></td><td>供应测试选择厂</td><td>苏州</td>", s.Html);
            Clean();
        }
    }
}
