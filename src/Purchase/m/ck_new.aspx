<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ck_new.aspx.cs" Inherits="purchase.m.ck_new" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>新建申请</title></head>
<body>
    <form id="form1" runat="server">
        <div>申请人 <asp:TextBox ID="appusername" runat="server"></asp:TextBox></div>
        <div>申请部门 <asp:DropDownList ID="appdept" runat="server"></asp:DropDownList></div>
        <div>邮件 <asp:TextBox ID="appemail" runat="server"></asp:TextBox></div>
        <div>使用人 <asp:TextBox ID="useritname" runat="server"></asp:TextBox></div>
        <div>使用部门 <asp:DropDownList ID="useritdept" runat="server"></asp:DropDownList></div>
        <div>类型 <select id="ck_type"><% foreach (string n in Enum.GetNames(typeof(CKType))) { %><option><%= n %></option><% } %></select></div>
        <div>申请理由 <asp:TextBox ID="reason" runat="server" TextMode="MultiLine"></asp:TextBox></div>
        <div><input id="key" /> <a href="#" onclick="return searchPro()">搜索物品</a></div>
        <div id="found"></div>
        <table><tbody id="lines"></tbody></table>
        <input type="button" value="提交" onclick="save()" />
    </form>
    <script>
        function addPro(id, name, spec, piece) {
            var tr = document.createElement('tr');
            tr.setAttribute('data-id', id);
            tr.innerHTML = '<td></td><td></td><td><input class="num" value="1" size="4" /></td><td><a href="#" onclick="this.parentNode.parentNode.remove();return false;">删除</a></td>';
            tr.cells[0].textContent = name; tr.cells[1].textContent = spec + ' ' + piece;
            document.getElementById('lines').appendChild(tr);
        }
        function searchPro() {
            var x = new XMLHttpRequest();
            x.open('GET', 'ajax/Pro.aspx?key=' + encodeURIComponent(document.getElementById('key').value));
            x.onload = function () {
                var list = new DOMParser().parseFromString(x.responseText, 'text/html').getElementById('pro_list');
                var box = document.getElementById('found'); box.innerHTML = list ? list.innerHTML : '';
                box.querySelectorAll('a').forEach(function (a) {
                    a.onclick = function () { addPro(a.getAttribute('data-id'), a.getAttribute('data-name'), a.getAttribute('data-spec'), a.getAttribute('data-piece')); return false; };
                });
            };
            x.send();
            return false;
        }
        function save() {
            var f = new URLSearchParams();
            ['appusername', 'appdept', 'appemail', 'useritname', 'useritdept', 'reason', 'ck_type'].forEach(function (n) { f.append(n, document.getElementById(n).value); });
            document.querySelectorAll('#lines tr').forEach(function (tr) {
                f.append('proid', tr.getAttribute('data-id')); f.append('number', tr.querySelector('.num').value);
            });
            var x = new XMLHttpRequest();
            x.open('POST', 'ajax/purchase_new_post.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () {
                var r = JSON.parse(x.responseText);
                if (r.status == '1') location = '../Purchase/purchase_nextstep.aspx?init=1&sid=' + r.sid; else alert('请选择物品');
            };
            x.send(f.toString());
        }
    </script>
</body>
</html>
