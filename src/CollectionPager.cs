/*
 * Pages an enumerable source for a Repeater and renders numbered page links. The page number comes
 * from the query string. DataBind clamps it to the available pages and hands the PagedDataSource
 * to the repeater, and Render writes links from that same PagedDataSource, so DataBind must run
 * before the control renders.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SiteUtils
{
    /// <summary>
    /// 分页控件：把 DataSource 的当前页绑定到 BindToControl，页码取自查询串 page
    /// </summary>
    public class CollectionPager : WebControl
    {
        private PagedDataSource pds = new PagedDataSource();

        public IEnumerable DataSource { get; set; }
        public Repeater BindToControl { get; set; }
        public int PageSize { get; set; } = 20;
        public string QueryStringKey { get; set; } = "page";

        public int CurrentPage
        {
            get
            {
                int page;
                // A missing or non-numeric value leaves page at 0, and Math.Max turns that, or any
                // negative value, into 1.
                int.TryParse(Page.Request.QueryString[QueryStringKey], out page);
                return Math.Max(page, 1);
            }
        }

        public override void DataBind()
        {
            pds.DataSource = DataSource;
            pds.AllowPaging = true;
            pds.PageSize = PageSize;
            // PageCount is computed from the source and PageSize set just above, so this line must
            // come after them. For example, page=7 with 3 pages gives index 2, and an empty source
            // has 0 pages, clamped to 1, giving index 0.
            pds.CurrentPageIndex = Math.Min(CurrentPage, Math.Max(pds.PageCount, 1)) - 1;
            BindToControl.DataSource = pds;
            BindToControl.DataBind();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Nothing is written when there is only one page. The base Render is not called, so no
            // wrapping tag is emitted.
            for (int i = 1; pds.PageCount > 1 && i <= pds.PageCount; i++)
            {
                if (i == pds.CurrentPageIndex + 1)
                {
                    writer.Write("<b>" + i + "</b> ");
                }
                else
                {
                    // Each link copies the current query string and replaces only the page key, so
                    // other query parameters are kept.
                    var query = HttpUtility.ParseQueryString(Page.Request.Url.Query);
                    query[QueryStringKey] = i.ToString();
                    writer.Write("<a href=\"?" + HttpUtility.HtmlAttributeEncode(query.ToString()) + "\">" + i + "</a> ");
                }
            }
        }
    }
}
