<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="table_rk_supply.aspx.cs" Inherits="purchase.purchase.table_rk_supply" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="8" />
    <h3>供应商入库金额</h3>
    <p>
        <asp:PlaceHolder ID="ph_month" runat="server"><asp:LinkButton ID="lb_y1" runat="server" CommandArgument="-3" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y2" runat="server" CommandArgument="-2" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y3" runat="server" CommandArgument="-1" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y4" runat="server" CommandArgument="0" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y5" runat="server" CommandArgument="1" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y6" runat="server" CommandArgument="2" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y7" runat="server" CommandArgument="3" OnClick="lby_click"></asp:LinkButton> <asp:LinkButton ID="lb_y8" runat="server" CommandArgument="4" OnClick="lby_click"></asp:LinkButton></asp:PlaceHolder>
    </p>
    <table>
        <tr><th>供应商</th><th>1月</th><th>2月</th><th>3月</th><th>4月</th><th>5月</th><th>6月</th><th>7月</th><th>8月</th><th>9月</th><th>10月</th><th>11月</th><th>12月</th></tr>
        <asp:Literal ID="items" runat="server"></asp:Literal>
    </table>
</asp:Content>
