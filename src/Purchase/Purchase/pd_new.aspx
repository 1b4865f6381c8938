<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="pd_new.aspx.cs" Inherits="purchase.purchase.pd_new" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>新盘点</h3>
    <table border="1">
        <tr><td>盘点类型</td><td><asp:DropDownList ID="pdtypes" runat="server"><asp:ListItem>全盘</asp:ListItem><asp:ListItem>抽盘</asp:ListItem></asp:DropDownList></td>
            <td>盘点人</td><td><asp:TextBox ID="pdusername" runat="server"></asp:TextBox></td></tr>
        <tr><td>盘点日期</td><td><asp:TextBox ID="pddate" runat="server"></asp:TextBox></td>
            <td>备注</td><td><asp:TextBox ID="note" runat="server"></asp:TextBox></td></tr>
    </table>
    <p>物品：<input type="text" id="pd_key" /> <input type="button" value="查找" onclick="pd_find()" />
        <span id="pd_found"></span></p>
    <p>ID <input type="text" id="l_product_id" size="4" /> 物品 <input type="text" id="l_product_name" /> 编码 <input type="text" id="l_code" size="8" />
        规格 <input type="text" id="l_spec" size="8" /> 单位 <input type="text" id="l_piece" size="4" /> 最低库存 <input type="text" id="l_moq" size="4" />
        账面库存 <input type="text" id="l_currentinstore" size="4" /> 实盘数量 <input type="text" id="l_realnum" size="4" />
        结果 <input type="text" id="l_pd_result" size="6" /> 备注 <input type="text" id="l_note" size="8" />
        <input type="button" value="添加" onclick="pd_add()" /></p>
    <table border="1" id="pd_lines">
        <tr><th>ID</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>最低库存</th><th>账面库存</th><th>实盘数量</th><th>盘点结果</th><th>备注</th></tr>
    </table>
    <p><input type="button" value="保存" onclick="pd_save()" /></p>
    <script>
        var pd_cols = ['product_id', 'product_name', 'code', 'spec', 'piece', 'moq', 'currentinstore', 'realnum', 'pd_result', 'note'], pd_list = [];
        function pd_find() {
            var x = new XMLHttpRequest(); x.open('GET', 'ajax/searchPro.aspx?key=' + encodeURIComponent(document.getElementById('pd_key').value));
            x.onload = function () {
                var r = JSON.parse(x.responseText); if (!r.length) { document.getElementById('pd_found').innerHTML = '没有找到'; return; }
                var p = r[0], m = { product_id: p.proid, product_name: p.proname, code: p.procode, spec: p.spec, piece: p.piece, moq: p.moq };
                for (var k in m) document.getElementById('l_' + k).value = m[k] == null ? '' : m[k];
                document.getElementById('pd_found').innerHTML = p.proname;
            };
            x.send();
        }
        function pd_add() {
            var o = { pdid: '$$$' }, tr = document.getElementById('pd_lines').insertRow(-1);
            for (var i = 0; i < pd_cols.length; i++) { var v = document.getElementById('l_' + pd_cols[i]).value; o[pd_cols[i]] = v; tr.insertCell(-1).innerText = v; }
            pd_list.push(o);
        }
        function pd_save() {
            var o = {}, p = 'ctl00$ContentPlaceHolder1$', f = ['pdtypes', 'pdusername', 'pddate', 'note'];
            for (var i = 0; i < f.length; i++) o[p + f[i]] = document.getElementsByName(p + f[i])[0].value;
            var x = new XMLHttpRequest(); x.open('POST', 'ajax/pandian_handler.aspx'); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { if (x.responseText == '1') { alert('保存成功'); location = 'pd_lists.aspx'; } else alert(x.responseText); };
            x.send('obj1=' + encodeURIComponent(JSON.stringify(o)) + '&obj2=' + encodeURIComponent(JSON.stringify(pd_list)));
        }
    </script>
</asp:Content>
