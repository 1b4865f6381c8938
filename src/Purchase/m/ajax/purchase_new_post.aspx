<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="purchase_new_post.aspx.cs" Inherits="purchase.m.ajax.purchase_new_post" %>
