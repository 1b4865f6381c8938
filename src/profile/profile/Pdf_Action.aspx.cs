/*
 * Produces a PDF of an order and sends it as a download. It runs the external converter named by
 * the pdf_exe setting on the URL of the order detail page and writes the output to a new file
 * under temp. The request blocks until the converter exits, then reads the file whole.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Diagnostics;
using System.IO;

namespace profile.profile
{
    public partial class Pdf_Action : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string pageUrl = "";
            // With no t value, the URL points at the order's view page and the oid is escaped so
            // it stays a single query value. When t is present, pageUrl stays empty and the
            // converter receives only the output path.
            if (Request.QueryString["t"] == null) { pageUrl = GetFullUrl("Purchase/Purchase/OrderDetail.aspx?g=p&t=view&oid=" + Uri.EscapeDataString(Request.QueryString["oid"] ?? "")); }
            string guid = Guid.NewGuid().ToString();
            string file = "../temp/" + guid + ".pdf";
            string exe = Helper.GetWebconfig("pdf_exe");
            Process process = Process.Start(exe, pageUrl + " \"" + Server.MapPath(file) + "\"");

            process.WaitForExit();
            FileStream fileStream = new FileStream(Server.MapPath(file), FileMode.Open);
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();

            Response.Clear();
            // A new guid names both the temp file and the download, so concurrent requests never
            // share a file.
            Response.AddHeader("content-disposition", "attachment; filename=" + guid + ".pdf");
            Response.ContentType = "application/octet-stream";
            Response.BinaryWrite(bytes);
        }

        public static string GetFullUrl(string url)
        {
            if (HttpContext.Current.Request.Url.Port == 80)
            {
                return "http://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
            }
            return "http://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;
        }
    }
}
