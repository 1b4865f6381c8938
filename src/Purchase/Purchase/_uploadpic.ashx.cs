/*
 * Saves the first uploaded file of a request under a year-month uploads folder with a new GUID
 * name, then writes a JSON-style reply holding the client's file name and the stored relative
 * path. ProcessRequest sets a UTF-8 plain-text response and SaveFile does the rest through
 * HttpContext.Current. If the extension is not in the list read from an XML config, nothing is
 * saved and the body stays empty.
 */
using System;
using System.Linq;
using System.Web;
using System.IO;

namespace purchase.purchase
{
    public class _uploadpic : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            //save file
            SaveFile();
        }

        private void SaveFile()
        {
            // A new folder is used each month and is created on first use.
            string upDir = "../uploads/" + System.DateTime.Now.ToString("yyyy-MM") + "/";
            string destDir = HttpContext.Current.Server.MapPath(upDir);

            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            HttpFileCollection fileCollection = HttpContext.Current.Request.Files;

            // Only the first posted file is read; any others are ignored.
            string fileName = System.IO.Path.GetFileName(fileCollection[0].FileName);
            string fileExt = System.IO.Path.GetExtension(fileCollection[0].FileName);
            string allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToLower();

            if (!IsListedExtension(allow_ext, fileExt.ToLower()))
            {
                return;
            }
            // The GUID name keeps the client's name out of the stored path, and the original
            // extension is kept.
            string filename_server = System.Guid.NewGuid().ToString() + fileExt;

            string filePath = destDir + filename_server;
            fileCollection[0].SaveAs(filePath);

            string json = "{\"jsonrpc\" : \"2.0\", \"result\" :\"" + HttpContext.Current.Server.HtmlEncode(fileName) + "\", \"id\" : \"" + HttpContext.Current.Server.HtmlEncode(upDir + filename_server) + "\"}";

            HttpContext.Current.Response.Write(json);
        }

        private static bool IsListedExtension(string allowList, string ext)
        {
            // Rejects an empty list, and any extension without a leading dot and at least one more
            // character.
            if (string.IsNullOrEmpty(allowList) || ext == null || ext.Length < 2 || ext[0] != '.')
            {
                return false;
            }
            int index = allowList.IndexOf(ext, StringComparison.Ordinal);
            while (index >= 0)
            {
                int end = index + ext.Length;
                // A hit counts only if the list ends or a non-alphanumeric follows it. For
                // example, list ".jpg,.png" with ".jp" matches at 0, but 'g' follows, so it
                // returns false.
                if (end == allowList.Length || !char.IsLetterOrDigit(allowList[end]))
                {
                    return true;
                }
                index = allowList.IndexOf(ext, index + 1, StringComparison.Ordinal);
            }
            return false;
        }

        /// <summary>
        /// False, so a new handler instance serves each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
