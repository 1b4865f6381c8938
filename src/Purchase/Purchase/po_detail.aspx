<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="po_detail.aspx.cs" Inherits="purchase.purchase.po_detail" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>采购订单</title></head>
<body>
    <form id="fm" runat="server">
        <asp:HiddenField ID="hf_proids" runat="server" />
        <asp:HiddenField ID="hf_sids" runat="server" />
        <asp:HiddenField ID="hf_purchaseemail" runat="server" />
        <h3>采购订单</h3>
        <p>订单号：<asp:Label ID="txt_orderno" runat="server"></asp:Label> 日期：<asp:Label ID="txt_date" runat="server"></asp:Label></p>
        <asp:Panel ID="pnl_1" runat="server" ClientIDMode="Static">
            <table border="1">
                <tr><td>供应商</td><td><asp:Label ID="supplyname" runat="server"></asp:Label></td><td>采购方</td><td><asp:Label ID="companyname" runat="server"></asp:Label></td></tr>
                <tr><td>供应商代码</td><td><asp:Label ID="supplycode" runat="server"></asp:Label></td><td></td><td></td></tr>
                <tr><td>联系人</td><td><asp:Label ID="supplycontact" runat="server"></asp:Label></td><td>联系人</td><td><asp:Label ID="companycontact" runat="server"></asp:Label></td></tr>
                <tr><td>电话</td><td><asp:Label ID="supplytel" runat="server"></asp:Label></td><td>电话</td><td><asp:Label ID="companytel" runat="server"></asp:Label></td></tr>
                <tr><td>传真</td><td><asp:Label ID="supplyfax" runat="server"></asp:Label></td><td>传真</td><td><asp:Label ID="companyfax" runat="server"></asp:Label></td></tr>
                <tr><td>邮箱</td><td><asp:Label ID="supplyemail" runat="server"></asp:Label></td><td>邮箱</td><td><asp:Label ID="companyemail" runat="server"></asp:Label></td></tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnl_normal" runat="server">
            <table border="1">
                <tr><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>单价</th><th>数量</th><th>金额</th><th>备注</th></tr>
                <asp:Repeater ID="rpt_details" runat="server">
                    <ItemTemplate>
                        <tr><td><%#Eval("cat3name")%></td><td><%#Eval("code")%></td><td><%#Eval("spec")%></td><td><%#Eval("piece")%></td><td><%#Eval("price")%></td><td><%#Eval("number")%></td><td><%#Eval("totalprice")%></td><td><%#Eval("intro")%> <%#Eval("note")%></td></tr>
                    </ItemTemplate>
                </asp:Repeater>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnl_4" runat="server" ClientIDMode="Static">
            <table border="1">
                <tr><td>使用部门</td><td><asp:Label ID="userdept" runat="server"></asp:Label></td><td>交货条款</td><td><asp:Label ID="incoterm" runat="server"></asp:Label></td></tr>
                <tr><td>交货地址</td><td><asp:Label ID="address" runat="server"></asp:Label></td><td>账期</td><td><asp:Label ID="paycircle" runat="server"></asp:Label></td></tr>
                <tr><td>发票类型</td><td><asp:Label ID="invoicetype" runat="server"></asp:Label></td><td>税率</td><td><asp:Label ID="taxrate" runat="server"></asp:Label></td></tr>
                <tr><td>入账公司</td><td><asp:Label ID="incompany" runat="server"></asp:Label></td><td>付款方式</td><td><asp:Label ID="payment" runat="server"></asp:Label></td></tr>
                <tr><td>备注</td><td colspan="3"><asp:Label ID="note" runat="server"></asp:Label></td></tr>
            </table>
        </asp:Panel>
    </form>
</body>
</html>
