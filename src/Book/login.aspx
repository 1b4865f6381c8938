<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login.aspx.cs" Inherits="Book.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>登录</title></head>
<body>
    <form id="form1" runat="server">
        <h3>登录</h3>
        <p>用户名：<asp:TextBox ID="txt_username" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="请输入用户名" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>密码：<asp:TextBox ID="txt_pwd" runat="server" TextMode="Password"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="请输入密码" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" />
        <a href="../Purchase/getpassword.aspx">忘记密码</a>
    </form>
</body>
</html>
