<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.OrderNumberRule" %>
<html>
<head><title>Order number rule</title></head>
<body>
<form id="Form1" runat="server">
<h3>Order number rule</h3>
<p>Pattern: <asp:TextBox id="txtOrderNumberRule" runat="server" /> ({Area}, {Time} and {Number} stand for the area, the time and the running number)</p>
<p>Time format: <asp:TextBox id="txtTimeFormat" runat="server" /> (e.g. yymmdd)</p>
<p>Number length: <asp:TextBox id="txtOrderNum" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /></p>
</form>
</body>
</html>
