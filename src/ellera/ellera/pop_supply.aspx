<%@ Page Title="选择供应商" Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="pop_supply.aspx.cs" Inherits="ellera.ellera.pop_supply" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function pick(a) {
            var w = window.opener || parent, s = w.document.getElementById('scode');
            if (s) s.value = a.getAttribute('data-code');
            if (w.layer) w.layer.closeAll(); else if (window.opener) window.close();
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><th>商户编号VNR</th><th>供应商名称</th><th>商户地址</th></tr>
        <asp:Repeater ID="rpt_pro2" runat="server">
            <ItemTemplate>
                <tr><td><a href="#" onclick="pick(this); return false;" data-code="<%# Server.HtmlEncode(Eval("supplycode").ToString()) %>"><%# Server.HtmlEncode(Eval("supplycode").ToString()) %></a></td><td><%# Server.HtmlEncode(Eval("supplyname").ToString()) %></td><td><%# Server.HtmlEncode(Eval("address").ToString()) %></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
