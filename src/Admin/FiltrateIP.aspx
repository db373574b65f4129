<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.FiltrateIP" %>
<html>
<head><title>IP block list</title></head>
<body>
<form id="Form1" runat="server">
<h3>IP block list</h3>
<p>IP: <asp:TextBox id="txtIP" runat="server" /> <asp:Button id="btnSubmit" runat="server" Text="Add" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="FiltrateIPID">
	<Columns>
		<asp:BoundColumn DataField="IP" HeaderText="IP" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
