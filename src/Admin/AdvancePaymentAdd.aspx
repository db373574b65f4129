<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.AdvancePaymentAdd" %>
<html>
<head><title>Record a deposit</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Record a deposit" /></h3>
<p><a href="AdvancePayment.aspx">Deposits</a></p>
<table>
<tr><td>Member name</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
<tr><td>Amount</td><td><asp:TextBox id="txtCost" runat="server" /></td></tr>
<tr><td>Remark</td><td><asp:TextBox id="txtRemark" runat="server" /></td></tr>
</table>
<p><asp:Button id="btnAdd" runat="server" Text="Save" /></p>
</form>
</body>
</html>
