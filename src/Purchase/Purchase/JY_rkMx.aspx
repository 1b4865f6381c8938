<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JY_rkMx.aspx.cs" Inherits="purchase.purchase.jy_rk" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>入库明细</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_list" runat="server" EmptyDataText="没有记录"></asp:GridView>
    </form>
</body>
</html>
