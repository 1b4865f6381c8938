<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ck_detail.aspx.cs" Inherits="purchase.m.ck_detail" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>申请详细</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnl1" runat="server">
            <div>申请人：<asp:Label ID="appusername" runat="server"></asp:Label></div>
            <div>申请日期：<asp:Label ID="dt_createdate" runat="server"></asp:Label></div>
            <div>使用人：<asp:Label ID="useritname" runat="server"></asp:Label></div>
            <div>使用部门：<asp:Label ID="useritdept" runat="server"></asp:Label></div>
            <div>申请理由：<asp:Label ID="reason" runat="server"></asp:Label></div>
        </asp:Panel>
        <table>
            <tr><th>物品</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th></tr>
            <asp:Repeater ID="rpt_list" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("product_name") %></td><td><%# Eval("spec") %></td><td><%# Eval("piece") %></td><td><%# Eval("number") %></td><td><%# Eval("price") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <div>合计数量：<asp:Label ID="totalnum" runat="server"></asp:Label> 合计金额：<asp:Label ID="totalmoney" runat="server"></asp:Label></div>
        <div>申请人：<asp:Label ID="lbl_noteapp" runat="server"></asp:Label></div>
        <div>主管：<asp:Label ID="lbl_note1" runat="server"></asp:Label></div>
        <div>经理：<asp:Label ID="lbl_note2" runat="server"></asp:Label></div>
        <div>行政经理：<asp:Label ID="lbl_notecgmgr" runat="server"></asp:Label></div>
        <div>总经理：<asp:Label ID="lbl_notemgr" runat="server"></asp:Label></div>
        <div>行政归档：<asp:Label ID="lbl_note3" runat="server"></asp:Label></div>
    </form>
</body>
</html>
