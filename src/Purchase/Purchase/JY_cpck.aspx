<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JY_cpck.aspx.cs" Inherits="purchase.purchase.jy_ck" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>出库明细</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_list" runat="server" EmptyDataText="没有记录"></asp:GridView>
    </form>
</body>
</html>
