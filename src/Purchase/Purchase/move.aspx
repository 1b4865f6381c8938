<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="move.aspx.cs" Inherits="purchase.purchase.Cat_Move" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>移动</title></head>
<body>
    <form id="form1" runat="server">
        <p>移动到：<asp:DropDownList ID="ddl_parentid" runat="server"></asp:DropDownList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddl_parentid" InitialValue="0" ErrorMessage="请选择类别" Display="Dynamic"></asp:RequiredFieldValidator></p>
        <asp:Button ID="btn_move" runat="server" Text="移动" OnClick="btn_move_Click" />
    </form>
</body>
</html>
