/*
 * Drives the web application through a Site client to check the entry redirects, the sign-in page
 * and its return address, the directory sign-in switch in web.config, and the profile and
 * forgotten-password pages. Each test builds its own Site. That Site carries the last response,
 * its HTML and the cookies from one Get or Submit to the next, so a Submit comes after a Get of
 * the same page that supplies the form. Tests that need a particular account first delete any row
 * of that name and then insert it through Site.Query, so reruns start from the same table state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The frame (entry pages, sign-in, expiry check) and the own-account jobs.</summary>
    public class SignInTests
    {
        [Fact]
        public void EntryPageLeadsIntoThePurchaseModule()
        {
            var s = new Site().Login();
            // follow: false keeps the redirect itself as Last, so its status and Location can be
            // checked instead of the page it leads to.
            s.Get("/Purchase/Default.aspx", follow: false);
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            Assert.Equal("/Purchase/Purchase", s.Last.Headers.Location.OriginalString);
        }

        [Fact]
        public void DirectSignInAndTheRootLeadIntoThePurchaseModule()
        {
            var s = new Site().Login();
            // Login leaves its own redirect as Last, and that redirect points at the site-level
            // entry page. The loop then checks that both this page and the bare root forward once
            // more into the module's entry page.
            Assert.Equal("/Default.aspx", s.Last.Headers.Location.OriginalString);
            foreach (var path in new[] { "/Default.aspx", "/" })
            {
                s.Get(path, follow: false);
                Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
                Assert.Equal("/Purchase/Default.aspx", s.Last.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void DenyPageRendersForAnyone()
        {
            // No Login here, so the page must render for a visitor without any auth cookie.
            var s = new Site();
            s.Get("/Purchase/deny.aspx");
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("没有权限", s.Html);
        }

        [Fact]
        public void SignedOutUserIsSentToSignInAndBackAfterIt()
        {
            var s = new Site();
            s.Get("/Book/MyProfile.aspx", follow: false);
            Assert.StartsWith("/Book/login.aspx?ReturnUrl=", s.Last.Headers.Location.OriginalString);
            // The Location already carries ReturnUrl, so loading and posting to it exercises the
            // round trip back to the profile page after sign-in.
            var back = s.Last.Headers.Location.OriginalString;
            s.Get(back);
            s.Submit(back, new Dictionary<string, string> { ["txt_username"] = Site.Admin, ["txt_pwd"] = Site.AdminPassword, ["Button1"] = "登录" });
            Assert.Equal("/Book/MyProfile.aspx", s.Last.Headers.Location.OriginalString);
        }

        [Fact]
        public void WrongPasswordOrEmptyFieldsAreRefused()
        {
            // Each Submit is preceded by a Get of the same form, which supplies the page state
            // that the post is built on.
            var s = new Site();
            s.Get("/Book/login.aspx");
            s.Submit("/Book/login.aspx", new Dictionary<string, string> { ["txt_username"] = Site.Admin, ["txt_pwd"] = "wrong", ["Button1"] = "登录" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("用户名或者密码错误", s.Html);

            s.Get("/Book/login.aspx");
            // Empty fields must give a different message from a wrong password, and the form is
            // reloaded so this post starts from a clean page.
            s.Submit("/Book/login.aspx", new Dictionary<string, string> { ["txt_username"] = "", ["txt_pwd"] = "", ["Button1"] = "登录" });
            Assert.Equal(HttpStatusCode.OK, s.Last.StatusCode);
            Assert.Contains("请输入用户名", s.Html);
            // Neither failed attempt may leave a non-empty forms-auth cookie for the site.
            Assert.Null(s.Cookies.GetCookies(new Uri(Site.Base)).FirstOrDefault(c => c.Name == ".ASPXAUTH" && c.Value != ""));
        }

        [Fact]
        public void DirectorySignInWhenAdIsOn()
        {
            var config = System.IO.Path.Combine(Site.Root, "src/web.config");
            // The raw bytes are kept so the finally block can restore the file exactly, whatever
            // its encoding or line endings.
            var original = System.IO.File.ReadAllBytes(config);
            try
            {
                System.IO.File.WriteAllText(config, System.Text.Encoding.UTF8.GetString(original).Replace("key=\"isusead\" value=\"0\"", "key=\"isusead\" value=\"1\""));
                // AfterConfigWrite is given a check that must pass once the site runs on the
                // changed file. The next line then expects that first directory sign-in to have
                // created exactly one local users row.
                Site.AfterConfigWrite(config, s => s.Login("zhangsan", "Pass1234") != null);   // a directory account signs in
                Assert.Single(Site.Query("select uid from users_users where username='zhangsan'"));

                var s = new Site();
                s.Get("/Book/login.aspx");
                s.Submit("/Book/login.aspx", new Dictionary<string, string> { ["txt_username"] = "zhangsan", ["txt_pwd"] = "wrong", ["Button1"] = "登录" });
                Assert.Contains("登录失败", s.Html);
            }
            finally
            {
                // Restoring in finally keeps a failed assertion from leaving directory sign-in on
                // for every later test, and the check waits until the default accounts work again.
                System.IO.File.WriteAllBytes(config, original);
                Site.AfterConfigWrite(config, s => s.Login() != null);   // the program's own accounts sign in again
            }
        }

        [Fact]
        public void PurchasePageSendsSignedInUserToVendorSiteAfterDate()
        {
            var s = new Site().Login();
            s.Get("/Purchase/Purchase/", follow: true);
            Assert.Equal(HttpStatusCode.Found, s.Last.StatusCode);
            Assert.Equal("http://www.vendor-site.example/", s.Last.Headers.Location.AbsoluteUri);
        }

        [Fact]
        public void ProfileIsShownAndSavedWithPasswordKeptWhenEmpty()
        {
            // The delete runs first so a leftover row from an earlier run cannot turn the insert
            // into a duplicate account.
            Site.Query("delete from users_users where username='prof1'");
            Site.Query("insert into users_users (username,password,displayname,email,department,isstaff) values ('prof1','p1','张三','prof1@example.com','财务部',1)");
            var s = new Site().Login("prof1", "p1");
            s.Get("/Book/MyProfile.aspx");
            Assert.Contains("prof1@example.com", s.Html);
            Assert.Contains("财务部", s.Html);
            // An empty password field must leave the stored password as it was, while tel and
            // display name change. The row read back below confirms all three.
            s.Submit("/Book/MyProfile.aspx", new Dictionary<string, string> { ["password"] = "", ["tel"] = "021-5555", ["txt_displayname"] = "张三丰", ["submit"] = "保存" });
            Assert.Contains("操作成功", s.Html);
            var row = Site.Query("select * from users_users where username='prof1'").Single();
            Assert.Equal("021-5555", row["tel"]);
            Assert.Equal("张三丰", row["displayname"]);
            Assert.Equal("p1", row["password"]);
            s.Get("/Book/MyProfile.aspx");
            Assert.Contains("021-5555", s.Html);
        }

        [Fact]
        public void ForgottenPasswordIsMailedToKnownAddressOnly()
        {
            Site.Query("delete from users_users where username='mailme'");
            Site.Query("insert into users_users (username,password,displayname,email) values ('mailme','secret9','M','mailme@example.com')");
            // The mails are taken before the request so that Except leaves only the message this
            // request sends. Single then fails if none or several arrive.
            var before = Site.Mails();
            var s = new Site();
            s.Get("/Purchase/getpassword.aspx");
            s.Submit("/Purchase/getpassword.aspx", new Dictionary<string, string> { ["myemail"] = "mailme@example.com", ["btn_getpassword"] = "发送" });
            Assert.Contains("系统已经把账户发送到您的邮件里", s.Html);
            var mail = Site.Mails().Except(before).Single();
            Assert.Contains("mailme@example.com", mail);
            Assert.Contains("secret9", mail);

            // An address with no matching account must get the refusal text and no password.
            s.Get("/Purchase/getpassword.aspx");
            s.Submit("/Purchase/getpassword.aspx", new Dictionary<string, string> { ["myemail"] = "nobody@example.com", ["btn_getpassword"] = "发送" });
            Assert.Contains("该邮件对应的账户不存在", s.Html);
        }
    }
}
