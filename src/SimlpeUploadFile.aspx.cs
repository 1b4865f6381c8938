using DNHelper;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

 
  public partial class SimlpeUploadFile: System.Web.UI.Page
  {
      protected void Page_Load(object sender, EventArgs e)
      {
      }

      protected void Button1_Click(object sender, EventArgs e)
      {
          string path1 = Path.GetFileName(f.PostedFile.FileName);
          string ext = Path.GetExtension(f.FileName).ToLower();
          string strExt = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
          if (strExt.Contains(ext))
          {
              string dm = AppHelper.SaveFile(f);

              string id = Request.QueryString["cid"];
              string str = "parent.AddAttach('" + HttpUtility.JavaScriptStringEncode(id) + "','" + HttpUtility.JavaScriptStringEncode(dm) + "'); parent.layer.closeAll();";
              this.Page.RegisterStartupScript("uploads", "<script>" + str + "</script>");
          }
          else
          {
              Helper.Result(this, "禁止上传" + ext + "类型的文件");
          }
      }
    
  }
