  public partial class SimlpeUploadFile
  {
      protected global::System.Web.UI.HtmlControls.HtmlForm form1;
      protected global::System.Web.UI.WebControls.FileUpload f;
      protected global::System.Web.UI.WebControls.Button Button1;
      protected global::System.Web.UI.WebControls.TextBox TextBox1;
  }
