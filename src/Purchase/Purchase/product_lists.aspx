<%@ Page Title="物品目录" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="product_lists.aspx.cs" Inherits="purchase.purchase.Product_Lists" %>
<%@ Register Src="~/Purchase/UserControl/CatTab.ascx" TagPrefix="uc1" TagName="CatTab" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <style type="text/css">.theread td { color: red; }</style>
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
    <uc1:CatTab ID="CatTab" runat="server" CurrentIndex="3" />
    <input type="hidden" name="hf_ids" id="hf_ids" />
    <table>
        <tr>
            <td valign="top">
                <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                    <ContentTemplate>
                        <asp:TreeView ID="TreeView1" runat="server" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged"></asp:TreeView>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </td>
            <td valign="top">
                <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                    <ContentTemplate>
                        <p>关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
                        <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" />
                        <asp:CheckBox ID="cb_buzu" runat="server" Text="库存不足" AutoPostBack="True" />
                        <a href="cat_addedit.aspx">添加物品</a>
                        <asp:LinkButton ID="btn_del" runat="server" OnClick="btn_del_Click" OnClientClick="return getids() && confirm('确定删除选中的物品吗？');">删除</asp:LinkButton>
                        <asp:LinkButton ID="btn_pinyin" runat="server" OnClick="btn_pinyin_Click" OnClientClick="return getids();">生成拼音</asp:LinkButton></p>
                        <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
                            <LayoutTemplate>
                                <table>
                                    <tr><th></th><th>物品名称</th><th>物品编号</th><th>规格型号</th><th>单位</th><th>参考价格</th><th>当前库存</th><th>最小库存MOQ</th><th>拼音</th></tr>
                                    <tr id="itemPlaceholder" runat="server"></tr>
                                </table>
                            </LayoutTemplate>
                            <ItemTemplate>
                                <tr class="<%# isread(Eval("currentInStore"), Eval("moq")) %>">
                                    <td><input type="checkbox" name="cb_id" value="<%# Eval("id") %>" /></td>
                                    <td><a href="cat_addedit.aspx?id=<%# Eval("id") %>"><%# Eval("catname") %></a></td>
                                    <td><%# Eval("code") %></td>
                                    <td><%# Eval("spec") %></td>
                                    <td><%# Eval("piece") %></td>
                                    <td><%# Eval("price") %></td>
                                    <td><%# Eval("currentInStore") %></td>
                                    <td><%# Eval("moq") %></td>
                                    <td><%# Eval("pinyin") %></td>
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
                            SelectCommand="select id,catname,code,spec,piece,price,currentInStore,moq,pinyin from purchase_categories where iscat=0 and (@pid=0 or parentid=@pid or parentid in (select id from purchase_categories where parentid=@pid)) and (catname like '%'+@key+'%' or code like '%'+@key+'%' or pinyin like '%'+@key+'%') and (@buzu=0 or currentInStore<moq) order by id desc"
                            OnSelecting="SqlDataSource1_Selecting">
                            <SelectParameters>
                                <asp:Parameter Name="pid" Type="Int32" DefaultValue="0" />
                                <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="false" />
                                <asp:ControlParameter Name="buzu" ControlID="cb_buzu" PropertyName="Checked" Type="Boolean" />
                            </SelectParameters>
                        </asp:SqlDataSource>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </td>
        </tr>
    </table>
</asp:Content>
