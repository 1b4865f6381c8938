<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="purchase_nextstep.aspx.cs" Inherits="purchase.purchase.Purchase_NextStep" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>提交审批</h3>
    <table>
        <tr><td>主管</td><td><asp:DropDownList ID="ddl_audit1" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">--无--</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>经理</td><td><asp:DropDownList ID="ddl_audit2" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">--无--</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>行政经理</td><td><asp:DropDownList ID="ddl_cgmgr" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">--无--</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>总经理</td><td><asp:DropDownList ID="ddl_mgr" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">--无--</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>行政归档</td><td><asp:DropDownList ID="ddl_adminop" runat="server"></asp:DropDownList></td></tr>
        <tr><td>留言</td><td><asp:TextBox ID="txt_msg" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
    </table>
    <asp:Button ID="btn_submit" runat="server" Text="提交" OnClick="btn_submit_Click" />
</asp:Content>
