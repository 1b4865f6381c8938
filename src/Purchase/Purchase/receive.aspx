<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="receive.aspx.cs" Inherits="purchase.purchase.Receive" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="ph_css" runat="server"><style>.chk { display: none; }</style></asp:PlaceHolder>
    <h3>订单收货</h3>
    <p>
        <asp:Button ID="btn_unreceive" runat="server" Text="未收货" CommandArgument="0" OnClick="btn_receive_click" />
        <asp:Button ID="btn_receive" runat="server" Text="已收货" CommandArgument="1" OnClick="btn_receive_click" />
        <input type="hidden" name="hf_ids" id="hf_ids" />
        <asp:Button ID="btn_processorder" runat="server" Text="确认收货" OnClick="btn_processorder_Click" OnClientClick="var a=[],c=document.getElementsByName('chk');for(var i=0;i<c.length;i++)if(c[i].checked)a.push(c[i].value);if(a.length==0){alert('请选择');return false;}document.getElementById('hf_ids').value=a.join(',');" />
        关键字：<asp:TextBox ID="txt_key" runat="server"></asp:TextBox>
        <asp:Button ID="search" runat="server" Text="查询" OnClick="Search_Click" />
    </p>
    <asp:PlaceHolder ID="pl_noborder" runat="server"></asp:PlaceHolder>
    <asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1">
                <tr><th class="chk"></th><th>ID</th><th>订单号</th><th>订单日期</th><th>供应商</th><th>供应商代码</th><th>物品</th><th>编码</th><th>使用部门</th><th>入账公司</th><th>账期</th><th>付款方式</th><th>采购联系人</th><th>备注</th><th>入库</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td class="chk"><input type="checkbox" name="chk" value="<%#Eval("id")%>" /></td>
                <td><%#Eval("id")%></td>
                <td><a href="OrderDetail.aspx?t=view&oid=<%#Eval("id")%>" target="_blank"><%#Eval("ordernum")%></a></td>
                <td><%#Eval("orderdate","{0:yyyy-MM-dd}")%></td>
                <td><%#Eval("supplyname")%></td>
                <td><%#Eval("supplycode")%></td>
                <td><%#Eval("proname")%></td>
                <td><%#Eval("codes")%></td>
                <td><%#Eval("userdept")%></td>
                <td><%#Eval("incompany")%></td>
                <td><%#Eval("paycircle")%></td>
                <td><%#Eval("payment")%></td>
                <td><%#Eval("companycontact")%></td>
                <td><%#Eval("note")%></td>
                <td><%#Eval("isrk").ToString()=="1" ? "已入库" : "未入库"%></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
