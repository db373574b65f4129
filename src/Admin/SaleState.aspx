<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.SaleState" %>
<%@ Register TagPrefix="DCWC" Namespace="Dundas.Charting.WebControl" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Sales statistics</title></head>
<body>
<form id="Form1" runat="server">
<h3>Sales statistics</h3>
<p>Today's orders: <asp:Label id="lblOrderCount" runat="server" />, turnover: <asp:Label id="lblSellTotal" runat="server" /></p>
<asp:RadioButtonList id="rblMode" runat="server" AutoPostBack="true" RepeatDirection="Horizontal">
	<asp:ListItem Value="0" Selected="True">Orders a day (last 30 days)</asp:ListItem>
	<asp:ListItem Value="1">Sales a day (last 30 days)</asp:ListItem>
	<asp:ListItem Value="2">Sales by hour</asp:ListItem>
</asp:RadioButtonList>
<DCWC:Chart id="Chart1" runat="server">
	<ChartAreas><DCWC:ChartArea Name="Default" /></ChartAreas>
	<Series>
		<DCWC:Series Name="OrderAnalysis" />
		<DCWC:Series Name="SellAnalysis" />
		<DCWC:Series Name="TimeAnalysis" />
	</Series>
</DCWC:Chart>
</form>
</body>
</html>
