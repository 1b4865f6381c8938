<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SimlpeUploadFile.aspx.cs" Inherits="SimlpeUploadFile" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>上传附件</title></head>
<body>
    <form id="form1" runat="server">
        <asp:FileUpload ID="f" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
        <asp:TextBox ID="TextBox1" runat="server" Visible="false"></asp:TextBox>
    </form>
</body>
</html>
