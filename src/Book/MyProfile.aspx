<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MyProfile.aspx.cs" Inherits="Book.MyProfile" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>我的资料</title></head>
<body>
    <form id="form1" runat="server">
        <h3>我的资料</h3>
        <table>
            <tr><td>用户名</td><td><asp:TextBox ID="username" runat="server" ReadOnly="true"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入用户名" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
            <tr><td>密码</td><td><asp:TextBox ID="password" runat="server" TextMode="Password"></asp:TextBox> 不修改请留空</td></tr>
            <tr><td>姓名</td><td><asp:TextBox ID="txt_displayname" runat="server"></asp:TextBox></td></tr>
            <tr><td>性别</td><td><asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></td></tr>
            <tr><td>邮箱</td><td><asp:TextBox ID="email" runat="server"></asp:TextBox>
                <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="email" ErrorMessage="邮箱格式不正确" Display="Dynamic" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"></asp:RegularExpressionValidator></td></tr>
            <tr><td>手机</td><td><asp:TextBox ID="mobile" runat="server"></asp:TextBox></td></tr>
            <tr><td>部门</td><td><asp:TextBox ID="department" runat="server"></asp:TextBox></td></tr>
            <tr><td>电话</td><td><asp:TextBox ID="tel" runat="server"></asp:TextBox></td></tr>
            <tr><td>传真</td><td><asp:TextBox ID="fax" runat="server"></asp:TextBox></td></tr>
            <tr><td>办公室</td><td><asp:TextBox ID="office" runat="server"></asp:TextBox></td></tr>
            <tr><td>职位</td><td><asp:TextBox ID="txt_title" runat="server"></asp:TextBox></td></tr>
            <tr><td>工号</td><td><asp:TextBox ID="txt_staffcode" runat="server"></asp:TextBox></td></tr>
            <tr><td>头像</td><td><asp:TextBox ID="image_small" runat="server"></asp:TextBox><asp:TextBox ID="image_big" runat="server" Visible="false"></asp:TextBox></td></tr>
            <tr><td>简介</td><td><asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
            <tr><td></td><td><asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" /> <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" /> <asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /></td></tr>
            <tr><td></td><td><asp:Button ID="submit" runat="server" Text="保存" OnClick="submit_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
