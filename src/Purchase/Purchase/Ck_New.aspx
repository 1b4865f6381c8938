<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Ck_New.aspx.cs" Inherits="purchase.purchase.Ck_New" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>新建申请</h3>
    <table>
        <tr><td>申请人</td><td><asp:TextBox ID="appusername" runat="server"></asp:TextBox></td>
            <td>申请部门</td><td><asp:DropDownList ID="appdept" runat="server"></asp:DropDownList></td>
            <td>邮件</td><td><asp:TextBox ID="appemail" runat="server"></asp:TextBox></td></tr>
        <tr id="tr_useitinfo" runat="server"><td>使用人</td><td><asp:TextBox ID="useritname" runat="server"></asp:TextBox></td>
            <td>使用部门</td><td><asp:DropDownList ID="useritdept" runat="server"></asp:DropDownList></td><td></td><td></td></tr>
        <tr><td>类型</td><td colspan="5"><select id="ck_type"><% foreach (string n in Enum.GetNames(typeof(CKType))) { %><option><%= n %></option><% } %></select></td></tr>
        <tr><td>申请理由</td><td colspan="5"><asp:TextBox ID="reason" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
    </table>
    <p><input id="key" /> <a href="#" onclick="return searchPro()">搜索物品</a> | <a href="#" onclick="layer.open({type: 2, area: ['800px', '500px'], content: 'Pop_Products.aspx'});return false;">选择物品</a></p>
    <div id="found"></div>
    <table>
        <thead><tr><th>物品</th><th>规格</th><th>单位</th><th>数量</th><th></th></tr></thead>
        <tbody id="lines"></tbody>
    </table>
    <input type="button" value="提交" onclick="save()" />
    <script>
        function addPro(id, name, spec, piece) {
            var tr = document.createElement('tr');
            tr.setAttribute('data-id', id);
            tr.innerHTML = '<td></td><td></td><td></td><td><input class="num" value="1" size="4" /></td><td><a href="#" onclick="this.parentNode.parentNode.remove();return false;">删除</a></td>';
            tr.cells[0].textContent = name; tr.cells[1].textContent = spec; tr.cells[2].textContent = piece;
            document.getElementById('lines').appendChild(tr);
        }
        function searchPro() {
            var x = new XMLHttpRequest();
            x.open('GET', 'ajax/searchPro.aspx?key=' + encodeURIComponent(document.getElementById('key').value));
            x.onload = function () {
                var box = document.getElementById('found'); box.innerHTML = '';
                JSON.parse(x.responseText).forEach(function (p) {
                    var a = document.createElement('a'); a.href = '#';
                    a.textContent = p.proname + ' ' + p.spec + ' ' + p.piece;
                    a.onclick = function () { addPro(p.proid, p.proname, p.spec, p.piece); return false; };
                    box.appendChild(a); box.appendChild(document.createElement('br'));
                });
            };
            x.send();
            return false;
        }
        function save() {
            var f = new URLSearchParams();
            f.append('appusername', document.getElementById('<%= appusername.ClientID %>').value);
            f.append('appdept', document.getElementById('<%= appdept.ClientID %>').value);
            f.append('appemail', document.getElementById('<%= appemail.ClientID %>').value);
            f.append('useritname', document.getElementById('<%= useritname.ClientID %>').value);
            f.append('useritdept', document.getElementById('<%= useritdept.ClientID %>').value);
            f.append('reason', document.getElementById('<%= reason.ClientID %>').value);
            f.append('ck_type', document.getElementById('ck_type').value);
            document.querySelectorAll('#lines tr').forEach(function (tr) {
                f.append('proid', tr.getAttribute('data-id')); f.append('number', tr.querySelector('.num').value);
            });
            var x = new XMLHttpRequest();
            x.open('POST', '../m/ajax/purchase_new_post.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () {
                var r = JSON.parse(x.responseText);
                if (r.status == '1') location = 'purchase_nextstep.aspx?init=1&sid=' + r.sid; else alert('请选择物品');
            };
            x.send(f.toString());
        }
    </script>
</asp:Content>
