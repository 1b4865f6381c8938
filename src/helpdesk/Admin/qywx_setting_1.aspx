<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="qywx_setting_1.aspx.cs" Inherits="helpdesk.Admin.Qywx_Setting_1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>CorpID</td><td><asp:TextBox ID="txt_corpid" runat="server"></asp:TextBox></td></tr>
            <tr><td>Secret</td><td><asp:TextBox ID="txt_secret" runat="server"></asp:TextBox></td></tr>
            <tr><td>AgentId</td><td><asp:TextBox ID="txt_agentId" runat="server"></asp:TextBox></td></tr>
            <tr><td>AppSecret</td><td><asp:TextBox ID="txt_appSecret" runat="server"></asp:TextBox></td></tr>
            <tr><td>Auto_Login_URL</td><td><asp:TextBox ID="txt_return_url" runat="server"></asp:TextBox>
                <asp:Label ID="lbl_return_url" runat="server"></asp:Label></td></tr>
            <tr><td>网页授权回调地址</td><td><asp:TextBox ID="lbl_url2" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
            <tr><td>可信域名</td><td><asp:TextBox ID="lbl_host" runat="server" ReadOnly="true"></asp:TextBox>
                <asp:TextBox ID="lbl_host2" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
            <tr><td></td><td><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
