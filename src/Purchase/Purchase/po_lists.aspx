<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="po_lists.aspx.cs" Inherits="purchase.purchase.po_lists" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>采购订单列表</h3>
    <p>
        ID：<asp:TextBox ID="txt_id" runat="server"></asp:TextBox>
        使用部门：<asp:TextBox ID="txt_userdept" runat="server"></asp:TextBox>
        供应商：<asp:TextBox ID="txt_supplyname" runat="server"></asp:TextBox>
        日期：<asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
        <asp:Button ID="btnsearch" runat="server" Text="查询" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
    </p>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" OnItemCommand="ListView1_ItemCommand">
        <LayoutTemplate>
            <table border="1">
                <tr><th>ID</th><th>订单号</th><th>订单日期</th><th>供应商</th><th>使用部门</th><th>采购联系人</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%#Eval("id")%></td>
                <td><a href="po_detail.aspx?id=<%#Eval("id")%>" target="_blank"><%#Eval("ordernum")%></a></td>
                <td><%#Eval("orderdate","{0:yyyy-MM-dd}")%></td>
                <td><%#Eval("supplyname")%></td>
                <td><%#Eval("userdept")%></td>
                <td><%#Eval("companycontact")%></td>
                <td><asp:LinkButton ID="btn_del" runat="server" CommandName="del" CommandArgument='<%#Eval("id")%>' OnClientClick="return confirm('确定删除?');">删除</asp:LinkButton></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" CancelSelectOnNullParameter="false"
        SelectCommand="select id, ordernum, orderdate, supplyname, userdept, companycontact from purchase_order_lists where (@id is null or id=@id) and (@userdept is null or userdept like '%'+@userdept+'%') and (@supplyname is null or supplyname like '%'+@supplyname+'%') and (@start is null or orderdate&gt;=@start) and (@end is null or orderdate&lt;=@end) order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="id" ControlID="txt_id" PropertyName="Text" Type="Int32" />
            <asp:ControlParameter Name="userdept" ControlID="txt_userdept" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="supplyname" ControlID="txt_supplyname" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="start" ControlID="txt_start" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" Type="DateTime" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
