/*
 * Handles a single file upload in a dialog. The button handler checks the file's extension against
 * a list read from app_data/allow_ext.xml and saves the file through AppHelper.SaveFile. It then
 * sends back script that passes the cid query value and the saved path to the parent page's
 * AddAttach and closes all layer dialogs. Nothing is saved when the extension is refused.
 */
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
      string fileName = System.IO.Path.GetFileName(f.PostedFile.FileName);
      // GetExtension keeps the leading dot, and ToLower turns ".JPG" into ".jpg", the form the
      // list check expects.
      string fileExt = System.IO.Path.GetExtension(f.FileName).ToLower();
      // Unlike the picture handler, the list is not lower-cased here, so its entries must already
      // be lower case to match.
      string allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

      if (!IsListedExtension(allow_ext, fileExt))
      {
          // Tells the user the file type is not allowed and stops before anything is saved.
          Helper.Result(this,"禁止上传" + fileExt + "类型的文件");
          return;
      }

      string filepath = AppHelper.SaveFile(f);

      // The cid query value is passed back so the parent page knows which item the attachment
      // belongs to.
      string cid = Request.QueryString["cid"];
      // Both values are JavaScript-encoded because they are placed inside single-quoted script
      // strings.
      string script = "parent.AddAttach('" + HttpUtility.JavaScriptStringEncode(cid) + "','" + HttpUtility.JavaScriptStringEncode(filepath) + "'); parent.layer.closeAll();";
      this.Page.RegisterStartupScript("uploads", "<script>" + script + "</script>");
  }

  private static bool IsListedExtension(string allowList, string ext)
  {
      // Refuses an empty list and any extension that is not a dot followed by at least one
      // character.
      if (string.IsNullOrEmpty(allowList) || ext == null || ext.Length < 2 || ext[0] != '.')
      {
          return false;
      }
      // The ordinal search is case-sensitive. Example: with list ".jpg;.docx" and ext ".doc", the
      // match is at index 5 and position 9 holds 'x', so the search resumes at 6, finds nothing
      // and returns false.
      int index = allowList.IndexOf(ext, StringComparison.Ordinal);
      while (index >= 0)
      {
          int end = index + ext.Length;
          // The match must end at the list end or at a non-alphanumeric separator, so ".doc" does
          // not match ".docx".
          if (end == allowList.Length || !char.IsLetterOrDigit(allowList[end]))
          {
              return true;
          }
          index = allowList.IndexOf(ext, index + 1, StringComparison.Ordinal);
      }
      return false;
  }
}
