<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="month_rk.aspx.cs" Inherits="purchase.purchase.reporting_month_rk" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="3" />
    <h3>月度入库报表</h3>
    <p>
        <asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged"></asp:DropDownList>年
        <asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_month_SelectedIndexChanged"></asp:DropDownList>月
        <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
        <asp:Literal ID="lbl_dt" runat="server"></asp:Literal>
    </p>
    <asp:Repeater ID="rpt_list" runat="server">
        <HeaderTemplate><table><tr><th>物品名称</th><th>入库日期</th><th>单位</th><th>数量</th><th>单价</th><th>小计</th><th>采购人</th><th>供应商</th><th>备注</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("product_name") %></td><td><%# Eval("pi_date", "{0:yyyy-MM-dd}") %></td><td><%# Eval("piece") %></td><td><%# Eval("number") %></td><td><%# Eval("price") %></td><td><%# Eval("subtotal") %></td><td><%# Eval("pi_buyuser") %></td><td><%# Eval("supplyname") %></td><td><%# Eval("note") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
