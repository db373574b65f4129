<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.PriceTest" %>
<html>
<head><title>Shipping price test</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Shipping price test" /></h3>
<p>Area: <asp:DropDownList id="ddlTopAreas" runat="server" AutoPostBack="true" />
<asp:DropDownList id="ddlSubAreas" runat="server" /></p>
<p>Weight: <asp:TextBox id="txtWeight" runat="server" />
Total price: <asp:TextBox id="txtPrice" runat="server" />
Quantity: <asp:TextBox id="txtQuantity" runat="server" />
<asp:Button id="btnTest" runat="server" Text="Test" /></p>
<% if (Request.Form[btnTest.UniqueID] != null) { %>
<table>
<tr><th>Shipping method</th><th>Shipping price</th></tr>
<% System.Data.IDataReader shippings = new MeltaRo.Utility.ShippingDB().GetShippings();
   while (shippings.Read()) { %>
<tr><td><%= Server.HtmlEncode(shippings.GetString(1)) %></td><td><%= GetShippingPrice(shippings.GetInt32(0)) %></td></tr>
<% }
   shippings.Close(); %>
</table>
<% } %>
</form>
</body>
</html>
