<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="store.aspx.cs" Inherits="purchase.purchase.store" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>仓库</h3>
    <p>仓库名称：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btn_search" runat="server" Text="查询" /></p>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" EmptyDataText="没有记录"></asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" CancelSelectOnNullParameter="false"
        SelectCommand="select id, housename, housetype, goodscat, useitdept, keypeople from purchase_store where (@key is null or housename like '%'+@key+'%') order by id">
        <SelectParameters>
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" Type="String" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
