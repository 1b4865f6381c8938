<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="ck_rpt_by_dept.aspx.cs" Inherits="purchase.purchase.ck_rpt_by_dept" %>
<%@ Register Src="~/Purchase/UserControl/ReportingTableTab.ascx" TagPrefix="uc1" TagName="ReportingTableTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingTableTab ID="ReportingTableTab1" runat="server" CurrentIndex="0" />
    <h3>部门领用报表</h3>
    <p>
        日期：<asp:TextBox ID="txt_from" runat="server"></asp:TextBox> - <asp:TextBox ID="txt_to" runat="server"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
        <asp:Button ID="btn_export" runat="server" Text="导出" OnClick="btn_export_Click" />
        <asp:Label ID="dt" runat="server"></asp:Label>
    </p>
    <asp:GridView ID="gv_list" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="useritdept" HeaderText="部门" />
            <asp:BoundField DataField="useritname" HeaderText="使用人" />
            <asp:BoundField DataField="cat3name" HeaderText="物品名称" />
            <asp:BoundField DataField="spec" HeaderText="规格" />
            <asp:BoundField DataField="number" HeaderText="数量" />
            <asp:BoundField DataField="price" HeaderText="单价" />
            <asp:BoundField DataField="rowtotal" HeaderText="金额" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select useritdept, useritname, cat3name, spec, sum(number) as number, avg(price) as price, sum(number*price) as rowtotal from v_report_sessiondetails where createdate>=@from and createdate<dateadd(d,1,@to) group by useritdept, useritname, cat3name, spec">
        <SelectParameters>
            <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" />
            <asp:ControlParameter Name="to" ControlID="txt_to" PropertyName="Text" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
