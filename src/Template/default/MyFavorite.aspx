<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.MyFavorite" %>
<html>
<head><title>My favourites - <%= config.SiteTitle %></title></head>
<body>
<form id="Form1" runat="server">
<h3>My favourites</h3>
<p><a href="/MyInfo.aspx">My information</a> | <a href="/MyFavorite.aspx">My favourites</a> | <a href="/MyAdvancePayment.aspx">My deposits</a></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="FavoriteID">
	<Columns>
		<asp:BoundColumn DataField="Name" HeaderText="Product" />
		<asp:BoundColumn DataField="MemberPrice" HeaderText="Price" DataFormatString="{0:0.00}" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" DataFormatString="{0:yyyy-MM-dd}" />
		<asp:ButtonColumn CommandName="Update" Text="Buy" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
