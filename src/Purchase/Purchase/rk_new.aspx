<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_new.aspx.cs" Inherits="purchase.purchase.rk_new" %>
<%@ Register Src="~/Purchase/UserControl/InTab.ascx" TagPrefix="uc1" TagName="InTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:InTab ID="InTab1" runat="server" CurrentIndex="0" />
    <h3>入库登记</h3>
    <table border="1">
        <tr><td>入库日期</td><td><asp:TextBox ID="pi_date" runat="server"></asp:TextBox></td></tr>
        <tr><td>入账公司</td><td><asp:DropDownList ID="pi_company" runat="server"></asp:DropDownList></td></tr>
        <tr><td>发票类型</td><td><asp:DropDownList ID="tax_type" runat="server"></asp:DropDownList></td></tr>
    </table>
</asp:Content>
