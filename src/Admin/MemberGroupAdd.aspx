<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.MemberGroupAdd" %>
<html>
<head><title>Member group</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Member group add" /></h3>
<p><a href="MemberGroup.aspx">Member groups</a></p>
<table>
<tr><td>Name</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
<tr><td>Discount</td><td><asp:TextBox id="txtDiscount" runat="server" /> (the share of the price its members pay, in per cent: 95 is 9.5 折)</td></tr>
</table>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
