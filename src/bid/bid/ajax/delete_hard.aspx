<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="delete_hard.aspx.cs" Inherits="bid.bid.ajax.delete_hard" %>
