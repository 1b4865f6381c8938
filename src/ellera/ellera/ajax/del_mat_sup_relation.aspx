<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="del_mat_sup_relation.aspx.cs" Inherits="ellera.ellera.ajax.del_mat_sup_relation" %>
