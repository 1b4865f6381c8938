<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="_default.cs" Inherits="Purchase.Purchase._default" %>
<%@ Register Src="~/Purchase/UserControl/AppListUserControl.ascx" TagPrefix="uc1" TagName="AppListUserControl" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>采购管理</h3>
    <uc1:AppListUserControl ID="AppListUserControl1" runat="server" />
</asp:Content>
