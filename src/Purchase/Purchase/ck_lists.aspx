<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_lists.aspx.cs" Inherits="purchase.purchase.ck_lists" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>所有申请</h3>
    <p>申请单号：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" /></p>
    <asp:ListView ID="lv_lists" runat="server" OnItemCommand="lv_lists_ItemCommand" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1">
                <tr><th>单号</th><th>申请人</th><th>部门</th><th>领用人</th><th>领用部门</th><th>物品</th><th>事由</th><th>日期</th><th>审批</th><th>状态</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href="ck_detail.aspx?sid=<%#Eval("id")%>" target="_blank">CK-<%#Eval("id")%></a></td>
                <td><%#Eval("appusername")%></td>
                <td><%#Eval("appdept")%></td>
                <td><%#Eval("useritname")%></td>
                <td><%#Eval("useritdept")%></td>
                <td><%#Eval("product")%></td>
                <td><%#Eval("reason")%></td>
                <td><%#Eval("createdate","{0:yyyy-MM-dd}")%></td>
                <td><%#Eval("auditstatus")%></td>
                <td><%#Eval("process")%></td>
                <td><asp:Button ID="btn_del" runat="server" Text="删除" CommandName="del" CommandArgument='<%#Eval("id")%>' OnClientClick="return confirm('彻底删除此申请单?');" /></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields>
            <asp:TemplatePagerField OnPagerCommand="TemplatePagerField_OnPagerCommand">
                <PagerTemplate>
                    <asp:LinkButton ID="lb_prev" runat="server" CommandName="Previous">上一页</asp:LinkButton>
                    <asp:LinkButton ID="lb_next" runat="server" CommandName="Next">下一页</asp:LinkButton>
                </PagerTemplate>
            </asp:TemplatePagerField>
        </Fields>
    </asp:DataPager>
</asp:Content>
