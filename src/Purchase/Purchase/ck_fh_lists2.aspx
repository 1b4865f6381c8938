<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_fh_lists2.aspx.cs" Inherits="purchase.purchase.ck_fh_lists2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>发货列表</h3>
    <p>
        <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
            <asp:ListItem Value="0">等待发货</asp:ListItem>
            <asp:ListItem Value="1">已经发货</asp:ListItem>
        </asp:RadioButtonList>
        关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="search" runat="server" Text="查询" OnClick="Search_Click" />
    </p>
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1">
                <tr><th>ID</th><th>申请人</th><th>领用人</th><th>领用部门</th><th>物品</th><th>规格</th><th>事由</th><th>日期</th><th>状态</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr id="_a_<%#Eval("id")%>">
                <td><a href="ck_detail.aspx?sid=<%#Eval("id")%>" target="_blank"><%#Eval("id")%></a></td>
                <td><%#Eval("appusername")%></td>
                <td><%#Eval("useritname")%></td>
                <td><%#Eval("useritdept")%></td>
                <td><%#Eval("product")%></td>
                <td><%#Eval("specs")%></td>
                <td><%#Eval("reason")%></td>
                <td><%#Eval("createdate","{0:yyyy-MM-dd}")%></td>
                <td><%#GetGiveStatus(Eval("isgive"))%></td>
                <td>
                    <asp:PlaceHolder ID="pl_fh" runat="server"><a href="__.aspx?id=<%#Eval("id")%>" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">发货</a></asp:PlaceHolder>
                    <asp:PlaceHolder ID="pl_edit" runat="server"><a href="ck_edit.aspx?sid=<%#Eval("id")%>" target="_blank">编辑</a></asp:PlaceHolder>
                </td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
