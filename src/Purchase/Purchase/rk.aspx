<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk.aspx.cs" Inherits="purchase.purchase.rk" %>
<%@ Register Src="~/Purchase/UserControl/RkTab.ascx" TagPrefix="uc1" TagName="RkTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:RkTab ID="SupplyTab1" runat="server" CurrentIndex="0" />
    <h3>入库登记</h3>
    <table border="1">
        <tr><td>供应商</td><td><asp:TextBox ID="supplyname" runat="server"></asp:TextBox></td><td>联系人</td><td><asp:TextBox ID="supplycontactname" runat="server"></asp:TextBox></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="supplytel" runat="server"></asp:TextBox></td><td>手机</td><td><asp:TextBox ID="supplymobile" runat="server"></asp:TextBox></td></tr>
        <tr><td>发票抬头</td><td><asp:TextBox ID="tax_head" runat="server"></asp:TextBox></td><td>发票号</td><td><asp:TextBox ID="tax_code" runat="server"></asp:TextBox></td></tr>
        <tr><td>发票类型</td><td><asp:DropDownList ID="tax_type" runat="server"></asp:DropDownList></td><td>税率</td><td><asp:TextBox ID="tax_rate" runat="server"></asp:TextBox></td></tr>
        <tr><td>税额</td><td><asp:TextBox ID="tax_amount" runat="server"></asp:TextBox></td><td>入库日期</td><td><asp:TextBox ID="pi_date" runat="server"></asp:TextBox></td></tr>
        <tr><td>经办人</td><td><asp:TextBox ID="pi_buyuser" runat="server"></asp:TextBox></td><td>入账公司</td><td><asp:DropDownList ID="pi_company" runat="server"></asp:DropDownList></td></tr>
        <tr><td>备注</td><td colspan="3"><asp:TextBox ID="note" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
    </table>
</asp:Content>
