<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="audit_return_cklists.aspx.cs" Inherits="purchase.purchase.audit_return" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>借用归还</h3>
    <p>
        发货状态：<asp:DropDownList ID="ddl_auditstatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_auditstatus_SelectedIndexChanged">
            <asp:ListItem Value="">全部</asp:ListItem>
            <asp:ListItem Value="0">等待审批</asp:ListItem>
            <asp:ListItem Value="-1">审批拒绝</asp:ListItem>
            <asp:ListItem Value="1-0">等待发货</asp:ListItem>
            <asp:ListItem Value="1-1">已发货</asp:ListItem>
        </asp:DropDownList>
        归还状态：<asp:DropDownList ID="ddl_returnstatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_returnstatus_SelectedIndexChanged">
            <asp:ListItem Value="">全部</asp:ListItem>
            <asp:ListItem Value="1-0">未归还</asp:ListItem>
            <asp:ListItem Value="1-1">已归还</asp:ListItem>
            <asp:ListItem Value="1--1">归还失败</asp:ListItem>
            <asp:ListItem Value="-9">归还中</asp:ListItem>
        </asp:DropDownList>
        日期：<asp:TextBox ID="txt_start" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_end" runat="server"></asp:TextBox>
        物品：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="btnsearch" runat="server" Text="查询" OnClick="btnsearch_Click" />
    </p>
    <asp:ListView ID="lv_lists" runat="server" OnItemCommand="lv_lists_ItemCommand" OnItemDataBound="lv_lists_ItemDataBound">
        <LayoutTemplate>
            <table border="1">
                <tr><th>ID</th><th>申请人</th><th>部门</th><th>领用人</th><th>领用部门</th><th>物品</th><th>规格</th><th>事由</th><th>日期</th><th>归还日期</th><th>发货状态</th><th>归还状态</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr id="_a_<%#Eval("id")%>">
                <td><a href="ck_detail.aspx?sid=<%#Eval("id")%>" target="_blank"><%#Eval("id")%></a></td>
                <td><%#Eval("appusername")%></td>
                <td><%#Eval("appdept")%></td>
                <td><%#Eval("useritname")%></td>
                <td><%#Eval("useritdept")%></td>
                <td><%#Eval("product")%></td>
                <td><%#Eval("specs")%></td>
                <td><%#Eval("reason")%></td>
                <td><%#Eval("createdate","{0:yyyy-MM-dd}")%></td>
                <td><%#FormatData(Eval("return_date"))%></td>
                <td><%#GetGiveStatus(Eval("process"), Eval("audit3status"), Eval("isgive"))%></td>
                <td><%#GetReturnStatus(Eval("process"), Eval("isgive"), Eval("isreturn"))%></td>
                <td>
                    <asp:Label ID="lbl_isgive" runat="server" Text='<%#Eval("isgive")%>' Visible="false"></asp:Label>
                    <asp:Button ID="btn_del" runat="server" Text="取消" CommandName="del" CommandArgument='<%#Eval("id")%>' />
                    <asp:PlaceHolder ID="ph_return" runat="server" Visible="false"><asp:Button ID="btn_return" runat="server" Text="归还" CommandName="return" CommandArgument='<%#Eval("id")%>' /></asp:PlaceHolder>
                    <%#Eval("isreturn").ToString()=="9" ? "<a href=\"audit_return_audit.aspx?id="+Eval("id")+"\" onclick=\"layer.open({type: 2, area: ['800px', '500px'], content: this.href}); return false;\">确认归还</a><span id=\"_b_"+Eval("id")+"\"></span>" : ""%>
                </td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="50">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
