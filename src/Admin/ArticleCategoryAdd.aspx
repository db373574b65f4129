<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ArticleCategoryAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Article category</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add an article category" /></h3>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p>Link (empty for the category's own page): <asp:TextBox id="txtUrl" runat="server" Columns="50" /></p>
<p>Open in a new window: <asp:DropDownList id="ynNewWindow" runat="server">
	<asp:ListItem Value="0" Text="No" />
	<asp:ListItem Value="1" Text="Yes" />
</asp:DropDownList></p>
<p>Category advertisement:<br><FTB:FreeTextBox id="ftbAD" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<p><a href="ArticleCategory.aspx">Article categories</a></p>
</form>
</body>
</html>
