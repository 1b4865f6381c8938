/*
 * An HTTP handler that saves the first file posted in the request under ~/temp/, creating the
 * folder if needed, with a new GUID name ending in .jpg. It then writes a JSON-RPC style reply
 * whose id field carries that generated file name.
 */
using System;
using System.IO;
using System.Web;

namespace purchase.purchase
{
    /// <summary>
    /// _uploadfile 的摘要说明
    /// </summary>
    public class _uploadfile : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {

            context.Response.ContentType = "text/plain";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;

            SaveFile("~/temp/");


        }
        private void SaveFile(string vPath = "~/temp/")
        {

            string newName = System.Guid.NewGuid().ToString() + ".jpg";

            string serverDir = HttpContext.Current.Server.MapPath(vPath);
            if (!Directory.Exists(serverDir)) Directory.CreateDirectory(serverDir);
            var files = HttpContext.Current.Request.Files;
            var serverFile = serverDir + newName;

            // Only the first posted file is saved, and it always gets the .jpg name whatever its
            // actual type.
            files[0].SaveAs(serverFile);

            string json = "{\"jsonrpc\" : \"2.0\", \"result\" : null, \"id\" : \"" + newName + "\"}";
            HttpContext.Current.Response.Write(json);
            return;
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
