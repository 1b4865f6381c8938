<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pro.aspx.cs" Inherits="purchase.m.ajax.Pro" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>物品</title></head>
<body>
    <form id="form1" runat="server">
        <div id="pro_list">
            <asp:Repeater ID="rpt_list" runat="server">
                <ItemTemplate>
                    <div><a href="#" data-id='<%# Eval("proid") %>' data-name='<%# HttpUtility.HtmlAttributeEncode(Eval("proname").ToString()) %>' data-spec='<%# HttpUtility.HtmlAttributeEncode(Eval("spec").ToString()) %>' data-piece='<%# HttpUtility.HtmlAttributeEncode(Eval("piece").ToString()) %>'><%# Eval("proname") %> <%# Eval("spec") %> <%# Eval("piece") %></a></div>
                </ItemTemplate>
            </asp:Repeater>
        </div>
    </form>
</body>
</html>
