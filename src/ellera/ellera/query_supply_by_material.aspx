<%@ Page Title="物品供应商价格" Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="query_supply_by_material.aspx.cs" Inherits="ellera.ellera.query_supply_by_material" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="ph1" runat="server" Visible="false">
        <h3>物品的供应商价格</h3>
        <asp:GridView ID="gv1" runat="server" EmptyDataText="没有记录"></asp:GridView>
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="ph2" runat="server" Visible="false">
        <h3>供应商的物品价格</h3>
        <asp:GridView ID="gv2" runat="server" EmptyDataText="没有记录"></asp:GridView>
    </asp:PlaceHolder>
</asp:Content>
