<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CatTab.ascx.cs" Inherits="purchase.UserControl.CatTab" %>
<ul class="tabs">
    <li class="<%=IsHover(0)%>"><a href="Cat_1.aspx">一级分类</a></li>
    <li class="<%=IsHover(1)%>"><a href="Cat_2.aspx">二级分类</a></li>
    <li class="<%=IsHover(2)%>"><a href="Cat_ProductLists.aspx">物品列表</a></li>
    <li class="<%=IsHover(3)%>"><a href="product_lists.aspx">物品目录</a></li>
    <li class="<%=IsHover(4)%>"><a href="cat_import_export.aspx?types=import">导入</a></li>
</ul>
