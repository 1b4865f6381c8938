<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_detail.aspx.cs" Inherits="Purchase.Purchase.ck_detail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>申请详细</h3>
    <div>状态：<asp:Label ID="lbl_process" runat="server"></asp:Label> <asp:Label ID="lbl_isgive" runat="server" style="display:none"></asp:Label>
        <span id='_a_<%= sid %>'>
        <asp:PlaceHolder ID="ph_audit" runat="server"><a href='auditing.aspx?id=<%= sid %>' onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">审批</a></asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_cancel" runat="server"><asp:Button ID="btn_del" runat="server" Text="取消申请" OnClick="btn_del_Click" OnClientClick="return confirm('确定取消?')" /></asp:PlaceHolder>
        <asp:PlaceHolder ID="pl_fh" runat="server"><a href='__.aspx?id=<%= sid %>' onclick="layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;">发货</a></asp:PlaceHolder>
        </span>
    </div>
    <asp:Panel ID="pnl1" runat="server" ClientIDMode="Static">
        编号：<asp:Label ID="id" runat="server" ClientIDMode="Static"></asp:Label>
        申请人：<asp:Label ID="appusername" runat="server" ClientIDMode="Static"></asp:Label>
        申请部门：<asp:Label ID="appdept" runat="server" ClientIDMode="Static"></asp:Label>
        邮件：<asp:Label ID="appemail" runat="server" ClientIDMode="Static"></asp:Label><br />
        使用人：<asp:Label ID="useritname" runat="server" ClientIDMode="Static"></asp:Label>
        使用部门：<asp:Label ID="useritdept" runat="server" ClientIDMode="Static"></asp:Label>
        申请日期：<asp:Label ID="dt_createdate" runat="server" ClientIDMode="Static"></asp:Label><br />
        申请理由：<asp:Label ID="reason" runat="server" ClientIDMode="Static"></asp:Label>
    </asp:Panel>
    <div>附件：<asp:Label ID="lbl_attach" runat="server"></asp:Label></div>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:GridView ID="gv_applist" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="id"
                OnRowCommand="gv_applist_RowCommand" OnRowEditing="gv_applist_RowEditing" OnRowCancelingEdit="gv_applist_RowCancelingEdit" OnRowUpdating="gv_applist_RowUpdating" OnRowDataBound="gv_applist_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="code" HeaderText="编码" ReadOnly="true" />
                    <asp:BoundField DataField="product_name" HeaderText="物品" ReadOnly="true" />
                    <asp:BoundField DataField="piece" HeaderText="单位" ReadOnly="true" />
                    <asp:BoundField DataField="spec" HeaderText="规格" ReadOnly="true" />
                    <asp:BoundField DataField="number" HeaderText="数量" />
                    <asp:BoundField DataField="price" HeaderText="单价" />
                    <asp:BoundField DataField="qf" HeaderText="金额" ReadOnly="true" />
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
        </ContentTemplate>
    </asp:UpdatePanel>
    <table>
        <tr><td>申请人</td><td><asp:Label ID="lbl_noteapp" runat="server"></asp:Label></td></tr>
        <tr><td>主管</td><td><asp:Label ID="lbl_note1" runat="server"></asp:Label></td></tr>
        <tr><td>经理</td><td><asp:Label ID="lbl_note2" runat="server"></asp:Label></td></tr>
        <tr><td>行政经理</td><td><asp:Label ID="lbl_notecgmgr" runat="server"></asp:Label></td></tr>
        <tr><td>总经理</td><td><asp:Label ID="lbl_notemgr" runat="server"></asp:Label></td></tr>
        <tr><td>行政归档</td><td><asp:Label ID="lbl_note3" runat="server"></asp:Label></td></tr>
    </table>
    <div>流程：<asp:Label ID="lbl_flow" runat="server"></asp:Label></div>
</asp:Content>
