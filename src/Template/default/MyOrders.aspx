<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.MyOrders" %>
<html>
<head><title>My orders</title></head>
<body>
<h3><%= GetTitlePic("", "My orders") %></h3>
<form method="get" action="MyOrders.aspx"><%= GetResourceString("OrderNo") %> <input type="text" name="OrderNo" value="<%= Server.HtmlEncode(Request.QueryString["OrderNo"] ?? "") %>"> <input type="submit" value="Find"></form>
<asp:DataGrid id="dgOrderList" runat="server" AutoGenerateColumns="false" DataKeyField="OrderID">
	<Columns>
		<asp:TemplateColumn HeaderText="Order No.">
			<ItemTemplate><a href='CheckoutSucc.aspx?OrderID=<%# DataBinder.Eval(Container.DataItem, "OrderID") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "OrderNo") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="OrderDate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:TemplateColumn HeaderText="Shipping">
			<ItemTemplate><%# GetShippingName(DataBinder.Eval(Container.DataItem, "ShippingID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Payment">
			<ItemTemplate><%# GetPaymentName(DataBinder.Eval(Container.DataItem, "PaymentType").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Left to pay">
			<ItemTemplate><%# GetPay(DataBinder.Eval(Container.DataItem, "TotalPrice").ToString(), DataBinder.Eval(Container.DataItem, "AdvancePayment").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Status">
			<ItemTemplate><%# GetStatus(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<h4>Replies to your messages</h4>
<%= GetFeedback() %>
</body>
</html>
