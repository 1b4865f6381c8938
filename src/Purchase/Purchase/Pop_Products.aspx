<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pop_Products.aspx.cs" Inherits="purchase.purchase.Pop_Products" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>选择物品</title></head>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="ddl_cat1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_cat1_SelectedIndexChanged"></asp:DropDownList>
        <table>
            <tr><th>类别</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>单价</th><th>库存</th><th></th></tr>
            <asp:Repeater ID="rpt_pro2" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("procatname") %></td><td><%# Eval("catname") %></td><td><%# Eval("code") %></td><td><%# Eval("spec") %></td><td><%# Eval("piece") %></td><td><%# Eval("price") %></td><td><%# Eval("currentinstore") %></td>
                        <td><a href="#" data-id='<%# Eval("id") %>' data-name='<%# HttpUtility.HtmlAttributeEncode(Eval("catname").ToString()) %>' data-spec='<%# HttpUtility.HtmlAttributeEncode(Eval("spec").ToString()) %>' data-piece='<%# HttpUtility.HtmlAttributeEncode(Eval("piece").ToString()) %>' onclick="return pick(this)">选择</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
    <script>
        function pick(a) {
            var w = window.opener || parent;
            w.addPro(a.getAttribute('data-id'), a.getAttribute('data-name'), a.getAttribute('data-spec'), a.getAttribute('data-piece'));
            return false;
        }
    </script>
</body>
</html>
