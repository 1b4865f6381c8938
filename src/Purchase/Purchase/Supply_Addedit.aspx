<%@ Page Title="供应商" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Supply_Addedit.aspx.cs" Inherits="purchase.purchase.Supply_Addedit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl_rotate" runat="server">
        <p>供应商名称：<asp:TextBox ID="supplyname" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="supplyname" ErrorMessage="请输入供应商名称" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>商户编号VNR：<asp:TextBox ID="supplycode" runat="server" ClientIDMode="Static"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="supplycode" ErrorMessage="请输入商户编号" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <p>供应商联系人：<asp:TextBox ID="contactname" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>联系手机：<asp:TextBox ID="mobile" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>联系邮件：<asp:TextBox ID="email" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>固定电话：<asp:TextBox ID="tel" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>商户传真：<asp:TextBox ID="fax" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>公司采购人：<asp:DropDownList ID="ddl_purchaseuser" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>商户网站：<asp:TextBox ID="website" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>商务术语incoterm：<asp:DropDownList ID="ddl_incoterm" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>所属分组：<asp:DropDownList ID="ddl_groupname" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>账期：<asp:DropDownList ID="ddl_paycircle" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>银行名称：<asp:TextBox ID="bankusername" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>银行账号：<asp:TextBox ID="banknum" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>付款方式：<asp:DropDownList ID="ddl_payment" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>发票类型：<asp:DropDownList ID="ddl_invoicetype" runat="server" ClientIDMode="Static"></asp:DropDownList></p>
        <p>税率：<asp:TextBox ID="taxrate" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>商户地址：<asp:TextBox ID="address" runat="server" ClientIDMode="Static"></asp:TextBox></p>
        <p>商户备注：<asp:TextBox ID="note" runat="server" ClientIDMode="Static" TextMode="MultiLine"></asp:TextBox></p>
        <p><asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
        <asp:Button ID="edit" runat="server" Text="保存" OnClick="edit_Click" />
        <asp:Button ID="delete" runat="server" Text="删除" OnClick="delete_Click" CausesValidation="False" OnClientClick="return confirm('确定删除吗？');" /></p>
    </asp:Panel>
</asp:Content>
