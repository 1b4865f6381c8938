/*
 * Resolves the application's virtual root and saves uploaded files beneath it, in one folder per
 * month and under GUID file names.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

public class AppHelper
{
    /// <summary>
    /// 应用程序虚拟路径，以 / 结尾 (web.config 的 apppath)
    /// </summary>
    public static string GetAppPath()
    {
        // An apppath setting in web.config overrides the runtime virtual path. In either case a
        // trailing slash is added, so "/app" becomes "/app/" and "/" is kept as it is.
        string path = Helper.GetWebconfig("apppath");
        if (path == "")
        {
            path = HttpRuntime.AppDomainAppVirtualPath;
        }
        return path.EndsWith("/") ? path : path + "/";
    }

    /// <summary>
    /// 保存上传文件到 uploads/yyyy-MM/，返回其路径
    /// </summary>
    public static string SaveFile(FileUpload f)
    {
        string dir = GetAppPath() + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
        // CreateDirectory does nothing when the month folder already exists.
        Directory.CreateDirectory(HttpContext.Current.Server.MapPath(dir));
        // The GUID replaces the client's file name and only its extension is kept, so two uploads
        // with the same name do not overwrite each other. Callers store the returned virtual path.
        string path = dir + Guid.NewGuid().ToString() + Path.GetExtension(f.FileName);
        f.SaveAs(HttpContext.Current.Server.MapPath(path));
        return path;
    }
}
