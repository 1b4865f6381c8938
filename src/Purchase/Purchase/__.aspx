<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="__.aspx.cs" Inherits="purchase.purchase.fh" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>发货</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有待发货的物品">
            <Columns>
                <asp:BoundField DataField="catname" HeaderText="物品" />
                <asp:BoundField DataField="currentInStore" HeaderText="库存" />
                <asp:BoundField DataField="appnum" HeaderText="申请数量" />
                <asp:BoundField DataField="result" HeaderText="发货后库存" />
            </Columns>
        </asp:GridView>
        <p>备注：<asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine"></asp:TextBox></p>
        <asp:Button ID="btnSubmit" runat="server" Text="确认发货" OnClick="btnSubmit_Click" />
    </form>
</body>
</html>
