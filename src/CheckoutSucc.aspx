<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.CheckoutSucc" %>
<%@ Import Namespace="MeltaRo.Utility" %>
<%@ Register TagPrefix="cc1" Namespace="PayPal.Web.Controls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Order</title></head>
<body>
<form id="Form1" runat="server">
<asp:Label id="lbHidden" runat="server" Text="USD" Visible="false" />
<% if (order.OrderID > 0 && WebUtils.CurrentUser != null && order.MemberID == WebUtils.CurrentUser.MemberID) { %>
<h3>Order <%= order.OrderNo %></h3>
<p>Status: <%= orderStatus %></p>
<asp:Repeater id="rptOrderItems" runat="server">
	<HeaderTemplate><table border="1"><tr><th>Product</th><th>Options</th><th>Price</th><th>Quantity</th><th>Discount</th></tr></HeaderTemplate>
	<ItemTemplate><tr>
		<td><%# DataBinder.Eval(Container.DataItem, "ProductName") %></td>
		<td><%# GetItemNames(DataBinder.Eval(Container.DataItem, "OrderProductID").ToString()) %></td>
		<td><%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "Price", "{0:f}") %></td>
		<td><%# DataBinder.Eval(Container.DataItem, "Quantity") %></td>
		<td><%# GetIsDiscount(DataBinder.Eval(Container.DataItem, "IsDiscount").ToString()) %></td>
	</tr></ItemTemplate>
	<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<p>Member: <%= GetMemberName(order.MemberID) %><br>
Buyer: <%= Server.HtmlEncode(order.BuyerName) %>, <%= Server.HtmlEncode(order.BuyerAddress) %> <%= Server.HtmlEncode(order.BuyerPostalcode) %>, <%= Server.HtmlEncode(order.BuyerPhone) %><br>
Shipping: <%= GetShippingName(order.ShippingID) %><br>
Payment: <%= GetPaymentName(order.PaymentType) %><br>
Total: <%= GetCurrency() %><%= string.Format("{0:f}", order.TotalPrice) %>, paid in advance: <%= GetCurrency() %><%= string.Format("{0:f}", order.AdvancePayment) %><br>
Left to pay: <b><%= GetCurrency() %><%= GetPay() %></b></p>
<div style="display:<%= payOnline %>"><input type="button" value="Pay online" onclick="document.forms['frmPay'].submit()"></div>
<% if (payment.InterfaceID == 4) { %><p>Or send the whole cart to PayPal: <cc1:UploadCompleteCartButton id="UploadCompleteCartButton1" runat="server" Text="PayPal cart" /></p><% } %>
<% } %>
</form>
<asp:Literal id="ltrPayment" runat="server" />
</body>
</html>
