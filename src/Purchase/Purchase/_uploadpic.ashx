<%@ WebHandler Language="C#" CodeBehind="_uploadpic.ashx.cs" Class="purchase.purchase._uploadpic" %>
