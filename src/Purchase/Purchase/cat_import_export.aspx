<%@ Page Title="导入导出" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="cat_import_export.aspx.cs" Inherits="purchase.purchase.cat_import_export" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_import" runat="server">
        <h3>导入</h3>
        <ul>
            <li><a href="../../helpdesk/helpdesk/Import_Data.aspx?types=productlist">导入物料</a></li>
            <li><a href="../../helpdesk/helpdesk/Import_Data.aspx?types=price">导入物品价格和供应商关系</a></li>
            <li><a href="../../helpdesk/helpdesk/Import_Data.aspx?types=supplylist">导入供应商数据</a></li>
        </ul>
    </asp:Panel>
    <asp:Panel ID="pnl_export" runat="server" Visible="false"></asp:Panel>
</asp:Content>
