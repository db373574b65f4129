<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.MemberPassModify" %>
<html>
<head><title>Member password</title></head>
<body>
<form id="Form1" runat="server">
<h3>Set a member's password</h3>
<table>
<tr><td>Member name</td><td><asp:TextBox id="txtMemberName" runat="server" /></td></tr>
<tr><td>New password</td><td><asp:TextBox id="txtNewPassword" runat="server" /></td></tr>
<tr><td>Your own password</td><td><asp:TextBox id="txtManagerPassword" runat="server" TextMode="Password" /></td></tr>
</table>
<p><asp:Button id="btnSubmit" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
