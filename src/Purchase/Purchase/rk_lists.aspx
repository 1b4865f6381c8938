<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_lists.aspx.cs" Inherits="purchase.purchase.rk_lists" %>
<%@ Register Src="~/Purchase/UserControl/RkTab.ascx" TagPrefix="uc1" TagName="RkTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:RkTab ID="SupplyTab1" runat="server" CurrentIndex="2" />
    <h3>入库记录</h3>
    <p>
        经办人：<asp:TextBox ID="txt_buyuser" runat="server"></asp:TextBox>
        供应商：<asp:TextBox ID="txt_supplyname" runat="server"></asp:TextBox>
        入库日期：<asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
        物品：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btnsearch" runat="server" Text="查询" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
    </p>
    <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" OnItemCommand="ListView1_ItemCommand">
        <LayoutTemplate>
            <table border="1">
                <tr><th>ID</th><th>订单号</th><th>入库日期</th><th>供应商</th><th>联系人</th><th>物品</th><th>规格</th><th>入账公司</th><th>经办人</th><th>操作人</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href="rk_detail.aspx?id=<%#Eval("id")%>"><%#Eval("id")%></a></td>
                <td><%# Eval("ordername") + "" == "" ? "" : "<a href=\"../../ellera/ellera/r.aspx?t=rk2od&amp;po=" + Server.UrlEncode(Eval("ordername") + "") + "\">" + Server.HtmlEncode(Eval("ordername") + "") + "</a>" %></td>
                <td><%#Eval("pi_date","{0:yyyy-MM-dd}")%></td>
                <td><%#Eval("supplyname")%></td>
                <td><%#Eval("supplycontactname")%></td>
                <td><%#Eval("details")%></td>
                <td><%#Eval("specs")%></td>
                <td><%#Eval("pi_company")%></td>
                <td><%#Eval("pi_buyuser")%></td>
                <td><%#Eval("opuser")%></td>
                <td><asp:LinkButton ID="btn_del" runat="server" CommandName="del" CommandArgument='<%#Eval("id")%>' OnClientClick="return confirm('删除后库存将扣回，确定删除?');">删除</asp:LinkButton></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" CancelSelectOnNullParameter="false"
        SelectCommand="select id, ordername, pi_date, pi_company, pi_buyuser, supplyname, supplycontactname, details, specs, opuser from purchase_po_in_lists where (@buyuser is null or pi_buyuser like '%'+@buyuser+'%') and (@supplyname is null or supplyname like '%'+@supplyname+'%') and (@start is null or pi_date&gt;=@start) and (@end is null or pi_date&lt;=@end) and (@key is null or details like '%'+@key+'%') order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="buyuser" ControlID="txt_buyuser" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="supplyname" ControlID="txt_supplyname" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="start" ControlID="txt_start" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="end" ControlID="txt_end" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" Type="String" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
