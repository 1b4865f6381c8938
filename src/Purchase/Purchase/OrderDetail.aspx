<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OrderDetail.aspx.cs" Inherits="purchase.purchase.OrderDetail" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>采购订单</title></head>
<body>
    <form id="fm" runat="server">
        <asp:HiddenField ID="hf_sid" runat="server" />
        <asp:HiddenField ID="hf_sids" runat="server" />
        <asp:HiddenField ID="hf_id" runat="server" />
        <asp:HiddenField ID="hf_ids" runat="server" />
        <asp:HiddenField ID="hf_sapid" runat="server" />
        <h3>采购订单</h3>
        <p>订单号：<asp:TextBox ID="txt_orderno" runat="server"></asp:TextBox>
           日期：<asp:TextBox ID="txt_date" runat="server"></asp:TextBox>
           申请单：<asp:Label ID="lbl_sid" runat="server"></asp:Label></p>
        <asp:Panel ID="pnl_1" runat="server" ClientIDMode="Static">
            <table border="1">
                <tr><td>供应商</td><td><asp:TextBox ID="supplyname" runat="server"></asp:TextBox></td><td>采购方</td><td><asp:TextBox ID="companyname" runat="server"></asp:TextBox></td></tr>
                <tr><td>供应商分组</td><td><asp:TextBox ID="supplygroup" runat="server"></asp:TextBox></td><td>供应商代码</td><td><asp:TextBox ID="supplycode" runat="server"></asp:TextBox></td></tr>
                <tr><td>联系人</td><td><asp:TextBox ID="supplycontact" runat="server"></asp:TextBox></td><td>联系人</td><td><asp:TextBox ID="companycontact" runat="server"></asp:TextBox></td></tr>
                <tr><td>电话</td><td><asp:TextBox ID="supplytel" runat="server"></asp:TextBox></td><td>电话</td><td><asp:TextBox ID="companytel" runat="server"></asp:TextBox></td></tr>
                <tr><td>传真</td><td><asp:TextBox ID="supplyfax" runat="server"></asp:TextBox></td><td>传真</td><td><asp:TextBox ID="companyfax" runat="server"></asp:TextBox></td></tr>
                <tr><td>邮箱</td><td><asp:TextBox ID="supplyemail" runat="server"></asp:TextBox></td><td>邮箱</td><td><asp:TextBox ID="companyemail" runat="server"></asp:TextBox></td></tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnl_normal" runat="server">
            <table border="1">
                <tr><th>申请单</th><th>ID</th><th>大类</th><th>小类</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th>金额</th><th>备注</th><th>申请日期</th><th>使用部门</th></tr>
                <asp:Repeater ID="rpt_details" runat="server">
                    <ItemTemplate>
                        <tr>
                            <td><asp:Label ID="_sid" runat="server" Text='<%#Eval("sid")%>'></asp:Label></td>
                            <td><asp:Label ID="id" runat="server" Text='<%#Eval("id")%>'></asp:Label></td>
                            <td><asp:Label ID="category1id" runat="server" Text='<%#Eval("category1id")%>' Visible="false"></asp:Label><asp:Label ID="category1name" runat="server" Text='<%#Eval("category1name")%>'></asp:Label></td>
                            <td><asp:Label ID="category2id" runat="server" Text='<%#Eval("category2id")%>' Visible="false"></asp:Label><asp:Label ID="category2name" runat="server" Text='<%#Eval("category2name")%>'></asp:Label></td>
                            <td><asp:Label ID="category3id" runat="server" Text='<%#Eval("category3id")%>' Visible="false"></asp:Label><asp:Label ID="category3name" runat="server" Text='<%#Eval("category3name")%>'></asp:Label></td>
                            <td><asp:Label ID="code" runat="server" Text='<%#Eval("code")%>'></asp:Label></td>
                            <td><asp:Label ID="spec" runat="server" Text='<%#Eval("spec")%>'></asp:Label></td>
                            <td><asp:Label ID="piece" runat="server" Text='<%#Eval("piece")%>'></asp:Label></td>
                            <td><asp:Label ID="number" runat="server" Text='<%#Eval("number")%>'></asp:Label></td>
                            <td><asp:Label ID="price" runat="server" Text='<%#Eval("price")%>'></asp:Label></td>
                            <td><%#Eval("totalprice")%></td>
                            <td><asp:Label ID="intro" runat="server" Text='<%#Eval("intro")%>'></asp:Label></td>
                            <td><asp:Label ID="appdate" runat="server" Text='<%#Eval("appdate")%>'></asp:Label></td>
                            <td><asp:Label ID="useitdept" runat="server" Text='<%#Eval("useitdept")%>'></asp:Label></td>
                        </tr>
                    </ItemTemplate>
                </asp:Repeater>
            </table>
            <asp:Button ID="btn_edit" runat="server" Text="编辑" OnClick="btn_edit_Click" />
        </asp:Panel>
        <asp:Panel ID="pnl_edit" runat="server">
            <table border="1">
                <tr><th>ID</th><th>申请单</th><th>大类ID</th><th>小类ID</th><th>物品ID</th><th>大类</th><th>小类</th><th>物品</th><th>编码</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th>备注</th><th>申请日期</th><th>使用部门</th></tr>
                <asp:Repeater ID="rpt_edit" runat="server">
                    <ItemTemplate>
                        <tr>
                            <td><asp:CheckBox ID="chk_id" runat="server" Text='<%#Eval("id")%>' /></td>
                            <td><asp:TextBox ID="txt_sid" runat="server" Text='<%#Eval("sid")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category1id" runat="server" Text='<%#Eval("category1id")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category2id" runat="server" Text='<%#Eval("category2id")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category3id" runat="server" Text='<%#Eval("category3id")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category1name" runat="server" Text='<%#Eval("category1name")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category2name" runat="server" Text='<%#Eval("category2name")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_category3name" runat="server" Text='<%#Eval("category3name")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_code" runat="server" Text='<%#Eval("code")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_spec" runat="server" Text='<%#Eval("spec")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_piece" runat="server" Text='<%#Eval("piece")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_number" runat="server" Text='<%#Eval("number")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_price" runat="server" Text='<%#Eval("price")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_intro" runat="server" Text='<%#Eval("intro")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_appdate" runat="server" Text='<%#Eval("appdate")%>'></asp:TextBox></td>
                            <td><asp:TextBox ID="txt_useitdept" runat="server" Text='<%#Eval("useitdept")%>'></asp:TextBox></td>
                        </tr>
                    </ItemTemplate>
                </asp:Repeater>
            </table>
            <asp:Button ID="btn_update" runat="server" Text="保存" OnClick="btn_update_Click" />
            <asp:Button ID="btn_cancel" runat="server" Text="取消" OnClick="btn_calcel_Click" />
            <asp:Button ID="btn_remove" runat="server" Text="移除" OnClick="btn_remove_Click" />
        </asp:Panel>
        <asp:Panel ID="pnl_4" runat="server" ClientIDMode="Static">
            <table border="1">
                <tr><td>使用部门</td><td><asp:TextBox ID="userdept" runat="server"></asp:TextBox></td><td>交货条款</td><td><asp:DropDownList ID="ddl_incoterm" runat="server"></asp:DropDownList></td></tr>
                <tr><td>交货地址</td><td><asp:TextBox ID="address" runat="server"></asp:TextBox></td><td>账期</td><td><asp:DropDownList ID="ddl_paycircle" runat="server"></asp:DropDownList></td></tr>
                <tr><td>发票类型</td><td><asp:DropDownList ID="ddl_invoicetype" runat="server"></asp:DropDownList></td><td>税率</td><td><asp:TextBox ID="taxrate" runat="server"></asp:TextBox></td></tr>
                <tr><td>入账公司</td><td><asp:TextBox ID="incompany" runat="server"></asp:TextBox></td><td>付款方式</td><td><asp:DropDownList ID="ddl_payment" runat="server"></asp:DropDownList></td></tr>
                <tr><td>备注</td><td colspan="3"><asp:TextBox ID="note" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
            </table>
        </asp:Panel>
        <asp:Button ID="btn_agree" runat="server" Text="确认生成采购单" OnClick="btn_agree_Click" />
        <asp:PlaceHolder ID="ph_pdf" runat="server" Visible="false"><a href="../../profile/profile/Pdf_Action.aspx?oid=<%=Server.UrlEncode(Request.QueryString["oid"])%>">下载PDF</a></asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_view" runat="server" Visible="false"><a href="javascript:window.print()">打印</a></asp:PlaceHolder>
    </form>
</body>
</html>
