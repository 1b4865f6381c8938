<%@ Page Title="物品列表" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Cat_ProductLists.aspx.cs" Inherits="purchase.purchase.Cat_ProductLists" %>
<%@ Register Src="~/Purchase/UserControl/CatTab.ascx" TagPrefix="uc1" TagName="CatTab" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function getids() {
            var a = [], c = document.getElementsByName('cb_id');
            for (var i = 0; i < c.length; i++) if (c[i].checked) a.push(c[i].value);
            document.getElementById('hf_ids').value = a.join(',');
            return a.length > 0;
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CatTab ID="CatTab" runat="server" CurrentIndex="2" />
    <asp:UpdatePanel ID="pls" runat="server">
        <ContentTemplate>
            <input type="hidden" name="hf_ids" id="hf_ids" />
            <p>
                <asp:DropDownList ID="ddl_cat1" runat="server" AutoPostBack="True" OnSelectedIndexChanged="ddl_cat1_SelectedIndexChanged"></asp:DropDownList>
                <asp:DropDownList ID="ddl_cat2" runat="server" AutoPostBack="True" OnSelectedIndexChanged="ddl_cat2_SelectedIndexChanged"></asp:DropDownList>
                关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
                <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" />
                <a href="cat_addedit.aspx">添加物品</a>
                <a href="#" onclick="if (getids()) location.href = 'move.aspx?ids=' + document.getElementById('hf_ids').value; return false;">移动</a>
                <% if (isadmin) { %>
                <asp:LinkButton ID="btn_del" runat="server" OnClick="btn_del_Click" OnClientClick="return getids() && confirm('确定删除选中的物品吗？');">删除</asp:LinkButton>
                <asp:LinkButton ID="lb_edit" runat="server" OnClick="btn_edit_Click">编辑</asp:LinkButton>
                <asp:LinkButton ID="lb_update" runat="server" OnClick="btn_update_Click">保存</asp:LinkButton>
                <asp:LinkButton ID="lb_cancel" runat="server" OnClick="btn_calcel_Click">取消</asp:LinkButton>
                <% } %>
                共 <asp:Label ID="lbl_total" runat="server"></asp:Label> 条
            </p>
            <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="ListView1_ItemDataBound">
                <LayoutTemplate>
                    <table>
                        <tr><th></th><th>物品名称</th><th>物品编号</th><th>规格型号</th><th>单位</th><th>参考价格</th><th>最小库存MOQ</th><th>交货期LeadTime(天)</th><th>供应商V.Nr</th><th>供应商料号</th><th>默认采购人</th><th></th></tr>
                        <tr id="itemPlaceholder" runat="server"></tr>
                    </table>
                </LayoutTemplate>
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /><asp:HiddenField ID="hf_id" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><asp:PlaceHolder ID="pl_catname" runat="server"><a href="cat_addedit.aspx?id=<%# Eval("id") %>"><%# Eval("catname") %></a></asp:PlaceHolder><asp:TextBox ID="txt_catname" runat="server" Text='<%# Eval("catname") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_code" runat="server" Text='<%# Eval("code") %>'></asp:Label><asp:TextBox ID="txt_code" runat="server" Text='<%# Eval("code") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_spec" runat="server" Text='<%# Eval("spec") %>'></asp:Label><asp:TextBox ID="txt_spec" runat="server" Text='<%# Eval("spec") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_piece" runat="server" Text='<%# Eval("piece") %>'></asp:Label><asp:DropDownList ID="ddl_piece" runat="server"></asp:DropDownList></td>
                        <td><asp:Label ID="lbl_price" runat="server" Text='<%# Eval("price") %>'></asp:Label><asp:TextBox ID="txt_price" runat="server" Text='<%# Eval("price") %>'></asp:TextBox> <%# Eval("currency") %><asp:DropDownList ID="ddl_currency" runat="server" Visible="false"></asp:DropDownList></td>
                        <td><asp:Label ID="lbl_moq" runat="server" Text='<%# Eval("moq") %>'></asp:Label><asp:TextBox ID="txt_moq" runat="server" Text='<%# Eval("moq") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_leadtime" runat="server" Text='<%# Eval("leadtime") %>'></asp:Label><asp:TextBox ID="txt_leadtime" runat="server" Text='<%# Eval("leadtime") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_supplycode" runat="server" Text='<%# Eval("supplycode") %>'></asp:Label><asp:TextBox ID="txt_supplycode" runat="server" Text='<%# Eval("supplycode") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_supplyprocode" runat="server" Text='<%# Eval("supplyprocode") %>'></asp:Label><asp:TextBox ID="txt_supplyprocode" runat="server" Text='<%# Eval("supplyprocode") %>'></asp:TextBox></td>
                        <td><asp:Label ID="lbl_defaultuser" runat="server" Text='<%# Eval("defaultuser") %>'></asp:Label><asp:TextBox ID="txt_defaultuser" runat="server" Text='<%# Eval("defaultuser") %>'></asp:TextBox></td>
                        <td><a href="history_price.aspx?id=<%# Eval("id") %>" target="_blank">价格历史</a></td>
                    </tr>
                </ItemTemplate>
                <EmptyDataTemplate>没有物品</EmptyDataTemplate>
            </asp:ListView>
            <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
                <Fields>
                    <asp:NumericPagerField />
                </Fields>
            </asp:DataPager>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
                SelectCommand="select id,catname,code,spec,piece,price,currency,moq,leadtime,defaultuser,supplycode,supplyprocode from purchase_categories where iscat=0 and (@pid=0 or parentid=@pid or parentid in (select id from purchase_categories where parentid=@pid)) and (catname like '%'+@key+'%' or code like '%'+@key+'%' or spec like '%'+@key+'%') order by id desc"
                OnSelecting="SqlDataSource1_Selecting" OnSelected="SqlDataSource1_Selected">
                <SelectParameters>
                    <asp:Parameter Name="pid" Type="Int32" DefaultValue="0" />
                    <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
                </SelectParameters>
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
