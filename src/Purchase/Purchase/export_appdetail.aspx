<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="export_appdetail.aspx.cs" Inherits="purchase.purchase.export_appdetail" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="10" />
    <h3>申请明细导出</h3>
    <table>
        <tr><td>申请人</td><td><asp:TextBox ID="txt_appname" runat="server"></asp:TextBox></td></tr>
        <tr><td>部门</td><td><asp:DropDownList ID="ddl_dept" runat="server"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>物品/规格</td><td><asp:TextBox ID="txt_key" runat="server"></asp:TextBox></td></tr>
        <tr><td>审批</td><td><asp:RadioButtonList ID="rbl_status" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="" Selected="True">全部</asp:ListItem>
            <asp:ListItem Value="1">同意</asp:ListItem>
            <asp:ListItem Value="-1">拒绝</asp:ListItem>
            <asp:ListItem Value="0">未审批</asp:ListItem>
        </asp:RadioButtonList></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cb_only_fh" runat="server" Text="只导出审批完成待发货的" /></td></tr>
        <tr><td>申请日期</td><td><asp:TextBox ID="from1" runat="server"></asp:TextBox> - <asp:TextBox ID="to1" runat="server"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" /></td></tr>
    </table>
</asp:Content>
