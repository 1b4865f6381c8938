<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Helpdesk.Install._Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>安装</title>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr>
                <td>服务器</td>
                <td><asp:TextBox ID="svr" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>数据库</td>
                <td><asp:TextBox ID="db" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>用户名</td>
                <td><asp:TextBox ID="uid" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>密码</td>
                <td><asp:TextBox ID="pwd" runat="server" TextMode="Password"></asp:TextBox></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
