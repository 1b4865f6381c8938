<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Purchase._Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>采购管理</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
