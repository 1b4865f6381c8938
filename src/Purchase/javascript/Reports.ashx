<%@ WebHandler Language="C#" CodeBehind="Reports.cs" Class="purchase.javascript.Reports" %>
