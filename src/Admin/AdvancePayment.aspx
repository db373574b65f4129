<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.AdvancePayment" %>
<html>
<head><title>Deposits</title></head>
<body>
<form id="Form1" runat="server">
<h3>Deposits</h3>
<p><a href="AdvancePaymentAdd.aspx">Record a deposit</a></p>
<p>Member name <asp:TextBox id="txtKeyword" runat="server" /> <asp:Button id="btnSearch" runat="server" Text="Search" /> (empty: every member)</p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="PaymentID" AllowPaging="true" PageSize="10">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:BoundColumn DataField="PaymentID" HeaderText="ID" />
		<asp:BoundColumn DataField="Name" HeaderText="Member" />
		<asp:BoundColumn DataField="AdvancePayment" HeaderText="Amount" DataFormatString="{0:0.00}" />
		<asp:BoundColumn DataField="Remark" HeaderText="Remark" />
		<asp:BoundColumn DataField="DoPeople" HeaderText="Recorded by" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Label id="lblPager" runat="server" />
Go to page <asp:TextBox id="txtPage" runat="server" Columns="3" /> <asp:Button id="btnJump" runat="server" Text="Go" /></p>
<input type="hidden" id="controlID" runat="server" />
</form>
</body>
</html>
