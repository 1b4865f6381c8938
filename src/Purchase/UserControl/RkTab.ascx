<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RkTab.ascx.cs" Inherits="purchase.UserControl.RkTab" %>
<ul class="nav nav-tabs">
    <li class="<%=IsHover(0)%>"><a href="rk_new.aspx">入库登记</a></li>
    <li class="<%=IsHover(1)%>"><a href="rk_po.aspx">订单入库</a></li>
    <li class="<%=IsHover(2)%>"><a href="rk_lists.aspx">入库记录</a></li>
    <li class="<%=IsHover(3)%>"><a href="rk_rpt_list.aspx">入库明细</a></li>
</ul>
