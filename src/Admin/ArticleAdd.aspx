<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ArticleAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Article</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add an article" /></h3>
<p>Title: <asp:TextBox id="txtName" runat="server" Columns="60" /></p>
<p>Category: <asp:DropDownList id="ddlCategory" runat="server" /></p>
<p><FTB:FreeTextBox id="ftbContent" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<p><a href="Article.aspx">Articles</a></p>
</form>
</body>
</html>
