<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.MyAdvancePayment" %>
<html>
<head><title>My deposits - <%= config.SiteTitle %></title></head>
<body>
<form id="Form1" runat="server">
<h3>My deposits</h3>
<p><a href="/MyInfo.aspx">My information</a> | <a href="/MyFavorite.aspx">My favourites</a> | <a href="/MyAdvancePayment.aspx">My deposits</a></p>
<p>Balance: <%= user.AdvancePayment.ToString("0.00") %></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="AddTime" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:BoundColumn DataField="AdvancePayment" HeaderText="Amount" DataFormatString="{0:0.00}" />
		<asp:BoundColumn DataField="Remark" HeaderText="Remark" />
		<asp:BoundColumn DataField="DoPeople" HeaderText="Recorded by" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
