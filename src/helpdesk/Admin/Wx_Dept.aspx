<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Wx_Dept.aspx.cs" Inherits="helpdesk.admin.Wx_Dept" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信部门</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="btn_tongbu" runat="server" Text="同步到部门" OnClick="btn_tongbu_Click" />
        <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="False">
            <Columns>
                <asp:BoundField DataField="deptid" HeaderText="部门ID" />
                <asp:BoundField DataField="deptname" HeaderText="部门名称" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select deptid,deptname from qywx_dept order by deptid"></asp:SqlDataSource>
    </form>
</body>
</html>
