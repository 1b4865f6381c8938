<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Temp.aspx.cs" Inherits="Worklog.worklog.Temp" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="lt_cnt" runat="server"></asp:Literal>
    </form>
</body>
</html>
