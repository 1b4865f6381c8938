<%@ Page Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="r.aspx.cs" Inherits="ellera.ellera.r" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"></asp:Content>
