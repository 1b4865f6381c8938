<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="InTab.ascx.cs" Inherits="purchase.UserControl.InTab" %>
<ul class="nav nav-tabs">
    <li class="<%=IsHover(0)%>"><a href="rk_new.aspx">入库登记</a></li>
    <li class="<%=IsHover(1)%>"><a href="rk_lists.aspx">入库记录</a></li>
    <li class="<%=IsHover(2)%>"><a href="Store_Query.aspx">库存查询</a></li>
</ul>
