<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Email" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Mail templates</title></head>
<body>
<form id="Form1" runat="server">
<p><a href="Email.aspx?type=1">Registration</a> | <a href="Email.aspx?type=2">Forgotten password</a> |
<a href="Email.aspx?type=3">Order</a> | <a href="Email.aspx?type=4">Stock warning</a> |
<a href="Email.aspx?type=5">Message feedback</a></p>
<h3><asp:Label id="lbTitle" runat="server" /></h3>
<FTB:FreeTextBox id="ftbContent" runat="server" />
<p><asp:Label id="lbHelp" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /></p>
</form>
</body>
</html>
