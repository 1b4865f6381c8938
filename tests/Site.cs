// Drives the running suite over HTTP the way a browser does (cookies, postbacks), and reads
// what the stand-ins kept: the SQLite file of the SQL Server stand-in and the mail folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Suite.Tests
{
    public class Site
    {
        public const string Base = "http://127.0.0.1:8080";
        public const string Admin = "admin", AdminPassword = "admin";
        public static readonly string Root = FindRoot();
        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly HttpClient Http;
        public HttpResponseMessage Last;
        public string Html = "";

        public Site()
        {
            Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = Cookies, UseCookies = true })
            { BaseAddress = new Uri(Base), Timeout = TimeSpan.FromSeconds(120) };
        }

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (d != null && !File.Exists(Path.Combine(d.FullName, "start.sh"))) d = d.Parent;
            return d?.FullName ?? throw new InvalidOperationException("repo root not found");
        }

        HttpResponseMessage Keep(HttpResponseMessage r)
        {
            Last = r;
            Html = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            return r;
        }

        /// <summary>GET; follows redirects inside the site when follow is true.</summary>
        public HttpResponseMessage Get(string path, bool follow = true)
        {
            var r = Keep(Http.GetAsync(path).GetAwaiter().GetResult());
            return follow ? Follow(r) : r;
        }

        HttpResponseMessage Follow(HttpResponseMessage r)
        {
            for (int i = 0; i < 5 && (int)r.StatusCode >= 300 && (int)r.StatusCode < 400; i++)
            {
                var to = new Uri(r.RequestMessage.RequestUri, r.Headers.Location);
                if (to.Authority != new Uri(Base).Authority) break;
                r = Keep(Http.GetAsync(to).GetAwaiter().GetResult());
            }
            return r;
        }

        /// <summary>POSTs form fields as they are named (full names).</summary>
        public HttpResponseMessage Post(string path, IEnumerable<KeyValuePair<string, string>> fields, bool follow = false)
        {
            var r = Keep(Http.PostAsync(path, new FormUrlEncodedContent(fields)).GetAwaiter().GetResult());
            return follow ? Follow(r) : r;
        }

        /// <summary>The hidden state fields of the last page.</summary>
        public Dictionary<string, string> Hidden()
        {
            var d = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                var name = Attr(m.Value, "name");
                if (name != null && name.StartsWith("__")) d[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            return d;
        }

        static string Attr(string tag, string a)
        {
            var m = Regex.Match(tag, "\\s" + a + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>Full form name of a control on the last page, from its ID (the part after the last $).</summary>
        public string Name(string id)
        {
            foreach (Match m in Regex.Matches(Html, "name=\"([^\"]*)\""))
            {
                var n = WebUtility.HtmlDecode(m.Groups[1].Value);
                if (n == id || n.EndsWith("$" + id)) return n;
            }
            return id;
        }

        /// <summary>Opens a page as a postback render (a content page's first GET is sent away by the
        /// master's date check), then posts the given fields by control ID with the page's state.</summary>
        public HttpResponseMessage PostBack(string path, IDictionary<string, string> fields, bool viaPost = true, bool follow = false)
        {
            if (viaPost) Post(path, new[] { new KeyValuePair<string, string>("__VIEWSTATE", "") });
            else Get(path);
            return Submit(path, fields, follow);
        }

        /// <summary>Posts the fields by control ID with the state of the last page.</summary>
        public HttpResponseMessage Submit(string path, IDictionary<string, string> fields, bool follow = false)
        {
            var all = Hidden().ToList();
            foreach (var f in fields) { all.RemoveAll(k => k.Key == Name(f.Key)); all.Add(new KeyValuePair<string, string>(Name(f.Key), f.Value)); }
            return Post(path, all, follow);
        }

        /// <summary>Waits until the application answers again (Mono restarts it when web.config changes).</summary>
        public static void WaitReady()
        {
            System.Threading.Thread.Sleep(3000);
            using var h = new HttpClient { BaseAddress = new Uri(Base), Timeout = TimeSpan.FromSeconds(10) };
            for (var until = DateTime.Now.AddSeconds(150); DateTime.Now < until; System.Threading.Thread.Sleep(1000))
                try { if (h.GetAsync("/Purchase/deny.aspx").GetAwaiter().GetResult().StatusCode == HttpStatusCode.OK) return; }
                catch (Exception) { }
        }

        /// <summary>After a web.config write the application restarts a little later: tries on a new Site until
        /// it answers as wanted. Mono now and then misses a change made soon after a restart, so the file is
        /// written again (same bytes) every 10 s; a request caught by the restart may hang, so each try gives up after 10 s.</summary>
        public static Site AfterConfigWrite(string file, Func<Site, bool> wanted)
        {
            for (int i = 0; ; i++)
            {
                if (i % 10 == 9) File.WriteAllBytes(file, File.ReadAllBytes(file));
                try
                {
                    var s = new Site();
                    s.Http.Timeout = TimeSpan.FromSeconds(10);
                    if (wanted(s)) return s;
                }
                catch (Exception) when (i < 60) { }
                if (i >= 60) throw new Exception("the application did not answer as wanted after " + file + " changed");
                System.Threading.Thread.Sleep(1000);
            }
        }

        public Site Login(string user = Admin, string password = AdminPassword)
        {
            Get("/Book/login.aspx");
            Submit("/Book/login.aspx", new Dictionary<string, string> { ["txt_username"] = user, ["txt_pwd"] = password, ["Button1"] = "登录" });
            Assert.Equal(HttpStatusCode.Found, Last.StatusCode);
            return this;
        }

        /// <summary>Rows of a query on the stand-in's SQLite file of the database.</summary>
        public static List<Dictionary<string, object>> Query(string sql, params (string, object)[] ps)
        {
            using var c = new SqliteConnection("Data Source=" + Path.Combine(Root, ".run", "sql", "purchase.db") + ";Pooling=False");
            c.Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (n, v) in ps) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            using var r = cmd.ExecuteReader();
            var rows = new List<Dictionary<string, object>>();
            while (r.Read())
            {
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                rows.Add(row);
            }
            return rows;
        }

        public static object Scalar(string sql, params (string, object)[] ps) => Query(sql, ps).FirstOrDefault()?.Values.FirstOrDefault();

        /// <summary>Mails the SMTP stand-in received, newest last.</summary>
        public static List<string> Mails()
        {
            var dir = Path.Combine(Root, ".run", "mail");
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).Select(f => Decoded(File.ReadAllText(f))).ToList() : new List<string>();
        }

        /// <summary>The raw message followed by its base64 parts and encoded words decoded.</summary>
        static string Decoded(string raw)
        {
            var text = raw;
            foreach (Match m in Regex.Matches(raw, @"=\?utf-8\?B\?([^?]*)\?=", RegexOptions.IgnoreCase))
                text += "\n" + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value));
            foreach (Match m in Regex.Matches(raw, @"base64\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)", RegexOptions.IgnoreCase))
                try { text += "\n" + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(m.Groups[1].Value, "\\s", ""))); } catch (FormatException) { }
            return text;
        }
    }
}
