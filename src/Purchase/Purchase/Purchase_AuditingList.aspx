<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Purchase_AuditingList.aspx.cs" Inherits="purchase.purchase.Purchase_AuditingList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>待我审批</h3>
    <asp:ListView ID="lv_list" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate>
            <table>
                <tr><th>ID</th><th>物品</th><th>申请理由</th><th>申请人</th><th>申请部门</th><th>申请日期</th><th>状态</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr id='_a_<%# Eval("id") %>'><td><a href='ck_detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td><td><%# Eval("product") %></td><td><%# Eval("reason") %></td><td><%# Eval("appusername") %></td><td><%# Eval("appdept") %></td><td><%# Eval("createdate") %></td>
                <td><%# Purchase.BLL.PurchaseHelper.GetAuditStatus(Eval("issubmit").ToString(), Eval("id").ToString(), Eval("auditstatus").ToString(), Eval("process").ToString()) %> <a href='auditing.aspx?id=<%# Eval("id") %>' onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">审批</a></td></tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_list" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select id, issubmit, process, auditstatus, appusername, appdept, reason, product, createdate from purchase_session_lists where process=1 and auditstatus=0 and waituid=@uid order by id desc">
        <SelectParameters><asp:Parameter Name="uid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
