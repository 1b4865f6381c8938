<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_detail.aspx.cs" Inherits="purchase.purchase.rk_detail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>入库单 <%=id%></h3>
    <asp:PlaceHolder ID="ph_po" runat="server" Visible="false"><p>订单号：<%=ordername%></p></asp:PlaceHolder>
    <asp:Panel ID="pnl1" runat="server" ClientIDMode="Static">
        <table border="1">
            <tr><td>入库日期</td><td><asp:Label ID="dt_pi_date" runat="server" ClientIDMode="Static"></asp:Label></td><td>入账公司</td><td><asp:Label ID="pi_company" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>经办人</td><td><asp:Label ID="pi_buyuser" runat="server" ClientIDMode="Static"></asp:Label></td><td>录入时间</td><td><asp:Label ID="createdate" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>操作人</td><td><asp:Label ID="opuser" runat="server" ClientIDMode="Static"></asp:Label></td><td>供应商</td><td><asp:Label ID="supplyname" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>联系人</td><td><asp:Label ID="supplycontactname" runat="server" ClientIDMode="Static"></asp:Label></td><td>电话</td><td><asp:Label ID="supplytel" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>手机</td><td><asp:Label ID="supplymobile" runat="server" ClientIDMode="Static"></asp:Label></td><td>发票类型</td><td><asp:Label ID="tax_type" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>税额</td><td><asp:Label ID="tax_amount" runat="server" ClientIDMode="Static"></asp:Label></td><td>税率</td><td><asp:Label ID="tax_rate" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>发票抬头</td><td><asp:Label ID="tax_head" runat="server" ClientIDMode="Static"></asp:Label></td><td>发票号</td><td><asp:Label ID="tax_code" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
            <tr><td>备注</td><td colspan="3"><asp:Label ID="note" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        </table>
    </asp:Panel>
    <table border="1">
        <tr><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>仓库</th><th>数量</th><th>单价</th><th>小计</th><th>备注</th></tr>
        <asp:Repeater ID="rpt_list" runat="server">
            <ItemTemplate>
                <tr><td><%#Eval("product_name")%></td><td><%#Eval("code")%></td><td><%#Eval("spec")%></td><td><%#Eval("piece")%></td><td><%#Eval("store")%></td><td><%#Eval("number")%></td><td><%#Eval("price")%></td><td><%#Eval("subtotal")%></td><td><%#Eval("note")%></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <asp:FormView ID="fm_summary" runat="server">
        <ItemTemplate>
            <p>合计：<%#Eval("total")%> 折扣：<%#Eval("discount")%> 实付：<%#Eval("realprice")%> 数量：<%#Eval("numbers")%></p>
        </ItemTemplate>
    </asp:FormView>
</asp:Content>
