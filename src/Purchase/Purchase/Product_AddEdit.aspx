<%@ Page Title="物品" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Product_AddEdit.aspx.cs" Inherits="purchase.purchase.Product_AddEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:HiddenField ID="hf_oldprice" runat="server" />
    <asp:Panel ID="pnl_rotate" runat="server">
        <p>物品名称：<asp:TextBox ID="catname" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="catname" ErrorMessage="请输入物品名称" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>物品编号：<asp:TextBox ID="code" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="code" ErrorMessage="请输入物品编号" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>单位：<asp:DropDownList ID="ddl_piece" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>规格型号：<asp:TextBox ID="spec" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>参考价格：<asp:TextBox ID="price" runat="server" ClientIDMode="Static"></asp:TextBox>
        货币：<asp:DropDownList ID="ddl_currency" runat="server" ClientIDMode="Static"></asp:DropDownList>
        <% if (id != 0) { %><a href="history_price.aspx?id=<%= id %>" target="_blank">价格历史</a><% } %></p>
        <p>交货期LeadTime(天)：<asp:TextBox ID="leadtime" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>类别：<asp:DropDownList ID="ddl_parentid" runat="server" ClientIDMode="Static"></asp:DropDownList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_parentid" InitialValue="0" ErrorMessage="请选择类别" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>最小库存MOQ：<asp:TextBox ID="moq" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>运输方式：<asp:DropDownList ID="ddl_shipmethod" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>供应商V.Nr：<asp:TextBox ID="supplycode" runat="server" ClientIDMode="Static"></asp:TextBox>
        供应商名：<asp:TextBox ID="supplyname" runat="server" ClientIDMode="Static"></asp:TextBox>
        <a href="Pop_Supply2.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">选择供应商</a>
        <a href="Supply_search.aspx" onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">搜索供应商</a></p>
        <p>供应商料号：<asp:TextBox ID="supplyprocode" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>价格备注：<asp:TextBox ID="pricenote" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>制造商：<asp:TextBox ID="manufacturer" runat="server" ClientIDMode="Static"></asp:TextBox>
        制造商编号：<asp:TextBox ID="mpn" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>是否环保：<asp:DropDownList ID="ddl_envprotect" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>附件1：<asp:TextBox ID="attach1" runat="server" ClientIDMode="Static"></asp:TextBox>
        附件2：<asp:TextBox ID="attach2" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>价格含税：<asp:RadioButtonList ID="rbl_IsInprice" runat="server" ClientIDMode="Static" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1">是</asp:ListItem>
            <asp:ListItem Value="0">否</asp:ListItem>
        </asp:RadioButtonList></p>
        <p>备注：<asp:TextBox ID="note" runat="server" ClientIDMode="Static" TextMode="MultiLine"></asp:TextBox></p>
        <p><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
        <asp:Button ID="edit" runat="server" Text="保存" OnClick="edit_Click" />
        <asp:Button ID="delete" runat="server" Text="删除" OnClick="delete_Click" CausesValidation="False" OnClientClick="return confirm('确定删除吗？');" /></p>
        <p>拼音：<asp:TextBox ID="pinyin" runat="server" ClientIDMode="Static"></asp:TextBox></p>
    </asp:Panel>
</asp:Content>
