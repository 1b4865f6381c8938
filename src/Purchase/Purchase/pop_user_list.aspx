<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="pop_user_list.aspx.cs" Inherits="purchase.purchase.Pop_Users" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>选择人员</title>
    <script>
        // Shows the users of one department (keys), or all of them for "".
        function filterDept(d) {
            var rows = document.getElementById("users").rows;
            for (var i = 1; i < rows.length; i++) rows[i].style.display = (d == "" || rows[i].getAttribute("data-keys") == d) ? "" : "none";
            return false;
        }
        // Hands the chosen user to the page that opened the picker.
        function pick(uid, name, dept, email) {
            var p = window.opener || window.parent;
            if (p && p !== window && p.pickUser) p.pickUser(uid, name, dept, email);
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
            <asp:ListItem Value="0" Selected="True">全部</asp:ListItem>
            <asp:ListItem Value="1">按部门</asp:ListItem>
        </asp:RadioButtonList>
        <p>
            <a href="#" onclick="return filterDept('')">全部</a>
            <asp:Repeater ID="rpt_cat" runat="server">
                <ItemTemplate><asp:LinkButton ID="lb_cat" runat="server" CommandArgument='<%# Eval("name") %>' OnClick="btnFilter" OnClientClick='<%# "return filterDept(\"" + Eval("name") + "\")" %>'><%# Eval("name") %></asp:LinkButton> </ItemTemplate>
            </asp:Repeater>
        </p>
        <table id="users">
            <tr><th>工号</th><th>姓名</th><th>用户名</th><th>部门</th><th>邮箱</th><th>电话</th></tr>
            <asp:Repeater ID="rpt_lists" runat="server">
                <ItemTemplate><tr data-keys='<%# Eval("keys") %>'><td><%# Eval("staffcode") %></td><td><a href="#" onclick='return pick(<%# Eval("uid") %>, "<%# Eval("displayname") %>", "<%# Eval("dept") %>", "<%# Eval("email") %>")'><%# Eval("displayname") %></a></td><td><%# Eval("username") %></td><td><%# Eval("dept") %></td><td><%# Eval("email") %></td><td><%# Eval("tel") %></td></tr></ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
