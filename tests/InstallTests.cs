using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The installer page creates a database on the SQL Server stand-in from purchase.sql.</summary>
    public class InstallTests
    {
        const string Page = "/helpdesk/Install/Default.aspx";
        static readonly string Lock = Path.Combine(Site.Root, "src/helpdesk/Install/lock.txt");
        static readonly string Config = Path.Combine(Site.Root, "src/web.config");

        static Site Install(string svr, string db)
        {
            var s = new Site();
            s.Get(Page);
            s.Submit(Page, new Dictionary<string, string> { ["svr"] = svr, ["db"] = db, ["uid"] = "sa", ["pwd"] = "sa", ["Button1"] = "安装" });
            return s;
        }

        [Fact]
        public void InstallerCreatesDatabaseAndPointsTheSiteAtIt()
        {
            var config = File.ReadAllText(Config);
            var file = Path.Combine(Site.Root, ".run/sql/purchase_setup.db");
            try
            {
                File.Delete(Lock);
                var s = Install("tcp:127.0.0.1,14330", "purchase_setup");
                Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
                Assert.Equal("/helpdesk/", s.Last.Headers.Location.OriginalString);
                Assert.True(File.Exists(Lock));
                Assert.Contains("database=purchase_setup;", File.ReadAllText(Config));
                using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file + ";Pooling=False"))
                {
                    c.Open();
                    var cmd = c.CreateCommand();
                    cmd.CommandText = "select count(*) from users_usersinroles r join users_users u on u.uid=r.uid where u.username='admin' and r.rolename='administrators'";
                    Assert.Equal(1L, cmd.ExecuteScalar());
                }
                var w = new Site().Login();
                w.Get("/Purchase/WebForm1.aspx");
                Assert.Equal("1", w.Html.Trim().Substring(0, 1));

                s = Install("tcp:127.0.0.1,14330", "purchase_setup");
                Assert.Contains("请先删除install下的lock.txt文件", s.Html);
            }
            finally
            {
                File.WriteAllText(Config, config);
                File.WriteAllText(Lock, "1");
            }
        }

        [Fact]
        public void InstallerRefusesEmptyFields()
        {
            var s = Install("", "purchase_x");
            Assert.Contains("参数无法为空", s.Html);
            Assert.False(File.Exists(Path.Combine(Site.Root, ".run/sql/purchase_x.db")));
        }
    }
}
