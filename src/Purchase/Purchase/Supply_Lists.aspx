<%@ Page Title="供应商列表" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Supply_Lists.aspx.cs" Inherits="purchase.purchase.Supply_Lists" %>
<%@ Register Src="~/Purchase/UserControl/SupplyTab.ascx" TagPrefix="uc1" TagName="SupplyTab" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function getids() {
            var a = [], c = document.getElementsByName('cb_id');
            for (var i = 0; i < c.length; i++) if (c[i].checked) a.push(c[i].value);
            document.getElementById('hf_ids').value = a.join(',');
            return a.length > 0;
        }
        function edit(a) {
            layer.open({type: 2, area: ['800px', '500px'], content: a.href, end: function () { document.getElementById('<%= btn_search.ClientID %>').click(); }});
            return false;
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:SupplyTab ID="SupplyTab1" runat="server" CurrentIndex="0" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <input type="hidden" name="hf_ids" id="hf_ids" />
            <p>关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
            所属分组：<asp:DropDownList ID="ddl_group" runat="server" AppendDataBoundItems="True"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList>
            <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" />
            <a href="Supply_Addedit.aspx" onclick="return edit(this)">添加供应商</a>
            <asp:LinkButton ID="btn_del" runat="server" OnClick="btn_del_Click" OnClientClick="return getids() && confirm('确定删除选中的供应商吗？');">删除</asp:LinkButton></p>
            <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
                <LayoutTemplate>
                    <table>
                        <tr><th></th><th>供应商名称</th><th>商户编号VNR</th><th>供应商联系人</th><th>联系手机</th><th>固定电话</th><th>所属分组</th><th>公司采购人</th><th></th></tr>
                        <tr id="itemPlaceholder" runat="server"></tr>
                    </table>
                </LayoutTemplate>
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></td>
                        <td><a href="Supply_Addedit.aspx?id=<%# Eval("id") %>" onclick="return edit(this)"><%# Eval("supplyname") %></a></td>
                        <td><%# Eval("supplycode") %></td>
                        <td><%# Eval("contactname") %></td>
                        <td><%# Eval("mobile") %></td>
                        <td><%# Eval("tel") %></td>
                        <td><%# Eval("groupname") %></td>
                        <td><%# Eval("purchaseuser") %></td>
                        <td><a href="../../ellera/ellera/query_supply_by_material.aspx?scode=<%# Server.UrlEncode(Eval("supplycode").ToString()) %>" target="_blank">物品价格</a></td>
                    </tr>
                </ItemTemplate>
                <EmptyDataTemplate>没有供应商</EmptyDataTemplate>
            </asp:ListView>
            <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
                <Fields>
                    <asp:NumericPagerField />
                </Fields>
            </asp:DataPager>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
                SelectCommand="select id,supplyname,supplycode,contactname,mobile,tel,groupname,purchaseuser from purchase_supply where (supplyname like '%'+@key+'%' or supplycode like '%'+@key+'%' or contactname like '%'+@key+'%') and (@groupname='' or groupname=@groupname) order by id desc"
                OnSelecting="SqlDataSource1_Selecting">
                <SelectParameters>
                    <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
                    <asp:ControlParameter Name="groupname" ControlID="ddl_group" PropertyName="SelectedValue" DefaultValue="" ConvertEmptyStringToNull="false" />
                </SelectParameters>
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
