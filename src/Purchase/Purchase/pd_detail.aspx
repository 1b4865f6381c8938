<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="pd_detail.aspx.cs" Inherits="purchase.purchase.pd_detail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>盘点单 <%=id%></h3>
    <asp:Panel ID="pnl1" runat="server" ClientIDMode="Static">
        <table border="1">
            <tr><td>盘点类型</td><td><asp:Label ID="pdtypes" runat="server" ClientIDMode="Static"></asp:Label></td><td>盘点人</td><td><asp:Label ID="pdusername" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>盘点日期</td><td><asp:Label ID="dt_pddate" runat="server" ClientIDMode="Static"></asp:Label></td><td>操作人</td><td><asp:Label ID="opuser" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>备注</td><td colspan="3"><asp:Label ID="note" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        </table>
    </asp:Panel>
    <table border="1">
        <tr><th>物品ID</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>最低库存</th><th>账面库存</th><th>实盘数量</th><th>盘点结果</th><th>备注</th></tr>
        <asp:Repeater ID="rpt_list" runat="server">
            <ItemTemplate>
                <tr><td><%#Eval("product_id")%></td><td><%#Eval("product_name")%></td><td><%#Eval("code")%></td><td><%#Eval("spec")%></td><td><%#Eval("piece")%></td><td><%#Eval("moq")%></td><td><%#Eval("currentinstore")%></td><td><%#Eval("realnum")%></td><td><%#Eval("pd_result")%></td><td><%#Eval("note")%></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
