<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="search.aspx.cs" Inherits="Purchase.Purchase.search" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>申请查询</h3>
    <asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_status_SelectedIndexChanged">
        <asp:ListItem Value="" Selected="True">全部</asp:ListItem>
        <asp:ListItem Value="0">审批中</asp:ListItem>
        <asp:ListItem Value="1">同意</asp:ListItem>
        <asp:ListItem Value="-1">审批拒绝</asp:ListItem>
    </asp:RadioButtonList>
    <asp:CheckBox ID="cb_showonly" runat="server" AutoPostBack="true" OnCheckedChanged="cb_showonly_CheckedChanged" Text="只显示等待发货" />
    <asp:CheckBox ID="cb_hidecancel" runat="server" AutoPostBack="true" OnCheckedChanged="cb_hidecancel_CheckedChanged" Text="隐藏已取消" />
    使用人 <asp:TextBox ID="txt_user" runat="server"></asp:TextBox>
    物品 <asp:TextBox ID="txt_product" runat="server"></asp:TextBox>
    日期 <asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
    <asp:Button ID="Button3" runat="server" Text="查询" OnClick="searchs" />
    共 <asp:Label ID="lbl_count" runat="server"></asp:Label> 条
    <asp:ListView ID="lv_lists" runat="server" OnItemCommand="lv_lists_ItemCommand" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table>
                <tr><th>ID</th><th>物品</th><th>规格</th><th>申请理由</th><th>申请人</th><th>申请部门</th><th>使用人</th><th>使用部门</th><th>申请日期</th><th>审批</th><th>发货</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr><td><a href='ck_detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td><td><%# Eval("product") %></td><td><%# Eval("specs") %></td><td><%# Eval("reason") %></td><td><%# Eval("appusername") %></td><td><%# Eval("appdept") %></td><td><%# Eval("useritname") %></td><td><%# Eval("useritdept") %></td><td><%# Eval("createdate") %></td>
                <td><%# Purchase.BLL.PurchaseHelper.GetAuditStatus(Eval("issubmit").ToString(), Eval("id").ToString(), Eval("auditstatus").ToString(), Eval("process").ToString()) %></td>
                <td><%# Purchase.BLL.PurchaseHelper.GetFhStatus(Eval("process").ToString(), Eval("auditstatus").ToString(), Eval("isgive").ToString()) %><asp:Label ID="lbl_isgive" runat="server" Text='<%# Eval("isgive") %>' style="display:none"></asp:Label></td>
                <td><asp:Button ID="btn_del" runat="server" Text="取消" CommandName="del" CommandArgument='<%# Eval("id") %>' OnClientClick="return confirm('确定取消?')" />
                    <asp:PlaceHolder ID="ph_print" runat="server"><a href='../m/ck_detail.aspx?sid=<%# Eval("id") %>' target="_blank">打印</a></asp:PlaceHolder></td></tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
