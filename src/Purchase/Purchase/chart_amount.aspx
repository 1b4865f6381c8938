<%@ Page Language="C#" MasterPageFile="~/Purchase/Purchase/pur.Master" AutoEventWireup="true" CodeBehind="chart_amount.aspx.cs" Inherits="purchase.purchase.chart_amount" %>
<%@ Register Src="~/Purchase/UserControl/ReportingChartTab.ascx" TagPrefix="uc1" TagName="ReportingChartTab" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="../../lib/echarts.simple.min.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:ReportingChartTab ID="ReportingChartTab1" runat="server" CurrentIndex="0" />
    <h3><%=selYear%>年采购金额</h3>
    <asp:RadioButtonList ID="rbl_year" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_year_SelectedIndexChanged"></asp:RadioButtonList>
    <script>
        // Draws the JSON of javascript/Reports.ashx: [{name,value}] as a pie, [{name,value,group}] as one series a group.
        function drawChart(id, cmd, type) {
            var x = new XMLHttpRequest();
            x.open("GET", "../javascript/Reports.ashx?cmd=" + cmd + "&dt1=<%=selYear%>");
            x.onload = function () {
                var d = JSON.parse(x.responseText), o, names = [], groups = {};
                if (type == "pie") {
                    o = { series: [{ type: "pie", data: d }] };
                } else {
                    d.forEach(function (r) { if (names.indexOf(r.name) < 0) names.push(r.name); (groups[r.group] = groups[r.group] || {})[r.name] = r.value; });
                    o = { xAxis: { data: names }, yAxis: {}, series: Object.keys(groups).map(function (g) { return { name: g, type: type, data: names.map(function (n) { return groups[g][n] || 0; }) }; }) };
                }
                echarts.init(document.getElementById(id)).setOption(o);
            };
            x.send();
        }
    </script>
    <div id="chart_po" style="width:800px;height:360px"></div>
    <h3>入库/出库</h3>
    <div id="chart_month" style="width:800px;height:360px"></div>
    <script>drawChart("chart_po", "GetPoAmountBar", "bar"); drawChart("chart_month", "GetMomthBars", "line");</script>
</asp:Content>
