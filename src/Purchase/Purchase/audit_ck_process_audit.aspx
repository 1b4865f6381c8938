<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="audit_ck_process_audit.aspx.cs" Inherits="purchase.purchase.audit_ck_process_audit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>出库审批</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有记录">
            <Columns>
                <asp:BoundField DataField="catname" HeaderText="物品" />
                <asp:BoundField DataField="currentInStore" HeaderText="库存" />
                <asp:BoundField DataField="appnum" HeaderText="申请数量" />
                <asp:BoundField DataField="result" HeaderText="发货后库存" />
            </Columns>
        </asp:GridView>
        <p>备注：<asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine"></asp:TextBox></p>
        <asp:Button ID="btnSubmit" runat="server" Text="同意发货" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnDeny" runat="server" Text="拒绝" OnClick="btnDeny_Click" />
    </form>
</body>
</html>
