<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="table_ck_detail.aspx.cs" Inherits="purchase.purchase.table_ck_detail" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="5" />
    <h3>出库明细</h3>
    <p>
        日期：<asp:TextBox ID="txt_dt1" runat="server"></asp:TextBox> ~ <asp:TextBox ID="txt_dt2" runat="server"></asp:TextBox>
        部门：<asp:DropDownList ID="ddl_dept" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_dept_SelectedIndexChanged"></asp:DropDownList>
        <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
        <asp:Literal ID="lbl_dt" runat="server"></asp:Literal>
    </p>
    <asp:Repeater ID="rpt_list" runat="server">
        <HeaderTemplate><table><tr><th>申请批次</th><th>物品名称</th><th>数量</th><th>单价</th><th>单位</th><th>规格</th><th>使用部门</th><th>使用人</th><th>申领日期</th><th>备注</th><th>是否发货</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("申请批次") %></td><td><%# Eval("物品名称") %></td><td><%# Eval("数量") %></td><td><%# Eval("单价") %></td><td><%# Eval("单位") %></td><td><%# Eval("规格") %></td><td><%# Eval("使用部门") %></td><td><%# Eval("使用人") %></td><td><%# Eval("申领日期") %></td><td><%# Eval("备注") %></td><td><%# Eval("是否发货") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
