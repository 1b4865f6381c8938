/*
 * Drives the installer page end to end. Install posts the form with a server and database name and
 * retries when the web.config rewrite restarts the site mid-answer. The tests then check the
 * redirect, the lock file, the recreated rows and the rewritten config. The lock file is state
 * that all tests share: each test deletes it before installing, a successful install leaves it
 * behind, and a later install is refused while it exists. A test that fails before installing must
 * therefore put it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The installer page creates the database on the SQL Server stand-in from purchase.sql.</summary>
    public class InstallTests
    {
        const string Page = "/helpdesk/Install/Default.aspx";
        /// <summary>
        /// While this file exists the installer refuses to run, as the second Install in the first
        /// test checks, so every test that installs deletes it first.
        /// </summary>
        static readonly string Lock = Path.Combine(Site.Root, "src/helpdesk/Install/lock.txt");

        /// <summary>
        /// Tries at most three times (i = 0, 1, 2). On the first two tries, a 5xx answer or a 200
        /// page missing its closing html tag becomes a TaskCanceledException, so the catch below
        /// retries. The third try returns whatever came back, and its exceptions propagate because
        /// the filter needs i &lt; 2.
        /// </summary>
        static Site Install(string svr, string db = "purchase")
        {
            for (int i = 0; ; i++)
                try
                {
                    var s = new Site();
                    // Each try uses a fresh session and fetches the form before submitting it, so
                    // a retry never posts a page left over from a cut-off attempt.
                    s.Get(Page);
                    s.Submit(Page, new Dictionary<string, string> { ["svr"] = svr, ["db"] = db, ["uid"] = "sa", ["pwd"] = "sa", ["Button1"] = "安装" });
                    if (i < 2 && ((int)s.Last.StatusCode >= 500 || s.Last.StatusCode == HttpStatusCode.OK && !s.Html.Contains("</html>")))
                        throw new TaskCanceledException("the answer was cut off");
                    return s;
                }
                catch (Exception e) when (i < 2 && (e is HttpRequestException || e is TaskCanceledException))
                {   // the page rewrites web.config, and the restart may cut its answer off (no answer, a cut-off page or a server error): install again
                    Site.WaitReady();
                    // The interrupted attempt may already have written the lock, and the retry
                    // would then be refused.
                    File.Delete(Lock);
                }
        }

        [Fact]
        public void InstallerRecreatesDatabaseAndSiteAnswersFromIt()
        {
            // A marker row in the existing database. The zero count checked afterwards shows the
            // installer recreated the tables instead of keeping them.
            Site.Query("insert into purchase_param (types, paramname) values ('before', '1')");
            File.Delete(Lock);
            var s = Install("tcp:127.0.0.1,14330");
            // A successful install also rewrites web.config, so the test waits for the restart
            // before it queries and signs in.
            Site.WaitReady();
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            Assert.Equal("/helpdesk/", s.Last.Headers.Location.OriginalString);
            Assert.True(File.Exists(Lock));
            Assert.Equal(0L, Site.Scalar("select count(*) from purchase_param where types='before'"));
            Assert.Equal("admin manager;admin operator;administrators;general manager;manager;supervisor",   // the approver lists' roles
                string.Join(";", Site.Query("select rolename from users_usersinroles r join users_users u on u.uid=r.uid where u.username='admin' order by rolename").Select(r => r["rolename"])));
            Assert.Equal(1L, Site.Scalar("select count(*) from users_usersinroles r join users_users u on u.uid=r.uid where u.username='admin' and r.rolename='administrators'"));
            Assert.Contains("database=purchase;", File.ReadAllText(Path.Combine(Site.Root, "src/web.config")));
            // A new session signs in against the recreated database, showing the site now answers
            // from it.
            var w = new Site().Login();
            w.Get("/Purchase/WebForm1.aspx");
            Assert.StartsWith("1", w.Html.Trim());

            // The lock now exists, so a second install must answer with the page's refusal text
            // instead of running again.
            s = Install("tcp:127.0.0.1,14330");
            Assert.Contains("请先删除install下的lock.txt文件", s.Html);
        }

        [Fact]
        public void InstallerStopsWhenTheDatabaseCannotBeMade()
        {
            var cfg = Path.Combine(Site.Root, "src/web.config");
            // The config bytes are kept to prove the failed install leaves web.config untouched,
            // and to restore them if it did not.
            var original = File.ReadAllBytes(cfg);
            // Remembered so the finally block recreates the lock only when it was there before the
            // test.
            var locked = File.Exists(Lock);
            File.Delete(Lock);
            try
            {
                var s = Install("tcp:127.0.0.1,14330", "purchase/new"); // no database of that name can be created
                Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
                Assert.Contains("An error occured", s.Html);
                Assert.False(File.Exists(Lock));
                Assert.Equal(original, File.ReadAllBytes(cfg));
            }
            finally
            {
                // Restores the config only when it changed, and hands Site.AfterConfigWrite a
                // callback that signs in, so a rewrite here is followed by the site answering
                // logins again.
                if (!File.ReadAllBytes(cfg).SequenceEqual(original))
                {
                    File.WriteAllBytes(cfg, original);
                    Site.AfterConfigWrite(cfg, s => { s.Login(); return true; });
                }
                if (locked) File.WriteAllText(Lock, "1");
            }
        }

        [Fact]
        public void InstallerRefusesEmptyFields()
        {
            // An empty server name with the default database; the page must answer with its
            // validation text.
            var s = Install("");
            Assert.Contains("参数无法为空", s.Html);
        }
    }
}
