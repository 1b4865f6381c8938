<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="save.aspx.cs" Inherits="helpdesk.m.ajax.save" %>
