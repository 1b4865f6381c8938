<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="pd_lists.aspx.cs" Inherits="purchase.purchase.pd_lists" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>盘点记录 <a href="pd_new.aspx">新盘点</a></h3>
    <p>
        ID：<asp:TextBox ID="txt_id" runat="server"></asp:TextBox>
        类型：<asp:DropDownList ID="ddl_pdtypes" runat="server">
            <asp:ListItem Value="">全部</asp:ListItem>
            <asp:ListItem Value="全盘">全盘</asp:ListItem>
            <asp:ListItem Value="抽盘">抽盘</asp:ListItem>
        </asp:DropDownList>
        盘点人：<asp:TextBox ID="txt_pdname" runat="server"></asp:TextBox>
        日期：<asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
        <asp:Button ID="btnsearch" runat="server" Text="查询" />
    </p>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" OnItemCommand="ListView1_ItemCommand">
        <LayoutTemplate>
            <table border="1">
                <tr><th>ID</th><th>盘点类型</th><th>盘点人</th><th>盘点日期</th><th>备注</th><th>操作人</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href="pd_detail.aspx?id=<%#Eval("id")%>"><%#Eval("id")%></a></td>
                <td><%#Eval("pdtypes")%></td>
                <td><%#Eval("pdusername")%></td>
                <td><%#Eval("pddate","{0:yyyy-MM-dd}")%></td>
                <td><%#Eval("note")%></td>
                <td><%#Eval("opuser")%></td>
                <td><asp:LinkButton ID="btn_del" runat="server" CommandName="del" CommandArgument='<%#Eval("id")%>' OnClientClick="return confirm('确定删除?');">删除</asp:LinkButton></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" CancelSelectOnNullParameter="false"
        SelectCommand="select id, pdtypes, pdusername, pddate, note, opuser from purchase_pd_lists where (@id is null or id=@id) and (@pdtypes is null or pdtypes=@pdtypes) and (@pdname is null or pdusername like '%'+@pdname+'%') and (@start is null or pddate&gt;=@start) and (@end is null or pddate&lt;=@end) order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="id" ControlID="txt_id" PropertyName="Text" Type="Int32" />
            <asp:ControlParameter Name="pdtypes" ControlID="ddl_pdtypes" PropertyName="SelectedValue" Type="String" />
            <asp:ControlParameter Name="pdname" ControlID="txt_pdname" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="start" ControlID="txt_start" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" Type="DateTime" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
