<%@ Page Title="物品供应商价格" Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="mat_sup_relation.aspx.cs" Inherits="ellera.ellera.mat_sup_relation" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>物品编号：<asp:TextBox ID="txt_code" runat="server"></asp:TextBox>
    物品名称：<asp:TextBox ID="txt_name" runat="server"></asp:TextBox>
    商户编号VNR：<asp:TextBox ID="txt_supplycode" runat="server"></asp:TextBox>
    供应商名称：<asp:TextBox ID="txt_supplyname" runat="server"></asp:TextBox>
    <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" /></p>
    <asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="False" AllowPaging="True" PageSize="20" EmptyDataText="没有记录">
        <Columns>
            <asp:TemplateField HeaderText="物品编号"><ItemTemplate><a href="r.aspx?t=material&amp;code=<%# Server.UrlEncode(Eval("code") + "") %>&amp;id=<%# Eval("id") %>&amp;defaults=<%# Eval("isdefault") %>"><%# Eval("code") %></a> <a href="r.aspx?t=query_supply&amp;code=<%# Server.UrlEncode(Eval("code") + "") %>">查询</a></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="catname" HeaderText="物品名称" />
            <asp:TemplateField HeaderText="商户编号VNR"><ItemTemplate><a href="r.aspx?t=supply&amp;code=<%# Server.UrlEncode(Eval("supplycode") + "") %>"><%# Eval("supplycode") %></a> <a href="r.aspx?t=query_material&amp;code=<%# Server.UrlEncode(Eval("supplycode") + "") %>">查询</a></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="supplyname" HeaderText="供应商名称" />
            <asp:BoundField DataField="price" HeaderText="价格" />
            <asp:BoundField DataField="currency" HeaderText="货币" />
            <asp:BoundField DataField="note" HeaderText="价格说明" />
            <asp:BoundField DataField="isdefault" HeaderText="默认供应商" />
            <asp:TemplateField>
                <ItemTemplate><a href="ajax/del_mat_sup_relation.aspx?id=<%# Eval("id") %>&amp;defaults=<%# Eval("isdefault") %>" onclick="return del(this)">删除</a></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select * from v_price where isnull(code,'') like '%'+@code+'%' and isnull(catname,'') like '%'+@name+'%' and isnull(supplycode,'') like '%'+@supplycode+'%' and isnull(supplyname,'') like '%'+@supplyname+'%' order by code,price">
        <SelectParameters>
            <asp:ControlParameter Name="code" ControlID="txt_code" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="name" ControlID="txt_name" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="supplycode" ControlID="txt_supplycode" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="supplyname" ControlID="txt_supplyname" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <script>
        function del(a) {
            if (confirm('确定删除吗？')) {
                var x = new XMLHttpRequest(); x.open('GET', a.href);
                x.onload = function () { document.getElementById('<%= btn_search.ClientID %>').click(); };
                x.send();
            }
            return false;
        }
    </script>
</asp:Content>
