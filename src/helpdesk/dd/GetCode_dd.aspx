<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetCode_dd.aspx.cs" Inherits="helpdesk.dd.GetCode_dd" %>
