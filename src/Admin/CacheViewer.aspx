<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CacheViewer" %>
<html>
<head><title>Cache</title></head>
<body>
<form id="Form1" runat="server">
<h3>Cache entries: <asp:Literal id="litCount" runat="server" /></h3>
<p><asp:HyperLink id="hlRefresh" runat="server" Text="Refresh" /> |
<asp:LinkButton id="lbRemoveAll" runat="server" Text="Remove all" /></p>
<p>Renew: <asp:LinkButton id="lbtUpdate" runat="server" Text="Home page" /> |
<asp:LinkButton id="lbtUpdateList" runat="server" Text="Lists" /> |
<asp:LinkButton id="lbtUpdateNews" runat="server" Text="News" /> |
<asp:LinkButton id="lbtUpdatePrice" runat="server" Text="Prices" /> |
<asp:LinkButton id="lbtUpdateSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgCachedItems" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:TemplateColumn HeaderText="No.">
			<ItemTemplate><asp:Literal id="Counter" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Key">
			<ItemTemplate><asp:Literal id="CacheItemName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "CacheKey") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="CacheType" HeaderText="Type" />
		<asp:BoundColumn DataField="Count" HeaderText="Items" />
		<asp:TemplateColumn HeaderText="Remove">
			<ItemTemplate><asp:LinkButton id="lbRemove" runat="server" CommandName="Remove" Text="Remove" /></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
