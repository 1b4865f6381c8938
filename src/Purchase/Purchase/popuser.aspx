<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="popuser.aspx.cs" Inherits="Purchase.Purchase.popuser" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>选择人员</title>
</head>
<body>
    <form id="form1" runat="server">
        <iframe src="pop_user_list.aspx" style="width:100%;height:480px;border:0"></iframe>
    </form>
</body>
</html>
