<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Import_Data.aspx.cs" Inherits="helpdesk.helpdesk.Import_Data" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>导入数据</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:HiddenField ID="hf_tablename" runat="server" />
        <h3><asp:Label ID="lbl_title" runat="server"></asp:Label></h3>
        <p><a href="<%: templte %>">下载模板</a></p>
        <p><asp:FileUpload ID="FileUpload1" runat="server" /></p>
        <p><asp:CheckBox ID="cb_del" runat="server" Text="导入前先删除原有数据" /></p>
        <asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
