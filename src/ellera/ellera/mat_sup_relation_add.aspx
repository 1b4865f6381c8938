<%@ Page Title="添加物品供应商价格" Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="mat_sup_relation_add.aspx.cs" Inherits="ellera.ellera.mat_sup_relation_add" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_rotate" runat="server">
        <p>供应商名称：<asp:TextBox ID="sname" runat="server" ClientIDMode="Static" ReadOnly="True"></asp:TextBox></p>
        <p>物品编号：<asp:TextBox ID="mcode" runat="server" ClientIDMode="Static"></asp:TextBox>
        <a href="pop_simple_material.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">选择物品</a>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="mcode" ErrorMessage="请输入物品编号" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>商户编号VNR：<asp:TextBox ID="scode" runat="server" ClientIDMode="Static"></asp:TextBox>
        <a href="pop_supply.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">选择供应商</a>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="scode" ErrorMessage="请输入商户编号" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>价格：<asp:TextBox ID="price" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="price" ErrorMessage="请输入价格" Display="Dynamic"></asp:RequiredFieldValidator>
        货币：<asp:DropDownList ID="ddl_currency" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>价格说明：<asp:TextBox ID="note" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></p>
    </asp:Panel>
</asp:Content>
