<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="deny.aspx.cs" Inherits="purchase.deny" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>没有权限</title></head>
<body>
    <form id="form1" runat="server">
        <h3>对不起，您没有权限访问此页面。</h3>
        <a href="Purchase/">返回首页</a>
    </form>
</body>
</html>
