<%@ Page Title="" Language="C#" MasterPageFile="~/helpdesk/m/m.master" AutoEventWireup="true" CodeBehind="_default.aspx.cs" Inherits="helpdesk.m._default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="ph_unlogin" runat="server" Visible="false"><a href="/Book/login.aspx">登录</a></asp:PlaceHolder>
    <asp:PlaceHolder ID="ph_login" runat="server" Visible="false"><asp:Image ID="img_avtor" runat="server" Width="48" /> <asp:Label ID="lbl_username" runat="server"></asp:Label></asp:PlaceHolder>
    <ul>
        <li><a href="../../Purchase/m/ck_new.aspx">新建申请</a></li>
        <li><a href="../../Purchase/Purchase/ck_mylist.aspx">我的申请</a></li>
        <asp:PlaceHolder ID="ph1" runat="server" Visible="false"><li><a href="../../Purchase/Purchase/Purchase_AuditingList.aspx">待我审批</a><asp:Literal ID="lt_assign" runat="server"></asp:Literal></li></asp:PlaceHolder>
        <asp:PlaceHolder ID="ph2" runat="server" Visible="false"><li><a href="../../Purchase/Purchase/ck_fh_lists2.aspx">等待发货</a><asp:Literal ID="lt_fh" runat="server"></asp:Literal></li></asp:PlaceHolder>
        <asp:PlaceHolder ID="ph3" runat="server" Visible="false"><li><a href="../../Purchase/Purchase/search.aspx">申请查询</a></li></asp:PlaceHolder>
    </ul>
</asp:Content>
