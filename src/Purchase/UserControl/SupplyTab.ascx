<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SupplyTab.ascx.cs" Inherits="purchase.UserControl.SupplyTab" %>
<ul class="tabs">
    <li class="<%=IsHover(0)%>"><a href="Supply_Lists.aspx">供应商列表</a></li>
    <li class="<%=IsHover(1)%>"><a href="Supply_Group.aspx">供应商分组</a></li>
    <li class="<%=IsHover(2)%>"><a href="../../ellera/ellera/mat_sup_relation.aspx">物品供应商价格</a></li>
</ul>
