<%@ Page Title="供应商分组" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Supply_Group.aspx.cs" Inherits="purchase.purchase.Supply_Group" %>
<%@ Register Src="~/Purchase/UserControl/SupplyTab.ascx" TagPrefix="uc1" TagName="SupplyTab" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:SupplyTab ID="SupplyTab1" runat="server" CurrentIndex="1" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <p>分组名称：<asp:TextBox ID="txtgroupname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtgroupname" ErrorMessage="请输入分组名称" Display="Dynamic" ValidationGroup="add"></asp:RequiredFieldValidator>
            <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" ValidationGroup="add" /></p>
            <asp:GridView ID="gv_group_list" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="False">
                <Columns>
                    <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" EditText="编辑" DeleteText="删除" UpdateText="保存" CancelText="取消" />
                    <asp:BoundField DataField="groupname" HeaderText="分组名称" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
                SelectCommand="select id,groupname from purchase_supply_group order by groupname"
                UpdateCommand="update purchase_supply set groupname=@groupname where groupname=(select groupname from purchase_supply_group where id=@id); update purchase_supply_group set groupname=@groupname where id=@id"
                DeleteCommand="delete from purchase_supply_group where id=@id">
                <UpdateParameters>
                    <asp:Parameter Name="groupname" />
                    <asp:Parameter Name="id" Type="Int32" />
                </UpdateParameters>
                <DeleteParameters>
                    <asp:Parameter Name="id" Type="Int32" />
                </DeleteParameters>
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
