<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="history.aspx.cs" Inherits="purchase.purchase.history" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>物品记录</h3>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="createdate" HeaderText="日期" />
            <asp:BoundField DataField="ck_type" HeaderText="类型" />
            <asp:BoundField DataField="appdept" HeaderText="部门/供应商" />
            <asp:BoundField DataField="appusername" HeaderText="人员" />
            <asp:BoundField DataField="product_name" HeaderText="物品" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="number" HeaderText="数量" />
            <asp:BoundField DataField="price" HeaderText="单价" />
            <asp:BoundField DataField="zccode" HeaderText="资产编号" />
            <asp:BoundField DataField="isreturn" HeaderText="归还" />
            <asp:BoundField DataField="note" HeaderText="备注" />
        </Columns>
    </asp:GridView>
</asp:Content>
