<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Store_Query.aspx.cs" Inherits="purchase.purchase.Store_Query" %>
<%@ Register Src="~/Purchase/UserControl/InTab.ascx" TagPrefix="uc1" TagName="InTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:InTab ID="InTab1" runat="server" CurrentIndex="2" />
    <h3>库存查询</h3>
    <asp:UpdatePanel ID="pnl" runat="server">
        <ContentTemplate>
            <p>物品：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
                盘点日期：<asp:TextBox ID="txt_from" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_to" runat="server"></asp:TextBox>
                <asp:CheckBox ID="cb_showlittle" runat="server" Text="只显示库存不足" />
                <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
                共 <asp:Label ID="lbl_total" runat="server"></asp:Label> 条</p>
            <asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
                <LayoutTemplate>
                    <table border="1">
                        <tr><th>ID</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>最低库存</th><th>库存</th><th>盘点日期</th><th>盘点人</th><th>状态</th><th>明细</th></tr>
                        <tr id="itemPlaceholder" runat="server"></tr>
                    </table>
                </LayoutTemplate>
                <ItemTemplate>
                    <tr>
                        <td><%#Eval("id")%></td>
                        <td><%#Eval("catname")%></td>
                        <td><%#Eval("code")%></td>
                        <td><%#Eval("spec")%></td>
                        <td><%#Eval("piece")%></td>
                        <td><%#Eval("moq")%></td>
                        <td><%#Eval("currentInStore")%></td>
                        <td><%#Eval("lastpddate","{0:yyyy-MM-dd}")%></td>
                        <td><%#Eval("lastpduser")%></td>
                        <td><%#GetStatus(Eval("moq"), Eval("currentInStore"))%></td>
                        <td><a href="JY_rkMx.aspx?pid=<%#Eval("id")%>" target="_blank">入库</a> <a href="JY_cpck.aspx?pid=<%#Eval("id")%>" target="_blank">出库</a></td>
                    </tr>
                </ItemTemplate>
                <EmptyDataTemplate>没有记录</EmptyDataTemplate>
            </asp:ListView>
            <asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
                <Fields><asp:NumericPagerField /></Fields>
            </asp:DataPager>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" CancelSelectOnNullParameter="false" OnSelected="SqlDataSource1_Selected"
        SelectCommand="select id, catname, code, spec, piece, moq, currentInStore, lastpddate, lastpduser from purchase_categories where iscat=0 and (@key is null or catname+' '+isnull(code,'')+' '+isnull(spec,'') like '%'+@key+'%') and (@little=0 or currentInStore&lt;moq) and (@from is null or lastpddate&gt;=@from) and (@to is null or lastpddate&lt;dateadd(d,1,@to)) order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="little" ControlID="cb_showlittle" PropertyName="Checked" Type="Boolean" />
            <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" Type="DateTime" />
            <asp:ControlParameter Name="to" ControlID="txt_to" PropertyName="Text" Type="DateTime" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
