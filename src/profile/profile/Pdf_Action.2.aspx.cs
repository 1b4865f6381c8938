using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Diagnostics;
using System.IO;

namespace profile.profile
{
	/// <summary>
	/// 导出PDF
	/// </summary>
	public partial class Pdf_Action : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			string url = "";
			if (Request.QueryString["t"] == null)
			{
			 url = GetFullUrl("purchase/orderdetail.aspx?g=p&t=view&oid=" + HttpUtility.UrlEncode(Request.QueryString["oid"]));
			}


				string fileName = System.Guid.NewGuid().ToString(); 
			
			string mpToFullFileName = "../temp/" + fileName + ".pdf";

		


			var exe_path = Helper.GetWebconfig("pdf_exe");
				//执行wkhtmltopdf 的exe转化为PDF
				System.Diagnostics.Process p = Process.Start("" + "\""+exe_path+"\"" + "", url+" \"" + Server.MapPath(mpToFullFileName) + "\"");

				p.WaitForExit();

				//页面下载 

				FileStream fs = new FileStream(Server.MapPath(mpToFullFileName), FileMode.Open);
				byte[] bytes = new byte[(int)fs.Length];
				fs.Read(bytes, 0, bytes.Length);
				fs.Close();

				Response.Clear();
				Response.AddHeader("content-disposition", "attachment; filename=" + fileName + ".pdf");
				Response.ContentType = "application/octet-stream";
				Response.BinaryWrite(bytes);


		}


		/// <summary>
		/// 获取末尾不带”/”的绝对路径
		/// </summary>
		/// <returns></returns>
		public static string GetFullUrl(string url)
		{
			if (HttpContext.Current.Request.Url.Port == 80)
			{
				return "http://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
			}

			return "http://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port +
						 AppHelper.GetAppPath() + url;
		}
	}
}
