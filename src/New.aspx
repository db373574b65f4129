<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.New" %>
<html>
<head><title><%= config.SiteTitle %></title></head>
<body>
<form id="Form1" runat="server">
<h1><%= config.SiteName %></h1>
<asp:Repeater id="rptCat" runat="server"></asp:Repeater>
</form>
</body>
</html>
