<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ReportingTableTab.ascx.cs" Inherits="purchase.UserControl.ReportingTableTab" %>
<ul class="nav nav-tabs">
    <li class="<%=IsHover(0)%>"><a href="ck_rpt_by_dept.aspx">部门领用</a></li>
    <li class="<%=IsHover(1)%>"><a href="rpt_month_purchase.aspx">月度采购</a></li>
    <li class="<%=IsHover(2)%>"><a href="reporting_month_ck.aspx">月度出库</a></li>
    <li class="<%=IsHover(3)%>"><a href="month_rk.aspx">月度入库</a></li>
    <li class="<%=IsHover(4)%>"><a href="table_ck_dept.aspx">部门出库</a></li>
    <li class="<%=IsHover(5)%>"><a href="table_ck_detail.aspx">出库明细</a></li>
    <li class="<%=IsHover(6)%>"><a href="table_rk_huizong.aspx">入库汇总</a></li>
    <li class="<%=IsHover(7)%>"><a href="table_rk_huizong_supply.aspx">供应商入库汇总</a></li>
    <li class="<%=IsHover(8)%>"><a href="table_rk_supply.aspx">供应商入库</a></li>
    <li class="<%=IsHover(9)%>"><a href="ck_huizong.aspx">领用汇总</a></li>
    <li class="<%=IsHover(10)%>"><a href="export_appdetail.aspx">申请明细导出</a></li>
</ul>
