<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Wx_Users.aspx.cs" Inherits="helpdesk.admin.Wx_Users" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业微信用户</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="txt_name" runat="server"></asp:TextBox>
        <asp:Button ID="btn_query" runat="server" Text="查询" />
        <asp:LinkButton ID="btn_tongbu" runat="server" Text="同步到用户" OnClick="btn_tongbu_Click"></asp:LinkButton>
        <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="False">
            <Columns>
                <asp:BoundField DataField="username" HeaderText="帐号" />
                <asp:BoundField DataField="displayname" HeaderText="姓名" />
                <asp:BoundField DataField="title" HeaderText="职位" />
                <asp:BoundField DataField="deptname" HeaderText="部门" />
                <asp:BoundField DataField="mobile" HeaderText="手机" />
                <asp:BoundField DataField="tel" HeaderText="电话" />
                <asp:BoundField DataField="email" HeaderText="邮件" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select qywx_users.id, username, displayname, title, mobile, email, tel, deptname from qywx_users left join qywx_dept on qywx_users.deptid=qywx_dept.deptid where username like '%'+@name+'%' or displayname like '%'+@name+'%'">
            <SelectParameters>
                <asp:ControlParameter Name="name" ControlID="txt_name" PropertyName="Text" DefaultValue="" ConvertEmptyStringToNull="False" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
