<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pop_Supply2.aspx.cs" Inherits="purchase.purchase.Pop_Supply2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>选择供应商</title>
    <script type="text/javascript">
        function show(g) {
            var r = document.getElementsByName('sup');
            for (var i = 0; i < r.length; i++) r[i].style.display = (g == '' || r[i].getAttribute('data-group') == g) ? '' : 'none';
        }
        function pick(a) {
            var w = window.opener || parent, d = w.document, c = d.getElementById('supplycode'), n = d.getElementById('supplyname');
            if (c) c.value = a.getAttribute('data-code');
            if (n) n.value = a.getAttribute('data-name');
            if (w.layer) w.layer.closeAll(); else if (window.opener) window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="#" onclick="show(''); return false;">全部</a>
        <asp:Repeater ID="rpt_cat2" runat="server">
            <ItemTemplate><a href="#" onclick="show(this.innerHTML); return false;"><%# Server.HtmlEncode(Eval("catname").ToString()) %></a> </ItemTemplate>
        </asp:Repeater></p>
        <table>
            <tr><th>供应商名称</th><th>商户编号VNR</th><th>所属分组</th></tr>
            <asp:Repeater ID="rpt_lists" runat="server" DataSourceID="SqlDataSource1">
                <ItemTemplate>
                    <tr name="sup" data-group="<%# Server.HtmlEncode(Eval("groupname").ToString()) %>"><td><a href="#" onclick="pick(this); return false;" data-code="<%# Server.HtmlEncode(Eval("supplycode").ToString()) %>" data-name="<%# Server.HtmlEncode(Eval("supplyname").ToString()) %>"><%# Server.HtmlEncode(Eval("supplyname").ToString()) %></a></td><td><%# Server.HtmlEncode(Eval("supplycode").ToString()) %></td><td><%# Server.HtmlEncode(Eval("groupname").ToString()) %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select supplycode,supplyname,groupname from purchase_supply order by groupname,supplyname"></asp:SqlDataSource>
    </form>
</body>
</html>
