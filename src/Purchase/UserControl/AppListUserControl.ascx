<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="AppListUserControl.ascx.cs" Inherits="Purchase.UserControl.AppListUserControl" %>
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnItemCommand="lv_lists_ItemCommand">
    <LayoutTemplate>
        <table>
            <tr><th>ID</th><th>物品</th><th>申请理由</th><th>申请人</th><th>申请部门</th><th>申请日期</th><th>状态</th></tr>
            <tr id="itemPlaceholder" runat="server"></tr>
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr><td><a href='ck_detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td><td><%# Eval("product") %></td><td><%# Eval("reason") %></td><td><%# Eval("appusername") %></td><td><%# Eval("appdept") %></td><td><%# Eval("createdate") %></td>
            <td><%# Purchase.BLL.PurchaseHelper.GetAuditStatus("", Eval("id").ToString(), Eval("auditstatus").ToString(), Eval("process").ToString()) %></td></tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有记录</EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20" QueryStringField="page">
    <Fields><asp:NumericPagerField /></Fields>
</asp:DataPager>
