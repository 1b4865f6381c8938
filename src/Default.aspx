<%@ Page Language="C#" %>
<% Response.Redirect("~/Purchase/Default.aspx"); %>
