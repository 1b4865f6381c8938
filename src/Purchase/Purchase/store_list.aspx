<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="store_list.aspx.cs" Inherits="purchase.purchase.Store_List" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>仓库</h3>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <p>仓库名称：<asp:TextBox ID="txt_housename" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_housename" ErrorMessage="请输入仓库名称" Display="Dynamic"></asp:RequiredFieldValidator>
                类型：<asp:TextBox ID="txt_type" runat="server"></asp:TextBox>
                存放物品：<asp:TextBox ID="txt_goodscat" runat="server"></asp:TextBox>
                使用部门：<asp:TextBox ID="txt_dept" runat="server"></asp:TextBox>
                管理员：<asp:TextBox ID="txt_keypeople" runat="server"></asp:TextBox>
                <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" DataKeyNames="id" EmptyDataText="没有记录">
                <Columns>
                    <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="true" />
                    <asp:BoundField DataField="housename" HeaderText="仓库名称" />
                    <asp:BoundField DataField="housetype" HeaderText="类型" />
                    <asp:BoundField DataField="goodscat" HeaderText="存放物品" />
                    <asp:BoundField DataField="useitdept" HeaderText="使用部门" />
                    <asp:BoundField DataField="keypeople" HeaderText="管理员" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, housename, housetype, goodscat, useitdept, keypeople from purchase_store order by id"></asp:SqlDataSource>
</asp:Content>
