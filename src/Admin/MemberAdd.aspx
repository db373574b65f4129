<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.MemberAdd" %>
<html>
<head><title>Member</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Member Add" /></h3>
<p><a href="Member.aspx">Members</a></p>
<table>
<tr><td>Name</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
<tr><td>Password</td><td><asp:TextBox id="txtPassword" runat="server" /> (when editing: the stored code; type a new password to change it)</td></tr>
<tr><td>Password again</td><td><asp:TextBox id="txtPassword2" runat="server" /></td></tr>
<tr><td>E-mail</td><td><asp:TextBox id="txtEmail" runat="server" /> <asp:CheckBox id="cbxHideEmail" runat="server" Text="Hide" /></td></tr>
<tr><td>Password question</td><td><asp:TextBox id="txtQuestion" runat="server" /></td></tr>
<tr><td>Password answer</td><td><asp:TextBox id="txtAnswer" runat="server" /></td></tr>
<tr><td>Group</td><td><asp:DropDownList id="ddlGroup" runat="server" /></td></tr>
<tr><td>Score</td><td><asp:TextBox id="txtScore" runat="server" Text="0" /></td></tr>
<tr><td>QQ</td><td><asp:TextBox id="txtQQ" runat="server" /></td></tr>
<tr><td>ICQ</td><td><asp:TextBox id="txtICQ" runat="server" /></td></tr>
<tr><td>MSN</td><td><asp:TextBox id="txtMSN" runat="server" /></td></tr>
</table>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
