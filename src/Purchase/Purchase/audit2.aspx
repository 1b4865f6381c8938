<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="audit2.aspx.cs" Inherits="purchase.purchase.Audit2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>二级审批</h3>
    <asp:CheckBox ID="cb_showall" runat="server" AutoPostBack="true" Text="显示全部" />
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound">
        <LayoutTemplate>
            <table>
                <tr><th>ID</th><th>物品</th><th>申请理由</th><th>申请人</th><th>使用人</th><th>使用部门</th><th>申请日期</th><th>审批</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr id='_a_<%# Eval("id") %>'><td><a href='ck_detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td><td><%# Eval("product") %></td><td><%# Eval("reason") %></td><td><%# Eval("appusername") %></td><td><%# Eval("useritname") %></td><td><%# Eval("useritdept") %></td><td><%# Eval("createdate") %></td>
                <td><%# Eval("audit2status").ToString()=="1" ? "审批同意" : Eval("audit2status").ToString()=="-1" ? "<font color=red>审批拒绝</font>" : "" %> <a href='audit2_audit.aspx?id=<%# Eval("id") %>' onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">审批</a></td></tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20" QueryStringField="page">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
