<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="history_price.aspx.cs" Inherits="purchase.purchase.hisprice" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>价格历史</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_price" runat="server" AutoGenerateColumns="False" EmptyDataText="没有价格历史">
            <Columns>
                <asp:BoundField DataField="adddate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundField DataField="price" HeaderText="价格" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
