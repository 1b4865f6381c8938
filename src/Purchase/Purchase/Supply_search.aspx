<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Supply_search.aspx.cs" Inherits="purchase.purchase.Supply_search" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>选择供应商</title>
    <script type="text/javascript">
        function pick(code, name) {
            var w = window.opener || parent, d = w.document, c = d.getElementById('supplycode'), n = d.getElementById('supplyname');
            if (c) c.value = code;
            if (n) n.value = name;
            if (w.layer) w.layer.closeAll(); else if (window.opener) window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btn_search" runat="server" Text="搜索" OnClick="btn_search_Click" /></p>
        <table>
            <tr><th>供应商名称</th><th>商户编号VNR</th></tr>
            <asp:Repeater ID="rpt_list" runat="server">
                <ItemTemplate>
                    <tr><td><a href="#" onclick="pick(this.getAttribute('data-code'), this.getAttribute('data-name')); return false;" data-code="<%# Server.HtmlEncode(Eval("supplycode").ToString()) %>" data-name="<%# Server.HtmlEncode(Eval("supplyname").ToString()) %>"><%# Server.HtmlEncode(Eval("supplyname").ToString()) %></a></td><td><%# Server.HtmlEncode(Eval("supplycode").ToString()) %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
