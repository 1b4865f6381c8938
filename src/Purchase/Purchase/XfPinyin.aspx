<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XfPinyin.aspx.cs" Inherits="purchase.purchase.XfPinyin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>拼音</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="btn_pinyin" runat="server" Text="重建全部拼音" OnClick="btn_pinyin_Click" />
        <asp:Button ID="btn_part" runat="server" Text="补全空拼音" OnClick="btn_part_Click" />
    </form>
</body>
</html>
