<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.PollAdd" %>
<html>
<head><title>Poll</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add a poll" /></h3>
<p><a href="Poll.aspx">Polls</a></p>
<p>Question: <asp:TextBox id="txtTitle" runat="server" /></p>
<p>Choices (one a line; saving sets every vote back to 0):<br /><asp:TextBox id="txtItem" runat="server" TextMode="MultiLine" Rows="6" /></p>
<p>Several choices: <asp:DropDownList id="ddlMultiple" runat="server">
	<asp:ListItem Value="False">No</asp:ListItem>
	<asp:ListItem Value="True">Yes</asp:ListItem>
</asp:DropDownList></p>
<p>On the home page: <asp:DropDownList id="ddlinIndex" runat="server">
	<asp:ListItem Value="True">Yes</asp:ListItem>
	<asp:ListItem Value="False">No</asp:ListItem>
</asp:DropDownList></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
