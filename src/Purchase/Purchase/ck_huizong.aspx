<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_huizong.aspx.cs" Inherits="purchase.purchase.table_ck_huizong" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="9" />
    <h3>领用汇总</h3>
    <p>
        日期：<asp:TextBox ID="txt_dt1" runat="server"></asp:TextBox> ~ <asp:TextBox ID="txt_dt2" runat="server"></asp:TextBox>
        部门：<asp:DropDownList ID="ddl_dept" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_dept_SelectedIndexChanged"></asp:DropDownList>
        <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
        <asp:Literal ID="lbl_dt" runat="server"></asp:Literal>
    </p>
    <asp:Repeater ID="rpt_list" runat="server">
        <HeaderTemplate><table><tr><th>物品名称</th><th>总数量</th><th>总金额</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("物品名称") %></td><td><%# Eval("总数量") %></td><td><%# Eval("总金额") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
