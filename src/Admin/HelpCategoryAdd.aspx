<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.HelpCategoryAdd" %>
<html>
<head><title>Help category</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add a help category" /></h3>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p>Link (empty for the category's own page): <asp:TextBox id="txtUrl" runat="server" Columns="50" /></p>
<p>Open in a new window: <asp:DropDownList id="ynNewWindow" runat="server">
	<asp:ListItem Value="0" Text="No" />
	<asp:ListItem Value="1" Text="Yes" />
</asp:DropDownList></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<p><a href="HelpCategory.aspx">Help categories</a></p>
</form>
</body>
</html>
