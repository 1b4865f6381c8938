<%@ Page Title="" Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="Process_Lists.aspx.cs" Inherits="purchase.purchase.Process_Lists" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function fh() {
            var a = [], c = document.getElementsByName('chk');
            for (var i = 0; i < c.length; i++) if (c[i].checked) a.push(c[i].value);
            if (a.length == 0) { alert('请选择'); return false; }
            layer.open({type: 2, area: ['800px', '500px'], content: 'fh2.aspx?id=' + a.join(',')});
            return false;
        }
        function _hide(ids) {
            var a = ids.split(',');
            for (var i = 0; i < a.length; i++) document.getElementById('_a_' + a[i]).style.display = 'none';
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>待处理采购</h3>
    <p><input type="button" value="发货" onclick="return fh()" /></p>
    <p>
        <asp:Button ID="btn_ungen" runat="server" Text="未生成订单" OnClick="btn_ungen_Click" />
        <asp:Button ID="btn_gen" runat="server" Text="已生成订单" OnClick="btn_gen_Click" />
        <asp:Button ID="btnall" runat="server" Text="全部" OnClick="btnall_Click" />
        <asp:Button ID="btn_genorder" runat="server" Text="生成订单" OnClientClick="var a=[],c=document.getElementsByName('chk');for(var i=0;i<c.length;i++)if(c[i].checked)a.push(c[i].value);if(a.length==0){alert('请选择');return false;}window.open('OrderDetail.aspx?ids='+a.join(','));return false;" />
        ID：<asp:TextBox ID="txt_id" runat="server"></asp:TextBox>
        <asp:Button ID="search" runat="server" Text="查询" OnClick="Search_Click" />
    </p>
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnItemCommand="lv_lists_ItemCommand" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1">
                <tr><th></th><th>ID</th><th>申请单</th><th>大类</th><th>小类</th><th>物品</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th>备注</th><th>申请人</th><th>部门</th><th>日期</th><th>操作</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr id="_a_<%#Eval("id")%>">
                <td><input type="checkbox" name="chk" value="<%#Eval("id")%>" /></td>
                <td><%#Eval("id")%></td>
                <td><a href="ck_detail.aspx?sid=<%#Eval("sid")%>" target="_blank"><%#Eval("sid")%></a></td>
                <td><%#Eval("category1name")%></td>
                <td><%#Eval("category2name")%></td>
                <td><%#Eval("product")%></td>
                <td><%#Eval("spec")%></td>
                <td><%#Eval("piece")%></td>
                <td><%#Eval("number")%></td>
                <td><%#Eval("price")%></td>
                <td><%#Eval("intro")%></td>
                <td><%#Eval("appusername")%></td>
                <td><%#Eval("appdept")%></td>
                <td><%#Eval("createdate","{0:yyyy-MM-dd}")%></td>
                <td>
                    <asp:Button ID="btn_view" runat="server" Text="查看" />
                    <asp:Button ID="btn_gen" runat="server" Text="生成订单" />
                    <asp:Button ID="btn_del" runat="server" Text="取消" CommandName="del" CommandArgument='<%#Eval("sid")%>' />
                </td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</asp:Content>
