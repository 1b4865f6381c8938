<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="qywx_setting_2.aspx.cs" Inherits="helpdesk.Admin.Qywx_Setting_2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信通知</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><input type="checkbox" id="cb_wx_notice" runat="server" />开启企业微信通知</p>
        <p><asp:Button ID="btn_save" runat="server" Text="保存" OnClick="btn_save_Click" /></p>
        <p>测试帐号 <asp:TextBox ID="txt_toUser" runat="server"></asp:TextBox>
            <asp:Button ID="btn_test" runat="server" Text="发送测试消息" OnClick="btn_test_Click" /></p>
    </form>
</body>
</html>
