<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ReportingChartTab.ascx.cs" Inherits="purchase.UserControl.ReportingChartTab" %>
<ul class="nav nav-tabs">
    <li class="<%=IsHover(0)%>"><a href="chart_amount.aspx">采购金额</a></li>
    <li class="<%=IsHover(1)%>"><a href="chart_num.aspx">采购数量</a></li>
</ul>
