<%@ Page Title="物品" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="cat_addedit.aspx.cs" Inherits="purchase.purchase.Cat_AddEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function Rrfresh(cid) {
            var a = document.getElementById('hfatta_' + cid).value.split('|'), s = '';
            for (var i = 0; i < a.length; i++) if (a[i] != '') { var t = a[i].replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;'); s += '<a href="' + t + '" target="_blank">' + t + '</a> '; }
            document.getElementById('list_' + cid).innerHTML = s;
        }
        function AddAttach(cid, path) {
            var h = document.getElementById('hfatta_' + cid);
            h.value = h.value + path + '|';
            Rrfresh(cid);
        }
        function upavtor(f) {
            var d = new FormData(), x = new XMLHttpRequest();
            d.append('file', f.files[0]);
            x.open('POST', '_uploadfile.ashx');
            x.onload = function () { document.getElementById('avtor_url').value = JSON.parse(x.responseText).id; };
            x.send(d);
        }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_rotate" runat="server">
        <p>物品名称：<asp:TextBox ID="catname" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="catname" ErrorMessage="请输入物品名称" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>图片：<% if (avtor != "") { %><img src="<%= avtor %>" alt="" /><% } %>
        <asp:Label ID="lbl_avtor" runat="server"></asp:Label>
        <input type="file" id="f_avtor" onchange="upavtor(this)" /><input type="hidden" name="avtor_url" id="avtor_url" />
        <asp:Label ID="Label1" runat="server"></asp:Label></p>
        <p>物品编号：<asp:TextBox ID="code" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="code" ErrorMessage="请输入物品编号" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>规格型号：<asp:TextBox ID="spec" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>单位：<asp:DropDownList ID="ddl_piece" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>参考价格：<asp:TextBox ID="price" runat="server" ClientIDMode="Static"></asp:TextBox>
        货币：<asp:DropDownList ID="ddl_currency" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>交货期LeadTime(天)：<asp:TextBox ID="leadtime" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>类别：<asp:DropDownList ID="ddl_parentid" runat="server" ClientIDMode="Static"></asp:DropDownList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_parentid" InitialValue="0" ErrorMessage="请选择类别" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>运输方式：<asp:DropDownList ID="ddl_shipmethod" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>供应商料号：<asp:TextBox ID="supplyprocode" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>最小库存MOQ：<asp:TextBox ID="moq" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>供应商V.Nr：<asp:TextBox ID="supplycode" runat="server" ClientIDMode="Static"></asp:TextBox>
        供应商名：<asp:TextBox ID="supplyname" runat="server" ClientIDMode="Static"></asp:TextBox>
        <a href="Pop_Supply2.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">选择供应商</a>
        <a href="Supply_search.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">搜索供应商</a></p>
        <p>默认采购人：<asp:TextBox ID="defaultuser" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>附件：<span id="list_t123"></span>
        <a href="<%= apppath %>SimlpeUploadFile.aspx?cid=t123" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">上传附件</a>
        <asp:Literal ID="lt_upload" runat="server"></asp:Literal>
        <textarea name="hfatta_t123" id="hfatta_t123" style="display:none"><asp:Literal ID="lt_attach" runat="server"></asp:Literal></textarea>
        <textarea name="hfatta_t123_with_remove" id="hfatta_t123_with_remove" style="display:none"><asp:Literal ID="lt_editattach" runat="server"></asp:Literal></textarea></p>
        <p>当前库存：<asp:TextBox ID="currentinstore" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>备注：<asp:TextBox ID="note" runat="server" ClientIDMode="Static" TextMode="MultiLine"></asp:TextBox></p>
        <p>拼音：<asp:TextBox ID="pinyin" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
        <asp:Button ID="edit" runat="server" Text="保存" OnClick="edit_Click" />
        <asp:Button ID="delete" runat="server" Text="删除" OnClick="delete_Click" CausesValidation="False" OnClientClick="return confirm('确定删除吗？');" /></p>
    </asp:Panel>
    <asp:PlaceHolder ID="ph_relation" runat="server" Visible="false">
        <p><a href="history_price.aspx?id=<%= id %>" target="_blank">价格历史</a>
        <a href="../../ellera/ellera/query_supply_by_material.aspx?mcode=<%= Server.UrlEncode(code.Text) %>" target="_blank">物品供应商价格</a>
        <a href="../../ellera/ellera/mat_sup_relation_add.aspx" target="_blank">添加供应商价格</a></p>
    </asp:PlaceHolder>
</asp:Content>
