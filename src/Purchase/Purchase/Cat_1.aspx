<%@ Page Title="一级分类" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Cat_1.aspx.cs" Inherits="purchase.purchase.Cat_1" %>
<%@ Register Src="~/Purchase/UserControl/CatTab.ascx" TagPrefix="uc1" TagName="CatTab" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CatTab ID="CatTab" runat="server" CurrentIndex="0" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <p>分类名称：<asp:TextBox ID="txt_catname" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入分类名称" Display="Dynamic" ValidationGroup="add"></asp:RequiredFieldValidator>
            拼音：<asp:TextBox ID="txt_pinyin" runat="server"></asp:TextBox>
            <asp:Button ID="add" runat="server" Text="添加" OnClick="btnAdd_Click" ValidationGroup="add" /></p>
            <asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="False" OnRowUpdating="gv_list_RowUpdating">
                <Columns>
                    <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" EditText="编辑" DeleteText="删除" UpdateText="保存" CancelText="取消" />
                    <asp:BoundField DataField="catname" HeaderText="分类名称" />
                    <asp:TemplateField HeaderText="拼音">
                        <ItemTemplate><%# Eval("pinyin") %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txt_editpinyin" runat="server" Text='<%# Eval("pinyin") %>'></asp:TextBox></EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
                SelectCommand="select id,catname,pinyin from purchase_categories where parentid=0 and iscat=1 order by catname"
                UpdateCommand="update purchase_categories set catname=@catname,pinyin=@pinyin where id=@id"
                DeleteCommand="delete from purchase_categories where id=@id"
                OnUpdating="SqlDataSource1_Updating" OnDeleting="SqlDataSource1_Deleting">
                <UpdateParameters>
                    <asp:Parameter Name="catname" />
                    <asp:Parameter Name="pinyin" />
                    <asp:Parameter Name="id" Type="Int32" />
                </UpdateParameters>
                <DeleteParameters>
                    <asp:Parameter Name="id" Type="Int32" />
                </DeleteParameters>
            </asp:SqlDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
