/*
 * Saves a posted base64 image as a file under uploads/<year-month>/ in the application path and
 * writes back the file's virtual path. Input with no comma gets an empty response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace helpdesk.m.ajax
{
    public partial class save_fm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string base64 = Request["base64"] ?? "";

            if (base64.Contains(","))
            {
                //取后面部分
                base64 = base64.Split(',')[1];
                string imgUrl = processImg(base64);
                Response.Write(imgUrl);
            }
            else Response.Write("");
        }


        public string processImg(string imgdata)
        {
            string dir = AppHelper.GetAppPath() + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            string dirPath = HttpContext.Current.Server.MapPath(dir);
            // The month folder is created on its first upload.
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }


            string data = imgdata;
            //产生的字符串转为图片
            byte[] bytes = Convert.FromBase64String(data);
            // A new Guid per call gives each image its own name, and the extension is always .jpg
            // whatever the data holds.
            string picGuid = Guid.NewGuid().ToString() + ".jpg";
            string filename = dir + picGuid;

            using (System.IO.FileStream fileStream = new System.IO.FileStream(Server.MapPath(filename), System.IO.FileMode.OpenOrCreate))
            {
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Flush();
            }

            // The returned path is the virtual one built above, not the mapped disk path.
            return filename;

        }
    }
}
