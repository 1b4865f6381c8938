<%@ WebHandler Language="C#" CodeBehind="_uploadfile.ashx.cs" Class="purchase.purchase._uploadfile" %>
