<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="orders.aspx.cs" Inherits="purchase.purchase.orders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="ph_css" runat="server" Visible="false"><style>.chk { display: none; }</style></asp:PlaceHolder>
    <h3>采购订单</h3>
    <p>
        <asp:Button ID="btn_unprocessed" runat="server" Text="新订单" CommandArgument="0" OnClick="btn_audit_Click" />
        <asp:Button ID="btn_processed" runat="server" Text="已处理订单" CommandArgument="1" OnClick="btn_audit_Click" />
        <asp:Button ID="btn_genorder" runat="server" Text="生成订单" OnClientClick="var a=[],c=document.getElementsByName('chk');for(var i=0;i<c.length;i++)if(c[i].checked)a.push(c[i].value);if(a.length==0){alert('请选择');return false;}window.open('OrderDetail.aspx?ids='+a.join(','));return false;" />
        关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="search" runat="server" Text="查询" OnClick="Search_Click" />
    </p>
    <asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1">
                <tr><th class="chk"></th><th>ID</th><th>申请单</th><th>大类</th><th>物品</th><th>编码</th><th>规格</th><th>数量</th><th>单价</th><th>供应商</th><th>供应商代码</th><th>申请人</th><th>备注</th><th>状态</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td class="chk"><input type="checkbox" name="chk" value="<%#Eval("id")%>" /></td>
                <td><%#Eval("id")%></td>
                <td><a href="ck_detail.aspx?sid=<%#Eval("sid")%>" target="_blank"><%#Eval("sid")%></a></td>
                <td><%#Eval("category1name")%></td>
                <td><%#Eval("category3name")%></td>
                <td><%#Eval("code")%></td>
                <td><%#Eval("spec")%></td>
                <td><%#Eval("number")%></td>
                <td><%#Eval("price")%></td>
                <td><%#Eval("supplyname")%></td>
                <td><%#Eval("supplycode")%></td>
                <td><%#Eval("appuname")%></td>
                <td><%#Eval("intro")%></td>
                <td><%#Eval("isgenorder").ToString()=="1" ? "已生成订单" : "未生成订单"%></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
