<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="rk_rpt_list.aspx.cs" Inherits="purchase.purchase.rk_rpt_list" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>入库明细报表</h3>
    <p>
        日期：<asp:TextBox ID="txt_from" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_to" runat="server"></asp:TextBox>
        关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
    </p>
    <p>总数量：<asp:Label ID="lbl_num" runat="server"></asp:Label> 总金额：<asp:Label ID="lbl_amount" runat="server"></asp:Label></p>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有记录">
        <Columns>
            <asp:HyperLinkField DataTextField="sid" DataNavigateUrlFields="sid" DataNavigateUrlFormatString="rk_detail.aspx?id={0}" HeaderText="入库单" />
            <asp:TemplateField HeaderText="订单号"><ItemTemplate><%# Eval("ordername") + "" == "" ? "" : "<a href=\"../../ellera/ellera/r.aspx?t=rk2od&amp;po=" + Server.UrlEncode(Eval("ordername") + "") + "\">" + Server.HtmlEncode(Eval("ordername") + "") + "</a>" %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="product_name" HeaderText="物品名称" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="number" HeaderText="数量" />
            <asp:BoundField DataField="price" HeaderText="单价" />
            <asp:BoundField DataField="rowprice" HeaderText="金额" />
            <asp:BoundField DataField="supplyname" HeaderText="供应商" />
            <asp:BoundField DataField="createdate" HeaderText="入库时间" DataFormatString="{0:yyyy-MM-dd}" />
        </Columns>
    </asp:GridView>
</asp:Content>
