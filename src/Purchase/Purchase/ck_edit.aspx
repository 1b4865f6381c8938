<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_edit.aspx.cs" Inherits="purchase.purchase.ck_edit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>编辑申请</h3>
    <asp:Panel ID="pnl1" runat="server" ClientIDMode="Static">
        编号：<asp:Label ID="id" runat="server" ClientIDMode="Static"></asp:Label>
        申请人：<asp:Label ID="appusername" runat="server" ClientIDMode="Static"></asp:Label>
        申请部门：<asp:Label ID="appdept" runat="server" ClientIDMode="Static"></asp:Label><br />
        使用人：<asp:Label ID="useritname" runat="server" ClientIDMode="Static"></asp:Label>
        使用部门：<asp:Label ID="useritdept" runat="server" ClientIDMode="Static"></asp:Label>
        申请日期：<asp:Label ID="dt_createdate" runat="server" ClientIDMode="Static"></asp:Label><br />
        申请理由：<asp:Label ID="reason" runat="server" ClientIDMode="Static"></asp:Label>
    </asp:Panel>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Panel ID="pl_edit" runat="server">
                <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="id"
                    OnRowCommand="gv_applist_RowCommand" OnRowEditing="gv_applist_RowEditing" OnRowCancelingEdit="gv_applist_RowCancelingEdit" OnRowUpdating="gv_applist_RowUpdating" OnRowDataBound="gv_applist_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="product_name" HeaderText="物品" ReadOnly="true" />
                        <asp:BoundField DataField="spec" HeaderText="规格" ReadOnly="true" />
                        <asp:BoundField DataField="piece" HeaderText="单位" ReadOnly="true" />
                        <asp:BoundField DataField="number" HeaderText="数量" />
                        <asp:BoundField DataField="price" HeaderText="单价" />
                        <asp:TemplateField HeaderText="金额"></asp:TemplateField>
                        <asp:BoundField DataField="intro" HeaderText="备注" />
                        <asp:TemplateField>
                            <EditItemTemplate><asp:Label ID="lbl_oldnum" runat="server" Text='<%# Eval("number") %>'></asp:Label> / <asp:Label ID="lbl_oldprice" runat="server" Text='<%# Eval("price") %>'></asp:Label></EditItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btn_deldetail" runat="server" Text="删除" CommandName="del" CommandArgument='<%# Eval("id") %>' OnClientClick="return confirm('确定删除?')" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:CommandField ShowEditButton="true" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <asp:PlaceHolder ID="pl_fh" runat="server"><asp:Button ID="btn_del" runat="server" Text="删除申请" OnClick="btn_del_Click" OnClientClick="return confirm('确定删除?')" /></asp:PlaceHolder>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
