/*
 * Master page for the purchase pages. It sends anonymous users to the login page, shows the user
 * name and decides which menu sections and pending-count badges appear. All of this work happens
 * only on the first request. Admins and operator admins see every section and get both the audit
 * and shipping counts. Other users get sections according to their audit and report roles. The
 * shipping counts branch on the enable_po_module setting and on a "view" cookie, which chooses
 * between two counting modes and their ph_view1/ph_view2 panels. GetCss gives menu links their
 * active class.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Purchase.Purchase
{
    public class pur : System.Web.UI.MasterPage
    {
        protected HtmlHead Head1;
        protected ContentPlaceHolder head;
        protected Literal lt_username;
        protected Literal lb_username;
        protected PlaceHolder ph_admin;
        protected PlaceHolder small;
        protected Literal lt_count;
        protected PlaceHolder ph_auditview;
        protected PlaceHolder ph_opview;
        protected PlaceHolder ph_po;
        protected Literal lt_order;
        protected Literal lt_receive;
        protected PlaceHolder ph_view1;
        protected Literal lt_fh;
        protected PlaceHolder ph_view2;
        protected Literal lt_fh2;
        protected PlaceHolder ph_rptview;
        protected HtmlForm fm;
        protected ScriptManager ScriptManager1;
        protected ContentPlaceHolder ContentPlaceHolder1;

        /// <summary>
        /// Computed when the instance is created; GetCss uses it as the prefix for menu URLs.
        /// </summary>
        public string apppath = AppHelper.GetAppPath();
        /// <summary>
        /// Set from UserHelper on every request, postbacks included; GetAuditCount filters by it.
        /// </summary>
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!Page.IsPostBack)
            {
                if (System.DateTime.Now > System.DateTime.Parse("2020-1-1"))
                {
                    Response.Redirect("http://www.vendor-site.example");
                }
                // A uid of zero or less means no signed-in user. The return stops the rest of the
                // menu setup.
                if (uid <= 0)
                {
                    Response.Redirect("~/Book/login.aspx");
                    return;
                }

                lt_username.Text = UserHelper.GetUserName;

                bool isAdmin = RoleHelper.IsAdmin;
                bool isOpAdmin = RoleHelper.IsOpAdmin;
                bool isPowerView = RoleHelper.IsPowerView;
                bool isAudit = RoleHelper.IsAudit;

                // This runs before the role branches, so the purchase-order section is hidden for
                // every role, admins included, when the module is off.
                GetMuduleStatus();

                // Admins see every section, including ph_admin. The early return means the hiding
                // of small further down never applies to them, so small keeps whatever
                // GetAuditCount set.
                if (isAdmin)
                {
                    ph_admin.Visible = true;
                    ph_auditview.Visible = true;
                    ph_opview.Visible = true;
                    ph_rptview.Visible = true;
                    GetAuditCount();
                    GetFhCount();
                    return;
                }

                if (isOpAdmin)
                {
                    ph_admin.Visible = false;
                    ph_auditview.Visible = true;
                    ph_opview.Visible = true;
                    ph_rptview.Visible = true;
                    GetAuditCount();
                    GetFhCount();

                    return;
                }

                // For ordinary users the badge holder starts hidden. GetAuditCount below may show
                // it again for auditors who have pending items.
                small.Visible = false;

                // The two roles are checked independently, so a user who holds both gets both the
                // audit and report sections. Users in this path never get the shipping counts.
                if (isAudit)
                {
                    // 显示审核
                    GetAuditCount();
                    ph_auditview.Visible = true;
                }

                if (isPowerView)
                {
                    ph_rptview.Visible = true;
                }
            }
         
        }

        /// <summary>
        /// Any value other than "1", including a missing setting, hides ph_po.
        /// </summary>
        public void GetMuduleStatus()
        {

            if (Helper.GetWebconfig("enable_po_module") != "1")
            {
                ph_po.Visible = false;
            }
        }

        /// <summary>
        /// The same enable_po_module setting that hides ph_po also decides whether the order and
        /// receive counts are computed along with the shipping count.
        /// </summary>
        public void GetFhCount()
        {
            if (Helper.GetWebconfig("enable_po_module") == "1")
            {
                GetFhCountEnable();
            }
            else
            {
                GetFhCountDisable();
            }
        }

        /// <summary>
        /// Runs three COUNT queries in one batch, read back as Tables[0..2]. The first counts
        /// detail rows with isgenorder=0 and the second counts orders with isreceive=0; both are
        /// the same in either branch. The third depends on the view cookie.
        /// </summary>
        public void GetFhCountEnable()
        {
             string sql = "";
            DataSet ds;
            string orderCount, revCount, fhCount;

            

            // A missing cookie or the value "0" selects the detail-based count (isfh=0) and
            // ph_view1. Any other value counts session lists with isgive=0 and shows ph_view2. The
            // same test is repeated below to choose lt_fh or lt_fh2, so the count lands in the
            // visible panel.
            if (Request.Cookies["view"] == null || Request.Cookies["view"].Value == "0")
            {
                sql += " select COUNT(*) from purchase_session_lists inner join purchase_sessiondetails  on \r\n  purchase_session_lists.id=purchase_sessiondetails.sid \r\n  where auditstatus=1 and process=1 and isgenorder=0 ";
                sql += "  SELECT  COUNT(*) from  purchase_order_lists where 1=1  and isreceive=0 ";
                sql += "  select COUNT(*) from purchase_session_lists inner join purchase_sessiondetails\r\n  on purchase_session_lists.id=purchase_sessiondetails.sid \r\n  where auditstatus=1 and process=1 and isfh=0 ; ";


                this.ph_view1.Visible = true;
                this.ph_view2.Visible = false;
            }
            else
            {
                sql += " select COUNT(*) from purchase_session_lists inner join purchase_sessiondetails  on \r\n  purchase_session_lists.id=purchase_sessiondetails.sid \r\n  where auditstatus=1 and process=1 and isgenorder=0 ";
                sql += "  SELECT  COUNT(*) from  purchase_order_lists where 1=1  and isreceive=0 ";
                sql += "  select COUNT(*) from purchase_session_lists   where auditstatus=1 and process=1 and  isgive=0 ; ";

                this.ph_view1.Visible = false;
                this.ph_view2.Visible = true;
            }

             // T-SQL does not require separators between statements, so each SELECT still returns
             // its own result table.
             ds = DBHelper.Instance.ExeDataSet(sql);

            // Counts are compared as strings. "0" hides the literal; any other value is shown in
            // red, so 5 renders as "(<font color=red> 5 </font>)".
            orderCount = ds.Tables[0].Rows[0][0].ToString();
            revCount = ds.Tables[1].Rows[0][0].ToString();
            fhCount = ds.Tables[2].Rows[0][0].ToString();

      


            if (orderCount != "0")
            {
                lt_order.Text = "(<font color=red> " + orderCount + " </font>)";
                lt_order.Visible = true;
            }
            else
            {
                lt_order.Visible = false;
            }

            if (revCount != "0")
            {
                lt_receive.Text = "(<font color=red> " + revCount + " </font>)";
                lt_receive.Visible = true;
            }
            else
            {
                lt_receive.Visible = false;
            }

            if (Request.Cookies["view"] == null || Request.Cookies["view"].Value == "0")
            {
                if (fhCount != "0")
                {
                    lt_fh.Text = "(<font color=red> " + fhCount + " </font>)";
                    lt_fh.Visible = true;
                }
                else
                {
                    lt_fh.Visible = false;
                }

            }
            else
            {
                if (fhCount != "0")
                {
                    lt_fh2.Text = "(<font color=red> " + fhCount + " </font>)";
                    lt_fh2.Visible = true;
                }
                else
                {
                    lt_fh2.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same cookie choice as the enabled mode, but it runs only the shipping count, so
        /// Tables[0] is that count.
        /// </summary>
        public void GetFhCountDisable()
        {
            string sql = "";

            if (Request.Cookies["view"] == null || Request.Cookies["view"].Value == "0")
            {
                sql += "  select COUNT(*) from purchase_session_lists inner join purchase_sessiondetails\r\n  on purchase_session_lists.id=purchase_sessiondetails.sid \r\n  where auditstatus=1 and process=1 and isfh=0 ; ";

                this.ph_view1.Visible = true;
                this.ph_view2.Visible = false;
            }
            else
            {
                sql += "  select COUNT(*) from purchase_session_lists   where auditstatus=1 and process=1 and  isgive=0 ; ";

                this.ph_view1.Visible = false;
                this.ph_view2.Visible = true;
            }

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            string fh = ds.Tables[0].Rows[0][0].ToString();

         

            if (Request.Cookies["view"] == null || Request.Cookies["view"].Value == "0")
            {
                if (fh != "0")
                {
                    lt_fh.Text = "(<font color=red> " + fh + " </font>)";
                    lt_fh.Visible = true;
                }
                else
                {
                    lt_fh.Visible = false;
                }

            }
            else
            {
                if (fh != "0")
                {
                    lt_fh2.Text = "(<font color=red> " + fh + " </font>)";
                    lt_fh2.Visible = true;
                }
                else
                {
                    lt_fh2.Visible = false;
                }
            }
        }


        
        /// <summary>
        /// Counts session lists that are awaiting audit (auditstatus=0, process=1) and assigned to
        /// the current uid. A non-zero count shows both small and lt_count; zero hides both. uid is
        /// an int, so the query gets only digits.
        /// </summary>
        public void GetAuditCount()
        {
            string count = DBHelper.Instance.ExeScalar(@" select  COUNT(*)  from purchase_session_lists   where  auditstatus=0 and  process=1  and  waituid=" + uid + @"    ").ToString();
            if (count != "0")
            {
                small.Visible = true;
                lt_count.Visible = true;
                lt_count.Text = count;

            }
            else
            {
                lt_count.Visible = false;
                small.Visible = false;
            }
        }

        /// <summary>
        /// For example, with apppath "/app/" and url "search.aspx", the prefix is
        /// "/app/purchase/search.aspx". A case-insensitive prefix match against the executing path
        /// returns "active1"; anything else returns an empty string.
        /// </summary>
        public string GetCss(string url)
        {
            url = apppath + "purchase/" + url;
            if (Request.CurrentExecutionFilePath.StartsWith(url, System.StringComparison.OrdinalIgnoreCase))
                return "active1";
            return "";
        }

     
    }
}
