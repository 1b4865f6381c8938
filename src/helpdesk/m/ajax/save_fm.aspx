<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="save_fm.aspx.cs" Inherits="helpdesk.m.ajax.save_fm" %>
