<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="po_rpt_list.aspx.cs" Inherits="purchase.purchase.po_rpt_list" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>采购订单明细报表</h3>
    <p>
        日期：<asp:TextBox ID="txt_from" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_to" runat="server"></asp:TextBox>
        关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
    </p>
    <p>总数量：<asp:Label ID="lbl_num" runat="server"></asp:Label> 总金额：<asp:Label ID="lbl_amount" runat="server"></asp:Label></p>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="ordernum" HeaderText="订单号" />
            <asp:BoundField DataField="cat3name" HeaderText="物品名称" />
            <asp:BoundField DataField="code" HeaderText="编码" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="price" HeaderText="单价" />
            <asp:BoundField DataField="number" HeaderText="数量" />
            <asp:BoundField DataField="rowprice" HeaderText="金额" />
            <asp:BoundField DataField="supplyname" HeaderText="供应商" />
            <asp:BoundField DataField="useitdept" HeaderText="使用部门" />
            <asp:BoundField DataField="orderdate" HeaderText="订单日期" DataFormatString="{0:yyyy-MM-dd}" />
        </Columns>
    </asp:GridView>
</asp:Content>
