<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetSessionDetail.aspx.cs" Inherits="purchase.purchase.ajax.GetSessionDetail" %>
