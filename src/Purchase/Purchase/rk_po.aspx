<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_po.aspx.cs" Inherits="purchase.purchase.rk_po" %>
<%@ Register Src="~/Purchase/UserControl/RkTab.ascx" TagPrefix="uc1" TagName="RkTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:RkTab ID="SupplyTab1" runat="server" CurrentIndex="1" />
    <h3>订单入库</h3>
    <p>订单号：<asp:TextBox ID="txt_po" runat="server"></asp:TextBox>
        <asp:Button ID="btn_add" runat="server" Text="入库" OnClick="btn_add_Click" /></p>
</asp:Content>
