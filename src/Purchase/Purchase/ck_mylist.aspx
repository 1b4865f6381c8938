<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_mylist.aspx.cs" Inherits="purchase.purchase.ck_mylist" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>我的申请</h3>
    <asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_status_SelectedIndexChanged">
        <asp:ListItem Value="" Selected="True">全部</asp:ListItem>
        <asp:ListItem Value="0">审批中</asp:ListItem>
        <asp:ListItem Value="1">同意</asp:ListItem>
        <asp:ListItem Value="-1">审批拒绝</asp:ListItem>
    </asp:RadioButtonList>
    <asp:CheckBox ID="cb_showonly" runat="server" AutoPostBack="true" OnCheckedChanged="cb_showonly_CheckedChanged" Text="只显示等待发货" />
    <asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
    <asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
    <asp:Button ID="btnsearch" runat="server" Text="查询" OnClick="btnsearch_Click" />
    <asp:ListView ID="lv_lists" runat="server" OnItemCommand="lv_lists_ItemCommand" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table>
                <tr><th>ID</th><th>物品</th><th>规格</th><th>申请人</th><th>申请部门</th><th>使用人</th><th>使用部门</th><th>申请日期</th><th>审批</th><th>发货</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr><td><a href='ck_detail.aspx?sid=<%# Eval("id") %>'><%# Eval("id") %></a></td><td><%# Eval("product") %></td><td><%# Eval("specs") %></td><td><%# Eval("appusername") %></td><td><%# Eval("appdept") %></td><td><%# Eval("useritname") %></td><td><%# Eval("useritdept") %></td><td><%# Eval("createdate") %></td>
                <td><%# Purchase.BLL.PurchaseHelper.GetAuditStatus(Eval("issubmit").ToString(), Eval("id").ToString(), Eval("auditstatus").ToString(), Eval("process").ToString()) %></td>
                <td><%# Purchase.BLL.PurchaseHelper.GetFhStatus(Eval("process").ToString(), Eval("auditstatus").ToString(), Eval("isgive").ToString()) %>
                    <%# Eval("isgive").ToString() == "1" ? "<a id='_c_" + Eval("id") + "' href='isok.aspx?id=" + Eval("id") + "' onclick=\"layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;\">确认收货</a>" : "" %></td>
                <td><asp:Button ID="btn_del" runat="server" Text="取消" CommandName="del" CommandArgument='<%# Eval("id") %>' OnClientClick="return confirm('确定取消?')" />
                    <asp:PlaceHolder ID="ph_print" runat="server"><a href='../m/ck_detail.aspx?sid=<%# Eval("id") %>' target="_blank">打印</a></asp:PlaceHolder></td></tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
