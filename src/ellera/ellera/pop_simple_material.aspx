<%@ Page Title="选择物品" Language="C#" MasterPageFile="~/ellera/ellera/basic.master" AutoEventWireup="true" CodeBehind="pop_simple_material.aspx.cs" Inherits="ellera.ellera.pop_simple_material" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function pick(a) {
            var w = window.opener || parent, m = w.document.getElementById('mcode');
            if (m) m.value = a.getAttribute('data-code');
            if (w.layer) w.layer.closeAll(); else if (window.opener) window.close();
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><th>物品编号</th><th>物品名称</th><th>规格型号</th></tr>
        <asp:Repeater ID="rpt_pro2" runat="server">
            <ItemTemplate>
                <tr><td><a href="#" onclick="pick(this); return false;" data-code="<%# Server.HtmlEncode(Eval("code").ToString()) %>"><%# Server.HtmlEncode(Eval("code").ToString()) %></a></td><td><%# Server.HtmlEncode(Eval("catname").ToString()) %></td><td><%# Server.HtmlEncode(Eval("spec").ToString()) %></td></tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
