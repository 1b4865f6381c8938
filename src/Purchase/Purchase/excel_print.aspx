<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="excel_print.aspx.cs" Inherits="purchase.purchase.excel_print" %>
<%@ Register TagPrefix="cc1" Namespace="SiteUtils" Assembly="purchase" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>领料单</title></head>
<body>
    <form id="form1" runat="server">
        <p>日期：<asp:TextBox ID="txt_from" runat="server"></asp:TextBox>
            <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
            <a href="javascript:window.print()">打印</a></p>
        <h3>领料单 <asp:Label ID="lbl_order" runat="server"></asp:Label></h3>
        <p>申请日期：<%=prucasedate%> 打印日期：<%=printdate%> <asp:Label ID="lbl_print1" runat="server"></asp:Label></p>
        <table border="1">
            <tr><th>品名</th><th>数量</th><th>单位</th></tr>
            <asp:Repeater ID="rpt_list" runat="server">
                <ItemTemplate>
                    <tr><td><%#Eval("品名")%></td><td><%#Eval("number")%></td><td><%#Eval("单位")%></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <cc1:CollectionPager ID="pg2" runat="server"></cc1:CollectionPager>
    </form>
</body>
</html>
