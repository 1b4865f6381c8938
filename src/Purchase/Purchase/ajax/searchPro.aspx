<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="searchPro.aspx.cs" Inherits="purchase.purchase.ajax.searchPro" %>
