<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.ChinaBankReceive" %>
<html>
<head><title>ChinaBank payment</title></head>
<body>
<h3><%= status_msg %></h3>
<p>Order: <%= Server.HtmlEncode(order.OrderNo) %><br>
ChinaBank trade: <%= Server.HtmlEncode(v_oid) %><br>
Amount: <%= Server.HtmlEncode(v_amount) %><br>
<%= Server.HtmlEncode(v_pstring) %></p>
<p><a href="MyOrders.aspx">My orders</a></p>
</body>
</html>
