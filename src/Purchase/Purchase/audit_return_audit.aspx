<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="audit_return_audit.aspx.cs" Inherits="purchase.purchase.audit_return_audit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>确认归还</title></head>
<body>
    <form id="form1" runat="server">
        <p>备注：<asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine"></asp:TextBox></p>
        <asp:Button ID="btnSubmit" runat="server" Text="确认归还" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnDeny" runat="server" Text="归还失败" OnClick="btnDeny_Click" />
    </form>
</body>
</html>
