<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_new.aspx.cs" Inherits="purchase.purchase.rk_new" %>
<%@ Register Src="~/Purchase/UserControl/InTab.ascx" TagPrefix="uc1" TagName="InTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:InTab ID="InTab1" runat="server" CurrentIndex="0" />
    <h3>入库登记</h3>
    <table border="1">
        <tr><td>入库日期</td><td><asp:TextBox ID="pi_date" runat="server"></asp:TextBox></td></tr>
        <tr><td>入账公司</td><td><asp:DropDownList ID="pi_company" runat="server"></asp:DropDownList></td></tr>
        <tr><td>发票类型</td><td><asp:DropDownList ID="tax_type" runat="server"></asp:DropDownList></td></tr>
        <tr><td>供应商</td><td><asp:TextBox ID="supplyname" runat="server"></asp:TextBox></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="note" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
    </table>
    <p><input id="key" /> <a href="#" onclick="return searchPro()">搜索物品</a></p>
    <div id="found"></div>
    <table border="1">
        <thead><tr><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th></th></tr></thead>
        <tbody id="lines"></tbody>
    </table>
    <asp:HiddenField ID="hf_lines" runat="server" />
    <asp:Button ID="btn_save" runat="server" Text="保存" OnClientClick="return saveLines()" OnClick="btn_save_Click" />
    <script>
        function addPro(p) {
            var tr = document.createElement('tr');
            tr.setAttribute('data-id', p.proid);
            tr.innerHTML = '<td></td><td></td><td></td><td></td><td><input class="num" value="1" size="4" /></td><td><input class="price" value="0" size="6" /></td><td><a href="#" onclick="this.parentNode.parentNode.remove();return false;">删除</a></td>';
            tr.cells[0].textContent = p.proname; tr.cells[1].textContent = p.procode; tr.cells[2].textContent = p.spec; tr.cells[3].textContent = p.piece;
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
                    a.onclick = function () { addPro(p); return false; };
                    box.appendChild(a); box.appendChild(document.createElement('br'));
                });
            };
            x.send();
            return false;
        }
        function saveLines() {
            var a = [];
            document.querySelectorAll('#lines tr').forEach(function (tr) {
                a.push({ proid: tr.getAttribute('data-id'), number: tr.querySelector('.num').value, price: tr.querySelector('.price').value });
            });
            if (a.length == 0) { alert('请选择物品'); return false; }
            document.getElementById('<%= hf_lines.ClientID %>').value = JSON.stringify(a);
            return true;
        }
    </script>
</asp:Content>
