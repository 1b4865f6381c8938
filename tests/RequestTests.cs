// Purchase requests and their approval (issue 7): a request saved by the mobile form's handler, its
// approver chain, approvals, receipt, cancel, the request lists and the mobile home.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Tests the purchase request workflow end to end. Requests are saved through the mobile
    /// handler and routed by writing the approver chain straight into the table. They are then
    /// decided, shipped, received or cancelled by different logged-in users, and the database and
    /// captured mails are checked after each step.
    /// </summary>
    public class RequestTests
    {
        /// <summary>
        /// Department, product name and the one password shared by all the test users.
        /// </summary>
        const string Dept = "请购测试部", Pro = "请购测试铅笔", Pw = "p";
        /// <summary>
        /// Gate and ready make Setup do its work once per process. The ids land in the static
        /// fields below, which every test reads after As has called Setup.
        /// </summary>
        static readonly object Gate = new object();
        static bool ready;
        static int App, Sup, Mgr, Op, ProId;

        // Users, roles and one catalogue item on the stand-in's file (no page creates users with roles).
        static void Setup()
        {
            // The lock lets one caller at a time check and fill the static fields, so concurrent
            // first calls cannot read half-set ids.
            lock (Gate)
            {
                if (ready) return;
                // The users and the product persist in the database across runs, so they are
                // inserted only when rq_app is missing; later runs only read the ids back.
                if (Convert.ToInt64(Site.Scalar("select count(*) from users_users where username='rq_app'")) == 0)
                {
                    Site.Query("insert into users_dept(catname,orderid) values($d,90)", ("$d", Dept));
                    // rq_app gets no role, and each of the other three gets the one role named in
                    // its tuple.
                    foreach (var (u, n, role) in new[] { ("rq_app", "申请人甲", ""), ("rq_sup", "主管乙", "supervisor"), ("rq_mgr", "经理丙", "manager"), ("rq_op", "行政丁", "admin operator") })
                    {
                        Site.Query("insert into users_users(username,password,displayname,email,department,avtor,issec,ismgr,isstaff) values($u,$p,$n,$e,$d,'',0,0,1)",
                            ("$u", u), ("$p", Pw), ("$n", n), ("$e", u + "@example.com"), ("$d", Dept));
                        // The role row takes its uid from a select on the username, so it links to
                        // the uid the insert just assigned.
                        if (role != "") Site.Query("insert into users_usersinroles(uid,rolename) select uid,$r from users_users where username=$u", ("$r", role), ("$u", u));
                    }
                    Site.Query("insert into purchase_categories(catname,parentid,iscat,moq,currentInStore,price) values('请购测试类',0,1,0,0,0)");
                    // The subcategory's parent is max(id) over rows with that name, so if several
                    // exist the newest one is used.
                    Site.Query("insert into purchase_categories(catname,parentid,iscat,moq,currentInStore,price) select '请购测试小类',max(id),1,0,0,0 from purchase_categories where catname='请购测试类'");
                    // The product costs 2.5 and has 100 in stock, and the totals checked later
                    // follow from that price, e.g. 4 × 2.5 = 10.
                    Site.Query("insert into purchase_categories(catname,parentid,iscat,code,spec,piece,price,moq,currentInStore) select $n,max(id),0,'QG-001','HB','支',2.5,0,100 from purchase_categories where catname='请购测试小类'", ("$n", Pro));
                }
                // The ids are read on the first call whether or not rows were inserted.
                App = Uid("rq_app"); Sup = Uid("rq_sup"); Mgr = Uid("rq_mgr"); Op = Uid("rq_op");
                ProId = Convert.ToInt32(Site.Scalar("select id from purchase_categories where catname=$n", ("$n", Pro)));
                ready = true;
            }
        }

        static int Uid(string u) => Convert.ToInt32(Site.Scalar("select uid from users_users where username=$u", ("$u", u)));
        /// <summary>
        /// Each call makes a new logged-in session, so one test can act as several users side by
        /// side.
        /// </summary>
        static Site As(string user) { Setup(); return new Site().Login(user, Pw); }
        /// <summary>
        /// Key-value pairs let a posted form carry the same key more than once, which a dictionary
        /// cannot.
        /// </summary>
        static KeyValuePair<string, string> F(string k, string v) => new KeyValuePair<string, string>(k, v);
        /// <summary>
        /// Single throws when the id has no row, which fails the test at once.
        /// </summary>
        static Dictionary<string, object> Row(int sid) => Site.Query("select * from purchase_session_lists where id=$id", ("$id", sid)).Single();
        static int Int(object o) => Convert.ToInt32(o);

        // Saves a request the way the request forms do: header fields and repeated proid/number.
        static int Save(Site s, int number = 3, string user = "申请人甲", string reason = "办公用")
        {
            // The applicant fields are fixed to rq_app's values while useritname and reason vary.
            // One proid/number pair makes one line.
            s.Post("/Purchase/m/ajax/purchase_new_post.aspx", new[] { F("appusername", "申请人甲"), F("appdept", Dept), F("appemail", "rq_app@example.com"),
                F("useritname", user), F("useritdept", Dept), F("reason", reason), F("proid", ProId.ToString()), F("number", number.ToString()) });
            // Success is recognised only by a response carrying both the new sid and status "1";
            // on failure the response text becomes the assertion message.
            var m = Regex.Match(s.Html, "\"sid\":\"(\\d+)\",\"status\":\"1\"");
            Assert.True(m.Success, s.Html);
            return int.Parse(m.Groups[1].Value);
        }

        // The chain as purchase_nextstep's submit writes it (supervisor -> manager -> admin operator, the two
        // middle levels skipped). The page's lists are bound on its first GET only, which the expiry check
        // answers with the vendor redirect, so a test cannot choose approvers there (see the report).
        static void Route(int sid) =>
            Site.Query("update purchase_session_lists set audit1uid=$s,audit1name='主管乙',audit2uid=$m,audit2name='经理丙',cgmgrstatus=1,mgrstatus=1,audit3uid=$o,audit3name='行政丁',waituid=$s,waitname='主管乙',issubmit=1 where id=$id",
                ("$s", Sup), ("$m", Mgr), ("$o", Op), ("$id", sid));

        // Decides in the multi-level popup as the given approver.
        static void Decide(Site s, int sid, string st, string note)
        {
            // The popup is loaded first, then submitted with the decision, the note and the submit
            // button.
            s.Get("/Purchase/Purchase/auditing.aspx?id=" + sid);
            s.Submit("/Purchase/Purchase/auditing.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_auditstatus"] = st, ["txt_note"] = note, ["btnSubmit"] = "提交" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            // The response must contain a marker made of "_a_" and the sid for the decision to
            // count.
            Assert.Contains("_a_" + sid, s.Html);
        }

        // Whether a mail to `to` whose subject contains `subject` arrived since `seen` was taken.
        static bool MailTo(HashSet<string> seen, string to, string subject) => Site.Mails().Where(m => !seen.Contains(m)).Any(m =>
            Regex.IsMatch(m, "^To:.*" + Regex.Escape(to), RegexOptions.Multiline | RegexOptions.IgnoreCase) && Subject(m).Contains(subject));
        /// <summary>
        /// Takes a snapshot of every mail so far. MailTo ignores all mails in it, so only mails
        /// sent after the snapshot can match.
        /// </summary>
        static HashSet<string> Seen() => new HashSet<string>(Site.Mails());
        static string Subject(string mail)
        {
            // The subject is captured together with its folded continuation lines, which begin
            // with a space or a tab.
            string h = Regex.Match(mail, @"^Subject:(.*(\r?\n[ \t].*)*)", RegexOptions.Multiline | RegexOptions.IgnoreCase).Groups[1].Value;
            // Only UTF-8 encoded-words are decoded; a subject without any is returned as it
            // stands.
            var words = Regex.Matches(h, @"=\?utf-8\?([BQ])\?([^?]*)\?=", RegexOptions.IgnoreCase).Cast<Match>().ToList();
            // B words are base64. In Q words, =XX is a hex byte, an underscore is a space and any
            // other character is its own byte, so =?utf-8?Q?a_b?= gives "a b". The bytes of all
            // words are joined before one UTF-8 decode, so a character split across two words
            // still comes out whole.
            return words.Count == 0 ? h : Encoding.UTF8.GetString(words.SelectMany(w => w.Groups[1].Value.ToUpper() == "B" ? Convert.FromBase64String(w.Groups[2].Value)
                : Regex.Matches(w.Groups[2].Value, "=([0-9A-F]{2})|(.)", RegexOptions.IgnoreCase).Cast<Match>().Select(c => c.Groups[1].Success ? Convert.ToByte(c.Groups[1].Value, 16) : (byte)(c.Value == "_" ? ' ' : c.Value[0]))).ToArray());
        }

        // Name of the button `id` in the list row that links to request sid.
        static string ButtonOfRow(Site s, int sid, string id)
        {
            // The row is found by its detail link including the closing quote, so sid 12 does not
            // match a link to sid 123.
            int at = s.Html.IndexOf("ck_detail.aspx?sid=" + sid + "'");
            Assert.True(at >= 0, "row " + sid + " not listed");
            // Takes the first name after that point ending in $ plus the id and HTML-decodes it,
            // giving the posted field name of that row's button.
            return WebUtility.HtmlDecode(Regex.Match(s.Html.Substring(at), "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value);
        }

        [Fact]
        public void FormsOpenWithTheUserAndFindProducts()
        {
            var s = As("rq_app");
            // The mobile form renders on a plain GET and is filled from the logged-in user's own
            // record: display name, department and email.
            s.Get("/Purchase/m/ck_new.aspx", false);
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("value=\"申请人甲\"", s.Html);
            Assert.Matches("<option selected=\"selected\" value=\"" + Dept + "\">", s.Html);
            Assert.Contains("value=\"rq_app@example.com\"", s.Html);
            // the desktop form runs the same first load behind the expiry check
            s.Get("/Purchase/Purchase/Ck_New.aspx", false);
            Assert.Equal("http://www.vendor-site.example/", s.Last.Headers.Location.ToString());
            // Both product searches match part of the name and return the id of the catalogue item
            // made in Setup.
            s.Get("/Purchase/Purchase/ajax/searchPro.aspx?key=" + Uri.EscapeDataString("铅笔"), false);
            Assert.Contains("\"proid\":" + ProId + ",\"proname\":\"" + Pro + "\"", s.Html);
            s.Get("/Purchase/m/ajax/Pro.aspx?key=" + Uri.EscapeDataString("铅笔"), false);
            Assert.Contains("data-id='" + ProId + "'", s.Html);
        }

        [Fact]
        public void SaveHandlerStoresHeaderAndLines()
        {
            var s = As("rq_app");
            // Four pencils at 2.5 give the total of 10 checked below.
            int sid = Save(s, 4);
            var r = Row(sid);
            Assert.Equal(App, Int(r["appuid"]));
            Assert.Equal("办公用", r["reason"]);
            Assert.Equal(4, Int(r["totalnum"]));
            Assert.Equal(10.0, Convert.ToDouble(r["totalprice"]));
            // Saving alone leaves issubmit at 0; the submitted flag is set by the chain.
            Assert.Equal(0, Int(r["issubmit"]));
            Assert.Contains(Pro, (string)r["product"]);
            var line = Site.Query("select * from purchase_sessiondetails where sid=$id", ("$id", sid)).Single();
            Assert.Equal(ProId, Int(line["product_id"]));
            Assert.Equal(Pro, line["product_name"]);
            Assert.Equal(4, Int(line["number"]));
            // the request's lines as JSON
            s.Get("/Purchase/Purchase/ajax/GetSessionDetail.aspx?id=" + sid, false);
            Assert.Contains("\"product_name\":\"" + Pro + "\"", s.Html);
            Assert.Contains("\"number\":4", s.Html);
            // the mobile detail shows the request and its totals
            s.Get("/Purchase/m/ck_detail.aspx?sid=" + sid, false);
            Assert.Contains(Pro, s.Html);
            Assert.Matches("id=\"totalnum\">4<", s.Html);
            Assert.Matches("id=\"totalmoney\">10(\\.0+)?<", s.Html);
        }

        [Fact]
        public void MobileDetailShowsStoredTextAsText()
        {
            // The reason and the approval note both contain markup characters.
            int sid = Save(As("rq_app"), reason: "A<B & C");
            Route(sid);
            // Stores the supervisor's note, which the applicant's detail shows together with the
            // decision and the approver's name.
            Decide(As("rq_sup"), sid, "1", "X<Y & Z");
            var s = As("rq_app");
            s.Get("/Purchase/m/ck_detail.aspx?sid=" + sid, false);
            // Stored text comes back HTML-encoded.
            Assert.Contains("id=\"reason\">A&lt;B &amp; C<", s.Html);
            Assert.Contains("【同意】 X&lt;Y &amp; Z<br>主管乙<br>", s.Html);   // the approval's own line breaks stay
        }

        [Fact]
        public void SaveWithoutLinesSavesNothing()
        {
            var s = As("rq_app");
            // The count over all requests is taken before posting, so any row the handler saved
            // would raise it.
            long before = Convert.ToInt64(Site.Scalar("select count(*) from purchase_session_lists"));
            // The post carries no proid or number, so the request has no lines.
            s.Post("/Purchase/m/ajax/purchase_new_post.aspx", new[] { F("appusername", "申请人甲"), F("reason", "办公用") });
            // The handler answers with status "0" instead of a sid.
            Assert.Contains("\"status\":\"0\"", s.Html);
            Assert.Equal(before, Convert.ToInt64(Site.Scalar("select count(*) from purchase_session_lists")));
        }

        [Fact]
        public void NextStepWithoutApproverIsRefused()
        {
            var s = As("rq_app");
            int sid = Save(s);
            // someone else cannot submit the applicant's request
            var sup = As("rq_sup");
            // Submitting rq_app's request as rq_sup is refused with its message.
            sup.PostBack("/Purchase/Purchase/purchase_nextstep.aspx?init=1&sid=" + sid, new Dictionary<string, string> { ["ddl_audit1"] = "0", ["ddl_audit2"] = "0", ["btn_submit"] = "提交" });
            Assert.Contains("只能提交自己的申请", sup.Html);
            s.Get("/Purchase/Purchase/purchase_nextstep.aspx?init=1&sid=" + sid, false);
            Assert.Equal("http://www.vendor-site.example/", s.Last.Headers.Location.ToString());
            // With no approver chosen at either level, the submit is refused; the request stays
            // unsubmitted with no one waiting.
            s.PostBack("/Purchase/Purchase/purchase_nextstep.aspx?init=1&sid=" + sid, new Dictionary<string, string> { ["ddl_audit1"] = "0", ["ddl_audit2"] = "0", ["btn_submit"] = "提交" });
            Assert.Contains("系统找不到下一步需要审批的人员", s.Html);
            var r = Row(sid);
            Assert.Equal(0, Int(r["issubmit"]));
            Assert.Equal(0, Int(r["waituid"]));
            // without a request the submit is disabled
            s.Post("/Purchase/Purchase/purchase_nextstep.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.Matches("name=\"[^\"]*btn_submit\"[^>]*disabled", s.Html);
        }

        [Fact]
        public void ChainMovesAlongWaituidWithMails()
        {
            int sid = Save(As("rq_app"));
            Route(sid);
            var sup = As("rq_sup");
            // Posting an empty __VIEWSTATE makes ASP.NET treat the request as a postback, which is
            // how these lists are fetched.
            sup.Post("/Purchase/Purchase/Purchase_AuditingList.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.Contains("auditing.aspx?id=" + sid + "'", sup.Html);
            // The snapshot is taken just before the decision, so MailTo sees only the mails that
            // decision causes.
            var mails = Seen();
            Decide(sup, sid, "1", "可以");
            var r = Row(sid);
            Assert.Equal(1, Int(r["audit1status"]));
            // After level one, waituid moves to the manager while auditstatus stays 0, since the
            // request is not finished.
            Assert.Equal(Mgr, Int(r["waituid"]));
            Assert.Equal(0, Int(r["auditstatus"]));
            Assert.True(MailTo(mails, "rq_mgr@example.com", "的采购单等待审批"));
            sup.Post("/Purchase/Purchase/Purchase_AuditingList.aspx", new[] { F("__VIEWSTATE", "") });
            // Once decided, the request leaves the supervisor's waiting list and appears in the
            // decided list.
            Assert.DoesNotContain("auditing.aspx?id=" + sid + "'", sup.Html);
            sup.Post("/Purchase/Purchase/Purchase_AuditingListed.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.Contains("ck_detail.aspx?sid=" + sid + "'", sup.Html);

            mails = Seen();
            Decide(As("rq_mgr"), sid, "1", "同意");
            Assert.Equal(Op, Int(Row(sid)["waituid"]));
            Assert.True(MailTo(mails, "rq_op@example.com", "的采购单等待审批"));
            // The operator is the last level: waituid returns to 0, and auditstatus and
            // audit3status become 1.
            Decide(As("rq_op"), sid, "1", "归档");
            r = Row(sid);
            Assert.Equal(0, Int(r["waituid"]));
            Assert.Equal(1, Int(r["auditstatus"]));
            Assert.Equal(1, Int(r["audit3status"]));
            // One sh_logs row per approval: three decisions, three rows with status 1.
            Assert.Equal(3L, Site.Scalar("select count(*) from sh_logs where shid=$id and myauditstatus=1", ("$id", sid)));
            // The stored note is prefixed with the decision in brackets, as the mobile detail
            // shows it.
            Assert.Contains("【同意】 可以", (string)r["audit1note"]);
        }

        [Fact]
        public void RefusalEndsTheChain()
        {
            int sid = Save(As("rq_app"));
            Route(sid);
            // someone who is none of its approvers cannot refuse it
            var app = As("rq_app");
            app.Get("/Purchase/Purchase/auditing.aspx?id=" + sid);
            app.Submit("/Purchase/Purchase/auditing.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_auditstatus"] = "-1", ["txt_note"] = "不要", ["btnSubmit"] = "提交" });
            // The applicant is not an approver, so the refusal is rejected and nothing changes:
            // auditstatus stays 0 and no line is marked deleted.
            Assert.Contains("您不是该申请的审批人", app.Html);
            Assert.Equal(0, Int(Row(sid)["auditstatus"]));
            Assert.Equal(0L, Site.Scalar("select max(isdel) from purchase_sessiondetails where sid=$id", ("$id", sid)));
            var mails = Seen();
            // A first-level refusal ends the chain: auditstatus becomes -1, nobody waits, every
            // line is marked deleted (min isdel is 1) and the applicant gets a mail.
            Decide(As("rq_sup"), sid, "-1", "不需要");
            var r = Row(sid);
            Assert.Equal(-1, Int(r["auditstatus"]));
            Assert.Equal(0, Int(r["waituid"]));
            Assert.Equal(1L, Site.Scalar("select min(isdel) from purchase_sessiondetails where sid=$id", ("$id", sid)));
            Assert.True(MailTo(mails, "rq_app@example.com", "审批已被拒绝"));
            var mgr = As("rq_mgr");
            mgr.Post("/Purchase/Purchase/Purchase_AuditingList.aspx", new[] { F("__VIEWSTATE", "") });
            // The manager never receives the request, since the chain stopped before level two.
            Assert.DoesNotContain("auditing.aspx?id=" + sid + "'", mgr.Html);
        }

        [Fact]
        public void LevelOneAndTwoListsAndPopups()
        {
            int sid = Save(As("rq_app"));
            Route(sid);
            var sup = As("rq_sup");
            // The level-one list and popup are separate from the multi-level popup and take their
            // decision from ddl_totalpoint.
            sup.Post("/Purchase/Purchase/audit1.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.Contains("audit1_audit.aspx?id=" + sid + "'", sup.Html);
            // only the assigned approver of each level decides it
            var mgr = As("rq_mgr");
            mgr.Get("/Purchase/Purchase/audit1_audit.aspx?id=" + sid);
            // The manager is the level-two approver, so their level-one decision is refused and
            // audit1status stays 0.
            mgr.Submit("/Purchase/Purchase/audit1_audit.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "1", ["txt_note"] = "越级", ["btnSubmit"] = "提交" });
            Assert.Contains("您不是该申请的审批人", mgr.Html);
            Assert.Equal(0, Int(Row(sid)["audit1status"]));
            var mails = Seen();
            sup.Get("/Purchase/Purchase/audit1_audit.aspx?id=" + sid);
            sup.Submit("/Purchase/Purchase/audit1_audit.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "1", ["txt_note"] = "一级同意", ["btnSubmit"] = "提交" });
            Assert.Equal(1, Int(Row(sid)["audit1status"]));
            // A level-one approval mails the level-two approver.
            Assert.True(MailTo(mails, "rq_mgr@example.com", "行政用品采购审批"));
            sup.Get("/Purchase/Purchase/audit2_audit.aspx?id=" + sid);
            // The supervisor likewise cannot decide level two.
            sup.Submit("/Purchase/Purchase/audit2_audit.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "1", ["txt_note"] = "越级", ["btnSubmit"] = "提交" });
            Assert.Contains("您不是该申请的审批人", sup.Html);
            Assert.Equal(0, Int(Row(sid)["audit2status"]));

            mgr.Post("/Purchase/Purchase/audit2.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.Contains("audit2_audit.aspx?id=" + sid + "'", mgr.Html);
            mails = Seen();
            mgr.Get("/Purchase/Purchase/audit2_audit.aspx?id=" + sid);
            // A level-two refusal stores -1 and the note as typed, mails the applicant and removes
            // the request from the manager's list.
            mgr.Submit("/Purchase/Purchase/audit2_audit.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "-1", ["txt_note"] = "预算不足", ["btnSubmit"] = "提交" });
            var r = Row(sid);
            Assert.Equal(-1, Int(r["audit2status"]));
            Assert.Equal("预算不足", r["audit2note"]);
            Assert.True(MailTo(mails, "rq_app@example.com", "审批拒绝通知"));
            mgr.Post("/Purchase/Purchase/audit2.aspx", new[] { F("__VIEWSTATE", "") });
            Assert.DoesNotContain("audit2_audit.aspx?id=" + sid + "'", mgr.Html);
        }

        [Fact]
        public void ApprovalWhoseNextApproverHasNoAddressIsSaved()
        {
            // The user with no address is created once and kept across runs; no email is set for
            // them.
            if (Site.Scalar("select uid from users_users where username='rq_noaddr'") == null)
                Site.Query("insert into users_users(username,password,displayname,department) values('rq_noaddr','p','无邮箱',$d)", ("$d", Dept));
            int sid = Save(As("rq_app"));
            Route(sid);
            // Level two is pointed at that user, so approving level one means mailing someone who
            // has no address.
            Site.Query("update purchase_session_lists set audit2uid=$u where id=$id", ("$u", Uid("rq_noaddr")), ("$id", sid));
            var sup = As("rq_sup");
            sup.Get("/Purchase/Purchase/audit1_audit.aspx?id=" + sid);
            sup.Submit("/Purchase/Purchase/audit1_audit.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "1", ["txt_note"] = "一级同意", ["btnSubmit"] = "提交" });
            // The level-one approval must still return 200 and be stored.
            Assert.Equal(HttpStatusCode.OK, sup.Last.StatusCode);
            Assert.Equal(1, Int(Row(sid)["audit1status"]));
        }

        [Fact]
        public void ApprovedRequestIsShippedAndReceived()
        {
            // Ticks make the user name unique, so the operator's search by name finds exactly this
            // request; the name also serves as the reason.
            string user = "领用人" + DateTime.Now.Ticks;
            var app = As("rq_app");
            int sid = Save(app, 2, user, user);
            Route(sid);
            // All three levels approve with an empty note.
            foreach (var u in new[] { "rq_sup", "rq_mgr", "rq_op" }) Decide(As(u), sid, "1", "");
            // Stock is read after approval and before shipment, and the checks below are relative
            // to it.
            int stock = Int(Site.Scalar("select currentInStore from purchase_categories where id=$id", ("$id", ProId)));
            // an operator finds it; the applicant's list waits for shipment
            var admin = new Site().Login();
            admin.PostBack("/Purchase/Purchase/search.aspx", new Dictionary<string, string> { ["txt_user"] = user, ["Button3"] = "查询" });
            // lbl_count shows a single hit for the unique name.
            Assert.Matches("lbl_count\">1<", admin.Html);
            // With cb_showonly ticked, the applicant's list shows this request as waiting for
            // shipment.
            app.PostBack("/Purchase/Purchase/ck_mylist.aspx", new Dictionary<string, string> { ["cb_showonly"] = "on", ["btnsearch"] = "查询" });
            Assert.Contains("ck_detail.aspx?sid=" + sid + "'", app.Html);
            Assert.Contains("等待发货", app.Html);

            admin.Get("/Purchase/Purchase/__.aspx?id=" + sid);
            // Submitting this page as the operator lowers stock by the 2 requested.
            admin.Submit("/Purchase/Purchase/__.aspx?id=" + sid, new Dictionary<string, string> { ["txt_note"] = "已发", ["btnSubmit"] = "提交" });
            Assert.Equal(stock - 2, Int(Site.Scalar("select currentInStore from purchase_categories where id=$id", ("$id", ProId))));
            // the picker shows the stock after shipment; the product's history shows the issue
            app.Get("/Purchase/Purchase/Pop_Products.aspx", false);
            // The stock after shipment sits in the fifth cell after the product name.
            Assert.Matches("<td>" + Pro + "</td>(<td>[^<]*</td>){4}<td>" + (stock - 2) + "</td>", app.Html);
            app.Post("/Purchase/Purchase/history.aspx?id=" + ProId, new[] { F("__VIEWSTATE", "") });
            Assert.Contains("<td>" + user + "</td>", app.Html);

            app.PostBack("/Purchase/Purchase/ck_mylist.aspx", new Dictionary<string, string> { ["btnsearch"] = "查询" });
            // After shipment the applicant's list links to the receipt page for this request.
            Assert.Contains("isok.aspx?id=" + sid + "'", app.Html);
            // only the applicant confirms or refuses the receipt
            var op = As("rq_op");
            op.Get("/Purchase/Purchase/isok.aspx?id=" + sid);
            op.Submit("/Purchase/Purchase/isok.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "-1", ["txt_note"] = "不收", ["btnSubmit"] = "提交" });
            // The operator's refusal is rejected with its message, and isgive stays at 1.
            Assert.Contains("只能确认自己的申请", op.Html);
            Assert.Equal(1, Int(Row(sid)["isgive"]));
            app.Get("/Purchase/Purchase/isok.aspx?id=" + sid);
            app.Submit("/Purchase/Purchase/isok.aspx?id=" + sid, new Dictionary<string, string> { ["ddl_totalpoint"] = "1", ["txt_note"] = "收到", ["btnSubmit"] = "提交" });
            Assert.Contains("_c_" + sid, app.Html);
            // The applicant's confirmation raises isgive from 1 to 2, returns a marker made of
            // "_c_" and the sid, and writes a log entry that carries the note.
            Assert.Equal(2, Int(Row(sid)["isgive"]));
            app.PostBack("/Purchase/Purchase/ck_mylist.aspx", new Dictionary<string, string> { ["btnsearch"] = "查询" });
            // The text is cut from the request's detail link to the next closing tr, so the
            // shipped label is checked in this row only.
            var row = app.Html.Substring(app.Html.IndexOf("ck_detail.aspx?sid=" + sid + "'"));
            Assert.Contains("已经发货", row.Substring(0, row.IndexOf("</tr>")));
            Assert.Equal("用户已经确认收货，备注：收到", Site.Scalar("select contents from purchase_log where appid=$id and types='确认收货'", ("$id", sid)));
        }

        [Fact]
        public void ApplicantCancelsFromListAndDetail()
        {
            var app = As("rq_app");
            string user = "取消人" + DateTime.Now.Ticks;
            // Three fresh requests: a is cancelled from the list, b from the detail page and c by
            // an operator. c gets the unique user name so the search finds it.
            int a = Save(app), b = Save(app), c = Save(app, 1, user);
            app.PostBack("/Purchase/Purchase/ck_mylist.aspx", new Dictionary<string, string> { ["btnsearch"] = "查询" });
            // The cancel button is found by row, since each row's button has its own generated
            // name.
            app.Submit("/Purchase/Purchase/ck_mylist.aspx", new Dictionary<string, string> { [ButtonOfRow(app, a, "btn_del")] = "取消" });
            // Each way of cancelling sets process to 2.
            Assert.Equal(2, Int(Row(a)["process"]));
            // the detail page: its first load reads the request, its cancel goes back to the list
            app.Get("/Purchase/Purchase/ck_detail.aspx?sid=" + b, false);
            Assert.Equal("http://www.vendor-site.example/", app.Last.Headers.Location.ToString());
            // The detail page's cancel redirects back to the applicant's list.
            app.PostBack("/Purchase/Purchase/ck_detail.aspx?sid=" + b, new Dictionary<string, string> { ["btn_del"] = "取消申请" });
            Assert.EndsWith("/Purchase/Purchase/ck_mylist.aspx", app.Last.Headers.Location.ToString());
            Assert.Equal(2, Int(Row(b)["process"]));
            // an operator cancels a submitted request from the search list
            Route(c);
            var admin = new Site().Login();
            admin.PostBack("/Purchase/Purchase/search.aspx", new Dictionary<string, string> { ["txt_user"] = user, ["Button3"] = "查询" });
            admin.Submit("/Purchase/Purchase/search.aspx", new Dictionary<string, string> { [ButtonOfRow(admin, c, "btn_del")] = "取消" });
            Assert.Equal(2, Int(Row(c)["process"]));
        }

        [Fact]
        public void EditPageLetsOnlyAnAdministratorDelete()
        {
            int sid = Save(As("rq_app"));
            var sup = As("rq_sup");
            sup.Get("/Purchase/Purchase/ck_edit.aspx?sid=" + sid, false);
            Assert.Equal("http://www.vendor-site.example/", sup.Last.Headers.Location.ToString());
            // The supervisor can post to the edit page, but the delete is refused and the request
            // row remains.
            sup.PostBack("/Purchase/Purchase/ck_edit.aspx?sid=" + sid, new Dictionary<string, string> { ["btn_del"] = "删除申请" });
            Assert.Contains("您只有编辑权限，如需删除，请联系系统管理员", sup.Html);
            Assert.Single(Site.Query("select id from purchase_session_lists where id=$id", ("$id", sid)));
        }

        [Fact]
        public void MobileHomeCountsWaitingRequests()
        {
            int sid = Save(As("rq_app"));
            Route(sid);
            var sup = As("rq_sup");
            sup.Get("/helpdesk/m/_default.aspx", false);
            Assert.Equal(HttpStatusCode.OK, sup.Last.StatusCode);
            // The expected badge count is read from the database, since other tests also leave
            // requests waiting for the supervisor.
            long n = Convert.ToInt64(Site.Scalar("select count(*) from purchase_session_lists where auditstatus=0 and process=1 and waituid=$u", ("$u", Sup)));
            // The badge next to the waiting-list link shows that count, and the supervisor's
            // display name appears on the page.
            Assert.Contains("Purchase_AuditingList.aspx\">待我审批</a><span class=mui-badge>(" + n + ")</span>", sup.Html);
            Assert.Contains("主管乙", sup.Html);
            var app = As("rq_app");
            app.Get("/helpdesk/m/_default.aspx", false);
            // The applicant waits on nothing, so the waiting link is absent while the new-request
            // link remains.
            Assert.DoesNotContain("待我审批", app.Html);
            Assert.Contains("ck_new.aspx", app.Html);
        }
    }
}
